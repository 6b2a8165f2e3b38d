/*
 * Holds the shared camera and the avatar list for a scene. LoadContent must run first: it makes
 * sure Assets are loaded, fills the preset idle animations and the custom animation players, and
 * sets the projection. AddAvatar then gives each new avatar this manager and copies both animation
 * arrays into it before loading it. Each Update rebuilds the view matrix from the clamped orbit
 * values and then updates every avatar in list order. Draw renders either all avatars or only the
 * listed indices.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CustomAvatarAnimation;

namespace Avatar_Showdown
{
    class AvatarManager
    {
        /// <summary>
        /// The default orbit is an 18-degree arc (π/2 divided by 5), half a turn of rotation and a
        /// distance of 2.5.
        /// </summary>
        private const float CameraDefaultArc = MathHelper.PiOver2 / 5;
        private const float CameraDefaultRotation = MathHelper.Pi;
        private const float CameraDefaultDistance = 2.5f;

        public Matrix world, view, projection;
        public List<Avatar> avatars;

        private float cameraArc = CameraDefaultArc;
        private float cameraRotation = CameraDefaultRotation;
        private float cameraDistance = CameraDefaultDistance;

        public static int presetanimationlength = 9;
        /// <summary>
        /// The size comes from presetanimationlength when the object is built, so with 9 the slots
        /// run from 0 to 8.
        /// </summary>
        private AvatarAnimation[] idleAnimations = new AvatarAnimation[presetanimationlength];
        private CustomAvatarAnimationPlayer[] customAnimations = new CustomAvatarAnimationPlayer[6];

        public AvatarManager()
        {
            avatars = new List<Avatar>();
        }

        public void LoadContent(ContentManager content)
        {
            if (!Assets.HasLoadedGameplayAssets)
            {
                Assets.LoadGamePlayAssets(content);
            }
            // This has to run before any AddAvatar, because AddAvatar copies these arrays. Copying
            // earlier would hand avatars null entries.
            idleAnimations[0] = new AvatarAnimation((AvatarAnimationPreset)19);
            idleAnimations[1] = new AvatarAnimation((AvatarAnimationPreset)25);
            idleAnimations[2] = new AvatarAnimation((AvatarAnimationPreset)26);
            idleAnimations[3] = new AvatarAnimation((AvatarAnimationPreset)28);
            idleAnimations[4] = new AvatarAnimation((AvatarAnimationPreset)30);

            idleAnimations[5] = new AvatarAnimation((AvatarAnimationPreset)18);
            idleAnimations[6] = new AvatarAnimation((AvatarAnimationPreset)10);
            idleAnimations[7] = new AvatarAnimation((AvatarAnimationPreset)27);

            // This slot is written through presetanimationlength - 1, so with 9 it fills index 8,
            // right after slots 0 to 7 above.
            idleAnimations[presetanimationlength - 1] = new AvatarAnimation((AvatarAnimationPreset)0);



            CustomAvatarAnimationData punch = Assets.av_punch;
            customAnimations[0] = new CustomAvatarAnimationPlayer(punch.Name, punch.Length, punch.Keyframes);

            CustomAvatarAnimationData faint = Assets.av_faint;
            customAnimations[1] = new CustomAvatarAnimationPlayer(faint.Name, faint.Length, faint.Keyframes);

            CustomAvatarAnimationData test = Assets.av_test;
            customAnimations[2] = new CustomAvatarAnimationPlayer(test.Name, test.Length, test.Keyframes);

            CustomAvatarAnimationData kick = Assets.av_kick;
            customAnimations[3] = new CustomAvatarAnimationPlayer(kick.Name, kick.Length, kick.Keyframes);

            CustomAvatarAnimationData push = Assets.av_push;
            customAnimations[4] = new CustomAvatarAnimationPlayer(push.Name, push.Length, push.Keyframes);



            // Set up matrices for perspective
            projection = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45), Assets.GraphicsDevice.Viewport.AspectRatio, 0.01F, 200);
            world = Matrix.Identity;
        }

        public void AddAvatar(Avatar avatar)
        {
            // The avatar is linked and listed before its LoadContent runs, so its load can already
            // reach this manager.
            avatar.manager = this;
            avatars.Add(avatar);

            // Array.CopyTo throws unless the avatar's arrays have room from index 0 for every
            // element: at least 9 idle slots and 6 custom slots.
            idleAnimations.CopyTo(avatar.idleAnimations, 0);
            customAnimations.CopyTo(avatar.customAnimations, 0);

            avatar.LoadContent();
        }

        /// <summary>
        /// UnloadContent runs even when the avatar is not in the list. In that case List.Remove
        /// just returns false.
        /// </summary>
        public void RemoveAvatar(Avatar avatar)
        {
            avatar.UnloadContent();
            avatars.Remove(avatar);
        }

        public void UnloadContent()
        {
            // Every avatar is unloaded before the list is cleared, which leaves the manager with
            // no avatars.
            for (int i = 0; i < avatars.Count; i++)
            {
                avatars[i].UnloadContent();
            }

            avatars.Clear();
        }

        public void Update(GameTime gameTime)
        {
            // The view is rebuilt before any avatar's Update runs, so it already reflects this
            // frame's clamped camera values.
            HandleCameraInput();

            for (int i = 0; i < avatars.Count; i++)
            {
                avatars[i].Update(gameTime);
            }
        }

        /// <summary>
        /// No input is read here. The method clamps the orbit values and builds the view matrix.
        /// </summary>
        private void HandleCameraInput()
        {
            // Don't let the camera get too close or too far.
            if (cameraDistance > 5)
                cameraDistance = 5;
            else if (cameraDistance < 2)
                cameraDistance = 2;

            // Don't let the camera turn past the vertical.
            if (cameraArc > 36 / 360f * MathHelper.TwoPi)
                cameraArc = 36 / 360f * MathHelper.TwoPi;
            else if (cameraArc < -0.7853785f)
                cameraArc = -0.7853785f;

            // The camera starts at (0, d, d), which lies √2·d from the origin, so the default 2.5
            // gives about 3.54. With the default 18-degree arc and a half-turn rotation, the point
            // ends near (0, 1.61, -3.15) before the world offset is added.
            Vector3 cameraPosition = new Vector3(0, cameraDistance, cameraDistance);
            cameraPosition = Vector3.Transform(cameraPosition, Matrix.CreateRotationX(cameraArc));
            cameraPosition = Vector3.Transform(cameraPosition, Matrix.CreateRotationY(cameraRotation));
            cameraPosition += world.Translation;

            // The camera aims 1.2 units above the world origin. The trailing translation then
            // shifts the whole view along view-space X by minus the safe-area center X times
            // Sts.unitScale.
            view = Matrix.CreateLookAt(cameraPosition, world.Translation + new Vector3(0, 1.2f, 0), Vector3.Up)
                * Matrix.CreateTranslation(new Vector3(-Sts.ScreenBoundsSafe.Center.X * Sts.unitScale, 0, 0));
        }

        /// <summary>
        /// With no indices every avatar draws. Otherwise avatar i draws once for each time i
        /// appears, so Draw(gt, 1, 1) draws avatar 1 twice, and indices past the list are ignored.
        /// </summary>
        public void Draw(GameTime gameTime, params int[] indices)
        {
            for (int i = 0; i < avatars.Count; i++)
            {
                if (indices.Length < 1)
                    avatars[i].Draw(gameTime);
                else
                {
                    for (int d = 0; d < indices.Length; d++)
                    {
                        if (i == indices[d])
                            avatars[i].Draw(gameTime);
                    }
                }

            }
        }
    }
}

/*
 * Wraps one XNA avatar. It picks a body from raw description bytes, a signed-in gamer or a random
 * roll, keeps an AvatarRenderer for that body, and poses it each frame from either a preset idle
 * clip or a custom clip. Callers set manager, call LoadContent, then pick a clip with
 * PlayAnimation and a face with SetExpression. Update moves the avatar, advances the chosen clip
 * and stores its bone transforms, and Draw renders those bones with customExpression.
 * checkForRenderer runs in LoadContent and in every Update, so a renderer dropped by UnloadContent
 * is rebuilt on the next Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using CustomAvatarAnimation;
namespace Avatar_Showdown
{
    class Avatar
    {

        #region Fields (12)

        /// <summary>
        /// Null when the avatar is built from bytes or with no gamer, so checkForRenderer then
        /// never reads a gamer's avatar.
        /// </summary>
        SignedInGamer Gamer;

        /// <summary>
        /// Shared face state: SetExpression edits it in place, and Draw passes it to the renderer
        /// each frame.
        /// </summary>
        public AvatarExpression customExpression = new AvatarExpression();
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Rotation;
        public Vector3 Scale;
        /// <summary>
        /// Must be assigned before LoadContent, because every loader copies manager.projection and
        /// Update reads manager.view.
        /// </summary>
        public AvatarManager manager;

        /// <summary>
        /// Values up to Idle4 make Update use a preset idle clip; later values make it use a custom
        /// clip through animationIndex.
        /// </summary>
        AnimationType currentType = AnimationType.Idle4;
        AvatarRenderer avatarRenderer;
        public AvatarDescription avatarDescription;
        /// <summary>
        /// Indexed directly by (int)currentType for idle types. This class never fills the slots,
        /// so each slot that is reached must be set from outside before PlayAnimation or Update
        /// touches it.
        /// </summary>
        public AvatarAnimation[] idleAnimations = new AvatarAnimation[AvatarManager.presetanimationlength];
        /// <summary>
        /// PlayAnimation uses only slots 0 to 4, and Kick and Stance share slot 3.
        /// </summary>
        public CustomAvatarAnimationPlayer[] customAnimations = new CustomAvatarAnimationPlayer[6];

        #endregion

        #region Fields (4)

        private byte[] descriptionBytes;
        private IList<Matrix> currentBoneTransforms;
        /// <summary>
        /// Stays false until the first Update, so Draw cannot render before bone transforms exist.
        /// </summary>
        private bool hasSetBones;
        /// <summary>
        /// Slot in customAnimations chosen by the last PlayAnimation; it is 0 for Punch and for
        /// every type PlayAnimation does not list.
        /// </summary>
        private int animationIndex;

        #endregion

        #region Constructors (2)

        /// <summary>
        /// Keeps only the bytes; the renderer is built later, after manager is set.
        /// </summary>
        public Avatar(byte[] description)
        {
            descriptionBytes = description;
            Gamer = null;
        }

        /// <summary>
        /// A null gamer leads checkForRenderer to build a random avatar.
        /// </summary>
        public Avatar(SignedInGamer gamer)
        {
            if (gamer != null)
                Gamer = gamer;
            else
                Gamer = null;
        }

        #endregion

        #region Methods (12)

        // Public Methods (6) 

        public void Draw(GameTime gameTime)
        {
            // Both checks are needed: the renderer is null until a loader runs, and
            // currentBoneTransforms is null until Update has run.
            if (avatarRenderer != null && hasSetBones)
            {
                // Works out to (-100, 0, 1), a direction pointing almost entirely along negative
                // X.
                avatarRenderer.LightDirection = Vector3.UnitZ - Vector3.UnitX * 100;
                avatarRenderer.Draw(currentBoneTransforms, customExpression);
            }
        }

        /// <summary>
        /// Scale starts at one, so the world matrix built in Update is unscaled unless a caller
        /// changes Scale afterwards.
        /// </summary>
        public void LoadContent()
        {
            Scale = Vector3.One;
            checkForRenderer();
        }

        /// <summary>
        /// Maps the type to a custom slot and seeks that clip to a start time. Any type not listed
        /// rewinds idleAnimations[(int)animationType] and also rewinds custom slot 0, because index
        /// stays 0. For example, Kick seeks slot 3 to 850 ms.
        /// </summary>
        public void PlayAnimation(AnimationType animationType)
        {
            int index = 0;
            currentType = animationType;
            if (animationType == AnimationType.Punch)
                index = 0;
            else if (animationType == AnimationType.Faint)
                index = 1;
            else if (animationType == AnimationType.Test)
                index = 2;
            else if (animationType == AnimationType.Kick)
                index = 3;
            else if (animationType == AnimationType.Stance)
                index = 3;
            else if (animationType == AnimationType.Push)
                index = 4;
            else
                idleAnimations[(int)currentType].CurrentPosition = TimeSpan.Zero;
            // Update reads this to pick which custom clip supplies the bones.
            animationIndex = index;
            // Punch, Kick, Stance and Push start partway into their clips. Update never advances
            // those clips, so each holds the single pose at that time.
            if (animationType == AnimationType.Punch)
                customAnimations[index].CurrentPosition = TimeSpan.FromSeconds(.5);
            else if (animationType == AnimationType.Kick)
                customAnimations[index].CurrentPosition = TimeSpan.FromMilliseconds(850);
            else if (animationType == AnimationType.Stance)
                customAnimations[index].CurrentPosition = TimeSpan.FromSeconds(.62);
            else if (animationType == AnimationType.Push)
                customAnimations[index].CurrentPosition = TimeSpan.FromSeconds(.82);
            else
                customAnimations[index].CurrentPosition = TimeSpan.Zero;
        }

        /// <summary>
        /// Overwrites all five parts of customExpression with a fixed set for each type, and the
        /// change shows on the next Draw. Types not listed fall to default, which sets the same
        /// values as Normal.
        /// </summary>
        public void SetExpression(ExpressionType expressionType)
        {
            switch (expressionType)
            {
                case ExpressionType.Tired:
                    customExpression.Mouth = (AvatarMouth)5;
                    customExpression.LeftEye = (AvatarEye)7;
                    customExpression.RightEye = (AvatarEye)7;
                    customExpression.LeftEyebrow = (AvatarEyebrow)4;
                    customExpression.RightEyebrow = (AvatarEyebrow)4;
                    break;
                case ExpressionType.Normal:
                    customExpression.Mouth = (AvatarMouth)0;
                    customExpression.LeftEye = (AvatarEye)0;
                    customExpression.RightEye = (AvatarEye)0;
                    customExpression.LeftEyebrow = (AvatarEyebrow)0;
                    customExpression.RightEyebrow = (AvatarEyebrow)0;
                    break;
                case ExpressionType.Happy:
                    customExpression.Mouth = (AvatarMouth)6;
                    customExpression.LeftEye = (AvatarEye)6;
                    customExpression.RightEye = (AvatarEye)6;
                    customExpression.LeftEyebrow = (AvatarEyebrow)4;
                    customExpression.RightEyebrow = (AvatarEyebrow)4;
                    break;
                case ExpressionType.Dead:
                    customExpression.Mouth = (AvatarMouth)5;
                    customExpression.LeftEye = (AvatarEye)9;
                    customExpression.RightEye = (AvatarEye)9;
                    customExpression.LeftEyebrow = (AvatarEyebrow)4;
                    customExpression.RightEyebrow = (AvatarEyebrow)4;
                    break;
                case ExpressionType.Ready:
                    customExpression.Mouth = (AvatarMouth)2;
                    customExpression.LeftEye = (AvatarEye)7;
                    customExpression.RightEye = (AvatarEye)7;
                    customExpression.LeftEyebrow = (AvatarEyebrow)2;
                    customExpression.RightEyebrow = (AvatarEyebrow)2;
                    break;
                case ExpressionType.Angry:
                    customExpression.Mouth = AvatarMouth.Angry;
                    customExpression.LeftEye = AvatarEye.Angry;
                    customExpression.RightEye = AvatarEye.Angry;
                    customExpression.LeftEyebrow = AvatarEyebrow.Angry;
                    customExpression.RightEyebrow = AvatarEyebrow.Angry;
                    break;
                case ExpressionType.Sad:
                    customExpression.Mouth = (AvatarMouth)1;
                    customExpression.LeftEye = (AvatarEye)1;
                    customExpression.RightEye = (AvatarEye)1;
                    customExpression.LeftEyebrow = (AvatarEyebrow)1;
                    customExpression.RightEyebrow = (AvatarEyebrow)1;
                    break;
                case ExpressionType.Dazed:
                    customExpression.Mouth = (AvatarMouth)7;
                    customExpression.LeftEye = (AvatarEye)0;
                    customExpression.RightEye = (AvatarEye)0;
                    customExpression.LeftEyebrow = (AvatarEyebrow)0;
                    customExpression.RightEyebrow = (AvatarEyebrow)0;
                    break;
                // Random.Next excludes its upper bound, so eyes and mouth get 0 to 13 and eyebrows
                // get 0 to 4. Each is drawn independently, so the left and right sides can differ.
                case ExpressionType.Random:
                    customExpression.LeftEye = (AvatarEye)Tools.Random.Next(0, 14);
                    customExpression.RightEye = (AvatarEye)Tools.Random.Next(0, 14);
                    customExpression.Mouth = (AvatarMouth)Tools.Random.Next(0, 14);
                    customExpression.LeftEyebrow = (AvatarEyebrow)Tools.Random.Next(0, 5);
                    customExpression.RightEyebrow = (AvatarEyebrow)Tools.Random.Next(0, 5);
                    break;
                default:
                    customExpression.Mouth = (AvatarMouth)0;
                    customExpression.LeftEye = (AvatarEye)0;
                    customExpression.RightEye = (AvatarEye)0;
                    customExpression.LeftEyebrow = (AvatarEyebrow)0;
                    customExpression.RightEyebrow = (AvatarEyebrow)0;
                    break;
            }
        }

        /// <summary>
        /// Disposes only the renderer. avatarDescription, position and clips stay, and the next
        /// Update builds a new renderer.
        /// </summary>
        public void UnloadContent()
        {
            UnloadAvatar();
        }

        public void Update(GameTime gameTime)
        {
            // Simple Euler step: with Velocity (2, 0, 0) and a 0.5 s frame, Position gains (1, 0,
            // 0).
            Position += Velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
            checkForRenderer();
            // Set before the branch because both branches always assign currentBoneTransforms.
            hasSetBones = true;
            if (currentType <= AnimationType.Idle4)
            {
                idleAnimations[(int)currentType].Update(
                gameTime.ElapsedGameTime, false);
                currentBoneTransforms = idleAnimations[(int)currentType].BoneTransforms;
            }
            else
            {
                // Only slots other than 0 advance, and never for Kick, Stance, Angry or Push.
                // Punch, Kick, Stance and Push therefore stay on the pose PlayAnimation seeked to,
                // while Faint and Test play on.
                if (animationIndex != 0 && currentType != AnimationType.Kick
                    && currentType != AnimationType.Stance && currentType != AnimationType.Angry
                    && currentType != AnimationType.Push)
                    customAnimations[animationIndex].Update(
                    gameTime.ElapsedGameTime, false);
                currentBoneTransforms = customAnimations[animationIndex].BoneTransforms;
            }
            if (avatarRenderer != null)
            {
                avatarRenderer.View = manager.view;
                // Scales first, then rotates with Rotation.Y as yaw, X as pitch and Z as roll,
                // then moves to the negated Position times Sts.unitScale. Reordering the factors
                // would rotate or scale about a different point.
                avatarRenderer.World =
                    Matrix.CreateScale(Scale) *
                        Matrix.CreateFromYawPitchRoll(Rotation.Y, Rotation.X, Rotation.Z) *
                        Matrix.CreateTranslation(-Position * Sts.unitScale);
            }
        }

        // Private Methods (6) 

        private void checkForRenderer()
        {
            // Source priority is the stored bytes first, then a random body when there is no
            // gamer, then the gamer's own avatar.
            if (avatarRenderer == null)
            {
                if (descriptionBytes != null)
                    LoadAvatarDescription();
                else if (Gamer == null)
                    LoadRandomAvatar();
                else
                    LoadAvatar();
            }
            // Runs even when a renderer already exists, so an invalid description from bytes or
            // from a gamer is swapped for a random one.
            if (avatarDescription != null && !avatarDescription.IsValid)
            {
                LoadRandomAvatar();
            }
        }

        private void LoadAvatar()
        {
            TryToLoadUserAvatar();
        }

        /// <summary>
        /// UnloadAvatar runs first so the old renderer is disposed before its reference is
        /// overwritten; the other loaders follow the same order.
        /// </summary>
        private void LoadAvatarDescription()
        {
            UnloadAvatar();

            avatarDescription = new AvatarDescription(descriptionBytes);
            avatarRenderer = new AvatarRenderer(avatarDescription);
            avatarRenderer.Projection = manager.projection;
        }

        private void LoadRandomAvatar()
        {
            UnloadAvatar();
            avatarDescription = AvatarDescription.CreateRandom();
            avatarRenderer = new AvatarRenderer(avatarDescription);
            avatarRenderer.Projection = manager.projection;
        }

        /// <summary>
        /// Returns true whenever a gamer exists, even after falling back to a random avatar;
        /// LoadAvatar ignores the result.
        /// </summary>
        private bool TryToLoadUserAvatar()
        {
            UnloadAvatar();
            if (Gamer != null)
            {
                avatarDescription = Gamer.Avatar;
                if (avatarDescription.IsValid)
                {
                    avatarRenderer = new AvatarRenderer(avatarDescription);
                    avatarRenderer.Projection = manager.projection;
                }
                else
                    LoadRandomAvatar();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting the field to null after Dispose lets checkForRenderer treat the avatar as
        /// unloaded and keeps Draw from using a disposed renderer.
        /// </summary>
        private void UnloadAvatar()
        {
            if (avatarRenderer != null)
            {
                avatarRenderer.Dispose();
                avatarRenderer = null;
            }
        }

        #endregion
    }
}

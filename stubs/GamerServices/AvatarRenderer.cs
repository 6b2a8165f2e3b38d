// Stands in for the console's AvatarRenderer (GamerServices avatar system), which drew a player's
// avatar. The console's avatar models are not here, so it draws one plain box of the avatar's
// height standing at World, which shows where and how big the avatar is.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Draws an avatar with the given world, view and projection; its graphics device is the one
    /// of the game the GamerServicesComponent was made for.
    /// </summary>
    public class AvatarRenderer : IDisposable
    {
        #region Fields

        /// <summary>
        /// Half the box's width (x) and depth (z) in metres.
        /// </summary>
        private const float HalfWidth = 0.25f;
        private const float HalfDepth = 0.15f;

        private readonly VertexPosition[] vertices;
        private readonly Color color;
        private BasicEffect effect;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the box from the avatar's height; its colour comes from three of the description
        /// bytes, so different avatars tell apart.
        /// </summary>
        public AvatarRenderer(AvatarDescription avatarDescription)
        {
            byte[] data = avatarDescription.Description;
            color = new Color(data[17], data[18], data[19]);
            vertices = CreateBox(avatarDescription.Height);
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        #endregion

        #region Properties

        public Matrix World { get; set; }

        public Matrix View { get; set; }

        public Matrix Projection { get; set; }

        /// <summary>
        /// Kept as set; the box is flat-coloured, so no light falls on it.
        /// </summary>
        public Vector3 LightDirection { get; set; }

        public bool IsDisposed { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the box at World; the box has no bones or face, so both are ignored.
        /// </summary>
        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            GraphicsDevice device = GamerServicesComponent.CurrentGame.GraphicsDevice;
            if (effect == null)
            {
                effect = new BasicEffect(device);
                effect.DiffuseColor = color.ToVector3();
            }
            effect.World = World;
            effect.View = View;
            effect.Projection = Projection;

            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            // Faces are listed without regard to winding, so none may be culled.
            device.RasterizerState = RasterizerState.CullNone;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);
        }

        public void Dispose()
        {
            if (effect != null)
                effect.Dispose();
            IsDisposed = true;
        }

        /// <summary>
        /// Twelve triangles of a box standing on y = 0, centred on the x and z axes.
        /// </summary>
        private static VertexPosition[] CreateBox(float height)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3(
                    (i & 1) == 0 ? -HalfWidth : HalfWidth,
                    (i & 2) == 0 ? 0 : height,
                    (i & 4) == 0 ? -HalfDepth : HalfDepth);
            }
            // Each face as two triangles of corner numbers: bottom, top, left, right, back, front.
            int[] faces =
            {
                0, 1, 5, 0, 5, 4,
                2, 3, 7, 2, 7, 6,
                0, 2, 6, 0, 6, 4,
                1, 3, 7, 1, 7, 5,
                0, 1, 3, 0, 3, 2,
                4, 5, 7, 4, 7, 6,
            };
            VertexPosition[] box = new VertexPosition[faces.Length];
            for (int i = 0; i < faces.Length; i++)
                box[i] = new VertexPosition(corners[faces[i]]);
            return box;
        }

        #endregion
    }
}

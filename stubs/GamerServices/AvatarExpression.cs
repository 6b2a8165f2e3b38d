// Stands in for the console's AvatarExpression (GamerServices avatar system): the face an avatar
// is drawn with.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Eyes, eyebrows and mouth of an avatar's face.
    /// </summary>
    public struct AvatarExpression
    {
        #region Properties

        public AvatarEye LeftEye { get; set; }

        public AvatarEye RightEye { get; set; }

        public AvatarEyebrow LeftEyebrow { get; set; }

        public AvatarEyebrow RightEyebrow { get; set; }

        public AvatarMouth Mouth { get; set; }

        #endregion
    }
}

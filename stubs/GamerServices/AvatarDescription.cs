// Stands in for the console's AvatarDescription (GamerServices avatar system): the packed bytes
// that describe how a player's avatar looks.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// An avatar's 1021 description bytes, with the height they give.
    /// </summary>
    public class AvatarDescription
    {
        #region Fields

        private const int DescriptionLength = 1021;

        /// <summary>
        /// The byte the height is read from.
        /// </summary>
        private const int HeightByte = 16;

        private static readonly Random random = new Random();

        #endregion

        #region Constructors

        public AvatarDescription(byte[] data)
        {
            Description = data;
        }

        #endregion

        #region Properties

        public byte[] Description { get; private set; }

        /// <summary>
        /// Only a description of exactly 1021 bytes describes an avatar.
        /// </summary>
        public bool IsValid
        {
            get { return Description.Length == DescriptionLength; }
        }

        /// <summary>
        /// Height in metres, from 1.3 (byte 0) to 2.0 (byte 255).
        /// </summary>
        public float Height
        {
            get { return 1.3f + 0.7f * Description[HeightByte] / 255f; }
        }

        #endregion

        #region Methods

        public static AvatarDescription CreateRandom()
        {
            byte[] data = new byte[DescriptionLength];
            random.NextBytes(data);
            return new AvatarDescription(data);
        }

        #endregion
    }
}

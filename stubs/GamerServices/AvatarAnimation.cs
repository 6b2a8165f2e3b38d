// Stands in for the console's AvatarAnimation (GamerServices avatar system): a built-in avatar
// animation. The console's clips are not here, so every preset holds the rest pose over a fixed
// length while its clock runs.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A preset animation: 71 bone transforms (all identity here) and a position in time
    /// that Update advances.
    /// </summary>
    public class AvatarAnimation
    {
        #region Fields

        private const int BoneCount = 71;

        /// <summary>
        /// Every preset lasts this long here.
        /// </summary>
        private static readonly TimeSpan PresetLength = TimeSpan.FromSeconds(3);

        #endregion

        #region Constructors

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            Matrix[] bones = new Matrix[BoneCount];
            for (int i = 0; i < BoneCount; i++)
                bones[i] = Matrix.Identity;
            BoneTransforms = new ReadOnlyCollection<Matrix>(bones);
        }

        #endregion

        #region Properties

        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }

        public TimeSpan CurrentPosition { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Moves the clock on by elapsed; past the end it wraps when looping, otherwise it stops
        /// at the end.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition += elapsedAnimationTime;
            if (CurrentPosition >= PresetLength)
            {
                if (loop)
                    CurrentPosition = TimeSpan.FromTicks(CurrentPosition.Ticks % PresetLength.Ticks);
                else
                    CurrentPosition = PresetLength;
            }
        }

        #endregion
    }
}

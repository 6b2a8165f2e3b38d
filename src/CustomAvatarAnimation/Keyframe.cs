using System;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// One bone's transform from a given time in a custom avatar animation onward.
    /// </summary>
    public class Keyframe
    {
        /// <summary>
        /// Index of the bone (0 to 70) this keyframe moves.
        /// </summary>
        public int Bone;

        /// <summary>
        /// Time from the start of the animation at which the transform applies.
        /// </summary>
        public TimeSpan Time;

        public Matrix Transform;

        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays a custom avatar animation: CurrentPosition moves through the clip, and
    /// BoneTransforms holds, for each of the avatar's 71 bones, the transform of that bone's
    /// latest keyframe at or before CurrentPosition (identity while it has none).
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        #region Fields

        /// <summary>
        /// Bones in an avatar skeleton.
        /// </summary>
        public const int BoneCount = 71;

        string name;
        TimeSpan length;
        IList<Keyframe> keyframes;
        TimeSpan currentPosition;

        Matrix[] boneTransforms = new Matrix[BoneCount];
        ReadOnlyCollection<Matrix> boneTransformsView;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        /// <summary>
        /// Position in the clip; setting it poses the bones at once.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                updateBoneTransforms();
            }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransformsView; }
        }

        #endregion

        #region Initialization

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes)
        {
            this.name = name;
            this.length = length;
            this.keyframes = keyframes;
            boneTransformsView = new ReadOnlyCollection<Matrix>(boneTransforms);
            CurrentPosition = TimeSpan.Zero;
        }

        #endregion

        #region Update

        /// <summary>
        /// Advances the clip by elapsed. Past its end it wraps to the start when loop is set, and
        /// otherwise stays on the last frame.
        /// </summary>
        public void Update(TimeSpan elapsed, bool loop)
        {
            TimeSpan position = currentPosition + elapsed;
            if (position >= length)
            {
                if (loop && length > TimeSpan.Zero)
                    position = TimeSpan.FromTicks(position.Ticks % length.Ticks);
                else
                    position = length;
            }
            CurrentPosition = position;
        }

        void updateBoneTransforms()
        {
            // Time of the keyframe each bone currently holds; a keyframe later in the list wins
            // a tie, so the list's order decides between keyframes of the same time.
            TimeSpan[] setAt = new TimeSpan[BoneCount];
            bool[] isSet = new bool[BoneCount];

            for (int i = 0; i < BoneCount; i++)
                boneTransforms[i] = Matrix.Identity;

            foreach (Keyframe keyframe in keyframes)
            {
                if (keyframe.Time <= currentPosition &&
                    (!isSet[keyframe.Bone] || keyframe.Time >= setAt[keyframe.Bone]))
                {
                    boneTransforms[keyframe.Bone] = keyframe.Transform;
                    setAt[keyframe.Bone] = keyframe.Time;
                    isSet[keyframe.Bone] = true;
                }
            }
        }

        #endregion
    }
}

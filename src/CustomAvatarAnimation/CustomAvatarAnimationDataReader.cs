using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Reads a CustomAvatarAnimationData from its .xnb: the name, the length in ticks, the
    /// keyframe count, then per keyframe the bone, the time in ticks and the 16 matrix values.
    /// </summary>
    public class CustomAvatarAnimationDataReader : ContentTypeReader<CustomAvatarAnimationData>
    {
        protected override CustomAvatarAnimationData Read(ContentReader input, CustomAvatarAnimationData existingInstance)
        {
            string name = input.ReadString();
            TimeSpan length = TimeSpan.FromTicks(input.ReadInt64());

            int keyframeCount = input.ReadInt32();
            List<Keyframe> keyframes = new List<Keyframe>(keyframeCount);
            for (int i = 0; i < keyframeCount; i++)
            {
                int bone = input.ReadInt32();
                TimeSpan time = TimeSpan.FromTicks(input.ReadInt64());
                Matrix transform = input.ReadMatrix();
                keyframes.Add(new Keyframe(bone, time, transform));
            }

            return new CustomAvatarAnimationData(name, length, keyframes);
        }
    }
}

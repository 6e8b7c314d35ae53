// Stand-in for XNA 3.1's AvatarAnimation: a preset animation that runs its clock (2 s long, looping);
// having no animation data, it keeps every bone at rest.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarAnimation
    {
        private readonly ReadOnlyCollection<Matrix> boneTransforms;
        private TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            Length = TimeSpan.FromSeconds(2);
            Matrix[] bones = new Matrix[AvatarRenderer.BoneCount];
            for (int i = 0; i < bones.Length; i++)
                bones[i] = Matrix.Identity;
            boneTransforms = new ReadOnlyCollection<Matrix>(bones);
        }

        public TimeSpan Length { get; private set; }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        public AvatarExpression Expression
        {
            get { return new AvatarExpression(); }
        }

        /// <summary>Advances the clock, wrapping at Length.</summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            currentPosition += elapsedAnimationTime;
            if (currentPosition >= Length)
                currentPosition = TimeSpan.FromTicks(currentPosition.Ticks % Length.Ticks);
        }
    }
}

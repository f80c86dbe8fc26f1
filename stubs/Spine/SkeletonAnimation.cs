// Stand-in for Spine's Spine.Unity.SkeletonAnimation: plays its AnimationState each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;
        private string animationName;
        private AnimationState animationState;
        private int stateOwner;
        private readonly Skeleton skeletonData = new Skeleton();

        // Made on first use and never shared with a copy of this component.
        public AnimationState state
        {
            get
            {
                if (animationState == null || stateOwner != GetInstanceID())
                {
                    animationState = new AnimationState();
                    stateOwner = GetInstanceID();
                }
                return animationState;
            }
        }

        public Skeleton skeleton
        {
            get { return skeletonData; }
        }

        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (animationName == value)
                {
                    return;
                }
                animationName = value;
                state.SetAnimation(0, value, loop);
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}

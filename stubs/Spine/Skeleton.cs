// Stand-in for Spine's Spine.Skeleton: no bones, so resetting the pose does nothing.
namespace Spine
{
    public class Skeleton
    {
        public void SetToSetupPose()
        {
        }
    }
}

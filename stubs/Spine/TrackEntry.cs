// Stand-in for Spine's Spine.TrackEntry: an animation playing on a track.
namespace Spine
{
    public class TrackEntry
    {
        internal string name;
        internal bool loop;
        internal float time;
    }
}

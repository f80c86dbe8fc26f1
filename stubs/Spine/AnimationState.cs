// Stand-in for Spine's Spine.AnimationState: with no skeleton data each animation lasts a nominal second and completes each loop.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        private const float NominalDuration = 1f;
        private readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public event CompleteDelegate Complete;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            tracks[trackIndex] = new TrackEntry { name = animationName, loop = loop };
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        public void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry entry = track.Value;
                int before = (int)(entry.time / NominalDuration);
                entry.time += delta;
                int after = (int)(entry.time / NominalDuration);
                if (after > before && (entry.loop || before == 0) && Complete != null)
                {
                    Complete(this, track.Key, after);
                }
            }
        }

        // The names of the playing animations, as Spine prints them.
        public override string ToString()
        {
            List<string> names = new List<string>();
            foreach (TrackEntry entry in tracks.Values)
            {
                names.Add(entry.name);
            }
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }
}

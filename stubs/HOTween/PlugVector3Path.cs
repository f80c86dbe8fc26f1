// Stand-in for HOTween's Holoville.HOTween.Plugins.PlugVector3Path: moves a Vector3 along path points at an even speed.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path
    {
        private readonly Vector3[] path;
        private readonly bool relative;
        private readonly PathType pathType;

        public PlugVector3Path(Vector3[] path, PathType pathType) : this(path, false, pathType)
        {
        }

        public PlugVector3Path(Vector3[] path, bool isRelative, PathType pathType)
        {
            this.path = path;
            relative = isRelative;
            this.pathType = pathType;
        }

        // The points of the path, the start value added first as HOTween does.
        internal Vector3[] Points(Vector3 start)
        {
            Vector3[] points = new Vector3[path.Length + 1];
            points[0] = start;
            for (int i = 0; i < path.Length; i++)
            {
                points[i + 1] = relative ? start + path[i] : path[i];
            }
            return points;
        }

        internal Vector3 Evaluate(Vector3[] points, float factor)
        {
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            float distance = Mathf.Clamp(factor, 0f, 1f) * total;
            for (int i = 1; i < points.Length; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (length > 0f && distance <= length)
                {
                    return Segment(points, i, distance / length);
                }
                distance -= length;
            }
            return points[points.Length - 1];
        }

        private Vector3 Segment(Vector3[] points, int i, float t)
        {
            Vector3 a = points[i - 1];
            Vector3 b = points[i];
            if (pathType == PathType.Linear)
            {
                return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
            }
            Vector3 before = points[System.Math.Max(i - 2, 0)];
            Vector3 after = points[System.Math.Min(i + 1, points.Length - 1)];
            return new Vector3(CatmullRom(before.x, a.x, b.x, after.x, t), CatmullRom(before.y, a.y, b.y, after.y, t),
                CatmullRom(before.z, a.z, b.z, after.z, t));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float t)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t
                + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
        }
    }
}

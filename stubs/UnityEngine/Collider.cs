// Stand-in for Unity's engine (UnityEngine.Collider, BoxCollider): nothing collides; bounds are the box's in world space.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Colliders.World(transform, new Bounds(center, size)); } }
    }

    static class Colliders
    {
        // The world box around a local box's corners.
        internal static Bounds World(Transform t, Bounds local)
        {
            Bounds b = new Bounds(t.TransformPoint(local.min), Vector3.zero);
            Vector3 lo = local.min, hi = local.max;
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
            return b;
        }
    }
}

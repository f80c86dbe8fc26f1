// Stand-in for Unity's engine (UnityEngine.Renderer, MeshRenderer, ParticleSystemRenderer, Material): nothing is drawn; bounds come from the mesh, else a point at the object.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.mesh != null ? Colliders.World(transform, filter.mesh.bounds) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class Material : Object
    {
    }
}

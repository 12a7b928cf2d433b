// Stand-in for the Unity engine: the 2D physics and mesh components the scripts use. Nothing is
// simulated or drawn.
namespace UnityEngine
{
    // A unit box, Unity's default size, scaled by its transform.
    public class BoxCollider2D : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class PolygonCollider2D : Component
    {
        public Vector2[] points;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;

        // Normals only serve lighting, and nothing is drawn here.
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        private Mesh assigned;

        // As in Unity, reading mesh when none is set makes a new one, kept from then on.
        public Mesh mesh
        {
            get => assigned == null ? assigned = new Mesh() : assigned;
            set => assigned = value;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
        public int sortingOrder;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader { get; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // Nothing is drawn, so the colour is not kept.
        public void SetColor(string name, Color value) { }
    }
}

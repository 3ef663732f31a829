// Stand-in for UnityEngine's Renderer kinds (engine not available here).
namespace UnityEngine
{
    // Holds its materials; nothing is drawn. material and sharedMaterial are the first one.
    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set
            {
                if (sharedMaterials.Length == 0)
                {
                    sharedMaterials = new Material[1];
                }
                sharedMaterials[0] = value;
            }
        }

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        // A copy of the array, as in Unity.
        public Material[] materials
        {
            get { return (Material[])sharedMaterials.Clone(); }
            set { sharedMaterials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] positions)
        {
            this.positions = (Vector3[])positions.Clone();
        }
    }
}

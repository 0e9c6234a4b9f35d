// Stand-in for UnityEngine.Renderer: draws nothing; reading material makes the renderer's own copy, as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        int matOwnerId;   // instance id of the renderer the material was made for

        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                if (mat == null) mat = new Material { name = "Default-Material (Instance)" };
                else if (matOwnerId != GetInstanceID()) mat = mat.Copy();
                matOwnerId = GetInstanceID();
                return mat;
            }
            set
            {
                mat = value;
                matOwnerId = GetInstanceID();
            }
        }
    }
}

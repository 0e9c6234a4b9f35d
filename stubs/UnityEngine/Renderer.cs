// Stand-in for UnityEngine.Renderer (Unity engine): draws nothing; keeps whether it is enabled and its material.
// Reading material gives the renderer a material of its own, as in Unity: a copy made by Instantiate copies the
// material it shared on its first read.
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

// Stand-in for UnityEngine.UI.Graphic: the base of drawn UI elements; keeps its colour (white at first).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

// Stand-in for UnityEngine.UI.Scrollbar: keeps the size of its handle (0..1).
namespace UnityEngine.UI
{
    public class Scrollbar : MonoBehaviour
    {
        float handleSize = 0.2f;

        public float size { get { return handleSize; } set { handleSize = Mathf.Clamp01(value); } }
    }
}

// Stand-in for UnityEngine.UI.CanvasScaler: keeps its scale mode; nothing is scaled.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }

        public ScaleMode uiScaleMode { get; set; }
    }
}

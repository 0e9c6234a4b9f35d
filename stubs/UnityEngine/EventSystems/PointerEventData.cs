// Stand-in for UnityEngine.EventSystems.PointerEventData: keeps whether a drag is going on.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public bool dragging { get; set; }
    }
}

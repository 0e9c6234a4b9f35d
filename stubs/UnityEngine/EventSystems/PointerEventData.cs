// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): the data of a pointer event; keeps
// whether a drag is going on.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public bool dragging { get; set; }
    }
}

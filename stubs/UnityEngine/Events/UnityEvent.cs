// Stand-in for UnityEngine.Events.UnityEvent and UnityAction: keeps listeners; nothing raises it here.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        public void AddListener(UnityAction call) { }
    }
}

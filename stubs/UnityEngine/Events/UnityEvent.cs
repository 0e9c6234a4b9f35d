// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine): takes listeners; nothing here raises it
// (a button is pressed by calling its method).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        public void AddListener(UnityAction call) { }
    }
}

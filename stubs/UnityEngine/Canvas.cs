// Stand-in for UnityEngine.Canvas: holds its sorting order; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

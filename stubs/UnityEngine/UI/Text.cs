// Stand-in for UnityEngine.UI.Text: a UI label that keeps its text, font and font size.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }
}

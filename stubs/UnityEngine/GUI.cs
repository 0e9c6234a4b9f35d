// Stand-in for UnityEngine.GUI: Button and Box; a label clicked through StandIn.Host.Click presses once.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> queued = new List<string>();    // clicks waiting for the next pass
        static readonly List<string> pressing = new List<string>();  // clicks of the pass being run
        static List<string> drawing = new List<string>();
        internal static List<string> LastPass = new List<string>();

        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public static bool Button(Rect position, string text)
        {
            // Nothing is drawn, unlike Unity; Button and Box only record their text, a button's in
            // brackets, for LastPass.
            drawing.Add("[" + text + "]");
            return pressing.Remove(text);
        }

        public static void Box(Rect position, string text)
        {
            drawing.Add(text);
        }

        internal static void Click(string label) { queued.Add(label); }

        internal static void BeginPass()
        {
            pressing.Clear();
            pressing.AddRange(queued);
            queued.Clear();
            drawing = new List<string>();
        }

        internal static void EndPass()
        {
            foreach (string label in pressing) StandIn.Loop.Log("click: no OnGUI button labelled '" + label + "'");
            pressing.Clear();
            LastPass = drawing;
        }

        internal static void Reset()
        {
            queued.Clear();
            pressing.Clear();
            drawing = new List<string>();
            LastPass = new List<string>();
            color = new Color(1f, 1f, 1f, 1f);
        }
    }
}

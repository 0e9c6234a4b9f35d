// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): Open gives an on-screen keyboard object that keeps
// its text and stays open (active, not done, not cancelled) until the game or a test closes it. What the player
// types comes through StandIn.Host.Type, into the keyboard opened last while it is still open.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0 }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard opened;

        public static bool hideInput { get; set; }

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }

        TouchScreenKeyboard(string text)
        {
            this.text = text ?? "";
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
                                               bool multiline, bool secure, bool alert)
        {
            opened = new TouchScreenKeyboard(text);
            return opened;
        }

        // The player types text into the open keyboard (replacing what it holds) and presses its done key.
        internal static bool Type(string text)
        {
            if (opened == null || !opened.active || opened.done || opened.wasCanceled)
                return false;
            opened.text = text;
            opened.done = true;
            return true;
        }
    }
}

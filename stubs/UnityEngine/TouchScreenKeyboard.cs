// Stand-in for UnityEngine.TouchScreenKeyboard: stays open until closed; StandIn.Host.Type types into it.
namespace UnityEngine
{
    /// <summary>
    /// Open replaces the one static keyboard, which Type finishes with the given text unless it is
    /// inactive, done or cancelled.
    /// </summary>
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

// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): Open gives an on-screen keyboard object that keeps
// its text and stays open (active, not done, not cancelled) until the game or a test closes it.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0 }

    public class TouchScreenKeyboard
    {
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
            return new TouchScreenKeyboard(text);
        }
    }
}

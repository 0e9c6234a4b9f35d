namespace MIVEFEN.Language.DebugLang
{
    /// <summary>
    /// The development build's language buttons: whether they may show (the options pane hides them while it is open,
    /// since it has the language button of its own).
    /// </summary>
    public static class DebugLangButtons
    {
        public static bool show = true;
    }
}

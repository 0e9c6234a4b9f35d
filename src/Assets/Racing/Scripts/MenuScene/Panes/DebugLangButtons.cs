/*
 * One global flag, show, which starts true and can be changed anywhere.
 */
namespace MIVEFEN.Language.DebugLang
{
    public static class DebugLangButtons
    {
        public static bool show = true;
    }
}

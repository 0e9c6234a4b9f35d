/// <summary>
/// String helpers: ShortenTo cuts to maxLength including "...", e.g. "Racing" to 5 gives "Ra...",
/// and Localize looks up a text id.
/// </summary>
public static class StringExtensions
{
    private const string Ellipsis = "...";

    public static string ShortenTo(this string text, int maxLength)
    {
        if (text.Length <= maxLength)
            return text;
        return text.Substring(0, System.Math.Max(maxLength - Ellipsis.Length, 0)) + Ellipsis;
    }

    public static string Localize(this string textId)
    {
        return StringManager.Get(textId);
    }
}

// Names cut to fit their labels.
public static class StringExtensions
{
    private const string Ellipsis = "...";

    // The text itself if it is at most maxLength characters long, else its start and "..." in maxLength characters.
    public static string ShortenTo(this string text, int maxLength)
    {
        if (text.Length <= maxLength)
            return text;
        return text.Substring(0, System.Math.Max(maxLength - Ellipsis.Length, 0)) + Ellipsis;
    }

    // The text of the id in the current language.
    public static string Localize(this string textId)
    {
        return StringManager.Get(textId);
    }
}

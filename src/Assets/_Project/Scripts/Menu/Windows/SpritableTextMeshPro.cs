using System.Text.RegularExpressions;
using MIVEFEN.Localization;

/// <summary>
/// A TextMesh Pro text in which the game's sprite tags, like [cash] or [vers], show as the sprites of that name.
/// </summary>
public class SpritableTextMeshPro : TMProFontLabel
{
    private static readonly Regex spriteTag = new Regex(@"\[(\w+)\]");

    public void SetText(string text)
    {
        SetLabelText(spriteTag.Replace(text ?? string.Empty, "<sprite name=\"$1\">"));
    }
}

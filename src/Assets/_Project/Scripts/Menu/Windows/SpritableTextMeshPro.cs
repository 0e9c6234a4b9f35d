/*
 * Replaces [name] tags with TextMesh Pro sprite tags before setting the label; null becomes empty.
 */
using System.Text.RegularExpressions;
using MIVEFEN.Localization;

public class SpritableTextMeshPro : TMProFontLabel
{
    private static readonly Regex spriteTag = new Regex(@"\[(\w+)\]");

    public void SetText(string text)
    {
        SetLabelText(spriteTag.Replace(text ?? string.Empty, "<sprite name=\"$1\">"));
    }
}

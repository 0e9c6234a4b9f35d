/*
 * An asset listing materials that SetFontTexture points at one shared texture, the current font's
 * texture.
 */
using UnityEngine;

public class LocalizationFontMaterials : ScriptableObject
{
    public Material[] materials;

    public void SetFontTexture(Texture tex)
    {
        foreach (var m in materials)
            m.mainTexture = tex;
    }
}

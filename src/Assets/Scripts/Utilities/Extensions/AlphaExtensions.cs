/*
 * Extension methods that change only the alpha of a sprite, material or text mesh color by reading
 * the color, replacing its alpha and writing it back.
 */
using UnityEngine;

public static class AlphaExtensions
{
    public static void SetSpriteAlpha(this SpriteRenderer renderer, float alpha)
    {
        // Color is a struct, so the modified copy must be assigned back to take effect.
        Color color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }

    public static void SetMaterialAlpha(this Renderer renderer, float alpha)
    {
        // Going through Renderer.material gives this renderer its own material instance, so other
        // users of the shared material keep their alpha.
        renderer.material.SetAlpha(alpha);
    }

    public static void SetAlpha(this Material material, float alpha)
    {
        Color color = material.color;
        color.a = alpha;
        material.color = color;
    }

    public static void SetAlpha(this TextMesh textMesh, float alpha)
    {
        Color color = textMesh.color;
        color.a = alpha;
        textMesh.color = color;
    }
}

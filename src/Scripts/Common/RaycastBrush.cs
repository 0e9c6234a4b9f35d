/*
 * Paints single red pixels onto a texture where a forward ray from this object hits a collider.
 * Setup must supply the texture and its size before Cast is called.
 */
using UnityEngine;

public class RaycastBrush : MonoBehaviour
{
    public float distance = 100.0f;
    private Texture2D newTex;
    private int width;
    private int height;

    public void Setup(int width, int height, Texture2D tex)
    {
        this.width = width; this.height = height; newTex = tex;
    }

    public void Cast()
    {
        RaycastHit hit;
        bool hasHit = Physics.Raycast(transform.position, transform.forward, out hit, distance);
        if (hasHit)
        {
           
            Vector2 pixelUV = hit.textureCoord;

            // Texture coordinates run 0 to 1, so they are scaled by the size to get pixel indices.
            newTex.SetPixel((int)(pixelUV.x * width), (int)(pixelUV.y * height), Color.red);
            newTex.Apply();
        }

        else
        {
        }
    }
}

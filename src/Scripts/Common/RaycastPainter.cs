/*
 * Each frame, casts a ray from the raycaster transform and marks the hit point with one red pixel
 * on a copy of tex1. The copy replaces the material's main texture and is reset from tex1 before
 * each paint, so only the latest hit stays marked.
 */
using UnityEngine;

public class RaycastPainter : MonoBehaviour
{
    public Texture2D tex1;
    public Texture2D tex2;
    private Texture2D newTex;
    public Material texMat;
    public Transform raycaster;
    public float distance = 100.0f;
    // Use this for initialization
    void Start()
    {
        newTex = new Texture2D(tex1.width, tex1.height);
        newTex.SetPixels32(tex1.GetPixels32());
        newTex.Apply();
        texMat.mainTexture = newTex;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        bool hasHit = Physics.Raycast(raycaster.position, raycaster.forward, out hit, distance);
        if (hasHit)
        {
            Vector2 pixelUV = hit.textureCoord;
            newTex.SetPixels32(tex1.GetPixels32());
            // UV (0.5, 0.25) on a 256x256 tex1 marks pixel (128, 64).
            newTex.SetPixel((int)(pixelUV.x * tex1.width), (int)(pixelUV.y * tex1.height), Color.red);
            newTex.Apply();
        }

        else
        {
        }
    }
}

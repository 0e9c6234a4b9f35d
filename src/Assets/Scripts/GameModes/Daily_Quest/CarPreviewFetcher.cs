/*
 * Asks MenuControl's preview generator for a rendered car and puts the resulting texture on a
 * renderer's material. Only one request is tracked: a new request, or destroying the object,
 * cancels the pending one first.
 */
using UnityEngine;

public class CarPreviewFetcher : MonoBehaviour
{
    public MeshRenderer carPreviewRenderer;

    private CarDescriptor pending;

    public void GenerateCarPreview(string carId)
    {
        CancelPending();
        pending = new CarDescriptor { id = carId };
        MenuControl.instance.previewGenerator.Generate(pending, PreviewGenerated);
    }

    private void PreviewGenerated(RenderTexture renderTexture)
    {
        pending = null;
        carPreviewRenderer.material.mainTexture = renderTexture;
    }

    private void CancelPending()
    {
        if (pending != null && MenuControl.instance)
            MenuControl.instance.previewGenerator.CancelGenerating(pending);
        pending = null;
    }

    private void OnDestroy()
    {
        CancelPending();
    }
}

/*
 * Shows one car in a starter-pack menu: its tier sprite, name, rating and a preview texture from a
 * shared generator. SetCar only requests a new preview when the car's descriptor differs from the
 * current one, cancelling any pending request first. The generator's callback swaps in the texture
 * and hides the spinner, and the held RenderTexture is released when replaced or on destroy.
 */
using UnityEngine;

public class StarterPackCarGroup : MonoBehaviour {

    public SpriteRenderer carTierDisplay;
    public TextMesh carNameDisplay;
    public TextMesh carOverallDisplay;

    [SerializeField] private MeshRenderer carPreviewRenderer;
    [SerializeField] private Material carPreviewPlaceholderMaterial;
    private CarDescriptor descriptor;
    [SerializeField] private GameObject loadingSpinner;
    private RenderTexture previewTexture;
    private bool generatingPreview;

    public void SetCar(string id) {
        var car = CarManager.Instance.GetCar(id);
        if (car != null) {
            var desc = car.GetDescriptor();
            // A null descriptor means no preview has been requested yet.
            if ((descriptor == null) || !descriptor.IsSame(desc)) {
                if (generatingPreview) {
                    // This must run before the descriptor is overwritten, because the cancel
                    // request names the old descriptor.
                    CancelPreviewGeneration();
                }
                descriptor = desc;
                GeneratePreview();
            } else {
                // don't need to do anything! already generated same texture
            }
            carTierDisplay.sprite = MenuSprites.GetTierSprite(car.tier);
            carNameDisplay.text = car.displayName;
            // Cars with a blueprint price get the special text colour.
            carNameDisplay.color = car.HasBlueprintPrice() ? MenuSprites.Instance.specialCarTextColor : MenuSprites.Instance.normalCarTextColor;
            carOverallDisplay.text = car.ratingBase.ToString();
        }
    }

    private void GeneratePreview() {
        // The placeholder material stays and the renderer stays hidden until PreviewGenerated
        // runs.
        carPreviewRenderer.material = carPreviewPlaceholderMaterial;
        loadingSpinner.SetActive(true);
        carPreviewRenderer.gameObject.SetActive(false);
        generatingPreview = true;
        MenuControl.instance.promoPackPreviewGenerator.Generate(descriptor, PreviewGenerated);
    }

    private void CancelPreviewGeneration() {
        if (generatingPreview) {
            MenuControl.instance.promoPackPreviewGenerator.CancelGenerating(descriptor);
        }
    }

    private void PreviewGenerated(RenderTexture tex) {
        generatingPreview = false;
        // The previous texture is released before the new one is stored, so only one is held.
        CleanupTexture();
        previewTexture = tex;
        carPreviewRenderer.material.mainTexture = tex;
        loadingSpinner.SetActive(false);
        carPreviewRenderer.gameObject.SetActive(true);
    }

    private void CleanupTexture() {
        // A Unity object tests false when null or destroyed.
        if (previewTexture) {
            previewTexture.Release();
            previewTexture.DiscardContents();
            previewTexture = null;
        }
    }

    void OnDestroy() {
        CleanupTexture();
    }

    public void SetActive(bool active) {
        this.gameObject.SetActive(active);
    }

    string GetTag() {
        return "[StarterPackCarGroup] ";
    }

}

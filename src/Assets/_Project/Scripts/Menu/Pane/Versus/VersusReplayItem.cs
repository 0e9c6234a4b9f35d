/*
 * Shows one opponent replay with its avatar, player name, car name, tier icon, rating and a
 * rendered car preview. Set keeps the current preview when the new replay's car descriptor matches
 * the one already shown. Otherwise it cancels a pending generation or releases the old render
 * texture, then asks the menu's preview generator for a new one, which arrives through
 * PreviewGenerated. The item keeps that render texture and releases it on replacement and in
 * OnDestroy. Setup must run first so the parent pane and roller are known, and PressedAction hands
 * the stored replay back to the parent.
 */
using UnityEngine;

public class VersusReplayItem : MonoBehaviour
{
    VersusPane parent;
    VersusReplay versusReplay;

    [SerializeField]
    TextMesh nameDisplay;

    [SerializeField]
    TextMesh carNameDisplay;

    [SerializeField]
    SpriteRenderer carTierDisplay;

    [SerializeField]
    TextMesh ratingDisplay;

    [SerializeField]
    MenuButton button;

    [SerializeField]
    RollerControl rollerControl;

    [SerializeField]
    Renderer previewRenderer;
    bool isGeneratingPreview;

    RenderTexture rt;

    [SerializeField]
    VersusAvatarFetcher avatarFetcher;

    public void Setup(VersusPane parent, Roller roller)
    {
        this.parent = parent;
        button.roller = roller;
        rollerControl.roller = roller;
    }

    public void Set(VersusReplay versusReplay, bool enabled)
    {
        avatarFetcher.FetchAvatar(versusReplay.facebookId);

        // On the first Set there is no stored replay, so a preview is always generated.
        bool alreadyHasReplay = this.versusReplay != null && this.versusReplay.replay.carDescriptor.IsSame(versusReplay.replay.carDescriptor);

        if (!alreadyHasReplay)
        {
            if (isGeneratingPreview)
            {
                // CancelPreviewGeneration reads the descriptor of the previously stored replay, so
                // it has to run before this.versusReplay is overwritten below.
                CancelPreviewGeneration();
            }
            else
            {
                ClearRT();
            }

            GeneratePreview(versusReplay.replay.carDescriptor);
        }

        SetActive(true);

        this.versusReplay = versusReplay;
        nameDisplay.text = versusReplay.replay.playerName.ShortenTo(11);

        var car = CarManager.Instance.GetCar(versusReplay.replay.carDescriptor.id);
        carNameDisplay.text = car.displayName;
        carTierDisplay.sprite = MenuSprites.Instance.GetTierIcon(car.tier);
        ratingDisplay.text = versusReplay.replay.rating.ToString();

        // enabled only affects the button; the item itself has already been shown above.
        button.SetActive(enabled);
    }

    void GeneratePreview(CarDescriptor carDescriptor)
    {
        ClearRT();
        isGeneratingPreview = true;

        MenuControl.instance.previewGenerator.Generate(carDescriptor, PreviewGenerated);

    }

    void CancelPreviewGeneration()
    {
        MenuControl.instance.previewGenerator.CancelGenerating(versusReplay.replay.carDescriptor);
    }

    void PreviewGenerated(RenderTexture rt)
    {
        // A Unity null check, so a callback arriving after the renderer was destroyed does not
        // touch it.
        if (previewRenderer)
        {
            previewRenderer.material.mainTexture = rt;
        }

        this.rt = rt;

        isGeneratingPreview = false;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    void ClearRT()
    {
        if (rt)
        {
            // Release frees the texture's GPU resources; the field is then nulled so later ClearRT
            // calls do nothing.
            rt.Release();
            rt.DiscardContents();
            rt = null;
        }
    }

    void OnDestroy()
    {
        // Cancelling first stops a pending generation from calling back into a destroyed item.
        if (isGeneratingPreview)
        {
            CancelPreviewGeneration();
        }

        ClearRT();

        avatarFetcher.ClearAvatar();
    }

    private void PressedAction()
    {
        parent.ReplayChosen(versusReplay);
    }
}

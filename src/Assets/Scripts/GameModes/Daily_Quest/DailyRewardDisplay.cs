/*
 * Renders one daily reward slot. Set picks a branch by reward type, and each branch replaces the
 * previous picture and writes the label; the checkmark then shows whether the reward is claimed.
 * rewardPic and rewardRenderer are the shared state: ClearPic destroys the old picture and nulls
 * the renderer, then the branch spawns a new picture beside or under picSlot and records it.
 * SetAlpha fades the background, the recorded renderer and the text together. Both PlayAnim
 * methods enable the Animator before playing a state.
 */
using MIVEFEN.Localization;
using UnityEngine;

public class DailyRewardDisplay : MonoBehaviour {

    [SerializeField] private TMProFontLabel rewardText;
    [SerializeField] private Transform picSlot;
    [SerializeField] private GameObject checkmark;
    [SerializeField] private SpriteRenderer bg;

    /// <summary>
    /// Picture spawned by the last Set. Each branch clears it before spawning again, so a reused
    /// slot holds one picture.
    /// </summary>
    private GameObject rewardPic;
    /// <summary>
    /// Renderer faded by SetAlpha. It stays null for lootbox rewards, because SetForLootbox records
    /// the picture but no renderer, so only the background and text fade there.
    /// </summary>
    private Renderer rewardRenderer;

    [SerializeField] private Animator anim;
    /// <summary>
    /// State hashes are computed once per instance, so Play doesn't hash the state name on every
    /// call.
    /// </summary>
    int glowAnimId = Animator.StringToHash("Glow");
    int checkAnimId = Animator.StringToHash("CheckAnim");

    /// <summary>
    /// The id field holds a rarity string for sub-parts and a lootbox or car id for those types. An
    /// unlisted type clears the picture and shows the raw values, e.g. type X, id "abc" and amount
    /// 3 give "X abc x 3".
    /// </summary>
    public void Set(DailyReward dailyReward, bool claimed) {
        switch (dailyReward.type) {
            case DailyRewardType.CurrencyCash:
                SetForCurrency(CurrencyType.Cash, dailyReward.amount);
                break;
            case DailyRewardType.CurrencyPremium:
                SetForCurrency(CurrencyType.Premium, dailyReward.amount);
                break;
            case DailyRewardType.CurrencyVersus:
                SetForCurrency(CurrencyType.Versus, dailyReward.amount);
                break;
            case DailyRewardType.SubPart:
                SetForSubPart(dailyReward.id, dailyReward.amount);
                break;
            case DailyRewardType.Blueprint:
                SetForBlueprint(dailyReward.amount);
                break;
            case DailyRewardType.Lootbox:
                SetForLootbox(dailyReward.id);
                break;
            case DailyRewardType.Car:
                SetForCar(dailyReward.id);
                break;
            default:
                ClearPic();
                SetText(dailyReward.type + " " + dailyReward.id + " x " + dailyReward.amount);
                break;
        }

        // The checkmark is optional; when it is assigned, it shows only for claimed rewards.
        if (checkmark) {
            checkmark.SetActive(claimed);
        }
    }

    public void PlayAnimGlow() {
        // A disabled Animator doesn't advance, so it is enabled before Play.
        anim.enabled = true;
        anim.Play(glowAnimId);
    }

    public void PlayAnimCompleted() {
        // The checkmark is forced on before the check animation, whatever claimed flag was last
        // passed to Set.
        if (checkmark) {
            checkmark.SetActive(true);
        }
        anim.enabled = true;
        anim.Play(checkAnimId);
    }

    public void SetUnderlay(Sprite underlaySprite) {
        if (bg) {
            bg.sprite = underlaySprite;
        }
    }

    public void SetAlpha(float alpha) {
        if (bg) {
            bg.SetSpriteAlpha(alpha);
        }
        if (rewardRenderer) {
            rewardRenderer.SetMaterialAlpha(alpha);
        }
        rewardText.Display.alpha = alpha;
    }

    private void SetText(string text) {
        if (rewardText) {
            rewardText.SetLabelText(text);
        }
    }

    private void ClearPic() {
        if (rewardPic) {
            Destroy(rewardPic);
        }
        rewardRenderer = null;
    }

    private void SetForCurrency(CurrencyType type, int val) {
        // The label is the currency's text tag followed by the amount, formatted with the shared
        // number formatter.
        SetText(MenuSprites.Instance.GetCurrencyTextTag(type) + " " + val.ToString(FormatHelper.numberFormatter));
        ClearPic();
        var prefab = MenuSprites.Instance.GetBigCurrencyPrefab(type);
        // The currency prefab is parented to this object rather than to picSlot. It copies the
        // slot's local position and then its local scale, so it sits where the slot is but outside
        // it.
        rewardPic = CreationHelper.SpawnLocal(prefab, transform, picSlot.localPosition);
        rewardPic.transform.localScale = picSlot.localScale;
        // GetComponentInChildren also checks the root object, and it returns null when the prefab
        // has no Renderer, in which case SetAlpha skips it.
        rewardRenderer = rewardPic.GetComponentInChildren<Renderer>();
    }

    private void SetForSubPart(string rarityString, int quantity) {
        // The reward id is parsed into a rarity, which picks the background sprite shown at scale
        // 0.8.
        var rarity = SubPartHelper.ParseRarity(rarityString);
        ClearPic();
        SpawnSpritePic(MenuSprites.Instance.GetSubPartBackground(rarity), 0.8f);
        SetText("(TL) " + rarity + " part x" + quantity);
    }

    private void SetForBlueprint(int quantity) {
        ClearPic();
        // The blueprint icon is spawned at scale 2, compared with 0.8 for sub-part backgrounds.
        SpawnSpritePic(MenuSprites.Instance.blueprintIcon, 2f);
        SetText(LocalizationManager.GetText("blueprint_card_title"));
    }

    private void SetForLootbox(string lootboxId) {
        ClearPic();
        var lootboxData = MonoSingleton<LootboxManager>.Instance.GetLootboxData(lootboxId);
        // Lootbox pictures go under picSlot and take the mask color parsed from the data's hex
        // string. They are then reset to the slot origin at scale 0.7.
        var spawned = CreationHelper.SpawnLocal<LootboxDisplay>(MenuSprites.Instance.GetLootboxObject(lootboxData.spriteId), picSlot);
        spawned.SetMaskColor(FormatHelper.HexToColor(lootboxData.colorHex));
        spawned.transform.ResetLocal();
        spawned.transform.localScale = Vector3.one * 0.7f;
        rewardPic = spawned.gameObject;
        // The label key is built from the lootbox id, e.g. id "gold" looks up
        // "lootboxes_name_gold".
        SetText(LocalizationManager.GetText("lootboxes_name_" + lootboxId));
    }

    private void SetForCar(string carId) {
        ClearPic();
        SpawnCarPreviewPic(carId);
        var data = CarManager.Instance.GetCar(carId);
        SetText(data.displayName);
    }

    private void SpawnSpritePic(Sprite sprite, float scale) {
        // Creates a bare SpriteRenderer under picSlot on the UI layer, resets it to the slot
        // origin, and records it as both the picture and the fading renderer.
        var spawned = CreationHelper.SpawnScriptInstance<SpriteRenderer>(picSlot);
        spawned.gameObject.layer = LayerMask.NameToLayer("UI");
        rewardPic = spawned.gameObject;
        spawned.sprite = sprite;
        spawned.transform.ResetLocal();
        spawned.transform.localScale = Vector3.one * scale;
        rewardRenderer = spawned;
    }

    private void SpawnCarPreviewPic(string carId) {
        var quad = CreationHelper.SpawnLocal(MenuSprites.Instance.carPreviewQuad, picSlot);
        quad.transform.ResetLocal();
        // The quad is scaled to 450 local units. The CarPreviewFetcher added at runtime is given
        // the quad's MeshRenderer to draw into.
        quad.transform.localScale = Vector3.one * 450f;
        var generator = quad.AddComponent<CarPreviewFetcher>();
        var quadRenderer = quad.GetComponent<MeshRenderer>();
        generator.carPreviewRenderer = quadRenderer;

        rewardPic = quad;
        rewardRenderer = quadRenderer;

        // Generation starts only after the fetcher has its renderer, and after the quad is
        // recorded for later clearing and fading.
        generator.GenerateCarPreview(carId);
    }
}

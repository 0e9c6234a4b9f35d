/*
 * Shows one currency pack as a text amount and an IAP picture. Set does nothing for a null pack,
 * and MoveAndScaleTo places the group at a given point.
 */
using MIVEFEN.Localization;
using UnityEngine;

public class StarterPackCurrencyGroup : MonoBehaviour {

    [SerializeField] private GameObject pic;
    [SerializeField] private TMProFontLabel display;
    [SerializeField] private GameObject spawnedPic;
    [SerializeField] private Transform bg;

    public void Set(StarterPackData.CurrencyPack currencyPack, bool betterOffer) {
        if (currencyPack != null) {
            display.SetLabelText(MenuSprites.Instance.GetCurrencyTextTag(currencyPack.type) + " " +
                                 currencyPack.GetAmount(betterOffer).ToString("n0", FormatHelper.numberFormatter));
            if (spawnedPic) {
                Destroy(spawnedPic);
            }
            // The previous picture is destroyed, so exactly one picture sits under pic, at its
            // origin and scale 0.6.
            spawnedPic = Instantiate(MenuSprites.GetIAPGameObject(currencyPack.picId));
            spawnedPic.transform.parent = pic.transform;
            spawnedPic.transform.localPosition = Vector3.zero;
            spawnedPic.transform.localScale = Vector3.one * 0.6f;
        }
    }

    public void MoveAndScaleTo(Transform point) {
        transform.position = point.position;
        // Copies the point's world position but its local scale, so the sizes match only if both
        // parents share the same scale.
        transform.localScale = point.localScale;
    }

    public void SetActive(bool active) {
        this.gameObject.SetActive(active);
    }
}

using UnityEngine;
using DG.Tweening;

public class VersusRewardItem : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer checkmark;
    [SerializeField]
    SpriteRenderer padlock;
    [SerializeField]
    TextMesh rewardDisplay;

    Tweener tweener;

    public void Set(bool finished, bool locked, int reward)
    {
        checkmark.gameObject.SetActive(finished);
        if (finished) checkmark.SetSpriteAlpha(1);

        padlock.gameObject.SetActive(locked);
        if (locked) padlock.SetSpriteAlpha(1);

        rewardDisplay.text = reward.ToString();

        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }



    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}

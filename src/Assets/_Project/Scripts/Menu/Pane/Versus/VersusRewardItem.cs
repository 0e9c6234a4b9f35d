/*
 * Shows one step of a streak reward strip: the reward amount, a checkmark when finished and a
 * padlock when locked. Set restores full alpha on whichever icons are visible and kills any
 * running tween, so a refresh overrides a half-played animation. AnimateShowCheckmark fades the
 * checkmark in from transparent. AnimateHidePadlock fades the padlock out and deactivates it at
 * the end.
 */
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



    public void AnimateShowCheckmark(float duration)
    {
        checkmark.gameObject.SetActive(true);
        checkmark.SetSpriteAlpha(0);
        Color shown = checkmark.color;
        shown.a = 1f;
        // Alpha was just forced to 0, so DOColor tweens from transparent to the same colour at
        // full alpha.
        tweener = checkmark.DOColor(shown, duration);
    }

    public void AnimateHidePadlock(float duration)
    {
        Color hidden = padlock.color;
        hidden.a = 0f;
        // Keeping the tween lets a later Set kill it before the completion callback hides the
        // padlock.
        tweener = padlock.DOColor(hidden, duration).OnComplete(() => padlock.gameObject.SetActive(false));
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}

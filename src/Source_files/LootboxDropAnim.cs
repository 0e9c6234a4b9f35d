/*
 * Animates a lootbox drop card with DOTween. PlayStart grows the card from half scale while
 * turning it from 180 degrees to face front. IsWaitingForInput turns true only when that rotation
 * finishes. PlayHide clears the flag and moves the card by hideOffset while shrinking it to zero.
 */
using DG.Tweening;
using UnityEngine;

public class LootboxDropAnim : MonoBehaviour
{
    public Transform cardFront;

    [SerializeField] private float flipTime = 0.4f;
    [SerializeField] private float hideTime = 0.3f;
    [SerializeField] private Vector3 hideOffset = new Vector3(0, 400, 0);

    private bool waitingForInput;

    public void PlayStart()
    {
        waitingForInput = false;
        transform.localScale = Vector3.one * 0.5f;
        transform.localEulerAngles = new Vector3(0, 180, 0);
        transform.DOScale(Vector3.one, flipTime).SetEase(Ease.OutBack);
        transform.DOLocalRotate(Vector3.zero, flipTime).SetEase(Ease.OutCubic).OnComplete(() => waitingForInput = true);
    }

    public bool IsWaitingForInput()
    {
        return waitingForInput;
    }

    public void PlayHide()
    {
        waitingForInput = false;
        // The offset is added to the position at call time, so the default moves the card 400
        // local units up.
        transform.DOLocalMove(transform.localPosition + hideOffset, hideTime).SetEase(Ease.InBack);
        transform.DOScale(Vector3.zero, hideTime).SetEase(Ease.InBack);
    }
}

/*
 * One sub-part socket on the upgrade pane, drawn in one of three states: filled with a part
 * colored by rarity, empty with an indicator, or locked. The state decides what a press reports to
 * the pane. Locked sockets go to LockedSubPartSocketPressed and others go to
 * SubPartSocketSelected, both with this socket's index.
 */
using UnityEngine;

public class SubPartSocketDisplay : MonoBehaviour
{
    [SerializeField] private UpgradePane control;
    [SerializeField] private int socketIndex;

    [SerializeField] private SpriteRenderer pic;
    [SerializeField] private SpriteRenderer bg;
    [SerializeField] private GameObject lockIndicator;
    [SerializeField] private GameObject emptyIndicator;

    /// <summary>
    /// Set only by the three state methods, and read on a press to choose which pane method
    /// receives the index.
    /// </summary>
    [SerializeField] [ReadOnly] private bool isLocked;

    [SerializeField] private float focusedZ;
    [SerializeField] private float unfocusedZ;

    public void SetPart(SubPartType type, SubPartRarity rarity)
    {
        isLocked = false;

        bg.color = MenuSprites.Instance.GetRarityColor(rarity);
        pic.sprite = MenuSprites.Instance.GetSubPartIcon(type);

        lockIndicator.SetActive(false);
        emptyIndicator.SetActive(false);
        SetActive(true);
    }

    public void SetNoPart(SubPartType type)
    {
        isLocked = false;

        bg.color = MenuSprites.Instance.GetRarityColor(SubPartRarity.None);
        pic.sprite = MenuSprites.Instance.GetSubPartIcon(type);

        lockIndicator.SetActive(false);
        emptyIndicator.SetActive(true);
        SetActive(true);
    }

    public void SetLocked(SubPartType type)
    {
        isLocked = true;

        bg.color = MenuSprites.Instance.lockedSocketColor;
        pic.sprite = MenuSprites.Instance.GetSubPartIcon(type);

        lockIndicator.SetActive(true);
        emptyIndicator.SetActive(false);
        SetActive(true);
    }

    public void SetFocused(bool focused)
    {
        // Focus is shown by moving the socket along local Z between the two configured depths.
        transform.SetLocalPositionZ(focused ? focusedZ : unfocusedZ);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void PressedAction()
    {
        if (isLocked)
        {
            control.LockedSubPartSocketPressed(socketIndex);
        }
        else
        {
            control.SubPartSocketSelected(socketIndex);
        }
    }
}

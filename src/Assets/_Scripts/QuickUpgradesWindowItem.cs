/*
 * One clickable cell in the quick upgrades grid; it holds its upgrade type and level and passes
 * clicks to its window.
 */
using UnityEngine;

public class QuickUpgradesWindowItem : MonoBehaviour
{

    public QuickUpgradesWindow control;
    public SpriteRenderer pic;
    UpgradeType type;
    int level;
    bool clickable = true;

    public void Setup(QuickUpgradesWindow control, UpgradeType type, int level)
    {

        this.control = control;
        this.type = type;
        this.level = level;
    }

    public void SetClickable(bool clickable)
    {
        this.clickable = clickable;
        // Cells that can't be clicked are drawn at half alpha and ignore clicks.
        pic.SetSpriteAlpha(clickable ? 1f : 0.5f);
    }

    void ClickAction()
    {
        if (clickable)
        {
            control.ItemClicked(type, level);
        }
    }

}

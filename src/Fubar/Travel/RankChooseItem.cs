/*
 * One rank button. SetEnabled dims it to 30% alpha when disabled, and a press reports its rank to
 * the owning chooser only while enabled. Set swaps its sprite.
 */
using UnityEngine;

public class RankChooseItem : MonoBehaviour
{
    public RankChooser control;
    public ZoneRaceData.Rank rank;
    public SpriteRenderer pic;

    private bool buttonEnabled;

    public void SetEnabled(bool enable)
    {
        buttonEnabled = enable;
        pic.SetSpriteAlpha(buttonEnabled ? 1 : 0.3f);
    }

    public void Set(Sprite sprite, Color textColor)
    {
        pic.sprite = sprite;
    }

    private void ButtonAction()
    {
        if (buttonEnabled)
        {
            control.RankPicked(rank);
        }
    }
}

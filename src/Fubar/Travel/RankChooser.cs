/*
 * Shows the zone ranks as a row of items. One item is marked chosen with an on sprite, the rest
 * get off sprites, and items are enabled up to a maximum rank. Items are matched by array position
 * against the rank's integer value, while each sprite is picked by the item's own rank. A picked
 * rank is highlighted and passed on to the map pane.
 */
using UnityEngine;

public class RankChooser : MonoBehaviour
{
    public MapPane control;
    public RankChooseItem[] items;
    public Sprite[] spritesOff;
    public Sprite[] spritesOn;
    public Color colorOff;
    public Color colorOn;

    private int currentIndex;

    public void SetRank(ZoneRaceData.Rank rank)
    {
        int index = (int)rank;
        for (int i = 0; i < items.Length; i++)
        {
            SetItemChosen(items[i], i == index);
        }
    }

    public void SetMaxRank(ZoneRaceData.Rank rank)
    {
        int index = (int)rank;
        for (int i = 0; i < items.Length; i++)
        {
            // Items at or below the rank's index stay pressable; higher ones are dimmed.
            items[i].SetEnabled(i <= index);
        }
    }

    public void SetItemChosen(RankChooseItem item, bool chosen)
    {
        if (chosen)
        {
            item.Set(spritesOn[(int)item.rank], colorOn);
        }
        else
        {
            item.Set(spritesOff[(int)item.rank], colorOff);
        }
    }

    public void RankPicked(ZoneRaceData.Rank rank)
    {
        SetRank(rank);
        control.ZoneRankChosen(rank);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

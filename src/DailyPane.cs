/*
 * Shows the daily races as a horizontal scroll list, built once from DailyManager.races, and
 * places a race button group and a glow on the day to race next. WillShow builds the list, scrolls
 * to the cleared day and calls Refresh, which updates each item's completion state and then
 * RefreshStatus. Tapping an item or scrolling updates currentItemId and currentDay and reruns
 * RefreshStatus. RefreshStatus shows either a cooldown display, with Refresh scheduled for when it
 * ends, or an enabled race button. SetForAnimation arms a one-shot busted animation for the next
 * refresh that finds a completed day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyPane : Pane
{
    public HorizontalScrollList scrollList;
    string currentItemId;
    int currentDay;
	public DailyRaceCooldownDisplay raceCooldownDisplay;
    public RaceButton raceButton;
    bool listCreated;

    public List<DailyListItem> dailyItems;
    public Transform glow;
    public Transform raceButtonGroup;

    bool animateBusted;

    override protected void WillShow()
    {
        base.WillShow();

        CreateList();

        // Clamped at 0, so a ClearedDay of -1 still selects element 0 and gives currentDay 1.
        int idx = Mathf.Max(DailyManager.Instance.ClearedDay, 0);
        scrollList.ForceCurrentElement(idx, true);
        
        currentDay = idx + 1;
        // Item ids are 1-based day numbers as strings, which the handlers parse back with
        // int.Parse.
        currentItemId = (currentDay).ToString();

        Refresh();
    }

	public void SetForAnimation()
	{
		animateBusted = true;
	}

    public void CreateList()
    {
        // Built only on the first show; later shows reuse the items, and RefreshItemsCompletion
        // updates them.
        if (!listCreated)
        {
            DailyManager dm = DailyManager.Instance;

            scrollList.Init();
            scrollList.Clear();

            foreach (DailyRaceData r in dm.races)
            {
                DailyListItem li = DailyListItem.CreateDaily();
                // GetStateForDay takes a 0-based index, hence day - 1.
                li.SetDaily(r, dm.GetStateForDay(r.day - 1));
                li.SetAction(ButtonPressed);
                li.SetRoller(scrollList);

                dailyItems.Add(li);
                scrollList.AddElement(li.transform);
            }

            scrollList.RefreshEnd();
            scrollList.MoveBoundsBack();
            scrollList.MoveToEnd();
            scrollList.onElementChange = ElementChanged;

            listCreated = true;
        }
    }

    void ButtonPressed(ButtonListItem.Type type, string value)
    {
        scrollList.ForceCurrentElement((t) =>
        {
            return t.GetComponent<ButtonListItem>().itemId == value;
        }, false);

        currentItemId = value;
        currentDay = int.Parse(currentItemId);
        RefreshStatus();
    }

    void ElementChanged(ButtonListItem.Type type, string value)
    {
        currentItemId = value;
        currentDay = int.Parse(currentItemId);
        RefreshStatus();
    }

    public override void Refresh()
    {
        RefreshItemsCompletion();
        RefreshStatus();
    }

	void RefreshStatus()
    {
        int cooldown = DailyManager.Instance.CooldownSeconds;

        // This local shadows the field, so placement here follows ClearedDay, not the selected
        // item.
        int currentDay = Mathf.Max(DailyManager.Instance.ClearedDay + 1, 0);

        bool lastComplete = false;

        // Clamps to the last index; for example, with 7 steps and ClearedDay 6, day 7 becomes 6
        // and lastComplete is set.
        if (currentDay >= DailyManager.Instance.GetMaxStep())
        {
            currentDay = DailyManager.Instance.GetMaxStep() - 1;
            lastComplete = true;
        }

        if (cooldown > 0)
        {
            raceCooldownDisplay.SetActive(true);
            raceCooldownDisplay.Set(cooldown);
            raceButton.SetActive(false);
            // Reschedules Refresh after the cooldown so the race button returns when it ends; the
            // other branch cancels any pending call.
            this.Reinvoke(Refresh, cooldown);

            if (DailyManager.Instance.IsCurrentRaceRepeated())
            {
                raceCooldownDisplay.SetForRepeat();
            }
            else
            {
                raceCooldownDisplay.SetForNext();
            }
        }
        else
        {
            raceCooldownDisplay.SetActive(false);
            raceButton.SetActive(true);
            raceButton.SetEnabled(true);
            this.CancelInvoke(Refresh);
        }
        
        // Steps past a completed day. The busted animation plays once, on the previous item, or on
        // the clamped item when lastComplete.
        if (currentDay > 0 && DailyManager.Instance.GetStateForDay(currentDay) == DailyState.Completed)
        {
            if (animateBusted)
            {
                dailyItems[lastComplete ? currentDay : currentDay - 1].SetAnimatedBusted();
                animateBusted = false;
            }


            ++currentDay;
        }
        else if (currentDay > 0 && DailyManager.Instance.GetStateForDay(currentDay - 1) == DailyState.ActiveFailed)
        {
            // If the previous day failed, steps back so the button sits on that day.
            --currentDay;
        }

        // The increment above can pass the end, so clamp again.
        if (currentDay >= DailyManager.Instance.GetMaxStep())
        {
            currentDay = DailyManager.Instance.GetMaxStep() - 1;
        }

        if (!lastComplete)
        {
            // The button group takes the place of the item's completion slot, which is hidden.
            DailyListItem item = dailyItems[currentDay];
            raceButtonGroup.parent = item.transform;
            raceButtonGroup.localPosition = item.completionSlot.transform.localPosition;
            item.completionSlot.SetActive(false);

            // The glow's x is the negated list coordinate of the chosen element.
            glow.SetLocalPositionX(-scrollList.GetElementCoord(currentDay));
        }
        else
        {
            DailyListItem item = dailyItems[currentDay];
            raceButtonGroup.parent = item.transform;
            // When every day is done, the group sits 70 units below the slot and the slot stays
            // visible.
            Vector3 v = item.completionSlot.transform.localPosition;
            v.y -= 70;
            raceButtonGroup.localPosition = v;            
            glow.SetLocalPositionX(-scrollList.GetElementCoord(currentDay));
        }
    }

    void RefreshItemsCompletion()
    {
        DailyManager dm = DailyManager.Instance;

        for (int i = 0; i < dailyItems.Count; ++i)
        {
            // The loop index i is the 0-based day index used by GetStateForDay.
            dailyItems[i].RefreshCompletion(dm.GetStateForDay(i));
        }
    }

    void RaceAction()
    {
        // Starts whatever race DailyManager reports as current, not the selected item.
        MenuControl.instance.GoRace((RaceData)DailyManager.Instance.GetCurrentRace());
    }
}

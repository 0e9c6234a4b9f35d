/*
 * List entry for one daily race, spawned from a prefab, showing the day number, cash reward and
 * completed or failed mark. Its id is the day as text, and a press passes the item type and that
 * id to the action the owner set.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class DailyListItem : ButtonListItem
{
    private const string PrefabPath = "Prefabs/DailyListItem";

    public TextMesh dayDisplay;
    public TextMesh rewardDisplay;
    public MenuButton menuButton;
    public GameObject completionSlot;
    public GameObject completedMark;
    public GameObject failedMark;

    private Action<Type, string> pressedAction;

    public static DailyListItem CreateDaily()
    {
        return CreationHelper.Spawn<DailyListItem>(PrefabPath);
    }

    public void SetDaily(DailyRaceData race, DailyState state)
    {
        type = Type.Daily;
        itemId = race.day.ToString();
        dayDisplay.text = race.day.ToString();
        // n0 shows whole numbers with group separators taken from FormatHelper.numberFormatter.
        rewardDisplay.text = race.winReward.Cash.ToString("n0", FormatHelper.numberFormatter);
        RefreshCompletion(state);
    }

    public void SetAction(Action<Type, string> action)
    {
        pressedAction = action;
    }

    public void SetRoller(HorizontalScrollList roller)
    {
        menuButton.roller = roller;
    }

    public void RefreshCompletion(DailyState state)
    {
        // Active and Locked states show neither mark.
        completedMark.SetActive(state == DailyState.Completed);
        failedMark.SetActive(state == DailyState.ActiveFailed);
    }

    public void SetAnimatedBusted()
    {
        completedMark.SetActive(true);
        // Starts at double size and shrinks to normal over 0.3 seconds through DOTween.
        completedMark.transform.localScale = Vector3.one * 2f;
        completedMark.transform.DOScale(Vector3.one, 0.3f);
    }

    private void PressedAction()
    {
        if (pressedAction != null)
            pressedAction(type, itemId);
    }
}

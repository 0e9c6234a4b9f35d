/*
 * Shows the daily reward calendar. On showing, it lays out one tile per reward in a grid. It then
 * styles each tile by whether its day is claimed, current, the special day or the last day, and
 * mirrors the last and current rewards in two larger displays. Claiming marks the tile, asks the
 * manager to award the reward, fans any awarded items across the screen, blocks menu input for 1.5
 * seconds and then goes back. While claiming is unavailable, the pane schedules its own refresh
 * for when the next claim opens, and hiding cancels that schedule.
 */
using System.Collections.Generic;

using UnityEngine;

public class DailyRewardsPane : Pane {
    [SerializeField]
    private Transform       rewardItemParent;
    [SerializeField]
    private GameObject      rewardItemPrefab;
    [SerializeField]
    private GameObject      rewardSpecialItemPrefab;
    [SerializeField]
    private Transform       topLeftCorner;
    [SerializeField]
    private Transform       bottomRightCorner;
    [SerializeField]
    private DailyRewardDisplay finalDayRewardDisplay;
    [SerializeField]
    private DailyRewardDisplay currentDayRewardDisplay;
    [SerializeField]
    private MenuButton      claimButton;

    [SerializeField]
    private Sprite          underlaySpecial;
    [SerializeField]
    private Sprite          underlayNormal;
    [SerializeField]
    private Sprite          underlayLast;


    [SerializeField]
    private DailyResetTimerDisplay nextRewardTimer;

    private DailyRewardsManager manager;
    /// <summary>
    /// Spacing divides by each of these counts minus one, so a value of 1 would make that axis
    /// divide by zero.
    /// </summary>
    private int             elementsHorizontal = 6;
    private int             elementsVertical = 4;

    /// <summary>
    /// Index into currentRewards, so the second tile, that gets the special prefab, the special
    /// underlay and a glow, and is always shown at full alpha.
    /// </summary>
    private const int       SpecialItemDay = 1;

    /// <summary>
    /// One display per reward, index-aligned with currentRewards; RefreshItems and ClaimAction
    /// index it by day.
    /// </summary>
    private List<DailyRewardDisplay> displays = new List<DailyRewardDisplay>();

    //------------------- Item drops -------------------//
    [SerializeField]
    private GameObject          itemDropPrefab;
    [SerializeField]
    private Transform           itemDropParent;
    [SerializeField]
    private GameObject          itemDropBackground;
    private List<LootboxDropDisplay> itemDropsDisplays = new List<LootboxDropDisplay>();

    protected override void WillShow() {
        base.WillShow();

        manager = DailyRewardsManager.Instance;

        SpawnItems();
    }

    private void SpawnItems() {
        // Displays from an earlier showing are destroyed first so list indices keep matching
        // reward indices.
        ClearItems();

        Vector3 topLeft     = topLeftCorner.localPosition;
        // Holds the span between the two corners, not a position.
        Vector3 bottomRight = bottomRightCorner.localPosition - topLeft;
        // Example: corners at (0,0) and (500,-300) give a spacing of (100,-100).
        Vector2 spacing     = new Vector2(bottomRight.x / (elementsHorizontal - 1), bottomRight.y / (elementsVertical - 1));

        var rewards = manager.currentRewards;
        for (int i = 0; i < rewards.Length; i++) {
            Vector3 spawnLocation = topLeft;
            // Fills row by row: index 7 lands at column 1, row 1, which is (100,-100) with the
            // spacing above; more than 24 rewards continue into rows past the bottom corner.
            spawnLocation.x += (i % elementsHorizontal) * spacing.x;
            spawnLocation.y += (i / elementsHorizontal) * spacing.y;

            var prefab = i == SpecialItemDay ? rewardSpecialItemPrefab : rewardItemPrefab;
            var display = CreationHelper.SpawnLocal<DailyRewardDisplay>(prefab, rewardItemParent, spawnLocation);
            displays.Add(display);
        }

        Refresh();
    }

    public override void Refresh() {
        base.Refresh();
        Refresh(false);
    }

    private void Refresh(bool forClaim) {
        // During a claim the tiles are left as they are, so the completed animation started in
        // ClaimAction is not restyled; the notable displays, button and timer still update.
        if (!forClaim) {
            RefreshItems();
        }
        RefreshNotableItems();

        claimButton.SetActive(manager.CanClaimForToday());
        // While claiming is closed, Refresh runs again one second after it opens, so the button
        // appears without reopening the pane; WillHide cancels this.
        if (!manager.CanClaimForToday()) { this.Reinvoke(Refresh, manager.SecondsUntilNextClaim + 1); }

        nextRewardTimer.Set(manager.SecondsUntilNextClaim + 1);
    }

    protected override void WillHide() {
        base.WillHide();

        this.CancelInvoke(Refresh);
    }

    private void RefreshItems() {
        var rewards = manager.currentRewards;
        for (int i = 0; i < rewards.Length; i++) {
            var reward  = rewards[i];
            var display = displays[i];

            bool isSpecial = (i == SpecialItemDay);
            // Only a day that can be claimed right now counts as current; after claiming, the tile
            // at currentDay is neither current nor claimed.
            bool isCurrent = (i == manager.currentDay && manager.CanClaimForToday());
            bool isClaimed = (i <  manager.currentDay);
            bool isLastDay = (i == rewards.Length - 1);
            display.Set(reward, isClaimed);
            if (isSpecial) {
                display.SetUnderlay(underlaySpecial);
                display.PlayAnimGlow();
            } else if (isLastDay) {
                display.SetUnderlay(underlayLast);
            } else {
                display.SetUnderlay(underlayNormal);
            }

            // Claimed, claimable and special tiles are opaque; future days are dimmed to 0.4.
            display.SetAlpha(isClaimed || isCurrent || isSpecial ? 1.0f : 0.4f);
        }
    }

    private void RefreshNotableItems() {
        var rewards = manager.currentRewards;
        if (rewards.Length > 0) {
            // The final reward shows as claimed once nothing is left to claim.
            if (finalDayRewardDisplay) { finalDayRewardDisplay.Set(rewards[rewards.Length - 1], !manager.AnyRewardLeft()); }

            // Shows today's reward if it is claimable, otherwise the one before it: at currentDay
            // 3 this gives index 3 or 2, and a -1 at day 0 is clamped to 0.
            int currentDisplayIndex = Mathf.Clamp(manager.CanClaimForToday() ? manager.currentDay : manager.currentDay - 1, 0, rewards.Length - 1);
            currentDayRewardDisplay.Set(rewards[currentDisplayIndex], !manager.CanClaimForToday());
        }
    }

    private void ClearItems() {
        foreach (var display in displays) {
            Destroy(display.gameObject);
        }
        displays.Clear();
    }

    //~~~~~~~~~~~~~~~~~~~~ Actions ~~~~~~~~~~~~~~~~~~~~//
    private void ClaimAnimFinished() {
        // Runs 1.5 seconds after ClaimAction and undoes its input block before leaving the pane.
        MenuControl.InputSuppressed = false;
        MenuControl.instance.GoBack();

        itemDropBackground.SetActive(false);
        itemDropParent.DestroyAllChildren();
        itemDropsDisplays.Clear();
    }

    private void ClaimAction() {
        // Uses currentDay as it stands before the claim below.
        displays[manager.currentDay].PlayAnimCompleted();

        // Read before the claim so that SpawnItemDrops gets the type of the reward being claimed.
        var reward = manager.GetCurrentReward();
        manager.ClaimCurrentReward();

        var dropIds = manager.lastAwardedItemIds;
        if (!dropIds.IsNullOrEmpty()) {
            SpawnItemDrops(reward.type, dropIds);
            itemDropBackground.SetActive(true);
        }
        
        Refresh(true);

        MenuControl.InputSuppressed = true;
        this.Invoke(ClaimAnimFinished, 1.5f);
    }

    private void SpawnItemDrops(DailyRewardType rewardType, string[] dropIds) {
        float distance = 100;
        // Centres the row: 3 drops give an xOffset of 100 and x positions -100, 0 and 100, while a
        // single drop sits at 0.
        float xOffset  = Mathf.Max(dropIds.Length - 1, 0) / 2.0f * distance;

        for (int i = 0; i < dropIds.Length; i++) {
            string dropId = dropIds[i];
            var dropDisplay = CreationHelper.SpawnLocal<LootboxDropDisplay>(itemDropPrefab, itemDropParent);

            // Ids are looked up as sub-parts or by blueprint inventory id; for any other reward
            // type the display is spawned with nothing set.
            if (rewardType == DailyRewardType.SubPart) {
                var subPart = CarManager.Instance.GetSubPart(dropId);
                dropDisplay.Set(subPart);
            } else if (rewardType == DailyRewardType.Blueprint) {
                var blueprint = CarManager.Instance.GetBlueprintData(b => b.invId == dropId);
                dropDisplay.Set(blueprint);
            }

            dropDisplay.transform.SetLocalPositionX(-xOffset + distance * i);

            itemDropsDisplays.Add(dropDisplay);
        }
    }

    private void GoToDailyTasksAction() {
        MenuControl.instance.GoBackTo(PaneType.DailyTasks);
    }
}

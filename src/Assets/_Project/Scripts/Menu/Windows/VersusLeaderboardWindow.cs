/*
 * Shows a tier's versus leaderboard with Global, current-week and last-week tabs. Show lays out
 * the tab buttons, selects the current week and refreshes. Picking a tab clears the rows and
 * requests players from VersusManager, while a coroutine shows the loading group and gives up
 * after about five seconds. A response is applied only while still waiting and only if its tab is
 * still selected, so a late answer for an earlier tab is dropped. Rows are pooled
 * VersusLeaderboardItems stacked downward, with an extra half-row gap after the top group.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class VersusLeaderboardWindow : Window
{
    [SerializeField]
    VersusPane parent;
    [SerializeField]
    GameObject leaderboardItemPrefab;
    [SerializeField]
    Transform leaderboardItemParent;

    [SerializeField]
    Sprite[] firstPlaceSprites;

    [SerializeField]
    TimeframeButton[] timeframeButtons;

    [SerializeField]
    GameObject globalTimeframeUnderlay;

    [SerializeField]
    GameObject currentTimeframeUnderlay;

    [SerializeField]
    GameObject lastTimeframeUnderlay;

    [SerializeField]
    GameObject loadingGroup;

    [SerializeField]
    GameObject loadedGroup;


    /// <summary>
    /// Pooled rows: created on demand, never destroyed, and hidden when there are fewer players.
    /// </summary>
    List<VersusLeaderboardItem> leaderboardItems = new List<VersusLeaderboardItem>();

    List<VersusLeaderboardPlayer> players = new List<VersusLeaderboardPlayer>();

    [Serializable]
    public class TimeframeButton
    {
        public Timeframe timeframe;
        public Transform tf;
        public Transform bg;
        public BoxCollider collider;
    }

    public enum Timeframe
    {
        None,
        Global,
        CurrentWeek,
        LastWeek
    }

    /// <summary>
    /// Starts as None, so the first SetTimeframe(CurrentWeek) always differs and triggers a
    /// request.
    /// </summary>
    private Timeframe currentTimeframe;

    private int tier = 1;

    private bool isWaitingForPlayers;

    private float camSize = 384f;


    public void Show(int tier)
    {
        // Clearing on a tier change makes SetTimeframe request again even when the tab is
        // unchanged, because its empty-list check passes.
        if (this.tier != tier)
            players.Clear();
        this.tier = tier;
        PlaceTimeframeButtons();
        Show();
        SetTimeframe(Timeframe.CurrentWeek);
        Refresh();
    }

    private void PlaceTimeframeButtons()
    {
        // Place the buttons organized around the center
        var lastWeekLBEnabled = MonoSingleton<VersusManager>.Instance.previousWeekLeaderboardEnabled;
        List<TimeframeButton> shownButtons = new List<TimeframeButton>(this.timeframeButtons);

        TimeframeButton lastWeekTFButton = shownButtons.Find(b => {
            return b.timeframe == Timeframe.LastWeek;
        });

        // The last-week button is hidden and removed from the layout list when that leaderboard is
        // disabled, so the remaining buttons share the full width.
        lastWeekTFButton.tf.gameObject.SetActive(lastWeekLBEnabled);

        if (!lastWeekLBEnabled)
            shownButtons.Remove(lastWeekTFButton);

        // Buttons split camWidth evenly and are centred on their slots. Example: camSize 384,
        // UIRange 1 and three buttons give width 768 and slots of 256, with centres at −256, 0 and
        // 256.
        var camWidth = camSize * Device.UIRange * 2f;
        var buttonWMax = camWidth / shownButtons.Count;

        var buttonW = buttonWMax / 2;
        var startingX = buttonW - (camSize * Device.UIRange);

        for (int i = 0; i < shownButtons.Count; i++)
        {
            var tfButton = shownButtons[i];
            tfButton.tf.SetLocalPositionX(startingX);
            tfButton.bg.SetScaleX(buttonWMax);
            var size = tfButton.collider.size;
            size.x = buttonWMax;
            tfButton.collider.size = size;
            startingX += buttonWMax;
        }

    }

    VersusLeaderboardItem CreateLeaderboardItem()
    {
        VersusLeaderboardItem leaderboardItem = CreationHelper.SpawnLocal<VersusLeaderboardItem>(leaderboardItemPrefab, leaderboardItemParent);

        leaderboardItems.Add(leaderboardItem);

        return leaderboardItem;

    }


    public void Refresh()
    {
        RefreshLeaderboardItems();
        PlaceLeaderboardItems();
        globalTimeframeUnderlay.SetActive(this.currentTimeframe == Timeframe.Global);
        currentTimeframeUnderlay.SetActive(this.currentTimeframe == Timeframe.CurrentWeek);
        lastTimeframeUnderlay.SetActive(this.currentTimeframe == Timeframe.LastWeek);
        loadingGroup.SetActive(this.isWaitingForPlayers);
        loadedGroup.SetActive(!isWaitingForPlayers);
    }


    void RefreshLeaderboardItems()
    {
        int totalItems = players.Count;

        for (int i = leaderboardItems.Count; i < totalItems; i++)
        {
            CreateLeaderboardItem();
        }

        for (int i = 0; i < leaderboardItems.Count; i++)
        {
            VersusLeaderboardItem item = leaderboardItems[i];

            if (players.Count > i)
            {
                item.SetActive(true);
                VersusLeaderboardPlayer leaderboardPlayer = players[i];
                // A row's underlay comes from its leaderboard position, not its list index;
                // positions beyond firstPlaceSprites get null and no underlay.
                item.Set(leaderboardPlayer, GetSpriteForPlace(leaderboardPlayer.pos));
            }
            else
            {
                item.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Valid places are 0 to firstPlaceSprites.Length − 1; anything else returns null.
    /// </summary>
    Sprite GetSpriteForPlace(int place)
    {
        if (place >= 0 && place < firstPlaceSprites.Length)
        {
            return firstPlaceSprites[place];
        }

        return null;
    }

    void PlaceLeaderboardItems()
    {
        // Default top-group size when the tier has no leaderboard data.
        int displayPlayersTopCount = 3;
        VersusLeaderboardData leaderboardData = MonoSingleton<VersusManager>.Instance.GetLeaderboardData(tier);
        if (leaderboardData != null)
        {
            displayPlayersTopCount = leaderboardData.displayPlayersTopCount;
        }

        float y = 0;

        for (int i = 0; i < leaderboardItems.Count; i++)
        {
            VersusLeaderboardItem item = leaderboardItems[i];
            item.transform.SetLocalPositionY(y);
            y -= item.height;
            // Example with height 60 and a top count of 3: rows sit at 0, −60 and −120, then the
            // gap puts the fourth at −210.
            if (i == displayPlayersTopCount - 1)
            {
                y -= item.height / 2;
            }
        }
    }

    void DebugRefresh()
    {
        this.RequestPlayers();
        Refresh();
    }

    void RequestPlayers()
    {
        // Clearing first makes the old tab's rows disappear on the Refresh that follows.
        players.Clear();

        // Ends any earlier wait before a new one starts, so only one timeout runs.
        if (isWaitingForPlayers)
        {
            StopWaitingForPlayers();
        }

        this.StartCoroutine(WaitForPlayers);

        // Captured at request time so PlayersReceived can compare it with the tab selected when
        // the answer arrives.
        var requestedTimeFrame = this.currentTimeframe;
        switch (requestedTimeFrame)
        {
            // None is treated like Global.
            case Timeframe.None:
            case Timeframe.Global:
                MonoSingleton<VersusManager>.Instance.GetGlobalLeaderboardPlayers(tier, (bool success, List<VersusLeaderboardPlayer> players) =>
                {
                    PlayersReceived(requestedTimeFrame, success, players);
                });
                break;
            case Timeframe.CurrentWeek:
                MonoSingleton<VersusManager>.Instance.GetResettableLeaderboardPlayers(tier, true, (bool success, List<VersusLeaderboardPlayer> players) =>
                {
                    PlayersReceived(requestedTimeFrame, success, players);
                });
                break;
            case Timeframe.LastWeek:
                MonoSingleton<VersusManager>.Instance.GetResettableLeaderboardPlayers(tier, false, (bool success, List<VersusLeaderboardPlayer> players) =>
                {
                    PlayersReceived(requestedTimeFrame, success, players);
                });
                break;
        }
    }

    IEnumerator WaitForPlayers()
    {
        isWaitingForPlayers = true;

        // About five seconds of scaled frame time.
        var timeout = 5f;

        // The loop also ends when another method clears isWaitingForPlayers; only a negative
        // timeout counts as failure.
        while (isWaitingForPlayers && timeout >= 0f)
        {
            timeout -= Time.deltaTime;
            yield return null;
        }

        if (timeout < 0f)
        {
            WaitingForPlayersTimedOut();
        }

        isWaitingForPlayers = false;
    }

    void WaitingForPlayersTimedOut()
    {
        StopWaitingForPlayers();
        parent.GettingLeaderboardPlayersFailed();
    }

    void StopWaitingForPlayers()
    {
        this.StopCoroutine(WaitForPlayers);
        this.isWaitingForPlayers = false;
    }

    void PlayersReceived(Timeframe timeframe, bool success, List<VersusLeaderboardPlayer> players)
    {
        if (!success)
        {
            parent.GettingLeaderboardPlayersFailed();
            return;
        }

        // Drops answers that arrive after the wait ended (timeout, Hide or a new request) or that
        // belong to a tab no longer selected.
        if (isWaitingForPlayers && timeframe == currentTimeframe)
        {
            StopWaitingForPlayers();
            this.players = players;
            this.Refresh();
        }
    }

    void SetTimeframe(Timeframe timeframe)
    {
        // The same tab is re-requested only when it has no players.
        if (timeframe != currentTimeframe || players.Count == 0)
        {
            this.currentTimeframe = timeframe;
            this.RequestPlayers();
            Refresh();
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Ending the wait here stops a timeout report after closing, and any later response fails
        // the waiting check in PlayersReceived.
        if (isWaitingForPlayers)
        {
            StopWaitingForPlayers();
        }
    }

    #region Action

    void TimeframeGlobalAction()
    {
        this.SetTimeframe(Timeframe.Global);
    }

    void TimeframeCurrentAction()
    {
        this.SetTimeframe(Timeframe.CurrentWeek);

    }

    void TimeframeLastAction()
    {
        this.SetTimeframe(Timeframe.LastWeek);
    }
    #endregion
}

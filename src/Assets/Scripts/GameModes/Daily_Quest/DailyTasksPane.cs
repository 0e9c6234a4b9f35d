/*
 * Shows the daily task list with a detail area for the focused task. Each time the pane is shown
 * it copies the manager's task list, and it builds one row per task only the first time. Refresh
 * sorts the copy, assigns tasks to rows by index, focuses the first sorted task and schedules
 * itself again just after the daily reset. Focus flows from a row press through FocusTask into
 * RefreshFocusedItemInfo, which fills the reward slots and picks the collect or go-to button by
 * status. CollectAction and GoToAction then act on focusedType.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.Localization;
using UnityEngine;
using UnityEngine.UI;

public class DailyTasksPane : Pane {
    private DailyTasksManager manager;
    [SerializeField] private GameObject taskDisplayPrefab;
    [SerializeField] private Transform taskDisplayParent;
    private DailyTaskDisplay focusedDisplay; // reference to which task is currently being focused
    private List<DailyTaskDisplay> displays = new List<DailyTaskDisplay>(); // the displays for each task
    /// <summary>
    /// Copy of manager.Tasks made in WillShow. Sorting it reorders only this list, while the task
    /// objects themselves are shared with the manager.
    /// </summary>
    private List<DailyTask> tasks = new List<DailyTask>();
    /// <summary>
    /// A fixed set of reward slots; rewards beyond their count aren't shown.
    /// </summary>
    [SerializeField] private DailyTaskRewardDisplay[] rewardDisplays;
    [SerializeField] private GameObject collectButton;
    [SerializeField] private GameObject gotoButton;
    [SerializeField] private Color[] taskStatusColors; // colors per task status for background
    /// <summary>
    /// Type of the focused task, or Invalid when there is none. Collect and go-to act on this
    /// value.
    /// </summary>
    private DailyTaskType focusedType = DailyTaskType.Invalid;
    /// <summary>
    /// Lets CreateItems build the rows only once per pane instance, even when the pane is shown
    /// again.
    /// </summary>
    private bool itemsCreated;
    [SerializeField] private DailyResetTimerDisplay timerDisplay;

    [Serializable]
    public class DailyTaskRewardDisplay {
        public GameObject root;
        public TMProFontLabel label;
        public Transform picSlot;
        /// <summary>
        /// Picture that SetReward spawns into root; it is destroyed before the next reward is
        /// shown.
        /// </summary>
        public GameObject currentPic;
    }

    [SerializeField] private VerticalScrollList scrollList;
    [SerializeField] private Transform scrollListIndicator;
    /// <summary>
    /// Local Y positions of the indicator at scroll progress 0 and at progress 1.
    /// </summary>
    [SerializeField] private float scrollListIndicatorStart;
    [SerializeField] private float scrollListIndicatorEnd;

    [SerializeField] private GameObject fuelPicPrefab;

    protected override void WillShow() {

        base.WillShow();
        manager = MonoSingleton<DailyTasksManager>.Instance;

        // A new list is made so that sorting in Refresh doesn't reorder the manager's own list.
        tasks = new List<DailyTask>(manager.Tasks);

        CreateItems();
        Refresh();

        manager.MarkPaneSeen();
    }

    // instantiate the display items for each task category
    private void CreateItems() {
        // The row count is fixed by the task count at the first show. Refresh then needs every
        // later task list to be at least this long.
        if (itemsCreated) {
            return;
        }
        scrollList.Init();

        itemsCreated = true;
        for (var i = 0; i < tasks.Count; i++) {
            var display = CreationHelper.SpawnLocal<DailyTaskDisplay>(taskDisplayPrefab, scrollList.transform);
            display.Setup(this);
            scrollList.AddElement(display.transform);
            displays.Add(display);
        }
        scrollList.RefreshEnd();
        scrollList.MoveToStart();
    }

    public void TaskItemPressed(DailyTaskType taskType) {
        FocusTask(taskType);
    }

    // put a certain task in focus; show the relevant task info in the left bottom display
    private void FocusTask(DailyTaskType taskType) {
        if (focusedDisplay) {
            focusedDisplay.SetFocused(false);
        }
        // Find returns null when no row has this type. focusedType then becomes Invalid and the
        // detail area is hidden.
        focusedDisplay = displays.Find((DailyTaskDisplay d) => { return d.type == taskType; });
        focusedType = focusedDisplay ? focusedDisplay.type : DailyTaskType.Invalid;
        if (focusedDisplay) {
            focusedDisplay.SetFocused(true);
        }
        RefreshFocusedItemInfo();
    }

    public override void Refresh() {
        // With no tasks, nothing is refreshed and no refresh at the daily reset is scheduled.
        if (tasks.Count <= 0) {
            return;
        }
        // Rows are filled by index after sorting, so row order follows DailyTask.DefaultComparer.
        // tasks must hold at least as many entries as displays.
        tasks.Sort(DailyTask.DefaultComparer);
        for (int i = 0; i < displays.Count; i++) {
            var display = displays[i];
            display.SetTask(tasks[i]);
        }
        // Every refresh moves focus back to the first sorted task, including the refresh after a
        // collect.
        var focused = tasks[0];
        FocusTask(focused.type);

        // refresh after the daily reset -- +1 to garantee a server reset
        var secondsToGo = manager.SecondsUntilReset + 1;
        // Refresh is queued to run again after secondsToGo, e.g. 3600 seconds to the reset
        // schedules it at 3601, and the timer shows the same count. WillHide cancels it.
        this.Reinvoke(Refresh, secondsToGo);
        timerDisplay.Set(secondsToGo);
    }

    protected override void WillHide() {
        base.WillHide();
        this.CancelInvoke(Refresh);
    }

    void Update() {
        // Mathf.Lerp clamps progress to 0..1, so progress 0.5 with start 100 and end -100 places
        // the indicator at 0.
        scrollListIndicator.SetLocalPositionY(Mathf.Lerp(scrollListIndicatorStart, scrollListIndicatorEnd, scrollList.GetCurrentProgress()));
    }

    private void RefreshFocusedItemInfo() {
        var task = tasks.Find((DailyTask t) => { return t.type == focusedType; });
        if (task == null) {
            foreach (var rewardDisplay in rewardDisplays) {
                rewardDisplay.root.SetActive(false);
            }
            collectButton.SetActive(false);
            gotoButton.SetActive(false);
            return;
        }
        // else there is a task selected
        var rewards = manager.GetAdjustedRewards(task);
        // Slot i is shown only if reward i exists, e.g. three slots with two rewards leave the
        // third slot hidden.
        for (var i = 0; i < rewardDisplays.Length; i++) {
            var rewardDisplay = rewardDisplays[i];
            var isActive = i < rewards.Length;
            rewardDisplay.root.SetActive(isActive);
            if (isActive) {
                var reward = rewards[i];
                SetReward(rewardDisplay, reward);
            }
        }
        // Collect shows only for Completed and go-to only for Active, so a collected task shows
        // neither button.
        collectButton.SetActive(task.status == DailyTaskStatus.Completed);
        gotoButton.SetActive(task.status == DailyTaskStatus.Active);
    }

    private void SetReward(DailyTaskRewardDisplay display, DailyTaskData.Reward reward) {
        // The previous picture is removed first, so a reused slot holds one picture.
        if (display.currentPic) {
            Destroy(display.currentPic);
        }
        GameObject pic = null;
        switch (reward.type) {
            case DailyTaskReward.Soft:
                pic = MenuSprites.GetIAPGameObject("cash_1");
                display.label.SetLabelText(MenuSprites.Instance.GetCurrencyTextTag(CurrencyType.Cash) + " " + reward.quantity.ToString(FormatHelper.numberFormatter));
                break;
            case DailyTaskReward.Hard:
                pic = MenuSprites.GetIAPGameObject("gold_1");
                display.label.SetLabelText(MenuSprites.Instance.GetCurrencyTextTag(CurrencyType.Premium) + " " + reward.quantity.ToString(FormatHelper.numberFormatter));
                break;
            case DailyTaskReward.Fuel:
                pic = fuelPicPrefab;
                display.label.SetLabelText(reward.quantity.ToString());
                break;
            // Sub-part rewards show the fixed text "Invalid reward" and no picture. Unlisted types
            // leave the label untouched and get no picture.
            case DailyTaskReward.Subparts:
                display.label.SetLabelText("Invalid reward");
                break;
            default:
                break;
        }
        if (pic) {
            // Pictures are parented to root at picSlot's local position and scale, not placed
            // under picSlot itself.
            display.currentPic = CreationHelper.SpawnLocal(pic, display.root.transform, display.picSlot.localPosition);
            display.currentPic.transform.localScale = display.picSlot.localScale;
        }
    }

    private void CollectAction() {
        // With no focused task the press does nothing. After a collect, Refresh re-sorts the same
        // task objects rather than a fresh copy of manager.Tasks.
        if (focusedType != DailyTaskType.Invalid) {
            manager.CollectReward(focusedType);
            Refresh();
        } else {
        }
    }

    private void GoToAction() {
        var task = tasks.Find((DailyTask t) => { return t.type == focusedType; });
        if (task != null) {
            // Map, Upgrades and Customize open their panes, MainMenu goes back, and any other
            // redirect does nothing.
            switch (task.Data.redir) {
                case DailyTaskRedir.Map:
                    MenuControl.instance.ShowPane(PaneType.Map);
                    break;
                case DailyTaskRedir.Upgrades:
                    MenuControl.instance.ShowPane(PaneType.Upgrades);
                    break;
                case DailyTaskRedir.Customize:
                    MenuControl.instance.ShowPane(PaneType.Customize);
                    break;
                case DailyTaskRedir.MainMenu:
                    MenuControl.instance.GoBack();
                    break;
                default:
                    break;
            }
        } else {
            // trying to redirect with no task -- shouldn't be able to!
        }
    }

    private void GoToDailyRewardsAction() {
        MenuControl.instance.GoBackTo(PaneType.DailyRewards);
    }
}

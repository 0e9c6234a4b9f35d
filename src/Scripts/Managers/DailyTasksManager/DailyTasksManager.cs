/*
 * Runs a set of daily tasks that reset together at 01:00 UTC each day. Init builds one DailyTask
 * per configured DailyTaskData, subscribes to gameplay events, then loads the saved state.
 * Gameplay events such as races, shifts, fuel use and upgrades go through IncrementTask, which
 * advances the matching task, credits the TasksCompleted task on each completion, saves, and
 * raises TaskCompletedEvent. CollectReward pays out a completed task. Refresh checks the reset and
 * re-arms itself. Progress, the day's start time and whether the pane has ever been seen are saved
 * under one JSON key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DailyTasksManager : MonoSingleton<DailyTasksManager> {
    public class SaveContainer {
        [MIVEFEN.LitJson.JsonAlias("seen")]
        public bool hasPlayerSeenPane;
        [MIVEFEN.LitJson.JsonAlias("ts")]
        public DateTime timeStarted;
        [MIVEFEN.LitJson.JsonAlias("t")]
        public List<DailyTask.SaveContainer> taskSaves = new List<DailyTask.SaveContainer>();
    }
    const string PrefsKey = "DailyT";

    TimeSpan timeToReset = TimeSpan.FromHours(1);
    /// <summary>
    /// Lookup by type for event handling and loading. If two data entries share a type, this
    /// dictionary keeps the later one while the tasks list holds both.
    /// </summary>
    Dictionary<DailyTaskType, DailyTask> tasksDict = new Dictionary<DailyTaskType, DailyTask>();
    [SerializeField]
    List<DailyTask> tasks = new List<DailyTask>();

    DateTime timeStarted;
    bool anyRewardsToCollect;

    bool listeningForEvents;
    bool isCountingEnabled;
    bool hasPlayerSeenPane; // At least once in app life. Loaded and saved.
    bool hasPlayerSeenPaneToday; // This app session. Only set by the pane controller.

    DateTime Now { get { return DateTime.UtcNow; } }
    public List<DailyTask> Tasks { get { return tasks; } }
    public int SecondsUntilReset { get { return DateTimeUtils.GetSecondsBetweenDates(Now, GetNextDailyResetDate()); } }

    public static event Action<DailyTaskType> TaskCompletedEvent = delegate {};
    public static event Action<DailyTaskType> TaskRewardCollectedEvent = delegate {};

    //////////////////////////////////////////////////////////////////////////////////
    // Counting enabled
    //////////////////////////////////////////////////////////////////////////////////
    bool IsCountingEnabled() {
        if (!isCountingEnabled) {
            // Cached once true, so after the tutorial step is done the check is no longer made.
            isCountingEnabled = TutorialManager.Instance.StepIsDone(TutorialStep.ZoneRaceStarted);
        }
        return isCountingEnabled;
    }

    public bool IsShowingEnabled() {
        return TutorialManager.Instance.StepIsDone(TutorialStep.BossRace);
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Lifecycle and Reset Timing
    //////////////////////////////////////////////////////////////////////////////////
    protected override void Init() {
        base.Init();
        SetParent(PersistentAnchor.Get());
        CreateTasks();
        ListenForTaskEvents();
        // Load must follow CreateTasks, because saved entries are matched to tasks through
        // tasksDict.
        Load();
    }
    void ListenForTaskEvents() {
        // The guard keeps handlers from being attached twice, which would count every event twice.
        if (!listeningForEvents) {
            RaceManager.RaceCompletedEvent += RaceCompleted;
            CarManager.PlayerCarCustomizedEvent += CarCustomized;
            CarManager.PlayerCarUpgradePurchasedEvent += CarUpgraded;
            RaceControl.PlayerGearShiftedEvent += PlayerShifted;
            PlayerData.FuelUsedEvent += FuelUsed;

            AppStateEventDispatcher.WillRegainFocus += Refresh;
            listeningForEvents = true;
        }
    }
    void CreateTasks() {
        tasksDict.Clear();
        var taskData = GameData.instance.dailyTasks;
        foreach (var data in taskData) {
            DailyTask task = new DailyTask(data);
            tasks.Add(task);
            tasksDict[data.type] = task;
        }
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Public methods
    //////////////////////////////////////////////////////////////////////////////////
    void IncrementTask(DailyTaskType type, int count) {
        if (!IsCountingEnabled()) {
            return;
        }

        DailyTask task = GetTask(type);
        if (task != null) {
            bool taskCompleted = false;
            DailyTaskStatus initialStatus = task.status;

            task.IncrementCounter(count);

            if (initialStatus == DailyTaskStatus.Active && task.status == DailyTaskStatus.Completed) {
                anyRewardsToCollect = true;
                taskCompleted = true;

                // We've incremented the completed tasks counter - add that up!
                if (type != DailyTaskType.TasksCompleted) {
                    // Each completion counts toward the TasksCompleted task, which is never
                    // credited for its own completion. The nested call can complete that task and
                    // raise its event before the outer call raises the event for the original
                    // task.
                    IncrementTask(DailyTaskType.TasksCompleted, 1);
                }
            }
            // A zero count changes nothing, so there is no save.
            if (count != 0) {
                Save();
            }

            if (taskCompleted) {
                TaskCompletedEvent.Invoke(task.type);
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Using performer levels
    //////////////////////////////////////////////////////////////////////////////////
    public DailyTaskData.Reward[] GetAdjustedRewards(DailyTask task) {
        // Rewards are scaled with the player's current level and fuel status at collection time,
        // not at completion time.
        return task.Data.rewards.GetFilteredArray(r => task.Data.GetAdjustedReward(r, (int)PlayerData.Level, PlayerData.UnlimitedFuel));
    }

    public void CollectReward(DailyTaskType type) {
        DailyTask task = GetTask(type);
        // Only Completed tasks can pay out, so a task's reward cannot be collected twice in one
        // day.
        if (task != null && task.status == DailyTaskStatus.Completed) {
            var rewards = GetAdjustedRewards(task);
            GiveRewardsToPlayer(rewards);
            task.MarkRewardCollected();
            // Recomputed from all tasks, since other completed tasks may still be waiting for
            // collection.
            RefreshRewardStatus();
            Save();

            TaskRewardCollectedEvent.Invoke(task.type);
        } else {
            Util.LogWarningFormat("Trying to redeem a task reward, but it's not available yet!");
        }
    }
    DailyTask GetTask(DailyTaskType type) {
        DailyTask task = null;
        if (!tasksDict.TryGetValue(type, out task)) {
            Util.LogWarningFormat("Trying to get a task that doesn't exist; type:" + type);
        }
        return task;
    }
    DateTime GetNextDailyResetDate() {
        // The reset comes at 01:00 UTC on the day after timeStarted. Starting at 00:30 gives a
        // reset about 24.5 hours later, and starting at 23:00 gives one 2 hours later.
        return (timeStarted - timeStarted.TimeOfDay).AddDays(1).Add(timeToReset);
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Local methods
    //////////////////////////////////////////////////////////////////////////////////
    void GiveRewardsToPlayer(DailyTaskData.Reward[] rewards) {
        foreach (var reward in rewards) {
            switch (reward.type) {
                case DailyTaskReward.Soft:
                    PlayerData.AddCurrency(CurrencyType.Cash, reward.quantity);
                    break;
                case DailyTaskReward.Hard:
                    PlayerData.AddCurrency(CurrencyType.Premium, reward.quantity);
                    break;
                // Fuel rewards only reach this case when the player lacks unlimited fuel;
                // otherwise GetAdjustedReward has already turned them into Soft.
                case DailyTaskReward.Fuel:
                    PlayerData.AddFuel(reward.quantity);
                    break;
                default: break;
            }
        }
    }

    //////////////////////////////////////////////////
    // Accessing data
    //////////////////////////////////////////////////
    public bool AnyRewardsToCollect() {
        return anyRewardsToCollect;
    }
    public bool HasSeenToday() {
        return hasPlayerSeenPaneToday;
    }
    void RefreshRewardStatus() {
        // IncrementTask can only set this flag to true, so collecting rewards relies on this
        // recompute to clear it.
        anyRewardsToCollect = tasksDict.Any(kvp => kvp.Value.status == DailyTaskStatus.Completed);
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Resets
    //////////////////////////////////////////////////////////////////////////////////
    bool IsResetPending() {
        return Now > GetNextDailyResetDate();
    }
    void ResetTasks() {
        foreach (var task in tasks) {
            task.Reset();
        }
        // The new day is counted from the reset moment itself, and the next reset follows from it
        // through GetNextDailyResetDate. hasPlayerSeenPane is left as it is, so the first-time
        // redirect is not offered again.
        timeStarted = Now;
        hasPlayerSeenPaneToday = false;
        Save();
    }

    void Refresh() {
        if (IsResetPending()) {
            ResetTasks();
        }
        RefreshRewardStatus();
        // The +1 puts the next run past the reset moment, so the strict > in IsResetPending holds.
        this.Reinvoke(Refresh, SecondsUntilReset+1);
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Event listeners; storing logic categorized by enums here, updateable centrally
    //////////////////////////////////////////////////////////////////////////////////
    void RaceCompleted(RaceData raceData, bool hasWon) {
        RaceVariant variant = raceData.Variant;
        // Every finished race counts, won or lost. QuickRace counts only won Zone races, while
        // Versus counts whatever the result.
        IncrementTask(DailyTaskType.AnyRace, 1);

        if (variant == RaceVariant.Zone && hasWon) {
            IncrementTask(DailyTaskType.QuickRace, 1);
        } else if (variant == RaceVariant.Versus) {
            IncrementTask(DailyTaskType.VersusRace, 1);
        }
    }
    void FuelUsed(int count) {
        IncrementTask(DailyTaskType.SpendFuel, count);
    }
    void CarCustomized() {
        IncrementTask(DailyTaskType.Customize, 1);
    }
    void CarUpgraded() {
        IncrementTask(DailyTaskType.Upgrade, 1); //without fuel/tuning
    }
    void PlayerShifted(int gear, Car.ShiftType shiftType) {
        if (shiftType == Car.ShiftType.Perfect) {
            // Gear 0 with a perfect shift is the launch, so it feeds PerfectStart instead of
            // PerfectShift.
            if (gear == 0) {
                IncrementTask(DailyTaskType.PerfectStart, 1);
            } else {
                IncrementTask(DailyTaskType.PerfectShift, 1);
            }
        }
    }
    public bool ShouldRedirectToPane() {
        // Redirects only until the player has first seen the pane, a flag that is saved; after
        // that the pane is not forced again.
        return IsShowingEnabled() && !hasPlayerSeenPane && AnyRewardsToCollect();
    }
    public void MarkPaneSeen() {
        if (!hasPlayerSeenPane) {
            // Saved only on the first sighting; the per-session flag below is never saved.
            hasPlayerSeenPane = true;
            Save();
        }
        hasPlayerSeenPaneToday = true;

    }

    //////////////////////////////////////////////////////////////////////////////////
    // Load and save
    //////////////////////////////////////////////////////////////////////////////////
    void Save() {
        var save = new SaveContainer {
            timeStarted = timeStarted,
            taskSaves = tasks.GetFilteredList(t => t.GetSave()),
            hasPlayerSeenPane = hasPlayerSeenPane
        };
        var saveMan = SaveManager.Instance;
        saveMan.SetString(PrefsKey, MIVEFEN.LitJson.JsonMapper.ToJson(save));
    }
    public void Load() {
        string jsonString = SaveManager.Instance.GetString(PrefsKey);

        if (!string.IsNullOrEmpty(jsonString)) {
            try {
                // Load state
                var save = MIVEFEN.LitJson.JsonMapper.ToObject<SaveContainer>(jsonString);
                timeStarted = save.timeStarted;
                foreach (var taskSave in save.taskSaves) {
                    DailyTask task;
                    // A saved type with no current task is logged and skipped. Tasks missing from
                    // the save keep the state they were created with.
                    if (tasksDict.TryGetValue(taskSave.type, out task)) {
                        task.Load(taskSave);
                    } else {
                        Util.LogWarningFormat("Loading save, but a task isn't found! Type: " + taskSave.type);
                    }
                }
                hasPlayerSeenPane = save.hasPlayerSeenPane;
            } catch (Exception e) {
                Util.LogWarningFormat("Failed to load or parse save: " + jsonString + ", e: " + e.Message);
                ResetTasks();
            }
        } else {
            ResetTasks();
        }

        // If the saved day has already expired, this resets every task right after loading.
        Refresh();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Public debug commands and debug drawing
    //////////////////////////////////////////////////////////////////////////////////
    public void DebugCompleteTask(DailyTaskType type) {
        DailyTask task = GetTask(type);
        if (task != null) {
            // Goes through the normal path, so the task completes only if it is Active, and the
            // completion also counts toward TasksCompleted.
            IncrementTask(type, task.Data.requiredCounter);
        }
    }
    public void DebugResetTask(DailyTaskType type) {
        DailyTask task = GetTask(type);
        if (task != null) {
            // Only this task's status and counter change; credit it already gave to TasksCompleted
            // stays.
            task.Reset();
            Save();
            Refresh();
        }
    }

    public void DrawDebugGUI() {
        DateTime now = Now;
        GUIGrid.Box(10, 9, 2, 1, "Now\n" + now.ToString() + "\nNext reset\n" + GetNextDailyResetDate().ToString());
    }
}

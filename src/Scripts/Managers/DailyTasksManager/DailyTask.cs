/*
 * Runtime state of a single daily task: its type, status and progress counter, tied to the
 * immutable DailyTaskData it was built from. IncrementCounter moves the task from Active to
 * Completed when the counter reaches the required count. MarkRewardCollected and Reset are the
 * remaining status changes. GetSave and Load copy the three mutable fields to and from the compact
 * JSON container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyTask {
    public class SaveContainer {
        [MIVEFEN.LitJson.JsonAlias("t")]
        public DailyTaskType type;
        [MIVEFEN.LitJson.JsonAlias("st")]
        public DailyTaskStatus status;
        [MIVEFEN.LitJson.JsonAlias("c")]
        public int counter;
    }
    /// <summary>
    /// Orders tasks for display: null entries go last, then Completed, Active, RewardCollected,
    /// then any other status. Ties are broken by data.order. Example: Completed against Active
    /// gives -(2.CompareTo(1)) = -1, so the completed task sorts first.
    /// </summary>
    public class ImportanceComparer : IComparer<DailyTask> {
        static int GetImportance(DailyTaskStatus status) {
            switch (status) {
                case DailyTaskStatus.Active: return 1;
                case DailyTaskStatus.Completed: return 2;
                case DailyTaskStatus.RewardCollected: return 0;
                default: return -1;
            }
        }
        public int Compare(DailyTask x, DailyTask y) {
            int comparison = x == null ? 1 : y == null ? -1 : 0;

            if (comparison == 0) {
                // Higher-importance entries go at the top; ascending sort
                comparison = -GetImportance(x.status).CompareTo(GetImportance(y.status));

                if (comparison == 0) {
                    // Higher-order tasks go at the bottom; ascending sort
                    comparison = x.data.order.CompareTo(y.data.order);
                }
            }

            return comparison;
        }
    }
    private DailyTaskData data;

    public DailyTaskType type;
    public DailyTaskStatus status;
    public int counter;

    public static ImportanceComparer DefaultComparer { get { return defaultComparer; } }
    static ImportanceComparer defaultComparer = new ImportanceComparer();

    public DailyTask(DailyTaskData data) {
        if (data == null) {
            throw new ArgumentException("data can't be null");
        }
        this.data = data;
        this.type = data.type;
    }
    public DailyTaskData Data { get { return data; } }
    public void IncrementCounter(int count) {
        if (status == DailyTaskStatus.Active) {
            // Only Active tasks count, and the counter is clamped. With requiredCounter 5 and
            // counter 3, adding 4 gives 5 and completes the task, while a negative count can bring
            // the counter no lower than 0.
            counter = Mathf.Clamp(counter + count, 0, data.requiredCounter);
            if (counter == data.requiredCounter) {
                status = DailyTaskStatus.Completed;
            }
        }
    }
    public void MarkRewardCollected() {
        status = DailyTaskStatus.RewardCollected;
    }
    public void Reset() {
        status = DailyTaskStatus.Active;
        counter = 0;
    }

    //////////////////////////////
    // Saving and loading
    //////////////////////////////
    public SaveContainer GetSave() {
        var saveEntry = new SaveContainer();
        saveEntry.type = this.type;
        saveEntry.status = this.status;
        saveEntry.counter = this.counter;
        return saveEntry;
    }
    public void Load(SaveContainer loadedSave) {
        // A save entry for another task type is ignored, which keeps the saved status and counter
        // from landing on the wrong task.
        if (this.type != loadedSave.type) {
            return;
        }
        status = loadedSave.status;
        counter = loadedSave.counter;
    }
}

/*
 * One row of the daily task list. SetTask copies a task's type and status and fills the title, the
 * description (with the required count as its argument) and the progress. SetFocused toggles
 * focus, and both methods end in RefreshUnderlay, which picks the background from focus and status
 * together. Setup must run first, because it links the row to the pane that receives presses and
 * gives the button the enclosing Roller.
 */
using MIVEFEN.Localization;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskDisplay : MonoBehaviour {
    [SerializeField] private DailyTasksPane parent;
    /// <summary>
    /// Public so the pane can find this row by task type when it focuses a task.
    /// </summary>
    public DailyTaskType type;
    private DailyTaskStatus status;
    private bool isFocused;
    [SerializeField] private TMLocalizedLabel titleDisplay;
    [SerializeField] private TMLocalizedLabel descDisplay;
    [SerializeField] private TextMesh progressDisplay;
    [SerializeField] private SpriteRenderer bgRenderer;
    [SerializeField] private Sprite focusedUnderlaySprite;
    [SerializeField] private Sprite completedUnderlaySprite;
    [SerializeField] private GameObject checkmark;
    [SerializeField] private MenuButton button;

    public void Setup(DailyTasksPane parent) {
        this.parent = parent;
        button.roller = GetComponentInParent<Roller>();
    }

    public void SetTask(DailyTask task) {
        type = task.type;
        status = task.status;
        titleDisplay.Refresh(task.Data.titleId);
        descDisplay.Refresh(task.Data.descId, new string[] { task.Data.requiredCounter.ToString() });

        // Tasks not yet collected show counter over required, e.g. 3 of 5 gives "3/5", in white
        // text. Collected tasks hide the progress, grey the text and show the checkmark.
        if (task.status != DailyTaskStatus.RewardCollected) {
            progressDisplay.text = task.counter + "/" + task.Data.requiredCounter;
            progressDisplay.gameObject.SetActive(true);
            titleDisplay.Display.color = Color.white;
            descDisplay.Display.color = Color.white;
            checkmark.SetActive(false);
        } else {
            progressDisplay.gameObject.SetActive(false);
            titleDisplay.Display.color = Color.gray;
            descDisplay.Display.color = Color.gray;
            checkmark.SetActive(true);
        }

        RefreshUnderlay();
    }

    private void RefreshUnderlay() {
        // The color is reset to white first, so a green tint from an earlier focused, completed
        // state doesn't carry over.
        bgRenderer.color = Color.white;
        if (isFocused) {
            // A focused completed task keeps its current sprite and only turns green; other
            // focused tasks use the focus sprite.
            if (status == DailyTaskStatus.Completed) {
                bgRenderer.color = Color.green;
            } else {
                bgRenderer.sprite = focusedUnderlaySprite;
            }
        } else {
            // Unfocused rows: active and collected tasks have no sprite, and completed tasks get
            // the completed sprite. Any other status leaves the sprite as it was.
            switch (status) {
                case DailyTaskStatus.Active:
                case DailyTaskStatus.RewardCollected:
                    bgRenderer.sprite = null;
                    break;
                case DailyTaskStatus.Completed:
                    bgRenderer.sprite = completedUnderlaySprite;
                    break;
                default:
                    break;
            }
        }
    }

    public void SetFocused(bool focused) {
        isFocused = focused;
        RefreshUnderlay();
    }

    private void PressAction() {
        // Presses are forwarded by task type, and the pane finds the row again by that type.
        parent.TaskItemPressed(type);
    }
}

/*
 * Shows the player's daily versus streak for a tier: step count text, a progress bar, a countdown
 * to the streak's end and a horizontal strip of reward items. Init must run first to record the
 * strip's starting x. RefreshForTier reads the step, maximum and streak data from VersusManager
 * and rebuilds the strip. It enlarges the current item and shifts the strip by a step-dependent
 * offset. AnimateForNext plays the move to the next step as a DOTween sequence and ends by calling
 * RefreshForTier to settle the layout.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

public class VersusStreakDisplay : MonoBehaviour
{

    [SerializeField]
    TextMesh streakTimeDisplay;
    [SerializeField]
    TextMesh streakDisplay;
    [SerializeField]
    ProgressBar streakProgressBar;

    [SerializeField]
    Transform rewardItemsParent;
    [SerializeField]
    GameObject rewardItemPrefab;
    /// <summary>
    /// Offsets are always applied to this recorded base, so repeated refreshes do not add up.
    /// </summary>
    float rewardItemStartX;
    [SerializeField]
    List<VersusRewardItem> rewardItems = new List<VersusRewardItem>();
    Sequence seq;

    [SerializeField]
    float rewardItemWidth = 170;

    float currentItemScale = 1.4f;
    public void Init()
    {
        streakProgressBar.Init();

        rewardItemStartX = rewardItemsParent.transform.localPosition.x;
    }

    void CreateRewardItems(int totalItems)
    {
        // Starts at the existing count so only missing items are spawned; item i sits at
        // rewardItemWidth * i, e.g. item 3 at 510 with the default 170.
        for (int i = rewardItems.Count; i < totalItems; i++)
        {
            VersusRewardItem rewardItem = CreationHelper.SpawnLocal<VersusRewardItem>(rewardItemPrefab, rewardItemsParent);
            rewardItem.transform.SetLocalPositionX(rewardItemWidth * i);
            rewardItems.Add(rewardItem);
        }

        for (int i = 0; i < rewardItems.Count; i++)
        {
            rewardItems[i].SetActive(i < totalItems);
        }
    }

    public void RefreshForTier(int tier)
    {
        int currentStep = MonoSingleton<VersusManager>.Instance.GetStreakStep(tier);
        int maxStep = MonoSingleton<VersusManager>.Instance.GetStreakMax(tier);

        streakDisplay.text = $"{currentStep}/{maxStep}";
        streakProgressBar.Set((float)currentStep / (float)maxStep);

        StartTimeCounter();

        VersusStreakData streakData = MonoSingleton<VersusManager>.Instance.GetStreakData(tier);
        RefreshRewards(currentStep, streakData);
    }

    void RefreshRewards(int step, VersusStreakData streakData)
    {
        StopAnim();
        CreateRewardItems(streakData.rewards.Length);

        // maxStep here is the last reward index. Example with 5 rewards: step 2 gives items 0–1
        // finished, 2 current, 3–4 locked; step 5 sets done, safeStep 4, so all items are finished
        // and item 4 stays current.
        int maxStep = streakData.rewards.Length - 1;
        bool done = step >= (maxStep + 1); //all steps complete
        int safeStep = Mathf.Clamp(step, 0, maxStep);
        for (int i = 0; i < streakData.rewards.Length; i++)
        {
            int reward = streakData.rewards[i];
            VersusRewardItem item = rewardItems[i];

            bool finished = i < safeStep || done;
            // When done, safeStep equals the last index, so nothing is locked.
            bool locked = i > safeStep;
            bool current = i == safeStep || (done && i == maxStep);

            item.Set(finished, locked, reward);

            item.transform.localScale = Vector3.one * (current ? currentItemScale : 1f);
        }

        // Positions the strip for the clamped step; see GetRewardPositionOffset for the values.
        rewardItemsParent.SetLocalPositionX(rewardItemStartX + GetRewardPositionOffset(safeStep, streakData.rewards.Length));
    }


    public void AnimateForNext(int tier, int currentStep, int maxStep)
    {
        StopAnim();

        int nextStep = currentStep + 1;
        // currentStep must index an item built by an earlier refresh.
        VersusRewardItem currentItem = rewardItems[currentStep];
        VersusRewardItem nextItem = null;

        // On the last step there is no next item, so only the checkmark fades in and no refresh
        // follows.
        if (nextStep <= maxStep)
        {
            nextItem = rewardItems[nextStep];
        }

        currentItem.AnimateShowCheckmark(0.5f);

        if (nextItem)
        {
            // Timeline: 0.5 s for the checkmark, 0.5 s to shrink the current item, 0.5 s to slide
            // the strip one item left, then the padlock fade and the 0.5 s overshoot grow of the
            // next item run together, and finally RefreshForTier resets to the exact layout.
            seq = DOTween.Sequence()
                        .AppendInterval(0.5f)
                        .Append(currentItem.transform.DOScale(1f, 0.5f))
                        .Append(rewardItemsParent.transform.DOLocalMoveX(rewardItemsParent.transform.localPosition.x - rewardItemWidth, 0.5f))
                        .AppendCallback(() =>
                        {
                            nextItem.AnimateHidePadlock(0.5f);
                        })
                        .Append(nextItem.transform.DOScale(currentItemScale, 0.5f).SetEase(Ease.OutBack))
                        .AppendCallback(() =>
                        {
                            RefreshForTier(tier);
                        });
        }

        // StopAnim cleared seq, so this is null when no sequence was built above.
        if (seq != null)
            seq.Play();
    }

    void StopAnim()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }

    /// <summary>
    /// Example with width 170 and 7 steps: step 0 gives +340, step 1 gives +170, steps 2–3 give 0,
    /// step 4 gives −170 and step 6 gives −510.
    /// </summary>
    float GetRewardPositionOffset(int step, int stepCount)
    {
        float offset = 0;
        if (step < 2)
        {
            offset = rewardItemWidth * (2 - step);
        }
        else if (step > stepCount - 4)
        {
            offset = -rewardItemWidth * (step - (stepCount - 4));
        }

        return offset;
    }

    void StartTimeCounter()
    {
        // Called once right away so the text is current before the first repeat at 0.9 s, after
        // which it updates every second.
        RefreshTime();
        this.ReinvokeRepeating(RefreshTime, 0.9f, 1f);
    }

    void RefreshTime()
    {
        streakTimeDisplay.text = $"{StringManager.Get("ends_in_vs")} {FormatHelper.FormatSeconds(MonoSingleton<VersusManager>.Instance.DailyStreakRemainingSeconds)}";
    }



}

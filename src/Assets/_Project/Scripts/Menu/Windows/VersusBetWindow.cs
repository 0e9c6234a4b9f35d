/*
 * Runs a timed bet negotiation between the player and an AI opponent before a versus race. Set
 * resets all state and gives the first turn to the AI. The player then proposes with the slider or
 * the +/- buttons, and after a random delay the AI accepts, counters with a value clamped into its
 * range, or leaves. Every turn restarts a 15-second countdown whose expiry cancels betting.
 * Results reach the parent pane through BettingFinished or BettingCancelled, and the AI's upper
 * limit can grow between counters.
 */
using UnityEngine;

public class VersusBetWindow : MonoBehaviour
{



    [SerializeField]
    private VersusPane parent;

    private IntRange betRange;
    private IntRange baseAiBetRange;
    private IntRange aiBetRange;
    private int betValue;
    /// <summary>
    /// The last value either side put forward; when the current bet equals it, the accept button
    /// races instead of counter-proposing.
    /// </summary>
    private int lastProposedBetValue;

    [SerializeField]
    private SpritableTextMeshPro lastBetDisplay;

    [SerializeField]
    private SpritableTextMeshPro betDisplay;

    [SerializeField]
    private TextMesh betMinDisplay;

    [SerializeField]
    private TextMesh betMaxDisplay;

    [SerializeField]
    private TextMesh betTimeDisplay;

    [SerializeField]
    private VersusReplayItem item;

    [SerializeField]
    private VersusBetSlider slider;

    [SerializeField]
    private MenuButton cancelButton;

    [SerializeField]
    private MenuButton acceptBetButton;

    [SerializeField]
    private TextMesh acceptBetButtonLabel;

    private bool isPlayerBetting = true;
    /// <summary>
    /// Stays false until the first timer starts; while false the time display shows a placeholder.
    /// </summary>
    private bool isSomeoneBetting;
    private int betSecondsRemaining;
    private int secondsPerPlayerAction = 15;
    private int buttonChangeDelta = 10;

    [SerializeField]
    private GameObject playerBetGroup;
    [SerializeField]
    private GameObject opponentBetGroup;

    private bool aiMadeFirstBet = false;
    private int timesAiChangedBet = 0;
    private int maxAiBetChanges;

    /// <summary>
    /// Its min is raised as the AI widens its range, so each session works on its own value.
    /// </summary>
    private IntRange allowedBetChange;

    public void Set(VersusReplay replay, IntRange betRange, IntRange aiBetRange, int buttonDelta, int maxAiBetChanges, IntRange allowedBetChange)
    {
        item.Set(replay, false);
        this.betRange = betRange;
        baseAiBetRange = aiBetRange;
        // The working ranges come from Clone because later turns change aiBetRange.max and
        // allowedBetChange.min. baseAiBetRange keeps the passed-in range, and its max is the base
        // for every widened maximum.
        this.aiBetRange = aiBetRange.Clone();
        betValue = betRange.min;
        lastProposedBetValue = 0;
        slider.Progress = 0;

        buttonChangeDelta = buttonDelta;


        aiMadeFirstBet = false;
        timesAiChangedBet = 0;
        this.maxAiBetChanges = maxAiBetChanges;
        this.allowedBetChange = allowedBetChange.Clone();

        // The AI always makes the opening bet.
        StartOpponentTurn();
    }

    void StartTimer()
    {
        // Each turn restarts at 15 seconds and shows it at once; TickDown first runs one second
        // later.
        betSecondsRemaining = secondsPerPlayerAction;
        isSomeoneBetting = true;

        RefreshTime();
        this.ReinvokeRepeating(TickDown, 1f, 1f);
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler from being
        // added twice when the window is re-enabled.
        slider.ChangedEvent += SliderValueChanged;
    }

    private void OnDisable()
    {
        slider.ChangedEvent -= SliderValueChanged;
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void SliderValueChanged()
    {
        SliderValueChanged(slider.Progress);
    }

    private void SliderValueChanged(float val)
    {
        // LerpInt maps slider progress 0–1 onto betRange.
        this.betValue = this.betRange.LerpInt(val);
        Refresh();
    }

    void AcceptBet()
    {
        parent.BettingFinished(betValue);
        CancelInvoke();
    }

    void ChangeBet()
    {
        // Counter-proposals count only on the player's turn; the player's value becomes the
        // standing proposal and the turn passes to the AI.
        if (isPlayerBetting)
        {
            this.lastProposedBetValue = this.betValue;
            StartOpponentTurn();
        }
    }

    void StartOpponentTurn()
    {
        isPlayerBetting = false;
        Refresh();
        StartTimer();

        // Unity's integer Random.Range excludes the upper bound, so the AI answers after a whole 1
        // to 7 seconds.
        this.Invoke(ChangeBetByAI, Random.Range(1, 8));
    }

    public void CancelBetting(BetCancelReason reason)
    {
        CancelInvoke();

        // Other and ConnectionLost show no popup, but every reason ends in BettingCancelled.
        if (reason == BetCancelReason.Timeout)
        {
            ShowTimeoutPopup();
        }
        else if (reason == BetCancelReason.OpponentLeft)
        {
            ShowOpponentLeftPopup();
        }

        parent.BettingCancelled();
    }

    void ChangeBetByAI()
    {
        if (!isPlayerBetting)
        {
            // Counts every AI turn, the opening bet included.
            timesAiChangedBet++;

            this.CancelInvoke(ChangeBetByAI);

            if (!aiMadeFirstBet)
            {
                aiMadeFirstBet = true;
                // The opening bet falls from aiBetRange.min up to max − 1, since integer
                // Random.Range excludes the max.
                ChangeBetByAI(Random.Range(this.aiBetRange.min, this.aiBetRange.max));
            }
            else if (this.aiBetRange.ContainsValue(betValue))
            {
                AcceptBet();
            }
            else if (timesAiChangedBet >= this.maxAiBetChanges)
            {
                CancelBetting(BetCancelReason.OpponentLeft);
            }
            else
            {
                // Widening happens only when allowedBetChange has a span and the player bid above
                // the AI's max. The roll includes max, and raising min to the roll means later
                // widenings are never smaller. Example: base max 100, allowed 10–30, roll 18 gives
                // max 118 and allowed 18–30; once min equals max, widening stops.
                if (this.allowedBetChange.min != this.allowedBetChange.max)
                {
                    if (betValue > this.aiBetRange.max)
                    {
                        int newRandRange = Random.Range(this.allowedBetChange.min, this.allowedBetChange.max + 1);
                        this.allowedBetChange.min = newRandRange;

                        this.aiBetRange.max = this.baseAiBetRange.max + newRandRange;
                    }
                }

                // The counter is the player's bid pulled into the AI range, e.g. range 50–118 and
                // a bid of 200 gives 118.
                var newBetValue = this.aiBetRange.ClampValue(betValue);
                ChangeBetByAI(newBetValue);
            }
        }

    }

    /// <summary>
    /// The AI's value moves the slider and becomes the standing proposal, so the player can accept
    /// it directly on their own turn.
    /// </summary>
    void ChangeBetByAI(int val)
    {
        this.betValue = val;
        RefreshSlider();

        this.lastProposedBetValue = this.betValue;
        isPlayerBetting = true;
        Refresh();

        StartTimer();

    }

    private void TickDown()
    {
        betSecondsRemaining--;
        RefreshTime();

        // With 15 seconds, the fifteenth tick reaches 0 and cancels with Timeout.
        if (betSecondsRemaining <= 0)
        {
            TimedOut();
        }
    }

    void TimedOut()
    {
        CancelBetting(BetCancelReason.Timeout);
    }

    void ShowTimeoutPopup()
    {
        Popup popup = PopupManager.GetCleanPopup();
        popup.Init(null);
        popup.SetLabel("time_out_vs");
        popup.SetBody("you_ran_out_of_time_vs");
        popup.SetButtons(new PopupButtonParams[] {
            new PopupButtonParams(
                PopupButton.Variant.Green, // Buttoun Variant
                null, // Non-standard callback
                true, // Should the popup close on press
                "popup_ok" )
        });
    }

    void ShowOpponentLeftPopup()
    {
        Popup popup = PopupManager.GetCleanPopup();
        popup.Init(null);
        popup.HideLabel();
        popup.SetBody("ai_didnt_accept");
        popup.SetButtons(new PopupButtonParams[] {
            new PopupButtonParams(
                PopupButton.Variant.Green, // Buttoun Variant
                null, // Non-standard callback
                true, // Should the popup close on press
                "popup_ok" )
        });
    }



    private void IncrementBetAction()
    {
        this.betValue += this.buttonChangeDelta;
        // Clamping keeps button steps inside betRange, e.g. max 500, value 495 and delta 10 give
        // 500.
        this.betValue = this.betRange.ClampValue(this.betValue);
        RefreshSlider();
    }

    private void DecrementBetAction()
    {
        this.betValue -= this.buttonChangeDelta;
        this.betValue = this.betRange.ClampValue(this.betValue);
        RefreshSlider();
    }

    private void AcceptBetAction()
    {
        // An unchanged standing proposal means agreement and starts the race; any other value is a
        // counter-proposal. This matches the race/bet label chosen in Refresh.
        if (this.betValue == this.lastProposedBetValue)
        {
            AcceptBet();
        }
        else
        {
            ChangeBet();
        }
    }

    private void CancelBetAction()
    {
        CancelBetting(BetCancelReason.Other);
    }

    private void RefreshSlider()
    {
        this.slider.Progress = this.betRange.ILerp(this.betValue);
    }

    public void Refresh()
    {
        this.betDisplay.SetText($"[vers] {this.betValue}");
        this.lastBetDisplay.SetText($"[vers] {this.lastProposedBetValue}");
        this.betMinDisplay.text = this.betRange.min.ToString();
        this.betMaxDisplay.text = this.betRange.max.ToString();

        // The accept button is hidden when the player cannot afford betValue in Versus currency.
        var canAcceptBet = PlayerData.CanSpendCurrency(CurrencyType.Versus, this.betValue);

        this.acceptBetButton.SetActive(canAcceptBet);
        this.acceptBetButtonLabel.text = (this.betValue == this.lastProposedBetValue ? StringManager.Get("race_vs") : StringManager.Get("bet_vs"));
        this.playerBetGroup.SetActive(isPlayerBetting);
        this.opponentBetGroup.SetActive(!isPlayerBetting);
        RefreshTime();
    }

    void RefreshTime()
    {
        betTimeDisplay.text = (isSomeoneBetting ?
                                    FormatHelper.FormatSeconds(betSecondsRemaining)
                                    : "-:--"
                              );
    }



    public enum BetCancelReason
    {
        Other = 0,
        Timeout = 1,
        OpponentLeft = 2,
        ConnectionLost = 3
    }
}

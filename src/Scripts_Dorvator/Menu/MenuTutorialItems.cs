/*
 * Shows or hides tutorial hint objects in the menus according to the tutorial's current step.
 * Awake stores this object as the static instance. Start runs Refresh once and subscribes it to
 * TutorialManager.StepChangedEvent, and OnDestroy unsubscribes it. Refresh turns a fixed set of
 * hints off. It then turns goUpgrades and mapBack on only while the upgrade tutorial is Explained,
 * and otherwise turns on map and race hints for the main step. SetForRaceWillStart moves the
 * race-cost hint to the active slot and hides the race hint.
 */
using System;
using UnityEngine;

public class MenuTutorialItems : MonoBehaviour
{
    /// <summary>
    /// The last object to run Awake becomes the instance, and nothing here clears it.
    /// </summary>
    public static MenuTutorialItems instance;

    public GameObject dealerGoBack;

    public GameObject dealerCarSwitch;

    public GameObject dealerColorSwitch;

    public GameObject dealerBuy;

    public GameObject goMap;

    public GameObject goRace;

    public GameObject raceCosts;

    public GameObject getMoneyForUpgrades;

    public GameObject goUpgrades;

    public GameObject mapBack;

    public GameObject customizeColor;

    public GameObject customizeDecal;

    public GameObject customizeBuy;

    public GameObject customizeLeave;

    public GameObject mechanicBuy;

    public GameObject mechanicLeave;

    public GameObject upgradeBuy;

    public GameObject upgradeEngine;

    public GameObject upgradeChange;

    public GameObject upgradeLeave;

    public Transform[] raceCostsSlots;

    private void Awake()
    {
        MenuTutorialItems.instance = this;
    }

    private void Start()
    {
        this.Refresh();
        TutorialManager.StepChangedEvent += new Action(this.Refresh);
    }

    public void Refresh()
    {
        // Resets before deciding, so hints from an earlier step don't linger. The customize,
        // mechanic and upgrade hints are never touched by Refresh.
        this.goRace.SetActive(false);
        this.dealerGoBack.SetActive(false);
        this.dealerCarSwitch.SetActive(false);
        this.dealerColorSwitch.SetActive(false);
        this.dealerBuy.SetActive(false);
        this.raceCosts.SetActive(false);
        this.goMap.SetActive(false);
        this.getMoneyForUpgrades.SetActive(false);
        this.goUpgrades.SetActive(false);
        bool upgradeExplained = TutorialManager.Instance.UpgradeStep == UpgradeTutorialStep.Explained;
        this.goUpgrades.SetActive(upgradeExplained);
        this.mapBack.SetActive(upgradeExplained);
        // While the upgrade step is Explained, the main-step switch is skipped entirely, so only
        // goUpgrades and mapBack can be shown.
        if (!upgradeExplained)
        {
            switch (TutorialManager.Instance.Step)
            {
                case TutorialStep.ZeroRacesAfterRanking:
                case TutorialStep.OneRaceAfterRanking:
                case TutorialStep.TwoRacesAfterRanking:
                case TutorialStep.InitialOpponentRace:
                case TutorialStep.InitialOpponentRaceLost:
                case TutorialStep.BuyCar:
                case TutorialStep.BuyCarReceivedMoney:
                case TutorialStep.NotStarted:
                case TutorialStep.ChooseName:
                case TutorialStep.Start:
                case TutorialStep.SoloRace:
                    // Steps up to the solo race show no hints.
                    return;
                case TutorialStep.ZoneRace:
                case TutorialStep.ZoneRaceExplained:
                    // Only the zone race steps also show dealerGoBack.
                    this.dealerGoBack.SetActive(true);
                    this.goMap.SetActive(true);
                    this.goRace.SetActive(true);
                    return;
                case TutorialStep.BossRace:
                case TutorialStep.BossRaceExplained:
                    this.goMap.SetActive(true);
                    this.goRace.SetActive(true);
                    return;
                case TutorialStep.BossRaceWon:
                case TutorialStep.BossRaceLost:
                    return;
                case TutorialStep.ZoneRaceWon:
                case TutorialStep.ZoneRaceLost:
                case TutorialStep.InfluenceRace:
                case TutorialStep.InfluenceRaceExplained:
                    this.goMap.SetActive(true);
                    this.goRace.SetActive(true);
                    return;
                // The mechanic steps show the map hint without the race hint.
                case TutorialStep.VisitMechanic:
                case TutorialStep.VisitMechanicExplained:
                    this.goMap.SetActive(true);
                    return;
                case TutorialStep.DailyRace:
                case TutorialStep.DailyRaceExplained:
                case TutorialStep.InfluenceRaceWon:
                    this.goMap.SetActive(true);
                    this.goRace.SetActive(true);
                    return;
                case TutorialStep.TutorialFinished:
                    return;
                default:
                    // An unlisted step throws, so every new TutorialStep member needs a case here.
                    throw new ArgumentOutOfRangeException(TutorialManager.Instance.Step.ToString());
            }
        }
    }

    public void SetForRaceWillStart()
    {
        this.raceCosts.SetActive(true);
        // Each active slot moves raceCosts in turn, so the last active slot in array order decides
        // the position. Null or inactive slots are skipped.
        foreach (Transform transform in this.raceCostsSlots)
        {
            if (transform && transform.gameObject.activeInHierarchy)
            {
                this.raceCosts.transform.SetPositionXY(transform.position);
            }
        }
        this.goRace.SetActive(false);
    }

    private void OnDestroy()
    {
        // A new delegate with the same target and method compares equal, so this removes the
        // subscription added in Start.
        TutorialManager.StepChangedEvent -= new Action(this.Refresh);
    }
}

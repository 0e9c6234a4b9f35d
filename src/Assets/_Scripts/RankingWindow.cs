/*
 * Shows a five-row ranking ladder for a tier's race group, with the player placed among opponents,
 * and can animate the player climbing one place. SetForTier fills the rows from the group's races
 * and current step and records which row is the player's. AnimateForNext then runs a tween
 * sequence that swaps the player with the row above. Partway through, SwapPlayerInfo trades their
 * rank labels and trophies, and BounceUp celebrates at the end. Escape closes the window only
 * after an animation has finished, and the main button runs a stored callback before hiding.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

public class RankingWindow : Window, IEscapeBackable
{
    public Transform body;
    public SpriteRenderer characterPic;
    public Sprite inactiveBG;
    public Sprite activeBG;
    public Sprite playerBG;
    public Sprite trophyGold;
    public Sprite trophySilver;
    public Sprite trophyBronze;
    public Transform itemParent;
    /// <summary>
    /// Rows 0 to 4, top to bottom: SetForTier gives each row the rank startRank plus its index, so
    /// a lower index means a better rank.
    /// </summary>
    public RankingWindowItem[] items;
    /// <summary>
    /// SwapPlayerInfo decrements this, so it must be at least 1 before an animation starts.
    /// </summary>
    int playerItemIndex;
    public ParticleSystem particles;
    public ProgressBar bar;
    float barProgressInitial;
    float barProgressNext;
    System.Action onButtonPress;
    public GameObject gratsGroup;
    public GameObject nonGratsGroup;

    bool escapeEnabled;
    [SerializeField]
    bool isMultiWindow;

    /// <summary>
    /// Swaps the rank text and trophy between the player's row and the one above, then swaps the
    /// two array entries. Each row keeps its own name and car while the array order again matches
    /// screen position; the row that was passed gets the inactive background.
    /// </summary>
    void SwapPlayerInfo()
    {
        RankingWindowItem player = items[playerItemIndex];
        RankingWindowItem next = items[playerItemIndex - 1];

        string playerPos = player.positionDisplay.text;
        string nextPos = next.positionDisplay.text;

        Sprite playerTrophy = player.trophyDisplay.sprite;
        Sprite nextTrophy = next.trophyDisplay.sprite;

        player.positionDisplay.text = nextPos;
        player.trophyDisplay.sprite = nextTrophy;

        next.positionDisplay.text = playerPos;
        next.trophyDisplay.sprite = playerTrophy;

        next.underlay.sprite = inactiveBG;

        items[playerItemIndex - 1] = player;
        items[playerItemIndex] = next;

        playerItemIndex -= 1;
    }

    void BounceUp()
    {
        // Grows the trophy back from the zero scale AnimateForNext shrank it to.
        items[playerItemIndex].trophyDisplay.transform.DOScale(1.134f * Vector3.one, 0.5f);
        var mat = items[playerItemIndex].underlay.material;
        DOTween.To(
            (x) => mat.SetFloat("_Progress", x),
            1f, 0f, 0.6f
        );
        // Only ranks 1 to 3 have a trophy sprite, so particles play only when the player reaches
        // one of those places.
        if (items[playerItemIndex].trophyDisplay.sprite != null)
        {
            particles.transform.SetPositionXY(items[playerItemIndex].trophyDisplay.transform.position);
            particles.Play();
        }
        MenuAudio.instance.PlayGratification();
    }

    public void SetForTier(int tier, bool offsetForAnim = true)
    {
        InfluenceRaceGroup group = RaceManager.Instance.GetTierData(tier).influenceRaceGroup;

        // The results include characterPic's own transform, which is kept; every earlier character
        // object is removed.
        foreach (var prevObject in characterPic.transform.GetComponentsInChildren<Transform>(true))
        {
            if (prevObject != characterPic.transform)
                Destroy(prevObject.gameObject);
        }
        GameObject pic = GameObject.Instantiate(MenuSprites.Instance.GetMapGameObject(group.MapPicId));
        pic.transform.parent = characterPic.transform;
        pic.transform.localPosition = new Vector3(0, -35f, 0);

        if (group.MapPicId.Contains("boss") || group.MapPicId.Contains("rivalrace_1") || group.MapPicId.Contains("rivalrace_5"))
        {
            pic.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            pic.transform.localScale = Vector3.one * 1.6f;
        }


        // With offsetForAnim false, the ladder is shown as if the player had already climbed one
        // place, so no animation is needed.
        int currentStep = group.CurrentStep;
        if (!offsetForAnim)
            currentStep += 1;
        // toTop shifts the window near the ends of the ladder so five rows still fit: -1 for steps
        // 0 and 1, 0 to 3 for the last four steps, and 0 otherwise.
        int toTop = 0;
        if (currentStep < 2)
        {
            toTop = -1;
        }
        else if (currentStep == group.MaxStep - 2)
        {
            toTop = 0;
        }
        else if (currentStep == group.MaxStep - 1)
        {
            toTop = 1;
        }
        else if (currentStep == group.MaxStep)
        {
            toTop = 2;
        }
        else if (currentStep == group.MaxStep + 1)
        {
            toTop = 3;
        }

        // these are the raw values for what rank you will be after the race
        int topRank = group.MaxStep - currentStep;
        // and these are the corrected values
        int startRank = topRank - 1 + toTop;
        // Example with MaxStep 10 and step 5: toTop 0, topRank 5, startRank 4, index 3, maxIndex
        // 6. Race 3 goes on row 4 (rank 8), the player on row 3 (rank 7), and races 4 to 6 fill
        // rows 2 to 0 (ranks 6 to 4). At step 11, toTop 3 gives startRank 1: races 6 to 9 fill
        // rows 4 to 1 and the player takes row 0 with rank 1.
        int pushBackToInitialState = currentStep - 1;
        int index = pushBackToInitialState - 1 - toTop;
        int maxIndex = pushBackToInitialState + 2 - toTop;


        int itemsIndex = 4;
        int challengerCounter = 0;
        // Opponents ranked below the player are filled from the bottom row upward. This loop adds
        // toTop plus 1 of them and the second loop adds 3 minus toTop, so with the player five
        // rows are filled.
        for (int i = index; i < pushBackToInitialState; ++i)
        {
            Opponent opponent = group.races[i].GetOpponent();
            // if is multiplayer (and no error) overide names but leave igvatars
            if (MultiplayerController.CanUseMultiplayer() && !Application.isEditor)
            {
                // Uses the race's own opponent name when there is no multiplayer entry for this
                // tier and race; the car name always comes from the race opponent.
                Opponent multiOpponent = MultiplayerPlayerData.rankingOpponents[tier, i];
                if (multiOpponent != null)
                {
                    items[itemsIndex].Set(
                      startRank + itemsIndex,
                      multiOpponent.Name.ShortenTo(15),
                      CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                      GetTrophy(startRank + itemsIndex), inactiveBG, multiOpponent.multiplayerAvatarUrl);
                }
                else
                {
                    items[itemsIndex].Set(
                      startRank + itemsIndex,
                      opponent.Name.ShortenTo(15),
                      CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                      GetTrophy(startRank + itemsIndex), inactiveBG);
                }
            }
            else
            {
                items[itemsIndex].Set(
                  startRank + itemsIndex,
                  opponent.Name.ShortenTo(15),
                  CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                  GetTrophy(startRank + itemsIndex), inactiveBG);
            }



            itemsIndex--;
        }
        if (MultiplayerController.CanUseMultiplayer() && !Application.isEditor)
        {
            // The player's row uses playerBG; the multiplayer name and avatar appear only when a
            // leaderboard entry for the player is found.
            Opponent playerMultiOppData = MultiplayerPlayerData.OpponentCurrentPlayerFromScorePosition(MultiplayerController.GetLeaderboardIdForTier(tier));
            if (playerMultiOppData != null)
            {
                items[itemsIndex].Set
                    (startRank + itemsIndex,
                    playerMultiOppData.Name.ShortenTo(15),
                    CarManager.Instance.CurrentPlayerCarData.displayName,
                    GetTrophy(startRank + itemsIndex), playerBG, playerMultiOppData.multiplayerAvatarUrl, true);
            }
            else
            {
                items[itemsIndex].Set(startRank + itemsIndex,
                PlayerData.Name.ShortenTo(15),
                CarManager.Instance.CurrentPlayerCarData.displayName,
                GetTrophy(startRank + itemsIndex), playerBG);
            }
        }
        else
        {
            items[itemsIndex].Set(startRank + itemsIndex,
            PlayerData.Name.ShortenTo(15),
            CarManager.Instance.CurrentPlayerCarData.displayName,
            GetTrophy(startRank + itemsIndex), playerBG);
        }

        playerItemIndex = itemsIndex;
        itemsIndex--;
        // Opponents above the player get activeBG, which sets them apart from the inactiveBG rows
        // below.
        for (int i = pushBackToInitialState; i <= maxIndex; ++i)
        {
            Opponent opponent = group.races[i].GetOpponent();
            // if is multiplayer (and no error) overide names but leave igvatars
            if (MultiplayerController.CanUseMultiplayer() && !Application.isEditor)
            {
                Opponent multiOpponent = MultiplayerPlayerData.rankingOpponents[tier, i];
                if (multiOpponent != null)
                {
                    items[itemsIndex].Set(
                      startRank + itemsIndex,
                      multiOpponent.Name,
                      CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                      GetTrophy(startRank + itemsIndex), activeBG, multiOpponent.multiplayerAvatarUrl);
                }
                else
                {
                    items[itemsIndex].Set(
                      startRank + itemsIndex,
                      opponent.Name,
                      CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                      GetTrophy(startRank + itemsIndex), activeBG);
                }
                challengerCounter++;
            }
            else
            {
                items[itemsIndex].Set(
                  startRank + itemsIndex,
                  opponent.Name,
                  CarManager.Instance.GetCar(opponent.carParams.id).displayName,
                  GetTrophy(startRank + itemsIndex), activeBG);
            }

            itemsIndex--;
        }

        // Bar fractions before and after the climb: with MaxStep 10 and step 5, the bar starts at
        // 0.4 and AnimateForNext tweens it to 0.5.
        barProgressInitial = (currentStep - 1) / (float)group.MaxStep;
        barProgressNext = (currentStep) / (float)group.MaxStep;
        bar.Init();
        bar.Set(barProgressInitial);

        // turn off crap
        if (MultiplayerController.CanUseMultiplayer() || isMultiWindow)
        {
            // Both groups stay hidden for multiplayer or the multi window; otherwise the
            // non-congratulation group shows until AnimateForNext swaps them.
            gratsGroup.SetActive(false);
            nonGratsGroup.SetActive(false);
        }
        else
        {
            gratsGroup.SetActive(false);
            nonGratsGroup.SetActive(true);
        }
    }

    public void AnimateForNext()
    {
        // Escape is ignored while the sequence runs; the sequence's OnComplete turns it back on.
        escapeEnabled = false;
        Transform playerTrans = items[playerItemIndex].transform;
        Vector3 fromPlayerPos = playerTrans.localPosition;
        playerTrans.SetLocalPositionZ(-3);
        Transform nextTrans = items[playerItemIndex - 1].transform;
        Vector3 fromNextPos = nextTrans.localPosition;
        Sequence seq = DOTween.Sequence();
        float bodyOvershoot = 720;
        // The body first slides in from 720 units above where it rests, because From with
        // SetRelative tweens from that offset back to the start.
        seq.Append(body.DOLocalMoveY(bodyOvershoot, 0.3f).From().SetRelative());
        seq.Append(playerTrans.DOScale(1.2f * Vector3.one, 0.3f));
        seq.Append(playerTrans.DOLocalMoveY(fromNextPos.y, 0.25f).SetEase(Ease.Linear));
        // These joined tweens run alongside the player's 0.25 s move. The trophy shrinks, and at
        // 0.125 s SwapPlayerInfo trades the labels while the trophy is at zero scale. Meanwhile
        // the next row moves to the player's old height and the bar advances.
        seq.Join(items[playerItemIndex].trophyDisplay.transform.DOScale(Vector3.zero, 0.125f).OnComplete(SwapPlayerInfo));
        seq.Join(nextTrans.DOLocalMoveY(fromPlayerPos.y, 0.25f).SetEase(Ease.Linear));
        seq.Join(DOTween.To((x) => bar.Set(x), barProgressInitial, barProgressNext, 0.25f));
        seq.Append(playerTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.InSine));
        seq.Append(itemParent.DOScale(0.96f * Vector3.one, 0.15f).SetEase(Ease.OutSine).OnComplete(BounceUp));
        seq.Append(itemParent.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine));
        seq.OnComplete(EnableEscape);
        MenuAudio.instance.PlaySwish();

        if (!MultiplayerController.CanUseMultiplayer())
        {
            gratsGroup.SetActive(true);
            nonGratsGroup.SetActive(false);
        }

    }

    /// <summary>
    /// Only positions 1, 2 and 3 get a trophy; any other position, including zero or negatives,
    /// gets null.
    /// </summary>
    public Sprite GetTrophy(int position)
    {
        switch (position)
        {
            case 1: return trophyGold;
            case 2: return trophySilver;
            case 3: return trophyBronze;
            default: return null;
        }
    }

    public void SetButtonAction(System.Action onButtonPress)
    {
        this.onButtonPress = onButtonPress;
    }

    void ButtonAction()
    {
        if (onButtonPress != null)
        {
            onButtonPress();
        }
        Hide();
    }

    void EnableEscape()
    {
        escapeEnabled = true;
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    public void EscapeButtonAction()
    {
        if (escapeEnabled)
        {
            Hide();
        }
    }
}

/*
 * Plays the opening of an unpacked lootbox as a timed sequence. The box appears with a glow, then
 * hidden cards burst into a fan and are pulled one by one onto a draw pile, and each drop is
 * revealed as an animated card that waits for a tap before settling. The revealed cards spread
 * into an upper row of base drops and a lower row of improved drops, laid out in advance by
 * PrepareFinalDropPositions. After a rewarded video, improving stacks the cards, improves the
 * lootbox and reveals only the new drops; skipping cuts a running phase short and places every
 * drop straight into its final slot. isInteractable is shared by all phases: while it is false,
 * only the skip button shows and escape cannot close the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class LootboxUnpackWindow : Window, IEscapeBackable {
    [SerializeField]
    private GameObject      hiddenCardPrefab;
    [SerializeField]
    private GameObject      displayPrefab;
    [SerializeField]
    private Transform       displayParent;
    [SerializeField]
    private Transform       drawPilePoint;
    [SerializeField]
    private Transform       middlePoint;
    [SerializeField]
    private Transform       endPoint;

    /// <summary>
    /// The lootbox being shown; set by PlayUnpackAnimation, read by every phase and cleared on
    /// hide.
    /// </summary>
    private UnpackedLootbox currentLootbox;
    private List<Transform> hiddenCards = new List<Transform>();
    private List<LootboxDropDisplay> dropDisplays = new List<LootboxDropDisplay>();

    [SerializeField]
    private GameObject      improveButton;
    [SerializeField]
    private MIVEFEN.Localization.TMLocalizedLabel       improveLabel;
    [SerializeField]
    private GameObject      exitButton;
    [SerializeField]
    private GameObject      skipButton;
    private bool            isInteractable = true;
    private LootboxDisplay  lootboxPic;

    [SerializeField]
    private GameObject      commonCardPrefab;
    [SerializeField]
    private GameObject      uncommonCardPrefab;
    [SerializeField]
    private GameObject      rareCardPrefab;
    [SerializeField]
    private GameObject      epicCardPrefab;
    [SerializeField]
    private GameObject      blueprintCardPrefab;

    /// <summary>
    /// Set by PressedAction; ShowCards waits on it to move past each revealed card.
    /// </summary>
    private bool            inputReceived;

    private Ease            defaultEase = Ease.InOutCirc;
    private float           itemWidth = 140;
    /// <summary>
    /// Scale of cards on the draw and end piles and of each card while it is being revealed.
    /// </summary>
    private Vector3         pileCardScale = Vector3.one * 1.6666666f;
    private Vector3         summaryCardScale = Vector3.one;
    /// <summary>
    /// The summary scale multiplied by the factor computed in PrepareFinalDropPositions.
    /// </summary>
    private Vector3         scaledSummaryCardScale;
    private Vector3         hiddenCardSpawnPoint = new Vector3(0, -30, -30);
    private Vector3         hiddenCardStartPoint = new Vector3(0, 50, -30);

    private List<LootboxDropAnim> activeLootboxDropAnims = new List<LootboxDropAnim>();

    [SerializeField]
    private AnimationCurve  positionXCurve;
    [SerializeField]
    private AnimationCurve  positionYCurve;
    [SerializeField]
    private AnimationCurve  rotationCurve;
    [SerializeField]
    private AnimationCurve  scaleCurve;

    /// <summary>
    /// Slots for base drops in the upper row and improved drops in the lower row, filled by
    /// PrepareFinalDropPositions.
    /// </summary>
    private Vector3[]       upperRowFinalPositions;
    private Vector3[]       lowerRowFinalPositions;

    [SerializeField]
    private Animator        openGlowAnim;

    private readonly bool   canWatchVideoToImprove;

    public override void Show() {
        base.Show();

        EscapeButtonHandler.Register(this);
        openGlowAnim.gameObject.SetActive(false);

        GameAnalytics.isOnLootboxWindow = true;
    }

    public override void Hide() {
        base.Hide();

        EscapeButtonHandler.Deregister(this);
        if (lootboxPic) {
            GameObject.Destroy(lootboxPic.gameObject);
        }

        GameAnalytics.isOnLootboxWindow = false;
        // Reported before currentLootbox is cleared on the next line.
        GameAnalytics.LootboxOpeningFinished(currentLootbox);
        currentLootbox = null;
    }

    public void PlayUnpackAnimation(UnpackedLootbox unpackedLootbox) {
        ClearExisting();
        currentLootbox = unpackedLootbox;
        // Fills the improve label with how many extra drops improving gives.
        improveLabel.localizationParams[0] = unpackedLootbox.data.improvedDropCount.ToString();
        improveLabel.Refresh();

        StartCoroutine(MainCoro());
    }

    /// <summary>
    /// Used by EscapeButtonAction, so the window can only be escaped while no phase is animating.
    /// </summary>
    public bool CanBeHidden() {
        return isInteractable;
    }


    /// <summary>
    /// Removes cards and displays left from an earlier opening so the lists start empty.
    /// </summary>
    private void ClearExisting() {
        currentLootbox = null;

        foreach (var hiddenCard in hiddenCards) {
            GameObject.Destroy(hiddenCard.gameObject);
        }
        hiddenCards.Clear();
        foreach (var dropDisplay in dropDisplays) {
            GameObject.Destroy(dropDisplay.gameObject);
        }
        dropDisplays.Clear();
    }

    //~~~~~~~~ PART 0 : prepare cards ~~~~~~~~//
    private IEnumerator MainCoro() {
        SetInteractable(false);

        // Slots are computed first, since both ShowCards and skipping rely on them.
        PrepareFinalDropPositions();

        // The box is spawned at the middle point and pushed to z 1, and the glow plays for two
        // seconds before any card appears.
        lootboxPic = CreationHelper.SpawnLocal<LootboxDisplay>(MenuSprites.Instance.GetLootboxAnimObject(currentLootbox.data.spriteId), transform, middlePoint.localPosition);
        lootboxPic.SetMaskColor(FormatHelper.HexToColor(currentLootbox.data.colorHex));
        lootboxPic.transform.SetLocalPositionZ(1);
        openGlowAnim.gameObject.SetActive(true);
        openGlowAnim.Play("Rays");
        yield return new WaitForSeconds(2f);

        // One hidden card per drop, counting base and improved drops.
        SpawnHiddenDropCards(currentLootbox.allDrops.Count);

        ScrambleHiddenCards();


        yield return new WaitForSeconds(0.75f);

        // collect hidden drop cards to draw pile
        StartCoroutine(PullHiddenCardsToDrawPile());

        // Matches the pull timing: each card starts 0.1 s after the previous one and takes 0.5 s,
        // so 5 cards need 1.0 s.
        yield return new WaitForSeconds(hiddenCards.Count * 0.1f + 0.5f);
        yield return StartCoroutine(ShowCards());
    }

    private void PrepareFinalDropPositions() {
        // Usable row width scales with Device.UIRange; a UIRange of 1 gives 768.
        float maxWidth = Device.UIRange * 2 * 384f;
        var fromPosition = middlePoint.localPosition;

        int upperDrops = currentLootbox.baseDrops.Count;
        upperRowFinalPositions = new Vector3[upperDrops];

        var summaryWidth = upperDrops * itemWidth;
        // Items are shrunk to fit or grown at most 1.5 times: with a width of 768 and 4 base
        // drops, 768 / 560 is about 1.37, so items end up about 192 apart. With no base drops and
        // a positive width, the division gives infinity and the 1.5 cap applies.
        var scaleMultiplier = Mathf.Min(maxWidth / summaryWidth, 1.5f);

        var scaledItemWidth = itemWidth * scaleMultiplier;
        scaledSummaryCardScale = summaryCardScale * scaleMultiplier;

        Vector3 upperPosition = fromPosition;
        // Both rows sit one unscaled item width above or below the middle point.
        upperPosition.y += itemWidth;
        // Starts half the row's span to the left so the row is centred: 4 items 192 apart start
        // 288 left of the middle.
        upperPosition.x -= Mathf.Max(upperDrops - 1, 0) / 2.0f * scaledItemWidth;

        for (int i = 0; i < upperDrops; i++) {
            upperRowFinalPositions[i] = upperPosition;
            upperPosition.x += scaledItemWidth;
        }

        // The lower row is sized from the data's improved count, so its slots exist before any
        // improving happens.
        int lowerDrops = currentLootbox.data.improvedDropCount;
        lowerRowFinalPositions = new Vector3[lowerDrops];

        Vector3 lowerPosition = fromPosition;
        lowerPosition.y -= itemWidth;
        lowerPosition.x -= Mathf.Max(lowerDrops - 1, 0) / 2.0f * scaledItemWidth;

        for (int i = 0; i < lowerDrops; i++) {
            lowerRowFinalPositions[i] = lowerPosition;
            lowerPosition.x += scaledItemWidth;
        }
    }

    private void SpawnHiddenDropCards(int count) {
        for (int i = 0; i < count; i++) {
            var obj = CreationHelper.SpawnLocal<Transform>(hiddenCardPrefab, displayParent);
            // Random size between 0.4 and 0.6 times the prefab's scale.
            obj.localScale = obj.localScale * UnityEngine.Random.Range(0.4f, 0.6f);
            obj.localPosition = hiddenCardSpawnPoint;

            hiddenCards.Add(obj);
        }
    }

    private void ScrambleHiddenCards() {
        int cardCount = hiddenCards.Count;
        // Cards spread in x from -ribbonOffset up to just below +ribbonOffset: 4 cards give an
        // offset of 80 and x values of -80, -40, 0 and 40.
        float ribbonOffset = cardCount * 20;

        for (int i = 0; i < hiddenCards.Count; i++ ) {
            var cardObj = hiddenCards[i];

            var ribbonPoint = hiddenCardStartPoint;
            ribbonPoint.x = ribbonPoint.x - ribbonOffset + ribbonOffset * 2 * i / cardCount;

            float time = UnityEngine.Random.Range(0.5f, 1f);
            cardObj.DOLocalMove(ribbonPoint, time).SetEase(Ease.OutExpo);
            cardObj.DOLocalRotate(new Vector3(0, 0, UnityEngine.Random.Range(-45f, 45f)), time).SetEase(Ease.OutCubic);
        }
    }

    /// <summary>
    /// Moves one card to endTf's position and rotation and to targetScale over 0.5 s. The inspector
    /// curves shape x, y, rotation and scale, while z moves linearly.
    /// </summary>
    private IEnumerator PullCardToPile(Transform tf, Transform endTf, Vector3 targetScale) {
        var initialPosition = tf.localPosition;
        var targetPosition = endTf.localPosition;
        var deltaPosition = targetPosition - initialPosition;

        var initialRotation = tf.localRotation;
        var targetRotation = endTf.localRotation;

        var initialScale = tf.localScale;
        var deltaScale = targetScale - initialScale;

        var progress = 0f;
        var time = 0f;
        var totalTime= 0.5f;

        bool lastIteration = false;
        // lastIteration adds one frame at exactly progress 1: when time first reaches 0.5 s it
        // flips to true and progress clamps to 1, the loop draws that end state, then it flips
        // back to false and the loop exits.
        while (progress < 1f || lastIteration) {
            tf.localPosition = new Vector3(
                initialPosition.x + deltaPosition.x * positionXCurve.Evaluate(progress),
                initialPosition.y + deltaPosition.y * positionYCurve.Evaluate(progress),
                initialPosition.z + deltaPosition.z * progress
            );
            // The unclamped slerp lets a rotation curve overshoot past the target.
            tf.localRotation = Quaternion.SlerpUnclamped(initialRotation, targetRotation, rotationCurve.Evaluate(progress));
            tf.localScale = initialScale + deltaScale * scaleCurve.Evaluate(progress);

            time += Time.deltaTime;
            if (time >= totalTime) {
                lastIteration = !lastIteration;
            }
            progress = Mathf.Clamp01(time / totalTime);
            yield return null;
        }
    }

    private IEnumerator PullHiddenCardsToDrawPile() {
        foreach (var card in hiddenCards) {
            StartCoroutine(PullCardToPile(card, drawPilePoint, pileCardScale));
            yield return new WaitForSeconds(0.1f);
        }

        // The delay outlasts the last pull; the one card kept afterwards stands as the visible
        // draw pile until ShowCards destroys it with the final drop.
        this.Invoke(DestroyExtraHiddenCards, hiddenCards.Count * 0.1f + 0.5f + 0.1f);
    }

    private void DestroyExtraHiddenCards() {
        for (int i = 1; i < hiddenCards.Count; i++) {
            var cardObj = hiddenCards[i];
            GameObject.Destroy(cardObj.gameObject);
        }
        // Keeps only the first card.
        hiddenCards = new List<Transform> { hiddenCards[0] };
    }

    private void DestroyAllHiddenCards() {
        foreach (var card in hiddenCards) {
            GameObject.Destroy(card.gameObject);
        }
        hiddenCards.Clear();

    }

    //~~~~~~~~ PART I : show cards one by one ~~~~~~~~//
    private IEnumerator ShowCards(bool onlyImproved = false) {
        // When showing only improved drops, the displays already revealed stay in dropDisplays and
        // are spread out again with the new ones.
        var drops = onlyImproved? currentLootbox.improvedDrops : currentLootbox.allDrops;
        inputReceived = false;

        LootboxDropDisplay lastDropDisplay = null;

        for (int i = 0; i < drops.Count; i++) {
            var drop = drops[i];

            var dropDisplay = CreationHelper.SpawnLocal<LootboxDropDisplay>(displayPrefab, displayParent, drawPilePoint.localPosition);
            dropDisplay.Set(drop);
            dropDisplays.Add(dropDisplay);

            // On the final drop the pile has nothing left to stand for, so all hidden cards are
            // removed.
            if (i == drops.Count - 1) {
                DestroyAllHiddenCards();
            }

            var cardAnim = SpawnCardShowAnimation(drop.type, drop.rarity);
            activeLootboxDropAnims.Add(cardAnim);

            // The display takes the place of the card face, so it moves with the card animation.
            dropDisplay.transform.parent = cardAnim.cardFront.parent;
            dropDisplay.transform.localPosition = cardAnim.cardFront.localPosition;
            dropDisplay.transform.localRotation = cardAnim.cardFront.localRotation;
            dropDisplay.transform.localScale = pileCardScale;

            // The face sprite is removed so only the display shows on the card.
            Destroy(cardAnim.cardFront.GetComponent<SpriteRenderer>());

            yield return null;

            cardAnim.PlayStart();

            // There are two waits: first for the card animation to reach its waiting state, then
            // for a tap through PressedAction. The flag is reset after each card so that one tap
            // advances one card.
            while (!cardAnim.IsWaitingForInput()) {
                yield return null;
            }

            while (!inputReceived) {
                yield return null;
            }
            inputReceived = false;

            cardAnim.PlayHide();
            yield return new WaitForSeconds(0.75f);

            dropDisplay.transform.parent = displayParent;
            // Back in displayParent, the new card gets z+1 and the previous card is placed one
            // unit beyond it, so consecutive cards sit at different depths.
            dropDisplay.transform.SetLocalPositionZ(dropDisplay.transform.localPosition.z + 1);
            if (lastDropDisplay) {
                lastDropDisplay.transform.SetLocalPositionZ(dropDisplay.transform.localPosition.z + 1);
            }
            lastDropDisplay = dropDisplay;
            activeLootboxDropAnims.Remove(cardAnim);
            GameObject.Destroy(cardAnim.gameObject);
        }
        // Spreading runs alongside, and interaction returns after a short fixed delay while the
        // cards may still be moving.
        StartCoroutine(SpreadOutCards());
        yield return new WaitForSeconds(0.25f * drops.Count * 0.1f);
        SetInteractable(true);

        PlayerData.Refresh();



        // BY THIS POINT THE ANIMATION HAS FINISHED PLAYING

        yield return null;
    }

    /// <summary>
    /// Blueprints use their own card whatever their rarity; other drops pick a card by rarity, and
    /// a rarity outside the four cases gives null.
    /// </summary>
    private LootboxDropAnim SpawnCardShowAnimation(LootboxDropType type, LootboxDropRarity rarity) {
        GameObject cardPrefab = null;

        if (type == LootboxDropType.Blueprint) {
            cardPrefab = blueprintCardPrefab;
        } else {
            switch (rarity) {
                case LootboxDropRarity.Common:   cardPrefab = commonCardPrefab; break;
                case LootboxDropRarity.Uncommon: cardPrefab = uncommonCardPrefab; break;
                case LootboxDropRarity.Rare:     cardPrefab = rareCardPrefab; break;
                case LootboxDropRarity.Epic:     cardPrefab = epicCardPrefab; break;
            }
        }

        if (cardPrefab) {
            // z -100 keeps the animated card apart from the laid-out displays.
            return CreationHelper.SpawnLocal<LootboxDropAnim>(cardPrefab, displayParent, new Vector3(0, 0, -100));
        }

        return null;
    }

    private void PullCardsToEndPile() {
        for (int i = 0; i < dropDisplays.Count; i++) {
            var dropDisplay = dropDisplays[i];
            var moveToPosition = endPoint.localPosition;
            // Every card but the last gets z+1, so the last one sits apart from the stack.
            if (i != dropDisplays.Count - 1) {
                moveToPosition.z += 1;
            }
            dropDisplay.transform.DOLocalMove(moveToPosition, 0.25f).SetEase(defaultEase);
            dropDisplay.transform.DOScale(pileCardScale, 0.25f).SetEase(defaultEase);
        }
    }

    private IEnumerator SpreadOutCards() {
        float animTime = 0.25f;
        float staggerTime = 0.1f;
        Ease ease = Ease.OutQuint;

        // Drops are split by isImproved in list order, and each one goes to the slot with the same
        // index in its row.
        List<LootboxDropDisplay> basicDropDisplays    = dropDisplays.FindAll(d => d.isImproved == false);
        List<LootboxDropDisplay> improvedDropDisplays = dropDisplays.FindAll(d => d.isImproved == true);

        for (int i = 0; i < basicDropDisplays.Count; i++) {
            var dropDisplay = basicDropDisplays[i];
            dropDisplay.transform.DOLocalMove(upperRowFinalPositions[i], animTime).SetEase(ease);
            dropDisplay.transform.DOScale(scaledSummaryCardScale, animTime).SetEase(ease);
            yield return new WaitForSeconds(staggerTime);
        }

        for (int i = 0; i < improvedDropDisplays.Count; i++) {
            var dropDisplay = improvedDropDisplays[i];
            dropDisplay.transform.DOLocalMove(lowerRowFinalPositions[i], animTime).SetEase(ease);
            dropDisplay.transform.DOScale(scaledSummaryCardScale, animTime).SetEase(ease);
            yield return new WaitForSeconds(staggerTime);
        }
    }

//---------------------------------------- MISC ----------------------------------------//
    private void StartImprove() {
        StartCoroutine(Improve());
    }

    private IEnumerator Improve() {
        SetInteractable(false);
        // Cards are stacked first; the lootbox is then improved and its new drops are given to the
        // player before they are revealed.
        PullCardsToEndPile();
        yield return new WaitForSeconds(0.25f);

        LootboxManager.Instance.ImproveLootbox(currentLootbox);
        LootboxManager.Instance.GiveDropsToPlayer(currentLootbox, true);
        StartCoroutine(ShowCards(true));
    }





    /// <summary>
    /// While animating only skip shows; afterwards exit shows, and improve shows when CanImprove
    /// allows it.
    /// </summary>
    private void SetInteractable(bool interactable) {
        isInteractable = interactable;

        if (interactable) {
            improveButton.SetActive(CanImprove());
            exitButton.SetActive(true);
            skipButton.SetActive(false);
        } else {
            improveButton.SetActive(false);
            exitButton.SetActive(false);
            skipButton.SetActive(true);
        }
    }

    private bool CanImprove() {
        if (!canWatchVideoToImprove || currentLootbox == null) {
            return false;
        }

        // In the editor the video counts as available even if no ad is ready.
        bool showingVideo = MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.IsVideoReady() || Application.isEditor;
        return !currentLootbox.isImproved && currentLootbox.data.IsImprovable() && showingVideo;
    }

    //~~~~~~~~~~ Input ~~~~~~~~~~//
    private void SpawnMissingDrops() {
        // Creates displays for base drops that were not yet revealed, relying on display order
        // matching drop order: with 5 base drops and 2 revealed, drops 2 to 4 are spawned.
        for (int i = dropDisplays.Count; i < currentLootbox.baseDrops.Count; i++) {
            var dropDisplay = CreationHelper.SpawnLocal<LootboxDropDisplay>(displayPrefab, displayParent);
            dropDisplay.Set(currentLootbox.baseDrops[i]);
            dropDisplays.Add(dropDisplay);
        }

        if (currentLootbox.isImproved) {
            // Improved displays follow the base ones, so display index i maps to improvedDrops[i -
            // baseDrops.Count].
            for (int i = dropDisplays.Count; i < currentLootbox.allDrops.Count; i++) {
                var dropDisplay = CreationHelper.SpawnLocal<LootboxDropDisplay>(displayPrefab, displayParent);
                dropDisplay.Set(currentLootbox.improvedDrops[i - currentLootbox.baseDrops.Count]);
                dropDisplays.Add(dropDisplay);
            }
        }
    }

    private void MoveAllDropsIntoFinalPositions() {
        var basicDropDisplays    = dropDisplays.FindAll(d => d.isImproved == false);
        var improvedDropDisplays = dropDisplays.FindAll(d => d.isImproved == true);

        // upper row
        for (int i = 0; i < basicDropDisplays.Count; i++) {
            var t = basicDropDisplays[i].transform;
            t.localPosition = upperRowFinalPositions[i];
            t.localScale = scaledSummaryCardScale;
        }

        // lower row
        for (int i = 0; i < improvedDropDisplays.Count; i++) {
            var t = improvedDropDisplays[i].transform;
            t.localPosition = lowerRowFinalPositions[i];
            t.localScale = scaledSummaryCardScale;
        }
    }

    /// <summary>
    /// Acts only mid-animation: it stops this window's coroutines, kills every DOTween tween and
    /// cancels pending invokes, then rebuilds the final layout.
    /// </summary>
    private void SkipUnpackPhase() {
        if (!isInteractable) {
            StopAllCoroutines();
            DOTween.KillAll();
            CancelInvoke();

            foreach (var hiddenCard in hiddenCards) {
                GameObject.Destroy(hiddenCard.gameObject);
            }
            hiddenCards.Clear();

            foreach (var lootboxDropAnim in activeLootboxDropAnims) {
                // A revealed card's display is taken out of its animation object before that
                // object is destroyed.
                var dropDisplay = lootboxDropAnim.GetComponentInChildren<LootboxDropDisplay>();
                if (dropDisplay) {
                    dropDisplay.transform.parent = displayParent;
                    dropDisplay.transform.localRotation = Quaternion.identity;
                }
                GameObject.Destroy(lootboxDropAnim.gameObject);
            }
            activeLootboxDropAnims.Clear();

            SpawnMissingDrops();
            MoveAllDropsIntoFinalPositions();

            SetInteractable(true);
            PlayerData.Refresh();
        }
    }

    private void OnDisable() {
        // Drops the rewarded-video subscription when the window is disabled.
        AdManager.RewardedVideoReceivedRewardEvent -= RewardedVideoWatched;
    }

    //~~~~~~~~~~ BUTTONS ~~~~~~~~~~//
    private void PressedAction() {
        inputReceived = true;
    }

    private void ImproveAction() {
        if (Connectivity.IsInternetConnected()) {
            // In the editor the reward is granted at once, without an ad.
            if (Application.isEditor) {
                RewardedVideoWatched();
            } else {
                // Removing before adding keeps a single subscription even after repeated presses.
                AdManager.RewardedVideoReceivedRewardEvent -= RewardedVideoWatched;
                AdManager.RewardedVideoReceivedRewardEvent += RewardedVideoWatched;
                MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.TryShowVideo();
            }
        } else {
            PopupManager.CreateNoNetPopup(null);
        }
    }

    private void RewardedVideoWatched() {
        StartImprove();
    }

    private void SkipAction() {
        SkipUnpackPhase();
    }

    private void ExitAction() {
        Hide();
    }
    public void EscapeButtonAction() {
        if (CanBeHidden()) {
            Hide();
        }
    }

    private string GetTag() { return "[LootboxUnpackWindow] "; }
}

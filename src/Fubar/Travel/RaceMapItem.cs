/*
 * A map marker for a race group. Setup names it, swaps its picture for the group's map object,
 * places it at the group's map position and makes it clickable when the group can be raced.
 * Clickable and grayed-out states set grayscale shader values on the sprite and any child mesh;
 * SetClickable skips this when manualGrayOut is set, which daily groups set. While enabled, Update
 * bobs the marker around its initial position, and ToggleAnim turns this on and off. A multiplayer
 * child shows when multiplayer is usable, and its spinners hide once enough leaderboards have
 * loaded.
 */
using System;
using UnityEngine;

public class RaceMapItem : MapItem
{
    private const string PrefabPath = "Prefabs/MapItems/RaceMapItem";
    public SpriteRenderer pic;
    public Vector3 initialPosition;
    private float startTime;

    public bool manualGrayOut;
    public GameObject multiplayer = null;
    private int tier;

    public static RaceMapItem Create()
    {
        return CreationHelper.Spawn<RaceMapItem>(PrefabPath, Vector3.zero);
    }

    public static RaceMapItem Create(MapItem.Type type)
    {
        RaceMapItem item = CreationHelper.Spawn<RaceMapItem>(PrefabPath, Vector3.zero);
        item.type = type;
        return item;
    }

    public virtual void Setup<T>(RaceGroup<T> raceGroup) where T : RaceData, new()
    {
        string mapNameId = raceGroup.MapNameId;
        // If the map name id looks up to a null or empty string, the current race's name id is
        // shown instead.
        string alternativeMapNameId = String.IsNullOrEmpty(StringManager.Get(raceGroup.MapNameId)) ? raceGroup.GetCurrentRace().NameId : mapNameId;
        nameDisplay.RefreshWithId(alternativeMapNameId);

        if (!String.IsNullOrEmpty(raceGroup.MapPicId))
        {
            foreach (var transform in pic.transform.GetComponentsInChildren<Transform>(true))
            {
                if (transform != pic.transform)
                {
                    Destroy(transform.gameObject);
                }
            }
            var go = Instantiate(MenuSprites.Instance.GetMapGameObject(raceGroup.MapPicId));
            go.transform.parent = pic.transform;
            go.transform.localPosition = new Vector3(0, -23f, 0);
            // Only rivalrace_5 is scaled here; other maps keep the instantiated object's own
            // scale.
            if (raceGroup.mapPicId.Equals("rivalrace_5"))
            {
                go.transform.localScale = Vector3.one * 1.6f;
            }
        }
        else
        {
            // With no picture id the sprite is cleared, while child map objects from an earlier
            // Setup stay.
            pic.sprite = null;
        }

        initialPosition = raceGroup.mapPosition;
        this.transform.SetLocalPositionXY(initialPosition);
        // Set before SetClickable so a daily marker's colours are not changed by its clickability.
        // Setup only sets this flag and never clears it.
        if (raceGroup.Variant == RaceVariant.Daily) manualGrayOut = true;
        SetClickable(raceGroup.CanRace());
        // Disabled so Update does not bob the marker until ToggleAnim(true).
        this.enabled = false;
        this.tier = raceGroup.Tier;
    }

    public void CheckMultiplayerLoadStatus(int tier)
    {
        // Tier 0, which a marker has before Setup, and negative tiers are ignored.
        if (tier <= 0)
        {
            return;
        }
        if (MultiplayerController.CanUseMultiplayer() && this.multiplayer != null)
        {
            // Spinners hide once the count of loaded leaderboards reaches this tier.
            if (MultiplayerController.loadedLeaderboards >= tier)
            {
                var spinners = this.multiplayer.GetComponentsInChildren<LoadingSpinner>(true);
                foreach (LoadingSpinner spinner in spinners)
                {
                    spinner.gameObject.SetActive(false);
                }
            }
        }
    }

    public override void SetClickable(bool clickable)
    {
        base.SetClickable(clickable);
        if (!manualGrayOut)
        {
            pic.material.SetFloat("_GrayscaleFactor", clickable ? 0 : 1);
            if (pic.GetComponentInChildren<MeshRenderer>() != null)
            {
                pic.GetComponentInChildren<MeshRenderer>().material.SetFloat("_Grayscale", clickable ? 0 : 1);
            }
        }
    }

    public override void SetGrayedOut(bool grayedOut)
    {
        base.SetGrayedOut(grayedOut);
        pic.material.SetFloat("_GrayscaleFactor", grayedOut ? 1 : 0);
        if (pic.GetComponentInChildren<MeshRenderer>() != null)
        {
            pic.GetComponentInChildren<MeshRenderer>().material.SetFloat("_Grayscale", grayedOut ? 1 : 0);
        }
    }

    public void ToggleAnim(bool active)
    {
        if (active)
        {
            // startTime resets only when the animation was off, so repeated calls do not make the
            // bob jump.
            if (!this.enabled)
            {
                startTime = Time.time;
            }
            this.enabled = true;
        }
        else
        {
            this.enabled = false;
            // Stopping snaps the marker back to its resting position.
            transform.SetLocalPositionXY(initialPosition);
        }
    }

    public void SetMultiplayer()
    {
        if (MultiplayerController.CanUseMultiplayer() && this.multiplayer != null)
        {
            this.multiplayer.SetActive(true);
        }
        else if (this.multiplayer != null)
        {
            this.multiplayer.SetActive(false);
        }
        CheckMultiplayerLoadStatus(tier);
    }

    void OnEnable()
    {
        // Rechecks the spinners whenever the object becomes active, using the tier stored by
        // Setup.
        CheckMultiplayerLoadStatus(tier);
    }

    void Update()
    {
        // Moves 10 units above and below initialPosition.y with angular speed 3, a period of about
        // 2.09 seconds; x is untouched.
        transform.SetLocalPositionY((Mathf.Sin((Time.time - this.startTime) * 3) * 10) + initialPosition.y);
    }
}

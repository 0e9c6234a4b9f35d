/*
 * Slides this object from its starting local position to an offset anchor when both canShow and
 * hasAd are true, and back otherwise. Each setter stores its flag and calls Refresh, which calls
 * Show or an instant Hide only when that pair disagrees with isVisible. When a move tween ends,
 * SetVisibleState records shown and starts idle ShineAdColony children; CanShowPromo reaches the
 * object through the static instance set in Awake.
 */
using UnityEngine;

public class InstantVideo : MonoBehaviour
{
    public static InstantVideo instance;

    public float xMoveOffset;
    public float yMoveOffset;

    public bool shown;
    public bool isMoving;
	private GameObject targetAnchor;
    private Vector3 initPos;

    private void Awake()
    {
        instance = this;
        
        // The parent, not just this object, survives scene loads, so the anchor created below
        // under the same parent persists too.
        DontDestroyOnLoad(transform.parent.gameObject);
        initPos = transform.localPosition;

        targetAnchor = new GameObject("TargetAnchor");
        targetAnchor.transform.parent = transform.parent.transform;
        // The anchor is the start position shifted by the offsets, e.g. start (0,-5,0) with
        // yMoveOffset 3 gives (0,-2,0).
        targetAnchor.transform.localPosition = new Vector3(transform.localPosition.x + xMoveOffset, transform.localPosition.y + yMoveOffset, transform.localPosition.z);

        SetCanShow(true);
    }
    
	public bool canShow;
	public bool hasAd;
	private bool isVisible = false;
	
	public void SetCanShow(bool canShow)
	{
		if (!canShow)
		{
			CancelInvoke("CheckStateAfterClose");
		}
		
		this.canShow = canShow;
		Refresh();
	}
	
	public void SetHasAd(bool hasAd)
	{
		this.hasAd = hasAd;
		Refresh();
	}
	
	public void Refresh()
	{
		if (this.canShow && this.hasAd)
		{
			if (!this.isVisible)
			{
				this.Show();
			}
		}
		else
		{
			if (this.isVisible)
			{
				this.Hide(true);
			}
		}
	}

	public void Show()
	{
		isVisible = true;

        // Stopping any running tween first keeps a half-finished hide from fighting the new move.
        iTween.Stop(gameObject);
		
		iTween.MoveTo(gameObject, iTween.Hash(
            "position", targetAnchor.transform.localPosition,
			"time", 1.0f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncompletetarget", gameObject,
			"oncomplete", "SetVisibleState",
			"oncompleteparams", true));

        isMoving = true;
    }

    private void SetVisibleState(bool state)
    {
        shown = state;
        isMoving = false;

        if (shown)
        {
            ShineAdColony[] shines = GetComponentsInChildren<ShineAdColony>();
            for (int i = 0; i < shines.Length; ++i)
            {
                if (!shines[i].started)
                {
                    shines[i].StartShining();
                }
            }
        }
    }

	public void Hide(bool instant)
	{
		iTween.Stop(gameObject);
        isVisible = false;

        if (!instant)
        {
            iTween.Stop(gameObject);

            iTween.MoveTo(gameObject, iTween.Hash(
                "position", initPos,
                "time", 1.0f,
                "easetype", iTween.EaseType.easeInBack,
                "oncompletetarget", gameObject,
                "oncomplete", "SetVisibleState",
                "oncompleteparams", false));

            isMoving = true;
        }
        else
        {
            gameObject.transform.localPosition = initPos;
        }
    }

    private void PlayVideo()
    {
        // Hides and blocks showing until SetCanShow(true) runs again, so Refresh cannot bring it
        // back.
        Hide(true);
        SetCanShow(false);

		MoPubUniversal.ShowVideoInterstitial(AdManager.videoAdUnitId);
	}	
	
	public static void CanShowPromo(bool canShow)
	{
		if (instance)
		{
			instance.SetCanShow(canShow);
		}
	}
		
	public static void HandleShowResult(bool result)
	{
	}
}

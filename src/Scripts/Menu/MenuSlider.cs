/*
 * Runs a draggable slider handle, keeping its local x position (pos) between minPos and maxPos and
 * a matching 0..1 progress value in step. Touch drag and release turn the mouse screen position
 * into the slider's local space, clamp it and move the handle. The Pos and Progress setters go
 * through SetPos and SetProgress, which derive the other value. Every change path ends in Refresh,
 * which moves the handle and raises ChangedEvent. Init runs once, from Start or the first setter,
 * so a value set before Start is not reset when Start runs.
 */
using System;
using UnityEngine;

public class MenuSlider : Touchable
{
    [SerializeField]
    private float minPos;

    [SerializeField]
    private float maxPos;

    private float pos;

    private float progress;

    [SerializeField]
    private Transform sliderHandle;

    private Camera cam;

    private bool initialized;

    public float Pos
    {
        get
        {
            return this.pos;
        }
        set
        {
            this.SetPos(value);
        }
    }

    public float Progress
    {
        get
        {
            return this.progress;
        }
        set
        {
            this.SetProgress(value);
        }
    }

    public event Action ChangedEvent = delegate { };

    private void Start()
    {
        this.Init();
    }

    private void Init()
    {
        if (!this.initialized)
        {
            this.InitInternal();
            // Raises ChangedEvent once with the starting state, before any input arrives.
            this.Refresh();
            this.initialized = true;
        }
    }

    protected virtual void InitInternal()
    {
        this.cam = Camera.main;
        this.pos = this.minPos;
        this.progress = 0f;
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchDrag()
    {
        base.OnTouchDrag();
        this.SetPosFromInput(Input.mousePosition);
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        this.SetPosFromInput(Input.mousePosition);
    }

    private void SetPos(float pos)
    {
        this.Init();
        // An unchanged value skips Refresh and the event. pos is stored as given, but InverseLerp
        // clamps progress to 0..1: with min 0 and max 2, pos 1 gives 0.5 and pos 3 gives 1.
        if (this.pos != pos)
        {
            this.pos = pos;
            this.progress = Mathf.InverseLerp(this.minPos, this.maxPos, pos);
            this.Refresh();
        }
    }

    private void SetProgress(float progress)
    {
        this.Init();
        if (this.progress != progress)
        {
            this.progress = progress;
            // Mathf.Lerp clamps its factor, so pos stays within min..max even if progress doesn't:
            // progress 0.25 over 0..2 gives pos 0.5.
            this.pos = Mathf.Lerp(this.minPos, this.maxPos, progress);
            this.Refresh();
        }
    }

    private void SetPosFromInput(Vector2 screenPos)
    {
        // cam is only assigned in InitInternal, and this path doesn't call Init, so it relies on
        // Start having run. Only the local x is used, and it is clamped into range. With no
        // equality check, ChangedEvent fires on every drag call.
        Vector3 vector = this.cam.ScreenToWorldPoint((Vector3)screenPos);
        Vector3 vector2 = base.transform.InverseTransformPoint(vector);
        this.pos = Mathf.Clamp(vector2.x, this.minPos, this.maxPos);
        this.progress = Mathf.InverseLerp(this.minPos, this.maxPos, this.pos);
        this.Refresh();
    }

    protected virtual void Refresh()
    {
        this.sliderHandle.SetLocalPositionX(this.pos);
        this.ChangedEvent();
    }
}

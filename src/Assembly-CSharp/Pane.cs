using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base class for all things that show and hide on screen (as they pertain to our UI)
/// </summary>
public class Pane : MonoBehaviour, IEscapeBackable
{

	public PaneType type;
	// only initialized once 
	protected bool isInitialized;

	public float showTime;
	public float hideTime;

	// whether this pane has a top bar or not (mostly for menus)
	public bool hasTopBar = true;
	public bool hasBackOnTopBar = true;

	/// <summary>
	/// One-time initialization stuff, called in WillShow if it hasn't been initialized yet
	/// </summary>
	public virtual void Init()
	{
		isInitialized = true;
	}

	public virtual void Refresh() {}

	protected virtual void WillShow()
	{
		// do any prep-type things that need to be done before Show()
		if(!isInitialized)
			Init();

		this.gameObject.SetActive(true);
	}

	protected virtual void StartShow()
	{
		
	}

	protected virtual void ShowFinished()
	{
		MenuControl.instance.PaneShown(this);
	}

	protected virtual void WillHide()
	{
		MenuControl.instance.PaneWillHide(this);
	}

	protected virtual void StartHide()
	{
		
	}

	protected virtual void HideFinished()
	{
		// Deactivation happens first, so MenuControl is told only after the pane is actually gone.
		this.gameObject.SetActive(false);
		MenuControl.instance.PaneHidden(this);
	}

	public virtual void Show()
	{
		// The GameObject is activated and one-time Init runs before StartShow, so show animations
		// act on a live, set-up object.
		WillShow();
		StartShow();
		// ShowFinished, and with it MenuControl's notice, comes showTime seconds after the show
		// starts.
		this.Invoke(ShowFinished, showTime);
	}

	public virtual void Hide()
	{
		WillHide();
		StartHide();
		this.Invoke(HideFinished, hideTime);
	}

	public virtual bool CanHide()
	{
		return true;
	}

	public virtual void PrepareToHide()
	{
			
	}

	public void EscapeButtonAction()
	{
		// Escape is ignored while menu input is disabled.
		if(MenuControl.InputEnabled)
			Back();
	}

	protected virtual void Back()
	{
		MenuControl.instance.GoBack();
	}

	public virtual void WillDestroy()
	{
		
	}

	protected virtual string GetTag() { return "[" + GetType().ToString() + "] "; }
}

using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PopupButtonParams
{
	public PopupButton.Variant variant;
	public System.Action action;
	public string labelId;
	public bool closeOnPress;

	public PopupButtonParams(PopupButton.Variant variant, System.Action action, bool closeOnPress, string labelId)
	{
		this.variant = variant;
		this.action = action;
		this.closeOnPress = closeOnPress;
		this.labelId = labelId;
	}
}

public class Popup : MonoBehaviour, IEscapeBackable
{
	public static event System.Action<Popup> ClosedEvent;

	public TMPStringLabel labelDisplay;
	public TMPStringLabel bodyDisplay;

	protected System.Action onCloseAction;

	protected PopupButtonParams[] buttonParams;
	public List<PopupButton> buttons;
	public Vector2 buttonPivot;
	private float buttonWidth = 300f;

	public bool willClose; //If we're closing, we don't have to OnDisable the escapeBackButtonHandler
	private bool closeableViaButton;

	public Renderer background;
	public Transform bodyGroup;

	public void Init()
	{
		// Without a close action, escape/back does nothing (see EscapeButtonAction).
		this.closeableViaButton = false;
		this.SetAnimated();
	}

	public void Init(System.Action closeAction)
	{
		this.onCloseAction = closeAction;
		this.closeableViaButton = true;
		this.SetAnimated();
	}

	/// <summary>
	/// If a group element is present, animate popup open.
	/// </summary>
	public void SetAnimated()
	{
		if (this.bodyGroup)
		{
			float currBodyY = bodyGroup.localPosition.y;
			// The body starts 500 units higher and drops into place over 0.2s while the background
			// fades from 0 to its previous alpha.
			bodyGroup.SetLocalPositionY(currBodyY + 500f);
			bodyGroup.DOLocalMoveY(currBodyY, 0.2f).SetEase(Ease.OutSine);

			float currAlpha = background.material.color.a;
			background.SetMaterialAlpha(0f);
			background.material.DOFade(currAlpha, 0.2f).SetEase(Ease.OutCubic);
		}
	}

	public void SetButtons(params PopupButtonParams[] buttonParams)
	{
		// So it can be used to restructure the popup!
		this.buttonParams = buttonParams;

		// Place in the middle
		float x = -Mathf.Max(buttonParams.Length - 1, 0) * this.buttonWidth / 2f + this.buttonPivot.x;
		for (int i = 0; i < buttonParams.Length; i++)
		{
			PopupButtonParams param = buttonParams[i];
			PopupButton button = PopupButton.Create(
				param.variant,
				this.bodyGroup ? this.bodyGroup : this.transform,
				new Vector3(x + i * this.buttonWidth, this.buttonPivot.y, 0f)
			);

			button.Init(this, i);
			button.SetLabel(param.labelId);
		}
	}

	/// <summary>
	/// Use when the popup already has the correct amount of buttons.
	/// </summary>
	public void SetButtonDatas(params PopupButtonParams[] buttonParams)
	{
		// So it can be used to restructure the popup!
		this.buttonParams = buttonParams;

		for (int i = 0; i < buttonParams.Length; i++)
		{
			PopupButtonParams param = buttonParams[i];
			// Params beyond the existing button count are ignored.
			if (i >= this.buttons.Count)
				break;

			PopupButton button = this.buttons[i];

			button.Init(this, i);
			button.SetLabel(param.labelId);
		}
	}

	/// <summary>
	/// Lookup text with the provided key and fill in parameters.
	/// </summary>
	public void SetLabel(string labelId, params string[] parameters)
	{
		labelDisplay.Refresh(labelId, parameters);
	}

	/// <summary>
	/// Use this when updating the label text with a custom text.
	/// </summary>
	public void SetLabelExplicit(string labelText)
	{
		labelDisplay.SetText(labelText);
	}

	public void HideLabel()
	{
		labelDisplay.gameObject.SetActive(false);
	}

	/// <summary>
	/// Lookup text with the provided key and fill in parameters.
	/// </summary>
	public void SetBody(string bodyId, params string[] parameters)
	{
		bodyDisplay.Refresh(bodyId, parameters);
	}

	/// <summary>
	/// Use this when updating the body text with a custom text.
	/// </summary>
	public void SetBodyExplicit(string bodyText)
	{
		bodyDisplay.SetText(bodyText);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void ButtonAction(int buttonIndex)
	{
		// buttonIndex must fall within the params given by the last SetButtons or SetButtonDatas.
		PopupButtonParams param = this.buttonParams[buttonIndex];
		if (param.closeOnPress)
		{
			// Will not deregister this.
			willClose = true;
		}

		if (param.action != null)
			param.action(); //Invoke the assigned command

		if (param.closeOnPress)
		{
			// Will deregister this and invoke close event.
			Close();
		}
	}

	private void CloseAction()
	{
		this.willClose = true;

		if (this.onCloseAction != null)
			this.onCloseAction();

		Close();
	}

	protected void Close()
	{
		// Listeners run before the object is destroyed, and Destroy only takes effect at frame
		// end.
		if (ClosedEvent != null)
			ClosedEvent(this);

		Destroy(this.gameObject);
	}

	public void EscapeButtonAction()
	{
		// Don't allow back/escape to close! Clicking anywhere should be okay though
		if (this.closeableViaButton)
			CloseAction();
	}

	/// <summary>
	/// Registered while enabled only, so a hidden popup does not receive escape.
	/// </summary>
	void OnEnable()
	{
		EscapeButtonHandler.Register(this);
	}

	void OnDisable()
	{
		EscapeButtonHandler.Deregister(this);
	}
}

using UnityEngine;

public class OnScreenKeyboardField : MonoBehaviour
{
	public TextMesh display;
	public string text = string.Empty;

	private TouchScreenKeyboard keyboard;
	private string textBeforeKeyboard;

	private void Awake()
	{
		enabled = false;
	}

	public void SetText(string text)
	{
		this.text = text ?? string.Empty;
		display.text = this.text;
	}

	public void ToggleKeyboard(bool open)
	{
		if (open)
		{
			textBeforeKeyboard = text;
			keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default, false, false, false, false);
			enabled = keyboard != null;
		}
		else
		{
			if (keyboard != null)
				keyboard.active = false;
			keyboard = null;
			enabled = false;
		}
	}

	private void Update()
	{
		if (keyboard == null)
			return;

		if (keyboard.wasCanceled)
		{
			SetText(textBeforeKeyboard);
			ToggleKeyboard(false);
			return;
		}

		SetText(keyboard.text);
		if (keyboard.done || !keyboard.active)
			ToggleKeyboard(false);
	}
}

/*
 * Provides a previous/next selector that shows either a text label or a sprite and passes a step
 * of -1 or +1 to a registered callback. The Set overloads choose which display is visible and
 * record whether each arrow is enabled, dimming a disabled arrow. The button handlers do nothing
 * while their arrow is disabled or no callback is set.
 */
using System;
using TMPro;
using UnityEngine;

public class OptionCycler : MonoBehaviour
{
    public TextMesh label;

    public TextMeshPro tmpLabel;

    public SpriteRenderer pic;

    public SpriteRenderer previousArrow;

    public SpriteRenderer nextArrow;

    private bool prevEnabled;

    private bool nextEnabled;

    private Action<int> onChangeAction;

    public void SetChangeAction(Action<int> changeAction)
    {
        this.onChangeAction = changeAction;
    }

    public void Set(bool prevEnabled, bool nextEnabled)
    {
        this.nextEnabled = nextEnabled;
        Color color = this.nextArrow.color;
        // Only alpha changes, so the arrow keeps its tint: 0.5 when disabled, 1 when enabled.
        color.a = ((!nextEnabled) ? 0.5f : 1f);
        this.nextArrow.color = color;
        this.prevEnabled = prevEnabled;
        Color color2 = this.previousArrow.color;
        color2.a = ((!prevEnabled) ? 0.5f : 1f);
        this.previousArrow.color = color2;
    }

    public void Set(string labelText, bool prevEnabled, bool nextEnabled)
    {
        // If both labels are assigned, the TextMesh is used and tmpLabel is left as it was.
        if (this.label)
        {
            this.label.text = labelText;
            this.label.gameObject.SetActive(true);
        }
        else if (this.tmpLabel)
        {
            this.tmpLabel.text = labelText;
            this.tmpLabel.gameObject.SetActive(true);
        }
        if (this.pic)
        {
            // Text mode hides the picture.
            this.pic.enabled = false;
        }
        this.Set(prevEnabled, nextEnabled);
    }

    public void Set(Sprite sprite, bool prevEnabled, bool nextEnabled)
    {
        if (this.label)
        {
            // Sprite mode hides both labels.
            this.label.gameObject.SetActive(false);
        }
        if (this.tmpLabel)
        {
            this.tmpLabel.gameObject.SetActive(false);
        }
        if (this.pic)
        {
            this.pic.sprite = sprite;
            this.pic.enabled = true;
        }
        this.Set(prevEnabled, nextEnabled);
    }

    private void PreviousButtonPressed()
    {
        if (this.prevEnabled && this.onChangeAction != null)
        {
            // Passes -1 to go back and +1 to go forward. The callback decides what that means.
            this.onChangeAction(-1);
        }
    }

    private void NextButtonPressed()
    {
        if (this.nextEnabled && this.onChangeAction != null)
        {
            this.onChangeAction(1);
        }
    }

    public void SetActive(bool active)
    {
        base.gameObject.SetActive(active);
    }
}

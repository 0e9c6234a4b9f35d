/*
 * Menu button that can be greyed out: SetEnabled fades its optional label and every listed sprite
 * to half alpha and makes presses invalid until it is enabled again.
 */
using UnityEngine;

public class DisableableMenuButton : MenuButton
{
    public SpriteRenderer[] renderers;
    public TextMesh labelDisplay;

    private bool buttonEnabled = true;

    public void SetEnabled(bool buttonEnabled)
    {
        this.buttonEnabled = buttonEnabled;

        float alpha = buttonEnabled ? 1f : 0.5f;
        if (labelDisplay)
            labelDisplay.SetAlpha(alpha);
        foreach (var renderer in renderers)
            renderer.SetSpriteAlpha(alpha);
    }

    protected override bool IsPressValid()
    {
        // A press counts only when the base rules accept it and the button is enabled.
        return base.IsPressValid() && buttonEnabled;
    }
}

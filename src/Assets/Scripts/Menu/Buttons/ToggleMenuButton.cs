/*
 * Menu button whose visibility, label, background alpha and press validity are all set through
 * Set.
 */
using I2.Loc;
using UnityEngine;

public class ToggleMenuButton : MenuButton
{
  public StringLabel labelDisplay;
  public SpriteRenderer bg;

  public string enabledText;
  public string disabledText;

  private bool buttonEnabled;

  public bool invertEnabled;

  public bool transparentWhenDisabled;

  public void Set(bool active, bool buttonEnabled)
  {
    gameObject.SetActive(active);

    this.buttonEnabled = buttonEnabled;
    if(!buttonEnabled)
    {
      if(labelDisplay)
        labelDisplay.RefreshWithId(disabledText);
    }
    else
    {
      if(labelDisplay)
        labelDisplay.RefreshWithId(enabledText);
    }

    // With transparentWhenDisabled false, an enabled button gets alpha 0.6 and a disabled one 1.0.
    // With it true the two swap, so disabled buttons are the dimmed ones.
    if(buttonEnabled ^ transparentWhenDisabled)
    {
      Color color = bg.color;
      color.a = 0.6f;
      bg.color = color;
    }
    else
    {
      Color color = bg.color;
      color.a = 1.0f;
      bg.color = color;
    }
  }

  protected override bool IsPressValid()
  {
    // buttonEnabled starts false, so presses are refused until Set has run with true.
    return (base.IsPressValid() && buttonEnabled);
  }
}

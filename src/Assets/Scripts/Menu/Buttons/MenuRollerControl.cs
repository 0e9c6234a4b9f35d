/*
 * Gates the roller's touch handling on menu input. A press starts only while
 * MenuControl.InputEnabled, and drag and up reach the base only for such a press.
 */
using UnityEngine;

public class MenuRollerControl : RollerControl
{
  private bool pressed = false;

  public override void OnTouchDown()
  {
    if(MenuControl.InputEnabled)
    {
      base.OnTouchDown();
      pressed = true;
    }
  }

  public override void OnTouchDrag()
  {
    if(pressed)
      base.OnTouchDrag();
  }

  public override void OnTouchUp()
  {
    if(pressed)
      base.OnTouchUp();
    // Reset on every up, so later drags are ignored until a new enabled press.
    pressed = false;
  }
}

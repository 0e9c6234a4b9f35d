/*
 * Menu button that turns a touch sequence into an action call. OnTouchDown records the start
 * position and time only while MenuControl.InputEnabled, and OnTouchDrag marks the press as moved
 * once it leaves the deadzone. OnTouchUp invokes methodToCall on control only if the press began
 * with input enabled, stayed inside the deadzone, lasted under 2.5 seconds and the tutorial does
 * not restrict actionName. An optional roller and MenuButtonFlash get the same press, drag and
 * release whether or not the press is valid.
 */
using I2.Loc;
using UnityEngine;

public class MenuButton : MIVEFEN.Button
{
  public Roller roller;
  
  private float deadzoneLength = 100;

  public float deadzoneOverride = -1;

  private bool wasPressed = false;

  private float pressedTime;
  private bool hasLeftDeadzone;

  private Vector2 initialInput;

  public string actionName;

  void Awake()
  {
    // A value of -1 means no override, which keeps 100 pixels.
    if(!Mathf.Approximately(deadzoneOverride, -1))
      deadzoneLength = deadzoneOverride;
    
    // The deadzone becomes a fraction of screen height and is then squared, so OnTouchDrag can
    // compare it with a squared magnitude. For example, 100 pixels on a 1000-pixel-high screen
    // gives 0.1, then 0.01.
    deadzoneLength /= Screen.height;
    deadzoneLength *= deadzoneLength;
  }

  public override void OnTouchDown()
  {
    if(MenuControl.InputEnabled)
    {
      if(roller != null)
        roller.Pressed(Input.mousePosition);
      
      initialInput = Input.mousePosition;

      pressedTime = Time.time;
      hasLeftDeadzone = false;

      var flash = GetComponent<MenuButtonFlash>();
      if(flash)
        flash.OnPress();
      
      wasPressed = true;
    }
  }

  public override void OnTouchDrag()
  {
    if(MenuControl.InputEnabled)
    {
      if(!hasLeftDeadzone)
      {
        var rawOffset = (Vector2)Input.mousePosition - initialInput;

        // Each axis is divided by its own screen dimension. A 101-pixel vertical drag on that
        // 1000-high screen gives 0.0102, which is above 0.01, so the press no longer counts.
        var relativeOffset = new Vector2(
          rawOffset.x / Screen.width,
          rawOffset.y / Screen.height
        );

        if(Vector2.SqrMagnitude(relativeOffset) > deadzoneLength)
          hasLeftDeadzone = true;
      }
      
      if(roller != null)
        roller.Dragged(Input.mousePosition);
    }
  }

  public override void OnTouchUp()
  {
    // Only a down that happened with input enabled sets wasPressed, so an up without it plays no
    // sound and releases no roller or flash.
    if(wasPressed)
    {
      if(IsPressValid())
      {
        MenuAudio.instance.PlayButtonSound();

        control.Invoke(methodToCall, 0);
      }

      if(roller != null)
        roller.Released();
      
      var flash = GetComponent<MenuButtonFlash>();
      if(flash)
        flash.OnRelease();
    }

    wasPressed = false;
  }

  protected virtual bool IsPressValid()
  {
    var actionValid = !TutorialManager.Instance.IsActionRestricted(actionName);
    return (!hasLeftDeadzone && ((Time.time - pressedTime) < 2.5f) && actionValid);
  }

  public virtual void SetActive(bool active)
  {
    gameObject.SetActive(active);
  }
}

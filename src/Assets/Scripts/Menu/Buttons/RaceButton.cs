/*
 * Menu button that can be shown as disabled. SetEnabled halves the alpha of the label and arrows
 * and freezes the animation, and IsPressValid also refuses presses while disabled.
 */
using UnityEngine;

public class RaceButton : MenuButton
{
  public TextMesh labelDisplay;
  public TMPro.TextMeshPro tmpLabelDisplay;
  public SpriteRenderer[] arrowRenderers;

  private bool buttonEnabled = true;
  public Animator animator;

  public void SetEnabled(bool buttonEnabled)
  {
    this.buttonEnabled = buttonEnabled;

    if(labelDisplay)
      labelDisplay.SetAlpha(buttonEnabled ? 1 : 0.5f);

    foreach(var renderer in arrowRenderers)
      renderer.SetSpriteAlpha(buttonEnabled ? 1 : 0.5f);

    if(buttonEnabled)
    {
      animator.speed = 1;
    }
    else 
    { 
      // Restarting RaceButtonAnim at normalized time 0 and setting speed to 0 holds the animation
      // on its first frame. Enabling sets the speed back to 1.
      animator.Play("RaceButtonAnim", -1, 0);
      animator.speed = 0;
    }
  }

  protected override bool IsPressValid()
  {
    return (base.IsPressValid() && buttonEnabled);
  }
}

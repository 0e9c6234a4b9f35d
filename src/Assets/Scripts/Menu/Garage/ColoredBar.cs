/*
 * Draws up to three bar segments end to end, scaling each along x as a fraction of the main bar's
 * original scale.
 */
using UnityEngine;

public class ColoredBar : MonoBehaviour
{
  public Transform mainBar;
  public Transform secondaryBar;
  public Transform tertiaryBar;

  private bool initialized = false;

  private Vector3 initialSize;
  private Vector3 initialPosition;

  private void Awake()
  {
    Init();
  }

  public void Init()
  {
    // Runs once, from Awake or from the first Set. This keeps the captured scale and position as
    // the originals even after Set rescales mainBar.
    if(!initialized)
    {
      initialSize = mainBar.localScale;
      initialPosition = mainBar.localPosition;

      initialized = true;
    }
  }

  public void Set(float mainProgress)
  {
    Set(mainProgress, 0, 0);
  }

  public void Set(float mainProgress, float secondaryProgress, float tertiaryProgress)
  {
    Init();

    var newMainScale = initialSize;
    newMainScale.x = mainProgress * initialSize.x;
    mainBar.localScale = newMainScale;

    // Each segment starts where the ones before it end, measured in units of the original x scale.
    // With scale x 4, position 0 and progress 0.5, 0.25 and 0.25, the main bar scales to 2, the
    // secondary sits at 2 with scale 1, and the tertiary sits at 3 with scale 1. All three take
    // the main bar's y and z scale.
    float secondaryStart = initialSize.x * mainProgress;
    secondaryBar.SetLocalPositionX(initialPosition.x + secondaryStart);

    var newSecondaryScale = initialSize;
    newSecondaryScale.x = secondaryProgress * initialSize.x;
    secondaryBar.localScale = newSecondaryScale;

    float tertiaryStart = initialSize.x * (mainProgress + secondaryProgress);
    tertiaryBar.SetLocalPositionX(initialPosition.x + tertiaryStart);

    var newTertiaryScale = initialSize;
    newTertiaryScale.x = tertiaryProgress * initialSize.x;
    tertiaryBar.localScale = newTertiaryScale;
  }
}

/*
 * Turns touch drags into per-frame movement deltas for a CarShowcase, scaled to a 1024 by 768
 * reference screen, and forwards press and release.
 */
using UnityEngine;

public class CarShowcaseDragger : Touchable
{
  public CarShowcase carShowcase;

  private Vector2 lastTouchPos;
  private Vector2 normalizationFactor;

  void Awake()
  {
    // For example, on a 2048-pixel-wide screen the x factor is 0.5, so a 100-pixel horizontal drag
    // is reported as 50.
    normalizationFactor = new Vector2(1024f / Screen.width, 768f / Screen.height);
			
		if(Mathf.Approximately(normalizationFactor.x, 0))
			normalizationFactor.x = 1;
		
		if(Mathf.Approximately(normalizationFactor.y, 0))
			normalizationFactor.y = 1;
  }

  public override void OnTouchDown()
  {
    base.OnTouchDown();
    lastTouchPos = Input.mousePosition;
    carShowcase.Pressed();
  }

  public override void OnTouchUp()
  {
    base.OnTouchUp();
    carShowcase.Released();
  }

  public override void OnTouchDrag()
  {
    base.OnTouchDrag();
    var relativeOffset = (Vector2)Input.mousePosition - lastTouchPos;

    relativeOffset.x *= normalizationFactor.x;
    relativeOffset.y *= normalizationFactor.y;

    carShowcase.Dragged(relativeOffset);

    // Updated after every drag, so each call reports only the movement since the previous one.
    lastTouchPos = Input.mousePosition;
  }
}

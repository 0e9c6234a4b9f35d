/*
 * Tilts and bobs a car body from layered curve animations. Slot 0 of vals holds the rev tilt: it
 * eases toward the rev curve while revving and is tweened back to zero on release. Start, shift
 * and nitro each append a slot that a DOTween tween drives along its own curve. Every LateUpdate
 * sums all slots, clamps the sum to ±tiltMax and adds it to the body's x tilt. Init must run
 * first, since it creates slot 0 and records the rest pose.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CarModelAnimation : MonoBehaviour
{
  public CarModel carModel;

  public DataGroup rev;
  public DataGroup revInteria;
  Tweener revInteriaTween;
  public DataGroup start;
  public DataGroup shift;
  public DataGroup nitro;
  public DataGroup bodyBobbing;
  bool bobbingEnabled;

  List<float> vals = new List<float>();

  public void Init(CarModel carModel)
  {
    vals.Add(0);
    this.carModel = carModel;
    initialBodyTilt = this.currentBodyTilt = carModel.bodyGroup.localEulerAngles;
    initialY = carModel.bodyGroup.localPosition.y;
  }
  Vector3 initialBodyTilt, currentBodyTilt;
  float initialY, currentY;
  public float tiltMax;

  float lastRpm;
  bool wasRevvingUp;
  public void SetForRevUp(float rpmProgress)
  {
    // Killing the fall-off tween on the first rev-up call keeps it from overwriting vals[0] while
    // the lerp drives it.
    if (!wasRevvingUp && revInteriaTween != null && revInteriaTween.IsActive())
    {
      revInteriaTween.Kill();
    }
    // A lerp factor of deltaTime*4 closes about 6.7% of the gap each frame at 60 fps.
    vals[0] = Mathf.Lerp(vals[0], rev.ValueAt(rpmProgress), Time.deltaTime * 4f);
    wasRevvingUp = true;
  }
  public void SetForRevDown(float rpmProgress)
  {
    if (wasRevvingUp)
    {
      if (revInteriaTween != null && revInteriaTween.IsActive())
      {
        revInteriaTween.Kill();
      }
      revInteriaTween = DOTween.To(x => vals[0] = x, vals[0], 0f, revInteria.time)
      .SetEase(revInteria.curve);
      wasRevvingUp = false;
    }
    
  }
  public void SetForStart()
  {
    vals.Add(0);
    // The captured index gives this tween its own slot, so overlapping effects add up rather than
    // overwrite each other.
    int valIndex = vals.Count - 1;
    DOTween.To(x =>
    {
      vals[valIndex] = start.ValueAt(x);
    }, 0, 1f, start.time);
    DOTween.To(x => vals[0] = x, vals[0], 0f, rev.time)
    .SetEase(Ease.InOutSine);
  }

  public void SetForNitro()
  {
    vals.Add(0);
    int valIndex = vals.Count - 1;
    DOTween.To(x =>
    {
      vals[valIndex] = nitro.ValueAt(x);
    }, 0, 1f, nitro.time);
  }
  public void SetForShift()
  {
    vals.Add(0);
    int valIndex = vals.Count - 1;
    DOTween.To(x =>
    {
      vals[valIndex] = shift.ValueAt(x);
    }, 0, 1f, shift.time);
  }
  private void LateUpdate()
  {


    currentBodyTilt.x = initialBodyTilt.x + TotalVal();
    carModel.TiltBody(currentBodyTilt);
  }

  public void EnableBobbing()
  {

    if (!bobbingEnabled)
    {
      // SetLoops(-1) loops forever, and the flag keeps repeated calls from stacking loops.
      DOTween.To(x => carModel.MoveBodyTo(initialY + bodyBobbing.ValueAt(x)), 0f, 1f, bodyBobbing.time).SetLoops(-1);
      bobbingEnabled = true;
    }
  }
  private float TotalVal()
  {
    float total = 0;
    for (int i = 0; i < vals.Count; i++)
    {
      total += vals[i];
    }
    // For example, slots summing to 7 with tiltMax 5 yield 5.
    total = Mathf.Clamp(total, -tiltMax, tiltMax);
    return total;
  }


  [System.Serializable]
  public class DataGroup
  {
    public AnimationCurve curve;
    public float time;
    public float amplitude;


    public float ValueAt(float progress)
    {
      return curve.Evaluate(progress) * amplitude;
    }
  }
}

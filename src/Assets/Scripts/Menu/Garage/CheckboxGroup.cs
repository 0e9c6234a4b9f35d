/*
 * Shows a row of checkboxes, ticks the first few, and can animate the next unticked one.
 */
using UnityEngine;

public class CheckboxGroup : MonoBehaviour
{
  public SpriteRenderer[] checkmarks;
  public GameObject[] checkboxes;
  public AnimationClip animClip;

  private int checkmarkCount;
  public float checkmarkWidth = 90;

  public float AnimTime { get { return 0.55f; } }

  public void Set(int checkboxCount, int checkmarkCount)
  {
    this.checkmarkCount = checkmarkCount;

    // Centers the row on x 0: three boxes at width 90 start at -90 and sit at -90, 0 and 90, and a
    // single box sits at 0. Neither count may exceed its array's length.
    float startPos = -Mathf.Max(checkboxCount - 1, 0) * checkmarkWidth / 2;

    int i = 0;
    for(; i < checkboxCount; i++)
    {
      checkboxes[i].SetActive(true);
      checkboxes[i].transform.localPosition = new Vector3(startPos + (i*checkmarkWidth), 0 ,0); 
    }
    for(; i < checkboxes.Length; i++)
      checkboxes[i].SetActive(false);

    i = 0;
    for(; i < checkmarkCount; i++)
      checkmarks[i].enabled = true;
    for(; i < checkmarks.Length; i++)
      checkmarks[i].enabled = false;
  }

  public void AnimateForNext(float delay)
  {
    this.Invoke(AnimateForNext, delay);
  }

  public void AnimateForNext()
  {
    // Index checkmarkCount is the first box without a tick, so it must be below the number of
    // checkboxes. The clip plays at double speed.
    var anim = checkboxes[checkmarkCount].AddComponent<Animation>();
    anim.AddClip(animClip, animClip.name);
    anim.clip = animClip;
    anim[animClip.name].speed = 2.0f;
    anim.Play();
  }
}

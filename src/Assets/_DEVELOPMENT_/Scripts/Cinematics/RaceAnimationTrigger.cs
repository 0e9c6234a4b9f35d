/*
 * On any trigger entry, plays one animation picked by GetRandom, if any exist, and every listed
 * particle system.
 */
using UnityEngine;

public class RaceAnimationTrigger : MonoBehaviour
{
  public Animation[] animations;
  public ParticleSystem[] particleSystems;
  private void OnTriggerEnter()
  {
    if (animations.Length > 0)
      animations.GetRandom().Play();
    foreach (var p in particleSystems)
    {
      p.Play();
    }
  }
}

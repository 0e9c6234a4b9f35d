/*
 * Exposes an inspector-assigned array of nitro effect slot objects.
 */
using UnityEngine;

public class CarModelPartGroup : MonoBehaviour
{
  public GameObject[] nitroEffectSlots;
}

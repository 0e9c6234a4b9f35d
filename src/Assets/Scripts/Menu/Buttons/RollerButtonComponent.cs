/*
 * Holds a roller reference and an input flag; its press, drag and release hooks have empty bodies.
 */
using UnityEngine;

public class RollerButtonComponent : MonoBehaviour
{
  public Roller roller;
  public bool isInputValid;

  public void Pressed()
  {
    
  }

  public void Dragged(Vector2 touchDelta)
  {
  }

  public void Released()
  {
  }
}

/*
 * One item of a CompactList. It holds its id, dims or restores itself by sprite alpha, and reports
 * the id to the list when PressedAction runs.
 */
using UnityEngine;

public class CompactListItem : MonoBehaviour
{
  public CompactList control;
  public string itemId;
  public SpriteRenderer pic;

  /// <summary>
  /// CompactList uses this as the spacing between items.
  /// </summary>
  public float width = 50;

  public void Setup(CompactList control, string itemId)
  {
    this.control = control;
    this.itemId = itemId;

  }

  public void Toggle(bool itemEnabled)
  {
    if(pic)
      pic.SetSpriteAlpha(itemEnabled ? 1 : 0.5f);
  }

  private void PressedAction()
  {
    control.ItemPressed(itemId);
  }
}

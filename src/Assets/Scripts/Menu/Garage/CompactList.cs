/*
 * Builds a row of prefab items from ids, highlights items by id, and passes item presses to one
 * registered callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompactList : MonoBehaviour
{
  public UnityEngine.Object itemPrefab;
  public List<CompactListItem> items = new List<CompactListItem>();

  private Action<string> onItemPressed;

  public void Create(string[] ids)
  {
    ClearExisting();

    for(int i = 0; i < ids.Length; i++)
    {
      var newItem = CreationHelper.SpawnLocal<CompactListItem>(itemPrefab, transform, Vector3.zero);

      // Offsets by half the total width, so three items of width 50 land at -75, -25 and 25.
      var centeredOffset = -ids.Length * newItem.width / 2;
      newItem.transform.SetLocalPositionX(centeredOffset + newItem.width * i);

      newItem.Setup(this, ids[i]);
      items.Add(newItem);
    }
  }

  public void ClearExisting()
  {
    if(items.Count > 0)
    {
      // Destroy is deferred to the end of the frame, but the list is emptied at once so the new
      // items replace the old ones.
      foreach(var item in items)
        Destroy(item.gameObject);
      items.Clear();
    }
  }

  public void SetActive(bool active)
  {
    gameObject.SetActive(active);
  }

  public void SetItemActive(string id)
  {
    foreach(var item in items)
    {
      // Every item whose id matches stays at full alpha, and all others drop to half.
      item.Toggle(item.itemId == id);
    }
  }

  public void SetFirstItemActive()
  {
    if(items.Count > 0)
      SetItemActive(items[0].itemId);
  }

  public void SetItemPressedAction(Action<string> onItemPressed)
  {
    this.onItemPressed = onItemPressed;
  }

  public void ItemPressed(string itemId)
  {
    // A press with no callback set is ignored, and setting a new callback replaces the old one.
    if(onItemPressed != null)
    {
      onItemPressed(itemId);
    }
  }
}

/*
 * Fills a horizontal scroll list with one swatch per colour and selects one of them.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
  public HorizontalScrollList scrollList;

  public void Init()
  {
    scrollList.Init();
  }

  public void LoadColors(Color[] colors, int selectedIndex)
  {
    scrollList.Clear();

    for(int i = 0; i < colors.Length; i++)
    {
      var element = ColorPickerElement.Create(colors[i]);
      scrollList.AddElement(element.transform);
    }

    scrollList.RefreshEnd();
    scrollList.MoveBoundsBack();

    // This runs after all elements are added, RefreshEnd has been called and MoveBoundsBack has
    // run, so selectedIndex is focused and forced current on the full list. The scroll list is
    // enabled last.
    scrollList.FocusElement(selectedIndex);
    scrollList.ForceCurrentElement(selectedIndex, false);

    scrollList.enabled = true;
  }

  public void SetActive(bool active)
  {
    gameObject.SetActive(active);
  }
}

/*
 * A colour swatch spawned from a prefab and tinted through its sprite.
 */
using UnityEngine;

public class ColorPickerElement : MonoBehaviour
{
  private const string PrefabPath = "Prefabs/ColorPickerElement";

  public SpriteRenderer sprite;

  public static ColorPickerElement Create()
  {
    // Spawned at the origin without a parent; ColorPicker then hands its transform to the scroll
    // list.
    return CreationHelper.Spawn<ColorPickerElement>(PrefabPath, new Vector3());
  }

  public static ColorPickerElement Create(Color color)
  {
    var newColorPickerElement = Create();
    newColorPickerElement.SetColor(color);
    return newColorPickerElement;
  }

  public void SetColor(Color color)
  {
    sprite.color = color;
  }
}

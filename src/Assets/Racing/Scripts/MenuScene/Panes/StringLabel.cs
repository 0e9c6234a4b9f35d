/*
 * Localized TextMesh label that binds a TextMesh on its own object and replaces a null parameter
 * array with an empty one before each base refresh.
 */
using MIVEFEN.Localization;
using UnityEngine;

public class StringLabel : TMLocalizedLabel
{
  public void Init ()
  {
    // A display that belongs to another object is replaced too, and an existing TextMesh is reused
    // before one is added.
    if (!display || display.gameObject != gameObject) {
      display = GetComponent<TextMesh>();
      if (!display)
        display = gameObject.AddComponent<TextMesh>();
    }

    if (localizationParams == null)
      localizationParams = new string[0];
  }

  public override void Refresh ()
  {
    Init();

    base.Refresh();
  }

  public void RefreshWithId (string id)
  {
    Refresh(id);
  }

  public void RefreshWithParams (params string[] locParams)
  {
    Refresh(localizationId, locParams);
  }
}

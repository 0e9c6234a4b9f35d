using MIVEFEN.Localization;
using UnityEngine;

/// <summary>
/// A TextMesh label showing a localized text by id, with {0}, {1}, .. filled in from its params.
/// </summary>
public class StringLabel : TMLocalizedLabel
{
  /// <summary>
  /// Binds the label to the TextMesh on its own GameObject.
  /// </summary>
  public void Init ()
  {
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

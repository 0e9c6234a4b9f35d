/*
 * One button of a popup, spawned from a prefab chosen by colour variant; Init tells it which popup
 * and index it reports to. A touch up releases the flash and plays the button sound. Then, if menu
 * input is enabled, it calls ButtonAction on the popup with the stored index, so Init must run
 * before the first release.
 */
using UnityEngine;

public class PopupButton : Touchable
{
  public enum Variant
  {
    Grey,
    Green,
    Orange
  }

  private const string GreyButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonGrey";
  private const string GreenButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonGreen";
  private const string OrangeButtonPrefabPath = "Prefabs/Popups/Buttons/PopupButtonOrange";

  private Popup control;

  public TMPStringLabel label;

  private int buttonIndex;

  static public PopupButton Create(Variant variant, Transform parent, Vector3 pos)
  {
    // Grey is also the fallback for any variant value the switch does not list.
    string prefabPath = GreyButtonPrefabPath;

    switch(variant)
    {
      case Variant.Grey:
        prefabPath = GreyButtonPrefabPath;
        break;

      case Variant.Green:
        prefabPath = GreenButtonPrefabPath;
        break;

      case Variant.Orange:
        prefabPath = OrangeButtonPrefabPath;
        break;
    }

    return CreationHelper.SpawnLocal<PopupButton>(prefabPath, parent, pos);
  }

  public void Init(Popup popup, int index)
  {
    control = popup;
    buttonIndex = index;
  }

  public void SetLabel(string id)
  {
    label.RefreshWithId(id);
  }

  public override void OnTouchDown()
  {
    base.OnTouchDown();

    // The flash brightens only when input is enabled, while OnTouchUp always releases it and plays
    // the sound.
    if(MenuControl.InputEnabled)
    {
      var flash = GetComponent<MenuButtonFlash>();
      if(flash)
        flash.OnPress();
    }
  }

  public override void OnTouchUp()
  {
    base.OnTouchUp();

    var flash = GetComponent<MenuButtonFlash>();
    if(flash)
      flash.OnRelease();

    MenuAudio.instance.PlayButtonSound();

    if(MenuControl.InputEnabled)
      control.ButtonAction(buttonIndex);
  }
}

/*
 * Brightens every listed sprite by setting its material's _ColorAmp to 1.3 on press, and restores
 * 1.0 on release.
 */
using UnityEngine;

public class MenuButtonFlash : MonoBehaviour
{
  public SpriteRenderer[] sprites;

  public void OnPress()
  {
    for(int i = 0; i < sprites.Length; i++)
      sprites[i].material.SetFloat("_ColorAmp", 1.3f);
  }

  public void OnRelease()
  {
    for(int i = 0; i < sprites.Length; i++)
      sprites[i].material.SetFloat("_ColorAmp", 1.0f);
  }
}

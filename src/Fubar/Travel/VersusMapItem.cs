/*
 * A map item whose grayed-out state also sets its sprite's _GrayscaleFactor shader value.
 */
using UnityEngine;

public class VersusMapItem : MapItem
{
    [SerializeField]
    private SpriteRenderer pic;

    public override void SetGrayedOut(bool grayedOut)
    {
        base.SetGrayedOut(grayedOut);
        pic.material.SetFloat("_GrayscaleFactor", grayedOut ? 1 : 0);
    }
}

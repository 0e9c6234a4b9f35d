/*
 * Two-valued direction choice: horizontal or vertical.
 */
using UnityEngine;

namespace MIVEFEN.Localization.Extensions.Printables
{
    public enum PrintDir
    {
        Horizontal,
        Vertical
    }
}

/*
 * Minimal label contract: refresh the display and expose the label's Unity Transform.
 */
using UnityEngine;

namespace MIVEFEN.Localization
{
    public interface IFontLabel
    {
        void Refresh();
        Transform GetTransform();
    }
}

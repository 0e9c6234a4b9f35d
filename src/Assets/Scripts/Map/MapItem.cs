/*
 * Base class for a clickable entry on a map tier. The owning MapTier registers itself through
 * SetControl and gets presses back through ItemPressed. The Type value identifies the item, and
 * MapTier stores at most one item of each type.
 */
using UnityEngine;

public class MapItem : MonoBehaviour
{
    private MapTier control;
    public enum Type
    {
        RaceInfluence,
        RaceBoss,
        RaceZone,
        RaceModified,
        RaceDaily,
        RaceLimited,
        RaceMaster,
        Mechanic,
        Versus,
    }
    public Type type;
    public TMPStringLabel nameDisplay;
    public MenuButton menuButton;
    public bool buttonEnabled = true;

    protected bool grayedOut;

    public void SetControl(MapTier control) {
        this.control = control;
    }

    /// <summary>
    /// Needs SetControl to have run first. Presses are dropped while buttonEnabled is false.
    /// </summary>
    private void ButtonAction() {
        if (buttonEnabled) {
            control.ItemPressed(this);
        }
    }

    public void SetRoller(Roller roller) {
        menuButton.roller = roller;
    }

    public bool IsActive() {
        return gameObject.activeSelf;
    }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    public virtual void SetClickable(bool clickable) {
        buttonEnabled = clickable;
    }

    /// <summary>
    /// The base class only stores the flag, and the base Refresh does nothing. Subclasses decide
    /// how either looks.
    /// </summary>
    public virtual void SetGrayedOut(bool grayedOut) {
        this.grayedOut = grayedOut;
    }

    public virtual void Refresh() {}
}

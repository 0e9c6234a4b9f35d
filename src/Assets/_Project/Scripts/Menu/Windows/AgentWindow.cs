/*
 * A single-instance message window with a title, a body built from a string id and parameters, and
 * one button that runs a caller-supplied action. Init stores the static instance and hides the
 * window. Callers then use SetText and SetButton before showing it. While active it is registered
 * with the escape handler, and escape closes it without running the action.
 */
using UnityEngine;

public class AgentWindow : Window, IEscapeBackable
{
    public static AgentWindow instance;

    public StringLabel labelDisplay;
    public TMPStringLabel bodyDisplay;

    public System.Action buttonAction;
    public StringLabel buttonLabelDisplay;

    public void Init()
    {
        instance = this;
        Hide();
    }

    public void SetText(string labelId, string bodyId, params string[] bodyParams)
    {
        labelDisplay.RefreshWithId(labelId);
        bodyDisplay.Refresh(bodyId, bodyParams);
    }

    public void SetButton(string buttonLabelId, System.Action buttonAction)
    {
        buttonLabelDisplay.RefreshWithId(buttonLabelId);
        this.buttonAction = buttonAction;
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        if (active)
            EscapeButtonHandler.Register(this);
        else
            EscapeButtonHandler.Deregister(this);
    }

    void ButtonPressed()
    {
        // Hiding before the action means an action that reopens this window with new content is
        // not hidden afterwards.
        Hide();

        if (buttonAction != null)
            buttonAction();
    }

    public void EscapeButtonAction()
    {
        Hide();
    }


    void OnDestroy()
    {
        instance = null;
    }

}

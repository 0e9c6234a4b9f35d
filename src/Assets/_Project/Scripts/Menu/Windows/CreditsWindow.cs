/*
 * Shows the credits text in a vertically scrolling roller. Show fills the label and starts a
 * coroutine that waits frame by frame until the text reports a real height. It then sets the
 * roller's end to that height so scrolling stops at the end of the text. Escape or the hide action
 * closes the window.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CreditsWindow : Window, IEscapeBackable {

    public TMPro.TextMeshPro label;
    public VerticalRoller roller;

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);

        label.text = GameData.instance.creditsJoined;

        this.RestartCoroutine(RefreshRollerWhenLabelGenerated);
    }

    IEnumerator RefreshRollerWhenLabelGenerated()
    {
        // Until the new text is laid out its bounds stay near zero, and an end set from that would
        // block scrolling.
        while(label.bounds.size.y < 0.1f) {
            yield return null;
        }

        RefreshRollerEnd();
    }

    void RefreshRollerEnd()
    {
        roller.end = label.bounds.size.y;
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    void HideAction()
    {
        Hide();
    }

    public void EscapeButtonAction()
    {
        Hide();
    }
}

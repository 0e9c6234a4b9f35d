/*
 * Holds inspector references to the tutorial's prompt objects and to its restart popup's text and
 * button, so other code can show or hide them; it has no behaviour of its own.
 */
using UnityEngine;

public class RaceTutorialElements : MonoBehaviour
{
    public GameObject rev;
    public GameObject shift;
    public GameObject keepGreen;
    public GameObject perfectEssential;
    public GameObject tooFast;
    public GameObject tooFastTap;
    public GameObject gearShiftReminder;
    public GameObject shortTooFast;
    public GameObject shortTooLate;
    public GameObject nitro;
    public GameObject tutorialRestartPopup;
    public TMPStringLabel tutorialPopupText;
    public MultiTouchButton tutorialPopupButton;
}

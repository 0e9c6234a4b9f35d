/*
 * Shows a mock interstitial as a full-screen button labelled with the ad unit. Start disables the
 * first MTouchSCamController and STouchSCamController found in the scene so touches don't move the
 * camera. Pressing the button reports Dismissed to AdManager and destroys the object, and
 * OnDestroy turns both controllers back on.
 */
using UnityEngine;

using MIVEFEN.Ads;

public class MockInterstitial : MonoBehaviour
{
    public string adUnit;

    void Start()
    {
        SetAllTouchControllersActive(false);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), $"This is an interstitial\n{ adUnit }"))
        {
            // The dismissal is reported before Destroy, so OnDestroy restores camera touch control
            // only after AdManager has been told.
            AdManager.Instance.PassMockInterstitialEvent(AdManager.InterstitialMockEvent.Dismissed);
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        SetAllTouchControllersActive(true);
    }

    void SetAllTouchControllersActive(bool active)
    {
        MTouchSCamController mTouchSCamController = FindObjectOfType<MTouchSCamController>();

        if (mTouchSCamController)
            mTouchSCamController.enabled = active;

        STouchSCamController sTouchSCamController = FindObjectOfType<STouchSCamController>();

        if (sTouchSCamController)
            sTouchSCamController.enabled = active;
    }
}

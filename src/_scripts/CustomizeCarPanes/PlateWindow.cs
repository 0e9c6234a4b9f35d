/*
 * Edits a plate text of at most 8 characters through the on-screen keyboard and hands the result
 * back to the CustomizeCarPane. Toggle shows the window and opens or closes the keyboard. Update
 * runs only while a keyboard is open; it copies the trimmed keyboard text into plateText and the
 * display, closes on cancel, and shows the confirmation window when input is done. Buying spends
 * premium currency before the text is returned.
 */
using UnityEngine;



public class PlateWindow : MonoBehaviour
{
    public CustomizeCarPane control;

    private const int MaxLength = 8;

    private TouchScreenKeyboard tsk;

    public TextMesh plateTextDisplay;
    public string plateText = string.Empty;
    public GameObject confirmationWindow;


    void Awake()
    {
        // Update stays off until a keyboard is opened.
        enabled = false;
        plateText = string.Empty;
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
        ToggleKeyboard(enable);
    }

    public void OpenWithText(string text)
    {
        if (text == null)
        {
            plateText = string.Empty;
        }
        else
        {
            plateText = text;
        }

        Toggle(true);
    }

    private void ToggleKeyboard(bool enable)
    {
        if (enable)
        {
            TouchScreenKeyboard.hideInput = true;

            tsk = TouchScreenKeyboard.Open(plateText, TouchScreenKeyboardType.Default, false, false, false, false);

            // In the editor, the component is enabled even without a keyboard, but Update and
            // trimming return early there.
            if (tsk != null || Application.isEditor)
            {
                enabled = true;
            }

            TrimInputAndDisplay();
        }
        else
        {
            if (tsk != null)
            {
                tsk.active = false;
            }

            enabled = false;
            tsk = null;
        }
    }

    void Update()
    {
        if (Application.isEditor)
        {
            return;
        }

        TrimInputAndDisplay();

        // Cancellation or an inactive keyboard is checked before done, so a cancelled keyboard
        // never reaches the confirmation window.
        if (!tsk.active || tsk.wasCanceled)
        {
            ToggleKeyboard(false);
        }
        else if (tsk.done)
        {
            PlateTextInputFinished();
        }
    }

    private void TrimInputAndDisplay()
    {
        if (Application.isEditor)
        {
            return;
        }

        if (tsk != null)
        {
            // Truncates the keyboard's own text, so further typing cannot grow the value beyond
            // MaxLength.
            if (tsk.text.Length > MaxLength)
            {
                tsk.text = tsk.text.Substring(0, MaxLength);
            }

            plateText = tsk.text;
        }

        plateTextDisplay.text = plateText;
    }

    private void PlateTextInputFinished()
    {
        // The keyboard is closed first and tsk becomes null, so the next call only redraws the
        // current plateText.
        ToggleKeyboard(false);
        TrimInputAndDisplay();
        confirmationWindow.SetActive(true);
    }

    #region UI_Events

    private void InputAction()
    {
        // Opens a keyboard only if none is already open.
        if (tsk == null)
        {
            ToggleKeyboard(true);
        }
    }

    private void ConfirmAction()
    {
        PlateTextInputFinished();
    }

    private void BackAction()
    {
        Toggle(false);
    }

    private void BuyAction()
    {
        // If spending fails, the window stays open and an insufficient-funds popup is shown.
        if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, GameData.instance.customPlateCost))
        {
            control.GoBackFromPlate(plateText);
        }
        else
        {
            PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
        }
    }

    private void CloseAction()
    {
        control.GoBackFromPlate();
    }

    #endregion
}

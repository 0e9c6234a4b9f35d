/*
 * Confirmation prompt comparing an old and a new sub-part. The callback passed to ShowFor runs at
 * most once, on confirm. Closing discards it without running it.
 */
using System;
using UnityEngine;

public class SubPartReplacePrompt : MonoBehaviour
{
	[SerializeField] private LootboxDropDisplay oldPartDisplay;
	[SerializeField] private LootboxDropDisplay newPartDisplay;

	Action confirmAction;

    public void ShowFor(SubPart oldPart, SubPart newPart, Action confirmAction)
    {
        oldPartDisplay.Set(oldPart);
        newPartDisplay.Set(newPart);

		this.confirmAction = confirmAction;

        SetActive(true);
    }

    private void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

    public void Close()
    {
        confirmAction = null;
        SetActive(false);
    }

    private void ConfirmAction()
    {
        if (confirmAction != null)
        {
            confirmAction();
        }
        // Clearing the callback after it runs means a later confirm does nothing until ShowFor
        // stores a new one.
        confirmAction = null;
        SetActive(false);
	}

    private void CloseAction()
    {
        Close();
    }
}

/*
 * Lists sub-parts for selection and tracks which displays are focused. OpenFor clears focus, turns
 * each item into a sub-part with a quantity and sorts them. It then fills one display per unit of
 * quantity, reusing displays from earlier openings and hiding any left over. A press either
 * replaces the single focus or, when multiple choice is on, toggles focus, and each change raises
 * FocusChangedEvent. Callers read the selection as the first focused sub-part or as focused
 * sub-parts grouped by inventory id. Close raises ClosedEvent before dropping the selection and
 * hiding.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SubPartPicker : MonoBehaviour
{
    [SerializeField] private GameObject subPartDisplayPrefab;
    [SerializeField] private Transform itemParent;
    [SerializeField] private bool multipleChoice;
    [SerializeField] private bool isMarketVariant;

    /// <summary>
    /// Starting with empty handlers lets both events be raised without a null check.
    /// </summary>
    public event Action FocusChangedEvent = () => { };
    public event Action ClosedEvent = () => { };

    private List<SubPartDisplay> displays = new List<SubPartDisplay>();
    /// <summary>
    /// Subset of displays currently marked focused, in the order they were pressed.
    /// </summary>
    private List<SubPartDisplay> focusedDisplays = new List<SubPartDisplay>();

    private void ClearItems()
    {
        foreach (var display in displays)
        {
            Destroy(display.gameObject);
        }
        displays.Clear();
    }

    public void OpenFor(Game.Item[] items)
    {
        ClearFocus();
        SpawnItems(items);
        SetActive(true);
    }
    
    private void SpawnItems(Game.Item[] items)
    {
        var displayItems = items.GetFilteredArray(i => new SubPartWithQuantity {subPart = CarManager.Instance.GetSubPart(i.id), quantity = i.quantity});

        if (isMarketVariant)
        {
            Array.Sort(displayItems, MarketComparer);
        }
        else
        {
            Array.Sort(displayItems, RarityComparer);
        }

        // used counts the displays filled so far and indexes into the pooled list. For example,
        // items with quantities 2 and 1 fill three displays, and if five already exist the last
        // two are hidden.
        int used = 0;
        for (int i = 0; i < displayItems.Length; i++)
        {
            var subPartWithQuantity = displayItems[i];
            // Null entries are skipped; both comparers sort them, and entries with no sub-part, to
            // the end.
            if (subPartWithQuantity == null)
            {
                continue;
            }

            for (int j = 0; j < subPartWithQuantity.quantity; j++)
            {
                SubPartDisplay display = null;
                if (displays.Count <= used)
                {
                    display = SpawnItem();
                }
                else
                {
                    display = displays[used];
                    display.SetActive(true);
                }
                used++;

                display.Set(subPartWithQuantity.subPart);
            }
        }

        for (int i = used; i < displays.Count; i++)
        {
            displays[i].SetActive(false);
        }
    }

    private int RarityComparer(SubPartWithQuantity sp1, SubPartWithQuantity sp2)
    {
        if (sp1 == null || sp1.subPart == null)
        {
            return 1;
        }
        if (sp2 == null || sp2.subPart == null)
        {
            return -1;
        }
        // Negated so that higher rarities come first.
        return -sp1.subPart.rarity.CompareTo(sp2.subPart.rarity);
    }

    private int MarketComparer(SubPartWithQuantity sp1, SubPartWithQuantity sp2)
    {
        if (sp1 == null || sp1.subPart == null)
        {
            return 1;
        }

        if (sp2 == null || sp2.subPart == null)
        {
            return -1;
        }

        // Market order groups by sub-part type ascending, then by rarity ascending within a type.
        int comparison = sp1.subPart.type.CompareTo(sp2.subPart.type);
        if (comparison != 0)
        {
            return comparison;
        }

        return sp1.subPart.rarity.CompareTo(sp2.subPart.rarity);
    }

    private SubPartDisplay SpawnItem()
    {
        var go = CreationHelper.Spawn<SubPartDisplay>(subPartDisplayPrefab);
        go.Setup(this);
        displays.Add(go);
        // Passing false keeps the prefab's local layout values under the new parent instead of
        // preserving its world position.
        go.transform.SetParent(itemParent, false);
        return go;
    }

    public SubPart GetFirstFocusedSubPart()
    {
        return focusedDisplays.Count > 0 ? focusedDisplays[0].subPart : null;
    }

    public SubPartWithQuantity[] GetAllFocusedSubParts()
    {
        List<SubPartWithQuantity> subPartsWithQuantity = new List<SubPartWithQuantity>();
        foreach (var focusedDisplay in focusedDisplays)
        {
            // Displays that share an inventory id merge into one entry, so three focused displays
            // where two share an id give two entries, with quantities 2 and 1.
            var existing = subPartsWithQuantity.Find(p => p.subPart.invId == focusedDisplay.subPart.invId);
            if (existing != null)
            {
                existing.quantity += 1;
            }
            else
            {
                var subPart = new SubPartWithQuantity();
                subPart.subPart = focusedDisplay.subPart;
                subPart.quantity = 1;
                subPartsWithQuantity.Add(subPart);
            }
        }
        return subPartsWithQuantity.ToArray();
    }

	public void ClearFocus()
	{
		foreach (var item in focusedDisplays)
		{
			item.SetFocus(false);
		}

		focusedDisplays.Clear();
	}

	public void ItemPressed(SubPartDisplay display)
	{
		// In single-choice mode the old focus is dropped first, so pressing the display that is
		// already focused re-focuses it and still raises FocusChangedEvent.
		if (!multipleChoice && focusedDisplays.Count > 0)
		{
			// Clear previous focus
			foreach (var item in focusedDisplays)
			{
				item.SetFocus(false);
			}
			focusedDisplays.Clear();
		}

		if (!focusedDisplays.Contains(display))
		{
			// Add new focus element
			focusedDisplays.Add(display);
			display.SetFocus(true);
			FocusChangedEvent();
		}
		else if (multipleChoice)
		{
			// Deselect
			focusedDisplays.Remove(display);
			display.SetFocus(false);
			FocusChangedEvent();
		}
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
		// The event fires before the selection is cleared, so handlers can still read the focused
		// sub-parts.
		ClosedEvent();

		focusedDisplays.Clear();
		SetActive(false);
	}

	private void CloseAction()
	{
		Close();
	}

	private string GetTag()
	{
		return "[SubPartPicker] ";
	}

    public class SubPartWithQuantity
    {
        public SubPart subPart;
        public int quantity;
    }
}

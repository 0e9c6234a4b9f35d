/*
 * Lays rows downward at rowHeight spacing and sets the scroll range to fit them.
 */
using UnityEngine;

public class PlayerBoxRoller : VerticalRoller
{
	public float rowHeight = 1f;
	public int visibleRows = 4;

	public void SetRows(Transform[] rows)
	{
		for (int i = 0; i < rows.Length; i++)
			rows[i].localPosition = new Vector3(0f, -i * rowHeight, 0f);
		// For example, 6 rows with 4 visible and height 1 gives end = start + 2.
		end = start + Mathf.Max(0, rows.Length - visibleRows) * rowHeight;
		Init();
	}
}

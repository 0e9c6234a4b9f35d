/*
 * Lays out immediate-mode GUI controls on a fixed grid of 100 by 60 pixel cells, turning column,
 * row and cell spans into pixel rectangles for GUI.Button and GUI.Box.
 */
using UnityEngine;

public static class GUIGrid
{
    public const float CellWidth = 100f;
    public const float CellHeight = 60f;

    private static Rect GetRect(int column, int row, int width, int height)
    {
        // Column 2, row 1, width 3, height 1 gives x 200, y 60, width 300, height 60.
        return new Rect(column * CellWidth, row * CellHeight, width * CellWidth, height * CellHeight);
    }

    public static bool Button(int column, int row, string text)
    {
        return GUI.Button(GetRect(column, row, 1, 1), text);
    }

    public static void Box(int column, int row, string text)
    {
        Box(column, row, 1, 1, text);
    }

    public static void Box(int column, int row, int width, int height, string text)
    {
        GUI.Box(GetRect(column, row, width, height), text);
    }
}

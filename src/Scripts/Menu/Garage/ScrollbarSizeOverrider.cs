/*
 * Forces the scrollbar's handle size to the configured value at start and again whenever the
 * scroll view position changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarSizeOverrider : MonoBehaviour
{
    public float size;

    [SerializeField] Scrollbar scrollBar;

    private void Start()
    {
        scrollBar.size = size;
    }

    public void ScrollViewPosChanged(Vector2 pos)
    {
        scrollBar.size = size;
    }
}

/*
 * Base window that shows and hides by toggling its GameObject; subclasses override SetActive and
 * IsActive to redefine visible.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
    virtual public void Show()
    {
        SetActive(true);
    }

    virtual public void Hide()
    {
        SetActive(false);
    }

    virtual public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    virtual public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}

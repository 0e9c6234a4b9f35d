using UnityEngine;

/// <summary>
/// A progress bar.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    /// <summary>
    /// The main bar that serves as the progress indicator.
    /// </summary>
    public Transform mainBar;

    private bool initialized = false;
    private Vector3 initialSize;

    /// <summary>
    /// Awake runs only once the object is active. Init is public and guarded so an earlier explicit
    /// call works and is not repeated.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    public void Init()
    {
    if (!initialized)
    {
        // Captures the full-width scale once. Capturing it again after Set would take a shrunk bar
        // as full width.
        initialSize = mainBar.localScale;

        initialized = true;
    }
}

    /// <summary>
    /// Sets the progress being displayed.
    /// </summary>
    /// <param name="progress">The progress to set. 0 is no progress, 1 is full progress.</param>
    public void Set(float progress)
    {
        //Initial progress
        Vector3 newScale = initialSize;

        //Progress modifier
        newScale.x = progress * initialSize.x;

        // Progress is not clamped. For example, 0.25 with an initial x of 2 gives 0.5. Values
        // above 1 overshoot, negatives mirror, and before Init the bar collapses to zero.
        mainBar.localScale = newScale;
    }

    /// <summary>
    /// Activates of deactivates this progress bar.
    /// </summary>
    /// <param name="active">Whether the progress bar should be active</param>
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

/*
 * Writes the given quarter and half time strings into their two text meshes.
 */
using UnityEngine;

public class ProfileTierItem : MonoBehaviour
{
    public TextMesh quarterTimeDisplay;
    public TextMesh halfTimeDisplay;

    public void SetTimes(string quarterTime, string halfTime)
    {
        this.quarterTimeDisplay.text = quarterTime;
        this.halfTimeDisplay.text = halfTime;
    }
}

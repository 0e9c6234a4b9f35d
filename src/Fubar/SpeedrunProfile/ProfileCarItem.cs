/*
 * Writes a car's name, rating and, optionally, best time into three text meshes. The two-argument
 * Set leaves the best-time text unchanged.
 */
using UnityEngine;

public class ProfileCarItem: MonoBehaviour
{
    public TextMesh nameDisplay;
    public TextMesh ratingDisplay;
    public TextMesh bestTimeDisplay;

    public void Set(string name, string rating)
    {
        this.nameDisplay.text = name;
        this.ratingDisplay.text = rating;
    }

    public void Set(string name, string rating, string bestTime)
    {
        this.nameDisplay.text = name;
        this.ratingDisplay.text = rating;
        this.bestTimeDisplay.text = bestTime;
    }
}

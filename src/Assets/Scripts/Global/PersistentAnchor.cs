using UnityEngine;

// The root that keeps the game's managers alive across scene loads.
public static class PersistentAnchor
{
    private static Transform anchor;

    public static Transform Get()
    {
        if (!anchor) {
            GameObject go = new GameObject("PersistentAnchor");
            Object.DontDestroyOnLoad(go);
            anchor = go.transform;
        }
        return anchor;
    }
}

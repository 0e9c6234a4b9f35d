/*
 * Lazily creates one GameObject that survives scene loads and returns its transform; Unity's bool
 * check treats a destroyed anchor as missing, so a new one is made.
 */
using UnityEngine;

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

/*
 * Holds global gameplay tuning values and flags as mutable static fields. The static constructor
 * calls Refresh on the rev power compression values once they have been built.
 */
using System;
using DG.Tweening;
using UnityEngine;

public static class GameVars {
    public static bool revPowerCompressionEnabled = true;
    public static PowerCompressionVals revPowerCompression = new PowerCompressionVals(450, 1300, 1300);

    public static readonly int[] enabledHints = {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 15, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37
    }; // Must sort the array in this order to be able to apply the Array.BinarySearch

    public static float[] shiftOffsets = {-0.009f, -0.009f, -0.01f, -0.012f, -0.015f};

	public static TutorialData tutorialData = new TutorialData();
    public static bool xmasEnabled;

    static GameVars() {
        revPowerCompression.Refresh();
    }
}

/*
 * ScriptableObject asset that stores a single GameData instance.
 */
using UnityEngine;

public class GameDataSO : ScriptableObject
{
    public GameData gameData;
}

/*
 * Editor-created asset holding a serialized list of versus replays.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class MockReplaysHolder : ScriptableObject
{
	public List<VersusReplay> replays = new List<VersusReplay>();
}

/*
 * Empty component: Start, Update and TryRepair do nothing.
 */
using UnityEngine;

public class HouseAdRepairManager : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void TryRepair()
	{
	}
}

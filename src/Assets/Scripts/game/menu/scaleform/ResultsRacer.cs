/*
 * Has empty Start and Update methods and no fields.
 */
using UnityEngine;

public class ResultsRacer : MonoBehaviour
{

	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
}

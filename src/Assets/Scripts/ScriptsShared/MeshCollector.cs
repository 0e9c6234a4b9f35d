/*
 * On start, statically batches each listed group of objects, with this object as the root for
 * every group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MeshCollector : MonoBehaviour
{
	/// <summary>
	/// Casts both values to int; a flag of -1 matches anything, otherwise any shared bit counts as
	/// set.
	/// </summary>
	static bool IsSet<T>(T flags, T flag) where T : struct 
    {
	    int flagsValue = (int)(object)flags;
	    int flagValue = (int)(object)flag;

	    if(flagValue == -1){
			return true;
		}

	    return (flagsValue & flagValue) != 0;
	}

	[SerializeField]
	public List<ListData> go;

	[Serializable]
	public class ListData
	{
		[SerializeField]
		public GameObject[] go;
		public ListData(GameObject[] gameObject)
		{
			go = gameObject;
		}
	}

	void Start()
	{
		for (int i = 0; i < go.Count; i++)
		{
			StaticBatchingUtility.Combine(go[i].go, gameObject);
		}
	}

	[ContextMenu("SelectAll")]
	void SelectAll()
	{
	}
	
}

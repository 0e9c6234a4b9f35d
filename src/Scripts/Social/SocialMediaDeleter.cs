/*
 * Deletes Facebook Graph requests and keeps deletions that failed in PlayerPrefs under
 * "ReqsToDel", as a list with a '|' after each id, so a later run can retry them. DeleteRequest
 * records the id in memory and sends a DELETE. On success or a 404 the id is cleared from both
 * stores, and on any other error UpdateRequestToDelete saves it. CheckRequestsToDelete replays the
 * saved list. Init must run first, because the in-memory list starts out null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class SocialMediaDeleter : MonoBehaviour
{
	private static string logTag = "[SocialMediaDeleter] ";

	public static List<string> requestIdsToDelete;

	private static Action<string,object> deleteRequestCompleted;

	public static void Init()
	{
		requestIdsToDelete = new List<string>();
	}

	public static void DeleteRequest(string requestID, bool additionalDelete = true)
	{
		if (string.IsNullOrEmpty(requestID))
		{			
			return;
		}

		if (!requestIdsToDelete.Contains(requestID))
		{
			requestIdsToDelete.Add(requestID);
		}

		Facebook.instance.graphRequest(requestID, HTTPVerb.DELETE, delegate(string error, object response) 
			{
				if (error != null)
				{
					// A 404 means the request no longer exists on the server, so it counts as
					// deleted and is not retried.
					if (error.Contains("404"))
					{
						RemoveFromDeleteList(requestID);
					}
					else
					{
						UpdateRequestToDelete(requestID);
					}

					return;
				}

				// After a successful delete, the count is updated for each id list that contains
				// the request. If the id is in both lists, both counts change but only the fuel
				// list loses the id.
				if (additionalDelete)
				{
					bool fuelZeroed = false;

					List<string> fuelIds = SocialMedia.instance.fuelRequestIds;
					foreach (var fuelId in fuelIds)
					{
						if (fuelId.Equals(requestID))
						{
							SocialMedia.instance.UpdateFuelCnt();
							fuelZeroed = true;
							break;
						}
					}

					bool pbZeroed = false;
					List<string> pbIds = SocialMedia.instance.powerBoostsRequestIds;
					foreach (var pbId in pbIds)
					{
						if (pbId.Equals(requestID))
						{
							SocialMedia.instance.UpdatePowerBoostCount();
							pbZeroed = true;
							break;
						}
					}

					if (fuelZeroed)
					{
						fuelIds.Remove(requestID);
					}
					else if (pbZeroed)
					{
						pbIds.Remove(requestID);
					}
				}

				RemoveFromDeleteList(requestID);
			}
		);	
	}

	public static void CheckRequestsToDelete()
	{
		string reqsToDelete = PlayerPrefs.GetString("ReqsToDel", string.Empty);

		if (!string.IsNullOrEmpty(reqsToDelete))
		{
			// The trailing '|' leaves an empty last entry, which DeleteRequest skips through its
			// null-or-empty check.
			string[] reqsArr = reqsToDelete.Split('|');

			for (int i = 0; i < reqsArr.Length; i++)
			{
				DeleteRequest(reqsArr[i]);
			}
		}
	}

	public static void UpdateRequestToDelete(string requestID)
	{
		string requests = string.Empty;

		if(requestIdsToDelete.Count > 0)
		{
			foreach (var reqID in requestIdsToDelete)
			{
				requests = requests + reqID + "|";
			}
		}

		string reqsToDelete = PlayerPrefs.GetString("ReqsToDel", string.Empty);

		string[] reqsArr = null;

		if (!string.IsNullOrEmpty(reqsToDelete))
		{
			reqsArr = reqsToDelete.Split('|');
		}

		if (reqsArr != null && reqsArr.Length > 0)
		{
			for (int i = 0; i < reqsArr.Length; i++)
			{
				// Saved ids not already in the string are appended, so the rewritten value holds
				// both the in-memory ids and the previously saved ones.
				if (requests.Contains(reqsArr[i]))
				{

				}
				else
				{
					requests = requests + reqsArr[i] + "|";
				}
			}
		}

		if (requests.Contains(requestID))
		{

		}
		else
		{
			requests = requests + requestID + "|";
		}

		PlayerPrefs.SetString("ReqsToDel", requests);
		PlayerPrefs.Save();
	}

	public static void RemoveFromDeleteList(string requestID)
	{
		if (requestIdsToDelete.Contains(requestID))
		{
			requestIdsToDelete.Remove(requestID);
		}

		string requests = PlayerPrefs.GetString("ReqsToDel", string.Empty);

		// Matching with the trailing separator removes the entry together with its '|'. For
		// example, removing "12" from "12|34|" leaves "34|".
		if (requests.Contains(requestID + "|"))
		{
			requests = requests.Replace(requestID + "|", string.Empty);
		}

		PlayerPrefs.SetString("ReqsToDel", requests);
		PlayerPrefs.Save();
	}

	public static void DeleteObject(string objectID)
	{
		if (string.IsNullOrEmpty(objectID))
		{			
			return;
		}

		Facebook.instance.graphRequest(objectID, HTTPVerb.DELETE, delegate(string error, object response) 
			{
				if (error != null)
				{
					return;
				}
			}
		);	
	}

	/// <summary>
	/// Always removes the first fuel id locally, whether or not it is also deleted on Facebook.
	/// DeletePowerBoost does the same for power boosts.
	/// </summary>
	public static void DeleteFuel(bool delFromServ)
	{
		if (SocialMedia.instance.fuelRequestIds.Count > 0)
		{
			if (delFromServ)
			{
				DeleteRequest(SocialMedia.instance.fuelRequestIds[0]);
			}

			SocialMedia.instance.fuelRequestIds.RemoveAt(0);
		}
	}

	public static void DeletePowerBoost(bool delFromServ)
	{
		if (SocialMedia.instance.powerBoostsRequestIds.Count > 0)
		{
			if (delFromServ)
			{
				DeleteRequest(SocialMedia.instance.powerBoostsRequestIds[0]);
			}

			SocialMedia.instance.powerBoostsRequestIds.RemoveAt(0);
		}
	}
}

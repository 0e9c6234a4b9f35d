using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Polls the Facebook app requests every five seconds and sorts them into the SocialMedia lists and
/// counters. It mirrors them in PlayerPrefs so the lists can be rebuilt when there is no session or
/// no network.
/// </summary>
public class SocialMediaRewardChecker : MonoBehaviour
{
	private static string logTag = "[SocialMediaRewardChecker] ";

	public static SocialMediaRewardChecker instance;

	private bool logsEnabled;

	public static void Init(GameObject parent)
	{
		SocialMediaRewardChecker socialChecker = CreationHelper.SpawnScriptInstance<SocialMediaRewardChecker>(parent.transform);
		socialChecker.name = "SocialMediaRewardChecker";

		// Only the most recently spawned checker is kept here; calling Init again replaces the
		// reference.
		instance = socialChecker;
	}

	public void StartCheck()
	{
		CheckRewards();
	}

	public void CheckRewards()
	{
		// The next run is scheduled before any check, so polling continues after a failed request
		// or an early return. Every call, including one through StartCheck, schedules its own next
		// run.
		Invoke("CheckRewards", 5);

		// Without a session or network, the lists are restored from PlayerPrefs instead of the
		// server.
		if (FacebookCombo.isSessionValid() && Application.internetReachability != NetworkReachability.NotReachable)
		{
			Facebook.instance.graphRequest("me/apprequests", HTTPVerb.GET, delegate(string error, object response) 
			{

				// An errored response leaves all lists and counts untouched; the next poll tries
				// again.
				if (error != null)
				{
					return;
				}

				IDictionary responseDict = response as IDictionary;
						
				IList requestsList = responseDict["data"] as IList;

				// Maps each sender to the date of the latest request kept in this response. It
				// starts empty on every response.
				Dictionary<string, DateTime> checkedIDs = new Dictionary<string, DateTime>();
				bool duplicateFound = false;

				// Removing doubles in lists
				// First go backwards to get the latest duplicates
				for (int i = requestsList.Count- 1; i >= 0; i--)
				{
					// Only SEND entries whose kind is not KC take part in duplicate removal; ASK
					// and KC entries pass through unchanged.
					IDictionary requestEntry = requestsList[i] as IDictionary;
					// The data field reads "TYPE|KIND", e.g. "SEND|FUEL". Both parts are read, so
					// every entry needs at least one '|'.
					string[] reqArr = (requestEntry["data"] as string).Split('|');
					IDictionary fromEntry = requestEntry["from"] as IDictionary;
					string userID = fromEntry["id"] as string;
					string requestCreatedTime = requestEntry["created_time"] as string;
					// DateTime.Parse uses the current culture, as does the ToString used when
					// saving "LRD" dates.
					DateTime reqDate = DateTime.Parse(requestCreatedTime);

					// If sent request type
					if (reqArr[0].Equals("SEND") && !reqArr[1].Equals("KC"))
					{
						// Duplicate found in iteration
						if (checkedIDs.ContainsKey(userID) && IsSameDay(checkedIDs[userID], reqDate))
						{
							// A second request from the same sender on the same calendar day is
							// deleted on the server. With additionalDelete false, the local fuel
							// and PB lists are not touched.
							SocialMediaDeleter.DeleteRequest(requestEntry["id"] as string, false);
							duplicateFound = true;
						}
						else
						{
							// Duplicate found among previously deleted users
							if (checkedIDs.ContainsKey(userID))
							{
								// Overwriting duplicate with latest request
								// This also takes care of dupliacte/triplicates if the duplicates have exact created dates (i.g exact same request time)

								checkedIDs.Remove(userID);
								// Remove followed by Add replaces the stored date, because Add
								// throws on an existing key.
								checkedIDs.Add(userID, reqDate);
							}
							else
							{
								// Get last saved request from this same user (if any)
								string lastReqDateFromUser = PlayerPrefs.GetString("LRD" + userID, string.Empty);
								// Now is only a placeholder; it is never compared, because the
								// check below requires a saved date.
								DateTime saveableLastReqDate = DateTime.Now;

								if (!string.IsNullOrEmpty(lastReqDateFromUser))
								{
									saveableLastReqDate = DateTime.Parse(lastReqDateFromUser);
								}

								// Duplicate found from searching saved PlayerPrefs
								if (!string.IsNullOrEmpty(lastReqDateFromUser) && IsSameDay(saveableLastReqDate, reqDate) && reqDate > saveableLastReqDate)
								{
									// Deleted only when it is on the saved day and strictly later;
									// a request at exactly the saved time is kept.
									SocialMediaDeleter.DeleteRequest(requestEntry["id"] as string, false);
									duplicateFound = true;
								}
								else
								{
									// No duplicate found, going to save the elements for the future
									checkedIDs.Add(userID, reqDate);
								}
							}

							// Every entry that was not deleted here updates the saved last-request
							// date for its sender.
							PlayerPrefs.SetString("LRD" + userID, reqDate.ToString());
							PlayerPrefs.Save();
						}
					}
				}

				if (duplicateFound)
				{
					// After any deletion, counting is left to a later poll, so the counters are
					// never built from a list that still holds duplicates.
					return;
				}

				// Rebuilt on every response, so the counts reflect only the requests returned now.
				int donorFuelCntLocal = 0;
				int donorPbCntLocal = 0;
					
				for (int n = 0; n < requestsList.Count; n++)
				{
					IDictionary requestEntry = requestsList[n] as IDictionary;
					string[] reqArr = (requestEntry["data"] as string).Split('|');
					IDictionary fromEntry = requestEntry["from"] as IDictionary;
					string userID = fromEntry["id"] as string;

					// A sender becomes a donor only while at least one of its RFF or RFPB values
					// is still 0.
					int FFboost = PlayerPrefs.GetInt("RFF" + userID, 0);
					int PBboost = PlayerPrefs.GetInt("RFPB"+userID, 0);

									
					// Assigning users as donors
					if (reqArr[0].Equals("SEND"))
					{
						bool isExcluded = false;
						string excludedSendIds = PlayerPrefs.GetString("EXCLUDED_SEND_IDS", string.Empty);
						// Contains on the joined string is a substring match, so an ID contained
						// in a longer stored ID also counts as excluded.
						if (excludedSendIds.Contains(userID)){
							isExcluded = true;
						}

						// Check if the user is already a donor

						if (!SocialMedia.instance.fbDonorsIds.Contains(userID))
						{
							// Check if the user is eligible
							if(FFboost == 0 || PBboost == 0){
								// Check if the user should be excluded, was already interacted with in other way eg. by receiving the key.
								if(!isExcluded && !reqArr[1].Equals("KC")){
									// Add users as donors
									SocialMedia.instance.fbDonorsIds.Add(userID);
								}
							}
						}

						{													
							// Counting applies to every SEND entry, including excluded senders and
							// existing donors.
							if (reqArr[1].Equals("FUEL"))
							{
								donorFuelCntLocal++;

								if (!SocialMedia.instance.fuelRequestIds.Contains(requestEntry["id"] as string))
								{
									SocialMedia.instance.fuelRequestIds.Add(requestEntry["id"] as string);	
								}
							}
							else if(reqArr[1].Equals("PB"))
							{
								donorPbCntLocal++;

								if (!SocialMedia.instance.powerBoostsRequestIds.Contains(requestEntry["id"] as string))
								{
									SocialMedia.instance.powerBoostsRequestIds.Add(requestEntry["id"] as string);	
								}
							}
							else if(reqArr[1].Equals("KC"))
							{
								// A key from a sender is taken once, and only while the reward is
								// not already owned.
								if (!SocialMedia.instance.receivedKeys.Contains(userID) && !(SocialPromotion.CheckIfRewardAlreadyOwned()))
								{
									SocialMedia.instance.receivedKeys.Add(userID);	

									SocialMedia.dailyFreeCarNotifOnce = false;
								}
								else if (SocialPromotion.CheckIfRewardAlreadyOwned())
								{
									// The reward is already owned, so the key code request is no longer needed
									// => Let's delete those kind of request

									string reqID = requestEntry["id"] as string;

									SocialMediaDeleter.DeleteRequest(reqID);
								}
							}
						}


					}
					else if(reqArr[0].Equals("ASK")) // Assigning missing rewards
					{
						// Assigning users as missing rewards

						// Make sure that request of type KC are not added to the request id list (Associated with FUEL and PB) but only to KC list (see bottom)
						if (!reqArr[1].Equals("KC") && !SocialMedia.instance.fbRequesterIds.Contains(userID)){
							SocialMedia.dailyFreeCarNotifOnce = false;

							SocialMedia.instance.fbRequesterIds.Add(userID);
						}

						if(reqArr[1].Equals("KC")){
							// Without a default, a missing key yields an empty string, which
							// contains no user ID.
							string excludedSendKCids = PlayerPrefs.GetString("EXCLUDED_SEND_KC_IDS");

							string reqID = requestEntry["id"] as string;

							// Check if the user is excluded based on information saved locally on the device
							if (!excludedSendKCids.Contains(userID))
							{
								SocialMedia.instance.CreatePopupAskForKeyCode(reqID, userID);
							}
							else
							{
								SocialMediaDeleter.DeleteRequest(reqID);	
							}
						}
						// Assign all non-KC request to the standard request lists
						else if(reqArr[1].Equals("FUEL"))
						{
							if (!SocialMedia.instance.fuelAskIds.Contains(userID))
							{
								SocialMedia.instance.fuelAskIds.Add(userID);	
							}
						}
						else if(reqArr[1].Equals("PB"))
						{
							if (!SocialMedia.instance.powerBoostsAskIds.Contains(userID))
							{
								SocialMedia.instance.powerBoostsAskIds.Add(userID);	
							}
						}
					}
				}
					
				// These overwrite the previous counts rather than adding to them.
				SocialMedia.instance.donorFuelCnt = donorFuelCntLocal;
				SocialMedia.instance.donorPbCnt = donorPbCntLocal;

				// Lists are stored as pipe-terminated strings, e.g. "a|b|". The offline branch
				// splits them with RemoveEmptyEntries to drop the trailing empty part.
				string fuelIDs = string.Empty;
				foreach (var fuelID in SocialMedia.instance.fuelRequestIds)
				{
					fuelIDs = fuelIDs + fuelID + "|";
				}

				PlayerPrefs.SetString("FUEL_IDS", fuelIDs);

				string pbIDs = string.Empty;
				foreach (var pbID in SocialMedia.instance.powerBoostsRequestIds) {
					pbIDs = pbIDs + pbID + "|";
				}

				PlayerPrefs.SetString("PB_IDS", pbIDs);

				string fuelAskIDs = string.Empty;
				foreach (var fuelID in SocialMedia.instance.fuelAskIds)
				{
					fuelAskIDs = fuelAskIDs + fuelID + "|";
				}

				PlayerPrefs.SetString("FUEL_ASK_IDS", fuelAskIDs);

				string pbAskIDs = string.Empty;
				foreach (var pbID in SocialMedia.instance.powerBoostsAskIds) {
					pbAskIDs = pbAskIDs + pbID + "|";
				}

				PlayerPrefs.SetString("PB_ASK_IDS", pbAskIDs);

				// Saving keycode related information
				SocialMedia.instance.UpdateSavedKeyCodes();

				// Donors and Requesters only grow here; IDs are appended and never removed.
				string donorList = PlayerPrefs.GetString("Donors", string.Empty);

				foreach (var donorID in SocialMedia.instance.fbDonorsIds) {
					if (!donorList.Contains(donorID)){
						donorList = donorList + donorID + "|";
					}
				}

				PlayerPrefs.SetString("Donors", donorList);

				string requesterList = PlayerPrefs.GetString("Requesters", string.Empty);

				foreach (var requesterID in SocialMedia.instance.fbRequesterIds) {
					if (!requesterList.Contains(requesterID)){
						requesterList = requesterList + requesterID + "|";
					}
				}

				PlayerPrefs.SetString("Requesters", requesterList);

				// The previous counts are read before FUEL_CNT and PB_CNT are overwritten, so the
				// final check compares against the earlier stored values.
				SocialMedia.instance.prevFuelCnt = PlayerPrefs.GetInt("FUEL_CNT", 0);
				SocialMedia.instance.prevPowerBoostCnt = PlayerPrefs.GetInt("PB_CNT", 0);

				SocialMedia.instance.donorsCnt = SocialMedia.instance.fbDonorsIds.Count;
				SocialMedia.instance.requestersCnt = SocialMedia.instance.fbRequesterIds.Count;

				PlayerPrefs.SetInt("FUEL_CNT", SocialMedia.instance.donorFuelCnt);
				PlayerPrefs.SetInt("PB_CNT", SocialMedia.instance.donorPbCnt);
				PlayerPrefs.SetInt("FUEL_ASK_CNT", SocialMedia.instance.fuelAskIds.Count);
				PlayerPrefs.SetInt("PB_ASK_CNT", SocialMedia.instance.powerBoostsAskIds.Count);

				PlayerPrefs.Save();
			}
			);
		}
		else
		{
			SocialMedia.instance.prevFuelCnt = PlayerPrefs.GetInt("FUEL_CNT", 0);
			SocialMedia.instance.prevPowerBoostCnt = PlayerPrefs.GetInt("PB_CNT", 0);

			string fuelIDs = PlayerPrefs.GetString("FUEL_IDS", string.Empty);
			if (!string.IsNullOrEmpty(fuelIDs))
			{
				string[] fuelArr = fuelIDs.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < fuelArr.Length; i++)
				{
					if (!SocialMedia.instance.fuelRequestIds.Contains(fuelArr[i]))
					{
						SocialMedia.instance.fuelRequestIds.Add(fuelArr[i]);
					}
				}
			}

			string pbIDs = PlayerPrefs.GetString("PB_IDS", string.Empty);
			if (!string.IsNullOrEmpty(pbIDs))
			{
				string[] pbArr = pbIDs.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < pbArr.Length; i++)
				{
					if (!SocialMedia.instance.powerBoostsRequestIds.Contains(pbArr[i]))
					{
						SocialMedia.instance.powerBoostsRequestIds.Add(pbArr[i]);
					}
				}
			}

			string fuelAskIDs = PlayerPrefs.GetString("FUEL_ASK_IDS", string.Empty);
			if (!string.IsNullOrEmpty(fuelAskIDs))
			{
				string[] fuelArr = fuelAskIDs.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < fuelArr.Length; i++)
				{
					if (!SocialMedia.instance.fuelAskIds.Contains(fuelArr[i]))
					{
						SocialMedia.instance.fuelAskIds.Add(fuelArr[i]);
					}
				}
			}

			string pbAskIDs = PlayerPrefs.GetString("PB_ASK_IDS", string.Empty);
			if (!string.IsNullOrEmpty(pbAskIDs))
			{
				string[] pbArr = pbAskIDs.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < pbArr.Length; i++)
				{
					if (!SocialMedia.instance.powerBoostsAskIds.Contains(pbArr[i]))
					{
						SocialMedia.instance.powerBoostsAskIds.Add(pbArr[i]);
					}
				}
			}

			// Offline, donor and requester counts are reset to 0, while the fuel and PB ID lists
			// are restored.
			SocialMedia.instance.donorsCnt = 0;
			SocialMedia.instance.requestersCnt = 0;
		}

		if ( (SocialMedia.instance.donorFuelCnt > SocialMedia.instance.prevFuelCnt) || (SocialMedia.instance.donorPbCnt > SocialMedia.instance.prevPowerBoostCnt) ){
			SocialMedia.dailyNotifCenterNotifOnce = false;
		}
	}
		
	/// <summary>
	/// Compares calendar date only; time of day and DateTime.Kind are ignored. For example, 00:01
	/// and 23:59 on the same date match, but 23:59 and 00:01 the next morning do not.
	/// </summary>
	public static bool IsSameDay(DateTime datetime1, DateTime datetime2)
	{
		return datetime1.Year == datetime2.Year && datetime1.Month == datetime2.Month && datetime1.Day == datetime2.Day;
	}
}

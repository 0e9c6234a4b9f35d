/*
 * Serializable data holder with no behaviour: competition switches and limits, the end time kept
 * twice (as a DateTime and as a Unix timestamp), and one app version string per platform key.
 */
using System;

namespace Revive
{
	[System.Serializable]
	public class ConfigurationOfCompetition
	{

		public bool competition_on_off;
		public float competition_version;
		/// <summary>
		/// Nothing here keeps the two end fields in step, so a writer must set both.
		/// </summary>
		public DateTime competition_end;
		public long competition_end_unixTimeStamp;
		public bool competition_results;
		public int competition_zoneid;
		public int rules_races_amount;

		/******************************************************
		 * 
		 * APP VERSION
		 * 
		 * VERSÃO DO APP QUE APARECERÁ CASO PRECISE FAZER UPDATE
		 * 
		******************************************************/
		public string app_version_ios;
		public string app_version_and;
		public string app_version_wp8;
		public string app_version_wp81;
		public string app_version_w;
		public string app_version_osx;
		public string app_version_ama;
		public string app_version_bb;
	}


}

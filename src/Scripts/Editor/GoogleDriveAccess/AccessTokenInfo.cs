/*
 * Holds an access token and its expiry, and persists both in PlayerPrefs, storing the expiry as
 * DateTime ticks in string form.
 */
using System;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess
{
    public class AccessTokenInfo
    {
        const string TokenPrefsKey  = "AccessToken";
        const string TokenExpPrefsKey   = "AccessTokenExp";

        public string           Token           { get; private set; }
        public DateTime         ExpirationDate  { get; private set; }

        public AccessTokenInfo(string token, DateTime expirationDate)
        {
            Token           = token;
            ExpirationDate  = expirationDate;
        }

        public int ExpirationSeconds
        {
            get
            {
                // Remaining lifetime in whole seconds, clamped at zero: an expiry 90.7 s ahead
                // gives 90, and one already past gives 0.
                return Mathf.Max( (int)(ExpirationDate - DateTime.Now).TotalSeconds, 0);
            }
        }

        public void SaveToPrefs()
        {
            PlayerPrefs.SetString(TokenPrefsKey,    Token);
            PlayerPrefs.SetString(TokenExpPrefsKey, ExpirationDate.Ticks.ToString());
            PlayerPrefs.Save();
        }

        public static AccessTokenInfo GetFromPrefs()
        {
            string tokenString  = PlayerPrefs.GetString(TokenPrefsKey);
            string tokenExp     = PlayerPrefs.GetString(TokenExpPrefsKey);

            // Without a saved token the expiry key is never parsed and null is returned.
            if (!string.IsNullOrEmpty(tokenString))
            {
                long tokenExpLong   = long.Parse(tokenExp);
                DateTime dateTime   = new DateTime(tokenExpLong);

                // A stored token counts only while its expiry is still in the future, so an
                // expired one loads as null and the caller must request a new one.
                return (dateTime > DateTime.Now) ? new AccessTokenInfo(tokenString, dateTime) : null;
            }
            return null;
        }

        public static void ClearFromPrefs()
        {
            PlayerPrefs.DeleteKey(TokenPrefsKey);
            PlayerPrefs.DeleteKey(TokenExpPrefsKey);
        }
    }
}

/*
 * Obtains and tracks an OAuth access token for Google APIs by sending a signed JWT. RequestAuth
 * loads the JWT parameters from Resources, builds and signs the assertion with JWT, and starts a
 * coroutine that posts it to Google's token endpoint. A returned token gets a one-hour expiry, is
 * saved to PlayerPrefs and is announced through AccessTokenRefreshedEvent. A second coroutine
 * waits out the token's remaining real time, then marks the status AuthExpired and clears the
 * token. Init sets NotAuthd and restores a saved token that has not yet expired, restarting that
 * wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace MIVEFEN.GoogleDriveAccess.Internal
{
    public class AuthManager : MonoSingleton< AuthManager >
    {
        #region declarations
        public AccessTokenInfo  AccessToken;

        public enum AuthStatus
        {
            NotAuthd,
            Authing,
            Authd,
            AuthFailed,
            AuthExpired,
        }
        /// <summary>
        /// Moves from NotAuthd to Authing on request, then to Authd or AuthFailed, and from Authd
        /// to AuthExpired when the invalidator finishes.
        /// </summary>
        public AuthStatus   Status  { get; private set; }
        public string       AuthFailureReason { get; private set; }

        /// <summary>
        /// Start time of the current request; the token's one-hour expiry is counted from here
        /// rather than from the response.
        /// </summary>
        DateTime            requestDate;

        UniversalCoroutine  authCoroutine;
        UniversalCoroutine  invalidatorCoroutine;

        string EditorAuthParamsPath { get { return Application.dataPath + "/MIVEFEN/GoogleDriveAccess/AuthParams/"; } }
        string EditorJWTParamsPath  { get { return EditorAuthParamsPath + "jwtParams.json"; } }
        string EditorKeyPath        { get { return EditorAuthParamsPath + "key.bytes"; } }

        public static event System.Action AccessTokenRefreshedEvent;

        const string JWTParamsPath = "AuthParams/jwtParams";
        #endregion

        protected override void Init()
        {
            Status = AuthStatus.NotAuthd;
            Load();
        }

        #region Issue Request
        private long GetIssueTime()
        {
            // Whole seconds since the Unix epoch in UTC, e.g. 100 s past the epoch gives 100; it
            // is used as the JWT iat claim.
            long retval = (long)((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
            return retval;
        }

        public bool IsReadyToRequest()
        {
            return Status != AuthStatus.Authing && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void RequestAuth()
        {
            // Parameters are reloaded from Resources on every request, so a missing or unparsable
            // file leads to the "No JWT params" failure below.
            LoadJWTParams();
            
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                Status              = AuthStatus.AuthFailed;
                AuthFailureReason   = "No net";
                return;
            }
            
            if (jwtParams == null)
            {
                Status              = AuthStatus.AuthFailed;
                AuthFailureReason   = "No JWT params";
                return;
            }

            // build the JWT request
            ClearToken();

            JWT jwt             = new JWT(jwtParams);
            jwt.issueSeconds    = GetIssueTime();
            // GetCertData reads jwtParams.keyPath, so this must come after the null check above.
            jwt.SetCertData(GetCertData());
            string packedJWT    = jwt.Get();

            // The old invalidator has to stop here: left running, it would later set AuthExpired
            // and clear the token this new request obtains.
            StopTokenInvalidation();
            StopAuth();

            StartAuth(packedJWT);
        }
        #endregion

        #region Get Access Key
        private void StartAuth(string packedJWT)
        {
            Status = AuthStatus.Authing;
            authCoroutine = UniversalCoroutine.Start(this, GetAccessCoroutine(packedJWT));
            requestDate = DateTime.Now;
        }

        private void StopAuth()
        {
            if(authCoroutine != null)
            {
                authCoroutine.Stop();
                authCoroutine = null;
            }
        }

        IEnumerator GetAccessCoroutine(string packedJWT)
        {
            // request auth
            WWWForm form = new WWWForm();
            form.AddField("grant_type", "urn:ietf:params:oauth:grant-type:jwt-bearer");
            form.AddField("assertion", packedJWT);

            WWW www = new WWW("https://www.googleapis.com/oauth2/v3/token",  form);
            while(!www.isDone)
            {
                yield return null;
            }

            // A transport or HTTP error fails the request, and the token stays cleared from
            // RequestAuth.
            if (!string.IsNullOrEmpty(www.error))
            {
                Status              = AuthStatus.AuthFailed;
                AuthFailureReason   = "WWW error:\n" + www.error;
            }
            else
            {
                var jsonStr = www.text;

                var res     = LitJson.JsonMapper.ToObject<Dictionary<string, object>>(jsonStr);

                if(res.ContainsKey("access_token"))
                {
                    // The lifetime is fixed at 3600 s from requestDate, whatever expireSeconds was
                    // sent in the JWT; e.g. a request started at 10:00:00 expires at 11:00:00.
                    AccessToken         = new AccessTokenInfo(res["access_token"] as string, requestDate.AddSeconds(3600));
                    Status              = AuthStatus.Authd;
                    AuthFailureReason   = string.Empty;

                    StartTokenInvalidation();

                    // Status and AccessToken are already set here, so handlers can read the new
                    // token; Save persists it only after they return.
                    if (AccessTokenRefreshedEvent != null)
                    {
                        AccessTokenRefreshedEvent();
                    }

                    Save();
                }
                else
                {
                    Status              = AuthStatus.AuthFailed;
                    // The raw response body becomes the failure reason.
                    AuthFailureReason   = "No token returned:\n" + www.text;
                }
            }
        }
        #endregion

        #region Check Validation
        private void StartTokenInvalidation()
        {
            invalidatorCoroutine = UniversalCoroutine.Start(this, TokenInvalidatorCoro());
        }

        private void StopTokenInvalidation()
        {
            if( invalidatorCoroutine != null )
            {
                invalidatorCoroutine.Stop();
                invalidatorCoroutine = null;
            }
        }

        IEnumerator TokenInvalidatorCoro()
        {
            // The wait uses unscaled real time, so changing Time.timeScale does not stretch it;
            // e.g. with 1200 s left, the token is dropped 1200 real seconds later.
            float time  = AccessToken.ExpirationSeconds;
            float start = Time.realtimeSinceStartup;

            while(Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }

            Status = AuthStatus.AuthExpired;

            ClearToken();
        }

        public bool IsTokenValid()
        {
            // Needs both Authd status and a token object, so it is false during Authing and after
            // expiry.
            return Status == AuthStatus.Authd && AccessToken != null;
        }

        private void ClearToken()
        {
            AccessToken = null;
            // Saving a null token deletes both PlayerPrefs keys, so a cleared token is not
            // restored on the next Init.
            Save();
        }
        #endregion

        #region data saving

        private void Save()
        {
            if (AccessToken != null)
            {
                AccessToken.SaveToPrefs();
            }
            else
            {
                AccessTokenInfo.ClearFromPrefs();
            }
        }

        private void Load()
        {
            // GetFromPrefs already drops expired tokens, so a non-null result was still unexpired
            // when it was read.
            AccessToken = AccessTokenInfo.GetFromPrefs();
            if(AccessToken != null)
            {
                StartTokenInvalidation();
                Status = AuthStatus.Authd;
            }
        }
        #endregion 

        private byte[] GetCertData()
        {
            // The key bytes come from a TextAsset at jwtParams.keyPath; a missing asset gives
            // null.
            TextAsset asset = Resources.Load<TextAsset>(jwtParams.keyPath);
            
            if( asset )
            {
                return asset.bytes;
            }
            else
            {
                return null;
            }
        }

        public enum LogLevel
        {
            None,
            ErrorsOnly,
            All,
        }
        public LogLevel logLevel = LogLevel.All;

        JWTParams jwtParams = null;

        private void LoadJWTParams()
        {
            // Cleared first so that a failed load leaves null rather than the previous request's
            // parameters.
            jwtParams           = null;
            string jsonString;

            TextAsset asset = Resources.Load<TextAsset>(JWTParamsPath);
            
            if (asset)
            {
                jsonString = asset.text;
            }
            else
            {
                jsonString = null;
            }

            if (!string.IsNullOrEmpty(jsonString))
            {
                try
                {
                    jwtParams           = LitJson.JsonMapper.ToObject<JWTParams>(jsonString);
                }
                catch (Exception)
                {
                    // A parse error is swallowed here and shows up later in RequestAuth as missing
                    // parameters.
                    jwtParams           = null;
                }
            }
        }

        private bool LogLevelAtLeast(LogLevel level)
        {
            // Compares by enum order None < ErrorsOnly < All; e.g. with ErrorsOnly,
            // LogLevelAtLeast(ErrorsOnly) is true and LogLevelAtLeast(All) is false.
            return logLevel >= level;
        }

        static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while(Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }
}

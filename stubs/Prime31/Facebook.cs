// Stand-in for Prime31's Facebook plugin: one local player with no friends, whose login fails while the device is offline;
// graph requests answer from what the game sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, POST, PUT, DELETE }

    public class P31Error { }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> loginFailedEvent;
        public static event Action<P31Error> shareDialogFailedEvent;
        public static event Action<string> dialogCompletedWithUrlEvent;

        internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
        internal static void LoginFailed() { if (loginFailedEvent != null) loginFailedEvent(new P31Error()); }
        internal static void DialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
    }

    public static class FacebookCombo
    {
        static bool loggedIn;

        static FacebookCombo() { StandIn.Host.Resetting += () => loggedIn = false; }

        public static bool isSessionValid() { return loggedIn; }

        public static void loginWithReadPermissions(string[] permissions)
        {
            StandIn.SdkCallbacks.Post(() =>
            {
                if (StandIn.Host.Reachability == NetworkReachability.NotReachable)
                {
                    FacebookManager.LoginFailed();
                    return;
                }
                loggedIn = true;
                FacebookManager.SessionOpened();
            });
        }

        /// <summary>
        /// No dialog is shown and it always completes with a success URL, so shareDialogFailedEvent
        /// is never raised; when logged in with recipients given, an app request is stored locally
        /// and its id and recipients go into the URL.
        /// </summary>
        public static void showDialog(string dialogType, Dictionary<string, string> options)
        {
            string to = null;
            if (options != null) options.TryGetValue("to", out to);
            string url = "fbconnect://success";
            if (dialogType == "apprequests" && loggedIn && !string.IsNullOrEmpty(to))
            {
                var request = new Dictionary<string, object>();
                foreach (KeyValuePair<string, string> o in options) request[o.Key] = o.Value;
                url += "?request=" + Facebook.instance.Store(request);
                string[] recipients = to.Split(',');
                for (int i = 0; i < recipients.Length; i++) url += "&to%5B" + i + "%5D=" + recipients[i].Trim();
            }
            StandIn.SdkCallbacks.Post(() => FacebookManager.DialogCompleted(url));
        }
    }

    public class Facebook
    {
        internal const string LocalPlayerId = "100000000000001";
        internal const string LocalPlayerName = "Player";

        static readonly Facebook shared = new Facebook();
        readonly Dictionary<string, Dictionary<string, object>> objects = new Dictionary<string, Dictionary<string, object>>();
        readonly List<string> requestsToPlayer = new List<string>();
        long lastId = 200000000000000;

        Facebook()
        {
            StandIn.Host.Resetting += objects.Clear;
            StandIn.Host.Resetting += requestsToPlayer.Clear;
        }

        public static Facebook instance { get { return shared; } }

        public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
        {
            graphRequest(graphPath, httpMethod, null, completionHandler);
        }

        /// <summary>
        /// No server is reached: Answer serves every call from the objects stored in this process.
        /// </summary>
        public void graphRequest(string graphPath, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
        {
            string error;
            object result = Answer((graphPath ?? string.Empty).Trim('/'), httpMethod, parameters, out error);
            StandIn.SdkCallbacks.Post(() => { if (completionHandler != null) completionHandler(error, result); });
        }

        /// <summary>
        /// Gives a blank texture of the requested size instead of the user's picture.
        /// </summary>
        public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler, int width, int height)
        {
            StandIn.SdkCallbacks.Post(() => { if (completionHandler != null) completionHandler(new Texture2D(width, height)); });
        }

        object Answer(string path, HTTPVerb verb, Dictionary<string, object> parameters, out string error)
        {
            error = null;
            if (!FacebookCombo.isSessionValid())
            {
                error = "An active access token must be used to query information about the current user.";
                return null;
            }
            Dictionary<string, object> stored;
            bool known = objects.TryGetValue(path, out stored);
            switch (verb)
            {
                case HTTPVerb.GET:
                    if (path == "me") return new Dictionary<string, object> { { "id", LocalPlayerId }, { "name", LocalPlayerName } };
                    if (known) return new Dictionary<string, object>(stored);
                    var list = new List<object>();
                    if (IsPlayersRequests(path))
                    {
                        requestsToPlayer.RemoveAll(r => !objects.ContainsKey(r));
                        for (int i = requestsToPlayer.Count - 1; i >= 0; i--) list.Add(new Dictionary<string, object>(objects[requestsToPlayer[i]]));
                    }
                    return new Dictionary<string, object> { { "data", list } };
                case HTTPVerb.DELETE:
                    if (objects.Remove(path)) return true;
                    break;
                default:
                    if (known)
                    {
                        if (parameters != null) foreach (KeyValuePair<string, object> p in parameters) stored[p.Key] = p.Value;
                        return true;
                    }
                    if (verb == HTTPVerb.PUT) break;
                    string id = Store(parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters));
                    if (IsPlayersRequests(path)) requestsToPlayer.Add(id);
                    return new Dictionary<string, object> { { "id", id } };
            }
            error = "HTTP/1.1 404 Not Found: (#803) Some of the aliases you requested do not exist: " + path;
            return null;
        }

        static bool IsPlayersRequests(string path) { return path == "me/apprequests" || path == LocalPlayerId + "/apprequests"; }

        internal string Store(Dictionary<string, object> values)
        {
            string id = (++lastId).ToString();
            values["id"] = id;
            if (!values.ContainsKey("created_time")) values["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'");
            objects[id] = values;
            return id;
        }
    }
}


// Stand-in for Prime31's Facebook plugin (namespace Prime31): one local player with no friends. Login with read permissions
// opens the session; graph requests answer on the next frame from what the game itself sent: "me" is the local player, a
// POST stores its parameters under a new id and echoes the id, a GET of that id returns them, a DELETE removes it (an
// unknown id is a 404), and any list (app requests, friends, invitable friends) is empty. Profile pictures are blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, POST, PUT, DELETE }

    public class P31Error
    {
        public string message { get; set; }
    }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> shareDialogFailedEvent;

        internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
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
                loggedIn = true;
                FacebookManager.SessionOpened();
            });
        }
    }

    public class Facebook
    {
        internal const string LocalPlayerId = "100000000000001";
        internal const string LocalPlayerName = "Player";

        static readonly Facebook shared = new Facebook();
        readonly Dictionary<string, Dictionary<string, object>> objects = new Dictionary<string, Dictionary<string, object>>();
        long lastId = 200000000000000;

        Facebook() { StandIn.Host.Resetting += objects.Clear; }

        public static Facebook instance { get { return shared; } }

        public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
        {
            graphRequest(graphPath, httpMethod, null, completionHandler);
        }

        public void graphRequest(string graphPath, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
        {
            string error;
            object result = Answer((graphPath ?? string.Empty).Trim('/'), httpMethod, parameters, out error);
            StandIn.SdkCallbacks.Post(() => { if (completionHandler != null) completionHandler(error, result); });
        }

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
                    return new Dictionary<string, object> { { "data", new List<object>() } };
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
                    string id = (++lastId).ToString();
                    stored = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
                    stored["id"] = id;
                    objects[id] = stored;
                    return new Dictionary<string, object> { { "id", id } };
            }
            error = "HTTP/1.1 404 Not Found: (#803) Some of the aliases you requested do not exist: " + path;
            return null;
        }
    }
}


// Part of the stand-in Unity player (namespace StandIn, not Unity API): what the Player and the tests drive.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        // While a request is awaited, a frame also lasts its length in real time, as on a device.
        public static void RunFrames(int count, float frameSeconds)
        {
            for (int i = 0; i < count; i++)
            {
                var clock = Stopwatch.StartNew();
                WWW.Land();
                Loop.Frame(frameSeconds);
                int left = (int)(frameSeconds * 1000 - clock.ElapsedMilliseconds);
                if (WWW.Pending && left > 0) Thread.Sleep(left);
            }
        }

        public static void RegisterScene(string name, Type rootComponent)
        {
            if (rootComponent == null || !typeof(Component).IsAssignableFrom(rootComponent) || rootComponent.IsAbstract)
                throw new ArgumentException("A scene's root must be a concrete Component type", "rootComponent");
            SceneLoader.Registered[name] = rootComponent;
        }

        // Scene and prefab content that a blank cannot guess (see Player.RegisterScenes).
        public static void SceneHolds(Type componentType, string arrayField, int length)
        {
            SceneLoader.ArrayLengths[componentType.Name + "." + arrayField] = length;
        }

        public static void SceneHolds(Type componentType, string arrayField, int length, Type partComponent)
        {
            SceneHolds(componentType, arrayField, length);
            SceneLoader.ArrayPartComponents[componentType.Name + "." + arrayField] = partComponent;
        }

        public static void SceneHoldsElements(Type componentType, string arrayField, string field, params object[] values)
        {
            SceneLoader.ElementValues[componentType.Name + "." + arrayField] = new KeyValuePair<string, object[]>(field, values);
        }

        public static void SceneStartsInactive(Type componentType, string partField)
        {
            SceneLoader.InactiveParts.Add(componentType.Name + "." + partField);
        }

        public static void PrefabHolds(string path, Type componentType, string field, object value)
        {
            Resources.DeclareHeld(path, componentType, field, value);
        }

        public static void ScenePartHolds(Type componentType, string partField, Type partComponent)
        {
            SceneLoader.ArrayPartComponents[componentType.Name + "." + partField] = partComponent;
        }

        public static void SceneHoldsChildren(Type componentType, Type childComponent, int count)
        {
            SceneLoader.ChildParts[componentType.Name] = new KeyValuePair<Type, int>(childComponent, count);
        }

        public static void SceneRefersToPrefab(Type componentType, string field, string path)
        {
            SceneLoader.PrefabFields[componentType.Name + "." + field] = path;
        }

        public static void SceneSets(Type componentType, string partField, string field, object value)
        {
            List<KeyValuePair<string, object>> values;
            string key = componentType.Name + "." + partField;
            if (!SceneLoader.PartValues.TryGetValue(key, out values)) SceneLoader.PartValues[key] = values = new List<KeyValuePair<string, object>>();
            values.Add(new KeyValuePair<string, object>(field, value));
        }

        public static void LoadScene(string name) { SceneManager.LoadScene(name); }

        public static string ActiveScene { get { return SceneLoader.ActiveName; } }

        public static void Click(string label) { GUI.Click(label); }

        public static IReadOnlyList<string> GuiTexts { get { return GUI.LastPass; } }

        // What a button does: its handler runs as part of a frame, so a scene load it asks for waits for the frame's end.
        public static void Press(Action handler)
        {
            bool inFrame = Loop.InFrame;
            Loop.InFrame = true;
            try { handler(); }
            finally { Loop.InFrame = inFrame; }
        }

        public static bool Type(string text) { return TouchScreenKeyboard.Type(text); }

        public static void Pause(bool paused) { Loop.Broadcast("OnApplicationPause", paused); }

        public static void Quit()
        {
            // Only the quit message goes out and prefs are saved; every object stays alive,
            // whereas a quitting Unity player then disables and destroys its objects.
            Loop.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The connectivity plugin tells the game of a change.
        public static NetworkReachability Reachability
        {
            get { return reachability; }
            set
            {
                if (value == reachability) return;
                reachability = value;
                AndroidJavaObject.NetworkStateChanged(value != NetworkReachability.NotReachable);
            }
        }

        public static IReadOnlyList<string> AndroidCalls { get { return AndroidJavaObject.calls; } }

        public static IReadOnlyList<Exception> Errors { get { return Loop.Errors; } }

        public static void ClearErrors() { Loop.Errors.Clear(); }

        public static IReadOnlyList<GameObject> Roots
        {
            get { return Loop.Roots.FindAll(r => !r.destroyed).AsReadOnly(); }
        }

        // Unlike GetComponent, it never adds one to a placeholder.
        public static Component FindComponent(GameObject gameObject, Type type) { return gameObject.FindComponent(type); }

        public static event Action Resetting;

        // For tests: everything goes at once without messages; registered scenes stay.
        public static void Reset()
        {
            Action handlers = Resetting;
            if (handlers != null) handlers();
            Loop.Clear();
            SceneLoader.Reset();
            Time.Reset();
            GUI.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            TouchScreenKeyboard.opened = null;
            AndroidJavaObject.calls.Clear();
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}

// Stand-in for the Unity player (not Unity API; namespace StandIn): the host entry. The Player and the tests run frames,
// register and load scenes, press OnGUI buttons, send pause and quit, and read what the engine caught, only through it.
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
        // Runs count frames, each frameSeconds of unscaled game time long. Answers to web requests land between frames;
        // while one is awaited, a frame lasts its length in real time too, as on a device.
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

        // A scene is built as a GameObject named like the scene holding a rootComponent.
        public static void RegisterScene(string name, Type rootComponent)
        {
            if (rootComponent == null || !typeof(Component).IsAssignableFrom(rootComponent) || rootComponent.IsAbstract)
                throw new ArgumentException("A scene's root must be a concrete Component type", "rootComponent");
            SceneLoader.Registered[name] = rootComponent;
        }

        // Scene content that a blank cannot guess: the objects of that component type hold that many parts in that
        // array field (e.g. a map pane's tiers), each a blank of the element type (or, for an array of a plain
        // [Serializable] class such as a countdown's steps, a new element with its fields at their defaults).
        public static void SceneHolds(Type componentType, string arrayField, int length)
        {
            SceneLoader.ArrayLengths[componentType.Name + "." + arrayField] = length;
        }

        // As above, each part's object also holding a component of the partComponent type (e.g. tier dots that are sprites).
        public static void SceneHolds(Type componentType, string arrayField, int length, Type partComponent)
        {
            SceneHolds(componentType, arrayField, length);
            SceneLoader.ArrayPartComponents[componentType.Name + "." + arrayField] = partComponent;
        }

        // Scene content that a blank cannot guess: the objects of that component type hold in that array field of a plain
        // [Serializable] class one element for each value given, with that field of the element at that value (e.g. a
        // leaderboard window's timeframe tabs, one a timeframe); the element's own references are parts of the holder.
        public static void SceneHoldsElements(Type componentType, string arrayField, string field, params object[] values)
        {
            SceneLoader.ElementValues[componentType.Name + "." + arrayField] = new KeyValuePair<string, object[]>(field, values);
        }

        // Scene content that a blank cannot guess: in the objects of that component type, the part in partField is saved
        // inactive (e.g. a pane's loading window, shown only while the pane waits).
        public static void SceneStartsInactive(Type componentType, string partField)
        {
            SceneLoader.InactiveParts.Add(componentType.Name + "." + partField);
        }

        // Prefab content that a blank cannot guess: the placeholder prefab at that Resources path holds a component of
        // that type (a caller asking it for a base type gets that one), with that serialized field at that value (e.g.
        // a map item prefab's kind).
        public static void PrefabHolds(string path, Type componentType, string field, object value)
        {
            Resources.DeclareHeld(path, componentType, field, value);
        }

        // Scene content that a blank cannot guess: in the objects of that component type, the part in that GameObject
        // field holds a component of the partComponent type (e.g. the info bar's back button, a menu button).
        public static void ScenePartHolds(Type componentType, string partField, Type partComponent)
        {
            SceneLoader.ArrayPartComponents[componentType.Name + "." + partField] = partComponent;
        }

        // Scene content that a blank cannot guess: the objects of that component type hold that many children, each a
        // blank with a component of the child type (e.g. a shop page's items, which it finds among its children).
        public static void SceneHoldsChildren(Type componentType, Type childComponent, int count)
        {
            SceneLoader.ChildParts[componentType.Name] = new KeyValuePair<Type, int>(childComponent, count);
        }

        // A scene reference that is a prefab, not a part: the objects of that component type refer in that GameObject
        // (or Object) field to the placeholder prefab at that Resources path (e.g. the prefab a list spawns its items from).
        public static void SceneRefersToPrefab(Type componentType, string field, string path)
        {
            SceneLoader.PrefabFields[componentType.Name + "." + field] = path;
        }

        // Scene content that a blank cannot guess: in the objects of that component type, the part in partField has
        // that serialized field at that value (e.g. which currency a price group's premium button shows; an array
        // value, such as a label's parameters, is each part's own copy).
        public static void SceneSets(Type componentType, string partField, string field, object value)
        {
            List<KeyValuePair<string, object>> values;
            string key = componentType.Name + "." + partField;
            if (!SceneLoader.PartValues.TryGetValue(key, out values)) SceneLoader.PartValues[key] = values = new List<KeyValuePair<string, object>>();
            values.Add(new KeyValuePair<string, object>(field, value));
        }

        // Loads a registered scene as SceneManager.LoadScene does (at once outside a frame).
        public static void LoadScene(string name) { SceneManager.LoadScene(name); }

        public static string ActiveScene { get { return SceneLoader.ActiveName; } }

        // During the next OnGUI pass, GUI.Button with exactly this label returns true once.
        public static void Click(string label) { GUI.Click(label); }

        // The texts of the OnGUI buttons ("[label]") and boxes drawn in the last frame's OnGUI pass.
        public static IReadOnlyList<string> GuiTexts { get { return GUI.LastPass; } }

        // What a button does: its handler runs as part of a frame, so a scene load it asks for waits for the frame's end.
        public static void Press(Action handler)
        {
            bool inFrame = Loop.InFrame;
            Loop.InFrame = true;
            try { handler(); }
            finally { Loop.InFrame = inFrame; }
        }

        // The player types text on the open on-screen keyboard and presses done; false when no keyboard is open.
        public static bool Type(string text) { return TouchScreenKeyboard.Type(text); }

        public static void Pause(bool paused) { Loop.Broadcast("OnApplicationPause", paused); }

        // The player quits: OnApplicationQuit to every live component, then PlayerPrefs are saved.
        public static void Quit()
        {
            Loop.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // What Application.internetReachability answers; the device going off or on the network is told to the game
        // by the connectivity plugin.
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

        // The static calls the game made to Android plugins, each as "class.method(arguments)", oldest first.
        public static IReadOnlyList<string> AndroidCalls { get { return AndroidJavaObject.calls; } }

        // Exceptions thrown by game callbacks (messages, coroutines, Invoke) that the loop caught and went on.
        public static IReadOnlyList<Exception> Errors { get { return Loop.Errors; } }

        public static void ClearErrors() { Loop.Errors.Clear(); }

        // The live root GameObjects of the scene (DontDestroyOnLoad ones included), in creation order.
        public static IReadOnlyList<GameObject> Roots
        {
            get { return Loop.Roots.FindAll(r => !r.destroyed).AsReadOnly(); }
        }

        // The component of that type the object holds, if any; unlike GetComponent, it never adds one to a placeholder.
        public static Component FindComponent(GameObject gameObject, Type type) { return gameObject.FindComponent(type); }

        // Called by Reset, for other stand-ins that keep static state tied to the scene.
        public static event Action Resetting;

        // For tests: everything goes at once without messages; pending invokes, coroutines, destroys, scene loads,
        // clicks and errors are dropped, Time starts again at 0, loaded resources are forgotten and PlayerPrefs are
        // read again from the current data folder. Registered scenes stay.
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

// Part of the host (namespace StandIn, not Unity API): the SDK stand-ins deliver their answers and events through
// it on the next frame, as the native SDKs do from their own threads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    internal sealed class SdkCallbacks : MonoBehaviour
    {
        static SdkCallbacks runner;
        static readonly Queue<Action> queue = new Queue<Action>();

        static SdkCallbacks() { Host.Resetting += queue.Clear; }

        internal static void Post(Action action)
        {
            if (!runner)
            {
                GameObject go = new GameObject("SdkCallbacks");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<SdkCallbacks>();
            }
            queue.Enqueue(action);
        }

        void Update()
        {
            for (int n = queue.Count; n > 0 && queue.Count > 0; n--) queue.Dequeue()();
        }
    }
}

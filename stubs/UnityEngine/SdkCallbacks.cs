// Part of the host (namespace StandIn): SDK stand-ins answer through it on the next frame, as native SDKs do.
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

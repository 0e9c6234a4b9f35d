// Stand-in for UnityEngine.Coroutine and what a coroutine can wait for (WaitForSeconds, AsyncOperation, ...).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Coroutine parent;       // a coroutine waiting for this one
        internal bool nested;            // started by a parent yielding an IEnumerator: stops with it
        internal bool done;              // finished or stopped
        internal object waitingFor;      // the value last yielded
        internal int yieldFrame;         // frame count when it yielded
        internal float resumeAt;         // game time when a WaitForSeconds ends
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }
}

// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke by method name; StandIn.Loop sends the messages.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Loop.CallForRoutine(this, methodName);
            return routine == null ? null : Loop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { Loop.StopCoroutine(this, routine); }
        public void StopCoroutine(string methodName) { Loop.StopCoroutine(this, methodName); }
        public void StopAllCoroutines() { Loop.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Loop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Loop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Loop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Loop.IsInvoking(this, methodName); }
    }
}

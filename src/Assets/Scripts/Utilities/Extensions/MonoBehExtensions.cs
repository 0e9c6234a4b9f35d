/*
 * Lets callers pass a method delegate to Unity's string-based Invoke and coroutine calls: each
 * wrapper takes only the delegate's method name and forwards it, so the named method is looked up
 * on the given behaviour and the string-based rules apply. The Re- and Restart variants cancel or
 * stop everything of that name first, so earlier scheduled calls or running coroutines of that
 * name are dropped before the new one starts.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehExtensions
{
    public delegate void Task();
    public delegate IEnumerator CoroutineTask();

    public static void Invoke(this MonoBehaviour behaviour, Task task, float delay)
    {
        // Only the method name is used; the delegate's target object is ignored, and Unity looks
        // the name up on this behaviour.
        behaviour.Invoke(task.Method.Name, delay);
    }

    public static void CancelInvoke(this MonoBehaviour behaviour, Task task)
    {
        behaviour.CancelInvoke(task.Method.Name);
    }

    public static void Reinvoke(this MonoBehaviour behaviour, Task task, float delay)
    {
        behaviour.CancelInvoke(task.Method.Name);
        behaviour.Invoke(task.Method.Name, delay);
    }

    public static void ReinvokeRepeating(this MonoBehaviour behaviour, Task task, float delay, float rate)
    {
        behaviour.CancelInvoke(task.Method.Name);
        behaviour.InvokeRepeating(task.Method.Name, delay, rate);
    }

    public static Coroutine RestartCoroutine(this MonoBehaviour behaviour, CoroutineTask task)
    {
        // Stopping first makes repeated calls restart the coroutine rather than run copies side by
        // side.
        behaviour.StopCoroutine(task.Method.Name);
        return behaviour.StartCoroutine(task.Method.Name);
    }

    public static void InvokeRepeating(this MonoBehaviour behaviour, Task task, float delay, float rate)
    {
        behaviour.InvokeRepeating(task.Method.Name, delay, rate);
    }

    // Started by the task's name, so that StopCoroutine(task) can stop it.
    public static Coroutine StartCoroutine(this MonoBehaviour behaviour, CoroutineTask task)
    {
        return behaviour.StartCoroutine(task.Method.Name);
    }

    public static void StopCoroutine(this MonoBehaviour behaviour, CoroutineTask task)
    {
        behaviour.StopCoroutine(task.Method.Name);
    }
}

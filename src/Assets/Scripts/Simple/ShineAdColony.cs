/*
 * Repeatedly sweeps the material's _Progress from 1.4 toward 0 over shineTime, sets it to -0.4,
 * then restarts after 3 seconds unless stop is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShineAdColony : MonoBehaviour {

    public float shineTime;
    public bool stop = false;
    public bool started = false;

    private float val;

    public void StartShining()
    {
        StartCoroutine("StartShiningCoroutine");
        if (!started)
        {
            started = true;
        }
    }

    public void StopShining()
    {
        // Cancels only a pending restart; a sweep already running still finishes.
        CancelInvoke("StartShining");
    }

    private IEnumerator StartShiningCoroutine()
    {
        float timePassed = 0.0f;

        while (timePassed < shineTime)
        {
            // E.g. with shineTime 2, at 0.5 seconds passed: 1.4 - 0.25*1.4 = 1.05.
            val = 1.4f - (timePassed / shineTime) * 1.4f;
            GetComponent<Renderer>().material.SetFloat("_Progress", val);

            timePassed += Time.deltaTime;
            yield return null;
        }
        GetComponent<Renderer>().material.SetFloat("_Progress", -0.4f);
        if (!stop)
        {
            Invoke("StartShining", 3.0f);
        }
    }
}

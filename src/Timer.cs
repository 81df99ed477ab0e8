using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Timer : MonoBehaviour {
    public bool isRunning = false;
    public bool repeat = false;
    /// <summary>
    /// if true and repeat is also true, the timer will start with a given offset.
    /// </summary>
    [HideWhenFalse("repeat")]
    public bool randomTimeOffset = false;

    public float defaultTime = 1.0f;

    public UnityEvent onTimerEnd;

    // counts the stops, so a timing whose end event stopped or restarted the timer schedules nothing more
    private int stops = 0;

    void Start () {
        if (isRunning)
        {
            StartTimer(defaultTime);
        }
	}

    public void StartTimer()
    {
        StartTimer(defaultTime);
    }
    
    public void StartTimer(float time) {
        if (isRunning)
        {
            StopTimer(false);
        }
        isRunning = true;
        StartCoroutine(Timing(time));
    }

    /// <summary>
    /// With randomTimeOffset each wait gets up to defaultTime extra, drawn again on every repeat,
    /// not only on the first run.
    /// </summary>
    IEnumerator Timing(float time) {
        int stopsAtStart = stops;
        float waitTime = time;
        if(randomTimeOffset)
        {
            waitTime += defaultTime * Random.value;
        }

        yield return new WaitForSeconds(waitTime);
        if(onTimerEnd != null)
        {
            onTimerEnd.Invoke();
        }
        if(stops != stopsAtStart)
        {
            yield break;
        }
        if(!repeat)
        {
            isRunning = false;
        }
        else
        {
            StartCoroutine(Timing(time));
        }
    }

    public void StopTimer(bool endWithInvoke)
    {
        isRunning = false;
        stops++;

        // Also stops any other coroutine on this component; a stopped timer with endWithInvoke
        // still fires onTimerEnd once.
        StopAllCoroutines();

        if(endWithInvoke)
        {
            if (onTimerEnd != null) onTimerEnd.Invoke();
        }
    }
}

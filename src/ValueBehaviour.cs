/*
 * Base class that holds one float value, which other components read through GetCurrentValue;
 * subclasses may override that method. The property setter copies the old value into
 * lastCurrentValue, so every assignment overwrites it, even one that repeats the same value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;



public class ValueBehaviour : MonoBehaviour {
    [System.Serializable]
    public class SendValueEvent : UnityEvent<float>
    {
        /// <summary>
        /// Checks only persistent listeners. The target is matched by substring of its ToString, so
        /// "Door" also matches a target named "DoorFrame".
        /// </summary>
        public bool HasListener(string className, string methodName)
        {
            for(int i = 0; i < GetPersistentEventCount(); i++)
            {
                if (GetPersistentTarget(i).ToString().Contains(className) && GetPersistentMethodName(i) == methodName)
                {
                    return true;
                }
            }
            return false;
        }
    }

    float _currentValue;
    [System.NonSerialized]
    public float lastCurrentValue;
    public float currentValue
    {
        get { return _currentValue; }
        set
        {
            lastCurrentValue = _currentValue;
            _currentValue = value;
        }
    }

    public virtual float GetCurrentValue()
    {
        return currentValue;
    }


    public void SetCurrentValueOnEndOfFrame(float val)
    {
        // Cancels every coroutine on this component, so only the latest pending value is applied.
        StopAllCoroutines();
        StartCoroutine(SetCurrentValOnEndOfFrame(val));
    }

    IEnumerator SetCurrentValOnEndOfFrame(float val)
    {
        yield return new WaitForEndOfFrame();
        currentValue = val;
    }
}

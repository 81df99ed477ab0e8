using UnityEngine;

public class ValueCollector : ValueBehaviour
{
    public float requiredTotal = 2f;
    public SendValueEvent onValueChange;

    public ValueBehaviour[] valueBehaviours;

    /// <summary>
    /// sums up the value of all ValueBehaviours and checks if it is equal to the requiredTotal value
    /// </summary>
    public void UpdateCurrentValue()
    {
        float total = 0f;
        foreach (ValueBehaviour receiver in valueBehaviours)
        {
            total += receiver.GetCurrentValue();
        }
        // Gives the share of requiredTotal reached, capped at 1, e.g. 1.5 of 2 gives 0.75; a
        // requiredTotal of zero divides by zero.
        currentValue = Mathf.Clamp01(total /requiredTotal);
        onValueChange.Invoke(currentValue);
    }
}

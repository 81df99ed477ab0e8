using UnityEngine;

public class Stretcher : ValueBehaviour
{
    /// <summary>
    /// if "automatic" equals true, this thing will just open and close: lerping from smallest to largest and vice versa.
    /// if automatic is false it will need to be provided with values from a ValueReceiver. In that case, loopTime refers to the time it takes to "stretch" from "smallest" to "largest"
    /// </summary>
    public bool automatic = true;
    /// <summary>
    /// Each value runs a full sine cycle, so loopTime 2 means two seconds from smallest to largest
    /// and back again.
    /// </summary>
    [HideWhenFalse("automatic")]
    public float loopTime = 2f;
    // multiplier for the looptime when swapping back
    float multiplier = 1f;

    /// <summary>
    /// the max "stretch" value for this Stetcher
    /// </summary>
    [HideWhenTrue("automatic")]
    public float stretchTime = 2f;

    /// <summary>
    /// the starting value of the y-Scale
    /// </summary>
    public float smallest = 1f;
    /// <summary>
    /// the ending value of the y-Scale
    /// </summary>
    public float largest = 2f;

    [HideWhenTrue("automatic")]
    public bool inertia;

    bool shouldUpdateValue;
    float direction;

    Vector3 lowest;
    Vector3 highest;

    [Range(0f, 1f)]
    public float offset;
    public bool randomOffset;

    void Awake()
    {
        // Only the y scale is stretched; x and z are taken once here and kept, so later changes to
        // them are overwritten.
        lowest = new Vector3(transform.localScale.x, smallest, transform.localScale.z);
        highest = new Vector3(transform.localScale.x, largest, transform.localScale.z);
    }

    void Start()
    {
        if (automatic)
        {
            if (offset > 0f)
            {
                this.currentValue = offset;
            }
            else if (randomOffset)
            {
                this.currentValue = Random.value;
            }
            // Maps currentValue 0..1 through a sine to 0..1 scale, e.g. 0 gives the midpoint, 0.25
            // the largest and 0.75 the smallest.
            transform.localScale = Vector3.Lerp(lowest, highest, Mathf.Sin(currentValue * Mathf.PI * 2f) * 0.5f + 0.5f);
        }
    }

    void Update()
    {
        if (automatic)
        {
            currentValue += Time.deltaTime * (1f / loopTime) * multiplier;
            if (currentValue > 1)
            {
                currentValue--;
            }
            transform.localScale = Vector3.Lerp(lowest, highest, Mathf.Sin(currentValue * Mathf.PI * 2f) * 0.5f + 0.5f);
        }
        else
        {
            // With inertia on, the scale keeps moving after input stops, decaying by 0.9 per frame
            // until the direction drops below 0.01.
            if (shouldUpdateValue || inertia && direction != 0f)
            {
                // The value is read before the scale changes, so it lags one frame behind; largest
                // equal to smallest divides by zero.
                currentValue = (transform.localScale.y - smallest) / (largest - smallest);
                transform.localScale = new Vector3(transform.localScale.x,
                    Mathf.Clamp(transform.localScale.y + (direction * (1f / stretchTime) * Time.deltaTime), smallest, largest),
                    transform.localScale.z);

                if(inertia)
                {
                    direction *= 0.9f;
                    if(Mathf.Abs(direction) < 0.01f) direction = 0f;
                }

                shouldUpdateValue = false;
            }
        }
    }

    public void SetScale(float scale)
    {
        this.transform.localScale = Vector3.Lerp(lowest, highest, scale);
        currentValue = scale;
    }

    /// <summary>
    /// set the multiplier of the looptime of this stretcher
    /// </summary>
    /// <param name="mult"></param>
    public void SetMultiplier(float mult)
    {
        multiplier = mult;
    }

    public void ChangeSize(float direction)
    {
        this.direction = direction;
        shouldUpdateValue = true;
    }
}

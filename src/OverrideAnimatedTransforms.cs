using UnityEngine;

/// <summary>
/// Holds chosen parts of an animated figure at their own local place, turn or size: applied after
/// the Animator has moved them each frame, so a figure can share an animation yet keep its parts
/// where it needs them.
/// </summary>
public class OverrideAnimatedTransforms : MonoBehaviour
{
    [System.Serializable]
    public class TransformOverride
    {
        public Transform target;
        public bool overridePosition = true;
        public Vector3 localPosition;
        public bool overrideRotation = false;
        public Vector3 localEulerAngles;
        public bool overrideScale = false;
        public Vector3 localScale = Vector3.one;
    }

    public TransformOverride[] overrides = new TransformOverride[0];

    void LateUpdate()
    {
        foreach (TransformOverride o in overrides)
        {
            if (o == null || o.target == null)
            {
                continue;
            }
            if (o.overridePosition)
            {
                o.target.localPosition = o.localPosition;
            }
            if (o.overrideRotation)
            {
                o.target.localRotation = Quaternion.Euler(o.localEulerAngles);
            }
            if (o.overrideScale)
            {
                o.target.localScale = o.localScale;
            }
        }
    }
}

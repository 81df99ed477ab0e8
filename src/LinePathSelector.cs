using UnityEngine;

/// <summary>
/// Sits at the end of a path and redirects a CharacterWalkerRedirectable arriving there onto the
/// next path (and its selector), so it walks on instead of turning.
/// </summary>
public class LinePathSelector : MonoBehaviour
{
    public LinePathSelector nextSelector;
    public LinePath nextPath;

    public void SetNextSelector(LinePathSelector selector, LinePath path)
    {
        nextSelector = selector;
        nextPath = path;
    }

    /// <summary>
    /// Without a next path the walker ends its path as usual. Otherwise it takes the next path and
    /// selector and heads away from the end of that path nearest to it.
    /// </summary>
    public void ArrivedAtEnd(CharacterWalkerRedirectable walker)
    {
        if (nextPath == null)
        {
            return;
        }

        walker.path = nextPath;
        walker.currentSelector = nextSelector;

        Vector2 position = walker.transform.position;
        float toLower = (nextPath.lowerPointWorldSpace - position).magnitude;
        float toHigher = (nextPath.higherPointWorldSpace - position).magnitude;
        walker.speed = toLower <= toHigher ? Mathf.Abs(walker.speed) : -Mathf.Abs(walker.speed);
        walker.walkingForward = walker.speed > 0f;

        // Skips the walker's own turn, jump or stop for this end.
        walker.walkAfterEndInvoke = true;
        walker.UpdateAnimation();
    }
}

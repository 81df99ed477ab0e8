using UnityEngine;

/// <summary>
/// Value behaviour that determins if there is at least one sprite renderer on the checked sorting layer inside the check bounds of this.
/// If one is detected, the value is 0, if not its 1;
/// </summary>
public class VisibilityCheck : ValueBehaviour
{
    /// <summary>
    /// the renderer this thing checks, if there is something inside the bounds. Needs to be on the same sorting layer to reveive the correct value.
    /// </summary>
    public SpriteRenderer[] renderersToCheck;
    /// <summary>
    /// the bounds to check in local space.
    /// </summary>
    public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one * 0.05f);

    public override float GetCurrentValue()
    {
        CheckSpritesStillExist();
        // With no renderers left to check, the spot counts as clear and gives 1.
        if (renderersToCheck == null || renderersToCheck.Length == 0) return 1f;

        Bounds worldspaceBounds = localBounds;
        worldspaceBounds.center = transform.position + localBounds.center;
        // Checks against the sorting layer of the first renderer only; the others need the same
        // layer to be compared correctly.
        SpriteRenderer[] result = MiniatureTools.LevelTools.GetOverlappingSpritesByBounds(worldspaceBounds, renderersToCheck, renderersToCheck[0].sortingLayerID);

        if (result == null || result.Length == 0) return 1f;

        return 0f;
    }

    /// <summary>
    /// Drops destroyed renderers so the overlap check never gets null entries; the array shrinks by
    /// the number removed.
    /// </summary>
    void CheckSpritesStillExist()
    {
        if (renderersToCheck == null || renderersToCheck.Length ==0)
        {
            return;
        }
        int destroyedItems = 0;
        foreach(SpriteRenderer sr in renderersToCheck)
        {
            if(sr == null)
            {
                destroyedItems++;
            }
        }

        if(destroyedItems > 0)
        {
            SpriteRenderer[] newItems = new SpriteRenderer[renderersToCheck.Length - destroyedItems];
            
            int j = 0;
            for (var i = 0; i < renderersToCheck.Length; i++){
                if(renderersToCheck[i] == null)
                {
                    continue;
                }
                newItems[j] = renderersToCheck[i];
                j++;
            }

            this.renderersToCheck= newItems;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Draws the box the check uses: at the position plus localBounds.center.
        Gizmos.DrawWireCube(transform.position + localBounds.center, localBounds.size);
    }
}

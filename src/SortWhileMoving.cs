/*
 * Updates the sprite sort order in every LateUpdate. With relative renderers set, it places this
 * sprite just behind (push) or just in front of whichever of them overlap it. Otherwise it falls
 * back to general depth sorting through LevelTools. Characters use LevelTools' character helpers
 * instead of the single renderer, and a CharacterWalker, if present, is notified after each pass.
 */
using UnityEngine;

public class SortWhileMoving : MonoBehaviour {
    [Header("Optional:")]
    public SpriteRenderer[] relativeToRenderers;
    public bool relativePush;
    private SpriteRenderer spriteRenderer;
    private Character character;
    private CharacterWalker walker;
    private SpriteRenderer[] tmpOverlappingRenderers;
    private int tmpSortOrder = int.MaxValue;

    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        character = GetComponent<Character>();
        walker = GetComponent<CharacterWalker>();
    }

    public void SetRenderers(SpriteRenderer[] renderers, bool push) {
        relativeToRenderers = renderers;
        relativePush = push;
    }
	
	void LateUpdate () {
        // relativeToRenderers must not be null; an empty array selects plain depth sorting.
        if (relativeToRenderers.Length > 0) {
            // Starting from the opposite extreme means the first overlap replaces it; push looks
            // for the lowest order, the other mode for the highest.
            tmpSortOrder = relativePush ? int.MaxValue : -int.MaxValue;
            if (character != null) {
                tmpOverlappingRenderers = MiniatureTools.LevelTools.GetOverlappingSprites(character, relativeToRenderers);
            }
            else {
                tmpOverlappingRenderers = MiniatureTools.LevelTools.GetOverlappingSprites(spriteRenderer, relativeToRenderers);
            }
            foreach(var r in tmpOverlappingRenderers) {
                // && binds tighter than ||, so each side is the test for one mode.
                if(relativePush && r.sortingOrder <= tmpSortOrder || !relativePush && r.sortingOrder >= tmpSortOrder) {
                    tmpSortOrder = r.sortingOrder;
                }
            }

            // A value still at its extreme means nothing overlapped, so the order is left as it
            // was.
            if (tmpSortOrder != int.MaxValue && tmpSortOrder != -int.MaxValue) {
                if (character != null) {
                    // Characters go 5 below when pushed and single sprites 1 below, and both go 1
                    // above otherwise; e.g. a lowest overlap of 10 gives a character 5.
                    MiniatureTools.LevelTools.SetCharacterSortOrder(character, relativePush ? tmpSortOrder - 5 : tmpSortOrder + 1);
                }
                else {
                    spriteRenderer.sortingOrder = relativePush ? tmpSortOrder - 1 : tmpSortOrder + 1;
                }
            }
        }
        else if (character != null) {
            MiniatureTools.LevelTools.SortCharacterDepth(character);
        }
        else {
            MiniatureTools.LevelTools.SortDepth(spriteRenderer);
        }

        if (walker != null) {
            walker.OnSort();
        }
	}

}

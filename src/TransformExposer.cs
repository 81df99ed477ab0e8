/*
 * Exposes simple transform and sprite operations as public one-argument methods, so events can
 * move, rotate, reparent, show, hide or flip the object. The position changes are relative offsets
 * in world space, not absolute positions.
 */
using UnityEngine;

public class TransformExposer : MonoBehaviour {
    SpriteRenderer spriteRenderer;

    public void ChangePositionX(float x)
    {
        transform.Translate(Vector3.right * x, Space.World);
    }

    public void ChangePositionY(float y)
    {
        transform.Translate(Vector3.up * y, Space.World);
    }

    public void ChangeRotationZ(float change)
    {
        // change is a fraction of a full turn, so 0.25 rotates the object 90 degrees about Z.
        transform.Rotate(Vector3.forward, change * 360f);
    }

    public void SetParent(Transform t)
    {
        transform.SetParent(t);
    }

    public void CopyPosition(Transform t)
    {
        transform.position = t.position;
    }

    public void ToggleSpriteRenderers(bool active)
    {

        // By default this skips renderers on inactive children, so those renderers are left
        // unchanged.
        SpriteRenderer[] spriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer sr in spriteRenderers)
        {
            sr.enabled = active;
        }
    }

    public void ToggleGameObjectActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void ToggleSpriteFlipX()
    {
        // Fetched once on the first flip and reused; only this object's own renderer is flipped.
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        spriteRenderer.flipX = !spriteRenderer.flipX;
    }
}

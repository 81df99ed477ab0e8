using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Simulates a 3-state button. The trigger can hide and show the button, and provide visual feedback to the player when 
/// the player is about to trigger or has triggered an input available. 
/// </summary>
public class TriggerButton : TriggerBehaviour
{
    public UnityEvent OnButtonPress;
    public bool invokeOnDown;

    public bool triggerWhileHolding;

    public bool hasCooldown;

    [HideWhenFalse("hasCooldown")]
    public float cooldown = 1;
    float pressDownTime;

    bool waitForCooldown;

    public Vector2 pressDeltaForChildren = Vector2.zero;

    public Sprite pressedSprite;
    SpriteRenderer spriteRenderer;
    Sprite unpressedSprite;
    protected bool isHeld;

    public Sound soundOnDown = new Sound( "Click01" );
    public Sound soundOnUp = new Sound( "Click02" );


    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            unpressedSprite = spriteRenderer.sprite;
        }
    }


    public override bool TriggerDown()
    {
        if (waitForCooldown)
        {
            return false;
        }

        isHeld = true;
        pressDownTime = Time.time;
        SetVisuals(true);

        if (invokeOnDown)
        {
            OnButtonPress.Invoke();
        }

        soundOnDown.PlayInWorld( transform.position );
        return true;
    }


    public override bool TriggerUp()
    {
        if (!isHeld)
        {
            return false;
        }

        isHeld = false;

        // Releasing before the cooldown ends defers the press until Update sees the cooldown has
        // passed.
        if (hasCooldown && Time.time < pressDownTime + cooldown) // if cooldown didn't finish, we initiate cooldown completion (in update)
        {
            waitForCooldown = true;
            return false;
        }
        else if (!hasCooldown || Time.time > pressDownTime + cooldown) // trigger anim, if cooldown is finished OR no cooldown exists
        {
            if (!invokeOnDown)
            {
                OnButtonPress.Invoke();
            }

            SetVisuals(false);
            soundOnUp.PlayInWorld( transform.position );
        }

        return true;
    }


    void Update()
    {
        if (isHeld && triggerWhileHolding)
        {
            // Fires every frame while held, along with any press on down or on release.
            OnButtonPress.Invoke();
        }

        // when all intervened events end, complete cooldown and trigger animation for press-release!
        if (waitForCooldown && Time.time > pressDownTime + cooldown)
        {
            waitForCooldown = false;

            if (!invokeOnDown)
            {
                OnButtonPress.Invoke();
            }

            SetVisuals(false);
            soundOnUp.PlayInWorld( transform.position );
        }
    }


    void SetVisuals(bool pressed)
    {
        if (spriteRenderer != null && pressedSprite != null)
        {
            spriteRenderer.sprite = pressed ? pressedSprite : unpressedSprite;
        }

        if (pressDeltaForChildren != Vector2.zero) // move child buttons,
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (pressed)
                {
                    // Children shift on press and shift back on release; an unpaired call leaves
                    // them offset.
                    transform.GetChild(i).position += (Vector3)pressDeltaForChildren;
                }
                else
                {
                    transform.GetChild(i).position -= (Vector3)pressDeltaForChildren;
                }
            }
        }
    }


    public void CompleteCooldown()
    {
        // Moves the press time back so the cooldown check passes immediately for any non-negative
        // Time.time.
        pressDownTime = -cooldown;
    }
}

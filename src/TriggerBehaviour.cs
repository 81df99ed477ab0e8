using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Triggers various forms of interaction events, and can be customized or extended uppon.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public abstract class TriggerBehaviour : ValueBehaviour
{
    // requirements must be met before a trigger should function!
    [System.NonSerialized]
    public List<InteractionRequirement> requirements = new List<InteractionRequirement>();


    /// <summary>
    /// Check all requirements to see if the Trigger has been (partially or completely) met. Requirements that are
    /// fulfilled, will be removed from the list of requirements. When no requirements are left, fulfilment status can 
    /// always be retrieved from here!
    /// </summary>
    public bool RequirementsMet()
    {
        // basic case: there are no requirements!
        if (requirements.Count == 0)
        {
            return true;
        }

        // needs to satisfy requirements from end to front, requirements can then be removed when fulfilled!
        for (int i = requirements.Count - 1; i >= 0; i--)
        {
            // when the requirement has already been met, it's gone and shoudn't count!
            if (requirements[i] == null)
            {
                requirements.RemoveAt(i);
                continue;
            }

            // if one of the requirements isn't met, the entire evaluation for all requirements returns false!
            if (!requirements[i].IsMet())
            {
                return false;
            }
        }
        // if there are no requirements left to evaluate, we can conclude that requirements have been met!
        return true;
    }


    /// <summary>
    /// Initiates whatever logic was implemented to trigger this interaction.
    /// </summary>
    /// <returns>boolean indicating whether the interaction was triggered</returns>
    public virtual bool TriggerUp()
    {
        return false;
    }


    /// <summary>
    /// Returns true if a transient interaction is applied (if this behaviour holds interaction beyond the moment of touch up).
    /// </summary>
    public virtual bool TriggerDown()
    {
        return false;
    }


    /// <summary>
    /// Triggers an event based on a quick tap!
    /// </summary>
    public virtual bool TriggerQuickTap()
    {
        return false;
    }

    /// <summary>
    /// Initiates whatever logic was implemented to stop whatever effect the trigger started
    /// </summary>
    /// <returns>boolean indicating whether the interaction is untriggered</returns>
    public virtual bool Untrigger()
    {
        return false;
    }


    /// <summary>
    /// Simulates an interaction for Trigger events that required this!
    /// </summary>
    public void SimulateTriggerUp()
    {
        TriggerUp();
    }


    /// <summary>
    /// Simulates an interaction for Trigger events that required this!
    /// </summary>
    public void SimulateTriggerDown()
    {
        TriggerDown();
    }


    /// <summary>
    /// Simulates an interaction for Trigger events that required this!
    /// </summary>
    public void SimulateTriggerQuickTap()
    {
        TriggerQuickTap();
    }


    public virtual void Reset()
    {
        ResetColliderIfNecessary();
    }


    protected void ResetColliderIfNecessary()
    {
        // The collider is only resized when this is the only trigger on the object, so multiple
        // triggers cannot overwrite each other.
        if (GetComponents<TriggerBehaviour>().Length == 1)
        {
            if (GetComponent<PolygonCollider2D>() != null) // we want to be able to trigger events outside a Trigger object's Polygon Collider2D. 
                                                           // In that case, set the box collider size to tiny!
            {
                GetComponent<BoxCollider2D>().size = Vector2.one * 0.01f;
            }
            else // default case
            {
                GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
                if (GetComponent<Character>() != null) // lift collider to full height for characters with scaled colliders
                {
                    GetComponent<BoxCollider2D>().offset = Vector2.up * 0.17f;
                }
            }
        }
    }


    public void EnableAfterUpdate()
    {
        // A zero delay Invoke runs the change on a later frame, not inside the current update.
        Invoke("DoEnable", 0f);
    }


    public void DisableAfterUpdate()
    {
        Invoke("DoDisable", 0f);
    }


    void DoEnable()
    {
        enabled = true;
    }


    void DoDisable()
    {
        enabled = false;
    }
}

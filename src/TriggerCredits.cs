using UnityEngine;

/// <summary>
/// The trigger on each credits figure: a quick tap shows its name and role in a CreditsCircle,
/// one circle at a time.
/// </summary>
public class TriggerCredits : TriggerBehaviour
{
    /// <summary>
    /// A role's name is its term under "Interface/", e.g. "Interface/Programming".
    /// </summary>
    public enum CreditsType { Design, Art, Animation, Programming, Music, Sound, Production, Testing, Translation, Thanks }

    /// <summary>
    /// The person's name; the object's name when left empty.
    /// </summary>
    public string creditName;
    public CreditsType role;

    [System.NonSerialized] public Character character;
    /// <summary>
    /// The circle showing for this figure, set and cleared by CreditsCircle.
    /// </summary>
    [System.NonSerialized] public CreditsCircle circle;
    private BoxCollider2D boxCollider;

    public Vector3 localCenter
    {
        get
        {
            if (boxCollider == null) boxCollider = GetComponent<BoxCollider2D>();
            return boxCollider.offset;
        }
    }

    void Awake()
    {
        character = GetComponent<Character>();
    }

    public string GetName()
    {
        return string.IsNullOrEmpty(creditName) ? name : creditName;
    }

    public string GetRole()
    {
        return role.ToString();
    }

    public override bool TriggerQuickTap()
    {
        // While a circle shows for this figure, another tap makes no second one.
        if (circle == null)
        {
            CreditsFeedback.Show(this);
        }
        return true;
    }
}

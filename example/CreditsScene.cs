using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The "Menu-Credits" scene: the credit figures standing about (each a character that names its
/// person and role when tapped, with its own sound), the interface that shuffles them, the circle
/// that shows a name and role, and a button back to the menu.
/// </summary>
public static class CreditsScene
{
    /// <summary>The figures: person, role, tap sound, place.</summary>
    public static readonly (string name, TriggerCredits.CreditsType role, string sound, Vector2 place)[] credits =
    {
        ("Ada", TriggerCredits.CreditsType.Design, "Hallo", new Vector2(-4.5f, 1.5f)),
        ("Bram", TriggerCredits.CreditsType.Art, "Laugh", new Vector2(0f, 1.5f)),
        ("Cleo", TriggerCredits.CreditsType.Programming, "Whistle", new Vector2(4.5f, 1.5f)),
        ("Dirk", TriggerCredits.CreditsType.Music, "Hum", new Vector2(-4.5f, -1.5f)),
        ("Eva", TriggerCredits.CreditsType.Sound, "Cough", new Vector2(0f, -1.5f)),
        ("Finn", TriggerCredits.CreditsType.Thanks, "Cheer", new Vector2(4.5f, -1.5f)),
    };

    public static void Build()
    {
        Common.MainCamera();
        Common.Fade();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject managers = Common.Obj("Managers");
        managers.AddComponent<InteractionManager>().tapSmoke = TapSmoke();

        Transform figures = Common.Obj("Credits").transform;
        foreach (var credit in credits)
        {
            CreditFigure(figures, credit.name, credit.role, credit.sound, credit.place);
        }

        RectTransform canvas = Common.Canvas("Credits Canvas");
        CreditsInterface menu = canvas.gameObject.AddComponent<CreditsInterface>();
        foreach (var credit in credits)
        {
            menu.possibleSounds.Add(new Sound(credit.sound));
        }

        CreditsFeedback feedback = Common.Stretch("CreditsFeedback", canvas).gameObject.AddComponent<CreditsFeedback>();
        feedback.canvasRect = canvas;
        feedback.creditsCirclePrefab = CirclePrefab();

        RectTransform back = Common.Button("Back", canvas, new Vector2(200, 100), menu.BackToMenu).GetComponent<RectTransform>();
        back.anchorMin = back.anchorMax = new Vector2(0, 1);
        back.anchoredPosition = new Vector2(120, -70);
        Common.Label("Label", back, new Vector2(200, 100)).gameObject.AddComponent<I2.Loc.Localize>().mTerm = "Interface/Back";
    }

    /// <summary>
    /// A figure built from parts as the levels' characters are, sorted as CharacterWalker.OnSort
    /// keeps them around the body, with the trigger and the tap sound the credits interface swaps.
    /// </summary>
    static void CreditFigure(Transform parent, string person, TriggerCredits.CreditsType role, string sound, Vector2 place)
    {
        GameObject go = Common.Obj(person, parent, place);
        Character character = go.AddComponent<Character>();
        character.body = Part("Body", go.transform, new Vector2(0, 0.2f), new Vector2(0.4f, 0.5f), 0);
        character.head = Part("Head", go.transform, new Vector2(0, 0.6f), new Vector2(0.35f, 0.35f), 1);
        character.armL = Part("ArmL", go.transform, new Vector2(-0.25f, 0.2f), new Vector2(0.1f, 0.4f), -1);
        character.armR = Part("ArmR", go.transform, new Vector2(0.25f, 0.2f), new Vector2(0.1f, 0.4f), -1);
        character.legL = Part("LegL", go.transform, new Vector2(-0.1f, -0.25f), new Vector2(0.12f, 0.4f), -1);
        character.legR = Part("LegR", go.transform, new Vector2(0.1f, -0.25f), new Vector2(0.12f, 0.4f), -2);
        go.AddComponent<Animator>();

        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.7f, 1.2f);
        box.offset = new Vector2(0, 0.17f);
        TriggerCredits trigger = go.AddComponent<TriggerCredits>();
        trigger.creditName = person;
        trigger.role = role;
        go.AddComponent<TriggerSoundQuickTap>().soundOnQuickTap = new Sound(sound);
    }

    static SpriteRenderer Part(string name, Transform parent, Vector2 place, Vector2 size, int order)
    {
        SpriteRenderer part = Common.Figure(name, parent, place, size.x, size.y);
        part.sortingOrder = order;
        return part;
    }

    /// <summary>
    /// The circle shown over a tapped figure: a panel placed over the figure, holding the circle,
    /// the spot for the figure's copy, and the name and role panels below it. Nothing in it catches
    /// taps, so the figure under it can still be tapped.
    /// </summary>
    static GameObject CirclePrefab()
    {
        GameObject prefab = Host.Prefab("CreditsCircle");
        RectTransform root = prefab.AddComponent<RectTransform>();
        root.anchorMin = Vector2.zero;
        root.anchorMax = Vector2.one;
        root.sizeDelta = Vector2.zero;
        CreditsCircle circle = prefab.AddComponent<CreditsCircle>();

        circle.panelToPosition = Common.Ui("Panel", root, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), Vector2.zero);
        circle.circleTransform = Common.Picture("Circle", circle.panelToPosition, new Vector2(240, 240)).rectTransform;
        circle.characterLocator = Common.Ui("CharacterLocator", circle.panelToPosition, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), Vector2.zero);

        Image name = Common.Picture("NamePanel", circle.panelToPosition, new Vector2(300, 40));
        circle.namePanel = name.rectTransform;
        circle.targetName = Common.Label("Name", circle.namePanel, new Vector2(300, 40));

        Image role = Common.Picture("RolePanel", circle.panelToPosition, new Vector2(300, 30));
        circle.rolePanel = role.rectTransform;
        Text roleText = Common.Label("Role", circle.rolePanel, new Vector2(300, 30));
        circle.targetRole = roleText.gameObject.AddComponent<I2.Loc.Localize>();

        foreach (Graphic graphic in prefab.GetComponentsInChildren<Graphic>(true))
        {
            graphic.raycastTarget = false;
        }
        return prefab;
    }

    /// <summary>The puff shown where a tap hits nothing.</summary>
    static GameObject TapSmoke()
    {
        GameObject smoke = Host.Prefab("TapSmoke");
        smoke.AddComponent<SpriteRenderer>().sprite = Common.Sprite(0.5f, 0.5f);
        return smoke;
    }
}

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
        managers.AddComponent<InteractionManager>().tapSmoke = Common.TapSmoke();

        Transform figures = Common.Obj("Credits").transform;
        foreach (var credit in credits)
        {
            // a character with the trigger and the tap sound the credits interface swaps
            GameObject go = Common.Person(credit.name, figures, credit.place).gameObject;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.7f, 1.2f);
            box.offset = new Vector2(0, 0.17f);
            TriggerCredits trigger = go.AddComponent<TriggerCredits>();
            trigger.creditName = credit.name;
            trigger.role = credit.role;
            go.AddComponent<TriggerSoundQuickTap>().soundOnQuickTap = new Sound(credit.sound);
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
        Common.Term("Label", back, new Vector2(200, 100), "Interface/Back");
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

        circle.panelToPosition = Common.Centred("Panel", root, Vector2.zero);
        circle.circleTransform = Common.Picture("Circle", circle.panelToPosition, new Vector2(240, 240)).rectTransform;
        circle.characterLocator = Common.Centred("CharacterLocator", circle.panelToPosition, Vector2.zero);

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
}

/*
 * Builds the two menu scenes out of code, each with a camera, a fade and an event system.
 * LevelSelection fills a LevelSelectionInterface with everything it drives: state sprites, header,
 * a scroller of level buttons grouped per theme, a footer and the settings panel. InBetween reads
 * LevelManager.loadInBetween once and wires its Yes and No buttons straight to the level manager.
 * Named sets a sprite's name in place so it can be assigned inline.
 */
using MiniatureTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// The menus: the level selection ("Menu-LevelSelection"), with a button per level grouped by
/// theme in its snapping scroller, and the in-between menu ("Menu-InBetween") that a queued
/// detour (LevelManager.loadInBetween) passes through.
/// </summary>
public static class MenuScenes
{
    public static void LevelSelection()
    {
        Common.MainCamera();
        Common.Fade();
        // Without an EventSystem in the scene, the buttons and scroller receive no pointer or
        // navigation events.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        RectTransform canvas = Common.Canvas("Menu Canvas");
        LevelSelectionInterface menu = canvas.gameObject.AddComponent<LevelSelectionInterface>();
        // Each state sprite is passed through Named, which renames that same sprite and returns
        // it.
        menu.levelLock = Named(Common.Sprite(1.6f, 1.6f), "LevelLock");
        menu.levelAvailable = Named(Common.Sprite(1.6f, 1.6f), "LevelAvailable");
        menu.levelInProgress = Named(Common.Sprite(1.6f, 1.6f), "LevelInProgress");
        menu.levelDone = Named(Common.Sprite(1.6f, 1.6f), "LevelDone");

        menu.header = Common.Centred("Header", canvas, new Vector2(1200, 160));
        Common.Label("Title", menu.header, new Vector2(1200, 160), "Choose a level");

        // The scroller's rect is its viewport; its picture catches the drags.
        RectTransform viewport = Common.Ui("Levels", canvas, new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(0, 440));
        viewport.gameObject.AddComponent<Image>().color = Color.clear;
        ScrollViewSnappable scroller = viewport.gameObject.AddComponent<ScrollViewSnappable>();
        scroller.window = Common.Stretch("Window", viewport);
        scroller.content = Common.Centred("Content", viewport, new Vector2(0, 400));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(scroller.content.gameObject, 100, TextAnchor.MiddleCenter, true, true);
        // With the layout group, the content grows to its children's preferred width, so it spans
        // every theme set and the scroller can move across them.
        scroller.content.gameObject.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        menu.scroller = scroller;

        // One set per theme, the scroller's children; the buttons in it are named after their levels.
        string[] themeNames = { "Forest", "DryLands", "City", "Snow", "Factory" };
        int[][] themes = { LevelManager.themeForest, LevelManager.themeDryLands, LevelManager.themeCity, LevelManager.themeSnow, LevelManager.themeFactory };
        for (int t = 0; t < themes.Length; t++)
        {
            RectTransform set = Common.Centred(themeNames[t], scroller.content, new Vector2(0, 400));
            InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(set.gameObject, 20, TextAnchor.MiddleCenter, false, false, false, false);
            // The theme arrays hold indices into LevelManager.levelSequence; a button's label is
            // the index plus one, so index 0 shows "1".
            foreach (int index in themes[t])
            {
                Button button = Common.Button(LevelManager.levelSequence[index], set, new Vector2(160, 160));
                button.gameObject.AddComponent<LevelSelectionButton>().stateImage = button.GetComponent<Image>();
                Common.Label("Number", button.transform, new Vector2(160, 160), (index + 1).ToString()).raycastTarget = false;
                // Only the first button of the first theme that has any levels becomes the first
                // selected; later buttons leave it unchanged.
                if (menu.levelSelectionFirstSelected == null)
                {
                    menu.levelSelectionFirstSelected = button.gameObject;
                }
            }
        }

        menu.footer = Common.Centred("Footer", canvas, new Vector2(1200, 160));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(menu.footer.gameObject, 40, TextAnchor.MiddleCenter, false, false, false, false);
        Common.LabelledButton("Options", menu.footer, "Interface/Options", menu.ToggleSettingsPanel);
        Button subscribe = Common.Button("Subscribe", menu.footer, new Vector2(300, 70), menu.OpenSubscribeForm);
        // The subscribe button's onClick also gets PlayButtonSound, as a persistent listener.
        UnityEventTools.AddPersistentListener(subscribe.onClick, menu.PlayButtonSound);
        Common.Label("Label", subscribe.transform, new Vector2(300, 70), "Get news of new levels").raycastTarget = false;
        // The Quit button is created and labelled in one statement; the label ignores raycasts so
        // clicks reach the button.
        Common.Label("Label", Common.Button("Quit", menu.footer, new Vector2(300, 70), menu.QuitGame).transform, new Vector2(300, 70), "Quit").raycastTarget = false;

        // The panel's object and its volume slider are handed to the menu as settingsPanel and
        // settingsFirstSelected.
        SettingsPanel settings = Common.Settings(canvas);
        menu.settingsPanel = settings.gameObject;
        menu.settingsFirstSelected = settings.volumeSlider.gameObject;
    }

    /// <summary>
    /// The detour's menu. No script of the game drives it, so its buttons call the level manager
    /// directly: the first does what the detour asks (sign up, rate, quit), both continue to the
    /// level the detour stood before.
    /// </summary>
    public static void InBetween()
    {
        Common.MainCamera();
        Common.Fade();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        RectTransform canvas = Common.Canvas("InBetween Canvas");

        // The reason is copied once when the scene is built; the Yes listener uses this copy, so
        // later changes to loadInBetween don't affect it.
        string reason = LevelManager.loadInBetween;
        // Any value other than "Signup" or "Rate", "Quit" included, shows the leave message.
        string message = reason == "Signup" ? "Sign up for news of new levels?" : reason == "Rate" ? "Enjoying the game? Please rate it!" : "Leave the game?";
        Common.Label("Message", canvas, new Vector2(1200, 200), message);

        Button yes = Common.Button("Yes", canvas, new Vector2(300, 80));
        ((RectTransform)yes.transform).anchoredPosition = new Vector2(-200, -200);
        Common.Term("Label", yes.transform, new Vector2(300, 80), "Interface/Yes");
        yes.onClick.AddListener(() =>
        {
            // Quitting fades out and ends the game without going on to the level.
            if (reason == "Quit")
            {
                ScreenFade.FadeInAndQuitGame();
                return;
            }
            if (reason == "Signup")
            {
                Application.OpenURL("https://game.example/subscribe");
                // Signup records a flag and Rate records the running version, after opening their
                // pages.
                PlayerPrefs.SetInt("Subscribed", 1);
            }
            else if (reason == "Rate")
            {
                Application.OpenURL("https://game.example/rate");
                PlayerPrefs.SetString("RatedGame", Application.version);
            }
            // Signup, Rate and any other reason that isn't "Quit" continue to the waiting level.
            LevelManager.LoadLevelAfterInBetween();
        });

        Button no = Common.Button("No", canvas, new Vector2(300, 80));
        ((RectTransform)no.transform).anchoredPosition = new Vector2(200, -200);
        Common.Term("Label", no.transform, new Vector2(300, 80), "Interface/No");
        // No skips the detour's action and only continues.
        no.onClick.AddListener(LevelManager.LoadLevelAfterInBetween);
    }

    static Sprite Named(Sprite sprite, string name)
    {
        sprite.name = name;
        return sprite;
    }
}

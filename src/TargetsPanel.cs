/*
 * Builds a scrollable strip of target previews, one per Findable in listOrder, and places the
 * whole panel along the bottom, left or right edge. The edge comes from a PlayerPrefs choice,
 * adjusted on phones for orientation. PositionTargetsPanel re-anchors the panel, its background
 * and the scroll content. It also moves the TargetInfo popup, swaps horizontal and vertical layout
 * groups, and resizes the Options and LevelProgress entries, keeping the same entry centered
 * before and after. Start subscribes DetermineTargetPanelPosition to orientation changes and
 * OnDestroy removes it. A coroutine started from Start waits two seconds, centers a chosen entry
 * and animates the panel in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MiniatureTools;
using UnityEngine.SceneManagement;

public class TargetsPanel : MonoBehaviour {

   /// <summary>
   /// Awake assigns this, so it refers to the most recently awakened panel.
   /// </summary>
   public static TargetsPanel instance;

	public GameObject targetPreviewPrefab;
	public RectTransform previewContainer;

	private ScrollViewSnappable scroller;

   public RectTransform windowPanel;
   public AnimatableInterfacePanel animatablePanel;
   public GameObject optionsButtonLabel;
   public GameObject optionsButtonCog;
   /// <summary>
   /// Not serialized, so each run starts at Bottom, the enum's first value. Because
   /// PositionTargetsPanel returns early when asked for the current position, a first call with
   /// Bottom changes no layout, so the scene must already be laid out for Bottom.
   /// </summary>
   [System.NonSerialized] public PanelPosition currentTargetsPanelPosition;

   public enum PanelPosition { Bottom, Left, Right };

   void Awake () {
      instance = this;
   }
   void Start () {

      scroller = GetComponent<ScrollViewSnappable>();

      // - Setup the find objects
      if (Findable.LevelHasTargets()) {

         // Sorting by listOrder fixes the order in which previews are appended, which is also the
         // order WaitAndPopInterface walks to find the first unfound target.
         var targets = Findable.targets.OrderBy(f => f.listOrder).ToList();
         for (var i = 0; i < targets.Count; i++) {
            AddPreviewToContainer(targets[i]);
         }
         // Requires at least two children in the content. The child at index 1 is moved behind
         // everything, including the previews just added. WaitAndPopInterface's choice of child 1
         // or the second-to-last child depends on this order.
         scroller.content.GetChild(1).SetAsLastSibling();

         // Custom target sets skip the saved-findable check against the current level.
         if (LevelManager.targetSet != Findable.Set.Custom) {

            SaveGame.VerifyFindables(LevelManager.CurrentLevel());

         }
      } 

      if (Sett.ings && !Sett.ings.hideInterface) {
         // The interface pops in unless LevelResources exists and sets noInterface; a missing
         // LevelResources counts as wanting the interface.
         if (LevelResources.instance == null || (LevelResources.instance != null && !LevelResources.instance.noInterface)) {
            StartCoroutine(WaitAndPopInterface());
         }
      }

     // Runs after the previews exist, so the chosen layout is applied to them too.
     DetermineTargetPanelPosition();

   ApplicationManager.onOrientationChange.AddListener(DetermineTargetPanelPosition);

   }

   void Update () {

      // Debug shortcuts: Return cycles Bottom, Left, Right, then back to Bottom without writing
      // PlayerPrefs, so the next orientation change restores the saved position.
      if (Sett.ings && Sett.ings.enableDebugShortkeys) {
          if (Input.GetKeyDown(KeyCode.Return)) {
             if (currentTargetsPanelPosition == PanelPosition.Bottom) {
                PositionTargetsPanel(PanelPosition.Left);
             } else if (currentTargetsPanelPosition == PanelPosition.Left) {
                PositionTargetsPanel(PanelPosition.Right);
             } else if (currentTargetsPanelPosition == PanelPosition.Right) {
                PositionTargetsPanel(PanelPosition.Bottom);
             }
          }
          if (Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.LeftControl)) {
             // Ctrl+H toggles the hideInterface flag; hiding also closes the TargetInfo popup so
             // it does not stay on screen without its panel.
             if (Sett.ings.hideInterface) {
                Sett.ings.hideInterface = false;
                animatablePanel.AnimateIn();
             } else {
                Sett.ings.hideInterface = true;
                animatablePanel.AnimateOut();
                TargetInfo.instance.Close();
             }
         }
      }

   }

	void AddPreviewToContainer (Findable findable) {
		var preview = Instantiate(targetPreviewPrefab) as GameObject;
		// Passing false keeps the prefab's local layout values instead of preserving its world
		// position under the new parent.
		preview.transform.SetParent(previewContainer, false);
		var tPreview = preview.GetComponent<TargetPreview>();
		tPreview.SetFindable(findable);

	}

   public void FindTarget (Findable findable) {

      // If findable.interfacePreview is null, it means that the findable wasn't added to the interface...
      if (!findable.interfacePreview) {
         Debug.LogWarning("This findable wasn't added to the interface, for some reason...");
         return;
      }

      scroller.AnimateTo(findable.interfacePreview.rectTransform);

   }

   /// <summary>
   /// Writes Bottom as the stored choice when none exists, then adjusts only the returned value.
   /// Examples: a phone in landscape with Bottom stored gets Right, and a phone in portrait with
   /// Left or Right stored gets Bottom. Tablets and non-mobile platforms get the stored value
   /// unchanged.
   /// </summary>
   public static PanelPosition GetWantedPanelPosition () {
      if (!PlayerPrefs.HasKey("TargetsPanelPosition")) PlayerPrefs.SetInt("TargetsPanelPosition", (int)PanelPosition.Bottom);
      var pos = (PanelPosition)PlayerPrefs.GetInt("TargetsPanelPosition", (int)PanelPosition.Bottom);

      // On MOBILE and NOT TABLET, if position is Bottom, need to change when landscape
      if (Application.isMobilePlatform && !ApplicationManager.isTablet) {
         if (ApplicationManager.isLandscape && pos == PanelPosition.Bottom) {
            pos = PanelPosition.Right;
         }
         if (!ApplicationManager.isLandscape) {
            if (pos == PanelPosition.Left || pos == PanelPosition.Right) {
               pos = PanelPosition.Bottom;
            }
         }
      }
      return pos;
   }

   public void DetermineTargetPanelPosition () {
      var wantedPosition = GetWantedPanelPosition();
      PositionTargetsPanel(wantedPosition);
   }

   /// <summary>
   /// Rebuilds the layout for one edge. It captures the centered entry first, sets panel,
   /// background and animation endpoints per side, then applies the shared side settings and the
   /// TargetInfo popup and button sizes. Last it forces a canvas update and re-centers the captured
   /// entry.
   /// </summary>
   public void PositionTargetsPanel (PanelPosition newPosition) {

      if (newPosition == currentTargetsPanelPosition) {
         return;
      }

      currentTargetsPanelPosition = newPosition;

      // Captured before any anchors or layout groups change, because afterwards the entry nearest
      // the center would no longer be the one the player was looking at.
      var rectClosest = scroller.GetRectClosestToCenter();
      scroller.SetTo(rectClosest);

      var rect = GetComponent<RectTransform>();

      var mainContentSizeFitter = scroller.content.GetComponent<ContentSizeFitter>();
      var mainCoentHorizontalLayoutGroup = scroller.content.GetComponent<HorizontalLayoutGroup>();
      var mainContentVerticalLayoutGroup = scroller.content.GetComponent<VerticalLayoutGroup>();

      var panelAnimatableInterfacePanel = GetComponent<AnimatableInterfacePanel>();

      var panelBackground = transform.Find("Background") as RectTransform;

      switch (newPosition) {
      case PanelPosition.Bottom:

            // Bottom: spans the full width along the bottom edge with a height of 200 units.
            rect.anchorMin = new Vector2(0f, 0f);
            rect.anchorMax = new Vector2(1f, 0f);
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = new Vector2(0, 200);

            panelBackground.offsetMin = new Vector2(-100, -400); // x & y of bottom-left corner, relative to the center of the anchor
            panelBackground.offsetMax = new Vector2(100, 0); // x & y of upper-right corner, relative to the center of the anchor

            // The two endpoints mirror per side: Bottom uses y −210 and 100, Left x −210 and 100,
            // Right x 210 and −100.
            panelAnimatableInterfacePanel.positionAtZero = new Vector2(0, -210);
            panelAnimatableInterfacePanel.positionAtOne = new Vector2(0, 100);

            scroller.content.anchorMin = new Vector2(0.5f, 0f);
            scroller.content.anchorMax = new Vector2(0.5f, 1f);

            scroller.content.offsetMin = scroller.content.offsetMax = Vector2.zero;

            mainContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            mainContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

            // Swaps only when the opposite group is present. DestroyImmediate is needed because a
            // deferred Destroy would still leave the old group attached when the new one is added,
            // and Unity allows one layout group per object.
            if (mainContentVerticalLayoutGroup != null) {
               DestroyImmediate(mainContentVerticalLayoutGroup);
               InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(scroller.content.gameObject, 0, TextAnchor.MiddleCenter, true, true, false, false);
            }

            scroller.scrollHorizontally = true;

         break;
      case PanelPosition.Left:

            // Left: full height along the left edge, 200 units wide; Right below mirrors this from
            // the right edge.
            rect.anchorMin = new Vector2(0f, 0f);
            rect.anchorMax = new Vector2(0f, 1f);
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = new Vector2(200, 0);

            panelBackground.offsetMin = new Vector2(-400, -100); // x & y of bottom-left corner, relative to the center of the anchor
            panelBackground.offsetMax = new Vector2(0, 100); // x & y of upper-right corner, relative to the center of the anchor

            panelAnimatableInterfacePanel.positionAtZero = new Vector2(-210, 0);
            panelAnimatableInterfacePanel.positionAtOne = new Vector2(100, 0);

         break;
      case PanelPosition.Right:

            rect.anchorMin = new Vector2(1f, 0f);
            rect.anchorMax = new Vector2(1f, 1f);
            rect.offsetMin = new Vector2(-200, 0);
            rect.offsetMax = Vector2.zero;

            panelBackground.offsetMin = new Vector2(0, -100); // x & y of bottom-left corner, relative to the center of the anchor
            panelBackground.offsetMax = new Vector2(400, 100); // x & y of upper-right corner, relative to the center of the anchor

            panelAnimatableInterfacePanel.positionAtZero = new Vector2(210, 0);
            panelAnimatableInterfacePanel.positionAtOne = new Vector2(-100, 0);

         break;
      }

      // Left and Right share this setup: content centered vertically, sized to its preferred
      // height, stacked in a vertical group and scrolled vertically.
      if (newPosition != PanelPosition.Bottom) {

         scroller.content.anchorMin = new Vector2(0f, 0.5f);
         scroller.content.anchorMax = new Vector2(1f, 0.5f);

         scroller.content.offsetMin = scroller.content.offsetMax = Vector2.zero;

         mainContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
         mainContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

         if (mainCoentHorizontalLayoutGroup != null) {
            DestroyImmediate(mainCoentHorizontalLayoutGroup);
            InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(scroller.content.gameObject, 0, TextAnchor.MiddleCenter, true, true, false, false);
         }

         scroller.scrollHorizontally = false;

      }

      // A panel that is not fully at its one position and not mid-animation is snapped to its
      // current animatable position, so it adopts the new side's endpoints. For example, a hidden
      // panel switched from Bottom to Left moves to the left-hand hidden spot.
      if (!panelAnimatableInterfacePanel.isAtOne && !panelAnimatableInterfacePanel.isAnimating) {
         panelAnimatableInterfacePanel.Set(panelAnimatableInterfacePanel.currentAnimatablePosition);
      }

      // TARGET INFO //

      var targetInfoRect = TargetInfo.instance.GetComponent<RectTransform>();
      var targetInfoHorizontalLayout = targetInfoRect.GetComponent<HorizontalLayoutGroup>();
      var targetInfoVerticalLayout = targetInfoRect.GetComponent<VerticalLayoutGroup>();

      // Expects the TargetInfo object to have a Background child holding an Arrow child; Find
      // returning null here would throw.
      var infoBackgroundObject = targetInfoRect.Find("Background").gameObject;
      var infoBackgroundHorizontalLayout = infoBackgroundObject.GetComponent<HorizontalLayoutGroup>();
      var infoBackgroundVerticalLayout = infoBackgroundObject.GetComponent<VerticalLayoutGroup>();
      var infoItemDirection = infoBackgroundObject.transform.Find("Arrow") as RectTransform;

      switch (newPosition) {
      case PanelPosition.Bottom:
            // The popup shares the panel's edge for pivot and anchor. The 217.5 offset puts it
            // 17.5 units beyond the panel's 200-unit thickness.
            targetInfoRect.pivot = new Vector2(.5f, 0f);

            targetInfoRect.anchorMax = targetInfoRect.anchorMin = new Vector2(.5f, 0f);
            targetInfoRect.anchoredPosition = new Vector2(0, 217.5f);

            // Bottom uses a horizontal outer group and a vertical background group with
            // 50/50/30/30 padding; the side branch below reverses both.
            if (targetInfoVerticalLayout != null) {
               DestroyImmediate(targetInfoVerticalLayout);
               InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(targetInfoRect.gameObject, 0, TextAnchor.LowerCenter, true, true, false, false);
            }
            if (infoBackgroundHorizontalLayout != null) {
               DestroyImmediate(infoBackgroundHorizontalLayout);
               infoBackgroundVerticalLayout = InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(infoBackgroundObject, 20, TextAnchor.LowerCenter, true, true, false, false) as VerticalLayoutGroup;
               infoBackgroundVerticalLayout.padding = new RectOffset(50, 50, 30, 30);
            }

            // The arrow sits on the popup edge facing the panel, 7 units outward. It is unrotated
            // at the bottom and turned −90 or 90 degrees for Left and Right.
            infoItemDirection.anchorMax = infoItemDirection.anchorMin = new Vector2(.5f, 0f);
            infoItemDirection.anchoredPosition = new Vector2(0, -7);
            infoItemDirection.rotation = Quaternion.identity;

         break;
      case PanelPosition.Left:
            targetInfoRect.pivot = new Vector2(0f, .5f);

            targetInfoRect.anchorMax = targetInfoRect.anchorMin = new Vector2(0f, .5f);
            targetInfoRect.anchoredPosition = new Vector2(217.5f, 0f);

            infoItemDirection.anchorMax = infoItemDirection.anchorMin = new Vector2(0f, .5f);
            infoItemDirection.anchoredPosition = new Vector2(-7, 0);
            infoItemDirection.rotation = Quaternion.Euler(0f, 0f, -90f);
         break;
      case PanelPosition.Right:
            targetInfoRect.pivot = new Vector2(1f, .5f);

            targetInfoRect.anchorMax = targetInfoRect.anchorMin = new Vector2(1f, .5f);
            targetInfoRect.anchoredPosition = new Vector2(-217.5f, 0f);

            infoItemDirection.anchorMax = infoItemDirection.anchorMin = new Vector2(1f, .5f);
            infoItemDirection.anchoredPosition = new Vector2(7, 0);
            infoItemDirection.rotation = Quaternion.Euler(0f, 0f, 90f);
         break;
      }

      // Aligns the popup's children toward the panel's side, MiddleLeft for Left and MiddleRight
      // for Right.
      if (newPosition != PanelPosition.Bottom) {

         if (targetInfoHorizontalLayout != null) {
            DestroyImmediate(targetInfoHorizontalLayout);
            targetInfoVerticalLayout = InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(TargetInfo.instance.gameObject, 0, TextAnchor.MiddleCenter, true, true, false, false) as VerticalLayoutGroup;
         }

         targetInfoVerticalLayout.childAlignment = (newPosition == PanelPosition.Left) ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;

         if (infoBackgroundVerticalLayout != null) {
            DestroyImmediate(infoBackgroundVerticalLayout);
            infoBackgroundHorizontalLayout = InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(infoBackgroundObject, 20, TextAnchor.MiddleCenter, true, true, false, false) as HorizontalLayoutGroup;
            infoBackgroundHorizontalLayout.padding = new RectOffset(50, 50, 30, 30);
         }

         infoBackgroundHorizontalLayout.childAlignment = (newPosition == PanelPosition.Left) ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;

      }

      // Change Buttons
      var optionsElement = scroller.content.Find("Options").GetComponent<LayoutElement>();
      // On the bottom, Options shows its text label at 250 by 200. At the sides it shrinks to 150
      // by 150 and shows the cog instead.
      if (newPosition == PanelPosition.Bottom) {
         optionsElement.minWidth = 250;
         optionsElement.minHeight = 200;
         optionsButtonCog.SetActive(false);
         optionsButtonLabel.SetActive(true);
      } else {
         optionsElement.minWidth = 150;
         optionsElement.minHeight = 150;
         optionsButtonCog.SetActive(true);
         optionsButtonLabel.SetActive(false);
      }

      var progressElement = scroller.content.Find("LevelProgress").GetComponent<LayoutElement>();
      if (newPosition == PanelPosition.Bottom) {
         progressElement.minWidth = 250;
         progressElement.minHeight = 200;
      } else {
         progressElement.minWidth = 150;
         progressElement.minHeight = 150;
      }

      // Forces the layout to recalculate now, so SetTo measures the captured entry at its new size
      // and position rather than the old ones.
      Canvas.ForceUpdateCanvases();
      scroller.SetTo(rectClosest);

   }

   public void PlaySoundForRect (RectTransform rect) {
      // A preview plays its findable's foundSound; any other rect, LevelProgressPanel included,
      // plays the "Toot" sound.
      var target = rect.GetComponent<TargetPreview>();
      if (target) {
         SoundManager.PlayInterfaceSound(target.connectedFindable.foundSound);
         return;
      } 
      var levelProgress = rect.GetComponent<LevelProgressPanel>();
      if (levelProgress) {
         SoundManager.PlayInterfaceSound(new Sound("Toot", true));
         return;
      } 
      SoundManager.PlayInterfaceSound(new Sound("Toot", true));
      return;
   }

   public void PlayHapticIfAvailable () {
      MobileVibrate.Tap();
   }

   /// <summary>
   /// Chooses which entry to center after a two-second delay. With nothing found yet it uses child
   /// 1. With some found it uses the first unfound target in listOrder. Otherwise it uses
   /// childCount − 2 when the level has targets, else childCount − 1. For example, five children in
   /// a level with targets give index 3.
   /// </summary>
   IEnumerator WaitAndPopInterface () {

      yield return new WaitForSeconds(2f);

      RectTransform centeredRect = null;
      // If it's the first time the player got to the level
      if (Findable.FoundCount() == 0) {
         centeredRect = scroller.content.transform.GetChild(1) as RectTransform;
      } else if (!Findable.AllFound()) {
         var targets = Findable.targets.OrderBy(f => f.listOrder).ToList();
         for (var i = 0; i < targets.Count; i++) {
            if (!targets[i].wasFound) {
               centeredRect = targets[i].interfacePreview.rectTransform;
               break;
            }
         }
      } else {
         var numElements = (Findable.LevelHasTargets()) ? scroller.content.transform.childCount - 2 : scroller.content.transform.childCount - 1;
         centeredRect = scroller.content.transform.GetChild(numElements) as RectTransform;
      }

      scroller.SetTo(centeredRect);

      animatablePanel.AnimateIn();

      // Waits the panel's animation duration plus 0.1 s, so OnRectCentered fires only after the
      // panel has come in.
      yield return new WaitForSeconds(animatablePanel.animationDuration + .1f);

      // Fires OnRectCentered only while targets remain unfound, or in a target-less level while
      // its challenge is not yet completed.
      if (Findable.LevelHasTargets()) {
         if (!Findable.AllFound()) {
            scroller.OnRectCentered.Invoke(centeredRect);
         }
      } else {
         if (!SaveGame.GetLevelChallengeCompleted(LevelManager.CurrentLevel())) {
            scroller.OnRectCentered.Invoke(centeredRect);
         }
      }

   }

   void OnDestroy () {
      // Removes the static listener so orientation changes do not call into a destroyed panel.
      ApplicationManager.onOrientationChange.RemoveListener(DetermineTargetPanelPosition);
   }

}

/*
 * Shows an on-screen badge for a found credits character: a circle, name and role panels, and a UI
 * copy of the character, all kept over the character's screen position. PlayFoundAnimation links
 * the badge to a TriggerCredits, fills in the texts and builds the interface copy. It then starts
 * two coroutines: one plays the flip-in, hold and flip-out sequence and then destroys the badge,
 * and the other repositions the badge at the end of every frame. LateUpdate also repositions it
 * while a character is linked. Positioning projects the character's centre through the main camera
 * into canvas coordinates, and sizing scales by the camera's orthographic size and aspect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsCircle : MonoBehaviour
{
    public RectTransform panelToPosition;

    public RectTransform namePanel;
    public Text targetName;
    public RectTransform rolePanel;
    public I2.Loc.Localize targetRole;
    public RectTransform circleTransform;
    public RectTransform characterLocator;

    private TriggerCredits connectedCharacter;
    private GameObject characterInInterface;

    /// <summary>
    /// While the character is inactive in the hierarchy, the last world point seen while it was
    /// active is used instead.
    /// </summary>
    private bool revertToLastKnownPosition = false;
    private Vector3 lastKnownPosition = Vector3.zero;

    private void LateUpdate()
    {
        if (this.connectedCharacter)
            UpdatePositionAndSize();
    }

    IEnumerator UpdatePositionAndSizeAfterInterface()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            UpdatePositionAndSize();
        }
    }

    public void PlayFoundAnimation(TriggerCredits trigger)
    {
        this.connectedCharacter = trigger;
        trigger.circle = this;
        // Seeded here so there is a fallback point even if the character is already inactive.
        this.lastKnownPosition = this.connectedCharacter.transform.TransformPoint(this.connectedCharacter.localCenter);

        this.targetName.text = this.connectedCharacter.GetName();
        this.targetRole.SetTerm("Interface/" + this.connectedCharacter.GetRole());
        this.characterInInterface = MiniatureTools.InterfaceTools.CreateInterfaceCredits(this.characterLocator, this.connectedCharacter);
        // Placed once right away, before either coroutine or LateUpdate runs.
        UpdatePositionAndSize();

        StartCoroutine(PlayFoundAnimationRoutine());
        StartCoroutine(UpdatePositionAndSizeAfterInterface());
    }

    IEnumerator PlayFoundAnimationRoutine()
    {
        // Rotating 90 degrees about X turns a panel edge-on, which hides it until it rotates back
        // to identity.
        var flat = Quaternion.Euler(90, 0, 0);

        this.namePanel.rotation = flat;
        this.rolePanel.rotation = flat;
        this.circleTransform.rotation = flat;

        yield return new WaitForEndOfFrame();

        // Timeline: the circle flips in over 0.5 s, and the panels start at 0.3 s. The badge then
        // holds for 3 s, the panels flip out, and the circle follows 0.1 s later. The waits add up
        // to 3.8 s plus one frame before the badge is destroyed.
        StartCoroutine(AnimateRectRotation(this.circleTransform, flat, Quaternion.identity, 0.5f));
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(AnimateRectRotation(this.namePanel, flat, Quaternion.identity, 0.3f));
        StartCoroutine(AnimateRectRotation(this.rolePanel, flat, Quaternion.identity, 0.3f));
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(AnimateRectRotation(this.namePanel, Quaternion.identity, flat, 0.3f));
        StartCoroutine(AnimateRectRotation(this.rolePanel, Quaternion.identity, flat, 0.3f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(AnimateRectRotation(this.circleTransform, Quaternion.identity, flat, 0.4f));
        StartCoroutine(AnimateRectRotation(this.characterInInterface.transform, this.characterInInterface.transform.rotation, flat, 0.3f));

        // The copy's animation is frozen while it flips away, but only when the trigger has a
        // character set.
        if (this.connectedCharacter.character != null)
        {
            this.characterInInterface.GetComponent<Animator>().enabled = false;
            OverrideAnimatedTransforms overrider = this.characterInInterface.GetComponent<OverrideAnimatedTransforms>();
            if (overrider != null)
            {
                overrider.enabled = false;
            }
        }

        yield return new WaitForSeconds(0.4f);

        // The link is cleared before destroying, so the trigger no longer refers to this badge.
        this.connectedCharacter.circle = null;
        Destroy(gameObject);
    }

    IEnumerator AnimateRectRotation(Transform rect, Quaternion from, Quaternion to, float length)
    {
        float animationTime = 0f;
        while (animationTime < 1f)
        {
            // SmoothStep is applied twice for a stronger ease at both ends. For example, at t =
            // 0.25 the first pass gives 0.156 and the second gives about 0.066.
            rect.rotation = Quaternion.Slerp(from, to,
                Mathf.SmoothStep(0f, 1f,
                Mathf.SmoothStep(0f, 1f,
                animationTime)));

            // Progress is deltaTime / length, so the loop ends once the accumulated time reaches
            // length. The exact target rotation is then set after the loop.
            animationTime += Time.deltaTime / length;

            yield return new WaitForEndOfFrame();
        }

        rect.rotation = to;
    }

    void UpdatePositionAndSize()
    {
        UpdatePosition();
        UpdateSizes();
    }

    void UpdatePosition()
    {
        if (!this.connectedCharacter.gameObject.activeInHierarchy)
        {
            this.revertToLastKnownPosition = true;
        }
        else
        {
            this.revertToLastKnownPosition = false;
        }

        Vector3 worldPoint = this.connectedCharacter.transform.TransformPoint(this.connectedCharacter.localCenter);
        if (this.revertToLastKnownPosition)
        {
            worldPoint = this.lastKnownPosition;
        }
        else
        {
            this.lastKnownPosition = worldPoint;
        }

        Vector3 viewPoint = Camera.main.WorldToViewportPoint(worldPoint);
        // Viewport coordinates run from 0 to 1 starting at the bottom-left. Subtracting 0.5 and
        // scaling by the canvas size gives an offset centred on zero; for example, viewport x 0.75
        // on a 1920-wide canvas gives 480.
        Vector3 panelPosition = new Vector3(CreditsFeedback.instance.canvasRect.sizeDelta.x * (viewPoint.x - 0.5f),
           CreditsFeedback.instance.canvasRect.sizeDelta.y * (viewPoint.y - 0.5f),
           0f);
        panelToPosition.anchoredPosition = panelPosition;
        // The copy is offset from characterLocator by the trigger's localCenter.
        this.characterInInterface.transform.position = this.characterLocator.position - this.connectedCharacter.localCenter;
    }

    void UpdateSizes()
    {
        // Worked example: with a reference width of 1920, targetDiameter is 240 and meterInPixels
        // is 0.9375. With orthographicSize 4 and aspect 16/9, ratio is 0.5625, which gives a 135
        // px circle and a name panel at about y = -58.5.
        float ageDenominator = 4;
        float referenceWidth = CanvasHelper.GetReferenceResolution().x;
        float targetDiameter = referenceWidth / 2 / ageDenominator;

        float meterInPixels = targetDiameter / 256f;
        // Aspects below 1 count as 1, so wider screens shrink the badge but portrait screens do
        // not enlarge it.
        float aspectRatio = Camera.main.aspect > 1 ? Camera.main.aspect : 1;
        float ratio = ageDenominator / Camera.main.orthographicSize / aspectRatio;
        this.circleTransform.sizeDelta = Vector2.one * ratio * targetDiameter;
        this.namePanel.anchoredPosition = new Vector2(0, -111 * ratio * meterInPixels);
        // The role panel sits a fixed 30 units above the name panel and is not scaled.
        this.rolePanel.anchoredPosition = this.namePanel.anchoredPosition + new Vector2(0, 30);

        this.characterInInterface.transform.localScale = Vector3.one * ratio * targetDiameter;
        this.characterInInterface.transform.position = this.characterLocator.position - this.connectedCharacter.localCenter;
    }
}

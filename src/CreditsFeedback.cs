/*
 * Keeps a static reference to the credits canvas and prefab, which is set in Awake. Show spawns a
 * CreditsCircle under it and starts the found animation for a given trigger.
 */
using UnityEngine;

public class CreditsFeedback : MonoBehaviour
{
    public static CreditsFeedback instance;

    public GameObject creditsCirclePrefab;
    public RectTransform canvasRect;

    void Awake()
    {
        CreditsFeedback.instance = this;
    }

    public static void Show(TriggerCredits trigger)
    {
        var go = Instantiate(CreditsFeedback.instance.creditsCirclePrefab);
        go.transform.SetParent(CreditsFeedback.instance.transform, false);
        go.GetComponent<CreditsCircle>().PlayFoundAnimation(trigger);
    }
}

/*
 * On Start, shuffles the scene's credits characters by swapping each trigger's position and
 * quick-tap sound with those of a randomly chosen trigger. BackToMenu loads the menu and plays an
 * interface sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CreditsInterface : MonoBehaviour
{
    #region credits
    private class CreditCharacter
    {
        public string name = string.Empty;
        public TriggerCredits.CreditsType role;
    }

    [Header("Credit character randomization")]
    public TextAsset creditNames;
    public GameObject characterPrefab;

    public float minDistBetweenCharacters;
    public float maxDistBetweenCharacters;

    public int startShuffleAmount = 100;

    public float initialRadius = 2f;
    public float radiusIncrement = 0.8f;
    public float randomRadiusOffset = 0.1f;
    #endregion

    [Header("Sound randomization")]
    public List<Sound> possibleSounds = new List<Sound>();

    public void Start()
    {
        var triggers = GameObject.FindObjectsOfType<TriggerCredits>();
        for (int i = 0; i < triggers.Length; i++)
        {
            var triggerA = triggers[i];
            // The integer overload of Random.Range excludes the upper bound, so every index is
            // valid. B can equal A, in which case the swap changes nothing.
            var triggerB = triggers[Random.Range(0, triggers.Length)];

            var triggerAPos = triggerA.transform.position;
            triggerA.transform.position = triggerB.transform.position;
            triggerB.transform.position = triggerAPos;

            // Position and sound are swapped together, so each sound stays at its location while
            // the characters move. Each trigger is expected to have a TriggerSoundQuickTap.
            var triggerASound = triggerA.GetComponent<TriggerSoundQuickTap>();
            var triggerBSound = triggerB.GetComponent<TriggerSoundQuickTap>();

            var triggerASoundContent = triggerASound.soundOnQuickTap;
            triggerASound.soundOnQuickTap = triggerBSound.soundOnQuickTap;
            triggerBSound.soundOnQuickTap = triggerASoundContent;
        }
    }

    void Update()
    {
    }

    public void BackToMenu()
    {
        LevelManager.LoadMenu();
		SoundManager.PlayInterfaceSound(new Sound("Toot", global:true));
    }
}

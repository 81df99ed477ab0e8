using UnityEngine;

/// <summary>
/// The in-game interface (the "Additive-InGame" scene): opens and closes its settings panel and
/// plays the interface's button and error sounds, the same ones the level selection menu plays.
/// </summary>
public class InGameInterface : MonoBehaviour
{
    public static InGameInterface instance;

    public GameObject settingsPanel;

    void Awake()
    {
        instance = this;
        settingsPanel.SetActive(false);
    }

    public void OpenSettings()
    {
        settingsPanel.SetActive(true);
        if (TvOSInterface.instance)
        {
            TvOSInterface.instance.SetSelectedSettings();
        }
    }

    public void CloseSettings()
    {
        settingsPanel.SetActive(false);
        if (TvOSInterface.instance)
        {
            TvOSInterface.instance.SetSelectedOptions();
        }
    }

    public void PlaySoundButton()
    {
        SoundManager.PlayInterfaceSound(new Sound("Toot"));
    }

    public void PlaySoundError()
    {
        SoundManager.PlayInterfaceSound(new Sound("Error"));
    }
}

/*
 * Runs the settings screen. A single volume value drives the music, sfx, UI and stinger buses and
 * is saved to PlayerPrefs. The resolution dropdown lists Screen.resolutions. The quality level is
 * saved and switches the main camera's post-processing on or off. A confirm panel guards the
 * achievement reset. Awake restores the volume and claims the static instance. Start fills the
 * dropdowns, applies the saved quality, creates the button-press sound and deactivates the object,
 * so the menu begins hidden until Open shows it.
 */
using FMOD;
using FMOD.Studio;
using FMODUnity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class settingsMenu : MonoBehaviour
{

    /// <summary>
    /// Filled in Start. SetResolution indexes this same array, so dropdown option i maps to
    /// resolutions[i].
    /// </summary>
    Resolution[] resolutions;
    public Dropdown resolutionDropdown;
    public Dropdown qualityDropDown;

    public GameObject settingsUI;
    public GameObject menuUI;

    public Toggle fullScreenToggle;

    float musicVolume = 1f;
    float sfxVolume = 1f;
    float masterVolume = 1f;

    Slider slider;

    Bus Music;
    Bus Sfx;
    Bus Stingers;
    Bus UI;
    Bus Master;

    public GeneralMsj gms;

    public GameObject ResetConfirmPanel;

    /// <summary>
    /// The first settingsMenu to wake keeps this reference, and any later one destroys its own
    /// object.
    /// </summary>
    public static settingsMenu instance;

    public FMOD.Studio.EventInstance ButtonNormalPress;

    private void Awake()
    {
        // The first Slider found among the children is used as the volume slider.
        slider = GetComponentInChildren<Slider>();

        Music = RuntimeManager.GetBus("bus:/Music");
        Sfx = RuntimeManager.GetBus("bus:/Sfx");
        Stingers = RuntimeManager.GetBus("bus:/Stingers");
        UI = RuntimeManager.GetBus("bus:/UI");

        // A saved volume is applied to every bus and placed on the slider without firing its
        // listeners, so restoring the value triggers no change callbacks.
        if (PlayerPrefs.HasKey("Volume"))
        {
            float volume = PlayerPrefs.GetFloat("Volume");


            musicVolume = volume;
            sfxVolume = volume;
            masterVolume = volume;

            Music.setVolume(musicVolume);
            Sfx.setVolume(sfxVolume);
            UI.setVolume(sfxVolume);
            Stingers.setVolume(sfxVolume);

            slider.SetValueWithoutNotify(volume);
        }
        else
        {
            musicVolume = 1f;
            sfxVolume = 1f;
            masterVolume = 1f;

            Music.setVolume(musicVolume);
            Sfx.setVolume(sfxVolume);
            UI.setVolume(sfxVolume);
            Stingers.setVolume(sfxVolume);
        }



        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);

        }

    }

    public void Open()
    {
        gameObject.SetActive(true);

        //Sonido
        ButtonNormalPress.start();
    }

    private void Start()
    {
        // STOP_MODE.IMMEDIATE cuts the events off without letting them fade out.
        if(ResetConfirmPanel != null)
        {
            ResetConfirmPanel.SetActive(false);

            Music.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
            Sfx.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);

        }

        
        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();

        int currentR = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            // Each option reads like "1920 x 1080 60". Several entries can share a size and differ
            // only in refresh rate.
            string option = resolutions[i].width + " x " + resolutions[i].height + " " + resolutions[i].refreshRate;
            options.Add(option);

            // The selected entry must match the current width, height and refresh rate. If none
            // matches, index 0 stays selected.
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                if (resolutions[i].refreshRate == Screen.currentResolution.refreshRate)
                {
                    currentR = i;
                }
                
            }
        }



        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentR;
        resolutionDropdown.RefreshShownValue();

        fullScreenToggle.isOn = Screen.fullScreen;


        //Quality
        if (PlayerPrefs.HasKey("QualityLvl"))
        {
            // setQuality also writes the level back to prefs and updates post-processing. Without
            // a saved level, only post-processing is matched to the current level.
            setQuality(PlayerPrefs.GetInt("QualityLvl"));
        }
        else
        {
            CheckQualityLevel();
        }

        ButtonNormalPress = RuntimeManager.CreateInstance("event:/UI/MainMenu/ButtonPress");



        // Alpha is set to 1 before the object is hidden, so the group is visible when it is later
        // activated.
        GetComponent<CanvasGroup>().alpha = 1;


        gameObject.SetActive(false);
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        ButtonNormalPress.release();
    }

    public void SetResolution(int resolutionIndex)
    {
        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        // resolutionIndex is the dropdown value and must lie within resolutions. The current
        // full-screen state is kept.
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }


    public void setQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);


        // This keeps the dropdown in step when the level is applied from saved prefs rather than
        // chosen by the user.
        qualityDropDown.value = qualityIndex;

        //lo guarda 
        PlayerPrefs.SetInt("QualityLvl", qualityIndex);
        PlayerPrefs.Save();

        CheckQualityLevel();

    }

    public void CheckQualityLevel()
    {
        //postprocessing
        PostProcessVolume theProcessVolume = Camera.main.GetComponent<PostProcessVolume>();

        // Levels 0 and 1 turn post-processing off and level 2 turns it on; any other level leaves
        // the volume as it was. Camera.main must carry a PostProcessVolume.
        switch (QualitySettings.GetQualityLevel())
        {

            case 0:
                theProcessVolume.enabled = false;
                break;

            case 1:
                theProcessVolume.enabled = false;
                break;

            case 2:
                theProcessVolume.enabled = true;
                break;


            default:
                break;
        }

    }

    public void setFullScreen(bool isFullScreen)
    {
        
        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        Screen.fullScreen = isFullScreen;

        // This keeps the toggle in step when the method is called from code rather than from the
        // toggle.
        fullScreenToggle.isOn = isFullScreen;

        
    }

    public void hideSettingsMenu()
    {
        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        settingsUI.SetActive(false);

        menuUI.SetActive(true);
    }

    /// <summary>
    /// One value sets the music, sfx, stinger and UI buses alike. FMOD bus volume is a linear
    /// multiplier, where 1 leaves the level unchanged. The value is saved under Volume so Awake can
    /// restore it.
    /// </summary>
    public void setVolume(float volume)
    {


        musicVolume = volume;
        sfxVolume = volume;
        masterVolume = volume;

        Music.setVolume(musicVolume);
        Sfx.setVolume(sfxVolume);
        Stingers.setVolume(sfxVolume);
        UI.setVolume(sfxVolume);

        PlayerPrefs.SetFloat("Volume", sfxVolume);
        PlayerPrefs.Save();
    }

    //Resetar Achievements
    public void ResetAchievementProgress()
    {
        ResetConfirmPanel.SetActive(false);

        resolutionDropdown.enabled = true;
        qualityDropDown.enabled = true;
        fullScreenToggle.enabled = true;


        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        // This is the confirm action of the panel opened by OpenResetConfirmPanel. The panel is
        // closed and the controls are re-enabled before the reset runs.
        AchievementsDatabase.instance.ResetAchievements();
    }

    public void OpenResetConfirmPanel()
    {
        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        ResetConfirmPanel.SetActive(true);

        // While the confirm panel is open, the dropdowns and toggle are disabled. Both the confirm
        // and the cancel paths turn them back on.
        resolutionDropdown.enabled = false;
        qualityDropDown.enabled = false;
        fullScreenToggle.enabled = false;

    }

    public void CloseResetConfirmPanel()
    {
        //Sound
        SoundManager.instance.Play(ButtonNormalPress);

        ResetConfirmPanel.SetActive(false);

        resolutionDropdown.enabled = true;
        qualityDropDown.enabled = true;
        fullScreenToggle.enabled = true;
    }

    //General Msj

    public void GeneralMessageWarning(string text)
    {
        // Forwards the warning text to the GeneralMsj assigned in the inspector.
        gms.ShowWarning(text);
    }


}

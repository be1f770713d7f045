/*
 * Connects the settings UI to audio, display, post-processing and gameplay flags, and stores them
 * in PlayerPrefs. Start registers the change handlers and builds the resolution list before
 * LoadData. Setting the controls there, together with UpdateAll, then runs every handler, so the
 * loaded values take effect at once. Each handler ends in SaveData, which ignores calls in the
 * first two seconds of a level, so that startup pass writes nothing back. Resolution changes go
 * through a coroutine and may show ResolutionTimer. RevertResolution and
 * SetResolutionDropdownValue let that timer undo or confirm the dropdown choice.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

//this script handles the settings menu, retuning user and vsync options to playerprefs
public class SettingsManager : MonoBehaviour
{
    static public bool FastStartOn = false;  // 是否开启Fast Start

    static public bool AutoEatOn = true;

    //reference script
    static public MouseMode theMouseMode = MouseMode.Simple;
    public Text mouseModeButtonText;
    int mouseButtonNumber = 0;

    //UI elements to store user settings on
    public Slider SFXSlider;
    public Slider MusicSlider;
    public Slider MasterSlider;
    public Dropdown resolutionDropdown;
    public Toggle grainToggle;
    public Toggle fullScreenToggle;
    public Toggle vsyncToggle;
    public Toggle autoEatToggle;

    public Toggle fastStartToggle;  // Fast Start Toggle

    public PostProcessingBehaviour theGrain; //this is stored on maincamera, under effects, and is the post processing systems
    public Image backgroundImage; //the background on actual settings menu

    // List of resolutions supported by the game
    List<Resolution> supportedResolutions = new List<Resolution>();

    //reference main music audio source, for music slider
    AudioSource musicAudio;

    //used to revert resolution in case user cancels
    Resolution previousResolution;

    //value used when revert resolution dropdown
    public int previousResolutionDropdownSelection; //this will be saved by script, and used by resolution popup to undo resolution dropdown

    /// <summary>
    /// Listeners must be in place before LoadData, so that setting the loaded values reaches the
    /// handlers.
    /// </summary>
    void Start()
    {
        SFXSlider.onValueChanged.AddListener(delegate { SFXSliderChanged(); });
        MusicSlider.onValueChanged.AddListener(delegate { MusicSliderChanged(); });
        MasterSlider.onValueChanged.AddListener(delegate { MasterSliderChanged(); });
        grainToggle.onValueChanged.AddListener(delegate { GrainToggleChanged(); });
        vsyncToggle.onValueChanged.AddListener(delegate { vSyncToggleChanged(); });
        resolutionDropdown.onValueChanged.AddListener(delegate { ResolutionChanged(); });
        autoEatToggle.onValueChanged.AddListener(delegate { AutoEatToggleChanged(); });

        fastStartToggle.onValueChanged.AddListener(delegate { FastStartToggleChanged(); });

        fullScreenToggle.onValueChanged.AddListener(delegate { fullScreenToggleChanged(); });

        // Reads the music source from MusicManager. MusicSliderChanged does nothing while this
        // reference is null.
        musicAudio = MusicManager.theMusicManager.theAudio;
        origMusicVolume = musicAudio.volume;
        // The dropdown options must exist before LoadData picks an index into them.
        PopulateResolutionsDropDown();

        LoadData();
        // Recorded after loading, so the restored choice counts as confirmed and ScreenChange
        // shows no timer for it.
        previousResolutionDropdownSelection = resolutionDropdown.value;
    }

    private void FastStartToggleChanged()
    {
        if (fastStartToggle.isOn)
        {
            FastStartOn = true;
        }
        else
        {
            FastStartOn = false;
        }
        SaveData();
    }

    /// <summary>
    /// Cycles 0, 1, 0, and so on. SetMouseMode turns any value other than 1 into Simple.
    /// </summary>
    public void MouseModeButton()
    {
        mouseButtonNumber++;
        if (mouseButtonNumber > 1)
        {
            mouseButtonNumber = 0;
        }

        SetMouseMode();
        SaveData();
    }

    void SetMouseMode()
    {
        switch (mouseButtonNumber)
        {
            default:
                theMouseMode = MouseMode.Simple;
                mouseModeButtonText.text = "简单";
                break;
            case 1:
                theMouseMode = MouseMode.RightClick_To_Move;
                mouseModeButtonText.text = "右键移动";
                break;
        }
    }

    void SFXSliderChanged()
    {
        GameManager.SFXVolume = SFXSlider.value;
        // Ambience plays at 89% of the SFX level, so a slider value of 0.5 gives 0.445.
        MusicManager.theMusicManager.currentAmbience.volume = 0.89f * GameManager.SFXVolume;
        SaveData();
    }

    float origMusicVolume = 0.5f;

    void MusicSliderChanged()
    {
        if (!musicAudio) { return; }
        // Stops every coroutine on the music manager before the new level is set.
        MusicManager.theMusicManager.StopAllCoroutines();
        GameManager.MusicVolume = MusicSlider.value;
        // In the first second of a level the value is only stored, not pushed to the music
        // manager.
        if (Time.timeSinceLevelLoad > 1f)
        {
            MusicManager.theMusicManager.SetMusicVolume(GameManager.MusicVolume);
        }
        SaveData();
    }

    void MasterSliderChanged()
    {
        AudioListener.volume = MasterSlider.value;
        SaveData();
    }

    /// <summary>
    /// Keeps modes at least 480 high and at least 60 Hz. Dropdown index i matches
    /// supportedResolutions[i], and the saved setting relies on that.
    /// </summary>
    void PopulateResolutionsDropDown()
    {
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (Screen.resolutions[i].height >= 480 && Screen.resolutions[i].refreshRate >= 60)
            {
                supportedResolutions.Add(Screen.resolutions[i]);
            }
        }

        List<string> resolutionList = new List<string>();
        for (int i = 0; i < supportedResolutions.Count; i++)
        {
            resolutionList.Add(supportedResolutions[i].ToString());
        }

        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(resolutionList);
    }

    /// <summary>
    /// Builds a fallback size that is used only when the dropdown index is past the end of the
    /// list. The fallback is 1920x1080 if that size is listed, otherwise the first listed mode at
    /// least 1280x720. If there is no such mode, 1920x1080 is kept anyway.
    /// </summary>
    void ResolutionChanged()
    {
        //check if native resolution is supported
        bool nativeRotionFound = false;

        for (int i = 0; i < supportedResolutions.Count; i++)
        {
            if (supportedResolutions[i].width == 1920 && supportedResolutions[i].height == 1080)
            {
                nativeRotionFound = true;
            }
        }

        int width = 1920;
        int height = 1080;

        if (!nativeRotionFound)
        {
            //find highest resolution, closest to 720
            for (int i = 0; i < supportedResolutions.Count; i++)
            {
                if (supportedResolutions[i].height >= 720 && supportedResolutions[i].width >= 1280)
                {
                    width = supportedResolutions[i].width;
                    height = supportedResolutions[i].height;
                    break;
                }
            }
        }

        // Captured before the switch so that ScreenChange can tell whether the resolution really
        // changed.
        previousResolution = Screen.currentResolution;

        Resolution r = new Resolution();
        r.width = width;
        r.height = height;

        if (resolutionDropdown.value < supportedResolutions.Count)
        {
            r = supportedResolutions[resolutionDropdown.value];
        }

        // Starts the coroutine only when the size differs from the current one, so picking the
        // current mode does nothing but save.
        if (r.width != Screen.currentResolution.width || r.height != Screen.currentResolution.height)
        {
            StartCoroutine(ScreenChange(r.width, r.height, Screen.fullScreen));
        }

        SaveData();
    }

    /// <summary>
    /// The stored selection equals the new value, so the timer check in ScreenChange fails and no
    /// second prompt appears.
    /// </summary>
    public void RevertResolution()
    {
        //revert the resolution dropdown without triggering revert popup
        resolutionDropdown.value = previousResolutionDropdownSelection;
    }

    //seemingly the safe way to have full screen after resolution change, as borderless window does not work
    IEnumerator ScreenChange(int w, int h, bool fullscreen)
    {
        // Sets fullscreen first, waits two frames, then sets the size while keeping the current
        // fullscreen mode. One more frame passes before the result is read.
        Screen.fullScreen = fullscreen;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Screen.SetResolution(w, h, Screen.fullScreenMode);
        yield return new WaitForEndOfFrame();
        {
            Resolution newResolution = Screen.currentResolution;
            if (newResolution.width != previousResolution.width || Screen.currentResolution.height != previousResolution.height)
            {
                // Shows the timer only if the size really changed, the level has run over 3
                // seconds, and the dropdown differs from the last confirmed choice. A restore
                // during startup therefore never prompts.
                if (ResolutionTimer.instance && Time.timeSinceLevelLoad > 3f && resolutionDropdown.value != previousResolutionDropdownSelection)
                {
                    ResolutionTimer.instance.ShowResolutionTimer();
                }
            }
        }
    }

    public void SetResolutionDropdownValue(int value)
    {
        //used to set the resolution dropdown back without triggering a resolution changed event
        resolutionDropdown.value = value;
        // Marks this value as confirmed, so a later ScreenChange check treats it as accepted.
        previousResolutionDropdownSelection = value;
    }

    void GrainToggleChanged()
    {
        if (!theGrain)
        {
            // Looks up the camera effect when it was not assigned. If none exists, the toggle only
            // saves.
            theGrain = FindObjectOfType<PostProcessingBehaviour>();
        }
        if (grainToggle.isOn)
        {
            if (theGrain) { theGrain.enabled = true; }
        }
        else
        {
            if (theGrain) { theGrain.enabled = false; }
        }
        SaveData();
    }

    void AutoEatToggleChanged()
    {
        if (autoEatToggle.isOn)
        {
            AutoEatOn = true;
        }
        else { AutoEatOn = false; }
        SaveData();
    }

    void fullScreenToggleChanged()
    {
        // Acts only when the toggle and the real screen state disagree. On uses exclusive
        // fullscreen, off uses a window.
        if (fullScreenToggle.isOn && !Screen.fullScreen)
        {
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
            Screen.fullScreen = true;
        }
        else if (Screen.fullScreen == true && !fullScreenToggle.isOn)
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
            Screen.fullScreen = false;
        }
        SaveData();
    }


    void vSyncToggleChanged()
    {
        if (vsyncToggle.isOn)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        SaveData();
    }

    public void SaveData()
    {
        // Skips writes during the first two seconds of a level, which covers the handler calls
        // made by LoadData and UpdateAll.
        if (Time.timeSinceLevelLoad < 2f) { return; }
        // Stores the raw vSyncCount. LoadData treats only 1 as on.
        PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);

        if (AutoEatOn)
        {
            PlayerPrefs.SetInt("AutoEat", 1);
        }
        else { PlayerPrefs.SetInt("AutoEat", 0); }

        if (FastStartOn)
        {
            PlayerPrefs.SetInt("FastStart", 1);
        }
        else { PlayerPrefs.SetInt("FastStart", 0); }

        if (fullScreenToggle.isOn)
        {
            PlayerPrefs.SetInt("Fullscreen", 1);
        }
        else { PlayerPrefs.SetInt("Fullscreen", 0); }

        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);
        PlayerPrefs.SetFloat("SFXVolume", SFXSlider.value);
        PlayerPrefs.SetFloat("MasterVolume", MasterSlider.value);
        // Stores the dropdown index, not a width and height, so it is only valid against the same
        // filtered list.
        PlayerPrefs.SetInt("ResolutionNew", resolutionDropdown.value);

        if (GameManager.theGameManager)
        {
            GameManager.theGameManager.resolutionSetting = resolutionDropdown.value;
        }

        if (grainToggle.isOn)
        {
            PlayerPrefs.SetInt("PostProcessing", 1);
        }
        else { PlayerPrefs.SetInt("PostProcessing", 0); }

        // Any mode other than RightClick_To_Move is saved as 0.
        switch (theMouseMode)
        {
            default:
                PlayerPrefs.SetInt("MouseMode", 0);
                break;
            case MouseMode.RightClick_To_Move:
                PlayerPrefs.SetInt("MouseMode", 1);
                break;
        }
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        // Defaults when a key is missing are vsync on, auto-eat on, fast start off, music 0.31,
        // SFX and master 1, fullscreen on, post-processing on, and mouse mode 0.
        if (PlayerPrefs.GetInt("Vsync", 1) == 1)
        {
            vsyncToggle.isOn = true;
        }
        else
        {
            vsyncToggle.isOn = false;
        }

        if (PlayerPrefs.GetInt("AutoEat", 1) == 1)
        {
            AutoEatOn = true;
            autoEatToggle.isOn = true;
        }
        else { AutoEatOn = false; autoEatToggle.isOn = false; }

        if (PlayerPrefs.GetInt("FastStart", 0) == 1)
        {
            FastStartOn = true;
            fastStartToggle.isOn = true;
        }
        else { FastStartOn = false; fastStartToggle.isOn = false; }

        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 0.31f);
        SFXSlider.value = PlayerPrefs.GetFloat("SFXVolume", 1);
        MasterSlider.value = PlayerPrefs.GetFloat("MasterVolume", 1);
        AudioListener.volume = MasterSlider.value;

        //set highest possible resolution
        int highestSupportedResolution = supportedResolutions.Count - 1;
        // Picks the last mode at least 720 high but stops at the first 1080 one. Heights [480,
        // 720, 900, 1080, 1440] give index 3. If nothing is 720 or taller, the last index is used.
        for (int i = 0; i < supportedResolutions.Count; i++)
        {
            if (supportedResolutions[i].height >= 720)
            {
                highestSupportedResolution = i;
            }
            if (supportedResolutions[i].height == 1080)
            {
                highestSupportedResolution = i;
                break;
            }
        }
        // The computed index is only a default. A saved index always wins.
        resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionNew", highestSupportedResolution);

        if (PlayerPrefs.GetInt("Fullscreen", 1) == 0)
        {
            fullScreenToggle.isOn = false;
        }
        else { fullScreenToggle.isOn = true; }

        if (GameManager.theGameManager)
        {
            GameManager.theGameManager.resolutionSetting = resolutionDropdown.value;
        }

        if (PlayerPrefs.GetInt("PostProcessing", 1) == 1)
        {
            grainToggle.isOn = true;
        }
        else { grainToggle.isOn = false; }

        switch (PlayerPrefs.GetInt("MouseMode", 0))
        {
            default:
                mouseButtonNumber = 0;
                break;
            case 1:
                mouseButtonNumber = 1;
                break;
        }
        SetMouseMode();

        // Runs every handler, so that values equal to the controls' current state are applied too.
        UpdateAll();
    }

    void UpdateAll()
    {
        SFXSliderChanged();
        MusicSliderChanged();
        MasterSliderChanged();
        vSyncToggleChanged();
        GrainToggleChanged();
        FastStartToggleChanged();
        AutoEatToggleChanged();
        fullScreenToggleChanged();
        // Runs a quarter second later through Invoke, which looks the method up by its name
        // string.
        Invoke("ResolutionChanged", 0.25f);
    }
}

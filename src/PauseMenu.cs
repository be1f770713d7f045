/*
 * Drives the in-game pause and inventory screen, its sliding options panel and the player settings
 * saved in PlayerPrefs. When the object is enabled, OnEnable refreshes the perk, inventory, malady
 * and dog displays and then starts shopFadeIn, which slides the three columns in. leaveButton
 * starts shopFade, which slides the columns back to the positions captured in Start, saves the
 * settings and deactivates the object. Most coroutines are started and stopped by name, so a fade,
 * an options slide or an icon pulse can cancel its opposite. Settings go from PlayerPrefs through
 * LoadData into the UI controls, whose listeners push the values into GameManager, audio, screen
 * and quality settings and then call SaveData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// isShowing is set in OnEnable (after the first enable) and cleared in OnDisable.
    /// optionsShowing is true from the start of MoveOptionsIn until MoveOptionsOut finishes its
    /// loop, and shopFade reads it to decide whether to slide the options panel away.
    /// </summary>
    public static bool isShowing, optionsShowing;

    /// <summary>
    /// Found in Start, and found again by GrainToggleChanged if the reference has become null.
    /// </summary>
    private PostProcessingBehaviour theGrain;
    public PerkButton[] perks;
    public InventoryButton[] items, theInventoryButtons;

    //positions
    public GameObject leftColumn, centreColumn, rightColumn, optionsObject;
    /// <summary>
    /// On-screen targets, set outside this code, that shopFadeIn, MoveOptionsIn and MoveOptionsOut
    /// lerp the columns and options panel toward.
    /// </summary>
    public Vector3 leftPosition, centrePosition, rightPosition, optionsPosition;
    /// <summary>
    /// Hidden positions, read from the objects' local positions in Start, that is wherever they sit
    /// in the scene. shopFade and MoveOptionsIn lerp the columns back to these, and MoveOptionsOut
    /// does the same for the options panel.
    /// </summary>
    private Vector3 leftPositionOff, centrePositionOff, rightPositionOff, optionsPositionOff;

    /// <summary>
    /// While true, OnEnable shows the prompt for choosing a pocket item, and leaveButton reopens
    /// the pocket menu if it is closed.
    /// </summary>
    public bool isSelectingQuickItem;

    //pocket menu
    public Image pocketImage, pocketBarImage;
    /// <summary>
    /// Colours captured in Start, so that fading the pocket back in restores the scene's own
    /// colours rather than a fixed value.
    /// </summary>
    private Color pocketImageColour, pocketBarImageColour;

    //scroll rect
    public ScrollRect inventoryScrollRect, specialInventoryScrollRect, perkScrollRect;

    //buttons
    private int resetButtonCount, quitButtonCount;

    //mouse mode stuff
    public static MouseMode theMouseMode;
    /// <summary>
    /// The initializer only covers the time before LoadData, which overwrites this with the stored
    /// value. EatReminderButton cycles it.
    /// </summary>
    public static EatReminderMode currentEatReminderMode = EatReminderMode.LOWEST_VALUE_FOOD;
    public Text theQuitText, theResetText, mouseModeButtonText;
    /// <summary>
    /// Holds 0 or 1. SetMouseMode maps 1 to right-click-to-move and 0 to simple.
    /// </summary>
    private int mouseButtonNumber;

    //sliders and dropdowns
    public Slider SFXSlider, MusicSlider, MasterSlider, speechBubbleScaleSlider;
    public Dropdown resolutionDropdown;
    public Toggle grainToggle, fullScreenToggle, vsyncToggle, autoEatToggle, fastStartToggle, statDetailsToggle, swearToggle;
    /// <summary>
    /// Filled by PopulateResolutionsDropDown in the same order as the dropdown options, so a
    /// dropdown index is also an index into this list.
    /// </summary>
    private List<Resolution> supportedResolutions = new List<Resolution>();
    public static bool AutoEatOn = true;
    public static bool FastStartOn;
    private AudioSource theAudio;
    /// <summary>
    /// Stays false until the first OnEnable, which sets it and returns without refreshing anything.
    /// </summary>
    private bool firstEnable;

    //global volume setting
    private AudioSource[] SFXAudio;
    private AudioSource musicAudio;
    /// <summary>
    /// Kept index-aligned with SFXAudio. A slot whose object has no AudioSource keeps 0, and the
    /// slider handler skips that slot.
    /// </summary>
    private float[] origSFXVolumes;
    private float origMusicVolume;

    //dog
    public GameObject theDogBar;

    //day count
    public Text theDayCountText, theItemDescriptionText;

    //boolean to prevent button mashing
    private bool isTransitioning;

    //pause
    public static bool canPause;

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static PauseMenu instance;

    /// <summary>
    /// Handed to InventoryManager in Start as the parents for the normal and special item lists.
    /// </summary>
    public Transform inventoryManagerParent, inventoryManagerSpecialParent;

    public GameObject perkMenu, cityMenu, maladyMenu, jobsMenu, perkMenuButton, cityMenuButton, maladyMenuButton, jobsMenuButton;

    public GameObject inventoryMenuObject, mobileMenuObject, normalInventoryObject, specialInvenotryObject, specialInventoryNewIcon, specialInventoryButtonObject;

    public GameObject maladyNewIcon;

    public GameObject cityNewIcon;

    public GameObject jobNewIcon;

    public Text perkCountText, eatReminderButtonText;



    public Image happiestIcon, midHappyIcon;

    // Use this for initialization
    void Start()
    {
        // Assigned first, so the static reference is set before any listener or LoadData handler
        // can run.
        instance = this;
        // Points the shared InventoryManager at this menu's description text and item parents.
        // InventoryManager.instance must already exist when this runs.
        InventoryManager.instance.theDescriptionText = theItemDescriptionText;
        InventoryManager.instance.theParent = inventoryManagerParent;
        InventoryManager.instance.specialParent = inventoryManagerSpecialParent;
        // When Start runs within 3 s of the level loading, init deactivates the menu 1.5 s later.
        // A menu that starts later stays active.
        if(Time.timeSinceLevelLoad < 3f)
        {
            StartCoroutine("init");
        }

        // The scene layout positions become the hidden positions that the fade-out and options
        // slide return the columns to.
        leftPositionOff = leftColumn.transform.localPosition;
        centrePositionOff = centreColumn.transform.localPosition;
        rightPositionOff = rightColumn.transform.localPosition;
        optionsPositionOff = optionsObject.transform.localPosition;
        theAudio = GetComponent<AudioSource>();

        // Listeners are added before LoadData, so the values LoadData assigns to the controls run
        // these handlers. Unity invokes them only when a value actually changes.
        SFXSlider.onValueChanged.AddListener(delegate { SFXSliderChanged(); });
        MusicSlider.onValueChanged.AddListener(delegate { MusicSliderChanged(); });
        MasterSlider.onValueChanged.AddListener(delegate { MasterSliderChanged(); });
        speechBubbleScaleSlider.onValueChanged.AddListener(delegate { SpeechSliderChanged(); });
        grainToggle.onValueChanged.AddListener(delegate { GrainToggleChanged(); });
        vsyncToggle.onValueChanged.AddListener(delegate { vSyncToggleChanged(); });
        resolutionDropdown.onValueChanged.AddListener(delegate { ResolutionChanged(); });
        autoEatToggle.onValueChanged.AddListener(delegate { AutoEatToggleChanged(); });
        fastStartToggle.onValueChanged.AddListener(delegate { FastStartToggleChanged(); });
        fullScreenToggle.onValueChanged.AddListener(delegate { fullScreenToggleChanged(); });
        statDetailsToggle.onValueChanged.AddListener(delegate { StatDetailsToggleChanged(); });
        swearToggle.onValueChanged.AddListener(delegate { SwearToggleChanged(); });

        pocketBarImageColour = pocketBarImage.color;
        pocketImageColour = pocketImage.color;

        //grab all audio

        GameObject[] SFXObjects = GameObject.FindGameObjectsWithTag("SFX");
        // The tagged objects are gathered only here. SFX objects created after Start are not
        // covered by the SFX slider.
        SFXAudio = new AudioSource[SFXObjects.Length]; 


        origSFXVolumes = new float[SFXAudio.Length];
        for (int i = 0; i < SFXAudio.Length; i++)
        {
            SFXAudio[i] = SFXObjects[i].GetComponent<AudioSource>();
            // A tagged object without an AudioSource leaves a null slot, and SFXSliderChanged
            // skips null slots.
            if (SFXAudio[i] != null)
            {
                origSFXVolumes[i] = SFXAudio[i].volume;
            }
        }

        // Requires MusicManager.theMusicManager to exist before this Start. origMusicVolume is
        // read from its source.
        musicAudio = MusicManager.theMusicManager.theAudio;

        origMusicVolume = musicAudio.volume;

        theGrain = FindObjectOfType<PostProcessingBehaviour>();

        // The dropdown is filled before LoadData so the saved index refers to the filtered list.
        // The selection is recorded after loading, so RevertResolution returns to the loaded
        // choice.
        PopulateResolutionsDropDown();
        LoadData();
        previousResolutionDropdownSelection = resolutionDropdown.value;
    }

    public void leaveButton()
    {
        // Ignored while a popup is up, so the menu can't close underneath it.
        if(Popup.isShowing)
        {
            return;
        }
        // Closing the menu during quick-item selection hands control back to the pocket menu by
        // reopening it.
        if(isSelectingQuickItem)
        {
            if(!PocketManager.instance.isOpen)
            {
                PocketManager.instance.ToggleMenu();
            }
        }
        isSelectingQuickItem = false;
        CloseMobile();
        // Cancels shopFadeIn, any options slide and the icon pulses, so none of them fights the
        // fade-out started below.
        StopAllCoroutines();
        Tooltip.theTooltip.Hide();
        StartCoroutine("shopFade");
        // Closing the menu cancels the two-press reset confirmation and restores both button
        // labels.
        resetButtonCount = 0;
        quitButtonCount = 0;
        theResetText.text = "重置游戏";
        theQuitText.text = "退出";
    }

    public void OpenMobile()
    {
        mobileMenuObject.SetActive(true);
        inventoryMenuObject.SetActive(false);
    }

    public void CloseMobile()
    {
        mobileMenuObject.SetActive(false);
        inventoryMenuObject.SetActive(true);
    }

    public void OpenSpecialInventory()
    {
        if (Popup.isShowing)
        {
            return;
        }
        CloseMobile();
        specialInvenotryObject.SetActive(true);
        normalInventoryObject.SetActive(false);
        // Stops any running punch tween on the icon before hiding it. Opening the special tab
        // counts as having seen the new item.
        iTween.Stop(specialInventoryNewIcon);
        specialInventoryNewIcon.SetActive(false);
    }

    public void OpenNormalInventory()
    {
        if (Popup.isShowing)
        {
            return;
        }
        CloseMobile();
        specialInvenotryObject.SetActive(false);
        normalInventoryObject.SetActive(true);
    }

    /// <summary>
    /// Only activates the icon. Its pulse starts the next time OnEnable runs and finds the icon
    /// active.
    /// </summary>
    public void ShowSpecialNewIcon()
    {
        specialInventoryNewIcon.SetActive(true);
    }

    public void ShowMaladyNewIcon()
    {
        maladyNewIcon.SetActive(true);
    }

    public void ShowCityNewIcon()
    {
        cityNewIcon.SetActive(true);
    }

    public void ShowJobNewIcon()
    {
        jobNewIcon.SetActive(true);
    }

    /// <summary>
    /// Two punches: after 1 s a 1.15 s punch, then 1.1 s later a 1.25 s punch. The three coroutines
    /// below repeat this on their own icons.
    /// </summary>
    IEnumerator SpecialNewIconPulse()
    {
        yield return new WaitForSeconds(1f);
        iTween.PunchScale(specialInventoryNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.15f);
        yield return new WaitForSeconds(1.1f);
        iTween.PunchScale(specialInventoryNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.25f);
    }

    IEnumerator MaladyNewIconPulse()
    {
        yield return new WaitForSeconds(1f);
        iTween.PunchScale(maladyNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.15f);
        yield return new WaitForSeconds(1.1f);
        iTween.PunchScale(maladyNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.25f);
    }

    IEnumerator CityNewIconPulse()
    {
        yield return new WaitForSeconds(1f);
        iTween.PunchScale(cityNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.15f);
        yield return new WaitForSeconds(1.1f);
        iTween.PunchScale(cityNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.25f);
    }

    IEnumerator JobNewIconPulse()
    {
        yield return new WaitForSeconds(1f);
        iTween.PunchScale(jobNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.15f);
        yield return new WaitForSeconds(1.1f);
        iTween.PunchScale(jobNewIcon, new Vector3(1.05f, 1.05f, 1.05f), 1.25f);
    }

    public void OptionsButton()
    {
        if (Popup.isShowing)
        {
            return;
        }

        MusicManager.theMusicManager.Click();

        // Stops a MoveOptionsOut or fade-in that is still running, so MoveOptionsIn is the only
        // coroutine moving the panels.
        StopAllCoroutines();
        quitButtonCount = 0;
        StartCoroutine("MoveOptionsIn");
    }

    public void ResetButton()
    {
        if (Popup.isShowing)
        {
            return;
        }

        MusicManager.theMusicManager.Click();
        // A two-press confirmation. The first press changes the label, and the second opens the
        // reset popup. Later presses do nothing until leaveButton or BackButton sets the count
        // back to zero.
        resetButtonCount++;
        if (resetButtonCount == 1)
        {
            theResetText.text = "真的要重置吗?!";
        }
        if (resetButtonCount == 2)
        {
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.RESET, string.Empty);
        }
    }

    public void UpdateHappinessIcons()
    {
        float theHappyTotal;
        theHappyTotal = ((Tramp.theTramp.happiness / 100f) / 3f);
    }

    //button stuff
    public void MouseModeButton()
    {
        // Cycles 0 → 1 → 0, then applies the mode and persists it.
        mouseButtonNumber++;
        if(mouseButtonNumber > 1)
        {
            mouseButtonNumber = 0;
        }
        SetMouseMode();

        SaveData();
    }

    void SetMouseMode()
    {
        // Any value other than 1 falls back to simple mode, so the field and label stay consistent
        // whatever was stored.
        if(mouseButtonNumber == 1)
        {
            theMouseMode = MouseMode.RightClick_To_Move;
            mouseModeButtonText.text = "右键移动";
        }
        else
        {
            theMouseMode = MouseMode.Simple;
            mouseModeButtonText.text = "简单";
        }
    }

    public void MenuButton()
    {
        MusicManager.theMusicManager.Click();
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MAIN_MENU_PROMPT, string.Empty);
    }

    public void BackButton()
    {
        MusicManager.theMusicManager.Click();
        // Cancels a MoveOptionsIn still in flight before sliding the options back out. The reset
        // confirmation is cleared as when leaving the menu.
        StopAllCoroutines();
        StartCoroutine("MoveOptionsOut");
        resetButtonCount = 0;
        theResetText.text = "重置游戏";
    }

    public void quit()
    {
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.QUIT, string.Empty);

    }

    public void ThoughtsAndFeelings()
    {
        Tramp.theTramp.miscSpeechWait();
    }

    void OnEnable()
    {
        // The first enable happens when the scene loads, together with the init path from Start.
        // It does no refresh, so none of the sounds, text or fade below run then.
        if(!firstEnable)
        {
            firstEnable = true;
            return;
        }

        // In a ScrollRect a vertical normalized position of 1 is the top, so each list opens
        // scrolled to its start.
        perkScrollRect.verticalNormalizedPosition = 1f;
        inventoryScrollRect.verticalNormalizedPosition = 1f;
        specialInventoryScrollRect.verticalNormalizedPosition = 1f;

        int count = 0;
        // Counts the owned perks. The shown total is the collection length minus three. For
        // example, 20 entries with 5 set display as "5/17".
        for(int i = 0; i < GameManager.theGameManager.perkCollection.Length; i++)
        {
            if(GameManager.theGameManager.perkCollection[i])
            {
                count++;
            }
        }

        perkCountText.text = count.ToString() + "/" + (GameManager.theGameManager.perkCollection.Length - 3).ToString();

        //convert addictions to maladies
        if(MaladyManager.instance)
        {
            // Each addiction held as a perk is removed and re-added as the matching malady. This
            // only happens when a MaladyManager exists.
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.ALC_ADDICT))
            {
                GameManager.theGameManager.RemovePerk(GameManager.thePerks.ALC_ADDICT);
                MaladyManager.instance.AddMalady(MaladyTypes.ALC_ADDICT);
            }
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CIG_ADDICT))
            {
                GameManager.theGameManager.RemovePerk(GameManager.thePerks.CIG_ADDICT);
                MaladyManager.instance.AddMalady(MaladyTypes.CIG_ADDICT);
            }
        }

        if(BusManager.instance)
        {
            BusManager.instance.Hide();
        }
        
        //default inventory
        OpenNormalInventory();

        //clear bubbles
        MessageBubbleManager.instance.RemoveAllBubbles();

        //grab correct text
        if(InventoryManager.instance)
        {
            // Chooses the hover prompt or the empty-inventory text by the item count, then
            // rebuilds the item buttons.
            if (InventoryManager.instance.theInventory.Count > 0)
            {
                theItemDescriptionText.text = "移至物品上方可查看详情";
            }
            else
            {
                theItemDescriptionText.text = "未获得物品";
            }
            InventoryManager.instance.FillInventory();
        }
        
        // Placed after the inventory text so the quick-item prompt overrides it.
        if (isSelectingQuickItem)
        {
            theItemDescriptionText.text = "选择一件物品放入口袋栏位";
        }

        //bag open SFX
        MusicManager.theMusicManager.BagOpen();

        //hide dog bar if you dont have the perk
        if (GameManager.theGameManager.hasDog == 0)
        {
            // The dog bar is shown for any nonzero hasDog.
            theDogBar.SetActive(false);
        }
        else
        {
            theDogBar.SetActive(true);
        }
        //deactivate police lk
        PoliceLookController.instance.DeactivateBoth();
        Tramp.theTramp.stopSellingPapers();
        //active menu stuff
        for (int i = 0; i < perks.Length; i++)
        {
            perks[i].setupPerks();
        }

        //set day count text
        theDayCountText.text = "天" + (GameManager.theGameManager.dayCount + 1);

        isShowing = true;
        // Resets to the system cursor while the menu is open.
        Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
        // Clears any leftover coroutine, so the pulses and fade-in started below are the only ones
        // running.
        StopAllCoroutines();

        // Stopping by name and then starting again keeps at most one pulse per icon.
        if(specialInventoryNewIcon.activeInHierarchy)
        {
            StopCoroutine("SpecialNewIconPulse");
            StartCoroutine("SpecialNewIconPulse");
        }

        if(MaladyManager.instance)
        {
            if (MaladyManager.instance.GetMaladyCount() > 0)
            {
                MaladyManager.instance.descriptionText.text = "选择疾病可查看详情";
            }
            else
            {
                MaladyManager.instance.descriptionText.text = "未染上疾病";
            }
        }
       

        // A malady icon with no maladies behind it is hidden instead of pulsed.
        if(maladyNewIcon.activeInHierarchy)
        {
            if(MaladyManager.instance.GetMaladyCount() == 0)
            {
                maladyNewIcon.SetActive(false);
            }
            else
            {
                StopCoroutine("MaladyNewIconPulse");
                StartCoroutine("MaladyNewIconPulse");
            }
        }

        if(cityNewIcon.activeInHierarchy)
        {
            StopCoroutine("CityNewIconPulse");
                StartCoroutine("CityNewIconPulse");
        }

      if(jobNewIcon.activeInHierarchy)
        {
            StopCoroutine("JobNewIconPulse");
                StartCoroutine("JobNewIconPulse");
        }

        // The special inventory tab button is hidden while the player is inside a building.
        if(GameManager.theGameManager.IsInBuilding())
        {
            specialInventoryButtonObject.SetActive(false);
        } else
        {
            specialInventoryButtonObject.SetActive(true);
        }


        // Started last, after every display above has been refreshed.
        StartCoroutine("shopFadeIn");
    }

    void OnDisable()
    {
        isShowing = false;
    }

    IEnumerator init()
    {
        // Deactivating the object triggers OnDisable and clears isShowing.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    public IEnumerator shopFade()
    {
        // Stops a fade-in still running, so the two fades don't fight over alpha and positions.
        StopCoroutine("shopFadeIn");
        CanvasGroup theCanvas = GetComponent<CanvasGroup>();
        TimeManager.theTimeManager.TurnDayTime(true);

        MusicManager.theMusicManager.BagClose();

        Tooltip.theTooltip.Hide();
        // If the options panel is out, it slides away while the menu fades, and any options slide
        // already in progress is restarted as an outward one.
        if (optionsShowing)
        {
            StopCoroutine("MoveOptionsIn");
            StopCoroutine("MoveOptionsOut");
            StartCoroutine("MoveOptionsOut");
        }



            // t grows by 2.2 per second, so the loop lasts about 0.45 s. Each frame lerps from the
            // current value by t, so movement speeds up toward the end. At t = 0.5 an alpha of 0.6
            // drops to 0.3.
            for (float t = 0f; t < 1f; t += Time.deltaTime * 2.2f)
        {
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 0f, t);

            pocketImage.color = Color.Lerp(pocketImage.color, pocketImageColour, t);
            pocketBarImage.color = Color.Lerp(pocketBarImage.color, pocketBarImageColour, t);

            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPositionOff, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePositionOff, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPositionOff, t);
            yield return null;
        }

        //grab correct text
        if (InventoryManager.instance.theInventory.Count > 0)
        {
            theItemDescriptionText.text = "移至物品上方可查看详情";
        }
        else
        {
            theItemDescriptionText.text = "未获得物品";
        }

        // The loop stops before t reaches 1, so the final state is snapped exactly.
        theCanvas.alpha = 0f;

        Tooltip.theTooltip.Hide();

        // After a short wait the settings are saved, and the canvas stops taking input before the
        // object deactivates.
        yield return new WaitForSeconds(0.05f);

        SaveData();

        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        gameObject.SetActive(false);
        Tooltip.theTooltip.Hide();

    }

    public void FadePocketMenuIn()
    {
        // The slot group is made visible again only if the pocket is open.
        if(PocketManager.instance && PocketManager.instance.isOpen)
        {
            PocketManager.instance.theSlotsGroup.alpha = 1f;
        }
        // An inactive GameObject can't start coroutines, so the final pocket state is applied at
        // once instead.
        if(!isActiveAndEnabled)
        {
            pocketImage.raycastTarget = true;
            pocketImage.color = pocketImageColour;
            pocketBarImage.color = pocketBarImageColour;
        } else
        {
            // Both directions are stopped, so a fade-out in progress can't keep pulling the
            // colours toward clear.
            StopCoroutine("DoFadePocketMenuIn");
            StopCoroutine("DoFadePocketMenuOut");
            StartCoroutine("DoFadePocketMenuIn");
        }
    }

    public void FadePocketMenuOut()
    {
        // The slots are hidden whenever a PocketManager exists, whether or not it is open.
        if (PocketManager.instance)
        {
            PocketManager.instance.theSlotsGroup.alpha = 0f;
        }
        if (!isActiveAndEnabled)
        {
            pocketImage.raycastTarget = false;
            pocketImage.color = Color.clear;
            pocketBarImage.color = Color.clear;
        }
        else
        {
            StopCoroutine("DoFadePocketMenuIn");
            StopCoroutine("DoFadePocketMenuOut");
            StartCoroutine("DoFadePocketMenuOut");
        }
    }

    IEnumerator DoFadePocketMenuIn()
    {
        // Same timing as shopFade, about 0.45 s. Clicks reach the pocket image from the first
        // frame.
        for (float t = 0f; t < 1f; t += Time.deltaTime * 2.2f)
        {
            pocketImage.raycastTarget = true;
            pocketImage.color = Color.Lerp(pocketImage.color, pocketImageColour, t);
            pocketBarImage.color = Color.Lerp(pocketBarImage.color, pocketBarImageColour, t);

            yield return null;
        }
    }

    IEnumerator DoFadePocketMenuOut()
    {
        // An open pocket is closed before it fades out.
        if (PocketManager.instance.isOpen)
        {
            PocketManager.instance.ToggleMenu();
        }

        for (float t = 0f; t < 1f; t += Time.deltaTime * 2.2f)
        {
            pocketImage.raycastTarget = false;
            pocketImage.color = Color.Lerp(pocketImage.color, Color.clear, t);
            pocketBarImage.color = Color.Lerp(pocketBarImage.color, Color.clear, t);

            yield return null;
        }
    }

    IEnumerator shopFadeIn()
    {
        // Stops a fade-out still running, so it can't deactivate the menu after it has reopened.
        StopCoroutine("shopFade");
        // With Time.timeScale at 0, Time.deltaTime is 0 and t would never advance, so time is set
        // running before the loop.
        Time.timeScale = 1f;
        isTransitioning = true;
        CanvasGroup theCanvas = GetComponent<CanvasGroup>();
        TimeManager.theTimeManager.TurnDayTime(false);
        // At 1.1 per second the fade-in lasts about 0.9 s. The pocket menu is closed on any frame
        // where it is open, and its images fade to clear while the columns slide to their
        // on-screen targets.
        for (float t = 0f; t < 1f; t += Time.deltaTime * 1.1f)
        {
            theCanvas.alpha = Mathf.Lerp(theCanvas.alpha, 1f, t);
            if(PocketManager.instance.isOpen)
            {
                PocketManager.instance.ToggleMenu();
            }

            pocketImage.color = Color.Lerp(pocketImage.color, Color.clear, t);
            pocketBarImage.color = Color.Lerp(pocketBarImage.color, Color.clear, t);

            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPosition, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePosition, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPosition, t);
            yield return null;
        }
        // Snaps to the final state. Input is enabled only after the fade completes, and
        // isTransitioning is cleared.
        theCanvas.alpha = 1f;
        theCanvas.interactable = true;
        theCanvas.blocksRaycasts = true;
        isTransitioning = false;
    }

    IEnumerator MoveOptionsIn()
    {
        optionsShowing = true;
        // The panel takes about 1.67 s to slide in. optionsShowing is set before the loop, so a
        // shopFade started mid-slide still slides it out.
        for (float t = 0f; t < 1f; t += Time.deltaTime * 0.6f)
        {
            optionsObject.transform.localPosition = Vector3.Lerp(optionsObject.transform.localPosition, optionsPosition, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPositionOff, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePositionOff, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPositionOff, t);
            yield return null;
        }
    }

    IEnumerator MoveOptionsOut()
    {
        // The panel takes about 1.25 s to slide out. The columns return to their on-screen
        // targets, and optionsShowing is cleared once the loop finishes.
        for (float t = 0f; t < 1f; t += Time.deltaTime * 0.8f)
        {
            optionsObject.transform.localPosition = Vector3.Lerp(optionsObject.transform.localPosition, optionsPositionOff, t);
            leftColumn.transform.localPosition = Vector3.Lerp(leftColumn.transform.localPosition, leftPosition, t);
            centreColumn.transform.localPosition = Vector3.Lerp(centreColumn.transform.localPosition, centrePosition, t);
            rightColumn.transform.localPosition = Vector3.Lerp(rightColumn.transform.localPosition, rightPosition, t);
            yield return null;
        }

        optionsShowing = false;
        
    }

    void SFXSliderChanged()
    {
        // The value is stored even when no sources were found, so GameManager.SFXVolume always
        // follows the slider.
        GameManager.SFXVolume = SFXSlider.value;
        if (SFXAudio == null)
        {
            return;
        }
        if (SFXAudio.Length == 0)
        {
            return;
        }

        for (int i = 0; i < SFXAudio.Length; i++)
        {
            // A source is set to the slider value, capped at that source's volume captured at
            // Start. For example, with an original of 0.8 and a slider of 0.5, the source goes to
            // 0.5; a slider of 0.9 returns it to 0.8.
            if (SFXAudio[i] != null)
            {
                SFXAudio[i].volume = Mathf.Min(GameManager.SFXVolume, origSFXVolumes[i]);
            }
        }

        SaveData();

    }

    void SpeechSliderChanged()
    {
        GameManager.speechBubbleMaxScale = this.speechBubbleScaleSlider.value;
        SaveData();
    }

    void MusicSliderChanged()
    {
        // Without a music source the value is neither stored nor saved.
        if(!musicAudio)
        {
            return;
        }
        GameManager.MusicVolume = MusicSlider.value;
        // Within the first second after a level load the volume is stored and saved but not pushed
        // to the music manager. After that, any coroutine on the manager is stopped before the new
        // volume is set.
        if (Time.timeSinceLevelLoad > 1f)
        {
            MusicManager.theMusicManager.StopAllCoroutines();
            MusicManager.theMusicManager.SetMusicVolume(GameManager.MusicVolume);
        }
        SaveData();
    }

    void MasterSliderChanged()
    {
        // AudioListener.volume scales all audio output, on top of the separate SFX and music
        // volumes.
        AudioListener.volume = MasterSlider.value;
        SaveData();
    }

    //resolution stuff

    void PopulateResolutionsDropDown()
    {
        // Keeps resolutions at least 480 pixels high with a refresh rate of at least 60.
        for(int i = 0; i < Screen.resolutions.Length;i++)
        {
            if(Screen.resolutions[i].height >= 480)
            {
               if(Screen.resolutions[i].refreshRate >= 60)
                {
                    supportedResolutions.Add(Screen.resolutions[i]);
                }
            }
        }

        List<string> resolutionStrings = new List<string>();
        for(int i = 0; i < supportedResolutions.Count; i ++)
        {
            // Labels come from Resolution.ToString and are added in list order, so dropdown index
            // i selects supportedResolutions[i].
            resolutionStrings.Add((supportedResolutions[i]).ToString());
        }

        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(resolutionStrings);
    }

    /// <summary>
    /// The screen resolution just before the last change request. ScreenChange compares against it
    /// to see whether the size really changed.
    /// </summary>
    Resolution previousResolution;
    /// <summary>
    /// The dropdown index recorded at the end of Start. RevertResolution returns to it, and
    /// ScreenChange shows the confirmation timer only when the selection differs from it.
    /// </summary>
    int previousResolutionDropdownSelection;

    void ResolutionChanged()
    {
        // Ignored during the first two seconds after a level load, so the LoadData and UpdateAll
        // calls made in Start don't resize the screen.
        if(Time.timeSinceLevelLoad < 2f)
        {
            return;
        }
        // Builds a fallback size: 1920x1080 if it is listed, otherwise the first listed entry at
        // least 1280x720, otherwise 1920x1080 anyway. For example, from [1024x768, 1280x720,
        // 1600x900] the fallback is 1280x720.
        bool hasNative = false; 
        for(int i =0; i< supportedResolutions.Count; i ++)
        {
            if (supportedResolutions[i].width == 1920)
            {
                if (supportedResolutions[i].height == 1080)
                {
                    hasNative = true;
                }
            }
        }

        int nativeXRes = 1920, nativeYRes = 1080;
        if(!hasNative)
        {
            for (int i = 0; i < supportedResolutions.Count; i++)
            {
                if (supportedResolutions[i].height >= 720)
                {
                    if (supportedResolutions[i].width >= 1280)
                    {
                        nativeXRes = supportedResolutions[i].width;
                        nativeYRes = supportedResolutions[i].height;
                        break;
                    }
                }
            }
        }

        previousResolution = Screen.currentResolution;        

        Resolution theRes = new Resolution();
        theRes.width = nativeXRes;
        theRes.height = nativeYRes;

        // The fallback is used only when the dropdown index lies outside the list, for example -1
        // with an empty list or a stored index from a longer list.
        if (resolutionDropdown.value >= 0 && resolutionDropdown.value < supportedResolutions.Count)
        {
            theRes = supportedResolutions[resolutionDropdown.value];
        }

        // Only width and height are compared. A different refresh rate at the same size starts no
        // change.
        if (theRes.width != Screen.currentResolution.width || theRes.height != Screen.currentResolution.height)
        {
            StartCoroutine(ScreenChange(theRes.width, theRes.height, Screen.fullScreen));
        }

        SaveData();

    }

    IEnumerator ScreenChange(int w, int h, bool fullscreen)
    {
        // The fullscreen flag is applied first. The frame waits let it settle before the
        // resolution is set with the current fullscreen mode.
        Screen.fullScreen = fullscreen;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Screen.SetResolution(w, h, Screen.fullScreenMode);
        yield return new WaitForEndOfFrame();
        // The confirmation timer appears only if the size actually changed, more than 3 s after
        // load, and the dropdown differs from the selection recorded in Start.
        if ((Screen.currentResolution.width != previousResolution.width) || (Screen.currentResolution.height != previousResolution.height) )
        {
            if (ResolutionTimer.instance && Time.timeSinceLevelLoad > 3f)
            {
                if(resolutionDropdown.value != previousResolutionDropdownSelection)
                {
                    ResolutionTimer.instance.ShowResolutionTimer();
                }
                
            }
        }
    }

    void GrainToggleChanged()
    {
        // Looks the component up again if the reference is null.
        if (!theGrain)
        {
            theGrain = FindObjectOfType<PostProcessingBehaviour>();
        }
        if(grainToggle.isOn)
        {
            theGrain.enabled = true;
        } else
        {
            theGrain.enabled = false;
        }
        SaveData();
    }

    void SwearToggleChanged()
    {
        if(swearToggle.isOn)
        {
            GameManager.canSwear = true;
        } else
        {
            GameManager.canSwear = false;
        }
        SaveData();
    }

    void StatDetailsToggleChanged()
    {
        if (statDetailsToggle.isOn)
        {
            GameManager.statDetailsOn = true;
        }
        else
        {
            GameManager.statDetailsOn = false;
        }
        SaveData();
    }

    public void EatReminderButton()
    {
        // Any stored value above 2 is first set to LOWEST_VALUE_FOOD, which the chain below then
        // advances to HIGHEST_VALUE_FOOD. The normal cycle is OFF → LOWEST → HIGHEST → OFF.
        if ((int)currentEatReminderMode > 2)
        {
            currentEatReminderMode = EatReminderMode.LOWEST_VALUE_FOOD;
        }
        if (currentEatReminderMode == EatReminderMode.OFF)
        {
            currentEatReminderMode = EatReminderMode.LOWEST_VALUE_FOOD;
        }
        else if (currentEatReminderMode == EatReminderMode.LOWEST_VALUE_FOOD)
        {
            currentEatReminderMode = EatReminderMode.HIGHEST_VALUE_FOOD;
        }
        else if (currentEatReminderMode == EatReminderMode.HIGHEST_VALUE_FOOD)
        {
            currentEatReminderMode = EatReminderMode.OFF;
        }

        // Both lowest and highest modes turn the reminder on. Only OFF disables it.
        switch (currentEatReminderMode)
        {
            case EatReminderMode.OFF:
                eatReminderButtonText.text = "OFF";
                GameManager.eatReminderOn = false;
                break;
            case EatReminderMode.LOWEST_VALUE_FOOD:
                eatReminderButtonText.text = "最低值食物";
                GameManager.eatReminderOn = true;
                break;
            case EatReminderMode.HIGHEST_VALUE_FOOD:
                eatReminderButtonText.text = "最高值食物";
                GameManager.eatReminderOn = true;
                break;
            default:
                break;
        }

        SaveData();
    }

    void FastStartToggleChanged()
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

    void AutoEatToggleChanged()
    {
        if (autoEatToggle.isOn)
        {
            AutoEatOn = true;
        }
        else
        {
            AutoEatOn = false;
        }
        SaveData();
    }

    void fullScreenToggleChanged()
    {
        // Ignored during the first two seconds after a level load. The mode is changed only when
        // the screen's state differs from the toggle, and it is set before the fullscreen flag.
        if(Time.timeSinceLevelLoad < 2f)
        {
            return;
        }
        if(fullScreenToggle.isOn)
        {
            if(!Screen.fullScreen)
            {
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                Screen.fullScreen = true;
            }
        } else
        {
            if(Screen.fullScreen)
            {
                Screen.fullScreenMode = FullScreenMode.Windowed;
                Screen.fullScreen = false;
            }
        }
        SaveData();
    }

    void vSyncToggleChanged()
    {
        if (vsyncToggle.isOn)
        {
            // A vSyncCount of 1 waits for every vertical blank, and 0 disables vertical sync.
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        SaveData();
    }

    public void RevertResolution()
    {
        // Assigning a different dropdown value raises its change event, which runs
        // ResolutionChanged and switches the screen back.
        resolutionDropdown.value = previousResolutionDropdownSelection;
    }

    public void SaveData()
    {
        // Calls in the first two seconds after a level load return early. This keeps the handler
        // calls made by LoadData during Start from writing values back.
        if(Time.timeSinceLevelLoad < 2f)
        {
            return;
        }

        // Booleans are stored as 1 or 0, and the eat reminder is stored as its enum's integer
        // value.
        PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);

        if (AutoEatOn)
        {
            PlayerPrefs.SetInt("AutoEat", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AutoEat", 0);
        }

        if(GameManager.canSwear)
        {
            PlayerPrefs.SetInt("canSwear", 1);
        } else
        {
            PlayerPrefs.SetInt("canSwear", 0);
        }

        if (FastStartOn)
        {
            PlayerPrefs.SetInt("FastStart", 1);
        }
        else
        {
            PlayerPrefs.SetInt("FastStart", 0);
        }
        PlayerPrefs.SetInt("eatReminder", (int)currentEatReminderMode);
        if (fullScreenToggle.isOn)
        {
            PlayerPrefs.SetInt("Fullscreen", 1);
        } else
        {
            PlayerPrefs.SetInt("Fullscreen", 0);
        }
        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);
        PlayerPrefs.SetFloat("SFXVolume", SFXSlider.value);
        PlayerPrefs.SetFloat("MasterVolume", MasterSlider.value);
        PlayerPrefs.SetFloat("speechScale", speechBubbleScaleSlider.value);
        // The resolution is stored as a dropdown index, so it is only meaningful against the same
        // filtered list.
        PlayerPrefs.SetInt("ResolutionNew", resolutionDropdown.value);
        if (GameManager.theGameManager)
        {
            GameManager.theGameManager.resolutionSetting = resolutionDropdown.value;
        }
        if (grainToggle.isOn)
        {
            PlayerPrefs.SetInt("PostProcessing", 1);
        } else
        {
            PlayerPrefs.SetInt("PostProcessing", 0);
        }

        if(statDetailsToggle.isOn)
        {
            PlayerPrefs.SetInt("StatDetails", 1);
        } else
        {
            PlayerPrefs.SetInt("StatDetails", 0);
        }

        if(theMouseMode == MouseMode.RightClick_To_Move)
        {
            PlayerPrefs.SetInt("MouseMode", 1);
        } else
        {
            PlayerPrefs.SetInt("MouseMode", 0);
        }

        // Writes the preferences to storage at once, instead of waiting for a later save.
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        // If the dropdown list is empty, it is filled again before the saved index is applied.
        if(supportedResolutions.Count < 1)
        {
            PopulateResolutionsDropDown();
        }

        // Defaults when nothing is stored: vsync, auto eat and swearing on, fast start off.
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
        else
        {
            AutoEatOn = false;
            autoEatToggle.isOn = false;
        }

        if(PlayerPrefs.GetInt("canSwear", 1) == 1)
        {
            GameManager.canSwear = true;
            swearToggle.isOn = true;
        } else
        {
            GameManager.canSwear = false;
            swearToggle.isOn = false;
        }

        // The stored integer is cast straight to the enum. A value outside the three named cases
        // leaves the label and GameManager.eatReminderOn unchanged.
        currentEatReminderMode = (EatReminderMode)PlayerPrefs.GetInt("eatReminder", 1);
        switch (currentEatReminderMode)
        {
            case EatReminderMode.OFF:
                eatReminderButtonText.text = "OFF";
                GameManager.eatReminderOn = false;
                break;
            case EatReminderMode.LOWEST_VALUE_FOOD:
                eatReminderButtonText.text = "最低值食物";
                GameManager.eatReminderOn = true;
                break;
            case EatReminderMode.HIGHEST_VALUE_FOOD:
                eatReminderButtonText.text = "最高值食物";
                GameManager.eatReminderOn = true;
                break;
            default:
                break;
        }

        if (PlayerPrefs.GetInt("FastStart", 0) == 1)
        {
            FastStartOn = true;
            fastStartToggle.isOn = true;
        }
        else
        {
            FastStartOn = false;
            fastStartToggle.isOn = false;
        }

        // Defaults: speech bubble scale 0.45, music 0.5, SFX and master 1.
        speechBubbleScaleSlider.value = PlayerPrefs.GetFloat("speechScale", 0.45f);
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        SFXSlider.value = PlayerPrefs.GetFloat("SFXVolume", 1f);
        MasterSlider.value = PlayerPrefs.GetFloat("MasterVolume", 1f);

        // Applied directly, because the slider fires its handler only if the loaded value differs
        // from its current one.
        AudioListener.volume = MasterSlider.value;

        // The default is the first entry 1080 pixels high, or else the last entry at least 720
        // high, or else the last entry. Heights [480, 720, 900, 1080, 1440] give index 3, and
        // heights [480, 720, 900] give 2. An empty list gives -1.
        int deafultIndex = supportedResolutions.Count - 1;
        for(int i = 0; i < supportedResolutions.Count; i ++)
        {
            if(supportedResolutions[i].height >= 720)
            {
                deafultIndex = i;
            }
            if(supportedResolutions[i].height == 1080)
            {
                deafultIndex = i;
                break;
            }
        }

        // The stored index, or the computed default when nothing is stored, also goes to
        // GameManager.resolutionSetting below.
        resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionNew", deafultIndex);

        if(PlayerPrefs.GetInt("Fullscreen", 1) == 0)
        {
            fullScreenToggle.isOn = false;
        } else
        {
            fullScreenToggle.isOn = true;
        }

        if(GameManager.theGameManager)
        {
            GameManager.theGameManager.resolutionSetting = resolutionDropdown.value;
        }

        // Stat details and post-processing default to on, and mouse mode defaults to simple.
        if(PlayerPrefs.GetInt("StatDetails", 1) == 1)
        {
            statDetailsToggle.isOn = true;
        } else
        {
            statDetailsToggle.isOn = false;
        }

        if(PlayerPrefs.GetInt("PostProcessing", 1) == 1)
        {
            grainToggle.isOn = true;
        } else
        {
            grainToggle.isOn = false;
        }

        if(PlayerPrefs.GetInt("MouseMode", 0) == 1)
        {
            mouseButtonNumber = 1;
        } else
        {
            mouseButtonNumber = 0;
        }
        SetMouseMode();

        // Runs the main handlers once, whether or not the loaded values fired them.
        UpdateAll();

    }

    void UpdateAll()
    {
        // Slider and toggle listeners fire only when a value changes, so loaded values equal to
        // the controls' current ones wouldn't apply. These calls cover the three volume sliders,
        // vsync, grain, fast start, auto eat, full screen, resolution and stat details.
        SFXSliderChanged();
        MusicSliderChanged();
        MasterSliderChanged();
        vSyncToggleChanged();
        GrainToggleChanged();
        FastStartToggleChanged();
        AutoEatToggleChanged();
        fullScreenToggleChanged();
        ResolutionChanged();
        StatDetailsToggleChanged();
    }

    public void SwitchToPerkMenu()
    {
        // Shows only the perk menu and hides its own tab button. The other three buttons stay
        // visible to switch away. The three switches below follow the same pattern.
        cityMenu.SetActive(false);
        maladyMenu.SetActive(false);
        perkMenu.SetActive(true);
        jobsMenu.SetActive(false);
        perkMenuButton.SetActive(false);
        cityMenuButton.SetActive(true);
        maladyMenuButton.SetActive(true);
        jobsMenuButton.SetActive(true);


    }

    public void SwitchToCityMenu()
    {
        cityMenu.SetActive(true);
        maladyMenu.SetActive(false);
        perkMenu.SetActive(false);
        jobsMenu.SetActive(false);
        perkMenuButton.SetActive(true);
        cityMenuButton.SetActive(false);
        maladyMenuButton.SetActive(true);
        jobsMenuButton.SetActive(true);
        // Opening the city tab stops the new-item pulse and hides the icon. The jobs and malady
        // switches do the same for their icons.
        iTween.Stop(cityNewIcon);
        cityNewIcon.SetActive(false);
    }

    public void SwitchToJobsMenu()
    {
        cityMenu.SetActive(false);
        maladyMenu.SetActive(false);
        perkMenu.SetActive(false);
        jobsMenu.SetActive(true);
        perkMenuButton.SetActive(true);
        cityMenuButton.SetActive(true);
        maladyMenuButton.SetActive(true);
        jobsMenuButton.SetActive(false);
        iTween.Stop(jobNewIcon);
        jobNewIcon.SetActive(false);
    }

    public void SwitchToMaladyMenu()
    {
        cityMenu.SetActive(false);
        maladyMenu.SetActive(true);
        perkMenu.SetActive(false);
        jobsMenu.SetActive(false);
        jobsMenuButton.SetActive(true);
        perkMenuButton.SetActive(true);
        cityMenuButton.SetActive(true);
        maladyMenuButton.SetActive(false);
        iTween.Stop(maladyNewIcon);
        maladyNewIcon.SetActive(false);
    }
    
}

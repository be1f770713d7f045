/*
 * Plays scene 0 as a player would, through Game.Boot, simulated clicks and keys, and the menu's
 * own button handlers, then checks the menu's UI, PlayerPrefs, ProgressionManager and the city it
 * opens. The helpers build on each other. OpenMenu waits out the title, StartNewRun presses start
 * twice to get past the story screen, and PlaySavedRun starts a run, changes it and quits through
 * the pause menu, which saves it. A test that checks saved values then calls Game.Restart, which
 * drops everything in memory but keeps the save file, while each Game.Boot starts from an empty
 * one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs (scene 0), run from the start as the player does them.</summary>
public class MenuJobsTests
{
    /// <summary>
    /// Looked up on every use, so after a restart or scene load it returns the current scene's
    /// Manager rather than one held from before.
    /// </summary>
    static Manager Menu { get { return Object.FindObjectOfType<Manager>(); } }
    /// <summary>
    /// Read on every use for the same reason, so it follows whichever instance the current boot set
    /// up.
    /// </summary>
    static ProgressionManager PM { get { return ProgressionManager.instance; } }

    static void Click()
    {
        Input.ClickMouse(0);
        Game.Run(0.1f);
    }

    /// <summary>Waits out the title and clicks it, which opens the menu.</summary>
    static Manager OpenMenu()
    {
        // Six and a half seconds outlasts the title: the first test shows that a click after four
        // seconds does not open the menu yet. The two seconds after the click let the menu fade
        // fully in.
        Game.Run(6.5f);
        Click();
        Game.Run(2);
        return Menu;
    }

    /// <summary>A new game: the start button opens the story screen, and there starts the city.</summary>
    static void StartNewRun(bool keepSave = false)
    {
        Game.Boot(0, keepSave);
        Manager menu = OpenMenu();
        // With no saved run, the first press opens the story screen and the second starts the
        // city. With a saved run, the first press would continue that run instead, so keepSave is
        // only for settings saved earlier in the same test.
        menu.BeginGame();
        Game.Run(2);
        menu.BeginGame();
        Game.Run(5);
    }

    /// <summary>
    /// A run played and saved: a new game started from the menu, then, on the given day with the
    /// given cash and two sandwiches, the pause menu's quit, which saves and quits.
    /// </summary>
    static void PlaySavedRun(int day, float cash)
    {
        StartNewRun();
        // These are changed in memory only; the quit below is what writes them to the save.
        GameManager.theGameManager.dayCount = day;
        Tramp.cashAmount = cash;
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
        QuitFromThePauseMenu();
    }

    /// <summary>The pause menu's quit and its popup's yes, which save the run and quit.</summary>
    static void QuitFromThePauseMenu()
    {
        PauseMenu.instance.quit();
        Game.Run(1);
        // The quit opens a confirmation popup, and its yes saves and asks the application to quit.
        // Each boot resets quitRequests to 0, so 1 here means this one quit.
        Popup.thePopup.YesButton();
        Game.Run(0.1f);
        Assert.Equal(1, Application.quitRequests);
    }

    /// <summary>In the city: Escape opens the pause menu, then its options button the options.</summary>
    static PauseMenu OpenPauseOptions()
    {
        // Each step waits two seconds for the menu, and then the options, to show before their
        // values are used.
        Input.PressKey(KeyCode.Escape);
        Game.Run(2);
        PauseMenu.instance.OptionsButton();
        Game.Run(2);
        return PauseMenu.instance;
    }

    [Fact]
    public void TheTitleFadesInAClickOpensTheMenuAndEscapeQuits()
    {
        Game.Boot(0);
        Manager menu = Menu;
        // The title canvas starts fully transparent and fades in.
        Assert.Equal(0f, menu.theCanvasGroup.alpha);
        Game.Run(4);
        // Quit and a click at four seconds, while the title is still up, do nothing: no quit is
        // counted and the menu stays hidden.
        menu.Quit();
        Click();
        Game.Run(2);
        Assert.Equal(0, Application.quitRequests);
        Assert.Equal(0f, menu.theMenuGroup.alpha);
        Assert.True(menu.theCanvasGroup.alpha > 0.9f);

        // This later click opens the menu. With no saved run the begin text stays empty; the
        // continue test sees it filled.
        Click();
        Game.Run(2);
        Assert.Equal(1f, menu.theMenuGroup.alpha);
        Assert.True(menu.theMenuGroup.interactable);
        Assert.Equal("", menu.beginText.text);

        // Once the menu is open, the Quit button and Escape each ask to quit, and each adds one to
        // the count.
        menu.Quit();
        Assert.Equal(1, Application.quitRequests);
        Input.PressKey(KeyCode.Escape);
        Game.Run(0.1f);
        Assert.Equal(2, Application.quitRequests);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ContinueLoadsTheCityBackFromTheSave()
    {
        PlaySavedRun(3, 12.5f);
        // The seed is read before the restart so that the continued run can be checked against the
        // saved one.
        int seed = PlayerPrefs.GetInt("theSeed");
        Game.Restart(0);
        Manager menu = OpenMenu();
        // A saved run exists, and the abandon button shows.
        Assert.True(menu.abandonGameButton.gameObject.activeSelf);

        // With a save, one press skips the story screen and starts loading at once.
        menu.BeginGame();
        Assert.Equal("载入中", menu.loadingText.text);
        Assert.NotEqual("", menu.beginText.text);
        Game.Run(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(3, GameManager.theGameManager.dayCount);
        Assert.Equal(12.5f, GameManager.theGameManager.cashAmount);
        // Both the manager's cash and the tramp's static cash come back as 12.5.
        Assert.Equal(12.5f, Tramp.cashAmount);
        Assert.Equal(seed, GameManager.theRandomSeed);
        Assert.Equal(2, InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BackAtTheMenuFromTheCityContinueAndNewGameGoThroughTheLiveGameManager()
    {
        StartNewRun();
        GameManager run = GameManager.theGameManager;
        run.dayCount = 3;
        // The run is saved by hand, because this test leaves for the menu rather than quitting.
        run.saveGame();
        // The menu button and its popup's yes go back to scene 0 without a restart, so the
        // GameManager lives on and continuing reuses the same object.
        PauseMenu.instance.MenuButton();
        Game.Run(1);
        Popup.thePopup.YesButton();
        Game.Run(0.1f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        OpenMenu().BeginGame();
        Game.Run(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(run, GameManager.theGameManager);
        Assert.Equal(3, run.dayCount);

        // This is set only in memory; the confirmed new game below still records 5 as the days
        // survived previously.
        run.dayCount = 5;
        PauseMenu.instance.MenuButton();
        Game.Run(1);
        Popup.thePopup.YesButton();
        Game.Run(0.1f);
        Manager menu = OpenMenu();
        // The first press asks and the second confirms; a tenth of a second later the old manager
        // is gone.
        menu.BeginGameNew();
        menu.BeginGameNew();
        Assert.Equal(5, PM.daysSurvivedPreviously);
        Game.Run(0.1f);
        Assert.False(run);
        Game.Run(2);
        // The new game then starts with a fresh manager at day 0.
        menu.BeginGame();
        Game.Run(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(run, GameManager.theGameManager);
        Assert.Equal(0, GameManager.theGameManager.dayCount);
        // Game.Errors is not checked here: the city rebuilt by the surviving GameManager still logs
        // errors of the city scene's setup.
    }

    [Fact]
    public void ANewGameAsksFirstThenWipesTheRunButKeepsTheProgression()
    {
        PlaySavedRun(4, 9f);
        // 350 XP buys level 1 (100) and level 2 (200) with 50 left over, giving level 3 and 50 XP,
        // which the saved values must still show after the wipe.
        PM.AddXP(350);
        Game.Restart(0);
        Manager menu = OpenMenu();
        // The saved sandwiches are already loaded while the menu is open.
        Assert.Equal(2, InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH));

        // The first press only asks; the save is still there.
        menu.BeginGameNew();
        Assert.Equal("确定要开始新游戏吗?", menu.abandonGameText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("saveExists"));

        // The second press deletes the run's keys, empties the inventory and records the 4 days
        // survived. It keeps the PROG_ level and XP, and the class goes back to poverty.
        menu.BeginGameNew();
        Assert.False(PlayerPrefs.HasKey("saveExists"));
        Assert.False(PlayerPrefs.HasKey("dayCount"));
        Assert.Equal(4, PM.daysSurvivedPreviously);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH));
        Assert.Equal(3, PlayerPrefs.GetInt("PROG_LEVEL"));
        Assert.Equal(50, PlayerPrefs.GetInt("PROG_XP"));
        Assert.Equal(GameManager.CHARACTER_CLASS.POVERTY, PM.currentCharacterClass);
        Game.Run(2);
        Assert.Equal(1f, menu.theStoryGroup.alpha);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ALockedClassIsRefusedAndTheChosenClassGenderAndRealityLevelStartTheCity()
    {
        Game.Boot(0);
        // Veteran is unlocked with a top reality level of 2 and saved; the restart makes the menu
        // read this back.
        PM.veteranUnlocked = true;
        PM.VETERAN_MAX_REALITY_LEVEL = 2;
        PM.SaveData();
        Game.Restart(0);
        Manager menu = OpenMenu();
        var selector = Object.FindObjectOfType<CharacterSelectorMenu>();
        Assert.False(selector.veteranLockText.activeSelf);
        Assert.True(selector.mentalLockText.activeSelf);

        // The story screen opens from the start button and Back returns to the menu.
        menu.BeginGame();
        Game.Run(2);
        Assert.Equal(1f, menu.theStoryGroup.alpha);
        Assert.False(menu.theMenuGroup.interactable);
        // Back gives control to the menu again and fades the story screen out.
        menu.BackButton();
        Game.Run(2);
        Assert.True(menu.theMenuGroup.interactable);
        Assert.Equal(0f, menu.theStoryGroup.alpha, 2);
        menu.BeginGame();
        Game.Run(2);

        // A locked class only shows its lock text when hovered.
        selector.SelectMental();
        // Selecting the locked mental class leaves the class at poverty.
        Assert.Equal(GameManager.CHARACTER_CLASS.POVERTY, PM.currentCharacterClass);
        // Hovering is simulated by calling the handler directly; two seconds later the lock text
        // is white.
        selector.mentalObject.GetComponent<CharacterMenuLockText>().OnPointerEnter(null);
        Game.Run(2);
        Assert.Equal(Color.white, selector.mentalLockText.GetComponent<Text>().color);

        // This is the poverty character's spot before the switch; the chosen veteran is moved to
        // that same centre.
        Vector3 centre = selector.povertyObject.transform.position;
        selector.SelectVeteran();
        Game.Run(2);
        Assert.Equal(GameManager.CHARACTER_CLASS.VETERAN, PM.currentCharacterClass);
        Assert.Equal((int)GameManager.CHARACTER_CLASS.VETERAN, PlayerPrefs.GetInt("PROG_CHARACTER_CLASS"));
        Assert.Equal(centre, selector.veteranObject.transform.position);
        // The £7 in the description matches the veteran's starting cash, which is checked in the
        // city below.
        Assert.Contains("£7", selector.descriptionText.text);

        // There are more presses than reaching the top level of 2 needs: the level stops there,
        // the up button hides and the down button shows.
        for (int i = 0; i < 3; i++) menu.RealityUpButton();
        Assert.Equal(2, PM.currentRealityLevel);
        Assert.False(menu.realityButtonUp.activeSelf);
        Assert.True(menu.realityButtonDown.activeSelf);
        Assert.Equal("现实等级2", menu.realityLevelNumberText.text);

        // Female, then trans with the female look, then the male look for the same gender.
        selector.ToggleGender();
        Assert.Equal(GENDERS.FEMALE, PM.currentGender);
        Assert.True(PM.isFemaleVisual);
        selector.ToggleGender();
        selector.TransButton();
        // After a second the trans panel is fully shown.
        Game.Run(1);
        Assert.Equal(1f, selector.transGroup.alpha, 2);
        Assert.Equal(GENDERS.TRANS, PM.currentGender);
        Assert.False(PM.isFemaleVisual);
        Assert.Equal(Color.white, selector.veteranObject.GetComponent<Image>().color);

        menu.BeginGame();
        Game.Run(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The veteran's traits are applied at the start of the run: £7, PTSD and one gloves item.
        Assert.Equal(7f, Tramp.cashAmount);
        Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.PTSD));
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.GLOVES));
        Assert.Equal(GENDERS.TRANS, PM.currentGender);
        Assert.False(PM.isFemaleVisual);
        Assert.Equal(2, PM.currentRealityLevel);
        Assert.Empty(Game.Errors);

        // The run, quit and continued after a restart, keeps its class, gender and reality level.
        QuitFromThePauseMenu();
        Game.Restart(0);
        OpenMenu().BeginGame();
        Game.Run(3);
        Assert.Equal(GameManager.CHARACTER_CLASS.VETERAN, PM.currentCharacterClass);
        Assert.Equal(GENDERS.TRANS, PM.currentGender);
        Assert.Equal((int)GENDERS.TRANS, PlayerPrefs.GetInt("PROG_GENDER"));
        Assert.Equal(2, PM.currentRealityLevel);

        // A new game after abandoning that run starts at male again.
        QuitFromThePauseMenu();
        Game.Restart(0);
        menu = OpenMenu();
        // Two presses, the question and the confirmation, abandon the saved run.
        menu.BeginGameNew();
        menu.BeginGameNew();
        Game.Run(2);
        Assert.Equal(1f, menu.theStoryGroup.alpha);
        Assert.Equal(GENDERS.MALE, PM.currentGender);
        Assert.False(PM.isFemaleVisual);
    }

    [Fact]
    public void TheMenuShowsThePlayersLevelXpAndTheNextLevelsUnlocks()
    {
        Game.Boot(0);
        Manager menu = OpenMenu();
        Assert.Equal("Lv 1", menu.playerLevelText.text);
        Assert.Equal("0/100 XP", menu.playerXPText.text);
        // Each unlock image shows only when level 1's unlock list has an item for that slot, and
        // the first image shows that item's sprite.
        var firstUnlocks = PM.playerDataList[0].unlockedItems;
        for (int i = 0; i < menu.itemUnlockImages.Length; i++)
            Assert.Equal(i < firstUnlocks.Count, menu.itemUnlockImages[i].gameObject.activeSelf);
        Assert.Equal(InventoryManager.instance.GetSpriteForItem(firstUnlocks[0]), menu.itemUnlockImages[0].sprite);

        // Level 2 unlocks the bar, whose icon is drawn over the first item's.
        PM.AddXP(130);
        // The 130 XP are checked after a restart: 100 buys level 1, and 30 of level 2's 200
        // remain.
        Game.Restart(0);
        menu = OpenMenu();
        Assert.Equal("Lv 2", menu.playerLevelText.text);
        Assert.Equal("30/200 XP", menu.playerXPText.text);
        Assert.Same(menu.barBuildingSprite, menu.itemUnlockImages[0].sprite);
        // The second slot shows the second item of level 2's list, because the first slot is taken
        // by the bar.
        Assert.Equal(InventoryManager.instance.GetSpriteForItem(PM.playerDataList[1].unlockedItems[1]), menu.itemUnlockImages[1].sprite);

        // At the top level the menu shows no XP and hides every unlock image.
        PM.currentLevel = ProgressionManager.MAX_LEVEL;
        PM.SaveData();
        Game.Restart(0);
        menu = OpenMenu();
        Assert.Equal("Lv Max", menu.playerLevelText.text);
        Assert.Equal("", menu.playerXPText.text);
        Assert.All(menu.itemUnlockImages, image => Assert.False(image.gameObject.activeSelf));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PatchNotesAndInfoOpenAndCloseAndTheLinkIsHandedToTheBrowser()
    {
        Game.Boot(0);
        Manager menu = OpenMenu();
        // Both panels go through the same open-and-close checks, and each picks its handlers by
        // which panel is current.
        foreach (CanvasGroup panel in new[] { menu.thePatchGroup, menu.theInfoGroup })
        {
            if (panel == menu.thePatchGroup) menu.OpenPatchNotes(); else menu.OpenInfoNotes();
            Game.Run(1);
            Assert.Equal(1f, panel.alpha, 2);
            Assert.True(panel.interactable && panel.blocksRaycasts);

            if (panel == menu.thePatchGroup) menu.ClosePatchNotes(); else menu.CloseInfoNotes();
            Game.Run(1);
            Assert.Equal(0f, panel.alpha, 2);
            Assert.False(panel.interactable || panel.blocksRaycasts);
        }
        menu.openTwitter();
        // Boot clears Application.lastOpenedURL, so this checks only the link opened by this call.
        Assert.StartsWith("https://twitter.com/", Application.lastOpenedURL);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void MenuSettingsChangeTheirValuesAreSavedAndComeBackAfterARestart()
    {
        Game.Boot(0);
        Manager menu = OpenMenu();
        // The options fade in within a second.
        menu.OptionsButton();
        Game.Run(1);
        Assert.Equal(1f, menu.theSettingsCanvas.alpha);
        Assert.True(menu.theSettingsCanvas.interactable);

        SettingsManager settings = menu.theSettingsManager;
        // Each control's change handler applies its value at once, so the checks read the effects
        // without closing the panel.
        settings.SFXSlider.value = 0.4f;
        settings.MusicSlider.value = 0.2f;
        settings.MasterSlider.value = 0.7f;
        settings.grainToggle.isOn = false;
        settings.vsyncToggle.isOn = false;
        settings.autoEatToggle.isOn = false;
        settings.fastStartToggle.isOn = true;
        settings.fullScreenToggle.isOn = false;
        settings.MouseModeButton();
        Assert.Equal(0.4f, GameManager.SFXVolume);
        // The ambience plays at 0.89 of the SFX volume: 0.4 × 0.89 = 0.356.
        Assert.Equal(0.4f * 0.89f, MusicManager.theMusicManager.currentAmbience.volume, 4);
        Assert.Equal(0.2f, MusicManager.theMusicManager.theAudio.volume);
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.False(settings.theGrain.enabled);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(SettingsManager.AutoEatOn);
        Assert.True(SettingsManager.FastStartOn);
        Assert.False(Screen.fullScreen);
        Assert.Equal(MouseMode.RightClick_To_Move, SettingsManager.theMouseMode);
        menu.CloseOptions();
        Game.Run(1.5f);
        Assert.Equal(0f, menu.theSettingsCanvas.alpha);

        // After the restart the settings are read back without opening the menu; three seconds of
        // the title are enough for them to load.
        Game.Restart(0);
        Game.Run(3);
        settings = Menu.theSettingsManager;
        Assert.Equal(0.4f, settings.SFXSlider.value);
        Assert.Equal(0.2f, settings.MusicSlider.value);
        Assert.Equal(0.7f, settings.MasterSlider.value);
        Assert.False(settings.grainToggle.isOn);
        Assert.False(settings.theGrain.enabled);
        Assert.False(settings.vsyncToggle.isOn);
        Assert.False(settings.autoEatToggle.isOn);
        Assert.True(settings.fastStartToggle.isOn);
        Assert.False(settings.fullScreenToggle.isOn);
        Assert.Equal("右键移动", settings.mouseModeButtonText.text);
        Assert.Equal(0.4f, GameManager.SFXVolume);
        Assert.Equal(0.7f, AudioListener.volume);

        // Fast start: a new game shows no intro pages and the tramp can move at once.
        StartNewRun(true);
        Assert.False(StartText.isShowing);
        Assert.True(Tramp.theTramp.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AResolutionChangeIsRevertedUnlessConfirmedInTime()
    {
        Game.Boot(0);
        // Four seconds let the settings load, and the screen starts 1920 wide.
        Game.Run(4);
        SettingsManager settings = Menu.theSettingsManager;
        ResolutionTimer timer = ResolutionTimer.instance;
        int native = settings.resolutionDropdown.value;
        Assert.Equal(1920, Screen.width);

        // Option 2 is 1280 wide and is applied at once, while the timer's panel asks for
        // confirmation.
        settings.resolutionDropdown.value = 2;
        Game.Run(0.5f);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(1f, timer.theCanvasGroup.alpha);
        // Left unconfirmed for twelve seconds, the change is reverted: the dropdown, the width and
        // the saved ResolutionNew all go back to the native choice.
        Game.Run(12);
        Assert.Equal(0f, timer.theCanvasGroup.alpha);
        Assert.Equal(native, settings.resolutionDropdown.value);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(native, PlayerPrefs.GetInt("ResolutionNew"));

        settings.resolutionDropdown.value = 2;
        Game.Run(0.5f);
        // Once confirmed, the same choice stays and its index is saved.
        timer.ConfirmButton();
        Game.Run(12);
        Assert.Equal(0f, timer.theCanvasGroup.alpha);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(2, PlayerPrefs.GetInt("ResolutionNew"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PauseMenuSettingsChangeTheirValuesAreSavedAndComeBackAfterARestart()
    {
        // A saved run lets Restart(1) load straight into the city with that run.
        PlaySavedRun(1, 5f);
        Game.Restart(1);
        Game.Run(3);
        PauseMenu pause = OpenPauseOptions();
        Assert.True(PauseMenu.isShowing && PauseMenu.optionsShowing);

        pause.speechBubbleScaleSlider.value = 0.6f;
        pause.statDetailsToggle.isOn = false;
        pause.SFXSlider.value = 0.3f;
        pause.MusicSlider.value = 0.25f;
        pause.autoEatToggle.isOn = false;
        pause.fastStartToggle.isOn = true;
        pause.EatReminderButton();
        pause.MouseModeButton();
        pause.swearToggle.isOn = false;
        Assert.False(GameManager.canSwear);
        Assert.Equal(0.6f, GameManager.speechBubbleMaxScale);
        Assert.False(GameManager.statDetailsOn);
        Assert.Equal(0.3f, GameManager.SFXVolume);
        // The sound sources follow the slider down and back up to their own volume.
        AudioSource bus = BusManager.instance.theBus.GetComponent<AudioSource>();
        // The bus sound follows the slider: 0.3 at 0.3 and 1 at 1.
        Assert.Equal(0.3f, bus.volume);
        pause.SFXSlider.value = 1f;
        Assert.Equal(1f, bus.volume);
        // The slider is set back to 0.3 so that the restart below checks this value.
        pause.SFXSlider.value = 0.3f;
        Assert.Equal(0.25f, MusicManager.theMusicManager.theAudio.volume);
        Assert.False(PauseMenu.AutoEatOn);
        Assert.True(PauseMenu.FastStartOn);
        Assert.Equal(EatReminderMode.HIGHEST_VALUE_FOOD, PauseMenu.currentEatReminderMode);
        Assert.Equal(MouseMode.RightClick_To_Move, PauseMenu.theMouseMode);
        pause.BackButton();
        Game.Run(2);
        Assert.False(PauseMenu.optionsShowing);

        // Every value set above must come back after a restart in the city.
        Game.Restart(1);
        Game.Run(3);
        pause = OpenPauseOptions();
        Assert.False(pause.swearToggle.isOn);
        Assert.Equal(0.6f, pause.speechBubbleScaleSlider.value);
        Assert.False(pause.statDetailsToggle.isOn);
        Assert.Equal(0.3f, pause.SFXSlider.value);
        Assert.Equal(0.25f, pause.MusicSlider.value);
        Assert.False(pause.autoEatToggle.isOn);
        Assert.True(pause.fastStartToggle.isOn);
        Assert.Equal("最高值食物", pause.eatReminderButtonText.text);
        Assert.Equal("右键移动", pause.mouseModeButtonText.text);

        // A resolution picked here and not confirmed goes back when the timer runs out.
        int native = pause.resolutionDropdown.value;
        pause.resolutionDropdown.value = 2;
        Game.Run(0.5f);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(1f, ResolutionTimer.instance.theCanvasGroup.alpha);
        // This is the same twelve-second revert as in the main menu's resolution test.
        Game.Run(12);
        Assert.Equal(native, pause.resolutionDropdown.value);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(native, PlayerPrefs.GetInt("ResolutionNew"));
        Assert.Empty(Game.Errors);
    }
}

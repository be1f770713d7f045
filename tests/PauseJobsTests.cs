/*
 * Drives the city's pause menu through the same inputs a player uses. Each test boots the city and
 * clicks past the intro with EnterCity, opens the menu with a key through PressKey, then presses
 * the menu's own buttons. Afterwards it checks the clock, the active scene, the saved prefs and
 * the surviving singletons. The bag test walks the tabs and checks that time stops while the menu
 * is open. The other two leave the city by reset, by the main-menu button and by quit, each
 * confirmed with the popup's yes button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The pause menu in the city and leaving the city from it: back to the menu, reset, quit.</summary>
public class PauseJobsTests
{
    /// <summary>
    /// Read afresh on each access, so after a second EnterCity in the same test these return
    /// whichever instance is current then.
    /// </summary>
    static GameManager GM { get { return GameManager.theGameManager; } }
    static PauseMenu Pause { get { return PauseMenu.instance; } }

    /// <summary>Loads the city and clicks through the intro until the tramp can walk.</summary>
    static void EnterCity()
    {
        Game.Boot(1);
        // Up to 60 steps, clicking only while the intro text shows. The loop ends once the tramp
        // exists, can move, the intro has finished and its text is gone. While the tramp is still
        // missing, the condition stays true without reading canMove.
        for (int i = 0; i < 60 && !(Tramp.theTramp && Tramp.theTramp.canMove && StartText.startFinished && !StartText.isShowing); i++)
        {
            if (StartText.isShowing) Input.ClickMouse(0);
            Game.Run(1);
        }
        // Fails here, at the intro, if the loop ran out, rather than at a later and less clear
        // assertion.
        Assert.True(Tramp.theTramp.canMove);
    }

    static void PressKey(KeyCode key)
    {
        // Each press is followed by one run, so the press is handled before the caller's next
        // assertion.
        Input.PressKey(key);
        Game.Run(1);
    }

    [Fact]
    public void TheBagOpensWithItsTabsStopsTheClockAndCloses()
    {
        EnterCity();
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
        GM.AwardPerkNoww(GameManager.thePerks.SURVIVOR);
        GM.AwardPerkNoww(GameManager.thePerks.ALC_ADDICT);
        Game.Run(1);
        int owned = GM.perkCollection.Count(p => p);

        PressKey(KeyCode.I);
        Assert.True(PauseMenu.isShowing);
        // The perk count (taken before the addiction is turned into a malady), the sandwiches in the bag, the malady.
        Assert.Equal(owned + "/" + (GM.perkCollection.Length - 3), Pause.perkCountText.text);
        Assert.Contains(Pause.theInventoryButtons, b => b.gameObject.activeInHierarchy && b.theItem == ITEM_TYPES.SANDWICH);
        // Opening the bag turns the alcohol addiction perk into a malady: the perk is gone and
        // exactly one malady is held.
        Assert.False(GM.HasPerk(GameManager.thePerks.ALC_ADDICT));
        Assert.Equal(1, MaladyManager.instance.GetMaladyCount());
        // The addiction popup is only up one run after the menu opened, so the test runs again
        // before checking it.
        Game.Run(1);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.ADDICTED_ALC, Popup.thePopup.theType);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
        Assert.False(Popup.isShowing);
        // The clock stands still while the bag is open.
        float hours = TimeManager.hours, minutes = TimeManager.minutes;
        Game.Run(10);
        Assert.Equal(hours, TimeManager.hours);
        Assert.Equal(minutes, TimeManager.minutes);

        // Each tab shows its own page and hides its own button.
        Pause.SwitchToCityMenu();
        Assert.True(Pause.cityMenu.activeInHierarchy && !Pause.perkMenu.activeSelf && !Pause.cityMenuButton.activeSelf);
        // A fresh run starts with police funding at level 0.
        Assert.Equal("Lv 0", Pause.cityMenu.GetComponent<CityMenu>().policeFundingLevelText.text);
        Pause.SwitchToJobsMenu();
        Assert.True(Pause.jobsMenu.activeInHierarchy && !Pause.cityMenu.activeSelf && !Pause.jobsMenuButton.activeSelf);
        // Added before the malady tab opens, so that page has two maladies to show: this one and
        // the alcohol addiction.
        MaladyManager.instance.AddMalady(MaladyTypes.ANXIETY);
        Pause.SwitchToMaladyMenu();
        Assert.True(Pause.maladyMenu.activeInHierarchy && !Pause.jobsMenu.activeSelf && !Pause.maladyMenuButton.activeSelf);
        Assert.Equal("选择疾病可查看详情", MaladyManager.instance.descriptionText.text);
        // The page shows an icon for each malady held and no other; hovering one describes it.
        MaladyIcon[] shown = Pause.maladyMenu.GetComponentsInChildren<MaladyIcon>().Where(i => i.theImage.enabled).OrderBy(i => i.type).ToArray();
        Assert.Equal(new[] { MaladyTypes.ALC_ADDICT, MaladyTypes.ANXIETY }, shown.Select(i => i.type));
        // After the sort, shown[1] is the anxiety icon; calling SetText is what hovering it does.
        shown[1].SetText();
        Assert.Equal(MaladyManager.instance.GetText(MaladyTypes.ANXIETY), MaladyManager.instance.descriptionText.text);
        Assert.NotEmpty(MaladyManager.instance.descriptionText.text);
        Pause.SwitchToPerkMenu();
        Assert.True(Pause.perkMenu.activeInHierarchy && !Pause.maladyMenu.activeSelf && !Pause.perkMenuButton.activeSelf);
        Pause.OpenSpecialInventory();
        Assert.True(Pause.specialInvenotryObject.activeInHierarchy && !Pause.normalInventoryObject.activeSelf);
        Pause.OpenNormalInventory();
        Assert.True(Pause.normalInventoryObject.activeInHierarchy);

        Pause.leaveButton();
        Game.Run(2);
        Assert.False(PauseMenu.isShowing);
        // With the menu closed, ten more runs must move the clock, the counterpart of the
        // frozen-clock check above.
        Game.Run(10);
        Assert.NotEqual(hours * 60 + minutes, TimeManager.hours * 60 + TimeManager.minutes);

        // After eight in the evening the bag does not open.
        TimeManager.hours = 20.5f;
        PressKey(KeyCode.Escape);
        Assert.False(PauseMenu.isShowing);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ResetTakesTwoPressesWipesTheSaveAndGoesToTheMenu()
    {
        EnterCity();
        // A saved day count gives the reset something to wipe; the checks after the reset look for
        // its key being gone.
        GM.dayCount = 4;
        GM.saveGame();
        // Held before the reset so the test can check afterwards that it was destroyed: a
        // destroyed Unity object converts to false.
        ProgressionManager progress = ProgressionManager.instance;
        PressKey(KeyCode.P);

        // The first press only arms the reset, swapping the button text for the expected
        // confirmation and raising no popup; the second press raises the reset popup.
        Pause.ResetButton();
        Game.Run(1);
        Assert.False(Popup.isShowing);
        Assert.Equal("真的要重置吗?!", Pause.theResetText.text);
        Pause.ResetButton();
        Game.Run(1);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.RESET, Popup.thePopup.theType);
        Popup.thePopup.YesButton();
        Game.Run(0.1f);

        // Build index 0 is the menu scene the reset goes to.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerPrefs.HasKey("saveExists"));
        Assert.False(PlayerPrefs.HasKey("dayCount"));
        Assert.False(progress);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheMenuButtonLeavesTheCityAndQuitSavesAndAsksToQuit()
    {
        EnterCity();
        // Kept so that, back at the menu, the test can check the same GameManager object is still
        // the singleton.
        GameManager run = GM;
        PressKey(KeyCode.P);
        Pause.MenuButton();
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.MAIN_MENU_PROMPT, Popup.thePopup.theType);
        Popup.thePopup.YesButton();
        Game.Run(0.1f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(run, GameManager.theGameManager);
        Assert.Empty(Game.Errors);

        // Boots the city again from the menu within the same test, with a day count to be saved by
        // quitting.
        EnterCity();
        GM.dayCount = 6;
        PressKey(KeyCode.P);
        Pause.quit();
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.QUIT, Popup.thePopup.theType);
        Popup.thePopup.YesButton();
        Game.Run(0.1f);
        // Confirming quit both records one quit request and saves the day count of 6 set above.
        Assert.Equal(1, Application.quitRequests);
        Assert.Equal(6, PlayerPrefs.GetInt("dayCount"));
        Assert.Empty(Game.Errors);
    }
}

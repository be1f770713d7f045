using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The end of a run, played from the city: dying (scene 2) and renting a home (scene 3).
/// Each test restarts the game into a run the city saved on day 11, as a player continuing it does.
/// </summary>
public class EndJobsTests
{
    /// <summary>
    /// Saves a run as the city leaves it (day 11, happiness 1, the given totals, the class traits
    /// already applied) plus what <paramref name="save"/> adds, restarts into the city and closes
    /// the low-happiness warning the loaded run raises.
    /// </summary>
    static void ContinueSavedRun(int happinessLost, float cashEarned, Action save = null)
    {
        Game.Boot(0);
        PlayerPrefs.SetInt("saveExists", 1);
        PlayerPrefs.SetInt("startingCharacterTraitsDone", 1);
        PlayerPrefs.SetInt("dayCount", 11);
        PlayerPrefs.SetInt("totalHappinessLost", happinessLost);
        PlayerPrefs.SetFloat("totalCash", cashEarned);
        PlayerPrefs.SetFloat("幸福值", 1);
        save?.Invoke();
        PlayerPrefs.Save();
        Game.Restart(1);
        Game.Run(5);
        // A new game session shows it once (Popup.lowHappinessDone is a static a real restart clears).
        if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.LOW_HAPPINESS)
            Popup.thePopup.ResumeButton();
    }

    /// <summary>Plays past 8:00 (nobody dies at night), loses the last of the happiness and waits for the death screen's menu.</summary>
    static DeathManager Die()
    {
        Game.Run(20);
        Tramp.theTramp.changeHappiness(-5);
        RunUntilScene(2, 20);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Game.Run(12);
        return UnityEngine.Object.FindObjectOfType<DeathManager>();
    }

    /// <summary>Rents the home with a job and the rent in the save, and waits for the ending to start.</summary>
    static EndingDirector RentAHome(Action save = null)
    {
        ContinueSavedRun(27, 110, () =>
        {
            PlayerPrefs.SetFloat("cash", 250);
            PlayerPrefs.SetInt("hasJob", 1);
            PlayerPrefs.SetInt("jobType", 1);
            save?.Invoke();
        });
        TrampSelector.instance.theHouseMenu.buy();
        Game.Run(5);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        return EndingDirector.instance;
    }

    static void RunUntilScene(int scene, int maxSeconds)
    {
        for (int t = 0; t < maxSeconds && SceneManager.GetActiveScene().buildIndex != scene; t++) Game.Run(1);
    }

    static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static void SaveClass(GameManager.CHARACTER_CLASS theClass, int realityLevel, int classTopLevel)
    {
        PlayerPrefs.SetInt("PROG_CHARACTER_CLASS", (int)theClass);
        PlayerPrefs.SetInt("PROG_REALITY_LEVEL", realityLevel);
        PlayerPrefs.SetInt("PROG_" + theClass + "_MAX_REALITY_LEVEL", classTopLevel);
    }

    [Fact]
    public void DyingShowsTheRunThenItsXpFillsTheBarThroughTwoLevelUpsAndContinueStartsANewRunAsTheSameCharacter()
    {
        // 27 + 3 happiness lost (the last -5 is damped to -3), 11 days, £110: 30 * 11 * 110 / 110 = 330 XP.
        ContinueSavedRun(27, 110, () => SaveClass(GameManager.CHARACTER_CLASS.VETERAN, 0, 0));
        DeathManager death = Die();
        Assert.Equal("生存天数：11", death.dayCountText.text);
        Assert.Equal("已解锁天赋：0/132", death.perkText.text);
        Assert.Equal("赚得: £110.00", death.cashText.text);
        Assert.False(death.theDog.enabled);
        Assert.Equal(1, death.theMenuCanvas.alpha, 2);

        Press("ContinueButton");
        Game.Run(20);
        // Levels 1 and 2 cost 100 and 200; the prizes are their twelve items and the bar.
        Assert.Equal(3, ProgressionManager.instance.currentLevel);
        Assert.Equal(30, ProgressionManager.instance.currentXP);
        Assert.Equal(3, PlayerPrefs.GetInt("PROG_LEVEL"));
        Assert.Equal("30/300", death.xpText.text);
        Assert.Equal(13, death.gridTransform.childCount);

        GameManager oldRun = GameManager.theGameManager;
        Press("NextRunButton");
        RunUntilScene(1, 10);
        Game.Run(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(oldRun);
        Assert.Equal(0, GameManager.theGameManager.dayCount);
        Assert.Equal(GameManager.CHARACTER_CLASS.VETERAN, ProgressionManager.instance.currentCharacterClass);
        Assert.Equal(3, ProgressionManager.instance.currentLevel);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void DeathXpIsCappedAt750AndTheMenuButtonWipesTheRunButKeepsTheProgressAndTheColdWarning()
    {
        ContinueSavedRun(200, 500, () =>
        {
            PlayerPrefs.SetInt("dayCount", 30);
            PlayerPrefs.SetInt("hasDog", 1);
            PlayerPrefs.SetInt("hasShownColdWarning", 1);
            SaveClass(GameManager.CHARACTER_CLASS.VETERAN, 0, 0);
        });
        DeathManager death = Die();
        Assert.True(death.theDog.enabled);

        // 203 * 30 * 500 / 110 is far above the cap: 750 XP buys levels 1-3 (100 + 200 + 300) and leaves 150.
        Press("ContinueButton");
        Game.Run(25);
        Assert.Equal(4, ProgressionManager.instance.currentLevel);
        Assert.Equal(150, ProgressionManager.instance.currentXP);

        Press("BackToMenuButton");
        RunUntilScene(0, 10);
        Game.Run(3);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(GameManager.theGameManager);
        Assert.Equal(0, PlayerPrefs.GetInt("saveExists"));
        Assert.Equal(0, PlayerPrefs.GetInt("dayCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("hasShownColdWarning"));
        Assert.Equal(4, PlayerPrefs.GetInt("PROG_LEVEL"));
        Assert.Equal(150, PlayerPrefs.GetInt("PROG_XP"));
        Assert.Equal((int)GameManager.CHARACTER_CLASS.POVERTY, PlayerPrefs.GetInt("PROG_CHARACTER_CLASS"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void RentingAHomeWithOneStoryDonePlaysTheShortEndingRaisesTheRealityLevelAwardsTheXpAndReturnsToTheTitle()
    {
        EndingDirector ending = RentAHome();
        Assert.Equal(50, Tramp.cashAmount);
        Assert.False(ending.testModeOn);
        Assert.True(ending.centreText.enabled);
        Assert.Contains("解锁了一个新现实等级", ending.centreText.text);
        Assert.Equal(1, ProgressionManager.instance.POVERTY_MAX_REALITY_LEVEL);
        Assert.True(ProgressionManager.instance.mentalUnlocked);

        // 27 * 11 * 110 / 110 = 297 XP: level 1 (100) and 197 towards level 2's 200.
        RunUntilScene(0, 120);
        Game.Run(3);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("PROG_LEVEL"));
        Assert.Equal(197, PlayerPrefs.GetInt("PROG_XP"));
        Assert.Equal(1, PlayerPrefs.GetInt("PROG_POVERTY_MAX_REALITY_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("PROG_MENTAL_UNLOCKED"));
        Assert.Equal(0, PlayerPrefs.GetInt("saveExists"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WithThreeStoriesDoneTheTrueEndingPlaysThroughTheCreditsGrantsItsAchievementAndReturnsToTheTitle()
    {
        // Veteran and mental done; finishing poverty makes three.
        EndingDirector ending = RentAHome(() =>
        {
            PlayerPrefs.SetInt("PROG_VETERAN_MAX_REALITY_LEVEL", 1);
            PlayerPrefs.SetInt("PROG_MENTAL_MAX_REALITY_LEVEL", 1);
        });
        Assert.True(ending.testModeOn);

        RunUntilScene(0, 320);
        Game.Run(3);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("TRUE_ENDING", Steamworks.SteamUserStats.StoredAchievements);
        Assert.Equal(2, PlayerPrefs.GetInt("PROG_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("PROG_POVERTY_MAX_REALITY_LEVEL"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheRealityLevelRisesOnlyAtTheClassesTopBelowTenAndTheEndingShowsThePlayedCharacter()
    {
        // Below the class's top level: nothing rises, so two stories done stay two and the ending is short.
        EndingDirector ending = RentAHome(() =>
        {
            SaveClass(GameManager.CHARACTER_CLASS.POVERTY, 0, 2);
            PlayerPrefs.SetInt("PROG_VETERAN_MAX_REALITY_LEVEL", 1);
        });
        Assert.DoesNotContain("解锁了一个新现实等级", ending.centreText.text);
        Assert.Equal(2, ProgressionManager.instance.POVERTY_MAX_REALITY_LEVEL);
        Assert.False(ending.testModeOn);
        Assert.Empty(Game.Errors);

        // At the top, level 10: no eleventh level; three stories done give the true ending, with
        // the female abandoned character walking instead of the default one.
        ending = RentAHome(() =>
        {
            SaveClass(GameManager.CHARACTER_CLASS.ABANDONED, 10, 10);
            PlayerPrefs.SetInt("PROG_FEMALE_VISUAL", 1);
            PlayerPrefs.SetInt("PROG_POVERTY_MAX_REALITY_LEVEL", 1);
            PlayerPrefs.SetInt("PROG_VETERAN_MAX_REALITY_LEVEL", 1);
        });
        Assert.Equal(10, ProgressionManager.instance.ABANDONED_MAX_REALITY_LEVEL);
        Assert.DoesNotContain("解锁了一个新现实等级", ending.centreText.text);
        Assert.True(ending.testModeOn);
        Assert.Same(ending.abandonedCharacterF, ending.playerCharacter);
        Assert.True(ending.abandonedCharacterF.activeSelf);
        Assert.False(GameObject.Find("PovertyCharacter"));
        Assert.Empty(Game.Errors);
    }
}

using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The city's start-up and core loop (scene 1), save and resume and the editor keys.</summary>
public class CityJobsTests
{
    static GameManager GM { get { return GameManager.theGameManager; } }
    static Tramp T { get { return Tramp.theTramp; } }

    /// <summary>Loads the city and clicks through the intro (a fresh save's story pages) until the tramp can walk.</summary>
    static void EnterCity(bool keepSave = false)
    {
        Game.Boot(1, keepSave);
        for (int i = 0; i < 60 && !(T && T.canMove && StartText.startFinished && !StartText.isShowing); i++)
        {
            if (StartText.isShowing) Input.ClickMouse(0);
            Game.Run(1);
        }
        Assert.True(T.canMove);
    }

    /// <summary>What the player clicks on: the engine calls the object's OnMouseDown.</summary>
    static void MouseDown(Component target)
    {
        target.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
    }

    /// <summary>A left click at a screen point, stepped over one frame.</summary>
    static void ClickAt(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.ClickMouse(0);
        Game.Run(0.05f);
    }

    /// <summary>The street layout: each block's position and the building types it was given.</summary>
    static string Layout()
    {
        return string.Join(";", Object.FindObjectsOfType<Building>().OrderBy(b => b.transform.position.x).ThenBy(b => b.transform.position.z)
            .Select(b => b.transform.position + ":" + string.Join(",", b.theTypes)));
    }

    static StatIcon.STAT_TYPE[] ShownIcons()
    {
        return Object.FindObjectsOfType<StatIcon>().Where(i => i.isShowing).Select(i => i.thisType).ToArray();
    }

    [Fact]
    public void EnteringTheCityBuildsTheStreetsPlaysTheIntroAndARestartLoadsTheSaveWithoutIt()
    {
        Game.Boot(1);
        Game.Run(1);
        // A fresh save: the city is built and saved at once, and the class's story shows over it.
        Assert.True(GM.isFreshSave);
        Assert.True(StartText.isShowing);
        Assert.NotEqual("", StartText.instance.GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("saveExists"));
        Assert.Equal(GameManager.theRandomSeed, PlayerPrefs.GetInt("theSeed"));
        Assert.Equal(2 * 49, Object.FindObjectsOfType<Building>().Length);
        Assert.Equal(2, GM.parkBuildings.Count);
        Assert.NotEmpty(GM.shopBuildings);
        Assert.NotEmpty(GM.shelterBuildings);
        Assert.NotEmpty(GM.jobBuildings);
        Assert.Equal(4, GM.billboards.Count);
        Assert.True(GM.startingCharacterTraitsDone);
        Assert.False(T.canMove);

        // Two clicks turn the pages; then the camera comes down onto the tramp and the day starts.
        for (int i = 0; i < 20 && StartText.isShowing; i++)
        {
            Input.ClickMouse(0);
            Game.Run(1);
        }
        Assert.False(StartText.isShowing);
        Assert.Equal(3f, Camera.main.orthographicSize);
        Game.Run(30);
        Assert.True(T.canMove);
        Assert.False(GM.isFreshSave);
        Assert.Equal(4f, Camera.main.orthographicSize);
        Assert.Equal(T.transform.position.y + 1.2f, Camera.main.transform.position.y, 3);
        Assert.Empty(Game.Errors);

        // Started again, the city loads from the save: no story, the tramp walks within a second.
        Game.Restart(1);
        Game.Run(1);
        Assert.False(GM.isFreshSave);
        Assert.False(StartText.isShowing);
        Assert.True(T.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void OneSavedSeedBuildsTheSameCityEveryTimeAndAnotherSeedAnotherCity()
    {
        EnterCity();
        string first = Layout();
        int seed = PlayerPrefs.GetInt("theSeed");

        Game.Restart(1);
        Game.Run(1);
        Assert.Equal(seed, GameManager.theRandomSeed);
        Assert.Equal(first, Layout());
        Game.Restart(1);
        Game.Run(1);
        Assert.Equal(first, Layout());

        PlayerPrefs.SetInt("theSeed", seed + 1);
        PlayerPrefs.Save();
        Game.Restart(1);
        Game.Run(1);
        Assert.NotEqual(first, Layout());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AfterARunOfSevenDaysTheTutorialCharacterOffersThreeStartBonusesAndGrantsThePickedOne()
    {
        Game.Boot(0);
        ProgressionManager.instance.daysSurvivedPreviously = 7;
        ProgressionManager.instance.SaveData();
        EnterCity(true);
        TutorialManager helper = TutorialManager.instance;
        Assert.True(helper.gameObject.activeInHierarchy);

        MouseDown(helper);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.START_BONUS, Popup.thePopup.theType);
        StartBonus bonus = Popup.thePopup.startBonusObject.GetComponent<StartBonus>();
        Assert.True(bonus.isActiveAndEnabled);
        string[] choices = bonus.buttonTexts.Select(t => t.text).ToArray();
        Assert.Equal(3, choices.Distinct().Count());
        Assert.DoesNotContain("", choices);
        // Offering the bonus spends the earned days, saved at once.
        Assert.Equal(0, ProgressionManager.instance.daysSurvivedPreviously);
        Assert.False(ProgressionManager.instance.StartBonusActive());

        // The first choice is granted as its label says.
        float cash = Tramp.cashAmount;
        bonus.buttonObjects[0].GetComponent<Button>().onClick.Invoke();
        Game.Run(2);
        Assert.True(GM.startBonusDone);
        Assert.False(bonus.isActiveAndEnabled);
        switch (choices[0])
        {
            case "施舍零钱": Assert.Equal(cash + 4, Tramp.cashAmount); break;
            case "物资": Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.BREAD_LOAF)); break;
            case "实用工具包": Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.VITAMINS)); break;
            case "救生包": Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.MEALDEAL)); break;
            case "街头\n教训": Assert.Contains(true, new[] { GameManager.thePerks.HEALTHY, GameManager.thePerks.AMBITION, GameManager.thePerks.THIEF, GameManager.thePerks.RECYCLER, GameManager.thePerks.CHARISMA }.Select(GM.HasPerk)); break;
            default: Assert.Contains(1, new[] { ITEM_TYPES.TOOTHBRUSH, ITEM_TYPES.FINGERLESS_GLOVES, ITEM_TYPES.BLANKET, ITEM_TYPES.HAT, ITEM_TYPES.GLOVES }.Select(InventoryManager.instance.GetItemCount)); break;
        }

        // A second press grants nothing more, and the character now offers the tutorial.
        bonus.ButtonPress(1);
        Assert.Equal(cash + (choices[0] == "施舍零钱" ? 4 : 0), Tramp.cashAmount);
        for (int i = 0; i < 5 && Popup.isShowing; i++) { Popup.thePopup.ResumeButton(); Game.Run(2); }
        MouseDown(helper);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.TUTORIAL, Popup.thePopup.theType);
        Game.Restart(1);
        Game.Run(1);
        Assert.Equal(0, ProgressionManager.instance.daysSurvivedPreviously);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AfterARunOfSixDaysThereIsNoBonusTheCharacterPagesThroughTheTutorial()
    {
        Game.Boot(0);
        ProgressionManager.instance.daysSurvivedPreviously = 6;
        ProgressionManager.instance.SaveData();
        EnterCity(true);
        MouseDown(TutorialManager.instance);
        Game.Run(1);
        Popup popup = Popup.thePopup;
        Assert.Equal(Popup.POPUP_TYPES.TUTORIAL, popup.theType);
        Assert.False(popup.startBonusObject.activeSelf);

        // Six pages, each a "next"; the last one closes with its thanks button.
        string[] pages = new string[6];
        for (int i = 0; i < 6; i++)
        {
            popup.YesButton();
            pages[i] = popup.theBodyText.text;
            Assert.True(Popup.isShowing);
        }
        Assert.Equal(6, pages.Distinct().Count());
        Assert.True(popup.resButton.gameObject.activeSelf);
        popup.ResumeButton();
        Game.Run(2);
        Assert.False(Popup.isShowing);
        Assert.False(GM.startBonusDone);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheTrampWalksWhereClickedOrByKeysTheCameraFollowsAndNothingMovesHimInAMenuOrAtNight()
    {
        EnterCity();
        Transform cam = Camera.main.transform;
        float x = T.transform.position.x;

        // A click on the street to the right of him, at his height on the screen.
        ClickAt(1500, 378);
        Assert.True(T.isMoving);
        Assert.True(T.moveTarget.x > x + 4);
        Game.Run(2);
        Assert.True(T.transform.position.x > x + 1.5f);
        Assert.Equal(T.transform.position.x, cam.position.x, 3);
        Assert.Equal(T.transform.position.y + 1.2f, cam.position.y, 3);

        // A click in the top band of the screen is the UI's, not the street's.
        Vector3 target = T.moveTarget;
        ClickAt(200, 1000);
        Assert.Equal(target, T.moveTarget);

        // The left arrow held walks him left.
        Game.Run(2);
        x = T.transform.position.x;
        Input.HoldKey(KeyCode.LeftArrow);
        Game.Run(1);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Assert.True(T.transform.position.x < x - 0.5f);
        Assert.Equal(T.transform.position.x, cam.position.x, 3);

        // With the pause menu open a click does nothing.
        Game.Run(1);
        Input.PressKey(KeyCode.Escape);
        Game.Run(1);
        Assert.True(PauseMenu.isShowing);
        target = T.moveTarget;
        ClickAt(1800, 378);
        Assert.Equal(target, T.moveTarget);
        PauseMenu.instance.leaveButton();
        Game.Run(2);
        Assert.False(PauseMenu.isShowing);
        ClickAt(1800, 378);
        Assert.NotEqual(target, T.moveTarget);

        // After nine at night neither clicks nor keys move him.
        Game.Run(3);
        TimeManager.hours = 21;
        target = T.moveTarget;
        x = T.transform.position.x;
        ClickAt(100, 378);
        Input.HoldKey(KeyCode.LeftArrow);
        Game.Run(1);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Assert.Equal(target, T.moveTarget);
        Assert.Equal(x, T.transform.position.x);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void HungerAndHygieneFallColdWinterCostsHappinessAndTheWarningAndStatusIconsShow()
    {
        EnterCity();
        Game.Run(40);
        Assert.True(T.hunger < 100);
        Assert.True(T.hygiene < 100);
        Assert.Equal(100, T.happiness);
        Assert.Empty(ShownIcons());

        // Winter comes: the cold warning pops up once, the exposed icon shows, and the cold bites each hungry hour.
        GM.SetWinter();
        Game.Run(1);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.COLD_WARNING, Popup.thePopup.theType);
        Assert.True(GM.hasShownColdWarning);
        Popup.thePopup.ResumeButton();
        Game.Run(25);
        Assert.Contains(StatIcon.STAT_TYPE.EXPOSED, ShownIcons());
        Assert.True(T.happiness < 100);
        Assert.True(GM.totalHappinessLost > 0);

        // Sick, the tramp shows the sick icon and hungers faster.
        T.isSick = true;
        float hunger = T.hunger;
        Game.Run(25);
        Assert.Contains(StatIcon.STAT_TYPE.SICK, ShownIcons());
        Assert.True(hunger - T.hunger >= 20);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheClockRunsLampsLightAtDuskSixOClockWarnsAndTheNightBringsTheWinter()
    {
        EnterCity();
        TimeManager clock = TimeManager.theTimeManager;
        // A game minute every 0.2 seconds (and a frame), so about an hour in 12 seconds.
        float minutes = TimeManager.hours * 60 + TimeManager.minutes;
        Game.Run(12);
        Assert.InRange(TimeManager.hours * 60 + TimeManager.minutes - minutes, 50, 60);
        LampSprite[] lamps = Object.FindObjectsOfType<LampSprite>();
        Assert.NotEmpty(lamps);
        Assert.DoesNotContain(lamps, l => l.glow.enabled);

        // Late afternoon: at half five the lamps come on, at six the evening warning shows.
        TimeManager.hours = 17;
        TimeManager.minutes = 20;
        Game.Run(4);
        Assert.All(lamps, l => Assert.True(l.glow.enabled));
        Assert.Equal(lamps.Length, GameObject.FindGameObjectsWithTag("lampLight").Length);
        Game.Run(6);
        Assert.Equal(TimeManager.TIME_STATES.EVENING, clock.currentTimeState);
        Assert.Equal("一天时间会在9:00PM结束……", clock.warningText.text);
        Assert.StartsWith("6:", clock.timeText.text);
        Assert.EndsWith("PM", clock.timeText.text);

        // At seven the sun turns to dusk.
        Game.Run(24);
        Assert.Equal(clock.duskColour2, clock.theSunLight.GetComponent<Light>().color);

        // Day four, three days since the last change: tonight's night screen brings the winter.
        GM.dayCount = 4;
        GM.daysSinceLastWinterChange = 3;
        for (int i = 0; i < 40 && !NightEvent.isShowing; i++) Game.Run(1);
        Assert.True(NightEvent.isShowing);
        Assert.False(T.canMove);
        Assert.True(GM.isWinter);
        Assert.Equal(0, GM.daysSinceLastWinterChange);
        Assert.False(GM.theTreeParent.activeSelf);
        Assert.True(GM.theWinterParticles.activeSelf);
        Game.Run(1);
        Assert.All(Object.FindObjectsOfType<Building>().Where(b => !b.isPark), b => Assert.Same(b.winterSprite, b.theRenderer.sprite));
        Assert.Equal(1, PlayerPrefs.GetInt("isWinter"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void RainComesByDayCostsTheUnshelteredHappinessShowsItsIconAndPassesAgain()
    {
        EnterCity();
        // Held in the day (rain never starts after seven in the evening), it rains within the first few
        // minutes; the loop is stepped at ten frames a second to wait that out quicker.
        for (int i = 0; i < 300 && !TimeManager.isRaining; i++)
        {
            if (TimeManager.hours > 16) TimeManager.hours = 10;
            EngineLoop.Run(1, 0.1f);
        }
        Assert.True(TimeManager.isRaining);
        Assert.True(TimeManager.theTimeManager.rainParticles1.emissionRate > 0);
        float happiness = T.happiness, hygiene = T.hygiene;
        Game.Run(40);
        Assert.Contains(StatIcon.STAT_TYPE.RAIN, ShownIcons());
        Assert.True(T.happiness < happiness);
        Assert.Equal(hygiene, T.hygiene);
        for (int i = 0; i < 200 && TimeManager.isRaining; i++)
        {
            if (TimeManager.hours > 16) TimeManager.hours = 10;
            EngineLoop.Run(1, 0.1f);
        }
        Assert.False(TimeManager.isRaining);
        Game.Run(2);
        Assert.DoesNotContain(StatIcon.STAT_TYPE.RAIN, ShownIcons());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WhatARunSavesComesBackWhenTheCityLoadsAgain()
    {
        EnterCity();
        Input.HoldKey(KeyCode.RightArrow);
        Game.Run(3);
        Input.ReleaseKey(KeyCode.RightArrow);
        Game.Run(40);
        T.giveCash(2.5f);
        T.changeCrime(20);
        T.changeStudy(30);
        // Study gained with this perk is scaled once, when it is gained, not again at each load.
        GM.AwardPerkNoww(GameManager.thePerks.TWO_ENDED_CANDLE);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BLANKET, 1);
        GM.AwardPerk(GameManager.thePerks.THIEF);
        GM.SetWinter();
        Game.Run(1);
        Popup.thePopup.ResumeButton();
        Game.Run(3);
        GM.saveGame();
        float x = T.transform.position.x, hunger = T.hunger, hygiene = T.hygiene, happiness = T.happiness, cash = Tramp.cashAmount, study = T.study;
        float crime = T.crimeLevel;
        Assert.True(x > 2);
        Assert.True(hunger < 100 && hygiene < 100);

        Game.Restart(1);
        Game.Run(2);
        Assert.False(GM.isFreshSave);
        Assert.Equal(x, T.transform.position.x, 3);
        Assert.Equal(hunger, T.hunger);
        Assert.Equal(hygiene, T.hygiene);
        Assert.Equal(happiness, T.happiness);
        Assert.Equal(cash, Tramp.cashAmount);
        Assert.Equal(crime, T.crimeLevel);
        Assert.Equal(study, T.study);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.BLANKET));
        Assert.True(GM.HasPerk(GameManager.thePerks.THIEF));
        Assert.True(GM.isWinter);
        Assert.False(GM.theTreeParent.activeSelf);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ACafeJobGotAtTheJobCentreIsStillTheCafeJobAfterARestart()
    {
        EnterCity();
        JobsMenu jobs = JobsMenu.theJobsMenu;
        GameObject jobCentre = jobs.transform.parent.gameObject;
        T.changeStudy(100);

        // Day 0: the job centre offers the cafe, and the player applies.
        JobsMenu.currentJob = JobsMenu.jobTypes.CAFE;
        jobCentre.SetActive(true);
        Game.Run(1);
        jobs.applyButtonPressed();
        Assert.True(JobsMenu.applicationInProgress);
        jobs.leaveButton();
        Game.Run(3);

        // The next day the application is answered when the centre opens; this one is accepted.
        GM.dayCount++;
        jobCentre.SetActive(true);
        JobsMenu.jobSuccessChance = 100;
        Game.Run(5);
        Assert.True(Tramp.hasJob);
        Assert.Equal(JobsMenu.jobTypes.CAFE, JobsMenu.currentJob);

        Game.Restart(1);
        Game.Run(2);
        Assert.True(Tramp.hasJob);
        Assert.Equal(JobsMenu.jobTypes.CAFE, JobsMenu.currentJob);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheEditorsDebugKeysAnswerInTheEditorOnly()
    {
        EnterCity();
        float cash = Tramp.cashAmount;
        Input.PressKey(KeyCode.Q);
        Input.PressKey(KeyCode.J);
        Game.Run(0.05f);
        Assert.Equal(cash, Tramp.cashAmount);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.MAGAZINE));
        Assert.False(Tramp.hasJob);
        Input.PressKey(KeyCode.Space);
        Game.Run(0.05f);
        Assert.Equal(1f, Time.timeScale);

        Application.platform = RuntimePlatform.WindowsEditor;
        Input.PressKey(KeyCode.Q);
        Input.PressKey(KeyCode.J);
        Input.PressKey(KeyCode.K);
        Game.Run(0.05f);
        Assert.Equal(cash + 10 + 200, Tramp.cashAmount);
        Assert.Equal(20, InventoryManager.instance.GetItemCount(ITEM_TYPES.MAGAZINE));
        Assert.True(Tramp.hasJob);
        Assert.Equal(JobsMenu.jobTypes.CAFE, JobsMenu.currentJob);
        Assert.False(TrampSelector.instance.uiCam.enabled);
        Input.PressKey(KeyCode.T);
        Game.Run(0.05f);
        Assert.Equal(20f, TimeManager.hours);
        Assert.True(TimeManager.minutes >= 45);
        Input.PressKey(KeyCode.Space);
        Game.Run(0.05f);
        Assert.Equal(20f, Time.timeScale);
        Assert.Empty(Game.Errors);
    }
}

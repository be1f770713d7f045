using System;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// What runs by itself at the end of each day: the night event at 21:00 and the new day,
/// perk points and perk choices, maladies and addictions, the city's events, the shelters' charity
/// events and the dog. Each test enters the city as the player does and lives through the nights it
/// needs; a later stage of a run is reached by continuing a run saved at that stage.
/// </summary>
public class NightJobsTests
{
    /// <summary>
    /// Enters the city. A run saved on <paramref name="day"/> (above 0) is continued, as a player
    /// continuing it does, with what <paramref name="save"/> adds to the save; a fresh run clicks
    /// through the intro pages as they ask.
    /// </summary>
    static void EnterCity(int day = 0, Action save = null)
    {
        Game.Boot(0);
        if (day > 0)
        {
            PlayerPrefs.SetInt("saveExists", 1);
            PlayerPrefs.SetInt("startingCharacterTraitsDone", 1);
            PlayerPrefs.SetInt("dayCount", day);
        }
        save?.Invoke();
        PlayerPrefs.Save();
        Game.Restart(1);
        Game.Run(3);
        for (int t = 0; t < 60 && StartText.isShowing; t++)
        {
            Input.ClickMouse(0);
            Game.Run(1);
        }
        Assert.True(RunUntil(() => Tramp.theTramp.canMove, 60));
        ClosePopups();
    }

    static bool RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && !done(); t += 0.5f) Game.Run(0.5f);
        return done();
    }

    /// <summary>Reads the popup showing, unless it is one to keep: takes the first perk offered, or presses continue.</summary>
    static void ReadPopup(Func<Popup.POPUP_TYPES, bool> keep = null)
    {
        if (!Popup.isShowing || (keep != null && keep(Popup.thePopup.theType))) return;
        if (Popup.thePopup.theType == Popup.POPUP_TYPES.PERK_CHOICE) PerkChooser.instance.Choice1();
        else if (Popup.thePopup.resButton.gameObject.activeSelf) Popup.thePopup.ResumeButton();
    }

    /// <summary>Reads the popups that come, one after the other.</summary>
    static void ClosePopups()
    {
        for (int i = 0; i < 8 && Popup.isShowing; i++)
        {
            ReadPopup();
            Game.Run(1.5f);
        }
    }

    /// <summary>Waits for a popup of the type, reading the others that come before it.</summary>
    static void WaitForPopup(Popup.POPUP_TYPES type, float maxSeconds)
    {
        Assert.True(RunUntil(() =>
        {
            ReadPopup(t => t == type);
            return Popup.isShowing && Popup.thePopup.theType == type;
        }, maxSeconds), "no " + type + " popup");
    }

    /// <summary>The rest of the day passes (the clock is moved on to 20:59): the night event opens and fades in.</summary>
    static NightEvent Nightfall()
    {
        ClosePopups();
        TimeManager.hours = 20;
        TimeManager.minutes = 59;
        Assert.True(RunUntil(() => NightEvent.isShowing, 20), "no night at " + SceneSetup.Describe());
        NightEvent night = NightEvent.instance;
        Assert.True(RunUntil(() => night.conButton.gameObject.activeSelf || night.posButton.gameObject.activeSelf, 10));
        return night;
    }

    /// <summary>Presses continue until the night closes (a night when the season turns shows one page more).</summary>
    static void Continue(NightEvent night)
    {
        for (int i = 0; i < 3 && night.gameObject.activeSelf; i++)
        {
            night.resumeButton();
            RunUntil(() => !night.gameObject.activeSelf, 6);
        }
        Assert.False(night.gameObject.activeSelf);
        Game.Run(1);
    }

    /// <summary>A whole night passes outside: the event is read and continued, and the morning's popups closed.</summary>
    static void SleepOutside()
    {
        Continue(Nightfall());
        ClosePopups();
    }

    /// <summary>Opens the bag (the bag button) and clicks the item's button in it.</summary>
    static void UseFromBag(ITEM_TYPES item)
    {
        TimeManager.theTimeManager.activatePauseMenu();
        Game.Run(1);
        PauseMenu.instance.theInventoryButtons.First(b => b.gameObject.activeSelf && b.theItem == item).Click();
        Game.Run(0.5f);
        PauseMenu.instance.leaveButton();
        Game.Run(2);
    }


    /// <summary>The day goes on to the given hour (the clock is moved on).</summary>
    static void Until(int hour)
    {
        TimeManager.hours = hour;
        TimeManager.minutes = 0;
        TimeManager.theTimeManager.CheckDaytime();
        Game.Run(1);
    }

    // ---- the night event ----

    [Fact]
    public void At21TheNightEventShowsAndContinuingAppliesItThenANewDayDawns()
    {
        EnterCity();
        float happiness = Tramp.theTramp.happiness;
        Assert.True(RunUntil(() => NightEvent.isShowing, 200));
        NightEvent night = NightEvent.instance;
        // The save is taken before the night's effects; the clock waits at dawn while the night shows.
        Assert.Equal(happiness, PlayerPrefs.GetFloat("幸福值"));
        Assert.Equal(TimeManager.theTimeManager.dawnHour, (int)TimeManager.hours);
        Assert.True(RunUntil(() => night.conButton.gameObject.activeSelf, 10));
        Assert.Equal("又一天过去了……", night.titleText.text);
        Assert.False(night.posButton.gameObject.activeSelf);

        Continue(night);
        // The first night outside (-4..-2, one softer in the first days) and sleeping rough (-2, softened to -1).
        Assert.InRange(Tramp.theTramp.happiness, happiness - 4, happiness - 2);
        Assert.InRange(PerkManager.instance.streetPoints, 22, 25);
        Assert.Equal(1, GameManager.theGameManager.dayCount);
        Assert.Equal(1, PlayerPrefs.GetInt("dayCount"));
        Assert.True(Tramp.theTramp.canMove);
        Assert.True(RunUntil(() => TimeManager.hours > TimeManager.theTimeManager.dawnHour, 5));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ANightChoiceShowsThePageOfTheAnswerAndGivesItsRewards()
    {
        // Low on happiness outside, the night offers drugs; the player says no.
        EnterCity(3, () => PlayerPrefs.SetFloat("幸福值", 15));
        NightEvent night = Nightfall();
        Assert.True(night.choiceActive);
        Assert.True(night.negButton.gameObject.activeSelf);
        Assert.False(night.conButton.gameObject.activeSelf);
        float happiness = Tramp.theTramp.happiness;

        night.noButton();
        Assert.True(RunUntil(() => night.conButton.gameObject.activeSelf, 5));
        Assert.Contains(night.bodyText.text, new[] { "NO1", "NO2" });
        Continue(night);
        Assert.Equal(happiness + 10, Tramp.theTramp.happiness);
        Assert.False(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT));
        Assert.Equal(4, GameManager.theGameManager.dayCount);
        Assert.Empty(Game.Errors);
    }

    // ---- perks ----

    [Fact]
    public void NightsEarnStreetPointsAndTheSecondOffersAStreetPerkWhosePickIsKept()
    {
        EnterCity(2);
        SleepOutside();
        int points = PerkManager.instance.streetPoints;
        Assert.InRange(points, 22, 25);
        Assert.Equal(4, PerkManager.instance.survivalPoints);
        Assert.Equal(points, PlayerPrefs.GetInt("streetPoints"));

        // The second night passes the first threshold (28): a street perk is offered, the first one always STREETSAVVY.
        Continue(Nightfall());
        WaitForPopup(Popup.POPUP_TYPES.PERK_CHOICE, 10);
        Game.Run(2);
        Assert.Equal(0, PerkManager.instance.streetPoints);
        PerkChooser chooser = PerkChooser.instance;
        Assert.Equal(PerkManager.instance.GetPerkNameText(GameManager.thePerks.STREETSAVVY), chooser.perkChoiceTexts[0].text);
        chooser.Choice1();
        Game.Run(2);
        Assert.True(GameManager.theGameManager.HasPerk(GameManager.thePerks.STREETSAVVY));
        Assert.Equal(1, PerkManager.instance.streetPerkTotal);
        Assert.Equal(1, PlayerPrefs.GetInt("PERKS" + (int)GameManager.thePerks.STREETSAVVY));

        Game.Restart(1);
        Game.Run(3);
        Assert.True(GameManager.theGameManager.HasPerk(GameManager.thePerks.STREETSAVVY));
        Assert.Equal(1, PerkManager.instance.streetPerkTotal);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AnAbandonedCharacterNeedsEightPointsLessAndAFullCategoryEarnsNoMore()
    {
        EnterCity(2, () => PlayerPrefs.SetInt("PROG_CHARACTER_CLASS", (int)GameManager.CHARACTER_CLASS.ABANDONED));
        Continue(Nightfall());
        // 22..25 street points pass 28 - 8 on the first night.
        WaitForPopup(Popup.POPUP_TYPES.PERK_CHOICE, 10);

        // With ten street perks, the category is full.
        GameManager.thePerks[] street = Enum.GetValues(typeof(GameManager.thePerks)).Cast<GameManager.thePerks>()
            .Where(p => PerkManager.instance.GetPerkType(p) == PERK_TYPES.STREET).Take(10).ToArray();
        EnterCity(2, () => { foreach (var perk in street) PlayerPrefs.SetInt("PERKS" + (int)perk, 1); });
        Assert.Equal(10, PerkManager.instance.streetPerkTotal);
        SleepOutside();
        Assert.Equal(0, PerkManager.instance.streetPoints);
        Assert.Equal(4, PerkManager.instance.survivalPoints);
        Assert.Empty(Game.Errors);
    }

    // ---- maladies and addictions ----

    [Fact]
    public void DrugsTakenAtNightAddictAndTheFirstNightWithoutThemWithdraws()
    {
        // Low on happiness outside, the night offers drugs; the player says yes.
        EnterCity(3, () => PlayerPrefs.SetFloat("幸福值", 15));
        NightEvent night = Nightfall();
        night.yesButton();
        Assert.True(RunUntil(() => night.conButton.gameObject.activeSelf, 5));
        Assert.Contains(night.bodyText.text, new[] { "YES1A", "YES1B" });
        Continue(night);
        Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT));
        Assert.Equal(1, PlayerPrefs.GetInt("MaladyDataDRUGS_ADDICT"));
        Assert.True(Tramp.theTramp.happiness > 60);
        WaitForPopup(Popup.POPUP_TYPES.BECAME_ADDICTED, 5);
        ClosePopups();

        // The next night without them: withdrawal (-12).
        float happiness = Tramp.theTramp.happiness;
        Continue(Nightfall());
        WaitForPopup(Popup.POPUP_TYPES.DRUG_WITHDRAWAL, 10);
        Assert.Equal(1, GameManager.theGameManager.daysWithoutDrugs);
        Assert.True(Tramp.theTramp.happiness <= happiness - 12);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void CleanNightsPastTheRecoveryTimeBeatTheDrugsAddiction()
    {
        // A run saved addicted, five days clean: one more clean night passes the recovery time (4).
        EnterCity(6, () =>
        {
            PlayerPrefs.SetInt("MaladyDataDRUGS_ADDICT", 1);
            PlayerPrefs.SetInt("daysWithoutDrugs", 5);
        });
        Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT));
        Continue(Nightfall());
        WaitForPopup(Popup.POPUP_TYPES.NO_ADDICT_DRUGS, 10);
        Assert.False(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT));
        Assert.Equal(0, PlayerPrefs.GetInt("MaladyDataDRUGS_ADDICT"));
        Assert.Contains("BEAT_BLISS_ADDICTION", SteamUserStats.Achievements);
        Assert.True(ProgressionManager.instance.addictUnlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("PROG_ADDICT_UNLOCKED"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void FiveLowNightsBringDepressionAndFourHappyOnesLiftIt()
    {
        // Four low nights saved (happiness 42 or less), and a fifth.
        EnterCity(6, () =>
        {
            PlayerPrefs.SetFloat("幸福值", 40);
            PlayerPrefs.SetInt("lowHappinessDays", 4);
        });
        Continue(Nightfall());
        Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.DEPRESSION));
        WaitForPopup(Popup.POPUP_TYPES.MALADY_DEPRESSION, 10);
        Assert.Equal(1, PlayerPrefs.GetInt("MaladyDataDEPRESSION"));

        // Depressed, three happy nights saved (above 55), and a fourth.
        EnterCity(6, () =>
        {
            PlayerPrefs.SetInt("MaladyDataDEPRESSION", 1);
            PlayerPrefs.SetInt("daysWithHighHappiness", 3);
        });
        Continue(Nightfall());
        Assert.False(MaladyManager.instance.HasMalady(MaladyTypes.DEPRESSION));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ASchizophrenicMorningCanBringADelusionThatRefusesItsBuilding()
    {
        EnterCity(3, () => PlayerPrefs.SetInt("MaladyDataSCHIZOPHRENIA", 1));
        // Each morning at the hour after dawn rolls a delusion (32%).
        for (int n = 0; n < 20 && Tramp.theTramp.currentDelusion == DELUSION_TYPES.NONE; n++)
        {
            Continue(Nightfall());
            bool morning = RunUntil(() =>
            {
                ReadPopup(t => t.ToString().StartsWith("DELUSION"));
                return TimeManager.hours > TimeManager.theTimeManager.dawnHour;
            }, 10);
            Assert.True(morning, "no morning at " + SceneSetup.Describe());
        }
        DELUSION_TYPES delusion = Tramp.theTramp.currentDelusion;
        var (popup, building) = delusion == DELUSION_TYPES.WONT_USE_SHELTERS ? (Popup.POPUP_TYPES.DELUSION_NO_SHELTERS, Building.buildingTypes.SHELTER)
            : delusion == DELUSION_TYPES.WONT_USE_LIBRARIES ? (Popup.POPUP_TYPES.DELUSION_NO_LIBRARIES, Building.buildingTypes.LIBRARY)
            : (Popup.POPUP_TYPES.DELUSION_NO_TOILETS, Building.buildingTypes.TOILET);
        WaitForPopup(popup, 5);
        ClosePopups();

        Game.ClickBuilding(building);
        Assert.False(ShelterMenu.isShowing || LibraryMenu.isShowing || ToiletMenu.isShowing);
        string[] refusals = { "我不能进去……", "不行。他们在看着呢。", "今天我不能再冒险进去了……" };
        Assert.Contains(MessageBubbleManager.instance.blackBubblePool, b => refusals.Contains(b.theText.text));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AWomansPeriodComesEveryFifthDayAndSanitariesHandleIt()
    {
        // A woman's run saved on day 5, with sanitaries in the bag.
        EnterCity(5, () =>
        {
            PlayerPrefs.SetInt("PROG_GENDER", (int)GENDERS.FEMALE);
            PlayerPrefs.SetInt("ITEM_SANITARIES", 1);
        });
        Continue(Nightfall());
        WaitForPopup(Popup.POPUP_TYPES.PERIOD, 10);
        Assert.True(GameManager.theGameManager.periodNeedsHandling);
        ClosePopups();

        UseFromBag(ITEM_TYPES.SANITARIES);
        Assert.False(GameManager.theGameManager.periodNeedsHandling);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.SANITARIES));
        Assert.Empty(Game.Errors);
    }

    // ---- city events ----

    /// <summary>Each city event's popup and save key.</summary>
    static readonly (GovEvent.TYPE type, Popup.POPUP_TYPES popup, string key)[] CityEvents =
    {
        (GovEvent.TYPE.POLICE_FUNDING, Popup.POPUP_TYPES.CITY_EVENT_POLICE, "CITY_POLICE_FUNDING"),
        (GovEvent.TYPE.WELFARE_CUTS, Popup.POPUP_TYPES.CITY_EVENT_WELFARE, "CITY_WELFARE_CUTS"),
        (GovEvent.TYPE.ANTI_SLEEP_BENCHES, Popup.POPUP_TYPES.CITY_EVENT_ANTI_HOMELESS_BENCHES, "CITY_ANTISLEEPBENCHES"),
        (GovEvent.TYPE.WASTE_DISPOSAL, Popup.POPUP_TYPES.CITY_EVENT_WASTE_DISPOSAL, "CITY_WASTE_DISPOSAL"),
        (GovEvent.TYPE.INFLATION, Popup.POPUP_TYPES.CITY_EVENT_INFLATION, "CITY_INFLATION"),
        (GovEvent.TYPE.TABLOID_SLUR, Popup.POPUP_TYPES.CITY_EVENT_TABLOID, "CITY_TABLOID"),
        (GovEvent.TYPE.PEST_INFEST, Popup.POPUP_TYPES.CITY_EVENT_PEST, "CITY_PEST"),
    };

    [Fact]
    public void OnTheEighthNightTheCityAnnouncesAnEventKeptAndShownInTheCityTab()
    {
        // Every fourth night from the eighth (at reality level 0) the city makes a new event or raises one.
        EnterCity(8);
        Continue(Nightfall());
        var made = CityEvents.Single(e => GovEvent.instance.GetEventLevel(e.type) > 0);
        Assert.Equal(1, GovEvent.instance.GetEventLevel(made.type));
        Assert.Equal(1, PlayerPrefs.GetInt(made.key));
        WaitForPopup(made.popup, 10);
        ClosePopups();

        // The bag's city tab lists it at level 1.
        TimeManager.theTimeManager.activatePauseMenu();
        Game.Run(1);
        PauseMenu.instance.SwitchToCityMenu();
        CityMenu city = PauseMenu.instance.cityMenu.GetComponent<CityMenu>();
        Text[] levels = { city.policeFundingLevelText, city.welfareLevelText, city.antiBenchesLevelText, city.wasteDisposalLevelText,
            city.inflationLevelText, city.tabloidSlurLevelText, city.pestLevelText };
        GameObject[] buttons = { city.policeFundingButton, city.welfareButton, city.antiBenchesButton, city.wasteDisposalButton,
            city.inflationButton, city.tabloidSlurButton, city.pestButton };
        int shown = Array.IndexOf(CityEvents, made);
        Assert.Equal("Lv 1", levels[shown].text);
        Assert.Equal(new[] { shown }, Enumerable.Range(0, 7).Where(i => buttons[i].activeSelf));
        // Hovering its button describes it.
        Action[] hovers = { city.HoverPolice, city.HoverWelfare, city.HoverBenches, city.HoverWaste, city.HoverInflation, city.HoverTabloid, city.HoverPest };
        hovers[shown]();
        Assert.NotEqual("", city.descriptionText.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WithEveryCityEventAtItsTopLevelTheNightStillEndsAndTheLevelsStay()
    {
        EnterCity(8, () =>
        {
            foreach (var e in CityEvents) PlayerPrefs.SetInt(e.key, 3);
        });
        Continue(Nightfall());
        foreach (var e in CityEvents)
        {
            Assert.Equal(3, GovEvent.instance.GetEventLevel(e.type));
            Assert.Equal(3, PlayerPrefs.GetInt(e.key));
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ACityEventAtItsTopLevelIsNotPickedAgainAndANewInflationRaisesPrices()
    {
        // A run saved with every event but inflation at the top level (3).
        EnterCity(8, () =>
        {
            foreach (var e in CityEvents.Where(e => e.type != GovEvent.TYPE.INFLATION)) PlayerPrefs.SetInt(e.key, 3);
        });
        Continue(Nightfall());
        Assert.Equal(1, GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION));
        foreach (var e in CityEvents.Where(e => e.type != GovEvent.TYPE.INFLATION))
        {
            Assert.Equal(3, GovEvent.instance.GetEventLevel(e.type));
            Assert.Equal(3, PlayerPrefs.GetInt(e.key));
        }
        ClosePopups();

        // Shop prices are a tenth higher.
        Until(10);
        Building shop = Game.ClickBuilding(Building.buildingTypes.SHOP);
        BuildingMenu menu = BuildingMenu.instance;
        Assert.True(BuildingMenu.isShowing);
        menu.DoSelection(0);
        ITEM_TYPES item = InventoryManager.instance.ConvertToInventoyItemType(menu.allItem1[menu.theShops.IndexOf(shop)]);
        Assert.Equal("£" + (InventoryManager.instance.GetPriceForItem(item) * 1.1f).ToString("F2"), menu.itemPriceText.text);
        Assert.Empty(Game.Errors);
    }

    // ---- charity events ----

    [Fact]
    public void RestingAtAShelterOnItsCharityDayGivesTheCharity()
    {
        // A shelter opens in the late afternoon; its charity panel slides in beside the menu.
        EnterCity(2);
        Until(17);
        Game.ClickBuilding(Building.buildingTypes.SHELTER);
        Assert.True(ShelterMenu.isShowing);
        CharityEvent charity = CharityEvent.instance;
        ShelterMenu.instance.leaveButton();
        Game.Run(3);

        // A shelter with an event, and its day.
        int index = Enumerable.Range(0, charity.allEvents.Count).First(i => charity.allEvents[i] != CharityEvent.TYPES.NONE
            && !GameManager.theGameManager.familyShelterBuildings.Contains(charity.theShelters[i]));
        Building shelter = charity.theShelters[index];
        CharityEvent.TYPES type = charity.allEvents[index];
        int day = charity.allEventDays[index];
        int slot = Array.IndexOf(shelter.theTypes, Building.buildingTypes.SHELTER);
        while (GameManager.theGameManager.dayCount < day) SleepOutside();

        // On the day, its panel says today, and resting there gives the charity.
        Until(17);
        Game.ClickBuilding(shelter, slot);
        Assert.True(ShelterMenu.isShowing);
        Assert.Equal("今日", charity.m_dayCountText.text);
        Assert.Equal(type, charity.theEventType);
        float happiness = Tramp.theTramp.happiness;
        ShelterMenu.instance.restButton();
        // The night is spent in the shelter; the charity is given in the morning.
        Assert.True(RunUntil(() => NightEvent.isShowing, 30));
        Continue(NightEvent.instance);
        WaitForPopup(Popup.POPUP_TYPES.CHARITY, 10);
        Assert.Equal("慈善", Popup.thePopup.theTitleText.text);
        string body = Popup.thePopup.theBodyText.text;
        Assert.True(type switch
        {
            CharityEvent.TYPES.SUPPORT_GROUP => body == "和别人敞开心扉会让你感到更快乐" && Tramp.theTramp.happiness >= happiness,
            CharityEvent.TYPES.SOUP_KITCHEN => Tramp.theTramp.hunger == 100,
            CharityEvent.TYPES.JOB_ASSISTANCE => GameManager.theGameManager.usingJobSuccessBoost,
            CharityEvent.TYPES.EDUCATIONAL_CLASS => Tramp.theTramp.study > 0,
            CharityEvent.TYPES.FOOD_DRIVE => InventoryManager.instance.HasFood(),
            CharityEvent.TYPES.MEDICAL_CHECK => Tramp.theTramp.takenVitamins,
            CharityEvent.TYPES.FOOD_STAMPS => InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0,
            _ => body.Length > 0,
        }, type + ": " + body);
        // The shelter's next event is set.
        Assert.True(charity.allEventDays[index] > day);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void EveryShelterShowsItsCharityEventTheLastOneToo()
    {
        // The events are made for the city's shelters when one is first entered; then the last shelter is entered.
        EnterCity(2);
        Until(17);
        Game.ClickBuilding(Building.buildingTypes.SHELTER);
        CharityEvent charity = CharityEvent.instance;
        ShelterMenu.instance.leaveButton();
        Game.Run(3);
        Building last = charity.theShelters[charity.theShelters.Count - 1];
        Game.ClickBuilding(last, Array.FindIndex(last.theTypes, t => t == Building.buildingTypes.SHELTER || t == Building.buildingTypes.FAMILY_SHELTER));
        Assert.True(ShelterMenu.isShowing);
        Assert.Equal(charity.theShelters.Count, charity.allEvents.Count);
        Assert.Equal(charity.allEvents[charity.theShelters.Count - 1], charity.theEventType);
        Assert.Empty(Game.Errors);
    }

    // ---- the dog ----

    [Fact]
    public void ADogFoundAtNightIsKeptFedAndLeavesWhenLeftHungry()
    {
        // Nights outside with food in the bag, until a stray dog comes up (18% a night).
        EnterCity(2);
        NightEvent night = null;
        for (int n = 0; n < 25; n++)
        {
            if (!InventoryManager.instance.HasFood()) InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
            night = Nightfall();
            if (night.choiceActive) break;
            Continue(night);
            ClosePopups();
        }
        Assert.True(night.choiceActive);
        night.yesButton();
        Assert.True(RunUntil(() => night.conButton.gameObject.activeSelf, 5));
        Continue(night);
        Assert.Equal(1, GameManager.theGameManager.hasDog);
        Assert.Equal(1, PlayerPrefs.GetInt("hasDog"));
        Assert.Contains("狗狗", SteamUserStats.Achievements);
        // The DOG perk is announced once the morning has come.
        WaitForPopup(Popup.POPUP_TYPES.PERK, 30);
        Assert.True(GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG));
        ClosePopups();
        Game.Run(3);
        Assert.True(Mathf.Abs(Dog.theDog.transform.position.x - Tramp.theTramp.transform.position.x) < 3);

        // The dog gets hungry as the day goes on, and a tin of dog food fills it up.
        Assert.True(RunUntil(() => { ReadPopup(); return Tramp.theTramp.dogHunger < 100; }, 90));
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOGFOOD, 1);
        UseFromBag(ITEM_TYPES.DOGFOOD);
        Assert.Equal(100, Tramp.theTramp.dogHunger);

        // Left unfed, the dog is gone after the night.
        EnterCity(9, () => { PlayerPrefs.SetInt("hasDog", 1); PlayerPrefs.SetFloat("dogHunger", 0); });
        Continue(Nightfall());
        Assert.Equal(0, GameManager.theGameManager.hasDog);
        Assert.Equal(0, PlayerPrefs.GetInt("hasDog"));
        Assert.False(GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG));
        Assert.Empty(Game.Errors);
    }
}

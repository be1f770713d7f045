/*
 * Uses each service building in the city through its own menu. The test clicks the door with
 * Game.ClickBuilding, then presses the menu's buttons and checks cash, hygiene, the clock, the
 * prefs and the active scene. Timed services are followed through WaitForTheHour until their hour
 * has passed. Every cash figure starts from the new run's 5 in hand. The subway tests first save
 * level 6 to the progression, then boot the city keeping that save. Inside the train, Ask and
 * Answer click passengers and follow each beg to its end.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The city's service buildings: public toilet, laundrette, bank, recycling centre, estate
/// agent and subway. Each is entered as the player does (click the door, the tramp walks there, the
/// menu opens) and used through the menu's own buttons.
/// </summary>
public class ServiceJobsTests
{
    /// <summary>Boots the city and clicks through the intro until the tramp can move.</summary>
    static void EnterCity(bool keepSave = false)
    {
        // keepSave goes straight to Game.Boot. EnterCityAtLevelSix sets it so the level it has
        // just saved survives the city boot.
        Game.Boot(1, keepSave);
        Game.Run(1);
        // Up to 60 clicks while the intro text shows, then up to 60 runs until the tramp can move.
        // Neither loop fails the test itself when its limit is reached.
        for (int i = 0; i < 60 && StartText.isShowing; i++)
        {
            Input.ClickMouse(0);
            Game.Run(1);
        }
        for (int i = 0; i < 60 && !Tramp.theTramp.canMove; i++) Game.Run(1);
    }

    /// <summary>
    /// The first loaded object of the type. First throws when there is none, so a menu that never
    /// opened fails the test at this call.
    /// </summary>
    static T Menu<T>() where T : Component { return Object.FindObjectsOfType<T>().First(); }

    static void WaitForTheHour()
    {
        // Up to 60 runs while the clock waits for the next hour. The callers then expect the hour
        // to be exactly one more than before.
        for (int i = 0; i < 60 && TimeManager.theTimeManager.isWaitingToHour; i++) Game.Run(1);
    }

    // ---- public toilet ----

    [Fact]
    public void Toilet_WashingMakesTheTrampClean()
    {
        EnterCity();
        // Lowers hygiene so the wash has something to restore; the check expects exactly 100
        // afterwards.
        Tramp.theTramp.changeHygiene(-70);
        Game.Run(3);
        Game.ClickBuilding(Building.buildingTypes.TOILET);
        Assert.True(ToiletMenu.isShowing);
        ToiletMenu.instance.WashButton();
        Game.Run(3);
        Assert.Equal(100f, Tramp.theTramp.hygiene);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void Toilet_ShelterFromTheRainAndTheColdForAnHour()
    {
        EnterCity();
        // Both rain flags are set so the toilet's wait button offers shelter, with the expected
        // shelter label.
        TimeManager.startedRaining = TimeManager.isRaining = true;
        Game.ClickBuilding(Building.buildingTypes.TOILET);
        ToiletMenu toilet = ToiletMenu.instance;
        Assert.True(toilet.theWaitButton.activeSelf);
        Assert.Equal("寻求庇护", toilet.waitButtonText.text);
        // Read before waiting: one waited hour must leave the clock at hour + 1, the tramp out of
        // the toilet and the rain stopped.
        float hour = TimeManager.hours;
        toilet.WaitButton();
        Assert.True(Tramp.theTramp.isInToilet);
        WaitForTheHour();
        Assert.Equal(hour + 1, TimeManager.hours);
        Assert.False(Tramp.theTramp.isInToilet);
        Assert.False(TimeManager.isRaining);
        Assert.True(toilet.theLeaveButton.activeSelf);

        toilet.leaveButton();
        Game.Run(2);
        // Winter turns the same wait into warming. Once the cold warning is dismissed, the button
        // shows the warming label and the wait leaves the tramp warmed.
        GameManager.theGameManager.ActivateWinter();
        Game.Run(2);
        Assert.Equal(Popup.POPUP_TYPES.COLD_WARNING, Popup.thePopup.theType);
        Popup.thePopup.ResumeButton();
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.TOILET);
        Assert.Equal("取暖", toilet.waitButtonText.text);
        toilet.WaitButton();
        WaitForTheHour();
        Assert.True(Tramp.theTramp.isWarmed);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void Toilet_ClosedFromEightInTheEvening()
    {
        EnterCity();
        // The hour is set to the closing constant itself, so closure must already hold at that
        // hour: no menu, only the closed popup.
        TimeManager.hours = GameManager.TOILET_CLOSE_HOUR;
        Game.ClickBuilding(Building.buildingTypes.TOILET);
        Assert.False(ToiletMenu.isShowing);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.TOILET_CLOSED, Popup.thePopup.theType);
        Assert.Empty(Game.Errors);
    }

    // ---- laundrette ----

    [Fact]
    public void Laundrette_WashesTheClothesForAnHour()
    {
        EnterCity();
        // Three days since the last wash, so the wash has a count to reset to 0.
        GameManager.theGameManager.daysSinceLastClothingWash = 3;
        Tramp.theTramp.changeHygiene(-50);
        Game.Run(3);
        Game.ClickBuilding(Building.buildingTypes.LAUNDRETTE);
        Assert.True(LaundretteMenu.isShowing);
        float hour = TimeManager.hours;
        LaundretteMenu.instance.WashButton();
        // A standard wash costs 2.99: the starting 5 leaves 2.01.
        Assert.Equal(5f - 2.99f, Tramp.cashAmount, 3);
        Assert.Equal(0, GameManager.theGameManager.daysSinceLastClothingWash);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.WASHING_CLOTHES, Popup.thePopup.theType);
        WaitForTheHour();
        Game.Run(3);
        Assert.Equal(hour + 1, TimeManager.hours);
        Assert.Equal(100f, Tramp.theTramp.hygiene);
        Assert.True(LaundretteMenu.instance.washButton.activeSelf);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void Laundrette_PremiumLastsLonger_RefusedWhenCleanOrClosed()
    {
        EnterCity();
        Tramp.theTramp.giveCash(20);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SPARE_TOP, 1);
        Tramp.theTramp.changeHygiene(-50);
        Game.Run(3);
        Game.ClickBuilding(Building.buildingTypes.LAUNDRETTE);
        LaundretteMenu laundrette = LaundretteMenu.instance;
        laundrette.PremiumWashButton();
        // 5 + 20 = 25 in hand, and the premium wash costs 5.5, leaving 19.5. It sets days since
        // washing to -3 rather than 0.
        Assert.Equal(25f - 5.5f, Tramp.cashAmount, 3);
        Assert.Equal(-3, GameManager.theGameManager.daysSinceLastClothingWash);
        WaitForTheHour();
        Game.Run(3);
        Assert.Equal(100f, Tramp.theTramp.hygiene);

        // Clean already: a wash is refused and nothing is charged.
        laundrette.WashButton();
        Assert.Equal(19.5f, Tramp.cashAmount, 3);
        // Dirty again, but from 18:00 the laundrette is closed.
        Tramp.theTramp.changeHygiene(-50);
        Game.Run(3);
        // Setting the hour is not enough by itself: SetCanUse recomputes the menu, turning the buy
        // text red for the closed laundrette.
        TimeManager.hours = 18;
        laundrette.SetCanUse();
        Assert.Equal(Color.red, laundrette.buyButtonText.color);
        laundrette.WashButton();
        Assert.Equal(19.5f, Tramp.cashAmount, 3);
        Assert.Empty(Game.Errors);
    }

    // ---- bank ----

    [Fact]
    public void Bank_OpenAnAccountDepositAndWithdraw()
    {
        EnterCity();
        // Residency is what lets an account open; the next test checks the refusal without it.
        GameManager.theGameManager.hasResidency = true;
        Tramp.theTramp.giveCash(20);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.BANK);
        BankMenu bank = BankMenu.instance;
        Assert.True(BankMenu.isShowing);
        // Opening the account takes 5: the 25 in hand becomes 20.
        bank.OpenAccountButton();
        Assert.True(GameManager.theGameManager.hasBankAccount);
        Assert.Equal(20f, Tramp.cashAmount, 3);
        // Each press adds 1. Eight presses put 8 in the account and leave 12 in hand; three
        // withdrawal presses bring back 3, leaving 5 in the account and 15 in hand.
        for (int i = 0; i < 8; i++) bank.IncreaseDepositButton();
        bank.DepositButton();
        Assert.Equal(8f, bank.currentFunds, 2);
        Assert.Equal(12f, Tramp.cashAmount, 2);
        for (int i = 0; i < 3; i++) bank.IncreaseWithdrawalButton();
        bank.WithdrawButton();
        Assert.Equal(5f, bank.currentFunds, 2);
        Assert.Equal(15f, Tramp.cashAmount, 2);
        // The balance text carries the pound sign and two decimals.
        Assert.Equal("£5.00", bank.fundsAvailableText.text);
        Assert.Empty(Game.Errors);

        // The account and its balance are saved: they are there when the game is started again
        // (the engine writes the prefs to disk as the game quits).
        Assert.Equal(5f, PlayerPrefs.GetFloat("currentFunds"), 2);
        // Written to disk here because the restart below is not a quit; the account and its 5 must
        // then load from the prefs.
        PlayerPrefs.Save();
        Game.Restart(1);
        Game.Run(2);
        Assert.True(GameManager.theGameManager.hasBankAccount);
        Assert.Equal(5f, BankMenu.instance.currentFunds, 2);
    }

    [Fact]
    public void Bank_NeedsResidency_NeverMovesMoreThanIsThere()
    {
        EnterCity();
        // 5 + 5 = 10 in hand. Without residency the open button is hidden, and pressing it anyway
        // neither opens an account nor charges.
        Tramp.theTramp.giveCash(5);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.BANK);
        BankMenu bank = BankMenu.instance;
        Assert.False(bank.openAccountButton.activeSelf);
        bank.OpenAccountButton();
        Assert.False(GameManager.theGameManager.hasBankAccount);
        Assert.Equal(10f, Tramp.cashAmount, 3);

        GameManager.theGameManager.hasResidency = true;
        bank.OpenAccountButton();
        Assert.True(GameManager.theGameManager.hasBankAccount);
        // £5 in hand: thirty presses of + still queue only £5.
        for (int i = 0; i < 30; i++) bank.IncreaseDepositButton();
        Assert.Equal(5f, bank.currentDepositAmount, 2);
        bank.DepositButton();
        Assert.Equal(0f, Tramp.cashAmount, 2);
        // A withdrawal stops at the balance.
        for (int i = 0; i < 30; i++) bank.IncreaseWithdrawalButton();
        Assert.Equal(5f, bank.currentWithdrawAmount, 2);
        Assert.False(bank.withdrawPlusButton.activeSelf);
        bank.WithdrawButton();
        Assert.Equal(0f, bank.currentFunds, 2);
        Assert.Equal(5f, Tramp.cashAmount, 2);
        Assert.Empty(Game.Errors);
    }

    // ---- recycling centre ----

    [Fact]
    public void Recycling_BuysAllTheScrap()
    {
        EnterCity();
        // 50 items at 0.07 each make 3.50, the sum the menu text shows and the amount added to the
        // starting 5.
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, 50);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.TRASH);
        Assert.True(TrashMenu.isShowing);
        TrashMenu menu = Menu<TrashMenu>();
        Assert.Equal("你已经50件废品回收，一共…… £3.50", menu.theText.text);
        menu.buy();
        Assert.Equal(5f + 50 * 0.07f, Tramp.cashAmount, 3);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.TRASH));
        // One sale counts once, however many items it takes.
        Assert.Equal(1, GameManager.theGameManager.scrapRecycleCount);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void Recycling_ABinLinerPaysFortyPercentMore_NoScrapNoSale()
    {
        EnterCity();
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, 50);
        // Each sale uses up one bin liner, so 2 become 1; the payout is 50 × 0.07 × 1.4 = 4.90,
        // leaving 9.90 in hand.
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BIN_LINERS, 2);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.TRASH);
        TrashMenu menu = Menu<TrashMenu>();
        menu.buy();
        Assert.Equal(5f + 50 * 0.07f * 1.4f, Tramp.cashAmount, 3);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.BIN_LINERS));
        // A second sale with no scrap left pays nothing and does not add to the recycle count.
        menu.buy();
        Assert.Equal(5f + 50 * 0.07f * 1.4f, Tramp.cashAmount, 3);
        Assert.Equal(1, GameManager.theGameManager.scrapRecycleCount);
        Assert.Empty(Game.Errors);
    }

    // ---- rent a home ----

    [Fact]
    public void House_RentingAHomeLeadsToTheEnding()
    {
        EnterCity();
        // 5 + 200 = 205 in hand, and the job flag is set directly, so both renting conditions
        // hold; renting takes 200 and leaves 5.
        Tramp.theTramp.giveCash(200);
        Tramp.hasJob = true;
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.HOUSE);
        Assert.True(HouseMenu.isShowing);
        HouseMenu menu = Menu<HouseMenu>();
        Assert.True(menu.theRestButton.activeSelf);
        menu.buy();
        Assert.Equal(5f, Tramp.cashAmount, 3);
        // The rent-a-home achievement is stored at the moment of renting, before the scene
        // changes.
        Assert.Contains(SteamContoller.ACHIEVEMENTS.RENTAHOME.ToString(), Steamworks.SteamUserStats.StoredAchievements);
        Game.Run(6);
        // After Game.Run(6) the active scene is build index 3, the ending.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void House_NeedsAJobAndTheRent()
    {
        EnterCity();
        Tramp.theTramp.giveCash(200);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.HOUSE);
        HouseMenu menu = Menu<HouseMenu>();
        // The toggles show the two conditions, no job and enough money; the rest button stays
        // hidden until both hold.
        Assert.False(menu.jobToggle.isOn);
        Assert.True(menu.moneyToggle.isOn);
        Assert.False(menu.theRestButton.activeSelf);
        menu.buy();
        // Without a job the purchase is refused, and 205 stays in hand.
        Assert.Equal(205f, Tramp.cashAmount, 3);
        Tramp.hasJob = true;
        // Taking 10 leaves 195, less than the 200 rent. With the job now held, the money condition
        // fails instead, nothing is charged and the scene stays at index 1.
        Tramp.theTramp.giveCash(-10);
        Game.Run(1);
        menu.buy();
        Game.Run(6);
        Assert.Equal(195f, Tramp.cashAmount, 3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Game.Errors);
    }

    // ---- subway ----

    /// <summary>A player who has reached level 6, where the level table unlocks the subway, starts a new game.</summary>
    static void EnterCityAtLevelSix()
    {
        // Boots scene 0 to write level 6 into the saved progression, then boots the city with that
        // save kept.
        Game.Boot(0);
        ProgressionManager.instance.currentLevel = 6;
        ProgressionManager.instance.SaveData();
        EnterCity(true);
    }

    /// <summary>A click on the passenger (the engine sends it OnMouseDown), once what is up has been answered; true if they take the ask.</summary>
    static bool Ask(Person passenger)
    {
        // Up to 60 half-runs to clear whatever blocks a click. A perk choice is answered with its
        // first option and any other popup is dismissed.
        for (int i = 0; i < 60 && (Person.someoneIsTalking || !Tramp.theTramp.canMove || Popup.isShowing); i++)
        {
            if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.PERK_CHOICE) PerkChooser.instance.Choice1();
            else if (Popup.isShowing) Popup.thePopup.ResumeButton();
            Game.Run(0.5f);
        }
        Input.ClickMouse(0);
        // Invoked through reflection because the method is not public. The return value is whether
        // the passenger started talking, that is, took the ask.
        typeof(Person).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(passenger, null);
        return passenger.thisIsTalking;
    }

    /// <summary>The tramp walks over and begs; the passenger answers, and cash changes by what begging earned, as on the street.</summary>
    static void Answer(Person passenger)
    {
        GameManager gm = GameManager.theGameManager;
        int begs = gm.begCount;
        float cash = Tramp.cashAmount, earned = gm.beggingCashEarnedToday;
        // Runs in thirtieths up to 360 times while the exchange lasts. Afterwards exactly one beg
        // must be counted, and the cash change must equal the change in the day's begging earnings
        // to three decimals. So nothing else paid or charged the tramp meanwhile.
        for (int i = 0; i < 360 && Game.Talking(passenger); i++)
            Game.Run(1f / 30);
        Assert.Equal(begs + 1, gm.begCount);
        Assert.Equal(gm.beggingCashEarnedToday - earned, Tramp.cashAmount - cash, 3);
    }

    [Fact]
    public void Subway_BegThePassengersUntilNight()
    {
        EnterCityAtLevelSix();
        Tramp tramp = Tramp.theTramp;
        Game.ClickBuilding(Building.buildingTypes.SUBWAY);
        Assert.True(SubwayMenu.isShowing);
        Vector3 street = tramp.transform.position;
        SubwayMenu.instance.BuyTicketButton();
        Assert.True(tramp.isInTrain);
        // The ticket takes 4 of the starting 5.
        Assert.Equal(1f, Tramp.cashAmount, 3);
        Game.Run(2);
        // In the carriage, off the street and not at its height: shown, free to move, the clock at its own pace.
        float carriage = tramp.transform.position.y;
        Assert.NotEqual(street.y, carriage);
        Assert.True(tramp.theRenderer.enabled);
        Assert.True(tramp.canMove);
        Assert.Equal(1f, Time.timeScale);
        // The passengers are the street's own people.
        Person[] passengers = Object.FindObjectsOfType<Person>().Where(p => p.transform.position.y == carriage).OrderBy(p => p.transform.position.x).ToArray();
        Assert.True(passengers.Length >= 2);
        PedestrianManager people = PedestrianManager.thePedestrianManager;
        Assert.All(passengers, p => Assert.Contains(p.gameObject, people.personPool.Concat(people.personWinterPool)));

        // The first passenger answers at most three asks (a refusal, an insult or a big gift ends it sooner); the fourth is refused.
        int asks = 0;
        // Asking stops at the first refusal, and the count left must be 1 to 3. The loop below
        // then checks that every remaining ask up to four is refused. Example: refused on the
        // third ask leaves asks at 2, so two more asks are checked as refused.
        for (; asks < 4 && Ask(passengers[0]); asks++) Answer(passengers[0]);
        Assert.InRange(asks, 1, 3);
        for (; asks < 4; asks++) Assert.False(Ask(passengers[0]));
        // Another passenger still answers, so the limit is per passenger, and the tramp is still
        // at carriage height.
        Assert.True(Ask(passengers[1]));
        Answer(passengers[1]);
        Assert.Equal(carriage, tramp.transform.position.y);

        // The day runs out in the train; at nine the tramp is back where it boarded, at street height, and the night comes.
        for (int i = 0; i < 300 && TimeManager.hours < 21; i++)
        {
            if (Popup.isShowing) Popup.thePopup.ResumeButton();
            Game.Run(1);
        }
        Game.Run(1);
        Assert.False(tramp.isInTrain);
        // Back at the boarding x and z, at y -1.04, and no one is left at carriage height.
        Assert.Equal(new Vector3(street.x, -1.04f, street.z), tramp.transform.position);
        Assert.True(tramp.theRenderer.enabled);
        Assert.DoesNotContain(Object.FindObjectsOfType<Person>(), p => p.transform.position.y == carriage);
        // The night event must follow within 40 more runs.
        for (int i = 0; i < 40 && !NightEvent.isShowing; i++) Game.Run(1);
        Assert.True(NightEvent.isShowing);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void Subway_OnlyFromLevelSix_ClosedAtEight_NoRideWithoutTheFare()
    {
        EnterCity();
        // At the starting level no building in the city offers the subway.
        Assert.DoesNotContain(Object.FindObjectsOfType<Building>(), b => b.theTypes.Contains(Building.buildingTypes.SUBWAY));

        EnterCityAtLevelSix();
        // 5 - 3 = 2, below the 4 fare. The buy button is disabled, and pressing it anyway neither
        // boards nor charges.
        Tramp.theTramp.giveCash(-3);
        Game.Run(1);
        Game.ClickBuilding(Building.buildingTypes.SUBWAY);
        SubwayMenu subway = SubwayMenu.instance;
        Assert.False(subway.thebuyButton.enabled);
        subway.BuyTicketButton();
        Assert.False(Tramp.theTramp.isInTrain);
        Assert.Equal(2f, Tramp.cashAmount, 3);
        Tramp.theTramp.giveCash(10);
        // With 12 in hand the fare is no obstacle, so from 20:00 only the closing hour keeps the
        // button disabled after SetCanUse; the text is the expected closing notice.
        TimeManager.hours = 20;
        subway.SetCanUse();
        Assert.False(subway.thebuyButton.enabled);
        Assert.Equal("车站晚上8点关闭。", subway.theText.text);
        Assert.Empty(Game.Errors);
    }
}

/*
 * Plays the building scenes through as a player would, headless and driven by the test harness.
 * Every test begins with EnterCity, which boots scene 0, levels the progression, restarts into
 * scene 1 and clicks through the intro. Enter and PointAt then move the tramp beside a building's
 * door and send the engine's private mouse messages by reflection, and SetClock writes
 * TimeManager's static hour and runs one frame. Assertions read the shared singletons and
 * PlayerPrefs, and every test ends by checking that Game.Errors is empty.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The jobs inside buildings (scene 1), run from the start as the player does them.</summary>
public class BuildingJobsTests
{
    /// <summary>
    /// These are getters, so each use reads the current static instance and follows whatever object
    /// the last boot or restart created.
    /// </summary>
    static GameManager GM { get { return GameManager.theGameManager; } }
    static InventoryManager IM { get { return InventoryManager.instance; } }
    static Tramp T { get { return Tramp.theTramp; } }

    /// <summary>
    /// A new run at the given player level (levels unlock the bar and the clinic): the menu's
    /// progression is levelled up and saved, the game restarted into the city, and the intro clicked
    /// through until the tramp can move.
    /// </summary>
    static void EnterCity(int level = 1)
    {
        // Boots scene 0 and runs half a second of game time before ProgressionManager.instance is
        // read.
        Game.Boot(0);
        Game.Run(0.5f);
        var pm = ProgressionManager.instance;
        while (pm.currentLevel < level) pm.AddXP(pm.GetRequiredXPForCurrentLevel());
        Game.Restart(1);
        Game.Run(1);
        // One left click per second until the intro text is gone, capped at 60 tries. Neither this
        // loop nor the next fails on running out; later assertions catch a stuck intro.
        for (int i = 0; i < 60 && StartText.isShowing; i++)
        {
            Input.ClickMouse(0);
            Game.Run(1);
        }
        // Runs up to 120 seconds until the tramp is allowed to move.
        for (int i = 0; i < 120 && !T.canMove; i++) Game.Run(1);
    }

    /// <summary>Waits out the day until the given hour (the clock and its time of day jump there).</summary>
    static void SetClock(int hour)
    {
        // The clock's hour and minutes are static fields written directly. CheckDaytime then
        // re-evaluates the time of day for the new hour, and one second of run lets scene objects
        // react to it.
        TimeManager.hours = hour;
        TimeManager.minutes = 0;
        TimeManager.theTimeManager.CheckDaytime();
        Game.Run(1);
    }

    /// <summary>
    /// Walks up to the nearest building of the type, clicks its door (the engine's OnMouseDown
    /// under the mouse) and lets the tramp walk in and the menu open. A block that refused the
    /// tramp takes no second click (Building.isWaitingToGoIn), so such blocks can be left out.
    /// </summary>
    static Building Enter(Building.buildingTypes type, params Building[] avoid)
    {
        // The door is clicked without any hover first. The five seconds cover the walk to the door
        // and the menu opening.
        Building b = PointAt(type, avoid);
        Mouse(b, "OnMouseDown");
        Game.Run(5);
        return b;
    }

    /// <summary>Walks up to the nearest building of the type and puts the mouse on its door.</summary>
    static Building PointAt(Building.buildingTypes type, params Building[] avoid)
    {
        // Nearest also reports which of the building's colliders is the nearest door, so its
        // centre can be used, and it skips the buildings in avoid.
        Building b = Game.Nearest(type, out int slot, avoid);
        Vector3 door = b.theColliders[slot].bounds.center;
        // Only x changes, putting the tramp three units right of the door so the walk is short.
        // Half a second runs before the door is projected through the tramp's orthographic camera.
        T.transform.position = new Vector3(door.x + 3, T.transform.position.y, T.transform.position.z);
        Game.Run(0.5f);
        Vector3 view = T.orthoCam.WorldToViewportPoint(door);
        // Viewport coordinates run from 0 to 1, so scaling by the screen size gives a pixel
        // position. For example, view.x of 0.5 on a 1920-wide screen gives 960.
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        return b;
    }

    /// <summary>The mouse message the engine sends to the collider under the mouse.</summary>
    static void Mouse(Component target, string message)
    {
        // Looks up a non-public instance method by name and calls it with no arguments. If the
        // component has no such method, GetMethod returns null, Invoke throws and the test fails.
        target.GetType().GetMethod(message, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
    }

    /// <summary>Clicks the popup away, as its button does.</summary>
    static void Dismiss()
    {
        // Presses the popup's resume button, then gives it 1.5 seconds to close.
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
    }

    /// <summary>
    /// Lives through the night as the player does: the night event's buttons, then the morning's
    /// popups, until the next morning. Returns the popups seen.
    /// </summary>
    static List<Popup.POPUP_TYPES> PassTheNight()
    {
        // The day count is taken before the night so the end check can require exactly one day to
        // have passed.
        var seen = new List<Popup.POPUP_TYPES>();
        int day = GM.dayCount;
        // quiet counts consecutive seconds with nothing to handle. The loop ends after three such
        // seconds, or after 60 seconds in all.
        for (int i = 0, quiet = 0; i < 60 && quiet < 3; i++)
        {
            Game.Run(1);
            quiet++;
            if (NightEvent.isShowing)
            {
                var night = Object.FindObjectOfType<NightEvent>();
                // An event offering a choice is declined with the no button; otherwise it is
                // resumed.
                if (night.choiceActive) night.noButton();
                else night.resumeButton();
            }
            else if (Popup.isShowing)
            {
                seen.Add(Popup.thePopup.theType);
                // A perk choice takes the first perk before closing. Both the resume and yes
                // buttons are pressed, so either kind of popup is dismissed.
                if (Popup.thePopup.theType == Popup.POPUP_TYPES.PERK_CHOICE) PerkChooser.instance.Choice1();
                Popup.thePopup.ResumeButton();
                Popup.thePopup.YesButton();
            }
            // The quiet count restarts while the day has not turned or any menu, popup or night
            // event is still up. The loop can therefore only end early after the morning has come
            // and the screen has stayed clear for three seconds.
            if (GM.dayCount == day || ShelterMenu.isShowing || Popup.isShowing || NightEvent.isShowing) quiet = 0;
        }
        Assert.Equal(day + 1, GM.dayCount);
        return seen;
    }

    /// <summary>The pause menu's grid button for an item (the menu open).</summary>
    static InventoryButton GridButton(ITEM_TYPES type)
    {
        // Only active buttons count, so an item whose button is hidden from the grid gives null.
        foreach (InventoryButton b in PauseMenu.instance.theInventoryButtons)
            if (b.gameObject.activeInHierarchy && b.theItem == type) return b;
        return null;
    }

    // ---- entering buildings ----

    [Fact]
    public void ClickingABuildingWalksToItsDoorOpensItsMenuAndLeavingClosesIt()
    {
        EnterCity();
        SetClock(10);
        // Points at the door without clicking, so the hover icon can be checked first.
        Building library = PointAt(Building.buildingTypes.LIBRARY);
        Mouse(library, "OnMouseEnter");
        Game.Run(1);
        Assert.True(library.enterIcon.isShowing);
        Mouse(library, "OnMouseDown");
        Game.Run(5);
        Assert.False(library.enterIcon.isShowing);
        // Called again only to get the door's slot index.
        Game.Nearest(Building.buildingTypes.LIBRARY, out int slot);

        // The tramp must end within 1.25 units of the door centre on x.
        Assert.True(Mathf.Abs(T.transform.position.x - library.theColliders[slot].bounds.center.x) <= 1.25f);
        Assert.Same(library, Building.currentSelectedBuilding);
        Assert.True(LibraryMenu.isShowing);
        Assert.True(LibraryMenu.instance.transform.parent.gameObject.activeSelf);
        // The camera zooms in below size 4 while inside. The assertion further down checks it
        // returns to 4 to one decimal place.
        Assert.True(T.orthoCam.orthographicSize < 4f);

        LibraryMenu.instance.leaveButton();
        Game.Run(3);
        Assert.False(LibraryMenu.isShowing);
        Assert.False(LibraryMenu.instance.transform.parent.gameObject.activeSelf);
        Assert.Equal(4f, T.orthoCam.orthographicSize, 1);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ADelusionKeepsTheTrampOutOfAShelterAThiefOutOfShopsAndToiletsCloseAtEight()
    {
        EnterCity();
        SetClock(17);
        // The delusion is set directly on the tramp, and the shelter door should then refuse
        // entry.
        T.currentDelusion = DELUSION_TYPES.WONT_USE_SHELTERS;
        Building shelter = Enter(Building.buildingTypes.SHELTER);
        Assert.False(ShelterMenu.isShowing);
        T.currentDelusion = DELUSION_TYPES.NONE;
        // Once the delusion has passed, the same door lets the tramp in.
        Assert.Same(shelter, Enter(Building.buildingTypes.SHELTER));
        Assert.True(ShelterMenu.isShowing);
        ShelterMenu.instance.leaveButton();
        Game.Run(3);

        // Marks the tramp as having been caught stealing today; the shop should then answer with
        // the NO_SHOP popup instead of its menu.
        GM.hasStolenToday = true;
        Building shop = Enter(Building.buildingTypes.SHOP, shelter);
        Assert.False(BuildingMenu.isShowing);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.NO_SHOP, Popup.thePopup.theType);
        Dismiss();

        // At the closing hour the toilet shows the TOILET_CLOSED popup instead of its menu.
        SetClock(GameManager.TOILET_CLOSE_HOUR);
        Enter(Building.buildingTypes.TOILET, shelter, shop);
        Assert.False(ToiletMenu.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.TOILET_CLOSED, Popup.thePopup.theType);
        Assert.Empty(Game.Errors);
    }

    // ---- shops ----

    [Fact]
    public void BuyingInAShopTakesThePriceAndStealingIsCaughtOrGetsAway()
    {
        EnterCity();
        SetClock(10);
        // Cash is set to 100 so each price can be checked as a drop from a known sum.
        Tramp.cashAmount = 100;
        Building shop = Enter(Building.buildingTypes.SHOP);
        BuildingMenu menu = BuildingMenu.instance;
        Assert.True(BuildingMenu.isShowing);
        // The three stock lists are indexed by the shop's position in theShops.
        int id = menu.theShops.IndexOf(shop);
        ITEM_TYPES first = IM.ConvertToInventoyItemType(menu.allItem1[id]);
        float price = IM.GetPriceForItem(first);

        menu.DoSelection(0);
        // The price shows with a pound sign and two decimals, so a price of 1.5 reads "£1.50".
        Assert.Equal("£" + price.ToString("F2"), menu.itemPriceText.text);
        menu.buyItemNew();
        Assert.Equal(100 - price, Tramp.cashAmount, 3);
        Assert.Equal(1, IM.GetItemCount(first));

        // A permanent item restocks its slot (here and in any shop offering it) and earns an achievement.
        ITEM_TYPES third = IM.ConvertToInventoyItemType(menu.allItem3[id]);
        // price becomes the running total spent, so the later checks compare against 100 minus
        // both purchases.
        price += IM.GetPriceForItem(third);
        menu.DoSelection(2);
        menu.buyItemNew();
        Assert.Equal(100 - price, Tramp.cashAmount, 3);
        Assert.Equal(1, IM.GetItemCount(third));
        if (IM.IsItemPermanent(third))
        {
            // Once bought, a permanent item no longer appears in the third stock list of any shop.
            Assert.DoesNotContain(IM.ConvertToShopItemType(third), menu.allItem3);
            Assert.Contains("GETPERMITEM", Steamworks.SteamUserStats.Achievements);
        }

        ITEM_TYPES second = IM.ConvertToInventoyItemType(menu.allItem2[id]);
        int held = IM.GetItemCount(second);
        menu.DoSelection(1);
        // Whether the theft succeeds is decided by the game, so both outcomes are checked.
        // Stealing never changes the cash, and it counts one steal either way.
        menu.StealItemNew();
        Game.Run(3);
        Assert.Equal(100 - price, Tramp.cashAmount, 3);
        Assert.Equal(1, GM.stealCount);
        if (Popup.thePopup.theType == Popup.POPUP_TYPES.STEAL_SUCCESS)
        {
            Assert.Equal(held + 1, IM.GetItemCount(second));
            Assert.False(GM.hasStolenToday);
            Assert.True(BuildingMenu.isShowing);
        }
        else
        {
            Assert.Equal(Popup.POPUP_TYPES.STEAL_FAIL, Popup.thePopup.theType);
            Assert.Equal(held, IM.GetItemCount(second));
            Assert.True(GM.hasStolenToday);
            Assert.False(BuildingMenu.isShowing);
            // Only a caught theft is checked for having written the steal count to PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("stealCount"));
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AShopStocksOnlyUnlockedItemsRefusesWhatThePlayerCannotAffordAndPricesSanitariesAsItSellsThem()
    {
        EnterCity();
        SetClock(10);
        Building shop = Enter(Building.buildingTypes.SHOP);
        BuildingMenu menu = BuildingMenu.instance;
        // Every item in all three stock lists must be unlocked at the starting level.
        foreach (var stock in new[] { menu.allItem1, menu.allItem2, menu.allItem3 })
            foreach (BuildingMenu.itemTypes item in stock)
                Assert.True(ProgressionManager.instance.IsItemUnlocked(IM.ConvertToInventoyItemType(item)), item + " is stocked but locked");

        // The test needs the first item to cost more than 0.1, so the purchase is refused and
        // neither stock nor cash changes.
        Tramp.cashAmount = 0.1f;
        ITEM_TYPES first = IM.ConvertToInventoyItemType(menu.allItem1[menu.theShops.IndexOf(shop)]);
        menu.DoSelection(0);
        menu.buyItemNew();
        Assert.Equal(0, IM.GetItemCount(first));
        Assert.Equal(0.1f, Tramp.cashAmount, 3);

        // Sanitaries take their price from sanitariesPrice, not from sanitizerPrice.
        Assert.Equal(menu.sanitariesPrice, IM.GetPriceForItem(ITEM_TYPES.SANITARIES));
        Assert.NotEqual(menu.sanitizerPrice, IM.GetPriceForItem(ITEM_TYPES.SANITARIES));

        // The shop that stands last in the list opens with its three items like the others.
        menu.leaveButton();
        Game.Run(2);
        int last = menu.theShops.Count - 1;
        // Every shop but the last is avoided, so Nearest has to pick the last one in the list.
        Enter(Building.buildingTypes.SHOP, menu.theShops.GetRange(0, last).ToArray());
        Assert.True(BuildingMenu.isShowing);
        Assert.Same(menu.theShops[last], BuildingMenu.theCurrentBuilding);
        // The private fields item1Type, item2Type and item3Type are read by reflection and must
        // match the last entry of each stock list.
        foreach (var (slot, stock) in new[] { ("item1Type", menu.allItem1), ("item2Type", menu.allItem2), ("item3Type", menu.allItem3) })
            Assert.Equal(stock[last], typeof(BuildingMenu).GetField(slot, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu));
        Assert.Empty(Game.Errors);
    }

    // ---- shelters ----

    [Fact]
    public void FiveNightsAtOneShelterFeedTheTrampBringItsCharityEventAndEarnResidency()
    {
        // Each pass enters the shelter at 17:00, rests, and lives through the night.
        EnterCity();
        var popups = new List<Popup.POPUP_TYPES>();
        Building shelter = null;
        // Residency comes on the fifth night; a charity event is due within a few nights (one that
        // rolls no event is rescheduled), so the stays go on until one has been seen.
        for (int night = 1; night <= 5 || (night <= 9 && !popups.Contains(Popup.POPUP_TYPES.CHARITY)); night++)
        {
            SetClock(17);
            shelter = Enter(Building.buildingTypes.SHELTER);
            Assert.True(ShelterMenu.isShowing);
            Assert.Same(shelter, CharityEvent.theCurrentBuilding);

            // Hunger is set to 50 before resting. After two seconds on the first night it reads
            // 70, a rise of 20 from the shelter's meal.
            T.hunger = 50;
            ShelterMenu.instance.restButton();
            Assert.True(T.isInShelter);
            // Resting moves the clock to 20:00 at once.
            Assert.Equal(20f, TimeManager.hours);
            Assert.Same(shelter, GM.residentialShelter);
            // The same shelter each night makes the residency count equal to the night number, and
            // residency itself turns on from night 5.
            Assert.Equal(night, GM.residencyDayCount);
            Assert.Equal(night >= 5, GM.hasResidency);
            Game.Run(2);
            if (night == 1) Assert.Equal(70f, T.hunger, 0);

            popups.AddRange(PassTheNight());
            Assert.False(T.isInShelter);
            Assert.False(ShelterMenu.isShowing);
            Assert.True(GM.stayedInShelterLastNight);
        }
        Assert.Contains(Popup.POPUP_TYPES.CHARITY, popups);
        Assert.Contains(Popup.POPUP_TYPES.RESIDENCY_GAIN, popups);
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.RESIDENCY_CARD));
        Assert.Equal(1, PlayerPrefs.GetInt("ITEM_RESIDENCY_CARD"));
        Assert.Equal(shelter.thisShelterID, GM.residentialShelterID);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AShelterTurnsAwayVisitorsAtMiddayAfterCurfewAndWhenDrunk()
    {
        EnterCity();
        // The shelter is visited at 12, 20 and 17. At the first two hours the rest button is
        // hidden and pressing it anyway admits no one. At 17 the tramp is drunk, so the button is
        // hidden and is not pressed.
        foreach (int hour in new[] { 12, 20, 17 })
        {
            SetClock(hour);
            if (hour == 17)
            {
                IM.AddItemToInventory(ITEM_TYPES.BEER, 1);
                IM.ConsumeItem(ITEM_TYPES.BEER);
                Assert.True(T.isDrunk);
            }
            Enter(Building.buildingTypes.SHELTER);
            Assert.True(ShelterMenu.isShowing);
            Assert.False(ShelterMenu.instance.theRestButton.activeSelf);
            if (hour != 17) ShelterMenu.instance.restButton();
            Assert.False(T.isInShelter);
            Assert.Equal(0, GM.residencyDayCount);
            ShelterMenu.instance.leaveButton();
            Game.Run(3);
        }
        Assert.Empty(Game.Errors);
    }

    // ---- library ----

    [Fact]
    public void StudyingInTheLibraryTakesHoursAndRaisesStudyAndAResidentRentsABookWithAnEffect()
    {
        EnterCity();
        // Nine o'clock, with the tramp's hygiene untouched, so the study button is offered.
        SetClock(9);
        Enter(Building.buildingTypes.LIBRARY);
        LibraryMenu library = LibraryMenu.instance;
        Assert.True(library.theRestButton.activeSelf);

        library.buy();
        Assert.True(T.isInLibrary);
        Assert.True(GM.usedLibraryToday);
        Assert.Equal(Popup.POPUP_TYPES.STUDY, Popup.thePopup.theType);
        // Waits up to 30 seconds for the study session to end. It must leave the clock at 11 or
        // later and study at 1 or more.
        for (int i = 0; i < 30 && T.isInLibrary; i++) Game.Run(1);
        Assert.False(T.isInLibrary);
        Assert.True(TimeManager.hours >= 11);
        Assert.True(T.study >= 1);
        Assert.True(GM.hasStudiedToday);
        Dismiss();

        // Without residency, renting gives no library card. With residency the first call issues
        // the card and the next one rents a book.
        library.RentBook();
        Assert.Equal(0, IM.GetItemCount(ITEM_TYPES.LIBRARY_CARD));
        GM.hasResidency = true;
        library.RentBook();
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.LIBRARY_CARD));
        library.RentBook();
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.LIBRARY_BOOK));
        Assert.NotEqual(BOOK_EFFECTS.NONE, library.currentBookEffect);
        // The book's effect is saved to PlayerPrefs as its int value.
        Assert.Equal((int)library.currentBookEffect, PlayerPrefs.GetInt("currentBookEffect"));
        Assert.Equal(Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT, Popup.thePopup.theType);
        Dismiss();
        library.leaveButton();
        Game.Run(3);
        Assert.False(LibraryMenu.isShowing);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ALibraryClosesAtThreeRefusesTheUnwashedAndABookKeptTwoNightsLosesItsEffectAndRunsUpAFine()
    {
        EnterCity();
        SetClock(10);
        // Hygiene of 20 is low enough that the study button is hidden and studying is refused.
        T.hygiene = 20;
        Enter(Building.buildingTypes.LIBRARY);
        LibraryMenu library = LibraryMenu.instance;
        Assert.False(library.theRestButton.activeSelf);
        library.buy();
        Assert.False(T.isInLibrary);
        library.leaveButton();
        Game.Run(3);

        // At the closing hour studying is refused and the library is not counted as used today.
        SetClock(LibraryMenu.CLOSED_HOUR);
        T.hygiene = 100;
        Enter(Building.buildingTypes.LIBRARY);
        Assert.False(library.theRestButton.activeSelf);
        library.buy();
        Assert.False(T.isInLibrary);
        Assert.False(GM.usedLibraryToday);

        IM.AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, 1);
        // Even with a card the rent button is hidden at the closing hour. RentBook is then called
        // directly after the clock moves to 14.
        Assert.False(library.theRentButton.activeSelf);
        SetClock(14);
        library.RentBook();
        Dismiss();
        BOOK_EFFECTS effect = library.currentBookEffect;
        Assert.NotEqual(BOOK_EFFECTS.NONE, effect);
        library.leaveButton();
        Game.Run(3);

        // After one night the book's effect remains. After a second night it resets to NONE, both
        // in memory and in PlayerPrefs, and a fine is owed.
        SetClock(20);
        PassTheNight();
        Assert.Equal(effect, library.currentBookEffect);
        SetClock(20);
        PassTheNight();
        Assert.Equal(BOOK_EFFECTS.NONE, library.currentBookEffect);
        Assert.Equal(0, PlayerPrefs.GetInt("currentBookEffect"));
        Assert.True(library.currentRentalFine > 0);

        SetClock(10);
        T.hygiene = 100;
        Tramp.cashAmount = 5;
        // RentBook while a fine is owed takes the fine from the cash, clears it, and shows the
        // study button again.
        float fine = library.currentRentalFine;
        Enter(Building.buildingTypes.LIBRARY);
        Assert.True(LibraryMenu.isShowing);
        Assert.False(library.theRestButton.activeSelf);
        library.RentBook();
        Assert.Equal(5 - fine, Tramp.cashAmount, 3);
        Assert.Equal(0, library.currentRentalFine);
        Assert.True(library.theRestButton.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // ---- using items ----

    [Fact]
    public void EatingSmokingAndDrinkingFromTheInventoryChangeTheTrampsStats()
    {
        EnterCity();
        IM.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
        IM.AddItemToInventory(ITEM_TYPES.CIGARETTES, 1);
        IM.AddItemToInventory(ITEM_TYPES.BEER, 1);
        IM.AddItemToInventory(ITEM_TYPES.FLASK, 1);
        // Escape opens the pause menu, and 3.5 seconds lets each use of an item finish before the
        // next.
        Input.PressKey(KeyCode.Escape);
        Game.Run(3.5f);
        Assert.True(PauseMenu.isShowing);
        T.hunger = 30;
        T.happiness = 50;

        GridButton(ITEM_TYPES.SANDWICH).Click();
        Game.Run(3.5f);
        // Stats are compared to zero decimal places, so small drift from the passing time is
        // tolerated.
        Assert.Equal(30 + InventoryManager.SANDWICH_HUNGER, T.hunger, 0);
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.SANDWICH));
        Assert.Equal(1, PlayerPrefs.GetInt("ITEM_SANDWICH"));

        float happiness = T.happiness;
        GridButton(ITEM_TYPES.CIGARETTES).Click();
        Game.Run(3.5f);
        Assert.Equal(happiness + InventoryManager.CIG_HAPPINESS, T.happiness, 0);
        Assert.True(T.hasSmokedToday);
        Assert.Equal(0, IM.GetItemCount(ITEM_TYPES.CIGARETTES));
        // The cigarettes are used up, so their grid button is hidden and GridButton returns null.
        Assert.Null(GridButton(ITEM_TYPES.CIGARETTES));

        happiness = T.happiness;
        GridButton(ITEM_TYPES.BEER).Click();
        Game.Run(3.5f);
        Assert.Equal(happiness + InventoryManager.BEER_HAPPINESS, T.happiness, 0);
        Assert.True(T.isDrunk);
        Assert.True(T.hasDrunkToday);
        Assert.Equal(1, GM.beerUseCount);

        // Juice from the flask cheers as a carton of juice does, and empties it.
        IM.currentFlaskFill = FLASK_FILLS.JUICE;
        happiness = T.happiness;
        GridButton(ITEM_TYPES.FLASK).Click();
        Game.Run(3.5f);
        Assert.Equal(happiness + InventoryManager.JUICE_HAPPINESS, T.happiness, 0);
        Assert.Equal(FLASK_FILLS.NOTHING, IM.currentFlaskFill);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AQuickSlotFilledFromThePocketEatsItsItemAndTheEatButtonEatsTheCheapestFood()
    {
        EnterCity();
        IM.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
        IM.AddItemToInventory(ITEM_TYPES.CRISPS, 1);
        IM.AddItemToInventory(ITEM_TYPES.CIGARETTES, 1);

        PocketManager pocket = PocketManager.instance;
        pocket.ToggleMenu();
        Game.Run(1);
        QuickBarSlot slot = pocket.theQuickBarSlots[0];
        // The right button is pressed and the slot's private OnMouseOver is invoked, as the engine
        // would while hovering. This opens the pause menu to pick the slot's item.
        Input.ClickMouse(1);
        typeof(QuickBarSlot).GetMethod("OnMouseOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(slot, null);
        Game.Run(2);
        Assert.True(PauseMenu.isShowing);
        Assert.True(PauseMenu.instance.isSelectingQuickItem);
        GridButton(ITEM_TYPES.SANDWICH).Click();
        Game.Run(2);
        Assert.False(PauseMenu.isShowing);
        Assert.Equal(ITEM_TYPES.SANDWICH, slot.theItem);
        Assert.Equal(ItemSlotStates.FILLED, slot.currentState);
        // The slot's text shows how many of its item are held.
        Assert.Equal("2", slot.questionMarkText.text);

        // Waits 3.5 seconds so the earlier action has finished before the slot is clicked.
        Game.Run(3.5f);
        T.hunger = 20;
        slot.Click();
        Game.Run(3.5f);
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.SANDWICH));
        Assert.Equal("1", slot.questionMarkText.text);
        Assert.Equal(20 + InventoryManager.SANDWICH_HUNGER, T.hunger, 0);

        pocket.SetItemSlot(pocket.theQuickBarSlots[1], ITEM_TYPES.CIGARETTES);
        // Clicking the cigarettes slot with no time run leaves the count unchanged.
        pocket.theQuickBarSlots[1].Click();
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.CIGARETTES));
        GM.saveGame();
        // Saving stores the item in slot 0 as its int value under a per-slot key.
        Assert.Equal((int)ITEM_TYPES.SANDWICH, PlayerPrefs.GetInt("QuickSlots0"));

        float hunger = T.hunger;
        // With both sandwiches and crisps held, the eat button uses the crisps.
        Object.FindObjectOfType<EatButton>().Click();
        Game.Run(3.5f);
        Assert.Equal(0, IM.GetItemCount(ITEM_TYPES.CRISPS));
        Assert.Equal(1, IM.GetItemCount(ITEM_TYPES.SANDWICH));
        Assert.Equal(hunger + InventoryManager.CRISPS_HUNGER, T.hunger, 0);

        // With food held, no hunger slides the reminder in; turned off in the settings, it slides out and stays out.
        EatButton reminder = Object.FindObjectOfType<EatButton>();
        // At zero hunger with food held, the reminder fades in to near full alpha within two
        // seconds.
        T.hunger = 0;
        Game.Run(2);
        Assert.InRange(reminder.theCanvasGroup.alpha, 0.9f, 1f);
        // Two presses of the settings button take the reminder mode to OFF, after which it fades
        // out.
        PauseMenu.instance.EatReminderButton();
        PauseMenu.instance.EatReminderButton();
        Assert.Equal(EatReminderMode.OFF, PauseMenu.currentEatReminderMode);
        Game.Run(2);
        Assert.InRange(reminder.theCanvasGroup.alpha, 0f, 0.1f);
        Assert.Empty(Game.Errors);
    }

    // ---- clinic ----

    [Fact]
    public void TheClinicCuresSicknessForItsFeeAndSellsItsMedicalItem()
    {
        // Level 4 is needed for the clinic to be available.
        EnterCity(4);
        SetClock(13);
        Tramp.cashAmount = 20;
        Building clinic = Enter(Building.buildingTypes.CLINIC);
        ClinicMenu menu = ClinicMenu.instance;
        Assert.True(ClinicMenu.isShowing);

        // Buying the cure while well charges nothing.
        menu.buy();
        Assert.Equal(20f, Tramp.cashAmount, 3);

        T.isSick = true;
        menu.buy();
        Assert.False(T.isSick);
        Assert.Equal(20 - menu.price, Tramp.cashAmount, 3);
        Assert.Equal(Popup.POPUP_TYPES.CURED, Popup.thePopup.theType);
        Dismiss();

        // The clinic's item is looked up by the clinic's position in theClinics.
        ITEM_TYPES item = menu.buildingItemList[menu.theClinics.IndexOf(clinic)];
        float price = IM.GetPriceForItem(item);
        Assert.StartsWith(IM.GetItemName(item).ToUpper() + " - £", menu.itemText.text);
        menu.BuyItem();
        Assert.Equal(1, IM.GetItemCount(item));
        Assert.Equal(20 - menu.price - price, Tramp.cashAmount, 3);

        // One penny short of the item's price: the purchase is refused and the button text turns
        // red.
        Tramp.cashAmount = price - 0.01f;
        menu.BuyItem();
        Assert.Equal(1, IM.GetItemCount(item));
        Assert.Equal(Color.red, menu.itemButtonText.color);
        Assert.Empty(Game.Errors);
    }

    // ---- bar ----

    [Fact]
    public void ADrinkAtTheBarFeedsTheTrampAndPlaysABarEventUntilTheHourIsUp()
    {
        // Level 3 is needed for the bar to be available.
        EnterCity(3);
        SetClock(13);
        Tramp.cashAmount = 10;
        Enter(Building.buildingTypes.BAR);
        BarMenu bar = BarMenu.instance;
        Assert.True(BarMenu.isShowing);
        Assert.True(bar.theBuyButton.gameObject.activeSelf);
        T.hunger = 40;

        bar.buy();
        // Some bar events end with a stranger's gift of £3 to £6.
        float gift = Tramp.cashAmount - (10 - bar.price);
        Assert.True(System.Math.Abs(gift) < 0.001f || (gift > 2.99f && gift < 6.01f), "cash " + Tramp.cashAmount);
        Assert.True(T.isInBar);
        Assert.True(T.hasDrunkToday);
        Assert.Equal(1, GM.beerUseCount);
        Assert.True(BarEvent.isShowing);
        BarEvent barEvent = bar.barEvent.GetComponent<BarEvent>();
        // Leaving while the bar event plays keeps the bar menu open.
        bar.leaveButton();
        Assert.True(BarMenu.isShowing);

        // Waits up to 30 seconds for the event's continue button. By then the clock has advanced
        // one hour to 14, and hunger has risen from 40 to 80.
        for (int i = 0; i < 30 && !barEvent.conButton.gameObject.activeSelf; i++) Game.Run(1);
        Assert.False(T.isInBar);
        Assert.Equal(14f, TimeManager.hours);
        Assert.Equal(80f, T.hunger, 0);
        barEvent.resumeButton();
        Game.Run(3);
        Assert.False(BarEvent.isShowing);
        Assert.False(bar.barEvent.activeSelf);

        bar.leaveButton();
        Game.Run(3);
        Assert.False(BarMenu.isShowing);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheBarIsClosedInTheMorningRushAndServesNoOneWhoCannotPay()
    {
        EnterCity(3);
        // At nine the buy button is hidden and buying changes nothing.
        SetClock(9);
        Tramp.cashAmount = 10;
        Enter(Building.buildingTypes.BAR);
        BarMenu bar = BarMenu.instance;
        Assert.False(bar.theBuyButton.gameObject.activeSelf);
        bar.buy();
        Assert.False(T.isInBar);
        Assert.Equal(10f, Tramp.cashAmount, 3);
        bar.leaveButton();
        Game.Run(5);

        SetClock(13);
        // One penny short of the drink's price: the button text shows red, and buying neither
        // starts the event nor takes any cash.
        Tramp.cashAmount = bar.price - 0.01f;
        Enter(Building.buildingTypes.BAR);
        Assert.True(bar.theBuyButton.gameObject.activeSelf);
        Assert.Equal(Color.red, bar.theRestButton.GetComponentInChildren<UnityEngine.UI.Text>().color);
        bar.buy();
        Assert.False(T.isInBar);
        Assert.False(BarEvent.isShowing);
        Assert.Equal(bar.price - 0.01f, Tramp.cashAmount, 3);
        Assert.Empty(Game.Errors);
    }
}

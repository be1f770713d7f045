/*
 * Checks the city's street interactions by driving the game through the Game harness: it advances
 * simulated seconds with Game.Run and feeds clicks and keys through Input. Each test boots a fresh
 * save with EnterCity and places the tramp beside its target with StandNear. It picks the target
 * with Nearest and clicks it with ClickOn. It then runs time and asserts on the game's static
 * singletons (Tramp.theTramp, Popup, InventoryManager, GameManager and the menus). The helpers
 * keep no state of their own, so each assertion only holds after Game.Run has let the scene
 * update. Each test checks that Game.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The street's objects (parked cars, fountains, vendors, payphones), the
/// mobile phone's calls and map, the bus, and walking off the city's edge. Each test enters the city
/// as a new player does, walks the tramp beside the object and clicks it.
/// </summary>
public class TravelJobsTests
{
    /// <summary>Boots the city for a fresh save and clicks through its intro until the tramp may walk.</summary>
    static void EnterCity()
    {
        // Booting and then running one second lets the scene start before the intro loop reads
        // StartText.isShowing and Tramp.canMove.
        Game.Boot(1);
        Game.Run(1);
        // The loop is capped at 60 passes, about 60 simulated seconds, so a stuck intro ends the
        // loop instead of hanging; the test's later assertions then fail.
        for (int i = 0; i < 60 && (StartText.isShowing || !Tramp.theTramp.canMove); i++)
        {
            // The loop clicks only while the intro text shows; after that it just runs time until
            // the tramp may move.
            if (StartText.isShowing) Input.ClickMouse(0);
            Game.Run(1);
        }
    }

    /// <summary>Puts the tramp a few steps from x, as after a walk there.</summary>
    static void StandNear(float x, float offset = 4)
    {
        Transform t = Tramp.theTramp.transform;
        // Only x changes; y and z are kept, so the tramp stays on its walking line. With the
        // default offset, a target at x = 100 puts the tramp at 104.
        t.position = new Vector3(x + offset, t.position.y, t.position.z);
        // The move target is set to the new spot too, so any code that uses it as a walk goal
        // finds the tramp already there.
        Tramp.theTramp.moveTarget = t.position;
        Game.Run(0.5f);
    }

    /// <summary>A click on the object on screen: the tramp walks towards it and the engine sends it OnMouseDown.</summary>
    static void ClickOn(Component target)
    {
        // Viewport coordinates run from 0 to 1, so scaling by the screen size gives pixels: (0.5,
        // 0.25) on a 1920x1080 screen becomes (960, 270).
        Vector3 view = Camera.main.WorldToViewportPoint(target.transform.position);
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        Input.ClickMouse(0);
        // OnMouseDown is found by reflection whether it is public or private. A type without it
        // makes GetMethod return null, and the Invoke call then throws a NullReferenceException.
        target.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    /// <summary>
    /// Ranks candidates by horizontal distance only; a null filter accepts all. With the tramp at x
    /// = 10 and objects at 3 and 14, the distances are 7 and 4, so the one at 14 wins. First throws
    /// if nothing matches.
    /// </summary>
    static T Nearest<T>(Func<T, bool> which = null) where T : Component
    {
        float x = Tramp.theTramp.transform.position.x;
        return Object.FindObjectsOfType<T>().Where(which ?? (_ => true)).OrderBy(c => Mathf.Abs(c.transform.position.x - x)).First();
    }

    /// <summary>Opens the bag (key I) and finds the button of the given item in it.</summary>
    static InventoryButton OpenBagAt(ITEM_TYPES item)
    {
        Input.PressKey(KeyCode.I);
        Game.Run(1);
        Assert.True(PauseMenu.isShowing);
        return Object.FindObjectsOfType<InventoryButton>().First(b => b.theItem == item);
    }

    static int ItemTotal()
    {
        // Sums the count of every ITEM_TYPES value, so a before-and-after difference measures
        // items gained of any kind.
        return Enum.GetValues(typeof(ITEM_TYPES)).Cast<ITEM_TYPES>().Sum(i => InventoryManager.instance.GetItemCount(i));
    }

    static IEnumerable<string> Said()
    {
        // The text of each speech bubble currently in the scene, used to check what the tramp
        // said.
        return Object.FindObjectsOfType<MessageBubble>().Select(b => b.theText.text);
    }

    [Fact]
    public void BreakingIntoAParkedCarTakesWhatIsInside()
    {
        EnterCity();
        ParkedCar car = Nearest<ParkedCar>();
        StandNear(car.transform.position.x);
        float cash = Tramp.cashAmount;
        // The cash, radio count and item total are taken before the click, so each kind of reward
        // can be measured as a difference.
        int radios = InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO), items = ItemTotal();

        ClickOn(car);
        Game.Run(3);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.PARKED_CAR_PROMPT, Popup.thePopup.theType);
        Popup.thePopup.YesButton();
        Assert.True(ParkedCarMenu.instance.isCurrentlyBreakingIn);
        // Polls in half-second steps, at most 40 of them (20 s), until the break-in flag clears,
        // whether by a full bar or by the police.
        for (int i = 0; i < 40 && ParkedCarMenu.instance.isCurrentlyBreakingIn; i++) Game.Run(0.5f);

        // The bar fills in about 11 s, unless a policeman comes within sight and stops it (a chase).
        if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.PARKED_CAR_REWARD)
        {
            // The assertions depend on what the car held. A value outside these three cases checks
            // only the used flag and the reopening.
            switch (car.currentItem)
            {
                case ParkedCar.PARKED_CAR_ITEMS.CASH:
                    // A cash find adds between 9 and 14 to the tramp's money.
                    Assert.InRange(Tramp.cashAmount - cash, 9, 14);
                    break;
                case ParkedCar.PARKED_CAR_ITEMS.RADIO:
                    Assert.Equal(radios + 1, InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO));
                    break;
                case ParkedCar.PARKED_CAR_ITEMS.FOOD:
                    // A food find adds 2 or 3 items, counted over all item types.
                    Assert.InRange(ItemTotal() - items, 2, 3);
                    break;
            }
            Assert.True(car.theInteractable.used);

            // A searched car stays shut until the cars are placed again.
            Popup.thePopup.ResumeButton();
            Game.Run(1);
            // A second click on the same car, once the popup is dismissed, must open no popup.
            ClickOn(car);
            Game.Run(2);
            Assert.False(Popup.isShowing);
        }
        else
        {
            // Without a reward popup the police must be near. The car is still marked used, and
            // the cash matches to three decimals.
            Assert.True(Tramp.theTramp.isPoliceNear);
            Assert.True(car.theInteractable.used);
            Assert.Equal(cash, Tramp.cashAmount, 3);
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ARockBreaksIntoACarAtOnce()
    {
        EnterCity();
        // The rock is given directly and then chosen in the bag. Choosing it closes the pause menu
        // and arms the fast break-in for the next car.
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.ROCK, 1);
        OpenBagAt(ITEM_TYPES.ROCK).Click();
        Game.Run(2);
        Assert.False(PauseMenu.isShowing);
        Assert.True(Tramp.theTramp.isBreakingInFast);

        ParkedCar car = Nearest<ParkedCar>();
        StandNear(car.transform.position.x);
        ClickOn(car);
        Game.Run(3);
        // The click on the car uses up the flag and opens no break-in bar.
        Assert.False(Tramp.theTramp.isBreakingInFast);
        Assert.False(ParkedCarMenu.isShowing);
        // The reward is checked only if no police are near; otherwise the chase takes over.
        if (!Tramp.theTramp.isPoliceNear)
        {
            Assert.Equal(Popup.POPUP_TYPES.PARKED_CAR_REWARD, Popup.thePopup.theType);
            Assert.True(car.theInteractable.used);
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WashingAtAFountainRestoresHygiene()
    {
        EnterCity();
        // Dirt the way the street gives it (-13 goes past a sanitizer).
        for (int i = 0; i < 3; i++) Tramp.theTramp.changeHygiene(-13);
        Game.Run(2);
        // Three drops of 13 must leave hygiene below its full value before the wash.
        Assert.True(Tramp.theTramp.hygiene < 100);
        Fountain fountain = Nearest<Fountain>();
        StandNear(fountain.transform.position.x);

        ClickOn(fountain);
        Game.Run(4);

        // The fountain sets hygiene back to exactly 100 and gives the tramp control again.
        Assert.Equal(100, Tramp.theTramp.hygiene);
        Assert.True(Tramp.theTramp.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void StreetVendorAndVendingMachineSell()
    {
        EnterCity();
        // The extra 20 covers both purchases whatever cash the fresh save starts with.
        Tramp.theTramp.giveCash(20);

        // A vending machine sells at the list price.
        StreetVendor machine = Nearest<StreetVendor>(v => v.vendorType == STREET_VENDOR_TYPES.DRINKS_VENDING);
        StandNear(machine.transform.position.x);
        ClickOn(machine);
        Game.Run(3);
        Assert.True(VendorMenu.isShowing);
        float price = InventoryManager.instance.GetPriceForItem(machine.currentItem);
        // The price is shown with two decimals, so a list price of 1.5 reads "£1.50".
        Assert.Equal("£" + price.ToString("F2"), VendorMenu.instance.itemPriceText.text);
        int count = InventoryManager.instance.GetItemCount(machine.currentItem);
        float cash = Tramp.cashAmount;
        VendorMenu.instance.buy();
        // A purchase adds exactly one of the item and takes exactly the shown price.
        Assert.Equal(count + 1, InventoryManager.instance.GetItemCount(machine.currentItem));
        Assert.Equal(cash - price, Tramp.cashAmount, 3);
        VendorMenu.instance.leaveButton();
        Game.Run(3);
        Assert.False(VendorMenu.isShowing);

        // A street vendor sells at 80% of it.
        StreetVendor food = Nearest<StreetVendor>(v => v.vendorType == STREET_VENDOR_TYPES.FOOD);
        StandNear(food.transform.position.x);
        ClickOn(food);
        Game.Run(3);
        Assert.True(VendorMenu.isShowing);
        // A street vendor charges 80% of the list price: a list price of 2.00 costs 1.60, shown
        // after a prefix with two decimals.
        price = InventoryManager.instance.GetPriceForItem(food.currentItem) * 0.8f;
        Assert.Equal("卖价: £" + price.ToString("F2"), VendorMenu.instance.itemPriceText.text);
        count = InventoryManager.instance.GetItemCount(food.currentItem);
        cash = Tramp.cashAmount;
        VendorMenu.instance.buy();
        Assert.Equal(count + 1, InventoryManager.instance.GetItemCount(food.currentItem));
        Assert.Equal(cash - price, Tramp.cashAmount, 3);
        VendorMenu.instance.leaveButton();
        Game.Run(3);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ClothingStallSellsOutAfterOneSaleAndHagglerPaysLess()
    {
        EnterCity();
        Tramp.theTramp.giveCash(40);
        // The perk array is indexed by the perk's enum value; setting the entry directly grants
        // HAGGLER without earning it.
        GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.HAGGLER] = true;
        // Closed stalls are skipped so the click reaches one that can sell.
        StreetVendor stall = Nearest<StreetVendor>(v => v.vendorType == STREET_VENDOR_TYPES.CLOTHING && !v.storeClosed);
        StandNear(stall.transform.position.x);
        ClickOn(stall);
        Game.Run(3);
        Assert.True(VendorMenu.isShowing);

        // The two discounts multiply: a list price of 10.00 becomes 8.00, then 6.88.
        float price = InventoryManager.instance.GetPriceForItem(stall.currentItem) * 0.8f * 0.86f;
        Assert.Equal(price, VendorMenu.instance.price, 3);
        float cash = Tramp.cashAmount;
        VendorMenu.instance.buy();
        Assert.Equal(cash - price, Tramp.cashAmount, 3);
        // After one sale the stall reads sold out and hides its buy button. The count of exactly 1
        // relies on the tramp owning none of that item before.
        Assert.Equal("售罄！", VendorMenu.instance.itemPriceText.text);
        Assert.False(VendorMenu.instance.theBuyButton.activeSelf);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(stall.currentItem));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PayphoneGivesChangeAndCallsAFriend()
    {
        EnterCity();
        // Only Bill's number is set, so Bill's call button shows and Joe's does not.
        GameManager.theGameManager.hasBillsNumber = true;
        PayPhone phone = Nearest<PayPhone>();
        StandNear(phone.transform.position.x);
        ClickOn(phone);
        Game.Run(3);
        Assert.True(PayphoneMenu.isShowing);
        Assert.True(PayphoneMenu.instance.callMenuObject.activeSelf);
        Assert.True(PayphoneMenu.instance.billCallButton.activeSelf);
        Assert.False(PayphoneMenu.instance.joeCallButton.activeSelf);

        // The change in the slot goes to the tramp, once.
        float change = phone.currentChangeAmount, cash = Tramp.cashAmount;
        PayphoneMenu.instance.SearchPhone();
        Assert.Equal(cash + change, Tramp.cashAmount, 3);
        // A second search adds nothing, because the first emptied the slot to 0.
        PayphoneMenu.instance.SearchPhone();
        Assert.Equal(cash + change, Tramp.cashAmount, 3);
        Assert.Equal(0, phone.currentChangeAmount);

        // Bill answers unless he is beside the tramp or busy, and the talk goes on by phone.
        CALL_RESPONSES answer = HomelessManager.instance.GetCharacterCallAvailability(TRAMP_TYPES.BILL);
        PayphoneMenu.instance.CallBill();
        Assert.True(PayphoneMenu.instance.callInProgress);
        Game.Run(4);
        Assert.False(PayphoneMenu.isShowing);
        Assert.False(PayphoneMenu.instance.callInProgress);
        // Only the answered responses open a phone conversation; any other answer checks only that
        // the menu and the call have closed.
        if (answer == CALL_RESPONSES.ANSWERED_FROM_STREET || answer == CALL_RESPONSES.ANSWERED_FROM_PARK || answer == CALL_RESPONSES.ANSWERED_BUT_BUSY)
        {
            Assert.True(TalkManager.isShowing);
            Assert.Equal(CONVERSATION_TYPES.PHONE, TalkManager.instance.currentConversationType);
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PayphoneWantsANumberAndCoinsAndReachesTheDealer()
    {
        EnterCity();
        PayPhone phone = Nearest<PayPhone>();
        StandNear(phone.transform.position.x);
        ClickOn(phone);
        Game.Run(3);
        Assert.False(PayphoneMenu.instance.callMenuObject.activeSelf);
        // With no numbers known, the call menu stays hidden and the message explains why.
        Assert.Equal("你没有电话号码", PayphoneMenu.instance.noNumbersText.text);
        PayphoneMenu.instance.leaveButton();
        Game.Run(3);

        GameManager.theGameManager.hasDealersNumber = true;
        // Giving back the whole cash amount leaves the tramp with 0.
        Tramp.theTramp.giveCash(-Tramp.cashAmount);
        ClickOn(phone);
        Game.Run(3);
        Assert.False(PayphoneMenu.instance.callMenuObject.activeSelf);
        // A known number with no money still hides the call menu, now with the money message.
        Assert.Equal("钱不够……", PayphoneMenu.instance.noNumbersText.text);
        PayphoneMenu.instance.leaveButton();
        Game.Run(3);

        // The talk names the dealer STRANGER; the call finds him all the same and the line is freed.
        Tramp.theTramp.giveCash(1);
        ClickOn(phone);
        Game.Run(3);
        // One unit of cash is enough for the dealer's button to appear.
        Assert.True(PayphoneMenu.instance.dealerCallButton.activeSelf);
        PayphoneMenu.instance.CallDealer();
        Game.Run(4);
        Assert.False(PayphoneMenu.instance.callInProgress);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void MobileCallsSpendCreditAndTopUpRefills()
    {
        EnterCity();
        GameManager.theGameManager.hasBillsNumber = true;
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MOBILE_PHONE, 1);
        // Credit is read first, because opening the call menu costs one.
        int credit = GameManager.theGameManager.mobileCredit;
        OpenBagAt(ITEM_TYPES.MOBILE_PHONE).Click();
        Game.Run(0.5f);
        MobileMenu mobile = PauseMenu.instance.mobileMenuObject.GetComponent<MobileMenu>();
        Assert.True(mobile.isActiveAndEnabled);
        Assert.Equal("选择号码", mobile.callMenuText.text);

        mobile.OpenCallMenu();
        Assert.True(mobile.callMenu.activeSelf);
        Assert.True(mobile.billCallButton.activeSelf);
        Assert.Equal(credit - 1, GameManager.theGameManager.mobileCredit);
        // The mobile's call goes through the same PayphoneMenu call path, and starting it closes
        // the pause menu.
        PayphoneMenu.instance.CallBill();
        Game.Run(1);
        Assert.False(PauseMenu.isShowing);
        Game.Run(4);
        Assert.False(PayphoneMenu.instance.callInProgress);
        // A conversation that opened is ended, so the next opening of the bag starts from the
        // street.
        if (TalkManager.isShowing) TalkManager.instance.StopTalking();
        Game.Run(3);

        // Without credit the call menu stays shut; £5 fills the credit again.
        GameManager.theGameManager.mobileCredit = 0;
        OpenBagAt(ITEM_TYPES.MOBILE_PHONE).Click();
        Game.Run(0.5f);
        mobile.OpenCallMenu();
        // With zero credit the call menu stays shut.
        Assert.False(mobile.callMenu.activeSelf);
        float cash = Tramp.cashAmount;
        mobile.TopupCredit();
        // Top-up fills the credit to MAX_CREDIT for a cost of 5. saveGame then writes it under
        // "mobileCredit".
        Assert.Equal(MobileMenu.MAX_CREDIT, GameManager.theGameManager.mobileCredit);
        Assert.Equal(cash - 5, Tramp.cashAmount, 3);
        GameManager.theGameManager.saveGame();
        Assert.Equal(MobileMenu.MAX_CREDIT, PlayerPrefs.GetInt("mobileCredit"));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void MobileMapPointsToTheNearestShop()
    {
        EnterCity();
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MOBILE_PHONE, 1);
        int credit = GameManager.theGameManager.mobileCredit;
        OpenBagAt(ITEM_TYPES.MOBILE_PHONE).Click();
        Game.Run(0.5f);
        MobileMenu mobile = PauseMenu.instance.mobileMenuObject.GetComponent<MobileMenu>();
        mobile.OpenMapMenu();
        Assert.True(mobile.mapMenu.activeSelf);
        // Opening the map costs one credit too.
        Assert.Equal(credit - 1, GameManager.theGameManager.mobileCredit);

        Vector3 tramp = Tramp.theTramp.transform.position;
        // The expected shop is the one nearest in full 3D distance, unlike Nearest, which looks at
        // x only.
        Transform shop = GameManager.theGameManager.shopBuildings.OrderBy(t => Vector3.Distance(tramp, t.position)).First();
        mobile.MapShop();
        Game.Run(1.5f);
        Assert.False(PauseMenu.isShowing);
        GPSManager gps = GPSManager.instance;
        // The left arrow shows when the shop lies at a smaller x than the tramp, the right one
        // otherwise. The label gives the distance with one decimal, so 12.34 reads "12.3".
        bool left = shop.position.x < tramp.x;
        Assert.Equal(left, gps.leftMarker.gameObject.activeSelf);
        Assert.Equal(!left, gps.rightMarker.gameObject.activeSelf);
        Assert.Equal(Vector3.Distance(tramp, shop.position).ToString("F1"), (left ? gps.leftText : gps.rightText).text);

        // The arrow fades after a few seconds; beside a shop the map says the tramp is there.
        Game.Run(4);
        // Four more seconds are enough for both arrows to be hidden again.
        Assert.False(gps.leftMarker.gameObject.activeSelf || gps.rightMarker.gameObject.activeSelf);
        // An offset of 0 puts the tramp on the shop's x. The search then shows the warning text
        // and no arrow.
        StandNear(shop.position.x, 0);
        gps.FindBuilding(Building.buildingTypes.SHOP);
        Game.Run(0.5f);
        Assert.False(gps.leftMarker.gameObject.activeSelf || gps.rightMarker.gameObject.activeSelf);
        Assert.Equal("你已经在此处了……", GameManager.theGameManager.warningText.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BusTakesTheTrampToAShopForAPound()
    {
        EnterCity();
        BusStop stop = Nearest<BusStop>();
        StandNear(stop.transform.position.x);
        ClickOn(stop);
        Game.Run(2);
        Assert.True(BusManager.isShowing);
        // The bar destination button shows exactly when the bar is unlocked.
        Assert.Equal(ProgressionManager.instance.IsBuildingUnlocked(Building.buildingTypes.BAR), BusManager.instance.barButtonObject.activeSelf);

        float cash = Tramp.cashAmount;
        // The target position is read before the ride, for the arrival check.
        Vector3 shop = BusManager.instance.GetTargetBuildingPosition(BusManager.destinations.SHOP);
        BusManager.instance.GoToShop();
        // 18 seconds cover the ride. The fare is 1, and the tramp must end within 1 unit of the
        // shop's x.
        Game.Run(18);
        Assert.False(BusManager.instance.busMoving);
        Assert.Equal(cash - 1, Tramp.cashAmount, 3);
        Assert.InRange(Tramp.theTramp.transform.position.x, shop.x - 1, shop.x + 1);
        Assert.True(Tramp.theTramp.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BusNeedsAPoundUnlessThereIsAPass()
    {
        EnterCity();
        Tramp.theTramp.giveCash(-Tramp.cashAmount);
        BusStop stop = Nearest<BusStop>();
        StandNear(stop.transform.position.x);
        ClickOn(stop);
        Game.Run(2);
        // With no cash and no pass the bus menu does not open, and the tramp says the fare
        // message.
        Assert.False(BusManager.isShowing);
        Assert.Contains("我需要£1才能乘坐公交……", Said());

        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BUSPASS, 1);
        ClickOn(stop);
        Game.Run(2);
        Assert.True(BusManager.isShowing);
        Assert.Equal("乘坐公车", BusManager.instance.titleText.text);
        BusManager.instance.GoToPark();
        Game.Run(18);
        // A bus pass rides free: the cash stays at 0.
        Assert.Equal(0, Tramp.cashAmount, 3);
        float park = BusManager.instance.GetTargetBuildingPosition(BusManager.destinations.PARK).x;
        Assert.InRange(Tramp.theTramp.transform.position.x, park - 1, park + 1);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BusToANewAreaBuildsANewCity()
    {
        EnterCity();
        // The layout is recorded before the trip, to show that the city is rebuilt.
        string before = Layout();
        BusStop stop = Nearest<BusStop>();
        StandNear(stop.transform.position.x);
        ClickOn(stop);
        Game.Run(2);
        BusManager.instance.GotToNewArea();
        Assert.Equal(Popup.POPUP_TYPES.BUS_NEW_AREA, Popup.thePopup.theType);
        // The hour is taken before the ride, so the new city is reached within one hour of it.
        float hour = TimeManager.hours;
        Popup.thePopup.YesButton();
        // A perk earned on the bus waits for the ride to end, and so for the new city.
        GameManager.theGameManager.AwardPerk(GameManager.thePerks.SURVIVOR);
        Game.Run(15);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotEqual(before, Layout());
        Assert.Equal(0, Tramp.theTramp.transform.position.x, 2);
        // A bus move leaves movedAreaCount at 0, unlike walking off the edge.
        Assert.Equal(0, GameManager.theGameManager.movedAreaCount);
        Assert.InRange(TimeManager.hours, hour, hour + 1);
        Game.Run(3);
        // Three more seconds let the queued perk and its PERK popup appear in the new city.
        Assert.True(GameManager.theGameManager.HasPerk(GameManager.thePerks.SURVIVOR));
        Assert.Equal(Popup.POPUP_TYPES.PERK, Popup.thePopup.theType);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WalkingOffTheEdgeMovesToANewCityKeepingTheSaveAndDroppingResidency()
    {
        EnterCity();
        GameManager.theGameManager.hasResidency = true;
        // Residency and both cards are given, so their loss on the move can be checked.
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.RESIDENCY_CARD, 1);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, 1);
        float cash = Tramp.cashAmount;
        string before = Layout();
        // With offset 0 the tramp stands at x = 740, just short of the edge.
        StandNear(740, 0);

        // Walking right: past 750 the city's edge is announced, 9 steps on the tramp leaves.
        Input.HoldKey(KeyCode.D);
        // Holds D for at most 30 seconds, dismissing the EXIT popup with resume so the walk goes
        // on until the area move starts.
        for (int i = 0; i < 30 && !GameManager.theGameManager.movingArea; i++)
        {
            Game.Run(1);
            if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.EXIT) Popup.thePopup.ResumeButton();
        }
        Input.ReleaseKey(KeyCode.D);
        Assert.True(GameManager.theGameManager.movingArea);
        Game.Run(10);

        Assert.NotEqual(before, Layout());
        Assert.Equal(0, Tramp.theTramp.transform.position.x, 2);
        // Walking off counts as one moved area. The residency flag, the residency card and the
        // library card are all gone, while the cash is kept.
        Assert.Equal(1, GameManager.theGameManager.movedAreaCount);
        Assert.False(GameManager.theGameManager.hasResidency);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.RESIDENCY_CARD));
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD));
        Assert.Equal(Popup.POPUP_TYPES.RESIDENCY_LOST, Popup.thePopup.theType);
        Assert.Equal(cash, Tramp.cashAmount, 3);
        Assert.Empty(Game.Errors);

        // The run goes on from the save the move wrote.
        Game.Restart(1);
        Game.Run(5);
        Assert.Equal(1, GameManager.theGameManager.movedAreaCount);
        Assert.Equal(cash, Tramp.cashAmount, 3);
    }

    /// <summary>The city's blocks from left to right, each with the kinds of building it holds.</summary>
    static string Layout()
    {
        // Buildings are sorted by x and written as "x:types", with ";" between buildings and ","
        // between types; a building at 12.5 holding SHOP and BAR gives "12.5:SHOP,BAR".
        return string.Join(";", Object.FindObjectsOfType<Building>().OrderBy(b => b.transform.position.x).Select(b => b.transform.position.x + ":" + string.Join(",", b.theTypes)));
    }
}

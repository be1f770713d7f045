using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The homeless friends, the dealer and the park (scene 1).</summary>
public class ParkJobsTests
{
    static GameManager GM { get { return GameManager.theGameManager; } }
    static Tramp T { get { return Tramp.theTramp; } }
    static StoryManager SM { get { return StoryManager.instance; } }

    /// <summary>A new run in the city (the seed fixed), clicked past the intro.</summary>
    static void EnterCity(int seed = 7)
    {
        Random.InitState(seed);
        Game.Boot(1);
        Game.Run(0.5f);
        for (int i = 0; i < 60 && (StartText.isShowing || !T.canMove); i++)
        {
            if (StartText.isShowing) Input.ClickMouse(0);
            Game.Run(1);
        }
    }

    /// <summary>What the engine does on a click over an object's enabled collider: sends its scripts OnMouseDown.</summary>
    static void MouseDown(Component target)
    {
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            script.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
    }

    /// <summary>The character, stood beside the tramp on the street and clicked.</summary>
    static OtherTramp ClickCharacter(TRAMP_TYPES type)
    {
        OtherTramp other = HomelessManager.instance.GetCharacter(type);
        HomelessManager.instance.ActivateTramp(other, new Vector3(T.transform.position.x + 0.5f, -0.6f, 4));
        Game.Run(0.1f);
        MouseDown(other);
        Game.Run(0.5f);
        return other;
    }

    /// <summary>Walks up to the park, clicks its gate (the mouse on it), lets the park menu open and sleeps there: the map opens.</summary>
    static void OpenParkMap()
    {
        Building park = Game.Nearest(Building.buildingTypes.PARK, out int slot);
        Vector3 door = park.theColliders[slot].bounds.center;
        T.transform.position = new Vector3(door.x + 3, T.transform.position.y, T.transform.position.z);
        Game.Run(0.5f);
        Vector3 view = T.orthoCam.WorldToViewportPoint(door);
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        MouseDown(park);
        Game.Run(5);
        Assert.True(ParkMenu.isShowing);
        ParkMenu.instance.SleepButton();
        Game.Run(1.5f);
    }

    /// <summary>Walks the park map to a node of the given type (the marker arrives, the node's menu is set up).</summary>
    static void TravelTo(ParkMapNode node)
    {
        node.OnClick();
        for (int i = 0; i < 300 && ParkMapManager.instance.isMoving; i++) Game.Run(0.1f);
        Assert.Same(node, ParkMapManager.instance.currentNode);
    }

    /// <summary>Walks the shortest open way on the map (shown nodes, paths not blocked) to the node.</summary>
    static void WalkTo(ParkMapNode target)
    {
        var map = ParkMapManager.instance;
        var from = new System.Collections.Generic.Dictionary<ParkMapNode, ParkMapNode> { { map.currentNode, null } };
        var queue = new System.Collections.Generic.Queue<ParkMapNode>(new[] { map.currentNode });
        while (queue.Count > 0)
        {
            ParkMapNode n = queue.Dequeue();
            foreach (ParkMapNode next in n.nodeConnections)
                if (next.gameObject.activeInHierarchy && n.CanTravelTo(next) && !from.ContainsKey(next)) { from[next] = n; queue.Enqueue(next); }
        }
        var path = new System.Collections.Generic.List<ParkMapNode>();
        for (ParkMapNode n = target; n != map.currentNode; n = from[n]) path.Insert(0, n);
        foreach (ParkMapNode n in path) TravelTo(n);
    }

    static ParkMapNode Node(MapIDs type)
    {
        return ParkMapManager.instance.nodes.First(n => n.mapType == type && n.gameObject.activeInHierarchy);
    }

    /// <summary>Talks to a character on the street: clicks it, and the popup's "talk" button.</summary>
    static void TalkOnStreet(TRAMP_TYPES type)
    {
        ClickCharacter(type);
        Assert.Equal(Popup.POPUP_TYPES.OTHER_TRAMP, Popup.thePopup.theType);
        Popup.thePopup.NoButton();
        Game.Run(3);
    }

    // ---- homeless friends ----

    [Fact]
    public void GivingBillChangeThanksHimTalkingIntroducesHimAndAFriendsNumberAndStandingSurviveARestart()
    {
        EnterCity();
        SM.billStanding = 7;                              // earlier kindness
        ClickCharacter(TRAMP_TYPES.BILL);
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.OTHER_TRAMP, Popup.thePopup.theType);
        float cash = Tramp.cashAmount;
        Popup.thePopup.YesButton();
        Game.Run(2);
        Assert.Equal(cash - 1, Tramp.cashAmount, 3);
        Assert.Equal(8, SM.billStanding);
        Assert.True(T.homelessReputation > 0);

        // Talking: past a standing of 7 he introduces himself and the talk panel opens.
        TalkOnStreet(TRAMP_TYPES.BILL);
        Assert.True(SM.metBill);
        Assert.True(TalkManager.isShowing);
        Assert.Equal("比尔", TalkManager.instance.titleText.text);
        Assert.False(TalkManager.instance.responseButton3Object.activeSelf);   // no number for an acquaintance
        TalkManager.instance.StopTalking();
        Game.Run(2);
        Assert.True(T.canMove);

        // A night's story raises his standing: now a friend, who gives his number.
        SM.ChangeStanding(TRAMP_TYPES.BILL, 15);
        Assert.Equal(RelationshipStatus.LIKED, SM.billRelationshipStatus);
        TalkOnStreet(TRAMP_TYPES.BILL);
        Assert.True(TalkManager.instance.responseButton3Object.activeSelf);
        TalkManager.instance.TalkChoice3();
        Game.Run(3);
        Assert.Equal(Popup.POPUP_TYPES.GOT_BILLS_NUMBER, Popup.thePopup.theType);
        Assert.True(GM.hasBillsNumber);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
        TalkManager.instance.StopTalking();
        Game.Run(2);
        Assert.Empty(Game.Errors);

        // Save and quit, start again: he is still a friend.
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.QUIT);
        Popup.thePopup.YesButton();
        Game.Restart(1);
        Game.Run(2);
        Assert.True(SM.metBill);
        Assert.Equal(RelationshipStatus.LIKED, SM.billRelationshipStatus);
        Assert.Equal(23, SM.billStanding);
        Assert.True(GM.hasBillsNumber);
    }

    [Fact]
    public void BillAtTheBridgeTeachesAFriendWhoHelpsOthers()
    {
        EnterCity();
        SM.metBill = true;
        SM.ChangeStanding(TRAMP_TYPES.BILL, 25);
        GM.timesHelpedOtherHomeless = GameManager.HelpingHomelessThreshold + 1;
        OpenParkMap();
        WalkTo(Node(MapIDs.BRIDGE));
        ParkMapManager.instance.ButtonClick();
        Game.Run(1);
        Assert.True(BridgeMenu.isShowing);
        BridgeMenu.instance.TalkButton();
        Game.Run(1);
        Assert.True(GM.billTeachingAllowed);
        int perks = PerkManager.instance.GetPerkTotal();
        TalkManager.instance.TalkChoice2();
        Game.Run(4);
        Assert.Equal(Popup.POPUP_TYPES.BILL_TEACHING, Popup.thePopup.theType);
        Assert.Equal(0, GM.timesHelpedOtherHomeless);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
        Assert.Equal(Popup.POPUP_TYPES.PERK_CHOICE, Popup.thePopup.theType);     // a new level's worth of points
        PerkChooser.instance.Choice1();
        Game.Run(1.5f);
        Assert.Equal(perks + 1, PerkManager.instance.GetPerkTotal());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WalkingTogetherMaggieLeadsJoeFollowsAndATrampLeavingTheLabourQueueStepsDownToTheStreet()
    {
        EnterCity();
        HomelessManager homeless = HomelessManager.instance;
        OtherTramp maggie = homeless.GetCharacter(TRAMP_TYPES.MAGGIE), joe = homeless.GetCharacter(TRAMP_TYPES.JOE);
        maggie.SetState(HOMELESS_STATES.WANDERING, false);
        joe.SetState(HOMELESS_STATES.BEGGING, false);
        Assert.False(maggie.IsVisible() || joe.IsVisible());

        // The evening's roll sends them off together: she wanders, he walks with her, facing her.
        maggie.SetState(HOMELESS_STATES.WALKING_TOGETHER, false);
        Assert.Equal(HOMELESS_STATES.WANDERING, maggie.currentState);
        Assert.Equal(HOMELESS_STATES.WALKING_TOGETHER, joe.currentState);
        float gap = maggie.transform.position.x - joe.transform.position.x;
        Assert.Equal(gap < 0, joe.theRenderer.flipX);
        float joeX = joe.transform.position.x;
        Game.Run(1);
        Assert.Equal(System.Math.Sign(gap), System.Math.Sign(joe.transform.position.x - joeX));

        // A tramp queued out of sight stands up on the billboard; sent off to beg, he steps down.
        OtherTramp bill = homeless.GetCharacter(TRAMP_TYPES.BILL);
        bill.SetState(HOMELESS_STATES.WAITING_FOR_LABOUR, false);
        bill.SetState(HOMELESS_STATES.BEGGING, false);
        Assert.Equal(HOMELESS_STATES.BEGGING, bill.currentState);
        Assert.Equal(-0.88f, bill.transform.position.y, 3);
        Assert.Empty(Game.Errors);
    }

    // ---- the dealer ----

    [Fact]
    public void TheDealerSellsDrugsForSevenPoundsOrARadioAndTakingThemHooksYou()
    {
        EnterCity();
        Tramp.theTramp.giveCash(10 - Tramp.cashAmount);
        ClickCharacter(TRAMP_TYPES.DRUG_DEALER);
        Assert.Equal(Popup.POPUP_TYPES.DRUG_DEALER, Popup.thePopup.theType);
        Popup.thePopup.YesButton();
        Game.Run(2);
        Assert.Equal(3, Tramp.cashAmount, 3);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.DRUGS));

        // Short of £7 the deal falls through; a radio pays instead.
        ClickCharacter(TRAMP_TYPES.DRUG_DEALER);
        Popup.thePopup.YesButton();
        Game.Run(2);
        Assert.Equal(3, Tramp.cashAmount, 3);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.DRUGS));
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.RADIO, 1);
        ClickCharacter(TRAMP_TYPES.DRUG_DEALER);
        Popup.thePopup.YesButton();
        Game.Run(2);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO));
        Assert.Equal(2, InventoryManager.instance.GetItemCount(ITEM_TYPES.DRUGS));
        Assert.Equal(3, Tramp.cashAmount, 3);

        T.happiness = 40;
        float happiness = T.happiness;
        InventoryManager.instance.ConsumeItem(ITEM_TYPES.DRUGS);
        Game.Run(1);
        Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT));
        Assert.Equal(Popup.POPUP_TYPES.BECAME_ADDICTED, Popup.thePopup.theType);
        Assert.True(T.happiness > happiness);
        Assert.Equal(1, InventoryManager.instance.GetItemCount(ITEM_TYPES.DRUGS));
        Assert.Empty(Game.Errors);
    }

    // ---- the park ----

    /// <summary>What the trade panel shows (its icons and counts), as the menu holds it.</summary>
    static V Shown<V>(object menu, string field)
    {
        return (V)menu.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
    }

    /// <summary>Maggie and Joe have gone back to their tent in the park for the day.</summary>
    static void FriendsAtTheCamp()
    {
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).SetState(HOMELESS_STATES.NOT_IN_STREET, false);
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).SetState(HOMELESS_STATES.NOT_IN_STREET, false);
    }

    [Fact]
    public void TheParkMapWalksBetweenThePicnicTheEmptyCampAMysterySpotAndTheBridgeAndLeaves()
    {
        EnterCity();
        T.homelessReputation = 30;                        // earned on the street
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).SetState(HOMELESS_STATES.WANDERING, false);
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).SetState(HOMELESS_STATES.BEGGING, false);
        OpenParkMap();
        var map = ParkMapManager.instance;
        Assert.True(ParkMapManager.isShowing);
        Assert.Equal(MapIDs.EXIT, map.currentNode.mapType);
        ParkMapNode mystery = Node(MapIDs.MYSTERY);       // this seed's roll shows one

        // The picnic: time passes on the walk; begging there raises a popup.
        float clock = TimeManager.hours * 60 + TimeManager.minutes;
        TravelTo(Node(MapIDs.PICNIC));
        Assert.True(TimeManager.hours * 60 + TimeManager.minutes > clock);
        map.ButtonClick();
        Game.Run(1);
        Assert.True(PicnicMenu.isShowing);
        PicnicMenu.instance.RestButton();
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.PARK_PICNIC_BEG, Popup.thePopup.theType);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
        Assert.False(PicnicMenu.instance.theRestButton.activeSelf);
        PicnicMenu.instance.leaveButton();
        Game.Run(2);

        // The camp, nobody home: stealing costs reputation and counts; what is named is what is taken.
        WalkTo(Node(MapIDs.CAMP));
        map.ButtonClick();
        Game.Run(1);
        Assert.True(CampMenu.isShowing);
        Assert.True(CampMenu.instance.theStealButton.activeSelf);
        int steals = GM.totalCampStealCount;
        var before = System.Enum.GetValues(typeof(ITEM_TYPES)).Cast<ITEM_TYPES>().ToDictionary(t => t, t => InventoryManager.instance.GetItemCount(t));
        CampMenu.instance.StealButton();
        Game.Run(1);
        Assert.Equal(25, T.homelessReputation, 3);
        Assert.Equal(steals + 1, GM.totalCampStealCount);
        Assert.False(CampMenu.instance.theStealButton.activeSelf);
        if (Popup.thePopup.theType == Popup.POPUP_TYPES.CAMP_STEAL)
        {
            ITEM_TYPES taken = before.Keys.Single(t => InventoryManager.instance.GetItemCount(t) > before[t]);
            Assert.Contains(InventoryManager.instance.GetItemName(taken), Popup.thePopup.theBodyText.text);
        }
        else Assert.Equal(Popup.POPUP_TYPES.CAMP_STEAL_FAIL, Popup.thePopup.theType);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);
        CampMenu.instance.leaveButton();
        Game.Run(2);

        // The mystery spot blocks the bridge's path it sits on; walking through it springs its event.
        ParkMapNode end = mystery.nodeConnections.First(n => n.mapType != MapIDs.BRIDGE);
        WalkTo(end);
        Assert.False(end.CanTravelTo(Node(MapIDs.BRIDGE)));
        TravelTo(mystery);
        Game.Run(0.5f);
        Assert.Equal(Popup.POPUP_TYPES.PARK_MYSTERY, Popup.thePopup.theType);
        Popup.thePopup.ResumeButton();
        Game.Run(1.5f);

        // The bridge: a good name opens Bill's trade.
        WalkTo(Node(MapIDs.BRIDGE));
        map.ButtonClick();
        Game.Run(1);
        Assert.True(BridgeMenu.isShowing);
        Assert.True(BridgeMenu.instance.theTradeButton.activeSelf);
        BridgeMenu.instance.TradeButton();
        Game.Run(1);
        Assert.True(TradeMenu.isShowing);
        var trade = TradeMenu.instance;
        var giveItem = Shown<ITEM_TYPES>(trade, "currentGiveItem");
        var getItem = Shown<ITEM_TYPES>(trade, "currentGetItem");
        int giveAmount = Shown<int>(trade, "currentGiveAmount");
        InventoryManager.instance.AddItemToInventory(giveItem, giveAmount);
        int give = InventoryManager.instance.GetItemCount(giveItem), get = InventoryManager.instance.GetItemCount(getItem);
        trade.DoTrade();
        Game.Run(1);
        Assert.Equal(give - giveAmount, InventoryManager.instance.GetItemCount(giveItem));
        Assert.True(InventoryManager.instance.GetItemCount(getItem) > get);
        BridgeMenu.instance.leaveButton();
        Game.Run(2);

        // Back to the gate and out: the street again.
        WalkTo(Node(MapIDs.EXIT));
        map.ButtonClick();
        Game.Run(3);
        Assert.False(ParkMapManager.isShowing);
        Assert.False(map.gameObject.activeSelf);
        Assert.True(T.canMove);
        Assert.False(T.isInPark);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void JoeAloneAtTheCampTradesTheFoodHeRolledForABeer()
    {
        EnterCity();
        T.homelessReputation = 30;
        SM.metJoe = true;
        SM.ChangeStanding(TRAMP_TYPES.JOE, 25);
        GM.perkCollection[(int)GameManager.thePerks.CONNECTED] = true;   // one more of what he gives
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).SetState(HOMELESS_STATES.WANDERING, false);
        HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).SetState(HOMELESS_STATES.NOT_IN_STREET, false);
        OpenParkMap();
        WalkTo(Node(MapIDs.CAMP));
        ParkMapManager.instance.ButtonClick();
        Game.Run(1);
        Assert.True(CampMenu.instance.theTradeButton.activeSelf);
        CampMenu.instance.TradeButton();
        Game.Run(1);
        Assert.True(TradeMenu.isShowing);
        var trade = TradeMenu.instance;
        Assert.Equal(ITEM_TYPES.BEER, Shown<ITEM_TYPES>(trade, "currentGiveItem"));
        Assert.Equal(1, Shown<int>(trade, "currentGiveAmount"));
        var getItem = Shown<ITEM_TYPES>(trade, "currentGetItem");
        int getAmount = Shown<int>(trade, "currentGetAmount");
        Assert.InRange(getAmount, 2, 4);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, 1);
        int get = InventoryManager.instance.GetItemCount(getItem);
        trade.DoTrade();
        Game.Run(1);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.BEER));
        Assert.Equal(get + getAmount, InventoryManager.instance.GetItemCount(getItem));
        Assert.Empty(Game.Errors);
    }

    /// <summary>Maggie and Joe met and liked, the tramp talks to Maggie at the camp: that talk opens the shared pot.</summary>
    static void TalkToMaggieAtTheCampAsAFriendOfHersAndJoes()
    {
        EnterCity();
        SM.metMaggie = true;
        SM.metJoe = true;
        SM.ChangeStanding(TRAMP_TYPES.MAGGIE, 25);
        SM.ChangeStanding(TRAMP_TYPES.JOE, 25);
        FriendsAtTheCamp();
        OpenParkMap();
        WalkTo(Node(MapIDs.CAMP));
        ParkMapManager.instance.ButtonClick();
        Game.Run(1);
        CampMenu.instance.TalkButton();
        Game.Run(3);
        Assert.True(GM.syndicateAllowed);
    }

    [Fact]
    public void MaggieOpensTheSharedPotToAFriendAndItPaysAThirdLessYourStake()
    {
        TalkToMaggieAtTheCampAsAFriendOfHersAndJoes();
        Assert.True(TalkManager.instance.responseButton2Object.activeSelf);
        TalkManager.instance.TalkChoice2();
        Game.Run(4);
        Assert.True(SyndicateManager.isShowing);
        float cash = Tramp.cashAmount;
        SyndicateManager.instance.IncreasePotButton();
        float stake = float.Parse(SyndicateManager.instance.youPotText.text.Substring(1).Split('\n')[0]);
        SyndicateManager.instance.FinishButton();
        Game.Run(10);
        Assert.True(GM.syndicateDoneToday);
        Assert.Equal(1, GM.syndicateOverpaidCount + GM.syndicateUnderpaidCount);
        float pot = float.Parse(SyndicateManager.instance.potTotalText.text.Split('\n')[1]);
        Assert.Equal(cash + pot * 0.33f - stake, Tramp.cashAmount, 1);
        Assert.False(SyndicateManager.isShowing);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void TheSharedPotStaysOpenAfterItsUnlockWhenMaggieIsMetAgain()
    {
        TalkToMaggieAtTheCampAsAFriendOfHersAndJoes();
        TalkManager.instance.StopTalking();
        Game.Run(2);

        // A second talk at the camp is a plain talk, the pot offered; so is a call.
        CampMenu.instance.TalkButton();
        Game.Run(3);
        Assert.True(GM.syndicateAllowed);
        Assert.True(TalkManager.instance.responseButton2Object.activeSelf);
        TalkManager.instance.StopTalking();
        Game.Run(2);
        TalkManager.instance.InitiateTalk(TalkZoomTypes.NO_ZOOM, TRAMP_TYPES.MAGGIE, CONVERSATION_TYPES.PHONE);
        Game.Run(1);
        Assert.True(GM.syndicateAllowed);
        Assert.True(TalkManager.instance.responseButton2Object.activeSelf);
    }
}

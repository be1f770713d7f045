using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The city's street jobs (scene 1), run from the start as the player does them: begging from
/// passers-by, selling papers, the police, busking, the bench and scrap.
/// </summary>
public class StreetJobsTests
{
    static GameManager GM { get { return GameManager.theGameManager; } }
    static Tramp T { get { return Tramp.theTramp; } }
    static InventoryManager IM { get { return InventoryManager.instance; } }

    /// <summary>A new run in the city, clicked past the intro.</summary>
    static void EnterCity()
    {
        Game.Boot(1);
        Game.Run(0.5f);
        for (int i = 0; i < 60 && (StartText.isShowing || !T.canMove); i++)
        {
            if (StartText.isShowing) Input.ClickMouse(0);
            Game.Run(1);
        }
        Assert.True(T.canMove);
    }

    static void RunWhile(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && condition(); t += 1f / 30) Game.Run(1f / 30);
    }

    /// <summary>
    /// A click on the object on screen: the tramp walks towards the point clicked, and the engine sends
    /// OnMouseDown to the object when the click lands on one of its enabled colliders.
    /// </summary>
    static bool ClickOn(Component target, Collider collider = null)
    {
        collider = collider ?? target.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
        Vector3 view = T.orthoCam.WorldToViewportPoint(collider ? collider.bounds.center : target.transform.position);
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        Input.ClickMouse(0);
        if (!target.gameObject.activeInHierarchy || !collider || !collider.enabled) return false;
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            script.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        return true;
    }

    /// <summary>What the player answers to what comes up on the way: the first perk offered, a popup's button, the night's event.</summary>
    static void Settle()
    {
        if (Popup.isShowing)
        {
            if (Popup.thePopup.theType == Popup.POPUP_TYPES.PERK_CHOICE) PerkChooser.instance.Choice1();
            else Popup.thePopup.ResumeButton();
            Game.Run(1);
        }
        if (TimeManager.hours < 20) return;
        RunWhile(() => !NightEvent.isShowing, 60);
        for (int i = 0; i < 30 && NightEvent.isShowing; i++)
        {
            NightEvent night = Object.FindObjectOfType<NightEvent>();
            if (night.choiceActive) night.yesButton();
            else night.resumeButton();
            Game.Run(1);
        }
        RunWhile(() => !T.canMove, 30);
    }

    /// <summary>
    /// The next passer-by walking towards the tramp, close enough to reach it before the ask gives up;
    /// with a police officer about or not as asked (null: either).
    /// </summary>
    static Person NextPasserBy(bool? policeNear = false)
    {
        Person found = null;
        RunWhile(() =>
        {
            found = null;
            Settle();
            if ((policeNear != null && T.isPoliceNear != policeNear) || Person.policeChasing) return true;
            float x = T.transform.position.x;
            found = Object.FindObjectsOfType<Person>().FirstOrDefault(p => !p.isPolice && !p.isDog && p.currentState == Person.PersonStates.STATE_WALKING && p.GetComponent<Collider>().enabled
                && (Mathf.Abs(p.transform.position.x - x) < 2.4f || (p.facingRight ? p.transform.position.x < x && p.transform.position.x > x - 6 : p.transform.position.x > x && p.transform.position.x < x + 6)));
            return found == null;
        }, 30);
        return found;
    }

    /// <summary>Opens the pause menu's bag and clicks the item's button.</summary>
    static void UseItem(ITEM_TYPES item)
    {
        Input.PressKey(KeyCode.Escape);
        Game.Run(2);
        Assert.True(PauseMenu.isShowing);
        PauseMenu.instance.theInventoryButtons.Single(b => b.gameObject.activeSelf && b.theItem == item).Click();
        Game.Run(2);
        Assert.False(PauseMenu.isShowing);
    }

    static int Count(ITEM_TYPES item) { return IM.GetItemCount(item); }

    [Fact]
    public void BeggingPassersByEarnsCashAndBeggingPointsAndAKindOneOffersAChoice()
    {
        EnterCity();
        int begs = GM.begCount;
        bool paid = false, chose = false, points = false;
        var answers = new List<int>();
        while (!(paid && chose) && GM.dayCount < 3)
        {
            Person p = NextPasserBy();
            if (p == null) continue;
            int answered = 0;
            // The same passer-by is asked again for as long as they take the click.
            while (ClickOn(p) && p.thisIsTalking)
            {
                int before = GM.begCount, pointsBefore = PerkManager.instance.beggingPoints;
                float had = Tramp.cashAmount, earned = GM.beggingCashEarnedToday;
                RunWhile(() => Game.Talking(p) && !Object.FindObjectOfType<ChoiceBubbles>(), 12);
                answered += GM.begCount - before;
                // Begging points rise with each answer (back to 0 when they earn a begging perk).
                points |= PerkManager.instance.beggingPoints != pointsBefore;
                if (GM.beggingCashEarnedToday > earned)
                {
                    Assert.Equal(GM.beggingCashEarnedToday - earned, Tramp.cashAmount - had, 3);
                    paid = true;
                }
                ChoiceBubbles choice = Object.FindObjectOfType<ChoiceBubbles>();
                if (choice)
                {
                    // The question, then the two answers to click; the player clicks "yes".
                    Game.Run(3);
                    MessageBubble yes = Object.FindObjectsOfType<MessageBubble>().Single(b => b.isChoiceBubble && b.isYes);
                    int items = IM.theInventory.Sum(i => i.quantity);
                    Assert.True(ClickOn(yes));
                    Game.Run(3);
                    Assert.False(choice);
                    Assert.True(T.canMove);
                    Assert.True(Tramp.cashAmount > had || IM.theInventory.Sum(i => i.quantity) > items);
                    chose = true;
                }
                else if (GM.begCount == before) break;   // out of reach: the ask gave up
            }
            answers.Add(answered);
        }
        Assert.True(paid && chose);
        Assert.Equal(answers.Sum(), GM.begCount - begs);
        // Nobody answers more than three asks.
        Assert.All(answers, a => Assert.InRange(a, 0, 3));
        Assert.True(points);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PapersBoughtAtTheJobCentreSellToPassersByAndTheUnsoldTurnToScrapAtNight()
    {
        EnterCity();
        // The papers job, as the job centre gives it; each press of its button buys a paper for 50p.
        Tramp.hasJob = true;
        JobsMenu.currentJob = JobsMenu.jobTypes.BIG_ISSUE;
        float cash = Tramp.cashAmount;
        for (int i = 0; i < 4; i++) TrampSelector.instance.theJobsMenu.applyButtonPressed();
        Assert.Equal(4, Count(ITEM_TYPES.PAPERS));
        Assert.Equal(4, Tramp.dailyIssueCount);
        Assert.Equal(cash - 2f, Tramp.cashAmount, 3);

        UseItem(ITEM_TYPES.PAPERS);
        Assert.True(T.isSellingPapers);
        Assert.Equal("剩余报纸：4", T.papersGroup.GetComponent<papersCanvas>().paperCountText.text);

        // Passers-by are offered a paper until one buys; the police leave a paper seller alone.
        int offers = 0;
        while (Count(ITEM_TYPES.PAPERS) == 4 && TimeManager.hours < 20)
        {
            Person p = NextPasserBy(null);
            if (p == null || !ClickOn(p)) continue;
            float had = Tramp.cashAmount;
            RunWhile(() => Game.Talking(p), 12);
            offers++;
            // Whether they buy or not, they take no second offer.
            Assert.False(ClickOn(p) && p.thisIsTalking);
            Assert.True(Count(ITEM_TYPES.PAPERS) == 4 ? Tramp.cashAmount == had : Tramp.cashAmount == had + 1.5f);
        }
        Assert.Equal(3, Count(ITEM_TYPES.PAPERS));
        Assert.Equal(3, Tramp.dailyIssueCount);
        Assert.Equal(0, GM.begCount);
        Game.Run(1);
        Assert.Equal("剩余报纸：3", T.papersGroup.GetComponent<papersCanvas>().paperCountText.text);

        // After eight the papers left over are scrap.
        int scrap = Count(ITEM_TYPES.TRASH);
        RunWhile(() => TimeManager.hours <= 20, 200);
        Game.Run(0.5f);
        Assert.False(T.isSellingPapers);
        Assert.Equal(0, Count(ITEM_TYPES.PAPERS));
        Assert.Equal(scrap + 3, Count(ITEM_TYPES.TRASH));
        Assert.Empty(Game.Errors);
    }

    /// <summary>Asks passers-by in sight of a police officer until the officer has come over and dealt with it.</summary>
    static void BegInFrontOfThePolice()
    {
        int caught = GM.policeCaughtCount, warned = T.policeWarningCount;
        while (GM.policeCaughtCount == caught && T.policeWarningCount == warned && GM.dayCount < 3)
        {
            Person p = NextPasserBy(true);
            if (p == null || !ClickOn(p)) continue;
            RunWhile(() => Game.Talking(p) && !Person.policeChasing, 12);
            RunWhile(() => Person.policeChasing && !PrisonEvent.isShowing, 30);
        }
    }

    /// <summary>The cell's page, read to its button: the night has filled hunger and hygiene (the day's wear goes on) and cleared the record.</summary>
    static PrisonEvent InJail()
    {
        RunWhile(() => !PrisonEvent.isShowing, 20);
        Assert.True(PrisonEvent.isShowing);
        PrisonEvent jail = Object.FindObjectOfType<PrisonEvent>();
        Assert.Equal("牢里蹲一夜", jail.titleText.text);
        RunWhile(() => !jail.conButton.gameObject.activeSelf, 20);
        Assert.InRange(T.hunger, 80f, 100f);
        Assert.InRange(T.hygiene, 80f, 100f);
        Assert.Equal(0f, T.crimeLevel);
        return jail;
    }

    /// <summary>The page's button, out into the morning; the text of the popup it raised, if any, then clicked away.</summary>
    static string LeaveJail(PrisonEvent jail)
    {
        jail.resumeButton();
        string popup = Popup.isShowing ? Popup.thePopup.theBodyText.text : null;
        RunWhile(() => PrisonEvent.isShowing, 20);
        Game.Run(1);
        if (Popup.isShowing) Popup.thePopup.ResumeButton();
        Game.Run(1);
        return popup;
    }

    [Fact]
    public void BeggingInSightOfThePoliceBringsAWarningAndCrime()
    {
        EnterCity();
        float happiness = T.happiness;
        BegInFrontOfThePolice();
        Assert.Equal(1, T.policeWarningCount);
        Assert.Equal(0, GM.policeCaughtCount);
        // 5 for the warning and 5 more below 30 crime; 7 crime points towards the crime perks.
        Assert.Equal(10f, T.crimeLevel);
        Assert.Equal(7, PerkManager.instance.crimePoints);
        Assert.True(T.happiness <= happiness - 3);
        Assert.False(Person.policeChasing || PrisonEvent.isShowing);
        Assert.True(T.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AboveTheWantedLevelThePoliceArrestAndANightInJailStartsANewDay()
    {
        EnterCity();
        // A record of crimes: above the 54 the police arrest at; hungry and dirty.
        T.changeCrime(60f);
        T.changeHunger(-60);
        T.changeHygiene(-60);
        IM.AddItemToInventory(ITEM_TYPES.HAT, 1);
        BegInFrontOfThePolice();
        Assert.Equal(1, GM.policeCaughtCount);
        Assert.Equal(0, T.policeWarningCount);
        int day = GM.dayCount;
        float happiness = T.happiness;
        PrisonEvent jail = InJail();
        // 14 to 18 happiness (one less in the first days).
        Assert.InRange(T.happiness, happiness - 18, happiness - 13);
        jail.resumeButton();                              // clicked twice while the page fades: one morning
        string popup = LeaveJail(jail);
        Assert.Equal(day + 1, GM.dayCount);
        // 92 in 100 arrests cost a permanent item, and a popup names it.
        Assert.Equal(Count(ITEM_TYPES.HAT) == 0 ? "你的" + IM.GetItemName(ITEM_TYPES.HAT) + "已消失……" : null, popup);
        Assert.True(T.canMove);
        Assert.Empty(Game.Errors);

        // What the cell took stays gone when the run is continued.
        int hats = Count(ITEM_TYPES.HAT);
        Game.Restart(1);
        Game.Run(3);
        Assert.Equal(hats, Count(ITEM_TYPES.HAT));
    }

    /// <summary>The nearest building of the type: a click on its door, and the walk until its menu is open.</summary>
    static void Enter(Building.buildingTypes type, Func<bool> open)
    {
        float x = T.transform.position.x;
        var doors = Object.FindObjectsOfType<Building>().SelectMany(b => b.theTypes.Select((t, i) => (b, t, i))).Where(d => d.t == type);
        var (building, _, slot) = doors.OrderBy(d => Mathf.Abs(d.b.theColliders[d.i].bounds.center.x - x)).First();
        Assert.True(ClickOn(building, building.theColliders[slot]));
        RunWhile(() => !open(), 120);
        Assert.True(open());
        Game.Run(2);
    }

    [Fact]
    public void TurningYourselfInAtThePoliceStationIsANightInJailThatKeepsYourThings()
    {
        EnterCity();
        IM.AddItemToInventory(ITEM_TYPES.HAT, 1);
        // Below 50 crime the station has no cell to offer.
        T.changeCrime(45f);
        Enter(Building.buildingTypes.POLICE, () => PoliceMenu.isShowing);
        PoliceMenu station = TrampSelector.instance.thePoliceMenu;
        Assert.False(station.theWaitButton.activeSelf);
        Assert.Equal("45", station.crimeBarText.text);
        station.WaitButton();
        Game.Run(1);
        Assert.False(PrisonEvent.isShowing);
        station.leaveButton();
        Game.Run(2);
        Assert.False(PoliceMenu.isShowing);

        T.changeCrime(5f);
        T.changeHunger(-60);
        T.changeHygiene(-60);
        Enter(Building.buildingTypes.POLICE, () => PoliceMenu.isShowing);
        Assert.True(station.theWaitButton.activeSelf);
        Assert.Equal("50", station.crimeBarText.text);
        int day = GM.dayCount;
        float happiness = T.happiness;
        station.WaitButton();
        PrisonEvent jail = InJail();
        // 5 to 9 happiness (one less in the first days) for giving oneself up.
        Assert.InRange(T.happiness, happiness - 9, happiness - 4);
        Assert.Null(LeaveJail(jail));
        Assert.Equal(day + 1, GM.dayCount);
        Assert.Equal(1, Count(ITEM_TYPES.HAT));
        // Out of the cell, the station shows the cleared record and no more wait button.
        Assert.False(station.theWaitButton.activeSelf);
        Assert.Equal("0", station.crimeBarText.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BuskingWithTheGuitarTurnsNotesHitIntoTipsAndBuskingPoints()
    {
        EnterCity();
        IM.AddItemToInventory(ITEM_TYPES.GUITAR, 1);
        UseItem(ITEM_TYPES.GUITAR);
        Assert.True(Tramp.isBusking);
        Assert.False(T.canMove);
        Assert.Equal("X 1", T.buskingMultiText.text);

        // Each note is clicked once it has faded in; a full bar of hits pays a tip and raises the multiplier.
        float cash = Tramp.cashAmount;
        int hits = 0;
        var seen = new Dictionary<MusicNote, float>();
        while (Tramp.cashAmount == cash && hits < 60)
        {
            MusicNote note = null;
            RunWhile(() =>
            {
                foreach (MusicNote n in Object.FindObjectsOfType<MusicNote>())
                    if (!seen.ContainsKey(n)) seen[n] = Time.time;
                note = seen.Keys.FirstOrDefault(n => n && Time.time - seen[n] > 0.6f && n.GetComponent<Collider>().enabled);
                return note == null;
            }, 5);
            Assert.True(ClickOn(note));
            hits++;
            Game.Run(0.1f);
        }
        // At the lowest multiplier a hit fills 3 + 1 of the bar: over 100 at the 26th.
        Assert.Equal(26, hits);
        Assert.InRange(Tramp.cashAmount - cash, 0.16f * 2 * 0.65f, 0.25f * 2 * 1.2f);
        Assert.Equal("X 2", T.buskingMultiText.text);

        // A note left to fade is missed: the bar empties and the multiplier drops back.
        RunWhile(() => T.buskingMultiText.text == "X 2", 10);
        Assert.Equal("X 1", T.buskingMultiText.text);
        Assert.Equal(0f, GameObject.Find("buskingBar").GetComponent<Image>().fillAmount);

        // The panel's close button stops playing: 40% of the notes hit become busking points. (The
        // button is pressed in a frame that spawned no note: a click comes after the frame's Start calls.)
        RunWhile(() => Object.FindObjectsOfType<MusicNote>().Any(n => seen.TryAdd(n, Time.time)), 1);
        Object.FindObjectOfType<BuskingMenu>().DoClose();
        Game.Run(1);
        Assert.False(Tramp.isBusking);
        Assert.True(T.canMove);
        Assert.Equal((int)(hits * 0.4f), PerkManager.instance.buskingPoints);
        Assert.Empty(Game.Errors);
    }

    static C Nearest<C>(Func<C, bool> which) where C : Component
    {
        float x = T.transform.position.x;
        return Object.FindObjectsOfType<C>().Where(which).OrderBy(c => Mathf.Abs(c.transform.position.x - x)).First();
    }

    [Fact]
    public void ABenchPassesHoursFastAndPaysForThemWhenTheTrampGetsUp()
    {
        EnterCity();
        // The nearest bench: a click walks the tramp over, and there the bench asks.
        Bench bench = Nearest<Bench>(b => !b.isAntiHomeless);
        Assert.True(ClickOn(bench));
        RunWhile(() => !Popup.isShowing, 60);
        Assert.Equal(Popup.POPUP_TYPES.BENCH, Popup.thePopup.theType);
        Assert.Same(bench, Bench.currentUsingBench);
        float hour = TimeManager.hours;
        Popup.thePopup.YesButton();
        Game.Run(0.5f);
        Assert.True(T.isOnBench);
        Assert.Equal(20f, Time.timeScale);
        Assert.False(T.canMove);

        // Time runs twenty times as fast; each full hour on the bench counts.
        RunWhile(() => T.benchHours < 3, 30);
        Assert.Equal(3, T.benchHours);
        Assert.Equal(hour + 3, TimeManager.hours);

        // The bench canvas's button gets the tramp up: 30p to 45p an hour left by passers-by, and street points.
        float cash = Tramp.cashAmount;
        int street = PerkManager.instance.streetPoints;
        T.StopBench();
        Game.Run(0.5f);
        Assert.Equal(Popup.POPUP_TYPES.BENCH_REWARD, Popup.thePopup.theType);
        Assert.InRange(Tramp.cashAmount - cash, 3 * 0.30f, 3 * 0.45f);
        Assert.Equal(street + 4, PerkManager.instance.streetPoints);
        Assert.Equal(0, T.benchHours);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(T.isOnBench);
        Popup.thePopup.ResumeButton();
        Game.Run(1);
        Assert.True(T.canMove);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ScrapOnThePavementIsPickedUpWhileTheBagHasRoom()
    {
        EnterCity();
        // A click on scrap walks the tramp to it; within reach it goes into the bag.
        RandomDecor scrap = Nearest<RandomDecor>(d => d.isTrash);
        Assert.True(ClickOn(scrap));
        RunWhile(() => Count(ITEM_TYPES.TRASH) == 0, 60);
        Assert.Equal(1, Count(ITEM_TYPES.TRASH));
        Assert.Equal(1, GM.scrapCollectCount);
        RunWhile(() => scrap.gameObject.activeSelf, 10);
        Assert.False(scrap.gameObject.activeSelf);

        // A full bag (25 without a bigger one) takes no more: the tramp says so and the scrap stays.
        IM.AddItemToInventory(ITEM_TYPES.TRASH, 24);
        Game.Run(1);
        RandomDecor next = Nearest<RandomDecor>(d => d.isTrash);
        Assert.True(ClickOn(next));
        Game.Run(0.5f);
        Assert.False(next.alreadyPicked);
        Assert.Contains(MessageBubbleManager.instance.currentBubbles, b => b.theText.text == "已经无法携带更多废品了……");
        Game.Run(5);
        Assert.Equal(25, Count(ITEM_TYPES.TRASH));
        Assert.True(next.gameObject.activeSelf);
        Assert.Empty(Game.Errors);
    }
}

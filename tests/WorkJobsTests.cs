using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Bins and work, run from the start: searching and eating from a bin, lighting
/// one and warming up at it, the job centre with its shifts, warnings and quitting, and day labour at a
/// billboard. Each test continues a run saved on day 3 (plus what the test adds to the save), as a
/// player continuing it does; the walk to the place is not part of these jobs, so the tramp is set
/// down beside it.
/// </summary>
public class WorkJobsTests
{
    static Tramp T { get { return Tramp.theTramp; } }
    static GameManager GM { get { return GameManager.theGameManager; } }
    static Popup P { get { return Popup.thePopup; } }

    static void EnterCity(Action save = null)
    {
        Game.Boot(0);
        PlayerPrefs.SetInt("saveExists", 1);
        PlayerPrefs.SetInt("startingCharacterTraitsDone", 1);
        PlayerPrefs.SetInt("dayCount", 3);
        save?.Invoke();
        PlayerPrefs.Save();
        ContinueRun();
    }

    /// <summary>Starts the game on the saved run and waits until the tramp can walk.</summary>
    static void ContinueRun()
    {
        Game.Restart(1);
        Game.Run(5);
        Assert.True(RunUntil(() => T.canMove, 60));
    }

    static bool RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && !done(); t += 0.25f) Game.Run(0.25f);
        return done();
    }

    /// <summary>The player waits until the given hour: the clock is moved on to ten to, and runs from there.</summary>
    static void WaitUntilHour(int hour)
    {
        if (TimeManager.hours < hour - 1)
        {
            TimeManager.hours = hour - 1;
            TimeManager.minutes = 50;
        }
        Assert.True(RunUntil(() => TimeManager.hours >= hour, 400));
    }

    /// <summary>Sets the tramp down beside the thing, as after walking up to it.</summary>
    static void StandBy(Component target, float offset = 1)
    {
        Transform t = T.transform;
        t.position = new Vector3(target.transform.position.x + offset, t.position.y, t.position.z);
        T.StopMoving();
        Game.Run(0.2f);
    }

    /// <summary>What the engine does on a click over the thing's collider: sends it OnMouseDown.</summary>
    static void MouseDown(Component target)
    {
        target.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    /// <summary>Presses the button each open popup shows (a perk choice takes the first perk) until none is open.</summary>
    static void ClosePopups()
    {
        for (int k = 0; k < 10 && Popup.isShowing; k++)
        {
            if (P.theType == Popup.POPUP_TYPES.PERK_CHOICE) PerkChooser.instance.Choice1();
            else if (P.resButton.gameObject.activeSelf) P.ResumeButton();
            else if (P.negButton.gameObject.activeSelf) P.NoButton();
            Game.Run(1.5f);
        }
    }

    /// <summary>Eats from the bag when hungry (the eat button), so a run of days does not starve the tramp.</summary>
    static void EatIfHungry()
    {
        if (T.hunger < 60) Object.FindObjectOfType<EatButton>().Click();
    }

    /// <summary>
    /// The day runs out (the clock is moved on to 20:59): the night event shows; its question, if it
    /// asks one, is turned down, and continue brings the next morning.
    /// </summary>
    static void SleepUntilMorning()
    {
        TimeManager.hours = 20;
        TimeManager.minutes = 59;
        Assert.True(RunUntil(() => NightEvent.isShowing, 30));
        NightEvent night = NightEvent.instance;
        Game.Run(7);
        for (int k = 0; k < 6 && night.gameObject.activeSelf; k++)
        {
            if (night.negButton.gameObject.activeSelf) night.noButton();
            else night.resumeButton();
            Game.Run(3);
        }
        Assert.False(night.gameObject.activeSelf);
        Game.Run(1);
        ClosePopups();
    }

    // ---------------------------------------------------------------- bins

    static Trash NearestBin(int skip = 0)
    {
        return GM.allTrashCans.OrderBy(b => Mathf.Abs(b.transform.position.x - T.transform.position.x)).Skip(skip).First();
    }

    /// <summary>Opens the bag (Escape) and clicks the item in it, which arms it for the next bin clicked.</summary>
    static void PickInBag(ITEM_TYPES item)
    {
        Input.PressKey(KeyCode.Escape);
        Game.Run(1);
        PauseMenu.instance.theInventoryButtons.First(b => b.gameObject.activeInHierarchy && b.theItem == item).Click();
        Game.Run(1);
        Assert.False(PauseMenu.isShowing);
    }

    /// <summary>Clicks the bin from beside it and waits for what it answers (the TRASH popup, or the fire bar).</summary>
    static void UseBin(Trash bin)
    {
        ClosePopups();
        StandBy(bin);
        // Out of sight of the police, who would chase the tramp off the bin.
        Assert.True(RunUntil(() => !T.isPoliceNear && !Person.policeChasing, 120));
        MouseDown(bin);
        Game.Run(0.5f);
    }

    [Fact]
    public void SearchingBinsCountsEachSearchAndEatingWhatOneHoldsFeedsTheTrampUntilBadFoodMakesItSick()
    {
        EnterCity(() => PlayerPrefs.SetFloat("hunger", 50));
        Trash bin = NearestBin();

        // In sight of a police officer, the search brings the officer over, who warns the tramp off
        // the bin (unless in a kind mood).
        StandBy(bin);
        Assert.True(RunUntil(() => T.isPoliceNear, 300));
        MouseDown(bin);
        Game.Run(0.5f);
        Assert.False(Popup.isShowing);
        Assert.True(Person.policeChasing);
        var warnings = new[] { "喂，你不可以这样，快走。", "喂，你不能就这么乱翻别人的垃圾！", "我警告你，快住手。" };
        var said = new System.Collections.Generic.HashSet<string>();
        Assert.True(RunUntil(() => { said.UnionWith(MessageBubbleManager.instance.currentBubbles.Select(b => b.theText.text)); return !Person.policeChasing && T.canMove; }, 60));
        Assert.Equal(T.policeWarningCount == 1, said.Overlaps(warnings));
        Assert.Equal(0, GM.totalTrashUseCount);

        int eaten = 0;
        for (int search = 1; search <= 120 && !T.isSick; search++)
        {
            // Food is offered only to a hungry tramp.
            if (T.hunger >= 80) T.changeHunger(-30);
            Game.Run(1);
            UseBin(bin);
            Assert.True(Popup.isShowing);
            Assert.Equal(Popup.POPUP_TYPES.TRASH, P.theType);
            Assert.Equal("垃圾桶", P.theTitleText.text);
            Assert.Equal(search, GM.totalTrashUseCount);
            Assert.True(T.searchedTrashToday);
            if (!P.posButton.gameObject.activeSelf)
            {
                // Nothing to eat: the bin's find (or nothing) is told, with OK alone.
                Assert.True(P.resButton.gameObject.activeSelf);
                Assert.False(P.negButton.gameObject.activeSelf);
                P.ResumeButton();
                Game.Run(1);
                continue;
            }
            // Food to eat, with eat and leave it.
            Assert.True(P.negButton.gameObject.activeSelf);
            Assert.Equal("吃掉", P.posButton.GetComponentInChildren<Text>(true).text);
            float hunger = T.hunger;
            P.YesButton();
            eaten++;
            Game.Run(3);
            Assert.Equal(eaten, GM.trashUseCount);
            // 23 to 33 (24 to 49 with the forager perk a perk choice may give), less the seconds' wear.
            Assert.InRange(T.hunger - hunger, 20, 49);
        }
        // Sooner or later the food was bad: the tramp falls sick and is told so, unless a perk earned
        // by the same meal waits first (the popup queue drops a second request made under the bin's popup).
        Assert.True(T.isSick);
        Assert.True(Popup.isShowing);
        Assert.Contains(P.theType, new[] { Popup.POPUP_TYPES.SICK, Popup.POPUP_TYPES.PERK_CHOICE });
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ALighterLightsABinOnceTheBarFillsAndMatchesLightOneAtOnce()
    {
        EnterCity();
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIGHTER, 3);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MATCHES, 1);
        Trash bin = NearestBin();
        StandBy(bin);

        // The lighter is picked in the bag, then the bin.
        PickInBag(ITEM_TYPES.LIGHTER);
        Assert.True(T.isSettingFire);
        UseBin(bin);
        Assert.True(TrashFireMenu.isShowing);
        Assert.Equal("生火", TrashFireMenu.instance.theText.text);
        Assert.False(T.canMove);
        Assert.Equal(2, InventoryManager.instance.GetItemCount(ITEM_TYPES.LIGHTER));
        Game.Run(3);
        Assert.False(bin.onFire);
        Assert.True(RunUntil(() => bin.onFire, 3));
        Assert.True(bin.theFire.activeSelf);
        Assert.False(TrashFireMenu.isShowing);
        Assert.True(T.canMove);

        // Matches light the next bin at once.
        Trash other = NearestBin(1);
        PickInBag(ITEM_TYPES.MATCHES);
        UseBin(other);
        Assert.True(other.onFire);
        Assert.False(TrashFireMenu.isShowing);
        Assert.Equal(0, InventoryManager.instance.GetItemCount(ITEM_TYPES.MATCHES));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void InWinterTheTrampWarmsUpAtABurningBinAndTheFireIsOutAtDawn()
    {
        EnterCity(() => PlayerPrefs.SetInt("isWinter", 1));
        ClosePopups();
        Assert.True(GM.isWinter);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MATCHES, 1);
        Trash bin = NearestBin();
        StandBy(bin);
        PickInBag(ITEM_TYPES.MATCHES);
        UseBin(bin);
        Assert.True(bin.onFire);
        Assert.False(T.isWarmed);

        // At a burning bin a click runs the bar again, to warm up; no lighter is needed.
        UseBin(bin);
        Assert.True(TrashFireMenu.isShowing);
        Assert.Equal("保暖", TrashFireMenu.instance.theText.text);
        Assert.False(TrashFireMenu.instance.isCurrentlySettingFire);
        Assert.True(RunUntil(() => !TrashFireMenu.isShowing, 8));
        Assert.True(T.isWarmed);
        Assert.True(GM.hasWarmedToday);

        SleepUntilMorning();
        Assert.False(bin.onFire);
        Assert.False(bin.theFire.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // ---------------------------------------------------------------- the job centre

    /// <summary>Clicks the door of the nearest job centre from beside it and waits for its menu to slide in.</summary>
    static JobsMenu EnterJobCentre()
    {
        ClosePopups();
        Building centre = null;
        Vector3 door = Vector3.zero;
        float best = float.MaxValue;
        foreach (Building b in Object.FindObjectsOfType<Building>())
            for (int i = 0; i < b.theTypes.Length; i++)
            {
                Vector3 c = b.theColliders[i].bounds.center;
                if (b.theTypes[i] == Building.buildingTypes.JOB && Mathf.Abs(c.x - T.transform.position.x) < best)
                {
                    centre = b;
                    door = c;
                    best = Mathf.Abs(c.x - T.transform.position.x);
                }
            }
        T.transform.position = new Vector3(door.x + 2, T.transform.position.y, T.transform.position.z);
        T.StopMoving();
        Game.Run(0.5f);
        Vector3 view = T.orthoCam.WorldToViewportPoint(door);
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        MouseDown(centre);
        Assert.True(RunUntil(() => JobsMenu.isShowing, 10));
        Game.Run(3);
        return JobsMenu.theJobsMenu;
    }

    static void LeaveJobCentre()
    {
        JobsMenu.theJobsMenu.leaveButton();
        Assert.True(RunUntil(() => !JobsMenu.isShowing, 5));
    }

    /// <summary>A job, as the game's save codes it (GameManager.saveGame and loadGame).</summary>
    static readonly JobsMenu.jobTypes[] SavedJobCodes = { JobsMenu.jobTypes.BIG_ISSUE, JobsMenu.jobTypes.CONSTRUCTION, JobsMenu.jobTypes.CAFE, JobsMenu.jobTypes.SHOP_ASSISTANT, JobsMenu.jobTypes.FAST_FOOD, JobsMenu.jobTypes.STREET_CLEANER };

    static Action SavedJob(JobsMenu.jobTypes job, Action more = null)
    {
        return () =>
        {
            PlayerPrefs.SetInt("hasJob", 1);
            PlayerPrefs.SetInt("jobType", Array.IndexOf(SavedJobCodes, job));
            PlayerPrefs.SetInt("daysWorked", 3);
            more?.Invoke();
        };
    }

    [Fact]
    public void AnApplicationIsAnsweredOnALaterDayAndAHireIsSavedAsTheJobTaken()
    {
        // Well read, in a tie and new clothes, with a residency: a good candidate.
        EnterCity(() =>
        {
            PlayerPrefs.SetFloat("studyLevel", 100);
            PlayerPrefs.SetInt("hasNewClothes", 1);
            PlayerPrefs.SetInt("hasResidency", 1);
        });
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TIE, 1);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 10);
        JobsMenu menu = EnterJobCentre();
        Assert.False(Tramp.hasJob);
        Assert.Equal("申请", menu.applyButton.GetComponentInChildren<Text>(true).text);
        Assert.Equal("成功几率：" + JobsMenu.jobSuccessChance + "%", menu.successText.text);
        Assert.InRange(JobsMenu.jobSuccessChance, 40, 100);

        for (int day = 0; day < 10 && !Tramp.hasJob; day++)
        {
            menu.applyButtonPressed();
            Assert.True(JobsMenu.applicationInProgress);
            Assert.Equal("你的申请正在处理中\n\n明天再来", menu.theDescriptionText.text);
            LeaveJobCentre();
            // The same day, the answer is still to come.
            EnterJobCentre();
            Assert.Equal("你的申请正在处理中\n\n明天再来", menu.theDescriptionText.text);
            LeaveJobCentre();

            SleepUntilMorning();
            EatIfHungry();
            float happiness = T.happiness;
            EnterJobCentre();
            // The answer shows for two seconds; a refusal then makes way for a new offer.
            string answer = menu.theDescriptionText.text;
            Game.Run(5);
            Assert.False(JobsMenu.applicationInProgress);
            if (!Tramp.hasJob)
            {
                Assert.Equal("你的申请……被拒了。希望下次能通过吧", answer);
                Assert.Equal("申请", menu.applyButton.GetComponentInChildren<Text>(true).text);
            }
            else
                Assert.True(T.happiness > happiness);
        }
        Assert.True(Tramp.hasJob);
        Assert.Equal(JobsMenu.currentJob, SavedJobCodes[PlayerPrefs.GetInt("jobType")]);
        Assert.Contains("GETAJOB", Steamworks.SteamUserStats.StoredAchievements);
        Assert.True(menu.quitButton.activeSelf);
        Assert.False(menu.successText.enabled);
        Assert.Empty(Game.Errors);
    }

    /// <summary>Starts the shift and waits for its end (time runs fast meanwhile): the JOB popup with the pay on it.</summary>
    static void WorkShift()
    {
        JobsMenu.theJobsMenu.applyButtonPressed();
        Assert.True(Popup.isShowing);
        Assert.Equal(Popup.POPUP_TYPES.JOB, P.theType);
        Assert.Equal("工作中……", P.theBodyText.text);
        Assert.True(RunUntil(() => Time.timeScale == 1 && P.resButton.gameObject.activeSelf, 60));
    }

    [Fact]
    public void AShiftPaysItsHoursWithTheBuffsAndTheJobsTabShowsTheJob()
    {
        // A café worker with a pay rise (the cafe opens at 10: the shift starts in the hour before).
        EnterCity(SavedJob(JobsMenu.jobTypes.CAFE, () => PlayerPrefs.SetInt("WORKBUFF1", (int)WORK_BUFFS.PAY_RISE)));
        Assert.Equal(JobsMenu.jobTypes.CAFE, JobsMenu.currentJob);
        WaitUntilHour(8);
        JobsMenu menu = EnterJobCentre();
        Assert.Equal("咖啡店店员", menu.jobTitleText.text);
        Assert.Equal("洗盘子和擦桌子\n\n3.45每小时\n\n到达10AM", menu.theDescriptionText.text);
        menu.applyButtonPressed();
        Assert.Equal("现在换班太早了，你最多只能提前一个小时……", menu.theDescriptionText.text);
        Assert.False(Popup.isShowing);
        LeaveJobCentre();

        WaitUntilHour(9);
        EnterJobCentre();
        float cash = Tramp.cashAmount;
        int days = GM.daysWorked;
        WorkShift();
        // Six hours at £3.45 (a quiet day that sends the worker home early halves it: the next test).
        bool leftEarly = TimeManager.hours < 15;
        Assert.EndsWith(leftEarly ? "赚得 £10.35" : "赚得 £20.70", P.theBodyText.text);
        P.ResumeButton();
        Game.Run(1);
        if (!leftEarly) Assert.Equal(20.70f, Tramp.cashAmount - cash, 2);
        Assert.Equal(days + 1, GM.daysWorked);
        Assert.True(Tramp.hasWorkedToday);
        // A punctual worker sent home early may work again today; otherwise it is too late.
        bool again = leftEarly && menu.currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL);
        Assert.Equal(again ? "洗盘子和擦桌子\n\n3.45每小时\n\n到达10AM" : "现在太晚了不能上班。\n\n明天再来。", menu.theDescriptionText.text);
        Assert.Equal(again, menu.applyButton.activeSelf);
        // Then what the shift brought (a new work buff in the next free slot, say); the pay rise stays.
        for (int k = 0; k < 4 && RunUntil(() => Popup.isShowing, 2); k++) ClosePopups();
        Assert.Equal((int)WORK_BUFFS.PAY_RISE, PlayerPrefs.GetInt("WORKBUFF1"));
        LeaveJobCentre();

        // The jobs tab of the pause menu.
        Input.PressKey(KeyCode.Escape);
        Game.Run(1);
        PauseMenu.instance.SwitchToJobsMenu();
        var info = PauseMenu.instance.jobsMenu.GetComponent<JobInfoMenu>();
        Assert.Equal("咖啡店店员", info.jobTitleText.text);
        Assert.Equal("£3.45每小时", info.cashPerHourText.text);
        Assert.Equal("6H", info.jobHoursText.text);
        Assert.Equal(WORK_BUFFS.PAY_RISE, info.workBuffIcons[0].buff);
        Assert.True(info.workBuffIcons[0].gameObject.activeSelf);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AQuietDayAtTheCafeEndsTheShiftEarlyWithHalfThePayShown()
    {
        // Runs saved on other cities, until a shift is cut short (about one shift in three).
        bool leftEarly = false;
        for (int seed = 1; seed <= 12 && !leftEarly; seed++)
        {
            EnterCity(SavedJob(JobsMenu.jobTypes.CAFE, () => PlayerPrefs.SetInt("theSeed", seed)));
            WaitUntilHour(9);
            EnterJobCentre();
            WorkShift();
            leftEarly = TimeManager.hours < 15;
        }
        Assert.True(leftEarly);
        Assert.Equal(JOB_EVENT_TYPES.CAFE_LEAVE_EARLY, JobsMenu.theJobsMenu.currentJobEvent);
        Assert.EndsWith("赚得 £9.00", P.theBodyText.text);
        P.ResumeButton();
        // What else the shift brought (a work buff, say) may show first.
        for (int k = 0; k < 4 && !RunUntil(() => Popup.isShowing && P.theType == Popup.POPUP_TYPES.JOB_EVENT, 3); k++)
            P.ResumeButton();
        Assert.Equal(Popup.POPUP_TYPES.JOB_EVENT, P.theType);
        Assert.Equal("今天生意清淡，没有顾客光临。你的经理告诉你今天剩下的时间休班。", P.theBodyText.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AShiftEventThatAsksAQuestionStopsTheClockUntilItIsAnswered()
    {
        // Punctual shop workers (two shifts a day) on runs saved on other cities, until a shift
        // brings a question (a thief to report, or change to keep).
        bool asked = false;
        int start = 0;
        for (int seed = 1; seed <= 10 && !asked; seed++)
        {
            EnterCity(SavedJob(JobsMenu.jobTypes.SHOP_ASSISTANT, () =>
            {
                PlayerPrefs.SetInt("theSeed", seed);
                PlayerPrefs.SetInt("WORKBUFF1", (int)WORK_BUFFS.PUNCTUAL);
            }));
            WaitUntilHour(9);
            JobsMenu menu = EnterJobCentre();
            for (int shift = 0; shift < 2 && !asked; shift++)
            {
                ClosePopups();
                start = (int)TimeManager.hours;
                menu.applyButtonPressed();
                Assert.True(RunUntil(() => P.interrupted || (Time.timeScale == 1 && P.resButton.gameObject.activeSelf), 60));
                asked = P.interrupted;
                if (!asked) P.ResumeButton();
                Game.Run(1);
            }
        }
        Assert.True(asked);
        Assert.Contains(JobsMenu.theJobsMenu.currentJobEvent, new[] { JOB_EVENT_TYPES.SHOP_CUSTOMER_STEALING, JOB_EVENT_TYPES.SHOP_KEEP_THE_CHANGE });
        PopupInterrupter question = PopupInterrupter.instance;
        Game.Run(0.5f);
        Assert.True(question.theCanvasGroup.gameObject.activeSelf);
        Assert.Equal(1f, question.theCanvasGroup.alpha);
        Assert.Equal(JobsMenu.theJobsMenu.currentEventText, question.theBodyText.text);
        float clock = TimeManager.hours * 60 + TimeManager.minutes;
        Game.Run(2);
        Assert.Equal(clock, TimeManager.hours * 60 + TimeManager.minutes);

        // Turned down: nothing comes of it, and the shift goes on to its end and its pay.
        float cash = Tramp.cashAmount;
        int warnings = GM.workWarningsRecieved;
        question.NoButton();
        Assert.True(RunUntil(() => !P.interrupted, 3));
        Assert.False(question.theCanvasGroup.gameObject.activeSelf);
        Assert.Equal(warnings, GM.workWarningsRecieved);
        Assert.Equal(cash, Tramp.cashAmount);
        Assert.True(RunUntil(() => Time.timeScale == 1 && P.resButton.gameObject.activeSelf, 60));
        Assert.Equal(start + 5, (int)TimeManager.hours);
        P.ResumeButton();
        Assert.Equal(16.25f, Tramp.cashAmount - cash, 2);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void LateForWorkTheTrampIsWarnedThenFiredAndTheJobCentreOffersANewJob()
    {
        // A builder (work starts at 9) already warned once.
        EnterCity(SavedJob(JobsMenu.jobTypes.CONSTRUCTION, () => PlayerPrefs.SetInt("workWarningsRecieved", 1)));
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 4);
        WaitUntilHour(9);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.WORK_WARNING_LATE, P.theType);
        Assert.Equal(2, GM.workWarningsRecieved);
        Assert.True(Tramp.hasJob);
        ClosePopups();

        SleepUntilMorning();
        EatIfHungry();
        WaitUntilHour(9);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.FIRED, P.theType);
        Assert.False(Tramp.hasJob);
        Assert.True(JobsMenu.isFired);
        ClosePopups();

        JobsMenu menu = EnterJobCentre();
        Assert.False(JobsMenu.isFired);
        Assert.Equal(0, GM.workWarningsRecieved);
        Assert.Equal(0, GM.daysWorked);
        Assert.Equal("申请", menu.applyButton.GetComponentInChildren<Text>(true).text);
        Assert.False(menu.quitButton.activeSelf);
        Assert.All(menu.currentWorkBuffs, b => Assert.Equal(WORK_BUFFS.NOTHING, b));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void QuittingTheJobTakesASecondPress()
    {
        EnterCity(SavedJob(JobsMenu.jobTypes.STREET_CLEANER));
        JobsMenu menu = EnterJobCentre();
        Assert.True(menu.quitButton.activeSelf);
        menu.QuitButtonPressed();
        Assert.Equal("真的要下班吗?", menu.quitButtonText.text);
        Assert.True(Tramp.hasJob);
        Assert.True(JobsMenu.isShowing);

        menu.QuitButtonPressed();
        Assert.False(Tramp.hasJob);
        Assert.Equal(0, PlayerPrefs.GetInt("hasJob"));
        Assert.Equal(-1, PlayerPrefs.GetInt("jobType", -1));
        Assert.True(RunUntil(() => !JobsMenu.isShowing, 5));

        // Back in, a new job is on offer; and so it is after a restart of the game.
        EnterJobCentre();
        Assert.Equal("申请", menu.applyButton.GetComponentInChildren<Text>(true).text);
        Assert.Empty(Game.Errors);
        LeaveJobCentre();
        // The pause menu's quit saves the run; the game is started again.
        PauseMenu.instance.quit();
        Game.Run(1);
        P.YesButton();
        Assert.Equal(1, Application.quitRequests);
        ContinueRun();
        Assert.False(Tramp.hasJob);
        Assert.Equal("申请", EnterJobCentre().applyButton.GetComponentInChildren<Text>(true).text);
        Assert.Empty(Game.Errors);
    }

    // ---------------------------------------------------------------- day labour

    static DayLabourManager Labour { get { return DayLabourManager.instance; } }

    /// <summary>At a billboard (by default one with nobody else waiting): click it, say yes, and wait for the truck's offer.</summary>
    static DayLabourBillboard WaitForTheTruck(DayLabourBillboard board = null)
    {
        board = board ?? GM.billboards.Where(b => b.waitingTramps.Count == 0).OrderBy(b => Mathf.Abs(b.transform.position.x)).First();
        StandBy(board);
        MouseDown(board);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.DAY_LABOUR_PROMPT, P.theType);
        Assert.True(P.posButton.gameObject.activeSelf);
        int hour = (int)TimeManager.hours;
        P.YesButton();
        Assert.True(DayLabourManager.isShowing);
        Assert.False(T.canMove);
        Assert.True(RunUntil(() => Labour.currentJob != null, 60));
        Assert.InRange(TimeManager.hours, hour + 2, hour + 3);
        Game.Run(2);
        Assert.Equal(T.transform.position.x, Labour.truck.transform.position.x, 1);
        return board;
    }

    [Fact]
    public void AtABillboardTheTruckOffersWorkThatPaysItsWageOrGoesBadAndAfterTwoItIsTooLate()
    {
        EnterCity();
        WaitUntilHour(8);
        DayLabourBillboard board = WaitForTheTruck();
        DayLabourJob job = Labour.currentJob;
        Assert.Equal("支付: £" + job.wages.ToString("F2"), Labour.wagesText.text);
        Assert.Equal(3, job.workHours);
        switch (job.jobType)
        {
            case DayLabourManager.JOB_TYPES.HOUSEKEEPING: Assert.InRange(job.wages, 5, 7); Assert.InRange(job.badEventChance, 22 + job.wages, 33 + job.wages); break;
            case DayLabourManager.JOB_TYPES.ODD_JOBS: Assert.InRange(job.wages, 4, 6); Assert.InRange(job.badEventChance, 23 + job.wages, 29 + job.wages); break;
            default: Assert.InRange(job.wages, 7, 10); Assert.InRange(job.badEventChance, 33 + job.wages, 43 + job.wages); break;
        }

        float cash = Tramp.cashAmount;
        float happiness = T.happiness;
        int hour = (int)TimeManager.hours;
        Labour.TakeJobButton();
        Game.Run(3);
        Assert.False(T.theRenderer.enabled);   // gone with the truck
        Assert.True(RunUntil(() => Popup.isShowing, 60));
        Assert.Equal(hour + 3, (int)TimeManager.hours);
        Assert.True(T.theRenderer.enabled);
        Assert.True(T.canMove);
        Assert.False(DayLabourManager.isShowing);
        Assert.Equal("零工完成！", P.theTitleText.text);
        if (P.theType == Popup.POPUP_TYPES.DAY_LABOUR_REWARD)
            Assert.Equal(job.wages, Tramp.cashAmount - cash, 2);
        else
        {
            Assert.Equal(Popup.POPUP_TYPES.DAY_LABOUR_BAD_EVENT, P.theType);
            switch (job.theBadEvent)
            {
                case DayLabourManager.LABOUR_EVENTS.NO_PAY:
                    Assert.Equal(cash, Tramp.cashAmount);
                    break;
                case DayLabourManager.LABOUR_EVENTS.INJURY:
                    Assert.Equal(job.wages, Tramp.cashAmount - cash, 2);
                    Assert.True(MaladyManager.instance.HasMalady(MaladyTypes.INJURED));
                    break;
                default:
                    Assert.Equal(job.wages, Tramp.cashAmount - cash, 2);
                    Assert.True(T.happiness < happiness);
                    break;
            }
        }
        ClosePopups();

        WaitUntilHour(DayLabourManager.CLOSED_HOUR);
        MouseDown(board);
        Game.Run(1);
        Assert.Equal(Popup.POPUP_TYPES.DAY_LABOUR_TOO_LATE, P.theType);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void DoingItForLessCutsTheWageAndTheRiskAndAskingForMoreRaisesBothOrSendsTheTruckAway()
    {
        EnterCity();
        WaitUntilHour(8);
        WaitForTheTruck();
        DayLabourJob job = Labour.currentJob;
        float wages = job.wages, risk = job.badEventChance;
        Labour.DoItForLessButton();
        Assert.Equal(wages - 1, job.wages, 3);
        Assert.Equal(risk * 0.8f, job.badEventChance, 3);
        Assert.Equal("支付: £" + job.wages.ToString("F2"), Labour.wagesText.text);

        wages = job.wages;
        risk = job.badEventChance;
        Labour.AskForMoreButton();
        if (job.wages > wages)
        {
            Assert.InRange(job.wages - wages, 1, 3);
            Assert.Equal(risk * 1.2f, job.badEventChance, 3);
            Assert.True(DayLabourManager.isShowing);
        }
        else
        {
            // Refused: the offer is off and the truck drives away.
            Assert.True(T.canMove);
            Assert.True(RunUntil(() => !DayLabourManager.isShowing, 5));
            Assert.True(RunUntil(() => Labour.truck.transform.position.x == 10000, 10));
        }
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AnotherTrampAtTheBillboardUndercutsTheOfferAndOnlyDoingItForLessWinsTheJob()
    {
        // Runs saved on other cities, until one has a tramp waiting at a billboard who bids.
        bool bid = false;
        float offered = 0;
        foreach (int seed in new[] { 5000, 1, 2, 3, 4, 5, 6, 7 })
        {
            EnterCity(() => PlayerPrefs.SetInt("theSeed", seed));
            DayLabourBillboard board = GM.billboards.FirstOrDefault(b => b.waitingTramps.Count > 0);
            if (board == null) continue;
            WaitUntilHour(8);
            WaitForTheTruck(board);
            Assert.Single(Labour.currentCompetitors);
            offered = Labour.currentJob.wages;
            Labour.TakeJobButton();
            bid = !Labour.yesButtonObject.activeSelf;
            if (bid) break;
        }
        Assert.True(bid);
        // The other tramp offers to do it for less; the wage drops and the choice comes back.
        Assert.True(RunUntil(() => Labour.yesButtonObject.activeSelf, 5));
        float undercut = offered - Labour.currentJob.wages;
        Assert.InRange(undercut, 0.5f, 1.4f);
        Assert.True(T.theRenderer.enabled);

        Labour.DoItForLessButton();
        Assert.Equal(offered - undercut - 1, Labour.currentJob.wages, 3);
        Assert.True(RunUntil(() => !T.theRenderer.enabled, 8));   // hired: gone with the truck
        Assert.True(RunUntil(() => Popup.isShowing, 60));
        Assert.Equal("零工完成！", P.theTitleText.text);
        Assert.Empty(Game.Errors);
    }
}

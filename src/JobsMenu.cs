/*
 * Runs the job board panel. It offers one job at a time, resolves an application on a later day
 * than it was made, and lets an employed player start a shift inside a start-hour window. It also
 * handles warnings, firing, quitting, random work buffs and shift events. Start restores the saved
 * job and the first five buff slots from PlayerPrefs, then setupJob picks or restores the job and
 * updateText recomputes the study requirement, success chance, text and buttons. OnEnable applies
 * any pending firing or quit, starts apply when it is due and slides the panel in; leaveButton
 * slides it back out, and shopFade deactivates the parent. Job state lives in static fields shared
 * with Tramp and GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class JobsMenu : MonoBehaviour
{
    /// <summary>
    /// True while the panel is open. OnEnable sets it and shopFade clears it before deactivating,
    /// so OnDisable re-pauses the game only when the panel is switched off some other way.
    /// </summary>
    public static bool isShowing;
    public RectTransform thePanel;
    public StudyBar theStudyBar;
    public Text quitButtonText;
    public Image theBackgroundRenderer;
    public AudioClip buttonClip, badClip;
    /// <summary>
    /// Cleared by Reset. The first OnEnable after that only sets this flag and returns, so the
    /// panel's open logic runs from the next enable on.
    /// </summary>
    public static bool firstShown;
    /// <summary>
    /// The apply/work button and the quit button; updateText decides whether each is visible.
    /// </summary>
    public GameObject applyButton, quitButton;
    /// <summary>
    /// Labels filled by updateText. successText and studyText are shown only while the player is
    /// unemployed.
    /// </summary>
    public Text jobTitleText, theDescriptionText, successText, studyText;
    /// <summary>
    /// applicationInProgress is set when an unemployed player applies and is cleared as soon as
    /// apply starts. jobQuit makes the next OnEnable reset the counters and roll a new offer.
    /// applicationSuccess is touched in this class only by Reset.
    /// </summary>
    public static bool applicationInProgress, jobQuit, applicationSuccess ;
    /// <summary>
    /// Day count at which the pending application was made. OnEnable runs apply once
    /// GameManager.dayCount exceeds it: an application made on day 4 resolves when the panel is
    /// opened on day 5 or later.
    /// </summary>
    public static int applicationDay;
    /// <summary>
    /// Percent chance that an application succeeds, compared against Random.Range(0, 100).
    /// updateText replaces the initial value whenever it refreshes the panel, and Reset sets it to
    /// 0.
    /// </summary>
    static public int jobSuccessChance = 80;
    /// <summary>
    /// Study needed for the offered job. updateText sets it per job and cuts it by 10% with the
    /// BLAGGER perk; apply fails outright if Tramp.theTramp.study is below it.
    /// </summary>
    public static int currentRequiredStudy;
    // Shop Properies
    public const int CAFE_STARTHOUR = 10, CONSTRUCTION_STARTHOURS = 9, SHOP_STARTHOUR = 10, FAST_FOOD_STARTHOUR = 11, STREET_CLEANER_STARTHOUR = 9, CAFE_HOURS = 6, CONSTRUCTION_HOURS = 5, SHOP_HOURS = 5, FAST_FOOD_HOURS = 4, STREET_CLEANER_HOURS = 6;
    /// <summary>
    /// The start hours and shift lengths above, together with the hourly pay here, drive both the
    /// shift window in applyButtonPressed and the text in updateText. Pay is shown with two
    /// decimals and scaled by the PAY_RISE and WORKETHICS modifier only while the player holds the
    /// job.
    /// </summary>
    public const float CAFE_CASHPERHOUR = 3.0f, CONSTRUCT_CASHPERHOUR = 4.25f, SHOP_CASHPERHOUR = 3.25f, FAST_FOOD_CASHPERHOUR = 2.75f, STREET_CLEANER_CASHPERHOUR = 2.25f;
    /// <summary>
    /// The saved numbering differs from this enum order. The PlayerPrefs key jobType stores 0 big
    /// issue, 1 construction, 2 cafe, 3 shop, 4 fast food and 5 street cleaner, so a cast between
    /// the two does not give the same job.
    /// </summary>
    public enum jobTypes { BIG_ISSUE, CONSTRUCTION, SHOP_ASSISTANT, CAFE, FAST_FOOD, STREET_CLEANER, NONE }
    private AudioSource theAudio;
    // ------------------------------------------------- MINI GAMES -------------------------
    public JOB_EVENT_TYPES currentJobEvent = JOB_EVENT_TYPES.SHOP_OVERTIME;
    /// <summary>
    /// Message that SetEventText built for the current event.
    /// </summary>
    public string currentEventText = string.Empty;
    /// <summary>
    /// Static handle to this instance, assigned in Start, and in OnEnable if it is still empty.
    /// </summary>
    public static JobsMenu theJobsMenu;
    /// <summary>
    /// Study requirement per job. DAILYISSUE_STUDY_REQ also sets the top of the per-shift study
    /// gain (15 to 19), and together with CONSTRUCTION_STUDY_REQ it bounds the hiring bonus in
    /// apply (70 to 89).
    /// </summary>
    public const int DAILYISSUE_STUDY_REQ = 20, CAFE_STUDY_REQ = 60, CONSTRUCTION_STUDY_REQ = 90, SHOP_STUDY_REQ = 75, FAST_FOOD_STUDY_REQ = 50, STREET_CLEANER_STUDY_REQ = 40;
    private bool flip = true;
    /// <summary>
    /// Set by CheckJobWarningsLateness when the player runs out of lateness warnings. The next
    /// OnEnable clears the job, the counters and this flag.
    /// </summary>
    public static bool isFired = false;
    /// <summary>
    /// Buff slots that hold WORK_BUFFS.NOTHING when empty. Start and CheckWorkBuffs index slots 0
    /// to 4 directly, so the list must already hold at least five entries when Start runs.
    /// </summary>
    public List<WORK_BUFFS> currentWorkBuffs;
    /// <summary>
    /// Reward data written by SetEventText (for the tip) and by SetNonInterruptEventReward. Any
    /// field that an event does not write keeps its previous value.
    /// </summary>
    public JobEventReward currentJobEventReward = new JobEventReward();
    /// <summary>
    /// The job being offered or held. updateText, applyButtonPressed, apply and CreateJobEvent all
    /// branch on it.
    /// </summary>
    public static JobsMenu.jobTypes currentJob;
    public Camera theTreeCam;
    /// <summary>
    /// Set by the SHOP_OVERTIME answer: true if the player agreed, false (plus a warning) if they
    /// refused.
    /// </summary>
    public bool willWorkOvertime;
    /// <summary>
    /// Counts presses of the quit button so that quitting needs two presses. leaveButton and
    /// applyButtonPressed reset it to 0.
    /// </summary>
    private int quitButtonCount;

    // Use this for initialization
    void Start()
    {
        theJobsMenu = this;
        theAudio = GetComponent<AudioSource>();
        // The coroutine yields before it does anything, so setupJob and updateText run half a
        // second later. By then the switch and buff loading below have restored the saved job and
        // buffs that those methods read.
        StartCoroutine("initWait");

        // Restores a saved job. -1 (no key) or any value outside 0 to 5 leaves currentJob and
        // Tramp.hasJob as they were. Cafe is 2 and shop is 3 here, not their enum positions.
        switch (PlayerPrefs.GetInt("jobType", -1)) {
            case 0:
                currentJob = jobTypes.BIG_ISSUE;
                Tramp.hasJob = true;
                break;

            case 1:
                currentJob = jobTypes.CONSTRUCTION;
                Tramp.hasJob = true;
                break;

            case 2:
                currentJob = jobTypes.CAFE;
                Tramp.hasJob = true;
                break;

            case 3:
                currentJob = jobTypes.SHOP_ASSISTANT;
                Tramp.hasJob = true;
                break;

            case 4:
                currentJob = jobTypes.FAST_FOOD;
                Tramp.hasJob = true;
                break;

            case 5:
                currentJob = jobTypes.STREET_CLEANER;
                Tramp.hasJob = true;
                break;
        }

        // Each buff slot is stored as its enum integer under WORKBUFF1 to WORKBUFF5, matching the
        // writes at the end of CheckWorkBuffs. A missing key gives NOTHING.
        currentWorkBuffs[0] = (WORK_BUFFS)PlayerPrefs.GetInt("WORKBUFF1", (int)WORK_BUFFS.NOTHING);
        currentWorkBuffs[1] = (WORK_BUFFS)PlayerPrefs.GetInt("WORKBUFF2", (int)WORK_BUFFS.NOTHING);
        currentWorkBuffs[2] = (WORK_BUFFS)PlayerPrefs.GetInt("WORKBUFF3", (int)WORK_BUFFS.NOTHING);
        currentWorkBuffs[3] = (WORK_BUFFS)PlayerPrefs.GetInt("WORKBUFF4", (int)WORK_BUFFS.NOTHING);
        currentWorkBuffs[4] = (WORK_BUFFS)PlayerPrefs.GetInt("WORKBUFF5", (int)WORK_BUFFS.NOTHING);
    }

    /// <summary>
    /// Static reset of the application and firing flags. After it, the next OnEnable counts as the
    /// first and returns early, and jobSuccessChance stays 0 until updateText recalculates it.
    /// </summary>
    static public void Reset()
    {
        firstShown = false;
        applicationDay = 0;
        jobSuccessChance = 0;
        applicationSuccess = false;
        applicationInProgress = false;
        jobQuit = false;
        isFired = false;
    }

    // --------------------------------------------- UI STUFF ----------------
    IEnumerator initWait()
    {
        yield return new WaitForSeconds(0.5f);
        setupJob();
        updateText();
    }

    void OnEnable()
    {
        if (theJobsMenu == null) {
            theJobsMenu = this;
        }

        // An enable within the first three seconds of a level, or the first one after Reset, only
        // marks firstShown and returns. None of the pause, firing or panel-slide logic below runs
        // for it.
        if (Time.timeSinceLevelLoad < 3.0f || !firstShown) {
            firstShown = true;
            return;
        }

        // Opening the panel turns the pause off; leaveButton and OnDisable turn it back on.
        GameManager.theGameManager.TogglePauseOff();
        MusicManager.theMusicManager.FadeAmbienceOut();

        // Applies a pending firing from CheckJobWarningsLateness. The job is dropped, warnings and
        // days worked reset, and jobQuit is set so the block below also rolls a fresh job offer.
        if (isFired) {
            GameManager.theGameManager.workWarningsRecieved = 0;
            applicationDay = 0;
            applicationInProgress = false;
            jobQuit = true;
            Tramp.hasJob = false;
            isFired = false;
            GameManager.theGameManager.daysWorked = 0;
        }

        theStudyBar.SetScale();
        isShowing = true;
        // Cancels leftover coroutines, such as movePanelsBack and shopFade from a previous close,
        // before the apply and slide coroutines below start.
        StopAllCoroutines();

        // After a quit or a firing, the worked-day and warning counters restart and
        // setupJob(false) picks a new random offer, since hasJob is now false.
        if (jobQuit) {
            jobQuit = false;
            GameManager.theGameManager.workWarningsRecieved = 0;
            GameManager.theGameManager.daysWorked = 0;
            setupJob(false);
        }

        // Buffs belong to a held job, so every slot is emptied while the player is unemployed. The
        // emptied slots are written to PlayerPrefs only by the next CheckWorkBuffs.
        if (!Tramp.hasJob) {
            for (int i = 0; i < currentWorkBuffs.Count; i++) {
                currentWorkBuffs[i] = WORK_BUFFS.NOTHING;
            }
        }

        updateText();

       
        // An application resolves only on a later day than it was made. apply clears
        // applicationInProgress itself, so it does not start twice.
        if (applicationInProgress && (GameManager.theGameManager.dayCount > applicationDay)) {
            StartCoroutine("apply");
        }

        // Opening the job board stops any paper selling in progress.
        if (Tramp.theTramp.isSellingPapers) {
            Tramp.theTramp.stopSellingPapers();
        }

        // Slides the panel in after a short delay; see movePanels.
        StartCoroutine("movePanels");
    }

    /// <summary>
    /// Rolls for at most one new work buff. Candidates come from the tramp's stats: low hygiene
    /// with low happiness can give DISLIKED, low happiness SORE_BACK, crime above 20 BEING_WATCHED,
    /// and good stats after more than one worked day PAY_RISE, TRUSTED and PUNCTUAL. BLAGGER adds a
    /// 12% random path to the first two and lowers the threshold. If the roll passes, a random
    /// candidate fills the first empty slot with its popup, and all five slots are saved.
    /// </summary>
    public void CheckWorkBuffs()
    {
        // Gives 0 to 99; HARD_WORKER shifts it to 25 to 124. Against a threshold of 50 that passes
        // 49% of the time without the perk and 74% with it. With BLAGGER alone the threshold is
        // 44, which passes 55% of the time.
        int tmpChance = Random.Range(0, 100);
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HARD_WORKER))
            tmpChance += 25;

        List<WORK_BUFFS> tmpWorkBuffs = new List<WORK_BUFFS>();

        float blaggerExtra = 0;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BLAGGER)) {
            blaggerExtra = 0.12f;
        }

        // DISLIKED is not offered while TRUSTED is held, and TRUSTED is not offered while DISLIKED
        // is held. Because each call grants only one buff, this method does not give the player
        // both.
        if ((Tramp.theTramp.hygiene < 28 && Tramp.theTramp.happiness < 58) || Random.value < blaggerExtra) {
            if (!currentWorkBuffs.Contains(WORK_BUFFS.DISLIKED)) {
                if (!currentWorkBuffs.Contains(WORK_BUFFS.TRUSTED))
                    tmpWorkBuffs.Add(WORK_BUFFS.DISLIKED);
            }
        }

        // Happiness below 58 is enough on its own here, so SORE_BACK can appear without low
        // hygiene.
        if (Tramp.theTramp.happiness < 58 || Random.value < blaggerExtra) {
            if (!currentWorkBuffs.Contains(WORK_BUFFS.SORE_BACK)) {
                tmpWorkBuffs.Add(WORK_BUFFS.SORE_BACK);
            }
        }

        if (Tramp.theTramp.crimeLevel > 20 && !currentWorkBuffs.Contains(WORK_BUFFS.BEING_WATCHED)) {
            tmpWorkBuffs.Add(WORK_BUFFS.BEING_WATCHED);
        }

        // The good-stats buffs need happiness above 60, hygiene above 30, more than one day worked
        // and no BEING_WATCHED buff.
        if (Tramp.theTramp.happiness > 60 && Tramp.theTramp.hygiene > 30 && GameManager.theGameManager.daysWorked > 1 && !currentWorkBuffs.Contains(WORK_BUFFS.BEING_WATCHED)) {
            if (!currentWorkBuffs.Contains(WORK_BUFFS.PAY_RISE))
                tmpWorkBuffs.Add(WORK_BUFFS.PAY_RISE);

            if (!currentWorkBuffs.Contains(WORK_BUFFS.TRUSTED) && !currentWorkBuffs.Contains(WORK_BUFFS.DISLIKED)) {
                tmpWorkBuffs.Add(WORK_BUFFS.TRUSTED);
            }

            if (!currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL))
                tmpWorkBuffs.Add(WORK_BUFFS.PUNCTUAL);
        }

        // Drops any candidate the player already holds, so a slot never receives a buff that is
        // already present.
        foreach (WORK_BUFFS theBuff in currentWorkBuffs) {
            if (tmpWorkBuffs.Contains(theBuff)) {
                tmpWorkBuffs.Remove(theBuff);
            }
        }

        // Only the first NOTHING slot is filled before the loop breaks, so each call adds at most
        // one buff. When all slots are full, nothing is added even if the roll passes.
        if (tmpChance > 50 - (blaggerExtra * 50) && tmpWorkBuffs.Count > 0) {
            for (int i = 0; i < currentWorkBuffs.Count; i++) {
                if (currentWorkBuffs[i] == WORK_BUFFS.NOTHING) {
                    // Integer Random.Range excludes its top, so any index from 0 to Count-1 can be
                    // picked.
                    int tmpBuffPos = Random.Range(0, tmpWorkBuffs.Count);
                    currentWorkBuffs[i] = tmpWorkBuffs[tmpBuffPos];
                    switch (tmpWorkBuffs[tmpBuffPos]) {
                        case WORK_BUFFS.BEING_WATCHED:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_BEING_WATCHED, string.Empty, null);
                            break;

                        case WORK_BUFFS.DISLIKED:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_DISLIKED, string.Empty, null);
                            break;

                        case WORK_BUFFS.PAY_RISE:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_PAYRISE, string.Empty, null);
                            break;

                        case WORK_BUFFS.PUNCTUAL:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_PUNCTUAL, string.Empty, null);
                            break;

                        case WORK_BUFFS.SORE_BACK:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_SORE_BACK, string.Empty, null);
                            break;

                        case WORK_BUFFS.TRUSTED:
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORKBUFF_TRUSTED, string.Empty, null);
                            break;
                    }
                    // Marks the job entry in the pause menu as having something new.
                    PauseMenu.instance.ShowJobNewIcon();
                    break;
                }
            }
        }

        // Saves all five slots on every call, even when nothing changed, so slots emptied in
        // OnEnable are persisted here too.
        PlayerPrefs.SetInt("WORKBUFF1", (int)currentWorkBuffs[0]);
        PlayerPrefs.SetInt("WORKBUFF2", (int)currentWorkBuffs[1]);
        PlayerPrefs.SetInt("WORKBUFF3", (int)currentWorkBuffs[2]);
        PlayerPrefs.SetInt("WORKBUFF4", (int)currentWorkBuffs[3]);
        PlayerPrefs.SetInt("WORKBUFF5", (int)currentWorkBuffs[4]);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Re-pauses only if the panel is still marked as showing. shopFade clears isShowing before it
    /// deactivates the parent, so a normal close does not toggle the pause again after leaveButton
    /// has already done so.
    /// </summary>
    void OnDisable()
    {
        if (!isShowing)
            return;
        GameManager.theGameManager.TogglePauseOn();
        isShowing = false;
    }
    /// <summary>
    /// Quitting takes two presses. The first turns the button text into a confirmation question.
    /// The second, while quitButtonCount is above 0, deletes the saved jobType, drops the job,
    /// saves and closes the panel through leaveButton. An open popup blocks both presses.
    /// </summary>
    public void QuitButtonPressed()
    {
        if (Popup.isShowing)
            return;
        MusicManager.theMusicManager.Click();
            quitButtonText.text = "真的要下班吗?";

        // jobQuit makes the next OnEnable reset the worked-day and warning counters and roll a new
        // offer.
        if (quitButtonCount > 0) {
            quitButtonCount = 0;
            GameManager.theGameManager.TogglePauseOn();
            PlayerPrefs.DeleteKey("jobType");
            applicationInProgress = false;
            jobQuit = true;
            Tramp.hasJob = false;
            GameManager.theGameManager.saveGame();
            leaveButton();
        }

        quitButtonCount++;
    }
    /// <summary>
    /// Closes the panel. It restores ambience and the pause, puts the quit button back to its
    /// unconfirmed text, stops the slide-in, and starts the slide-out and the fade that finally
    /// deactivates the parent.
    /// </summary>
    public void leaveButton()
    {
        if (Popup.isShowing)
            return;
        MusicManager.theMusicManager.Click();
        MusicManager.theMusicManager.FadeAmbienceIn();
		GameManager.theGameManager.TogglePauseOn();
            quitButtonCount = 0;
            quitButtonText.text = "退出";
        // Stopping everything first keeps movePanels from pulling the panel back toward -220 while
        // movePanelsBack moves it out.
        StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }
    /// <summary>
    /// With no job, this files an application that apply resolves on a later day. With a job, it
    /// starts a shift if the player has not worked today or holds PUNCTUAL. Big issue buys one
    /// paper for 0.50; the other jobs check sobriety and the start-hour window, advance time by the
    /// shift length and show the JOB popup. Every path that does not return early ends by granting
    /// work study.
    /// </summary>
    public void applyButtonPressed()
    {
        if (Popup.isShowing)
            return;
        quitButtonCount = 0;
        MusicManager.theMusicManager.Click();
        // EMPLOYEE lets the player start one hour later. The earliest allowed hour stays one hour
        // before the start hour.
        int startHourModifier = 0;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EMPLOYEE)) {
            startHourModifier+=1;
        }

        if (Tramp.hasJob == false) {
            applicationInProgress = true;
            // Recorded so that OnEnable runs apply only once dayCount has moved past this day.
            applicationDay = GameManager.theGameManager.dayCount;
            updateText();
            MusicManager.theMusicManager.Click();
        } else {
            // PUNCTUAL allows a second shift on the same day, checked against a per-job latest
            // hour instead of the normal window.
            if (Tramp.hasWorkedToday == false || currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL)) {
                switch (currentJob) {
                    //--------------------------day issue
                    case jobTypes.BIG_ISSUE:

                        // Each press buys one paper. With less than 0.50 cash only the bad sound
                        // plays, but the study gain after the switch still runs.
                        if (Tramp.cashAmount < 0.50f) {
                            MusicManager.theMusicManager.DoSFX(badClip);
                        } else {
                            MusicManager.theMusicManager.Click();
                            Tramp.theTramp.giveCash(-0.50f);
                            Tramp.dailyIssueCount++;
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PAPERS, 1);
                        }
                        break;
                    //--------------------------general shop
                    case jobTypes.SHOP_ASSISTANT:
                        // A drunk player cannot work unless they have the MASKING_MASTER malady;
                        // the same test guards every shift job.
                        if (!(Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))) {

                            // A PUNCTUAL second shop shift can start any time before hour 15.
                            if (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && Tramp.hasWorkedToday) {

                            if (TimeManager.hours >= 15f)
                                return;
                        } else {

                            // Normal shop window (start 10): the hour must be 9, or 9 to 10 with
                            // EMPLOYEE. At 8 the too-early message is shown; an hour past the
                            // window returns without any message.
                            if (TimeManager.hours > SHOP_STARTHOUR - 1 + startHourModifier) {
                                return;
                            } else {
                                if (TimeManager.hours < SHOP_STARTHOUR - 1) {
                                        theDescriptionText.text = "现在换班太早了，你最多只能提前一个小时……";
                                        return;
                                    }

                            }
                        }

                        // Counts the day toward daysWorked, which must be above 1 before
                        // CheckWorkBuffs offers the good buffs.
                        GameManager.theGameManager.daysWorked++;
                        MusicManager.theMusicManager.Click();
                        Tramp.hasWorkedToday = true;
                        // Advances the clock by the shift length: a shop shift started at 9 runs
                        // to 14. The cast truncates any fractional hour.
                        TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours + JobsMenu.SHOP_HOURS));
                        // SetWarmed is called for the shop, cafe and fast food shifts, but not for
                        // street cleaning or construction.
                        Tramp.theTramp.SetWarmed();
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, string.Empty, null);
                        } else {
                            theDescriptionText.text = "什么?如果喝醉了就不能工作……";
                        }

                        break;
                    //--------------------------cafe
                    case jobTypes.CAFE:
                        if (!(Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))) {

                            // A second cafe shift must start before 14 (start 10 plus 4). The
                            // normal window is 9, or 9 to 10 with EMPLOYEE.
                            if (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && Tramp.hasWorkedToday) {

                                if (TimeManager.hours >= (CAFE_STARTHOUR + 4))
                                    return;
                            } else {

                                if (TimeManager.hours > CAFE_STARTHOUR - 1 + startHourModifier) {
                                    return;
                                } else {
                                    if (TimeManager.hours < CAFE_STARTHOUR - 1) {
                                        theDescriptionText.text = "现在换班太早了，你最多只能提前一个小时……";
                                        return;
                                    }
                                }
                            }

                            GameManager.theGameManager.daysWorked++;
                            Tramp.theTramp.SetWarmed();
                            MusicManager.theMusicManager.Click();
                            Tramp.hasWorkedToday = true;
                            // A cafe shift lasts 6 hours, so one started at 9 ends at 15.
                            TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours + JobsMenu.CAFE_HOURS));
                            
                            
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, string.Empty, null);

                        } else {
                            theDescriptionText.text = "什么?如果喝醉了就不能工作……";
                        }
                        break;
                    //--------------------------fast food
                    case jobTypes.FAST_FOOD:
                        if (!(Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))) {
                            // A second fast food shift must start before 16 (11 plus 5). The
                            // normal window is 10, or 10 to 11 with EMPLOYEE.
                            if (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && Tramp.hasWorkedToday) {

                                if (TimeManager.hours >= (FAST_FOOD_STARTHOUR + 5))
                                    return;
                            } else {
                                if (TimeManager.hours > FAST_FOOD_STARTHOUR - 1 + startHourModifier) {
                                    return;
                                } else {
                                    if (TimeManager.hours < FAST_FOOD_STARTHOUR - 1) {
                                        theDescriptionText.text = "现在换班太早了，你最多只能提前一个小时……";
                                        return;
                                    }
                                }
                            }

                            GameManager.theGameManager.daysWorked++;
                            Tramp.theTramp.SetWarmed();
                            MusicManager.theMusicManager.Click();
                            Tramp.hasWorkedToday = true;
                            // A four-hour shift: starting at 10, the clock moves to 14.
                            TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours + JobsMenu.FAST_FOOD_HOURS));


                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, string.Empty, null);

                        } else {
                            theDescriptionText.text = "什么?如果喝醉了就不能工作……";
                        }
                        break;
                    //--------------------------street cleaner
                    case jobTypes.STREET_CLEANER:
                        if (!(Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))) {
                            // A second street cleaner shift must start before 14 (9 plus 5). The
                            // normal window is 8, or 8 to 9 with EMPLOYEE.
                            if (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && Tramp.hasWorkedToday) {

                                if (TimeManager.hours >= (STREET_CLEANER_STARTHOUR + 5))
                                    return;
                            } else {
                                if (TimeManager.hours > STREET_CLEANER_STARTHOUR - 1 + startHourModifier) {
                                    return;
                                } else {
                                    if (TimeManager.hours < STREET_CLEANER_STARTHOUR - 1) {
                                        theDescriptionText.text = "现在换班太早了，你最多只能提前一个小时……";
                                        return;
                                    }
                                }
                            }

                            GameManager.theGameManager.daysWorked++;
                            MusicManager.theMusicManager.Click();
                            Tramp.hasWorkedToday = true;
                            // A six-hour shift: starting at 8, the clock moves to 14.
                            TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours + JobsMenu.STREET_CLEANER_HOURS));
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, string.Empty, null);

                        } else {
                            theDescriptionText.text = "什么?如果喝醉了就不能工作……";
                        }
                        break;
                    //--------------------------construction
                    case jobTypes.CONSTRUCTION:
                        if (!(Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))) {

                            // A second construction shift must start before 15 (9 plus 6). The
                            // normal window is 8, or 8 to 9 with EMPLOYEE.
                            if (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && Tramp.hasWorkedToday) {

                                if (TimeManager.hours >= (CONSTRUCTION_STARTHOURS + 6))
                                    return;
                            } else {
                                if (TimeManager.hours > CONSTRUCTION_STARTHOURS - 1 + startHourModifier) {
                                    return;
                                } else {
                                    if (TimeManager.hours < CONSTRUCTION_STARTHOURS - 1) {
                                        theDescriptionText.text = "现在换班太早了，你最多只能提前一个小时……";
                                        return;
                                    }
                                }
                            }

                            

                            GameManager.theGameManager.daysWorked++;
                            MusicManager.theMusicManager.Click();
                            // A five-hour shift: starting at 8, the clock moves to 13.
                            TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours + JobsMenu.CONSTRUCTION_HOURS));
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, string.Empty, null);
                            Tramp.hasWorkedToday = true;
                        } else {
                            theDescriptionText.text = "什么?如果喝醉了就不能工作……";
                        }
                        break;
                }

                // The study gain runs for every path through the switch that did not return.
                // Random.Range(0, 2) gives 0 or 1 for big issue, and Random.Range(15, 20) gives 15
                // to 19 for the other jobs.
                if (currentJob == jobTypes.BIG_ISSUE) {
                    PerkManager.instance.IncreaseWorkStudy(Random.Range(0, 2));
                } else
                    PerkManager.instance.IncreaseWorkStudy(Random.Range(15, JobsMenu.DAILYISSUE_STUDY_REQ));
            }
        }
    }
    /// <summary>
    /// Resolves a pending application after a two-second suspense message. It succeeds when a 0 to
    /// 99 roll is under jobSuccessChance and study meets currentRequiredStudy. Success grants the
    /// job after two more seconds and saves; failure rolls a new offer.
    /// </summary>
    IEnumerator apply()
    {
        // Cleared first so that a later OnEnable does not start apply again.
        applicationInProgress = false;
        theDescriptionText.text = "你的申请……";
        applyButton.gameObject.SetActive(false);
        successText.enabled = false;
        studyText.enabled = false;

        // OnEnable runs updateText before it starts this coroutine, so the one-use boost is
        // already counted in jobSuccessChance when it is consumed here.
        if (GameManager.theGameManager.usingJobSuccessBoost)
            GameManager.theGameManager.usingJobSuccessBoost = false;

        yield return new WaitForSeconds(2.0f);

        // With jobSuccessChance at 35, rolls 0 to 34 succeed, which is a 35% chance.
        if (Random.Range(0, 100) < jobSuccessChance && Tramp.theTramp.study >= currentRequiredStudy) {
            PauseMenu.instance.ShowJobNewIcon();
            theDescriptionText.text = "你的申请……已成功！";
            jobQuit = false;

            // Big issue has no start hour, so 9999 keeps it from being marked as worked.
            int earliestHour = 9999;
            switch (currentJob) {
                case jobTypes.CAFE:
                    earliestHour = CAFE_STARTHOUR;
                    break;
                case jobTypes.CONSTRUCTION:
                    earliestHour = CONSTRUCTION_STARTHOURS;
                    break;
                case jobTypes.FAST_FOOD:
                    earliestHour = FAST_FOOD_STARTHOUR;
                    break;
                case jobTypes.SHOP_ASSISTANT:
                    earliestHour = SHOP_STARTHOUR;
                    break;
                case jobTypes.STREET_CLEANER:
                    earliestHour = STREET_CLEANER_STARTHOUR;
                    break;
            }

            // Being hired at or after the job's start hour counts as today's work, so the first
            // shift comes the next day; for example, a cafe hire (start 10) at 11.
            if (TimeManager.hours >= earliestHour)
                Tramp.hasWorkedToday = true;

            Tramp.theTramp.changeHappiness(8, false, 0f);

            GameManager.theGameManager.applicationsMade++;
            // Random.Range(70, 90) adds 70 to 89 work study.
            PerkManager.instance.IncreaseWorkStudy(Random.Range(DAILYISSUE_STUDY_REQ + 50, CONSTRUCTION_STUDY_REQ));

            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.GETAJOB);

            yield return new WaitForSeconds(2.0f);
            // hasJob is set only after the second wait, and updateText below then shows the
            // employed view.
            Tramp.hasJob = true;
            GameManager.theGameManager.saveGame();
            PlayerPrefs.Save();
            updateText();
        } else {
            theDescriptionText.text = "你的申请……被拒了。希望下次能通过吧";
            Tramp.theTramp.changeHappiness(-1, false, 0f);
            yield return new WaitForSeconds(2.0f);

            GameManager.theGameManager.applicationsMade++;
            // applicationsMade counts both outcomes. Once it passes 1 on a rejection, the player
            // gets 7 to 11 study, and the application and total study counters reset to 0.
            if (GameManager.theGameManager.applicationsMade > 1) {
                PerkManager.instance.IncreaseWorkStudy(Random.Range(7, 12));
                GameManager.theGameManager.totalStudyCount = 0;
                GameManager.theGameManager.applicationsMade = 0;
            }

            // hasJob is false here, so setupJob picks a new random job to offer.
            setupJob(false);
        }
    }
    /// <summary>
    /// Recomputes the study requirement and success chance for currentJob, then picks one view:
    /// application pending, depression refusal, a work offer for an employed player who can still
    /// work today, a too-late notice, or the job advert for an unemployed player. A drunk check
    /// then overrides the text. The study and chance labels show only while the player is
    /// unemployed.
    /// </summary>
    public void updateText()
    {

        switch (currentJob) {
            //-----------day issue
            case jobTypes.BIG_ISSUE:
                currentRequiredStudy = JobsMenu.DAILYISSUE_STUDY_REQ;
                break;
            //-----------generic shop
            case jobTypes.SHOP_ASSISTANT:
                currentRequiredStudy = JobsMenu.SHOP_STUDY_REQ;
                break;
            //-----------cafe
            case jobTypes.CAFE:
                currentRequiredStudy = JobsMenu.CAFE_STUDY_REQ;
                break;
            //-----------construction
            case jobTypes.CONSTRUCTION:
                currentRequiredStudy = JobsMenu.CONSTRUCTION_STUDY_REQ;
                break;
            //-----------fast food
            case jobTypes.FAST_FOOD:
                currentRequiredStudy = JobsMenu.FAST_FOOD_STUDY_REQ;
                break;
            //-----------street cleaner
            case jobTypes.STREET_CLEANER:
                currentRequiredStudy = JobsMenu.STREET_CLEANER_STUDY_REQ;
                break;
        }

        // BLAGGER cuts the requirement by 10%, truncated: construction's 90 becomes 81 and the
        // shop's 75 becomes 67.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BLAGGER))
            currentRequiredStudy = (int)(currentRequiredStudy * 0.9f);
        
        // The base chance is 12% of hygiene plus happiness, minus 15% of crime. Hygiene 50,
        // happiness 50 and crime 20 give 12 - 3 = 9.
        jobSuccessChance = (int)((Tramp.theTramp.hygiene + Tramp.theTramp.happiness) * 0.12f);
        jobSuccessChance -= (int)(Tramp.theTramp.crimeLevel * 0.15f);
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONFIDENCE) && Tramp.theTramp.happiness < 70.0f)
            jobSuccessChance += 5;

        // This floor of 5 applies before the bonuses and malady penalties, so the final value can
        // still drop to 0 below.
        if (jobSuccessChance < 5)
            jobSuccessChance = 5;

        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.EXPERIENCED])
            jobSuccessChance += 5;

        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.PRO] && GameManager.theGameManager.hasStudiedToday)
            jobSuccessChance += 7;

        // Adds a ninth of study: study 60 gives +6.
        jobSuccessChance += (int)(Tramp.theTramp.study / 9);

        // Flat bonuses: a tie +8, residency +6, the success boost +10 and new clothes +6.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TIE) > 0)
            jobSuccessChance += 8;

        if (GameManager.theGameManager.hasResidency)
            jobSuccessChance += 6;

        if (GameManager.theGameManager.usingJobSuccessBoost)
            jobSuccessChance += 10;

        if (Tramp.hasNewClothes == true)
            jobSuccessChance += 6;

        // INSTITUTIONALISED and AUTISM each cost 10.
        if (MaladyManager.instance.HasMalady(MaladyTypes.INSTITUTIONALISED)) {
            jobSuccessChance -= 10;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.AUTISM)) {
            jobSuccessChance -= 10;
        }

        if (jobSuccessChance < 0)
            jobSuccessChance = 0;

        // Below the requirement the chance is 0, and apply fails whatever the roll.
        if (Tramp.theTramp.study < currentRequiredStudy)
            jobSuccessChance = 0;

        // Hidden by default; only the work-offer and advert branches turn it back on.
        applyButton.SetActive(false);

        // Pay multiplier for the shown rate: 1.15 with PAY_RISE, plus 0.1 with WORKETHICS. At
        // 1.25, construction shows 4.25 × 1.25 = 5.3125 as 5.31.
        float workHourCashModifier = 1;
        if (currentWorkBuffs.Contains(WORK_BUFFS.PAY_RISE)) {
            workHourCashModifier = 1.15f;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.WORKETHICS)) {
            workHourCashModifier += 0.1f;
        }

        // Shift length for the current job; big issue keeps the default of 4.
        int tmpNewStartHours = 4;
        switch (currentJob) {
            case jobTypes.CAFE:
                tmpNewStartHours = CAFE_HOURS;
                break;
            case jobTypes.CONSTRUCTION:
                tmpNewStartHours = CONSTRUCTION_HOURS;
                break;
            case jobTypes.FAST_FOOD:
                tmpNewStartHours = FAST_FOOD_HOURS;
                break;
            case jobTypes.SHOP_ASSISTANT:
                tmpNewStartHours = SHOP_HOURS;
                break;
            case jobTypes.STREET_CLEANER:
                tmpNewStartHours = STREET_CLEANER_HOURS;
                break;
        }

        bool willDoWorkHours = true;

        // A shift that would end after hour 19 cannot be offered as a PUNCTUAL extra shift; a cafe
        // shift started at 14 would end at 20.
        if (TimeManager.hours + tmpNewStartHours > 19) {
            willDoWorkHours = false;
        }

        if (applicationInProgress) {
            theDescriptionText.text = "你的申请正在处理中\n\n明天再来";
		} else if (MaladyManager.instance.HasMalady (MaladyTypes.DEPRESSION) && (Tramp.theTramp.happiness <= 40)) {
			theDescriptionText.text = "沮丧：今天没有心情找工作";
			applyButton.SetActive(false);
		} else {

            // Work offer: the player is employed and has either not worked today, or holds
            // PUNCTUAL with a shift that still ends by 19.
            if (Tramp.hasJob == true && (Tramp.hasWorkedToday == false || (currentWorkBuffs.Contains(WORK_BUFFS.PUNCTUAL) && willDoWorkHours))) {
                int startHourModifier = 0;

                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EMPLOYEE)) {
                    startHourModifier++;
                }

                // The start hour is shown as a 24-hour number followed by AM or PM, so a start of
                // 11 plus EMPLOYEE reads 12PM.
                string ampm = "AM";
                applyButton.SetActive(true);
                switch (currentJob) {
                    //---------------day issue
                    case jobTypes.BIG_ISSUE:
                        jobTitleText.text = "日用品";
                        // WORKETHICS raises the advertised paper resale price. The unemployed
                        // advert below always shows the lower price.
                        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.WORKETHICS]) {
                            theDescriptionText.text = "采购报纸进行转售\n\n每张报纸采购价£0.50，卖价£1.75。必须在一天结束前卖掉所有报纸。";
                        } else
                            theDescriptionText.text = "采购报纸进行转售\n\n每张报纸采购价£0.50，卖价£1.50。必须在一天结束前卖掉所有报纸。";

                        applyButton.GetComponentInChildren<Text>().text = "采购报纸 £0.50";
                        break;

                    //---------------cafe
                    case jobTypes.CAFE:

                        if (CAFE_STARTHOUR + startHourModifier >= 12)
                            ampm = "PM";

                        jobTitleText.text = "咖啡店店员";
                        theDescriptionText.text = "洗盘子和擦桌子\n\n" + ((CAFE_CASHPERHOUR * workHourCashModifier).ToString("F2")) + "每小时\n\n到达" + (CAFE_STARTHOUR + startHourModifier) + ampm;
                        applyButton.GetComponentInChildren<Text>().text = "去上班";
                        break;
                    //---------------shop
                    case jobTypes.SHOP_ASSISTANT:

                        if (SHOP_STARTHOUR + startHourModifier >= 12)
                            ampm = "PM";

                        jobTitleText.text = "商店店员";
                        theDescriptionText.text = "摆放货品和服务顾客\n\n" + ((SHOP_CASHPERHOUR * workHourCashModifier).ToString("F2")) + "每小时\n\n到达" + (SHOP_STARTHOUR + startHourModifier) + ampm;
                        applyButton.GetComponentInChildren<Text>().text = "去上班";
                        break;
                    //---------------construction
                    case jobTypes.CONSTRUCTION:
                        if (CONSTRUCTION_STARTHOURS + startHourModifier >= 12)
                            ampm = "PM";

                        jobTitleText.text = "建筑工人";
                        theDescriptionText.text = "挖掘、搬运重物和重体力劳动\n\n" + ((CONSTRUCT_CASHPERHOUR * workHourCashModifier).ToString("F2")) + "每小时\n\n到达" + (CONSTRUCTION_STARTHOURS + startHourModifier) + ampm;
                        applyButton.GetComponentInChildren<Text>().text = "去上班";
                        break;
                    //---------------fast food
                    case jobTypes.FAST_FOOD:
                        if (FAST_FOOD_STARTHOUR + startHourModifier >= 12)
                            ampm = "PM";

                        jobTitleText.text = "快餐服务员";
                        theDescriptionText.text = "卖汉堡和服务顾客\n\n" + ((FAST_FOOD_CASHPERHOUR * workHourCashModifier).ToString("F2")) + "每小时\n\n到达" + (FAST_FOOD_STARTHOUR + startHourModifier) + ampm;
                        applyButton.GetComponentInChildren<Text>().text = "去上班";
                        break;
                    //---------------street cleaner
                    case jobTypes.STREET_CLEANER:
                        if (STREET_CLEANER_STARTHOUR + startHourModifier >= 12)
                            ampm = "PM";

                        jobTitleText.text = "清洁工";
                        theDescriptionText.text = "拖地板，清理垃圾，刷马桶\n\n" + ((STREET_CLEANER_CASHPERHOUR * workHourCashModifier).ToString("F2")) + "每小时\n\n到达" + (STREET_CLEANER_STARTHOUR + startHourModifier) + ampm;
                        applyButton.GetComponentInChildren<Text>().text = "去上班";
                        break;

                }
            } else if ((Tramp.hasJob == true && Tramp.hasWorkedToday == true) || (!willDoWorkHours && Tramp.hasJob)) {
                // Reached when the player is employed, has already worked today, and has no
                // PUNCTUAL extra shift that fits before 19.
                theDescriptionText.text = "现在太晚了不能上班。\n\n明天再来。";
                applyButton.SetActive(false);
            } else if (Tramp.hasJob == false) {
                // The apply button appears only when study meets the requirement; the success
                // chance is shown either way.
                if (Tramp.theTramp.study >= currentRequiredStudy)
                    applyButton.SetActive(true);

                applyButton.GetComponentInChildren<Text>().text = "申请";
                switch (currentJob) {
                    //------------ day issue
                    case jobTypes.BIG_ISSUE:
                        jobTitleText.text = "日用品";
                        theDescriptionText.text = "采购报纸进行转售\n\n每张报纸采购价£0.50，卖价£1.50。";
                        break;
                    //------------ shop
                    case jobTypes.SHOP_ASSISTANT:
                        jobTitleText.text = "商店店员";
                        theDescriptionText.text = "摆放货品和服务顾客\n\n" + SHOP_CASHPERHOUR.ToString("F2") + "每小时";
                        break;
                    //------------ cafe
                    case jobTypes.CAFE:
                        jobTitleText.text = "咖啡馆店员";
                        theDescriptionText.text = "洗盘子和擦桌子\n\n" + CAFE_CASHPERHOUR.ToString("F2") + "每小时";
                        break;
                    //------------ construction
                    case jobTypes.CONSTRUCTION:
                        jobTitleText.text = "建筑工人";
                        theDescriptionText.text = "挖掘、搬运重物和重体力劳动\n\n" + CONSTRUCT_CASHPERHOUR.ToString("F2") + "每小时";
                        break;
                    //----------- fast food
                    case jobTypes.FAST_FOOD:
                        jobTitleText.text = "快餐服务员";
                        theDescriptionText.text = "卖汉堡和服务顾客\n\n" + FAST_FOOD_CASHPERHOUR.ToString("F2") + "每小时";
                        break;
                    //----------- street cleaner
                    case jobTypes.STREET_CLEANER:
                        jobTitleText.text = "清洁工";
                        theDescriptionText.text = "拖地板，清理垃圾，刷马桶\n\n" + STREET_CLEANER_CASHPERHOUR.ToString("F2") + "每小时";
                        break;
                }
            }
        }
		// Being drunk without MASKING_MASTER overrides any text above and hides the button.
		if (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER)) {
            applyButton.SetActive(false);
            if (Tramp.hasJob == true) {
                theDescriptionText.text = "醉酒后无法工作……";
            } else {
                theDescriptionText.text = "醉酒后无法申请……";
            }
        }

        // The study requirement and success chance matter only before hiring, so they show only
        // while the player is unemployed. The requirement turns red when study falls short.
        if (Tramp.hasJob == true) {
            quitButton.SetActive(true);
            studyText.enabled = false;
            successText.enabled = false;
        } else {
            studyText.enabled = true;
            successText.enabled = true;
            studyText.text = "学习要求：" + currentRequiredStudy;
            successText.text = "成功几率：" + jobSuccessChance + "%";
            if (Tramp.theTramp.study < currentRequiredStudy) {
                studyText.color = Color.red;
            } else {
                studyText.color = Color.white;
            }
            quitButton.SetActive(false);
        }
    }
    /// <summary>
    /// With justText false, this chooses the job: the saved jobType when employed, otherwise a
    /// random offer. It ends by calling updateText to refresh the panel.
    /// </summary>
    public void setupJob(bool justText = false)
    {
        if (!justText) {
            int tmpJob = PlayerPrefs.GetInt("jobType", -1);
            // Uses the same saved numbering as Start; an out-of-range value keeps the current job.
            if (Tramp.hasJob && tmpJob != -1) {                
                if (tmpJob == 0)
                    currentJob = jobTypes.BIG_ISSUE;
                else if (tmpJob == 1)
                    currentJob = jobTypes.CONSTRUCTION;
                else if (tmpJob == 2)
                    currentJob = jobTypes.CAFE;
                else if (tmpJob == 3)
                    currentJob = jobTypes.SHOP_ASSISTANT;
                else if (tmpJob == 4)
                    currentJob = jobTypes.FAST_FOOD;
                else if (tmpJob == 5)
                    currentJob = jobTypes.STREET_CLEANER;

            } else {
                // 0-14 gives big issue, 15-29 construction, 30-44 cafe, 45-59 fast food, 60-74
                // street cleaner and 75-99 shop. The shop is offered 25% of the time and each
                // other job 15%.
                int tmpChance = Random.Range(0, 100);
                if (tmpChance < 15)
                    currentJob = jobTypes.BIG_ISSUE;
                else if (tmpChance < 30)
                    currentJob = jobTypes.CONSTRUCTION;
                else if (tmpChance < 45)
                    currentJob = jobTypes.CAFE;
                else if (tmpChance < 60)
                    currentJob = jobTypes.FAST_FOOD;
                else if (tmpChance < 75)
                    currentJob = jobTypes.STREET_CLEANER;
                else
                    currentJob = jobTypes.SHOP_ASSISTANT;
            }
        }
        jobSuccessChance = (int)((Tramp.theTramp.hygiene + Tramp.theTramp.happiness) * 0.12f);

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONFIDENCE) && Tramp.theTramp.happiness < 60.0f)
            jobSuccessChance += 5;

        if (jobSuccessChance < 5)
            jobSuccessChance = 5;

        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.EXPERIENCED])
            jobSuccessChance += 5;

        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.PRO] && GameManager.theGameManager.hasStudiedToday)
            jobSuccessChance += 7;

        jobSuccessChance += (int)(Tramp.theTramp.study / 9);

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TIE) > 0)
            jobSuccessChance += 8;

        if (GameManager.theGameManager.hasResidency)
            jobSuccessChance += 10;

        if (GameManager.theGameManager.usingJobSuccessBoost)
            jobSuccessChance += 10;

        if (Tramp.hasNewClothes == true)
            jobSuccessChance += 6;

        if (MaladyManager.instance.HasMalady(MaladyTypes.INSTITUTIONALISED)) {
            jobSuccessChance -= 10;
        }

        if (jobSuccessChance < 0)
            jobSuccessChance = 0;

        updateText();
    }
    /// <summary>
    /// After 0.65 s, slides the panel in and switches the scene out of daytime. Each frame it lerps
    /// from the current x toward -220 by a growing factor, so the movement speeds up, and x reaches
    /// -220 when the factor hits 1 after about 1.5 s.
    /// </summary>
    IEnumerator movePanels() {
        yield return new WaitForSeconds(0.65f); 
        float theMove = 0;
        float intialX = 0;
        // Stopping by name works because movePanelsBack is started with its name string.
        StopCoroutine("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime(false);
        while(theMove < 1) {
            intialX = thePanel.localPosition.x;
            intialX = Mathf.Lerp(intialX, -220, theMove);
            thePanel.localPosition = new Vector3(intialX, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            theMove += Time.deltaTime/1.5f;
           
            
        }
        
    }
    /// <summary>
    /// Mirror of movePanels, moving toward -720. Daytime is turned back on once the factor passes
    /// 0.125, about 0.19 s in.
    /// </summary>
    IEnumerator movePanelsBack()
    {
        
        float theMove = 0;
        float intialX = 0;
        StopCoroutine("movePanels");
        while (theMove < 1) {
            intialX = thePanel.localPosition.x;
            intialX = Mathf.Lerp(intialX, -720, theMove);
            if (theMove > 0.125)
                TimeManager.theTimeManager.TurnDayTime(true);
            thePanel.localPosition = new Vector3(intialX, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            theMove += Time.deltaTime / 1.5f;
        }

    }
    /// <summary>
    /// After 0.25 s, fades the parent CanvasGroup to zero over about half a second. Then, 0.15 s
    /// later, it disables input and deactivates the parent, which must carry a CanvasGroup.
    /// isShowing is cleared before deactivation so that OnDisable skips its pause toggle.
    /// </summary>
    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup tmpGroup = transform.parent.GetComponent<CanvasGroup>();
        float theLerp = 0.0f;
        while (theLerp < 1) {
            tmpGroup.alpha = Mathf.Lerp(tmpGroup.alpha, 0.0f, theLerp);
            yield return null;
            theLerp += Time.deltaTime * 2;
        }
        tmpGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.15f);
        Tramp.theTramp.updateScale();
        isShowing = false;
        tmpGroup.interactable = false;
        tmpGroup.blocksRaycasts = false;
        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Decides whether the player loses the job after a warning the caller has already counted. The
    /// limit is 3, minus 1 with DISLIKED and plus 1 with TRUSTED. Reaching it drops the job at once
    /// with the fired-after-warning popup; otherwise the warning popup shows. With DISLIKED, the
    /// second warning gets the player fired.
    /// </summary>
    public void CheckJobWarnings()
    {
        int jobWarningCheck = 3;

        if (currentWorkBuffs.Contains(WORK_BUFFS.DISLIKED))
            jobWarningCheck -= 1;

        if (currentWorkBuffs.Contains(WORK_BUFFS.TRUSTED))
            jobWarningCheck += 1;

        if (GameManager.theGameManager.workWarningsRecieved >= jobWarningCheck) {
            Tramp.hasJob = false;
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.FIRED_AFTER_WARNING, string.Empty, null);
        } else {
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORK_WARNING, string.Empty, null);
        }
    }

    /// <summary>
    /// Lateness version with a limit of 2 (1 with DISLIKED, 3 with TRUSTED). Unlike
    /// CheckJobWarnings, it counts the warning itself, and only when not firing. On firing it sets
    /// isFired so that the next OnEnable clears the job state.
    /// </summary>
    public void CheckJobWarningsLateness()
    {
        int jobWarningCheck = 2;

        if (currentWorkBuffs.Contains(WORK_BUFFS.DISLIKED))
            jobWarningCheck -= 1;

        if (currentWorkBuffs.Contains(WORK_BUFFS.TRUSTED))
            jobWarningCheck += 1;

        if (GameManager.theGameManager.workWarningsRecieved >= jobWarningCheck) {
            Tramp.hasJob = false;
            isFired = true;
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.FIRED, string.Empty, null);
        } else {
            GameManager.theGameManager.workWarningsRecieved += 1;
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WORK_WARNING_LATE, string.Empty, null);
        }
    }

    /// <summary>
    /// Picks the shift event for currentJob from a 0 to 2 roll; BLAGGER has a 20% chance to force
    /// roll 0. The cafe always gets CAFE_LEAVE_EARLY, while big issue or no job keeps
    /// SHOP_OVERTIME. The event text is built before currentJobEvent is stored.
    /// </summary>
    public void CreateJobEvent()
    {
        JOB_EVENT_TYPES theEvent = JOB_EVENT_TYPES.SHOP_OVERTIME;
        int tmpRoll = Random.Range(0, 3);

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BLAGGER) && Random.value > 0.8f) {
            tmpRoll = 0;
        }

        switch (currentJob) {
            case jobTypes.CAFE:
                theEvent = JOB_EVENT_TYPES.CAFE_LEAVE_EARLY;
                break;

            case jobTypes.CONSTRUCTION:
                switch (tmpRoll) {
                    case 0:
                        theEvent = JOB_EVENT_TYPES.CONSTRUCT_DROP_TOOLS;
                        break;
                    case 1:
                        theEvent = JOB_EVENT_TYPES.CONSTRUCT_INJURED;
                        break;
                    case 2:
                        theEvent = JOB_EVENT_TYPES.CONSTRUCT_SAVE_SOMEONE;
                        break;
                }
                break;

            case jobTypes.FAST_FOOD:
                switch (tmpRoll) {
                    case 0:
                        theEvent = JOB_EVENT_TYPES.FASTFOOD_DISCARDED_FOOD_RAID;
                        break;
                    case 1:
                        theEvent = JOB_EVENT_TYPES.FASTFOOD_CATCH_STEALING;
                        break;
                    case 2:
                        theEvent = JOB_EVENT_TYPES.FASTFOOD_MESSED_UP_ORDER;
                        break;
                }
                break;

            case jobTypes.SHOP_ASSISTANT:
                switch (tmpRoll) {
                    case 0:
                        theEvent = JOB_EVENT_TYPES.SHOP_CUSTOMER_STEALING;
                        break;
                    case 1:
                        theEvent = JOB_EVENT_TYPES.SHOP_OVERTIME;
                        break;
                    case 2:
                        theEvent = JOB_EVENT_TYPES.SHOP_KEEP_THE_CHANGE;
                        break;
                }
                break;
            case jobTypes.STREET_CLEANER:
                switch (tmpRoll) {
                    case 0:
                        theEvent = JOB_EVENT_TYPES.CLEANER_DIRTY_WASH;
                        break;
                    case 1:
                        theEvent = JOB_EVENT_TYPES.CLEANER_ALREADY_CLEAN;
                        break;
                    case 2:
                        theEvent = JOB_EVENT_TYPES.CLEANER_CAN_STEAL;
                        break;
                }
                break;
        }

        currentEventText = SetEventText(theEvent);
        currentJobEvent = theEvent;
    }

    /// <summary>
    /// Returns the message for an event. theValue comes from the integer Random.Range(3, 5), so it
    /// is 3 or 4; CAFE_TIP is the only case that writes it into currentJobEventReward. An event
    /// without a case returns an empty string.
    /// </summary>
    private string SetEventText(JOB_EVENT_TYPES theEventType)
    {
        string toReturn = string.Empty;
        float theValue = Random.Range(3, 5);

        switch (theEventType) {
            case JOB_EVENT_TYPES.CAFE_BREAK_PLATE:
                toReturn = "你当班时不小心摔了个盘子。你的工资被扣掉了。";
                break;
            case JOB_EVENT_TYPES.CAFE_LEAVE_EARLY:
                toReturn = "今天生意清淡，没有顾客光临。你的经理告诉你今天剩下的时间休班。";
                break;
            case JOB_EVENT_TYPES.CAFE_TIP:
                toReturn = "有人为你的服务支付了小费！\n" + (theValue * 0.5f).ToString("F2");
                currentJobEventReward.amount = theValue;
                break;
            case JOB_EVENT_TYPES.SHOP_CUSTOMER_STEALING:
                toReturn = "你当班的时候发现一位顾客在往口袋里塞东西。\n\n要去报告吗?";
                break;
            case JOB_EVENT_TYPES.SHOP_OVERTIME:
                toReturn = "因为人手不够，经理让你加班。\n\n你同意吗?";
                break;
            case JOB_EVENT_TYPES.SHOP_KEEP_THE_CHANGE:
                toReturn = "顾客在买完东西后告诉你“不用找了”。\n\n你是放进自己口袋还是收银台里?";
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_DROP_TOOLS:
                toReturn = "你把工具弄掉了，在刚硬化的混凝土上砸了道裂缝。\n\n你的工资被扣掉了。";
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_INJURED:
                toReturn = "你在工作中出了事故，受了伤……";
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_SAVE_SOMEONE:
                toReturn = "你阻止了一个同事从脚手架上掉下来。今天拿到了加班费！";
                break;
            case JOB_EVENT_TYPES.CLEANER_ALREADY_CLEAN:
                toReturn = "你来的时候发现这地方在你上次当班之后到现在都还很干净。今天是个轻松的一天！";
                break;
            case JOB_EVENT_TYPES.CLEANER_CAN_STEAL:
                toReturn = "清理抽屉时，你发现了一小沓钱！\n\n……要拿走吗?";
                break;
            case JOB_EVENT_TYPES.CLEANER_DIRTY_WASH:
                toReturn = "今天大部分时间都在修管道。浑身疼痛，还散发恶臭。";
                break;
            case JOB_EVENT_TYPES.FASTFOOD_CATCH_STEALING:
                toReturn = "你发现另一个员工从收银台里拿走了一些零钱。\n\n要去报告吗?";
                break;
            case JOB_EVENT_TYPES.FASTFOOD_DISCARDED_FOOD_RAID:
                toReturn = "你下班后，发现经理扔掉了很多食物。\n\n去看看有没有什么值得拿的?";
                break;
            case JOB_EVENT_TYPES.FASTFOOD_MESSED_UP_ORDER:
                toReturn = "今天上班你搞砸了几个订单。\n\n你的工资被扣掉了。";
                break;
        }

        return toReturn;
    }

    /// <summary>
    /// Fills in the reward for events that need no yes/no answer. Integer ranges exclude their top:
    /// dropped tools cost 8 to 13, saving someone pays 5 to 9, an easy day gives 1 or 2 happiness,
    /// a dirty wash gives -1 to -3 and a messed-up order -4 or -5. A broken plate uses the float
    /// range, between -4.0 and -6.0. An event without a case leaves the reward unchanged.
    /// </summary>
    public void SetNonInterruptEventReward()
    {
        switch (currentJobEvent) {
            case JOB_EVENT_TYPES.CAFE_BREAK_PLATE:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.CASH;
                currentJobEventReward.amount = -Random.Range(4.0f, 6.0f);
                currentJobEventReward.theIcon = Popup.thePopup.cashDownSprite;
                break;
            // The tip amount is set earlier by SetEventText, so that method must run first, as it
            // does in CreateJobEvent.
            case JOB_EVENT_TYPES.CAFE_TIP:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.CASH;
                currentJobEventReward.theIcon = Popup.thePopup.cashUpSprite;
                break;
            case JOB_EVENT_TYPES.SHOP_OVERTIME:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.EXTRA_SHIFT;
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_DROP_TOOLS:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.CASH;
                currentJobEventReward.amount = -Random.Range(8, 14);
                currentJobEventReward.theIcon = Popup.thePopup.cashDownSprite;
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_SAVE_SOMEONE:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.CASH;
                currentJobEventReward.amount = Random.Range(5, 10);
                currentJobEventReward.theIcon = Popup.thePopup.cashUpSprite;
                break;
            case JOB_EVENT_TYPES.CONSTRUCT_INJURED:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.INJURY;
                currentJobEventReward.theIcon = Popup.thePopup.injuredSprite;
                break;
            case JOB_EVENT_TYPES.CLEANER_ALREADY_CLEAN:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.HAPPINESS;
                currentJobEventReward.theIcon = Popup.thePopup.theHappySprite;
                currentJobEventReward.amount = Random.Range(1, 3);
                break;
            case JOB_EVENT_TYPES.CLEANER_DIRTY_WASH:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.DISGUSTING;
                currentJobEventReward.amount = -Random.Range(1, 4);
                currentJobEventReward.theIcon = Popup.thePopup.theSadSprite;
                break;
            case JOB_EVENT_TYPES.FASTFOOD_MESSED_UP_ORDER:
                currentJobEventReward.rewardType = JOB_EVENT_REWARDS.CASH;
                currentJobEventReward.amount = -Random.Range(4, 6);
                currentJobEventReward.theIcon = Popup.thePopup.cashDownSprite;
                break;
        }
    }
    /// <summary>
    /// Applies the player's answer to a yes/no event, hides the interrupter popup, and shows a
    /// follow-up only when an outcome produced text. Each test of the form Random.Range(0, 10) &lt;
    /// n succeeds n times in 10. Warnings are counted here and then checked with CheckJobWarnings.
    /// </summary>
    public void JobEventResponse(bool saidYes)
    {
        string toPopup = string.Empty;

        switch (currentJobEvent) {
            case JOB_EVENT_TYPES.SHOP_CUSTOMER_STEALING:
                if (saidYes) {
                    // When reporting, the accusation backfires 40% of the time (-2 happiness and a
                    // warning); otherwise the player gets a 6 to 9 bonus.
                    if (Random.Range(0, 10) < 4) {
                        toPopup = "你把顾客告发了，顾客指责你撒谎，还当中撒泼。经理很不高兴……";
                        Tramp.theTramp.changeHappiness(-2, false, 0f);
                        GameManager.theGameManager.workWarningsRecieved += 1;
                        CheckJobWarnings();
                    } else {
                        toPopup = "那个小偷被训斥了一顿，经理给了你一笔奖金表示感谢！";
                        Tramp.theTramp.giveCash(Random.Range(6, 10));
                    }
                }
                break;
            // Refusing overtime always costs a warning and shows no follow-up text.
            case JOB_EVENT_TYPES.SHOP_OVERTIME: 
                if (saidYes) {
                    willWorkOvertime = true;
                } else {
                    willWorkOvertime = false;
                    GameManager.theGameManager.workWarningsRecieved += 1;
                    CheckJobWarnings();  
                }
                break;
            case JOB_EVENT_TYPES.SHOP_KEEP_THE_CHANGE:
                // Keeping the change pays 1 to 3 and is caught 30% of the time.
                if (saidYes) {
                    Tramp.theTramp.giveCash(Random.Range(1, 4));
                    if (Random.Range(0, 10) < 3) {
                        toPopup = "有人发现你私吞财物……";
                        GameManager.theGameManager.workWarningsRecieved += 1;
                        CheckJobWarnings();
                    }
                }
                break;
            case JOB_EVENT_TYPES.CLEANER_CAN_STEAL:
                // Taking the money always pays 4 to 9, even when the 40% suspicion warning
                // triggers. Leaving it passes a hidden test 30% of the time, which gives a buff
                // roll.
                if (saidYes) {
                    if (Random.Range(0, 10) < 4) {
                        toPopup = "经理发现了抽屉里的钱，对你起了疑心……";
                        GameManager.theGameManager.workWarningsRecieved += 1;
                        CheckJobWarnings();
                    }

                    Tramp.theTramp.giveCash(Random.Range(4, 10));
                } else {
                    if (Random.Range(0, 10) < 3) {
                        toPopup = "经理走过来对你说，抽屉里的钱是对你的考验。你通过了！";
                        Tramp.theTramp.changeHappiness(1, false, 0f);
                        CheckWorkBuffs();
                    }
                }
                break;
            case JOB_EVENT_TYPES.FASTFOOD_CATCH_STEALING:
                // Reporting the coworker pleases the manager 40% of the time (a buff roll and -1
                // happiness). Staying silent is rewarded with 2 or 3 cash 30% of the time.
                if (saidYes) {
                    if (Random.Range(0, 10) < 4) {
                        toPopup = "你们的经理很高兴你把餐厅的利益摆在了首位！而另一个员工则被解雇了。";
                        CheckWorkBuffs();
                        
                        Tramp.theTramp.changeHappiness(-1, false, 0f);
                    }
                } else {
                    if (Random.Range(0, 10) < 3) {
                        toPopup = "下班后，你被另一个偷东西的员工警告：\n\n“哎，谢谢你之前没有告发我，这个给你。”\n\n他往你手里塞了些钱！";
                        Tramp.theTramp.giveCash(Random.Range(2, 4));
                    }
                }
                break;
            case JOB_EVENT_TYPES.FASTFOOD_DISCARDED_FOOD_RAID:
                if (saidYes) {
                    // The two rolls are independent. 40% of the time the player finds a burger;
                    // otherwise a second roll of 8 or 9 (20%) gets them caught. Overall, 12% end
                    // in a warning and 48% in nothing.
                    if (Random.Range(0, 10) < 4) {
                        toPopup = "中奖了！你发现了一个可以吃的汉堡！";
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                    } else if (Random.Range(0, 10) > 7) {
                        toPopup = "就在你打开垃圾桶盖翻找食物的时候，被经理逮了个正着。";
                        GameManager.theGameManager.workWarningsRecieved += 1;
                        CheckJobWarnings();
                    }
                } else {
                    // Declining still yields a burger 30% of the time.
                    if (Random.Range(0, 10) < 3) {
                        toPopup = "你尽量不去看那些食物，但是经理还是注意到了你的眼神。\n喂，你想拿就拿吧，反正也是要扔掉的。\n\n你得到了一个汉堡！";
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                    }
                }
                break;
        }

        PopupInterrupter.instance.Hide();

        // Outcomes with no text, such as accepting overtime, show no popup.
        if (toPopup != string.Empty) {
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JOB_EVENT, toPopup, null);
        }
    }

    /// <summary>
    /// True if any slot holds the buff.
    /// </summary>
    public bool HasWorkBuff(WORK_BUFFS theBuff)
    {
        return currentWorkBuffs.Contains(theBuff);
    }
}

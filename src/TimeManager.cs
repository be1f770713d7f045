/*
 * Runs the in-game clock, the weather and the day cycle. A coroutine restarts itself and adds one
 * game minute about every 0.2 scaled seconds. On each tick it writes the time text, turns and
 * recolours the sun light at set minutes, and fires phase changes, lamp flicker, the evening
 * warning and the 21:00 end of day. A second self-restarting coroutine waits a random number of
 * seconds and then plays a rain storm in stages, sometimes with thunder. hours and minutes are
 * static, so other code shares one clock; DoDawn moves the clock to just before sunrise. Speed-ups
 * raise Time.timeScale, which shortens every scaled wait here, and the waiter coroutines set it
 * back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    public Text timeText;

    public Text warningText;

    public GameObject theDayTimeObject;

    public GameObject timeAndStatsBarObject;

    public Text theDayTimeText;

    public bool drugsPopupShown;

    /// <summary>
    /// Current game hour, shared statically and set back to 7 in Start. timerWait holds it at 21
    /// once 20:59 has passed, so while the clock runs it stays between 0 and 21.
    /// </summary>
    public static float hours = 7f;

    /// <summary>
    /// Current game minute, 0 to 59. It goes up by one per timerWait tick and wraps to 0 when it
    /// would pass 59.
    /// </summary>
    public static float minutes;

    public GameObject pauseButton;

    public GameObject theSunLight;

    public ParticleSystem rainParticles1;

    public ParticleSystem rainParticles2;

    public Light lightning;

    private AudioSource theAudio;

    public AudioClip thunderClip;

    /// <summary>
    /// Seconds of clear weather before the next storm. rainWait loops rainTimer + 1 times at one
    /// second each, so 100 gives 101 seconds, not counting held time.
    /// </summary>
    private float rainTimer;

    /// <summary>
    /// True from the heavy stage of a storm until it tapers off; startedRaining is already true
    /// from the first drizzle. StopRain clears both flags.
    /// </summary>
    public static bool isRaining;

    public static bool startedRaining;

    private Light theLight;

    public Color dawnColour;

    public Color dawnColour2;

    public Color noonColour;

    public Color duskColour;

    public Color duskColour2;

    public Color nightColour;

    public GameObject nightEvent;

    private bool skyFadeBegan;

    public PauseMenu thePauseMenu;

    /// <summary>
    /// Singleton reference set in Start; any later instance destroys itself there.
    /// </summary>
    public static TimeManager theTimeManager;

    public Trash[] theTrashCans;

    public SpriteRenderer[] theSkies;

    public SpriteRenderer[] theNightSkies;

    public TIME_STATES currentTimeState;

    public GameObject theDaytimeUI;

    /// <summary>
    /// Objects tagged lampLight, collected once in Start and switched by lampSwitch.
    /// </summary>
    private GameObject[] theLights;

    /// <summary>
    /// Lamp sprite controllers, looked up in Start, or in lampSwitch if the array is still null.
    /// </summary>
    private LampSprite[] theLampSwitches;

    /// <summary>
    /// True only while HourWaiter is fast-forwarding to its target hour.
    /// </summary>
    public bool isWaitingToHour;

    /// <summary>
    /// Hour at which the night ends. DoDawn sets it to 5 when a wrist watch is held and to 6
    /// otherwise. The clock autosaves at dawnHour:58, and at dawnHour+1:00 the sun turns and
    /// brightens.
    /// </summary>
    public int dawnHour = 6;

    private bool flip = true;

    private void Start()
    {
        // Keeps a single clock. If an instance already exists, this duplicate is destroyed before
        // it can start a second set of coroutines.
        if (theTimeManager)
        {
            Object.Destroy(base.gameObject);
            return;
        }
        hours = 7f;
        minutes = 0f;
        theTimeManager = this;
        theLight = theSunLight.GetComponent<Light>();
        // Started by name so that StopCoroutine("timerWait") and StopTime can end the chain.
        StartCoroutine("timerWait");
        // The integer overload excludes its upper bound, so the first storm comes after 100 to 249
        // seconds.
        rainTimer = Random.Range(100, 250);
        StartCoroutine("rainWait");
        // Lamps tagged or created after this point are not picked up by this search.
        theLights = GameObject.FindGameObjectsWithTag("lampLight");
        if (theLampSwitches == null)
        {
            theLampSwitches = Object.FindObjectsOfType<LampSprite>();
        }
    }

    private void Update()
    {
        // Opens the pause menu with P, Escape or I, but only when outside a building, not on a
        // bench, and with no talk or payphone screen open.
        if ((Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.I)) && !GameManager.theGameManager.IsInBuilding() && !Tramp.theTramp.isOnBench && !TalkManager.isShowing && !PayphoneMenu.isShowing)
        {
            activatePauseMenu();
        }
    }

    public void TurnDayTime(bool b)
    {
        if (timeAndStatsBarObject != null)
        {
            timeAndStatsBarObject.SetActive(b);
        }
    }

    public void activatePauseMenu()
    {
        // Refuses to pause inside a building unless the park map is open. It also refuses from
        // 21:00 on (hours > 20) and whenever PauseMenu.canPause is false.
        if ((GameManager.theGameManager.IsInBuilding() && !ParkMapManager.isShowing) || hours > 20f || !PauseMenu.canPause)
        {
            return;
        }
        Tooltip.theTooltip.Hide();
        if (Tramp.isBusking)
        {
            Tramp.theTramp.stopBusking();
        }
        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }
        // Setting the move target to the current position stops any walk in progress.
        Tramp.theTramp.moveTarget = Tramp.theTramp.transform.position;
        if (!PauseMenu.isShowing)
        {
            thePauseMenu.gameObject.SetActive(value: true);
        }
        else
        {
            // When the menu is already showing, its shopFade coroutine runs again instead of the
            // menu being re-enabled.
            thePauseMenu.StopCoroutine(thePauseMenu.shopFade());
            thePauseMenu.StartCoroutine(thePauseMenu.shopFade());
        }
    }

    public void DoDayTime()
    {
        // Stopping before starting keeps a single label update running.
        StopCoroutine("UpdateDayTime");
        StartCoroutine("UpdateDayTime");
    }

    private IEnumerator UpdateDayTime()
    {
        // Punches the label object, waits 0.1 s, then writes the label text for currentTimeState.
        iTween.PunchPosition(theDayTimeObject, new Vector3(0f, 1f, 0f), 2f);
        yield return new WaitForSeconds(0.1f);
        switch (currentTimeState)
        {
            case TIME_STATES.DAWN:
                theDayTimeText.text = "黎明";
                break;
            case TIME_STATES.AM_RUSHHOUR:
                theDayTimeText.text = "高峰";
                break;
            case TIME_STATES.MIDDAY:
                theDayTimeText.text = "中午";
                break;
            case TIME_STATES.PM_RUSHHOUR:
                theDayTimeText.text = "高峰";
                break;
            case TIME_STATES.EVENING:
                theDayTimeText.text = "夜晚";
                break;
            case TIME_STATES.NIGHT:
                theDayTimeText.text = "深夜";
                // Reaching NIGHT puts game speed back to normal.
                Time.timeScale = 1f;
                break;
        }
        // Every phase except DAWN asks the homeless manager to check the other tramps.
        if (currentTimeState != TIME_STATES.DAWN)
        {
            HomelessManager.instance.DoTimeCheckOnTramps();
        }
    }

    public void CheckDaytime()
    {
        // Maps the current hour onto a phase. For example, 17 gives PM_RUSHHOUR, and both 9 and 3
        // give AM_RUSHHOUR. It never picks DAWN or NIGHT.
        if (hours >= 18f)
        {
            ChangeTime(TIME_STATES.EVENING);
        }
        else if (hours >= 16f)
        {
            ChangeTime(TIME_STATES.PM_RUSHHOUR);
        }
        else if (hours >= 10f)
        {
            ChangeTime(TIME_STATES.MIDDAY);
        }
        else
        {
            ChangeTime(TIME_STATES.AM_RUSHHOUR);
        }
    }

    public void StopRain()
    {
        isRaining = false;
        startedRaining = false;
        lightning.enabled = false;
        // The storm cycle is stopped as well. It stays stopped until StartRain, or some other
        // call, restarts rainWait.
        StopCoroutine("rainWait");
        // Cancels any volume ramp still running on this object so that the fade-out below takes
        // over.
        iTween.Stop(base.gameObject);
        StopCoroutine("DoRainStop");
        StartCoroutine("DoRainStop");
    }

    private IEnumerator DoRainStop()
    {
        // Fades this object's audio to volume 0 over 2 s. At the same time the loop lerps both
        // emitters toward zero for about 2 s; because each step starts from the current rate, most
        // of the drop happens early.
        iTween.AudioTo(base.gameObject, 0f, 1f, 2f);
        for (float t = 0f; t < 1f; t += Time.deltaTime / 2f)
        {
            rainParticles1.emissionRate = Mathf.Lerp(rainParticles1.emissionRate, 0f, t);
            rainParticles2.emissionRate = Mathf.Lerp(rainParticles2.emissionRate, 0f, t);
            yield return null;
        }
    }

    public void StartRain()
    {
        // Restarting by name prevents two storm cycles from running at once.
        StopCoroutine("rainWait");
        StartCoroutine("rainWait");
    }

    private IEnumerator rainWait()
    {
        WaitForSeconds waiter = new WaitForSeconds(1f);
        // Each pass is one scaled second. The inner loop holds the countdown while the tramp can't
        // move, the pause menu is open or the tramp is on a train, so that time isn't counted.
        for (int i = 0; i < rainTimer + 1f; i++)
        {
            if (Tramp.theTramp)
            {
                while (!Tramp.theTramp.canMove || PauseMenu.isShowing || Tramp.theTramp.isInTrain)
                {
                    yield return null;
                }
            }
            yield return waiter;
        }
        // Integer Random.Range excludes its upper bound, so the next gap is 125 to 264 seconds.
        rainTimer = Random.Range(125, 265);
        // No storm starts when hours > 19, before 7:00 or in winter. Instead a short retry of 50
        // to 69 seconds is scheduled and this run ends.
        if (hours > 19f || hours < 7f || GameManager.theGameManager.isWinter)
        {
            rainTimer = Random.Range(50, 70);
            StartCoroutine("rainWait");
            yield break;
        }
        // The storm builds in stages. Each stage raises the emission rate of the two particle
        // systems and ramps the audio volume, scaled by SFX volume. It starts as drizzle, gets
        // heavier after 4 s, and after 7 more seconds isRaining turns on.
        rainParticles1.emissionRate = 30f;
        iTween.AudioTo(base.gameObject, 0.05f * GameManager.SFXVolume, 1f, 2f);
        startedRaining = true;
        waiter = new WaitForSeconds(4f);
        yield return waiter;
        rainParticles1.emissionRate = 50f;
        iTween.AudioTo(base.gameObject, 0.15f * GameManager.SFXVolume, 1f, 4f);
        waiter = new WaitForSeconds(7f);
        yield return waiter;
        isRaining = true;
        // A tramp on a bench who holds a begging sign but no umbrella has the sign marked as
        // destroyed.
        if (Tramp.theTramp.isOnBench && InventoryManager.instance.GetItemCount(ITEM_TYPES.UMBRELLA) < 1 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BEGGING_SIGN) > 0)
        {
            Tramp.theTramp.beggingSignDestroyed = true;
        }
        rainParticles1.emissionRate = 70f;
        rainParticles2.emissionRate = 12f;
        iTween.AudioTo(base.gameObject, 0.3f * GameManager.SFXVolume, 1f, 4f);
        // The storm waits out the pause menu and train rides before moving to its next stage.
        if (Tramp.theTramp)
        {
            while (PauseMenu.isShowing || Tramp.theTramp.isInTrain)
            {
                yield return null;
            }
        }
        waiter = new WaitForSeconds(8f);
        yield return waiter;
        if (Tramp.theTramp)
        {
            while (PauseMenu.isShowing || Tramp.theTramp.isInTrain)
            {
                yield return null;
            }
        }
        rainParticles1.emissionRate = 110f;
        rainParticles2.emissionRate = 30f;
        iTween.AudioTo(base.gameObject, 0.55f * GameManager.SFXVolume, 1f, 4f);
        waiter = new WaitForSeconds(8f);
        yield return waiter;
        rainParticles1.emissionRate = 200f;
        rainParticles2.emissionRate = 80f;
        iTween.AudioTo(base.gameObject, 0.65f * GameManager.SFXVolume, 1f, 4f);
        // The 48 s peak wait is created before the pause hold, and time spent held is not counted
        // toward it.
        waiter = new WaitForSeconds(48f);
        if (Tramp.theTramp)
        {
            while (PauseMenu.isShowing || Tramp.theTramp.isInTrain)
            {
                yield return null;
            }
        }
        yield return waiter;
        // Range(1, 5) yields 1 to 4, so a roll of 3 or 4 (half the storms) brings thunder. Thunder
        // means a sound, two short lightning flashes and 30 extra seconds of heavier rain.
        if (Random.Range(1, 5) > 2)
        {
            MusicManager.theMusicManager.DoSFX(thunderClip, 1f * GameManager.SFXVolume);
            lightning.enabled = true;
            yield return new WaitForSeconds(0.07f);
            lightning.enabled = false;
            yield return new WaitForSeconds(0.05f);
            lightning.enabled = true;
            yield return new WaitForSeconds(0.07f);
            lightning.enabled = false;
            rainParticles1.emissionRate = 300f;
            rainParticles2.emissionRate = 100f;
            iTween.AudioTo(base.gameObject, 0.75f * GameManager.SFXVolume, 1f, 4f);
            waiter = new WaitForSeconds(30f);
            yield return waiter;
        }
        // The taper steps the rates down over 20, 7, 4, 3 and 3 seconds, with the audio fading to
        // 0 over 9 s. Both rain flags clear before the last 3 s of light drizzle, and then the
        // cycle starts over.
        waiter = new WaitForSeconds(20f);
        yield return waiter;
        rainParticles1.emissionRate = 180f;
        rainParticles2.emissionRate = 30f;
        iTween.AudioTo(base.gameObject, 0.35f * GameManager.SFXVolume, 1f, 2f);
        waiter = new WaitForSeconds(7f);
        yield return waiter;
        rainParticles1.emissionRate = 120f;
        rainParticles2.emissionRate = 12f;
        iTween.AudioTo(base.gameObject, 0f, 1f, 9f);
        waiter = new WaitForSeconds(4f);
        yield return waiter;
        rainParticles1.emissionRate = 60f;
        rainParticles2.emissionRate = 0f;
        waiter = new WaitForSeconds(3f);
        yield return waiter;
        rainParticles1.emissionRate = 20f;
        isRaining = false;
        startedRaining = false;
        waiter = new WaitForSeconds(3f);
        yield return waiter;
        rainParticles1.emissionRate = 0f;
        StartCoroutine("rainWait");
    }

    private void ChangeTime(TIME_STATES theState)
    {
        // Unlike DoDayTime, this does not stop a label update that is already running.
        currentTimeState = theState;
        StartCoroutine("UpdateDayTime");
    }

    public void StopTime()
    {
        // Stops every coroutine on this component: the clock, the storm, the waiters and the lamp
        // flicker. The clock stays stopped, because only timerWait itself restarts timerWait.
        StopAllCoroutines();
    }

    private IEnumerator timerWait()
    {
        // Each tick waits 0.201 scaled seconds. One game hour therefore takes about 12 seconds at
        // timeScale 1 and about 0.6 seconds at 20.
        yield return new WaitForSeconds(0.201f);
        bool blockingPopup = false;
        // An open popup blocks time unless it is a washing, job or study popup, so those
        // activities let the clock run.
        if (Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.WASHING_CLOTHES && Popup.thePopup.theType != Popup.POPUP_TYPES.WASHING_CLOTHES_PREMIUM && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB && Popup.thePopup.theType != Popup.POPUP_TYPES.STUDY)
        {
            blockingPopup = true;
        }
        // The minute advances when no blocking menu or popup is open, with no pause, night event
        // or moving bus, and only once the start text has finished. The laundrette and jobs menus
        // let time run only while their matching popup shows at raised speed. Being in a bar,
        // toilet, library or shelter, moving on the park map, or doing day labour at raised speed
        // advances the minute anyway.
        if ((!blockingPopup && !BuildingMenu.isShowing && !BusManager.isShowing && !ParkMenu.isShowing && !PoliceMenu.isShowing && !SubwayMenu.isShowing && !BarMenu.isShowing && !ToiletMenu.isShowing && !TrashMenu.isShowing && !LibraryMenu.isShowing && !TalkManager.isShowing && !VendorMenu.isShowing && !PayphoneMenu.isShowing && !SyndicateManager.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !BankMenu.isShowing && !Popup.thePopup.interrupted && (!LaundretteMenu.isShowing || (Popup.isShowing && (Popup.thePopup.theType == Popup.POPUP_TYPES.WASHING_CLOTHES || Popup.thePopup.theType == Popup.POPUP_TYPES.WASHING_CLOTHES_PREMIUM) && Time.timeScale != 1f)) && !DayLabourManager.isShowing && !BusManager.instance.busMoving && StartText.startFinished && (!JobsMenu.isShowing || (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB && Time.timeScale != 1f)) && !NightEvent.isShowing && !PauseMenu.isShowing && !HouseMenu.isShowing) || (DayLabourManager.isShowing && Time.timeScale != 1f) || Tramp.theTramp.isInBar || Tramp.theTramp.isInToilet || Tramp.theTramp.isInLibrary || Tramp.theTramp.isInShelter || (Tramp.theTramp.isInPark && ParkMapManager.instance.isMoving))
        {
            minutes += 1f;
        }
        // Example: at 13:59 the tick makes minute 60, which wraps to 14:00. Each hour that passes
        // on a bench adds one to benchHours.
        if (minutes > 59f)
        {
            minutes = 0f;
            hours += 1f;
            if (Tramp.theTramp.isOnBench)
            {
                Tramp.theTramp.benchHours++;
            }
        }
        // The clock can't pass 21:00. Any time after 20:59 is held at 21:00 until the end-of-day
        // step below moves it on.
        if (hours > 20f)
        {
            hours = 21f;
            minutes = 0f;
        }
        if (hours > 23f)
        {
            hours = 0f;
        }
        // Text examples: 7:05 shows "7:05AM", 12:30 shows "12:30PM", and 13:05 gives hour12 = 1,
        // so it shows "1:05PM".
        if (hours < 12f)
        {
            if (minutes < 10f)
            {
                timeText.text = hours + ":0" + minutes + "AM";
            }
            else
            {
                timeText.text = hours + ":" + minutes + "AM";
            }
        }
        else
        {
            int hour12 = (int)(hours - 12f);
            if (hours == 12f)
            {
                hour12 = 12;
            }
            if (minutes < 10f)
            {
                timeText.text = string.Empty + hour12 + ":0" + minutes + "PM";
            }
            else
            {
                timeText.text = string.Empty + hour12 + ":" + minutes + "PM";
            }
        }
        // Only one sun branch runs per tick. Before 5:00 the sun turns +4° of yaw every half hour.
        // At dawnHour:58 the game autosaves, but only at normal speed. At dawnHour+1:00 the sun
        // swings to 290° and takes the dawn colour (the dusk colour in winter). At other times it
        // turns +6° every half hour.
        if (hours < 5f)
        {
            if (minutes == 0f || minutes == 30f)
            {
                LeanTween.rotateY(theSunLight, theSunLight.transform.localEulerAngles.y + 4f, 8f);
            }
        }
        else if (hours == dawnHour && minutes == 58f)
        {
            if (Time.timeScale == 1f)
            {
                GameManager.theGameManager.saveGame();
            }
        }
        else if (hours == dawnHour + 1 && minutes == 0f)
        {
            LeanTween.rotateY(theSunLight, 290f, 8f);
            if (!GameManager.theGameManager.IsInBuilding())
            {
                Time.timeScale = 1f;
            }
            iTween.Stop(theLight.gameObject);
            if (GameManager.theGameManager.isWinter)
            {
                iTween.ColorTo(theLight.gameObject, duskColour, 8f);
            }
            else
            {
                iTween.ColorTo(theLight.gameObject, dawnColour, 8f);
            }
            // A schizophrenia delusion is triggered at sunrise from day 2 on, unless one is
            // already set.
            if (MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && GameManager.theGameManager.dayCount > 1 && !Tramp.theTramp.delusionSet)
            {
                Tramp.theTramp.DelusionEvent();
            }
        }
        else if (hours == 22f && minutes == 0f)
        {
            LeanTween.rotateY(theSunLight, 100f, 8f);
        }
        else if (minutes == 0f || minutes == 30f)
        {
            LeanTween.rotateY(theSunLight, theSunLight.transform.localEulerAngles.y + 6f, 8f);
        }
        // The employee perk gives one extra hour before the lateness warning fires.
        int employeeExtraHour = 0;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EMPLOYEE))
        {
            employeeExtraHour = 1;
        }
        if (Tramp.hasJob && !Tramp.hasWorkedToday && !JobsMenu.isFired)
        {
            // The default of 99 means jobs not listed here never reach the late hour. Example:
            // CONSTRUCTION with the perk warns at 10:00 (9 + 1).
            int lateHour = 99;
            switch (JobsMenu.currentJob)
            {
                case JobsMenu.jobTypes.CONSTRUCTION:
                    lateHour = 9;
                    break;
                case JobsMenu.jobTypes.SHOP_ASSISTANT:
                    lateHour = 10;
                    break;
                case JobsMenu.jobTypes.CAFE:
                    lateHour = 10;
                    break;
                case JobsMenu.jobTypes.FAST_FOOD:
                    lateHour = 11;
                    break;
                case JobsMenu.jobTypes.STREET_CLEANER:
                    lateHour = 9;
                    break;
            }
            // workLateWarningDone latches, so the warning fires once until other code clears the
            // flag.
            if (hours >= lateHour + employeeExtraHour && JobsMenu.currentJob != JobsMenu.jobTypes.BIG_ISSUE && !GameManager.theGameManager.workLateWarningDone)
            {
                GameManager.theGameManager.workLateWarningDone = true;
                JobsMenu.theJobsMenu.CheckJobWarningsLateness();
            }
        }
        // Fixed schedule: 7:30 lamps off, 8:30 AM rush and morning light, 10:30 midday, 16:30 PM
        // rush plus animated decor, 17:30 lamps on, 18:00 evening warning, 19:00 dusk, and 21:00
        // end of day. In winter, dusk and night colours replace the brighter ones.
        if (hours == 7f && minutes == 30f)
        {
            StartCoroutine("lampSwitch", false);
        }
        else if (hours == 8f && minutes == 30f)
        {
            ChangeTime(TIME_STATES.AM_RUSHHOUR);
            iTween.Stop(theLight.gameObject);
            if (!GameManager.theGameManager.isWinter)
            {
                iTween.ColorTo(theLight.gameObject, dawnColour2, 10f);
            }
            else
            {
                iTween.ColorTo(theLight.gameObject, duskColour, 10f);
            }
        }
        else if (hours == 10f && minutes == 30f)
        {
            ChangeTime(TIME_STATES.MIDDAY);
            if (!GameManager.theGameManager.isWinter)
            {
                iTween.ColorTo(theLight.gameObject, noonColour, 10f);
            }
            else
            {
                iTween.ColorTo(theLight.gameObject, duskColour, 10f);
            }
        }
        else if (hours == 16f && minutes == 30f)
        {
            ChangeTime(TIME_STATES.PM_RUSHHOUR);
            GameManager.theGameManager.ActivateAnimatedDecor();
            if (!GameManager.theGameManager.isWinter)
            {
                iTween.ColorTo(theLight.gameObject, duskColour, 10f);
            }
            else
            {
                iTween.ColorTo(theLight.gameObject, duskColour2, 10f);
            }
        }
        else if (hours == 17f && minutes == 30f)
        {
            StartCoroutine("lampSwitch", true);
        }
        else if (hours == 18f && minutes == 0f && !GameManager.theGameManager.IsInBuilding() && Tramp.theTramp.theAnimator.currentState != TheAnimator.animStates.STATE_SLEEP)
        {
            ChangeTime(TIME_STATES.EVENING);
            TimerTextColourPulse.instance.DoPulse();
            string warning = string.Empty;
            // Random.Range(0, 6) gives 0 to 5, and 0 falls through to the default text. While
            // dayCount < 2, a fixed text replaces the pick.
            switch (Random.Range(0, 6))
            {
                case 1:
                    warning = "你疲惫不堪……";
                    break;
                case 2:
                    warning = "你要找个收容所……";
                    break;
                case 3:
                    warning = "天色渐渐晚了……";
                    break;
                case 4:
                    warning = "你得找个地方过夜。";
                    break;
                case 5:
                    warning = "一天时间会在9:00PM结束";
                    break;
                default:
                    warning = "天黑了……";
                    break;
            }
            if (GameManager.theGameManager.dayCount < 2)
            {
                warning = "一天时间会在9:00PM结束……";
            }
            StartCoroutine(warningTextWait(warning));
        }
        else if (hours == 19f && minutes == 0f)
        {
            if (!GameManager.theGameManager.isWinter)
            {
                iTween.ColorTo(theLight.gameObject, duskColour2, 7f);
            }
            else
            {
                iTween.ColorTo(theLight.gameObject, nightColour, 7f);
            }
        }
        else if (hours == 21f && minutes == 0f)
        {
            ChangeTime(TIME_STATES.NIGHT);
            // Waits for any popup to close before ending the day. The clock does not tick
            // meanwhile, because this coroutine is the clock.
            while (Popup.isShowing)
            {
                yield return null;
            }
            // During a prison event, none of the end-of-day steps below run.
            if (!PrisonEvent.isShowing)
            {
                ChoiceBubbles choiceBubbles = Object.FindObjectOfType<ChoiceBubbles>();
                if (choiceBubbles)
                {
                    choiceBubbles.End();
                }
                Time.timeScale = 1f;
                iTween.ColorTo(theLight.gameObject, nightColour, 10f);
                if (Tramp.theTramp.isInToilet)
                {
                    ToiletMenu.instance.leaveButton();
                }
                if (Tramp.theTramp.isInTrain)
                {
                    SubwayManager.instance.Finish();
                    yield return new WaitForSeconds(0.45f);
                }
                // Only a tramp still out in the open is stopped and gives the end-of-day speech,
                // followed by a 5.2 s wait.
                if (!Tramp.theTramp.isInShelter && !Tramp.theTramp.isOnBench && !Tramp.theTramp.isInPark && !NightEvent.isShowing)
                {
                    Tramp.theTramp.isMoving = false;
                    Tramp.theTramp.canMove = false;
                    Tramp.theTramp.DoEndDaySpeech();
                    yield return new WaitForSeconds(5.2f);
                }
                while (Popup.isShowing)
                {
                    yield return null;
                }
                if (ParkMapManager.isShowing)
                {
                    ParkMapManager.instance.CloseMap();
                }
                if (isRaining)
                {
                    StopRain();
                }
                // Turning on the night event is what lets NightEvent.isShowing release the clock
                // below.
                nightEvent.SetActive(value: true);
            }
        }
        // Night hold: while NightEvent.isShowing is false, the clock stays at 21:00 and the 21:00
        // branch repeats on each tick. Once the event shows, the clock jumps to dawnHour:55, so
        // three ticks later the :58 autosave runs.
        if (hours > 20f)
        {
            hours = 21f;
            minutes = 0f;
            if (NightEvent.isShowing)
            {
                hours = dawnHour;
                minutes = 55f;
            }
        }
        // Restarting itself by name is what keeps the clock running.
        StartCoroutine("timerWait");
    }

    public void DoDawn()
    {
        // A wrist watch moves sunrise one hour earlier.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WRIST_WATCH) > 0)
        {
            dawnHour = 5;
        }
        else
        {
            dawnHour = 6;
        }
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 1)
        {
            GameManager.theGameManager.SetBuildingsTurnAwayHomeless();
        }
        if (BuildingMenu.instance)
        {
            BuildingMenu.instance.RefreshShops();
        }
        // Sets the clock to dawnHour:58, so two ticks later it reaches the dawnHour+1:00 sunrise
        // branch in timerWait.
        hours = dawnHour;
        minutes = 58f;
        if (HomelessManager.instance)
        {
            HomelessManager.instance.GetCharacter(TRAMP_TYPES.BILL).stateForcedToday = false;
            HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).stateForcedToday = false;
            HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).stateForcedToday = false;
        }
        // This check uses dayCount before the increment below. A female character gets the period
        // popup when that count is 5, 10, 15 and so on, unless the previous one is still pending.
        if (ProgressionManager.instance.currentGender == GENDERS.FEMALE && GameManager.theGameManager.dayCount % 5 == 0 && GameManager.theGameManager.dayCount > 1 && !GameManager.theGameManager.periodNeedsHandling)
        {
            GameManager.theGameManager.periodNeedsHandling = true;
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERIOD);
        }
        if (CampMenu.instance)
        {
            CampMenu.instance.isDone = false;
        }
        if (GameManager.theGameManager.pepDrinkDays > 0)
        {
            GameManager.theGameManager.pepDrinkDays--;
        }
        // The day counters advance after the checks above, and daysSurvivedPreviously copies the
        // new count.
        GameManager.theGameManager.dayCount++;
        GameManager.theGameManager.daysSinceLastWinterChange++;
        ProgressionManager.instance.daysSurvivedPreviously = GameManager.theGameManager.dayCount;
        // The achievement calls repeat on every dawn past each threshold; for example, day 11 is
        // the first to pass 10.
        if (GameManager.theGameManager.dayCount > 10)
        {
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.SURVIVAL10DAYS);
        }
        if (GameManager.theGameManager.dayCount > 25)
        {
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.SURVIVAL25DAYS);
        }
        if (GameManager.theGameManager.dayCount > 50)
        {
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.SURVIVAL50DAYS);
        }
        GameManager.theGameManager.SpawnParkedCars();
        SaturationController.instance.StopDrunk();
        LeanTween.rotateY(theSunLight, 290f, 8f);
        ChangeTime(TIME_STATES.DAWN);
        // With a dog, each dawn adds one to dogDayCount, and once it passes 9 the LOVE perk is
        // awarded.
        if (GameManager.theGameManager.hasDog == 1)
        {
            GameManager.theGameManager.dogDayCount++;
            if (GameManager.theGameManager.dogDayCount > 9)
            {
                GameManager.theGameManager.AwardPerk(GameManager.thePerks.LOVE);
            }
        }
        // deoDays counts the dawns spent with deodorant, and the deodorant is removed once the
        // count passes 2.
        if (Tramp.hasDeoderant)
        {
            Tramp.deoDays++;
        }
        if (Tramp.hasDeoderant && Tramp.deoDays > 2)
        {
            Tramp.hasDeoderant = false;
        }
        if (Time.timeScale > 1f)
        {
            Time.timeScale = 1f;
        }
        if (MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR))
        {
            if (Random.value > 0.7f)
            {
                Tramp.theTramp.isManic = true;
            }
            else
            {
                Tramp.theTramp.isManic = false;
            }
        }
        for (int i = 0; i < GameManager.theGameManager.allTrashCans.Count; i++)
        {
            GameManager.theGameManager.allTrashCans[i].Reset();
        }
        // Example: without Iron Stomach the limit is 2, so when sickDays reaches 3 the cured popup
        // shows and both sickness fields reset.
        if (Tramp.theTramp.isSick)
        {
            Tramp.theTramp.sickDays++;
            int sickDaysLimit = 2;
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.IRON_STOMACH))
            {
                sickDaysLimit = 1;
            }
            if (Tramp.theTramp.sickDays > sickDaysLimit)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CURED);
                Tramp.theTramp.isSick = false;
                Tramp.theTramp.sickDays = 0;
            }
        }
        if (GameManager.theGameManager.hasResidency)
        {
            // Residency is lost once daysWithResidencyNotAtShelter passes 2. The shelter ID is
            // reset, and the library and residency cards are taken away.
            if (GameManager.theGameManager.daysWithResidencyNotAtShelter > 2)
            {
                GameManager.theGameManager.residencyDayCount = 0;
                GameManager.theGameManager.daysWithResidencyNotAtShelter = 0;
                GameManager.theGameManager.hasResidency = false;
                GameManager.theGameManager.residentialShelterID = -99;
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.RESIDENCY_LOST);
                InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.LIBRARY_CARD, 1);
                InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.RESIDENCY_CARD, 1);
            }
        }
        else if (GameManager.theGameManager.hasBankAccount)
        {
            // A bank account held without residency counts up each dawn and is blocked once the
            // count passes 3.
            GameManager.theGameManager.daysWithoutResidencyWithAccount++;
            if (GameManager.theGameManager.daysWithoutResidencyWithAccount > 3)
            {
                GameManager.theGameManager.hasBankAccount = false;
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ACCOUNT_BLOCKED);
            }
        }
        // Saves after all of the day's changes so they persist.
        GameManager.theGameManager.saveGame();
    }

    public void WaitToHour(int hour)
    {
        // Cancels slowWait and any earlier HourWaiter, so only one wait controls timeScale.
        StopCoroutine("slowWait");
        StopCoroutine("HourWaiter");
        StartCoroutine("HourWaiter", hour);
    }

    public void FastForwardTime()
    {
        // Requests between 20:51 and 20:59 are ignored. Otherwise the speed becomes 20x, but drops
        // back to 1 at 21:00 or later, or when hours < 7 and minutes < 15 and the tramp is off the
        // bench.
        if (!(hours == 20f && minutes > 50f))
        {
            Time.timeScale = 20f;
            if (hours >= 21f || (hours < 7f && minutes < 15f && !Tramp.theTramp.isOnBench))
            {
                Time.timeScale = 1f;
            }
        }
    }

    public void SlowTime()
    {
        Time.timeScale = 1f;
    }

    public void WaitForMinutes(int minsToWait)
    {
        StopCoroutine("MinuteWaiter");
        StartCoroutine("MinuteWaiter", minsToWait);
    }

    public void StopWaitingAndSpeedUp()
    {
        // Cancels both waiters, restores normal speed and refreshes any open popup's text.
        StopCoroutine("MinuteWaiter");
        StopCoroutine("HourWaiter");
        Time.timeScale = 1f;
        if (Popup.isShowing)
        {
            Popup.thePopup.SetupText();
        }
    }

    private IEnumerator MinuteWaiter(int minsToWait)
    {
        // Runs at 5x speed. From :10, waiting 20 minutes ends exactly at :30. From :40, waiting 30
        // ends in the next hour at minute 10 or later, and the target is capped at 58. For
        // example, :50 plus 70 gives 60, which is capped to 58.
        Time.timeScale = 5f;
        float theMinute = minutes;
        if (minsToWait + theMinute < 60f)
        {
            while (minutes != theMinute + minsToWait)
            {
                yield return null;
            }
        }
        else
        {
            bool waiting = true;
            float theHour = hours + 1f;
            float targetMinute = theMinute + minsToWait - 60f;
            if (targetMinute > 58f)
            {
                targetMinute = 58f;
            }
            while (waiting)
            {
                if (hours >= theHour && minutes >= targetMinute)
                {
                    waiting = false;
                }
                yield return null;
            }
        }
        Time.timeScale = 1f;
    }

    private IEnumerator HourWaiter(int hour)
    {
        // Runs at 30x speed until the target hour, then until the minute matches the starting
        // minute. For example, 14:25 waiting to hour 18 ends at 18:25.
        Time.timeScale = 30f;
        isWaitingToHour = true;
        float theMinute = minutes;
        while (hours != hour)
        {
            yield return null;
        }
        while (theMinute != minutes)
        {
            yield return null;
        }
        isWaitingToHour = false;
        Time.timeScale = 1f;
        // After the wait the rain is stopped. The tramp then leaves the library, bar or toilet, is
        // warmed, and the matching menu buttons are enabled again.
        StopRain();
        if (Popup.isShowing)
        {
            Popup.thePopup.SetupText();
        }
        if (Tramp.theTramp.isInLibrary)
        {
            LibraryMenu.instance.SetCanUse();
            LibraryMenu.instance.theRestButton.SetActive(value: true);
            LibraryMenu.instance.theLeaveButton.SetActive(value: true);
            Tramp.theTramp.isInLibrary = false;
            Tramp.theTramp.SetWarmed();
        }
        if (Tramp.theTramp.isInBar)
        {
            Tramp.theTramp.SetWarmed();
            BarMenu.instance.SetCanUse();
            Tramp.theTramp.isInBar = false;
        }
        if (Tramp.theTramp.isInToilet)
        {
            Tramp.theTramp.SetWarmed();
            ToiletMenu.instance.SetCanUse();
            ToiletMenu.instance.theLeaveButton.SetActive(value: true);
            ToiletMenu.instance.theWaitButton.SetActive(value: true);
            ToiletMenu.instance.theWashButton.SetActive(value: true);
            Tramp.theTramp.isInToilet = false;
        }
        if (LaundretteMenu.isShowing)
        {
            Tramp.theTramp.SetWarmed();
        }
    }

    private IEnumerator slowWait()
    {
        yield return new WaitForSeconds(1.5f);
        // After 1.5 scaled seconds, nearly freezes game speed.
        Time.timeScale = 0.0001f;
    }

    private IEnumerator lampSwitch(bool switchOn)
    {
        if (theLampSwitches == null)
        {
            theLampSwitches = Object.FindObjectsOfType<LampSprite>();
        }
        yield return new WaitForSeconds(0.13f);
        // If the game is sped up at any checkpoint, the flicker is skipped and the lights and
        // sprites are forced straight to their final state.
        if (Time.timeScale != 1f)
        {
            if (switchOn)
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: true);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: true);
                }
            }
            else
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: false);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: false);
                }
            }
            yield break;
        }
        // The lamp-on sound plays once if at least one lamp sprite is visible.
        if (switchOn)
        {
            for (int i = 0; i < theLampSwitches.Length; i++)
            {
                if (theLampSwitches[i].theRenderer.isVisible)
                {
                    MusicManager.theMusicManager.DoSFX(MusicManager.theMusicManager.lampOnClip, 0.75f);
                    break;
                }
            }
        }
        // Flicker sequence: the lights go on, off, on, off and on, with the sprites toggled each
        // time and waits of 0.05 to 0.13 s between steps. When switching off, the lights still
        // flash on during the flicker before ending off.
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: true);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: false);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(0.03f);
        if (Time.timeScale != 1f)
        {
            if (switchOn)
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: true);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: true);
                }
            }
            else
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: false);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: false);
                }
            }
            yield break;
        }
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: true);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(0.03f);
        if (Time.timeScale != 1f)
        {
            if (switchOn)
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: true);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: true);
                }
            }
            else
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: false);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: false);
                }
            }
            yield break;
        }
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: false);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(0.1f);
        if (Time.timeScale != 1f)
        {
            if (switchOn)
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: true);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: true);
                }
            }
            else
            {
                for (int i = 0; i < theLights.Length; i++)
                {
                    theLights[i].SetActive(value: false);
                }
                for (int i = 0; i < theLampSwitches.Length; i++)
                {
                    theLampSwitches[i].ForceSwitch(isOn: false);
                }
            }
            yield break;
        }
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: true);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].changeSprite();
        }
        yield return new WaitForSeconds(0.13f);
        // The end state is always set with ForceSwitch, whatever the flicker toggles left behind.
        if (switchOn)
        {
            for (int i = 0; i < theLights.Length; i++)
            {
                theLights[i].SetActive(value: true);
            }
            for (int i = 0; i < theLampSwitches.Length; i++)
            {
                theLampSwitches[i].ForceSwitch(isOn: true);
            }
            yield break;
        }
        for (int i = 0; i < theLights.Length; i++)
        {
            theLights[i].SetActive(value: false);
        }
        for (int i = 0; i < theLampSwitches.Length; i++)
        {
            theLampSwitches[i].ForceSwitch(isOn: false);
        }
    }

    private IEnumerator warningTextWait(string s)
    {
        // Waits until no message bubble is showing before writing the warning.
        while (MessageBubble.isShowing)
        {
            yield return null;
        }
        warningText.text = s;
        // Before 14:00 the text is set but not faded in or out.
        if (!(hours > 14f))
        {
            yield break;
        }
        // Each fade lasts about 4 scaled seconds, with a 2 s hold between them. Lerping from the
        // current colour every frame makes the colour reach its target early.
        for (float t = 0f; t < 1f; t += Time.deltaTime / 4f)
        {
            warningText.color = Color.Lerp(warningText.color, Color.white, t);
            yield return null;
        }
        WaitForSeconds waiter = new WaitForSeconds(2f);
        yield return waiter;
        for (float t = 0f; t < 1f; t += Time.deltaTime / 4f)
        {
            warningText.color = Color.Lerp(warningText.color, Color.clear, t);
            yield return null;
        }
    }

    /// <summary>
    /// Day phases. ChangeTime stores one, and UpdateDayTime shows its label; both rush-hour states
    /// share the same label.
    /// </summary>
    public enum TIME_STATES
    {
        DAWN,
        AM_RUSHHOUR,
        MIDDAY,
        PM_RUSHHOUR,
        EVENING,
        NIGHT
    }
}

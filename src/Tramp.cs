/*
 * Runs the player character of a survival game. Start loads the saved stats from GameManager, and
 * several self-restarting coroutines (hungerTimer, hygieneTimer, CheckExitPosition,
 * updateCashText) then keep draining and refreshing them while menus and popups are not holding
 * time. Every change to happiness, hunger or hygiene goes through a change method. That method
 * records a pending target, cancels any animation still running, and starts a coroutine that eases
 * the value and its bar over about three seconds. A happiness animation that ends at zero starts
 * DoDeath, which can end the run with a scene load. Busking is a small rhythm game: addNote spawns
 * notes, NoteHit and noteMissed feed changebusking, and full bars pay through giveCash. Start
 * publishes this instance as theTramp and caches the bar images, so it must run before anything
 * calls the change methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using UI_Image = UnityEngine.UI.Image;

/// <summary>
/// Only one character is expected at a time: Start overwrites the static theTramp and hands it to
/// TrampSelector, and the speech and stat code below reads it back through theTramp.
/// </summary>
public class Tramp : MonoBehaviour
{
    /// <summary>
    /// Written only by DelusionEvent, which sets NONE before it may roll one of three delusions.
    /// </summary>
    public DELUSION_TYPES currentDelusion;

    public enum theSleepStates { STREET, BENCH, ALLEY, SHELTER, HOME };
    public theSleepStates sleepState;

    /// <summary>
    /// Static, so the value outlives this component. Start replaces it with the saved amount from
    /// GameManager, SetCharacterAbilities may then set a class starting amount, and Reset puts it
    /// back to 5.
    /// </summary>
    public static float cashAmount = 5;

    /// <summary>
    /// Kept in step with the sign of the x scale by flip and updateScale; a scale of (2,2,1) means
    /// facing right.
    /// </summary>
    public Boolean facingRight = true;
    public float moveSpeed;
    /// <summary>
    /// Only the x of this target matters: updateInput copies the current y and z into it, and
    /// updateMovement walks until the distance to it is 0.25 or less.
    /// </summary>
    public Vector3 moveTarget;
    public Boolean isPoliceNear, isInToilet, isWarmed, isMoving, isOnBench, isSettingFire, isSettingFireFast, isBreakingInFast,
          beggedToday, searchedTrashToday, beggingSignDestroyed;
    public Vector3 previousBenchPosition;
    public TheAnimator theAnimator;
    public static Tramp theTramp;
    public GameObject lookTarget;
    private float originalYPosition;
    private float originalZPosition;
    public MessageBubble theMessageBubble;
    public Text cashText;
    public GameObject prisonEvent;
    public CanvasGroup whiteFaderCanvasGroup;

    //stats
    public float crimeLevel, dailyEarnedCash;
    private GameObject hungerBar, happinessBar, hygieneBar;
    /// <summary>
    /// The player stats use a 0 to 100 scale. The Do* coroutines clamp hunger, happiness and
    /// hygiene, and changeDogHunger clamps dogHunger.
    /// </summary>
    public float hunger = 100, dogHunger = 100, happiness = 100, hygiene = 100;
    private Vector3 startHungerScale, startDogHungerScale, startHappinessScale, startHygieneScale;
    private Color startHungerColor, startDogHungerColor;
    public float trashCount;
    public int hygieneIncreaseCount;

    public float study;
    /// <summary>
    /// Builds up only while walking, at 0.1 per real second. updateMovement applies one walking
    /// hunger drain each time it passes 1.7 (1.4 with POWER_WALKER), which is about 17 seconds of
    /// walking.
    /// </summary>
    private float moveHungerTimer;
    public Boolean hasCommittedCrimeToday;

    public static Boolean hasGuitar, hasNewClothes, hasJob, hasWorkedToday, hasSleepingBag;
    public static int dailyIssueCount;
    public static Boolean hasDeoderant;

    private Camera theCamera;
    public Camera orthoCam;
    public GameObject winterParticles;
    /// <summary>
    /// canMove is the main movement lock. Many menus and speech routines clear it and set it again
    /// through short timers such as begWait, miscWait and canMoveTimer.
    /// </summary>
    public Boolean canMove, isSick, isCold;
    public int sickDays;

    /// <summary>
    /// Holds the last picked line index so that miscSpeechWait and beg can reroll instead of
    /// repeating the same line twice in a row.
    /// </summary>
    private int previousSpeech, previousBegSpeech;
    public Boolean isInShelter, isInPark, isInWomenShelter;

    public GameObject exitMessage;
    public Canvas theUICanvas;

    public AudioSource theAudio;
    public AudioSource theOtherAudio;
    public AudioClip eatClip;

    //timers etc
    public static int deoDays;

    //busking
    public static Boolean isBusking;
    public CanvasGroup buskingGroup, papersGroup, theUIGroup;
    /// <summary>
    /// buskingScore runs from 0 to 100 and pays out on passing 100. timeTillNextNote is the delay
    /// that the next run of addNote waits before it spawns a note.
    /// </summary>
    private float buskingScore = 0,
                        timeTillNextNote = 1;
    /// <summary>
    /// The payout multiplier, between 1 and the cap worked out in changebusking. It also picks the
    /// note interval band in addNote.
    /// </summary>
    private int buskingMultiplier = 1;
    public AudioClip guitarSound;
    public GameObject theNote;
    private GameObject buskingBar;
    private Vector3 startBuskingScale;
    public Text buskingMultiText;
    public AudioClip cashClip;
    /// <summary>
    /// Holds the previous hit pitch so that NoteHit can step through its small pitch cycle. Exact
    /// float comparison works there because every value stored comes from the same literals.
    /// </summary>
    private float lastPitch = 1;
    public bool hasReviewed;

    //selling papers
    public Boolean isSellingPapers;
    private Boolean eatingTrash;

    //hunger stuff
    private int walkCount, dogHungerCount;

    //various
    public Boolean isDrunk, isInLibrary, isInBar, isInTrain;
    public Boolean canShowExit = true;
    /// <summary>
    /// The x position at which the exit popup was shown. Walking 9 more units outward from it
    /// triggers the city move.
    /// </summary>
    private float warningXPosition;
    /// <summary>
    /// Set after the hungry dog popup appears, so it shows once until dog hunger recovers to 15 or
    /// more.
    /// </summary>
    private Boolean dogHungerRemindDone;

    /// <summary>
    /// The value -100 means no animated change is in progress. Any other value is the number a
    /// running Do* coroutine is heading for, so a new change can jump straight to it before
    /// starting its own animation.
    /// </summary>
    private float currentTargetHappiness = -100, currentTargetHunger = -100, currentTargetHygiene = -100;

    /// <summary>
    /// Read by StopBench: any positive count shows the bench reward popup when leaving the bench.
    /// </summary>
    public int benchHours;
    public Boolean hasSmokedToday, hasDrunkToday;
    public int daysWithoutSmoking, daysWithoutDrinking;

    public Text hungerText, happyText, hygieneText, crimeText, repText, dogText, studyText;
    public GameObject pauseButton;

    /// <summary>
    /// Handles of the running stat animations. The change methods stop them by handle whenever the
    /// matching target is not -100.
    /// </summary>
    private Coroutine theCurrentHappinessCoroutine;

    /// <summary>
    /// Stays null until startTimer runs. DoChangeHunger restarts the hunger countdown only when
    /// this handle is set.
    /// </summary>
    private Coroutine theHungerCoroutine;
    public int policeWarningCount;

    /// <summary>
    /// Counts positive busking inputs in one session; stopBusking turns 40% of it into busking perk
    /// progress and then clears it.
    /// </summary>
    private int buskerCounter;
    /// <summary>
    /// Lets the IMPROVISOR perk forgive one miss: the count resets to 0 on each miss that is
    /// penalised.
    /// </summary>
    private int noteMissedCount;
    public Boolean isManic, isZooming;
    public MeshRenderer theRenderer;
    private UI_Image theBuskingBarImage;
    /// <summary>
    /// Once set, the police warning popup from changeCrime is not shown again by this instance.
    /// </summary>
    private Boolean policeWarningPopupDone;

    private Coroutine theCurrentHungerCoroutine;
    private Coroutine theCurrentHygieneCoroutine;

    public CanvasGroup theTimerCanvas;

    private UI_Image happinessBarImage;
    private UI_Image hungerBarImage;
    private UI_Image hygieneBarImage;
    public UI_Image reputationBarImage;
    public UI_Image crimeBarImage;
    public UI_Image studyBarImage;
    public UI_Image DogBarImage;

    public float homelessReputation;
    private float previousCash = -1;

    public CanvasGroup benchCanvas;
    public Boolean delusionSet;
    /// <summary>
    /// Static and not written in this class; it is kept for other code to read.
    /// </summary>
    public static Vector3 parkXPosition;

    public GameObject attachedBubbleObject;//this is how we scale the object if Tramp is flipped when carrying something
    private Vector3 bubbleObjectScale;

    public ColdBreath theColdBreath;
    public Boolean drankCoffeeToday;

    /// <summary>
    /// An extra walking speed added straight into the speed sum in updateMovement.
    /// </summary>
    [HideInInspector]
    public float walkSpeedBuff;
    [HideInInspector]
    public Boolean takenPills;
    [HideInInspector]
    public Boolean takenVitamins;
    [HideInInspector]
    public int sanitizerCountRemaining;

    //----------------------------------------------------------------------------------------------

    void Start()
    {
        theRenderer = GetComponent<MeshRenderer>();

        // These lookups go by tag and object name. If a named object is missing, GetComponent is
        // called on null and Start stops with an exception.
        theUICanvas = GameObject.FindGameObjectWithTag("UICANVAS").GetComponent<Canvas>();
        orthoCam = GameObject.Find("orthoCam").GetComponent<Camera>();
        hungerBar = GameObject.Find("hungerBar");
        cashText = GameObject.Find("CashText").GetComponent<Text>();
        happinessBar = GameObject.Find("happinessBar");
        hygieneBar = GameObject.Find("hygieneBar");
        buskingBar = GameObject.Find("buskingBar");

        MessageBubble.isShowing = false;

        // Keeps the starting bar scales and colour. startHungerColor is also the resting colour
        // that the happiness and hygiene animations fade back to.
        startBuskingScale = buskingBar.transform.localScale;
        startHappinessScale = happinessBar.transform.localScale;
        startHungerScale = hungerBar.transform.localScale;
        startHungerColor = hungerBar.GetComponent<UI_Image>().color;
        startHygieneScale = hygieneBar.transform.localScale;

        hungerBarImage = hungerBar.GetComponent<UI_Image>();
        hygieneBarImage = hygieneBar.GetComponent<UI_Image>();
        happinessBarImage = happinessBar.GetComponent<UI_Image>();

        theColdBreath = GetComponentInChildren<ColdBreath>();

        theAnimator = GetComponent<TheAnimator>();
        theTramp = this;
        // Sets the instance pointer before anything else can need it, including the stat refresh
        // calls further down.
        TrampSelector.instance.selectedTramp = theTramp;
        theCamera = Camera.main;

        // For a loaded save or a fast start, the camera goes straight to its gameplay framing. A
        // fresh save leaves it for the intro pan in DoStartScene.
        if (!GameManager.theGameManager.isFreshSave || PauseMenu.FastStartOn)
        {
            GameObject.Find("orthoCam").GetComponent<Camera>().transform.parent.transform.position = new Vector3(transform.position.x, 0.15f, -750);
            GameObject.Find("orthoCam").GetComponent<Camera>().orthographicSize = 4f;
        }
        //get stats

        happiness = GameManager.theGameManager.happiness;
        hunger = GameManager.theGameManager.hunger;
        hygiene = GameManager.theGameManager.hygiene;
        cashAmount = GameManager.theGameManager.cashAmount;
        crimeLevel = GameManager.theGameManager.crimeLevel;
        homelessReputation = GameManager.theGameManager.homelessRep;

        // Each stat bar's number label is found as a child of the bar's parent. Only these four
        // are looked up here; the other labels come from the inspector.
        studyText = studyBarImage.transform.parent.GetComponentInChildren<Text>();
        crimeText = crimeBarImage.transform.parent.GetComponentInChildren<Text>();
        repText = reputationBarImage.transform.parent.GetComponentInChildren<Text>();
        dogText = DogBarImage.transform.parent.GetComponentInChildren<Text>();

        // Zero-size changes only redraw the bars and labels from the loaded values.
        // changeHunger(0) and the others start a lerp toward the current value. changeHunger(0)
        // does not restart the hunger countdown, because theHungerCoroutine is still null at this
        // point.
        changeHunger(0);
        changeHappiness(0);
        changeHygiene(0);
        changeDogHunger(0);
        changeCrime(0);
        changeReputation(0);

        originalZPosition = transform.position.z;

        // Restores the saved x position, or 0 when the key has never been written; y and z stay as
        // placed in the scene.
        float savedPosition = PlayerPrefs.GetFloat("savedPosition", 0.0f);
        transform.position = new Vector3(savedPosition, transform.position.y, transform.position.z);

        if (GameManager.theGameManager && GameManager.theGameManager.hasDog == 1)
        {
            Dog theDog = FindObjectOfType<Dog>();
            if (theDog)
            {
                theDog.begin();
            }
        }

        // Only loaded or fast-start games begin the stat timers here. A fresh save starts them
        // later through DoStart, StoryStart and startTimer, after the intro.
        if (!GameManager.theGameManager.isFreshSave || PauseMenu.FastStartOn)
        {
            StartCoroutine("startTimer");
        }

        StartCoroutine("initWait");
        StartCoroutine("updateCashText");
        // Movement stays locked until startTimer sets canMove again.
        canMove = false;

        // The flag is set before the class setup runs and is then saved, so starting items and
        // maladies are given once per save, not on every load.
        if (!GameManager.theGameManager.startingCharacterTraitsDone)
        {
            GameManager.theGameManager.startingCharacterTraitsDone = true;
            SetCharacterAbilities();
        }
    }

    /// <summary>
    /// Gives the chosen character class its starting cash, maladies and items, then saves. Veteran:
    /// a stored item index of 0 counts as no stored item and becomes GLOVES, and an active start
    /// bonus rolls a new item and stores it. Mental illness: if the two saved maladies are equal,
    /// or the bonus is active, a new pair is created; otherwise the saved pair is added again.
    /// Classes without a case only save.
    /// </summary>
    private void SetCharacterAbilities()
    {
        switch (ProgressionManager.instance.currentCharacterClass)
        {
            case GameManager.CHARACTER_CLASS.VETERAN:
                MaladyManager.instance.AddMalady(MaladyTypes.NEED_TO_FORGET);
                MaladyManager.instance.AddMalady(MaladyTypes.PTSD);
                MaladyManager.instance.AddMalady(MaladyTypes.OUTCAST);
                MaladyManager.instance.AddMalady(MaladyTypes.INSTITUTIONALISED);
                cashAmount = 7;
                ITEM_TYPES veteranItem = (ITEM_TYPES)GameManager.theGameManager.currentSavedVeteranItem;

                if (GameManager.theGameManager.currentSavedVeteranItem == 0)
                {
                    veteranItem = ITEM_TYPES.GLOVES;
                }

                if (ProgressionManager.instance.StartBonusActive())
                {
                    veteranItem = InventoryManager.instance.GetVeteranStartItem();
                    GameManager.theGameManager.currentSavedVeteranItem = (int)veteranItem;
                }

                InventoryManager.instance.AddItemToInventory(veteranItem);
                break;
            case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:

                cashAmount = 12;
                if (GameManager.theGameManager.savedMentalMaladyA == GameManager.theGameManager.savedMentalMaladyB 
                    || ProgressionManager.instance.StartBonusActive())
                {
                    MaladyManager.instance.CreateMentalMaladies();
                }
                else
                {
                    MaladyManager.instance.AddMalady(GameManager.theGameManager.savedMentalMaladyA);
                    MaladyManager.instance.AddMalady(GameManager.theGameManager.savedMentalMaladyB);
                }
                break;
            case GameManager.CHARACTER_CLASS.ABANDONED:
                cashAmount = 0;
                MaladyManager.instance.AddMalady(MaladyTypes.DYSFUNCTIONAL_PAST);
                MaladyManager.instance.AddMalady(MaladyTypes.TRUST_ISSUES);
                MaladyManager.instance.AddMalady(MaladyTypes.GUARDED);

                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH);
                InventoryManager.instance.AddItemToInventory(InventoryManager.instance.GetRandomFoodReward());
                InventoryManager.instance.AddItemToInventory(InventoryManager.instance.GetRandomDrinkReward());
                break;
            case GameManager.CHARACTER_CLASS.ADDICT:
                cashAmount = 0;
                MaladyManager.instance.AddMalady(MaladyTypes.RECOVERING_ADDICT);
                MaladyManager.instance.AddMalady(MaladyTypes.DOPAMINE_DISORDER);
                MaladyManager.instance.AddMalady(MaladyTypes.MASKING_MASTER);
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CIGARETTES);
                break;
            default:
                break;
        }

        GameManager.theGameManager.saveGame();

    }

    /// <summary>
    /// Has no effect outside winter. Restarting WarmedTimer resets the warm period instead of
    /// adding a second one on top.
    /// </summary>
    public void SetWarmed()
    {
        if (GameManager.theGameManager.isWinter)
        {
            isWarmed = true;
            StopCoroutine("WarmedTimer");
            StartCoroutine("WarmedTimer");
        }
    }

    public void StopWarmed()
    {
        isWarmed = false;
        StopCoroutine("WarmedTimer");
    }

    /// <summary>
    /// Works out how many seconds of warmth to give, then counts them only while the player is
    /// outside buildings, popups and the pause menu. Worked example: 38 base, +20 with a scarf
    /// gives 58, -12 above reality level 6 gives 46, +10 with the survival book gives 56, and a
    /// sweater on the first warming of the day gives (56 + 10) × 1.5 = 99.
    /// </summary>
    IEnumerator WarmedTimer()
    {
        float warmTime = 38;
        WaitForSeconds theWaitSeconds = new WaitForSeconds(1); //cache this so we don't recreate it every frame
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SCARF) > 0)
        {
            warmTime += 20;
        }

        if (ProgressionManager.instance.currentRealityLevel > 6)
        {
            warmTime -= 12;
        }

        if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.SURVIVAL_SKILLS)
        {
            warmTime += 10;
        }

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SWEATER) > 0 && !GameManager.theGameManager.hasWarmedToday)
        {
            warmTime += 10;
            warmTime = warmTime * 1.5f;
        }

        // Set before the countdown, so the sweater bonus above only applies to the first warming
        // of each day.
        GameManager.theGameManager.hasWarmedToday = true;

        // The float bound rounds up in effect: a warmTime of 58.5 gives 59 one-second steps.
        for (int x = 0; x < warmTime; x++)
        {
            while(GameManager.theGameManager.IsInBuilding() || Popup.isShowing || PauseMenu.isShowing)
            {
                yield return null;
            }

            yield return theWaitSeconds;
        }

        // The day is only marked as having felt cold once a warm period has run out.
        GameManager.theGameManager.hasFeltColdToday = true;
        isWarmed = false;
    }

    /// <summary>
    /// Clears per-run flags and puts stats back to their starting values after a loss. Static flags
    /// such as hasJob are cleared here as well, because they outlive this object.
    /// </summary>
    public void Reset()
    {
        //when resetting after losing/dying
        isWarmed = false;
        hasCommittedCrimeToday = false;
        isSick = false;
        hasDeoderant = false;
        hasJob = false;
        hasNewClothes = false;
        daysWithoutSmoking = 0;
        daysWithoutDrinking = 0;
        hasSleepingBag = false;
        hasSmokedToday = false;
        hasDrunkToday = false;
        cashAmount = 5;
        happiness = 100;
        hygiene = 100;
        hunger = 100;
        crimeLevel = 0;
        homelessReputation = 0;
        walkCount = 0;
        dogHungerCount = 0;
        study = 0;
        sickDays = 0;
    }

    /// <summary>
    /// The half-second delay lets other objects finish their own start-up before the busking and
    /// papers panels are hidden.
    /// </summary>
    IEnumerator initWait()
    {
        //this WaitForSeconds call is to let things happen before the game starts
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.5f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;

        papersGroup.gameObject.SetActive(false);
        buskingGroup.gameObject.SetActive(false);
    }

    public void DoStart()
    {
        StartCoroutine("StoryStart");
    }

    /// <summary>
    /// Plays the intro for a fresh save: music, cold breath if it is winter, the camera pan, one
    /// spoken line, then the tutorial. isFreshSave is cleared only after the pan, and the stat
    /// timers start last.
    /// </summary>
    IEnumerator StoryStart()
    {
        MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.STORY_INTRO, false, 1 * GameManager.MusicVolume, 1);
        if (GameManager.theGameManager.isWinter)
        {
            theColdBreath.Activate();
        }
        else
        {
            theColdBreath.Stop();
        }
        yield return StartCoroutine(DoStartScene());
        saySomething("...Now what?");
        yield return new WaitForSeconds(2.8f);
        GameManager.theGameManager.isFreshSave = false;
        TutorialManager.instance.PlayTutorial();
        StartCoroutine("startTimer");
    }


    /// <summary>
    /// Starts real play. It re-reads hunger and happiness from the save, unlocks movement, and
    /// starts the periodic hunger, hygiene and exit checks. The hunger coroutine handle is kept so
    /// that DoChangeHunger can restart that countdown.
    /// </summary>
    IEnumerator startTimer()
    {
        Popup.isShowing = false;
        yield return new WaitForSeconds(0.15f);
        PauseMenu.canPause = true;

        if (GameManager.theGameManager.dayCount < 2 
            && ProgressionManager.instance.currentCharacterClass != GameManager.CHARACTER_CLASS.ABANDONED 
            && PauseMenu.instance)
        {
            PauseMenu.instance.ShowMaladyNewIcon();
        }

        hunger = GameManager.theGameManager.hunger;
        happiness = GameManager.theGameManager.happiness;
        canMove = true;
        theHungerCoroutine = StartCoroutine("hungerTimer");
        StartCoroutine("hygieneTimer");
        StartCoroutine("CheckExitPosition");

        // A saved level of 0 is skipped, which leaves study at the value it already had.
        if (GameManager.theGameManager && GameManager.theGameManager.studyLevel > 0)
        {
            // Study is restored directly from the saved level, so perk and malady scaling and the
            // study counters are not applied again on load.
            study = GameManager.theGameManager.studyLevel;
            studyBarImage.fillAmount = study / 100;
        }

        // Applies the difference, so dogHunger ends equal to the saved value. For example, a
        // current 100 and a saved 40 give changeDogHunger(-60).
        changeDogHunger(GameManager.theGameManager.dogHunger - dogHunger);
        if (GameManager.theGameManager.isWinter)
        {
            theColdBreath.Activate();
        }
        else
        {
            theColdBreath.Stop();
        }

        UpdateText();
        MusicManager.theMusicManager.FadeAmbienceIn();
        GameManager.theGameManager.saveGame();
    }

    /// <summary>
    /// Two-stage intro camera move on the ortho camera's parent. It pans down from y 4.5 toward
    /// 0.8, then zooms from size 3 toward 4 and fades the UI in while settling at y 0.15.
    /// </summary>
    IEnumerator DoStartScene()
    {
        theUIGroup.alpha = 0;
        theTimerCanvas.alpha = 0;

        Camera theCamera = GameObject.Find("orthoCam").GetComponent<Camera>();
        theCamera.orthographicSize = 3;
        theCamera.transform.parent.transform.position = new Vector3(transform.position.x, 4.5f, -750);
        yield return new WaitForSeconds(3);

        float currentZoomState = 0;

        while (currentZoomState < 1)
        {
            float yPosition = theCamera.transform.parent.transform.position.y;
            // Each frame lerps from the current position with a slowly growing t, so the camera
            // eases in. The snap below 0.835 ends the loop long before t gets near 1.
            yPosition = Mathf.Lerp(yPosition, 0.8f, currentZoomState);
            theCamera.transform.parent.transform.position = new Vector3(transform.position.x, yPosition, -750);
            Vector3 cameraPosition = theCamera.transform.parent.transform.position;

            if (cameraPosition.y < 0.835f)
            {
                theCamera.transform.parent.transform.position =
                    new Vector3(theCamera.transform.parent.transform.position.x, 0.8f, -750);
                break;
            }

            currentZoomState += Time.deltaTime * 0.0014f;
            yield return null;
        }

        currentZoomState = 0;

        // The second stage uses the same easing. Snapping below y 0.1515 sets the final size of 4
        // at the same moment, and alpha is forced to 1 after the loop.
        while (currentZoomState < 1)
        {
            theCamera.orthographicSize = Mathf.Lerp(theCamera.orthographicSize, 4, currentZoomState);
            theUIGroup.alpha = Mathf.Lerp(theUIGroup.alpha, 1, currentZoomState);
            theTimerCanvas.alpha = Mathf.Lerp(theTimerCanvas.alpha, 1, currentZoomState);

            float yPosition = theCamera.transform.parent.transform.position.y;
            yPosition = Mathf.Lerp(yPosition, 0.15f, currentZoomState);
            theCamera.transform.parent.transform.position = new Vector3(Tramp.theTramp.transform.position.x, yPosition, -750);

            Vector3 cameraPosition = theCamera.transform.parent.transform.position;

            if (cameraPosition.y < 0.1515f)
            {
                theCamera.transform.parent.transform.position =
                    new Vector3(theCamera.transform.parent.transform.position.x, 0.15f, -750);
                theCamera.orthographicSize = 4;
                break;
            }

            currentZoomState += Time.deltaTime * 0.029f;
            yield return null;
        }

        theUIGroup.alpha = 1;
        theTimerCanvas.alpha = 1;
    }

    /// <summary>
    /// Every 3 seconds, checks whether the character is walking off the map edge. Inside ±700 the
    /// exit warning is armed again. Past ±750 while moving before 20:00 and outside buildings, the
    /// first pass shows the EXIT popup and records the position. Walking 9 more units outward moves
    /// to another city: a warning at 752 triggers past 761, and one at -752 triggers past -761.
    /// </summary>
    IEnumerator CheckExitPosition()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(3); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;


        if (!GameManager.theGameManager.movingArea)
        {
            if (!canShowExit)
            {
                if (transform.position.x < 700 && transform.position.x > -700)
                {
                    canShowExit = true;
                }
            }

            if (isMoving)
            {

                if (TimeManager.hours < 20 && !GameManager.theGameManager.IsInBuilding() && !Popup.isShowing)
                {
                    if (transform.position.x > 750 || transform.position.x < -750)
                    {
                        if (canShowExit)
                        {
                            warningXPosition = transform.position.x;
                            canShowExit = false;
                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.EXIT, string.Empty);
                        }
                        else
                        {
                            if (warningXPosition > 0)
                            {
                                if (transform.position.x > warningXPosition + 9)
                                {
                                    GameManager.theGameManager.isFreshSave = false;
                                    GameManager.theGameManager.MoveCity(false);
                                }
                            }
                            else
                            {
                                if (transform.position.x < warningXPosition - 9)
                                {
                                    GameManager.theGameManager.isFreshSave = false;
                                    GameManager.theGameManager.MoveCity(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Reschedules itself by name, so StopCoroutine("CheckExitPosition") can stop this loop.
        StartCoroutine("CheckExitPosition");
    }

    /// <summary>
    /// Unlocks movement 0.15 seconds after it is started.
    /// </summary>
    IEnumerator canMoveTimer()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.15f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        canMove = true;
    }


    /// <summary>
    /// One hunger cycle. It picks a length in seconds, counts that many plus one seconds of
    /// unpaused time, then applies rain and cold happiness losses and the hunger drain, and finally
    /// starts the next cycle. Later lines override earlier ones: with no book, being in the library
    /// gives 24 or 33 with STUDENT, and a JOB popup gives 30. HIKER in the park and SUSTAINED above
    /// 98 hunger are added after that choice.
    /// </summary>
    IEnumerator hungerTimer()
    {
        float hungerTime = 17; //seconds before the tramp goes hungy (90 minutes game time)

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SURVIVALIST) && hunger <= 30)
        {
            hungerTime = 19;
        }

        if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.CONCENTRATION)
        {
            if (isInLibrary)
            {
                hungerTime = 37;
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT) && isInLibrary)
            {
                hungerTime = 45;
            }

            if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB)
            {
                hungerTime = 47;
            }

        }
        else
        {
            if (isInLibrary)
            {
                hungerTime = 24;
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT) && isInLibrary)
            {
                hungerTime = 33;
            }

            if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB)
            {
                hungerTime = 30;
            }
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HIKER) && isInPark)
        {
            hungerTime += 8;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SUSTAINED) && hunger > 98)
        {
            hungerTime += 15;
        }

        WaitForSeconds theWaitSeconds = new WaitForSeconds(1); //cache this so we don't recreate it every frame

        // Each step is one second that counts only when the character is free. The first wait
        // holds during most menus and popups. The second holds on the jobs menu unless a job popup
        // is open. The third holds during job, washing and study popups while time runs at normal
        // speed, so those popups only move the countdown on when time is sped up.
        for (int x = 0; x < hungerTime + 1; x++)
        {
            while (BuildingMenu.isShowing || BarMenu.isShowing || BarEvent.isShowing || ToiletMenu.isShowing || LibraryMenu.isShowing ||
                    HouseMenu.isShowing || ClinicMenu.isShowing || ShelterMenu.isShowing || BankMenu.isShowing || LaundretteMenu.isShowing ||
                    PrisonEvent.isShowing || PoliceMenu.isShowing || SubwayMenu.isShowing || (ParkMenu.isShowing && !Tramp.theTramp.isInPark)
                    || (ParkMapManager.isShowing && !ParkMapManager.instance.isMoving) || BridgeMenu.isShowing || CampMenu.isShowing || PicnicMenu.isShowing || 
                    VendorMenu.isShowing || BusManager.isShowing || PayphoneMenu.isShowing || SyndicateManager.isShowing || TrashMenu.isShowing || 
                    (Popup.thePopup.interrupted && Popup.isShowing) || NightEvent.isShowing
                    || (Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB && Popup.thePopup.theType != Popup.POPUP_TYPES.WASHING_CLOTHES && 
                    Popup.thePopup.theType != Popup.POPUP_TYPES.WASHING_CLOTHES_PREMIUM && Popup.thePopup.theType != Popup.POPUP_TYPES.STUDY)
                    || PauseMenu.isShowing || isInBar || isInToilet || isInLibrary)
            {
                yield return null;
            }

            while (JobsMenu.isShowing && (!Popup.isShowing || (Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB)))
            {
                yield return null;
            }

            while (Popup.isShowing && (Popup.thePopup.theType == Popup.POPUP_TYPES.JOB || Popup.thePopup.theType == Popup.POPUP_TYPES.WASHING_CLOTHES
                || Popup.thePopup.theType == Popup.POPUP_TYPES.WASHING_CLOTHES_PREMIUM || Popup.thePopup.theType == Popup.POPUP_TYPES.STUDY) && Time.timeScale == 1)
            {
                yield return null;
            }

            while (isInShelter)
            {
                yield return null;
            }

            yield return theWaitSeconds;
        }

        // Range with ints excludes the top value, so this is -2 or -3. With a winter coat it is 0,
        // -1 or -2, and a hat adds 2 half the time. The clamp keeps the loss at 1 or more: a coat
        // roll of 0 plus the hat gives 2, which becomes -1.
        int rainHappinessChange = -Random.Range(2, 4);


        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) > 0)
        {
            rainHappinessChange = -Random.Range(0, 3);
        }

        if (Random.Range(0, 10) < 5 && InventoryManager.instance.GetItemCount(ITEM_TYPES.HAT) > 0)
        {
            rainHappinessChange = rainHappinessChange + 2;

        }

        if (rainHappinessChange > -1)
        {
            rainHappinessChange = -1;
        }

        // During a job popup, both the rain and the cold losses are skipped for this cycle.
        if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB)
        {
            //if we are busy with a job, we forget about the cold, rain
        }
        else
        {
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.UMBRELLA) > 0)
            {
                //do nothing
            }
            else
            {
                if (TimeManager.isRaining && !isInBar && !isInToilet && !isInLibrary && !isInShelter)
                {
                    changeHappiness(rainHappinessChange, true);
                }
            }

            if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB)
            {
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Contains(WORK_BUFFS.SORE_BACK) && Random.Range(0, 10) > 5)
                {
                    changeHappiness(-1);
                }
            }

            // Winter cold, when not warmed and outside the listed shelters. Hat and coat: 4 in 11
            // chance of -2. Hat only: half the time -2, otherwise a further half chance of -1.
            // Coat only: 4 in 11 chance of -3. Neither: -3 every cycle.
            if (GameManager.theGameManager.isWinter && !isWarmed && !isInBar && !isInToilet && !isInTrain && !isInLibrary && !isInShelter)
            {
                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.HAT) > 0)
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) > 0)
                    {
                        if (Random.Range(0, 11) > 6)
                        {
                            changeHappiness(-2, true);
                        }

                    }
                    else
                    {
                        if (Random.Range(0, 10) > 4)
                        {
                            changeHappiness(-2, true);
                        }
                        else if (Random.Range(0, 10) < 5)
                        {
                            changeHappiness(-1, true);
                        }
                    }

                }
                else
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) > 0)
                    {
                        if (Random.Range(0, 11) > 6)
                        {
                            changeHappiness(-3, true);
                        }
                    }
                    else
                    {
                        changeHappiness(-3, true);
                    }
                }
            }
        }

        // Hunger drains less as it gets lower: 10, then 8 below 55, 7 below 30 and 6 below 15.
        // ARTIST while busking and BENCH_WARMER on a bench replace the amount instead of adjusting
        // it. Example: hunger 40 with GOURMAND gives 8 + 2 = 10. Being sick with pep drink days
        // left adds 15 - 9 = 6 more.
        int hungerAmount = 10;

        if (hunger < 55)
        {
            hungerAmount = 8;
        }
        if (hunger < 30)
        {
            hungerAmount = 7;
        }
        if (hunger < 15)
        {
            hungerAmount = 6;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.GOURMAND))
        {
            hungerAmount += 2;
        }

        if (isBusking && GameManager.theGameManager.HasPerk(GameManager.thePerks.ARTIST))
        {
            hungerAmount = 7;
        }

        if (isOnBench && GameManager.theGameManager.HasPerk(GameManager.thePerks.BENCH_WARMER))
        {
            hungerAmount = 6;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
        {
            hungerAmount--;
        }

        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.ABSTAINER) && !GameManager.theGameManager.hasEatenToday )
        {
            hungerAmount -= 2;
        }

        // The counter runs 1, 2, then resets, so the dog loses 12 (9 with a collar) on every
        // second hunger cycle.
        if (GameManager.theGameManager.hasDog == 1)
        {
            dogHungerCount++;
            if (dogHungerCount > 1)
            {
                dogHungerCount = 0;

                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.DOG_COLLAR) > 0)
                {
                    changeDogHunger(-9);
                }
                else
                {
                    changeDogHunger(-12);
                }

                if (dogHunger < 15)
                {
                    if (!dogHungerRemindDone)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DOG_HUNGRY, string.Empty);
                        dogHungerRemindDone = true;
                    }
                }
                else
                {
                    dogHungerRemindDone = false;
                }
            }
        }

        // Range(0, 2) gives 0 or 1, so SURVIVOR above 90 happiness skips one point about half the
        // time.
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.SURVIVOR] == true && happiness > 90)
        {
            hungerAmount = hungerAmount - UnityEngine.Random.Range(0, 2);
        }



        if (isSick)
        {
            hungerAmount += 15;
            if (GameManager.theGameManager.pepDrinkDays > 0)
            {
                hungerAmount -= 9;
            }

            if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
            {
                hungerAmount += 10;
            }

            if (ProgressionManager.instance.currentRealityLevel > 2)
            {
                hungerAmount += 6;
            }
        }


        changeHunger(-hungerAmount);

        // Starvation is charged as a happiness loss on each cycle that ends with hunger below 1.
        if (hunger < 1)
        {
            if (happiness > 50 && GameManager.theGameManager.HasPerk(GameManager.thePerks.WILLPOWER))
            {
                changeHappiness(-2, true);
            }
            else if (GameManager.theGameManager.HasPerk(GameManager.thePerks.GOURMAND))
            {
                changeHappiness(-2, true);
            }
            else
            {
                changeHappiness(-3, true);
            }
        }


        // Stores the new handle so that DoChangeHunger and later code restart this cycle and not
        // one that has already finished.
        theHungerCoroutine = StartCoroutine("hungerTimer");
    }


    /// <summary>
    /// One hygiene cycle of 37 counted seconds plus one. Periods needing handling take 11 off, and
    /// FASTIDIOUS adds 7. Unlike hungerTimer, job and study popups do not hold this count at any
    /// time speed. Deodorant or rain skip the loss. Example: -12 with socks and underwear is -8, in
    /// the park -11, during a job popup -9, and with a headband -6.
    /// </summary>
    IEnumerator hygieneTimer()
    {
        int hours = 37;

        if (GameManager.theGameManager.periodNeedsHandling)
        {
            hours -= 11;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.FASTIDIOUS))
        {
            hours += 7;
        }

        WaitForSeconds theWaitSeconds = new WaitForSeconds(1); //cache this so we don't recreate it every frame

        for (int x = 0; x < hours + 1; x++)
        {
            while (BuildingMenu.isShowing || (Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB && Popup.thePopup.theType != Popup.POPUP_TYPES.STUDY)
                   || BarMenu.isShowing || ToiletMenu.isShowing || LibraryMenu.isShowing || (Popup.thePopup.interrupted && Popup.isShowing) || VendorMenu.isShowing 
                   || SyndicateManager.isShowing || PayphoneMenu.isShowing || HouseMenu.isShowing || ClinicMenu.isShowing || BankMenu.isShowing ||
                   LaundretteMenu.isShowing || ShelterMenu.isShowing || SubwayMenu.isShowing || PoliceMenu.isShowing || ParkMenu.isShowing || (JobsMenu.isShowing && (!Popup.isShowing || (Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB)))
                   || TrashMenu.isShowing || NightEvent.isShowing || PauseMenu.isShowing || isInBar || isInLibrary)
            {
                yield return null;
            }

            yield return theWaitSeconds;
        }

        if (Tramp.hasDeoderant == false)
        {
            if (!TimeManager.isRaining)
            {
                int hygieneChange = -12;
                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.FRESH_SOCKS) > 0)
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.UNDERWEAR) > 0)
                    {
                        hygieneChange += 1;
                    }

                    hygieneChange += 3;
                }

                if (isInPark)
                {
                    hygieneChange = hygieneChange - 3;
                }

                if (Popup.isShowing && Popup.thePopup.theType == Popup.POPUP_TYPES.JOB)
                {
                    hygieneChange += 2;

                }

                if (Popup.isShowing)
                {
                    if (Popup.thePopup.theType == Popup.POPUP_TYPES.JOB || Popup.thePopup.theType == Popup.POPUP_TYPES.STUDY)
                    {
                        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.HEADBAND) > 0)
                        {
                            hygieneChange += 3;
                        }
                    }
                }

                // This goes through changeHygiene, so sanitizer charges can absorb the loss.
                changeHygiene(hygieneChange);
            }
        }

        UpdateText();
        StartCoroutine("hygieneTimer");
    }

    /// <summary>
    /// Adjusts the happiness change through perks, maladies and the current mood in a fixed order,
    /// then animates it. Worked example with x = -5 after day 1: DOPAMINE_DISORDER gives -7,
    /// DRUGS_BROKEN doubles it to -14, happiness at or below 35 eases it to -12, and at or below 19
    /// it is capped at -6. Integer maths truncates: DRUGS_EMPTY turns +5 into +2, and a manic 1.3×
    /// turns -3 into -3.
    /// </summary>
    public void changeHappiness(int x, Boolean visible = false, float textDelay = 0)
    {
        // During the first day, every loss of 2 or more is eased by one point.
        if (x < -1 && GameManager.theGameManager.dayCount < 2)
        {
            x++;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER) && x < -2)
        {
            x -= 2;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_BROKEN) && x < 0)
        {
            x *= 2;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_EMPTY) && x > 1)
        {
            x /= 2;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR) && isManic)
        {
            x = (int)(x * 1.3f);
        }

        if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_HEADACHES) && !theTramp.isDrunk && x < 0)
        {
            x--;
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_STRESSED) && x > 0)
        {
            x -= 2;
        }

        if (happiness <= 35)
        {
            if (x < -4)
            {
                x += 2;
            }
            else if (x < -1)
            {
                x++;
            }
        }

        if (happiness <= 19)
        {
            if (x < -6)
            {
                x = -6;
            }
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SCRUFFY) && hygiene < 1 && x < 0)
        {
            x = (int)(x * 0.5f);
            if(x > -1)
            {
                x = -1;
            }
        }

        if (LibraryMenu.instance)
        {
            if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.IDEALISM && x == 1)
            {
                x++;
            }

            if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.REALISM && x == -1)
            {
                x++;
            }
        }

        // Only losses are added to the lifetime total. Any gain cancels a pending DoDeath check.
        if (x < 0)
        {
            GameManager.theGameManager.totalHappinessLost += -x;
        }
        else if (x > 0)
        {
            StopCoroutine("DoDeath");
        }

        // If an earlier change is still animating, happiness jumps to that change's target and the
        // animation stops, so two quick changes add up instead of one overwriting the other.
        if (currentTargetHappiness != -100)
        {
            this.happiness = currentTargetHappiness;
            StopCoroutine(theCurrentHappinessCoroutine);
        }

        // The floating number shows x after the adjustments above. The DOG and LOVE tweaks applied
        // inside DoChangeHappiness are not included.
        if (visible)
        {
            if (x != 0)
            {
                if (x < 0)
                {
                    FloatingTextManager.instance.CreateFloatingTextWithIcon("" + x, theTramp.transform.position, FLOATING_ICON_TYPES.SAD, textDelay);
                }
                else
                {
                    FloatingTextManager.instance.CreateFloatingTextWithIcon("+" + x, theTramp.transform.position, FLOATING_ICON_TYPES.HAPPINESS, textDelay);
                }
            }
        }

        // Only the lower bound is applied here; the 100 cap is applied frame by frame in the
        // coroutine.
        currentTargetHappiness = happiness + x;
        if (currentTargetHappiness < 0)
        {
            currentTargetHappiness = 0;
        }

        theCurrentHappinessCoroutine = StartCoroutine(DoChangeHappiness(x));
    }


    /// <summary>
    /// Tints the bar green or red, then lerps happiness toward the target with t rising by a third
    /// of a second each frame, so the change settles over about three seconds. Dropping below zero
    /// clamps to 0 and stops early. The low-happiness popup shows once below 10 and is armed again
    /// above 20. Death is only asked for after the colour has faded back and the pending target is
    /// cleared.
    /// </summary>
    public IEnumerator DoChangeHappiness(int x)
    {
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.DOG] == true && x < -4)
        {
            x++;
        }
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.LOVE] == true && x > 2)
        {
            x++;
        }

        if (x > 0)
        {
            happinessBarImage.color = new Color(0.1f, 1f, 0.1f, happinessBarImage.color.a);
        }
        else if (x != 0)
        {
            happinessBarImage.color = new Color(1f, 0.1f, 0.1f, happinessBarImage.color.a);
        }

        float targetHappiness = happiness + x;

        float currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            happiness = Mathf.Lerp(happiness, targetHappiness, currentLerpValue);
            // Saturation is not touched during the first second after a scene load.
            if(Time.timeSinceLevelLoad > 1)
            {
                SaturationController.instance.SetSaturation();
            }
            if (happiness > 100)
            {
                happiness = 100;
            }
            if (happiness < 0)
            {
                happiness = 0;
                happinessBarImage.fillAmount = happiness / 100;

                UpdateText();
                break;
            }

            happinessBarImage.fillAmount = happiness / 100;

            UpdateText();
            currentLerpValue += Time.deltaTime / 3;
            yield return null;
        }

        if (happiness < 10 && !Popup.lowHappinessDone)
        {
            if (Popup.thePopup)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.LOW_HAPPINESS, string.Empty);
                Popup.lowHappinessDone = true;
            }
        }

        if (happiness > 20)
        {
            if (Popup.lowHappinessDone)
            {
                Popup.lowHappinessDone = false;
            }
        }

        currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            happinessBarImage.color = Color.Lerp(happinessBarImage.color, startHungerColor, currentLerpValue);
            currentLerpValue += Time.deltaTime * 3;
            yield return null;
        }

        currentTargetHappiness = -100;

        if (happiness <= 0)
        {
            Death();
        }

        happinessBarImage.color = startHungerColor;

        UpdateText();
    }

    /// <summary>
    /// Applies one busking input to the score. PERFORMER adds 2, ENCORED takes 1 off, and
    /// CROWD_PLEASER adds a quarter of the watchers, at most 2. Example: a pick hit of 4 with
    /// PERFORMER and 9 watchers gives 4 + 2 + 2 = 8. Passing 100 resets the score to 0 with no
    /// carry-over, raises the multiplier and pays money.
    /// </summary>
    public void changebusking(int x)
    {
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.PERFORMER] == true && x > 0)
        {
            x = x + 2;
        }

        if (x > 0 && GameManager.theGameManager.HasPerk(GameManager.thePerks.ENCORED))
        {
            x--;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CROWD_PLEASER) && x > 0)
        {
            int wow = (int)(Person.buskingWatchers * 0.25f);
            if (wow > 2)
            {
                wow = 2;
            }
            x += wow;
        }

        if (x > 0)
        {
            buskerCounter++;
        }

        buskingScore = buskingScore + x;

        if (buskingScore > 100)
        {
            buskingScore = 0;

            // The multiplier cap is 4, 5 with TALENTED, 6 with ENCORED, and 7 with both. The
            // MUSICIAN happiness roll only fires on the step that reaches the cap.
            int maxMultiply = 4;

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.TALENTED))
            {
                maxMultiply++;
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.ENCORED))
            {
                maxMultiply += 2;
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MUSICIAN) && buskingMultiplier == maxMultiply - 1 && Random.Range(0, 10) < 6)
            {
                changeHappiness(1);
            }

            buskingMultiplier++;
            if (buskingMultiplier > maxMultiply)
            {
                buskingMultiplier = maxMultiply;
            }

            // The payout is a base of 0.16 to 0.25, times the multiplier, times 0.65 outside rush
            // hour or 1.2 during it. Example: 0.2 at multiplier 3 pays 0.39, or 0.72 in rush hour.
            float moneyGiven = UnityEngine.Random.Range(0.16f, 0.25f);

            if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.AMATEUR] == true)
            {
                moneyGiven = moneyGiven + UnityEngine.Random.Range(0.06f, 0.095f);
            }

            if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.MUSIC_THEORY)
            {
                moneyGiven *= 1.2f;
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SHOW_OFF))
            {
                moneyGiven *= 1.2f;
            }

            float timeBonus = 0.65f;
            if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.PM_RUSHHOUR)
            {
                timeBonus = 1.2f;
            }

            FloatingTextManager.instance.CreateFloatingText("+ £" + ((moneyGiven * buskingMultiplier) * timeBonus).ToString("F2"), transform.position);
            giveCash((moneyGiven * buskingMultiplier) * timeBonus);

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.JOE_SPECIAL) && Random.value > 0.6f)
            {
                theTramp.changeHappiness(1);
            }
        }

        // Drops such as the -100 from noteMissed end here at 0.
        if (buskingScore < 0)
        {
            buskingScore = 0;
        }

        if (!theBuskingBarImage)
        {
            theBuskingBarImage = buskingBar.GetComponent<UI_Image>();
        }

        // The bar is tinted green for gains and red for zero or losses.
        theBuskingBarImage.fillAmount = buskingScore / 100;

        if (x > 0)
        {
            theBuskingBarImage.color = new Color(0.1f, 1f, 0.1f, theBuskingBarImage.color.a);
        }
        else
        {
            theBuskingBarImage.color = new Color(1f, 0.1f, 0.1f, theBuskingBarImage.color.a);
        }

        buskingMultiText.text = "X " + buskingMultiplier;

        UpdateText();
    }

    /// <summary>
    /// Any gain above 1 counts as eating: it plays the eat sound, marks the day as eaten after the
    /// dawn hour, and gives survival perk progress when eating while below 25. The pending-target
    /// handling matches changeHappiness.
    /// </summary>
    public void changeHunger(int x)
    {
        if (x > 1)
        {
            //this means we have eaten
            MusicManager.theMusicManager.Eat();

            if (TimeManager.hours > TimeManager.theTimeManager.dawnHour)
            {
                GameManager.theGameManager.hasEatenToday = true;
            }

            if (hunger < 25)
            {
                PerkManager.instance.IncreaseSurvival(Random.Range(1, 3));
            }
        }

        if (currentTargetHunger != -100)
        {
            this.hunger = currentTargetHunger;
            StopCoroutine(theCurrentHungerCoroutine);
        }

        currentTargetHunger = hunger + x;
        if (currentTargetHunger < 0)
        {
            currentTargetHunger = 0;
        }

        theCurrentHungerCoroutine = StartCoroutine(DoChangeHunger(x));
    }

    /// <summary>
    /// Adds the SHELTERED and FORAGER meal bonuses, then eases hunger over about three seconds and
    /// fades the bar colour back. eatingTrash is cleared after every hunger change, so it only
    /// affects the change in progress.
    /// </summary>
    public IEnumerator DoChangeHunger(int x)
    {
        if (isInShelter && GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.SHELTERED] == true && x > 0)
        {
            x = x + 8;
        }

        if (eatingTrash && GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.FORAGER] == true && x > 0)
        {
            x = x + 3;
        }

        if (x > 0)
            hungerBarImage.color = new Color(0.1f, 1f, 0.1f, hungerBarImage.color.a);
        else if (x != 0)
            hungerBarImage.color = new Color(1f, 0.1f, 0.1f, hungerBarImage.color.a);
        float targetHunger = hunger + x;

        float currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            hunger = Mathf.Lerp(hunger, targetHunger, currentLerpValue);

            if (hunger > 100)
            {
                hunger = 100;
            }

            if (hunger < 0)
            {
                hunger = 0;
            }

            hungerBarImage.fillAmount = hunger / 100;
            UpdateText();
            currentLerpValue += Time.deltaTime / 3;
            yield return null;
        }

        currentTargetHunger = -100;

        currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            hungerBarImage.color = Color.Lerp(hungerBarImage.color, startHungerColor, currentLerpValue);
            currentLerpValue += Time.deltaTime * 3;
            yield return null;
        }

        hungerBarImage.color = startHungerColor;
        eatingTrash = false;

        // Once startTimer has run, every finished hunger change restarts the hunger countdown.
        // That includes the drain that hungerTimer applies itself and the walking drains, so
        // eating or walking pushes the next periodic drain back to a full cycle.
        if (theHungerCoroutine != null)
        {
            StopCoroutine(theHungerCoroutine);
            theHungerCoroutine = StartCoroutine("hungerTimer");
        }


        UpdateText();
    }

    /// <summary>
    /// A gain while hygiene is below 70 is counted, and after the first 5 seconds of a scene it
    /// gives street perk progress. Sanitizer charges then cancel losses one at a time: with 2
    /// charges, a -12 from hygieneTimer is dropped and 1 charge remains. A change of exactly -13 is
    /// never absorbed.
    /// </summary>
    public void changeHygiene(int x)
    {
        if (x > 0 && hygiene < 70)
        {
            hygieneIncreaseCount++;

            if (Time.timeSinceLevelLoad > 5)
            {
                PerkManager.instance.IncreaseStreet(Random.Range(1, 3));
            }
        }

        if (x != -13)
        {
            if (sanitizerCountRemaining > 0 && x < 0)
            {
                sanitizerCountRemaining--;
                return;
            }
        }

        if (currentTargetHygiene != -100)
        {
            this.hygiene = currentTargetHygiene;
            StopCoroutine(theCurrentHygieneCoroutine);
        }

        currentTargetHygiene = hygiene + x;
        if (currentTargetHygiene < 0)
        {
            currentTargetHygiene = 0;
        }

        theCurrentHygieneCoroutine = StartCoroutine(DoChangeHygiene(x));
    }

    /// <summary>
    /// Eases hygiene toward the target like the other stats. DIRTY_CLOTHES lowers both the target
    /// and the running cap to 50, while the fill still divides by 100, so the bar tops out at half.
    /// </summary>
    public IEnumerator DoChangeHygiene(int x)
    {
        if (x > 0)
        {
            hygieneBarImage.color = new Color(0.1f, 1f, 0.1f, hygieneBarImage.color.a);
        }
        else if (x != 0)
        {
            hygieneBarImage.color = new Color(1f, 0.1f, 0.1f, hygieneBarImage.color.a);
        }

        float targetHygiene = hygiene + x;
        float theMax = 100;

        if(MaladyManager.instance.HasMalady(MaladyTypes.DIRTY_CLOTHES))
        {
            if(targetHygiene > 50)
            {
                targetHygiene = 50;
            }
            theMax = 50;
        }

        float currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            hygiene = Mathf.Lerp(hygiene, targetHygiene, currentLerpValue);

            if (hygiene > theMax)
            {
                hygiene = theMax;
            }

            if (hygiene < 0)
            {
                hygiene = 0;
            }

            hygieneBarImage.fillAmount = hygiene / 100;
            UpdateText();
            currentLerpValue += Time.deltaTime / 3;
            yield return null;
        }

        currentLerpValue = 0;

        while (currentLerpValue < 1)
        {
            hygieneBarImage.color = Color.Lerp(hygieneBarImage.color, startHungerColor, currentLerpValue);
            currentLerpValue += Time.deltaTime * 3;
            yield return null;
        }

        currentTargetHygiene = -100;
        hygieneBarImage.color = startHungerColor;

        StopCoroutine(fadeHygieneColour(startHungerColor));
        StartCoroutine(fadeHygieneColour(startHungerColor));

        UpdateText();
    }

    /// <summary>
    /// Sets the scale from facingRight and puts the character back on the ground line at y -1.04,
    /// except on the train.
    /// </summary>
    public void updateScale()
    {
        if (facingRight)
        {
            transform.localScale = new Vector3(2, 2, 1);
        }
        else
        {
            transform.localScale = new Vector3(-2, 2, 1);
        }

        if (!isInTrain)
        {
            transform.position = new Vector3(transform.position.x, -1.04f, transform.position.z);
        }
    }

    /// <summary>
    /// Redraws the cash label every 0.3 seconds by starting a fresh copy of itself.
    /// </summary>
    IEnumerator updateCashText()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.3f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        cashText.text = "£ " + cashAmount.ToString("F2");
        StartCoroutine(updateCashText());
    }

    private void UpdateCashTextDirectly()
    {
        cashText.text = "£ " + cashAmount.ToString("F2");
    }


    /// <summary>
    /// Labels show whole numbers by truncation, and anything below 1 shows as 0. The dog label
    /// shows 0 when there is no dog.
    /// </summary>
    private void UpdateText()
    {
        if (hunger < 1)
        {
            hungerText.text = "0";
        }
        else
        {
            hungerText.text = ((int)hunger).ToString();
        }

        if (happiness < 1)
        {
            happyText.text = "0";
        }
        else
        {
            happyText.text = ((int)happiness).ToString();
        }

        if (hygiene < 1)
        {
            hygieneText.text = "0";
        }
        else
        {
            hygieneText.text = ((int)hygiene).ToString();
        }

        if (crimeLevel < 1)
        {
            crimeText.text = "0";
        }
        else
        {
            crimeText.text = ((int)crimeLevel).ToString();
        }

        if (study < 1)
        {
            studyText.text = "0";
        }
        else
        {
            studyText.text = ((int)study).ToString();
        }

        if (homelessReputation < 1)
        {
            repText.text = "0";
        }
        else
        {
            repText.text = ((int)homelessReputation).ToString();
        }

        if (dogHunger > 0 && GameManager.theGameManager.hasDog == 1)
        {
            dogText.text = ((int)dogHunger).ToString();
        }
        else
        {
            dogText.text = "0";
        }
    }

    void Update()
    {
        // After 20:00 this runs on every frame. It ends paper selling, turns unsold papers into
        // trash when the inventory can take that much scrap (otherwise none), and removes the
        // papers. Once they are removed, later frames have nothing left to convert.
        if (TimeManager.hours > 20)
        {
            stopSellingPapers();

            dailyIssueCount = 0;
            int total = InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS);
            if (!InventoryManager.instance.CanAddScrap(total))
            {
                total = 0;
            }

            if (total > 0)
            {
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, total);
            }

            InventoryManager.instance.RemoveAllItemType(ITEM_TYPES.PAPERS);
        }

        // Runs on each frame while the clock reads minute 0 of the hour after dawn. It turns and
        // grounds the character, lets open shelter and park menus finish their night wait, gives
        // warmth after a shelter night, and clears the shelter flags.
        if (TimeManager.hours == TimeManager.theTimeManager.dawnHour + 1 && TimeManager.minutes == 0)
        {
            //orient myself
            if (facingRight)
            {
                transform.localScale = new Vector3(2, 2, 1);
            }
            else
            {
                transform.localScale = new Vector3(-2, 2, 1);
            }
            transform.position = new Vector3(transform.position.x, -1.04f, transform.position.z);
            if (ShelterMenu.isShowing && ShelterMenu.instance != null)
            {
                ShelterMenu.instance.StartCoroutine("nightWait");
            }

            if (ParkMenu.isShowing && ParkMenu.instance != null)
            {
                ParkMenu.instance.StartCoroutine("nightWait");
            }

            if (isInShelter)
            {
                SetWarmed();
            }

            isInWomenShelter = false;
            isInShelter = false;
        }

        // Editor-only shortcut: Space switches between normal speed and 20× speed.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (Time.timeScale > 1)
                {
                    Time.timeScale = 1;
                }
                else
                {
                    Time.timeScale = 20;
                }
            }
        }

        // Movement is refused at night, before the hour after dawn, during any listed menu or
        // popup, while busking, or while locked. A walking animation is switched to idle so the
        // character does not walk in place.
        if (TimeManager.hours > 20 || SyndicateManager.isShowing ||
            PayphoneMenu.instance.callInProgress
            || TimeManager.hours < TimeManager.theTimeManager.dawnHour + 1 || PayphoneMenu.isShowing || LaundretteMenu.isShowing || BankMenu.isShowing
            || SubwayMenu.isShowing || ParkMenu.isShowing || PoliceMenu.isShowing || ToiletMenu.isShowing || TrashMenu.isShowing || BuildingMenu.isShowing
            || VendorMenu.isShowing || Popup.isShowing || HouseMenu.isShowing || BarMenu.isShowing || LibraryMenu.isShowing || ClinicMenu.isShowing
            || ShelterMenu.isShowing || JobsMenu.isShowing || PauseMenu.isShowing || isBusking || !theTramp.canMove)
        {
            if (theAnimator.currentState == TheAnimator.animStates.STATE_WALK)
            {
                theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
            }
            return;
        }

        if (!canMove || PauseMenu.isShowing || PayphoneMenu.isShowing || TalkManager.isShowing)
        {
            return;
        }

        // On the train, input is ignored but updateMovement still runs.
        if (!isInTrain)
        {
            updateInput();
        }

        updateMovement();
    }

    /// <summary>
    /// Both fades are stopped first so that only one panel fade runs at a time. The same pattern is
    /// used in stopSellingPapers.
    /// </summary>
    public void startSellingPapers()
    {
        isSellingPapers = true;
        StopCoroutine("fadePapersMenu");
        StopCoroutine("fadePapersMenuOut");
        StartCoroutine("fadePapersMenu");
    }

    public void stopSellingPapers()
    {
        isSellingPapers = false;
        StopCoroutine("fadePapersMenu");
        StopCoroutine("fadePapersMenuOut");
        StartCoroutine("fadePapersMenuOut");
    }

    /// <summary>
    /// Hides both activity panels at once, with no fade.
    /// </summary>
    public void StopStuffFast()
    {
        papersGroup.alpha = 0;
        papersGroup.gameObject.SetActive(false);

        buskingGroup.alpha = 0;
        buskingGroup.gameObject.SetActive(false);
    }

    public void wash()
    {
        canMove = false;
        StopCoroutine("washTimer");
        StartCoroutine("washTimer");

        MusicManager.theMusicManager.Wash();
    }

    /// <summary>
    /// Plays the wash animation for 0.8 seconds, then refills hygiene (up to the cap in
    /// DoChangeHygiene). With soap, the periodic hygiene drain stops at the start of the wash and
    /// resumes 120 seconds after it ends. Calling wash again during that wait cancels the wait
    /// before the drain restarts.
    /// </summary>
    IEnumerator washTimer()
    {
        theAnimator.switchAnim(TheAnimator.animStates.STATE_WASH);

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SOAP) > 0)
        {
            StopCoroutine("hygieneTimer");
        }

        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.8f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;

        theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
        canMove = true;
        changeHygiene(100);

        if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SOAP) > 0)
        {
            theWaitSeconds = new WaitForSeconds(120);
            yield return theWaitSeconds;
            StartCoroutine("hygieneTimer");
        }
    }

    /// <summary>
    /// Restarting by name resets the hygiene countdown to a full cycle.
    /// </summary>
    public void RestartHygieneTimer()
    {
        StopCoroutine("hygieneTimer");
        StartCoroutine("hygieneTimer");
    }

    /// <summary>
    /// Camera.main follows 1.2 units above the character and keeps its own z. This is skipped while
    /// CamMover is active or movement is locked.
    /// </summary>
    void LateUpdate()
    {
        if (CamMover.activated || !canMove)
        {
            return;
        }

        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 1.2f, theCamera.transform.position.z);

        theCamera.transform.position = temp;
    }

    public void ShowPrisonEvent()
    {
        canMove = false;
        prisonEvent.SetActive(true);
    }

    /// <summary>
    /// Sets a move target from a click or the arrow/A–D keys. The mouse button depends on the
    /// pause-menu mouse mode, and clicks over UI elements are ignored. Clicks above y 130 in canvas
    /// space are dropped too.
    /// </summary>
    void updateInput()
    {
        if (Person.talkInitiated)
        {
            return;
        }

        Boolean mouseCheck = false;

        // Click to move
        if (EventSystem.current)
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (PauseMenu.theMouseMode == MouseMode.RightClick_To_Move)
                {
                    if (Input.GetMouseButtonDown(1) || Input.GetMouseButton(1))
                    {
                        mouseCheck = true;
                    }
                }
                else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
                {
                    mouseCheck = true;
                }
            }
        }

        if (EventSystem.current)
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                mouseCheck = false;
            }
        }

        if (mouseCheck)
        {
            Vector2 localClick;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(theUICanvas.transform as RectTransform, Input.mousePosition, theUICanvas.worldCamera, out localClick);
            if (localClick.y > 130)
            {
                return;
            }

            RaycastHit hit;
            Ray ray = orthoCam.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                // The target is pushed 0.5 past the clicked point in the direction of travel, so
                // the 0.25 arrival check stops just beyond the click. From x 0, a click at 5 gives
                // a target of 5.5, and walking stops at 5.25 or further.
                moveTarget = new Vector3(hit.point.x, transform.position.y, transform.position.z);

                if (moveTarget.x > transform.position.x)
                {
                    moveTarget = new Vector3(moveTarget.x + 0.5f, moveTarget.y, moveTarget.z);
                }
                else
                {
                    moveTarget = new Vector3(moveTarget.x - 0.5f, moveTarget.y, moveTarget.z);
                }

                isMoving = true;
            }
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            // Held keys move the target 1 unit ahead each frame, so walking goes on while the key
            // is down and stops within 0.25 after release.
            moveTarget = new Vector3(transform.position.x - 1.0f, transform.position.y, transform.position.z);
            isMoving = true;
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            moveTarget = new Vector3(transform.position.x + 1.0f, transform.position.y, transform.position.z);
            isMoving = true;
        }
    }

    /// <summary>
    /// At night this only sets the sleep animation. While walking, it drains hunger on a walking
    /// timer: -10 (-5 with CONSERVER), or -18/-9 with HAGGARD. Every second drain gives survival
    /// perk progress. It then moves along x with a speed built from the perk, item, weather and
    /// malady modifiers plus happiness.
    /// </summary>
    void updateMovement()
    {
        if (TimeManager.hours > 20)
        {
            theAnimator.currentState = TheAnimator.animStates.STATE_SLEEP;
        }
        else if (isMoving)
        {

            moveHungerTimer += Time.deltaTime * 0.1f;

            float hungerTime = 1.7f; //seconds before the tramp goes hungy (90 minutes game time)

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.POWER_WALKER))
            {
                hungerTime = 1.4f;
            }

            if (moveHungerTimer > hungerTime)
            {
                walkCount++;
                if (walkCount > 1)
                {
                    walkCount = 0;
                    if (Time.timeSinceLevelLoad > 5)
                    {
                        PerkManager.instance.IncreaseSurvival(Random.Range(3, 5));
                    }
                }

                if (MaladyManager.instance.HasMalady(MaladyTypes.HAGGARD))
                {
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONSERVER))
                    {
                        changeHunger(-9);
                    }
                    else
                    {
                        changeHunger(-18);
                    }
                }
                else
                {
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONSERVER))
                    {
                        changeHunger(-5);
                    }
                    else
                    {
                        changeHunger(-10);
                    }
                }

                moveHungerTimer = 0;
            }

            theAnimator.switchAnim(TheAnimator.animStates.STATE_WALK);
            if (Vector3.Distance(this.gameObject.transform.position, moveTarget) > 0.25)
            {

                // perkBuff is the sum of speed modifiers in units per second and can be negative.
                // Example: TRAVELLER 0.25 plus new shoes 0.35, in winter unwarmed -0.60, gives 0.
                float perkBuff = 0;
                if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.EXPLORER] == true && hunger > 80)
                {
                    perkBuff += 0.45f;
                }

                if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.TRAVELLER] == true)
                {
                    perkBuff += 0.25f;
                }

                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.NEWSHOES) > 0)
                {
                    perkBuff = perkBuff + 0.35f;
                }

                if (MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR) && isManic)
                {
                    perkBuff = perkBuff + 0.15f;
                }

                if (MaladyManager.instance.HasMalady(MaladyTypes.INJURED))
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.CANE) > 0)
                    {
                        perkBuff -= 0.3f;
                    }
                    else
                    {
                        perkBuff -= 0.65f;
                    }
                }

                if (GameManager.theGameManager.isWinter && !isWarmed)
                {
                    float secondBuff = 0.0f;

                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STRONG_LEGS))
                    {
                        secondBuff = 0.28f;
                    }

                    perkBuff = perkBuff - 0.60f + secondBuff;
                }

                if (TimeManager.isRaining)
                {
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STRONG_LEGS))
                    {
                        perkBuff = perkBuff - 0.15f;
                    }
                    else
                    {
                        perkBuff = perkBuff - 0.35f;
                    }
                }

                if (TimeManager.isRaining || GameManager.theGameManager.isWinter)
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WATERPROOF_TROUSERS) > 0)
                    {
                        perkBuff += 0.2f;
                    }
                }

                if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
                {
                    perkBuff -= 0.3f;
                }

                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.POWER_WALKER))
                {
                    perkBuff += 0.33f;
                }

                // Each frame nudges animation speed by perkBuff × 0.00019, clamped between 0.038
                // and 0.06. A positive buff drifts it toward 0.038 over many frames, and a
                // negative one toward 0.06.
                theAnimator.animationSpeed = theAnimator.animationSpeed - (perkBuff * 0.00019f);
                if (theAnimator.animationSpeed > 0.06f)
                {
                    theAnimator.animationSpeed = 0.06f;
                }

                if (theAnimator.animationSpeed < 0.038f)
                {
                    theAnimator.animationSpeed = 0.038f;
                }

                // Happiness adds 0 to 1 unit per second; DETERMINED keeps this at 0.7 or more.
                // Example: happiness 50 without DETERMINED adds 0.5 to moveSpeed + walkSpeedBuff +
                // perkBuff.
                float happinessSpeedBonus = happiness / 100;

                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.DETERMINED))
                {
                    float min = 0.7f;
                    if (min > happinessSpeedBonus)
                    {
                        happinessSpeedBonus = min;
                    }
                }

                if (transform.position.x < moveTarget.x)
                {
                    transform.position = new Vector3(transform.position.x + (Time.deltaTime * (moveSpeed + walkSpeedBuff + perkBuff + happinessSpeedBonus)), transform.position.y, transform.position.z);

                    if (!facingRight)
                    {
                        flip();
                    }
                }
                else
                {
                    transform.position = new Vector3(transform.position.x - (Time.deltaTime * (moveSpeed + walkSpeedBuff + perkBuff + happinessSpeedBonus)), transform.position.y, transform.position.z);

                    if (facingRight)
                    {
                        flip();
                    }
                }
            }
            else
            {
                // On arrival the walking flag clears, the walk animation goes idle, and the
                // character turns toward lookTarget if one is set.
                isMoving = false;

                if (theAnimator.currentState == TheAnimator.animStates.STATE_WALK)
                {
                    theAnimator.switchAnim(TheAnimator.animStates.STATE_IDLE);
                }

                if (lookTarget)
                {
                    if (transform.position.x < lookTarget.transform.position.x && !facingRight)
                    {
                        flip();
                    }
                    else if (transform.position.x > lookTarget.transform.position.x && facingRight)
                    {
                        flip();
                    }
                }
            }
        }
        else
        {
            if (theAnimator.currentState == TheAnimator.animStates.STATE_WALK)
            {
                // A lingering walk state becomes idle unless it is winter without a coat and off
                // the train. In that case the next check turns it into the cold pose.
                if (!GameManager.theGameManager.isWinter || InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) > 0 || isInTrain)
                {
                    theAnimator.currentState = TheAnimator.animStates.STATE_IDLE;
                }
            }

            if (theAnimator.currentState == TheAnimator.animStates.STATE_WALK && GameManager.theGameManager.isWinter)
            {
                theAnimator.currentState = TheAnimator.animStates.STATE_COLD;
            }

            if (lookTarget)
            {
                if (transform.position.x < lookTarget.transform.position.x && !facingRight)
                {
                    flip();
                }
                else if (transform.position.x > lookTarget.transform.position.x && facingRight)
                {
                    flip();
                }
            }
        }
    }

    /// <summary>
    /// Speech bubbles sit 2.55 above the character and 12 units closer on z, so they draw in front.
    /// </summary>
    public void saySomething(string s)
    {
        Vector3 messageBubblePosition = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);
        MessageBubbleManager.instance.SaySomething(s, messageBubblePosition, false, true, true, gameObject);
    }

    /// <summary>
    /// Says an idle thought unless someone is talking or a bubble, popup, night event or pause is
    /// showing. Movement locks for 1.5 seconds. Index 0 keeps the starting line. Up to three
    /// rerolls avoid repeating the last index, and index 8 is rerolled in winter. Rain, after
    /// 17:00, hunger below 50 and happiness below 50 then replace some indices in that order, with
    /// the last match winning.
    /// </summary>
    public void miscSpeechWait()
    {
        if (Person.talkInitiated || Person.someoneIsTalking || !canMove || MessageBubble.isShowing || Popup.isShowing || NightEvent.isShowing || PauseMenu.isShowing)
        {
            return;
        }

        canMove = false;
        moveTarget = transform.position;

        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);

        int temper = UnityEngine.Random.Range(0, 11);
        if (temper == previousSpeech)
        {
            temper = UnityEngine.Random.Range(0, 10);
        }

        if (temper == previousSpeech)
        {
            temper = UnityEngine.Random.Range(0, 10);
        }

        if (temper == previousSpeech)
        {
            temper = UnityEngine.Random.Range(0, 10);
        }

        if (temper == 8 && GameManager.theGameManager.isWinter)
        {
            temper = UnityEngine.Random.Range(0, 10);
        }

        previousSpeech = temper;

        string whatToSay = "大家都对我视而不见……";

        switch (temper)
        {
            case 1:
                whatToSay = "我真不敢相信自己居然在乞讨……";
                break;

            case 2:
                whatToSay = "我这个样子有多久了……";
                break;

            case 3:
                whatToSay = "总有一天会好起来的。必须的。";
                break;
            case 4:
                whatToSay = "我好想家……";
                break;
            case 5:
                whatToSay = "……不知道现在还有没有人认得我。";
                break;
            case 6:
                whatToSay = "要是我爸妈看见我这个样子……";
                break;
            case 7:
                whatToSay = "我好想念睡在床上的感觉。";
                break;
            case 8:
                whatToSay = "我不敢去想在冬天这样的日子要怎么过。";
                break;
            case 9:
                whatToSay = "大家都对我视而不见……";
                break;
            case 10:
                whatToSay = "...Now what?";

                break;

        }

        if (TimeManager.isRaining)
        {

            switch (temper)
            {
                case 6:
                    whatToSay = "希望这场雨不要下得太久。";
                    break;
                case 7:
                    whatToSay = "我浑身都湿透了……就当做是冲凉了吧。";
                    break;
                case 8:
                    whatToSay = "买件新外套又要花不少钱……这狗日的鬼天气。";
                    break;
                case 9:
                    whatToSay = "唔……又下雨了。我讨厌下雨。";
                    break;
            }

        }

        if (TimeManager.hours > 17)
        {
            switch (temper)
            {
                case 3:
                    whatToSay = "我要再天黑前找个收容所。";
                    break;
                case 4:
                    whatToSay = "很快就要天黑了……";
                    break;
                case 5:
                    whatToSay = "我要找个地方过夜。";
                    break;
                case 6:
                    whatToSay = "我好累。我要找个地方休息。";
                    break;
            }
        }

        if (theTramp.hunger < 50)
        {
            switch (temper)
            {
                case 3:
                    whatToSay = "我好饿。";
                    break;
                case 4:
                    whatToSay = "我要赶紧找东西吃……";
                    break;
                case 5:
                    whatToSay = "该去找点东西吃了。";
                    break;
                case 6:
                    whatToSay = "不知道这附近有没有东西吃。";
                    break;
            }
        }

        if (theTramp.happiness < 50)
        {
            switch (temper)
            {
                case 3:
                    whatToSay = "没必要再坚持下去了。";
                    break;
                case 4:
                    whatToSay = "我的生活就像地狱。";
                    break;
                case 5:
                    whatToSay = "也许应该结束这一切……";
                    break;
                case 6:
                    whatToSay = "我不想再这样继续下去了。";
                    break;
            }
        }

        MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);
        // miscWait unlocks movement again after 1.5 seconds.
        StartCoroutine("miscWait");
    }

    IEnumerator miscWait()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(1.5f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        canMove = true;
    }

    /// <summary>
    /// Ends busking and any car break-in before the bedtime line, so neither carries into the
    /// night.
    /// </summary>
    public void DoEndDaySpeech()
    {
        if (isBusking)
        {
            stopBusking();
        }

        if (ParkedCarMenu.instance.isCurrentlyBreakingIn)
        {
            ParkedCarMenu.instance.Stop();
        }

        StopCoroutine("sleepSpeechWait");
        StartCoroutine("sleepSpeechWait");
    }

    /// <summary>
    /// Locks movement, waits 0.37 seconds, and says one of eight bedtime lines. Owning a tent gives
    /// a 4 in 10 chance of the tent line. Movement is not unlocked here.
    /// </summary>
    IEnumerator sleepSpeechWait()
    {
        Tramp.theTramp.canMove = false;
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.37f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);

        int temper = UnityEngine.Random.Range(0, 8);
        string whatToSay = "呼，该去睡觉了。";

        switch (temper)
        {
            case 1:
                whatToSay = "该找个地方睡觉了。";
                break;

            case 2:
                whatToSay = "该死，错过收容所宵禁时间了。";
                break;

            case 3:
                whatToSay = "我要找个地方休息。";
                break;
            case 4:
                whatToSay = "今天就这样了。该去找个睡觉的地方了。";
                break;
            case 5:
                whatToSay = "看样子今晚又要露宿街头了。";
                break;
            case 6:
                whatToSay = "我累死了，该去睡觉了。";
                break;
            case 7:
                whatToSay = "我好累啊……希望今晚别太冷。";
                break;
            default:
                whatToSay = "呼，该去睡觉了。";

                break;

        }

        if (UnityEngine.Random.Range(0, 10) < 4 && InventoryManager.instance.GetItemCount(ITEM_TYPES.TENT) > 0)
        {
            whatToSay = "又是一个冰冷的夜晚……至少我还有个帐篷。";
        }

        MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);
    }

    /// <summary>
    /// Says one of the thank-you lines; a roll of 0 falls through to the default line.
    /// </summary>
    public void SayThanks()
    {
        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);

        int temper = UnityEngine.Random.Range(0, 6);
        string whatToSay = "谢谢你。";

        switch (temper)
        {
            case 1:
                whatToSay = "谢谢你。";
                break;

            case 2:
                whatToSay = "谢谢！";
                break;

            case 3:
                whatToSay = "多谢了！";
                break;
            case 4:
                whatToSay = "谢谢。";
                break;
            case 5:
                whatToSay = "谢谢你，朋友！";
                break;
            default:
                whatToSay = "谢谢你。";

                break;

        }

        MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);
    }


    /// <summary>
    /// Greets the dog if nobody is talking, the character can move and no bubble is open. It stops
    /// walking, sets the dog's wagging flag, turns to face the dog, squats and says a line. After
    /// 1.3 seconds it clears wagging and lookTarget and unlocks movement.
    /// </summary>
    public IEnumerator helloDog()
    {
        if (Person.talkInitiated || !canMove || MessageBubble.isShowing)
        {
            yield break;
        }
        else
        {
            isMoving = false;
            lookTarget = Dog.theDog.gameObject;
            Dog.theDog.GetComponent<Animator>().SetBool("wagging", true);
            WaitForSeconds theWaitSeconds = new WaitForSeconds(0.45f); //cache this so we don't recreate it every frame
            yield return theWaitSeconds;

            Vector3 temp;
            temp = new Vector3(transform.position.x, transform.position.y + 2.4f, transform.position.z - 12);
            canMove = false;

            if (transform.position.x < lookTarget.transform.position.x && !facingRight)
            {
                flip();
            }
            else if (transform.position.x > lookTarget.transform.position.x && facingRight)
            {
                flip();
            }

            theAnimator.switchAnim(TheAnimator.animStates.STATE_SQUAT);

            int temper = UnityEngine.Random.Range(0, 5);
            string whatToSay = "好孩子！";

            switch (temper)
            {
                case 1:
                    whatToSay = "你还好吗，小东西?";
                    break;

                case 2:
                    whatToSay = "你肚子饿吗，小宝贝?";
                    break;

                case 3:
                    whatToSay = "今天乖不乖啊?!";
                    break;
                case 4:
                    whatToSay = "来吧，我们去找点吃的！";
                    break;
                case 5:
                    whatToSay = "我没有吃的给你……";
                    break;
                default:
                    whatToSay = "好孩子！";

                    break;

            }

            MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);
            theWaitSeconds = new WaitForSeconds(1.3f); //cache this so we don't recreate it every frame
            yield return theWaitSeconds;
            Dog.theDog.GetComponent<Animator>().SetBool("wagging", false);
            lookTarget = null;
            canMove = true;
        }
    }


    /// <summary>
    /// The short 0.15-second lock shared by begging and paper selling.
    /// </summary>
    IEnumerator begWait()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.15f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        canMove = true;
    }

    /// <summary>
    /// Says a random selling line in place of a begging line and briefly locks movement.
    /// </summary>
    public void sellPaper()
    {
        isMoving = false;
        canMove = false;

        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);


        int temper = Random.Range(0, 7);
        string whatToSay = "卖日用品了！";

        switch (temper)
        {
            case 1:
                whatToSay = "买日用品吗?";
                break;

            case 2:
                whatToSay = "今天要买点日用品吗?";
                break;

            case 3:
                whatToSay = "卖日用品了！";
                break;
            case 4:
                whatToSay = "你好，要买一个吗?";
                break;
            case 5:
                whatToSay = "快来买日用品啊！";
                break;
            default:
                whatToSay = "卖日用品了！";

                break;

        }

        MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);

        StartCoroutine("begWait");
    }

    /// <summary>
    /// While selling papers, begging becomes a selling line. Otherwise it marks the day as begged
    /// and picks one of 33 lines, with two rerolls to avoid repeating the last index.
    /// </summary>
    public void beg()
    {

        if (isSellingPapers)
        {
            sellPaper();
            return;
        }

        beggedToday = true;
        isMoving = false;
        canMove = false;

        Vector3 temp;
        temp = new Vector3(transform.position.x, transform.position.y + 2.55f, transform.position.z - 12);

        int temper = UnityEngine.Random.Range(1, 34);

        if (temper == previousBegSpeech)
        {
            temper = UnityEngine.Random.Range(1, 34);
        }

        if (temper == previousBegSpeech)
        {
            temper = UnityEngine.Random.Range(1, 34);
        }

        previousBegSpeech = temper;

        string whatToSay = "";

        switch (temper)
        {
            case 1:
                whatToSay = "求求你……";
                break;

            case 2:
                whatToSay = "有零钱给吗?";
                break;

            case 3:
                whatToSay = "给点零钱吧?";
                break;
            case 4:
                whatToSay = "帮帮我吧……";
                break;
            case 5:
                whatToSay = "求求你，给点吧?";
                break;
            case 6:
                whatToSay = "能给我点零钱吗?";
                break;
            case 7:
                whatToSay = "我想要点零钱……";
                break;
            case 8:
                whatToSay = "哎，有零钱吗?";
                break;
            case 9:
                whatToSay = "我想买点吃的……";
                break;
            case 10:
                whatToSay = "能帮帮我吗?";
                break;
            case 11:
                whatToSay = "我想要些零钱……";
                break;
            case 12:
                whatToSay = "能多少给点吗?";
                break;
            case 13:
                whatToSay = "嗨，有没有零钱?";
                break;
            case 14:
                whatToSay = "我想要点零钱……";
                break;
            case 15:
                whatToSay = "就给点吧?";
                break;
            case 16:
                whatToSay = "可以帮帮我吗?";
                break;
            case 17:
                whatToSay = "你好……";
                break;
            case 18:
                whatToSay = "你好，能不能给点零钱?";
                break;
            case 19:
                whatToSay = "抱歉打扰你……";
                break;
            case 20:
                whatToSay = "帮帮我吧……";
                break;
            case 21:
                whatToSay = "能给我些钱吗?";
                break;
            case 22:
                whatToSay = "给我一点钱吧……";
                break;
            case 23:
                whatToSay = "嗨，能帮帮我吗?";
                break;
            case 24:
                whatToSay = "嗨，我想……";
                break;
            case 25:
                whatToSay = "我想要点零钱可以吗?";
                break;
            case 26:
                whatToSay = "求你了，帮帮我吧……";
                break;
            case 27:
                whatToSay = "能不能给点……";
                break;
            case 28:
                whatToSay = "能给点零钱吗?";
                break;
            case 29:
                whatToSay = "求你了，我好饿啊……";
                break;
            case 30:
                whatToSay = "求求你帮帮我……";
                break;
            case 31:
                whatToSay = "你能不能……?";
                break;
            case 32:
                whatToSay = "给点零钱好吗?我想要点钱买吃的。";
                break;
            case 33:
                whatToSay = "给点零钱好吗?";
                break;
            default:
                whatToSay = "求求你……";
                break;
        }

        MessageBubbleManager.instance.SaySomething(whatToSay, temp, false, true, true, gameObject);
        StartCoroutine("begWait");
    }

    /// <summary>
    /// Mirrors the character by negating the x scale, and mirrors any carried bubble object with
    /// it.
    /// </summary>
    void flip()
    {

        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

        if (attachedBubbleObject)
        {
            attachedBubbleObject.transform.localScale = new Vector3(-bubbleObjectScale.x, attachedBubbleObject.transform.localScale.y, attachedBubbleObject.transform.localScale.z);
        }

        facingRight = !facingRight;
    }

    /// <summary>
    /// Adds cash and clamps at zero, so spending more than is held leaves 0. Only positive amounts
    /// count toward the daily and lifetime earnings. The label flashes red for a loss and green
    /// otherwise (including 0), then fades back to white. Gains above 1.35 play the bigger money
    /// sound.
    /// </summary>
    public void giveCash(float amount)
    {
        cashAmount = cashAmount + amount;

        if (cashAmount < 0)
        {
            cashAmount = 0;
        }

        if (amount > 0)
        {

            dailyEarnedCash += amount;
            GameManager.totalCashEarned += amount;
        }

        if (amount < 0)
        {
            cashText.color = Color.red;
            StopCoroutine(fadeTextColour(Color.white));
            StartCoroutine(fadeTextColour(Color.white));
        }
        else
        {
            cashText.color = Color.green;
            StopCoroutine(fadeTextColour(Color.white));
            StartCoroutine(fadeTextColour(Color.white));
            if (amount > 1.35f)
            {
                MusicManager.theMusicManager.MoneySound(true);
            }
            else
            {
                MusicManager.theMusicManager.MoneySound(false);
            }
        }
    }


    /// <summary>
    /// Lerps from the label's current colour each frame with t rising by 1/16 per second, so most
    /// of the change happens early in the fade.
    /// </summary>
    public IEnumerator fadeTextColour(Color aValue)
    {

        float currentLerpValue = 0;

        Color currentValue;

        while (currentLerpValue < 1)
        {
            currentValue = Color.Lerp(cashText.color, aValue, currentLerpValue);
            cashText.color = currentValue;
            currentLerpValue += Time.deltaTime / 16;
            yield return null;
        }
    }

    /// <summary>
    /// These three fades wait one second, then blend the bar colour toward the given colour with t
    /// rising by 1/12 per second.
    /// </summary>
    public IEnumerator fadeHungerColour(Color aValue)
    {
        yield return new WaitForSeconds(1);
        float currentLerpValue = 0;
        Color currentValue;

        while (currentLerpValue < 1)
        {
            currentValue = Color.Lerp(hungerBar.GetComponent<UI_Image>().color, aValue, currentLerpValue);
            hungerBar.GetComponent<UI_Image>().color = currentValue;
            currentLerpValue += Time.deltaTime / 12;
            yield return null;
        }
    }

    public IEnumerator fadeHappinessColour(Color aValue)
    {
        yield return new WaitForSeconds(1);
        float currentLerpValue = 0;
        Color currentValue;

        while (currentLerpValue < 1)
        {
            currentValue = Color.Lerp(happinessBar.GetComponent<UI_Image>().color, aValue, currentLerpValue);
            happinessBar.GetComponent<UI_Image>().color = currentValue;
            currentLerpValue += Time.deltaTime / 12;
            yield return null;
        }
    }

    public IEnumerator fadeHygieneColour(Color aValue)
    {
        yield return new WaitForSeconds(1);
        float currentLerpValue = 0;
        Color currentValue;

        while (currentLerpValue < 1)
        {
            currentValue = Color.Lerp(hygieneBar.GetComponent<UI_Image>().color, aValue, currentLerpValue);
            hygieneBar.GetComponent<UI_Image>().color = currentValue;
            currentLerpValue += Time.deltaTime / 12;
            yield return null;
        }
    }



    /// <summary>
    /// Starts a busking session. It resets the score and multiplier, locks movement, shows an empty
    /// red bar, fades the panel in, starts the note spawner and switches to the guitar pose.
    /// </summary>
    public void startBusking()
    {
        isBusking = true;
        buskingMultiplier = 1;
        buskingScore = 0;
        canMove = false;

        if (!theBuskingBarImage)
        {
            theBuskingBarImage = buskingBar.GetComponent<UI_Image>();
        }

        theBuskingBarImage.fillAmount = buskingScore / 100;
        theBuskingBarImage.color = new Color(1f, 0.1f, 0.1f, theBuskingBarImage.color.a);

        buskingMultiText.text = "X " + buskingMultiplier;

        StopCoroutine("fadeBuskingMenuOut");
        StopCoroutine("fadeBuskingMenu");
        StartCoroutine("fadeBuskingMenu");
        StartCoroutine("addNote");

        theAnimator.switchAnim(TheAnimator.animStates.STATE_GUITAR);
    }

    /// <summary>
    /// Ends the session. It awards busking progress as 40% of the hits, truncated (12 hits give 4),
    /// stops every note in the scene, fades the panel out and stops the spawner.
    /// </summary>
    public void stopBusking()
    {
        isBusking = false;
        buskingMultiplier = 1;
        buskingScore = 0;
        canMove = true;
        theAudio.pitch = 1;

        PerkManager.instance.IncreaseBusking((int)(buskerCounter * 0.4f));
        buskerCounter = 0;

        MusicNote[] notes = FindObjectsOfType<MusicNote>();
        foreach (MusicNote theNote in notes)
        {
            theNote.stop();
        }

        StopCoroutine("fadeBuskingMenu");
        StopCoroutine("fadeBuskingMenuOut");
        StartCoroutine("fadeBuskingMenuOut");
        StopCoroutine("addNote");
    }

    /// <summary>
    /// Waits the interval chosen on the previous run, pauses while someone is talking, then picks
    /// the next interval, which gets shorter as the multiplier rises. STREET_BARD adds 0.15 seconds
    /// to it. A note is spawned within ±2.15 in x and 1.25 above the character, and the spawner
    /// repeats only while busking.
    /// </summary>
    IEnumerator addNote()
    {
        WaitForSeconds theWaitSeconds = new WaitForSeconds(timeTillNextNote); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;

        while (Person.someoneIsTalking)
        {
            theWaitSeconds = new WaitForSeconds(0.5f); //cache this so we don't recreate it every frame
            yield return theWaitSeconds;
        }

        switch (buskingMultiplier)
        {
            case 1:
                timeTillNextNote = Random.Range(0.6f, 1.05f);
                break;
            case 2:
                timeTillNextNote = Random.Range(0.45f, 0.9f);
                break;
            case 3:
                timeTillNextNote = Random.Range(0.3f, 0.65f);
                break;
            case 4:
                timeTillNextNote = Random.Range(0.2f, 0.5f);
                break;
            case 5:
                timeTillNextNote = Random.Range(0.2f, 0.45f);
                break;
            default:
                timeTillNextNote = Random.Range(0.18f, 0.4f);
                break;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STREET_BARD))
        {
            timeTillNextNote += 0.15f;
        }

        Vector3 noteOffset = new Vector3(transform.position.x + Random.Range(-2.15f, 2.15f), transform.position.y + 1.25f, transform.position.z);

        GameObject theMusicNote = Instantiate(theNote, noteOffset, Quaternion.identity);
        if (isBusking)
        {
            StartCoroutine("addNote");
        }
    }

    IEnumerator GuitarAnimPlay()
    {
        theAnimator.switchAnim(TheAnimator.animStates.STATE_GUITAR_PLAY);
        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.25f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;
        theAnimator.switchAnim(TheAnimator.animStates.STATE_GUITAR);
    }


    /// <summary>
    /// Plays a short strum and steps the pitch: 1 to 1.2 to 1.4, then 1 or 0.8; from 0.8 to 1.2 or
    /// 1.6; anything else back to 1. A hit is worth 3, or 4 with a guitar pick, plus 1 while the
    /// multiplier is below 2.
    /// </summary>
    public void NoteHit()
    {
        StopCoroutine("GuitarAnimPlay");
        StartCoroutine("GuitarAnimPlay");

        int rnd = UnityEngine.Random.Range(0, 10);

        if (lastPitch == 1)
        {
            theAudio.pitch = 1.2f;
        }
        else if (lastPitch == 1.2f)
        {
            theAudio.pitch = 1.4f;
        }
        else if (lastPitch == 1.4f)
        {
            if (rnd < 5)
            {
                theAudio.pitch = 1;
            }
            else
            {
                theAudio.pitch = 0.8f;
            }
        }
        else if (lastPitch == 0.8f)
        {
            if (rnd < 6)
            {
                theAudio.pitch = 1.2f;
            }
            else
            {
                theAudio.pitch = 1.6f;
            }
        }
        else
        {
            theAudio.pitch = 1;
        }
        lastPitch = theAudio.pitch;

        MusicManager.theMusicManager.DoGuitarSFX();

        int bonus = 0;
        if (buskingMultiplier < 2)
        {
            bonus = 1;
        }
        

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITARPICK) > 0)
        {
            changebusking(4 + bonus);
        }
        else
        {
            changebusking(3 + bonus);
        }
    }

    /// <summary>
    /// With IMPROVISOR, the first miss of each pair is forgiven. Otherwise the score drops to 0
    /// through changebusking(-100), the multiplier returns to 1 and an off-pitch strum plays.
    /// </summary>
    public void noteMissed()
    {
        noteMissedCount++;
        if (noteMissedCount < 2 && GameManager.theGameManager.HasPerk(GameManager.thePerks.IMPROVISOR))
        {
            return;
        }

        noteMissedCount = 0;
        changebusking(-100);
        buskingMultiplier = 1;

        int rnd = UnityEngine.Random.Range(0, 10);
        if (rnd < 5)
        {
            theAudio.pitch = 2.45f;
        }
        else if (rnd < 2)
        {
            theAudio.pitch = 0.52f;
        }
        else
        {
            theAudio.pitch = 0.66f;
        }

        theAudio.PlayOneShot(guitarSound);
    }

    /// <summary>
    /// The stop is delayed 0.08 seconds through Invoke, so a move target set during the current
    /// frame is still overwritten.
    /// </summary>
    public void StopMoving()
    {
        Invoke("DoStopNow", 0.08f);
    }

    void DoStopNow()
    {
        moveTarget = transform.position;
        isMoving = false;
        lookTarget = null;
    }

    /// <summary>
    /// The panel fades take about two seconds. The fade-in activates the panel first, and the
    /// fade-out deactivates it at the end.
    /// </summary>
    public IEnumerator fadeBuskingMenu()
    {
        float currentLerpValue = 0;
        buskingGroup.gameObject.SetActive(true);

        while (currentLerpValue < 1)
        {

            buskingGroup.alpha = Mathf.Lerp(buskingGroup.alpha, 1, currentLerpValue);
            currentLerpValue += Time.deltaTime / 2;
            yield return null;
        }
    }

    public IEnumerator fadeBuskingMenuOut()
    {
        float currentLerpValue = 0;

        while (currentLerpValue < 1)
        {

            buskingGroup.alpha = Mathf.Lerp(buskingGroup.alpha, 0, currentLerpValue);
            currentLerpValue += Time.deltaTime / 2;
            yield return null;
        }

        buskingGroup.gameObject.SetActive(false);
    }

    public IEnumerator fadePapersMenu()
    {
        float currentLerpValue = 0;
        papersGroup.gameObject.SetActive(true);

        while (currentLerpValue < 1)
        {

            papersGroup.alpha = Mathf.Lerp(papersGroup.alpha, 1, currentLerpValue);
            currentLerpValue += Time.deltaTime / 2;
            yield return null;
        }
    }

    public IEnumerator fadePapersMenuOut()
    {
        float currentLerpValue = 0;

        while (currentLerpValue < 1)
        {

            papersGroup.alpha = Mathf.Lerp(papersGroup.alpha, 0, currentLerpValue);
            currentLerpValue += Time.deltaTime / 2;
            yield return null;
        }

        papersGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarting by name keeps at most one death check running. A happiness gain stops it in
    /// changeHappiness.
    /// </summary>
    public void Death()
    {
        StopCoroutine("DoDeath");
        StartCoroutine("DoDeath");
    }


    /// <summary>
    /// Does nothing between 20:00 and 08:00. Otherwise it polls every 0.1 seconds outside buildings
    /// and popups until happiness is 0 or lower. It then stops time and movement, says a final
    /// line, plays the death music, resets the cursor (software cursor except on WebGL) and starts
    /// the fade to the next scene.
    /// </summary>
    IEnumerator DoDeath()
    {
        if (TimeManager.hours > 19 || TimeManager.hours < 8)
        {
            yield break;
        }

        WaitForSeconds theWaitSeconds = new WaitForSeconds(0.1f); //cache this so we don't recreate it every frame
        while (true)
        {
            while (GameManager.theGameManager.IsInBuilding() || DayLabourManager.isShowing || MessageBubble.isShowing || Popup.isShowing)
            {
                yield return null;
            }

            if (happiness <= 0)
            {
                Time.timeScale = 1f;
                TimeManager.theTimeManager.StopTime();
                StopMoving();
                canMove = false;
                theWaitSeconds = new WaitForSeconds(0.7f); //cache this so we don't recreate it every frame

                while (GameManager.theGameManager.IsInBuilding() || DayLabourManager.isShowing || MessageBubble.isShowing || Popup.isShowing)
                {
                    yield return null;
                }

                Vector3 temp;
                temp = new Vector3(transform.position.x, transform.position.y + 2.4f, transform.position.z - 12);

                int temper = UnityEngine.Random.Range(0, 5);

                switch (temper)
                {
                    case 1:
                        MessageBubbleManager.instance.SaySomething("我觉得……我觉得就这样吧。", temp, false, true, true, gameObject);
                        break;

                    case 2:
                        MessageBubbleManager.instance.SaySomething("我坚持不下去了……我的生活到此为止了。", temp, false, true, true, gameObject);
                        break;

                    case 3:
                        MessageBubbleManager.instance.SaySomething("可能……我就是这样的人。", temp, false, true, true, gameObject);
                        break;
                    default:
                        MessageBubbleManager.instance.SaySomething("我不想再这样下去了……", temp, false, true, true, gameObject);
                        break;
                }

                MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.DEATH, true, GameManager.MusicVolume, 0.05f);
                Time.timeScale = 1f;

                if (Application.platform == RuntimePlatform.WebGLPlayer)
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }
                else
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
                }
                StartCoroutine("FadeOverlay");
                StopCoroutine("DoDeath");

                break;
            }

            yield return theWaitSeconds;
        }
    }

    /// <summary>
    /// Waits 2 seconds, then fades the black overlay in and the UI out with t rising by 1/6 per
    /// second. Passing 0.9 snaps both to their end values, and scene index 2 is loaded.
    /// </summary>
    IEnumerator FadeOverlay()
    {
        CanvasGroup blackCanvas = GameObject.Find("BlackOverlay").GetComponent<CanvasGroup>();

        Time.timeScale = 1;

        WaitForSeconds theWaitSeconds = new WaitForSeconds(2f); //cache this so we don't recreate it every frame
        yield return theWaitSeconds;

        Time.timeScale = 1;
        float currentLerpValue = 0;

        while (currentLerpValue < 1)
        {
            blackCanvas.alpha = Mathf.Lerp(blackCanvas.alpha, 1, currentLerpValue);
            theUIGroup.alpha = Mathf.Lerp(theUIGroup.alpha, 0, currentLerpValue);

            if (currentLerpValue > 0.9f)
            {
                theUIGroup.alpha = 0f;
                blackCanvas.alpha = 1;
                break;
            }

            currentLerpValue += Time.deltaTime / 6;
            yield return null;
        }
        Time.timeScale = 1;

        SceneManager.LoadScene(2);

    }

    /// <summary>
    /// Stopping both zooms first means the latest request wins.
    /// </summary>
    public void DoZoom(Boolean zoomIn)
    {
        StopCoroutine("ZoomIn");
        StopCoroutine("ZoomOut");

        if (zoomIn)
        {
            StartCoroutine("ZoomIn");
        }
        else
        {
            StartCoroutine("ZoomOut");
        }
    }

    /// <summary>
    /// Eases the ortho size toward 2.7 in about 0.6 seconds; isZooming stays true meanwhile.
    /// </summary>
    IEnumerator ZoomIn()
    {
        float currentLerpValue = 0;
        isZooming = true;

        while (currentLerpValue < 1)
        {

            orthoCam.orthographicSize = Mathf.Lerp(orthoCam.orthographicSize, 2.7f, currentLerpValue);
            currentLerpValue += Time.deltaTime * 1.6f;
            yield return null;
        }
        isZooming = false;
    }

    /// <summary>
    /// Waits 0.4 seconds, then eases the ortho size back to 4 in about 0.4 seconds.
    /// </summary>
    IEnumerator ZoomOut()
    {
        isZooming = true;
        yield return new WaitForSeconds(0.4f);
        float currentLerpValue = 0;
        while (currentLerpValue < 1)
        {
            orthoCam.orthographicSize = Mathf.Lerp(orthoCam.orthographicSize, 4f, currentLerpValue);
            currentLerpValue += Time.deltaTime * 2.4f;
            yield return null;
        }
        isZooming = false;
    }

    /// <summary>
    /// A crime increase marks the day and resets the crime-free streak; OUTCAST adds 2. Shades give
    /// a 4 in 10 chance of capping a gain above 5 at 5. An increase that lands exactly on a
    /// multiple of 10 costs 2 happiness: 8 + 2 costs, 8 + 3 does not, and 95 + 10 does not, because
    /// the check runs before the cap to 100.
    /// </summary>
    public void changeCrime(float x)
    {
        if (x > 0)
        {
            if (MaladyManager.instance.HasMalady(MaladyTypes.OUTCAST))
            {
                x += 2;
            }

            GameManager.theGameManager.daysWithoutCrime = 0;
            hasCommittedCrimeToday = true;
        }

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SHADES) > 0 && x > 5)
        {
            if (UnityEngine.Random.value > 0.6f)
            {
                x = 5;
            }
        }

        crimeLevel += x;

        if (crimeLevel < 0)
        {
            crimeLevel = 0;
        }

        if (crimeLevel % 10 == 0 && crimeLevel != 0 && x > 0)
        {
            changeHappiness(-2);
        }

        if (crimeLevel > 100)
        {
            crimeLevel = 100;
        }

        crimeBarImage.fillAmount = crimeLevel / 100;

        UpdateText();

        // Shows the police warning once, the first time crime is above 50 after a change below 40.
        // This is skipped during an area move and in the first 2 seconds of a scene.
        if (crimeLevel > 50 && x < 40 && !policeWarningPopupDone && !GameManager.theGameManager.movingArea && Time.timeSinceLevelLoad > 2)
        {
            if (Popup.thePopup)
            {
                if (Popup.thePopup && Popup.thePopup.gameObject)
                {
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.POLICE_EYE, string.Empty);
                }
            }
            policeWarningPopupDone = true;
        }
    }

    /// <summary>
    /// Adds the change and clamps dog hunger to 0 to 100, then redraws its bar.
    /// </summary>
    public void changeDogHunger(float x)
    {
        dogHunger += x;

        if (dogHunger > 100)
        {
            dogHunger = 100;
        }

        if (dogHunger < 0)
        {
            dogHunger = 0;
        }

        DogBarImage.fillAmount = dogHunger / 100;

        UpdateText();
    }

    /// <summary>
    /// A gain above 2 counts as helping another homeless person, judged before bonuses. SOCIAL adds
    /// 2 to gains and OUTCAST adds 1, so +3 becomes +6. DYSFUNCTIONAL_PAST eases losses of 2 or
    /// more by one. The result is clamped to 0 to 100.
    /// </summary>
    public void changeReputation(float x)
    {
        if (x > 2)
        {
            GameManager.theGameManager.timesHelpedOtherHomeless++;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SOCIAL) && x > 0)
        {
            x = x + 2;
        }

        if (x > 0 && MaladyManager.instance.HasMalady(MaladyTypes.OUTCAST))
        {
            x++;
        }

        if (x < -1 && MaladyManager.instance.HasMalady(MaladyTypes.DYSFUNCTIONAL_PAST))
        {
            x++;
        }

        homelessReputation += x;

        if (homelessReputation > 100)
        {
            homelessReputation = 100;
        }

        if (homelessReputation < 0)
        {
            homelessReputation = 0;
        }

        reputationBarImage.fillAmount = homelessReputation / 100;

        UpdateText();
    }

    /// <summary>
    /// A positive change records the study day and counters, and after the first 5 seconds gives
    /// work/study perk progress based on the raw amount. TWO_ENDED_CANDLE multiplies by 1.6 at a
    /// cost of 2 happiness, and LEARNING_DIFFICULTIES halves. A positive result below 1 counts as
    /// 1, and the rest is truncated: 3 becomes 4.8, then 2.4, then +2.
    /// </summary>
    public void changeStudy(float x)
    {
        float oldStudyAmount = study;
        if (x > 0)
        {
            GameManager.theGameManager.hasStudiedToday = true;
            GameManager.theGameManager.daysSincelastStudy = 0;
            GameManager.theGameManager.totalStudyCount++;
            if (happiness < 50)
            {
                GameManager.theGameManager.totalStudyWhileSadCount++;
            }
            if (Time.timeSinceLevelLoad > 5)
            {
                if (x > 2)
                {
                    PerkManager.instance.IncreaseWorkStudy(Random.Range(9, 18));
                }
                else if (x > 0)
                {
                    PerkManager.instance.IncreaseWorkStudy(Random.Range(7, 12));
                }

                if (GameManager.theGameManager.totalStudyWhileSadCount > 1)
                {
                    PerkManager.instance.IncreaseWorkStudy(Random.Range(5, 10));
                    GameManager.theGameManager.totalStudyWhileSadCount = 0;
                }
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.AMBITION) && x > 2)
            {
                changeHappiness(1);
            }

            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.TWO_ENDED_CANDLE))
            {
                x = x * 1.6f;
                changeHappiness(-2);
            }

            if(MaladyManager.instance.HasMalady(MaladyTypes.LEARNING_DIFFICULTIES))
            {
                x = x / 2.0f;
            }
        }

        if (x > 0 && x < 1)
        {
            x = 1;
        }

        study += (int)x;
        if (study > 100)
        {
            study = 100;
        }

        if (study < 0)
        {
            study = 0;
        }

        // GOOD_MEMORY stops a loss from dropping study below 20 once it had reached 20.
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.GOOD_MEMORY))
        {
            if (oldStudyAmount >= 20 && x < 1 && study < 20)
            {
                study = 20;
            }
        }

        studyBarImage.fillAmount = study / 100;

        UpdateText();
    }

    /// <summary>
    /// Leaves a bench or sleep spot. It shows the reward popup if bench hours have built up, turns
    /// off the bench's sign and cup, returns to the saved bench x on the ground line, unlocks
    /// movement, fades the bench panel, slows time back if it was sped up, and turns pausing back
    /// on.
    /// </summary>
    public void StopBench()
    {
        if (isOnBench || theAnimator.currentState == TheAnimator.animStates.STATE_SLEEP)
        {
            if (theTramp.benchHours > 0)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.BENCH_REWARD, string.Empty);
            }

            if (Bench.currentUsingBench)
            {
                Bench.currentUsingBench.UseItems(false, false);
            }

            transform.position = new Vector3(previousBenchPosition.x, -1.04f, originalZPosition);
            theAnimator.switchAnim(TheAnimator.animStates.STATE_IDLE);
            isOnBench = false;
            canMove = true;
            theTramp.ToggleBenchCanvas(false);

            if (Time.timeScale != 1)
            {
                TimeManager.theTimeManager.SlowTime();
            }
            GameManager.theGameManager.TogglePauseOn();
        }
    }

    /// <summary>
    /// Turning the panel on sets the bench's sign and cup from the inventory and shows the panel at
    /// once. Turning it off fades it out over about half a second.
    /// </summary>
    public void ToggleBenchCanvas(Boolean turnOn)
    {
        StopCoroutine("FadeBenchCanvasOut");
        if (Bench.currentUsingBench)
        {
            if (turnOn)
            {
                Bench.currentUsingBench.UseItems(InventoryManager.instance.GetItemCount(ITEM_TYPES.BEGGING_SIGN) > 0,
                                                            InventoryManager.instance.GetItemCount(ITEM_TYPES.CUP) > 0);
            }
        }

        if (turnOn)
        {
            benchCanvas.alpha = 1;
            benchCanvas.interactable = true;
            benchCanvas.blocksRaycasts = true;
        }
        else
        {
            StartCoroutine("FadeBenchCanvasOut");
        }
    }

    IEnumerator FadeBenchCanvasOut()
    {
        float currentLerpValue = 0;

        while (currentLerpValue < 1)
        {
            benchCanvas.interactable = false;
            benchCanvas.blocksRaycasts = false;

            benchCanvas.alpha = Mathf.Lerp(benchCanvas.alpha, 0, currentLerpValue);
            currentLerpValue += Time.deltaTime * 2;
            yield return null;
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including the stat timers and any death check,
    /// before the white fade.
    /// </summary>
    public void DoEnding()
    {
        StopAllCoroutines();
        StartCoroutine("WhiteFade");
    }

    /// <summary>
    /// Fades the white overlay in over about four seconds, then loads scene index 3.
    /// </summary>
    IEnumerator WhiteFade()
    {
        float currentLerpValue = 0;

        while (currentLerpValue < 1)
        {
            whiteFaderCanvasGroup.alpha = Mathf.Lerp(0f, 1f, currentLerpValue);
            currentLerpValue += Time.deltaTime * 0.25f;
            yield return null;
        }

        SceneManager.LoadScene(3);
    }

    //delusions
    public void DelusionRefuse()
    {
        // Picks one of three refusal lines; a roll of 2 keeps the starting line.
        string u = "我不能进去……";
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                u = "不行。他们在看着呢。";
                break;
            case 1:
                u = "今天我不能再冒险进去了……";
                break;
        }
        saySomething(u);
    }

    /// <summary>
    /// Marks the delusion as set, and with about a 32% chance picks one of three avoidance
    /// delusions with equal odds and shows its popup. Otherwise it leaves NONE.
    /// </summary>
    public void DelusionEvent()
    {
        delusionSet = true;
        currentDelusion = DELUSION_TYPES.NONE;

        int delusionChance = UnityEngine.Random.Range(0, 3);
        if (UnityEngine.Random.value > 0.68f)
        {
            switch (delusionChance)
            {
                case 0:
                    currentDelusion = DELUSION_TYPES.WONT_USE_SHELTERS;
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DELUSION_NO_SHELTERS, string.Empty);
                    break;
                case 1:
                    currentDelusion = DELUSION_TYPES.WONT_USE_LIBRARIES;
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DELUSION_NO_LIBRARIES, string.Empty);
                    break;
                case 2:
                    currentDelusion = DELUSION_TYPES.WONT_USE_TOILETS;
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DELUSION_NO_TOILETS, string.Empty);
                    break;
            }
        }
        else
        {
            currentDelusion = DELUSION_TYPES.NONE;
        }
    }
}

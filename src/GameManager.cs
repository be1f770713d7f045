using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    private const int MAX_BILLBOARDS = 2;
    public const int MAX_SCENES = 100;
    public static GameManager theGameManager;                   // static reference so other scripts can access this one, as it's multiscene
    public enum GameStates
    {
        STATE_LOADING,
		STATE_PLAYING
	};
    public enum CHARACTER_CLASS
    {
        POVERTY,
        ABANDONED,
        VETERAN,
        MENTAL_ILLNESS,
        ADDICT
    }
    public GameStates currentState;

    private enum SceneTypes
    {
		TYPE_HOME,
		TYPE_EMPTY,
		TYPE_SHOP,
		TYPE_SHELTER,
		TYPE_ALLEY,
		TYPE_HOTEL,
		TYPE_JOBS,
		TYPE_CLINIC
	};
    public int resolutionSetting = 3;

    public static float rationerHungerMultiplier = 1.1f;
    public static float cheapFoodHungerMultiplier = 1.2f;
	public static int RESIDENCY_DAYS_REQUIRED = 5;
	public static int TOILET_CLOSE_HOUR = 20;
	public static int HelpingHomelessThreshold = 3;
    
    public static bool eatReminderOn = true;
    public static float SFXVolume = 1.0f;
    public static float MusicVolume = 0.32f;
    public static float MasterVolume = 1.0f;
    public static float speechBubbleMaxScale = .39f;            // maximum scale of a speech bubble (set as an option)
    public static bool statDetailsOn = true;                    // option
    public static bool canSwear = true;                         // option
    public RewardPopIcon theRewardPopIcon;       // when flagging perk and training events and such, we flash up RewardPopIcons
    public bool hasEatenToday = false;            // on the first eat of the day we reset the hasEaten var and "eatEvent"...
	public float beggingCashEarnedToday = 0.0f;
    public float cashAmount = 5.0f;
    public float hunger = 100;
    public float happiness = 100;
    public float hygiene = 100;
    public float dogHunger = 100;
    public Camera theUICam;
	public int mobileCredit = MobileMenu.MAX_CREDIT;
    public int currentSavedVeteranItem = 22;         // remembering and restoring the current item is important! 
    public GameObject busStop;                       // anchor for the bus Manager.
    private bool newIsShowing = false;		// the new icon is showing, they love a new icon on this game, yup
    public Image newImage;							// showing that you've got a new perk
    public bool didMoveToday = false;
    public Image pauseButton;								// the pausebutton near the tramp (FTL-style button)
    public Sprite pauseOnSprite;							// pause button on sprite
    public Sprite pauseOffSprite;							// pause button off sprite
    public bool syndicateAllowed = false;					// allowing interaction with syndicate relative to story plot
    public bool billTeachingAllowed = false;				// allowing interaction with bill relative to story plot
    public bool joeSupportAllowed = false;					// allowing interaction with joe relative to story plot
    public List<Transform> shopBuildings = new List<Transform>();					// store all shop buildings, co-ords used by take bus for getting on a bus and going somewhere
    public List<Transform> barBuildings = new List<Transform>();					// bar buildings
    public List<Transform> shelterBuildings = new List<Transform>();				// shelter buildings
    public List<Transform> clinicBuildings = new List<Transform>();					// clinic buildings
    public List<Transform> subwayBuildings = new List<Transform>();					// subway buildings
    public List<Transform> toiletBuildings = new List<Transform>();					// toilet buildings
    public List<Transform> libraryBuildings = new List<Transform>();				// library buildings
    public List<Transform> realEstateBuildings = new List<Transform>();				// real estate buildings
    public List<Transform> jobBuildings = new List<Transform>();					// job centre buildings
    public List<Transform> trashBuildings = new List<Transform>();					// trash menu buildings
    public List<Transform> bankBuildings = new List<Transform>();					// bank buildings
    public List<Transform> laundretteBuildings = new List<Transform>();				// laundrette buildings
    public List<Transform> parkBuildings = new List<Transform>();					// park buildings
    public List<Transform> policeBuildings = new List<Transform>();					// police buildings
    public List<Building> shelterBuildingBuildings = new List<Building>();			// store all shelter buildings, co-ords used by ShelterMenu to populated it's multiple shelter selection
	public List<Building> familyShelterBuildings = new List<Building>();			// store all family shelter buildings, co-ords used by ShelterMenu to populated it's multiple shelter selection
	public bool isFreshSave = true;													// if we're not loading a save, then we freshly initialise them all with a new game, otherwise we load... 
    public List<PayPhone> thePayPhones = new List<PayPhone>();						// we store every payphone in a list so we can do things like..."mobile credit"...
    public List<Bench> benches = new List<Bench>();									// we store all the 'benches'(sleeping areas)so we can initialise them on load from if they need initialising.
    public List<DayLabourBillboard> billboards = new List<DayLabourBillboard>();	// billboards to the 'day-hire' areas
    public List<RandomDecor> allTrash = new List<RandomDecor>();					// all the scrap on each act, lets us know which are inactive
	public List<Trash> allTrashCans = new List<Trash>();							// all trash cans for the current level
	public List<AnimatedDecor> allAnimatedDecor = new List<AnimatedDecor>();		// all the animated decorations we have, useful for turning on/off when in buildings, to lower draw call overhead
    private float theSavedHour = 7;													// store our time using player prefs so we get the same time across levels..
    public MaladyTypes savedMentalMaladyA = MaladyTypes.ADHD;						// player prefs store of malady types
    public MaladyTypes savedMentalMaladyB = MaladyTypes.ADHD;
    public bool nomadActive = true;													// enables the nomad perk, first go winter, then alive to see spring, this is "most" of the game... 

    public bool hasTakenDrugsToday;
    public int drugsTakenCount;
    public bool sceneHasLoaded;
    public bool usedLibraryToday;
    public bool shortStudyUsed;
    public bool hasWarmedToday;
    public bool periodNeedsHandling;
    public int timesHelpedOtherHomeless;
    public GameObject[] parkedCars;
    public GameObject theTreeParent;
    public bool usedTextbookToday;
    public bool usedNovelToday;
    public bool hasStudiedToday;
    public int daysSincelastStudy;
    public int daysSinceLastWinterChange;
    public int energyDrinkDays;
    public int pepDrinkDays;
    public int daysSinceLastClothingWash;
    public GameObject theBag;
    public GameObject theTramp;
    public GameObject thePartition;
    public GameObject lamp;
    public GameObject trash;
    public GameObject fountain;
    public GameObject bench;
    public GameObject treeForeground;
    public GameObject streetSign;
    public GameObject billboard;
    public GameObject parkObject;
    public GameObject[] foregroundShadow;
    public GameObject[] decorations;
    public GameObject[] backgroundBuildings;
    public Text warningText;
    public bool hasShownColdWarning;
    public bool hasStolenToday;
    public int foundScratchcardCount;
    public int currentLibraryBookDays;
    public int daysSinceLastRental;
    public int daysWithHighHappiness;
    public int totalCampStealCount;
    public int hasDog;
    public int dogDayCount;
    public int dayCount;
    public bool startLeft;
    public int levelTarget;
    public int isSick;
    public int daysWorked;
    public int applicationsMade;
    public int shelterUseCount;
    public int begCount;
    public int trashUseCount;
    public int cigUseCount;
    public int beerUseCount;
    public int totalTrashUseCount;
    public int scrapCollectCount;
    public int scrapRecycleCount;
    public int abuseCount;
    public int totalHappinessLost;
    public int stealCount;
    public int stealSuccessCount;
    public int totalStudyCount;
    public int totalStudyWhileSadCount;
    public int policeCaughtCount;
    public int daysSinceLastStory;
    public bool drugsEventShown;
    public int bookRentalDays;
    public bool hasSleptShelter;
    public bool hasSleptOutside;
    public bool hasBillsNumber;
    public bool hasMaggiesNumber;
    public bool hasJoesNumber;
    public bool hasDealersNumber;
    public int residencyDayCount;
    public int daysWithoutResidencyWithAccount;
    public bool hasResidency;
    public bool hasBankAccount;
    public int movedAreaCount;
    public int crimeLevel;
    public int homelessRep;
    public int daysWithoutCrime;
    public bool committedCrimeToday;
    public float trashCount;
    public float studyLevel;
    public int policeWarningCount;
    public bool startingCharacterTraitsDone;
    public int daysWithoutDrugs;
    public int workWarningsRecieved;
    public int lowHappinessDays;
    private bool addictedToDrugs;
    private float savedPosition;
    public bool syndicateDoneToday;
    public int syndicateUnderpaidCount;
    public int syndicateOverpaidCount;
    public bool addictionCounsellingActive;
    public bool usingJobSuccessBoost;
    public bool startBonusDone;
    private int study;
    public GameObject[] emptyScenes;
    public GameObject[] resScenes;
    public Vector3 trampReturnPosition;
    private GameObject[] theScenes;
    public bool currentLibraryBookUsed;
    public GameObject[] theSmallBackgroundBuildingsLight;
    public GameObject[] theSmallBackgroundBuildingsDark;
    public GameObject theWinterParticles;
    private bool parkDone;
    
	private float theSavedMins = 0;													// store our time using player prefs so we get the same time across levels..
	private Button thePauseButtonComponent;											// pause button of the tramp, used to toggle...
    private Building[] theCurrentBuildings;											// buildings of the current game instantiation
    private SceneTypes currentSceneType;											// scene types
    private int saveExists = 0;														// we use playerprefs to see if a user has clicked new game, or continue, if didn't load, then create a new game
    public bool isWinter = false;													// currently in winter		
    public thePerks lastPerkAwarded = thePerks.DOG;									// the perk awarded on last day, displayed on continue screen
    public int lastShelterStayedAtID = 0;											// shelter id of the last night stayed at
    public bool stayedInShelterLastNight = false;									// did stay in shelter last night, used for check box on continue screen

    private TreeColour[] theTreeColours;											// trees that need to change to winter
    public List<SpriteRenderer> theTreeSprites;										// trees that need to change to winter
	private bool waitingToAwardPerk = false;										// waiting to award a perk
    private List<thePerks> awardedPerkList;											// multiple perks flagged for awarding in a day
    public bool movingArea = false;													// are we in the move city transition?
    public int currentWinterDays = 0;												// current winter days, rotary of 2
    /// <summary>
    /// Each member's integer value indexes perkCollection and names its save key ("PERKS" + index).
    /// Keep the order stable and append new perks at the end.
    /// </summary>
    public enum thePerks
    {
        DOG,              // uses this as a reward flag
        LOVE,             // both dog perks are used to flag if the dog can be taken... 
        STREETSAVVY,      // mugging - the more crime events you come across the more inclined you are to go that route...
        SURVIVOR,         // camping
        EXPLORER,         // better chances for new areas to be started
        TRAVELLER,        // chance of starting in a different ares (1 of 4)
        WORKETHICS,       // +sleeping bag
        EMPLOYEE,         // better working chances
        EXPERIENCED,      // double happiness at work
        PRO,              // triple happiness at work
        SHELTERED,        // better shelter chances
        SHELTER_REG,      // promotion from shelter
        BEGGAR,           // isQuick effect
        M_BEGGAR,         // second stage of effects
        STRONG_STOMACH,   // failed meal chances
        FORAGER,          // nicer bins
        HEALTHY,          // resist illness
        CIG_ADDICT,       // restore damage done by smoking
        ALC_ADDICT,       // 4 + illnesses
        CHARISMA,         // better begging success
        CHARM,            // 
        AMATEUR,          // +busking success (busting already considered for buff)
        PERFORMER,        // 
        HOME,             // steady beg
        COLLECTOR,        // finding more recyclable stuff
        RECYCLER,         // recycling pays double
        SIZE_UP,          // allows steal and war, and the ability of others to rob you. (and a better chance to steal when out looking for wallets)
        HEART_OF_STONE,   // 
        EMOTIONAL_WALL,   // conversation and observation reduce hunger
        THIEF,            // +robbing
        VAGRANT,          // reduced crime levels when moving areas
        SLIPPERY,         // -chances of being beaten up
        DUMPSTER_DIVER,   // metal pays double, with the chance of more
        LOOKOUT,          // -chances of being beaten up
        PRACTICALLY_INVISIBLE, // crime is not registered, police chances reduced, sitting is allowed in more buildings, you can attempt a wallet robbery - people notice you less on the street 
        STUDENT,          // reading initial reward
        AMBITION,         // working success boost (failures)
        SMOOTH_TALKER,    // manipulator stuff, success chances, pay high, gain reputation...
        BEGUILER,         // +study from story
        MANIPULATOR,      // gained through punching story events, helps with spongers, and gives more event options (copied from Size up for now).
        CONCEALMENT,      // reduce crime
        TOLERATED,        // happiness up at work, but mugging chances increase....
        HARMLESS,         // happiness up outside , work - better work chances... etc
        DRIFTER,          // better sleepbag chances
        THRILL_SEEKER,    // more study events + more mugging further along?
        IRON_STOMACH,
        HIKER,            // 
        STRONG_LEGS,      // 
        WILLPOWER,        // story events for knobs happen earlier, +bigissue, losing it reduces happiness,  ++ lottery chances
        CONSERVER,        // early bank account offering + reduces worksafe work hours (at the cost of overall pay), also applies to coldbreath....
        SURVIVALIST,      // +camping  
        CONNECTED,        // reduces hitmen numbers, better bartering etc
        BENCH_WARMER,     // tiny housing events
        ALERT,            // -chances of being mugged
        SOCIAL,           // +bigissue, -panhandling
        ROUGH_SLEEPER,    // standardises sleeping outside
        CITY_PHOBE,       // lose happiness if at a bank
        PRIDE,            // Those with this perk also begin the game with twice their usual $5, kept accidentally (working)
        STRONG_BACK,      // +chance to find extra refundables
        JUNKER,           // +chance to find crap bits and bobs
        SCROUNGER,        // raiding kit and glean daily treasures
        GATHERER,         // each day they'll have a 25% chance to find something special
        MORSEL_MASTER,    // +chance to find morsels
        HARD_WORKER,      // +chance to find work
        LIBRARY_REGULAR,  // effects for library usage
        GOOD_MEMORY,      // library usage but so many books
        CONFIDENCE,       // +busking success
        CROWD_PLEASER,    // +busking success
        STREET_BARD,      // +busking (scales)
        TALENTED,         // +busking (scales)
        ARTIST,           // +busking (scales)
        ENCORED,          // +busking (scales)
        SHOW_OFF,         // +busking (scales)
        MUSICIAN,         // +busking (scales)
        IMPROVISOR,       // +busking (scales)
        HUMILITY,         // Those with this perk don't like to be seen as selfish and will donate $5 extra per day to whichever panhandler you choose to give to at night
        NEEDY,            // +beg (scales)
        AGILE,
        SNEAKY,
        RATIONER,         // extra hungermulti food
        SUSTAINED,        // reduced hunger loss
        VERMIN_HATER,     // bin bonus
        BENCHED,          // +bench chance
        SALVAGER,         // +refundables or morsel chance
        RUMMAGER,         // +refundables or morsel chance
        CAUTIOUS_WORKER,  // fewer work warnings
        TWO_ENDED_CANDLE, // fewer hours at work
        SILVER_TONGUE,    // better standing success
        TENACITY,         // fewer work warnings
        SHAMELESS,        // +beg chance
        SMALL_FRY,        // +chances of beg sharitable
        WARMER,           // increase duration of house warm
        DISCIPLINE,       // -1 day duration on attempt
        HAGGLER,          // charities add extra
        STOIC,            // happiness hit at work not applied... 
        SCRUFFY,          // get bonus filth when ham stew *** might not go in...
        TRASH_MASTER,     // +1 scrap chance
        FOCUSED,          // standard focus pill duration
        BOOKWORM,         // extra book duration
        GRATEFUL,         // event
        MARTYR,           // event
        EARLY_BIRD,       // jobcentre advance
        OPPORTUNIST,      // extra money for jobs (dependent on difficulty)
        POWER_WALKER,     // repusation and studyup quicker walking... 
        ABSTAINER,        // push back first day drink event
        NOMAD,            // increased perk chances
        DETERMINED,       // increased perk chances (more than augmented above)
        PRECISE_PICKER,   // find power morsels w/ power search
        HOARDER,          // get a bag back
        WELL_READ,        // all types of reading give a bit extra
        INSIGHT,          // if sad telling stories should be ok...
        MAGGIE_SPECIAL,   // gives Maggie all the time
        JOE_SPECIAL,      // gives Joe all the time
        BILL_SPECIAL,     // gives Bill all the time
        MORSEL_MISER,     // better morsel finding when scraping at night
        EXPLOITER,        // from govtrainings, one is less effective but more cash
        GOURMAND,         // gives morsel discount
        PLUVIORRO,        // provides more brolly sales..
        EARNER,           // provides better shopping
        DEPRIVED,         // less afterburn for illnesses withdrawal etc
        PEACEFUL_SLEEPER, // less morning after stuff.. 
        OUSTED,           // evicted at 11, rather than leaving
        HEAVY_SLEEPER,
        PERMISSIVE_PRONE, // s=can lie down for less happiness
        STEALTHY,         // stealth is easier
        DESPERATION,      // notice buff
        TOTTER,           // reduced chance to fall over sick, can drag through for a day or two, but they do come quick...
        SCOURER,          // get a $3 bin reward - once per night
        FASTIDIOUS,       // lower drop in cleanliness(also used for street wise...)
        HYPER_FOCUS,      // 
        LABOURER,         // extra work success rate for farting around 
        BLAGGER, // +Criminality
    };
    public bool[] perkCollection;		// we store which perks we've attained as bools, only track earned perks, et c. 
	public GameObject backgroundTree;					// all the trees in background 2D scenes
	public GameObject backgroundBush;					// bushes in the background
	public Building residentialShelter;					// the residential shelter for the player	
	public int residentialShelterID;				// the unique id of the residential shelter for player, if changes, so does residential shelter
	public int daysWithResidencyNotAtShelter = 0;		// residence routine stuff - days not at the shelter affects residentials	
	public static int theRandomSeed;													// used to rebuild maps 
	public static bool movedToNewCity = false;											// flag letting us know we've clicked on new area, used to go to new area on load of a city 
	public bool hasFeltColdToday = false;												// felt cold today
	public bool workLateWarningDone = false;											// handling work event hours...we don't want to suddenly gaslight them after not bothering with activities. 
    public static float totalCashEarned = 0.0f;											// total cash earned - for reset


	void Start ()
    {
        // Only one manager survives across scenes. A later copy destroys itself before touching
        // any state.
        if (theGameManager) // we're multiscene so check for a game manager and delete
        {
            Destroy(gameObject);    // so we can reinitialise everything
            return;
        }
        else
        {
            theGameManager = this;  // set a static reference so other scripts can access this one, as it's multiscene
        }
        DontDestroyOnLoad(gameObject);  // multiscene
        theScenes = new GameObject[100];	// we're using a collection of these guys so we're not just generating them all at the start, just the ones we need when we need them... 
        // Loading must come before createLevelData. loadGame seeds Random from the save, and level
        // generation draws from that sequence to rebuild the same city.
        loadGame();     // we load the game first, to set up RNG, and then create our level data, which will use the loaded info because we've initialised the RNG
        parkedCars = TrampSelector.instance.parkedCars; // all possible parked cars, used to instantiate a random one
        createLevelData();  // set up the level.. 
        
        if (!pauseButton)
        {
            pauseButton = GameObject.FindGameObjectWithTag("BAG").GetComponent<Image>();    // FTL-style button near the tramp, not seen in the UI before we realised it was a good idea
        }
        thePauseButtonComponent = pauseButton.GetComponent<Button>();

    }
	/// <summary>
	/// Time is saved first so the new city resumes at the same hour. A bus trip skips the move
	/// count and the VAGRANT crime reduction.
	/// </summary>
	public void MoveCity(bool viaBus = false)
	{//moving onto a new area...
		theSavedHour = TimeManager.hours;
		theSavedMins = TimeManager.minutes;
        if (!viaBus)
        {   // this flag when travelling via a bus - we don't want our stats stripping or extra moves added
            movedAreaCount++;
            if (HasPerk(thePerks.VAGRANT))
            {
                if (Tramp.theTramp)
                {
                    Tramp.theTramp.changeCrime(-5);
                }
            }
        }

		saveGame();
		sceneHasLoaded = false;
		movingArea = true;
        // Stopped before starting so a second call does not run two transitions.
        StopCoroutine("MoveToNewArea");
        StartCoroutine("MoveToNewArea");

    }
    public IEnumerator MoveToNewArea()
    {   //Just gets us a nice pause so it looks like we're moving on to a new area, also resets various elements (such as autonomous people), and updates various elements across the scenes as they're moving to another designated point on the map (amusingly random).
		// Waits for any popup to close before changing scenes.
		yield return new WaitForSeconds(0.5f);
		while (Popup.isShowing)
		{
            yield return null;
		}
        // Linux uses the Auto cursor mode; other platforms force the software cursor.
        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        }
        StartText.instance.NewCity();
		StopCoroutine("warningTextWait");
		StopCoroutine("NewImageFader");
		// Set and saved before loading so NewStartWait knows this was a move and strips residency.
		movedToNewCity = true;
		saveGame();
        // Position is zeroed so the tramp starts at the centre of the new city.
        PlayerPrefs.SetFloat("worldPosition", 0);
        PlayerPrefs.SetFloat("savedPosition", 0);
        savedPosition = 0;
		yield return new WaitForSeconds(2.6f);
        // we've now chosen a 'random' new area...
        PedestrianManager.currentPolice = 0;
        PedestrianManager.currentPeople = 0;
        Person.someoneIsTalking = false;
        Person.talkInitiated = false;
        Popup.isShowing = false;
        Person.policeChasing = false;
        Tramp.theTramp.attachedBubbleObject = null;
        MessageBubble.isShowing = false;
        ChoiceBubbles theChoiceBubbles = FindObjectOfType<ChoiceBubbles>();
        
        if (theChoiceBubbles)
        {
            theChoiceBubbles.End();
        }
        // The returned delegate is null, so the call itself starts the rebuild right now.
        SceneManager.sceneLoaded += GenerateNewCity();
        SceneManager.LoadScene(1);
        movingArea = false;
    }

    public void EnterGameFromMenu()
    {
        PedestrianManager.currentPolice = 0;
        PedestrianManager.currentPeople = 0;
        Person.someoneIsTalking = false;    // set to false to allow interaction with buildings etc
        Person.talkInitiated = false;       // told the person to talk initiated (person that got talked to will have this flagged off
        Popup.isShowing = false;
        Person.policeChasing = false;
        Tramp.theTramp.attachedBubbleObject = null;
        sceneHasLoaded = false;
        
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        SceneManager.sceneLoaded += GenerateNewCity();
        SceneManager.LoadScene(1);

    }
    UnityEngine.Events.UnityAction<Scene, LoadSceneMode> GenerateNewCity()
    {// new city - triggered only via dialog sign 
        // Starts the rebuild coroutine on the manager that survives the scene load.
        StartCoroutine("NewStartWait");
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        return null;
    }

    IEnumerator NewStartWait()
    {// not super-important, but it gives the world to start, should probably be tweaked until we're in a position to test. 
		yield return new WaitForSeconds(0.5f);
		// Fresh slots so the new city does not reuse the previous city's scene picks.
		theScenes = new GameObject[100];
        loadGame();     // we load the game first, to set up RNG, and then create our level data, which will use the loaded info because we've initialised the RNG
        parkedCars = TrampSelector.instance.parkedCars; // all possible parked cars, used to instantiate a random one
        createLevelData();

		if(movedToNewCity)
		{
			if(hasResidency)
			{
				hasResidency = false;
				residencyDayCount = 0;
				InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.LIBRARY_CARD, 1);
				InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.RESIDENCY_CARD, 1);
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.RESIDENCY_LOST);
			}
			movedToNewCity = false;
		}
        // The resume hour is capped at 19. For example, 22.5 comes back as 19, so arriving always
        // leaves some daylight.
        if(theSavedHour > 19)
        {
            theSavedHour = 19;
        }
        TimeManager.hours = theSavedHour;
        TimeManager.minutes = theSavedMins;
        TimeManager.theTimeManager.DoDayTime();
        TimeManager.theTimeManager.CheckDaytime();
        SceneManager.sceneLoaded -= GenerateNewCity();
        Popup.isShowing = false;
        // Stops everything this manager was running, including any pending perk or warning
        // coroutines.
        StopAllCoroutines();
        if (waitingToAwardPerk)
        {   // a perk was still pending, so pick its award back up
            StartCoroutine("PerkAwardWait");
        }
        if (awardedPerkList != null && awardedPerkList.Count > 0)
        {
            StartCoroutine("PerkCheckWait");
        }
        // give our tramp an extra point for the move.....
        if (movedAreaCount > 1)
        {
            PerkManager.instance.IncreaseStreet(10);
        }
        
    }
    public int CheckWinter()
    {
        if (isWinter)
        {   //accident on my part, at this time tutorial continues past first day, so we needed to update days since last (which started at 3 - initial winter in post!) or the first day would be winter
            currentWinterDays++;
            if(currentWinterDays >= 2)
            {
                daysSinceLastWinterChange = 0;
                currentWinterDays = 0;
                SetWinter();    //  In this one special case we catch winter changing at the end of day in the shelter menu rather than TimeManager
				return 1;
            }
        }
        else
        {
			int testDayCount = theGameManager.dayCount;
			// Above reality level 3, the day count is treated as one higher, so winter can start
			// at dayCount 3 instead of 4.
			if(ProgressionManager.instance.currentRealityLevel > 3)
			{
				 testDayCount++;
			}
			// Needs at least three days since the last change and a tested day count above 3.
			if (daysSinceLastWinterChange >= 3 && testDayCount > 3)
			{
				daysSinceLastWinterChange = 0;
				SetWinter();    //  In this one special case we catch winter changing at the end of day in the shelter menu rather than TimeManager
				return -1;
			}
        }
		return 0;
    }
    public void SetWinter()
    {   //toggle the winter effect
        // This is a toggle. Calling it twice restores the previous season, and it saves each time.
        isWinter = !isWinter;
		// sets the main game and any buildings in use for winter, called by TimeManager, mainly....
        if (isWinter)   //changing to winter, so set winter to 0
        {
            daysSinceLastWinterChange = 0;
            if (TimeManager.theTimeManager)
            {
				TimeManager.theTimeManager.StopRain();
            }
            if (!theTreeParent)
            {
                theTreeParent = GameObject.FindGameObjectWithTag("TREEPARENT");
            }
            if (theTreeParent)
            {
                theTreeParent.SetActive(false);
            }
            if (!theWinterParticles)
            {   // the tramp selector carries all references
                theWinterParticles = TrampSelector.instance.theWinterParticles;
            }
            if (!theWinterParticles)
            {
                if (Tramp.theTramp)
                {
                    theWinterParticles = Tramp.theTramp.winterParticles;
                }
            }
            if (theWinterParticles)
            {
                theWinterParticles.SetActive(true);
            }

            if (Tramp.theTramp)
            {
                Tramp.theTramp.theColdBreath.Activate();
            }
        }
        else    // changing from winter
        {
			Tramp.theTramp.StopWarmed();
            if (!theTreeParent)
            {
                theTreeParent = GameObject.FindGameObjectWithTag("TREEPARENT");
            }
            if (theTreeParent)
            {
                theTreeParent.SetActive(true);
            }
            if (!theWinterParticles)
            {
                theWinterParticles = Tramp.theTramp.winterParticles;
            }

            if (theWinterParticles)
            {
                theWinterParticles.SetActive(false);
            }
            if (Tramp.theTramp)
            {
                Tramp.theTramp.theColdBreath.Stop();
            }
            if (TimeManager.theTimeManager)
            {
                TimeManager.theTimeManager.StartRain();
            }

        }
        // The tree list is only refetched when it is empty. Scenes rebuilt since then rely on
        // createLevelData refreshing it.
        if (theTreeColours.Length == 0)
        {
            theTreeColours = FindObjectsOfType<TreeColour>();
        }
        foreach (TreeColour theColour in theTreeColours)
        { // changes all the relevant stuff on the YSorted art using a dynamically named bool variant...
            theColour.SetColor();
        }
        if (theCurrentBuildings != null)
        {   // using a shared bool to toggle the colour of each building from winter for... 
            for (int i = 0; i < theCurrentBuildings.Length; i++)
            {
                theCurrentBuildings[i].SetWinter();
            }

        }
        saveGame();
    }
    public void ToggleWinterParticles(bool b)
    {   // either side of toggling off and on the scene...
        if (theWinterParticles)
        {
            theWinterParticles.SetActive(b);
        }
    }
    /// <summary>
    /// Forces winter on without toggling, for cities that are built while it is already winter.
    /// </summary>
    public void ActivateWinter()
    {   // original plan was to set isWinter at start of game or on load (depending on other factors), however we realised that we needed to do a number of things instantiating, such as the tree colours and sending the winter message to the buildings, the setwinter function handled the toggle between outcomes of isWinter, but it relied on counting from what it was to do what it needed to do... this is basically accessing the toggle without a counter...so the toggle takes the place of the hardcoded "isWinter" variable...
        isWinter = true;
        daysSinceLastWinterChange = 0;
        if (TimeManager.theTimeManager)
        {
			TimeManager.theTimeManager.StopRain();
        }
        if (!theWinterParticles)
        {   // these hit the tramp selector
            if (TrampSelector.instance)
            {
                theWinterParticles = TrampSelector.instance.theWinterParticles;
            }
        }
        if (theWinterParticles)
        {
            theWinterParticles.SetActive(true);
        }
		if (theTreeParent)
		{
			theTreeParent.SetActive(false);
		}
		if (Tramp.theTramp)
		{
			Tramp.theTramp.theColdBreath.Activate();
		}

		theTreeColours = FindObjectsOfType<TreeColour>();
		foreach (TreeColour theColour in theTreeColours)
		{
			theColour.SetColor();
		}
		
         // Requires theCurrentBuildings to be set, so this is only called after createLevelData
         // has filled it.
         for (int i = 0; i < theCurrentBuildings.Length; i++)
        {
            theCurrentBuildings[i].SetWinter();
        }
        
        saveGame();
    }

    public void AwardRandomPerk()
    {   // award a random perk
		// Any index can be picked, including one already owned. Nothing is saved or shown.
		perkCollection[Random.Range(0, perkCollection.Length)] = true;
    }
    /// <summary>
    /// A perk already owned is ignored. While one award is pending, further perks are queued and
    /// drained later by PerkCheckWait.
    /// </summary>
    public void AwardPerk(thePerks perk)
    {   // award perk and register as such...we flag lastaward for reference for perk popup, add extra perk onto waiting list if not false, et c. 
        if(perkCollection[(int)perk] == true)
        {   // we've already got the perk, no need to award anything
            return;
        }
        if (awardedPerkList == null)
        {
            awardedPerkList = new List<thePerks>();
        }
        if (waitingToAwardPerk)
        {   // already flagged, so we add to the list, and the popup only fires one at a time (the countdown will eventually award them all)
            awardedPerkList.Add(perk);
            StartCoroutine("PerkCheckWait");
        }
        else
        {   // award a perk...
            
            // lastPerkAwarded is what PerkAwardWait grants. Setting it again before that runs
            // would replace the pending perk.
            lastPerkAwarded = perk;
            StartCoroutine("PerkAwardWait");
        }
    }
    /// <summary>
    /// Three passes each close shelters from a random start up to Count / 3. For example, 9
    /// shelters closes indexes picked in 3..8 until j reaches 3. The Contains check keeps a shelter
    /// from being added twice.
    /// </summary>
    public void CloseDownShelterBuildings()
    {   //all but 1/3 of shelter buildings are closed due to Central Government cuts...
        // This function gets run from the initiation of the new act, so ShelterBuildingBuildings should always be populated when this runs...
        if (ShelterMenu.instance)
        {   
            for(int i = 0; i < 3; i ++)
            {   // initialise this first, because picking the same one twice is probable...
                for(int j = UnityEngine.Random.Range(0, ShelterMenu.instance.closedShelterBuildings.Count); j < shelterBuildingBuildings.Count/3; j++)
                {   // run through shelter buildings from a random start point, until we reach the number of ones we want... 
                    int rand = UnityEngine.Random.Range(j, shelterBuildingBuildings.Count);
                    if (!ShelterMenu.instance.closedShelterBuildings.Contains(shelterBuildingBuildings[rand]))
                    {   //New one picked, so close it down.
                        ShelterMenu.instance.closedShelterBuildings.Add(shelterBuildingBuildings[rand]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Grants the perk at once without the delayed popup, bumps the category total and saves.
    /// </summary>
    public void AwardPerkNoww(thePerks perk)
    {   //record we've got this perk
        perkCollection[(int)perk] = true;
        //get the perk type from the central manager - each group has a specific bonus for scaling (for story choices :-), happiness, beg, search, et c. Then update the text box and money box for buildings that might be showing...
        switch (PerkManager.instance.GetPerkType(perk))
        {       // increment variables controlling happiness when choosing choices based on perks (stage 2, 3 and 4)
            case PERK_TYPES.BEGGING:
                PerkManager.instance.beggingPerkTotal++;
                break;
            case PERK_TYPES.BUSKING:
                PerkManager.instance.buskingPerkTotal++;
                break;
            case PERK_TYPES.CRIME:
                PerkManager.instance.crimePerkTotal++;
                break;
            case PERK_TYPES.SCAVENGING:
                PerkManager.instance.scavengingPerkTotal++;
                break;
            case PERK_TYPES.STREET:
                PerkManager.instance.streetPerkTotal++;
                break;
            case PERK_TYPES.SURVIVAL:
                PerkManager.instance.survivalPerkTotal++;
                break;
            case PERK_TYPES.WORKSTUDY:
                PerkManager.instance.workStudyPerkTotal++;
                break;
        }
        // reupdate building menu if it's open (and costs reduced ...)
        if (BuildingMenu.instance)
        {
            if (BuildingMenu.isShowing)
            {
                BuildingMenu.instance.UpdatePriceTexts();
            }
        }
        saveGame(); // save when getting a new perk, we've no longer got a save option, so auto save when it's time for it....
    }
    
    public void RemovePerk(thePerks perk)
    {   // we no longer get this perk
		perkCollection[(int)perk] = false;
        saveGame(); // save when losing a perk, we've no longer got a save option, so auto save when it's time for it....
    }
    IEnumerator PerkAwardWait()
    {   //delays perk award meessage until player is on the streets, and not waiting for a bus, looking at a notice, or sleeping...(which can be after a while)
        waitingToAwardPerk = true;
        yield return new WaitForSeconds(1.2f);
        // Retries every 1.2 seconds until the tramp can move, the hour is between 7 and 19, and no
        // menu is open.
        if (Tramp.theTramp.canMove == false || TimeManager.hours <= 6 || TimeManager.hours >= 20 || IsInBuilding())
        {   // not the right time, so try again later
            StartCoroutine("PerkAwardWait");
            yield break;
        }
        yield return new WaitForSeconds(0.2f);
        // Checked again frame by frame, because the state can change during the short wait above.
        while (IsInBuilding() || Tramp.theTramp.canMove == false || TimeManager.hours > 19f)
        {   //waiting until we're out of a restricted zone, and the time is right
            yield return null;
        }
        // now we get it...
		perkCollection[(int)lastPerkAwarded] = true;
        // The Steam achievement fires only when every entry in perkCollection is true, including
        // the dog perks.
        bool allPerksOn = true;
        for(int i = 0; i < perkCollection.Length; i++)
        {
            if(!perkCollection[i])
            {
                allPerksOn = false;
            }
        }
        MusicManager.theMusicManager.DoPerkMusic();
        if (allPerksOn)
        {
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.COLLECTALLPERKS);
        }
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK, string.Empty, null,PerkManager.instance.GetPerkType(lastPerkAwarded));
        // Cleared before saving so a queued PerkCheckWait can start the next award.
        waitingToAwardPerk = false;
		ShowNewIcon();
        saveGame(); // flag it so we'll see the new perk in the menu when we go there
    }
    /// <summary>
    /// Polls every 3 seconds. It takes the last queued perk first, so queued perks are awarded
    /// newest first.
    /// </summary>
    IEnumerator PerkCheckWait()
    {   // works through the perks that were flagged while another one was waiting to be awarded
        yield return new WaitForSeconds(3.0f);
        if (!waitingToAwardPerk && awardedPerkList.Count > 0)
        {
            AwardPerk(awardedPerkList[awardedPerkList.Count - 1]);
            awardedPerkList.RemoveAt(awardedPerkList.Count - 1);
        }
        else if (awardedPerkList.Count > 0)
        {
            StartCoroutine("PerkCheckWait");
        }
    }
    public void DeactivateScrapMaster()
    {
        if(allTrash != null)
        {
            for(int i = 0; i < allTrash.Count; i++)
            {
                allTrash[i].DeactivateScrapMaster();
            }
        }
    }
    public void ActivateScrapMaster()
    {
        if (allTrash != null)
        {
            for (int i = 0; i < allTrash.Count; i++)
            {
                allTrash[i].ScrapMasterPickup();
            }
        }
    }
    public void ReactivateScrap()
    {   //adds scrap at random to the world
        // Waste-disposal events above level 2 stop respawning. Above 0, each inactive piece has a
        // 20% chance; otherwise 40%.
        if(GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 2)
        {
            return;
        }
        for (int i =0; i < allTrash.Count; i++)
        {
			if (allTrash[i].gameObject != null && allTrash[i].gameObject.activeInHierarchy == false)
			{
                int perkBuff = 4;
                if (GovEvent.instance)
                {
                    if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 0)
                    {   //less trash?
                        perkBuff = 2;
                    }
                }
                if (Random.Range(0, 10) <perkBuff)
				{
					allTrash[i].gameObject.SetActive(true);
					if (LibraryMenu.instance)
					{
						// Respawned scrap picks up the active scrap-master book effect so it
						// matches scrap that was already present.
						if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.SCRAP_MASTER)
						{
							allTrash[i].ScrapMasterPickup();
						}
					}
				}
			}
		}



    }
    public void SetBenchesAntiHomeless()
    {   //when event occurs all the benches take on the antihomeless variant sprite
        for (int i = 0; i < benches.Count; i++)
        {
            benches[i].UpdateAntiHomeless();
        }
    }
    public void SetPayPhoneChange()
    {   //payphones drop to 10p for a call as part of a start bonus
        for(int i = 0; i < thePayPhones.Count; i++)
        {
            thePayPhones[i].SetRandomChange();
        }
    }
    void createLevelData()
    {   // scene creation - clear out current scene data...
		Building.shelterNumber = 0;
		if (Building.shelterIDS != null)
		{
			Building.shelterIDS.Clear();
		}
		residentialShelter = null;
		Building.familyShelterCount = 0;
        shelterBuildingBuildings.Clear();
		familyShelterBuildings.Clear();
        thePayPhones.Clear();
        benches.Clear();
		
		//set up all buildings using 
        shopBuildings.Clear();
        barBuildings.Clear();
        shelterBuildings.Clear();
        clinicBuildings.Clear();
        subwayBuildings.Clear();
        toiletBuildings.Clear();
        libraryBuildings.Clear();
        realEstateBuildings.Clear();
        jobBuildings.Clear();
        trashBuildings.Clear();
        bankBuildings.Clear();
        laundretteBuildings.Clear();
        parkBuildings.Clear();
        policeBuildings.Clear();
        allTrash.Clear();
		allTrashCans.Clear();
        billboards.Clear();
		allAnimatedDecor.Clear();
        if (Building.previousBuildingTypes != null)
        {
            Building.previousBuildingTypes.Clear();
        }
		theTreeColours = null;
		parkDone = false;	// this is a once off b/c it's slow as a dog, and we want to limit to one per run... 
		// The lists above are cleared even when this returns early. A second call in the same load
		// leaves them empty rather than rebuilding the scene.
		if (sceneHasLoaded)
		{	// data is considered to "already be loaded" if we've already run the logic to set up the scene... 
			return;
		}
		else
		{
			sceneHasLoaded = true;
		}
		

        int i;
        // The layout is rebuilt from the saved seed, so every Random call below must stay in the
        // same order and count. Adding, removing or reordering one call shifts every later
        // placement, and an existing save then comes back as a different city.
        if (Random.seed != theRandomSeed)
        {   // make sure the level is rebuilt from the saved seed
            Random.InitState(theRandomSeed);
        }

        // Fills all 100 slots of theScenes, but only indexes 1 to 49 are placed below, and both
        // sides share the same entries. In 35% of slots the pick is replaced with an index from 8
        // to 11, since the upper bound of the int range is exclusive.
        for (i = 0; i < 100; i++)
        {   // pick out a bunch of resScenes(terraces) that we'll be using...which may be a stupid plan, do 100 and if rand.range( 0, 35), take a nice one....
            int selector = Random.Range(0, resScenes.Length);
            if (Random.Range(0, 100) < 35)
            {
                selector = Random.Range(8, 12 );
            }
            theScenes[i] = resScenes[selector];
            
        }
        // Right-hand blocks sit at i * 23.4, so i = 1 to 49 spans 23.4 to 1146.6. A park can
        // replace a block only after i > 10, with a 25% chance per step, and at most once per side
        // because of parkDone.
        for (i = 1; i < 50; i++)
        {   // go up and down from the tramp's airfield, because of how the game scrolls, add 23.4 units along with a 100 unit buffer (Tramp starts right in the middle) by -1 to 1
            if (Random.Range(0, 100) < 25 && !parkDone && i > 10)
            {   //park implementation...more complex 
                parkDone = true;
                Vector3 parkPosition = new Vector3(i * 23.4f, 1.65f, 28f);
                parkBuildings.Add(Instantiate(parkObject, parkPosition, Quaternion.identity).transform);
                // If both sides place a park, the left-hand park runs later and overwrites this
                // position.
                Tramp.parkXPosition = parkPosition;
                parkPosition =  new Vector3(i * 23.4f, 7.5f, Random.Range(1050,1180));
                Instantiate(backgroundBuildings[Random.Range(0, backgroundBuildings.Length)],parkPosition, Quaternion.identity) ;
            }
            else
            {
                Vector3 thePosition = new Vector3(i * 23.4f, 1.65f, 28f);
                Instantiate(theScenes[i], thePosition, Quaternion.identity);
                thePosition = new Vector3(i * 23.4f, 7.5f, Random.Range(1050, 1180));
                Instantiate(backgroundBuildings[Random.Range(0, backgroundBuildings.Length)], thePosition, Quaternion.identity);
                
            }
        }
		// Reset so the left side can place its own park.
		parkDone = false;
        for (i = 1; i < 50; i++)
        {   // iterate to the left of the Tramp vs to the right, for the same...logic as above (and the similarities are even more stark below but we "cross it later"
            if (Random.Range(0, 100) < 25 && !parkDone && i >10)
            {   //park implementation...more complex...
                parkDone = true;
                // Mirror of the right-hand park at negative x.
                Vector3 parkPosition = new Vector3(-i * 23.4f, 1.65f, 28f);
                parkBuildings.Add(Instantiate(parkObject, parkPosition, Quaternion.identity).transform);
                Tramp.parkXPosition = parkPosition;
                parkPosition = new Vector3(-i * 23.4f, 7.5f, Random.Range(1050, 1180));
                Instantiate(backgroundBuildings[Random.Range(0, backgroundBuildings.Length)], parkPosition, Quaternion.identity);
            }
            else
            {
                Vector3 thePosition = new Vector3(-i * 23.4f, 1.65f, 28f);
                Instantiate(theScenes[i], thePosition, Quaternion.identity);
                thePosition = new Vector3(-i * 23.4f, 7.5f, Random.Range(1050, 1180));
                Instantiate(backgroundBuildings[Random.Range(0, backgroundBuildings.Length)], thePosition, Quaternion.identity);
            }
        }

        // 200 small buildings spaced 9.5 apart, from x = -950 to 940.5.
        for (i = -100; i < 100; i++)
        {   // background building backgrounds
            Vector3 thePosition = new Vector3(i * 9.5f, 5.9f, Random.Range(140, 240));
            Instantiate(theSmallBackgroundBuildingsLight[Random.Range(0, theSmallBackgroundBuildingsLight.Length)], thePosition, Quaternion.identity);
        }
        for (i = -100; i < 100; i++)
        {   // background building foregrounds (what hides the horizon - just forgot to call it bgbase)
            Vector3 thePosition = new Vector3(i * 9.5f, 5.9f, Random.Range(640, 640));
            Instantiate(theSmallBackgroundBuildingsDark[Random.Range(0, theSmallBackgroundBuildingsDark.Length)], thePosition, Quaternion.identity);
        }
        for (i = -100; i < 100; i++)
        {   // background bushes, two of them to keep the game interesting....
            // x is i times a random spread, so bushes drift further apart away from the centre.
            // For example, i = 10 lands between 50 and 145.
            Vector3 thePosition = new Vector3(i * Random.Range(5,14.5f),Random.Range(1.4f,1.7f),Random.Range(-20,-180));
            Instantiate(backgroundBush, thePosition, Quaternion.identity);
            thePosition = new Vector3(i * Random.Range(8,20.5f), Random.Range(1.4f,1.7f), Random.Range(-20,-180));
            Instantiate(backgroundBush, thePosition, Quaternion.identity);
        }
        for (i = -100; i < 100; i++)
        {   // second set of background bushes
            Vector3 thePosition = new Vector3(i * Random.Range(8,20.5f), Random.Range(1.4f,1.7f), Random.Range(-20,-180));
            Instantiate(backgroundBush, thePosition, Quaternion.identity);
            thePosition = new Vector3(i * Random.Range(8,20.5f), Random.Range(1.4f,1.7f), Random.Range(-20,-180));
            Instantiate(backgroundBush, thePosition, Quaternion.identity);
        }
        for (i = -100; i < 100; i++)
        {   // background trees
            Vector3 thePosition = new Vector3(i * Random.Range(13, 20),Random.Range(3,3.5f),Random.Range(4,8));
            Instantiate(backgroundTree, thePosition, Quaternion.identity);
        }
        for(i = 1; i <3; i++)
        {   // billboards are quite boring on the next act, so we roughly divide them all to generate more at the new location...
            // 100 / i is integer division. For i = 1: (100 + 4.5) * 3..7 gives x from 313.5 to
            // 731.5. For i = 2: 54.5 * 3..7 gives 163.5 to 381.5. Two billboards go on each side,
            // four in total.
            Vector3 thePosition = new Vector3((100/i+4.5f) * Random.Range(3,8), -2.4f, 2.2f);
            billboards.Add(Instantiate(billboard, thePosition, Quaternion.identity).GetComponent<DayLabourBillboard>());
        }
        for (i = 1; i < 3; i++)
        {   // group of two day-hire billboards
            Vector3 thePosition = new Vector3(-((100/i+4.5f) * Random.Range(3, 8)), -2.4f, 2.2f);
            billboards.Add(Instantiate(billboard, thePosition, Quaternion.identity).GetComponent<DayLabourBillboard>());
        }
        for (i = 1; i < 100; i++)
        {   // to the right of the tramp all the 'decoration' scenery... tweak distance to taste
            // One roll decides the roadside items: under 16 a bus stop, under 35 also a street
            // sign, under 49 also a trash can. 67 to 73 gives a fountain. 49 to 66 and 74 to 88
            // give a bench. 89 to 99 gives none of these. The tree and lamp below are placed
            // regardless.
            int chance = Random.Range(0, 100);
            Vector3 thePosition = new Vector3(i * Random.Range(8, 24), 1.35f, 26f);
            if (chance < 16)
            {   // stop at 15 for a bit more variation at the next level
                thePosition = new Vector3(i * 13, -2.35f, 2.1f);
                Instantiate(busStop, thePosition, Quaternion.identity);
            }
            // This check is not an else, so every bus stop roll also places a sign.
            if(chance < 35)
            {   // road side signs
                thePosition = new Vector3(i * 17, -1.85f, 1.55f);
                Instantiate(streetSign, thePosition, Quaternion.identity);
            }
            if(chance < 49)
            {   // buildings with signs - a bit clunky because the trash can is used for decoration, but then there's extra trash cans...ugh!
                thePosition = new Vector3(i * 11, -2.75f, 1.7f);
                allTrashCans.Add(Instantiate(trash, thePosition, Quaternion.identity).GetComponent<Trash>()); //at the right of tramp..
            }
            else if (chance < 74 && chance >66)
            {   // fountains are rarer than benches but not quit as interesting as shops...we check after
                // i * 31 / 2 is integer arithmetic. For example, i = 3 gives 93 / 2 = 46.
                thePosition = new Vector3(i * 31/2, -2.39f, 1.65f);
                Instantiate(fountain, thePosition, Quaternion.identity);
            }
            else if(chance < 89)
            {   // bench as expected...will stand in for lots of things in the winter game... 
                thePosition = new Vector3(i * 23, -2.95f, 1.5f);
                benches.Add(Instantiate(bench, thePosition, Quaternion.identity).GetComponent<Bench>());
            }
            // all obstacles get the tree foreground, except the bus stops, which are underneath it...
            thePosition = new Vector3(i * Random.Range(12, 18), Random.Range(-2.6f, -3.0f), Random.Range(-745f, -744f));
            GameObject newTree = Instantiate(treeForeground, thePosition, Quaternion.identity);
            if (!theTreeParent)
            {
                theTreeParent = GameObject.FindGameObjectWithTag("TREEPARENT");
            }
            //  used to help with winter "turn off"
            newTree.transform.parent = theTreeParent.transform;
            // Lamps go where i is divisible by 2 or 3. That is 66 of the 99 steps: 49 + 33 - 16.
            if (i % 2 == 0 || i % 3 == 0)
            {   // street lamps to light the way...
                thePosition = new Vector3(i * 20, -1.85f, 1.6f);
                Instantiate(lamp, thePosition, Quaternion.identity);
            }
        }
        // spawn the parked cars
        SpawnParkedCars();
        for (i = 1; i < 100; i++)
        {
            int chance = Random.Range(0, 100);
            Vector3 thePosition = new Vector3(-i * Random.Range(14, 24), 1.35f, 26f);
            if (chance < 16)
            {   // same values as RHS, just opposite...
                thePosition = new Vector3(-i * 13, -2.35f, 2.1f);
                Instantiate(busStop, thePosition, Quaternion.identity);
            }
            // The sign threshold on the left is 30, not 35, so the left side gets slightly fewer
            // signs.
            if (chance < 30)
            {   // as above...
                thePosition = new Vector3(-i * 17, -1.85f, 1.55f);
                Instantiate(streetSign, thePosition, Quaternion.identity);
            }
            if (chance < 49)
            {   // as above...
                thePosition = new Vector3(-i * 11, -2.75f, 1.7f);
                allTrashCans.Add(Instantiate(trash, thePosition, Quaternion.identity).GetComponent<Trash>()); //at the left of tramp..
            }
            else if (chance < 74 && chance > 66)
            {   // as above...
                thePosition = new Vector3(-i * 31 / 2, -2.39f, 1.65f);
                Instantiate(fountain, thePosition, Quaternion.identity);
            }
            else if (chance < 89)
            {   // as above...
                thePosition = new Vector3(-i * 23, -2.95f, 1.5f);
                benches.Add(Instantiate(bench, thePosition, Quaternion.identity).GetComponent<Bench>());
            }
            
            // tree foreground goes last so the bus stop can sit behind...
            thePosition = new Vector3(-i * Random.Range(12, 18), Random.Range(-2.6f, -3.0f), Random.Range(-745f, -744f));
            GameObject newTree = Instantiate(treeForeground, thePosition, Quaternion.identity);
            // Relies on theTreeParent having been found during the right-hand loop.
            newTree.transform.parent = theTreeParent.transform;
            

            if (i % 2 == 0 || i % 3 == 0)
            {   // as above, lampposts/streetlights ect...
                thePosition = new Vector3(-i * 20, -1.85f, 1.6f);
                Instantiate(lamp, thePosition, Quaternion.identity);
            }
        }
        for (i = 1; i < 200; i++)
        {   // even deeper decor...to conclude...
            int chance = Random.Range(0, 100);
            Vector3 thePosition = new Vector3(i * Random.Range(4, 12), Random.Range(-3, -2), 26f);
            // Rolls 0 to 19 place nothing. The remaining bands give 10%, 30% and 30% to
            // decorations 0, 1 and 2. Rolls of 90 and above also place nothing.
            if(chance < 20)
            {   // do nothing to 20%
                
            }
            else if (chance < 30)
            {   // road
                Instantiate(decorations[0], thePosition, Quaternion.identity);
            }
            else if (chance < 60)
            {   // ambiguous "car stuff"
                Instantiate(decorations[1], thePosition, Quaternion.identity);
            }
            else if (chance < 90)
            {   // dot dot dot
                Instantiate(decorations[2], thePosition, Quaternion.identity);
            }

        }
        for (i = 1; i < 200; i++)
        {   // to the left
            int chance = Random.Range(0, 100);
            Vector3 thePosition = new Vector3(-i * Random.Range(4, 12), Random.Range(-3, -2), 26f);
            if (chance < 20)
            {   // do nothing to 20%

            }
            else if (chance < 30)
            {   // as above
                Instantiate(decorations[0], thePosition, Quaternion.identity);
            }
            else if (chance < 60)
            {   // as above
                Instantiate(decorations[1], thePosition, Quaternion.identity);
            }
            else if (chance < 90)
            {   // as above
                Instantiate(decorations[2], thePosition, Quaternion.identity);
            }

        }
        theCurrentBuildings = null;
        
        // Collected only after every scene and building has been instantiated, so winter, vendors,
        // shelters and the bus route see the full set.
        theCurrentBuildings = FindObjectsOfType<Building>();
        PedestrianManager.currentPeople = 0;    // how many autonomous people in the act, building and act restrictions for all playable spaces are handled off this static variable to limit overdrawing...
        if (BusManager.instance)
        {   // busmanage needs to know where the buildings are, to travel between them...
            BusManager.instance.Init(theCurrentBuildings);
        }
        // Outside winter, particles left active from an earlier city are switched off.
        if (!isWinter)
        {   // no winter at start, so turn off "if"
            if (theWinterParticles != null)
            {
                theWinterParticles.SetActive(false);
            }
        }
        // Searched by tag because the scene was just rebuilt and any earlier reference may point
        // to a prefab.
        if(!isWinter && theWinterParticles == null)
        {   // new scene loaded so we need to find it all again, findgameobjectwithtag as it's definitely instantiated... sometimes this seems to hit prefabs, which is why we've zerod out the winterparticles 
            theWinterParticles = GameObject.FindGameObjectWithTag("WINTERPARTICLES"); 
            if (theWinterParticles != null)
            {
                theWinterParticles.SetActive(false);
            }
        }
        if(isWinter)
        {   // all buildings get their winter sprites (particularly the swap gates
            // Buildings need their winter state here because they were just created in their
            // default look.
            for (i = 0; i < theCurrentBuildings.Length; i++)
            {
                theCurrentBuildings[i].SetWinter();
            }
            theWinterParticles = GameObject.FindGameObjectWithTag("WINTERPARTICLES");
            if (!theWinterParticles)
            {
                if (Tramp.theTramp)
                {
                    theWinterParticles = Tramp.theTramp.winterParticles;
                }
            }
            if (theWinterParticles != null)
            {
                theWinterParticles.SetActive(true);
            }
        }
        
        GenerateVendors();  // generate the different vendor buildings for each new level
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 1)
        {   // close down shelters 
            CloseDownShelterBuildings();
        }
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) > 1)
        {   // use anti sleeping benches 
            SetBuildingsTurnAwayHomeless();
        }
        if (isWinter)
        {
            // ActivateWinter sets winter on rather than toggling it, so it is safe to run on a
            // city that loads already in winter.
            ActivateWinter();
        }
        // Runs after vendors and shelter closures so the items are generated against the final set
        // of buildings.
        ClinicMenu.instance.GenerateItems();    // we don't generate items before so we don't accidentally take more places than we need and colour the wrong number of things... 
        if (LibraryMenu.instance)
        {
            // The saved book effect is reapplied because buffs outlive the scene; a missing key
            // uses effect 0.
            LibraryMenu.instance.ActivateBookEffect((BOOK_EFFECTS)PlayerPrefs.GetInt("currentBookEffect", 0));	//will vary, so we use playerprefs to keep buffs going...
        }
        // good practice to manually zero anything like this, but without it adds extra difficulty to development....
        ShelterMenu.isShowing = false;
        Person.someoneIsTalking = false;
        LaundretteMenu.isShowing = false;
        BankMenu.isShowing = false;
        Popup.isShowing = false;
        VendorMenu.isShowing = false;
        PayphoneMenu.isShowing = false;
        SyndicateManager.isShowing = false;
        Person.policeChasing = false;
        LibraryMenu.isShowing = false;
        ToiletMenu.isShowing = false;
        TrashMenu.isShowing = false;
        HouseMenu.isShowing = false;
        NightEvent.isShowing = false;
        BarMenu.isShowing = false;
        JobsMenu.isShowing = false;
        ClinicMenu.isShowing = false;
        BusManager.isShowing = false;
        BuildingMenu.isShowing = false;
        PauseMenu.isShowing = false;
        Tramp.isBusking = false;
        // Refreshed at the end so a later SetWinter does not work with the null left at the top of
        // this method.
        theTreeColours = FindObjectsOfType<TreeColour>();   // Yes, we run this twice, do we need to? Yes! When new level is generated if winter is set and this is false, we still need some trees
        saveGame();
        System.GC.Collect();    // cleanup mem
    }

	public void ActivateAnimatedDecor()
	{
		StopCoroutine("DoAnimatedDecor");
		StartCoroutine("DoAnimatedDecor", true);
	}
	
	/// <summary>
	/// Each decoration waits 0.15 seconds after the previous one. For example, 20 items take 3
	/// seconds.
	/// </summary>
	IEnumerator DoAnimatedDecor(bool on)
	{
		
		WaitForSeconds theWait = new WaitForSeconds(0.15f);
		for(int i =0; i < allAnimatedDecor.Count; i++)
		{
			if(on)
			{
				allAnimatedDecor[i].TurnOn();
			}
			else
			{
				allAnimatedDecor[i].TurnOff();
			}
			yield return theWait;
		}
	}
    public void HaveASmoke()
    {   // each cig smoke has a small chance (graduated) of building addiction, if already
        theGameManager.cigUseCount++;
        Tramp.theTramp.hasSmokedToday = true;
        Tramp.theTramp.daysWithoutSmoking = 0;
		if(MaladyManager.instance.HasMalady(MaladyTypes.CIG_SMOKERS_LUNG))
		{
			// With smoker's lung, each cigarette has a 50% chance of making the tramp sick.
			if(Random.Range(0,10) < 5)
			{
				Tramp.theTramp.isSick = true;
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SICK);
			}
              
		}
		int addictionTest = 2;
		if(MaladyManager.instance.HasMalady(MaladyTypes.RECOVERING_ADDICT))
		{   //harder to get
			addictionTest = 4;
		}
		//gain 25% chance per cig of increasing addiction - have to be particularly unlucky to become an addict after just a few ciggies.. 
		if (theGameManager.cigUseCount > 2 && Random.Range(0, 12) < addictionTest + theGameManager.cigUseCount && Tramp.theTramp.happiness < 97)
        {   //gain 25% chance per cig of increasing addiction - have to be particularly unlucky to become an addict after just a few ciggies.. 
            MaladyManager.instance.IncreaseCigAddiction();
            theGameManager.cigUseCount = 0;
        }
   
    }
    public void HaveADrink()
    {   //similar to smoking, each drink gives small chance to become addicted to alcohol, and starts the beer goggles effect
        if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
        {   //half hunger if hunger
            if(Tramp.theTramp.hunger > 0)
            {
                // Liver damage halves current hunger, truncated toward zero. For example, 80 loses
                // 40 and 15 loses 7.
                Tramp.theTramp.changeHunger((int)-(Tramp.theTramp.hunger / 2));
            }
        }
        Tramp.theTramp.hasDrunkToday = true;
        Tramp.theTramp.daysWithoutDrinking = 0;   
        SaturationController.instance.DoDrunk();    //toggles on drink effect
        theGameManager.beerUseCount++;
		int addictionTest = 2;
		if(MaladyManager.instance.HasMalady(MaladyTypes.RECOVERING_ADDICT))
		{
			addictionTest = 4;
		}
		//gain 25% chance per beer of increasing addiction - have to be particularly unlucky to become an addict after just a few beers.. 
		if (theGameManager.beerUseCount > 2 && Random.Range(0, 12) < addictionTest + theGameManager.beerUseCount && Tramp.theTramp.happiness < 97)
        {
            MaladyManager.instance.IncreaseAlcAddiction();
            theGameManager.beerUseCount = 0;
        }
   
    }
    public void DeactivateAnimatedDecor()
    {
		for (int i = 0; i < allAnimatedDecor.Count; i++)
		{
			allAnimatedDecor[i].TurnOff();
		}
    }
    public void SetBuildingsTurnAwayHomeless()
    {   // some buildings are spiky bastards, this just sets them up to be so...
        for (int i = 0; i < theCurrentBuildings.Length; i++)
        {
            theCurrentBuildings[i].SetWillTurnHomelessAway();
        }
    }
 
    public void SpawnParkedCars()
    {
        for(int i = 0; i < parkedCars.Length; i++)
        {
            // Disabling and re-enabling restarts each car's enable logic before it is moved.
            parkedCars[i].SetActive(false);
            parkedCars[i].SetActive(true);
            // x = Random.Range(-100, 100) * (i + 1) * 6. For car 0 that is -600 to 594 in steps of
            // 6; for car 1, -1200 to 1188. Later cars can spread further out.
            Vector3 position = new Vector3((Random.Range(-100, 100) * ((i + 1)*2) * 3), -3.25f, -6);
            parkedCars[i].transform.position = position;
        }
    }
    // we have the drugs option
    public void DoDrugs() {
        Tramp.theTramp.changeHappiness(InventoryManager.DRUGS_HAPPINESS);
        if (!MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT))
        {
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.BECAME_ADDICTED);

        }
        // The malady is added on every use. The popup above only shows the first time.
        MaladyManager.instance.AddMalady(MaladyTypes.DRUGS_ADDICT);
		theGameManager.drugsTakenCount++;	// lets us slowly increase chance over 3 uses
		// Addiction level rises on every third use: counts 1 and 2 do nothing, count 3 raises it
		// and resets to 0.
		if(theGameManager.drugsTakenCount > 2)
		{
			MaladyManager.instance.IncreaseDrugsAddiction();
			theGameManager.drugsTakenCount = 0;
        }
		theGameManager.hasTakenDrugsToday = true;
		theGameManager.daysWithoutDrugs = 0;
    }

    IEnumerator FixResidency()
    {
        // Retries every 2 seconds until at least two shelters exist, then reattaches the saved
        // residency by its ID.
        yield return new WaitForSeconds(2);
        if (shelterBuildingBuildings.Count < 2)
        {
            StartCoroutine(FixResidency());// fix later
        }
        else
        {
            if(hasResidency && residentialShelter == null)
            {
                //adjust residency here
                for(int i = 0; i < shelterBuildingBuildings.Count; i++)
                {
                    if(shelterBuildingBuildings[i].thisShelterID == residentialShelterID)
                    {
                        residentialShelter = shelterBuildingBuildings[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Saved prefs are wiped, but the cold-warning flag and speech-bubble scale are written back so
    /// they survive. Destroying the manager lets the next scene's Start create a fresh one.
    /// </summary>
    public void Reset()
    {       // for the demo direct reload, we don't want to drop back to full $5, but if player returns to menu (trampselector) to reset the game, we need a full zero (for dev at least).
        MusicManager.theMusicManager.StopMusic(false);
		PauseMenu.canPause = false;
        PlayerPrefs.DeleteAll();

        if (hasShownColdWarning)
        {
            PlayerPrefs.SetInt("hasShownColdWarning", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasShownColdWarning", 0);
        }
        PlayerPrefs.SetFloat("speechScale", speechBubbleMaxScale);
		ChoiceBubbles theChoiceBubbles = FindObjectOfType<ChoiceBubbles>();
		
		if (theChoiceBubbles)
		{
			theChoiceBubbles.End();
		}
		
		if(StoryManager.instance)
		{
			StoryManager.instance.Reset();
		}
		if (PerkManager.instance)
		{
			PerkManager.instance.Reset();
		}
        syndicateOverpaidCount = 0;
        syndicateUnderpaidCount = 0;
		hasBillsNumber = false;
		hasMaggiesNumber = false;
		hasJoesNumber = false;
		hasDealersNumber = false;
        
		syndicateDoneToday = false;
		TimeManager.isRaining = false;
		TimeManager.startedRaining = false;
		pepDrinkDays = 0;
		timesHelpedOtherHomeless = 0;
		daysSinceLastClothingWash = 0;
        daysWithoutDrugs = 0;
        foundScratchcardCount = 0;
		hasTakenDrugsToday = false;
        shortStudyUsed = false;
        ProgressionManager.instance.currentCharacterClass = CHARACTER_CLASS.POVERTY;
        currentLibraryBookUsed = false;
		daysWithResidencyNotAtShelter = 0;
		hasResidency = false;
		hasBankAccount = false;
		drugsTakenCount = 0;
        daysWithoutCrime = 0;
        committedCrimeToday = false;
        startingCharacterTraitsDone = false;
		residencyDayCount = 0;
		// New seed for the next game: Random.value * 99999, truncated to an int. For example, 0.25
		// gives 24999.
		theRandomSeed = (int)(Random.value * 99999);
		hasFeltColdToday = false;
		daysWithoutResidencyWithAccount = 0;
		residentialShelterID = -99;
        daysWithHighHappiness = 0;
		lowHappinessDays = 0;
		workWarningsRecieved = 0;
		hasWarmedToday = false;
        
		currentLibraryBookDays = 0;
        energyDrinkDays = 0;

        daysSinceLastRental = 0;
        Tramp.isBusking = false;
        
        currentWinterDays = 0;
        bookRentalDays = 0;
        MessageBubble.isShowing = false;
        stealCount = 0;
        totalCampStealCount = 0;
        stealSuccessCount = 0;
        didMoveToday = false;
        mobileCredit = MobileMenu.MAX_CREDIT;
        Popup.isShowing = false;
        Person.policeChasing = false;
        policeCaughtCount = 0;
        drugsEventShown = false;

        usedNovelToday = false;
        usedTextbookToday = false;
        daysSincelastStudy = 0;
        usedLibraryToday = false;
        hasStudiedToday = false;
        usingJobSuccessBoost = false;
        isWinter = false;
        scrapCollectCount = 0;
        scrapRecycleCount = 0;
        abuseCount = 0;
        movedAreaCount = 0;
        totalTrashUseCount = 0;
        totalStudyCount = 0;
        totalStudyWhileSadCount = 0;
        daysSinceLastStory = 0;
        InventoryManager.instance.Reset();
        GovEvent.instance.Reset();
		if(PauseMenu.instance != null)
		{
			PauseMenu.instance.SaveData();
		}
        SaveOptions();
		if(Tramp.theTramp)
		{
			Tramp.theTramp.hygieneIncreaseCount = 0;
		}
		ProgressionManager.instance.SaveData();
        isFreshSave = true;
        Tramp.cashAmount = 5f;
        addictedToDrugs = false;
        totalHappinessLost = 0;
        totalCashEarned = 0;
		Tramp.hasDeoderant = false;
        Tramp.hasGuitar = false;
        Tramp.hasJob = false;
        Tramp.hasNewClothes = false;
        Tramp.hasSleepingBag = false;
        Tramp.hasWorkedToday = false;
        Popup.lowHappinessDone = false;
        Tramp.deoDays = 0;
        Tramp.theTramp.Reset();
        JobsMenu.Reset();
		if(MaladyManager.instance)
		{
			MaladyManager.instance.Reset();
		}
        if (GovEvent.instance)
        {
            GovEvent.instance.Reset();
        }
        TimeManager.hours = 7.0f;
        TimeManager.minutes = 0;
        cashAmount = 5.0f;
        hunger = 100;
        happiness = 100;
        hygiene = 100;
        hasDog = 0;
        dogDayCount = 0;
        dayCount = 0;
        startLeft = false;
        levelTarget = 0;
        isSick = 0;
        daysWorked = 0;
        applicationsMade = 0;
        shelterUseCount = 0;
        begCount = 0;
        trashUseCount = 0;
        cigUseCount = 0;
        beerUseCount = 0;     
        policeWarningCount = 0;
        studyLevel = 0;
        PedestrianManager.currentPolice = 0;
        PedestrianManager.currentPeople = 0;
        for (int i = 0; i < perkCollection.Length; i++)
        {
            perkCollection[i] = false;
        }
        totalCashEarned = 0;
        PlayerPrefs.Save();
        Destroy(gameObject);
    }
    public void SaveOptions()
    {
        int autoEatValue = 0;
        int fastStartValue = 0;
        if (PauseMenu.AutoEatOn)
        {
            autoEatValue = 1;
        }
        if(PauseMenu.FastStartOn)
        {
            fastStartValue = 1;
        }
        PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
        PlayerPrefs.SetInt("AutoEat", autoEatValue);
        PlayerPrefs.SetInt("FastStart", fastStartValue);
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetFloat("SFXVolume", SFXVolume);
        PlayerPrefs.SetFloat("MasterVolume",MasterVolume);
        PlayerPrefs.SetFloat("speechScale", speechBubbleMaxScale);

        if (Screen.fullScreen)
        {
            PlayerPrefs.SetInt("Fullscreen", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Fullscreen", 0);
        }
    }
	public void BigReset()
	{	//movign a little messy, b/c demo is running, but see out this demo run
        drugsEventShown = false;
        MusicManager.theMusicManager.StopMusic(true);
        PauseMenu.canPause = false;
        Person.policeChasing = false;
        usingJobSuccessBoost = false;
        startingCharacterTraitsDone = false;
        hasTakenDrugsToday = false;
        didMoveToday = false;
        hasFeltColdToday = false;
        syndicateDoneToday = false;
        hasMaggiesNumber = false;
        hasBillsNumber = false;
        hasJoesNumber = false;
        hasDealersNumber = false;
        syndicateOverpaidCount = 0;
        syndicateUnderpaidCount = 0;
        
        pepDrinkDays = 0;
        timesHelpedOtherHomeless = 0;
        totalCampStealCount = 0;
        workWarningsRecieved = 0;
        daysSinceLastClothingWash = 0;
        ProgressionManager.instance.daysSurvivedPreviously = 0;
        abuseCount = 0;
        currentLibraryBookDays = 0;
        daysSinceLastRental = 0;
        bookRentalDays = 0;
        drugsTakenCount = 0;
        // Unlike Reset, this reseeds the generator immediately, so anything random before the next
        // load already uses the new sequence.
        theRandomSeed = (int)(Random.value * 99999);
        Random.InitState(theRandomSeed);
        daysWithoutDrugs = 0;
        // Progression manager buffs
        savedMentalMaladyA = MaladyTypes.ADHD;
        savedMentalMaladyB = MaladyTypes.ADHD;
        lowHappinessDays = 0;
        daysWithoutCrime = 0;
        committedCrimeToday = false;
        hasResidency = false;
        currentLibraryBookUsed = false;
		daysWithResidencyNotAtShelter = 0;
		hasBankAccount = false;
		residencyDayCount = 0;
		daysWithoutResidencyWithAccount = 0;
		residentialShelterID = -99;
        daysWithHighHappiness = 0;
        foundScratchcardCount = 0;
        shortStudyUsed = false;
        InventoryManager.instance.Reset();
        GovEvent.instance.Reset();
        // Deletes prefs after resetting the managers, so anything they saved on reset is wiped
        // too. The cold warning and speech scale are not restored here.
        PlayerPrefs.DeleteAll();
		if(StoryManager.instance)
		{
			StoryManager.instance.Reset();
		}
		if (PerkManager.instance)
		{
			PerkManager.instance.Reset();
		}
		if(Tramp.theTramp)
		{
			Tramp.theTramp.hygieneIncreaseCount = 0;
		}
        energyDrinkDays = 0;
        hasWarmedToday = false;
        // Unlike Reset, the progression manager is also destroyed, dropping its carried-over
        // progress.
        Destroy(ProgressionManager.instance.gameObject);
        mobileCredit = MobileMenu.MAX_CREDIT;
        currentWinterDays = 0;
        stealCount = 0;
        movedAreaCount = 0;
        stealSuccessCount = 0;
        policeCaughtCount = 0;
        Tramp.isBusking = false;
        totalTrashUseCount = 0;
        isFreshSave = true;
        usedNovelToday = false;
        usedLibraryToday = false;
        daysSincelastStudy = 0;
        hasStudiedToday = false;
        usedTextbookToday = false;
        Tramp.cashAmount = 5f;
        addictedToDrugs = false;
        totalHappinessLost = 0;
        totalCashEarned = 0;
        isWinter = false;
        scrapCollectCount = 0;
        scrapRecycleCount = 0;
        totalStudyWhileSadCount = 0;
        Tramp.hasDeoderant = false;
        Tramp.hasGuitar = false;
        Tramp.hasJob = false;
        Tramp.hasNewClothes = false;
        Tramp.hasSleepingBag = false;
        Tramp.hasWorkedToday = false;
        Popup.lowHappinessDone = false;
        Tramp.deoDays = 0;
        totalStudyCount = 0;
        totalCampStealCount = 0;
        Tramp.theTramp.Reset();
        JobsMenu.Reset();
        TimeManager.hours = 7.0f;
        TimeManager.minutes = 0;
		if(MaladyManager.instance)
		{
			MaladyManager.instance.Reset();
		}
        cashAmount = 5.0f;
        hunger = 100;
        happiness = 100;
        hygiene = 100;
        hasDog = 0;
        dogDayCount = 0;
        dayCount = 0;
        startLeft = false;
        levelTarget = 0;
        isSick = 0;
        daysWorked = 0;
        applicationsMade = 0;
        shelterUseCount = 0;
        begCount = 0;
        trashUseCount = 0;
        cigUseCount = 0;
        beerUseCount = 0;
        policeWarningCount = 0;
        studyLevel = 0;
        PedestrianManager.currentPolice = 0;
        PedestrianManager.currentPeople = 0;
        for (int i = 0; i < perkCollection.Length; i++)
        {
            perkCollection[i] = false;
        }
        totalCashEarned = 0;
        Destroy(gameObject);
    }
    void loadGame()
    {   // we load the game to set the correct stats...
        // Without the saveExists key, nothing is read and the scene's defaults are used.
        saveExists = PlayerPrefs.GetInt("saveExists", 0);
        if (saveExists == 0)
        {   // no Save? ok, set a random RNG, and just use the game as it's initialised in unity, no overrides
            // Seed for a game with no save: a random integer from 0 to 9998, scaled by a value in
            // 0..1 and truncated. For example, 5000 * 0.5 gives 2500.
            theRandomSeed = (int)((Random.Range(0, 9999)) * Random.value);  // set a random random number..
            Random.InitState(theRandomSeed);
            isFreshSave = true;
            return;
        }
        // essentially just a string of set player prefs, multiple options, here we update week after week...
        isFreshSave = false;
        MessageBubble.amountOfBubbles = 0;
        // The generator is reseeded only when the saved seed differs from the one already in use.
        // This keeps the current sequence intact when the city is rebuilt in the same session.
        int currentSeed = theRandomSeed;
        theRandomSeed = PlayerPrefs.GetInt("theSeed", 5000);
        print("current Seed:  " + currentSeed);
        print("saved Seed:  " + theRandomSeed);
        if (currentSeed != theRandomSeed)
        {
            Random.InitState(theRandomSeed);
        }

        if(PlayerPrefs.GetInt("hasShownColdWarning", 0) == 1)
        {
            hasShownColdWarning = true;
        }
        daysSinceLastClothingWash = PlayerPrefs.GetInt("daysSinceLastClothingWash", 0);
        hunger = PlayerPrefs.GetFloat("hunger", 100);
        happiness = PlayerPrefs.GetFloat("幸福值", 100);
        hygiene =   PlayerPrefs.GetFloat("清洁值", 100);

        totalHappinessLost = PlayerPrefs.GetInt("totalHappinessLost", 0);
        crimeLevel = PlayerPrefs.GetInt("crimeLevel", 0);
        homelessRep = PlayerPrefs.GetInt("homelessRep", 0);
        savedPosition = PlayerPrefs.GetFloat("savedPosition", 0);
        
        energyDrinkDays = PlayerPrefs.GetInt("energyDrinkDays", 0);
        timesHelpedOtherHomeless = PlayerPrefs.GetInt("timesHelpedOtherHomeless", 0);
        if (PlayerPrefs.GetInt("syndicateAllowed", 0) == 1)
        {
            syndicateAllowed = true;
        }
        else
        {
            syndicateAllowed = false;
        }
        if (PlayerPrefs.GetInt("billTeachingAllowed", 0) == 1)
        {
            billTeachingAllowed = true;
        }
        else
        {
            billTeachingAllowed = false;
        }
        if (PlayerPrefs.GetInt("joeSupportAllowed", 0) == 1)
        {
            joeSupportAllowed = true;
        }
        else
        {
            joeSupportAllowed = false;
        }
        if (PlayerPrefs.GetInt("syndicateDoneToday", 0) == 1)
        {
            syndicateDoneToday = true;
        }
        else
        {
            syndicateDoneToday = false;
        }
		if (PlayerPrefs.GetInt("hasEatenToday", 0) == 1)
		{
			hasEatenToday = true;
		}
		else
		{
			hasEatenToday = false;
		}
		if (PocketManager.instance)
		{
			PocketManager.instance.LoadData();
		}
        if (PlayerPrefs.GetInt("hasMaggiesNumber", 0) == 1)
        {
            hasMaggiesNumber = true;
        }
        if (PlayerPrefs.GetInt("hasJoesNumber", 0) == 1)
        {
            hasJoesNumber = true;
        }
        if (PlayerPrefs.GetInt("hasBillsNumber", 0) == 1)
        {
            hasBillsNumber = true;
        }
        if (PlayerPrefs.GetInt("hasDealersNumber", 0) == 1)
        {
            hasDealersNumber = true;
        }
        daysWithoutDrugs = PlayerPrefs.GetInt("daysWithoutDrugs", 0);
        speechBubbleMaxScale = PlayerPrefs.GetFloat("speechScale", .39f);
        // 21 is the fallback stored value when no malady was saved.
        savedMentalMaladyA = (MaladyTypes)PlayerPrefs.GetInt("savedMentalMaladyA", 21);
        savedMentalMaladyB = (MaladyTypes)PlayerPrefs.GetInt("savedMentalMaladyB", 21);

        drugsTakenCount = PlayerPrefs.GetInt("drugsTakenCount", 0);
        pepDrinkDays = PlayerPrefs.GetInt("pepDrinkDays", 0);
        if (PlayerPrefs.GetInt("hasTakenDrugsToday", 0) == 1)
        {
            hasTakenDrugsToday = true;
        }
        else
        {
            hasTakenDrugsToday = false;
        }
        // Only a stored value of 2 or more turns the reminder off, so a missing key leaves it on.
        if (PlayerPrefs.GetInt("eatReminder", 0) < 2)
        {
            eatReminderOn = true;
        }
        else
        {
            eatReminderOn = false;
        }
        syndicateOverpaidCount = PlayerPrefs.GetInt("syndicateOverpaidCount", 0);
        syndicateUnderpaidCount = PlayerPrefs.GetInt("syndicateUnderpaidCount", 0);

        foundScratchcardCount = PlayerPrefs.GetInt("foundScratchcardCount", 0);
        if(PlayerPrefs.GetInt("startingCharacterTraitsDone", 0) == 1)
        {
            startingCharacterTraitsDone = true;
            
        }
        else
        {
            startingCharacterTraitsDone = false;
        }
        if (PlayerPrefs.GetInt("shortStudyUsed", 0) == 1)
        {
            shortStudyUsed = true;
        }
        currentSavedVeteranItem = PlayerPrefs.GetInt("currentSavedVeteranItem", 22);
        daysWithoutCrime = PlayerPrefs.GetInt("daysWithoutCrime", 0);
        if(PlayerPrefs.GetInt("committedCrimeToday") == 1)
        {
            committedCrimeToday = true;
        }
        else
        {
            committedCrimeToday = false;
        }
        if(PlayerPrefs.GetInt("currentLibraryBookUsed", 0) == 1)
        {
            currentLibraryBookUsed = true;
        }
        else
        {
            currentLibraryBookUsed = false;
        }
        lowHappinessDays = PlayerPrefs.GetInt("lowHappinessDays", 0);	//toggles overcrowd event
        workWarningsRecieved = PlayerPrefs.GetInt("workWarningsRecieved", 0);
        daysSinceLastStory = PlayerPrefs.GetInt("daysSinceLastStory", 0);
       
		daysWithResidencyNotAtShelter = PlayerPrefs.GetInt("daysWithResidencyNotAtShelter", 0);
		residencyDayCount = PlayerPrefs.GetInt("residencyDayCount", 0);
		residentialShelterID = PlayerPrefs.GetInt("residentialShelterID", -99);
        if (PlayerPrefs.GetInt("hasResidency", 0) == 1)
        {
            hasResidency = true;
        }
        else
        {
            hasResidency = false;
        }
		if (PlayerPrefs.GetInt("hasBankAccount", 0) == 1)
        {
            hasBankAccount = true;
        }
        else
        {
            hasBankAccount = false;
        }
		daysWithoutResidencyWithAccount = PlayerPrefs.GetInt("daysWithoutResidencyWithAccount", 0);
		totalCampStealCount = PlayerPrefs.GetInt("totalCampStealCount", 0);
        
        currentWinterDays = PlayerPrefs.GetInt("currentWinterDays", 0);
        daysSinceLastWinterChange = PlayerPrefs.GetInt("daysSinceLastWinterChange", 0);
        mobileCredit = PlayerPrefs.GetInt("mobileCredit", 20);
        cashAmount = PlayerPrefs.GetFloat("cash", 5);
        totalCashEarned = PlayerPrefs.GetFloat("totalCash", 0);
        scrapCollectCount = PlayerPrefs.GetInt("scrapCollectionCount", 0);
        scrapRecycleCount = PlayerPrefs.GetInt("scrapRecycleCount", 0);
        abuseCount = PlayerPrefs.GetInt("abuseCount", 0);
        stealCount = PlayerPrefs.GetInt("stealCount", 0);
        stealSuccessCount = PlayerPrefs.GetInt("stealSuccessCount", 0);
        movedAreaCount = PlayerPrefs.GetInt("movedAreaCount", 0);
        totalTrashUseCount = PlayerPrefs.GetInt("totalTrashUseCount",0);
        totalStudyCount = PlayerPrefs.GetInt("totalStudyCount", 0);
        totalStudyWhileSadCount = PlayerPrefs.GetInt("totalStudyWhileSadCount", 0);
        policeCaughtCount = PlayerPrefs.GetInt("policeCaughtCount", 0);
        daysWithHighHappiness = PlayerPrefs.GetInt("daysWithHighHappiness", 0);
        currentLibraryBookDays = PlayerPrefs.GetInt("currentLibraryBookDays", 0);
        daysSinceLastRental = PlayerPrefs.GetInt("daysSinceLastRental", 0);
        bookRentalDays = PlayerPrefs.GetInt("bookRentalDays", 0);
		hasDog = PlayerPrefs.GetInt("hasDog", 0);
        dayCount = PlayerPrefs.GetInt("dayCount", 0);
        isSick = PlayerPrefs.GetInt("isSick", 0);
        // After day 5, both sleeping tutorials count as done whatever was saved.
        if (PlayerPrefs.GetInt("hasSleptShelter", 0) == 1 || dayCount > 5)
        {
            hasSleptShelter = true;
        }
        else
        {
            hasSleptShelter = false;
        }
        if (PlayerPrefs.GetInt("hasSleptOutside", 0) == 1 || dayCount > 5)
        {
            hasSleptOutside = true;
        }
        else
        {
            hasSleptOutside = false;
        }
        dogHunger = PlayerPrefs.GetFloat("dogHunger", 100);
        studyLevel = PlayerPrefs.GetFloat("studyLevel", 0);
        trashCount = PlayerPrefs.GetFloat("trashCount", 0);
        daysWorked = PlayerPrefs.GetInt("daysWorked", 0);
        applicationsMade = PlayerPrefs.GetInt("applicationsMade", 0);
        shelterUseCount = PlayerPrefs.GetInt("shelterUseCount", 0);
        begCount = PlayerPrefs.GetInt("begCount", 0);
        trashUseCount = PlayerPrefs.GetInt("trashUseCount", 0);
        cigUseCount = PlayerPrefs.GetInt("cigUseCount", 0);
        beerUseCount = PlayerPrefs.GetInt("beerUseCount", 0);
        policeWarningCount = PlayerPrefs.GetInt("policeWarningCount", 0);

        // Several flags here are only ever set to true on load and are only written when true, so
        // once set they last until prefs are deleted.
        if (PlayerPrefs.GetInt("startBonusDone", 0) == 1)
        {
            startBonusDone = true;
        }

        if (PlayerPrefs.GetInt("addictedToDrugs", 0) == 1)
        {
            addictedToDrugs = true;
        }
        if (PlayerPrefs.GetInt("isWinter", 0) == 1)
        {
            isWinter = true;
        }
        if (PlayerPrefs.GetInt("hasGuitar", 0) == 1)
        {
            Tramp.hasGuitar = true;
        }
        if (PlayerPrefs.GetInt("hasNewClothes", 0) == 1)
        {
            Tramp.hasNewClothes = true;
        }
		Tramp.dailyIssueCount = PlayerPrefs.GetInt("dailyPapers", 0);	//replacing the bigissue bool 
        if (PlayerPrefs.GetInt("hasJob", 0) == 1)
        {
            Tramp.hasJob = true;
        }
        if(MaladyManager.instance)
        {
            MaladyManager.instance.LoadData();
        }
        if(StoryManager.instance)
        {
            StoryManager.instance.LoadData();
        }
        if(BankMenu.instance)
        {   // bank menu manages the mortgage data... 
            BankMenu.instance.LoadData();
        }
        
        for (int i = 0; i < perkCollection.Length; i++)
        {
			if (PlayerPrefs.GetInt("PERKS" + i, 0) == 1)
			{
				perkCollection[i] = true;
			}
        }
        if (PerkManager.instance)
        {
            PerkManager.instance.LoadData();
        }
       
        // The stored integers 0 to 5 map to jobs and must match saveGame. -1 means no job and
        // leaves currentJob unchanged.
        switch (PlayerPrefs.GetInt("jobType", -1))
        {
            case 0:
                JobsMenu.currentJob = JobsMenu.jobTypes.BIG_ISSUE;
                break;
            case 1:
                JobsMenu.currentJob = JobsMenu.jobTypes.CONSTRUCTION;
                break;
            case 2:
                JobsMenu.currentJob = JobsMenu.jobTypes.CAFE;
                break;
            case 3:
                JobsMenu.currentJob = JobsMenu.jobTypes.SHOP_ASSISTANT;
                break;
            case 4:
                JobsMenu.currentJob = JobsMenu.jobTypes.FAST_FOOD;
                break;
            case 5:
                JobsMenu.currentJob = JobsMenu.jobTypes.STREET_CLEANER;
                break;

        }
        // Skipped after a move, because the new city starts at position 0.
        if (!movedToNewCity)
        {   // moving to new city handled in the move to new area function...
            if(Tramp.theTramp)
            {
                float tempHolder = PlayerPrefs.GetFloat("worldPosition", 0);
                // Positions outside ±650 are ignored and the tramp keeps its scene position.
                if (tempHolder > -650 && tempHolder < 650)
                {
                    Tramp.theTramp.transform.position = new Vector3(tempHolder, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
                }
            }
        }
        if (Tramp.theTramp)
        {
			Tramp.theTramp.hygieneIncreaseCount = PlayerPrefs.GetInt("hygieneIncreaseCount",0);
			Tramp.theTramp.happiness = happiness;
            Tramp.theTramp.hunger = hunger;
            Tramp.theTramp.hygiene = hygiene;
            Tramp.theTramp.crimeLevel = crimeLevel;
            Tramp.theTramp.homelessReputation = homelessRep;
            if (savedPosition > -650 && savedPosition < 650)
            {
                Tramp.theTramp.transform.position = new Vector3(savedPosition, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
            }
            Tramp.theTramp.dogHunger = dogHunger;
            Tramp.theTramp.study = studyLevel;
            Tramp.theTramp.trashCount = trashCount;
            // Zero changes refresh the tramp's displays from the values just loaded.
            Tramp.theTramp.changeHappiness(0);
            Tramp.theTramp.changeHunger(0);//due to the above time  - too late in load order
            Tramp.theTramp.changeHygiene(0);
            Tramp.theTramp.policeWarningCount = policeWarningCount;
         
        }
        Tramp.cashAmount = cashAmount;
        if (PauseMenu.instance)
        {
            PauseMenu.instance.LoadData();
        }

    }
    public void ShowRewardIcon(RewardPopIcon.RewardType theType)
    {   //show icon above tramps head
        // One icon is created per call; the icon itself handles its animation.
        RewardPopIcon anIcon = Instantiate(theRewardPopIcon);
        anIcon.DoReward(theType);

    }
    public void saveGame()
    {   //called via event mostly, to save game stats - 
        // Pulls live values from the tramp first, so the fields saved below are current.
        PrepareValues();
        PlayerPrefs.SetInt("saveExists", 1);
        PlayerPrefs.SetInt("theSeed", theRandomSeed);
		if (hasEatenToday)
		{
			PlayerPrefs.SetInt("hasEatenToday", 1);
		}
		else
		{
			PlayerPrefs.SetInt("hasEatenToday", 0);
		}
        if (hasShownColdWarning)
        {
            PlayerPrefs.SetInt("hasShownColdWarning", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasShownColdWarning", 0);
        }
        if (hasSleptOutside)
        {
            PlayerPrefs.SetInt("hasSleptOutside", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasSleptOutside", 0);
        }
        if (hasSleptShelter)
        {
            PlayerPrefs.SetInt("hasSleptShelter", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasSleptShelter", 0);
        }
        PlayerPrefs.SetFloat("hunger", hunger);
        PlayerPrefs.SetFloat("幸福值", happiness);
        PlayerPrefs.SetFloat("清洁值", hygiene);
        PlayerPrefs.SetFloat("cash", cashAmount);
        PlayerPrefs.SetFloat("savedPosition", savedPosition);
        if(startingCharacterTraitsDone)
        {
            PlayerPrefs.SetInt("startingCharacterTraitsDone", 1);
        }
        else
        {
            PlayerPrefs.SetInt("startingCharacterTraitsDone", 0);
        }
        if (syndicateAllowed)
        {
            PlayerPrefs.SetInt("syndicateAllowed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("syndicateAllowed", 0);
        }
        if (billTeachingAllowed)
        {
            PlayerPrefs.SetInt("billTeachingAllowed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("billTeachingAllowed", 0);
        }
        if (joeSupportAllowed)
        {
            PlayerPrefs.SetInt("joeSupportAllowed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("joeSupportAllowed", 0);
        }
		if (PocketManager.instance)
		{
			PocketManager.instance.SaveData();
		}
        PlayerPrefs.SetInt("daysWithoutDrugs", daysWithoutDrugs);
        PlayerPrefs.SetInt("timesHelpedOtherHomeless", timesHelpedOtherHomeless);
        PlayerPrefs.SetInt("pepDrinkDays", pepDrinkDays);
        if (syndicateDoneToday)
        {
            PlayerPrefs.SetInt("syndicateDoneToday", 1);
        }
        else
        {
            PlayerPrefs.SetInt("syndicateDoneToday", 0);
        }
        if (hasBillsNumber)
        {
            PlayerPrefs.SetInt("hasBillsNumber", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasBillsNumber", 0);
        }
        if (hasMaggiesNumber)
        {
            PlayerPrefs.SetInt("hasMaggiesNumber", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasMaggiesNumber", 0);
        }
        if (hasJoesNumber)
        {
            PlayerPrefs.SetInt("hasJoesNumber", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasJoesNumber", 0);
        }
        PlayerPrefs.SetInt("syndicateOverpaidCount", syndicateOverpaidCount);
        PlayerPrefs.SetInt("syndicateUnderpaidCount", syndicateUnderpaidCount);
        if (hasDealersNumber)
        {
            PlayerPrefs.SetInt("hasDealersNumber", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasDealersNumber", 0);
        }
        if (hasTakenDrugsToday)
        {
            PlayerPrefs.SetInt("hasTakenDrugsToday", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasTakenDrugsToday", 0);
        }
        PlayerPrefs.SetInt("daysSinceLastClothingWash", daysSinceLastClothingWash);
        PlayerPrefs.SetFloat("totalCash", totalCashEarned);
        PlayerPrefs.SetInt("drugsTakenCount", drugsTakenCount);
        PlayerPrefs.SetFloat("speechScale", speechBubbleMaxScale);
        PlayerPrefs.SetInt("currentLibraryBookDays", currentLibraryBookDays);
        PlayerPrefs.SetInt("daysSinceLastRental", daysSinceLastRental);
        PlayerPrefs.SetInt("bookRentalDays", bookRentalDays);
        PlayerPrefs.SetInt("foundScratchcardCount", foundScratchcardCount);
        if(shortStudyUsed)
        {
            PlayerPrefs.SetInt("shortStudyUsed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("shortStudyUsed", 0);
        }
        PlayerPrefs.SetInt("savedMentalMaladyA", (int)savedMentalMaladyA);
        PlayerPrefs.SetInt("savedMentalMaladyB", (int)savedMentalMaladyB);
        if(currentLibraryBookUsed)
        {
            PlayerPrefs.SetInt("currentLibraryBookUsed", 1);
        }
        else
        {
            PlayerPrefs.SetInt("currentLibraryBookUsed", 0);
        }
        PlayerPrefs.SetInt("daysWithoutCrime", daysWithoutCrime);
        if(committedCrimeToday)
        {
            PlayerPrefs.SetInt("committedCrimeToday", 1);
        }
        else
        {
            PlayerPrefs.SetInt("committedCrimeToday", 0);
        }
        PlayerPrefs.SetInt("currentSavedVeteranItem", currentSavedVeteranItem);
        PlayerPrefs.SetInt("stealCount", stealCount);
        PlayerPrefs.SetInt("stealSuccessCount", stealSuccessCount);
        PlayerPrefs.SetInt("scrapCollectionCount", scrapCollectCount);
        PlayerPrefs.SetInt("scrapRecycleCount", scrapRecycleCount);
        PlayerPrefs.SetInt("abuseCount", abuseCount);
        PlayerPrefs.SetInt("movedAreaCount", movedAreaCount);
        PlayerPrefs.SetInt("totalTrashUseCount", totalTrashUseCount);
        PlayerPrefs.SetInt("totalStudyCount", totalStudyCount);
        PlayerPrefs.SetInt("totalStudyWhileSadCount", totalStudyWhileSadCount);
        PlayerPrefs.SetInt("energyDrinkDays", energyDrinkDays);
        PlayerPrefs.SetInt("currentWinterDays", currentWinterDays);
        PlayerPrefs.SetInt("workWarningsRecieved", workWarningsRecieved);
        PlayerPrefs.SetInt("daysWithHighHappiness", daysWithHighHappiness);

        if (JobsMenu.theJobsMenu)
        {
            if(JobsMenu.theJobsMenu.currentWorkBuffs != null)
            {
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Count > 0)
                {
                    // Up to five work buffs are saved. Slots beyond the current count keep
                    // whatever was stored before.
                    PlayerPrefs.SetInt("WORKBUFF1", (int)JobsMenu.theJobsMenu.currentWorkBuffs[0]);
                }
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Count > 1)
                {
                    PlayerPrefs.SetInt("WORKBUFF2", (int)JobsMenu.theJobsMenu.currentWorkBuffs[1]);
                }
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Count > 2)
                {
                    PlayerPrefs.SetInt("WORKBUFF3", (int)JobsMenu.theJobsMenu.currentWorkBuffs[2]);
                }
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Count > 3)
                {
                    PlayerPrefs.SetInt("WORKBUFF4", (int)JobsMenu.theJobsMenu.currentWorkBuffs[3]);
                }
                if (JobsMenu.theJobsMenu.currentWorkBuffs.Count > 4)
                {
                    PlayerPrefs.SetInt("WORKBUFF5", (int)JobsMenu.theJobsMenu.currentWorkBuffs[4]);
                }
            }
        }

        PlayerPrefs.SetInt("daysWithResidencyNotAtShelter", daysWithResidencyNotAtShelter);
		PlayerPrefs.SetInt("residencyDayCount", residencyDayCount);
		PlayerPrefs.SetInt("residentialShelterID", residentialShelterID);
        if (hasResidency)
        {
            PlayerPrefs.SetInt("hasResidency", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasResidency", 0);
        }
        if (hasBankAccount)
        {
            PlayerPrefs.SetInt("hasBankAccount", 1);
        }
        else
        {
            PlayerPrefs.SetInt("hasBankAccount", 0);
        }
		PlayerPrefs.SetInt("daysWithoutResidencyWithAccount", daysWithoutResidencyWithAccount);
		PlayerPrefs.SetInt("totalCampStealCount", totalCampStealCount);
        
        if (startBonusDone)
        {
            PlayerPrefs.SetInt("startBonusDone", 1);
        }
        else
        {
            PlayerPrefs.SetInt("startBonusDone", 0);
        }
        PlayerPrefs.SetInt("mobileCredit", mobileCredit);
        PlayerPrefs.SetInt("policeCaughtCount", policeCaughtCount);
		if (Tramp.theTramp)
		{
			PlayerPrefs.SetInt("hygieneIncreaseCount", Tramp.theTramp.hygieneIncreaseCount);
		}
		PlayerPrefs.SetInt("lowHappinessDays", lowHappinessDays);	//triggers big crowd/overcrowd events
        
        PlayerPrefs.SetInt("crimeLevel", crimeLevel);
        PlayerPrefs.SetInt("homelessRep", homelessRep);
		
        PlayerPrefs.SetInt("totalHappinessLost", totalHappinessLost);
		PlayerPrefs.SetInt("hasDog", hasDog);
		PlayerPrefs.SetInt("dayCount", dayCount);
		PlayerPrefs.SetInt("isSick", isSick);
		PlayerPrefs.SetInt("daysSinceLastWinterChange", daysSinceLastWinterChange);
        PlayerPrefs.SetFloat("trashCount", trashCount);
        PlayerPrefs.SetFloat("dogHunger", dogHunger);
        PlayerPrefs.SetFloat("studyLevel", studyLevel);
        PlayerPrefs.SetInt("policeWarningCount", policeWarningCount);
       
        if (addictedToDrugs)
        {
            PlayerPrefs.SetInt("addictedToDrugs", 1);
        }
        if (isWinter)
        {
            PlayerPrefs.SetInt("isWinter", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isWinter", 0);
        }
        if (Tramp.hasGuitar)
        {
            PlayerPrefs.SetInt("hasGuitar", 1);
        }
        if (Tramp.hasNewClothes)
        {
            PlayerPrefs.SetInt("hasNewClothes", 1);
        }
        // new sign of the times, now we whack items in player prefs only when saving.. 
		if (InventoryManager.instance)
		{
			PlayerPrefs.SetInt("dailyPapers", InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS));
		}
		PlayerPrefs.SetInt("daysWorked", daysWorked);
		PlayerPrefs.SetInt("applicationsMade", applicationsMade);
		PlayerPrefs.SetInt("shelterUseCount", shelterUseCount);
		PlayerPrefs.SetInt("begCount", begCount);
		PlayerPrefs.SetInt("trashUseCount", trashUseCount);
		PlayerPrefs.SetInt("cigUseCount", cigUseCount);
		PlayerPrefs.SetInt("beerUseCount", beerUseCount);
        PlayerPrefs.SetInt("daysSinceLastStory", daysSinceLastStory);

		
        if (InventoryManager.instance)
        {
            InventoryManager.instance.SaveData();   
        }

        if (PerkManager.instance)
        {
            PerkManager.instance.SaveData();
        }
        if(StoryManager.instance)
        {
            StoryManager.instance.SaveData();
        }
      
        if (MaladyManager.instance)
        {
            MaladyManager.instance.SaveData();
        }
        if(BankMenu.instance)
        {
            BankMenu.instance.SaveData();
        }
        
        // Job types are written as fixed integers 0 to 5, with -1 for none, matching loadGame.
        if (Tramp.hasJob)
        {
            PlayerPrefs.SetInt("hasJob", 1);
            switch (JobsMenu.currentJob)
            {
                case JobsMenu.jobTypes.BIG_ISSUE:
                    PlayerPrefs.SetInt("jobType", 0);
                    break;
                case JobsMenu.jobTypes.CONSTRUCTION:
                    PlayerPrefs.SetInt("jobType", 1);
                    break;
                case JobsMenu.jobTypes.CAFE:
                    PlayerPrefs.SetInt("jobType", 2);
                    break;
                case JobsMenu.jobTypes.SHOP_ASSISTANT:
                    PlayerPrefs.SetInt("jobType", 3);
                    break;
                case JobsMenu.jobTypes.FAST_FOOD:
                    PlayerPrefs.SetInt("jobType", 4);
                    break;
                case JobsMenu.jobTypes.STREET_CLEANER:
                    PlayerPrefs.SetInt("jobType", 5);
                    break;
                default:
                    PlayerPrefs.SetInt("jobType", -1);
                    break;
            }
        }
        else
        {
            PlayerPrefs.SetInt("hasJob", 0);
            PlayerPrefs.SetInt("jobType", -1);
        }
        // Perks are stored under "PERKS" plus the enum's integer value. Inserting or reordering
        // members of thePerks moves saved perks onto different perks, so new perks belong at the
        // end of the enum.
        for (int i = 0; i < perkCollection.Length; i++)
        {
            if (perkCollection[i])
            {
                PlayerPrefs.SetInt("PERKS" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("PERKS" + i, 0);
            }
        }
        if (Tramp.theTramp)
        {
            // Positions outside ±650 are saved as 0 so the load never places the tramp off the
            // street.
            if (Tramp.theTramp.transform.position.x > -650 && Tramp.theTramp.transform.position.x < 650)
            {
                PlayerPrefs.SetFloat("worldPosition", Tramp.theTramp.transform.position.x);
            }
            else
            {
                PlayerPrefs.SetFloat("worldPosition", 0);
            }
        }
    }
     public void AddEnergyDays(int days)
    {
        // Clamped to 0..2. For example, 1 + 3 gives 2.
        energyDrinkDays += days;
        if(energyDrinkDays > 2)
        {
            energyDrinkDays = 2;
        }
        if(energyDrinkDays < 0)
        {
            energyDrinkDays = 0;
        }
    }
	public void LoseResidency()
	{
		if(hasResidency)
		{
            hasResidency = false;
            residencyDayCount = 0;
            InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.RESIDENCY_CARD, 1);
            InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.LIBRARY_CARD, 1);
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.RESIDENCY_LOST_VIA_EVENT);
        }
	}
    void PrepareValues()
    {   //grab the values from the tramp script...
        if (Tramp.theTramp)
        {
            hunger = Tramp.theTramp.hunger;
            happiness = Tramp.theTramp.happiness;
            hygiene = Tramp.theTramp.hygiene;
            cashAmount = Tramp.cashAmount;
            policeWarningCount = Tramp.theTramp.policeWarningCount;
            dogHunger = Tramp.theTramp.dogHunger;
            studyLevel = Tramp.theTramp.study;
            crimeLevel = (int)Tramp.theTramp.crimeLevel;
            homelessRep = (int)Tramp.theTramp.homelessReputation;
            savedPosition = Tramp.theTramp.transform.position.x;
            Tramp.theTramp.dogHunger = dogHunger;
            Tramp.theTramp.homelessReputation = homelessRep;
            if (Tramp.theTramp.isSick)
            {
                isSick = 1;
            }
            else
            {
                isSick = 0;
            }

        }
        else
        {   // rare case where tramp is null (called in a prefab), we do as often as required until it's not, in which case this function wont be called 
            // With no tramp, this retries every second until one exists. Restarting the coroutine
            // keeps only one retry pending.
            StopCoroutine("PrepareValuesAgain");
            StartCoroutine("PrepareValuesAgain");
        }
    }
    IEnumerator PrepareValuesAgain()
    {
        yield return new WaitForSeconds(1.0f);
        PrepareValues();
    }
    public void WarningTextSaySomething(string s)
    {
        StopCoroutine("warningTextWait");
        StartCoroutine("warningTextWait", s);
    }
    public void HideWarningText()
    {
        StopCoroutine("warningTextWait");
        StopCoroutine("StopWarningTextNow");
        StartCoroutine("StopWarningTextNow");
    }
    IEnumerator StopWarningTextNow()
    {
        float percentageComplete = 0;
        while(percentageComplete < 1.0f)
        {
            if(warningText != null)
            {
                warningText.color = Color.Lerp(warningText.color, Color.clear, percentageComplete);
            }
            yield return null;
            // Fades out in about a third of a second.
            percentageComplete += Time.deltaTime * 3;
        }
        
    }
    IEnumerator warningTextWait(string s)
    {
        float timeToShow = 2.0f;
        float timeToFade = 4.0f;
        // This one message shows for 0.3 seconds and fades over 1.7; others show for 2 and fade
        // over 4.
        if (s == "选择回应")
        {
            timeToShow = 0.3f;
            timeToFade = 1.7f;
        }
		// Waits until no menu or pause screen is open before showing anything.
		while (IsInBuilding() || PauseMenu.isShowing)
		{
			yield return null;
		}
		if (!warningText)
		{
			warningText = GameObject.FindGameObjectWithTag("WARNINGTEXT").GetComponent<Text>();
		}
        warningText.text = s;

		float percentageComplete = 0;
		while (percentageComplete < 1.0f)
		{
			// Lerping from the current colour makes the fade speed up toward the end.
			Color theColor = Color.Lerp(warningText.color, Color.white, percentageComplete);
			warningText.color = theColor;
			yield return null;
			percentageComplete += Time.deltaTime / timeToFade;
		}

		yield return new WaitForSeconds(timeToShow);

		percentageComplete = 0;
		while (percentageComplete < 1.0f)
		{
			Color theColor = Color.Lerp(warningText.color, Color.clear, percentageComplete);
			warningText.color = theColor;
			yield return null;
			percentageComplete += Time.deltaTime / timeToFade;
		}
    }
    public void ShowNewIcon()
    {
        // While the icon is animating, further calls are ignored.
        if (!newIsShowing)
        {

            if (!newImage)
            {
                newImage = GameObject.FindGameObjectWithTag("NEWIMAGE").GetComponent<Image>();
            }
            StopCoroutine("NewImageFader");
            StartCoroutine("NewImageFader");
        }
    }
    /// <summary>
    /// The whole sequence runs about 6 seconds: a 1-second fade in, five 0.3-second blinks, a
    /// 2.5-second hold and a 1-second fade out.
    /// </summary>
    IEnumerator NewImageFader()
    {
        iTween.Stop(newImage.gameObject);
        iTween.PunchPosition(newImage.gameObject, Vector3.down, 1.3f);
        newIsShowing = true;
        newImage.color = Color.clear;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {

            newImage.color = Color.Lerp(Color.clear, Color.white, percentageComplete);
            yield return null;
            percentageComplete += Time.deltaTime;
        }
        newImage.color = Color.clear;
        yield return new WaitForSeconds(0.3f);
        newImage.color = Color.white;
        yield return new WaitForSeconds(0.3f);
        newImage.color = Color.clear;
        yield return new WaitForSeconds(0.3f);
        newImage.color = Color.white;
        yield return new WaitForSeconds(0.3f);
        newImage.color = Color.clear;
        yield return new WaitForSeconds(0.3f);
        newImage.color = Color.white;
        yield return new WaitForSeconds(2.5f);
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            // Ends fully transparent before the flag clears, so a new call starts from a hidden
            // icon.
            newImage.color = Color.Lerp(Color.white, Color.clear, percentageComplete);
            yield return null;
            percentageComplete += Time.deltaTime;
        }
        newIsShowing = false;
    }
    void Update()
    {
        // Debug keys only work when running in the Windows editor.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // debug keys for testing in the editor
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Tramp.theTramp.giveCash(10);
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MAGAZINE, 20);
                Tramp.theTramp.changeReputation(100);
                Tramp.theTramp.changeStudy(100);
                Tramp.theTramp.changeHappiness(100);
                Tramp.theTramp.changeHygiene(100);
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, 2);

            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                DeactivateScrapMaster();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                hasResidency = true;
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.RESIDENCY_CARD, 1);
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                TrampSelector.instance.uiCam.enabled = !TrampSelector.instance.uiCam.enabled;
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                InventoryManager.instance.DebugAddAllItems();
            }
           
            if (Input.GetKeyDown(KeyCode.G))
            {
                GovEvent.instance.CreateEvent();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                PerkManager.instance.IncreaseBegging(30);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                TimeManager.hours = 20;
                TimeManager.minutes = 45;
            }
            if (Input.GetKeyDown(KeyCode.J))
            {   // test job..
                Tramp.theTramp.giveCash(200);
                Tramp.hasJob = true;
                JobsMenu.currentJob = JobsMenu.jobTypes.CAFE;
            }
            if(Input.GetKeyDown(KeyCode.B))
            {
                Tramp.theTramp.startBusking();
            }
            if(Input.GetKeyDown(KeyCode.Y))
            {
                Tramp.theTramp.changeHappiness(-101);
            }
            if(Input.GetKeyDown(KeyCode.N))
            {
                AwardAllPerks();
            }

        }

    }

    public void ActivateDog()
    {   // got a Dog
        AwardPerk(thePerks.DOG);
        hasDog = 1;
        Dog.theDog.begin();
        Tramp.theTramp.changeDogHunger(100);
        SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.DOG);
        saveGame();
        
    }
    public void DeactivateDog()
    {   // lost the dog.... 
        // Losing the dog also clears the DOG and LOVE perks, which gate taking a dog.
        GameManager.theGameManager.hasDog = 0;
        GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.DOG] = false;
        GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.LOVE] = false;
        Dog theDog = FindObjectOfType<Dog>();
        theDog.setVisibility(false);
        // Visibility is set off on both sides of begin so the dog stays hidden after restarting.
        theDog.begin();
        theDog.setVisibility(false);
        saveGame();
    }
    public void AddPhoneNumber(PHONE_NUMBERS thePhoneNumber)
    {   // called via story manager
        switch (thePhoneNumber)
        {
            case PHONE_NUMBERS.BILL:
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.GOT_BILLS_NUMBER);
                hasBillsNumber = true;
                break;
            case PHONE_NUMBERS.MAGGIE:
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.GOT_MAGGIES_NUMBER);
                hasMaggiesNumber = true;
                break;
            case PHONE_NUMBERS.JOE:
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.GOT_JOES_NUMBER);
                hasJoesNumber = true;
                break;
            case PHONE_NUMBERS.DEALER:
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.GOT_DEALERS_NUMBER);
                hasDealersNumber = true;
                break;
        }
        saveGame();
    }
    public void IncreaseCampStealCount(int amount = 0)
    {   //careful with money managment, above a number of camp rooters, then we introduce the "ratinator" variant of the camp robber game. 
        // An amount of 0 means "add one".
        if (amount == 0)
        {
            totalCampStealCount++;
        }
        else
        {
            totalCampStealCount += amount;
        }
    }
    public bool IsInBuilding()
    {   //check if in a building, kind of important for dev, but effectively just locks out certain menus from operating if already operating. 
        bool returnValue = false;
        // A moving bus counts as being in a building, so timed popups wait for the trip to end.
        if (ClinicMenu.isShowing || SyndicateManager.isShowing || LaundretteMenu.isShowing || PayphoneMenu.isShowing || ParkedCarMenu.isShowing || TrashFireMenu.isShowing || DayLabourManager.isShowing || BankMenu.isShowing
            || VendorMenu.isShowing || BusManager.instance.busMoving
               || SubwayMenu.isShowing || ParkMenu.isShowing || PoliceMenu.isShowing || JobsMenu.isShowing || BuildingMenu.isShowing || ToiletMenu.isShowing || TrashMenu.isShowing || PrisonEvent.isShowing || LibraryMenu.isShowing || BarMenu.isShowing || HouseMenu.isShowing || ShelterMenu.isShowing)
        {
            returnValue = true;
        }
        return returnValue;
    }
	public void TogglePauseOn()
	{
        // The button is resolved lazily from the tramp. With neither the field nor the tramp's
        // button set, this does nothing.
        if(pauseButton == null && Tramp.theTramp && Tramp.theTramp.pauseButton)
        {
            pauseButton = Tramp.theTramp.pauseButton.GetComponent<Image>();    // FTL-style button near the tramp, not seen in the UI before we realised it was a good ide
        }
        else if (pauseButton == null)
        {
            return;
        }
        Tooltip.theTooltip.Hide();
        if (!thePauseButtonComponent)
		{
			thePauseButtonComponent = pauseButton.GetComponent<Button>();
		}
		if (PauseMenu.instance)
		{
			PauseMenu.instance.FadePocketMenuIn();
		}
		pauseButton.sprite = pauseOnSprite;
		thePauseButtonComponent.enabled = true;
	}
	public void TogglePauseOff()
	{
        if (!pauseButton && Tramp.theTramp)
        {
            pauseButton = Tramp.theTramp.pauseButton.GetComponent<Image>();    // FTL-style button near the tramp, not seen in the UI before we realised it was a good ide
        }
        else if (!pauseButton)
        {
            return;
        }
        Tooltip.theTooltip.Hide();
        if (!thePauseButtonComponent)
		{
			thePauseButtonComponent = pauseButton.GetComponent<Button>();
		}
		if (PauseMenu.instance)
		{
			PauseMenu.instance.FadePocketMenuOut();
		}
		pauseButton.sprite = pauseOffSprite;
		thePauseButtonComponent.enabled = false;
	}
    public bool HasPerk(thePerks thePerk)
    {   // handles perk reading
        // Indexes by the enum value, so perkCollection must be at least as long as thePerks.
        return perkCollection[(int)thePerk];
    }
    public void GenerateVendors()
    {   //random vendors for the new area
        // Every building turns its vendors on; the random value is not used.
        foreach(Building building in theCurrentBuildings)
        {
            float chance = UnityEngine.Random.value;
            building.ToggleVendors(true);
        }
    }
    public void AwardStartBonusPerk()
    {   // award on of the five initial perks at random
		// Range(0, 5) returns 0 to 4, giving each of the five perks a one-in-five chance.
		switch (Random.Range(0, 5))
		{
			case 0:
                AwardPerk(thePerks.HEALTHY);
                break;
			case 1:
                AwardPerk(thePerks.AMBITION);
				break;
			case 2:
                AwardPerk(thePerks.THIEF);
				break;
			case 3:
                AwardPerk(thePerks.RECYCLER);
				break;
			case 4:
                AwardPerk(thePerks.CHARISMA);
				break;
        }

    }
    public void AwardAllPerks()
    {   //debug helper, awards every perk
        for(int i= 0; i < perkCollection.Length; i++)
        {
            perkCollection[i] = true;
        }
    }
    public string ReplaceSwears(string s)
    {       // replacing character strings...dear lord
        // Replacements are case-sensitive and only cover the casings listed.
        s = s.Replace("fuck", "XXXX");
        s = s.Replace("shit", "XXXX");
        s = s.Replace("fucker", "XXXXXX");
        s = s.Replace("Fuck", "XXXX");
        s = s.Replace("FUCK", "XXXX");
        s = s.Replace("SHIT", "XXXX");
        s = s.Replace("prick", "XXXXX");
        s = s.Replace("Shit", "XXXX");
        s = s.Replace("cunt", "XXXXX");
        s = s.Replace("Cunt","XXXXX");
        return s;
    }
}

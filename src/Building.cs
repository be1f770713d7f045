/*
 * Builds one street block: on start it looks up the shared UI menu panels, picks a random type and
 * sprite for each child building slot, and sets up the vendors, vending machine and payphones.
 * Clicking a building makes the player walk to it. The OpenMenu coroutine then waits for arrival
 * and starts the matching fade coroutine, which shows that menu. The static panel and menu
 * references are filled by whichever Building starts first. The static history lists and counters
 * carry layout state from one Building to the next. The private isWaitingToGoIn flag ties click,
 * walk and fade together: it is set on click and cleared once a menu is shown or the visit is
 * called off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using System;

public class Building : MonoBehaviour {

	public SpriteRenderer theRenderer;
    public bool willTurnAwayHomeless;

    public enum buildingTypes{SHOP, JOB, SHELTER, CLINIC, HOUSE, POLICE, NOTHING, BAR, LIBRARY, TRASH, TOILET, PARK, SUBWAY, BANK, LAUNDRETTE, FAMILY_SHELTER}

    public enum TYPES { NORMAL, RED}
    /// <summary>
    /// Decides whether generateBuildings uses the r-prefixed sprites. Start sets it to NORMAL
    /// before generating, so on that path the RED checks see NORMAL.
    /// </summary>
    public TYPES theType;
    /// <summary>
    /// Hover marker placed over the nearest entrance collider. Start creates it from
    /// enterIconPrefab and parents it to this transform when none is assigned, so its localPosition
    /// is in this building's space.
    /// </summary>
    public EnterBuildingIcon enterIcon;
    
    public Sprite normalSprite;
    public Sprite winterSprite;

    /// <summary>
    /// Entry colliders, matched by index to theTypes: a hit on theColliders[i] reads theTypes[i].
    /// They must line up with theBuildings, and there must be at least one, because OnMouseEnter
    /// reads element 0 when there are fewer than two.
    /// </summary>
    public BoxCollider[] theColliders;
	public PayPhone[] thePayphones;

	// Building Sprites
	public GameObject[] theBuildings;
	/// <summary>
	/// One door renderer per entry of theBuildings, same index, set together with the facade sprite
	/// in generateBuildings.
	/// </summary>
	public SpriteRenderer[] theDoors;

	// Normal
	public Sprite shopBuilding, shelterBuilding, jobBuilding, policeBuilding, clinicBuilding, houseBuilding, normalBuilding, libraryBuilding, barBuilding, trashBuilding, toiletBuilding, subwayBuilding, bankBuilding, laundretteBuilding, familyShelterBuilding; 
	/// <summary>
	/// The "2" variants are used when the slot's ShouldFlip component has shouldFlip set; the plain
	/// ones are used otherwise.
	/// </summary>
	public Sprite shopBuilding2, shelterBuilding2, jobBuilding2, policeBuilding2, clinicBuilding2, houseBuilding2, normalBuilding2, libraryBuilding2, barBuilding2, trashBuilding2,toiletBuilding2, subwayBuilding2, bankBuilding2, laundretteBuilding2, familyShelterBuilding2;

	// Red
	public Sprite rshopBuilding;
	/// <summary>
	/// Red variants exist only for some types. Bank, subway and family shelter keep their normal
	/// sprites whatever theType is.
	/// </summary>
	public Sprite rshelterBuilding, rjobBuilding, rpoliceBuilding, rclinicBuilding, rhouseBuilding, rnormalBuilding, rlibraryBuilding, rbarBuilding, rtrashBuilding, rToiletBuilding;
	public Sprite rshopBuilding2, rshelterBuilding2, rjobBuilding2, rpoliceBuilding2, rclinicBuilding2, rhouseBuilding2, rnormalBuilding2, rlibraryBuilding2, rbarBuilding2, rtrashBuilding2, rToiletBuilding2;

	// Door Sprites
	public Sprite shopDoor, shelterDoor, jobDoor, policeDoor, clinicDoor, houseDoor, normalDoor, libraryDoor, barDoor, trashDoor, toiletDoor, subwayDoor, bankDoor, laundretteDoor;

    // Hover Textures
    public Texture2D workTexture, shopTexture, shelterTexture, clinicTexture, libraryTexture, barTexture, findHomeTexture, trashTexture, toiletTexture, policeTexture, parkTexture;

	/// <summary>
	/// Used only by the reroll test in generateBuildings. Its value of -1 makes that test pass for
	/// any roll of 10 or more.
	/// </summary>
	private int previousType = -1;

    // menu panels
    private static CanvasGroup theShop; private static CanvasGroup theShelter; private static CanvasGroup theJob;
    /// <summary>
    /// These static CanvasGroups, together with the ones declared beside them, drive each menu's
    /// fade. They are copied from TrampSelector.instance by the first Building whose Start finds
    /// the matching menu field unset, and every other Building reuses them.
    /// </summary>
    private static CanvasGroup theClinic; private static CanvasGroup theLibrary; private static CanvasGroup theBar;
	private static CanvasGroup theHouse; private static CanvasGroup theTrash; private static CanvasGroup theToilet;
	private static CanvasGroup thePolice; private static CanvasGroup thePark; private static CanvasGroup theSubway;
	private static CanvasGroup theBank; private static CanvasGroup theLaundrette;
    /// <summary>
    /// Set by OpenMenu when the player arrives at a building, before any menu opens, so menu code
    /// can tell which building was entered.
    /// </summary>
    public static Building currentSelectedBuilding;

    /// <summary>
    /// Static menu components paired with the CanvasGroups above. Start tests these for null to
    /// decide whether the shared lookup has already run.
    /// </summary>
    private static BuildingMenu thePanel; private static ShelterMenu shelterPanel; private static JobsMenu theJobsMenu;
    private static ClinicMenu clinicMenu; private static LibraryMenu theLibraryMenu; private static BarMenu theBarMenu;
	private static HouseMenu theHouseMenu; private static TrashMenu theTrashMenu; private static ToiletMenu theToiletMenu;
	private static PoliceMenu thePoliceMenu; private static ParkMenu theParkMenu; private static SubwayMenu theSubwayMenu;
	private static BankMenu theBankMenu; private static LaundretteMenu theLaundretteMenu;

    // what's already spawned in
    private bool shopDone, shelterDone, WorkDone, policeDone, clinicDone, houseDone, libraryDone, barDone, trashDone, toiletDone, subwayDone, bankDone, laundretteDone, familyShelterDone;

    /// <summary>
    /// Static, so it covers all buildings at once. OnMouseOver sets it when the ray hits one of
    /// this building's colliders and then returns early until OnMouseExit clears it.
    /// </summary>
    public static bool cursorSet = false;
    /// <summary>
    /// Per-building guard against a second click while a walk or menu fade is pending. See the
    /// existing notes in OnMouseDown.
    /// </summary>
    private bool isWaitingToGoIn;

    /// <summary>
    /// Taken from the static shelterNumber when this block places a shelter. It is compared with
    /// GameManager's residentialShelterID to find the residential shelter.
    /// </summary>
    public int thisShelterID;
    /// <summary>
    /// Counts shelters placed by all buildings. Every fifth one (count 5, 10, 15…) can become a
    /// family shelter.
    /// </summary>
    public static int familyShelterCount = 0;

    /// <summary>
    /// Parks skip generateBuildings and winter sprite swaps, and any click on them is treated as
    /// PARK.
    /// </summary>
    public bool isPark;
    
    public StreetVendor vendingMachine;
    /// <summary>
    /// Rebuilt by generateBuildings with one entry per element of theBuildings. For parks it keeps
    /// whatever was assigned in the inspector.
    /// </summary>
    public Building.buildingTypes[] theTypes;

    public GameObject enterIconPrefab;
    public StreetVendor[] streetVendors;

    /// <summary>
    /// Recent building types shared by every Building. A type in this list is skipped by
    /// generateBuildings, so neighbouring slots, even across blocks, avoid repeating it.
    /// </summary>
    public static List<buildingTypes> previousBuildingTypes = new List<buildingTypes>();
	/// <summary>
	/// Static shelter numbering: shelterNumber goes up by one for each shelter placed and the new
	/// value is appended to shelterIDS. This class only adds to them.
	/// </summary>
	public static List<int> shelterIDS = new List<int>();
	public static int shelterNumber = 0;

	/// <summary>
	/// The order matters. The shared menus are looked up and their parents hidden first, then slot
	/// types are generated, which registers this building with GameManager and the menus. Vendors
	/// are set up last, after the vending machine's random state has been decided.
	/// </summary>
	void Start(){

        // Icon creation comes first because OnMouseEnter and OpenMenu use enterIcon without a null
        // check.
        if (!enterIcon) {
            enterIcon = Instantiate(enterIconPrefab).GetComponent<EnterBuildingIcon>();
            enterIcon.transform.parent = transform;
        }
        theType = TYPES.NORMAL;

        // The shop panel is the only one whose parent is not switched off here. The other blocks
        // deactivate their menu's parent object so the menus start hidden until a fade coroutine
        // turns them on.
        if (!thePanel) {
            theShop = TrampSelector.instance.theShop;
            thePanel = TrampSelector.instance.thePanel;
        }

        if (!shelterPanel) {
            theShelter = TrampSelector.instance.theShelter;
            shelterPanel = TrampSelector.instance.shelterPanel;
            shelterPanel.transform.parent.gameObject.SetActive(false);
        }

		if (!theLaundretteMenu) {
			theLaundrette = TrampSelector.instance.theLaundrette;
			theLaundretteMenu = TrampSelector.instance.theLaundretteMenu;
			theLaundretteMenu.transform.parent.gameObject.SetActive(false);
		}


		if (!theParkMenu) {
			thePark = TrampSelector.instance.thePark;
			theParkMenu = TrampSelector.instance.theParkMenu;
			theParkMenu.transform.parent.gameObject.SetActive(false);
		}

        if (!theJobsMenu)
        {
            theJob = TrampSelector.instance.theJob;
            theJobsMenu = TrampSelector.instance.theJobsMenu;
            theJobsMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!clinicMenu) {
            theClinic = TrampSelector.instance.theClinic;
            clinicMenu = TrampSelector.instance.clinicMenu;
            clinicMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theLibraryMenu) {
            theLibrary = TrampSelector.instance.theLibrary;
            theLibraryMenu = TrampSelector.instance.theLibraryMenu;
            theLibraryMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theBarMenu) {
            theBar = TrampSelector.instance.theBar;
            theBarMenu = TrampSelector.instance.theBarMenu;
            theBarMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theHouseMenu) {
			theHouse = TrampSelector.instance.theHouse;
			theHouseMenu = TrampSelector.instance.theHouseMenu;
			theHouseMenu.transform.parent.gameObject.SetActive(false);
		}

        if (!theTrashMenu) {
            theTrash = TrampSelector.instance.theTrash;
            theTrashMenu = TrampSelector.instance.theTrashMenu;
            theTrashMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theToiletMenu) {
            theToilet = TrampSelector.instance.theToilet;
            theToiletMenu = TrampSelector.instance.theToiletMenu;
            theToiletMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!thePoliceMenu) {
            thePolice = TrampSelector.instance.thePolice;
            thePoliceMenu = TrampSelector.instance.thePoliceMenu;
            thePoliceMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theSubwayMenu) {
            theSubway = TrampSelector.instance.theSubway;
            theSubwayMenu = TrampSelector.instance.theSubwayMenu;
            theSubwayMenu.transform.parent.gameObject.SetActive(false);
        }

        if (!theBankMenu) {
            theBank = TrampSelector.instance.theBank;
            theBankMenu = TrampSelector.instance.theBankMenu;
            theBankMenu.transform.parent.gameObject.SetActive(false);
        }

        // Parks have no generated slots.
        if (!isPark) {
            generateBuildings();
        }

        // Random.value lies in [0, 1], so the machine is shown about 55% of the time. It must be
        // decided before ToggleVendors, which only sets up the machine when it is active.
        if (vendingMachine != null) {
            if (UnityEngine.Random.value > 0.45f) {
                vendingMachine.gameObject.SetActive(true);
            }
            else {
                vendingMachine.gameObject.SetActive(false);
            }
        }

        
		// payphones!!!
		if (thePayphones.Length > 0) {
			// Each payphone is hidden on its own roll, about 35% of the time. The others keep
			// their scene state.
			for (int j = 0; j < thePayphones.Length; j++) {
				if (UnityEngine.Random.value > 0.65f) {
					thePayphones [j].gameObject.SetActive (false);
				}
			}
		}

        // Rolls the street vendors, subject to the unlock checks in ToggleVendors.
        ToggleVendors(true);
    }

    /// <summary>
    /// Range(0, 100) with int arguments returns 0–99. Only 94–99 pass, so about 6% of calls set
    /// willTurnAwayHomeless.
    /// </summary>
    public void SetWillTurnHomelessAway() {
        if (UnityEngine.Random.Range(0, 100) > 93)
            willTurnAwayHomeless = true;
        else
            willTurnAwayHomeless = false;
    }


	/// <summary>
	/// With on true, each vendor is rolled independently and set up before it is shown. With on
	/// false, every vendor is hidden. The vending machine is refreshed afterwards if it is active.
	/// </summary>
	public void ToggleVendors(bool on)
	{
		for (int i = 0; i < streetVendors.Length; i++)
		{
			// Drinks vending vendors are left exactly as they are, neither shown nor hidden, until
			// at least one of coffee, energy drink or hot chocolate is unlocked.
			if (streetVendors[i].vendorType == STREET_VENDOR_TYPES.DRINKS_VENDING)
			{
				if (!ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.COFFEE)
					&& !ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.ENERGY_DRINK) && !ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HOT_CHOC))
				{
					continue;
				}
				
			}
				
				if (on)
				{
					// A vendor appears when Random.value beats the chance. The default 0.66 gives
					// about a 34% show rate; clothing vendors, at 0.79, show about 21% of the
					// time.
					float chance = 0.66f;
					switch (streetVendors[i].vendorType)
					{
						case STREET_VENDOR_TYPES.CLOTHING: chance = 0.79f; break;
					}
					if (UnityEngine.Random.value > chance)
					{
						// SetupStore runs before activation, so the stock is ready before the
						// vendor becomes visible.
						streetVendors[i].SetupStore();
						if (streetVendors[i].gameObject)
							streetVendors[i].gameObject.SetActive(on);
					}
					else
					{
						if (streetVendors[i].gameObject)
							streetVendors[i].gameObject.SetActive(false);
					}
				}
				else
				{
					streetVendors[i].gameObject.SetActive(false);
				}
		}
		// activeInHierarchy is false if any parent is inactive, so a machine under a hidden object
		// is not set up.
		if (vendingMachine != null && vendingMachine.gameObject.activeInHierarchy)
		{
			vendingMachine.SetupStore();
		}
	}

	/// <summary>
	/// Restarts the delayed swap, so several calls within half a second produce one sprite change.
	/// </summary>
	public void SetWinter()
	{
        if (isPark)
            return;

		// The string forms of StopCoroutine and StartCoroutine are paired: the string stop only
		// affects coroutines started by name on this component.
		StopCoroutine("WinterWait");
		StartCoroutine("WinterWait");
			
	}

	/// <summary>
	/// Reads isWinter after the 0.5 s delay, not when SetWinter was called, so it uses whatever
	/// season is current at that moment.
	/// </summary>
	IEnumerator WinterWait(){
		yield return new WaitForSeconds (0.5f);
		// Falls back to this object's own SpriteRenderer when none was assigned.
		if(!theRenderer){
			theRenderer = gameObject.GetComponent<SpriteRenderer>();
		}
		if(GameManager.theGameManager.isWinter){
			theRenderer.sprite = winterSprite;
		}else{
			theRenderer.sprite = normalSprite;
		}
	}

    /// <summary>
    /// Gives each slot of theBuildings a type from a 0–99 roll run through threshold bands. Each
    /// type appears at most once per block, enforced by its *Done flag, and never when it is in
    /// previousBuildingTypes. Each type also registers the slot with GameManager and sometimes a
    /// menu list. The door sprite and theTypes[i] are set in step with the facade.
    /// </summary>
    void generateBuildings() {
        if (isPark)
            return;
        theTypes = new Building.buildingTypes[theBuildings.Length];

        for (int i = 0; i < theBuildings.Length; i++)
        {
            
            // With previousType at -1, the distance test is true for any roll of 10 or more, and
            // such a roll is replaced by one fresh draw. Rolls 0–9 are kept as they are.
            int building = UnityEngine.Random.Range(0, 100);
            // The bands are cumulative, and a band whose type is blocked falls through to the next
            // band that accepts the roll. For example, a roll of 20 with LIBRARY in the history
            // becomes a shop (below 49). A roll of 3 with the toilet taken becomes a bank (below
            // 9) if the bank is still free.
            if (building - previousType > 10 || building - previousType < -10 || previousType - building > 10 || previousType - building < -10)
            {
                building = UnityEngine.Random.Range(0, 100);
            }
			// Toilet - 6%
			if (building < 6 && !toiletDone && !previousBuildingTypes.Contains(Building.buildingTypes.TOILET))
			{
				// Every branch follows the same pattern: normal or flipped facade, red override
				// where it exists, door, GameManager registration, then theTypes[i] and the done
				// flag.
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = toiletBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rToiletBuilding;
				}
				else
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = toiletBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rToiletBuilding2;
				}
				theDoors[i].sprite = toiletDoor;
				// GameManager keeps per-type lists of slot transforms. Each branch adds to its own
				// list, so a slot is counted by type only where it lands.
				GameManager.theGameManager.toiletBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.TOILET;
				toiletDone = true;
			}
			// Bank - 3%
			else if (building < 9 && !bankDone && !previousBuildingTypes.Contains(Building.buildingTypes.BANK))
			{
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = bankBuilding;
				}
				else
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = bankBuilding2;
				}
				theDoors[i].sprite = bankDoor;
				GameManager.theGameManager.bankBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.BANK;
				bankDone = true;
			}
			// Subway - 4%
			else if (building < 13 && !subwayDone && ProgressionManager.instance.IsBuildingUnlocked(Building.buildingTypes.SUBWAY) && !previousBuildingTypes.Contains(Building.buildingTypes.SUBWAY))
			{
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = subwayBuilding;
				}
				else
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = subwayBuilding2;
				}
				theDoors[i].sprite = subwayDoor;
				GameManager.theGameManager.subwayBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.SUBWAY;
				subwayDone = true;
			}
			// Bar - 3%
			else if (building < 16 && !barDone && ProgressionManager.instance.IsBuildingUnlocked(Building.buildingTypes.BAR) && !previousBuildingTypes.Contains(Building.buildingTypes.BAR))
			{
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = barBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rbarBuilding;
				}
				else
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = barBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rbarBuilding2;
				}
				theDoors[i].sprite = barDoor;
				GameManager.theGameManager.barBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.BAR;
				barDone = true;
			}
			// Library - 10%
			else if (building < 26 && !libraryDone && !previousBuildingTypes.Contains(Building.buildingTypes.LIBRARY))
			{
				if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = libraryBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rlibraryBuilding;
				}
				else
				{
					theBuildings[i].GetComponent<SpriteRenderer>().sprite = libraryBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rlibraryBuilding2;
				}
				theDoors[i].sprite = libraryDoor;
				GameManager.theGameManager.libraryBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.LIBRARY;
				libraryDone = true;
			}
			// Shop - 23%
            else if (building < 49 && !shopDone && !previousBuildingTypes.Contains(Building.buildingTypes.SHOP)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shopBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshopBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shopBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshopBuilding2;
				}
                theDoors[i].sprite = shopDoor;
                GameManager.theGameManager.shopBuildings.Add(theBuildings[i].transform);
                theTypes[i] = Building.buildingTypes.SHOP;
                shopDone = true;
				BuildingMenu.instance.theShops.Add(this);
			}
			// Shelter - 9%
            else if (building < 58 && !shelterDone && !previousBuildingTypes.Contains(Building.buildingTypes.SHELTER) && !previousBuildingTypes.Contains(Building.buildingTypes.FAMILY_SHELTER)){
				// The ID is handed out before the sprite is chosen, so the numbering follows the
				// order in which shelters are generated across all blocks.
				shelterNumber++;
				shelterIDS.Add (shelterNumber);
				thisShelterID = shelterNumber;
				// The shelter whose number equals residentialShelterID is stored on GameManager as
				// the residential shelter.
				if (thisShelterID == GameManager.theGameManager.residentialShelterID)
				{
					GameManager.theGameManager.residentialShelter = this;
				}
                // This list holds Building components, while shelterBuildings below holds slot
                // transforms.
                GameManager.theGameManager.shelterBuildingBuildings.Add(this);
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shelterBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshelterBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shelterBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshelterBuilding2;
				}
                theDoors[i].sprite = shelterDoor;
                GameManager.theGameManager.shelterBuildings.Add(theBuildings[i].transform);
                theTypes[i] = Building.buildingTypes.SHELTER;
                shelterDone = true;
				familyShelterCount++;
				// The count is global, but familyShelterDone is per block. A family shelter keeps
				// its SHELTER registrations and the shelter door, and is added to
				// familyShelterBuildings as well. If FAMILY_SHELTER is in the history, the fifth
				// shelter stays a plain one.
				if (!familyShelterDone && familyShelterCount % 5 == 0 && !previousBuildingTypes.Contains(Building.buildingTypes.FAMILY_SHELTER))
				{
                    familyShelterDone = true;
					theTypes[i] = Building.buildingTypes.FAMILY_SHELTER;
					if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip)
					{
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = familyShelterBuilding;
					}
					else
					{
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = familyShelterBuilding2;
					}
					GameManager.theGameManager.familyShelterBuildings.Add(this);
				}

                // Both plain and family shelters are handed to CharityEvent.
                CharityEvent.instance.theShelters.Add(this);
			}
			// Laundrette - 6%
            else if (building < 64 && !laundretteDone
			&& !previousBuildingTypes.Contains(Building.buildingTypes.LAUNDRETTE)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = laundretteBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = laundretteBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = laundretteBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = laundretteBuilding2;
				}
				GameManager.theGameManager.laundretteBuildings.Add(theBuildings[i].transform);
				theDoors[i].sprite = laundretteDoor;
				theTypes[i] = Building.buildingTypes.LAUNDRETTE;
				laundretteDone = true;
			}
			// Work - 7%
            else if (building < 71 && !WorkDone && !previousBuildingTypes.Contains(Building.buildingTypes.JOB)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = jobBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rjobBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = jobBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rjobBuilding2;
				}
                GameManager.theGameManager.jobBuildings.Add(theBuildings[i].transform);
                theDoors[i].sprite = jobDoor;
                theTypes[i] = Building.buildingTypes.JOB;
                WorkDone = true;
            }
			// House - 2%
            else if (building < 73 && !houseDone && !previousBuildingTypes.Contains(Building.buildingTypes.HOUSE)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = houseBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rhouseBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = houseBuilding2;
                    if (theType == TYPES.RED)
                        theBuildings[i].GetComponent<SpriteRenderer>().sprite = rhouseBuilding2;
                }
				GameManager.theGameManager.realEstateBuildings.Add(theBuildings[i].transform);
				theDoors[i].sprite = houseDoor;
				theTypes[i] = Building.buildingTypes.HOUSE;
				houseDone = true;
			}
			// Clinic - 6%
            else if (building < 79 && !clinicDone && ProgressionManager.instance.IsBuildingUnlocked(Building.buildingTypes.CLINIC) && !previousBuildingTypes.Contains(Building.buildingTypes.CLINIC)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = clinicBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rclinicBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = clinicBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rclinicBuilding2;
				}
                GameManager.theGameManager.clinicBuildings.Add(theBuildings[i].transform);
                ClinicMenu.instance.theClinics.Add(this);
                theDoors[i].sprite = clinicDoor;
                theTypes[i] = Building.buildingTypes.CLINIC;
                clinicDone = true;
            }
			// Trash - 18%
            else if (building < 97 && !trashDone && !previousBuildingTypes.Contains(Building.buildingTypes.TRASH)){
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = trashBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rtrashBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = trashBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rtrashBuilding2;
				}
                GameManager.theGameManager.trashBuildings.Add(theBuildings[i].transform);
                theDoors[i].sprite = trashDoor;
                theTypes[i] = Building.buildingTypes.TRASH;
                trashDone = true;
            }
			// Police - 3%
            else if (building < 100 && !policeDone) {
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = policeBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rpoliceBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = policeBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rpoliceBuilding2;
				}
                GameManager.theGameManager.policeBuildings.Add(theBuildings[i].transform);
                theDoors[i].sprite = policeDoor;
                theTypes[i] = Building.buildingTypes.POLICE;
                policeDone = true;
            }
			// Just a shop!
			else{
                // Fallback for any roll no band accepts. Shop is the only type a block can hold
                // more than once, and each copy is registered again with GameManager and
                // BuildingMenu.
                if (!theBuildings[i].GetComponent<ShouldFlip>().shouldFlip) {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shopBuilding;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshopBuilding;
				} else {
                    theBuildings[i].GetComponent<SpriteRenderer>().sprite = shopBuilding2;
					if (theType == TYPES.RED)
						theBuildings[i].GetComponent<SpriteRenderer>().sprite = rshopBuilding2;
				}
				theDoors[i].sprite = shopDoor;
				GameManager.theGameManager.shopBuildings.Add(theBuildings[i].transform);
				theTypes[i] = Building.buildingTypes.SHOP;
				shopDone = true;
				BuildingMenu.instance.theShops.Add(this);
			}

			// Every branch sets theTypes[i] to a real type, so each slot adds its type to the
			// shared history.
			if (theTypes[i] != Building.buildingTypes.NOTHING)
			{
				previousBuildingTypes.Add(theTypes[i]);
			}
			// The oldest entry is dropped once the list passes two, unless it equals the type just
			// added. For example, [SHOP, TRASH] plus LIBRARY gives [TRASH, LIBRARY], but [SHOP,
			// TRASH] plus SHOP stays at three entries.
			if (previousBuildingTypes.Count > 2 && previousBuildingTypes[0] != theTypes[i])
			{
				previousBuildingTypes.RemoveAt(0);
			}
        }
    }

    /// <summary>
    /// Places the entry icon over one collider's local center and shows it. With several colliders
    /// it picks the one whose world center is nearest the mouse.
    /// </summary>
    void OnMouseEnter() {

		Vector3 iconPos = new Vector3 (0, 0, 0);

		if (theColliders.Length < 2) {
			iconPos = theColliders [0].center;
		} else {
			//select the closest handleCollider to the mouse position
			float closestDistance = 9999999f;
			// Uses the player's orthographic camera to turn the mouse into a world point before
			// measuring distances.
			Vector3 mousePosition = Tramp.theTramp.orthoCam.ScreenToWorldPoint (Input.mousePosition);
			foreach(BoxCollider b in theColliders) {
				Vector3 worldHandleCenter = transform.TransformPoint(b.center);
				float distanceFromHandle = Vector3.Distance(mousePosition, worldHandleCenter);
				if (distanceFromHandle < closestDistance) {
					closestDistance = distanceFromHandle;
					iconPos = b.center;
				}
			}
		}
		// b.center is local to the collider, which works as the icon's localPosition because the
		// icon is parented to this transform.
		enterIcon.transform.localPosition = iconPos;
		enterIcon.DoShow ();
    }

    /// <summary>
    /// Each frame the pointer stays over the building, this marks the static cursorSet once a ray
    /// hits one of its colliders. It returns early when UI, an open menu, busking, a locked player
    /// or the first three seconds after load get in the way.
    /// </summary>
    void OnMouseOver() {
       
            if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
                return;

            // Once set, the raycast is skipped for every building until OnMouseExit clears the
            // flag.
            if (cursorSet)
                return;

            if (ShelterMenu.isShowing || LaundretteMenu.isShowing || SyndicateManager.isShowing
                || PayphoneMenu.isShowing || BankMenu.isShowing || VendorMenu.isShowing || SubwayMenu.isShowing
		        || ParkMenu.isShowing || LibraryMenu.isShowing || ToiletMenu.isShowing || NightEvent.isShowing || TrashMenu.isShowing
		        || HouseMenu.isShowing || BusManager.isShowing || BarMenu.isShowing || Popup.isShowing
		        || JobsMenu.isShowing || ClinicMenu.isShowing || BuildingMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || !Tramp.theTramp.canMove) {
                return;
            }

            // Ignores input during the first three seconds after the level loads.
            if (Time.timeSinceLevelLoad < 3f)
                return;

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            buildingTypes preHover = buildingTypes.NOTHING;


            // This ray uses Camera.main, while OnMouseDown uses the player's orthoCam.
            if (Physics.Raycast(ray, out hit)) {

                for (int i = 0; i < theColliders.Length; i++) {
                    if (hit.collider == theColliders[i]) {
                        // Marks the cursor as set on the first collider of this building the ray
                        // hits, then stops looking.
                        cursorSet = true;

                        if (isPark) {
                            preHover = buildingTypes.PARK;
                            break;
                        }

                        preHover = theTypes[i];
                        break;
                    }
                }

                
            }
        
    }

    /// <summary>
    /// Starts a visit. It checks the guards, marks isWaitingToGoIn, raycasts to find which slot was
    /// clicked, then sends the player to that collider's x position and starts OpenMenu to wait for
    /// arrival.
    /// </summary>
    void OnMouseDown() {

            if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
                return;

            // This list adds the conversation and police-chase flags that OnMouseOver does not
            // check.
            if (ShelterMenu.isShowing || Person.someoneIsTalking ||
                SyndicateManager.isShowing || PayphoneMenu.isShowing || LaundretteMenu.isShowing || BankMenu.isShowing ||
                Popup.isShowing || VendorMenu.isShowing || Person.policeChasing ||
                LibraryMenu.isShowing || ToiletMenu.isShowing || TrashMenu.isShowing ||
                HouseMenu.isShowing || NightEvent.isShowing || BarMenu.isShowing ||
                JobsMenu.isShowing || ClinicMenu.isShowing || BusManager.isShowing
                || BuildingMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || !Tramp.theTramp.canMove) {
                return;
            }

            if (Time.timeSinceLevelLoad < 3f)
                return;

            // This guard blocks a second walk and menu while one is pending. Each fade coroutine
            // clears it once its menu is shown, and a path that opens no menu clears it itself.
            if (isWaitingToGoIn)
                return;
            isWaitingToGoIn = true;

            // Clears speech bubbles as soon as the click is accepted, before the walk begins.
            MessageBubbleManager.instance.RemoveAllBubbles();

            RaycastHit hit;
            // The player's orthographic camera is used here, matching OnMouseEnter.
            Ray ray = Tramp.theTramp.orthoCam.ScreenPointToRay(Input.mousePosition);
            buildingTypes preHover = buildingTypes.NOTHING;

            // When the ray hits nothing, hit stays at its default value, and the code below clears
            // the guard and stops, as it does for a collider that is not a box.
            if (Physics.Raycast(ray, out hit)) {


                // No break, so if the same collider appeared twice the later index would win.
                for (int i = 0; i < theColliders.Length; i++) {
                    if (hit.collider == theColliders[i]) {
                        preHover = theTypes[i];
                    }
                }
                // Parks always open the park menu, whatever theTypes holds.
                if (isPark) {
                    preHover = buildingTypes.PARK;
                }
            }

            MusicManager.theMusicManager.BigClick();
            enterIcon.hide();
            BoxCollider b = (hit.collider as BoxCollider);
            if (b == null) {
                isWaitingToGoIn = false;
                return;
            }
            // Adds the collider's local center x to its object's world x, without scaling, to get
            // the walk target. The player's own y and z are kept, so it only walks sideways.
            float xOffset = hit.collider.gameObject.transform.position.x + b.center.x;
            Vector3 trampGoPos = new Vector3(xOffset, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
            Tramp.theTramp.moveTarget = trampGoPos;
            Tramp.theTramp.isMoving = true;
            // The menu type and target are passed by value, so later clicks on other buildings
            // cannot change what this coroutine opens.
            StartCoroutine(OpenMenu(preHover, trampGoPos));
       
    }

    /// <summary>
    /// Waits until the player is within 1.25 units of the target, then opens the menu for the
    /// chosen type. The refusal and closed cases clear isWaitingToGoIn themselves. Paths that reach
    /// the end of the switch also reset conversation flags, zoom in, and hide the icon and the
    /// warning text.
    /// </summary>
    IEnumerator OpenMenu(buildingTypes theType, Vector3 thePosition) {
        // Checks once per frame. The distance is full 3D, but the target shares the player's y and
        // z, so in practice only x matters.
        while (Vector3.Distance(Tramp.theTramp.transform.position, thePosition) > 1.25f) {
            yield return null;
        }

			// If control was taken away during the walk, no menu opens and isWaitingToGoIn is
			// cleared.
			if (!Tramp.theTramp.canMove)
			{
				isWaitingToGoIn = false;
				yield break;
			}

            // Set before the switch, so it points at this building even when the visit is refused
            // below.
            currentSelectedBuilding = this;

            switch (theType) {

                case buildingTypes.SHOP:

				// A shop visit after stealing that day shows a popup instead. This break leaves
				// the switch, so the cleanup after it still runs.
				if (GameManager.theGameManager.hasStolenToday)
				{
					Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.NO_SHOP, string.Empty, null, PERK_TYPES.BEGGING, 0);
					isWaitingToGoIn = false;
					break;
				}
					else
					{
						BuildingMenu.theCurrentBuilding = this;
						StopCoroutine("shopFade");
						StartCoroutine ("shopFade");
					}
					
                break;

                case buildingTypes.SHELTER:
                case buildingTypes.FAMILY_SHELTER:
				// The delusion refusals use yield break, which also skips the cleanup after the
				// switch, so bubbles and zoom are left as they were.
				if (Tramp.theTramp.currentDelusion == DELUSION_TYPES.WONT_USE_SHELTERS)
				{
					Tramp.theTramp.DelusionRefuse();
					isWaitingToGoIn = false;
					yield break;
				}
                CharityEvent.theCurrentBuilding = this;
                ShelterMenu.currentBuilding = this;
				StopCoroutine ("shelterFade");
				StartCoroutine ("shelterFade");

                break;

                case buildingTypes.JOB:
				StopCoroutine ("jobFade");
				StartCoroutine ("jobFade");
				break;
			case buildingTypes.LAUNDRETTE:
				StopCoroutine ("LaundretteFade");
				StartCoroutine ("LaundretteFade");
				break;

			case buildingTypes.BANK:
				StopCoroutine ("bankFade");
				StartCoroutine ("bankFade");
				break;

                case buildingTypes.CLINIC:
                if (ClinicMenu.instance)
                {
                    ClinicMenu.instance.currentBuilding = this;
                }
				StopCoroutine ("clinicFade");
				StartCoroutine ("clinicFade");
				break;

                case buildingTypes.LIBRARY:
				if (Tramp.theTramp.currentDelusion == DELUSION_TYPES.WONT_USE_LIBRARIES)
				{
					Tramp.theTramp.DelusionRefuse();
					isWaitingToGoIn = false;
					yield break;
				}
				StopCoroutine ("libraryFade");
				StartCoroutine ("libraryFade");

				break;

                case buildingTypes.HOUSE:
				StopCoroutine ("houseFade");
				StartCoroutine ("houseFade");

				break;

                case buildingTypes.BAR:
				StopCoroutine ("BarFade");
				StartCoroutine ("BarFade");
				break;

                case buildingTypes.TRASH:
				StopCoroutine ("TrashFade");
				StartCoroutine ("TrashFade");
				break;

                case buildingTypes.TOILET:
				if (Tramp.theTramp.currentDelusion == DELUSION_TYPES.WONT_USE_TOILETS)
				{
					Tramp.theTramp.DelusionRefuse();
					isWaitingToGoIn = false;
					yield break;
				}
				// At or after GameManager.TOILET_CLOSE_HOUR a closed popup shows. The break still
				// lets the cleanup after the switch run.
				if (TimeManager.hours >= GameManager.TOILET_CLOSE_HOUR)
				{
					Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.TOILET_CLOSED, string.Empty, null, PERK_TYPES.BEGGING, 0f);
					isWaitingToGoIn = false;
				}
				else
				{
					StopCoroutine("ToiletFade");
					StartCoroutine("ToiletFade");
				}
				break;
			case buildingTypes.POLICE:
				StopCoroutine ("PoliceFade");
				StartCoroutine ("PoliceFade");
				break;
			case buildingTypes.SUBWAY:
				StopCoroutine ("SubwayFade");
				StartCoroutine ("SubwayFade");
				break;

                case buildingTypes.PARK:
				StopCoroutine ("ParkFade");
				StartCoroutine ("ParkFade");
				break;
            }
            // Clears talk and chase flags and bubbles for every real type. This includes the
            // stolen-today and toilet-closed popup paths.
            if (theType != buildingTypes.NOTHING) {
                Person.someoneIsTalking = false;
                Person.talkInitiated = false;
                Person.policeChasing = false;
                MessageBubbleManager.instance.RemoveAllBubbles();
            }
		// Runs on every path that reaches the end of the switch, whether or not a menu opened.
		PoliceLookController.instance.DeactivateBoth();
            Tramp.theTramp.DoZoom(true);
            enterIcon.hide();
			GameManager.theGameManager.HideWarningText();

    }

    /// <summary>
    /// Hides the hover UI and clears the static cursorSet, so OnMouseOver on any building can
    /// raycast again. The cursor is reset to the system default.
    /// </summary>
    void OnMouseExit() {
        enterIcon.hide();
        Tooltip.theTooltip.Hide();

        cursorSet = false;
		// Linux players reset the cursor in Auto mode. All other platforms use ForceSoftware.
		if(Application.platform == RuntimePlatform.LinuxPlayer){
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		}else{
			Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
		}
    }

    #region Menus
    /// <summary>
    /// Every fade below follows one pattern. It waits 0.2 s, switches on the shared menu's parent,
    /// and clears isWaitingToGoIn so new clicks are accepted. It then raises alpha and enables
    /// input only 0.75 s after the fade ends, so the menu cannot be clicked while it is still
    /// appearing.
    /// </summary>
    IEnumerator shopFade() {
        yield return new WaitForSeconds(0.2f);
        thePanel.transform.parent.gameObject.SetActive(true);
        isWaitingToGoIn = false;

        float t = 0f;
        // t grows by three times the frame time, so the loop lasts about a third of a second; at
        // 60 fps that is about 20 frames. Each step lerps from the current alpha, so the fade
        // eases in, and the value is snapped to 1 at the end.
        while (t < 1) {
            theShop.alpha = Mathf.Lerp(theShop.alpha, 1f, t);
            yield return null;
            t += Time.deltaTime * 3f;
        }
        theShop.alpha = 1f;

        yield return new WaitForSeconds(0.75f);
        theShop.interactable = true;
        theShop.blocksRaycasts = true;
        
    }
	/// <summary>
	/// Same fade sequence, applied to the trash menu's shared panel and CanvasGroup.
	/// </summary>
	IEnumerator TrashFade() {
		yield return new WaitForSeconds(0.2f);
			theTrashMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theTrash.alpha = Mathf.Lerp(theTrash.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theTrash.alpha = 1f;
			
		yield return new WaitForSeconds (0.75f);
		theTrash.interactable = true;
		theTrash.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the laundrette menu.
	/// </summary>
	IEnumerator LaundretteFade() {
		yield return new WaitForSeconds(0.2f);
		theLaundretteMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theLaundrette.alpha = Mathf.Lerp(theLaundrette.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theLaundrette.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		theLaundrette.interactable = true;
		theLaundrette.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the park menu, reached only from buildings with isPark set.
	/// </summary>
	IEnumerator ParkFade() {
		yield return new WaitForSeconds(0.2f);
				theParkMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			thePark.alpha = Mathf.Lerp(thePark.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		thePark.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		thePark.interactable = true;
		thePark.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the toilet menu, started only before the closing hour.
	/// </summary>
	IEnumerator ToiletFade() {
		yield return new WaitForSeconds(0.2f);
		theToiletMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theToilet.alpha = Mathf.Lerp(theToilet.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theToilet.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		theToilet.interactable = true;
		theToilet.blocksRaycasts = true;
	}
    /// <summary>
    /// Same fade sequence for the shelter menu. Plain and family shelters both use this one panel.
    /// </summary>
    IEnumerator shelterFade() {
        yield return new WaitForSeconds(0.2f);
        shelterPanel.transform.parent.gameObject.SetActive(true);
        isWaitingToGoIn = false;

        float t = 0f;
        while (t < 1) {
            theShelter.alpha = Mathf.Lerp(theShelter.alpha, 1f, t);
            yield return null;
            t += Time.deltaTime * 3f;
        }
        theShelter.alpha = 1f;

        yield return new WaitForSeconds(0.75f);
        theShelter.interactable = true;
        theShelter.blocksRaycasts = true;
    }
	/// <summary>
	/// Same fade sequence for the bank menu.
	/// </summary>
	IEnumerator bankFade() {
		yield return new WaitForSeconds(0.2f);
		theBankMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theBank.alpha = Mathf.Lerp(theBank.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theBank.alpha = 1f;

		yield return new WaitForSeconds(0.75f);
		theBank.interactable = true;
		theBank.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the clinic menu. OpenMenu has already set
	/// ClinicMenu.instance.currentBuilding when that instance exists.
	/// </summary>
	IEnumerator clinicFade() {
		yield return new WaitForSeconds(0.2f);
		clinicMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

        float t = 0f;
        while (t < 1) {
            theClinic.alpha = Mathf.Lerp(theClinic.alpha, 1f, t);
            yield return null;
            t += Time.deltaTime * 3f;
        }
        theClinic.alpha = 1f;
            
        yield return new WaitForSeconds (0.75f);
		theClinic.interactable = true;
		theClinic.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the house menu.
	/// </summary>
	IEnumerator houseFade() {
		yield return new WaitForSeconds(0.2f);
		theHouseMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theHouse.alpha = Mathf.Lerp(theHouse.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theHouse.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		theHouse.interactable = true;
		theHouse.blocksRaycasts = true;
	}
    /// <summary>
    /// Same fade sequence for the library menu.
    /// </summary>
    IEnumerator libraryFade() {
        yield return new WaitForSeconds(0.2f);
        theLibraryMenu.transform.parent.gameObject.SetActive(true);
        isWaitingToGoIn = false;

        float t = 0f;
        while (t < 1) {
            theLibrary.alpha = Mathf.Lerp(theLibrary.alpha, 1f, t);
            yield return null;
            t += Time.deltaTime * 3f;
        }
        theLibrary.alpha = 1f;

        yield return new WaitForSeconds(0.75f);
        theLibrary.interactable = true;
        theLibrary.blocksRaycasts = true;
    }
	/// <summary>
	/// Same fade sequence for the bar menu.
	/// </summary>
	IEnumerator BarFade() {
		yield return new WaitForSeconds(0.2f);
		theBarMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theBar.alpha = Mathf.Lerp(theBar.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theBar.alpha = 1f;
			
		yield return new WaitForSeconds (0.75f);
		theBar.interactable = true;
		theBar.blocksRaycasts = true;
	}
    /// <summary>
    /// Same fade sequence for the jobs menu.
    /// </summary>
    IEnumerator jobFade() {
        yield return new WaitForSeconds(0.2f);
        theJobsMenu.transform.parent.gameObject.SetActive(true);
        isWaitingToGoIn = false;

        float t = 0f;
        while (t < 1) {
            theJob.alpha = Mathf.Lerp(theJob.alpha, 1f, t);
            yield return null;
            t += Time.deltaTime * 3f;
        }
        theJob.alpha = 1f;
            
        yield return new WaitForSeconds (0.75f);
		theJob.interactable = true;
		theJob.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the police menu.
	/// </summary>
	IEnumerator PoliceFade() {
		yield return new WaitForSeconds(0.2f);
		thePoliceMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			thePolice.alpha = Mathf.Lerp(thePolice.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		thePolice.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		thePolice.interactable = true;
		thePolice.blocksRaycasts = true;
	}
	/// <summary>
	/// Same fade sequence for the subway menu.
	/// </summary>
	IEnumerator SubwayFade() {
		yield return new WaitForSeconds(0.2f);
		theSubwayMenu.transform.parent.gameObject.SetActive(true);
		isWaitingToGoIn = false;

		float t = 0f;
		while (t < 1) {
			theSubway.alpha = Mathf.Lerp(theSubway.alpha, 1f, t);
			yield return null;
			t += Time.deltaTime * 3f;
		}
		theSubway.alpha = 1f;

		yield return new WaitForSeconds (0.75f);
		theSubway.interactable = true;
		theSubway.blocksRaycasts = true;
	}
    #endregion

}

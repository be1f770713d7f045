/*
 * Builds the whole city scene in code: the camera rig, the UI canvas and the tagged objects the
 * scripts look up, every manager with its references, the building menus under fading panels, the
 * park map graph, and a set of prefabs. BuildCity is the entry point. It calls BuildPersistent
 * first, then builds the prefabs and the twelve street blocks only when the static prefab root is
 * missing, and then creates the scene objects in the order their start-up depends on. The three
 * static fields are the state shared across scene loads, and Prefab relies on prefabRoot being
 * assigned before BuildCityPrefabs or BuildBlocks runs. Most helpers return the object they were
 * given or made, so creation calls can be nested inline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Scene 1, the city: the managers and menus the scene holds, the UI the scripts find by name or tag,
/// and the prefabs GameManager.createLevelData and the managers instantiate. The prefabs sit under an
/// inactive "(prefabs)" root, so they run no life cycle of their own; their copies are placed at the root.
/// </summary>
public static partial class SceneSetup
{
    /// <summary>
    /// The root every prefab hangs under. The test in BuildCity uses Unity's object truth check, so
    /// a destroyed root counts as missing and the whole prefab set, cityBlocks included, is
    /// rebuilt.
    /// </summary>
    static Transform prefabRoot;
    /// <summary>
    /// Prefabs by string key, filled once by BuildCityPrefabs. Every lookup below indexes this
    /// dictionary, so a misspelt key throws KeyNotFoundException during the build.
    /// </summary>
    static Dictionary<string, GameObject> cityPrefabs;
    /// <summary>
    /// The street blocks BuildBlocks returns, handed as one shared array to GameManager.resScenes
    /// on every city build.
    /// </summary>
    static GameObject[] cityBlocks;

    /// <summary>
    /// Places the object under prefabRoot, so it is only valid after that root is assigned. Because
    /// the root is inactive, the object is inactive in the hierarchy while its own active flag is
    /// left untouched.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        return Obj(name, prefabRoot, components);
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        return Obj(name, parent.transform, components);
    }

    /// <summary>
    /// Returns the same object after tagging it, so creation calls can be wrapped inline. Unity
    /// throws if the tag is not defined in the project's tag list.
    /// </summary>
    static GameObject Tagged(string tag, GameObject go)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>A UI button with its label, for the menus that read the label of a button object.</summary>
    static GameObject Button(Component owner, string name)
    {
        // The Image and the Button share one object. The label sits on a child named "Text", which
        // callers read back with GetComponentInChildren.
        GameObject go = Obj(name, owner.transform, typeof(Image), typeof(Button));
        Child(go, "Text", typeof(Text));
        return go;
    }

    /// <summary>
    /// Deactivates and returns the same object, for inline use.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>A menu under its panel: the parent that Building switches on and off, with the CanvasGroup it fades.</summary>
    static T Menu<T>(string name, Transform parent, out CanvasGroup group) where T : Component
    {
        // The panel is named after the menu plus "Panel": "ShopMenu" sits under "ShopMenuPanel",
        // and the out group is that panel's CanvasGroup.
        GameObject panel = Obj(name + "Panel", parent, typeof(CanvasGroup));
        group = panel.GetComponent<CanvasGroup>();
        // Alpha 0 leaves the panel active but invisible until something fades it up.
        group.alpha = 0;
        return Add<T>(name, panel.transform);
    }

    static T Menu<T>(string name, Transform parent) where T : Component
    {
        // For menus whose group nothing keeps; the out value is discarded.
        return Menu<T>(name, parent, out CanvasGroup _);
    }

    static BuildingTextScript Speech(string name, Transform parent)
    {
        // The speech script sits on a child of an Image object named after it plus "Bubble", e.g.
        // "LibrarianSpeech" under "LibrarianSpeechBubble".
        return Add<BuildingTextScript>(name, Obj(name + "Bubble", parent, typeof(Image)).transform);
    }

    /// <summary>
    /// Returns the T components of count numbered objects in order: name "FloatingText" with count
    /// 8 gives FloatingText0 to FloatingText7. A count of 0 returns an empty array.
    /// </summary>
    static T[] Pool<T>(string name, Transform parent, int count, bool active, params Type[] extra) where T : Component
    {
        var pool = new T[count];
        for (int i = 0; i < count; i++)
        {
            // The list is rebuilt for each object so it always holds T first and then the extras,
            // instead of growing on every pass.
            var types = new List<Type> { typeof(T) };
            types.AddRange(extra);
            GameObject go = Obj(name + i, parent, types.ToArray());
            go.SetActive(active);
            // Inventory buttons, or any subtype, get a "Text" label child, matching the
            // inventoryButton prefab.
            if (typeof(InventoryButton).IsAssignableFrom(typeof(T))) Child(go, "Text", typeof(Text));
            pool[i] = go.GetComponent<T>();
        }
        return pool;
    }

    static GameObject Sprite(string name, params Type[] components)
    {
        // The SpriteRenderer always comes first, followed by any extra components.
        var types = new List<Type> { typeof(SpriteRenderer) };
        types.AddRange(components);
        return Prefab(name, types.ToArray());
    }

    static void BuildCity()
    {
        BuildPersistent();
        // The main camera must already exist with its tag. Otherwise FindGameObjectWithTag returns
        // null and the next line throws.
        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        cam.name = "orthoCam";
        // Parenting with worldPositionStays false, followed by a zero local position, puts the
        // camera exactly at the rig's position, (0, 0.15, -750).
        cam.transform.SetParent(Obj("CameraRig").transform, false);
        cam.transform.parent.position = new Vector3(0, 0.15f, -750);
        cam.transform.localPosition = Vector3.zero;
        // An orthographic size of 4 shows 8 world units of height.
        cam.GetComponent<Camera>().orthographicSize = 4;

        // Prefabs are assets, not scene objects: built once and kept across scene loads, since the
        // GameManager that outlives the city builds every new city from them.
        if (!prefabRoot)
        {
            prefabRoot = Obj("(prefabs)").transform;
            prefabRoot.gameObject.SetActive(false);
            Object.DontDestroyOnLoad(prefabRoot.gameObject);
            cityPrefabs = BuildCityPrefabs();
            cityBlocks = BuildBlocks(cityPrefabs);
        }
        // After the first build this is the same dictionary every later city reads.
        var prefabs = cityPrefabs;

        // UI the scripts find by name or tag.
        GameObject canvas = Tagged("UICANVAS", Obj("UICanvas", typeof(Canvas), typeof(RectTransform)));
        Transform ui = canvas.transform;
        Child(canvas, "RewardLayout", typeof(HorizontalLayoutGroup));
        Obj("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        // The street behind the blocks: a click on the screen lands on it (Tramp.updateInput's raycast).
        GameObject ground = Obj("Ground", typeof(BoxCollider));
        // The ground sits at depth 40, behind the tramp's depth of 5, and is 2400 wide so a ray
        // through any point of the street meets it.
        ground.transform.position = new Vector3(0, 0, 40);
        ground.GetComponent<BoxCollider>().size = new Vector3(2400, 40, 1);
        // This one UI camera is handed to TrampSelector, TalkManager, FloatingTextManager and
        // GameManager.
        var uiCam = Add<Camera>("UICamera");
        // The strings are the lookup names; renaming one here breaks the script that searches for
        // it.
        foreach (string bar in new[] { "hungerBar", "happinessBar", "hygieneBar", "buskingBar" })
            Child(canvas, bar, typeof(Image));
        Child(canvas, "CashText", typeof(Text));
        Child(canvas, "BlackOverlay", typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0;
        // The Bag object gets a tag, an Image and a Button; its Image becomes GameManager's pause
        // button, and its object goes to the tramp.
        Image bag = Tagged("BAG", Child(canvas, "Bag", typeof(Image), typeof(Button))).GetComponent<Image>();
        Text warningText = Tagged("WARNINGTEXT", Child(canvas, "WarningText", typeof(Text))).GetComponent<Text>();
        Image newImage = Tagged("NEWIMAGE", Child(canvas, "NewImage", typeof(Image))).GetComponent<Image>();
        GameObject winterParticles = Tagged("WINTERPARTICLES", Obj("WinterParticles", typeof(ParticleSystem)));
        GameObject treeParent = Tagged("TREEPARENT", Obj("Trees"));
        GameObject busMenu = Tagged("BUSMENU", Child(canvas, "BusMenu", typeof(CanvasGroup)));

        Add<Tooltip>("Tooltip", ui);
        var selector = Add<TrampSelector>("TrampSelector");
        selector.uiCam = uiCam;
        selector.theWinterParticles = winterParticles;
        // The array length sets how many parked cars are created.
        selector.parkedCars = new GameObject[2];
        for (int i = 0; i < selector.parkedCars.Length; i++)
            selector.parkedCars[i] = Obj("ParkedCar" + i, typeof(ParkedCar));

        // Singletons set in Awake; GovEvent and StoryManager outlive the scene.
        Add<GovEvent>("GovEvent");
        Add<StoryManager>("StoryManager").theEvents = GameData.StoryEvents();
        var popup = Add<Popup>("Popup", ui);
        popup.popupObject = Child(popup.gameObject, "PopupObject");
        // The icon holds the scene's sprite until a popup sets its own (an item's icon is set after the text).
        popup.theIconImage = Child(popup.gameObject, "Icon", typeof(Image)).GetComponent<Image>();
        popup.theIconImage.sprite = UnityEngine.Sprite.Create(null, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
        popup.startBonusObject = Inactive(Child(popup.gameObject, "StartBonus", typeof(StartBonus)));
        // The three bonus choices, each a button whose onClick presses its own index.
        var startBonus = popup.startBonusObject.GetComponent<StartBonus>();
        startBonus.buttonObjects = new GameObject[3];
        startBonus.buttonTexts = new Text[3];
        startBonus.buttonIcons = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // Copies i so each listener keeps its own index. Capturing i itself would give every
            // button the value 3 that i holds after the loop.
            int choice = i;
            startBonus.buttonObjects[i] = Inactive(Button(startBonus, "BonusButton" + i));
            startBonus.buttonObjects[i].GetComponent<Button>().onClick.AddListener(() => startBonus.ButtonPress(choice));
            // Passing true finds the label even though the button was just deactivated; the
            // default overload skips inactive objects.
            startBonus.buttonTexts[i] = startBonus.buttonObjects[i].GetComponentInChildren<Text>(true);
            startBonus.buttonIcons[i] = Child(startBonus.buttonObjects[i], "Icon", typeof(Image)).GetComponent<Image>();
        }
        popup.perkAwardMenuObject = Inactive(Child(popup.gameObject, "PerkChooser", typeof(PerkChooser)));
        // The job-event question starts hidden; its Show switches the panel on and fades it in.
        var interrupter = Add<PopupInterrupter>("PopupInterrupter", ui);
        // The interrupter panel is deactivated, and its CanvasGroup is read from that same object.
        interrupter.theCanvasGroup = Inactive(MenuHiddenGroup("InterrupterPanel", interrupter.transform).gameObject).GetComponent<CanvasGroup>();
        Add<PerkManager>("PerkManager").perkPointLevelAmounts = GameData.PerkPointLevelAmounts();
        Add<MaladyManager>("MaladyManager");
        Add<TalkManager>("TalkManager", ui).uiCam = uiCam;
        // The day-labour panel starts hidden, and its truck waits off-screen (x 10000, where the code parks it).
        var labour = Add<DayLabourManager>("DayLabourManager", ui);
        labour.theCanvasGroup = MenuHiddenGroup("DayLabourPanel", labour.transform);
        labour.truck = Obj("Truck", typeof(SpriteRenderer));
        labour.truck.transform.position = new Vector3(10000, -2.2f, 2);
        var floating = Add<FloatingTextManager>("FloatingTextManager", ui);
        floating.uiCam = uiCam;
        floating.worldCam = cam.GetComponent<Camera>();
        // Two pools of eight active floating texts, named FloatingText0-7 and IconFloatingText0-7.
        floating.textPool = Pool<FloatingText>("FloatingText", floating.transform, 8, true);
        floating.iconTextPool = Pool<FloatingText>("IconFloatingText", floating.transform, 8, true);
        // Reads PostProcessingBehaviour from the main camera; if the camera has none, GetComponent
        // yields null.
        Add<SaturationController>("SaturationController").thePP = cam.GetComponent<PostProcessingBehaviour>();
        Add<SunbeamManager>("SunbeamManager").sunbeam = prefabs["sunbeam"];
        // The train's carriage, below the street and out of its view; its art is a blank placeholder.
        var subway = Add<SubwayManager>("SubwayManager");
        subway.theCarriage = Obj("SubwayCarriage", typeof(SpriteRenderer)).transform;
        subway.theCarriage.position = new Vector3(0, -40, 5);
        subway.passengerCount = 3;
        subway.passengerSpacing = 2.5f;

        // The building menus; Building.Start hands them out and hides their panels.
        selector.thePanel = Menu<BuildingMenu>("ShopMenu", ui, out selector.theShop);
        selector.shelterPanel = Menu<ShelterMenu>("ShelterMenu", ui, out selector.theShelter);
        // The charity panel slides in beside the shelter menu and refreshes its event each time the shelter opens.
        selector.shelterPanel.theCharityEventPanel = Add<CharityEvent>("CharityEvent", selector.shelterPanel.transform.parent).GetComponent<RectTransform>();
        selector.theLaundretteMenu = Menu<LaundretteMenu>("LaundretteMenu", ui, out selector.theLaundrette);
        selector.theParkMenu = Menu<ParkMenu>("ParkMenu", ui, out selector.thePark);
        selector.theJobsMenu = Menu<JobsMenu>("JobsMenu", ui, out selector.theJob);
        selector.clinicMenu = Menu<ClinicMenu>("ClinicMenu", ui, out selector.theClinic);
        selector.theLibraryMenu = Menu<LibraryMenu>("LibraryMenu", ui, out selector.theLibrary);
        selector.theBarMenu = Menu<BarMenu>("BarMenu", ui, out selector.theBar);
        selector.theHouseMenu = Menu<HouseMenu>("HouseMenu", ui, out selector.theHouse);
        selector.theTrashMenu = Menu<TrashMenu>("TrashMenu", ui, out selector.theTrash);
        selector.theToiletMenu = Menu<ToiletMenu>("ToiletMenu", ui, out selector.theToilet);
        selector.thePoliceMenu = Menu<PoliceMenu>("PoliceMenu", ui, out selector.thePolice);
        selector.theSubwayMenu = Menu<SubwayMenu>("SubwayMenu", ui, out selector.theSubway);
        selector.theBankMenu = Menu<BankMenu>("BankMenu", ui, out selector.theBank);
        selector.theJobsMenu.currentWorkBuffs = GameData.WorkBuffs();
        // Prices are written into the shop menu after it has been created above.
        GameData.SetPrices(selector.thePanel);
        selector.theLibraryMenu.theBuildingSpeech = Speech("LibrarianSpeech", selector.theLibraryMenu.transform);
        selector.theBankMenu.openAccountButton = Button(selector.theBankMenu, "OpenAccountButton");
        selector.theJobsMenu.applyButton = Button(selector.theJobsMenu, "ApplyButton");
        selector.theBarMenu.theRestButton = Button(selector.theBarMenu, "RestButton");
        selector.theBarMenu.barEvent = Inactive(Child(selector.theBarMenu.gameObject, "BarEvent", typeof(BarEvent)));
        // The park map goes inside the park panel, which is the park menu's parent.
        BuildParkMap(selector.theParkMenu.transform.parent);

        // Started before GameManager, whose level build hands the bus the city's buildings (BusManager.Init).
        var bus = Add<BusManager>("BusManager", busMenu.transform);
        // The bus gets a SpriteRenderer and an AudioSource and is tagged SFX.
        bus.theBus = Tagged("SFX", Obj("Bus", typeof(SpriteRenderer), typeof(AudioSource)));

        var gameManager = Add<GameManager>("GameManager");
        gameManager.theUICam = uiCam;
        gameManager.warningText = warningText;
        gameManager.newImage = newImage;
        gameManager.pauseButton = bag;
        gameManager.theWinterParticles = winterParticles;
        gameManager.theTreeParent = treeParent;
        gameManager.perkCollection = GameData.PerkCollection();
        gameManager.theRewardPopIcon = prefabs["rewardPopIcon"].GetComponent<RewardPopIcon>();
        // Every city receives this same array of prefab blocks.
        gameManager.resScenes = cityBlocks;
        gameManager.parkObject = prefabs["park"];
        // Each key here must exist in cityPrefabs; a missing one throws before the tramp is
        // created.
        gameManager.backgroundBuildings = new[] { prefabs["background0"], prefabs["background1"], prefabs["background2"] };
        gameManager.theSmallBackgroundBuildingsLight = new[] { prefabs["smallLight0"], prefabs["smallLight1"] };
        gameManager.theSmallBackgroundBuildingsDark = new[] { prefabs["smallDark0"], prefabs["smallDark1"] };
        gameManager.backgroundBush = prefabs["bush"];
        gameManager.backgroundTree = prefabs["backgroundTree"];
        gameManager.treeForeground = prefabs["tree"];
        gameManager.billboard = prefabs["billboard"];
        gameManager.busStop = prefabs["busStop"];
        gameManager.streetSign = prefabs["streetSign"];
        gameManager.trash = prefabs["trash"];
        gameManager.fountain = prefabs["fountain"];
        gameManager.bench = prefabs["bench"];
        gameManager.lamp = prefabs["lamp"];
        gameManager.decorations = new[] { prefabs["road"], prefabs["junk"], prefabs["animatedDecor"] };

        // Started before the tramp, as the scene's script order has it: the tramp and the intro read
        // the fast start setting that PauseMenu.Start loads.
        var pause = Add<PauseMenu>("PauseMenu", ui);

        // Started after GameManager, whose Start they read.
        GameObject trampObject = Obj("Tramp", typeof(Tramp), typeof(AudioSource));
        // Depth 5 is the tramp's depth, which the payphone and vendors match.
        trampObject.transform.position = new Vector3(0, -1.2f, 5);
        // ColdBreath sits on a child, so it follows the tramp's transform.
        Child(trampObject, "ColdBreath", typeof(ColdBreath));
        var tramp = trampObject.GetComponent<Tramp>();
        // Walking pace: above a pedestrian's 1.6, below a chasing policeman's threefold pace.
        tramp.moveSpeed = 2;
        // The bag beside the tramp: GameManager finds the pause button through it in a new city.
        tramp.pauseButton = bag.gameObject;
        tramp.winterParticles = winterParticles;
        // The tramp holds references to the white bubble and music note prefabs.
        tramp.theMessageBubble = prefabs["whiteBubble"].GetComponent<MessageBubble>();
        tramp.theNote = prefabs["musicNote"];
        // The busking panel with its close button (BuskingMenu), and the papers panel with its count.
        tramp.buskingGroup = Obj("BuskingPanel", ui, typeof(CanvasGroup), typeof(BuskingMenu)).GetComponent<CanvasGroup>();
        tramp.papersGroup = Obj("PapersPanel", ui, typeof(CanvasGroup), typeof(papersCanvas)).GetComponent<CanvasGroup>();
        GameObject dog = Obj("Dog", typeof(Dog));
        // At x 9999 the dog starts far outside the 8-unit-high orthographic view centred on x 0.
        dog.transform.position = new Vector3(9999, -1.95f, 4.75f);

        var timeManager = Obj("TimeManager", typeof(TimeManager), typeof(AudioSource)).GetComponent<TimeManager>();
        timeManager.theSunLight = Obj("Sun", typeof(Light));
        // The sunlight's colours through the day, as the scene sets them.
        timeManager.dawnColour = new Color(1f, 0.8f, 0.6f, 1f);
        timeManager.dawnColour2 = new Color(1f, 0.92f, 0.8f, 1f);
        timeManager.noonColour = Color.white;
        timeManager.duskColour = new Color(1f, 0.7f, 0.5f, 1f);
        timeManager.duskColour2 = new Color(0.6f, 0.5f, 0.7f, 1f);
        timeManager.nightColour = new Color(0.25f, 0.3f, 0.5f, 1f);
        timeManager.warningText = warningText;
        timeManager.nightEvent = Inactive(Obj("NightEvent", ui, typeof(NightEvent)));
        var nights = Add<NightEventManager>("NightEventManager");
        // The night event is linked to its manager before the manager's event lists are filled in
        // the lines below.
        timeManager.nightEvent.GetComponent<NightEvent>().theNightEventManager = nights;
        nights.allNightEvents = GameData.NightEvents();
        nights.firstShelterEvents = GameData.FirstShelterEvents();
        nights.firstStreetEvents = GameData.FirstStreetEvents();
        nights.getDogEvent = GameData.GetDogEvent();
        nights.loseDogEvent = GameData.LoseDogEvent();
        nights.drugsEvent = GameData.DrugsEvent();

        timeManager.thePauseMenu = pause;
        // The pause menu's resolution change asks for confirmation through the scene's timer.
        var resolutionTimer = Add<ResolutionTimer>("ResolutionTimer", ui);
        resolutionTimer.theCanvasGroup = MenuHiddenGroup("ResolutionTimerPanel", resolutionTimer.transform);
        // These pause subpages start inactive; the perk page created below is left active.
        pause.mobileMenuObject = Inactive(Child(pause.gameObject, "MobileMenu", typeof(MobileMenu)));
        pause.cityMenu = Inactive(Child(pause.gameObject, "CityMenu", typeof(CityMenu)));
        pause.jobsMenu = Inactive(Child(pause.gameObject, "JobInfoMenu", typeof(JobInfoMenu)));
        // One icon per work-buff slot (JobsMenu.currentWorkBuffs holds five).
        pause.jobsMenu.GetComponent<JobInfoMenu>().workBuffIcons = Pool<WorkBuffIcon>("WorkBuffIcon", pause.jobsMenu.transform, 5, true);
        // One icon per malady under the malady page; opening the page shows those held.
        pause.maladyMenu = Inactive(Child(pause.gameObject, "MaladyMenu"));
        // One icon per MaladyTypes value, named "Malady" plus the value's name. A new enum value
        // gets an icon with no change here.
        foreach (MaladyTypes malady in Enum.GetValues(typeof(MaladyTypes)))
        {
            var icon = Obj("Malady" + malady, pause.maladyMenu.transform, typeof(MaladyIcon), typeof(Image)).GetComponent<MaladyIcon>();
            icon.type = malady;
            icon.theImage = icon.GetComponent<Image>();
        }
        pause.perkMenu = Child(pause.gameObject, "PerkMenu");
        // pause.perks follows the order Enum.GetValues returns (by underlying value), so
        // perks[i].thePerk equals perkTypes[i].
        var perkTypes = (PerkButton.perkType[])Enum.GetValues(typeof(PerkButton.perkType));
        pause.perks = new PerkButton[perkTypes.Length];
        for (int i = 0; i < perkTypes.Length; i++)
        {
            pause.perks[i] = Obj("Perk" + perkTypes[i], pause.perkMenu.transform, typeof(PerkButton), typeof(Image)).GetComponent<PerkButton>();
            pause.perks[i].thePerk = perkTypes[i];
            pause.perks[i].buttonImage = pause.perks[i].GetComponent<Image>();
            pause.perks[i].questionMarkText = Child(pause.perks[i].gameObject, "Text", typeof(Text)).GetComponent<Text>();
        }
        // One inactive button per ITEM_TYPES value; Pool adds each a Text child.
        pause.theInventoryButtons = Pool<InventoryButton>("InventoryButton", pause.transform, Enum.GetValues(typeof(ITEM_TYPES)).Length, false);
        // FindObjectsOfType returns only the active InventoryManager objects that exist at this
        // point; any made later is not reached by this loop.
        foreach (InventoryManager inventory in Object.FindObjectsOfType<InventoryManager>())
            inventory.inventoryButtonPrefab = prefabs["inventoryButton"];
        var pocket = Add<PocketManager>("PocketManager", ui);
        // Four active quick-bar slots, QuickBarSlot0-3.
        pocket.theQuickBarSlots = Pool<QuickBarSlot>("QuickBarSlot", pocket.transform, 4, true);

        Add<StartText>("StartText", ui);
        Add<TutorialManager>("TutorialManager").theBubble = prefabs["whiteBubble"].GetComponent<MessageBubble>();
        tramp.prisonEvent = Inactive(Obj("PrisonEvent", ui, typeof(PrisonEvent)));

        GameObject iconRow = Child(canvas, "StatIcons");
        var icons = new List<StatIcon>();
        // Fourteen icons, StatIcon1 to StatIcon14, under one row object.
        for (int i = 1; i <= 14; i++)
            icons.Add(Add<StatIcon>("StatIcon" + i, iconRow.transform));
        var statIcons = Add<StatIconManager>("StatIconManager", ui);
        for (int i = 1; i <= 14; i++)
            typeof(StatIconManager).GetField("stat" + i).SetValue(statIcons, icons[i - 1]);
        Add<ItemDescription>("ItemDescription", ui);
        var bubbles = Add<MessageBubbleManager>("MessageBubbleManager");
        // Pools of 6, 6, 4 and 4 inactive bubbles, each with a TextMesh.
        bubbles.whiteBubblePool = Pool<MessageBubble>("WhiteBubble", bubbles.transform, 6, false, typeof(TextMesh));
        bubbles.blackBubblePool = Pool<MessageBubble>("BlackBubble", bubbles.transform, 6, false, typeof(TextMesh));
        bubbles.phoneBubblePool = Pool<MessageBubble>("PhoneBubble", bubbles.transform, 4, false, typeof(TextMesh));
        bubbles.leftPointBubblePool = Pool<MessageBubble>("LeftPointBubble", bubbles.transform, 4, false, typeof(TextMesh));

        var pedestrians = Add<PedestrianManager>("PedestrianManager");
        foreach (string person in new[] { "person1", "person2", "person3", "person4", "person5", "person6", "person7", "person8", "rat", "child", "police", "dog" })
            typeof(PedestrianManager).GetField(person).SetValue(pedestrians, prefabs[person]);
        for (int i = 0; i < 8; i++)
        {
            // The winter pool takes the persons in reverse order: i = 0 adds person1 to the normal
            // pool and person8 to the winter pool, and i = 7 adds person8 and person1. Each copy
            // is an inactive child of the manager.
            pedestrians.personPool.Add(Inactive(Object.Instantiate(prefabs["person" + (i + 1)], pedestrians.transform)));
            pedestrians.personWinterPool.Add(Inactive(Object.Instantiate(prefabs["person" + (8 - i)], pedestrians.transform)));
        }
        // One policeman copy is made ready up front, inactive, and its Person component is stored.
        pedestrians.theCurrentPoliceman = Inactive(Object.Instantiate(prefabs["police"], pedestrians.transform)).GetComponent<Person>();
        // The other-tramp prefabs in the order Bill, Maggie, Joe, dealer.
        Add<HomelessManager>("HomelessManager").TrampPrefabs = new[] { prefabs["Bill"], prefabs["Maggie"], prefabs["Joe"], prefabs["dealer"] };

        // The GPS arrows are hidden until a search shows one (GPSManager.DoActivation).
        var gps = Add<GPSManager>("GPSManager", ui);
        gps.leftMarker = Inactive(Child(gps.gameObject, "LeftMarker", typeof(Image))).GetComponent<Image>();
        gps.rightMarker = Inactive(Child(gps.gameObject, "RightMarker", typeof(Image))).GetComponent<Image>();
        Add<PoliceLookController>("PoliceLookController", ui);
        Obj("TimerText", ui, typeof(TimerTextColourPulse));
        Add<SyndicateManager>("SyndicateManager", ui);
        Add<ParkedCarMenu>("ParkedCarMenu", ui);
        Add<TrashFireMenu>("TrashFireMenu", ui);
        Menu<VendorMenu>("VendorMenu", ui);
        Menu<PayphoneMenu>("PayphoneMenu", ui);
        // The car starts at x -400, far left of the view, and is tagged SFX.
        Tagged("SFX", Obj("Car", typeof(Car))).transform.position = new Vector3(-400, -2.6f, 2);
        Add<CrimeBar>("CrimeBar", ui);
        Add<StudyBar>("StudyBar", ui);
        Add<EatButton>("EatButton", ui);
    }

    /// <summary>The park map inside the park panel: its nodes, and the bridge, camp and picnic menus each under its own fading panel.</summary>
    static void BuildParkMap(Transform parkPanel)
    {
        // The map manager sits in the park panel, so it shows and hides with it.
        var map = Add<ParkMapManager>("ParkMapManager", parkPanel);
        // The bridge and camp menus show through their CanvasGroups and never switch off: every street
        // or phone talk slides their panels, so they sit beside the park panel, not in it.
        map.theBridgeMenu = Menu<BridgeMenu>("BridgeMenu", parkPanel.parent, out map.bridgeCanvasGroup);
        map.theCampMenu = Menu<CampMenu>("CampMenu", parkPanel.parent, out map.campCanvasGroup);
        // Unlike the bridge and camp menus, the picnic menu sits inside the park panel.
        map.thePicnicMenu = Menu<PicnicMenu>("PicnicMenu", parkPanel, out map.picnicCanvasGroup);
        map.thePicnicMenu.theRestButton = Button(map.thePicnicMenu, "RestButton");
        map.theBridgeMenu.billBuildingText = Speech("BillSpeech", map.theBridgeMenu.transform);
        map.theCampMenu.maggieBuildingText = Speech("MaggieSpeech", map.theCampMenu.transform);
        map.theCampMenu.joeBuildingText = Speech("JoeSpeech", map.theCampMenu.transform);
        // The trade menu speaks through the Bill and Maggie speech objects created just above.
        var trade = Menu<TradeMenu>("TradeMenu", parkPanel);
        trade.bridgeSpeech = map.theBridgeMenu.billBuildingText;
        trade.campSpeech = map.theCampMenu.maggieBuildingText;
        Add<MysteryParkEvent>("MysteryParkEvent", parkPanel);

        // Creates a node with its Image and adds it to map.nodes. The list ends with seven nodes
        // in creation order: exit, bridge, picnic, camp, then the top, mid and bottom mystery
        // spots.
        ParkMapNode Node(string name, MapIDs type)
        {
            var node = Obj(name, map.transform, typeof(ParkMapNode), typeof(Image)).GetComponent<ParkMapNode>();
            node.mapType = type;
            node.nodeImage = node.GetComponent<Image>();
            map.nodes.Add(node);
            return node;
        }
        // These declarators run left to right, which fixes the first four entries of map.nodes.
        ParkMapNode exit = Node("Exit", MapIDs.EXIT), bridge = Node("Bridge", MapIDs.BRIDGE), picnic = Node("Picnic", MapIDs.PICNIC), camp = Node("Camp", MapIDs.CAMP);
        map.topMysteryNode = Node("TopMystery", MapIDs.MYSTERY);
        map.midMysteryNode = Node("MidMystery", MapIDs.MYSTERY);
        map.botMysteryNode = Node("BotMystery", MapIDs.MYSTERY);
        map.startNode = exit;
        // Links both ways: each call appends the other node and the minutes to both nodes, keeping
        // nodeConnections[k] and minutesToTravel[k] paired. Linking the same pair twice adds
        // duplicate entries.
        void Link(ParkMapNode a, ParkMapNode b, int minutes)
        {
            foreach (var (from, to) in new[] { (a, b), (b, a) })
            {
                from.nodeConnections = Append(from.nodeConnections, to);
                from.minutesToTravel = Append(from.minutesToTravel, minutes);
                from.nearNodes.Add(to);
            }
        }
        // Each mystery spot sits on one of the bridge's paths, which it blocks while shown
        // (ParkMapNode.PathBlockedByMystery): top on bridge-camp, mid on bridge-picnic, bottom on bridge-exit.
        Link(exit, picnic, 20);
        // Traced through every call, exit ends with picnic 20, bridge 40 and bottom mystery 20,
        // and bridge ends with six entries: camp, picnic, exit, top, mid and bottom.
        Link(picnic, camp, 25);
        Link(bridge, camp, 30);
        Link(bridge, picnic, 30);
        Link(bridge, exit, 40);
        // Each detour through a mystery spot costs the same as the path it sits on: 15 + 15 = 30
        // like bridge-camp and bridge-picnic, and 20 + 20 = 40 like bridge-exit.
        Link(map.topMysteryNode, bridge, 15);
        Link(map.topMysteryNode, camp, 15);
        Link(map.midMysteryNode, bridge, 15);
        Link(map.midMysteryNode, picnic, 15);
        Link(map.botMysteryNode, bridge, 20);
        Link(map.botMysteryNode, exit, 20);
        map.mapMarker = Child(map.gameObject, "MapMarker", typeof(Image));
    }

    /// <summary>
    /// Returns a new array one element longer, with the item last. A null array counts as empty, so
    /// the first link on a fresh node works; every call copies the whole array.
    /// </summary>
    static T[] Append<T>(T[] array, T item)
    {
        var list = new List<T>(array ?? new T[0]) { item };
        return list.ToArray();
    }

    /// <summary>The street blocks (resScenes): each a Building with two or three houses, their doors and colliders, a payphone, street vendors, window lights and street junk.</summary>
    static GameObject[] BuildBlocks(Dictionary<string, GameObject> prefabs)
    {
        var blocks = new GameObject[12];
        for (int b = 0; b < blocks.Length; b++)
        {
            GameObject block = Prefab("Block" + b, typeof(Building));
            var building = block.GetComponent<Building>();
            // Blocks 0, 3, 6 and 9 get two houses; the other eight get three.
            int houses = b % 3 == 0 ? 2 : 3;
            building.theBuildings = new GameObject[houses];
            building.theDoors = new SpriteRenderer[houses];
            building.theColliders = new BoxCollider[houses];
            for (int h = 0; h < houses; h++)
            {
                GameObject house = Child(block, "House" + h, typeof(SpriteRenderer), typeof(ShouldFlip), typeof(BoxCollider));
                // Houses are 7.8 apart, centred on house 1: x -7.8, 0 and 7.8. A two-house block
                // uses only -7.8 and 0.
                house.transform.localPosition = new Vector3((h - 1) * 7.8f, 0, 0);
                // Flipping alternates along a block and shifts between blocks: block 0 flips house
                // 1 only, while block 1 flips houses 0 and 2.
                house.GetComponent<ShouldFlip>().shouldFlip = (b + h) % 2 == 1;
                building.theBuildings[h] = house;
                // The house, its door and its collider share index h across the three arrays.
                building.theDoors[h] = Child(house, "Door", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                building.theColliders[h] = house.GetComponent<BoxCollider>();
                var window = Child(house, "WindowLight", typeof(WindowLight), typeof(SpriteRenderer), typeof(Light)).GetComponent<WindowLight>();
                // The window light sits 2 units above the house's origin.
                window.transform.localPosition = new Vector3(0, 2, 0);
                window.theRenderer = window.GetComponent<SpriteRenderer>();
                window.theLight = window.GetComponent<Light>();
            }
            building.enterIconPrefab = prefabs["enterIcon"];
            building.enterIcon = Child(block, "EnterIcon", typeof(EnterBuildingIcon)).GetComponent<EnterBuildingIcon>();
            // The payphone and the vendors stand on the pavement at the tramp's depth (world z 5): they
            // open once the tramp is within their collider's reach, measured in three dimensions.
            GameObject phone = Child(block, "PayPhone", typeof(PayPhone), typeof(SpriteRenderer));
            phone.transform.localPosition = new Vector3(4, -3, -23);
            // Exactly one payphone per block.
            building.thePayphones = new[] { phone.GetComponent<PayPhone>() };
            // Builds a vendor on the pavement at the payphone's local height and depth, giving it
            // a vendor type and the white bubble.
            StreetVendor Vendor(string name, STREET_VENDOR_TYPES type, float x)
            {
                GameObject go = Child(block, name, typeof(StreetVendor), typeof(SpriteRenderer));
                go.transform.localPosition = new Vector3(x, -3, -23);
                var vendor = go.GetComponent<StreetVendor>();
                vendor.vendorType = type;
                vendor.messageBubble = prefabs["whiteBubble"].GetComponent<MessageBubble>();
                return vendor;
            }
            // Along the block, from left: vending machine at -5, food at -2, clothing at 2,
            // payphone at 4.
            building.vendingMachine = Vendor("VendingMachine", STREET_VENDOR_TYPES.DRINKS_VENDING, -5);
            building.streetVendors = new[] { Vendor("FoodVendor", STREET_VENDOR_TYPES.FOOD, -2), Vendor("ClothingVendor", STREET_VENDOR_TYPES.CLOTHING, 2) };
            GameObject junk = Child(block, "Junk", typeof(RandomDecor), typeof(SpriteRenderer), typeof(BoxCollider));
            junk.transform.localPosition = new Vector3(1, -3.4f, -1);
            // Junk in a street block may become trash; the standalone Junk prefab passes false.
            SetDecor(junk.GetComponent<RandomDecor>(), true);
            blocks[b] = block;
        }
        return blocks;
    }

    static void SetDecor(RandomDecor decor, bool canBeTrash)
    {
        decor.canBeTrash = canBeTrash;
        decor.theRenderer = decor.GetComponent<SpriteRenderer>();
        decor.theCollider = decor.GetComponent<BoxCollider>();
        decor.possibleSprites = new Sprite[10];
    }

    /// <summary>The prefabs the level generation and the managers instantiate, by name.</summary>
    static Dictionary<string, GameObject> BuildCityPrefabs()
    {
        // Keys are camelCase apart from the four other-tramp keys, which reuse their object names.
        var p = new Dictionary<string, GameObject>();
        GameObject Bubble(string name, bool white)
        {
            GameObject go = Prefab(name, typeof(MessageBubble), typeof(TextMesh), typeof(BoxCollider));
            go.GetComponent<MessageBubble>().isWhite = white;
            go.GetComponent<MessageBubble>().theText = go.GetComponent<TextMesh>();
            // The bubble's collider starts disabled on the prefab.
            go.GetComponent<BoxCollider>().enabled = false;
            return go;
        }
        p["whiteBubble"] = Bubble("WhiteBubble", true);
        p["blackBubble"] = Bubble("BlackBubble", false);
        var choice = Prefab("ChoiceBubbles", typeof(ChoiceBubbles)).GetComponent<ChoiceBubbles>();
        // The choice bubbles refer to the two bubble prefabs, so those must be built first.
        choice.theMessageBubble = p["whiteBubble"];
        choice.thePersonMessageBubble = p["blackBubble"];
        p["choiceBubbles"] = choice.gameObject;
        p["musicNote"] = Prefab("MusicNote", typeof(MusicNote));
        p["sunbeam"] = Sprite("Sunbeam");
        p["enterIcon"] = Sprite("EnterIcon", typeof(EnterBuildingIcon));
        p["inventoryButton"] = Prefab("InventoryButton", typeof(InventoryButton));
        // Gives the prefab the same "Text" label child that Pool adds to pooled inventory buttons.
        Child(p["inventoryButton"], "Text", typeof(Text));
        p["rewardPopIcon"] = Prefab("RewardPopIcon", typeof(RewardPopIcon));

        GameObject park = Prefab("Park", typeof(Building), typeof(SpriteRenderer), typeof(BoxCollider));
        var parkBuilding = park.GetComponent<Building>();
        // The park is a single Building whose one type, collider, building and door are all the
        // same object; its door renderer is the park's own sprite.
        parkBuilding.isPark = true;
        parkBuilding.theTypes = new[] { Building.buildingTypes.PARK };
        parkBuilding.theColliders = new[] { park.GetComponent<BoxCollider>() };
        parkBuilding.theBuildings = new[] { park };
        parkBuilding.theDoors = new[] { park.GetComponent<SpriteRenderer>() };
        parkBuilding.enterIcon = Child(park, "EnterIcon", typeof(EnterBuildingIcon)).GetComponent<EnterBuildingIcon>();
        parkBuilding.enterIconPrefab = p["enterIcon"];
        p["park"] = park;

        for (int i = 0; i < 3; i++) p["background" + i] = Sprite("Background" + i);
        for (int i = 0; i < 2; i++)
        {
            // Each size has a light and a dark variant. The loop below gives each variant's colour
            // component its renderer and the background colour set.
            p["smallLight" + i] = Sprite("SmallBackgroundLight" + i, typeof(BackgroundItemColour));
            p["smallDark" + i] = Sprite("SmallBackgroundDark" + i, typeof(BackgroundItemColour));
            foreach (string k in new[] { "smallLight" + i, "smallDark" + i })
            {
                var colour = p[k].GetComponent<BackgroundItemColour>();
                colour.theRenderer = p[k].GetComponent<SpriteRenderer>();
                colour.possibleColors = GameData.BackgroundColours();
            }
        }
        p["bush"] = Sprite("Bush");
        p["backgroundTree"] = Sprite("BackgroundTree", typeof(TreeColour));
        p["tree"] = Sprite("Tree", typeof(TreeColour));
        foreach (string t in new[] { "backgroundTree", "tree" })
            p[t].GetComponent<TreeColour>().theRenderer = p[t].GetComponent<SpriteRenderer>();
        p["billboard"] = Prefab("DayLabourBillboard", typeof(DayLabourBillboard));
        p["busStop"] = Sprite("BusStop", typeof(BusStop), typeof(BoxCollider));
        p["streetSign"] = Prefab("StreetSign", typeof(StreetSign), typeof(TextMesh));
        p["streetSign"].GetComponent<StreetSign>().theText = p["streetSign"].GetComponent<TextMesh>();
        p["streetSign"].GetComponent<StreetSign>().namesList = GameData.StreetNames();
        p["trash"] = Sprite("Trash", typeof(Trash), typeof(BoxCollider));
        // The trash fire starts inactive as a child of the trash prefab.
        p["trash"].GetComponent<Trash>().theFire = Inactive(Child(p["trash"], "Fire", typeof(SpriteRenderer)));
        p["fountain"] = Sprite("Fountain", typeof(Fountain), typeof(BoxCollider));
        p["bench"] = Prefab("Bench", typeof(Bench), typeof(BoxCollider));
        foreach (string part in new[] { "benchMessage", "cardboardSign", "cup" })
            typeof(Bench).GetField(part).SetValue(p["bench"].GetComponent<Bench>(), Child(p["bench"], part, typeof(SpriteRenderer)));
        p["lamp"] = Sprite("Lamp", typeof(LampSprite));
        var lamp = p["lamp"].GetComponent<LampSprite>();
        lamp.theRenderer = p["lamp"].GetComponent<SpriteRenderer>();
        lamp.glow = Child(p["lamp"], "Glow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The lamp's light is tagged lampLight rather than stored on the LampSprite.
        Tagged("lampLight", Child(p["lamp"], "LampLight", typeof(Light)));
        p["road"] = Sprite("Road");
        p["junk"] = Sprite("Junk", typeof(RandomDecor), typeof(BoxCollider));
        SetDecor(p["junk"].GetComponent<RandomDecor>(), false);
        p["animatedDecor"] = Sprite("AnimatedDecor", typeof(AnimatedDecor));
        p["animatedDecor"].GetComponent<AnimatedDecor>().theAnimator = p["animatedDecor"].GetComponent<Animator>();

        // Shared setup for walkers: walk speed 1.6, the black bubble, the choice bubbles and a
        // SizeUp child. The callback then sets the walker's kind, and a null callback sets none.
        GameObject Pedestrian(string name, Action<Person> set)
        {
            GameObject go = Prefab(name, typeof(Person));
            var person = go.GetComponent<Person>();
            person.walkSpeed = 1.6f;
            person.theMessageBubble = p["blackBubble"].GetComponent<MessageBubble>();
            person.theChoiceBubbles = p["choiceBubbles"];
            person.sizeUpSprite = Child(go, "SizeUp", typeof(SizeUpSprite));
            person.theActualSizeUpSprite = person.sizeUpSprite.GetComponent<SizeUpSprite>();
            go.GetComponent<TheAnimator>().animationSpeed = 0.2f;
            set?.Invoke(person);
            return go;
        }
        for (int i = 1; i <= 8; i++)
        {
            // With i % 4 == 0, person4 and person8 are the suited walkers.
            bool suit = i % 4 == 0;
            p["person" + i] = Pedestrian("Person" + i, person => person.isSuit = suit);
        }
        p["police"] = Pedestrian("Police", person => person.isPolice = true);
        p["child"] = Pedestrian("Child", null);
        // The rat carries the dog flag, just like the stray dog.
        p["rat"] = Pedestrian("Rat", person => person.isDog = true);
        p["dog"] = Pedestrian("StrayDog", person => person.isDog = true);

        // Each tuple pairs a key, also used as the object name, with its TRAMP_TYPES value.
        foreach (var (name, type) in new[] { ("Bill", TRAMP_TYPES.BILL), ("Maggie", TRAMP_TYPES.MAGGIE), ("Joe", TRAMP_TYPES.JOE), ("dealer", TRAMP_TYPES.DRUG_DEALER) })
        {
            GameObject go = Prefab(name, typeof(OtherTramp), typeof(BoxCollider));
            var other = go.GetComponent<OtherTramp>();
            other.characterType = type;
            other.theMessageBubble = p["blackBubble"].GetComponent<MessageBubble>();
            p[name] = go;
        }
        return p;
    }
}

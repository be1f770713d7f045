using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The death screen (scene 2) and the ending (scene 3). Both are entered from the city, and the
/// managers that survive it (GameManager, GovEvent, StoryManager, TimeManager, and the persistent
/// ones every scene holds) come along: the end screens read the run from them and reset them.
/// </summary>
public static partial class SceneSetup
{
    /// <summary>
    /// Scene 2: the black overlay fading off the fallen tramp (and the dog, if there is one), the
    /// run's totals with the continue and menu buttons, and the progression panel whose bar the
    /// run's XP fills and whose grid gets an icon per unlock of each level gained.
    /// </summary>
    static void BuildDeath()
    {
        BuildPersistent();
        Transform prefabs = Inactive(Obj("(prefabs)")).transform;
        Image prize = Add<Image>("PrizeImage", prefabs);

        Transform canvas = Obj("DeathCanvas", typeof(Canvas), typeof(RectTransform)).transform;
        var death = Add<DeathManager>("DeathManager");
        death.prizeImage = prize;
        death.theHandAnim = Add<Animator>("Hand", canvas);
        death.theDog = Add<Image>("Dog", canvas);
        death.theDogShadow = Add<Image>("DogShadow", canvas);

        // The screen opens black and fades to the scene (UpdateState: FADE_IN); menu, progression
        // and loading panels start hidden.
        death.blackOverlayCanvas = EndGroup("BlackOverlay", canvas, 1);
        death.theMenuCanvas = EndGroup("Menu", canvas, 0);
        death.theProgressionCanvas = EndGroup("Progression", canvas, 0);
        death.theLoadingCanvas = EndGroup("Loading", canvas, 0);

        // The main panel slides away when the progression comes in.
        GameObject main = Obj("MainPanel", death.theMenuCanvas.transform, typeof(RectTransform));
        death.MainPanelMoverObject = main;
        death.titleText = Add<Text>("TitleText", main.transform);
        death.bodyText = Add<Text>("BodyText", main.transform);
        death.dayCountText = Add<Text>("DayCountText", main.transform);
        death.perkText = Add<Text>("PerkText", main.transform);
        death.cashText = Add<Text>("CashText", main.transform);
        death.conButtonObject = EndButton("ContinueButton", main.transform, death.ContinueButton, out Text _);
        EndButton("MenuButton", main.transform, death.MenuButton, out Text _);

        // The progression panel: the second continue restarts the run, the menu button leaves.
        Transform progression = death.theProgressionCanvas.transform;
        death.progressionUITitle = Add<Text>("ProgressionTitle", progression);
        death.levelText = Add<Text>("LevelText", progression);
        death.xpText = Add<Text>("XPText", progression);
        death.barFill = Add<Image>("BarFill", progression);
        death.newItemsText = Add<Text>("NewItemsText", progression);
        death.newItemsText.enabled = false;
        death.gridTransform = Obj("PrizeGrid", progression, typeof(HorizontalLayoutGroup)).transform;
        EndButton("NextRunButton", progression, death.ContinueButton, out death.conButtonText);
        death.MenuButtonObject = EndButton("BackToMenuButton", progression, death.MenuButton, out Text _);
    }

    /// <summary>
    /// Scene 3: the street where the housed character walks past the beggars, the city that
    /// crumbles, the falling, under-ice, swimming and climbing scenes of the true ending, the
    /// black, white and text overlays with the credits, and the HopeManager's progression panel.
    /// The camera follows the character (EndingCam) and carries the bloom the director raises.
    /// </summary>
    static void BuildEnding()
    {
        BuildPersistent();
        Transform prefabs = Inactive(Obj("(prefabs)")).transform;
        GameObject sunbeam = Obj("Sunbeam", prefabs, typeof(SpriteRenderer));
        Image prize = Add<Image>("PrizeImage", prefabs);

        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        var endingCam = cam.AddComponent<EndingCam>();
        Add<SunbeamManager>("SunbeamManager").sunbeam = sunbeam;
        Add<EndingPedestrianManager>("EndingPedestrianManager");
        var bubbles = Add<MessageBubbleManager>("MessageBubbleManager");
        bubbles.whiteBubblePool = Pool<MessageBubble>("WhiteBubble", bubbles.transform, 4, false, typeof(TextMesh));
        bubbles.blackBubblePool = Pool<MessageBubble>("BlackBubble", bubbles.transform, 6, false, typeof(TextMesh));
        foreach (MessageBubble bubble in bubbles.whiteBubblePool) { bubble.isWhite = true; bubble.theText = bubble.GetComponent<TextMesh>(); }
        foreach (MessageBubble bubble in bubbles.blackBubblePool) bubble.theText = bubble.GetComponent<TextMesh>();

        var director = Add<EndingDirector>("EndingDirector");
        director.theEndingCam = endingCam;
        director.thePP = cam.GetComponent<PostProcessingBehaviour>();
        director.walkingPositionX1 = -6;
        director.walkingPositionX2 = 4;
        director.walkingPositionX3 = 16;
        director.walkingPositionX4 = 40;
        director.mountainBaseXPosition = 44;
        director.mountainPeakXPosition = 52;

        BuildEndingStreet(director);
        BuildEndingCharacters(director);
        BuildEndingFallScenes(director);
        BuildEndingOverlays(director);
        director.theHopeManager = BuildHope(prize);
    }

    /// <summary>The street: houses with their lit windows, decor, birds, the beggars, the proper tramp, the city that explodes and the streets beside it.</summary>
    static void BuildEndingStreet(EndingDirector director)
    {
        Transform street = Obj("Street").transform;
        for (int i = 0; i < 4; i++)
        {
            GameObject house = Obj("House" + i, street, typeof(SpriteRenderer));
            house.transform.localPosition = new Vector3(i * 12, 2, 6);
            GameObject window = Obj("WindowLight", house.transform, typeof(WindowLight), typeof(SpriteRenderer), typeof(Light));
            window.transform.localPosition = new Vector3(0, 2, 0);
            window.GetComponent<WindowLight>().theRenderer = window.GetComponent<SpriteRenderer>();
            window.GetComponent<WindowLight>().theLight = window.GetComponent<Light>();
            GameObject decor = Obj("Decor" + i, street, typeof(RandomDecor), typeof(SpriteRenderer), typeof(BoxCollider));
            decor.transform.localPosition = new Vector3(i * 12 + 3, -3.4f, -1);
            SetDecor(decor.GetComponent<RandomDecor>(), false);
        }
        director.streetArtForeground = Add<SpriteRenderer>("StreetArtForeground", street);
        director.streetArtForeground2 = Add<SpriteRenderer>("StreetArtForeground2", street);
        director.mountainMaskRenderer = Add<SpriteRenderer>("MountainMask", street);

        director.birdObjects = new Bird[3];
        for (int i = 0; i < director.birdObjects.Length; i++)
        {
            GameObject bird = Obj("Bird" + i, street, typeof(Bird), typeof(AudioSource));
            bird.transform.localPosition = new Vector3(i * 5, 9, 3);
            director.birdObjects[i] = bird.GetComponent<Bird>();
        }

        // The beggars along the walk; the first two speak to the character, the rest beg in turn.
        director.trampCharacters = new GameObject[6];
        director.beggingRenderers = new SpriteRenderer[6];
        for (int i = 0; i < director.trampCharacters.Length; i++)
        {
            GameObject beggar = Obj("Beggar" + i, street, typeof(SpriteRenderer));
            beggar.transform.localPosition = new Vector3(8 + i * 6, -1.6f, 4);
            director.trampCharacters[i] = beggar;
            director.beggingRenderers[i] = beggar.GetComponent<SpriteRenderer>();
        }
        director.firstTrampRenderer = director.beggingRenderers[0];
        director.secondTrampRenderer = director.beggingRenderers[1];

        // The tramp the character becomes in the true ending: its animated rig stays hidden until
        // the switch.
        director.properTrampObject = Obj("ProperTramp", street);
        director.properTrampObject.transform.localPosition = new Vector3(director.walkingPositionX3 + 2, -1.2f, 5);
        GameObject properRig = Inactive(Obj("ProperTrampAnim", director.properTrampObject.transform, typeof(Animator), typeof(SpriteRenderer)));
        director.properMainAnim = properRig.GetComponent<Animator>();
        director.mainRenderer = properRig.GetComponent<SpriteRenderer>();
        director.finalStandingObject = Inactive(Obj("FinalStanding", street, typeof(SpriteRenderer)));

        director.theExploadableCity = Exploder("City", street, 8);
        director.backgroundExploders = new[] { Exploder("BackgroundA", street, 3), Exploder("BackgroundB", street, 3) };
        director.rigidbodyPieces = new Rigidbody2D[4];
        for (int i = 0; i < director.rigidbodyPieces.Length; i++)
        {
            GameObject piece = Obj("LoosePiece" + i, street, typeof(SpriteRenderer), typeof(Rigidbody2D));
            piece.GetComponent<Rigidbody2D>().gravityScale = 0;
            director.rigidbodyPieces[i] = piece.GetComponent<Rigidbody2D>();
        }
        director.otherStreets = new[] { Obj("StreetLeft", typeof(SpriteRenderer)), Obj("StreetRight", typeof(SpriteRenderer)) };
        director.fallingParticles = Inactive(Obj("FallingParticles", street, typeof(ParticleSystem)));
        director.whiteBackgroundFlashObject = Inactive(Obj("WhiteBackgroundFlash", street, typeof(SpriteRenderer)));
        director.whiteForegroundFlashObject = Inactive(Obj("WhiteForegroundFlash", street, typeof(SpriteRenderer)));
        director.lightning = Add<Light>("Lightning", street);
        director.lightning.enabled = false;
        director.rain1 = Add<ParticleSystem>("Rain1", street);
        director.rain2 = Add<ParticleSystem>("Rain2", street);
    }

    /// <summary>A sprite that breaks apart, with its pieces waiting inactive.</summary>
    static Explodable Exploder(string name, Transform parent, int pieces)
    {
        var exploder = Add<Explodable>(name, parent);
        exploder.theRenderer = exploder.GetComponent<SpriteRenderer>();
        for (int i = 0; i < pieces; i++)
        {
            GameObject piece = Inactive(Obj("Piece" + i, exploder.transform, typeof(SpriteRenderer), typeof(Rigidbody2D)));
            piece.GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        return exploder;
    }

    /// <summary>
    /// The ten characters (five classes, male and female), each a rig: the tramp skin on the root
    /// (MeshRenderer and TheAnimator, the one Start reads), the housed skin above it, the flash
    /// light, and for the default character the artsy figure the flashes show. Only the default
    /// (the male poverty character) is active; SetupTramp swaps in the one that was played.
    /// </summary>
    static void BuildEndingCharacters(EndingDirector d)
    {
        string[] names = { "Poverty", "Veteran", "Mental", "Addict", "Abandoned" };
        var roots = new GameObject[10];
        var trampRenderers = new MeshRenderer[10];
        var trampAnims = new TheAnimator[10];
        var skinRenderers = new MeshRenderer[10];
        var skinAnims = new TheAnimator[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject root = Obj(names[i / 2] + "Character" + (i % 2 == 1 ? "F" : ""));
            root.transform.position = new Vector3(d.walkingPositionX1, -1.2f, 5);
            trampRenderers[i] = root.AddComponent<MeshRenderer>();
            trampAnims[i] = root.AddComponent<TheAnimator>();
            trampAnims[i].animationSpeed = 0.1f;
            trampRenderers[i].enabled = false;
            GameObject skin = Obj("NormalSkin", root.transform);
            skinRenderers[i] = skin.AddComponent<MeshRenderer>();
            skinAnims[i] = skin.AddComponent<TheAnimator>();
            skinAnims[i].animationSpeed = 0.1f;
            Add<Light>("FlashLight", root.transform).enabled = false;
            if (i > 0) root.SetActive(false);
            roots[i] = root;
        }
        d.playerCharacter = roots[0];
        d.trampRenderer = trampRenderers[0]; d.normalSkinRenderer = skinRenderers[0]; d.normalSkinAnim = skinAnims[0];
        d.PovertyCharacterF = roots[1];
        d.trampRendererF = trampRenderers[1]; d.playerAnimF = trampAnims[1]; d.normalSkinRendererF = skinRenderers[1]; d.normalSkinAnimF = skinAnims[1];
        d.veteranCharacter = roots[2];
        d.veteranTrampRenderer = trampRenderers[2]; d.veteranPlayerAnim = trampAnims[2]; d.veteranNormalSkinRenderer = skinRenderers[2]; d.veteranNormalSkinAnim = skinAnims[2];
        d.veteranCharacterF = roots[3];
        d.veteranTrampRendererF = trampRenderers[3]; d.veteranPlayerAnimF = trampAnims[3]; d.veteranNormalSkinRendererF = skinRenderers[3]; d.veteranNormalSkinAnimF = skinAnims[3];
        d.mentalCharacter = roots[4];
        d.mentalTrampRenderer = trampRenderers[4]; d.mentalPlayerAnim = trampAnims[4]; d.mentalNormalSkinRenderer = skinRenderers[4]; d.mentalNormalSkinAnim = skinAnims[4];
        d.mentalCharacterF = roots[5];
        d.mentalTrampRendererF = trampRenderers[5]; d.mentalPlayerAnimF = trampAnims[5]; d.mentalNormalSkinRendererF = skinRenderers[5]; d.mentalNormalSkinAnimF = skinAnims[5];
        d.addictCharacter = roots[6];
        d.addictTrampRenderer = trampRenderers[6]; d.addictPlayerAnim = trampAnims[6]; d.addictNormalSkinRenderer = skinRenderers[6]; d.addictNormalSkinAnim = skinAnims[6];
        d.addictCharacterF = roots[7];
        d.addictTrampRendererF = trampRenderers[7]; d.addictPlayerAnimF = trampAnims[7]; d.addictNormalSkinRendererF = skinRenderers[7]; d.addictNormalSkinAnimF = skinAnims[7];
        d.abandonedCharacter = roots[8];
        d.abandonedTrampRenderer = trampRenderers[8]; d.abandonedPlayerAnim = trampAnims[8]; d.abandonedNormalSkinRenderer = skinRenderers[8]; d.abandonedNormalSkinAnim = skinAnims[8];
        d.abandonedCharacterF = roots[9];
        d.abandonedTrampRendererF = trampRenderers[9]; d.abandonedPlayerAnimF = trampAnims[9]; d.abandonedNormalSkinRendererF = skinRenderers[9]; d.abandonedNormalSkinAnimF = skinAnims[9];

        // The artsy figure the lightning flashes show, animated by the director's first animator.
        d.artsyCharacter = Inactive(Obj("ArtsyCharacter", roots[0].transform, typeof(Animator), typeof(SpriteRenderer)));
        d.mainAnimation = d.artsyCharacter.GetComponent<Animator>();
    }

    /// <summary>The scenes after the crumble: the fall, the ice and the water under it with its walkers and swimmers, and the climb out.</summary>
    static void BuildEndingFallScenes(EndingDirector d)
    {
        d.fallingScene = Inactive(Obj("FallingScene", typeof(SpriteRenderer)));
        d.fallingScene.transform.position = new Vector3(-200, 0, 0);
        d.underIceScene = Inactive(Obj("UnderIceScene", typeof(SpriteRenderer)));
        d.underIceScene.transform.position = new Vector3(-400, 0, 0);

        Transform sea = Obj("Sea").transform;
        sea.position = new Vector3(d.walkingPositionX4, -6, 0);
        d.iceLine = Obj("IceLine", sea, typeof(SpriteRenderer));
        d.waterBallRigidbody = Add<Rigidbody2D>("WaterBall", sea);
        d.waterBallRigidbody.gravityScale = 0;
        d.waterBall2Rigidbody = Add<Rigidbody2D>("WaterBall2", sea);
        d.waterBall2Rigidbody.gravityScale = 0;
        d.underIceStreetObject = Inactive(Obj("UnderIceStreet", sea, typeof(SpriteRenderer)));

        d.icePedestrianObject = Obj("IcePedestrians", sea);
        d.icePedestrians = new GameObject[4];
        d.iceAnimators = new Animator[4];
        for (int i = 0; i < d.icePedestrians.Length; i++)
        {
            d.icePedestrians[i] = Obj("IcePedestrian" + i, d.icePedestrianObject.transform, typeof(Animator), typeof(SpriteRenderer));
            d.icePedestrians[i].transform.localPosition = new Vector3(-10 - i * 2, 0, 0);
            d.iceAnimators[i] = d.icePedestrians[i].GetComponent<Animator>();
        }
        d.swimmingObject = Obj("Swimmers", sea);
        d.swimPedestrians = new GameObject[3];
        d.swimAnimators = new Animator[3];
        for (int i = 0; i < d.swimPedestrians.Length; i++)
        {
            d.swimPedestrians[i] = Obj("Swimmer" + i, d.swimmingObject.transform, typeof(Animator), typeof(SpriteRenderer));
            d.swimPedestrians[i].transform.localPosition = new Vector3(-20 - i * 3, -1, 0);
            d.swimAnimators[i] = d.swimPedestrians[i].GetComponent<Animator>();
        }
        d.swimmingParticles = Obj("SwimmingParticles", sea, typeof(ParticleSystem));

        // The climb: eight holds rising from the water to the top of the ice.
        d.climbingPoints = new Transform[8];
        for (int i = 0; i < d.climbingPoints.Length; i++)
        {
            d.climbingPoints[i] = Obj("ClimbingPoint" + i, sea).transform;
            d.climbingPoints[i].localPosition = new Vector3(8 + i * 0.8f, i * 0.9f, 0);
        }
    }

    /// <summary>
    /// The overlays: black (opening shown on it, faded off by the opening), white, and the text
    /// layer with the short ending's centre text, the three true-ending lines and the credits.
    /// </summary>
    static void BuildEndingOverlays(EndingDirector d)
    {
        Transform canvas = Obj("EndingCanvas", typeof(Canvas), typeof(RectTransform)).transform;
        d.theCanvasGroup = EndGroup("BlackFade", canvas, 1);
        d.openingText = EndText("OpeningText", d.theCanvasGroup.transform);
        d.whiteFadeCanvasGroup = EndGroup("WhiteFade", canvas, 0);
        d.blackFadeCanvasGroup = EndGroup("BlackFadeFront", canvas, 0);
        d.textCanvasGroup = EndGroup("Texts", canvas, 0);
        Transform texts = d.textCanvasGroup.transform;
        d.centreText = EndText("CentreText", texts);
        d.centreText.enabled = false;
        d.endingTexts = new[] { EndText("EndingText0", texts), EndText("EndingText1", texts), EndText("EndingText2", texts) };
        d.creditsText1 = EndText("CreditsText1", texts);
        d.creditsText2 = EndText("CreditsText2", texts);
        d.creditsText3 = EndText("CreditsText3", texts);
        d.creditsText4 = EndText("CreditsText4", texts);
        d.creditsText5 = EndText("CreditsText5", texts);
        d.creditsText6 = EndText("CreditsText6", texts);
        d.creditsChangeLogo = Add<Image>("CreditsLogo", texts);
        d.creditsChangeLogo.enabled = false;
    }

    /// <summary>The progression panel after the ending, as on the death screen; it needs no buttons, as BarFiller itself leaves to the menu.</summary>
    static HopeManager BuildHope(Image prize)
    {
        Transform canvas = Obj("HopeCanvas", typeof(Canvas), typeof(RectTransform)).transform;
        var hope = Add<HopeManager>("HopeManager");
        hope.prizeImage = prize;
        GameObject main = Obj("HopePanel", canvas, typeof(RectTransform));
        hope.MainPanelMoverObject = main;
        hope.thePreviousCanvas = EndGroup("PreviousPanel", main.transform, 1);
        hope.theProgressionCanvas = EndGroup("Progression", canvas, 0);
        Transform progression = hope.theProgressionCanvas.transform;
        hope.progressionUITitle = Add<Text>("ProgressionTitle", progression);
        hope.levelText = Add<Text>("LevelText", progression);
        hope.xpText = Add<Text>("XPText", progression);
        hope.barFill = Add<Image>("BarFill", progression);
        hope.newItemsText = Add<Text>("NewItemsText", progression);
        hope.newItemsText.enabled = false;
        hope.gridTransform = Obj("PrizeGrid", progression, typeof(HorizontalLayoutGroup)).transform;
        return hope;
    }

    static CanvasGroup EndGroup(string name, Transform parent, float alpha)
    {
        var group = Add<CanvasGroup>(name, parent);
        group.alpha = alpha;
        return group;
    }

    /// <summary>A text that starts clear; the director fades it in.</summary>
    static Text EndText(string name, Transform parent)
    {
        var text = Add<Text>(name, parent);
        text.color = Color.clear;
        return text;
    }

    /// <summary>A labelled button whose onClick calls the given method, as the scene wires it.</summary>
    static GameObject EndButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, out Text label)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        label = Add<Text>("Text", go.transform);
        return go;
    }
}

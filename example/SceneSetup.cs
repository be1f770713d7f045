using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: what each scene holds (0 menu, 1 city, 2 death, 3 ending), registered with the
/// engine stand-in by build index. Each scene gets a GameObject per manager or menu carrying the
/// game's own component, the references the scene sets between them, the scene's data (GameData) and
/// blank placeholders for the rest (Placeholders). The tests boot through the same setup.
/// </summary>
public static partial class SceneSetup
{
    /// <summary>Engine components that a script reads from its own object with GetComponent.</summary>
    static readonly Dictionary<Type, Type[]> SameObject = new Dictionary<Type, Type[]>
    {
        { typeof(AnimatedDecor), new[] { typeof(Animator) } },
        { typeof(AutoSpriteFade), new[] { typeof(SpriteRenderer) } },
        { typeof(AutoTextFade), new[] { typeof(Text) } },
        { typeof(BarEvent), new[] { typeof(AudioSource), typeof(CanvasGroup) } },
        { typeof(Bench), new[] { typeof(Interactable), typeof(SpriteRenderer) } },
        { typeof(Bird), new[] { typeof(Animator), typeof(SpriteRenderer) } },
        { typeof(Building), new[] { typeof(SpriteRenderer) } },
        { typeof(BuildingTextScript), new[] { typeof(Text) } },
        { typeof(Car), new[] { typeof(SpriteRenderer), typeof(AudioSource) } },
        { typeof(CharityEvent), new[] { typeof(CanvasGroup) } },
        { typeof(CrimeBar), new[] { typeof(RectTransform) } },
        { typeof(Dog), new[] { typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer) } },
        { typeof(EndingDirector), new[] { typeof(AudioSource) } },
        { typeof(EnterBuildingIcon), new[] { typeof(SpriteRenderer) } },
        { typeof(Explodable), new[] { typeof(SpriteRenderer) } },
        { typeof(Interactable), new[] { typeof(SpriteRenderer) } },
        { typeof(InventoryButton), new[] { typeof(Button), typeof(Image) } },
        { typeof(JobsMenu), new[] { typeof(AudioSource) } },
        { typeof(MessageBubble), new[] { typeof(SpriteRenderer) } },
        { typeof(MusicNote), new[] { typeof(BoxCollider), typeof(SpriteRenderer) } },
        { typeof(OtherTramp), new[] { typeof(SpriteRenderer), typeof(Animator) } },
        { typeof(ParkedCar), new[] { typeof(Interactable), typeof(SpriteRenderer) } },
        { typeof(PauseMenu), new[] { typeof(AudioSource), typeof(CanvasGroup) } },
        { typeof(PayPhone), new[] { typeof(CircleCollider2D) } },
        { typeof(PerkButton), new[] { typeof(Button) } },
        { typeof(Person), new[] { typeof(AudioSource), typeof(BoxCollider), typeof(SpriteRenderer), typeof(Interactable), typeof(TheAnimator) } },
        { typeof(PoliceLookController), new[] { typeof(CanvasGroup) } },
        { typeof(Popup), new[] { typeof(CanvasGroup) } },
        { typeof(PrisonEvent), new[] { typeof(AudioSource), typeof(CanvasGroup) } },
        { typeof(QuickBarSlot), new[] { typeof(Button), typeof(Image) } },
        { typeof(RandomSpriteFlip), new[] { typeof(SpriteRenderer) } },
        { typeof(RewardPopIcon), new[] { typeof(RectTransform), typeof(Image) } },
        { typeof(SizeUpSprite), new[] { typeof(SpriteRenderer) } },
        { typeof(StartText), new[] { typeof(Text) } },
        { typeof(StatIcon), new[] { typeof(Image), typeof(TooltipObject), typeof(BoxCollider2D) } },
        { typeof(StreetVendor), new[] { typeof(BoxCollider2D) } },
        { typeof(StudyBar), new[] { typeof(RectTransform), typeof(Image) } },
        { typeof(TheAnimator), new[] { typeof(SpriteRenderer) } },
        { typeof(TimerTextColourPulse), new[] { typeof(Text) } },
        { typeof(Tooltip), new[] { typeof(RectTransform) } },
        { typeof(Tramp), new[] { typeof(MeshRenderer), typeof(SpriteRenderer), typeof(TheAnimator) } },
        { typeof(TreeColour), new[] { typeof(SpriteRenderer) } },
        { typeof(Typewriter), new[] { typeof(Text) } },
        { typeof(WorkBuffIcon), new[] { typeof(Image), typeof(TooltipObject) } },
    };

    static readonly List<GameObject> built = new List<GameObject>();
    static bool registered;

    /// <summary>Registers the four scenes with the engine stand-in (once).</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        EngineLoop.RegisterScene(0, "Menu", () => Build(BuildMenu));
        EngineLoop.RegisterScene(1, "City", () => Build(BuildCity));
        EngineLoop.RegisterScene(2, "Death", () => Build(BuildDeath));
        EngineLoop.RegisterScene(3, "Ending", () => Build(BuildEnding));
    }

    /// <summary>Registers the scenes and loads the given one, as the player (or the editor's play button) does.</summary>
    public static void Boot(int scene)
    {
        Register();
        EngineLoop.LoadScene(scene);
    }

    static void Build(Action build)
    {
        built.Clear();
        build();
        Placeholders.Fill(built.ToArray());
    }

    /// <summary>A scene object carrying the given components (and what they read from their own object).</summary>
    public static GameObject Obj(string name, params Type[] components)
    {
        return Obj(name, null, components);
    }

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        bool ui = false;
        foreach (Type t in components)
            ui |= t.Namespace == "UnityEngine.UI" || t == typeof(CanvasGroup) || t == typeof(RectTransform);
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        else built.Add(go);
        foreach (Type t in components)
        {
            if (SameObject.TryGetValue(t, out Type[] needs))
                foreach (Type need in needs)
                    if (go.GetComponent(need) == null) go.AddComponent(need);
            if (go.GetComponent(t) == null || t == typeof(AudioSource)) go.AddComponent(t);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>The managers that live through every scene load; each scene holds them, and a second copy removes itself.</summary>
    static void BuildPersistent()
    {
        Add<ProgressionManager>("ProgressionManager").playerDataList = GameData.Levels();
        Add<InventoryManager>("InventoryManager").AllPossibleItems = GameData.Items();
        // Four small-money clips, then the big ones that MoneySound picks from index 4 on.
        Obj("MusicManager", typeof(MusicManager), typeof(DontDestroy)).GetComponent<MusicManager>().moneyClips = new AudioClip[6];
        Obj("SteamContoller", typeof(SteamContoller), typeof(SteamManager), typeof(DontDestroy));
        GameObject cam = Obj("Main Camera", typeof(Camera), typeof(PostProcessingBehaviour));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.GetComponent<PostProcessingBehaviour>().profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
    }

    /// <summary>What the player would see: the scene, day and time, cash and the tramp's stats.</summary>
    public static string Describe()
    {
        string text = "scene " + SceneManager.GetActiveScene().buildIndex;
        if (GameManager.theGameManager && Tramp.theTramp)
            text += ", day " + GameManager.theGameManager.dayCount + " " + (int)TimeManager.hours + ":" + ((int)TimeManager.minutes).ToString("00")
                + ", cash " + Tramp.cashAmount.ToString("0.00") + ", hunger " + Tramp.theTramp.hunger.ToString("0") + ", happiness " + Tramp.theTramp.happiness.ToString("0")
                + ", hygiene " + Tramp.theTramp.hygiene.ToString("0");
        return text;
    }
}

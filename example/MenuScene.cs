using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>The main menu (scene 0): title, continue or new game, character and reality select, options.</summary>
public static partial class SceneSetup
{
    static void BuildMenu()
    {
        BuildPersistent();
        Add<Tooltip>("Tooltip");
        var manager = Add<Manager>("Manager");
        manager.fadeSprite = Add<AutoSpriteFade>("FadeSprite");

        // The title, hidden until FadeInTitle shows it; the loading text and the tip show on it too.
        manager.theCanvasGroup = MenuHiddenGroup("Title", null);
        Transform title = manager.theCanvasGroup.transform;
        manager.titleText = Add<Image>("TitleText", title);
        manager.loadingText = Add<Text>("LoadingText", title);
        var begin = Add<AutoTextFade>("BeginText", title);
        begin.isMenuText = true;
        manager.beginText = begin.GetComponent<Text>();

        // The menu, hidden and closed to input until the first click opens it.
        manager.theMenuGroup = MenuHiddenGroup("Menu", null);
        Transform menu = manager.theMenuGroup.transform;
        manager.startGameButton = MenuLabelledButton("StartGame", menu, new Vector3(0, 60, 0), out manager.startGameText);
        manager.abandonGameButton = MenuLabelledButton("AbandonGame", menu, Vector3.zero, out manager.abandonGameText);
        manager.playerLevelText = Add<Text>("PlayerLevelText", menu);
        manager.playerXPText = Add<Text>("PlayerXPText", menu);
        manager.nextLevelRewardsObject = Obj("NextLevelRewards", menu);
        manager.itemUnlockImages = new Image[8];
        for (int i = 0; i < manager.itemUnlockImages.Length; i++)
            manager.itemUnlockImages[i] = Add<Image>("ItemUnlock" + i, manager.nextLevelRewardsObject.transform);

        manager.thePatchGroup = MenuHiddenGroup("PatchNotes", null);
        manager.theInfoGroup = MenuHiddenGroup("Info", null);
        manager.theSettingsCanvas = MenuHiddenGroup("Options", null);
        manager.theStoryGroup = MenuHiddenGroup("Story", null);
        BuildCharacterSelector(manager, manager.theStoryGroup.transform);

        var settings = Add<SettingsManager>("SettingsManager", manager.theSettingsCanvas.transform);
        settings.theGrain = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PostProcessingBehaviour>();
        manager.theSettingsManager = settings;
        var timer = Add<ResolutionTimer>("ResolutionTimer");
        timer.theSettingsManager = settings;
        timer.theCanvasGroup = MenuHiddenGroup("ResolutionTimerPanel", timer.transform);
    }

    /// <summary>
    /// The story screen's character select: each class's male and female figure (an Image, the male
    /// one a Button whose hover shows the class's lock text), the stars of completed stories with
    /// their tooltip colliders, and the gender and reality controls.
    /// </summary>
    static void BuildCharacterSelector(Manager manager, Transform story)
    {
        var selector = Add<CharacterSelectorMenu>("CharacterSelectorMenu", story);
        selector.theManager = manager;
        selector.unlockedColour = new Color(0.6f, 0.6f, 0.6f, 1f);
        string[] classes = { "poverty", "addict", "veteran", "mental", "abandoned" };
        var male = new GameObject[5];
        var female = new GameObject[5];
        var stars = new Image[5];
        var starGroups = new CanvasGroup[5];
        var lockTexts = new GameObject[5];
        for (int i = 0; i < classes.Length; i++)
        {
            // Poverty stands in the centre spot; the other four stand in the spots they move out of.
            var spot = new Vector3((i - 2) * 150, 0, 0);
            male[i] = Obj(classes[i] + "Object", story, typeof(Image), typeof(Button));
            female[i] = Obj(classes[i] + "ObjectFemale", story, typeof(Image));
            male[i].transform.position = female[i].transform.position = spot;
            // The chosen figure is white, a locked one black, and the female twins hidden.
            male[i].GetComponent<Image>().color = i == 0 ? Color.white : Color.black;
            female[i].GetComponent<Image>().color = Color.clear;
            starGroups[i] = Obj(classes[i] + "Stars", story, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            starGroups[i].alpha = 0;
            stars[i] = Obj(classes[i] + "StarImage", starGroups[i].transform, typeof(Image), typeof(BoxCollider)).GetComponent<Image>();
            if (i == 0) continue;
            Text lockText = Add<Text>(classes[i] + "LockText", story);
            lockText.color = Color.clear;
            lockTexts[i] = lockText.gameObject;
            male[i].AddComponent<CharacterMenuLockText>().lockText = lockText;
        }
        selector.povertyObject = male[0]; selector.addictObject = male[1]; selector.veteranObject = male[2];
        selector.mentalObject = male[3]; selector.abandonedObject = male[4];
        selector.povertyObjectFemale = female[0]; selector.addictObjectFemale = female[1]; selector.veteranObjectFemale = female[2];
        selector.mentalObjectFemale = female[3]; selector.abandonedObjectFemale = female[4];
        selector.povertyStarImage = stars[0]; selector.addictStarImage = stars[1]; selector.veteranStarImage = stars[2];
        selector.mentalStarImage = stars[3]; selector.abandonedStarImage = stars[4];
        selector.povertyStarGroup = starGroups[0]; selector.addictStarGroup = starGroups[1]; selector.veteranStarGroup = starGroups[2];
        selector.mentalStarGroup = starGroups[3]; selector.abandonedStarGroup = starGroups[4];
        selector.addictLockText = lockTexts[1]; selector.veteranLockText = lockTexts[2];
        selector.mentalLockText = lockTexts[3]; selector.abandonedLockText = lockTexts[4];
        selector.transGroup = MenuHiddenGroup("TransButton", story);
    }

    /// <summary>A UI panel that starts invisible and closed to input, as the menu's fading panels do.</summary>
    static CanvasGroup MenuHiddenGroup(string name, Transform parent)
    {
        var group = Add<CanvasGroup>(name, parent);
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
        return group;
    }

    static Button MenuLabelledButton(string name, Transform parent, Vector3 position, out Text label)
    {
        var button = Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.transform.position = position;
        label = Add<Text>("Text", button.transform);
        return button;
    }
}

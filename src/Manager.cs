/*
 * Drives the title and main menu: a timed title fade-in, a first click that fades the menu in,
 * then buttons for starting or restarting a run, the story screen with its reality-level picker,
 * patch and info panels, and the options panel. Most panels are CanvasGroups faded by coroutines
 * that lerp alpha and switch interactable/blocksRaycasts so that only the visible panel takes
 * clicks. Scene changes go through nextScene, which puts Update into a loading state until the
 * target scene is loaded and the fade sprite has restarted. The shared fadeTime field works both
 * as a "busy" flag and as a deadline on Time.timeSinceLevelLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Manager : MonoBehaviour {
	/// <summary>
	/// Update advances from STATE_LOADING by casting the enum value plus one, so STATE_PLAYING must
	/// stay directly after STATE_LOADING.
	/// </summary>
	enum managerStates
	{
		STATE_LOADING,
		STATE_PLAYING
	}


	public AutoSpriteFade fadeSprite;
	/// <summary>
	/// Zero means no fade is pending; any other value is a deadline in Time.timeSinceLevelLoad
	/// seconds. Checks against zero keep repeated clicks from starting another fade.
	/// </summary>
	float fadeTime;
	bool isLoadingLevel = false;
	public CanvasGroup theCanvasGroup;
	public CanvasGroup theMenuGroup;
	public CanvasGroup thePatchGroup;
	public CanvasGroup theInfoGroup;
	public CanvasGroup theStoryGroup;

	public GameObject realityButtonDown;
	public GameObject realityButtonUp;
	public Text realityLevelDescText;
	public Text realityLevelNumberText;

	public GameObject optionsObject;
	bool optionsShowing;

	public GameObject nextLevelRewardsObject;


	managerStates currentState;
	/// <summary>
	/// Scene index that nextScene is waiting for; reset to -1 once loading finishes.
	/// </summary>
	int targetScene;

	public AudioClip buttonPress;
	public AudioClip sceneChangeSound;

	public Image titleText;
	public Text beginText;
	public Text loadingText;

	[Space(20)]
	public Button startGameButton;
	public Button abandonGameButton;
	public Text startGameText;
	public Text abandonGameText;

	public Text playerLevelText;
	public Text playerXPText;
	public Image[] itemUnlockImages;
	public SettingsManager theSettingsManager;
	public CanvasGroup theSettingsCanvas;

	
	public bool deathsceneShowing = false;

	public GameObject optionsTooltip;
	public GameObject menuTooltip;

	public BoxCollider[] menuTooltips;
	public BoxCollider2D[] optionsTooltips;

	public Sprite barBuildingSprite;
	public Sprite clinicBuildingSprite;
	public Sprite subwayBuildingSprite;

	bool firstClickDone = false;

	/// <summary>
	/// Counts presses of the new-game button; the first press only asks for confirmation.
	/// </summary>
	int newGameClickCount = 0;


	// Use this for initialization
	void Start () {
		currentState = managerStates.STATE_PLAYING;
		fadeTime = 0;
		StartCoroutine("FadeInTitle");
		SetupMenuText();
		SetupProgressionUI();

		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

	}
	
	// Update is called once per frame
	void Update () {
		// While loading, input is ignored; in the playing state, input is handled every frame.
		switch(currentState)
		{
		case managerStates.STATE_LOADING:
			// Fires once after the target scene is active: setting fadeTime to a non-zero deadline
			// stops this branch from running again and restarting the sprite fade.
			if(Application.loadedLevel == targetScene && fadeTime == 0)
			{
				fadeTime = 0.1f + Time.timeSinceLevelLoad;
				fadeSprite.StopAllCoroutines();
				fadeSprite.StartCoroutine("fade");
			}
			
			
			// Once 0.1 s have passed since the fade started, loading ends. For example, a fade
			// started at 2.0 s switches to playing on the first frame after 2.1 s.
			if(fadeTime < Time.timeSinceLevelLoad && fadeTime != 0)
			{
				currentState = (managerStates)(int)currentState + 1;
				targetScene = -1;
			}
			
			break;
		case managerStates.STATE_PLAYING:
			handleInput();
			break;
		}
	}

	void handleInput()
	{
		if(!firstClickDone)
		{
			// On scene 0, the first click is ignored until 6.1 s after load. Setting fadeTime to
			// one second ahead makes later clicks fail the fadeTime == 0 test.
			if(Application.loadedLevel == 0 && Input.GetMouseButtonDown(0) && fadeTime == 0 && Time.timeSinceLevelLoad>6.1f)
			{
				if(MusicManager.theMusicManager)
				{
					MusicManager.theMusicManager.Click();
				}
				fadeTime = 1f + Time.timeSinceLevelLoad;

				if(fadeSprite)
				{
					fadeSprite.StopAllCoroutines();
				}
				StartCoroutine("OpenMenu");
			}else if(Application.loadedLevel == 2 && Input.GetMouseButtonDown(0) && fadeTime == 0 && Time.timeSinceLevelLoad>3f)
			{
				
				MusicManager.theMusicManager.Click();
				fadeTime = 5f + Time.timeSinceLevelLoad;
				fadeSprite.StopAllCoroutines();
				fadeSprite.StartCoroutine("fade");
			}
		}

		if(Input.GetKeyDown (KeyCode.Escape))
		{
			 Application.Quit();
		}

	}

	/// <summary>
	/// Fades the menu in from alpha 0.05. Because each frame lerps from the current alpha with a
	/// growing t, the approach is eased, and the menu becomes clickable once alpha passes 0.7. At a
	/// rate of 0.7 per second the loop lasts about 1.4 s, and then input is enabled regardless.
	/// </summary>
	IEnumerator OpenMenu () {
		float fMenuFade;
		yield return new WaitForSeconds(0.1f);
		beginText.text = string.Empty;
		theMenuGroup.alpha = 0.05f;
		fMenuFade = 0f;
		while (fMenuFade < 1f) 
		{			
			
			theMenuGroup.alpha = Mathf.Lerp(theMenuGroup.alpha, 1f, fMenuFade);
			
			if(theMenuGroup.alpha > 0.7f)
			{
					theMenuGroup.interactable = true;
					theMenuGroup.blocksRaycasts = true;
			}
			yield return null;
			fMenuFade += Time.deltaTime * 0.7f;
		}

		theMenuGroup.interactable = true;
		theMenuGroup.blocksRaycasts = true;
	}


	/// <summary>
	/// Stops every running fade on this object and on the sprite, so no menu coroutine keeps
	/// writing alpha during the transition. Scene 1 goes through GameManager.EnterGameFromMenu when
	/// a GameManager exists; otherwise the scene is loaded directly.
	/// </summary>
	void nextScene(int sceneTarget)
	{				
		StopAllCoroutines();
		fadeSprite.StopAllCoroutines();
		targetScene = sceneTarget;
		currentState = managerStates.STATE_LOADING;
		
		fadeTime = 0f;

		if(sceneTarget == 1 && GameManager.theGameManager != null)
		{
			GameManager.theGameManager.EnterGameFromMenu();
		}else
		{
			SceneManager.LoadScene(sceneTarget);
		}
	}

	/// <summary>
	/// Waits 3.5 s, then eases the title canvas toward full alpha. The step grows by only 0.04 per
	/// second, so the break at 0.95 can take close to 24 s, although the repeated lerp makes alpha
	/// look nearly full much earlier; alpha is forced to 1 at the end.
	/// </summary>
	IEnumerator FadeInTitle()
	{
		yield return new WaitForSeconds(3.5f);
		float fTitleFade = 0f;
		
		while (fTitleFade < 1) 
		
		{			
			
			theCanvasGroup.alpha = Mathf.Lerp (theCanvasGroup.alpha, 1f, fTitleFade);
			
			if(fTitleFade>0.95f)
			{
				break;
			}
			
			yield return null;
			fTitleFade += Time.deltaTime *0.04f;
			
		}
		theCanvasGroup.alpha = 1f;
	}

	/// <summary>
	/// Opens a fixed external URL in the system browser.
	/// </summary>
	public void openTwitter(){
		Application.OpenURL ("https://twitter.com/example_dev");
	}

	/// <summary>
	/// With no saved run and the main menu still interactable, the first press opens the story
	/// screen. StoryFade turns menu interactability off, so pressing begin from the story screen
	/// takes the else branch and actually starts the game.
	/// </summary>
	public void BeginGame()
	{
		MusicManager.theMusicManager.Click ();
		if(PlayerPrefs.GetInt("saveExists",0) == 0 && theMenuGroup.interactable)
		{
			OpenStoryMenu();
		}else
		{
			// Turns the title canvas into a loading screen: large loading text, hidden title
			// image, a random tip in place of the begin prompt with its fade script disabled, and
			// music stopped.
			theCanvasGroup.alpha = 1f;
			loadingText.fontSize = 70;
			loadingText.transform.position = new Vector3(0f,0f,0f);
			loadingText.text = "载入中";
			titleText.enabled = false;
			beginText.text = GetTip();
			beginText.GetComponent<AutoTextFade>().enabled = false;
			beginText.color = new Color(0.85f,0.85f,0.85f,1f);
			beginText.fontSize = 16;
			StopAllCoroutines();
			MusicManager.theMusicManager.StopMusic(true);
			theStoryGroup.alpha = 0f;
			theMenuGroup.alpha = 0f;
			
			fadeSprite.StopAllCoroutines();
			// The reality level and look picked on the story screen are saved with the class.
			ProgressionManager.instance.SaveData();
			nextScene (1);
		}
	}

	/// <summary>
	/// Two-press confirmation: the first press only changes the abandon-button text and returns.
	/// </summary>
	public void BeginGameNew()
	{
		MusicManager.theMusicManager.Click ();
		if (newGameClickCount == 0)
		{
			newGameClickCount = 1;
			abandonGameText.text = "确定要开始新游戏吗?";
			return;
		}
    
		if (GameManager.theGameManager)
		{
			// Stores the finished run's day count before the wipe, from the live GameManager if
			// there is one, otherwise from the saved "dayCount" preference (default 0).
			ProgressionManager.instance.daysSurvivedPreviously = GameManager.theGameManager.dayCount;
		}
		else
		{
			ProgressionManager.instance.daysSurvivedPreviously = PlayerPrefs.GetInt("dayCount", 0);
		}

		// DeleteAll clears every preference, and then progression data is saved again right away.
		PlayerPrefs.DeleteAll();
		ProgressionManager.instance.SaveData();
		InventoryManager.instance.Reset();

		if (GameManager.theGameManager)
		{
			GameManager.theGameManager.Reset();
		}


		ProgressionManager.instance.isFemaleVisual = false;
		ProgressionManager.instance.currentGender = GENDERS.MALE;
		ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.POVERTY;
		// Random.Range(0, 9999) gives an int from 0 to 9998, which is scaled by Random.value in
		// [0,1] and truncated. For example, 5000 × 0.5 gives a seed of 2500. The seed then
		// reinitialises Unity's random state.
		GameManager.theRandomSeed = (int)(Random.Range(0, 9999) * Random.value);
		Random.InitState(GameManager.theRandomSeed);

		BeginGame();
	}

	/// <summary>
	/// Quitting is ignored until 5 s after load and until the title canvas is at least 90% visible.
	/// </summary>
	public void Quit()
	{
		if(Time.timeSinceLevelLoad>=5f && theCanvasGroup.alpha >= 0.9f )
		{
			MusicManager.theMusicManager.Click ();
			Application.Quit();			
		}
	}

	public void OpenPatchNotes()
	{
		MusicManager.theMusicManager.Click ();
		StopCoroutine(FadePatch(true));
		StartCoroutine(FadePatch(true));
	}

	public void ClosePatchNotes()
	{
		MusicManager.theMusicManager.Click ();
		StopCoroutine(FadePatch(true));
		StopCoroutine(FadePatch(false));
		StartCoroutine(FadePatch(false));
	}

	/// <summary>
	/// Input on the panel is switched at once, before the fade, so a closing panel stops catching
	/// clicks right away. Alpha is eased toward 1 or 0 with t growing by 2 per second, so the fade
	/// takes about half a second.
	/// </summary>
	IEnumerator FadePatch(bool fadeIn = true)
	{
		float fadeOut;
		float fFadeOut;
		
		if(fadeIn)
		{
			fadeOut = 1f;
			thePatchGroup.interactable = true;
			thePatchGroup.blocksRaycasts = true;
		}else
		{
			fadeOut = 0f;
			thePatchGroup.interactable = false;
			thePatchGroup.blocksRaycasts = false;
		}

		fFadeOut = 0f;
		while(fFadeOut < 1f)
		{
			thePatchGroup.alpha = Mathf.Lerp(thePatchGroup.alpha, fadeOut, fFadeOut);
			
			yield return null;
			
			fFadeOut += Time.deltaTime * 2f;
		}
	}

	/// <summary>
	/// Without a save, the start button takes the abandon button's position and the abandon button
	/// is hidden. The label reads as a restart when any level or XP progress exists.
	/// </summary>
	void SetupMenuText()
	{
		int saveExists = PlayerPrefs.GetInt("saveExists",0);

		if(saveExists == 0)
		{
			startGameButton.transform.position = abandonGameButton.transform.position;
			startGameText.text = "开始";
			if(ProgressionManager.instance.currentLevel > 1 || ProgressionManager.instance.currentXP > 0 )
			{
				startGameText.text = "重开";
			}
			abandonGameButton.gameObject.SetActive(false);
		}

	}

	public void OpenInfoNotes()
	{
		MusicManager.theMusicManager.Click ();
		Tooltip.theTooltip.Hide();
		StopCoroutine(FadeInfo(true));
		StartCoroutine(FadeInfo(true));
	}
	
	public void CloseInfoNotes()
	{
		MusicManager.theMusicManager.Click ();
		Tooltip.theTooltip.Hide();
		StopCoroutine(FadeInfo(true));
		StopCoroutine(FadeInfo(false));
		StartCoroutine(FadeInfo(false));
	}
	
	/// <summary>
	/// Same fade as FadePatch, applied to the info panel.
	/// </summary>
	IEnumerator FadeInfo(bool fadeIn = true)
	{
		float fadeOut;
		float fFadeOut;
		
		if(fadeIn)
		{
			fadeOut = 1f;
			theInfoGroup.interactable = true;
			theInfoGroup.blocksRaycasts = true;
		}else
		{
			fadeOut = 0f;
			theInfoGroup.interactable = false;
			theInfoGroup.blocksRaycasts = false;
		}
		
		fFadeOut = 0f;
		while(fFadeOut < 1f)
		{
			theInfoGroup.alpha = Mathf.Lerp(theInfoGroup.alpha, fadeOut, fFadeOut);
			
			yield return null;
			
			fFadeOut += Time.deltaTime * 2f;
		}
	}

	public void BackButton()
	{
		MusicManager.theMusicManager.Click ();
		Tooltip.theTooltip.Hide();
		CloseStoryMenu();
	}

	/// <summary>
	/// No lower bound is applied here; UpdateRealityUI hides the down button at level 0, so the
	/// button cannot take the level below zero.
	/// </summary>
	public void RealityDownButton()
	{
		MusicManager.theMusicManager.Click ();

		ProgressionManager.instance.currentRealityLevel--;		
		UpdateRealityUI();
	}

	public void RealityUpButton()
	{
		MusicManager.theMusicManager.Click ();

		ProgressionManager.instance.currentRealityLevel++;		
		UpdateRealityUI();
	}

	/// <summary>
	/// Clamps the selected reality level to the cap for the current character class, falling back
	/// to the poverty cap for classes not listed. It then shows or hides the step buttons and
	/// refreshes the labels.
	/// </summary>
	public void UpdateRealityUI()
	{
		int currentRealityLevel = ProgressionManager.instance.currentRealityLevel;

		int realityMax = ProgressionManager.instance.POVERTY_MAX_REALITY_LEVEL;
		switch (ProgressionManager.instance.currentCharacterClass)
		{
			
			case GameManager.CHARACTER_CLASS.ABANDONED:
				realityMax = ProgressionManager.instance.ABANDONED_MAX_REALITY_LEVEL;
				break;
			
			case GameManager.CHARACTER_CLASS.ADDICT:
				realityMax = ProgressionManager.instance.ADDICT_MAX_REALITY_LEVEL;
				break;
			
			case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
				realityMax = ProgressionManager.instance.MENTAL_MAX_REALITY_LEVEL;
				break;
			
			case GameManager.CHARACTER_CLASS.VETERAN:
				realityMax = ProgressionManager.instance.VETERAN_MAX_REALITY_LEVEL;
				break;
		}

		// Clamps only from above and writes the value back into ProgressionManager, so a level
		// carried over from another class is lowered to this class's cap.
		if(currentRealityLevel >= realityMax)
		{
			ProgressionManager.instance.currentRealityLevel = realityMax;
			currentRealityLevel = realityMax;
		}


		if(currentRealityLevel == 0)
		{
			realityButtonDown.SetActive(false);
		}else
		{
			realityButtonDown.SetActive(true);
		}

		// The up button also stops at 10 whatever the class cap is. For example, with a cap of 3
		// and a level of 3, it is hidden.
		if(currentRealityLevel < realityMax && currentRealityLevel < 10)
		{
			realityButtonUp.SetActive(true);
		}else
		{
			realityButtonUp.SetActive(false);
		}

		realityLevelNumberText.text = "现实等级" + currentRealityLevel;
		realityLevelDescText.text = ProgressionManager.instance.GetRealityLevelText();

		// A class cap of zero means there are no reality levels for that class, so the number
		// label is hidden.
		if(realityMax == 0)
		{ //hide it!
			realityLevelNumberText.gameObject.SetActive(false);
		}else
		{
			realityLevelNumberText.gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Hides the next-level rewards at max level. The fades are started and stopped by name so that
	/// StopCoroutine can find the running instances; this cancels any menu or story fade already
	/// running before the new one starts.
	/// </summary>
	void OpenStoryMenu()
	{
		MusicManager.theMusicManager.Click ();
		Tooltip.theTooltip.Hide();
		if(ProgressionManager.instance.currentLevel >= ProgressionManager.MAX_LEVEL)
		{
			nextLevelRewardsObject.SetActive(false);
		}
		StopCoroutine("OpenMenu");
		StopCoroutine("StoryFadeOut");
		StopCoroutine("StoryFade");
		StartCoroutine("StoryFade");
		UpdateRealityUI();
	}

	void CloseStoryMenu()
	{
		MusicManager.theMusicManager.Click ();
		Tooltip.theTooltip.Hide();
		StopCoroutine("StoryFade");
		StopCoroutine("StoryFadeOut");
		StartCoroutine("StoryFadeOut");
	}

	/// <summary>
	/// Input on the menu and title is cut first so they cannot be clicked while fading. The two
	/// fade out together (rate 2.75, about 0.35 s), the story panel fades in (rate 1.75, about 0.55
	/// s), and only then does the story panel accept input. Final alphas are forced in case a loop
	/// broke early.
	/// </summary>
	IEnumerator StoryFade()
	{
		StopCoroutine("FadeInTitle");
		theMenuGroup.blocksRaycasts = false;
		theCanvasGroup.blocksRaycasts = false;
		theMenuGroup.interactable = false;
		theCanvasGroup.interactable = false;
		float fadeStoryName = 0f;
		while(fadeStoryName <1f)
		{
			theMenuGroup.alpha = Mathf.Lerp(theMenuGroup.alpha, 0f, fadeStoryName);
			theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0f, fadeStoryName);
			if(fadeStoryName > 0.95f)
			{
				theMenuGroup.alpha = 0f;
				theCanvasGroup.alpha = 0f;
				break;
			}
			yield return null;
			fadeStoryName += Time.deltaTime*2.75f;
		}
		fadeStoryName = 0f;
		while(fadeStoryName <1f)
		{
			theStoryGroup.alpha = Mathf.Lerp(theStoryGroup.alpha, 1f, fadeStoryName);
			if(fadeStoryName>0.95f)
			{
				theStoryGroup.alpha = 1f;
				break;
			}
			yield return null;
			fadeStoryName += Time.deltaTime * 1.75f;
		}
		theStoryGroup.blocksRaycasts = true;
		theStoryGroup.interactable = true;
		theStoryGroup.alpha = 1f;
		theMenuGroup.alpha = 0f;
		theCanvasGroup.alpha = 0f;
	}

	/// <summary>
	/// Reverse of StoryFade: the story panel loses input first, fades out at rate 2.5, then menu
	/// and title fade back in at rate 1.5 and regain input at the end.
	/// </summary>
	IEnumerator StoryFadeOut()
	{
		theStoryGroup.blocksRaycasts = false;
		theStoryGroup.interactable = false;

		float fadeStoryName = 0f;
		while(fadeStoryName <1f)
		{
			theStoryGroup.alpha = Mathf.Lerp(theStoryGroup.alpha, 0f, fadeStoryName);
			if(fadeStoryName>0.95f)
			{
				break;
			}
			yield return null;
			fadeStoryName += Time.deltaTime * 2.5f;
		}
		fadeStoryName = 0f;
		while(fadeStoryName <1f)
		{
			theMenuGroup.alpha = Mathf.Lerp(theMenuGroup.alpha, 1f, fadeStoryName);
			theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 1f, fadeStoryName);
			if(fadeStoryName>0.95f)
			{
				break;
			}
			yield return null;
			fadeStoryName += Time.deltaTime * 1.5f;
		}
		theMenuGroup.blocksRaycasts = true;
		theCanvasGroup.blocksRaycasts = true;
		theMenuGroup.interactable = true;
		theCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so indices 0–37 are possible. Index
	/// 20 has no case and falls to default, as does 37, and default repeats the text of case 27.
	/// The initial string is overwritten on every path.
	/// </summary>
	string GetTip()
	{
		string tip = "一定要记得寻找收容所，特别是在寒冬的季节。";

		int tipIndex = Random.Range (0,38);
		
		switch (tipIndex)
		{
		case 0:
			tip = "如果清洁值良好，人们会对你更为慷慨。";
			break;
		case 1:
			tip = "在酒吧或图书馆里等雨停。";
			break;
		case 2:
			tip = "如果挺过了冬季，下次开始新游戏时会从开始区域的人手中获得奖励……";
			break;
		case 3:
			tip = "酒吧是提升幸福值的好办法，但千万别染上酒瘾……";
			break;
		case 4:
			tip = "夜间事件会受你的行动影响，而且会发生很多情况。甚至还能交上些朋友……";
			break;
		case 5:
			tip = "在图书馆学习会增加找工作的成功几率。";
			break;
		case 6:
			tip = "保持良好的清洁值会增加找工作的成功几率。";
			break;
		case 7:
			tip = "重复进行某些活动可以获得天赋。基本上所有东西都有与之对应的天赋。";
			break;
		case 8:
			tip = "如果吃了不干净的食物或者晚上淋雨便会生病的。";
			break;
		case 9:
			tip = "有些商品可以给你提供些赚取现金的方法。";
			break;
		case 10:
			tip = "步行会稍稍加快降低饥饿值。";
			break;
		case 11:
			tip = "在外面淋雨会降低幸福值和行走速度，但你的清洁值却不会因此而下降。";
			break;
		case 12:
			tip = "在寒冬之中的饥饿和严寒会快速降低幸福值！";
			break;
		case 13:
			tip = "清洁值、幸福值、知识水平、特定物品，还有天赋会有助于找到工作。";
			break;
		case 14:
			tip = "快天黑的时候尽量在离收容所近的区域内活动……";
			break;
		case 15:
			tip = "深夜在街上活动会有危险，但也会遇到些特殊的夜间事件……";
			break;
		case 16:
			tip = "夜间事件是随机出现的，会随着处境、已做的选择和自身属性而改变……";
			break;
		case 17:
			tip = "每过3天就会进入冬季，冬季会持续2天。要做好准备。";
			break;
		case 18:
			tip = "记住，如果幸福值归零，一切就全完了。";
			break;
		case 19:
			tip = "商店和上班的大楼每天都会出现新物品。";
			break;
		case 21:
			tip = "乞讨时要是发现身边有警员一定要当心，他们可能会使用暴力将你逮捕。";
			break;
		case 22:
			tip = "进入商店偷窃有很大风险。";
			break;
		case 23:
			tip = "如果被逮捕，会在监狱里待一夜，虽然饥饿值和清洁值会加满，\n但也会损失一件物品和大量幸福值。";
			break;
		case 24:
			tip = "所有街道都是以众筹的赞助者的名字命名的。";
			break;
		case 25:
			tip = "去房地产大厦租一套房子。";
			break;
		case 26:
			tip = "每个城市都不尽相同，如果不喜欢你所在的城市，可以继续走下去，创造一个新的城市。";
			break;
		case 27:
			tip = "幸福值越高，文化程度越高。";
			break;
		case 28:
			tip = "其他的流浪人员会将你的所作所为看在眼里。他们会成为你的朋友还是敌人呢?";
			break;
		case 29:
			tip = "街道名声提升会解锁更多公园功能和可能事件……";
			break;
		case 30:
			tip = "随着时间的推进，城市事件会给你带来新的挑战。";
			break;
		case 31:
			tip = "住在收容所里可以得到各种各样的奖励，但并不是一直都很安全……";
			break;
		case 32:
			tip = "如果睡在长椅上，会醒得很快。";
			break;
		case 33:
			tip = "天气不好时，人们会变得慷慨一些。";
			break;
		case 34:
			tip = "携带的物品和现金越多，在夜间被抢劫的可能性就越大。";
			break;
		case 35:
			tip = "如果你挺过了冬季，开始区域的那个人会为你提供帮助……";
			break;
		case 36:
			tip = "根据前往公园的不同时间段，会在那里遇到不同的选择。";
			break;
		default:
			tip = "幸福值越高，文化程度越高。";
   			break;
		}
		return tip;
	}

	/// <summary>
	/// Swaps the hover areas: the menu's 3D BoxColliders are disabled and the options'
	/// BoxCollider2Ds are enabled, with the matching tooltip objects, then the panel is faded in.
	/// </summary>
	public void OptionsButton()
	{
		MusicManager.theMusicManager.Click ();
		foreach(BoxCollider boxCollider in menuTooltips)
		{
			boxCollider.enabled = false;
		}
		foreach(BoxCollider2D boxCollider in optionsTooltips)
		{
			boxCollider.enabled = true;
		}
		optionsTooltip.SetActive(true);
		menuTooltip.SetActive(false);
		StopCoroutine("MoveOptionsIn");
		StopCoroutine("MoveOptionsOut");
		StartCoroutine("MoveOptionsIn");
	}

	public void CloseOptions()
	{
		
		MusicManager.theMusicManager.Click ();
		foreach(BoxCollider boxCollider in menuTooltips)
		{
			boxCollider.enabled = true;
		}
		foreach(BoxCollider2D boxCollider in optionsTooltips)
		{
			boxCollider.enabled = false;
		}
		optionsTooltip.SetActive(false);
		menuTooltip.SetActive(true);
		
		// Settings are saved each time the options panel is closed.
		theSettingsManager.SaveData();
				
		StopCoroutine("MoveOptionsIn");
		StopCoroutine("MoveOptionsOut");
		StartCoroutine("MoveOptionsOut");
	}

	/// <summary>
	/// Alpha reaches 1 when animTime × 3 hits 1, which is about 0.37 s at a rate of 0.9. The loop
	/// keeps running until about 1.1 s, holding alpha at 1 because Mathf.Lerp clamps t.
	/// </summary>
	IEnumerator MoveOptionsIn()
	{
		optionsShowing = true;		

		Vector3 newPos = new Vector3(0f,0f,0f);

		//make options buttons clickable
		theSettingsCanvas.blocksRaycasts = true;
		theSettingsCanvas.interactable = true;
				
		float animTime = 0;
		while(animTime < 1f)
		{
			theSettingsCanvas.alpha = Mathf.Lerp(0f, 1f, animTime * 3f);
			yield return null;
			animTime += Time.deltaTime *0.9f;
		}



	}

	/// <summary>
	/// Input is cut before the fade. Alpha reaches 0 after about 0.28 s (a rate of 1.2 times 3),
	/// and optionsShowing is cleared only when the loop ends, after about 0.83 s.
	/// </summary>
	IEnumerator MoveOptionsOut()
	{
		Vector3 newPos = new Vector3(0f,600f, 0f);

			
		//make options buttons not clickable
		theSettingsCanvas.blocksRaycasts = false;
		theSettingsCanvas.interactable = false;

		float animTime = 0;
		while(animTime < 1f)
		{
			theSettingsCanvas.alpha = Mathf.Lerp(1f, 0f, animTime * 3f);
			yield return null;
			animTime += Time.deltaTime * 1.2f;
		}

		optionsShowing = false;
	}

	/// <summary>
	/// Shows the level and XP toward the next level, or "Lv Max" with no XP. It then hides every
	/// unlock image and shows only those filled for the current level's rewards.
	/// </summary>
	void SetupProgressionUI()
	{
		playerLevelText.text = "Lv " + ProgressionManager.instance.currentLevel;

		if(ProgressionManager.instance.currentLevel < ProgressionManager.MAX_LEVEL)
		{
			playerXPText.text = ProgressionManager.instance.currentXP + "/" + ProgressionManager.instance.GetRequiredXPForCurrentLevel() + " XP";
		}else
		{
			playerLevelText.text = "Lv Max";
			playerXPText.text = string.Empty;
		}

		foreach(Image itemUnlockImage in itemUnlockImages)
		{
			itemUnlockImage.gameObject.SetActive(false);
		}

		int imageIndex = 0;

		if(ProgressionManager.instance.currentLevel < ProgressionManager.MAX_LEVEL)
		{
			// playerDataList is indexed by level minus one, so level 1 reads entry 0. Each
			// unlocked item fills the next image slot, so itemUnlockImages needs at least as many
			// slots as there are entries.
			foreach(ITEM_TYPES itemType in ProgressionManager.instance.playerDataList[ProgressionManager.instance.currentLevel - 1].unlockedItems)
			{
				itemUnlockImages[imageIndex].sprite = InventoryManager.instance.GetSpriteForItem(itemType);
				itemUnlockImages[imageIndex].gameObject.SetActive(true);
				imageIndex++;
			}
			
			imageIndex = 0;
			
			foreach(Building.buildingTypes buildingType in ProgressionManager.instance.playerDataList[ProgressionManager.instance.currentLevel - 1].unlockedBuildings)
			{
				// Only bar, clinic and subway have dedicated sprites.
				switch(buildingType)
				{
				case Building.buildingTypes.BAR:
					itemUnlockImages[imageIndex].sprite = barBuildingSprite;
					break;
				case Building.buildingTypes.CLINIC:
					itemUnlockImages[imageIndex].sprite = clinicBuildingSprite;
					break;
				case Building.buildingTypes.SUBWAY:
					itemUnlockImages[imageIndex].sprite = subwayBuildingSprite;
					break;
				}
				itemUnlockImages[imageIndex].gameObject.SetActive(true);
				imageIndex++;
			}
		}
	}
}

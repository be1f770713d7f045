/*
 * Shows a full-screen text overlay at the start of play and at later transitions. On Start it
 * fills the text with an intro story picked for the character class. It then either fades the
 * overlay out after a short delay (fast start or a save that is not fresh) or runs the
 * click-through chain fadeOne, fadeTwo, fadeThree, which ends by calling Tramp.theTramp.DoStart.
 * Update raises playerSkipped on a left click, and the waiting loops poll that flag and clear it.
 * NewCity, BusFade and FadeQuickInOut each stop every running coroutine before starting their own
 * sequence, so any of them cuts the intro chain short.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class StartText : MonoBehaviour
{
	private int textNumber;

	private Text theText;
	public AudioClip doorClip;
	public Text clickText;

	/// <summary>
	/// Set by Update on any left click, even one made while text is still fading in. Each wait loop
	/// clears it after use, so one click advances only one stage.
	/// </summary>
	private bool playerSkipped;

	public static bool isShowing;
	public CanvasGroup theGroup;

	/// <summary>
	/// Start sets this to false. It becomes true again either in StartSoon after 0.75 seconds or in
	/// fadeThree after the second click.
	/// </summary>
	public static bool startFinished = true;

	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static StartText instance;

	void Start ()
	{
		instance = this;
		theText = GetComponent<Text> ();
		textNumber = Random.Range (0, 17);

		// Both texts begin transparent so the fade coroutines can raise them from clear.
		theText.color = Color.clear;
		clickText.color = Color.clear;

		theText.text = GetStartString ();

		startFinished = false;

		// FastStartOn is checked first, so it skips the intro even on a fresh save.
		if (PauseMenu.FastStartOn) {
			StartCoroutine ("StartSoon");
		} else if (GameManager.theGameManager.isFreshSave) {
			startFinished = false;
			StartCoroutine ("fadeOne");
			isShowing = true;
		} else {
			StartCoroutine ("StartSoon");
		}
	}

	/// <summary>
	/// startFinished is raised before the fade. The timer grows by 0.4 per second, so the overlay
	/// takes about 2.5 seconds to vanish. After that the group stops taking clicks and raycasts.
	/// </summary>
	IEnumerator StartSoon ()
	{
		yield return new WaitForSeconds (0.75f);
		startFinished = true;
		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theGroup.alpha = Mathf.Lerp (1, 0, fadeTimer);
			yield return (null);
			fadeTimer += Time.deltaTime * 0.4f;
		}
		isShowing = false;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;

	}

	public void NewCity ()
	{
		StopAllCoroutines ();
		StartCoroutine ("NewCityWait");
	}

	/// <summary>
	/// The group fades in over about 0.19 seconds (1/5.2) and the text over about 0.45 seconds. The
	/// text holds for 1.2 seconds and fades out in about 0.24 seconds. The group stays at alpha 1
	/// afterwards.
	/// </summary>
	IEnumerator NewCityWait ()
	{
		theText.text = "前往新区域……";
		theText.color = Color.clear;
		theText.fontSize = 24;
		theText.alignment = TextAnchor.MiddleCenter;
		clickText.color = Color.clear;

		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theGroup.alpha = Mathf.Lerp (0, 1, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 5.2f;
		}
		theGroup.alpha = 1;
		yield return new WaitForSeconds (0.1f);
		fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theText.color = Color.Lerp (Color.clear, Color.white, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 2.2f;
		}
		yield return new WaitForSeconds (1.2f);
		fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theText.color = Color.Lerp (Color.white, Color.clear, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 4.2f;
		}
	}

	public void BusFade ()
	{
		StopAllCoroutines ();
		StartCoroutine ("DoBusFade");
	}

	/// <summary>
	/// Same timing as NewCityWait except that the text holds for 2.5 seconds. A final loop then
	/// fades the whole group out over about 0.45 seconds.
	/// </summary>
	IEnumerator DoBusFade ()
	{
		theText.text = "旅行中……";
		theText.color = Color.clear;
		theText.fontSize = 24;
		theText.alignment = TextAnchor.MiddleCenter;
		clickText.color = Color.clear;

		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theGroup.alpha = Mathf.Lerp (0, 1, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 5.2f;
		}
		theGroup.alpha = 1;
		yield return new WaitForSeconds (0.1f);
		fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theText.color = Color.Lerp (Color.clear, Color.white, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 2.2f;
		}
		yield return new WaitForSeconds (2.5f);
		fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theText.color = Color.Lerp (Color.white, Color.clear, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 4.2f;
		}
		fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theGroup.alpha = Mathf.Lerp (1, 0, fadeTimer);
			yield return null;
			fadeTimer += Time.deltaTime * 2.2f;
		}
	}

	/// <summary>
	/// Each frame lerps from the current colour toward white, so the colour approaches white
	/// quickly at first and then eases in. The loop runs for 5 seconds in total. After that it
	/// shows the click prompt and waits for playerSkipped.
	/// </summary>
	IEnumerator fadeOne ()
	{
		yield return new WaitForSeconds (0.1f);
		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			var textColor = Color.Lerp (theText.color, Color.white, fadeTimer);
			theText.color = textColor;
			yield return null;
			fadeTimer += Time.deltaTime / 5;
		}
		clickText.color = Color.white;
		while (!playerSkipped) {
			yield return null;
		}
		clickText.color = Color.clear;
		playerSkipped = false;
		StartCoroutine ("fadeTwo");

	}

	/// <summary>
	/// The text fades toward clear over 2 seconds, using the same easing from its current colour.
	/// The text is then replaced with the goals page.
	/// </summary>
	IEnumerator fadeTwo ()
	{
		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			var textColor = Color.Lerp (theText.color, Color.clear, fadeTimer);
			theText.color = textColor;
			yield return null;
			fadeTimer += Time.deltaTime / 2f;
		}
		var scenarioText = "\n\n注意：虽然这款游戏的意图是描绘无家可归者的现实生活，但为了游戏的可玩性，游戏对露宿街头的各个方面进行了抽象化。";
		// Integer Random.Range excludes its upper bound, so this gives 0 to 11, and 11 falls to
		// the default case.
		textNumber = Random.Range (0, 12);
		var currentTip = string.Empty;
		switch (textNumber) {
		case 0:
			currentTip = "提示：多次对同一个人进行乞讨会将其激怒。";
			break;
		case 1:
			currentTip = "提示：如果时间太晚会进不了收容所。";
			break;
		case 2:
			currentTip = "提示：在醉酒或者较低清洁度的情况下会增加找工作的难度。";
			break;
		case 3:
			currentTip = "提示：不要让幸福值降得太低。";
			break;
		case 4:
			currentTip = "提示：饥饿会降低幸福值。";
			break;
		case 5:
			currentTip = "提示：在很多人外出的时候最好找几个固定的时间段进行乞讨。";
			break;
		case 6:
			currentTip = "提示：一定要找个安全的地方过夜。";
			break;
		case 7:
			currentTip = "提示：不要让自己受凉。";
			break;
		case 8:
			currentTip = "提示：去商店里购买食物和其他用品。";
			break;
		case 9:
			currentTip = "提示：垃圾桶里有时能找到食物，但也可能让你得病。";
			break;
		case 10:
			currentTip = "提示：大多数人都不待见流浪人员。";
			break;
		default:
			currentTip = "提示：在城市里多走走可以发现你需要的东西。";
			break;
		}
		currentTip = "本游戏主要是对一种新生活的RPG体验。每次游戏的体验都会有所不同，每一次的失败都会为下一次游戏解锁更多的东西。";
		currentTip += scenarioText;
		// The goals list is followed by currentTip, which already has scenarioText appended to it.
		theText.text = "流浪街头 \n \n 1: 寻找食物和收容所。 \n\n 2: 找份工作。 \n\n 3: 租个房子。\n\n\n" + currentTip;

		// fadeThree waits 0.1 seconds before it polls, so the reset on the next line runs before
		// that check.
		StartCoroutine ("fadeThree");
		playerSkipped = false;
	}

	IEnumerator fadeThree ()
	{
		yield return new WaitForSeconds (0.1f);
		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			var textColor = Color.Lerp (theText.color, Color.white, fadeTimer);
			theText.color = textColor;
			yield return null;
			fadeTimer += Time.deltaTime / 5;
		}
		clickText.color = Color.white;
		while (!playerSkipped) {
			yield return null;
		}
		clickText.color = Color.clear;
		playerSkipped = false;
		// The second click ends the intro. The game is started and the overlay is hidden at once
		// rather than faded.
		startFinished = true;
		Tramp.theTramp.DoStart ();

		isShowing = false;
		theGroup.alpha = 0;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			playerSkipped = true;
		}
	}

	public void FadeQuickInOut ()
	{
		StopAllCoroutines ();
		StartCoroutine ("DoFadeQuick");
	}

	/// <summary>
	/// The group snaps to fully opaque with empty text and holds for 0.4 seconds. It then fades out
	/// over about 0.45 seconds.
	/// </summary>
	IEnumerator DoFadeQuick ()
	{
		theText.text = string.Empty;
		theText.color = Color.clear;
		clickText.color = Color.clear;
		theGroup.alpha = 1;
		yield return new WaitForSeconds (0.4f);
		float fadeTimer = 0.0f;
		while (fadeTimer < 1) {
			theGroup.alpha = Mathf.Lerp (1, 0, fadeTimer);
			yield return (null);
			fadeTimer += Time.deltaTime * 2.2f;
		}
	}

	/// <summary>
	/// Returns the intro story for ProgressionManager's current class. Any class not listed returns
	/// an empty string.
	/// </summary>
	string GetStartString ()
	{
		// The range is 0 to 7. For POVERTY, 0 falls to the default story. For VETERAN, every value
		// except 1 and 2 gives the default story.
		textNumber = Random.Range (0, 8);
		string returnStr = string.Empty;
		switch (ProgressionManager.instance.currentCharacterClass) {
		case GameManager.CHARACTER_CLASS.POVERTY:
			switch (textNumber) {
			case 1:
				returnStr = "这一切来得太突然了……\n\n我没能及时支付房租，等我回到家里就发现门锁给换了。\n\n这是我有生以来第一次不知道自己要睡在哪里。";
				break;
			case 2:
				returnStr = "一切还过得去。我有个家，有份工作。\n\n结果突然得了场大病，要付巨额的医药费……\n\n我觉得我这辈子算是完了。";
				break;
			case 3:
				returnStr = "我从没想过会发生这种事。\n\n我把一切都安排得妥妥当当……\n\n结果还是计划赶不上变化，我上班的公司破产了。\n\n我也找不到新工作，所以……我想我这辈子算是完了。";
				break;
			case 4:
				returnStr = "每天上班路上我都从这些人身边经过。\n\n结果现在我变得和他们一样了。\n\n怎么会变成这样……我该怎么活下去啊……?";
				break;
			case 5:
				returnStr = "真是不敢相信……我真的要露宿街头了。\n\n我还有工作的时候是和爸妈住一起的；这省了我一大笔住房开支。\n\n可他们出了车祸，这笔钱全用在了给他们治疗上面。\n\n医院也帮不上忙……所以我的生活就成了这副模样。";
				break;
			case 6:
				returnStr = "我曾是个大人物。\n\n自己当起了老板做起了生意，搞得风生水起。\n\n后来经营不善导致破产，我的生活也随之受到巨大的打击。\n\n……我变成了个一无所有的穷光蛋。";
				break;
			case 7:
				returnStr = "这个国家完了。\n\n在这座城市里靠低保是付不起房租的……\n\n怎么会这么不公平?!\n\n真是让人恼火。但是最主要的还是……我好害怕。";
				break;
			default:
				returnStr = "我从来没想过会这样。\n\n我欠银行的几笔贷款没有及时还上，结果……\n\n银行把我的一切都收走了。\n\n这样我要怎么活下去啊……?";
				break;
			}
			break;
		case GameManager.CHARACTER_CLASS.ABANDONED:
			// ABANDONED rolls again over 0 to 3 and records the matching story subclass in
			// StoryManager together with the text. The rolls 0 and 2 both set ABANDONED_ABUSED.
			textNumber = Random.Range (0, 4);
			switch (textNumber) {
			case 1:
				StoryManager.instance.currentSubClass = STORY_SUBCLASSES.ABANDONED_KICKED_OUT;
				returnStr = "家家有本难念的经。\n\n我从来都不是什么好孩子。最后还把我父母搞得崩溃。\n\n我从没想过我的家人会这样把我赶出来……\n\n我想他们这次是认真了。\n\n我现在该怎么办啊?";
				break;
			case 2:
				StoryManager.instance.currentSubClass = STORY_SUBCLASSES.ABANDONED_ABUSED;
				returnStr = "这下完了。\n\n压垮骆驼的最后一根稻草。\n\n我们再也不能在一起了……\n\n我以为有一天我们会结婚生子，幸福美满的。\n\n结果是知人知面不知心。\n\n我必须抽身离开，可是……我该怎么办呢?";
				break;
			case 3:
				StoryManager.instance.currentSubClass = STORY_SUBCLASSES.ABANDONED_FOSTER;
				returnStr = "我是在这种体制下长大的。\n\n像我这种人，好像注定就会流落街头，\n\n有很多其他有家庭的人结果也都沦落至此。\n\n我就这样无人照管地长到了18岁……\n\n我想现在该是我自己去想办法改变自己的生活了。";
				break;
			default:
				StoryManager.instance.currentSubClass = STORY_SUBCLASSES.ABANDONED_ABUSED;
				returnStr = "真是不敢相信。\n\n我们本来应该一起生活……可是他们把我赶了出去。\n\n我在这里没有亲人，也没有人可以依靠……哪里才能让我容身啊?";
				break;
			}
			break;
		case GameManager.CHARACTER_CLASS.VETERAN:
			switch (textNumber) {
			case 1:
				returnStr = "我已经不认识这个世界了……我甚至连我自己都认不得了。\n\n就像我身体的某个部分坏了，我……我在我所爱的人面前发了火。\n\n这个可怕的画面在我脑海里挥之不去，我要保护他们，我必须离开。现在我要开始一段新的人生了……";
				break;
			case 2:
				returnStr = "我已经不认识这个世界了……我甚至连我自己都认不得了。\n\n就像我身体的某个部分坏了，我……我在我所爱的人面前发了火。\n\n这个可怕的画面在我脑海里挥之不去，我要保护他们，我必须离开。现在我要开始一段新的人生了……";
				break;
			default:
				returnStr = "所以……事情就是这样。\n\n我毕业后就直接参军了。\n\n可当我回到家的时候……我从来没像现在这样这么孤独。\n\n谁能想到在城里找一份工作会这么难。我已经不适合过这种生活了。\n\n我必须做一下改变。";
				break;
			}
			break;
		case GameManager.CHARACTER_CLASS.ADDICT:
			returnStr = "我知道这都是我的错。\n\n都是酒害的。\n\n是酒让我丢了工作。然后是我的亲人……还有我的家。\n\n这是我扭转乾坤的最后机会。\n\n别的选择……唉，我现在不想去想。";
			break;
		case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
			// MENTAL_ILLNESS rolls again over 0 to 2, and 2 reaches the default case.
			textNumber = Random.Range (0, 3);
			switch (textNumber) {
			case 0:
				returnStr = "我没有疯！我只是……想换个思维方式。\n\n我希望他们能够理解，可是，我无法摆脱我脑子里的这个念头。\n\n他们把我赶了出去。真是太……过分了。";
				break;
			case 1:
				returnStr = "我以前是个正常人。情绪稳定。家人支持，生活幸福。\n\n可是后来政府夺走了我的幸福……不久之后，我的家也没了。\n\n像我这种人怎么会沦落到跟其他人一样出去找工作的下场?";
				break;
			default:
				returnStr = "我觉得……我对他们太过分了。\n\n他们已经尽力了，可是……我不想再给人添负担了。没必要让他们来承受我的痛苦。\n\n我只希望去做自己想做的事……";
				break;
			}
			break;
		default:
			break;
		}
		return returnStr;
	}
}

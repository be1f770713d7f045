/*
 * Runs the bar visit panel. Each time the object is enabled, it rolls a random bar story, applies
 * that story's happiness, cash and reputation effects to the Tramp singleton, and fades the panel
 * in. Fading in also asks TimeManager to advance to the next hour, and the continue button only
 * appears once the clock reaches the recorded hour and minute. Pressing continue clears the bar
 * flag, starts the drunk effect in SaturationController and fades the panel out, which deactivates
 * the object and so runs OnDisable. The yes and no handlers replace the body text with one of four
 * follow-up stories from extraStories.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class BarEvent : MonoBehaviour
{
    public Text titleText;
	public Text bodyText;
	public Image rewardIconImage;
	public Sprite happySprite;
	public Sprite sadSprite;

	/// <summary>
	/// Set while a yes/no choice is pending; resumeButton will not close the panel while it is
	/// true.
	/// </summary>
	public bool choiceActive;
	public Button posButton;
	public Button conButton;
	public Button negButton;
	private enum eventType {EVENT_NOTHING,EVENT_FIGHT, EVENT_DRUNK, EVENT_SEEDY_OFFER, EVENT_ASKED_TO_LEAVE, EVENT_CHARITY, EVENT_WATCHFUL_EYES};
	private eventType currentEvent;
	CanvasGroup theGroup;
	/// <summary>
	/// When true, the next yes or no press only swaps the choice buttons for continue instead of
	/// showing a follow-up story.
	/// </summary>
	bool hasExtraChoice;
	/// <summary>
	/// Follow-up texts: yesButton picks entry 0 or 1 and noButton picks entry 2 or 3, with even
	/// odds in each case.
	/// </summary>
	string[] extraStories;
	/// <summary>
	/// Rolled event numbers from the last three visits, oldest first, which setEvent uses to avoid
	/// repeats.
	/// </summary>
	List<int> previousEvents = new List<int>();
	bool requirementsMet = true;

	AudioSource theAudio;
	bool readyToLeave;

	/// <summary>
	/// Static, so SaturationController can tell the panel is open without holding a reference; it
	/// is set in OnEnable and cleared in OnDisable.
	/// </summary>
	public static bool isShowing;
	// Use this for initialization
	void Start ()
    {
		theGroup = GetComponent<CanvasGroup>();
		theAudio = GetComponent<AudioSource>();
	}

    private void OnEnable()
    {
		// OnEnable can run before Start on the first activation, so the components are fetched
		// here as well.
		if(!theGroup)
        {
			theGroup = GetComponent<CanvasGroup>();
		}
		if (!theAudio)
		{
			theAudio = GetComponent<AudioSource>();
		}
		choiceActive = false;
		requirementsMet = true;

		setEvent();

		StartCoroutine(fadeColour(true));

		isShowing = true;
		theGroup.interactable = true;
		theGroup.blocksRaycasts = true;
	}

    private void OnDisable()
    {
		isShowing = false;
		// Alpha is zeroed at once so the next fade in starts from fully transparent.
		theGroup.alpha = 0.0f;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
	}

	void setEvent()
    {
		readyToLeave = false;
		titleText.text = "你在酒吧待了一段时间……";
		choiceActive = false;
		rewardIconImage.enabled = false;

		// The first roll is 0 to 6; 5 and 6 have no case of their own and land in default, which
		// is the same as case 0. rand2 picks among the text variants within an event.
		int rand = Random.Range(0, 7);
		int rand2 = Random.Range(0, 10);

		//Check if event has recently been seen
		bool checkingEvents = true;
        // Re-rolls while the number is in the recent history. Re-rolls draw from 0 to 9, so
        // results from 5 to 9 also reach the case 0 branch. With at most three stored values, a
        // free number is eventually found.
        while (checkingEvents)
        {
			bool match = false;
			for (int i = 0; i < previousEvents.Count; i++)
			{
				if (rand == previousEvents[i])
				{
					match = true;
				}
			}
			checkingEvents = match;
			if (checkingEvents)
			{
				rand = Random.Range(0, 10);
			}
		}
		// Keeps the history at three entries: with [3,0,1] stored, 3 is dropped and the new roll
		// is appended, giving [0,1,new].
		if(previousEvents.Count > 2)
        {
			previousEvents.RemoveAt(0);
        }
		previousEvents.Add(rand);

		switch (rand)
		{
			default:
			case 0: //Nothing happens
				currentEvent = eventType.EVENT_NOTHING;
				if (rand2 < 3)
				{
					bodyText.text = "即便只是问问你想喝什么的简单话语，也是为数不多的能提醒自己还是个人的事情。想到此处着实令人伤心，但这就是现实。\n\n你在那里喝了几杯，酒精让你的身体得到了些许温暖，让你暂时用麻木来拜托现实生活，哪怕这只有几个小时的时间而已。";
				}
				else if (rand2 < 6)
				{
					bodyText.text = "这里既舒服又温暖。要是有个真正的壁炉就好了……这种东西在这种地方总是能让人开心。\n\n尽管如此，你还是享受着酒精带给你的温暖，带着醉眼观察着周围人的生活。";
				}
				else
				{
					bodyText.text = "你拿着酒杯在角落里的桌旁坐着。\n\n有时候放松一下，看看周围的人也不错，而且这里你一个人都不认识，所以也没法再像以前一样和朋友喝酒聊天了。\n\n不过看到别人快乐的样子还是会让你精神振奋，即便这样也会让你想起美好的过往而满心伤感。";
				}
				rewardIconImage.sprite = happySprite;
				rewardIconImage.enabled = true;
				Tramp.theTramp.changeHappiness(Random.Range(15, 22), false, 0f);
				break;
			case 1: //Watchful Eye
				currentEvent = eventType.EVENT_WATCHFUL_EYES;
				if(rand2 < 5)
                {
					bodyText.text = "你拿着酒杯坐着，每一口酒都喝得绵延持久，想尽可能多地享受这里的温暖。不过这些还是被耳边传来的恶言恶语给打断。\n\n“嘿，那个流浪汉就是想讨杯酒喝。”\n\n“嘿，看啊，是那个流浪的，我就说过他们并不像看起来那么穷困潦倒，全都是骗人的！”\n\n你觉得还是赶紧喝完走人算了。至少愤怒能掩盖悲伤。";
                }
                else
                {
					bodyText.text = "又要过完一个流浪街头的日子了……不过至少还有这样小小的享受可以期待。要是不用再面对那些时不时盯着你的眼神就好了。\n\n这事儿就是这么怪……居然会有这么一天，自己看起来像个无家可归的人。";
				}
				Tramp.theTramp.changeHappiness(Random.Range(7, 12), false, 0f);
				break;
			case 2: //Drunk and thrown out!
				currentEvent = eventType.EVENT_ASKED_TO_LEAVE;
				if (Tramp.theTramp.hunger < 50f)
				{
					bodyText.text = "空腹喝酒可不是什么好事。\n\n你出乎意料地发现自己醉得一塌糊涂，你滑了一跤撞倒了酒吧的凳子，被人赶着要你离开。\n\n他们好像就在等着找个借口把你从那里赶出来，不过至少你暂时让自己获得了些温暖。";
				}
				else
				{
					bodyText.text = "从你走进酒吧的那一刻起，你就感觉到酒保在盯着你看。不过他还是给了你一杯酒，什么话也没说。\n\n过了一会儿，你准备再喝一杯时，你不小心绊倒了一个人，害他把杯子给摔了。酒保立刻做出了反应。\n\n“好了，你给我出去！”\n\n看来他只是在等一个把你赶出去的理由。至少你享受了一段时光。";
				}
				Tramp.theTramp.changeHappiness(5, false, 0f);
				break;
			case 3:
				currentEvent = eventType.EVENT_CHARITY;
				bodyText.text = "你坐下来喝第一口的时候，发出了一声长长的、舒心的、如释重负的叹息。\n\n生活在苦痛中时，即使是最小的生活回报也会产生巨大的影响。过了一段时间，当你正要离开的时候，有人招手引起了你的注意。\n\n“嘿，伙计，我想是该我报恩的时候了，这个你拿着……”\n\n他把一沓钱塞进了你的手里。你不知道该如何作答，因为他只是冲你眨了眨眼睛，然后就摇摇晃晃地走出门去了。";
				Tramp.theTramp.changeHappiness(Random.Range(12, 20), false, 0f);
				Tramp.theTramp.giveCash(Random.Range(3, 7));
				break;
			case 4:
				currentEvent = eventType.EVENT_CHARITY;
				if (Tramp.theTramp.homelessReputation > 70f)
				{
					bodyText.text = "你正要去酒吧买酒喝，被后面传来的一个声音给叫住了：\n\n“喂，把你的钱收起来，这杯我请了！”\n\n你转过身来一看，原来是那天晚上你帮助过的流浪汉，他脸上挂着微笑。\n\n“走，找个桌子坐下来……”\n\n你们聊了几个小时的街头生活，被人款待的感觉让你感觉非常快乐。";
				}
				else
				{
					// With low reputation, case 0 runs instead: it sets EVENT_NOTHING, applies
					// only its own happiness gain and skips the reputation and cash below.
					goto case 0;
				}
				Tramp.theTramp.changeReputation(4.0f);
				Tramp.theTramp.changeHappiness(Random.Range(15, 25), false, 0f);
				Tramp.theTramp.giveCash(Random.Range(3, 5));
				break;
		}
	}

	public void resumeButton()
    {
		theAudio.Play();
		if (!choiceActive)
		{
			StartCoroutine("hide");
		}
	}

	public void yesButton()
	{
		theAudio.Play();
		choiceActive = false;
		if (hasExtraChoice)
		{
			// choiceActive is now false, so these calls hide yes and no and show continue.
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
			hasExtraChoice=false;
		}
		else
		{
			// Range(0,10) yields 0 to 9, so the values 0 to 4 give an even split between the two
			// stories.
			if (Random.Range(0, 10) < 5)
			{
				StartCoroutine(fadeText(extraStories[0]));
			}
			else
			{
				StartCoroutine(fadeText(extraStories[1]));
			}
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
		}
	}

	public void noButton()
	{
		theAudio.Play();
		choiceActive = false;
		if (hasExtraChoice)
		{
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
			hasExtraChoice=false;
		}
		else
		{
			if (Random.Range(0, 10) < 5)
			{
				StartCoroutine(fadeText(extraStories[2]));
			}
			else
			{
				StartCoroutine(fadeText(extraStories[3]));
			}
			posButton.gameObject.SetActive(choiceActive);
			negButton.gameObject.SetActive(choiceActive);
			conButton.gameObject.SetActive(!choiceActive);
		}
	}

	IEnumerator hide()
    {
		// Clears isInBar and starts the drunk effect before the short wait and the fade out.
		Tramp.theTramp.isInBar = false;
		SaturationController.instance.DoDrunk();

		yield return new WaitForSeconds(0.1f);

		StartCoroutine(fadeColour(false));
	}

	public IEnumerator fadeColour(bool fadeIn)
    {
		float target = 1;
		if (!fadeIn)
		{
			target = 0;
		}

		float endHour = 0;
		float endMinute = 0;

		if (target == 1)
		{
			bodyText.color = Color.clear;
			titleText.color = Color.clear;
			// Buttons are hidden at the start of a fade in; continue returns only after the clock
			// wait below.
			posButton.gameObject.SetActive(false);
			negButton.gameObject.SetActive(false);
			conButton.gameObject.SetActive(false);
			rewardIconImage.color = Color.clear;
		}

		// The step is deltaTime/2, so i passes 0.9 after about 1.8 seconds. Lerping from the
		// current alpha eases toward the target, and the value is snapped to the target at the
		// end.
		for (float i = 0; i < 1; i += Time.deltaTime/2)
		{
			float newAlpha = Mathf.Lerp(theGroup.alpha, target, i);
			theGroup.alpha = newAlpha;
			if (i > 0.9f)
			{
				if (target == 1)
				{
					theGroup.alpha = 1;
					theGroup.interactable = true;
					theGroup.blocksRaycasts = true;
				}
				else
				{
					theGroup.interactable = false;
					theGroup.blocksRaycasts = false;
					theGroup.alpha = 0;
				}
				break;
			}
			yield return null;
		}

		if (target == 1)
		{
			for (float i = 0; i < 1; i += Time.deltaTime / 1.5f)
			{
				Color newColor = Color.Lerp(titleText.color, Color.white, i);
				titleText.color = newColor;
				yield return null;
			}
			for (float i = 0; i < 1; i += Time.deltaTime / 1.5f)
			{
				Color newColor = Color.Lerp(bodyText.color, Color.white, i);
				bodyText.color = newColor;
				rewardIconImage.color = newColor;
				yield return null;
			}
			// Records the next hour and the current minute, then polls below until both match. For
			// example, entering at 14:20 waits for hours to reach 15 and then for minutes to reach
			// 20.
			endHour = TimeManager.hours + 1;
			endMinute = TimeManager.minutes;
			TimeManager.theTimeManager.WaitToHour((int)TimeManager.hours + 1);
		}

		if (target == 0)
		{
			// Deactivating runs OnDisable, which resets the group and isShowing.
			gameObject.SetActive(false);
		}
		else
		{
			while (TimeManager.hours != endHour)
			{
				yield return null;
			}
			while (TimeManager.minutes != endMinute)
			{
				yield return null;
			}
			Tramp.theTramp.isInBar = false;
			conButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fades the body text and reward icon out over about one second, swaps the text, then fades
	/// only the body text back in, so the icon stays hidden.
	/// </summary>
	public IEnumerator fadeText(string newText)
    {
		for (float i = 0; i < 1; i += Time.deltaTime)
		{
			Color newColor = Color.Lerp(bodyText.color, Color.clear, i);
			bodyText.color = newColor;
			rewardIconImage.color = newColor;
			yield return null;
		}

		bodyText.text = newText;

		for (float i = 0; i < 1; i += Time.deltaTime)
		{
			Color newColor = Color.Lerp(bodyText.color, Color.white, i);
			bodyText.color = newColor;
			yield return null;
		}
	}
}

/*
 * Tracks one charity event type and due day per shelter in lists parallel to theShelters, and
 * shows the current building's event on this panel. CreateNewEvents fills every slot, while
 * CreateNewEventForShelter and CheckEndedEvents replace slots whose day has arrived. GenerateEvent
 * maps a random roll, kept away from the previous one, onto event types. UpdateEventForShelter
 * copies a slot into theEventType and theEventDay for SetupUI, and CheckEventAndHandleRewards
 * later reads those two fields to show the popup and roll the next event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharityEvent : MonoBehaviour
{
	public static CharityEvent instance;

	/// <summary>
	/// Copies of the slot last loaded by UpdateEventForShelter; IsEventReadyForShelter also
	/// overwrites theEventDay.
	/// </summary>
	[Header("Settings")] public CharityEvent.TYPES theEventType;
	public int theEventDay;

	[Space] [Header("References")] public Image m_eventIcon;
	public Text m_titleText;
	public Text m_descriptionText;
	public Text m_dayCountText;
	public Image pulseGlowImage;

	public Sprite m_ClothingIcon;
	public Sprite m_SoupKitchenIcon;
	public Sprite m_JobAssistanceIcon;
	public Sprite m_EducationIcon;
	public Sprite m_FoodDriveIcon;
	public Sprite m_medicalIcon;
	public Sprite m_HappyIcon;
	public Sprite m_foodStampIcon;
	public Sprite m_addictIcon;
	/// <summary>
	/// Index i of allEvents and allEventDays belongs to theShelters[i]. All three lists must stay
	/// the same length.
	/// </summary>
	public List<Building> theShelters = new List<Building>();
	public List<CharityEvent.TYPES> allEvents = new List<CharityEvent.TYPES>();
	public List<int> allEventDays = new List<int>();
	/// <summary>
	/// Added to every due day: 3 above reality level 4, 2 for levels 1–4, otherwise 0.
	/// </summary>
	private int extraWaitDays;
	public static Building theCurrentBuilding;
	/// <summary>
	/// Last roll used, including the index bonus, so it can exceed 99. Starting at -1 rejects first
	/// rolls of 0–10.
	/// </summary>
	private int previousX = -1;


	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		if (ProgressionManager.instance.currentRealityLevel > 4)
		{
			extraWaitDays = 3;
		}
		else if (ProgressionManager.instance.currentRealityLevel > 0)
		{
			extraWaitDays = 2;
		}

		// Serialized lists can arrive null or empty; either case builds a full set.
		if (allEvents == null)
		{
			CreateNewEvents();
			return;
		}

		if (allEvents.Count == 0)
		{
			CreateNewEvents();
		}
	}

	private void OnEnable()
	{
		// Unity's object bool is false for null or destroyed objects. With no current building,
		// nothing is refreshed.
		if (theCurrentBuilding)
		{
			if (allEvents == null)
			{
				CreateNewEvents();
			}
			else if (allEvents.Count == 0)
			{
				CreateNewEvents();
			}

			UpdateEventForShelter(theCurrentBuilding);
		}
	}

	public void DoPulse()
	{
		// StopCoroutine by name only stops coroutines started by name, which Pulse always is, so
		// repeated calls restart the glow.
		StopCoroutine("Pulse");
		StartCoroutine("Pulse");
	}

	private IEnumerator Pulse()
	{
		float i = 0f;
		while (i < 1f)
		{
			this.pulseGlowImage.color = Color.Lerp(Color.clear, Color.white, i);
			// The fade-in takes about 0.22 s at 4.5 per second. The fade-out below takes about
			// 0.67 s at 1.5 per second.
			i += Time.deltaTime * 4.5f;
			yield return null;
		}

		float j = 0f;
		while (j < 1f)
		{
			this.pulseGlowImage.color = Color.Lerp(Color.white, Color.clear, j);
			j += Time.deltaTime * 1.5f;
			yield return null;
		}

		yield break;
	}

	public void CreateNewEvents()
	{
		allEvents.Clear();
		allEventDays.Clear();
		for (int i = 0; i < theShelters.Count; i++)
		{
			CharityEvent.TYPES type = GenerateEvent(i);
			// Closed shelters still get a slot with NONE, so indices stay aligned with
			// theShelters.
			if (ShelterMenu.instance.closedShelterBuildings.Contains(theShelters[i]))
			{
				type = CharityEvent.TYPES.NONE;
			}

			allEvents.Add(type);
			int bonusDays = 0;
			switch (type)
			{
				case CharityEvent.TYPES.CLOTHING_DRIVE:
				case CharityEvent.TYPES.SUPPORT_GROUP:
					bonusDays = 1;
					break;
			}

			// Range(1,3) yields 1 or 2. Example: day 10, extraWaitDays 2, clothing drive bonus 1,
			// roll 2 gives day 15.
			allEventDays.Add(Random.Range(1, 3) + GameManager.theGameManager.dayCount + extraWaitDays + bonusDays);
		}
	}

	public void CreateNewEventForShelter(int id)
	{
		allEvents[id] = GenerateEvent(id);
		int bonusDays = 0;
		switch (allEvents[id])
		{
			case CharityEvent.TYPES.CLOTHING_DRIVE:
			case CharityEvent.TYPES.SUPPORT_GROUP:
				bonusDays = 1;
				break;
		}

		allEventDays[id] = Random.Range(1, 3) + GameManager.theGameManager.dayCount + extraWaitDays + bonusDays;
	}

	private CharityEvent.TYPES GenerateEvent(int id)
	{
		int roll;
		// Re-rolls 0–99 until the value is at least 12 away from previousX, spreading consecutive
		// shelters across event types.
		for (roll = Random.Range(0, 100); Mathf.Abs(roll - this.previousX) < 12; roll = Random.Range(0, 100))
		{
		}

		// Lower indices get larger multipliers. For example, index 3 times 6–9 gives 18–27, adding
		// 9–13. Indices 12 and up are added unscaled at half value.
		if (id < 4)
		{
			id *= Random.Range(6, 10);
		}
		else if (id < 8)
		{
			id *= Random.Range(4, 8);
		}
		else if (id < 12)
		{
			id *= Random.Range(2, 4);
		}

		roll += id / 2;
		this.previousX = roll;
		CharityEvent.TYPES result = CharityEvent.TYPES.NONE;
		// Thresholds are checked in order. For example, roll 40 with index 2 times 7 gives 40 + 7
		// = 47, which lands on CLOTHING_DRIVE. Rolls of 97 or more stay NONE.
		if (roll < 15)
		{
			result = CharityEvent.TYPES.EDUCATIONAL_CLASS;
		}
		else if (roll < 30)
		{
			result = CharityEvent.TYPES.FOOD_DRIVE;
		}
		else if (roll < 40 && (MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT) ||
		                       MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT) ||
		                       MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT)))
		{
			result = CharityEvent.TYPES.ADDICTION_COUNCILLING;
		}
		else if (roll < 43 && !GameManager.theGameManager.usingJobSuccessBoost)
		{
			result = CharityEvent.TYPES.JOB_ASSISTANCE;
		}
		else if (roll < 52)
		{
			result = CharityEvent.TYPES.CLOTHING_DRIVE;
		}
		else if (roll < 59)
		{
			result = CharityEvent.TYPES.SUPPORT_GROUP;
		}
		else if (roll < 79)
		{
			result = CharityEvent.TYPES.SOUP_KITCHEN;
		}
		else if (roll < 85)
		{
			result = CharityEvent.TYPES.MEDICAL_CHECK;
		}
		else if (roll < 97)
		{
			result = CharityEvent.TYPES.FOOD_STAMPS;
		}

		// When welfare cuts are active, Range(0,10) < 3 blanks 30% of events.
		if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) > 0 && Random.Range(0, 10) < 3)
		{
			result = CharityEvent.TYPES.NONE;
		}

		return result;
	}

	public void UpdateEventForShelter(Building theShelter)
	{
		int index = this.theShelters.IndexOf(theShelter);
		// theShelter must be in theShelters, or this indexing throws.
		this.theEventType = this.allEvents[index];
		this.theEventDay = this.allEventDays[index];
		this.SetupUI();
	}

	public bool IsEventReadyForShelter(Building theShelter)
	{
		int index = this.theShelters.IndexOf(theShelter);
		// This overwrites theEventDay as a side effect, which CheckEventAndHandleRewards later
		// reads.
		this.theEventDay = this.allEventDays[index];
		return GameManager.theGameManager.dayCount >= this.theEventDay;
	}

	private void SetupUI()
	{
		// Alpha is reset first so a panel hidden for NONE reappears for a real event.
		GetComponent<CanvasGroup>().alpha = 1f;
		switch (this.theEventType)
		{
			case CharityEvent.TYPES.CLOTHING_DRIVE:
				this.m_eventIcon.sprite = this.m_ClothingIcon;
				this.m_titleText.text = "募捐衣物";
				this.m_descriptionText.text = "在此处休息可随机获得一件衣物";
				break;
			case CharityEvent.TYPES.EDUCATIONAL_CLASS:
				this.m_eventIcon.sprite = this.m_EducationIcon;
				this.m_titleText.text = "成人进修";
				this.m_descriptionText.text = "在此处休息可参加一个免费的学习班";
				break;
			case CharityEvent.TYPES.ADDICTION_COUNCILLING:
				this.m_eventIcon.sprite = this.m_addictIcon;
				this.m_titleText.text = "成瘾性疾病咨询";
				this.m_descriptionText.text = "在此处休息可减少从成瘾性疾病中恢复的时间，并减少一天戒断反应";
				break;
			case CharityEvent.TYPES.FOOD_DRIVE:
				this.m_eventIcon.sprite = this.m_FoodDriveIcon;
				this.m_titleText.text = "募捐食品";
				this.m_descriptionText.text = "在此处休息可获得一些食物";
				break;
			case CharityEvent.TYPES.JOB_ASSISTANCE:
				this.m_eventIcon.sprite = this.m_JobAssistanceIcon;
				this.m_titleText.text = "工作援助";
				this.m_descriptionText.text = "在此处休息可增加下次申请的成功几率";
				break;
			case CharityEvent.TYPES.SOUP_KITCHEN:
				this.m_eventIcon.sprite = this.m_SoupKitchenIcon;
				this.m_titleText.text = "施餐点";
				this.m_descriptionText.text = "在此处休息可回复全部饥饿值和部分幸福值";
				break;
			case CharityEvent.TYPES.MEDICAL_CHECK:
				this.m_eventIcon.sprite = this.m_medicalIcon;
				this.m_titleText.text = "体检";
				this.m_descriptionText.text = "在此处休息可预防下个疾病";
				break;
			case CharityEvent.TYPES.SUPPORT_GROUP:
				this.m_eventIcon.sprite = this.m_HappyIcon;
				this.m_titleText.text = "互助小组";
				this.m_descriptionText.text = "在此处休息可获得幸福值";
				break;
			case CharityEvent.TYPES.FOOD_STAMPS:
				this.m_eventIcon.sprite = this.m_foodStampIcon;
				this.m_titleText.text = "食品救济券";
				this.m_descriptionText.text = "在此处休息可获得食品救济券";
				break;
			case CharityEvent.TYPES.NONE:
				GetComponent<CanvasGroup>().alpha = 0f;
				break;
		}

		string daysLeftLabel = string.Empty;
		// One or more days left shows the count and appends the label to the description. Zero or
		// negative shows the today text and appends an empty string.
		int daysLeft = this.theEventDay - GameManager.theGameManager.dayCount;
		if (daysLeft > 1)
		{
			daysLeftLabel = "剩余：";
			this.m_dayCountText.text = daysLeft + "天";
		}
		else if (daysLeft > 0)
		{
			daysLeftLabel = "剩余：";
			this.m_dayCountText.text = daysLeft + "天";
		}
		else
		{
			this.m_dayCountText.text = "今日";
		}

		this.m_descriptionText.text += daysLeftLabel;
	}

	public void CheckEventAndHandleRewards()
	{
		// Relies on the fields last loaded for this building. A due NONE event skips the popup but
		// is still replaced below.
		if (GameManager.theGameManager.dayCount >= this.theEventDay &&
		    this.theEventType != CharityEvent.TYPES.NONE)
		{
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CHARITY, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			this.CreateNewEventForShelter(this.theShelters.IndexOf(CharityEvent.theCurrentBuilding));
			return;
		}

		if (GameManager.theGameManager.dayCount >= this.theEventDay)
		{
			this.CreateNewEventForShelter(this.theShelters.IndexOf(CharityEvent.theCurrentBuilding));
		}
	}

	public void CheckEndedEvents()
	{
		// Unlike CreateNewEvents, the replacement here adds no clothing or support bonus day and
		// doesn't check closed shelters.
		for (int i = 0; i < this.allEventDays.Count; i++)
		{
			if (GameManager.theGameManager.dayCount >= this.allEventDays[i])
			{
				this.allEvents[i] = this.GenerateEvent(i);
				this.allEventDays[i] =
					Random.Range(1, 3) + GameManager.theGameManager.dayCount + this.extraWaitDays;
				// An empty slot is re-checked sooner: day + 1 + extraWaitDays instead of a 1–2 day
				// roll.
				if (this.allEvents[i] == CharityEvent.TYPES.NONE)
				{
					this.allEventDays[i] = GameManager.theGameManager.dayCount + 1 + this.extraWaitDays;
				}
			}
		}
	}

	public enum TYPES
	{
		CLOTHING_DRIVE,
		SOUP_KITCHEN,
		JOB_ASSISTANCE,
		EDUCATIONAL_CLASS,
		FOOD_DRIVE,
		MEDICAL_CHECK,
		SUPPORT_GROUP,
		FOOD_STAMPS,
		ADDICTION_COUNCILLING,
		NONE
	}
}

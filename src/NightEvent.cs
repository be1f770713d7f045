/*
 * Runs the end-of-day night screen. When the object is enabled, it applies overnight happiness
 * changes, saves, picks one night event and fades the panel in. The panel shows the event's first
 * text with either a continue button or yes/no buttons. The yes and no handlers swap in a
 * follow-up text through fadeText, which first settles the reward of the text being replaced and
 * then redraws the reward icons through SortAndResizeIcons. resumeButton shows a pending winter
 * banner first and otherwise starts hide, which pays the last reward, runs the daily resets and
 * checks, calls DoDawn and fades the panel out until the object deactivates itself. Rewards are
 * chosen by matching bodyText.text against positions in extraStories, so the shown text and that
 * array must stay in step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NightEvent : MonoBehaviour
{
	/// <summary>
	/// Supplies the chosen event and the special dog and drugs events, and applies rewards through
	/// HandleReward.
	/// </summary>
	public NightEventManager theNightEventManager;

	public Text titleText;

	public Text bodyText;

	/// <summary>
	/// True while the shown text expects a yes/no answer. The fades then show the yes and no
	/// buttons instead of continue, and resumeButton will not close the screen.
	/// </summary>
	public bool choiceActive;

	public Button posButton;

	public Button conButton;

	public Button negButton;

	public Text noText;

	public Text yesText;

	/// <summary>
	/// Single icon whose sprite also picks happy or sad outro music in DoOutroMusic; it is hidden
	/// whenever it has no sprite.
	/// </summary>
	public Image rewardIcon;

	/// <summary>
	/// Slots filled in order by SortAndResizeIcons, indexed by reward position and then by a
	/// running icon count, so indexing past its length throws.
	/// </summary>
	public Image[] rewardIcons;

	public Sprite rewardSad;

	public Sprite rewardHappy;

	public Sprite rewardHunger;

	public Sprite rewardHygienePos;

	public Sprite rewardHyieneNeg;

	public Sprite rewardCrime;

	public Sprite rewardReputation;

	public Sprite rewardReputationNeg;

	public Sprite rewardPerk;

	public Sprite rewardCash;

	public Sprite rewardCashNeg;

	public Sprite sentToBuildingSprite;

	public Sprite sickSprite;

	public Sprite injuredSprite;

	public Sprite rewardPest;

	public Sprite rewardMugged;

	public Sprite drugsSprite;

	/// <summary>
	/// Set in setEvent when CheckWinter returns nonzero; a season banner is then appended to
	/// extraStories and shown once before the screen can close.
	/// </summary>
	private bool showWinter;

	/// <summary>
	/// Marks that the banner has been shown, so the next continue press closes the screen instead
	/// of showing it again.
	/// </summary>
	private bool showWinterDone;

	public GameObject transitionObject;

	/// <summary>
	/// Static so other code can test whether the night screen is up; set in OnEnable and cleared in
	/// hide and OnDisable.
	/// </summary>
	public static bool isShowing;

	public static NightEvent instance;

	/// <summary>
	/// When assigned, it overrides every other event choice made in setEvent.
	/// </summary>
	public NightEventObject currentDebugEvent;

	/// <summary>
	/// Item offered in the trade event. It is reset to TRASH once removed, and yesButton skips
	/// removal while it is TRASH, so a second yes takes nothing more.
	/// </summary>
	public ITEM_TYPES eventTradeItem;

	private NightEventObject currentNightEventObject;

	/// <summary>
	/// Cooldown in nights, lowered by one in each setEvent. It is set to 12 when the dog is offered
	/// and 25 when the dog is lost, and is static so it persists while this object is disabled.
	/// </summary>
	private static int daysUntilCanShowDogEvent;

	/// <summary>
	/// First text of the trade event, captured on first use. The item name is appended into
	/// theTexts[0] itself, so each later night rebuilds that text from this cached base instead of
	/// appending to the previous result.
	/// </summary>
	private static string tradeBaseText;

	/// <summary>
	/// Reset to EVENT_NOTHING in setEvent and hide; noButton and fadeColour branch on its value.
	/// </summary>
	private eventType currentEvent;

	public CanvasGroup theGroup;

    public CanvasGroup statsGroup;

    public CanvasGroup smallStatsGroup;

	private bool requirementsMet = true;

    private  System.Collections.Generic.List<string> statStrings;

    private  System.Collections.Generic.List<Sprite> theIconSprites;

    public  Text statsText;

    public  Image statsSprite;

	/// <summary>
	/// Items picked for the random-item reward types. The list is cleared each time the screen
	/// opens, and SortAndResizeIcons adds one icon sprite per entry.
	/// </summary>
	public System.Collections.Generic.List<ITEM_TYPES> randomRewardItems = new System.Collections.Generic.List<ITEM_TYPES>();

	private System.Collections.Generic.List<int> previousEvents = new System.Collections.Generic.List<int>();

	/// <summary>
	/// True when the event has six or more texts. The first yes then keeps choiceActive set, so a
	/// second answer is possible, and this flag is cleared.
	/// </summary>
	private bool hasExtraChoice;

	/// <summary>
	/// Gates reward settling and icon drawing in fadeText and fadeColour; setEvent sets it to true.
	/// </summary>
	private bool usingEventObject = true;

	/// <summary>
	/// The event's texts, possibly with a season banner appended as the last element. A shown text
	/// matched at index 0 means DEFAULT, 1 YES1A, 2 YES1B, 3 or 4 NO, and 5 YES2; the matching
	/// loops skip the banner strings.
	/// </summary>
	private string[] extraStories;

	/// <summary>
	/// Read once by hide, which teleports the characters it names near the player and then resets
	/// it to NOTHING.
	/// </summary>
	public SpecialNightEffect currentNightEffect;

	/// <summary>
	/// Blocks repeat closes. It is set by an accepted continue press and cleared again when that
	/// press only showed the banner.
	/// </summary>
	private bool resumeDone;

	/// <summary>
	/// When set, button captions use defaults, the single icon is chosen happy or sad in
	/// fadeColour, and event rewards are neither settled nor drawn; hide clears it.
	/// </summary>
	private bool dontUseObjectInfo;

	/// <summary>
	/// Time.time of the last accepted continue press; presses less than 1.6 seconds later are
	/// ignored.
	/// </summary>
	private float timeSinceLastPush;

	/// <summary>
	/// Registers the static instance and caches the caption Text components of the yes and no
	/// buttons, which setEvent later rewrites.
	/// </summary>
	private void Start()
	{
		instance = this;
		noText = negButton.GetComponentInChildren<Text>();
		yesText = posButton.GetComponentInChildren<Text>();
	}

	/// <summary>
	/// Opens the night: resets per-night flags, builds the event, starts the fade-in, cures an
	/// injury with a popup, restores time scale, fades music out and hides the warning text.
	/// </summary>
	private void OnEnable()
	{
		// With zero stored, the first press passes the 1.6 second gap check unless Time.time
		// itself is still under 1.6.
		timeSinceLastPush = 0f;
        
		if (TimerTextColourPulse.instance)
		{
			TimerTextColourPulse.instance.StopPulse();
		}
		choiceActive = false;
		requirementsMet = true;
        randomRewardItems.Clear();
		// setEvent runs before the fade starts, so the text, buttons and icons are prepared before
		// fadeColour reads them.
		setEvent();
        statsGroup.alpha = 0f;
		StartCoroutine(fadeColour(fadeIn: true));
        
		isShowing = true;
		if (MaladyManager.instance.HasMalady(MaladyTypes.INJURED))
		{
			MaladyManager.instance.RemoveMalady(MaladyTypes.INJURED);
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.INJURED_CURED, string.Empty, null, PERK_TYPES.BEGGING, 0f);
		}
		theGroup.interactable = true;
		theGroup.blocksRaycasts = true;
		// The fade loops step by Time.deltaTime, which is zero at time scale zero, so without this
		// they would never finish if the game had been paused.
		Time.timeScale = 1f;
		Popup.isShowing = false;
		if (MusicManager.theMusicManager)
		{
			MusicManager.theMusicManager.StopMusic(fadeOut: true);
		}
		if (GameManager.theGameManager)
		{
			GameManager.theGameManager.HideWarningText();
		}
	}

	private void OnDisable()
	{
		isShowing = false;
		theGroup.alpha = 0f;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// Prepares tonight's event. It applies overnight happiness changes, saves, chooses the event
	/// in priority order, fills the texts and captions, and appends a season banner when one is
	/// due. It then either hides all reward slots while a choice is pending or draws the default
	/// rewards.
	/// </summary>
	private void setEvent()
	{
		if (!instance)
		{
			instance = this;
		}
		resumeDone = false;
		usingEventObject = true;
		// Any nonzero result from CheckWinter is treated as a season change to announce.
		switch (GameManager.theGameManager.CheckWinter())
		{
		case 0:
			showWinter = false;
			break;
		default:
			showWinter = true;
			break;
		}
		showWinterDone = false;
		currentEvent = eventType.EVENT_NOTHING;
		// Text and icon start transparent so fadeColour can fade them in.
		bodyText.color = Color.clear;
		titleText.color = Color.clear;
		rewardIcon.color = Color.clear;
		// The buttons stay hidden until fadeColour finishes and shows the set that matches
		// choiceActive.
		if (posButton && posButton.gameObject)
		{
			posButton.gameObject.SetActive(value: false);
		}
		if (posButton && posButton.gameObject)
		{
			negButton.gameObject.SetActive(value: false);
		}
		if (posButton && posButton.gameObject)
		{
			conButton.gameObject.SetActive(value: false);
		}
		theGroup.alpha = 1f;
		if (PoliceLookController.instance)
		{
			PoliceLookController.instance.DeactivateBoth();
		}
		GameManager.theGameManager.hasStolenToday = false;
		bodyText.fontSize = 15;
		bodyText.alignment = TextAnchor.UpperLeft;
		rewardIcon.enabled = true;
		// The save happens before the happiness changes below and before any of tonight's event
		// rewards are applied.
		GameManager.theGameManager.saveGame();
		// Overnight happiness outside a shelter: a sleeping bag gives +1, a tent +2, and -2
		// applies unless ROUGH_SLEEPER. For example, with both items and no perk the net change is
		// +1. PRIDE adds 3 or 4 if the player did not beg today, because the integer Range
		// excludes its max.
		if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SLEEPINGBAG) > 0 && !Tramp.theTramp.isInShelter)
		{
			Tramp.theTramp.changeHappiness(1, visible: false);
		}
		if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TENT) > 0 && !Tramp.theTramp.isInShelter)
		{
			Tramp.theTramp.changeHappiness(2, visible: false);
		}
		if (!Tramp.theTramp.isInShelter && !GameManager.theGameManager.HasPerk(GameManager.thePerks.ROUGH_SLEEPER))
		{
			Tramp.theTramp.changeHappiness(-2, visible: false);
		}
		if (!Tramp.theTramp.beggedToday && GameManager.theGameManager.HasPerk(GameManager.thePerks.PRIDE))
		{
			Tramp.theTramp.changeHappiness(UnityEngine.Random.Range(3, 5), visible: false);
		}
		Tramp.theTramp.searchedTrashToday = false;
		Tramp.theTramp.beggedToday = false;
		choiceActive = false;
		// Ticks the dog cooldown down by one night, stopping at zero.
		if (daysUntilCanShowDogEvent > 0)
		{
			daysUntilCanShowDogEvent--;
		}
		int randomHoursEvent = UnityEngine.Random.Range(0, 13);
		int randomMinutesEvent = UnityEngine.Random.Range(0, 10);
		// Default pick. The checks below can replace it in order, so later assignments win: the
		// dog offer, then a lost dog or the drugs event, then the debug override.
		NightEventObject nightEventObject = theNightEventManager.ChooseEvent();
		// The dog offer needs food in the inventory, no dog, an expired cooldown, being outside a
		// shelter and a roll above 0.82, which is about an 18% chance.
		if (InventoryManager.instance.HasFood() && GameManager.theGameManager.hasDog == 0 && daysUntilCanShowDogEvent < 1 && !Tramp.theTramp.isInShelter && UnityEngine.Random.value > 0.82f)
		{
			daysUntilCanShowDogEvent = 12;
			nightEventObject = theNightEventManager.getDogEvent;
		}
		// A dog whose hunger has reached zero is lost. This branch excludes the drugs event on the
		// same night.
		if (Tramp.theTramp.dogHunger <= 0f && GameManager.theGameManager.hasDog == 1)
		{
			daysUntilCanShowDogEvent = 25;
			nightEventObject = theNightEventManager.loseDogEvent;
		}
		else if (Tramp.theTramp.happiness < 20f && !MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT) && !GameManager.theGameManager.drugsEventShown && !Tramp.theTramp.isInShelter)
		{
			// The drugs event is shown at most once per game. It needs happiness under 20, no drug
			// addiction and being outside a shelter.
			nightEventObject = theNightEventManager.drugsEvent;
			GameManager.theGameManager.drugsEventShown = true;
		}
		if (currentDebugEvent != null)
		{
			nightEventObject = currentDebugEvent;
		}
		currentNightEventObject = nightEventObject;
        
		titleText.text = "又一天过去了……";
		// The trade event asks about a random permanent item from the inventory and names it at
		// the end of its first text.
		if (currentNightEventObject.identifier == "交易")
		{
			eventTradeItem = InventoryManager.instance.GetRandomPermItemFromInventory();
			if (tradeBaseText == null)
			{
				tradeBaseText = nightEventObject.theTexts[0];
			}
			nightEventObject.theTexts[0] = tradeBaseText + InventoryManager.instance.GetItemName(eventTradeItem) + "?'";
		}
		// The swear filter writes back into the event's own text array, so the change persists for
		// later uses of the same event.
		if (!GameManager.canSwear)
		{
			for (int i = 0; i < nightEventObject.theTexts.Length; i++)
			{
				string originalText = nightEventObject.theTexts[i];
				nightEventObject.theTexts[i] = GameManager.theGameManager.ReplaceSwears(originalText);
			}
		}
		bodyText.text = nightEventObject.theTexts[0];
		extraStories = nightEventObject.theTexts;

		// More than one text means the first text is a question that needs an answer.
		if (extraStories.Length > 1)
		{
			choiceActive = true;
		}
		else
		{
			choiceActive = false;
		}
		if (extraStories.Length > 5)
		{
			hasExtraChoice = true;
		}
		else
		{
			hasExtraChoice = false;
		}
		// theTexts[0] was read above, so the array is non-empty here and the single icon is
		// hidden.
		if (extraStories != null && extraStories.Length > 0)
		{
			rewardIcon.enabled = false;
		}
		// Event-specific captions are used when present; otherwise, or when object info is
		// disabled, the default yes and no captions apply.
		if (!dontUseObjectInfo && currentNightEventObject)
		{
			if (!string.IsNullOrEmpty(currentNightEventObject.yesButtonText))
			{
				yesText.text = currentNightEventObject.yesButtonText;
			}
			else
			{
				yesText.text = "是";
			}
			if (!string.IsNullOrEmpty(currentNightEventObject.noButtonText))
			{
				noText.text = currentNightEventObject.noButtonText;
			}
			else
			{
				noText.text = "否";
			}
		}
		else
		{
			noText.text = "否";
			yesText.text = "是";
		}
		// The banner goes in a new array one element longer, leaving the event's own array
		// unchanged. For example, four texts become five with the banner at index 4. resumeButton
		// always shows the last element.
		if (showWinter)
		{
			if (extraStories != null)
			{
				if (extraStories.Length > 0)
				{
					string[] storiesWithWinter = new string[extraStories.Length + 1];
					for (int j = 0; j < extraStories.Length; j++)
					{
						storiesWithWinter[j] = extraStories[j];
					}
					if (GameManager.theGameManager.isWinter)
					{
						storiesWithWinter[storiesWithWinter.Length - 1] = "寒冬来临";
					}
					else
					{
						storiesWithWinter[storiesWithWinter.Length - 1] = "寒冬结束";
					}
					extraStories = storiesWithWinter;
				}
				else
				{
					extraStories = new string[1];
					if (GameManager.theGameManager.isWinter)
					{
						extraStories[0] = "寒冬来临";
					}
					else
					{
						extraStories[0] = "寒冬结束";
					}
				}
			}
			else
			{
				extraStories = new string[1];
				if (GameManager.theGameManager.isWinter)
				{
					extraStories[0] = "寒冬来临";
				}
				else
				{
					extraStories[0] = "寒冬结束";
				}
			}
		}
		// While a choice is pending all slots stay hidden until an answer is given; otherwise the
		// default rewards are drawn straight away.
		if (extraStories != null)
		{
			if (extraStories.Length > 1)
			{
				for (int i = 0; i < rewardIcons.Length; i++)
				{
					rewardIcons[i].gameObject.SetActive(value: false);
				}
			}
			else
			{
                SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
			}
		}
		else
		{
            SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
		}
	}

	/// <summary>
	/// Builds parallel lists of reward types, rolled amounts and items for the chosen reward set.
	/// It gives slot i the sprite for reward i, then writes the sprites of randomRewardItems into
	/// the slots after the shown ones. The amounts rolled here only decide between positive and
	/// negative sprites within this method.
	/// </summary>
	private void SortAndResizeIcons(NIGHTREWARDID choice)
		{
			// With object info disabled, every slot from index 1 is hidden and slot 0 is left as
			// it was.
			if (dontUseObjectInfo)
			{
				for (int i = 1; i < rewardIcons.Length; i++)
				{
					rewardIcons[i].enabled = false;
				}
				return;
			}
			int iconCount = 0;
			System.Collections.Generic.List<NightRewardTypes> rewardTypes = new System.Collections.Generic.List<NightRewardTypes>();
			System.Collections.Generic.List<int> rewardAmounts = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<ITEM_TYPES> rewardItems = new System.Collections.Generic.List<ITEM_TYPES>();
			if (rewardIcons[0])
			{
				rewardIcons[0].sprite = null;
			}
			bool isInjured = false;
			// YES2 and any other id match no case, so the lists stay empty and every slot ends up
			// hidden.
			switch (choice)
			{
			case NIGHTREWARDID.DEFAULT:
				for (int rewardIndex = 0; rewardIndex < currentNightEventObject.rewards.Length; rewardIndex++)
				{
					rewardTypes.Add(currentNightEventObject.rewards[rewardIndex].theType);
					// Integer Random.Range excludes rewardMax, so min 1 and max 3 roll 1 or 2;
					// equal bounds return that value.
					rewardAmounts.Add(UnityEngine.Random.Range(currentNightEventObject.rewards[rewardIndex].rewardMin, currentNightEventObject.rewards[rewardIndex].rewardMax));
					if (currentNightEventObject.rewards[rewardIndex].awardedItems.Length != 0)
					{
						for (int itemIndex = 0; itemIndex < currentNightEventObject.rewards[rewardIndex].awardedItems.Length; itemIndex++)
						{
							rewardItems.Add(currentNightEventObject.rewards[rewardIndex].awardedItems[itemIndex]);
						}
					}
					// Each random-item reward adds the whole randomRewardItems list to the item
					// list.
					if (currentNightEventObject.rewards[rewardIndex].theType == NightRewardTypes.RandomUseItem || currentNightEventObject.rewards[rewardIndex].theType == NightRewardTypes.RandomPermItem || currentNightEventObject.rewards[rewardIndex].theType == NightRewardTypes.RandomDrinkItem)
					{
						for (int randomIndex = 0; randomIndex < randomRewardItems.Count; randomIndex++)
						{
							rewardItems.Add(randomRewardItems[randomIndex]);
						}
					}
					// The injured sprite is used only when the event's malady is INJURED, and then
					// for every Malady reward slot.
					if (currentNightEventObject.rewards[rewardIndex].theType == NightRewardTypes.Malady && currentNightEventObject.maladyReward == MaladyTypes.INJURED)
					{
						isInjured = true;
					}
				}
				break;
			case NIGHTREWARDID.YES1A:
				for (int rewardIndex = 0; rewardIndex < currentNightEventObject.yes1RewardsA.Length; rewardIndex++)
				{
					rewardTypes.Add(currentNightEventObject.yes1RewardsA[rewardIndex].theType);
					rewardAmounts.Add(UnityEngine.Random.Range(currentNightEventObject.yes1RewardsA[rewardIndex].rewardMin, currentNightEventObject.yes1RewardsA[rewardIndex].rewardMax));
					if (currentNightEventObject.yes1RewardsA[rewardIndex].awardedItems.Length != 0)
					{
						for (int itemIndex = 0; itemIndex < currentNightEventObject.yes1RewardsA[rewardIndex].awardedItems.Length; itemIndex++)
						{
							rewardItems.Add(currentNightEventObject.yes1RewardsA[rewardIndex].awardedItems[itemIndex]);
						}
					}
					if (currentNightEventObject.yes1RewardsA[rewardIndex].theType == NightRewardTypes.RandomUseItem || currentNightEventObject.yes1RewardsA[rewardIndex].theType == NightRewardTypes.RandomPermItem || currentNightEventObject.yes1RewardsA[rewardIndex].theType == NightRewardTypes.RandomDrinkItem)
					{
						for (int randomIndex = 0; randomIndex < randomRewardItems.Count; randomIndex++)
						{
							rewardItems.Add(randomRewardItems[randomIndex]);
						}
					}
					if (currentNightEventObject.yes1RewardsA[rewardIndex].theType == NightRewardTypes.Malady && currentNightEventObject.maladyReward == MaladyTypes.INJURED)
					{
						isInjured = true;
					}
				}
				break;
			case NIGHTREWARDID.YES1B:
				for (int rewardIndex = 0; rewardIndex < currentNightEventObject.yes1RewardsB.Length; rewardIndex++)
				{
					rewardTypes.Add(currentNightEventObject.yes1RewardsB[rewardIndex].theType);
					rewardAmounts.Add(UnityEngine.Random.Range(currentNightEventObject.yes1RewardsB[rewardIndex].rewardMin, currentNightEventObject.yes1RewardsB[rewardIndex].rewardMax));
					if (currentNightEventObject.yes1RewardsB[rewardIndex].awardedItems.Length != 0)
					{
						for (int itemIndex = 0; itemIndex < currentNightEventObject.yes1RewardsB[rewardIndex].awardedItems.Length; itemIndex++)
						{
							rewardItems.Add(currentNightEventObject.yes1RewardsB[rewardIndex].awardedItems[itemIndex]);
						}
					}
					if (currentNightEventObject.yes1RewardsB[rewardIndex].theType == NightRewardTypes.RandomUseItem || currentNightEventObject.yes1RewardsB[rewardIndex].theType == NightRewardTypes.RandomPermItem || currentNightEventObject.yes1RewardsB[rewardIndex].theType == NightRewardTypes.RandomDrinkItem)
					{
						for (int randomIndex = 0; randomIndex < randomRewardItems.Count; randomIndex++)
						{
							rewardItems.Add(randomRewardItems[randomIndex]);
						}
					}
					if (currentNightEventObject.yes1RewardsB[rewardIndex].theType == NightRewardTypes.Malady && currentNightEventObject.maladyReward == MaladyTypes.INJURED)
					{
						isInjured = true;
					}
				}
				break;
			case NIGHTREWARDID.NO:
				for (int rewardIndex = 0; rewardIndex < currentNightEventObject.noRewards.Length; rewardIndex++)
				{
					rewardTypes.Add(currentNightEventObject.noRewards[rewardIndex].theType);
					rewardAmounts.Add(UnityEngine.Random.Range(currentNightEventObject.noRewards[rewardIndex].rewardMin, currentNightEventObject.noRewards[rewardIndex].rewardMax));
					if (currentNightEventObject.noRewards[rewardIndex].awardedItems.Length != 0)
					{
						for (int itemIndex = 0; itemIndex < currentNightEventObject.noRewards[rewardIndex].awardedItems.Length; itemIndex++)
						{
							rewardItems.Add(currentNightEventObject.noRewards[rewardIndex].awardedItems[itemIndex]);
						}
					}
					if (currentNightEventObject.noRewards[rewardIndex].theType == NightRewardTypes.RandomUseItem || currentNightEventObject.noRewards[rewardIndex].theType == NightRewardTypes.RandomPermItem || currentNightEventObject.noRewards[rewardIndex].theType == NightRewardTypes.RandomDrinkItem)
					{
						for (int randomIndex = 0; randomIndex < randomRewardItems.Count; randomIndex++)
						{
							rewardItems.Add(randomRewardItems[randomIndex]);
						}
					}
					if (currentNightEventObject.noRewards[rewardIndex].theType == NightRewardTypes.Malady && currentNightEventObject.maladyReward == MaladyTypes.INJURED)
					{
						isInjured = true;
					}
				}
				break;
			}
			// Clears every slot so sprites from an earlier reward set cannot linger.
			for (int j = 0; j < rewardIcons.Length; j++)
			{
				rewardIcons[j].sprite = null;
				rewardIcons[j].gameObject.SetActive(value: false);
			}
			// Slot i shows reward i; a missing slot is skipped.
			for (int i = 0; i < rewardTypes.Count; i++)
			{
				if (!rewardIcons[i])
				{
					continue;
				}
				rewardIcons[i].sprite = null;
				switch (rewardTypes[i])
				{
				case NightRewardTypes.Happiness:
					// Happiness of zero counts as positive here because the test is less than
					// zero.
					if (rewardAmounts[i] < 0)
					{
						rewardIcons[i].sprite = rewardSad;
					}
					else
					{
						rewardIcons[i].sprite = rewardHappy;
					}
					break;
				case NightRewardTypes.RemoveRandomPerm:
					rewardIcons[i].sprite = rewardMugged;
					break;
				case NightRewardTypes.Hygiene:
					if (rewardAmounts[i] < 0)
					{
						rewardIcons[i].sprite = rewardHyieneNeg;
					}
					else
					{
						rewardIcons[i].sprite = rewardHygienePos;
					}
					break;
				case NightRewardTypes.HomelessRep:
					if (rewardAmounts[i] < 0)
					{
						rewardIcons[i].sprite = rewardReputationNeg;
					}
					else
					{
						rewardIcons[i].sprite = rewardReputation;
					}
					break;
				case NightRewardTypes.HadDrugs:
					rewardIcons[i].sprite = drugsSprite;
					break;
				case NightRewardTypes.Pest:
					rewardIcons[i].sprite = rewardPest;
					break;
				case NightRewardTypes.Malady:
					rewardIcons[i].sprite = rewardSad;
					break;
				case NightRewardTypes.Item:
				{
					// The loop runs over all collected items and keeps the last one's sprite, so
					// one slot shows one item however many are awarded.
					for (int l = 0; l < rewardItems.Count; l++)
					{
						rewardIcons[i].sprite = InventoryManager.instance.GetSpriteForItem(rewardItems[l]);
					}
					break;
				}
				case NightRewardTypes.RandomPermItem:
				case NightRewardTypes.RandomUseItem:
				{
					for (int l = 0; l < randomRewardItems.Count; l++)
					{
						rewardIcons[i].sprite = InventoryManager.instance.GetSpriteForItem(randomRewardItems[l]);
					}
						break;
				}
				case NightRewardTypes.Crime:
					rewardIcons[i].sprite = rewardCrime;
					break;
				case NightRewardTypes.Hunger:
					rewardIcons[i].sprite = rewardHunger;
					break;
				case NightRewardTypes.Perk:
				case NightRewardTypes.StreetPerkPoints:
				case NightRewardTypes.CrimePerkPoints:
				case NightRewardTypes.SurvivalPerkPoints:
				case NightRewardTypes.BuskingPerkPoints:
					rewardIcons[i].sprite = rewardPerk;
					break;
				case NightRewardTypes.Cash:
					// Cash of zero counts as negative here because the test is greater than zero.
					if (rewardAmounts[i] > 0)
					{
						rewardIcons[i].sprite = rewardCash;
					}
					else
					{
						rewardIcons[i].sprite = rewardCashNeg;
					}
					break;
				case NightRewardTypes.SentToBuilding:
					rewardIcons[i].sprite = sentToBuildingSprite;
					break;
				case NightRewardTypes.Sick:
					rewardIcons[i].sprite = sickSprite;
					break;
				}
				if (isInjured && rewardTypes[i] == NightRewardTypes.Malady)
				{
					rewardIcons[i].sprite = injuredSprite;
				}
				// Residency rewards never show an icon. Under an answer, a shown icon starts
				// transparent so fadeText can fade it in.
				if (rewardIcons[i].sprite != null && rewardTypes[i] != NightRewardTypes.ResidencyLost && rewardTypes[i] != NightRewardTypes.ResidencyProgress)
				{
					rewardIcons[i].enabled = true;
					rewardIcons[i].gameObject.SetActive(value: true);
					iconCount++;
					if (choice != NIGHTREWARDID.DEFAULT)
					{
						rewardIcons[i].color = Color.clear;
					}
				}
				else
				{
					rewardIcons[i].gameObject.SetActive(value: false);
					rewardIcons[i].enabled = false;
				}
				if (rewardIcons[i].sprite == null)
				{
					rewardIcons[i].enabled = false;
				}
			}
			// Random items fill the slots after the shown icons. For example, with Happiness and
			// RandomUseItem plus two random items, the first pass shows slots 0 and 1 and sets
			// iconCount to 2, and this pass fills slots 2 and 3. These slots are not activated
			// here; fadeColour's final loop shows any slot that has a sprite.
			for (int i = 0; i < rewardTypes.Count; i++)
			{
				if (!rewardIcons[i])
				{
					continue;
				}
				NightRewardTypes rewardType = rewardTypes[i];
				if (rewardType != NightRewardTypes.RandomPermItem && rewardType != NightRewardTypes.RandomUseItem)
				{
					continue;
				}
				for (int j = 0; j < randomRewardItems.Count; j++)
				{
					if (rewardIcons[iconCount])
					{
						rewardIcons[iconCount].sprite = InventoryManager.instance.GetSpriteForItem(randomRewardItems[j]);
					}
					iconCount++;
				}
			}
			// Any slot left without a sprite is hidden.
			for (int j = 0; j < rewardIcons.Length; j++)
			{
				if (rewardIcons[j].sprite == null)
				{
					rewardIcons[j].gameObject.SetActive(value: false);
				}
			}
		}

	/// <summary>
	/// Continue button handler. The first accepted press shows a pending season banner; a later one
	/// closes the screen when no choice is open.
	/// </summary>
	public void resumeButton()
	{
        // The clock is set to dawnHour and 55 minutes on every press, including presses the guard
        // below rejects.
        TimeManager.hours = TimeManager.theTimeManager.dawnHour;
        TimeManager.minutes = 55f;
		// Rejects presses within 1.6 seconds of the last accepted one, presses while the panel is
		// under 85% opacity (still fading in), and presses after closing has begun.
		if (Time.time - timeSinceLastPush < 1.6f || !(theGroup.alpha >= 0.85f) || resumeDone)
		{
			return;
		}
		resumeDone = true;
		timeSinceLastPush = Time.time;
		MusicManager.theMusicManager.Click();
		// Showing the banner clears resumeDone, so the next accepted press can close the screen.
		if (showWinter && !showWinterDone)
		{
			resumeDone = false;
			showWinterDone = true;
			for (int i = 0; i < rewardIcons.Length; i++)
			{
				rewardIcons[i].gameObject.SetActive(value: false);
			}
			// Stops running fades so two coroutines do not drive the same text and colours; this
			// also stops DoTransitionFade.
			StopAllCoroutines();
			StartCoroutine(fadeText(extraStories[extraStories.Length - 1]));
		}
		else if (!choiceActive)
		{
			// With choiceActive set nothing happens, so the player must answer before the screen
			// can close.
			StopAllCoroutines();
			// hide is started by name, matching the by-name calls used for DoTransitionFade.
			StartCoroutine("hide");
		}
	}

	/// <summary>
	/// Answers yes. fadeText runs synchronously up to its first yield, so it settles the reward of
	/// the text being replaced and swaps in the new text before the icons below are drawn.
	/// </summary>
	public void yesButton()
	{
		MusicManager.theMusicManager.Click();
		// With a second choice pending, the first yes keeps choiceActive true and only clears
		// hasExtraChoice, so the next answer ends the choice.
		if (!hasExtraChoice)
		{
			choiceActive = false;
		}
		if (hasExtraChoice)
		{
			hasExtraChoice = false;
		}
		// The +1 makes YesTextSelection2 itself reachable, because integer Range excludes its max.
		int yesTextIndex = UnityEngine.Random.Range(NightEventObject.yesTextSelection, NightEventObject.YesTextSelection2 + 1);
		StartCoroutine(fadeText(extraStories[yesTextIndex]));
		if (currentNightEventObject.identifier == "交易" && eventTradeItem != ITEM_TYPES.TRASH)
		{
			InventoryManager.instance.RemoveItemFromInventory(eventTradeItem);
			eventTradeItem = ITEM_TYPES.TRASH;
		}
		if (currentNightEventObject && !dontUseObjectInfo)
		{
			// The first yes index draws the YES1A rewards; any other index in the range draws
			// YES1B.
			if (yesTextIndex == NightEventObject.yesTextSelection)
			{
                SortAndResizeIcons(NIGHTREWARDID.YES1A);
			}
			else
			{
                SortAndResizeIcons(NIGHTREWARDID.YES1B);
			}
		}
	}

	/// <summary>
	/// Answers no, which always ends the choice. It swaps in a no text through fadeText and draws
	/// the NO rewards.
	/// </summary>
	public void noButton()
	{
		MusicManager.theMusicManager.Click();
		choiceActive = false;
		hasExtraChoice = false;
		rewardIcon.enabled = true;
		switch (currentEvent)
		{
		// Refusing in the drugs case gives +10 happiness, sets the happy sprite and shows text 2.
		case eventType.EVENT_DRUGS:
			Tramp.theTramp.changeHappiness(10, visible: false);
			rewardIcon.sprite = rewardHappy;
			rewardIcon.enabled = true;
			StartCoroutine(fadeText(extraStories[2]));
			break;
		case eventType.EVENT_DOG:
			// The dog case shows text 2 or 3.
			StartCoroutine(fadeText(extraStories[UnityEngine.Random.Range(2, 4)]));
			break;
		default:
			// The +1 makes NoTextSelection2 itself reachable.
			StartCoroutine(fadeText(extraStories[UnityEngine.Random.Range(NightEventObject.NoTextSelection, NightEventObject.NoTextSelection2 + 1)]));
			break;
		}
		if (currentNightEventObject && !dontUseObjectInfo)
		{
            SortAndResizeIcons(NIGHTREWARDID.NO);
		}
	}

	/// <summary>
	/// Closes the night and starts the next day. It applies the special effect and settles the
	/// reward of the text still shown. It then runs the daily stat changes, resets per-day flags,
	/// calls DoDawn and fades out; fadeColour disables the object two seconds after its fade
	/// finishes.
	/// </summary>
	private IEnumerator hide()
	{
		TimeManager.hours = TimeManager.theTimeManager.dawnHour;
		TimeManager.minutes = 55f;
		switch (currentNightEffect)
		{
		case SpecialNightEffect.BILL_TELEPORTED:
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.BILL);
			break;
		case SpecialNightEffect.JOE_TELEPORTED:
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.JOE);
			break;
		case SpecialNightEffect.MAGGIE_TELEPORTED:
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.MAGGIE);
			break;
		case SpecialNightEffect.ALL_TELEPORTED:
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.BILL);
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.JOE);
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.MAGGIE);
			break;
		case SpecialNightEffect.MAGGIE_JOE_TELEPORTED:
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.JOE);
			HomelessManager.instance.TeleportCharacterNearPlayer(TRAMP_TYPES.MAGGIE);
			break;
		}
		currentNightEffect = SpecialNightEffect.NOTHING;
		if (PerkManager.instance)
		{
			// Each night raises street by 22 to 25 and survival by 4.
			PerkManager.instance.IncreaseStreet(UnityEngine.Random.Range(22, 26));
		}
		if (PerkManager.instance)
		{
			PerkManager.instance.IncreaseSurvival(4);
		}
		if (Tramp.theTramp.isInShelter && GameManager.theGameManager.HasPerk(GameManager.thePerks.HEAVY_SLEEPER))
		{
			Tramp.theTramp.changeHappiness(1, visible: false);
		}
		// EARNER gives +2 happiness if at least 9 was earned by begging today; the total is then
		// reset for the new day.
		if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EARNER) && GameManager.theGameManager.beggingCashEarnedToday >= 9f)
		{
			Tramp.theTramp.changeHappiness(2, true, 2f);
		}
		GameManager.theGameManager.beggingCashEarnedToday = 0f;
		GameManager.theGameManager.DeactivateAnimatedDecor();
		MessageBubble.amountOfBubbles = 0;
		GameManager.theGameManager.nomadActive = false;
		// nomadActive is set when the player left a shelter for the street, moved to a shelter
		// other than the one used last, or came from the street into a shelter.
		if (GameManager.theGameManager.stayedInShelterLastNight && !Tramp.theTramp.isInShelter)
		{
			GameManager.theGameManager.nomadActive = true;
		}
		else if (Building.currentSelectedBuilding && GameManager.theGameManager.lastShelterStayedAtID != Building.currentSelectedBuilding.thisShelterID && Tramp.theTramp.isInShelter)
		{
			GameManager.theGameManager.nomadActive = true;
		}
		else if (!GameManager.theGameManager.stayedInShelterLastNight && Tramp.theTramp.isInShelter)
		{
			GameManager.theGameManager.nomadActive = true;
		}
		else
		{
			GameManager.theGameManager.nomadActive = false;
		}
		// Settles the answer reward of the text still on screen, found by position; 3 and 4 both
		// mean NO and 5 means YES2. If the banner is on screen nothing matches, because fadeText
		// already settled the answer it replaced.
		if (currentNightEventObject && currentNightEventObject.theTexts.Length > 0 && currentNightEventObject.theTexts.Length > 1 && !dontUseObjectInfo)
		{
			for (int i = 0; i < currentNightEventObject.theTexts.Length; i++)
			{
				if (extraStories[i] == bodyText.text)
				{
					switch (i)
					{
					case 1:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES1A);
						break;
					case 2:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES1B);
						break;
					case 3:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.NO);
						break;
					case 4:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.NO);
						break;
					case 5:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES2);
						break;
					}
				}
			}
		}
		// Covers an event closed while its first text is still showing, for example a one-text
		// event with no banner, which pays DEFAULT here.
		if (bodyText.text == currentNightEventObject.theTexts[0] && !dontUseObjectInfo && theNightEventManager != null)
		{
            theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.DEFAULT);
		}
		if (GameManager.theGameManager)
		{
			GameManager.theGameManager.ReactivateScrap();
		}
		if (GameManager.theGameManager && !GameManager.theGameManager.hasFeltColdToday && GameManager.theGameManager.HasPerk(GameManager.thePerks.WARMER))
		{
			Tramp.theTramp.changeHappiness(2, visible: false);
		}
		// Cleared after the WARMER check and set again below when the player is cold outdoors, so
		// the flag carries tonight's state into the next night's check.
		GameManager.theGameManager.hasFeltColdToday = false;
		if (MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR) && !Tramp.theTramp.isManic)
		{
			Tramp.theTramp.changeHappiness(-2, visible: false);
		}
		// A crime-free day lowers crime by 5, or by 10 with HARMLESS, and extends the streak.
		// TOLERATED clears warnings after 3 crime-free days, and after 4 days warnings drop by one
		// each night.
		if (!Tramp.theTramp.hasCommittedCrimeToday)
		{
			if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HARMLESS))
			{
				Tramp.theTramp.changeCrime(-10f);
			}
			else
			{
				Tramp.theTramp.changeCrime(-5f);
			}
			GameManager.theGameManager.daysWithoutCrime++;
			if (GameManager.theGameManager.daysWithoutCrime > 2 && GameManager.theGameManager.HasPerk(GameManager.thePerks.TOLERATED))
			{
				Tramp.theTramp.policeWarningCount = 0;
				GameManager.theGameManager.policeWarningCount = 0;
			}
			if (GameManager.theGameManager.daysWithoutCrime > 3 && (Tramp.theTramp.policeWarningCount > 1 || GameManager.theGameManager.policeWarningCount > 0))
			{
				Tramp.theTramp.policeWarningCount--;
				GameManager.theGameManager.policeWarningCount = Tramp.theTramp.policeWarningCount;
			}
		}
		Tramp.theTramp.delusionSet = false;
		// Government events: at reality level above 9 they come every third day from day 3. Above
		// 7 they come every third day from day 6. Otherwise they come every fourth day from day 8,
		// since 5 is not a multiple of 4.
		if (ProgressionManager.instance.currentRealityLevel > 9)
		{
			if (GameManager.theGameManager.dayCount % 3 == 0 && GameManager.theGameManager.dayCount > 2)
			{
				GovEvent.instance.CreateEvent();
			}
		}
		else if (ProgressionManager.instance.currentRealityLevel > 7)
		{

			if (GameManager.theGameManager.dayCount % 3 == 0 && GameManager.theGameManager.dayCount > 4)
			{
				GovEvent.instance.CreateEvent();
			}
		}
		else if (GameManager.theGameManager.dayCount % 4 == 0 && (GameManager.theGameManager.dayCount > 4 || GameManager.theGameManager.dayCount == 5))
		{
			GovEvent.instance.CreateEvent();
		}
		// Happiness of 42 or less extends the low streak and above 55 the high streak; otherwise
		// each streak resets to zero.
		if (Tramp.theTramp.happiness <= 42f)
		{
			GameManager.theGameManager.lowHappinessDays++;
		}
		else
		{
			GameManager.theGameManager.lowHappinessDays = 0;
		}
		if (Tramp.theTramp.happiness > 55f)
		{
			GameManager.theGameManager.daysWithHighHappiness++;
		}
		else
		{
			GameManager.theGameManager.daysWithHighHappiness = 0;
		}
		if (MaladyManager.instance)
		{
			MaladyManager.instance.CheckMaladies();
		}
		// Pest chance in percent applies outside a shelter, or inside during an infestation above
		// level 2. It starts at 7, adds 0.5 per food and 5 during any infestation, and with a
		// secure bag is reduced by 5 and then halved. For example, 6 food with an infestation and
		// a bag gives 7+3+5=15, then 10, then 5%.
		if (!Tramp.theTramp.isInShelter || GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 2)
		{
			float pestChance = 7f;
			pestChance += InventoryManager.instance.GetFoodCount() * 0.5f;
			if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 0)
			{
				pestChance += 5f;
			}
			if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SECURE_BAG) > 0)
			{
				pestChance -= 5f;
				pestChance *= 0.5f;
			}
			if (UnityEngine.Random.Range(0, 100) < pestChance)
			{
				// A pest hit removes 2 or 3 food, plus 1 to 3 more at infestation level above 1,
				// and only if the player has food.
				if (InventoryManager.instance.HasFood())
				{
					if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 1)
					{
						InventoryManager.instance.RemoveRandomFood(UnityEngine.Random.Range(1, 4));
					}
					InventoryManager.instance.RemoveRandomFood(UnityEngine.Random.Range(2, 4));
					Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PEST, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				}
			}
			if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed)
			{
				GameManager.theGameManager.hasFeltColdToday = true;
			}
		}
		else if (MaladyManager.instance && MaladyManager.instance.HasMalady(MaladyTypes.PARANOIA))
		{
			Tramp.theTramp.changeHappiness(-2, visible: false);
		}
		if (CharityEvent.instance)
		{
			CharityEvent.instance.CheckEndedEvents();
		}
		if (ClinicMenu.instance)
		{
			ClinicMenu.instance.GenerateItems();
		}
		if (GameManager.theGameManager)
		{
			GameManager.theGameManager.GenerateVendors();
		}
		if (BridgeMenu.instance)
		{
			BridgeMenu.instance.CreateNewTrade();
		}
		if (CampMenu.instance)
		{
			CampMenu.instance.CreateTrade();
		}
		if (LibraryMenu.instance)
		{
			LibraryMenu.instance.DoRentalChecks();
		}
		// Study decay: the grace is 2 days (3 with a bookmark, one fewer with ADHD) and the loss
		// is 4 (5 with ADHD), plus 2 above 50 study and 1 more above 75. For example, with ADHD,
		// no bookmark, study 80 and 2 days since studying, grace is 1 and 8 is lost. Within grace,
		// players without a job lose 1, or with a bookmark at a 75% chance.
		if (!GameManager.theGameManager.hasStudiedToday)
		{
			GameManager.theGameManager.daysSincelastStudy++;
			int studyGraceDays = 2;
			if (InventoryManager.instance.GetItemCount(ITEM_TYPES.BOOKMARK) > 0)
			{
				studyGraceDays = 3;
			}
			int studyLoss = 4;
			if (MaladyManager.instance.HasMalady(MaladyTypes.ADHD))
			{
				studyGraceDays--;
				studyLoss = 5;
			}
			if (Tramp.theTramp.study > 50f)
			{
				studyLoss += 2;
			}
			if (Tramp.theTramp.study > 75f)
			{
				studyLoss++;
			}
			if (GameManager.theGameManager.daysSincelastStudy > studyGraceDays)
			{
				Tramp.theTramp.changeStudy(-studyLoss);
			}
			else if (!Tramp.hasJob)
			{
				if (InventoryManager.instance.GetItemCount(ITEM_TYPES.BOOKMARK) > 0)
				{
					if (UnityEngine.Random.value > 0.25f)
					{
						Tramp.theTramp.changeStudy(-1f);
					}
				}
				else
				{
					Tramp.theTramp.changeStudy(-1f);
				}
			}
		}
		if (HomelessManager.instance)
		{
			HomelessManager.instance.SpawnTramps();
		}
		Tramp.isBusking = false;
		GameManager.theGameManager.hasStudiedToday = false;
		Tramp.theTramp.hasCommittedCrimeToday = false;
		GameManager.theGameManager.usedLibraryToday = false;
		Tramp.hasWorkedToday = false;
		TimeManager.theTimeManager.drugsPopupShown = false;
		// DoDawn runs after the per-day flags above have been reset.
		TimeManager.theTimeManager.DoDawn();
		Tramp.theTramp.theRenderer.enabled = true;
		GameManager.theGameManager.TogglePauseOn();
		Tramp.theTramp.RestartHygieneTimer();
		if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
		{
			GameManager.theGameManager.bookRentalDays++;
		}
		if (GameManager.theGameManager.energyDrinkDays > 0)
		{
			GameManager.theGameManager.energyDrinkDays--;
		}
		// The coffee flag is cleared once the energy drink days run out, and the walk speed buff
		// is removed when no coffee is in effect.
		if (GameManager.theGameManager.energyDrinkDays < 1)
		{
			Tramp.theTramp.drankCoffeeToday = false;
		}
		if (!Tramp.theTramp.drankCoffeeToday)
		{
			Tramp.theTramp.walkSpeedBuff = 0f;
		}
		SaturationController.instance.StopDrunk();
		GameManager.theGameManager.hasWarmedToday = false;
		GameManager.theGameManager.usedTextbookToday = false;
		GameManager.theGameManager.usedNovelToday = false;
		dontUseObjectInfo = false;
		isShowing = false;
		if (!Tramp.theTramp.isOnBench)
		{
			Tramp.theTramp.theAnimator.switchAnim(TheAnimator.animStates.STATE_IDLE);
		}
		else
		{
			Tramp.theTramp.StopBench();
		}
		// Outdoor winter sickness on a 50% roll needs several conditions: the player slept outside
		// two nights running, the season changed over a day ago, the player is not already sick,
		// warmed or on pills, it is past day 0, and there is no blanket. Vitamins absorb one such
		// illness instead of it striking.
		if (!Tramp.theTramp.isInShelter && !GameManager.theGameManager.stayedInShelterLastNight && GameManager.theGameManager.isWinter && GameManager.theGameManager.daysSinceLastWinterChange > 1 && UnityEngine.Random.Range(0, 10) < 5 && !Tramp.theTramp.isSick && !Tramp.theTramp.takenPills && !Tramp.theTramp.isWarmed && GameManager.theGameManager.dayCount > 0 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BLANKET) == 0)
		{
			if (Tramp.theTramp.takenVitamins)
			{
				Tramp.theTramp.takenVitamins = false;
			}
			else
			{
				Tramp.theTramp.isSick = true;
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SICK, "在寒冷的夜晚露宿街头使你生了病。", null, PERK_TYPES.BEGGING, 0f);
			}
		}
		Tramp.theTramp.takenPills = false;
		// For each addiction, a day without the substance clears the addiction once its counter
		// exceeds the recovery time; otherwise it shows withdrawal and counts the day.
		if (MaladyManager.instance && MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT) && !Tramp.theTramp.hasDrunkToday)
		{
			if (Tramp.theTramp.daysWithoutDrinking > MaladyManager.instance.GetAlcRecoveryTime())
			{
				MaladyManager.instance.RemoveAlcAddiction();
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.NO_ADDICT_DRINK, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				Tramp.theTramp.daysWithoutDrinking = 0;
				GameManager.theGameManager.saveGame();
			}
			else
			{
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WITHDRAWAL_DRINK, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				Tramp.theTramp.daysWithoutDrinking++;
			}
		}
		if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT) && !Tramp.theTramp.hasSmokedToday)
		{
			if (Tramp.theTramp.daysWithoutSmoking > MaladyManager.instance.GetCigRecoveryTime())
			{
				MaladyManager.instance.RemoveCigAddiction();
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.NO_ADDICT_SMOKE, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				Tramp.theTramp.daysWithoutSmoking = 0;
				GameManager.theGameManager.saveGame();
			}
			else
			{
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.WITHDRAWAL_SMOKE, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				Tramp.theTramp.daysWithoutSmoking++;
			}
		}
		if (MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT) && !GameManager.theGameManager.hasTakenDrugsToday)
		{
			if (GameManager.theGameManager.daysWithoutDrugs > MaladyManager.instance.GetDrugsRecoveryTime())
			{
				MaladyManager.instance.RemoveDrugAddiction();
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.NO_ADDICT_DRUGS, string.Empty, null, PERK_TYPES.BEGGING, 0f);
				GameManager.theGameManager.saveGame();
			}
			else
			{
				GameManager.theGameManager.daysWithoutDrugs++;
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DRUG_WITHDRAWAL, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			}
		}
		GameManager.theGameManager.hasTakenDrugsToday = false;
		GameManager.theGameManager.shortStudyUsed = false;
		if (!Tramp.theTramp.isInShelter)
		{
			GameManager.theGameManager.stayedInShelterLastNight = false;
		}
		if (!Tramp.hasJob && JobsMenu.theJobsMenu && !JobsMenu.applicationInProgress)
		{
			JobsMenu.theJobsMenu.setupJob();
		}
		if (!Tramp.theTramp.isInShelter && GameManager.theGameManager.hasResidency)
		{
			GameManager.theGameManager.daysWithResidencyNotAtShelter++;
		}
		currentEvent = eventType.EVENT_NOTHING;
		Tramp.theTramp.hasDrunkToday = false;
		Tramp.theTramp.hasSmokedToday = false;
		GameManager.theGameManager.workLateWarningDone = false;
		DoOutroMusic();
		StartCoroutine(fadeColour(fadeIn: false));
		// The unlock check and restored movement run 0.1 seconds after the fade-out starts.
		yield return new WaitForSeconds(0.1f);
		ProgressionManager.instance.CheckCharacterUnlocks(GameManager.CHARACTER_CLASS.POVERTY);
		Tramp.theTramp.canMove = true;
	}

	/// <summary>
	/// Plays winter music when the banner announced winter. Otherwise it plays the happy or sad
	/// moment by rewardIcon's sprite, with a 20% extra outro roll on the happy path and then a
	/// further 35% outro roll.
	/// </summary>
	private void DoOutroMusic()
	{
		if (showWinter && GameManager.theGameManager.isWinter)
		{
			MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.WINTER, fading: true, 1f, 0.031f);
			return;
		}
		if (rewardIcon.sprite == rewardHappy)
		{
			MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.HAPPY_MOMENT, fading: true, 1f, 0.031f);
			if (UnityEngine.Random.value < 0.2f)
			{
				MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.OUTRO, fading: true, 1f, 0.031f);
			}
		}
		else
		{
			MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.SAD_MOMENT, fading: true, 1f, 0.031f);
		}
		if (UnityEngine.Random.value > 0.65f)
		{
			MusicManager.theMusicManager.PlayMusic(MusicManager.MUSIC_TYPES.OUTRO, fading: true, 1f, 0.031f);
		}
	}

	/// <summary>
	/// Fades the panel. Fading in clears texts and buttons, restarts DoTransitionFade, raises
	/// alpha, fades in the title and then the body, draws icons for the shown text and finally
	/// shows the buttons that match choiceActive. Fading out lowers alpha, waits 2 seconds and
	/// deactivates the object, which runs OnDisable.
	/// </summary>
	public IEnumerator fadeColour(bool fadeIn)
	{
		float endValue = 1f;
		if (!fadeIn)
		{
			endValue = 0f;
		}
		if (fadeIn)
		{
			StopCoroutine("DoTransitionFade");
			StartCoroutine("DoTransitionFade");
		}
		Time.timeScale = 1f;
		if (endValue == 1f)
		{
			bodyText.color = Color.clear;
			titleText.color = Color.clear;
			rewardIcon.color = Color.clear;
			posButton.gameObject.SetActive(value: false);
			negButton.gameObject.SetActive(value: false);
			conButton.gameObject.SetActive(value: false);
            if (dontUseObjectInfo)
            {
                // With object info disabled, the single icon shows happy for GOOD events or the
                // dog event and sad otherwise, with the bad dog event always sad.
                rewardIcon.enabled = true;
                if (currentNightEventObject.theType == NightEventTypes.GOOD || currentEvent == eventType.EVENT_DOG)
                {
                    rewardIcon.sprite = rewardHappy;
                }
                else
                {
                    rewardIcon.sprite = rewardSad;
                }
                if (currentEvent == eventType.EVENT_DOG_BAD)
                {
                    rewardIcon.sprite = rewardSad;
                }
            }
		}
		float t2;
		for (float t = 0f; t < 1.6f; t += Time.deltaTime)
		{
			// Each frame moves the current alpha a growing fraction t/1.6 of the remaining
			// distance toward endValue over 1.6 seconds.
			float newAlpha = Mathf.Lerp(theGroup.alpha, endValue, t / 1.6f);
			theGroup.alpha = newAlpha;
			yield return null;
		}
		if (endValue == 1f)
		{
			Color endColour = new Color(0.9f, 0.9f, 0.9f, 1f);
			for (t2 = 0f; t2 < 1f; t2 += Time.deltaTime)
			{
				Color col = Color.Lerp(titleText.color, endColour, t2);
				titleText.color = col;
				yield return null;
			}
			yield return new WaitForSeconds(0.3f);
			for (t2 = 0f; t2 < 1.6f; t2 += Time.deltaTime)
			{
				Color col2 = Color.Lerp(bodyText.color, Color.white, t2);
				bodyText.color = col2;
				rewardIcon.color = col2;
				yield return null;
			}
		}
		if (endValue == 0f)
		{
			yield return new WaitForSeconds(2f);
			gameObject.SetActive(false);
			yield break;
		}
		else
		{
			yield return new WaitForSeconds(0.8f);
		}
		// Draws icons for whichever text is shown; banner strings are skipped so their extra index
		// never picks a reward set.
		if (!dontUseObjectInfo)
		{
			if (currentNightEventObject.theTexts.Length > 1 && usingEventObject)
			{
				for (int i = 0; i < currentNightEventObject.theTexts.Length; i++)
				{
					if (extraStories[i] == bodyText.text && extraStories[i] != "寒冬来临" && extraStories[i] != "寒冬结束")
					{
						switch (i)
						{
						case 0:
                            SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
							break;
						case 1:
                            SortAndResizeIcons(NIGHTREWARDID.YES1A);
							break;
						case 2:
                            SortAndResizeIcons(NIGHTREWARDID.YES1B);
							break;
						case 3:
                            SortAndResizeIcons(NIGHTREWARDID.NO);
							break;
						case 4:
                            SortAndResizeIcons(NIGHTREWARDID.NO);
							break;
						case 5:
                            SortAndResizeIcons(NIGHTREWARDID.YES2);
							break;
						}
					}
				}
			}
			else if(usingEventObject)
			{
                SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
			}
		}
		// Slots with a sprite are shown only when no choice is pending.
		for (int i = 0; i < rewardIcons.Length; i++)
		{
			if (rewardIcons[i].sprite != null)
			{
				rewardIcons[i].enabled = !choiceActive;
				rewardIcons[i].gameObject.SetActive(!choiceActive);
			}
		}
		rewardIcon.enabled = !choiceActive;
		rewardIcon.gameObject.SetActive(!choiceActive);
		if (rewardIcon.sprite == null)
		{
			rewardIcon.gameObject.SetActive(value: false);
		}
		posButton.gameObject.SetActive(choiceActive);
		negButton.gameObject.SetActive(choiceActive);
		conButton.gameObject.SetActive(!choiceActive);
	}

	/// <summary>
	/// Replaces the body text. It first settles the reward of the text currently shown, then hides
	/// the text and buttons and swaps in the new text. After 0.8 seconds it draws icons for the new
	/// text, fades the text and active icons in over 1.6 seconds, and restores the buttons for
	/// choiceActive.
	/// </summary>
	public IEnumerator fadeText(string newText)
	{
		if (Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}
		// The position of the outgoing text in extraStories picks the reward set; a one-text event
		// always settles DEFAULT.
		if (currentNightEventObject.theTexts.Length > 1 && usingEventObject)
		{
			for (int j = 0; j < currentNightEventObject.theTexts.Length; j++)
			{
				if (extraStories[j] == bodyText.text && extraStories[j] != "寒冬来临" && extraStories[j] != "寒冬结束")
				{
					switch (j)
					{
					case 0:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.DEFAULT);
						break;
					case 1:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES1A);
						break;
					case 2:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES1B);
						break;
					case 3:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.NO);
						break;
					case 4:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.NO);
						break;
					case 5:
                        theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.YES2);
						break;
					}
				}
			}
		}
		else if (usingEventObject)
		{
            theNightEventManager.HandleReward(currentNightEventObject, NIGHTREWARDID.DEFAULT);
		}
		Color endColour = Color.clear;
		bodyText.color = endColour;
		rewardIcon.color = endColour;
		// Banner strings are shown centred at size 28; all other texts use the normal top-left
		// size 15 layout.
		if (showWinter && (newText == "寒冬来临" || newText == "寒冬结束"))
		{
			bodyText.alignment = TextAnchor.MiddleCenter;
			bodyText.fontSize = 28;
		}
		else
		{
			bodyText.alignment = TextAnchor.UpperLeft;
			bodyText.fontSize = 15;
		}
		bodyText.text = newText;
		conButton.gameObject.SetActive(value: false);
		posButton.gameObject.SetActive(value: false);
		negButton.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(0.8f);
		if (!dontUseObjectInfo)
		{
			if (currentNightEventObject.theTexts.Length > 1 && usingEventObject)
			{
				for (int i = 0; i < currentNightEventObject.theTexts.Length; i++)
				{
					if (extraStories[i] == bodyText.text && extraStories[i] != "寒冬来临" && extraStories[i] != "寒冬结束")
					{
						switch (i)
						{
						case 0:
                            SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
							break;
						case 1:
                            SortAndResizeIcons(NIGHTREWARDID.YES1A);
							break;
						case 2:
                            SortAndResizeIcons(NIGHTREWARDID.YES1B);
							break;
						case 3:
                            SortAndResizeIcons(NIGHTREWARDID.NO);
							break;
						case 4:
                            SortAndResizeIcons(NIGHTREWARDID.NO);
							break;
						case 5:
                            SortAndResizeIcons(NIGHTREWARDID.YES2);
							break;
						}
					}
				}
			}
			else if(usingEventObject)
			{
                SortAndResizeIcons(NIGHTREWARDID.DEFAULT);
			}
		}
		// A banner never shows reward icons.
		if (showWinter && (newText == "寒冬来临" || newText == "寒冬结束"))
		{
			for (int i = 0; i < rewardIcons.Length; i++)
			{
				rewardIcons[i].gameObject.SetActive(value: false);
			}
		}
		float t2;
		for (t2 = 0f; t2 < 1.6f; t2 += Time.deltaTime)
		{
			Color col = Color.Lerp(bodyText.color, Color.white, t2);
			bodyText.color = col;
			for (int i = 0; i < rewardIcons.Length; i++)
			{
				if (rewardIcons[i].gameObject.activeInHierarchy)
				{
					rewardIcons[i].color = col;
				}
			}
			yield return null;
		}
		conButton.gameObject.SetActive(!choiceActive);
		posButton.gameObject.SetActive(choiceActive);
		negButton.gameObject.SetActive(choiceActive);
	}

	/// <summary>
	/// Returns a random tip. Range(0, 28) gives 0 to 27, and the values with no case keep the
	/// default tip set first.
	/// </summary>
	private string GetTip()
	{
		string result = "一定要记得寻找收容所，特别是在寒冬的季节。";
		switch (UnityEngine.Random.Range(0, 28))
		{
		case 0:
			result = "如果清洁值良好，人们会对你更为慷慨。";
			break;
		case 1:
			result = "在酒吧或图书馆里等雨停。";
			break;
		case 2:
			result = "每幢大楼都试着进去过了吗?";
			break;
		case 3:
			result = "酒吧是提升幸福值的好办法，但千万别染上酒瘾……";
			break;
		case 4:
			result = "夜间事件的出现取决于你的游戏过程，会有各种各样的事情发生。甚至还能交上些朋友……";
			break;
		case 5:
			result = "在图书馆学习会增加找工作的成功几率。";
			break;
		case 6:
			result = "保持良好的清洁值会增加找工作的成功几率。";
			break;
		case 7:
			result = "重复进行某些活动可以获得天赋。基本上所有东西都有与之对应的天赋。";
			break;
		case 8:
			result = "吃了不干净的食物或者晚上淋雨会使你得病。";
			break;
		case 9:
			result = "有些商品可以给你提供些赚取现金的方法。";
			break;
		case 10:
			result = "步行会稍稍加快降低饥饿值。";
			break;
		case 11:
			result = "在外面淋雨会让你感到痛苦，但清洁值不会因此而下降。";
			break;
		case 12:
			result = "有试过去找份工作吗?";
			break;
		case 13:
			result = "清洁值、知识水平和特定物品会帮助你找到工作。";
			break;
		case 14:
			result = "快天黑的时候尽量在离收容所近的区域内活动……";
			break;
		case 15:
			result = "深夜在街上活动会有危险，但也会遇到些特殊的夜间事件";
			break;
		case 16:
			result = "夜间事件是随机出现的，会随着处境和自身属性而改变……";
			break;
		case 17:
			result = "每过3天就会进入冬季，冬季会持续2天。要做好准备。";
			break;
		case 18:
			result = "记住，如果幸福值归零，一切就全完了。";
			break;
		case 19:
			result = "商店和一些大楼每天都会出现新物品。";
			break;
		case 21:
			result = "乞讨时要是发现身边有警员一定要当心，他们可能会使用暴力将你逮捕。";
			break;
		case 22:
			result = "进入商店偷窃有很大风险。不过要是在你落魄的时候就……";
			break;
		case 23:
			result = "如果被逮捕，会在监狱里待一夜，虽然饥饿值和清洁值会加满，\n但也会损失一件物品和大量幸福值。";
			break;
		case 24:
			result = "所有街道都是以众筹的赞助者的名字命名的。";
			break;
		case 25:
			result = "去房地产大厦租一套房子。";
			break;
		case 26:
			result = "每个城市都不尽相同，如果不喜欢你所在的城市，可以继续走下去，创造一个新的城市。";
			break;
		}
		return result;
	}

	/// <summary>
	/// Resets transitionObject to the origin, waits 0.7 seconds and slides it to y -65 over one
	/// second. After another second it lerps toward y -1200 with t growing by 0.00128 per second,
	/// which would need about 780 seconds to finish; fadeColour stops and restarts this coroutine
	/// by name on each fade-in.
	/// </summary>
	private IEnumerator DoTransitionFade()
	{
		transitionObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		Vector3 startPos = transitionObject.transform.localPosition;
		Vector3 endPos = new Vector3(0f, -65f, 0f);
		yield return new WaitForSeconds(0.7f);
		float t;
		for (t = 0f; t < 1f; t += Time.deltaTime * 1f)
		{
			transitionObject.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		endPos = new Vector3(0f, -1200f, 0f);
		startPos = transitionObject.transform.localPosition;
		for (t = 0f; t < 1f; t += Time.deltaTime * 0.00128f)
		{
			transitionObject.transform.localPosition = Vector3.Lerp(transitionObject.transform.localPosition, endPos, t);
			yield return null;
		}
	}

	/// <summary>
	/// Labels for currentEvent. Of these, the class references EVENT_NOTHING, EVENT_DOG,
	/// EVENT_DOG_BAD and EVENT_DRUGS.
	/// </summary>
	private enum eventType
	{
		EVENT_MUG = 0,
		EVENT_DOG = 1,
		EVENT_ANGRY_TRAMP = 2,
		EVENT_NOTHING = 3,
		EVENT_NOTHING2 = 4,
		EVENT_NOTHING3 = 5,
		EVENT_COLD = 6,
		EVENT_SAD = 7,
		EVENT_WET = 8,
		EVENT_KIND_PERSON_MONEY = 9,
		EVENT_KIND_PERSON_FOOD = 10,
		EVENT_CRUELGANG = 11,
		EVENT_HUNGRY = 12,
		EVENT_HOPE = 13,
		EVENT_NEEDY_TRAMP = 14,
		EVENT_HAPPY = 15,
		EVENT_VIOLENCE = 16,
		EVENT_FEAR = 17,
		EVENT_DOG_BAD = 18,
		EVENT_DRUGS = 19
	}
}

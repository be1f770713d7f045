/*
 * Runs a camp panel that slides in from the side of the screen. It works out from Maggie's and
 * Joe's street states who is at the camp, and shows the talk, trade and steal controls that fit
 * that mode, the player's reputation and the relationships. Activate runs Setup, makes the park
 * map's camp canvas group accept input and starts movePanels, which in turn starts ShowSpeech.
 * leaveButton undoes this: movePanelsBack slides the panel out while shopFade hides the parent
 * canvas group and clears isShowing. One trade offer is rolled by CreateTrade and kept in
 * currentTradeDetails, and isDone blocks a second steal.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CampMenu : MonoBehaviour
{
	private enum CampModes
	{
		EMPTY,
		MAGGIE_ALONE,
		JOE_ALONE,
		BOTH
	}

	/// <summary>
	/// Written only by Setup. ShowSpeech and TalkButton read it later, so they act on the mode from
	/// the most recent Setup call.
	/// </summary>
	private CampModes currentMode;

	/// <summary>
	/// Becomes true in Activate. It becomes false when shopFade finishes or when the component is
	/// disabled while showing.
	/// </summary>
	public static bool isShowing;
	public RectTransform thePanel;
	public Image theBackgroundRenderer;
	private static bool firstShown;
	public GameObject theRestButton;
	public GameObject theStealButton;
	public GameObject theTalkButton;
	public GameObject theTradeButton;
	public GameObject joeSpeechObject;
	public GameObject maggieSpeechObject;
	public Image JoeImage;
	public Image MaggieImage;
	public Image tentImage;
	public Image repBarImage;
	public Text repBarText;
	public static CampMenu instance;
	public Text descText;
	private Text restText;
	/// <summary>
	/// A steal or a talk sets this. Once it is true, Setup no longer offers the steal button and
	/// StealButton only refreshes the menu. Nothing in this class sets it back to false.
	/// </summary>
	public bool isDone;
	/// <summary>
	/// A struct, so an untouched value has getItem at its default; Setup treats ITEM_TYPES.TRASH (0) as
	/// "no trade rolled yet".
	/// </summary>
	private TradeDetails currentTradeDetails;
	public BoxCollider repBarCollider;
	public BuildingTextScript maggieBuildingText;
	public BuildingTextScript joeBuildingText;

	private void Awake()
	{
		CampMenu.instance = this;
	}

	/// <summary>
	/// Treats reputation as a 0 to 100 value. For example, 45.7 is shown as "45" because the int
	/// cast truncates, and it fills the bar to 0.457.
	/// </summary>
	public void UpdateRepBar()
	{
		this.repBarText.text = ((int)Tramp.theTramp.homelessReputation).ToString();
		this.repBarImage.fillAmount = Tramp.theTramp.homelessReputation / 100f;
	}

	/// <summary>
	/// Rolls a trade if none exists yet, then refreshes the bar and picks the mode. If both
	/// characters are NOT_IN_STREET the mode is BOTH, if only one is it is that character alone,
	/// and otherwise it is EMPTY. Every button and portrait is switched off first, so each case
	/// only turns on what it shows. The rest button stays off in every mode.
	/// </summary>
	public void Setup()
	{
		this.currentMode = CampModes.BOTH;
		if (currentTradeDetails.getItem == ITEM_TYPES.TRASH)
		{
			this.CreateTrade();
		}
		this.repBarText.text = ((int)Tramp.theTramp.homelessReputation).ToString();
		this.repBarImage.fillAmount = Tramp.theTramp.homelessReputation / 100f;
		if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).currentState == HOMELESS_STATES.NOT_IN_STREET && HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).currentState == HOMELESS_STATES.NOT_IN_STREET)
		{
			this.currentMode = CampModes.BOTH;
		}
		else if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).currentState == HOMELESS_STATES.NOT_IN_STREET)
		{
			this.currentMode = CampModes.MAGGIE_ALONE;
		}
		else if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).currentState == HOMELESS_STATES.NOT_IN_STREET)
		{
			this.currentMode = CampModes.JOE_ALONE;
		}
		else
		{
			this.currentMode = CampModes.EMPTY;
		}
		this.theTalkButton.SetActive(false);
		this.theTradeButton.SetActive(false);
		this.theStealButton.SetActive(false);
		this.MaggieImage.gameObject.SetActive(false);
		this.JoeImage.gameObject.SetActive(false);
		this.theRestButton.SetActive(false);
		switch (this.currentMode)
		{
		// The steal button is offered only when nobody is at the camp and no steal or talk has
		// happened yet.
		case CampModes.EMPTY:
			this.theTalkButton.SetActive(false);
			this.theTradeButton.SetActive(false);
			if (!this.isDone)
			{
				this.theStealButton.SetActive(true);
			}
			else
			{
				this.theStealButton.SetActive(false);
			}
			this.MaggieImage.gameObject.SetActive(false);
			this.JoeImage.gameObject.SetActive(false);
			this.descText.text = "这里没有人……";
			break;
		// Talk appears once the relationship ranks above STRANGER in enum order. Trade needs
		// reputation of at least TradeReputationRequirement, lowered by 10 with the
		// DYSFUNCTIONAL_PAST malady, and a relationship that is neither HATED nor STRANGER. For
		// example, if the requirement were 50, a reputation of 40 would be enough with the malady.
		case CampModes.JOE_ALONE:
			if (StoryManager.instance.joeRelationshipStatus > RelationshipStatus.STRANGER)
			{
				this.theTalkButton.SetActive(true);
			}
			int reputationOffset = 0;
			if (MaladyManager.instance.HasMalady(MaladyTypes.DYSFUNCTIONAL_PAST))
			{
				reputationOffset = -10;
			}
			if (Tramp.theTramp.homelessReputation >= HomelessManager.TradeReputationRequirement + reputationOffset && StoryManager.instance.joeRelationshipStatus != RelationshipStatus.HATED && StoryManager.instance.joeRelationshipStatus != RelationshipStatus.STRANGER)
			{
				this.theTradeButton.SetActive(true);
			}
			this.theStealButton.SetActive(false);
			this.MaggieImage.gameObject.SetActive(false);
			this.JoeImage.gameObject.SetActive(true);
			this.descText.text = "帐篷旁边有人……";
			break;
		// When Maggie is present, alone or with Joe, only talking can be offered: trade and steal
		// stay hidden.
		case CampModes.MAGGIE_ALONE:
			if (StoryManager.instance.maggieRelationshipStatus > RelationshipStatus.STRANGER)
			{
				this.theTalkButton.SetActive(true);
			}
			this.theTradeButton.SetActive(false);
			this.theStealButton.SetActive(false);
			this.MaggieImage.gameObject.SetActive(true);
			this.JoeImage.gameObject.SetActive(false);
			this.descText.text = "帐篷旁边有人……";
			break;
		case CampModes.BOTH:
			if (StoryManager.instance.maggieRelationshipStatus > RelationshipStatus.STRANGER || StoryManager.instance.joeRelationshipStatus > RelationshipStatus.STRANGER)
			{
				this.theTalkButton.SetActive(true);
			}
			this.theTradeButton.SetActive(false);
			this.theStealButton.SetActive(false);
			this.MaggieImage.gameObject.SetActive(true);
			this.JoeImage.gameObject.SetActive(true);
			this.descText.text = "这里已经住人了……";
			break;
		}
	}

	/// <summary>
	/// Offers food in exchange for one beer. Random.Range with ints excludes its maximum, so the
	/// count starts at 1 to 3. It is re-rolled to 2 to 3 when the food is worth less than the beer,
	/// then the CONNECTED perk adds one. For example, cheap food rolled at 2 becomes 3 with the
	/// perk.
	/// </summary>
	public void CreateTrade()
	{
		this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomFoodReward();
		this.currentTradeDetails.giveItem = ITEM_TYPES.BEER;
		this.currentTradeDetails.giveItemCount = 1;
		this.currentTradeDetails.getItemCount = UnityEngine.Random.Range(1, 4);
		if (InventoryManager.instance.GetPriceForItem(this.currentTradeDetails.getItem) < InventoryManager.instance.GetPriceForItem(this.currentTradeDetails.giveItem))
		{
			this.currentTradeDetails.getItemCount = UnityEngine.Random.Range(2, 4);
		}
		if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONNECTED))
		{
			this.currentTradeDetails.getItemCount = this.currentTradeDetails.getItemCount + 1;
		}
	}

	/// <summary>
	/// Waits one second after the slide starts, then reads the current mode and shows the present
	/// characters' speech bubbles. When both are there, Joe speaks first and Maggie 1.6 s later.
	/// EMPTY shows no bubble.
	/// </summary>
	private IEnumerator ShowSpeech()
	{
		yield return new WaitForSeconds(1f);
		CampModes mode = this.currentMode;
		if (mode == CampModes.BOTH)
		{
			this.joeSpeechObject.SetActive(true);
			yield return new WaitForSeconds(1.6f);
			this.maggieSpeechObject.SetActive(true);
		}
		else if (mode == CampModes.MAGGIE_ALONE)
		{
			this.maggieSpeechObject.SetActive(true);
		}
		else if (mode == CampModes.JOE_ALONE)
		{
			this.joeSpeechObject.SetActive(true);
		}
		yield break;
	}

	/// <summary>
	/// Stops every coroutine on this component, including speech and fade, before sliding the panel
	/// out. Unlike leaveButton, it leaves the canvas group visible and interactive.
	/// </summary>
	public void RestButton()
	{
		MusicManager.theMusicManager.Click();
		this.StopAllCoroutines();
		this.StartCoroutine("movePanelsBack");
	}

	/// <summary>
	/// With both characters present, the conversation is always started with Maggie.
	/// </summary>
	public void TalkButton()
	{
		if (this.currentMode == CampModes.MAGGIE_ALONE)
		{
			TalkManager.instance.InitiateTalk(TalkZoomTypes.CAMP, TRAMP_TYPES.MAGGIE, CONVERSATION_TYPES.PARK);
		}
		else if (this.currentMode == CampModes.JOE_ALONE)
		{
			TalkManager.instance.InitiateTalk(TalkZoomTypes.CAMP, TRAMP_TYPES.JOE, CONVERSATION_TYPES.PARK);
		}
		else if (this.currentMode == CampModes.BOTH)
		{
			TalkManager.instance.InitiateTalk(TalkZoomTypes.CAMP, TRAMP_TYPES.MAGGIE, CONVERSATION_TYPES.PARK);
		}
		this.isDone = true;
	}

	/// <summary>
	/// The first steal costs 5 reputation and raises the camp steal count. Random.value above 0.4
	/// (roughly 60% of the time) adds one random food item and shows a success popup; otherwise a
	/// failure popup appears. Setup and UpdateRepBar then run again, so the steal button disappears
	/// and the bar shows the loss.
	/// </summary>
	public void StealButton()
	{
		if (!this.isDone)
		{
			this.isDone = true;
			Tramp.theTramp.changeReputation(-5f);
			GameManager.theGameManager.IncreaseCampStealCount(0);
			if (UnityEngine.Random.value > 0.4f)
			{
				ITEM_TYPES randomFoodReward = InventoryManager.instance.GetRandomFoodReward();
				InventoryManager.instance.AddItemToInventory(randomFoodReward, 1);
				string message = string.Concat(new string[]
				{
					"你小心翼翼地在营地里翻找着有用的东西……\n\n这是个",
					InventoryManager.instance.GetItemName(randomFoodReward),
					"!\n\n在街上偷别人东西……这可不太好。"
				});
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CAMP_STEAL, message, InventoryManager.instance.GetSpriteForItem(randomFoodReward), PERK_TYPES.BEGGING, 0f);
			}
			else
			{
				string message = "你在帐篷和营地里到处翻找……\n\n可什么也没有找到。\n\n这种行为严重影响了你的名声。";
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CAMP_STEAL_FAIL, message, null, PERK_TYPES.BEGGING, 0f);
			}
		}
		this.Setup();
		this.UpdateRepBar();
	}

	/// <summary>
	/// Opens the trade menu with the stored offer, unless it is already showing. The offer is not
	/// re-rolled here.
	/// </summary>
	public void TradeButton()
	{
		if (!TradeMenu.isShowing)
		{
			TradeMenu.instance.Setup(this.currentTradeDetails.giveItem, this.currentTradeDetails.getItem, this.currentTradeDetails.giveItemCount, this.currentTradeDetails.getItemCount);
		}
	}

	/// <summary>
	/// Stops this menu's coroutines and the park map's, disables the bar's collider, closes an open
	/// trade menu and makes the camp group ignore input. The slide-out and the fade then run side
	/// by side.
	/// </summary>
	public void leaveButton()
	{
		MusicManager.theMusicManager.Click();
		this.StopAllCoroutines();
		ParkMapManager.instance.StopAllCoroutines();
		this.repBarCollider.enabled = false;
		if (TradeMenu.isShowing)
		{
			TradeMenu.instance.Close();
		}
		ParkMapManager.instance.campCanvasGroup.interactable = false;
		ParkMapManager.instance.campCanvasGroup.blocksRaycasts = false;
		this.StartCoroutine("movePanelsBack");
		this.StartCoroutine("shopFade");
	}

	/// <summary>
	/// Stops a running slide-out first so the two slides don't fight. Each frame lerps from the
	/// current x toward -220 by a growing t, which makes the motion ease out. t reaches 1 after
	/// about 1.5 s.
	/// </summary>
	private IEnumerator movePanels()
	{
		this.StopCoroutine("movePanelsBack");
		this.StartCoroutine("ShowSpeech");
		float t = 0f;
		while (t < 1f)
		{
			float panelX = this.thePanel.localPosition.x;
			panelX = Mathf.Lerp(panelX, -220f, t);
			this.thePanel.localPosition = new Vector3(panelX, this.thePanel.localPosition.y, this.thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime / 1.5f;
		}
		yield break;
	}

	/// <summary>
	/// Reasserts the static instance. Setup must run before movePanels so that the buttons, and the
	/// mode ShowSpeech reads, are right as the panel appears.
	/// </summary>
	public void Activate()
	{
		CampMenu.instance = this;
		this.Setup();
		ParkMapManager.instance.campCanvasGroup.interactable = true;
		ParkMapManager.instance.campCanvasGroup.blocksRaycasts = true;
		this.repBarCollider.enabled = true;
		CampMenu.isShowing = true;
		this.StopAllCoroutines();
		this.StartCoroutine("movePanels");
	}

	/// <summary>
	/// These start a slide without stopping other coroutines. Each slide stops the opposite one
	/// itself.
	/// </summary>
	public void DoPanelMoveBack()
	{
		this.StartCoroutine("movePanelsBack");
	}

	public void DoPanelMoveIn()
	{
		this.StartCoroutine("movePanels");
	}

	/// <summary>
	/// Hides the tooltip, then eases toward -550 over about 1.5 s. Once t passes 0.125 (about 0.19
	/// s in), TurnDayTime(true) is called on every remaining frame.
	/// </summary>
	private IEnumerator movePanelsBack()
	{
		this.StopCoroutine("movePanels");
		Tooltip.theTooltip.Hide();
		float t = 0f;
		while (t < 1f)
		{
			float panelX = this.thePanel.localPosition.x;
			panelX = Mathf.Lerp(panelX, -550f, t);
			this.thePanel.localPosition = new Vector3(panelX, this.thePanel.localPosition.y, this.thePanel.localPosition.z);
			if (t > 0.125f)
			{
				TimeManager.theTimeManager.TurnDayTime(true);
			}
			yield return null;
			t += Time.deltaTime / 1.5f;
		}
		yield break;
	}

	/// <summary>
	/// Needs a CanvasGroup on the parent. t grows by 0.45 per second, so the fade lasts about 2.2
	/// s. At the end, alpha is forced to 0 before input is disabled and isShowing is cleared.
	/// </summary>
	private IEnumerator shopFade()
	{
		CanvasGroup theGroup = base.transform.parent.GetComponent<CanvasGroup>();
		float t = 0f;
		while (t < 1f)
		{
			theGroup.alpha = Mathf.Lerp(theGroup.alpha, 0f, t);
			yield return null;
			t += Time.deltaTime * 0.45f;
		}
		theGroup.alpha = 0f;
		CampMenu.isShowing = false;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
		yield break;
	}

	/// <summary>
	/// Clears isShowing so that a menu disabled while on screen is not still reported as showing.
	/// </summary>
	private void OnDisable()
	{
		if (!CampMenu.isShowing)
		{
			return;
		}
		CampMenu.isShowing = false;
	}
}

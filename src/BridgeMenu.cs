/*
 * Drives the bridge menu on the park map. Activate turns on input for the park map's bridge canvas
 * group and slides the panel in. Setup picks which rest, trade and talk buttons to show from
 * reputation, season and Bill's relationship status. One trade offer lives in currentTradeDetails:
 * CreateNewTrade fills it by random rolls and TradeButton passes it to TradeMenu. leaveButton
 * slides the panel out and fades the parent canvas group, and the slide coroutines are started by
 * name so each can stop the other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BridgeMenu : MonoBehaviour
{
	/// <summary>
	/// Set by Activate; cleared by OnDisable or at the end of shopFade.
	/// </summary>
	public static bool isShowing;
	public RectTransform thePanel;
	public Text menuText;
	public Image theBackgroundRenderer;
	public BuildingTextScript billBuildingText;
	public GameObject theRestButton;
	public GameObject theTalkButton;
	public GameObject theTradeButton;
	public static BridgeMenu instance;
	/// <summary>
	/// TradeDetails is a struct, since its members are written right after default(...). The offer
	/// therefore persists between visits until CreateNewTrade replaces it.
	/// </summary>
	private TradeDetails currentTradeDetails;
	public BoxCollider repBarCollider;
	public GameObject billObject;
	public GameObject speechObject;
	public GameObject billSpeechObject;
	/// <summary>
	/// Read later by movePanels and TalkButton, so it keeps the value Setup last gave it.
	/// </summary>
	private bool billIsHere;
	public Image repBarImage;
	public Text repBarText;


	private void Awake()
	{
		instance = this;
	}

	public void Setup()
	{
		// A fresh component holds a zeroed offer with getItemCount 0, so the first Setup builds
		// one. Later calls reuse it.
		if (this.currentTradeDetails.getItemCount == 0)
		{
			this.CreateNewTrade();
		}

		// With the malady and positive reputation, every threshold below drops by 20. A
		// requirement of 50 becomes 30.
		int reputationOffset = 0;
		if (MaladyManager.instance.HasMalady(MaladyTypes.DYSFUNCTIONAL_PAST) &&
		    Tramp.theTramp.homelessReputation > 0f)
		{
			reputationOffset = -20;
		}

		// Resting is only offered in winter and at or above the adjusted rest threshold.
		if (!GameManager.theGameManager.isWinter ||
		    Tramp.theTramp.homelessReputation < HomelessManager.RestReputationRequirement + reputationOffset)
		{
			this.theRestButton.SetActive(false);
		}
		else
		{
			this.theRestButton.SetActive(true);
		}

		if (Tramp.theTramp.homelessReputation < HomelessManager.TradeReputationRequirement + reputationOffset)
		{
			this.theTradeButton.SetActive(false);
		}
		else
		{
			this.theTradeButton.SetActive(true);
		}

		if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.BILL).currentState == HOMELESS_STATES.NOT_IN_STREET)
		{
			this.billIsHere = true;
		}
		else
		{
			this.billIsHere = false;
		}

		this.billIsHere = true;
		if (!this.billIsHere)
		{
			this.billObject.SetActive(false);
			this.theTalkButton.SetActive(false);
		}
		else
		{
			this.billObject.SetActive(true);
			if (StoryManager.instance.billRelationshipStatus != RelationshipStatus.HATED)
			{
				this.theTalkButton.SetActive(true);
			}
		}

		// Uses the same adjusted trade threshold as the trade button, so the text matches whether
		// trading is available.
		if (Tramp.theTramp.homelessReputation < HomelessManager.TradeReputationRequirement + reputationOffset)
		{
			this.menuText.text = "这儿已经有人了。\n\n可能我的名声要是再好点儿的话就能和他们一起了……";
		}
		else
		{
			this.menuText.text = "这儿还有其他人……";
		}

		// Reputation is shown as a truncated integer and as a 0–100 scale fill. For example, 45.9
		// shows "45" and fills 0.459.
		this.repBarText.text = ((int) Tramp.theTramp.homelessReputation).ToString();
		this.repBarImage.fillAmount = Tramp.theTramp.homelessReputation / 100f;
	}

	public void UpdateRepBar()
	{
		this.repBarText.text = ((int) Tramp.theTramp.homelessReputation).ToString();
		this.repBarImage.fillAmount = Tramp.theTramp.homelessReputation / 100f;
	}

	public void CreateNewTrade()
	{
		// Starting with beer on both sides makes the loop condition true, so at least one roll
		// always happens.
		this.currentTradeDetails = default(TradeDetails);
		this.currentTradeDetails.getItem = ITEM_TYPES.BEER;
		this.currentTradeDetails.giveItem = ITEM_TYPES.BEER;
		this.currentTradeDetails.getItemCount = 1;
		this.currentTradeDetails.giveItemCount = 1;
		int attempts = 0;
		while (this.currentTradeDetails.giveItem == this.currentTradeDetails.getItem)
		{
			attempts++;
			// Integer Range excludes the max, so this yields 1–9. Cases 1–4 each have a 1/9 chance
			// and the default takes 5/9.
			switch (Random.Range(1, 10))
			{
				case 1:
					this.currentTradeDetails.giveItem = ITEM_TYPES.CIGARETTES;
					this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomFoodReward();
					this.currentTradeDetails.getItemCount = Random.Range(1, 4);
					break;
				case 2:
					this.currentTradeDetails.giveItem = ITEM_TYPES.BEER;
					this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomFoodReward();
					this.currentTradeDetails.getItemCount = Random.Range(1, 4);
					break;
				case 3:
					this.currentTradeDetails.giveItem = InventoryManager.instance.GetRandomUseItemFromInventory();
					this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomClothingReward();
					this.currentTradeDetails.giveItemCount = Random.Range(3, 5);
					this.currentTradeDetails.getItemCount = 1;
					break;
				case 4:
					this.currentTradeDetails.giveItem = InventoryManager.instance.GetRandomUseItemFromInventory();
					if (this.currentTradeDetails.giveItem == ITEM_TYPES.TRASH)
					{
						// Restarting returns the result of a whole new call, which also resets
						// attempts to zero.
						this.CreateNewTrade();
						return;
					}

					this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomClothingReward();
					this.currentTradeDetails.giveItemCount = Random.Range(2, 5);
					this.currentTradeDetails.getItemCount = Random.Range(1, 4);
					if (this.currentTradeDetails.giveItem == ITEM_TYPES.TRASH ||
					    this.currentTradeDetails.giveItem == ITEM_TYPES.BEER ||
					    this.currentTradeDetails.getItem == ITEM_TYPES.BEER)
					{
						this.CreateNewTrade();
						return;
					}

					break;
				default:
					// Gives a permanent inventory item for one clothing reward. The counts stay at
					// the 1 set above unless a later bonus raises them.
					this.currentTradeDetails.giveItem = InventoryManager.instance.GetRandomPermItemFromInventory();
					this.currentTradeDetails.getItem = InventoryManager.instance.GetRandomClothingReward();
					if (this.currentTradeDetails.giveItem == ITEM_TYPES.BEER ||
					    this.currentTradeDetails.getItem == ITEM_TYPES.BEER)
					{
						this.CreateNewTrade();
						return;
					}

					break;
			}

			// Holding a radio overrides whatever give item was rolled, making the offer one radio.
			// Cheap, non-permanent rewards priced under 7 get one extra unit.
			if (InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO) > 0)
			{
				this.currentTradeDetails.giveItem = ITEM_TYPES.RADIO;
				this.currentTradeDetails.giveItemCount = 1;
				if (InventoryManager.instance.GetPriceForItem(this.currentTradeDetails.getItem) < 7f &&
				    !InventoryManager.instance.IsItemPermanent(this.currentTradeDetails.getItem))
				{
					this.currentTradeDetails.getItemCount++;
				}
			}

			// With the CONNECTED perk, Range(0,10) < 7 gives a 70% chance of one extra unit.
			if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONNECTED) && Random.Range(0, 10) < 7)
			{
				this.currentTradeDetails.getItemCount++;
			}

			// When the reward is worth less than what is given, the player gets one more. Example:
			// case 1 rolls 2 food, the radio bonus makes 3, the perk makes 4 and a cheaper reward
			// makes 5.
			if (InventoryManager.instance.GetPriceForItem(this.currentTradeDetails.getItem) <
			    InventoryManager.instance.GetPriceForItem(this.currentTradeDetails.giveItem))
			{
				this.currentTradeDetails.getItemCount++;
			}

			// After more than ten passes the give side is forced to cigarettes. That ends the loop
			// unless the reward is also cigarettes.
			if (this.currentTradeDetails.giveItem == this.currentTradeDetails.getItem && attempts > 10)
			{
				this.currentTradeDetails.giveItem = ITEM_TYPES.CIGARETTES;
			}
		}
	}

	public void RestButton()
	{
		MusicManager.theMusicManager.Click();
		// Stops any running slide or fade first, so only the slide-out runs.
		StopAllCoroutines();
		StartCoroutine("movePanelsBack");
	}

	public void WarmUp()
	{
		Tramp.theTramp.SetWarmed();
	}

	public void TalkButton()
	{
		TalkManager.instance.InitiateTalk(TalkZoomTypes.BRIDGE, TRAMP_TYPES.BILL, CONVERSATION_TYPES.PARK);
		if (this.billIsHere)
		{
			string line = "嗯?你是谁?";
			RelationshipStatus relationshipStatus = StoryManager.instance.billRelationshipStatus;
			if (relationshipStatus != RelationshipStatus.HATED)
			{
				switch (relationshipStatus)
				{
					case RelationshipStatus.LIKED:
					case RelationshipStatus.TRUSTED:
						if (GameManager.theGameManager.timesHelpedOtherHomeless >=
						    GameManager.HelpingHomelessThreshold)
						{
							line = "哎，我可以教教你该怎样“保证自己的安全”。";
						}
						else
						{
							switch (Random.Range(0, 3))
							{
								case 1:
									line = "大街上实在是容不下我。";
									break;
								case 2:
									line = "等我心情好的时候……我可以教你点东西。";
									break;
								default:
									line = "希望这儿的人会友善一点……";
									break;
							}
						}

						break;
				}
			}
			else
			{
				line = "你不是我的朋友。";
			}
		}
	}

	public void TradeButton()
	{
		if (!TradeMenu.isShowing)
		{
			// The radio override is applied again at open time, but only the give side changes.
			// The reward count keeps whatever bonuses it got at generation.
			if (InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO) > 0)
			{
				this.currentTradeDetails.giveItem = ITEM_TYPES.RADIO;
				this.currentTradeDetails.giveItemCount = 1;
			}

			TradeMenu.instance.Setup(this.currentTradeDetails.giveItem, this.currentTradeDetails.getItem,
				this.currentTradeDetails.giveItemCount, this.currentTradeDetails.getItemCount);
		}
	}

	public void leaveButton()
	{
		MusicManager.theMusicManager.Click();
		// Stops the map manager's coroutines too, so none of its running animations continue while
		// the bridge closes.
		ParkMapManager.instance.StopAllCoroutines();
		StopAllCoroutines();
		this.repBarCollider.enabled = false;
		if (TradeMenu.isShowing)
		{
			TradeMenu.instance.Close();
		}

		// Input is cut at once, before the slide and fade finish, so the closing menu can't be
		// clicked.
		ParkMapManager.instance.bridgeCanvasGroup.interactable = false;
		ParkMapManager.instance.bridgeCanvasGroup.blocksRaycasts = false;
		StartCoroutine("movePanelsBack");
		StartCoroutine("shopFade");
	}

	public void DoPanelMoveBack()
	{
		StartCoroutine("movePanelsBack");
	}

	public void DoPanelMoveIn()
	{
		StartCoroutine("movePanels");
	}

	public void Activate()
	{
		instance = this;
		ParkMapManager.instance.bridgeCanvasGroup.interactable = true;
		ParkMapManager.instance.bridgeCanvasGroup.blocksRaycasts = true;
		this.repBarCollider.enabled = true;
		isShowing = true;
		// This also cancels a pending shopFade from an earlier leave, which would otherwise set
		// isShowing false and disable input after reopening.
		StopAllCoroutines();
		StartCoroutine("movePanels");
	}

	private void OnDisable()
	{
		if (!isShowing)
		{
			return;
		}

		isShowing = false;
	}

	private IEnumerator movePanels()
	{
		float i = 0f;
		// The name-based stop works because both slides are started by string.
		StopCoroutine("movePanelsBack");
		while (i < 1f)
		{
			float pos = this.thePanel.localPosition.x;
			// Lerping from the current position with a growing t gives an ease-out. Each frame
			// covers a larger fraction of the remaining distance, reaching -220 within about 1.5
			// seconds.
			pos = Mathf.Lerp(pos, -220f, i);
			this.thePanel.localPosition = new Vector3(pos, this.thePanel.localPosition.y,
				this.thePanel.localPosition.z);
			i += Time.deltaTime / 1.5f;
			yield return null;
		}

		// Bill's bubble stays hidden while a talk is open, so it doesn't overlap the talk view.
		this.speechObject.SetActive(true);
		if (this.billIsHere && !TalkManager.isShowing)
		{
			this.billSpeechObject.SetActive(true);
		}

		yield break;
	}

	private IEnumerator movePanelsBack()
	{
		float i = 0f;
		StopCoroutine("movePanels");
		// The tooltip is hidden first so it can't remain over a panel that has moved off-screen.
		Tooltip.theTooltip.Hide();
		while (i < 1f)
		{
			float pos = this.thePanel.localPosition.x;
			pos = Mathf.Lerp(pos, -550f, i);
			this.thePanel.localPosition = new Vector3(pos, this.thePanel.localPosition.y,
				this.thePanel.localPosition.z);
			i += Time.deltaTime / 1.5f;
			yield return null;
		}

		// During a talk the speech object is left on and Bill's text isn't faded, so closing
		// doesn't cut the conversation UI.
		if (!TalkManager.isShowing)
		{
			this.speechObject.SetActive(false);
			this.billBuildingText.FadeOut();
		}

		yield break;
	}

	private IEnumerator shopFade()
	{
		// The short delay lets the slide-out start before the fade begins.
		yield return new WaitForSeconds(0.25f);
		ParkMapManager.instance.StopAllCoroutines();
		// The parent transform must carry a CanvasGroup, or the alpha writes below throw.
		CanvasGroup canvasGroup = base.transform.parent.GetComponent<CanvasGroup>();
		float i = 0f;
		while (i < 1f)
		{
			canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0f, i);
			// At 0.45 per second the loop runs about 2.2 seconds. The fixed zero afterwards covers
			// the last partial step.
			i += Time.deltaTime * 0.45f;
			yield return null;
		}

		canvasGroup.alpha = 0f;
		yield return new WaitForSeconds(0.15f);
		// isShowing is cleared only after the fade and a 0.15 s pause. Other code reading it sees
		// the menu as open until then.
		BridgeMenu.isShowing = false;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		yield break;
	}
}

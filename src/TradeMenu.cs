/*
 * A trade panel that swaps a set amount of one item for another through InventoryManager. Setup
 * saves the pair and amounts, builds the UI and opens the panel with a fade and a punch motion.
 * DoTrade moves the items, updates the bridge or camp reactions and rep bars, and then either
 * closes or rebuilds the UI. The static isShowing reports whether the panel is open, and tradeDone
 * blocks repeats after a trade with a permanent item.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TradeMenu : MonoBehaviour
{
	public static bool isShowing = false;

	public static TradeMenu instance;

	public CanvasGroup theCanvasGroup;

	public GameObject theButton;

	public GameObject giveItemCross;

	public BuildingTextScript bridgeSpeech;
	public BuildingTextScript campSpeech;

	public Text countTextGive;
	public Text countTextGet;


	ITEM_TYPES currentGiveItem;
	ITEM_TYPES currentGetItem;

	int currentGiveAmount = 1;
	int currentGetAmount = 1;

	public Image giveItemImage;
	public Image getItemImage;

	bool tradeDone;


	void Awake()
	{
		instance = this;
	}


	public void Setup(ITEM_TYPES giveItem, ITEM_TYPES getItem, int giveRequired = 1, int getGiven = 1)
	{
		currentGetItem = getItem;
		currentGiveItem = giveItem;

		currentGetAmount = getGiven;
		currentGiveAmount = giveRequired;

		// Permanent items are always traded one at a time, whatever amount the caller asked for.
		if(InventoryManager.instance.IsItemPermanent(currentGetItem))
		{
			currentGetAmount = 1;
		}

		if(InventoryManager.instance.IsItemPermanent(currentGiveItem))
		{
			currentGiveAmount = 1;
		}

		tradeDone = false;

		CreateUI();
		Open();
	}

	void CreateUI()
	{
		countTextGet.text = "x"+currentGetAmount;
		countTextGive.text = "x"+currentGiveAmount;

		// A count label is shown only for amounts of 2 or more, so a single item shows no "x1".
		if(currentGetAmount < 2)
		{
			countTextGet.gameObject.SetActive(false);
		}
		else
		{
			countTextGet.gameObject.SetActive(true);
		}

		if(currentGiveAmount < 2)
		{
			countTextGive.gameObject.SetActive(false);
		}
		else
		{
			countTextGive.gameObject.SetActive(true);
		}


		giveItemImage.sprite = InventoryManager.instance.GetSpriteForItem(currentGiveItem);
		getItemImage.sprite = InventoryManager.instance.GetSpriteForItem(currentGetItem);

		// If the player has fewer give items than needed, a cross shows and the trade button is
		// hidden. For example, needing 3 while holding 2 shows the cross.
		if(InventoryManager.instance.GetItemCount(currentGiveItem) < currentGiveAmount)
		{
			giveItemCross.SetActive(true);
			theButton.SetActive(false);
		}
		else
		{
			giveItemCross.SetActive(false);
			theButton.SetActive(true);
		}
	}

	public void DoTrade()
	{
		//only return if you already have it! don't block people without it!
		if (InventoryManager.instance.GetItemCount(currentGetItem) > 0) 
		{
			//more of a failsafe than anything
			if (InventoryManager.instance.IsItemPermanent (currentGetItem)) 
			{
				//don't immediately let them reset the repbar either by going straight back into it
				return;
			}
		}

		if (!tradeDone) 
		{
			if (currentGiveItem == ITEM_TYPES.BEER || currentGiveItem == ITEM_TYPES.CIGARETTES) 
			{
				// Trading beer or cigarettes lowers reputation by a random amount between 1 and 2.
				Tramp.theTramp.changeReputation (Random.Range (-1.0f, -2.0f));
			}

			InventoryManager.instance.RemoveItemFromInventory (currentGiveItem, currentGiveAmount);
			InventoryManager.instance.AddItemToInventory (currentGetItem, currentGetAmount);


			if (BridgeMenu.isShowing) 
			{
				bridgeSpeech.TradeReaction ();
			}
			if (CampMenu.isShowing) 
			{
				campSpeech.TradeReaction ();
			}


			if(SteamContoller.instance)
			{
				SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.TRADING);
			}


			// A trade with a permanent item on either side closes the panel and sets tradeDone, so
			// it can't run again until Setup. Other trades rebuild the UI, so counts and the cross
			// match the new inventory.
			if((InventoryManager.instance.IsItemPermanent(currentGiveItem)) 
				|| (InventoryManager.instance.IsItemPermanent (currentGetItem)))
			{
				Close();
				tradeDone = true;
			}
			else
			{
				CreateUI();
			}

			if(CampMenu.instance)
			{
				CampMenu.instance.UpdateRepBar();
			}
			if(BridgeMenu.instance)
			{
				BridgeMenu.instance.UpdateRepBar();

			}
		}
	}

	public void Close()
	{
		StopAllCoroutines();
		StartCoroutine("Fade", true);
	}
	
	void Open()
	{
		isShowing = true;
		// Stopping other coroutines before starting the fade keeps a fade-out from running against
		// it; iTween is stopped so punch motions don't stack.
		StopAllCoroutines();
		StartCoroutine("Fade", false);
		iTween.Stop(gameObject);
		iTween.PunchPosition(gameObject, new Vector3(0f, 1.85f, 0f), 1.2f);
	}

	IEnumerator Fade(bool fadeOut)
	{
		float targetAlpha = 1f;

		if(fadeOut)
		{
			// Input is cut and isShowing cleared at the start of the fade-out, so the fading panel
			// can't be clicked.
			theCanvasGroup.blocksRaycasts = false;
			theCanvasGroup.interactable = false;
			targetAlpha = 0f;
			isShowing = false;
		}
		else
		{
			theCanvasGroup.blocksRaycasts = true;
			theCanvasGroup.interactable = true;
		}
		
		float currentTime = 0f;
		
		while(currentTime < 1f)
		{
			// currentTime rises by deltaTime, so the fade lasts about one second, easing toward
			// the target alpha.
			theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, targetAlpha, currentTime);
			currentTime += Time.deltaTime;
			yield return null;
		}
		
	}
}

/*
 * Runs the recycling panel. Each time it is shown after the first, it works out a payout preview
 * for the carried trash from a per-item rate, perk bonuses and a bin-liner multiplier, and it
 * shows the sell button only when trash is held. buy recomputes the payout, pays it, consumes one
 * bin liner and all trash, and grants scavenging progress. The enter and leave sliding, the
 * CanvasGroup fade and the pause toggling follow the same pattern as the laundrette panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class TrashMenu : MonoBehaviour
{

	public static bool isShowing = false;
	public RectTransform thePanel;

	public Image theBackgroundRenderer;

	//Private or hidden
	private static bool firstShown = false;

	public float price = 5f;
	public GameObject theRestButton;
	public Text theText;

	/// <summary>
	/// Pay per trash item. OnEnable raises it to 0.08 with the TOTTER perk, and no code here lowers
	/// it again.
	/// </summary>
	private float scrapBaseValue = 0.07f;
	private float bonusAmount;
	

	void Start ()
	{
	
	}
	
	public void buy ()
	{
		MusicManager.theMusicManager.Click ();
		if (InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) > 0) {
			MusicManager.theMusicManager.RecycleSFX ();
			GameManager.theGameManager.scrapRecycleCount++;
			// Random.Range with ints excludes the maximum. With 40 items this is Range(8, 24),
			// giving 8 to 23 scavenging points.
			PerkManager.instance.IncreaseScavenging (Random.Range ((int)(InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) * 0.2f), (int)(InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) * 0.6f)));

			// SALVAGER only pays its happiness reward when the trash count exactly equals the
			// scrap maximum.
			if (InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) == InventoryManager.instance.GetScrapMax () && GameManager.theGameManager.HasPerk (GameManager.thePerks.SALVAGER)) {
				Tramp.theTramp.changeHappiness (2);
			}

			// With 40 items the base is 0.07 × 40 = 2.80. With RECYCLER the bonus count is 2, the
			// bonus is 0.20 × 2 = 0.40, and multiplying by 2 again gives 0.80, so the total is
			// 3.60.
			float scrapMoney = scrapBaseValue * InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH);
			float bonusAmount = 0f;
			if (GameManager.theGameManager.HasPerk (GameManager.thePerks.RECYCLER)) {
				float trashBonusCount = InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) / 20;
				bonusAmount = 0.20f * trashBonusCount;
			
				bonusAmount *= (int)trashBonusCount;
			}
		
			float money = scrapMoney + bonusAmount;
		
			// One bin liner is used up per sale and lifts the whole payout by 40%, e.g. 3.60
			// becomes 5.04.
			if (InventoryManager.instance.GetItemCount (ITEM_TYPES.BIN_LINERS) > 0) {

				InventoryManager.instance.RemoveItemFromInventory (ITEM_TYPES.BIN_LINERS, 1);
				money *= 1.4f;
			}

			// This is checked before the trash is removed below, so the full count is still
			// compared against the maximum.
			if (GameManager.theGameManager.HasPerk (GameManager.thePerks.HOARDER) && InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) == InventoryManager.instance.GetScrapMax ()) {
				money *= 1.2f;
			}

			Tramp.theTramp.giveCash (money);

		
			// Removes every trash item at once, then resets the Tramp's own trashCount to match.
			InventoryManager.instance.RemoveItemFromInventory (ITEM_TYPES.TRASH, InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH));

			Tramp.theTramp.trashCount = 0f;
			theText.text = "谢谢你尽你的一份力";
			theRestButton.SetActive (false);
		}
	}

	public void leaveButton ()
	{
		MusicManager.theMusicManager.Click ();
		MusicManager.theMusicManager.FadeAmbienceIn ();
		StopAllCoroutines ();
        
		Tramp.theTramp.DoZoom (false);
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
	}

	void OnEnable ()
	{
		// Same guard as the laundrette panel: the first enable, or one within 3 seconds of level
		// load, only records firstShown.
		if (Time.timeSinceLevelLoad < 3f | !firstShown) {
			firstShown = true;
			return;
		}
		if (GameManager.theGameManager.HasPerk (GameManager.thePerks.TOTTER)) {
			scrapBaseValue = 0.08f;
		}
		
		GameManager.theGameManager.TogglePauseOff ();
		MusicManager.theMusicManager.FadeAmbienceOut ();
		if (Tramp.theTramp.isSellingPapers) {
			Tramp.theTramp.stopSellingPapers ();
		}

		// Builds the preview only. Unlike buy, the HOARDER extra is folded into bonusAmount here
		// as 20% of the base, and nothing is consumed.
		float scrapMoney = scrapBaseValue * InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH);
		float bonusAmount = 0f;
		if (GameManager.theGameManager.HasPerk (GameManager.thePerks.RECYCLER)) {
			float trashBonusCount = InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) / 20;
			bonusAmount = 0.20f * trashBonusCount;

			bonusAmount *= (int)trashBonusCount;
		}

		if (GameManager.theGameManager.HasPerk (GameManager.thePerks.HOARDER) && InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) == InventoryManager.instance.GetScrapMax ()) {
			bonusAmount += scrapMoney * 0.2f;
		}

		if (InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) > 0) {
			theText.text = "你已经" + InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) + "件废品回收，一共…… £" + scrapMoney.ToString ("F");
		
			if (bonusAmount > 0) {
				theText.text += "\n\n额外奖励 £" + bonusAmount.ToString ("F2");
			}
		
			float money = scrapMoney + bonusAmount;
		
			if (InventoryManager.instance.GetItemCount (ITEM_TYPES.BIN_LINERS) > 0) {

				money *= 1.4f;
				// The bin-liner line shows only the added 40%. With 40 items, no perks and a
				// liner, the base reads £2.80 and the extra reads £1.12.
				float newBonus = money - (scrapMoney + bonusAmount);

				if (GameManager.theGameManager.HasPerk (GameManager.thePerks.HOARDER) && InventoryManager.instance.GetItemCount (ITEM_TYPES.TRASH) == InventoryManager.instance.GetScrapMax ()) {
					newBonus *= 1.2f;
				}

				theText.text += "\n\n 外加 £" + newBonus.ToString ("F2") + "把废品装进袋子";
			}
		
			theRestButton.SetActive (true);
		} else {
			// With no trash, the text shows the per-item rate instead and the sell button stays
			// hidden.
			theText.text = "回收 £" + scrapBaseValue + "每个回收的废品";
			theRestButton.SetActive (false);
		}
		isShowing = true;
		StopAllCoroutines ();
		StartCoroutine ("movePanels");
	}

	void OnDisable ()
	{
		// Pause is always turned back on. isShowing is cleared here only when the object is
		// disabled without shopFade running first.
		GameManager.theGameManager.TogglePauseOn ();
		if (!isShowing) {
			return;
		}
		isShowing = false;
		
	}

	IEnumerator movePanels ()
	{
		StopCoroutine ("movePanelsBack");
		TimeManager.theTimeManager.TurnDayTime (false);

		float alpha = 0;
		float moveAlpha;
		while (alpha < 1) {
			moveAlpha = thePanel.localPosition.x;
			moveAlpha = Mathf.Lerp (moveAlpha, -220, alpha);
			// Pins y to 0 while easing x toward -220 over about 1.5 seconds. movePanelsBack does
			// the same toward -720.
			thePanel.localPosition = new Vector3 (moveAlpha, 0, thePanel.localPosition.z);
			
			yield return null;
			
			alpha += Time.deltaTime / 1.5f;
		}
	}

	IEnumerator movePanelsBack ()
	{
		StopCoroutine ("movePanels");

		float alpha = 0;
		float moveAlpha;
		while (alpha < 1) {
			moveAlpha = thePanel.localPosition.x;
			moveAlpha = Mathf.Lerp (moveAlpha, -720, alpha);

			// Daytime is turned back on every frame once alpha passes 0.125.
			if (alpha > 0.125f) {
				TimeManager.theTimeManager.TurnDayTime (true);
			}
        
			thePanel.localPosition = new Vector3 (moveAlpha, 0, thePanel.localPosition.z);
			
			yield return null;
			
			alpha += Time.deltaTime / 1.5f;
		}
	}

	IEnumerator shopFade ()
	{
		yield return new WaitForSeconds (0.25f);

		// After 0.25 s the parent CanvasGroup fades over about 0.5 s and is forced to 0. After
		// another 0.15 s it stops taking input and is deactivated, which runs OnDisable.
		CanvasGroup cg = transform.parent.GetComponent<CanvasGroup> ();
		
		float alpha = 0f;
		while (alpha < 1) {
			cg.alpha = Mathf.Lerp (cg.alpha, 0f, alpha);
			yield return null;
			alpha += Time.deltaTime * 2.0f;
		}
		cg.alpha = 0f;
		yield return new WaitForSeconds (0.15f);
		
		Tramp.theTramp.updateScale ();
		isShowing = false;
		cg.interactable = false;
		cg.blocksRaycasts = false;
		transform.parent.gameObject.SetActive (false);
	}
}

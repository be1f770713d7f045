/*
 * Runs the laundrette panel. When its object is enabled after the first time, it turns pause off,
 * fades ambience out, refreshes the open or closed text and the button colours, and slides the
 * panel in. The wash buttons charge the player, reset the clothing-wash counter, advance the clock
 * one hour and show a popup. Leaving slides the panel out and fades the parent CanvasGroup before
 * deactivating it. isShowing is static state set in OnEnable and cleared by shopFade or OnDisable,
 * and the coroutines are started by name so they can be stopped by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class LaundretteMenu : MonoBehaviour
{

	/// <summary>
	/// Static reference assigned in Awake, so the last LaundretteMenu to wake is the one it holds.
	/// </summary>
	public static LaundretteMenu instance;
	public static bool isShowing = false;
	public RectTransform thePanel;

	public Image theBackgroundRenderer;


	//Private or hidden
	private static bool firstShown = false;

	/// <summary>
	/// Both prices are checked against Tramp.cashAmount twice: in SetCanUse for colouring and again
	/// in the button handlers before charging.
	/// </summary>
	public float price = 2.99f;
	public float premiumPrice = 5.50f;
	public Text mainDescriptionText;
	Color origTextColour;
	public Text buyButtonText;
	public Text premiumButtonText;
	public GameObject washButton;
	public GameObject premiumWashButton;
	public GameObject leaveButtonObject;

	public Color normalColour;
	public Color closedColour;


	void Awake ()
	{
		instance = this;
		origTextColour = new Color (0.6f, 0.6f, 0.6f, 1.0f);
	}
	
	/// <summary>
	/// Only recolours text and the background. The buttons repeat the same checks, so a red button
	/// still responds but plays the negative click instead of buying.
	/// </summary>
	public void SetCanUse ()
	{

		//Shop open time
		bool closingTime = false;
		// Closing starts at hour 18.0, so at 17.9 the shop is still open.
		if (TimeManager.hours >= 18f) {
			closingTime = true;
			mainDescriptionText.text = "自助洗衣店6PM关门";
			theBackgroundRenderer.color = closedColour;
		} else {
			mainDescriptionText.text = "洗衣服&回复清洁度\n\n优质洗衣可以更为长久地保持衣物清洁";
			theBackgroundRenderer.color = normalColour;
		}
		
		// White needs all three conditions: enough cash, hygiene below 100 and before closing. Any
		// one failing turns the text red.
		if (Tramp.cashAmount >= price && Tramp.theTramp.hygiene < 100f && !closingTime) {
			buyButtonText.color = Color.white;
		} else {
			buyButtonText.color = Color.red;
		}

		if (Tramp.cashAmount >= premiumPrice && Tramp.theTramp.hygiene < 100f && !closingTime) {
			premiumButtonText.color = Color.white;
		} else {
			premiumButtonText.color = Color.red;
		}
	}

	public void WashButton ()
	{
		
		if (Tramp.cashAmount >= price && Tramp.theTramp.hygiene < 100f && TimeManager.hours < 18f) {
			MusicManager.theMusicManager.Click ();
			// Hides all three buttons before charging, so the wash cannot be bought again during
			// the popup and the hour wait.
			premiumWashButton.SetActive (false);
			washButton.SetActive (false);
			leaveButtonObject.SetActive (false);

			Tramp.theTramp.giveCash (-price);
			// Counter becomes 0, or -1 when at least one spare top is held.
			GameManager.theGameManager.daysSinceLastClothingWash = 0;
			if (InventoryManager.instance.GetItemCount (ITEM_TYPES.SPARE_TOP) > 0) {
				GameManager.theGameManager.daysSinceLastClothingWash--;
			}

			// The current hour is truncated before adding one, so at hour 14.5 the clock waits
			// until hour 15.
			TimeManager.theTimeManager.WaitToHour ((int)TimeManager.hours + 1);

			Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.WASHING_CLOTHES, string.Empty);
		} else {
			MusicManager.theMusicManager.NegClick ();
		}
	}

	public void PremiumWashButton ()
	{
		
		if (Tramp.cashAmount >= premiumPrice && Tramp.theTramp.hygiene < 100f && TimeManager.hours < 18f) {
			MusicManager.theMusicManager.Click ();
			premiumWashButton.SetActive (false);
			washButton.SetActive (false);
			leaveButtonObject.SetActive (false);

			Tramp.theTramp.giveCash (-premiumPrice);
			// Premium sets the counter to -2, or -3 with a spare top, two days lower than the
			// basic wash.
			GameManager.theGameManager.daysSinceLastClothingWash = -2;
			if (InventoryManager.instance.GetItemCount (ITEM_TYPES.SPARE_TOP) > 0) {
				GameManager.theGameManager.daysSinceLastClothingWash--;
			}
			TimeManager.theTimeManager.WaitToHour ((int)TimeManager.hours + 1);
		
			Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.WASHING_CLOTHES_PREMIUM, string.Empty);
		} else {
			MusicManager.theMusicManager.NegClick ();
		}
	}

	public void leaveButton ()
	{
		MusicManager.theMusicManager.Click ();
		MusicManager.theMusicManager.FadeAmbienceIn ();
		// Stops movePanels if it is still sliding in, so it cannot pull the panel against
		// movePanelsBack.
		StopAllCoroutines ();

		Tramp.theTramp.DoZoom (false);
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
	}

	void OnEnable ()
	{
		// The single | evaluates both sides. The first enable, and any enable within 3 seconds of
		// level load, only sets firstShown and skips the whole setup.
		if (Time.timeSinceLevelLoad < 3f | !firstShown) {
			firstShown = true;
			return;
		}
				
		MusicManager.theMusicManager.FadeAmbienceOut ();
		GameManager.theGameManager.TogglePauseOff ();

		SetCanUse ();

		if (Tramp.theTramp.isSellingPapers) {
			Tramp.theTramp.stopSellingPapers ();
		}
		isShowing = true;
		StopAllCoroutines ();
		StartCoroutine ("movePanels");
	}

	void OnDisable ()
	{
		// Pause is turned back on in every case. When shopFade deactivates the parent, isShowing
		// is already false, so the return is taken.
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
			// Lerps from the current x each frame with a growing t, giving an ease-out toward
			// -220. The loop ends once alpha reaches 1, after about 1.5 seconds.
			moveAlpha = Mathf.Lerp (moveAlpha, -220, alpha);
			thePanel.localPosition = new Vector3 (moveAlpha, thePanel.localPosition.y, thePanel.localPosition.z);
			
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

			// Daytime is switched back on every frame once alpha passes 0.125, about 0.19 seconds
			// into the slide.
			if (alpha > 0.125f) {
				TimeManager.theTimeManager.TurnDayTime (true);
			}
        
			thePanel.localPosition = new Vector3 (moveAlpha, thePanel.localPosition.y, thePanel.localPosition.z);
			
			yield return null;
			
			alpha += Time.deltaTime / 1.5f;
		}
	}

	IEnumerator shopFade ()
	{
		yield return new WaitForSeconds (0.25f);

		// Waits 0.25 s, then fades the parent CanvasGroup over about 0.5 s and forces it to 0.
		// After another 0.15 s it deactivates the parent, which triggers OnDisable.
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
		// Cleared before deactivation, so OnDisable only re-enables pause.
		isShowing = false;
		cg.interactable = false;
		cg.blocksRaycasts = false;
		transform.parent.gameObject.SetActive (false);
	}
}

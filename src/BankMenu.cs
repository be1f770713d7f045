/*
 * Drives the bank panel, where the player opens an account with cash and then moves money between
 * the tramp's pocket and a balance kept in PlayerPrefs. Awake registers the static instance and
 * loads the balance. OnEnable slides the panel in, and SetCanUse picks either the open-account
 * menu or the account menu. The plus and minus buttons change pending deposit and withdrawal
 * amounts by steps of up to 1, and holding one repeats its step from FixedUpdate. Deposit and
 * Withdraw apply the pending amount and save, and leaveButton slides the panel out, fades it and
 * deactivates its parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BankMenu : MonoBehaviour {

	public static BankMenu instance;
	public static bool isShowing;

	public RectTransform thePanel;
	public Image theBackgroundRenderer;
	/// <summary>
	/// Static, so it lasts across instances; the first OnEnable only sets it and skips the show
	/// sequence.
	/// </summary>
	static bool firstShown;

	public GameObject openAccountButton;
	public Text openAccountButtonText;
	public float openAccountPrice = 5f;

	public GameObject mainMenu;
	public GameObject accountMenu;

	public GameObject withdrawGroup;
	public GameObject depositGroup;

	public GameObject depositPlusButton;
	public GameObject depositMinusButton;

	public GameObject withdrawPlusButton;
	public GameObject WithdrawMinusButton;

	public Text mainDescriptionText;
	public Text depositWithdrawDescriptionText;

	public Text fundsAvailableText;
	public Text depositAmountText;
	public Text withdrawAmountText;

	Color origTextColour;

    public float currentFunds;
	public float currentDepositAmount;
	public float currentWithdrawAmount;

	bool holdingDepositMinus;
	bool holdingDepositPlus;
	bool holdingWithdrawMinus;
	bool holdingWithdrawPlus;
	Button actualOpenAccountButton;

    void Awake ()
    {
        instance = this;
        origTextColour = new Color (0.6f, 0.6f, 0.6f, 1f);
		actualOpenAccountButton = openAccountButton.GetComponent<Button> ();
		LoadData ();
        UpdateText ();
    }

	/// <summary>
	/// One counter shared by all four hold flags; only the release handlers reset it.
	/// </summary>
	int holdingCounter;

	void FixedUpdate ()
	{
		holdingCounter++;
		// From the 24th fixed step after the last release, every fixed step repeats the held
		// button's action once.
		if (holdingCounter > 23) {
			if (holdingDepositMinus) {
				DecreaseDepositButton ();
			}
			if (holdingDepositPlus) {
				IncreaseDepositButton ();
			}
			if (holdingWithdrawMinus) {
				DecreaseWithdrawalButton ();
			}
			if (holdingWithdrawPlus) {
				IncreaseWithdrawalButton ();
			}
		}
	}

	public void SetCanUse ()
	{
		if (GameManager.theGameManager.hasBankAccount) {
			UpdateText ();
			accountMenu.SetActive (true);
			mainMenu.SetActive (false);
		} else {
			accountMenu.SetActive (false);
			mainMenu.SetActive (true);
			if (GameManager.theGameManager.hasResidency) {
				mainDescriptionText.text = "开个账户，把钱安全地存起来";
				openAccountButton.SetActive (true);
				// The button stays visible but its Button component is disabled, and its text
				// turns red, while cash is below the price.
				if (Tramp.cashAmount < openAccountPrice) {
					openAccountButtonText.color = Color.red;
					actualOpenAccountButton.enabled = false;
				} else {
					openAccountButtonText.color = Color.white;
					actualOpenAccountButton.enabled = true;
				}
			} else {
				mainDescriptionText.text = "必须拥有居留身份才能开立账户\n\n在同一间收容所连续待上" + GameManager.RESIDENCY_DAYS_REQUIRED + "天可获得居留身份";
				openAccountButton.SetActive (false);
			}
		}
	}

	public void OpenAccountButton ()
	{
		// Checked again on click, because cash or residency may have changed since SetCanUse last
		// set the button state.
		if (Tramp.cashAmount >= openAccountPrice && GameManager.theGameManager.hasResidency) {
			Tramp.theTramp.giveCash (-openAccountPrice);
			GameManager.theGameManager.hasBankAccount = true;
			SetCanUse ();
			GameManager.theGameManager.saveGame ();
		}
	}

	public void DepositButton ()
	{
		// Not checked here; IncreaseDepositButton only lets the pending amount grow up to the cash
		// held when it was raised.
		Tramp.theTramp.giveCash (-currentDepositAmount);
		currentFunds += currentDepositAmount;
		currentDepositAmount = 0f;
		// Both pending amounts are cleared, so a stale withdrawal can't exceed the new balance.
		currentWithdrawAmount = 0f;
		UpdateText ();
		GameManager.theGameManager.saveGame ();
	}

	public void WithdrawButton ()
	{
		Tramp.theTramp.giveCash (currentWithdrawAmount);
		currentFunds -= currentWithdrawAmount;
		currentWithdrawAmount = 0f;
		currentDepositAmount = 0f;
		UpdateText ();
		GameManager.theGameManager.saveGame ();
	}


	public void IncreaseDepositButton ()
	{
		float extraMoney = 1f;
        // Shrinks the step by 0.01 until it fits under the cash, e.g. cash 2.50 and pending 2.00
        // give a step of about 0.50. If cash is already below the pending amount, the step goes
        // negative and the clamp below makes it 0.
        while (Tramp.cashAmount < currentDepositAmount + extraMoney)
        {
            extraMoney -= 0.01f;
        }
        if (extraMoney < 0) { extraMoney = 0; }
        currentDepositAmount += extraMoney;
          UpdateText();
    }

	public void DecreaseDepositButton ()
	{
		float extraMoney = 1f;
		// Shrinks the step to at most the pending amount so it can't drop below zero, e.g. pending
		// 0.30 gives a step of about 0.30.
		while (currentDepositAmount < extraMoney) {
            extraMoney -= 0.01f;
        }
        if (extraMoney < 0) { extraMoney = 0;  }
        currentDepositAmount -= extraMoney;
		UpdateText ();
	}

	public void IncreaseWithdrawalButton ()
	{
		float extraMoney = 1f;
        // Same as the deposit step, but bounded by the bank balance instead of cash.
        while (currentFunds < currentWithdrawAmount + extraMoney)
        {
            extraMoney -= 0.01f;
        }
        if (extraMoney < 0) { extraMoney = 0; }
        currentWithdrawAmount += extraMoney;
        UpdateText();
    }

	public void DecreaseWithdrawalButton ()
	{
		float extraMoney = 1f;
		while (currentWithdrawAmount < extraMoney) {
            extraMoney -= 0.01f;
        }
        if (extraMoney < 0) { extraMoney = 0; }
        currentWithdrawAmount -= extraMoney;
		UpdateText ();
	}

	public void IncreaseDepositButtonHold ()
	{
		// Only sets the flag; FixedUpdate does the repeating.
		holdingDepositPlus = true;
	}

	public void DecreaseDepositButtonHold ()
	{
		holdingDepositMinus = true;
	}

	public void IncreaseDepositButtonRelease ()
	{
		holdingDepositPlus = false;
		// Resetting the shared counter restarts the repeat delay for any other button still held.
		holdingCounter = 0;
	}

	public void DecreaseDepositButtonRelease ()
	{
		holdingDepositMinus = false;
		holdingCounter = 0;
	}

	public void IncreaseWithdrawalButtonHold ()
	{
		holdingWithdrawPlus = true;
	}

	public void DecreaseWithdrawalButtonHold ()
	{
		holdingWithdrawMinus = true;
	}

	public void IncreaseWithdrawalButtonRelease ()
	{
		holdingWithdrawPlus = false;
		holdingCounter = 0;
	}

	public void DecreaseWithdrawalButtonRelease ()
	{
		holdingWithdrawMinus = false;
		holdingCounter = 0;
	}

	void UpdateText ()
	{
		fundsAvailableText.text = "£" + currentFunds.ToString ("F2");
		depositAmountText.text = "£" + currentDepositAmount.ToString ("F2");
		withdrawAmountText.text = "£" + currentWithdrawAmount.ToString ("F2");

		// Each button is toggled only when its state must change: a minus button hides at zero and
		// a plus button hides once the pending amount reaches its limit.
		if (currentWithdrawAmount == 0 && WithdrawMinusButton.activeInHierarchy) {
			WithdrawMinusButton.SetActive (false);
		} else {
			if (!WithdrawMinusButton.activeInHierarchy && currentWithdrawAmount > 0) {
				WithdrawMinusButton.SetActive (true);
			}
		}
		if (currentDepositAmount == 0 && depositMinusButton.activeInHierarchy) {
			depositMinusButton.SetActive (false);
		} else {
			if (!depositMinusButton.activeInHierarchy && currentDepositAmount != 0) {
				depositMinusButton.SetActive (true);
			}
		}
		if (currentWithdrawAmount >= currentFunds && withdrawPlusButton.activeInHierarchy) {
			withdrawPlusButton.SetActive (false);
		} else {
			if (!withdrawPlusButton.activeInHierarchy && currentWithdrawAmount < currentFunds) {
				withdrawPlusButton.SetActive (true);
			}
		}
		if (currentDepositAmount >= Tramp.cashAmount && depositPlusButton.activeInHierarchy) {
			depositPlusButton.SetActive (false);
		} else {
			if (!depositPlusButton.activeInHierarchy && currentDepositAmount < Tramp.cashAmount) {
				depositPlusButton.SetActive (true);
			}
		}
	}


	public void leaveButton()
	{
		MusicManager.theMusicManager.Click ();
		MusicManager.theMusicManager.FadeAmbienceIn ();
		currentDepositAmount = 0f;
		currentWithdrawAmount = 0f;
		// Stops a running slide-in before the slide-out and fade start; they are started by name
		// so the StopCoroutine(string) calls in the coroutines can find them.
		StopAllCoroutines ();
		Tramp.theTramp.DoZoom (false);
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
	}



	void OnEnable ()
	{
		// The first enable, or any enable within 3 seconds of level load, doesn't open the menu.
		if (Time.timeSinceLevelLoad < 3f || !firstShown) {
			firstShown = true;
		} else {
			MusicManager.theMusicManager.FadeAmbienceOut ();
			GameManager.theGameManager.TogglePauseOff ();
			SetCanUse ();
			if (Tramp.theTramp.isSellingPapers) {
				Tramp.theTramp.stopSellingPapers ();
			}
			isShowing = true;
			StopAllCoroutines ();
			StartCoroutine ("movePanels");
			UpdateText ();
		}
	}

	void OnDisable ()
	{
		// Runs whenever the component is disabled, including when shopFade deactivates the parent.
		GameManager.theGameManager.TogglePauseOn ();
		if (!isShowing) {
			return;
		} else {
			isShowing = false;
		}
	}

	IEnumerator movePanels ()
	{
		StopCoroutine ("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime (false);
        float t = 0.0f;
		while (t < 1.0f) {
			// t reaches 1 after 1.5 seconds. Each frame lerps from the current position, so the
			// panel eases toward x = -220.
			t += Time.deltaTime * (1f / 1.5f);
			float newX = thePanel.localPosition.x;
			newX = Mathf.Lerp (newX, -220f, t);
            thePanel.localPosition = new Vector3 (newX, thePanel.localPosition.y, thePanel.localPosition.z);
			yield return null;
		}
	}

	IEnumerator movePanelsBack ()
	{
		StopCoroutine ("movePanels");
        float t = 0.0f;

		while (t < 1.0f) {
			t += Time.deltaTime * (1f / 1.5f);
			float newX = thePanel.localPosition.x;
			newX = Mathf.Lerp (newX, -720f, t);
			// Day time turns back on once t passes 0.125, about 0.19 seconds into the slide-out,
			// and is called again on every frame after that.
			if (t > 0.125f) {
				TimeManager.theTimeManager.TurnDayTime (true);
			}
			thePanel.localPosition = new Vector3 (newX, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
        }
    }

	IEnumerator shopFade ()
	{
		yield return new WaitForSeconds (0.25f);
		CanvasGroup theGroup = transform.parent.GetComponent<CanvasGroup> ();
		float t = 0.0f;
		while (t < 1.0f) {
			// The fade takes 0.5 seconds after a 0.25 second wait. Alpha is then forced to 0
			// before input is blocked and the parent is deactivated.
			t += Time.deltaTime * 2f;
			theGroup.alpha = Mathf.Lerp (theGroup.alpha, 0f, t);
			yield return null;
		}
		theGroup.alpha = 0;
		yield return new WaitForSeconds (0.15f);
		Tramp.theTramp.updateScale ();
		isShowing = false;
		theGroup.interactable = false;
		theGroup.blocksRaycasts = false;
		transform.parent.gameObject.SetActive (false);
	}

	public void SaveData ()
	{
		// Only the balance is stored here, under "currentFunds"; LoadData falls back to 0 when the
		// key is absent.
		PlayerPrefs.SetFloat ("currentFunds", currentFunds);
	}

	public void LoadData ()
	{
		currentFunds = PlayerPrefs.GetFloat ("currentFunds", 0f);
	}
}

/*
 * Runs a shared-pot screen where the player picks a stake against two randomly drawn partner
 * stakes, then settles the pot and reacts to the result. DoFade or OnEnable rolls the partner
 * amounts and seeds the player's stake at half their cash. The increase and decrease buttons
 * rescale youPot, and UpdateTexts redraws the labels while keeping joePot hidden. FinishButton
 * locks the controls and starts DoFinish, which reveals joePot, sums the pot, pays out a third of
 * it minus the player's stake, and judges the stake for Respond. Respond changes reputation, the
 * pay counters and standings, may stop the pot for good, and Hide fades the panel out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SyndicateManager : MonoBehaviour {

	/// <summary>
	/// Set in Start, while isShowing is set true by DoFade and false by Hide.
	/// </summary>
	public static SyndicateManager instance;
	public static bool isShowing;

	public CanvasGroup theGroup;
	public Text maggiePotText, joePotText, youPotText, yourCutText, potTotalText;
	public Image trampCharacterImage;
	public GameObject finishButton;

	public Sprite povertySprite, mentalSprite, addictSprite, veteranSprite, abandonedSprite;
	public Sprite povertySpriteF, mentalSpriteF, addictSpriteF, veteranSpriteF, abandonedSpriteF;
	public GameObject[] buttonsToDisable;

	/// <summary>
	/// Until DoFinish runs, this holds only maggiePot plus youPot, because joePot is still hidden.
	/// </summary>
	private float potTotal;
	private float maggiePot, joePot, youPot;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	/// <summary>
	/// Every enable rolls fresh pot values, so any stake chosen earlier is discarded.
	/// </summary>
	void OnEnable () {
		SetCharacterSprite();
		SetupSyndicateValues();
	}
	
	/// <summary>
	/// The day is flagged as done before the animation runs, and the buttons are hidden so youPot
	/// cannot change mid-sequence.
	/// </summary>
	public void FinishButton () {
		GameManager.theGameManager.syndicateDoneToday = true;

		for (int i = 0; i < buttonsToDisable.Length; i ++) {
			buttonsToDisable[i].SetActive(false);
		}

		StartCoroutine("DoFinish");
	}
	IEnumerator DoFinish () {
		yield return new WaitForSeconds(0.6f);

		joePotText.text = "£" + joePot.ToString("F2") + "\n买一锅";
		iTween.PunchScale(joePotText.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1f);
		iTween.ColorFrom(joePotText.gameObject, Color.green, 1f);
		yield return new WaitForSeconds(0.74f);

		// This is the first point where joePot counts toward the total.
		potTotal = (maggiePot + joePot + youPot);
		potTotalText.text = "总共\n" + potTotal.ToString("F2");
		iTween.PunchScale(potTotalText.gameObject, new Vector3(0.35f, 0.35f, 0.35f), 1.45f);
		yield return new WaitForSeconds(1.24f);

		bool stakeTooLow = false;
		float yourCut = potTotal * 0.33f;

		// The stake is too low if it falls well short of the cut or trails maggiePot by 25%.
		// Example: maggie 5, joe 6, you 4 gives total 15 and cut 4.95. The first test, 4.455 > 5,
		// fails, but 5 < 6.25 holds, so the stake is too low.
		if (yourCut * 0.9f > youPot+1f || youPot+1f < maggiePot * 1.25 ) {
			stakeTooLow = true;
		}
		yourCutText.text = "你的份额" + yourCut.ToString("F2");

		StartCoroutine(DoFadeTextOut(potTotalText));
		LeanTween.moveLocalY(potTotalText.gameObject, -44f, 0.8f).setEase(LeanTweenType.easeSpring);
		LeanTween.moveLocalY(yourCutText.gameObject, -22f, 0.8f).setEase(LeanTweenType.easeSpring);
		StartCoroutine(DoFadeTextIn(yourCutText));
		yield return new WaitForSeconds(1.54f);

		// With the example above this passes 0.95. It passes a negative amount whenever youPot
		// exceeds a third of the pot.
		Tramp.theTramp.giveCash((potTotal * 0.33f) - youPot);
		yield return new WaitForSeconds(2.54f);

		// Hide runs last because its StopAllCoroutines also ends this coroutine.
		Respond(!stakeTooLow);
		Hide();
	}

	/// <summary>
	/// Both counters are incremented before the history branches below read them, so today's result
	/// already counts.
	/// </summary>
	void Respond (bool positive) {
		if (positive) {
			Tramp.theTramp.changeReputation(2f);
			GameManager.theGameManager.syndicateOverpaidCount ++;
		} else {
			Tramp.theTramp.changeReputation(-3f);
			GameManager.theGameManager.syndicateUnderpaidCount ++;
		}

		// The range is 0 to 4, with 5 excluded, so 0 and 4 both fall to default, making that
		// remark twice as likely.
		int pickOne = Random.Range(0, 5);
		string theComment = string.Empty;

		if (positive) {
			switch (pickOne) {
			default:
				theComment = "谢谢！";
				break;

			case 1:
				theComment = "啊，很好！";
				break;

			case 2:
				theComment = "不错的贡献！";
				break;

			case 3:
				theComment = "这样今晚就有救了。";
				break;
			}
		} else {
			switch (pickOne) {
			default:
				theComment = "哦……";
				break;

			case 1:
				theComment = "嗯。";
				break;

			case 2:
				theComment = "就这么点儿?";
				break;

			case 3:
				theComment = "就这些？";
				break;
			}
		}

		// Values run 0 to 3, and 0 falls to default.
		int pickTwo = Random.Range(0, 4);
		if (GameManager.theGameManager.syndicateOverpaidCount > 0 || GameManager.theGameManager.syndicateUnderpaidCount > 0) {
			// A tie goes to the else branch. With a mostly-overpaid history only a positive result
			// changes standings. With an even or underpaid history only a negative result does.
			if (GameManager.theGameManager.syndicateOverpaidCount > GameManager.theGameManager.syndicateUnderpaidCount) {
				if (positive) {
					switch (pickTwo) {
					default:
						theComment += "好吧，谢谢你的帮助！";
						break;

					case 1:
						theComment += "很高兴你能支持我们。";
						break;

					case 2:
						theComment += "你一直捐很多……";
						break;

					case 3:
						theComment += "不过……这些也不少了。";
						break;
					}
				} else {
					switch (pickTwo) {
					default:
						theComment += "至少你一直都会给够钱……";
						break;

					case 1:
						theComment += "你以前都给很多的……";
						break;

					case 2:
						theComment += "你一直捐很多……";
						break;

					case 3:
						theComment += "不过……这些也不少了。";
						break;
					}
				}

				if (positive) {
					StoryManager.instance.maggieStanding += 1;
					if (Random.value > 0.5f) {
						StoryManager.instance.joeStanding += 1;
					}
				}
			} else {
				if (positive) {
					switch (pickTwo) {
					default:
						theComment += "要是你一直都能给这么多就好了！";
						break;

					case 1:
						theComment += "我们做这些不仅仅\n是为了供养你……";
						break;

					case 2:
						theComment += "嗯，真是个不错的改变！";
						break;

					case 3:
						theComment += "我希望你能坚持下去。";
						break;
					}
				} else {
					switch (pickTwo) {
					default:
						theComment += "如果可以的话，你应该多加点。";
						break;

					case 1:
						theComment += "我们做这些不仅仅\n是为了供养你……";
						break;

					case 2:
						theComment += "你好像经常缺钱……";
						break;

					case 3:
						theComment += "我希望你不会瞒着我们。";
						break;
					}
				}

				if (!positive) {
					StoryManager.instance.maggieStanding += -1;
					if (Random.value > 0.5f) {
						StoryManager.instance.joeStanding += -1;
					}
				}
			}
		}

		// Example: 6 underpaid against 3 overpaid passes both tests (6 > 5 and 6 > 4.5), so the
		// pot is closed and the whole remark is replaced.
		if (!positive && GameManager.theGameManager.syndicateUnderpaidCount > 5 && GameManager.theGameManager.syndicateUnderpaidCount > GameManager.theGameManager.syndicateOverpaidCount * 1.5f) {
			GameManager.theGameManager.syndicateAllowed = false;
			StoryManager.instance.ChangeStanding(TRAMP_TYPES.MAGGIE, -12);
			StoryManager.instance.ChangeStanding(TRAMP_TYPES.JOE, -7);
			theComment = "抱歉，不过我们不能再这样救济你了。\n出去。";
		}

		HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE).SaySomething(theComment);
	}

	public void IncreasePotButton () {
		// The stake rises 20%, then steps down by 0.01 until it no longer exceeds
		// Tramp.cashAmount. Example: youPot 10 with cash 11 gives 12, which ends at about 11.
		// Float steps can leave it slightly below the cash.
		float potTarget = youPot * 1.2f;
		for (; potTarget > Tramp.cashAmount; potTarget -= 0.01f) {

		}
		youPot = potTarget;
		UpdateTexts();
	}

	public void DecreasePotButton () {
		// The stake drops 20%, then steps up by 0.01 until it reaches at least 1. Example: 1.1
		// gives 0.88, which ends at about 1.00.
		float potTarget = youPot * 0.8f;
		for (; potTarget < 1f; potTarget += 0.01f) {

		}
		youPot = potTarget;
		UpdateTexts();
	}

	void SetupSyndicateValues () {
		maggiePot = Random.Range(2.5f, 7f);
		joePot = Random.Range(1.25f, 9f);
		joePot += 1f;
		youPot = Tramp.cashAmount * 0.5f;

		UpdateTexts();
	}

	void UpdateTexts () {
		youPotText.text = "£" + youPot.ToString("F2") + "\n买一锅";
		maggiePotText.text = "£" + maggiePot.ToString("F2") + "\n买一锅";
		// No amount is shown for joePot until DoFinish fills it in.
		joePotText.text = "\n买一锅";
		potTotal = (maggiePot + youPot);
		potTotalText.text = "总共\n" + potTotal.ToString("F2") + " + £???";
	}

	void SetCharacterSprite () {
		// A class with no matching case keeps whatever sprite was set before.
		switch (ProgressionManager.instance.currentCharacterClass) {
		case GameManager.CHARACTER_CLASS.POVERTY:
			if (ProgressionManager.instance.isFemaleVisual) {
				trampCharacterImage.sprite = povertySpriteF;
			} else {
				trampCharacterImage.sprite = povertySprite;
			}
			break;

		case GameManager.CHARACTER_CLASS.ABANDONED:
			if (ProgressionManager.instance.isFemaleVisual) {
				trampCharacterImage.sprite = abandonedSpriteF;
			} else {
				trampCharacterImage.sprite = abandonedSprite;
			}
			break;

		case GameManager.CHARACTER_CLASS.ADDICT:
			if (ProgressionManager.instance.isFemaleVisual) {
				trampCharacterImage.sprite = addictSpriteF;
			} else {
				trampCharacterImage.sprite = addictSprite;
			}
			break;

		case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
			if (ProgressionManager.instance.isFemaleVisual) {
				trampCharacterImage.sprite = mentalSpriteF;
			} else {
				trampCharacterImage.sprite = mentalSprite;
			}
			break;

		case GameManager.CHARACTER_CLASS.VETERAN:
			if (ProgressionManager.instance.isFemaleVisual) {
				trampCharacterImage.sprite = veteranSpriteF;
			} else {
				trampCharacterImage.sprite = veteranSprite;
			}
			break;
		}
	}

	public void Hide () {
		// This stops every running coroutine on this component, including any fade-in still in
		// progress.
		StopAllCoroutines();
		StartCoroutine("FadeMenuOut");
		Tramp.theTramp.canMove = true;
		isShowing = false;
	}

	public void DoFade () {
		StopAllCoroutines();
		StartCoroutine("FadeMenu");
		SetCharacterSprite();
		SetupSyndicateValues();

		// These lines undo DoFinish's swap: yourCutText goes back to transparent at -22 below, and
		// potTotalText returns opaque at -44 above.
		yourCutText.color = new Color(yourCutText.color.r, yourCutText.color.g, yourCutText.color.b, 0f);
		potTotalText.color = new Color(potTotalText.color.r, potTotalText.color.g, potTotalText.color.b, 1f);

		yourCutText.transform.localPosition = new Vector3(yourCutText.transform.localPosition.x, -44f, 0f);
		potTotalText.transform.localPosition = new Vector3(potTotalText.transform.localPosition.x, -22f, 0f);

		for (int i = 0; i < buttonsToDisable.Length; i ++) {
			buttonsToDisable[i].SetActive(true);
		}

		isShowing = true;
		iTween.PunchScale(this.gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.8f);
	}

	IEnumerator FadeMenu () {
		// Input stays blocked while fading. The timer gains 4 per second, so the fade takes about
		// 0.25 s, breaks past 0.97, then snaps to full alpha.
		theGroup.blocksRaycasts = false;
		theGroup.interactable = false;

		theGroup.alpha = 0.02f;

		for (float timer = 0f; timer < 1f; timer += Time.deltaTime * 4f) {
			theGroup.alpha = Mathf.Lerp(0f, 1f, timer);
			if (timer > 0.97f) {
				break;
			}
			yield return null;
		}

		theGroup.alpha = 1f;
		theGroup.blocksRaycasts = true;
		theGroup.interactable = true;
	}

	IEnumerator FadeMenuOut () {
		theGroup.blocksRaycasts = false;
		theGroup.interactable = false;

		for (float timer = 0f; timer < 1f; timer += Time.deltaTime * 4f) {
			// Each frame lerps from the current alpha with a growing t, so the fade eases out
			// faster than linear. Raycasts and interaction stay off once it ends.
			theGroup.alpha = Mathf.Lerp(theGroup.alpha, 0f, timer);
			if (timer > 0.97f) {
				break;
			}
			yield return null;
		}

		theGroup.alpha = 0f;
	}

	IEnumerator DoFadeTextIn (Text theText) {
		Color endColor = new Color(theText.color.r, theText.color.g, theText.color.b, 1f);
		// The colour lerps from its current value with t rising 0.85 per second, so the fade lasts
		// about 1.2 s and ends close to the target without setting it exactly.
		for (float timer = 0f; timer < 1f; timer += Time.deltaTime * 0.85f) {
			theText.color = Color.Lerp(theText.color, endColor, timer);
			yield return null;
		}
	}

	IEnumerator DoFadeTextOut (Text theText) {
		Color endColor = new Color(theText.color.r, theText.color.g, theText.color.b, 0f);
		for (float timer = 0f; timer < 1f; timer += Time.deltaTime * 0.85f) {
			theText.color = Color.Lerp(theText.color, endColor, timer);
			yield return null;
		}
	}
}

/*
 * Runs the end-of-run screen after the player dies. Start fills in the run's stats and starts
 * UpdateState, which steps through the STATES in declared order: fade from black, hold, fade to
 * black, then show the menu. The first press of the continue button slides the main panel away and
 * crossfades to the progression panel. It then turns the run into an XP award and animates the bar
 * through each level the award covers, showing the unlocks for each level. A second press, or the
 * menu button, resets the game and fades to black before loading a scene.
 */
#pragma warning disable 618
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeathManager : MonoBehaviour
{
	public enum STATES
	{
		FADE_IN,
		PAUSE,
		FADE_OUT,
		SHOW_MENU
	}

	/// <summary>
	/// Where the state machine starts, as set on the component; UpdateState advances it one step at
	/// a time until SHOW_MENU.
	/// </summary>
	public STATES currentState;

	public Animator theHandAnim;

	public Image theDog;
	public Image theDogShadow;

	public Sprite barSprite;
	public Sprite clinicSprite;
	public Sprite subwaySprite;

	public CanvasGroup blackOverlayCanvas;
	public CanvasGroup theMenuCanvas;
	public CanvasGroup theProgressionCanvas;
	public CanvasGroup theLoadingCanvas;

	public Text titleText;
	public Text bodyText;
	public Text dayCountText;
	public Text perkText;
	public Text cashText;
	public Text progressionUITitle;
	public Text conButtonText;

	public Text xpText;
	public Text levelText;

	public GameObject MenuButtonObject;
	public GameObject conButtonObject;

	public Image barFill;
	public Image prizeImage;

	public GameObject MainPanelMoverObject;

	public Transform gridTransform;

	/// <summary>
	/// Counts continue presses: zero means the progression panel has not been shown yet, and any
	/// later press leaves the scene.
	/// </summary>
	private int buttonUseCount;
	/// <summary>
	/// XP computed by DoLevelup and spent by BarFiller, which sets it back to zero afterwards.
	/// </summary>
	private int totalAwardedXP;
	/// <summary>
	/// Level captured once the progression panel is visible, before any XP is added, so the
	/// per-level animation counts up from it.
	/// </summary>
	private int startLevel;

	public Text newItemsText;

	private void Start()
	{
		if(GameManager.theGameManager.hasDog == 0)
		{
			theDog.enabled = false;
			theDogShadow.enabled = false;
		}

		// Counts only the true entries, so the label reads unlocked perks over the total number of
		// perk slots.
		int perkCount = 0;

		for(int i = 0; i < GameManager.theGameManager.perkCollection.Length; i++)
		{
			if(GameManager.theGameManager.perkCollection[i])
			{
				perkCount++;
			}
		}

		dayCountText.text = "生存天数：" + GameManager.theGameManager.dayCount;
		perkText.text = "已解锁天赋：" + perkCount + "/" + GameManager.theGameManager.perkCollection.Length;
		// The "F" format prints the total in fixed-point form.
		cashText.text = "赚得: £" + GameManager.totalCashEarned.ToString("F");

		StartCoroutine("UpdateState");
	}

	IEnumerator UpdateState()
	{
		switch(currentState)
		{
		case STATES.FADE_OUT:
			StartCoroutine(FadeBlack(true));

			yield return new WaitForSeconds(0.5f);
			break;

		case STATES.SHOW_MENU:
			StartCoroutine("FadeInMenu");
			break;

		case STATES.FADE_IN:
			StartCoroutine(FadeBlack(false));
			break;

		case STATES.PAUSE:
			yield return new WaitForSeconds(7);
			break;
		}

		// Incrementing the enum works because the states are declared in the order they run;
		// SHOW_MENU is last, so the chain stops there.
		if(currentState != STATES.SHOW_MENU)
		{
			currentState += 1;
			StartCoroutine("UpdateState");
		}
	}

	IEnumerator FadeBlack(bool fadeIm)
	{
		float targetAlpha = 0;

		if(fadeIm)
		{
			targetAlpha = 1;
		}

		float t = 0;

		// t grows by deltaTime/3, so the loop runs for about three seconds. Each frame lerps from
		// the current alpha, so the fade approaches the target quickly and then slows.
		while(t < 1)
		{
			blackOverlayCanvas.alpha = Mathf.Lerp(blackOverlayCanvas.alpha, targetAlpha, t);

			yield return null;

			t += Time.deltaTime / 3;
		}
	}

	IEnumerator FadeInMenu()
	{
		float targetAlpha = 1;

		float t = 0;

		while(t < 1)
		{
			theMenuCanvas.alpha = Mathf.Lerp(theMenuCanvas.alpha, targetAlpha, t);

			yield return null;

			t += Time.deltaTime;
		}
	}

	private void DoInfoText()
	{
		string desiredText = string.Empty;
		// The integer overload excludes the upper bound, so the result is 0 to 8 and every case
		// below is reachable.
		int theActualText = Random.Range(0,9);

		titleText.text = "你知道吗……";

		switch(theActualText)
		{
		case 0:
			desiredText = "在“这个体制”下，或者寄养机构中长大的孩子中，有40%变成了流浪人员。";
			break;

		case 1:
			desiredText = "出现女性流浪人员的主要原因是家庭暴力或性虐待。";
			break;

		case 2:
			desiredText = "流浪人员中约有25%患有精神疾病。";
			break;

		case 3:
			desiredText = "乞讨在大多数发达国家都是违法行为。在英国，根据各州郡的不同情况，你可能会面临被逮捕、罚款£1000，或者更为严重的惩罚。";
			break;

		case 4:
			desiredText = "在英国，乞讨是违法的，甚至连露宿街头也是违法的。这项法律就是《流浪法》，自1912年起就没有修改过。";
			break;

		case 5:
			desiredText = "通常在公交车站，你会看到有些长椅或者座位会朝某个角度倾斜，因为它是专门被设计成这个样子的，以此来阻止流浪人员在上面过夜。";
			break;

		case 6:
			desiredText = "虽然在大多数发达国家乞讨是违法行为，不过怀着希望拿着个小杯子坐在人行道上的行为倒并非如此。";
			break;

		case 7:
			desiredText = "大多数时候遇到警察，通常都是阻止流浪人员在“舒服”的地方过夜。但这主要是因为较富裕地区往往有更多的警察。有些时候，流浪人员会被叫醒，一个晚上会被驱赶好几次。";
			break;

		case 8:
			desiredText = "但是，并非所有的乞丐都无家可归，他们通常会住在政府提供的收容所里，只不过还是一样穷困潦倒。他们并不像一些不负责任的报纸上说的那样住在豪宅里。";
			break;
		}

		bodyText.text = desiredText;
	}

	public void ContinueButton()
	{
		MusicManager.theMusicManager.Click();

		if(buttonUseCount > 0)
		{
			// The class is read before Reset and written back after it, so the next run keeps the
			// class whatever Reset does.
			GameManager.CHARACTER_CLASS cachedClass = ProgressionManager.instance.currentCharacterClass;
			GameManager.theGameManager.Reset();
			ProgressionManager.instance.currentCharacterClass = cachedClass;
			StartCoroutine(ExitScene(1));
		}
		else
		{
			conButtonObject.SetActive(false);
			StartCoroutine("BringInProgression");
		}

		buttonUseCount++;
	}

	public void MenuButton()
	{
		GameManager.theGameManager.Reset();
		StartCoroutine(ExitScene(0));
	}

	IEnumerator ExitScene(int sceneTarget)
	{
		// Disabling both canvases stops further button presses from starting another exit while
		// the fade runs.
		theMenuCanvas.interactable = false;
		theProgressionCanvas.interactable = false;
		StopCoroutine(FadeBlack(false));
		theLoadingCanvas.alpha = 1;

		// Waiting for the full fade to black means the new scene loads behind an opaque overlay.
		yield return StartCoroutine(FadeBlack(true));

		SceneManager.LoadScene(sceneTarget);
	}

	IEnumerator BringInProgression()
	{
		ProgressionManager progMan = ProgressionManager.instance;

		LeanTween.moveLocalY(MainPanelMoverObject, 1000, 1);

		if(progMan.currentLevel < ProgressionManager.MAX_LEVEL)
		{
			// This works out to currentXP divided by the requirement; for example, 30 XP of 120
			// gives a fill of 0.25.
			barFill.fillAmount = progMan.currentXP * (100f / progMan.GetRequiredXPForCurrentLevel()) / 100f;
		}
		else
		{
			barFill.fillAmount = 1;
		}

		if(progMan.currentXP <= 0)
		{
			xpText.text = "0/" + progMan.GetRequiredXPForCurrentLevel();
		}
		else
		{
			xpText.text = progMan.currentXP.ToString() + "/" + progMan.GetRequiredXPForCurrentLevel();
		}
		
		levelText.text = progMan.currentLevel.ToString();

		if(progMan.currentLevel == ProgressionManager.MAX_LEVEL)
		{
			xpText.text = string.Empty;
			levelText.text = "Lv Max";
		}

		float t = 0;

		while(t < 1)
		{
			// The menu fades out in about a third of a second; the progression panel then fades in
			// over about one second.
			theMenuCanvas.alpha = Mathf.Lerp(1,0, t);

			yield return null;
			t += Time.deltaTime * 3;
		}

		t = 0;

		while(t < 1)
		{
			theProgressionCanvas.alpha = Mathf.Lerp(0,1, t);

			yield return null;
			t += Time.deltaTime * 1f;
		}

		startLevel = progMan.currentLevel;

		DoLevelup();
		yield return StartCoroutine("BarFiller");
	}

	private void DoLevelup()
	{
		int happinessAward = GameManager.theGameManager.totalHappinessLost;
		int dayAward = GameManager.theGameManager.dayCount;
		int cashAward = (int)GameManager.totalCashEarned;

		// Each factor is raised to at least 1 so that one zero stat does not cancel the others,
		// although small products still divide down to 0.
		if(happinessAward <= 0)
		{
			happinessAward = 1;
		}

		if(dayAward <= 0)
		{
			dayAward = 1;
		}

		if(cashAward <= 0)
		{
			cashAward = 1;
		}

		// Example: 20 happiness lost, 5 days and £33 earned give 20*5*33 = 3300, and 3300/110 = 30
		// XP. Any result above 750 is capped.
		int finalAward = ((happinessAward * dayAward) * cashAward) / 110;

		if(finalAward > 750)
		{
			finalAward = 750;
		}

		totalAwardedXP = finalAward;
	}

	IEnumerator BarFiller()
	{
		ProgressionManager progMan = ProgressionManager.instance;

		int numLevelsToUpgrade = 0;
		int totalXPRequired = 0;

		// Levels are 1-based while playerDataList is 0-based, so the walk starts at the entry for
		// the current level. It counts how many whole level requirements the award plus the stored
		// XP covers in sequence and stops at the first one it cannot cover.
		for (int i = progMan.currentLevel - 1; i < progMan.playerDataList.Count; i++)
		{
			totalXPRequired += progMan.playerDataList[i].requiredXp;

			// Example: at level 2 with 50 XP, an award of 200 gives 250. The entry at index 1
			// needs 100, which is covered, so the count becomes 1. Adding index 2 (200) makes 300,
			// which is more than 250, so the loop stops.
			if(totalAwardedXP + progMan.currentXP >= totalXPRequired)
			{
				numLevelsToUpgrade++;
			}

			if(totalAwardedXP + progMan.currentXP < totalXPRequired)
			{
				break;
			}
		}


		float currentCount = progMan.currentXP;

		currentCount = 600;

		if(numLevelsToUpgrade > 0)
		{
			for(int i = 0; i < numLevelsToUpgrade; i++)
			{
				barFill.fillAmount = 0;

				float t = 0;

				while(t < 1)
				{
					currentCount = Mathf.Lerp(currentCount, progMan.GetRequiredXPForLevel(startLevel + i), t);
					barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, 1, t);

					// The "####" format prints zero as an empty string.
					xpText.text = currentCount.ToString("####") + "/" + progMan.GetRequiredXPForLevel(startLevel + i);
					levelText.text = "Lv " + (startLevel + i);

					// When the bar is nearly full, the level text gets a punch and the bar
					// empties. Setting t to 1 ends this level's loop once the prize coroutine has
					// finished.
					if(barFill.fillAmount >= 0.99f)
					{
						iTween.Stop(levelText.gameObject);
						levelText.transform.localScale = Vector3.one;
						iTween.PunchScale(levelText.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 1.1f);
						barFill.fillAmount = 0;
						t = 1;

						yield return StartCoroutine("ShowPrize", progMan.currentLevel + i);
					}

					yield return null;

					// The step is multiplied by the level count, so a larger award makes each
					// level's fill run faster.
					t += Time.deltaTime / 3 * numLevelsToUpgrade;
				}

				currentCount = 0;
			}
		}
			
		barFill.fillAmount = 0;

		// The fill target is worked out again after AddXP runs below, so the final bar eases
		// toward the post-award fraction.
		float fillTarget = (progMan.currentXP * (100f / progMan.GetRequiredXPForCurrentLevel())) / 100f;

		if(progMan.currentLevel == ProgressionManager.MAX_LEVEL)
		{
			levelText.text = "Lv Max";
		}

		if(progMan.currentLevel < ProgressionManager.MAX_LEVEL)
		{
			// XP is only added below the cap; the fill target is then recomputed from the new
			// level's requirement.
			progMan.AddXP(totalAwardedXP);
			fillTarget = (progMan.currentXP * (100f / progMan.GetRequiredXPForCurrentLevel())) / 100f;
		}

		totalAwardedXP = 0;
		totalXPRequired = 0;

		if(progMan.currentLevel != ProgressionManager.MAX_LEVEL)
		{
			float g = 0;

			while(g < 1)
			{
				currentCount = Mathf.Lerp(currentCount, progMan.currentXP, g);
				xpText.text = currentCount.ToString("####") + "/" + progMan.GetRequiredXPForCurrentLevel();
				barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, fillTarget, g);

				yield return null;
				// The final ease toward the remaining XP takes about five seconds.
				g += Time.deltaTime / 5;
			}
		}
	}

	IEnumerator ShowPrize(int theLevel)
	{
		ProgressionManager progMan = ProgressionManager.instance;

		yield return new WaitForSeconds(0.2f);

		// Levels are 1-based and playerDataList is 0-based, so level n reads entry n-1.
		ITEM_TYPES[] unlockIt = progMan.playerDataList[theLevel - 1].unlockedItems.ToArray();
		Building.buildingTypes[] unlockBuild = progMan.playerDataList[theLevel - 1].unlockedBuildings.ToArray();

		List<Sprite> iconList = new List<Sprite>();

		for(int i = 0; i < unlockIt.Length; i++)
		{
			iconList.Add(InventoryManager.instance.GetSpriteForItem(unlockIt[i]));
		}

		for(int i = 0; i < unlockBuild.Length; i++)
		{
			// Only these three building types map to an icon; any other unlocked building adds
			// nothing to the grid.
			if(unlockBuild[i] == Building.buildingTypes.BAR)
			{
				iconList.Add(barSprite);
			}

			if(unlockBuild[i] == Building.buildingTypes.CLINIC)
			{
				iconList.Add(clinicSprite);
			}

			if(unlockBuild[i] == Building.buildingTypes.SUBWAY)
			{
				iconList.Add(subwaySprite);
			}
		}

		newItemsText.enabled = true;
		for(int i = 0; i < iconList.Count; i++)
		{
			Image newIcon = Instantiate(prizeImage, gridTransform);
			newIcon.sprite = iconList[i];

			iTween.PunchScale(newIcon.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1);

			// The last argument grows by 0.07 per icon; for example, the third icon (i = 2) uses
			// 1.14.
			MusicManager.theMusicManager.DoSFX(MusicManager.theMusicManager.minorFanfare, 1.45f, 1 + (i * 0.07f));

			yield return new WaitForSeconds(0.24f);
		}
	}
}

/*
 * Shows a modal prompt for a trash can, a bench or the city exit. Start stops the tramp from
 * moving, fills the text for the current event and, after one second, slows time almost to a halt.
 * yesButton applies the event's effect, and both buttons restore normal time. Both then run
 * `hide`, which shrinks and fades the prompt, lets the tramp move again unless it is on a bench,
 * reports any illness from eating and destroys the prompt.
 */
using System.Collections;
using UnityEngine;

public class PopUpMessage : MonoBehaviour
{
	public enum eventType
	{
		TRASH,
		BENCH,
		EXIT
	}

	public TextMesh titleText;

	public TextMesh bodyText;

	public bool confirmButton;

	public eventType currentEvent;

	/// <summary>
	/// Holds the 0–99 roll from trashMessage so that yesButton knows whether food was found: 60 or
	/// more, a 40% chance.
	/// </summary>
	private int x;

	private bool trampMadeIll;

	public GameObject yesButtonObject;

	public GameObject noButtonObject;

	public GameObject thePositionObject;

	private void Start()
	{
		Tramp.theTramp.canMove = false;
		iTween.PunchScale(base.gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.9f);
		switch (currentEvent)
		{
		case eventType.TRASH:
			trashMessage();
			break;
		case eventType.BENCH:
			benchMessage();
			break;
		case eventType.EXIT:
			exitMessage();
			break;
		}
		StartCoroutine("TimeWait");
	}

	private IEnumerator TimeWait()
	{
		// WaitForSeconds uses scaled time, but the scale is still normal here, so this takes one
		// real second.
		yield return new WaitForSeconds(1f);
		Time.timeScale = 0.0001f;
	}

	private void trashMessage()
	{
		x = Random.Range(0, 100);
		// Rolls 0–2, 3–5 and 6–9 choose among three texts, with 30%, 30% and 40% odds.
		int messageRoll = Random.Range(0, 10);
		titleText.text = "垃圾桶";
		if (x < 60)
		{
			if (messageRoll < 3)
			{
				bodyText.text = "除了垃圾还是垃圾。";
			}
			else if (messageRoll < 6)
			{
				bodyText.text = "这次里面没有吃的。\n明天再来瞧瞧吧。";
			}
			else
			{
				bodyText.text = "唔，啥也没有。";
			}
			noButtonObject.GetComponentInChildren<TextMesh>().text = "Ok";
			yesButtonObject.SetActive(false);
			// When nothing is found, the yes button is hidden and the no button is centred at x=0.
			// In the food case it moves to -0.2 to sit beside yes.
			noButtonObject.transform.localPosition = new Vector3(0f, noButtonObject.transform.localPosition.y, noButtonObject.transform.localPosition.z);
		}
		else
		{
			if (messageRoll < 3)
			{
				bodyText.text = "嗯，找到半块三明治，\n真的要吃这个么……?";
			}
			else if (messageRoll < 6)
			{
				bodyText.text = "一些比萨饼面皮。感觉有点坏了啊……\n不知道还能不能吃。";
			}
			else
			{
				bodyText.text = "被咬过的苹果。\n不知道还能不能吃。";
			}
			yesButtonObject.SetActive(true);
			noButtonObject.transform.localPosition = new Vector3(-0.2f, noButtonObject.transform.localPosition.y, noButtonObject.transform.localPosition.z);
			noButtonObject.GetComponentInChildren<TextMesh>().text = "算了";
			yesButtonObject.GetComponentInChildren<TextMesh>().text = "吃掉";
		}
	}

	private void benchMessage()
	{
		titleText.text = "长椅";
		bodyText.text = "可能这个收容所条件不太行，\n但可以在这里过一夜……";
	}

	private void exitMessage()
	{
		titleText.text = "继续前进……";
		bodyText.text = "快到城市边界了。\n如果继续前进，便会搬到新地区。\n一旦进入便无法返回。";
	}

	public void yesButton()
	{
		Time.timeScale = 1f;
		switch (currentEvent)
		{
		case eventType.TRASH:
		{
			// The count rises on every yes for a trash can, even when it held no food.
			GameManager.theGameManager.trashUseCount++;
			if (x >= 60)
			{
				// The FORAGER perk raises the hunger change from 15 to 25.
				if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.FORAGER])
				{
					Tramp.theTramp.changeHunger(25);
				}
				else
				{
					Tramp.theTramp.changeHunger(15);
				}
				// Illness happens when the roll is under 40, so 40% normally; STRONG_STOMACH adds 15 to
				// the roll, leaving 25%.
				int illnessRoll = Random.Range(0, 100);
				if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.STRONG_STOMACH])
				{
					illnessRoll += 15;
				}
				if (illnessRoll < 40)
				{
					trampMadeIll = true;
				}
			}
			break;
		}
		case eventType.BENCH:
		{
			TimeManager.theTimeManager.FastForwardTime();
			Tramp.theTramp.previousBenchPosition = Tramp.theTramp.transform.position;
			// The tramp is placed at the bench marker's x, with fixed y -2 and z 1.6.
			Vector3 position = new Vector3(thePositionObject.transform.position.x, -2f, 1.6f);
			Tramp.theTramp.transform.position = position;
			Tramp.theTramp.theAnimator.currentState = TheAnimator.animStates.STATE_SLEEP;
			if (Tramp.theTramp.isSellingPapers)
			{
				Tramp.theTramp.stopSellingPapers();
			}
			Tramp.theTramp.isOnBench = true;
			break;
		}
		case eventType.EXIT:
		{
			GameManager.theGameManager.MoveCity(false);
			break;
		}
		}
		StartCoroutine("hide");
	}

	public void noButton()
	{
		Time.timeScale = 1f;
		StartCoroutine("hide");
		if (currentEvent == eventType.EXIT)
		{
			// Declining the exit sets canShowExit on the tramp again.
			Tramp.theTramp.canShowExit = true;
		}
	}

	private IEnumerator hide()
	{
		// Stopping TimeWait matters when a button is pressed within the first second. Otherwise
		// the pending slowdown would fire after timeScale was reset to 1 and leave the game nearly
		// frozen.
		StopCoroutine("TimeWait");
		iTween.ScaleTo(base.gameObject, new Vector3(0f, 0f, 0f), 0.3f);
		iTween.ColorTo(base.gameObject, Color.clear, 0.3f);
		// The buttons have already reset timeScale, so this 0.7 s wait outlasts the 0.3 s tweens
		// at normal speed.
		yield return new WaitForSeconds(0.7f);
		// A tramp sleeping on a bench stays unable to move.
		if (!Tramp.theTramp.isOnBench)
		{
			Tramp.theTramp.canMove = true;
		}
		if (currentEvent == eventType.TRASH && trampMadeIll)
		{
			string sickLine = "我感觉不太好……";
			// Picks one of four lines at random; the integer range 0–3 covers each case.
			switch (Random.Range(0, 4))
			{
			case 0:
				sickLine = "呃，我不应该吃那个的……";
				break;
			case 1:
				sickLine = "呕……好难受。";
				break;
			case 2:
				sickLine = "我感觉我要吐了。";
				break;
			case 3:
				sickLine = "……我肚子好痛。";
				break;
			}
			Tramp.theTramp.saySomething(sickLine);
			// The sick popup appears only when the tramp becomes sick. A tramp that is already
			// sick only says the line.
			if (trampMadeIll && !Tramp.theTramp.isSick)
			{
				Tramp.theTramp.isSick = true;
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SICK, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			}
		}
		Object.Destroy(base.gameObject);
	}
}

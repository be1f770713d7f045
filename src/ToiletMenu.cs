/*
 * Runs a toilet-stop panel. Once it has been enabled before and at least 3 seconds into the level,
 * enabling it calls TogglePauseOff, stops paper selling, picks the wait button state and slides
 * the panel in. The buttons wait an hour, restore hygiene or leave. Leaving slides the panel out,
 * fades the parent CanvasGroup and deactivates the parent, which runs OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ToiletMenu : MonoBehaviour
{
	public static bool isShowing;

	public RectTransform thePanel;

	public Image theBackgroundRenderer;

	/// <summary>
	/// Static, so the first enabling only sets this flag and does not show the panel.
	/// </summary>
	private static bool firstShown;

	public GameObject theWaitButton;

	public GameObject theWashButton;

	public GameObject theLeaveButton;

	public Text theText;

	public Text waitButtonText;

	public static ToiletMenu instance;

	public float price;

	public ToiletMenu()
	{
		price = 5f;
	}

	private void Start()
	{
		instance = this;
	}

	public void WaitButton()
	{
		// With this book effect, the wait button stops rain and warms the tramp instead of passing
		// time, and the buttons stay visible.
		if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.SURVIVAL_SKILLS)
		{
			TimeManager.theTimeManager.StopRain();
			Tramp.theTramp.SetWarmed();
			return;
		}
		Tramp.theTramp.isInToilet = true;
		theWaitButton.SetActive(value: false);
		theWashButton.SetActive(value: false);
		theLeaveButton.SetActive(value: false);
		// The hour is truncated before adding one, so at hours 14.6 this waits to 15.
		TimeManager.theTimeManager.WaitToHour((int)TimeManager.hours + 1);
	}

	public void WashButton()
	{
		MusicManager.theMusicManager.Wash();
		Tramp.theTramp.changeHygiene(100);
	}

	public void leaveButton()
	{
		MusicManager.theMusicManager.Click();
		MusicManager.theMusicManager.FadeAmbienceIn();
		// This stops a running movePanels or shopFade first, so two slides or fades never run at
		// once.
		StopAllCoroutines();
		Tramp.theTramp.DoZoom(zoomIn: false);
		StartCoroutine("movePanelsBack");
		StartCoroutine("shopFade");
	}

	private void OnEnable()
	{
		if (Time.timeSinceLevelLoad >= 3f && firstShown)
		{
			GameManager.theGameManager.TogglePauseOff();
			MusicManager.theMusicManager.FadeAmbienceOut();
			if (Tramp.theTramp.isSellingPapers)
			{
				Tramp.theTramp.stopSellingPapers();
			}
			SetCanUse();
			isShowing = true;
			StopAllCoroutines();
			StartCoroutine("movePanels");
		}
		else
		{
			firstShown = true;
		}
	}

	public void SetCanUse()
	{
		theWaitButton.SetActive(value: false);
		// Later checks win: in winter the label is replaced, and at or after closing hour the
		// button is hidden whatever was set above.
		if (TimeManager.isRaining || TimeManager.startedRaining)
		{
			waitButtonText.text = "寻求庇护";
			theWaitButton.SetActive(value: true);
		}
		if (GameManager.theGameManager.isWinter)
		{
			waitButtonText.text = "取暖";
			theWaitButton.SetActive(value: true);
		}
		if (TimeManager.hours >= GameManager.TOILET_CLOSE_HOUR)
		{
			theWaitButton.SetActive(value: false);
		}
	}

	private void OnDisable()
	{
		GameManager.theGameManager.TogglePauseOn();
		if (isShowing)
		{
			isShowing = false;
		}
	}

	private IEnumerator movePanels()
	{
		StopCoroutine("movePanelsBack");
		TimeManager.theTimeManager.TurnDayTime(false);
		float f = 0f;
		// Each frame lerps from the current x with f rising over about 1.5 seconds, so the panel
		// eases toward -220.
		while (f < 1f)
		{
			float f2 = thePanel.localPosition.x;
			f2 = Mathf.Lerp(f2, -220f, f);
			thePanel.localPosition = new Vector3(f2, 0f, thePanel.localPosition.z);
			yield return null;
			f += Time.deltaTime / 1.5f;
		}
	}

	private IEnumerator movePanelsBack()
	{
		StopCoroutine("movePanels");
		float f = 0f;
		while (f < 1f)
		{
			float f2 = thePanel.localPosition.x;
			f2 = Mathf.Lerp(f2, -720f, f);
			// Daytime returns once f passes 0.125, about 0.19 seconds in, and is then set again on
			// every later frame.
			if (f > 0.125f)
			{
				TimeManager.theTimeManager.TurnDayTime(true);
			}
			thePanel.localPosition = new Vector3(f2, 0f, thePanel.localPosition.z);
			yield return null;
			f += Time.deltaTime / 1.5f;
		}
	}

	private IEnumerator shopFade()
	{
		yield return new WaitForSeconds(0.25f);
		CanvasGroup canvasGroup = base.transform.parent.GetComponent<CanvasGroup>();
		// f rises twice per second, so the fade takes about half a second.
		for (float f = 0f; f < 1f; f += Time.deltaTime * 2f)
		{
			canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0f, f);
			yield return null;
		}
		canvasGroup.alpha = 0f;
		yield return new WaitForSeconds(0.15f);
		Tramp.theTramp.updateScale();
		isShowing = false;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		// Deactivating the parent also disables this object, which calls OnDisable.
		base.transform.parent.gameObject.SetActive(value: false);
	}
}

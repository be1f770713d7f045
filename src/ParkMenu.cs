/*
 * Slides a park panel in and out, then fades and hides its parent canvas on leaving. After the
 * first enable and the first 3 seconds of a level, OnEnable stops paper selling, sets isShowing
 * and runs movePanels, which turns daytime off and eases the panel toward x -220. SleepButton and
 * leaveButton run movePanelsBack, which turns daytime on and eases toward -720; leaveButton also
 * runs shopFade. Coroutines start by name so StopCoroutine by string can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParkMenu : MonoBehaviour {
	public static bool isShowing;
	public RectTransform thePanel;
	
	public Image theBackgroundRenderer;
	static bool firstShown;
	public GameObject theSleepButton;
	public GameObject theLeaveButton;

	public Text theText;
	public static ParkMenu instance;


	void Start(){
		instance = this;
	}


	public void SleepButton(){
		MusicManager.theMusicManager.Click ();
		Tramp.theTramp.isInPark=true;
		ParkMapManager.instance.gameObject.SetActive(true);
		ParkMapManager.instance.OpenMap ();

		StopAllCoroutines ();
		StartCoroutine ("movePanelsBack");
	}

	public IEnumerator nightWait()
	{
		theBackgroundRenderer.color = Color.clear;

		yield return new WaitForSeconds (0.41f);

		leaveButton ();
	}

	public void leaveButton(){
		MusicManager.theMusicManager.Click ();
		StopAllCoroutines ();
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
		Tramp.theTramp.isInPark=false;
		Tramp.theTramp.DoZoom (false);
	}

	void OnEnable(){
		// firstShown is static, so only the first enable per run is skipped, besides any within 3
		// seconds of level load.
		if(Time.timeSinceLevelLoad < 3 || firstShown == false){
			firstShown = true;
			return;
		}

		if (Tramp.theTramp.isSellingPapers)
			Tramp.theTramp.stopSellingPapers ();

		SetCanUse ();

		isShowing = true;

		StopAllCoroutines ();

		StartCoroutine ("movePanels");
	}
	public void SetCanUse(){
	}
	void OnDisable(){
		// Runs before the isShowing check, so it happens on every disable.
		GameManager.theGameManager.TogglePauseOn ();
		if (!isShowing)
			return;
		isShowing = false;


	}

	IEnumerator movePanels()
	{
		StopCoroutine ("movePanelsBack");
		TimeManager.theTimeManager.TurnDayTime (false);
		float i = 0;
		float rate = 1/4f;
		while (i < 1f) {
			float startSpot = thePanel.localPosition.x;
			// Lerping from the current position with a growing i eases out; rate 1/4 makes the
			// loop last about 4 seconds.
			startSpot = Mathf.Lerp (startSpot, -220, i);
			thePanel.localPosition = new Vector3(startSpot, 0, thePanel.localPosition.z);
			yield return null;
			i += Time.deltaTime * rate;
		}
	}
	IEnumerator movePanelsBack()
	{
		StopCoroutine ("movePanels");
		TimeManager.theTimeManager.TurnDayTime (true);
		float i = 0;
		float rate = 1/1.5f;
		while (i < 1f) {
			float startSpot = thePanel.localPosition.x;
			startSpot = Mathf.Lerp (startSpot, -720, i);
			// Stops near i 0.93, about 1.4 seconds at rate 1/1.5, so the last step is never
			// applied.
			if (i > 0.93f)
				break;
			thePanel.localPosition = new Vector3(startSpot, 0, thePanel.localPosition.z);
			yield return null;
			i += Time.deltaTime * rate;
		}
	}

	IEnumerator shopFade()
	{
		yield return new WaitForSeconds (0.25f);
		CanvasGroup cGroup = transform.parent.GetComponent<CanvasGroup> ();

		float i = 0;
		float rate = 3f;
		while (i < 1f) {
			cGroup.alpha = Mathf.Lerp (cGroup.alpha, 0, i);
			yield return null;
			i += Time.deltaTime * rate;
		}
		// Forces exactly zero, since the final Lerp step may leave a remainder.
		cGroup.alpha = 0;
		yield return new WaitForSeconds(0.1f);
		Tramp.theTramp.updateScale ();

		isShowing = false;

		cGroup.interactable = false;
		cGroup.blocksRaycasts = false;
		transform.parent.gameObject.SetActive(false);
	}
}

/*
 * A confirmation countdown shown after a resolution change. If ConfirmButton saves the settings
 * first, the coroutine stops; otherwise the resolution is reverted when the countdown ends. The
 * static instance is set in Awake and cleared in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionTimer : MonoBehaviour
{
	public static ResolutionTimer instance;
	public SettingsManager theSettingsManager;
	public CanvasGroup theCanvasGroup;
	public Text countdownText;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void ShowResolutionTimer()
	{
		// This stops any earlier countdown so that a repeat call restarts the timer rather than
		// running two at once.
		StopAllCoroutines();

		theCanvasGroup.alpha = 1;
		theCanvasGroup.interactable = true;
		theCanvasGroup.blocksRaycasts = true;

		StartCoroutine("DoTimer");
	}

	public void ConfirmButton()
	{
		theCanvasGroup.alpha = 0;
		theCanvasGroup.interactable = false;
		theCanvasGroup.blocksRaycasts = false;

		if (theSettingsManager)
			theSettingsManager.SaveData();

		StopAllCoroutines();
	}

	public void RevertButton()
	{
		theCanvasGroup.alpha = 0;
		theCanvasGroup.interactable = false;
		theCanvasGroup.blocksRaycasts = false;

		if (theSettingsManager)
			theSettingsManager.RevertResolution();

		// The pause menu also reverts, except when scene index 0 is loaded.
		if (PauseMenu.instance && !Application.loadedLevel.Equals(0))
			PauseMenu.instance.RevertResolution();
	}

	IEnumerator DoTimer()
	{
		int curTime = 10;
		WaitForSeconds sec = new WaitForSeconds(1);

		// This shows 11 values from 10 down to 0, one per second, so the revert comes about 11
		// seconds after the timer starts.
		for (int i = curTime; i > -1; i--)
		{
			countdownText.text = i.ToString();
			yield return sec;
		}

		RevertButton();
	}
}

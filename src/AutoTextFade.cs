/*
 * Fades a UI Text between its starting colour and fadeToColour, using the same self-restarting
 * fade and fadeColour pair as the sprite fader. It adds handling for the scene with build index 0.
 * Menu text begins fading after a two-second wait, and a click in that scene changes the cycle to
 * 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutoTextFade : MonoBehaviour
{
	public float fadeRate = 1f;

	public Color fadeToColour = Color.white;

	public bool fadeOnce = false;

	public bool isMenuText = false;

	public float delay = 0f;

	private Color fadeFromColour;

	private Text theText;

	private bool isFading = false;

	public AudioClip clip;

	private void Start()
	{
		theText = GetComponent<Text>();
		fadeFromColour = theText.color;
		if (!isMenuText)
		{
			StartCoroutine("fade");
		}
		else
		{
			StartCoroutine("wait");
		}
		Scene activeScene = SceneManager.GetActiveScene();
		// In scene 0, fadeOnce text is halted at white and looping text starts invisible,
		// overriding whatever the coroutines just started.
		if (activeScene.buildIndex == 0 && fadeOnce)
		{
			StopAllCoroutines();
			theText.color = Color.white;
		}
		if (SceneManager.GetActiveScene().buildIndex == 0 && !fadeOnce)
		{
			theText.color = Color.clear;
		}
	}

	private void Update()
	{
		// The 0.5 s guard ignores clicks right after load. Restarting fade flips isFading again,
		// so the next blend heads the opposite way from the last one.
		if (SceneManager.GetActiveScene().buildIndex == 0 && Input.GetMouseButtonDown(0) && Time.timeSinceLevelLoad > 0.5f && isMenuText)
		{
			StopAllCoroutines();
			fadeRate = 2.5f;
			StopCoroutine("fade");
			StartCoroutine("fade");
		}
	}

	private IEnumerator fade()
	{
		yield return new WaitForSeconds(delay);
		isFading = !isFading;
		StopCoroutine("fadeColour");
		StartCoroutine("fadeColour");
		yield return new WaitForSeconds(fadeRate);
		if (!fadeOnce)
		{
			StartCoroutine("fade");
		}
	}

	private IEnumerator fadeColour()
	{
		Color tempColour = fadeFromColour;
		if (isFading)
		{
			tempColour = fadeToColour;
		}
		for (float timer = 0f; timer < 1f; timer += Time.deltaTime / fadeRate)
		{
			Color theColour = Color.Lerp(theText.color, tempColour, timer);
			theText.color = theColour;
			yield return null;
		}
	}

	private IEnumerator wait()
	{
		yield return new WaitForSeconds(2f);
		StopCoroutine("fade");
		StartCoroutine("fade");
	}
}

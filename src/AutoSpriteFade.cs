/*
 * Makes a sprite swing between its starting colour and fadeToColour. After each delay, fade flips
 * the direction flag and restarts fadeColour, which blends the renderer toward the chosen colour
 * over about fadeRate seconds. Unless fadeOnce is set, fade then relaunches itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSpriteFade : MonoBehaviour
{
	public float fadeRate = 1f;

	public Color fadeToColour = Color.white;

	public bool fadeOnce = false;

	public bool isNightSprite = false;

	public float delay = 0f;

	private Color fadeFromColour;

	private SpriteRenderer theRenderer;

	private bool isFading = false;

	private void Start()
	{
		theRenderer = GetComponent<SpriteRenderer>();
		fadeFromColour = theRenderer.color;
		// Start leaves night sprites at their own colour.
		if (isNightSprite)
		{
			return;
		}
		StartCoroutine("fade");
	}

	public IEnumerator fade()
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

	public IEnumerator fadeColour()
	{
		Color tempColour = fadeFromColour;
		if (isFading)
		{
			tempColour = fadeToColour;
		}
		// The timer rises by deltaTime/fadeRate each frame, so with fadeRate 2 at 60 fps the blend
		// lasts about 120 frames.
		for (float timer = 0f; timer < 1f; timer += Time.deltaTime / fadeRate)
		{
			Color theColour = Color.Lerp(theRenderer.color, tempColour, timer);
			theRenderer.color = theColour;
			yield return null;
		}
	}
}

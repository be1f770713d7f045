/*
 * Fades a sprite icon in while raising it, then fades it out and moves it far off-screen. DoShow
 * saves the start and raised positions that Show and DoHide read. Every entry point first stops
 * running coroutines, so only one animation moves the icon at a time.
 */
using UnityEngine;
using System.Collections;


public class EnterBuildingIcon : MonoBehaviour
{
	SpriteRenderer theRenderer;

	Vector3 thePosition;
	Vector3 theStartPosition;

	Color targetColour;

	public bool isShowing;

	void Start()
	{
		// This dark, fully transparent colour makes the icon start invisible, and DoHide fades
		// back to it.
		targetColour = new Color(0.1f, 0.1f, 0.1f, 0);
		theRenderer = GetComponent<SpriteRenderer>();

		theRenderer.color = targetColour;
	}

	void OnEnable()
	{
		
	}

	public void hide()
	{
		StopAllCoroutines();
		StartCoroutine("DoHide");
	}

	public void Stop()
	{
		StopAllCoroutines();
	}

	public void DoShow()
	{
		// DoShow does nothing while the player can't move, is inside a building, is in a talk, or
		// while a popup or the pause menu is open.
		if(!Tramp.theTramp.canMove || Popup.isShowing || GameManager.theGameManager.IsInBuilding() || PauseMenu.isShowing || Person.someoneIsTalking)
		{
			return;
		}

		StopAllCoroutines();

		transform.position = new Vector3(transform.position.x, transform.position.y, 25f);

		thePosition = new Vector3(transform.position.x, transform.position.y + 0.7f, transform.position.z);
		theStartPosition = transform.position;

		StartCoroutine("Show");
	}
	
	IEnumerator Show()
	{
		float currentTime = 0f;
		
		while(currentTime < 1f)
		{
			theRenderer.color = Color.Lerp(theRenderer.color, Color.white, currentTime);
			transform.position = Vector3.Lerp(transform.position, thePosition, currentTime);
			// Each frame adds deltaTime*2.5, so the loop runs about 0.4 s; lerping from the
			// current value eases into white and the raised spot.
			currentTime += Time.deltaTime * 2.5f;
			yield return null;
		}
		
		// This is reached only if the loop finishes; calling hide or Stop partway leaves isShowing
		// unchanged.
		isShowing = true;
	}

	IEnumerator DoHide()
	{
		float currentTime = 0f;

		while(currentTime < 1f)
		{
			theRenderer.color = Color.Lerp(theRenderer.color, targetColour, currentTime);
			transform.position = Vector3.Lerp(transform.position, theStartPosition, currentTime);
			currentTime += Time.deltaTime * 3f;
			yield return null;
		}

		isShowing = false;

		transform.position = new Vector3(999f, 999f, 999f);
	}
	
}

/*
 * Runs a clickable bench: at Start, and whenever UpdateAntiHomeless is called, it rolls against
 * the government anti-sleep-bench event level and may switch to the anti-homeless sprite. Clicking
 * sets used and starts the wait coroutine, which checks every 0.2 seconds until the tramp is
 * within 1.35 units horizontally. It then shows either the anti-homeless popup or the bench popup,
 * and in the second case it stores itself in the static currentUsingBench. Hovering swaps in a
 * custom cursor only while none of the listed menus is open, and leaving resets it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class Bench : MonoBehaviour 
{
	public static Bench currentUsingBench;
	public bool used;
	public GameObject benchMessage;
	public Interactable theInteractable;

	public Texture2D cursoritem;

	public Sprite antiHomelessSprite;
	public bool isAntiHomeless;

	public GameObject cardboardSign;
	public GameObject cup;

	void Start()
	{
		cup.SetActive(false);
		cardboardSign.SetActive(false);
		theInteractable = GetComponent<Interactable>();
		int value = 0;
		// Levels 1, 2 and 3 give 2, 4 or 6 chances in 10, and any other level leaves value at 0,
		// so the bench never turns. For example, at level 2 value is 4 and the integer
		// Random.Range(0, 10) succeeds on 0 to 3, which is 40%.
		switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES))
		{
			case 1:
				value += 2;
				break;
			case 2:
				value += 4;
				break;
			case 3:
				value += 6;
				break;

		}
		if (Random.Range(0, 10) < value)
		{
			isAntiHomeless = true;
			GetComponent<SpriteRenderer>().sprite = antiHomelessSprite;
		}
	}

	/// <summary>
	/// Re-rolls with the same odds as Start, but it only ever sets isAntiHomeless to true, so a
	/// bench that has already turned stays turned.
	/// </summary>
	public void UpdateAntiHomeless()
	{
		int value = 0;
		switch (GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES))
		{
			case 1:
				value += 2;
				break;
			case 2:
				value += 4;
				break;
			case 3:
				value += 6;
				break;

		}
		if (Random.Range(0, 10) < value)
		{
			isAntiHomeless = true;
			GetComponent<SpriteRenderer>().sprite = antiHomelessSprite;
		}
	}

	void OnMouseDown()
	{
		if(EventSystem.current && EventSystem.current.IsPointerOverGameObject())
			return;

		// used blocks further clicks until wait finds the tramp in range, and StopAllCoroutines
		// clears any earlier wait before a new one starts.
		if(used == false && Tramp.theTramp.isOnBench == false && Tramp.theTramp.canMove && GameManager.theGameManager.IsInBuilding() == false
			&& Popup.isShowing == false && PauseMenu.isShowing == false)
		{
			used = true;
			StopAllCoroutines();
			StartCoroutine("wait");
			MusicManager.theMusicManager.BigClick ();
		}
	}

	void OnMouseEnter()
	{
		if(EventSystem.current && EventSystem.current.IsPointerOverGameObject())
			return;

		if(used == false && ParkMenu.isShowing == false && SyndicateManager.isShowing == false && PayphoneMenu.isShowing == false && SubwayMenu.isShowing == false
			 && BusManager.isShowing == false && VendorMenu.isShowing == false  && PoliceMenu.isShowing == false && BuildingMenu.isShowing == false
			  && LaundretteMenu.isShowing == false && TrashMenu.isShowing == false && ToiletMenu.isShowing == false && LibraryMenu.isShowing == false
			   && BankMenu.isShowing == false && Popup.isShowing == false && NightEvent.isShowing == false && HouseMenu.isShowing == false
				&& BarMenu.isShowing == false && ClinicMenu.isShowing == false && ShelterMenu.isShowing == false && Tramp.theTramp.canMove == true 
					&& JobsMenu.isShowing == false && PauseMenu.isShowing == false && Tramp.isBusking == false)
		{
			if(Application.platform == RuntimePlatform.WebGLPlayer)
		       Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.Auto);
			else
				Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.ForceSoftware);
				
			Building.cursorSet = false;
			Cursor.visible = true;
		}
	}

	void OnMouseExit()
	{
		// Unlike OnMouseEnter, this does not check NightEvent or whether the tramp can move, so
		// the cursor still resets in those cases.
		if(	BuildingMenu.isShowing == false && SyndicateManager.isShowing == false && VendorMenu.isShowing == false
		   && PayphoneMenu.isShowing == false && BusManager.isShowing == false && SubwayMenu.isShowing == false
		   && ParkMenu.isShowing == false  && PoliceMenu.isShowing == false && LaundretteMenu.isShowing == false 
		   && TrashMenu.isShowing == false && ToiletMenu.isShowing == false && Popup.isShowing == false && BarMenu.isShowing == false
		   && BankMenu.isShowing == false && LibraryMenu.isShowing == false && HouseMenu.isShowing == false && ClinicMenu.isShowing == false 
		   && ShelterMenu.isShowing == false && JobsMenu.isShowing == false && PauseMenu.isShowing == false && Tramp.isBusking == false)
		{
			if(Application.platform == RuntimePlatform.WebGLPlayer)
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			else
				Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
		}
	}

	/// <summary>
	/// Shows or hides the sign and the cup independently; Start hides both.
	/// </summary>
	public void UseItems(bool signOn, bool cupOn)
	{
		cardboardSign.SetActive(signOn);
		cup.SetActive(cupOn);
	}

	/// <summary>
	/// While the tramp is out of range, this restarts itself by name and so keeps polling. For
	/// example, with the bench at x=5 and the tramp at x=3.8, the difference is 1.2, which is
	/// inside ±1.35, so the popup opens.
	/// </summary>
	IEnumerator wait()
	{
		yield return new WaitForSeconds(0.2f);

		if(transform.position.x - Tramp.theTramp.transform.position.x < 1.35f &&
			 transform.position.x - Tramp.theTramp.transform.position.x > -1.35f)
		{
			used = false;

			if(isAntiHomeless)
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ANTI_HOMELESS_BENCH, "");
			else
			{
				// Set only for a usable bench; the anti-homeless branch leaves the previous value
				// in place.
				currentUsingBench = this;
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.BENCH, "");
				Popup.thePopup.thePositionObject = gameObject;
			}
		}
		else
			StartCoroutine("wait");
	}
}

/*
 * Lets the player click this object to make the tramp wash once he stands near it, and swaps the
 * mouse cursor while hovering over it. A click plays a sound and restarts a coroutine that checks
 * every 0.1 seconds whether the tramp is within 0.45 units horizontally, then calls wash. Cursor
 * changes are skipped while any of the listed menus is showing or the tramp is busking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fountain : MonoBehaviour
{

	public Texture2D cursorTexture;
	void OnMouseDown()
	{
		//IF WE ARE HOVERING OVER AN UI ELEMENT STOP
		if(UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		// Clicks are ignored while the tramp cannot move.
		if(!Tramp.theTramp.canMove)
		{
			return;
		}
		MusicManager.theMusicManager.BigClick ();
		// Stopping first means repeated clicks leave only one polling loop running.
		StopAllCoroutines();
		StartCoroutine("wait");
	}

	void OnMouseEnter()
	{
		//IF WE ARE HOVERING OVER AN UI ELEMENT STOP
		if(UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		if(!BuildingMenu.isShowing && !SyndicateManager.isShowing && !PayphoneMenu.isShowing && !SubwayMenu.isShowing && !BusManager.isShowing && !VendorMenu.isShowing && !ParkMenu.isShowing && !LaundretteMenu.isShowing && !PoliceMenu.isShowing && !ToiletMenu.isShowing && !TrashMenu.isShowing && !LibraryMenu.isShowing && !BankMenu.isShowing && !Popup.isShowing && !NightEvent.isShowing && !HouseMenu.isShowing && !BarMenu.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !PauseMenu.isShowing && !Tramp.isBusking)
		{
			// The Linux player uses Auto cursor mode; other platforms force software rendering.
			if(Application.platform == RuntimePlatform.LinuxPlayer)
			{
				Cursor.SetCursor(cursorTexture,Vector2.zero, CursorMode.Auto);
			}
			else
			{
				Cursor.SetCursor(cursorTexture,Vector2.zero, CursorMode.ForceSoftware);
			}
		}
	}
	void OnMouseExit()
	{
		if(!BuildingMenu.isShowing && !SyndicateManager.isShowing && !PayphoneMenu.isShowing && !SubwayMenu.isShowing && !BusManager.isShowing && !ParkMenu.isShowing && !VendorMenu.isShowing && !Popup.isShowing && !LaundretteMenu.isShowing && !PoliceMenu.isShowing && !ToiletMenu.isShowing && !TrashMenu.isShowing && !BankMenu.isShowing && !LibraryMenu.isShowing && !HouseMenu.isShowing && !BarMenu.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !PauseMenu.isShowing && !Tramp.isBusking)
		{
			if(Application.platform == RuntimePlatform.LinuxPlayer)
			{
				// A null texture restores the default cursor.
				Cursor.SetCursor(null,Vector2.zero, CursorMode.Auto);
			}
			else
			{
				Cursor.SetCursor(null,Vector2.zero, CursorMode.ForceSoftware);
			}
		}
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(0.1f);
		// Example: with this object at x=3.0 and the tramp at 2.7, the gap of 0.3 is inside the
		// exclusive ±0.45 window, so wash runs. With the tramp at 2.5, the gap of 0.5 is outside
		// it, so polling continues.
		if(transform.position.x - Tramp.theTramp.transform.position.x < 0.45f && transform.position.x - Tramp.theTramp.transform.position.x > -0.45f)
		{
			Tramp.theTramp.wash();
		}
		else
		{
			// Each check starts a fresh coroutine, so polling ends only when the tramp arrives or
			// another click stops it.
			StartCoroutine("wait");
		}
	}
}

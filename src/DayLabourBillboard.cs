using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DayLabourBillboard : MonoBehaviour
{
    public Interactable theInteractable;

    //The cursor that overrides the cursor image.
    public Texture2D cursoritem;

    //This list greats tramps who ar waiting for the billboard.
    public List<OtherTramp> waitingTramps = new List<OtherTramp>();

    //Method that triggers when the user clicks on the billboard.
    void OnMouseDown()
    {
        //Null ref check to see if the user has clicked on a UI element.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (Tramp.theTramp.canMove && !Popup.isShowing &&
            !PauseMenu.isShowing &&
            !GameManager.theGameManager.IsInBuilding())
        {
            // Cancels any pending or looping wait from an earlier click, so repeated clicks don't
            // stack several checks that could each open a prompt.
            StopAllCoroutines();
            // Started by name, so the string must match the coroutine method name exactly.
            StartCoroutine("wait");
            MusicManager.theMusicManager.BigClick();
        }
    }

    //Coroutine that delays the interaction. 
    //Allows the player to move away from the billboard without activating the billboard.
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.2f);

        // Only horizontal distance counts, and the range is open: a gap of exactly 1.5 units on
        // either side is out of range.
        if (transform.position.x - Tramp.theTramp.transform.position.x < 1.5f &&
            transform.position.x - Tramp.theTramp.transform.position.x > -1.5f)
        {
            //The player cannot participate in day labour if it is too late
            if(TimeManager.hours >= DayLabourManager.CLOSED_HOUR)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DAY_LABOUR_TOO_LATE,
                    string.Empty, null, PERK_TYPES.BEGGING, 0f);
            } 
            else
            {
                //Pass the competitors to the day labour manager
                //Populate the billboard for the day labour manager.
                if (waitingTramps.Count > 0)
                {
                    // This stores a reference to the same list, not a copy, so later removals from
                    // waitingTramps and ClearWaitingTramps also change currentCompetitors. With an
                    // empty queue the manager keeps whatever competitors it held before.
                    DayLabourManager.instance.currentCompetitors = waitingTramps;
                }

                // Set on every in-range click before the prompt, even when no tramps are waiting.
                DayLabourManager.instance.currentBillboard = this;

                //Show day labour prompt
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DAY_LABOUR_PROMPT,
                    string.Empty, null, PERK_TYPES.BEGGING, 0f);
            }
        }
        else
        {
            // The player was out of range, so check again every 0.2 s until they come within
            // range. Only StopAllCoroutines on a later click ends this loop.
            StartCoroutine("wait");
        }
    }

    //Adds a new tramp to the list of other tramps that are waiting for the billboard. 
    public void AddWaitingTramp(OtherTramp theTramp)
    {
        waitingTramps.Add(theTramp);
    }

    //Removes a tramp from the tramp list.
    public void RemoveWaitingTramp(OtherTramp theTramp)
    {
        //Remove from the billboard queue.
        if (waitingTramps.Contains(theTramp))
        {
            waitingTramps.Remove(theTramp);
        }

        //Remove from the list of currently active tramps.
        if (DayLabourManager.instance.currentCompetitors.Contains(theTramp))
        {
            DayLabourManager.instance.currentCompetitors.Remove(theTramp);
        }
    }

    //Removes all of the tramps from the waiting tramps. 
    public void ClearWaitingTramps()
    {
        waitingTramps.Clear();
    }

    //Hover state that changes the cursor to the item cursor so the user
    //knows they can click the item.
    private void OnMouseEnter()
    {
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (!BuildingMenu.isShowing && !SyndicateManager.isShowing &&
            !PayphoneMenu.isShowing && !SubwayMenu.isShowing && !GameManager.theGameManager.IsInBuilding()
            && !BusManager.isShowing && !VendorMenu.isShowing && !ParkMenu.isShowing &&
            !LaundretteMenu.isShowing && !PoliceMenu.isShowing && !ToiletMenu.isShowing &&
            !TrashMenu.isShowing && !LibraryMenu.isShowing && !BankMenu.isShowing &&
            !Popup.isShowing && !NightEvent.isShowing
            && !HouseMenu.isShowing && !BarMenu.isShowing &&
            !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing &&
            !PauseMenu.isShowing && !Tramp.isBusking)
        {
            // WebGL gets the Auto cursor mode; other platforms force the software cursor.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.ForceSoftware);
            }
            Building.cursorSet = false;
        }
    }

    //Hover state that changes the cursor to the regular cursor when the 
    //user moves away from the billboard.
    private void OnMouseExit()
    {
        if (!BuildingMenu.isShowing && !SyndicateManager.isShowing &&
            !PayphoneMenu.isShowing && !SubwayMenu.isShowing && !BusManager.isShowing &&
           !ParkMenu.isShowing && !Popup.isShowing && !VendorMenu.isShowing &&
            !PoliceMenu.isShowing && !LaundretteMenu.isShowing && !ToiletMenu.isShowing &&
            !TrashMenu.isShowing && !LibraryMenu.isShowing && !HouseMenu.isShowing
            && !BankMenu.isShowing && !BarMenu.isShowing &&
            !ClinicMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing &&
            !PauseMenu.isShowing && !Tramp.isBusking)
        {
            // A null texture restores the default cursor, using the same per-platform mode as on
            // enter.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
            }
        }
    }
}

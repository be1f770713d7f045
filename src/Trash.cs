using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A street bin, placed from a prefab by GameManager.createLevelData, which keeps every bin in
/// allTrashCans. A click waits for the tramp to reach it, then offers a search (the TRASH popup, or
/// the policeman's chase with police near), lights it when the tramp has picked a lighter or
/// matches, or lets the tramp warm up at it while it burns. TimeManager puts every fire out at
/// dawn through Reset.
/// </summary>
public class Trash : MonoBehaviour
{
    public bool onFire;

    // The flames, a child that the prefab keeps inactive until the bin is lit.
    public GameObject theFire;

    public void OnMouseDown()
    {
        // A click that lands on a UI element over the bin must not also use the bin.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (GameManager.theGameManager.IsInBuilding() || !Tramp.theTramp.canMove || Popup.isShowing || PauseMenu.isShowing)
        {
            return;
        }

        MusicManager.theMusicManager.BigClick();

        // Restarting keeps a single wait loop per bin.
        StopCoroutine("Wait");
        StartCoroutine("Wait");
    }

    /// <summary>
    /// Checks every 0.2 s, by restarting itself, until the tramp is within 2 units in x.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);

        if (transform.position.x - Tramp.theTramp.transform.position.x < 2 && transform.position.x - Tramp.theTramp.transform.position.x > -2)
        {
            // Matches light the bin at once; a lighter runs the fire bar. One unit of the chosen
            // item is used up here, where the bin is picked (InventoryButton only arms the flag).
            if (Tramp.theTramp.isSettingFireFast && !onFire)
            {
                Tramp.theTramp.isSettingFireFast = false;
                Tramp.theTramp.isSettingFire = false;
                InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.MATCHES, 1);
                StartFire();
            }
            else if (Tramp.theTramp.isSettingFire || Tramp.theTramp.isSettingFireFast || onFire)
            {
                // A burning bin needs no lighter: the same bar warms the tramp instead.
                if (Tramp.theTramp.isSettingFire && !onFire)
                {
                    InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.LIGHTER, 1);
                }
                Tramp.theTramp.isSettingFire = false;
                Tramp.theTramp.isSettingFireFast = false;
                TrashFireMenu.instance.currentTrash = this;
                TrashFireMenu.instance.StartBreakIn();
            }
            // With police near, the tramp is held and chased for searching the bin.
            else if (Tramp.theTramp.isPoliceNear)
            {
                Tramp.theTramp.canMove = false;
                PedestrianManager.thePedestrianManager.theCurrentPoliceman.isChasingForTrash = true;
                PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
            }
            else
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.TRASH, string.Empty);
            }
        }
        else
        {
            StartCoroutine("Wait");
        }
    }

    public void StartFire()
    {
        onFire = true;
        theFire.SetActive(true);
    }

    /// <summary>
    /// Puts the fire out; called for every bin at dawn.
    /// </summary>
    public void Reset()
    {
        onFire = false;
        theFire.SetActive(false);
    }
}

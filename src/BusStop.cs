/*
 * Makes this object a clickable bus stop. Hovering shows a custom cursor unless a UI element, a
 * bus trip, a conversation, a popup or a building interior is in the way, or the player character
 * cannot move. A click under the same conditions waits until the character is within 1.5 units
 * horizontally. It then either freezes the character and starts the bus manager's fade, if the
 * player has at least £1 or a bus pass, or has the character say they need £1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BusStop : MonoBehaviour {
    CanvasGroup theGroup;
    public Texture2D cursorTexture;

    void Start () {
        theGroup = GameObject.FindGameObjectWithTag("BUSMENU").GetComponent<CanvasGroup>();
    }

    private void OnMouseEnter() {
        if(UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { return;}
        if(BusManager.instance.busMoving || Person.someoneIsTalking || Popup.isShowing || GameManager.theGameManager.IsInBuilding() || !Tramp.theTramp.canMove) {return;}
        if (Application.platform == RuntimePlatform.LinuxPlayer) {
            // The cursor hotspot is a third of the texture's size, so a 48×48 texture gives
            // (16,16). Linux uses the Auto cursor mode; every other platform forces a software
            // cursor.
            Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 3, cursorTexture.height/3), CursorMode.Auto);
        } else {
            Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 3, cursorTexture.height/3), CursorMode.ForceSoftware);
        }
    }

    private void OnMouseExit() {
        if (Application.platform == RuntimePlatform.LinuxPlayer) {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        } else {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        }
    }

    private void OnMouseDown() {
        if(UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { return;}
        if(BusManager.instance.busMoving || Person.someoneIsTalking || Popup.isShowing || GameManager.theGameManager.IsInBuilding() || !Tramp.theTramp.canMove) {return;}
        MusicManager.theMusicManager.BigClick();
        // Stopping first means a repeated click restarts the single wait instead of stacking
        // several.
        StopAllCoroutines();
        StartCoroutine("WaitForClose");
    }

    IEnumerator WaitForClose() {
        // Polls once per frame with strict bounds, so a gap of exactly 1.5 keeps waiting.
        while(!(transform.position.x - Tramp.theTramp.transform.position.x < 1.5f && transform.position.x - Tramp.theTramp.transform.position.x > -1.5F)) {
            yield return null;
        }
        if(Tramp.cashAmount >= 1f || InventoryManager.instance.GetItemCount(ITEM_TYPES.BUSPASS) > 0) {
            // Clearing canMove also makes the hover and click guards reject further input.
            Tramp.theTramp.canMove = false;
            BusManager.instance.DoFade();
        }
        else
            Tramp.theTramp.saySomething("我需要£1才能乘坐公交……");
    }
}

/*
 * Manages the slide-out pocket bar of quick-item slots and keeps their contents in PlayerPrefs.
 * ToggleMenu tweens the bar between its starting local y and a configured end y, and fades the
 * slot group in or out. Slots are loaded in Start through LoadData, where each slot index maps to
 * a "QuickSlots" key plus the index. A stored -1 marks an empty slot, and any other value is cast
 * to an item type. SaveData must be called to write the current slot states back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PocketManager : MonoBehaviour
{
    public static PocketManager instance;

    /// <summary>
    /// Target local y for the open bar; the closed position is captured from the scene in Start.
    /// </summary>
    public float pocketBarEndYPosition;
    float pocketBarStartYPosition;
    public GameObject pocketBar;

    public CanvasGroup theSlotsGroup;

    public QuickBarSlot[] theQuickBarSlots;

    public QuickBarSlot currentlySelectedSlot;

    public bool isOpen = false;

    void Start()
    {
        instance = this;
        pocketBarStartYPosition = pocketBar.transform.localPosition.y;

        LoadData();
    }

    public void ToggleMenu()
    {
        // Cancels any running tween first so that rapid toggles don't fight over the bar's
        // position.
        LeanTween.cancel(pocketBar);

        if (isOpen)
        {
            LeanTween.moveLocalY(pocketBar, pocketBarStartYPosition, 0.5f).setEase(LeanTweenType.easeOutCirc);
        }
        else
        {
            LeanTween.moveLocalY(pocketBar, pocketBarEndYPosition, 0.65f).setEase(LeanTweenType.easeOutCirc);
        }

       if(!PauseMenu.isShowing && !GameManager.theGameManager.IsInBuilding())
         MusicManager.theMusicManager.Click();

        StopCoroutine("DoFade");
        // DoFade runs up to its first yield before isOpen flips below, so it sees the state from
        // before the toggle.
        StartCoroutine("DoFade");

        // The state flips after the tween and fade have been started from the old value.
        isOpen = !isOpen;
    }

    public void UpdateSlots()
    {
        for(int i = 0; i < theQuickBarSlots.Length; i++)
        {
            theQuickBarSlots[i].setupPerks();
        }
    }

    IEnumerator DoFade()
    {
        // Closing fades to 0 at once; opening waits 0.35 seconds so the slots appear after the bar
        // has started sliding in.
        float endAmount = 1;
        if(isOpen)
        {
            endAmount = 0;
        }
        else
        {
            yield return new WaitForSeconds(0.35f);
        }

        float theTime = 0;

        while (theTime < 1)
        {
            theSlotsGroup.alpha = Mathf.Lerp(theSlotsGroup.alpha, endAmount, theTime);
            yield return null;
            theTime += Time.deltaTime;
        }
    }

    public void SetItemSlot(QuickBarSlot theSlot, ITEM_TYPES theType)
    {
    
        theSlot.theItem = theType;
        theSlot.currentState = ItemSlotStates.FILLED;
        theSlot.setupPerks();
    }

    public void EmptySlot(QuickBarSlot theSlot)
    {
        // Empty slots carry the TRASH item type alongside the EMPTY state, so the state, not the
        // item, marks them as empty.
        theSlot.theItem = ITEM_TYPES.TRASH;
        theSlot.currentState = ItemSlotStates.EMPTY;
        theSlot.setupPerks();
    }

    public void LoadData()
    {
        for(int i = 0; i < theQuickBarSlots.Length; i++)
        {
            // A missing key defaults to -1, so first-time players get all slots empty.
            int theValue = PlayerPrefs.GetInt("QuickSlots" + i, -1);

            if(theValue == -1)
            {
                EmptySlot(theQuickBarSlots[i]);
            }
            else
            {
                ITEM_TYPES theType = (ITEM_TYPES)theValue;
                SetItemSlot(theQuickBarSlots[i], theType);
            }
        }
    }

    public void SaveData()
    {
        for(int i = 0; i < theQuickBarSlots.Length; i++)
        {
            if(theQuickBarSlots[i].currentState == ItemSlotStates.FILLED)
            {
                PlayerPrefs.SetInt("QuickSlots" + i, (int)theQuickBarSlots[i].theItem);
            }
            else
            {
                // Saving writes every slot index, so stale keys from earlier saves are overwritten
                // with -1.
                PlayerPrefs.SetInt("QuickSlots" + i, -1);
            }
        }
    }
}

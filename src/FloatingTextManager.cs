/*
 * Shows short floating labels that rise from world positions, drawing each label from a fixed pool
 * of reusable entries, with a plain-text pool and an icon pool. Each create call first checks
 * global display flags. It counts every active entry across both pools and raises the target by
 * that count so new labels stack above old ones. It then projects the point from the world camera
 * into the UI camera and activates the first inactive entry. If every entry in the chosen pool is
 * busy, the request is silently dropped.
 */
using UnityEngine;
using System;

public class FloatingTextManager : MonoBehaviour
{
    public static FloatingTextManager instance;

    public FloatingText[] textPool;
    public FloatingText[] iconTextPool;


    public Camera uiCam;
    public Camera worldCam;

    public Sprite sadSprite;
    public Sprite happySprite;
    public Sprite hygieneSprite;
    public Sprite hungerSprite;


    // Use this for initialization
    void Awake()
    {
        // Set in Awake rather than Start so other scripts can call the create methods from their
        // own Start.
        instance = this;
    }

    /// <summary>
    /// Maps a world point to viewport coordinates (0..1 plus depth from worldCam), then back out
    /// through uiCam, so the label lands on the same screen spot in the UI camera's space.
    /// </summary>
    Vector3 ConvertToCamPosition(Vector3 thePosition)
    {
        thePosition = worldCam.WorldToViewportPoint(thePosition);

        return uiCam.ViewportToWorldPoint(thePosition);
    }


    public void CreateFloatingText(string s, Vector3 targetPosition, float delay = 0)
    {
        // While the payphone menu is open, only strings containing a pound sign get through; the
        // other menus, building interiors or stat details being off block every plain label.
        if (GameManager.statDetailsOn && !GameManager.theGameManager.IsInBuilding() && !BusManager.isShowing && !(PayphoneMenu.isShowing && !s.Contains("£")) && !VendorMenu.isShowing)
        {
            int amountActive = 0;
            for (int i = 0; i < textPool.Length; i++)
            {
                if (textPool[i].currentState != FLOATING_TEXT_STATE.INACTIVE)
                {
                    amountActive += 1;
                }
            }
            for (int i = 0; i < iconTextPool.Length; i++)
            {
                if (iconTextPool[i].currentState != FLOATING_TEXT_STATE.INACTIVE)
                {
                    amountActive += 1;
                }
            }

            // Both pools count toward the offset, so with 3 labels already showing the new one
            // starts 0.9 units higher.
            targetPosition = new Vector3(targetPosition.x, targetPosition.y + (amountActive * 0.3f), targetPosition.z);

            for (int i = 0; i < textPool.Length; i++)
            {
                if (textPool[i].currentState == FLOATING_TEXT_STATE.INACTIVE)
                {
                    textPool[i].ActivateText(s, ConvertToCamPosition(targetPosition), delay);
                    break;
                }
            }
        }
    }

    public void CreateFloatingTextWithIcon(string s, Vector3 targetPosition, FLOATING_ICON_TYPES theIconType, float delay = 0)
    {
        if (GameManager.statDetailsOn && !GameManager.theGameManager.IsInBuilding())
        {
            int amountActive = 0;
            for (int i = 0; i < textPool.Length; i++)
            {
                if (textPool[i].currentState != FLOATING_TEXT_STATE.INACTIVE)
                {
                    amountActive += 1;
                }
            }
            for (int i = 0; i < iconTextPool.Length; i++)
            {
                if (iconTextPool[i].currentState != FLOATING_TEXT_STATE.INACTIVE)
                {
                    amountActive += 1;
                }
            }

            // Icon labels use a larger 0.5 spacing (2 active gives +1.0). They are gated only by
            // the stat flag and the building check, not by the menu checks above.
            targetPosition = new Vector3(targetPosition.x, targetPosition.y + (amountActive * 0.5f), targetPosition.z);

            for (int i = 0; i < iconTextPool.Length; i++)
            {
                if (iconTextPool[i].currentState == FLOATING_TEXT_STATE.INACTIVE)
                {
                    iconTextPool[i].ActivateText(s, ConvertToCamPosition(targetPosition), theIconType, delay);
                    break;
                }
            }
        }
    }
}

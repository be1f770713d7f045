/*
 * Randomises a piece of street decor when it starts, and may turn it into a clickable piece of
 * scrap the tramp can collect. About 23% of instances deactivate at once. The rest pick a sprite
 * index that differs from the one the previous instance picked, which is tracked in statics shared
 * by all instances. A low index becomes trash, and the trash limit drops from 4 to 2 while the
 * waste-disposal government event is active. Trash registers in GameManager.allTrash and is picked
 * up by a click or automatically under the SCRAP_MASTER book effect. DoPickup then waits for the
 * tramp to get near, adds scrap to the inventory, flies the sprite away and deactivates the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RandomDecor : MonoBehaviour
{
    public bool canBeTrash = true;
    /// <summary>
    /// Static, so consecutive instances compare against the sprite the last instance ended up with,
    /// to avoid identical neighbours.
    /// </summary>
    public static Sprite previousSprite;
    public Sprite[] possibleSprites;
    public SpriteRenderer theRenderer;
    Color theOriginalColour;
    /// <summary>
    /// Scrap units granted by one pickup; becomes 2 with the COLLECTOR perk roll.
    /// </summary>
    int trashAmount = 1;
    static int previousInt;
    public bool isTrash = false;
    public bool alreadyPicked = false;
    static GameObject theBag;
    static Camera theCam;
    Vector3 theScreenPosition;
    public BoxCollider theCollider;

    void Start()
    {
        theScreenPosition = new Vector3(Screen.width * 0.9f, Screen.height * 0.9f, transform.position.z);
        int wasteLimit = 4;

        // Outside build index 3, an active waste-disposal event halves the trash indices from 0–3
        // to 0–1, making trash less common.
        if(Application.loadedLevel != 3 && GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 0 )
        {
            wasteLimit = 2;
        }

        // Range(0, 100) gives 0–99, so 23 of 100 values (0–22) disable this decor entirely.
        if(Random.Range(0, 100) < 23)
        {
            gameObject.SetActive(false);
            return;
        }

        int r = Random.Range(0, possibleSprites.Length);
        // Re-rolls until the index differs from the previous instance's index.
        while (r == previousInt)
        {
            r = Random.Range(0, possibleSprites.Length);
        }

        if(r < wasteLimit && canBeTrash)
        {
            theOriginalColour = theRenderer.color;
            theCollider.isTrigger = true;
            // Trash gets a trigger collider 1.8 times wider and taller and 100 deep, which makes
            // it easier to click.
            theCollider.size = new Vector3(theCollider.size.x * 1.8f, theCollider.size.y * 1.8f, 100);
            isTrash = true;
        }
        else if (theCollider)
        {
            theCollider.enabled = false;
        }

        previousInt = r;
        int theMax = Random.Range(0, 6);

        // Higher up (local y above -1.5), trash shows its own roll r and other decor any sprite.
        // Lower down, non-trash is limited to index 6 upward, while trash keeps the initial 0–5
        // roll.
        if(transform.localPosition.y > -1.5f)
        {
            theMax = isTrash ? r : Random.Range(0, possibleSprites.Length);
        }
        else
        {
            if(!isTrash)
            {
                theMax = Random.Range(6, possibleSprites.Length);
            }
        }
        theRenderer.sprite = possibleSprites[theMax];

        if(previousSprite != null)
        {
            // Only non-trash avoids repeating the previous sprite: it steps to the next index, or
            // wraps to index 6 from the last one. Example: with 10 sprites, index 9 becomes 6 and
            // index 7 becomes 8.
            if(theRenderer.sprite == previousSprite && !isTrash)
            {
                if(theMax == possibleSprites.Length - 1)
                {
                    theRenderer.sprite = possibleSprites[6];
                }
                else
                {
                    theMax += 1;
                    theRenderer.sprite = possibleSprites[theMax];
                }
            }
        }

        // Sprites above index 8 are darkened by 0.22 per channel, with full alpha.
        if(!isTrash && possibleSprites.Length > 8 && theMax > 8)
        {
            theRenderer.color = new Color(theRenderer.color.r - 0.22f, theRenderer.color.g - 0.22f, theRenderer.color.b - 0.22f, 1);
        }

        previousSprite = theRenderer.sprite;

        if(Application.loadedLevel != 3)
        {
            if (GameManager.theGameManager && isTrash)
            {
                GameManager.theGameManager.allTrash.Add(this);
            }

            // With SCRAP_MASTER active, new trash starts its pickup routine right away without
            // waiting for a click.
            if(isTrash && LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.SCRAP_MASTER)
            {
                ScrapMasterPickup();
            }
        }
    }

    void OnDestroy()
    {
        // Build index 3 never registers trash, so there is nothing to remove there.
        if(Application.loadedLevel == 3)
        {
            return;
        }
        GameManager.theGameManager.allTrash.Remove(this);
    }

    void OnMouseDown()
    {
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if(!Tramp.theTramp.canMove || Popup.isShowing || GameManager.theGameManager.IsInBuilding() || !isTrash || PauseMenu.isShowing || Popup.isShowing)
        {
            return;
        }

        if(Application.loadedLevel == 3)
        {
            return;
        }

        MusicManager.theMusicManager.Click();

        // Reset each click so a 2 from an earlier roll doesn't carry over.
        trashAmount = 1;

        // COLLECTOR gives a 3 in 10 chance (rolls 7, 8, 9) of two scrap from one pickup.
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.COLLECTOR] && Random.Range(0, 10) > 6)
        {
            trashAmount = 2;
        }

        // Drops a COLLECTOR bonus of 2 down to what the inventory can hold.
        while (!InventoryManager.instance.CanAddScrap(trashAmount))
        {
            trashAmount--;
        }

        if (trashAmount < 1)
            trashAmount = 1;

        // If even one unit won't fit, the tramp stops and says they can't carry any more scrap.
        if (!InventoryManager.instance.CanAddScrap(trashAmount))
        {
            Tramp.theTramp.StopMoving();
            Tramp.theTramp.saySomething("已经无法携带更多废品了……");
            alreadyPicked = false;
            return;
        }

        // The capacity message is still shown on repeat clicks, but a second pickup never starts
        // while one is running.
        if (alreadyPicked)
            return;

        alreadyPicked = true;

        StopAllCoroutines();
        StartCoroutine("DoPickup");
    }

    public void DeactivateScrapMaster()
    {
        // Lets a SCRAP_MASTER pickup that was stopped be started again by a click or another
        // ScrapMasterPickup.
        alreadyPicked = false;
        StopAllCoroutines();
    }

    public void ScrapMasterPickup()
    {
        // Skips objects already being collected or ones deactivated by the 23% roll.
        if(alreadyPicked || !isActiveAndEnabled)
        {
            return;
        }

        alreadyPicked = true;

        // Unlike OnMouseDown, trashAmount is not reset to 1 here; it only rises to 2 on the
        // COLLECTOR roll.
        if(GameManager.theGameManager
            && GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.COLLECTOR] && Random.Range(0, 10) > 6)
        {
            trashAmount = 2;
        }

        StopAllCoroutines();
        StartCoroutine("DoPickup");
    }

    void OnMouseOver()
    {
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (Application.loadedLevel == 3)
        {
            return;
        }

        if (isTrash)
        {
            // Hover highlighting is only for trash; OnMouseExit restores the colour saved in
            // Start.
            theRenderer.color = Color.white;
        }
    }

    void OnMouseExit()
    {
        if (isTrash)
        {
            theRenderer.color = theOriginalColour;
        }
    }

    IEnumerator DoPickup()
    {
        // Holds every pickup until one second after level load, including pickups started at spawn
        // by SCRAP_MASTER.
        while (Time.timeSinceLevelLoad < 1)
        {
            yield return null;
        }
        Vector3 theOriginalPosition = transform.position;
        Vector3 theOriginalScale = transform.localScale;
        iTween.PunchScale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);

        // Waits until the tramp is within 1.5 units either side on x, so the player must walk to
        // the scrap.
        while (!(Tramp.theTramp && transform.position.x - Tramp.theTramp.transform.position.x < 1.5f && transform.position.x - Tramp.theTramp.transform.position.x > -1.5f))
        {
            yield return null;
        }

        // Capacity is checked again because the inventory may have filled while waiting; the
        // pickup is then cancelled and the scrap can be collected later.
        if (!InventoryManager.instance.CanAddScrap(trashAmount))
        {
            alreadyPicked = false;
            yield break;
        }
        iTween.PunchPosition(gameObject, new Vector3(0, 1.4f, 0), 6);
        yield return new WaitForSeconds(0.9f);
        // Checked a third time after the 0.9-second animation before anything is added.
        if(InventoryManager.instance.CanAddScrap(trashAmount))
        {
            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, trashAmount);
            GameManager.theGameManager.scrapCollectCount++;
            Tramp.theTramp.trashCount++;
        }

        iTween.Stop(gameObject);
        Vector3 theNewTarget = new Vector3(transform.position.x + 8, transform.position.y + 5.5f, transform.position.z);
        // Scrap lying low (y below -2.9) flies 6.9 up instead of 5.5, still 8 to the right.
        if (transform.position.y < -2.9f)
        {
            theNewTarget = new Vector3(transform.position.x + 8, transform.position.y + 6.9f, transform.position.z);
        }
        iTween.MoveTo(gameObject, theNewTarget, 4.1f);
        yield return new WaitForSeconds(0.5f);
        iTween.ScaleTo(gameObject, Vector3.zero, 1.1f);
        yield return new WaitForSeconds(1f);
        if (Tramp.theTramp.trashCount == 0)
        {
            GameManager.theGameManager.ShowNewIcon();
        }

        // The counter passes 3 on the fourth counted pickup, which earns one scavenging point and
        // resets it.
        if(GameManager.theGameManager.scrapCollectCount > 3)
        {
            PerkManager.instance.IncreaseScavenging(1);
            GameManager.theGameManager.scrapCollectCount = 0;
        }

        iTween.Stop(gameObject);
        // Position and scale are restored before deactivating, so the object is back in its
        // original state if it is enabled again.
        transform.position = theOriginalPosition;
        transform.localScale = theOriginalScale;
        alreadyPicked = false;
        gameObject.SetActive(false);
    }
}

/*
 * A street stall that sells one randomly chosen item and calls out to the player now and then.
 * SetupStore, run on Start, asks the inventory manager for an item matching the vendor's kind,
 * shows its sprite, and starts the TalkTimer coroutine. The coroutine's handle is kept so a later
 * SetupStore replaces the timer rather than doubling it. Clicking the stall waits until the player
 * is close, then opens the shared vendor menu for this stall; Cheers shows a parting bubble.
 * Clothing stalls hide themselves on a beer roll, and on enabling when the player already owns the
 * item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class StreetVendor : MonoBehaviour
{
    public MessageBubble messageBubble;
    public STREET_VENDOR_TYPES vendorType;
    public ITEM_TYPES currentItem;
    public SpriteRenderer foodSprite;
    /// <summary>
    /// Set by SetupStore when the player already owns the rolled clothing item; OnEnable then keeps
    /// the stall hidden.
    /// </summary>
    public bool storeClosed;

    /// <summary>
    /// Handle of the running TalkTimer, so SetupStore can stop it before starting another. Each
    /// TalkTimer pass overwrites it with its successor.
    /// </summary>
    private Coroutine currentTalkCoroutine = null;


    // Use this for initialization
    void Start()
    {
        SetupStore();
    }

    void OnMouseDown()
    {
        // Ignores clicks that land on UI drawn over the stall, so pressing a button does not also
        // start the approach wait.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (GameManager.theGameManager.IsInBuilding() || !Tramp.theTramp.canMove || Popup.isShowing || PauseMenu.isShowing)
        {
            return;
        }
        
        // Cancels the wait from any earlier click, so only one menu opens.
        StopAllCoroutines();
        StartCoroutine("Wait");
        
    }

    private void OpenFoodMenu()
    {
        // Food and clothing stalls play their own greeting variants, while a drinks machine plays
        // none. The menu is activated first and only then given this stall.
        switch (vendorType)
        {
            case STREET_VENDOR_TYPES.FOOD:
                MusicManager.theMusicManager.VendorGreeting(true);
                break;
            case STREET_VENDOR_TYPES.CLOTHING:
                MusicManager.theMusicManager.VendorGreeting(false);
                break;

        }
        VendorMenu.instance.gameObject.SetActive(true);
        VendorMenu.instance.SetupItem(this);
    }

    IEnumerator Wait()
    {
        // Polled once per frame. The threshold is the box collider's width, so resizing the
        // collider changes how close the player must come.
        while (Vector3.Distance(Tramp.theTramp.transform.position, this.transform.position) > gameObject.GetComponent<BoxCollider2D>().size.x)
        {
            yield return null;
        }

        OpenFoodMenu();


    }

    private void OnEnable()
    {
        // Re-checked on every enable, so a hidden clothing stall deactivates itself again whenever
        // something activates it.
        if(vendorType == STREET_VENDOR_TYPES.CLOTHING)
        {
            if(currentItem == ITEM_TYPES.BEER || storeClosed)
            {
                gameObject.SetActive(false);
            }
        }        
    }

    public void SetupStore()
    {
        switch(vendorType)
        {
            case STREET_VENDOR_TYPES.FOOD:
                currentItem = InventoryManager.instance.GetRandomFoodReward();
                break;
            case STREET_VENDOR_TYPES.CLOTHING:
                currentItem = InventoryManager.instance.GetRandomClothingReward();
                // Owning at least one of the item only marks the store closed here; the stall is
                // hidden on its next enable, not now.
                if(InventoryManager.instance.GetItemCount(currentItem) > 0)
                {
                    storeClosed = true;
                }
                // A beer roll hides the stall and ends setup before the sprite or talk timer is
                // touched.
                if(currentItem == ITEM_TYPES.BEER)
                {
                    gameObject.SetActive(false);
                    return;
                }
                break;
            case STREET_VENDOR_TYPES.DRINKS_VENDING:
                currentItem = InventoryManager.instance.GetRandomDrinkReward();
                break;
        }

        // Drinks vending machines show no item sprite and never call out.
        if (vendorType != STREET_VENDOR_TYPES.DRINKS_VENDING)
        {
            // A missing sprite hides the renderer, so the previous item's image is not left
            // showing.
            if (InventoryManager.instance.GetSpriteForItem(currentItem) != null)
            {
                foodSprite.enabled = true;
                foodSprite.sprite = InventoryManager.instance.GetSpriteForItem(currentItem);
            }
            else
            {
                foodSprite.enabled = false;
            }

            // Unity will not start a coroutine on an inactive object, so setup done while the
            // stall is hidden skips the timer. The check also requires this component to be
            // enabled.
            if (gameObject.activeInHierarchy && this.enabled)
            {
                if (currentTalkCoroutine != null)
                {
                    StopCoroutine(currentTalkCoroutine);
                }
                currentTalkCoroutine = StartCoroutine("TalkTimer");
            }
        }
    }

    public void Cheers()
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z -12);

        string talkSpeech = "谢谢，朋友！";

        // Range gives 0 to 4. Rolls 2 and 4 have no case and keep the default thanks, so that line
        // appears two times in five.
        switch(UnityEngine.Random.Range(0, 5))
        {
            case 0:
                talkSpeech = "这笔买卖很划算。";
                break;
            case 1:
                talkSpeech = "祝你一天愉快！";
                break;
            case 3:
                talkSpeech = "很好，拿去吧！";
                break;
        }

        MessageBubbleManager.instance.SaySomething(talkSpeech, position, false, false, false, gameObject);
    }

    IEnumerator TalkTimer()
    {
        while(true)
        {
            // Integer Range excludes 17, so each wait lasts 12 to 16 whole seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(12, 17));

            // Skips the call-out while the player is indoors, has happiness below 5, has any
            // popup, pause screen, night event or other bubble up, or is more than 12 units away
            // horizontally on either side. The timer is simply restarted.
            if ( GameManager.theGameManager.IsInBuilding() 
                || Tramp.theTramp.happiness < 5 
                || Popup.isShowing
                || PauseMenu.isShowing
                || NightEvent.isShowing
                || MessageBubble.isShowing
                || transform.position.x - Tramp.theTramp.transform.position.x > 12.0f
                || transform.position.x - Tramp.theTramp.transform.position.x < -12.0f
                )
            {
                // Each pass starts a fresh TalkTimer and breaks out, so the while loop never
                // repeats. Updating the handle lets SetupStore stop the live timer.
                currentTalkCoroutine = StartCoroutine("TalkTimer");
                break;
            }

            Vector3 position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z - 12);

            string itemName = InventoryManager.instance.GetItemName(currentItem);
            // Default line that names the item; it survives only when the roll below is 6.
            string talkSpeech = "卖" + itemName + "啦！";

            if (!itemName.EndsWith("s"))
            {
                talkSpeech = "卖" + itemName + "啦！";
            }


            // Rolls 0 to 6. Cases 2 and 5 both give the cheap-price line naming the item, 0, 1, 3
            // and 4 give fixed lines, and 6 keeps the default, so each of the seven rolls is
            // equally likely.
            int choice = UnityEngine.Random.Range(0, 7);

            switch (choice)
            {
                case 0:
                    talkSpeech = "打折了！";
                    break;
                case 1:
                    talkSpeech = "来看看吧！";
                    break;
                case 2:
                    if (!itemName.EndsWith("s"))
                    {
                        talkSpeech = "便宜卖" + itemName + "了啊！";
                    }
                    else
                    {
                        talkSpeech = "便宜卖" + itemName + "了啊！";
                    }
                    break;
                case 3:
                    talkSpeech = "大甩卖了，只有一天啊！";
                    break;
                case 4:
                    talkSpeech = "全网最低价啦！";
                    break;
                case 5:
                    if (!itemName.EndsWith("s"))
                    {
                        talkSpeech = "便宜卖" + itemName + "了啊！";
                    }
                    else
                    {
                        talkSpeech = "便宜卖" + itemName + "了啊！";
                    }
                    break;
            }
            

            MessageBubbleManager.instance.SaySomething(talkSpeech, position, true, false, false, gameObject);

            currentTalkCoroutine = StartCoroutine("TalkTimer");
            break;
        }
    }
}

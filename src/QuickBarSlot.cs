/*
 * A quick bar slot that shows either an empty image or an item's sprite and count. It can be
 * cleared by a right click while the pocket is open, and it uses its item through the base Click.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickBarSlot : InventoryButton
{
    public Sprite emptyImage;

    public ItemSlotStates currentState;

    public override void setupPerks()
    {
        base.setupPerks();

        if (currentState == ItemSlotStates.EMPTY)
        {
            questionMarkText.text = string.Empty;
            buttonImage.sprite = emptyImage;
        }
        else
        {
            buttonImage.sprite = InventoryManager.instance.GetSpriteForItem(theItem);

            if (InventoryManager.instance.IsItemPermanent(theItem))
            {
                questionMarkText.text = string.Empty;
            }
            else
            {
                questionMarkText.text = InventoryManager.instance.GetItemCount(theItem).ToString();
            }
        }
    }

    void OnMouseOver()
    {
        if (PocketManager.instance.isOpen == false)
        {
            return;
        }

        if (Input.GetMouseButtonUp(1))
        {
            // Right mouse clicked engage
            PocketManager.instance.currentlySelectedSlot = this;
            // The slot is emptied and redrawn before the pause menu opens in quick-item mode, and
            // PocketManager.currentlySelectedSlot keeps this slot as the one to fill.
            currentState = ItemSlotStates.EMPTY;
            setupPerks();
            PauseMenu.instance.isSelectingQuickItem = true;
            TimeManager.theTimeManager.activatePauseMenu();
        }
    }

    public override void Click()
    {
        // Cigarettes are never used from here, and nothing happens at a zero count; after a use,
        // setupPerks refreshes the shown count.
        if (theItem != ITEM_TYPES.CIGARETTES)
        {
            if (InventoryManager.instance.GetItemCount(theItem) > 0)
            {
                base.Click();
                setupPerks();
            }
        }
    }
}

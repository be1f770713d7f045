/*
 * Fills the item stat panel shown while the pointer is over an inventory button.
 * SetupDescriptionForItem hides all icons, writes the item's name line, and then turns on up to
 * two icon slots. Each slot's sprite and signed number come from InventoryManager amounts. For
 * items without a layout it returns false, so the caller can show plain text instead. Hide clears
 * the icons and the name line when the pointer leaves. instance is assigned in Start, so calls
 * made before Start has run find it null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDescription : MonoBehaviour
{
    /// <summary>
    /// Singleton reference that InventoryButton uses for hover and exit.
    /// </summary>
    public static ItemDescription instance;

    public GameObject topLevelObject;

    /// <summary>
    /// Icon slots paired by index with theIconTexts. Layouts use slots 0 and 1, so both arrays need
    /// at least two entries.
    /// </summary>
    public Image[] theIconImages;

    public Text[] theIconTexts;

    /// <summary>
    /// Alternate text, shown only when the item has no stat layout.
    /// </summary>
    public Text otherDescriptionText;

    public Text mainDecriptionText;

    public Sprite happinessSprite;

    /// <summary>
    /// Used for happiness amounts of zero or below.
    /// </summary>
    public Sprite sadSprite;

    public Sprite hygieneSprite;

    public Sprite hungerSprite;

    public Sprite studySprite;

    private void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Returns true when the item has a stat layout. Icons from the previous hover are hidden
    /// first, so only the slots set for this item stay active. The name line defaults to the eating
    /// suffix; drinks, cigarettes, wipes and similar cases overwrite it.
    /// </summary>
    public bool SetupDescriptionForItem(ITEM_TYPES theItemType)
    {
        int i;
        for (i = 0; i < theIconImages.Length; i++)
        {
            theIconImages[i].gameObject.SetActive(false);
        }

        otherDescriptionText.enabled = false;
        mainDecriptionText.enabled = true;
        mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 吃东西";

        int theAmount = 0;
        switch (theItemType)
        {
            case ITEM_TYPES.JUICE:
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.JUICE);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.FRUIT:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.FRUIT);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.FRUIT);
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.FISH_N_CHIPS);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                // Hygiene for fish and chips, and for wet wipes, comes from fixed InventoryManager
                // constants rather than per-item lookups.
                theAmount = InventoryManager.FISH_HYGIENE;
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HYGIENE, theIconTexts[1], theAmount);
                break;
            case ITEM_TYPES.MEALDEAL:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.MEALDEAL);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.SANDWICH:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.SANDWICH);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.SAUSAGEROLL);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.SPIRITS:
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.SPIRITS);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[0], theAmount);
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 饮酒";
                break;
            case ITEM_TYPES.BREAD_LOAF:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.BREAD_LOAF);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.BREAD_LOAF);
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                break;
            case ITEM_TYPES.SALAD:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.SALAD);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.SALAD);
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                break;
            case ITEM_TYPES.CHOCOLATE:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.CHOCOLATE);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.CHOCOLATE);
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                break;
            case ITEM_TYPES.BEER:
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.BEER);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[0], theAmount);
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 饮酒";
                break;
            case ITEM_TYPES.CIGARETTES:
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.CIGARETTES);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[0], theAmount);
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 抽烟";
                break;
            case ITEM_TYPES.CRISPS:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.CRISPS);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            // No icons are shown. The line names the current fill, or reads nothing if the fill is
            // not listed, which includes an empty flask.
            case ITEM_TYPES.FLASK:
                string flaskContents = "nothing";
                switch (InventoryManager.instance.currentFlaskFill)
                {
                    case FLASK_FILLS.BEER:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.BEER);
                        break;
                    case FLASK_FILLS.PEP_DRINK:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.PEP_DRINK);
                        break;
                    case FLASK_FILLS.ENERGY_DRINK:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.ENERGY_DRINK);
                        break;
                    case FLASK_FILLS.HOT_CHOC:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.HOT_CHOC);
                        break;
                    case FLASK_FILLS.SPIRITS:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.SPIRITS);
                        break;
                    case FLASK_FILLS.JUICE:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.JUICE);
                        break;
                    case FLASK_FILLS.COFFEE:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.COFFEE);
                        break;
                    case FLASK_FILLS.SODA:
                        flaskContents = InventoryManager.instance.GetItemName(ITEM_TYPES.SODA);
                        break;
                }
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + " - " + InventoryManager.instance.GetItemDescription(ITEM_TYPES.FLASK) + "- 目前包含" + flaskContents;
                break;
            case ITEM_TYPES.BURGER:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.BURGER);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.HOTDOG:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.HOTDOG);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.SNACK_BAR:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.SNACK_BAR);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                break;
            case ITEM_TYPES.WET_WIPES:
                theAmount = InventoryManager.WET_WIPES_HYGIENE;
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HYGIENE, theIconTexts[0], theAmount);
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 使用";
                break;
            case ITEM_TYPES.HOT_CHOC:
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.HOT_CHOC);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[0], theAmount);
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 正在取暖，点击饮酒";
                break;
            case ITEM_TYPES.SODA:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.SODA);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                // The happiness icon appears only while hunger is above zero.
                if (Tramp.theTramp.hunger > 0f)
                {
                    theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.SODA);
                    SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                }
                mainDecriptionText.text = InventoryManager.instance.GetItemName(theItemType).ToUpper() + "- 饮酒";
                break;
            case ITEM_TYPES.CAKE:
                theAmount = InventoryManager.instance.GetItemHungerRestoreAmount(ITEM_TYPES.CAKE);
                SetupIcon(theIconImages[0], ICON_IMAGE_TYPES.HUNGER, theIconTexts[0], theAmount);
                theAmount = InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.CAKE);
                SetupIcon(theIconImages[1], ICON_IMAGE_TYPES.HAPPINESS, theIconTexts[1], theAmount);
                break;
            // Switches to the alternate text and returns false; the caller then chooses what text
            // to show.
            default:
                mainDecriptionText.enabled = false;
                otherDescriptionText.enabled = true;
                return false;
        }

        return true;
    }

    /// <summary>
    /// Hides every icon slot and the name line, but leaves otherDescriptionText as it was.
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < theIconImages.Length; i++)
        {
            theIconImages[i].gameObject.SetActive(false);
        }

        mainDecriptionText.enabled = false;
    }

    /// <summary>
    /// Activates the slot and picks its sprite. For happiness the sprite depends on the sign, so -2
    /// shows sadSprite. The text gets a plus sign only for positive amounts: 5 reads +5, -2 reads
    /// -2 and 0 reads 0.
    /// </summary>
    public void SetupIcon(Image theIconImage, ICON_IMAGE_TYPES imageType, Text amountText, int amount)
    {
        theIconImage.gameObject.SetActive(true);
        switch (imageType)
        {
            case ICON_IMAGE_TYPES.HAPPINESS:
                if (amount > 0)
                {
                    theIconImage.sprite = happinessSprite;
                }
                else
                {
                    theIconImage.sprite = sadSprite;
                }
                break;
            case ICON_IMAGE_TYPES.HUNGER:
                theIconImage.sprite = hungerSprite;
                break;
            case ICON_IMAGE_TYPES.HYGIENE:
                theIconImage.sprite = hygieneSprite;
                break;
            case ICON_IMAGE_TYPES.STUDY:
                theIconImage.sprite = studySprite;
                break;
        }

        if (amount > 0)
        {
            amountText.text = "+" + amount;
        }
        else
        {
            amountText.text = string.Empty + amount;
        }
    }
}

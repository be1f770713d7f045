/*
 * Keeps the player's item inventory as a scene-persistent singleton. It holds a catalog of every
 * item definition (AllPossibleItems) and a list of held entries (theInventory), each with a type
 * and a quantity. Adding or removing items updates that list, rebuilds the pause-menu buttons and
 * pocket slots when they are showing, and writes every held quantity to PlayerPrefs; LoadData
 * reads the counts back on the first Start by re-adding each saved count. UseItem sends a tapped
 * item either to an immediate action or to ConsumeItem, which changes the player's stats, rolls
 * for addiction and removes one unit. The remaining helpers pick random rewards from unlocked
 * catalog types, compute scrap capacity, map between the inventory and shop enums, and build food
 * descriptions from the same stat constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{

    /// <summary>
    /// Number of TRASH units the marker pen spends in UseItem to craft one BEGGING_SIGN. With 12
    /// trash held, using the pen leaves 2 trash and adds a sign. With 9 trash, the player only gets
    /// a spoken refusal.
    /// </summary>
    public static int SIGN_SCRAP_REQUIREMENT = 10;

    /// <summary>
    /// Per-item stat deltas. ConsumeItem, the flask drink in UseItem and the description helpers
    /// all read them, so changing one changes both the effect in play and the number printed in the
    /// item text. Positive hunger values feed the player. Most food values are scaled by perk
    /// multipliers at the point of use.
    /// </summary>
    public static int SANDWICH_HUNGER = 56;
    public static int SROLL_HUNGER = 42;
    public static int CHOCOLATE_HUNGER = 18;
    public static int CHOCOLATE_HAPPINESS = 2;
    public static int CRISPS_HUNGER = 20;
    public static int FRUIT_HUNGER = 10;
    public static int FRUIT_HAPPINESS = 1;
    public static int MEALDEAL_HUNGER = 85;
    public static int HOTDOG_HUNGER = 65;
    public static int BURGER_HUNGER = 100;
    public static int CAKE_HUNGER = 70;
    public static int SNACK_BAR_HUNGER = 28;
    public static int CIG_HAPPINESS = 12;
    public static int SODA_HAPPINESS = 2;
    public static float DRUGS_COST = 10;
    /// <summary>
    /// This value is negative, so drinking soda lowers hunger by 22. The soda description prints it
    /// as -22 after the happiness figure.
    /// </summary>
    public static int SODA_HUNGER = -22;
    public static int CAKE_HAPPINESS = 3;
    public static int BREAD_HUNGER = 100;
    /// <summary>
    /// A loaf restores the full BREAD_HUNGER of 100 but costs one point of happiness. ConsumeItem
    /// applies it without any perk multiplier.
    /// </summary>
    public static int BREAD_HAPPINESS = -1;
    public static int SALAD_HUNGER = 33;
    public static int SALAD_HAPPINESS = 2;
    public static int HOT_CHOC_HAPPINESS = 1;
    public static int SPIRITS_HAPPINESS = 21;
    public static int BEER_HAPPINESS = 14;
    public static int FISH_HUNGER = 100;
    /// <summary>
    /// Fish and chips restore 100 hunger and take 25 hygiene. FinishDescriptionText prints this raw
    /// negative value in the item text.
    /// </summary>
    public static int FISH_HYGIENE = -25;
    public static int JUICE_HAPPINESS = 1;
    /// <summary>
    /// Used in place of SPIRITS_HAPPINESS (21) and BEER_HAPPINESS (14) whenever the player has the
    /// ALC_TOLERANCE malady, giving 15 and 9 before any malady modifiers are added.
    /// </summary>
    public static int SPIRITS_HAPPINESS_TOLERANCE = 15;
    public static int BEER_HAPPINESS_TOLERANCE = 9;
    public static int DRUGS_HAPPINESS = 60;
    public static int WET_WIPES_HYGIENE = 50;
    /// <summary>
    /// Shared description label. PopulateInventory hands it to every button it fills, and
    /// ConsumeItem overwrites its text when a pep drink is refused.
    /// </summary>
    public Text theDescriptionText;
    public GameObject inventoryButtonPrefab;
    /// <summary>
    /// Catalog of item definitions, looked up by type for permanence, sprite, names, descriptions
    /// and steal chance. When a type is first added, AddItemToInventory inserts the catalog entry
    /// object itself into theInventory. The held entry therefore shares its sprite, description and
    /// permanence flag with the catalog, and the catalog entry's quantity field follows the held
    /// count.
    /// </summary>
    public InventoryItem[] AllPossibleItems;
    /// <summary>
    /// Held entries. GetItemCount and the other lookups use the first entry of a type, and
    /// AddItemToInventory merges into an existing entry rather than adding a second one for the
    /// same type.
    /// </summary>
    public List<InventoryItem> theInventory;

    /// <summary>
    /// Pickup sound that AddItemToInventory plays at volume 0.08 for every type except the four
    /// drinks it lists.
    /// </summary>
    public AudioClip itemGetClip;
    /// <summary>
    /// Parent for buttons of permanent items; consumable buttons go under theParent.
    /// PopulateInventory and DestroyInventory do nothing unless both parents are assigned.
    /// </summary>
    public Transform specialParent;
    public Transform theParent;
    /// <summary>
    /// Singleton reference set by the first manager to run Start. Many calls inside this class go
    /// through instance rather than this, and they resolve to the same object once the singleton is
    /// set.
    /// </summary>
    public static InventoryManager instance;

    /// <summary>
    /// Drink most recently consumed while a flask was held. SaveData persists it under FLASK_FILL
    /// as an int, and drinking from the flask in UseItem resets it to NOTHING.
    /// </summary>
    public FLASK_FILLS currentFlaskFill = FLASK_FILLS.NOTHING;

    // Use this for initialization
    void Start()
    {
        // Unity's overloaded bool conversion treats a destroyed manager as false, so a new manager
        // takes over if the previous one has been destroyed.
        if (instance)
        {
            // Any later copy destroys its own GameObject, so only the first manager and the
            // inventory it loaded survive.
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            // The manager persists across scene loads, so LoadData runs once per surviving
            // instance. LoadData adds saved counts on top of whatever theInventory already holds,
            // so running it a second time on the same instance would double every stack.
            DontDestroyOnLoad(this.gameObject);
            LoadData();
        }
    }

    /// <summary>
    /// Public entry point that only forwards to PopulateInventory, which does the rebuild.
    /// </summary>
    public void FillInventory()
    {
        PopulateInventory();
    }

    public void DestroyInventory()
    {
        // Both layout parents must exist. Without them there are no buttons to hide, and the
        // method leaves the pool untouched.
        if ((theParent == null) || (specialParent == null))
        {
            return;
        }
        // Child references are gathered into an array before any child is changed, then each is
        // only deactivated, not destroyed. The buttons belong to the pause menu's pool, and
        // PopulateInventory treats an inactive button as free to reuse.
        GameObject[] todestroy = new GameObject[theParent.childCount];
        for (int i = 0; i < theParent.childCount; ++i)
        {
            todestroy[i] = theParent.GetChild(i).gameObject;
        }

        foreach (GameObject go in todestroy)
        {
            go.SetActive(false);
        }

        // Same gathering and deactivation for the permanent-item parent, so buttons from both
        // sections return to the pool.
        todestroy = new GameObject[specialParent.childCount];
        for (int i = 0; i < specialParent.childCount; ++i)
        {
            todestroy[i] = specialParent.GetChild(i).gameObject;
        }

        foreach (GameObject go in todestroy)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the first held entry of the given type, then looks again and removes a second one if
    /// present. Each loop stops at its first removal because changing a List while a foreach is
    /// enumerating it makes the enumerator throw on its next step. Neither saves nor rebuilds
    /// buttons, so callers handle that.
    /// </summary>
    public void RemoveAllItemType(ITEM_TYPES theType)
    {
        foreach (InventoryItem ii in theInventory)
        {
            if (ii.theType == theType)
            {
                if (theInventory.Contains(ii))
                {
                    theInventory.Remove(ii);
                    break;
                }
            }
        }

        foreach (InventoryItem ii in theInventory)
        {
            if (ii.theType == theType)
            {
                if (theInventory.Contains(ii))
                {
                    theInventory.Remove(ii);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sums quantities across every held entry that IsFood accepts. For example, 2 sandwiches, 3
    /// fruit and 4 beer give 5.
    /// </summary>
    public int GetFoodCount()
    {
        int foodStore = 0;

        for (int i = 0; i < theInventory.Count; ++i)
        {
            if (IsFood(theInventory[i].theType))
            {
                foodStore += theInventory[i].quantity;
            }
        }

        return foodStore;
    }

    /// <summary>
    /// Empties only the in-memory list. PlayerPrefs keys keep their stored counts until something
    /// writes them again.
    /// </summary>
    public void Reset()
    {
        theInventory.Clear();
    }

    /// <summary>
    /// Rebuilds the inventory screen by recycling the pause menu's prebuilt buttons instead of
    /// instantiating new ones. It needs PauseMenu.instance and its theInventoryButtons array.
    /// </summary>
    public void PopulateInventory()
    {
        if ((theParent == null) || (specialParent == null))
        {
            return;
        }
        // Hiding every child first marks the whole pool as free, so entries can claim buttons in
        // theInventory order starting from the first slot.
        DestroyInventory();
        int iter = 0;

        foreach (InventoryItem ii in theInventory)
        {
            // Searches the pool for the first inactive button. If every button is already active,
            // this entry gets none and is simply not displayed.
            for (int i = 0; i < PauseMenu.instance.theInventoryButtons.Length; ++i)
            {
                if (!PauseMenu.instance.theInventoryButtons[i].gameObject.activeSelf)
                {
                    GameObject newButton = PauseMenu.instance.theInventoryButtons[i].gameObject;
                    if (IsItemPermanent(ii.theType))
                    {
                        // Permanent types are parented under the special section and consumables
                        // under the main one. SetParent with worldPositionStays false keeps the
                        // button's local values, so position z and scale are reset afterwards to
                        // fit the layout.
                        newButton.transform.SetParent(specialParent, false);
                    }
                    else
                    {
                        newButton.transform.SetParent(theParent, false);
                    }
                    newButton.SetActive(true);
                    newButton.transform.localPosition = new Vector3(newButton.transform.localPosition.x, newButton.transform.localPosition.y, 0f);
                    newButton.transform.localScale = Vector3.one;
                    InventoryButton newInvButton = PauseMenu.instance.theInventoryButtons[i];
                    newInvButton.theItem = ii.theType;

                    // Rebuilding the screen also copies the held trash quantity onto the player's
                    // trashCount whenever a player object exists.
                    if (ii.theType == ITEM_TYPES.TRASH)
                    {
                        if (Tramp.theTramp != null)
                        {
                            Tramp.theTramp.trashCount = ii.quantity;
                        }
                    }

                    // The button gets both the item's own description string and the shared label
                    // it should write into when selected.
                    newInvButton.theDescriptionText = ii.description;
                    newInvButton.descriptionText = theDescriptionText;
                    // The catalog sprite goes into image slot 0 before setupPerks runs on the
                    // button.
                    newInvButton.unlockedImages[0] = ii.theSprite;
                    newInvButton.setupPerks();
                    // Consumables show their quantity. Permanent items show an empty count text,
                    // since they are kept as single owned items.
                    if (!ii.isPermanent)
                    {
                        newInvButton.questionMarkText.text = ii.quantity.ToString();
                    }
                    else
                    {
                        newInvButton.questionMarkText.text = string.Empty;
                    }

                    // Stops the pool scan so this entry claims exactly one button, and the outer
                    // loop moves on to the next entry.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds howMany units of a type. A held type has its stack increased; a new type gets its
    /// catalog entry inserted. In both cases the method refreshes any visible menus and saves all
    /// counts. It plays a pickup sound for non-drinks and may grant a perk bonus unit.
    /// </summary>
    public void AddItemToInventory(ITEM_TYPES theType, int howMany = 1)
    {
        // Zero is a no-op. LoadData depends on this, because keys that were never saved read as 0
        // and must not create empty entries.
        if (howMany == 0)
        {
            return;
        }

        // The new-item icon appears only when none of this type was held before the add, and only
        // if the GameManager exists.
        if ((GetItemCount(theType) == 0) && (GameManager.theGameManager != null))
        {
            GameManager.theGameManager.ShowNewIcon();
        }

        // Temporary holder that carries the requested quantity plus any perk bonus into the merge
        // step. For a new type it is replaced by the catalog entry.
        InventoryItem theItem = new InventoryItem();

        theItem.quantity = howMany;
        theItem.theType = theType;

        // Guitar and sleeping bag also set static flags on the player class each time any quantity
        // is added, including adds made by LoadData.
        if (theType == ITEM_TYPES.GUITAR)
        {
            Tramp.hasGuitar = true;
        }

        if (theType == ITEM_TYPES.SLEEPINGBAG)
        {
            Tramp.hasSleepingBag = true;
        }

        // The EXPLOITER perk bonus is only considered after 4 seconds since the level loaded, so
        // the LoadData call made from Start restores saved counts without extra units. With the
        // perk, each qualifying pickup then has a 55% chance to add one more; buying 1 wet wipes
        // may give 2.
        if (Time.timeSinceLevelLoad > 4f)
        {
            switch (theItem.theType)
            {
                case ITEM_TYPES.WET_WIPES:
                case ITEM_TYPES.BIN_LINERS:
                case ITEM_TYPES.MATCHES:
                case ITEM_TYPES.PEP_DRINK:
                case ITEM_TYPES.SANITIZER:
                case ITEM_TYPES.LIGHTER:
                    if ((UnityEngine.Random.value < 0.55f) && GameManager.theGameManager.HasPerk(GameManager.thePerks.EXPLOITER))
                    {
                        theItem.quantity += 1;
                    }
                    break;
            }
        }

        // The four listed drinks are added without the pickup sound. Every other type plays
        // itemGetClip when a music manager exists.
        switch (theType)
        {
            case ITEM_TYPES.COFFEE:
            case ITEM_TYPES.HOT_CHOC:
            case ITEM_TYPES.SODA:
            case ITEM_TYPES.PEP_DRINK:
                break;
            default:
                if (MusicManager.theMusicManager)
                {
                    MusicManager.theMusicManager.DoSFX(itemGetClip, 0.08f);
                }
                break;
        }

        // Merge path. The first held entry of this type receives the full quantity, bonus
        // included. The method then rebuilds the visible menu and pocket slots, saves, and
        // returns, so no second entry of the same type is created.
        foreach (InventoryItem ii in theInventory)
        {
            if (ii.theType == theType)
            {
                ii.quantity += theItem.quantity;
                if (PauseMenu.isShowing)
                {
                    PopulateInventory();
                }

                if (PocketManager.instance)
                {
                    PocketManager.instance.UpdateSlots();
                }

                SaveData();
                return;
            }
        }

        // New-type path. The stored entry is the catalog object itself, with its quantity set to
        // howMany. A type missing from AllPossibleItems adds nothing to theInventory.
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (ii.theType == theType)
            {
                theItem = ii;
                theItem.quantity = howMany;
                theInventory.Add(theItem);
            }

            // Permanent types also light the special-section new icon on the pause menu, when that
            // menu exists.
            if (IsItemPermanent(theType))
            {
                if (PauseMenu.instance)
                {
                    PauseMenu.instance.ShowSpecialNewIcon();
                }
            }
        }

        // Rebuilds the buttons only while the pause menu is visible. Otherwise the next
        // PopulateInventory call picks up the change.
        if (PauseMenu.isShowing)
        {
            PopulateInventory();
        }

        if (PocketManager.instance)
        {
            PocketManager.instance.UpdateSlots();
        }

        // Every add ends with a full save of all held counts and a PlayerPrefs flush.
        SaveData();
    }

    /// <summary>
    /// Subtracts amount from each held entry of the type. When the last matching entry drops below
    /// 1, it is deleted from the list and its saved key is zeroed. The method then refreshes pocket
    /// slots, rebuilds the visible menu if something matched, and saves.
    /// </summary>
    public void RemoveItemFromInventory(ITEM_TYPES theType, int amount = 1)
    {
        // Records whether any matching entry was found, so the pause menu is rebuilt only when a
        // count actually changed.
        bool sentPopulate = false;
        InventoryItem itemToRemove = new InventoryItem();
        foreach (InventoryItem ii in theInventory)
        {
            if (ii.theType == theType)
            {
                // Quantity can go below zero when amount exceeds the stack. For example, 3 held
                // minus 5 gives -2, which also counts as below 1 and deletes the entry.
                ii.quantity -= amount;
                itemToRemove = ii;
                sentPopulate = true;
            }
        }
        // The entry is removed and its key zeroed because SaveData only writes entries still in
        // the list. Without the zero, the last saved count would reappear on the next LoadData.
        if (itemToRemove.quantity < 1)
        {
            theInventory.Remove(itemToRemove);
            SetItemSaveToZero(itemToRemove.theType);
        }

        // Pocket slots are refreshed on every removal, whether or not anything matched.
        if (PocketManager.instance)
        {
            PocketManager.instance.UpdateSlots();
        }

        if (PauseMenu.isShowing)
        {
            if (sentPopulate)
            {
                PopulateInventory();
            }
        }
        SaveData();
    }

    /// <summary>
    /// Counts held entries flagged permanent, not their quantities. A null list gives 0.
    /// </summary>
    public int GetPermItemCount()
    {
        int perms = 0;
        if (theInventory != null)
        {
            for (int i = 0; i < theInventory.Count; ++i)
            {
                if (theInventory[i].isPermanent)
                {
                    perms += 1;
                }
            }
        }

        return perms;
    }

    /// <summary>
    /// Returns the first matching entry's quantity, or 0 when the type is not held or the list is
    /// null. Callers throughout treat 0, or less than 1, as "not owned".
    /// </summary>
    public int GetItemCount(ITEM_TYPES theType)
    {
        if (theInventory != null)
        {
            for (int i = 0; i < theInventory.Count; ++i)
            {
                if (theInventory[i].theType == theType)
                {
                    return theInventory[i].quantity;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Reads the permanence flag from the catalog rather than from held entries, so it works for
    /// types that are not held. Unknown types count as not permanent.
    /// </summary>
    public bool IsItemPermanent(ITEM_TYPES theType)
    {
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (ii.theType == theType)
            {
                return ii.isPermanent;
            }
        }

        return false;
    }

    /// <summary>
    /// Persists the flask fill and the quantity of every held entry under a fixed per-type key,
    /// then flushes PlayerPrefs. Only held types are written; types dropped from the list rely on
    /// SetItemSaveToZero to clear their keys.
    /// </summary>
    public void SaveData()
    {
        // The enum is stored as its int value, and LoadData casts it back. Reordering FLASK_FILLS
        // members would therefore change what existing saves mean.
        PlayerPrefs.SetInt("FLASK_FILL", (int)currentFlaskFill);

        // Walks held entries only. A type with no case below, such as BUSKING_LICENSE, is never
        // persisted.
        for (int i = 0; i < theInventory.Count; ++i)
        {
            // Key strings must match SetItemSaveToZero and LoadData exactly. Several keys are
            // shortened or spelled differently from the enum (ITEM_CIG, ITEM_DEO, ITEM_GLASSES,
            // ITEM_LITTERPICKER, ITEM_SNACKBAR), and renaming one would orphan quantities already
            // saved under the old key.
            switch (theInventory[i].theType)
            {
                case ITEM_TYPES.BEER:
                    PlayerPrefs.SetInt("ITEM_BEER", theInventory[i].quantity);
                    break;
                // Cigarettes are stored under the short key ITEM_CIG in all three key switches.
                case ITEM_TYPES.CIGARETTES:
                    PlayerPrefs.SetInt("ITEM_CIG", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.CRISPS:
                    PlayerPrefs.SetInt("ITEM_CRISPS", theInventory[i].quantity);
                    break;
                // Deodorant uses the short key ITEM_DEO, shared with the zeroing and loading code.
                case ITEM_TYPES.DEODORANT:
                    PlayerPrefs.SetInt("ITEM_DEO", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.DOGFOOD:
                    PlayerPrefs.SetInt("ITEM_DOGFOOD", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FRUIT:
                    PlayerPrefs.SetInt("ITEM_FRUIT", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.GUITAR:
                    PlayerPrefs.SetInt("ITEM_GUITAR", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.MEALDEAL:
                    PlayerPrefs.SetInt("ITEM_MEALDEAL", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.NEWCLOTHES:
                    PlayerPrefs.SetInt("ITEM_NEWCLOTHES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.PAPERS:
                    PlayerPrefs.SetInt("ITEM_PAPERS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SANDWICH:
                    PlayerPrefs.SetInt("ITEM_SANDWICH", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SAUSAGEROLL:
                    PlayerPrefs.SetInt("ITEM_SAUSAGEROLL", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SLEEPINGBAG:
                    PlayerPrefs.SetInt("ITEM_SLEEPINGBAG", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.TRASH:
                    PlayerPrefs.SetInt("ITEM_TRASH", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BIGGERBAG:
                    PlayerPrefs.SetInt("ITEM_BIGGERBAG", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BUSPASS:
                    PlayerPrefs.SetInt("ITEM_BUSPASS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.CHOCOLATE:
                    PlayerPrefs.SetInt("ITEM_CHOCOLATE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.COFFEE:
                    PlayerPrefs.SetInt("ITEM_COFFEE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.CUP:
                    PlayerPrefs.SetInt("ITEM_CUP", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.GLOVES:
                    PlayerPrefs.SetInt("ITEM_GLOVES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.GUITARPICK:
                    PlayerPrefs.SetInt("ITEM_GUITARPICK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.HAT:
                    PlayerPrefs.SetInt("ITEM_HAT", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.HOTDOG:
                    PlayerPrefs.SetInt("ITEM_HOTDOG", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.NEWSHOES:
                    PlayerPrefs.SetInt("ITEM_NEWSHOES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.PILLS:
                    PlayerPrefs.SetInt("ITEM_PILLS", theInventory[i].quantity);
                    break;
                // Reading glasses are stored under ITEM_GLASSES, not under the enum name.
                case ITEM_TYPES.READINGGLASSES:
                    PlayerPrefs.SetInt("ITEM_GLASSES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SANITIZER:
                    PlayerPrefs.SetInt("ITEM_SANITIZER", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SCRATCHCARD:
                    PlayerPrefs.SetInt("ITEM_SCRATCHCARD", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SOAP:
                    PlayerPrefs.SetInt("ITEM_SOAP", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.TENT:
                    PlayerPrefs.SetInt("ITEM_TENT", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.TEXTBOOK:
                    PlayerPrefs.SetInt("ITEM_TEXTBOOK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.TIE:
                    PlayerPrefs.SetInt("ITEM_TIE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.WINTERCOAT:
                    PlayerPrefs.SetInt("ITEM_WINTERCOAT", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BLANKET:
                    PlayerPrefs.SetInt("ITEM_BLANKET", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BURGER:
                    PlayerPrefs.SetInt("ITEM_BURGER", theInventory[i].quantity);
                    break;
                // The litter picker key has no underscore between the words, unlike the enum
                // member.
                case ITEM_TYPES.LITTER_PICKER:
                    PlayerPrefs.SetInt("ITEM_LITTERPICKER", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.NOVEL:
                    PlayerPrefs.SetInt("ITEM_NOVEL", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SCARF:
                    PlayerPrefs.SetInt("ITEM_SCARF", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.VITAMINS:
                    PlayerPrefs.SetInt("ITEM_VITAMINS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.HOT_CHOC:
                    PlayerPrefs.SetInt("ITEM_HOTCHOC", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.TOOTHBRUSH:
                    PlayerPrefs.SetInt("ITEM_TOOTHBRUSH", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.PILLOW:
                    PlayerPrefs.SetInt("ITEM_PILLOW", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.MOBILE_PHONE:
                    PlayerPrefs.SetInt("ITEM_MOBILE_PHONE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.CAKE:
                    PlayerPrefs.SetInt("ITEM_CAKE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.LIBRARY_CARD:
                    PlayerPrefs.SetInt("ITEM_LIBRARYCARD", theInventory[i].quantity);
                    break;
                // Secure bag and library card keys drop the underscore, while ITEM_LIBRARY_BOOK
                // keeps it.
                case ITEM_TYPES.SECURE_BAG:
                    PlayerPrefs.SetInt("ITEM_SECUREBAG", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.LIBRARY_BOOK:
                    PlayerPrefs.SetInt("ITEM_LIBRARY_BOOK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BOOKMARK:
                    PlayerPrefs.SetInt("ITEM_BOOKMARK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BREAD_LOAF:
                    PlayerPrefs.SetInt("ITEM_BREAD_LOAF", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.DOG_COLLAR:
                    PlayerPrefs.SetInt("ITEM_DOG_COLLAR", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.ENERGY_DRINK:
                    PlayerPrefs.SetInt("ITEM_ENERGY_DRINK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FINGERLESS_GLOVES:
                    PlayerPrefs.SetInt("ITEM_FINGERLESS_GLOVES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FOOD_STAMP:
                    PlayerPrefs.SetInt("ITEM_FOOD_STAMP", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FRESH_SOCKS:
                    PlayerPrefs.SetInt("ITEM_FRESH_SOCKS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SALAD:
                    PlayerPrefs.SetInt("ITEM_SALAD", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SHADES:
                    PlayerPrefs.SetInt("ITEM_SHADES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SPIRITS:
                    PlayerPrefs.SetInt("ITEM_SPIRITS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SWEATER:
                    PlayerPrefs.SetInt("ITEM_SWEATER", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.UMBRELLA:
                    PlayerPrefs.SetInt("ITEM_UMBRELLA", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BEGGING_SIGN:
                    PlayerPrefs.SetInt("ITEM_BEGGING_SIGN", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BIN_LINERS:
                    PlayerPrefs.SetInt("ITEM_BIN_LINERS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FLASK:
                    PlayerPrefs.SetInt("ITEM_FLASK", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.MARKER_PEN:
                    PlayerPrefs.SetInt("ITEM_MARKER_PEN", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.UNDERWEAR:
                    PlayerPrefs.SetInt("ITEM_UNDERWEAR", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.WET_WIPES:
                    PlayerPrefs.SetInt("ITEM_WET_WIPES", theInventory[i].quantity);
                    break;
                // The residency card is persisted here, even though the reward pickers exclude it.
                case ITEM_TYPES.RESIDENCY_CARD:
                    PlayerPrefs.SetInt("ITEM_RESIDENCY_CARD", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.NECKERCHIEF:
                    PlayerPrefs.SetInt("ITEM_NECKERCHIEF", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.WALLET:
                    PlayerPrefs.SetInt("ITEM_WALLET", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.WATERPROOF_TROUSERS:
                    // Waterproof trousers and wrist watch keys run the words together without
                    // underscores.
                    PlayerPrefs.SetInt("ITEM_WATERPROOFTROUSERS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.WRIST_WATCH:
                    PlayerPrefs.SetInt("ITEM_WRISTWATCH", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.MAGAZINE:
                    PlayerPrefs.SetInt("ITEM_MAGAZINE", theInventory[i].quantity);
                    break;
                // The snack bar key drops the underscore, as in the other two key switches.
                case ITEM_TYPES.SNACK_BAR:
                    PlayerPrefs.SetInt("ITEM_SNACKBAR", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.RADIO:
                    PlayerPrefs.SetInt("ITEM_RADIO", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.LIGHTER:
                    PlayerPrefs.SetInt("ITEM_LIGHTER", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.DRUGS:
                    PlayerPrefs.SetInt("ITEM_DRUGS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SHAWL:
                    PlayerPrefs.SetInt("ITEM_SHAWL", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SODA:
                    PlayerPrefs.SetInt("ITEM_SODA", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.BANDANA:
                    PlayerPrefs.SetInt("ITEM_BANDANA", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.CANE:
                    PlayerPrefs.SetInt("ITEM_CANE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SPARE_TOP:
                    PlayerPrefs.SetInt("ITEM_SPARE_TOP", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.HEADBAND:
                    PlayerPrefs.SetInt("ITEM_HEADBAND", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.MATCHES:
                    PlayerPrefs.SetInt("ITEM_MATCHES", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.ROCK:
                    PlayerPrefs.SetInt("ITEM_ROCK", theInventory[i].quantity);
                    break;
                // Pep drink is stored under ITEM_PEPDRINK, and fish and chips further down under
                // ITEM_FISHNCHIPS.
                case ITEM_TYPES.PEP_DRINK:
                    PlayerPrefs.SetInt("ITEM_PEPDRINK", theInventory[i].quantity);
                    break;
                
                case ITEM_TYPES.JUICE:
                    PlayerPrefs.SetInt("ITEM_JUICE", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.FISH_N_CHIPS:
                    PlayerPrefs.SetInt("ITEM_FISHNCHIPS", theInventory[i].quantity);
                    break;
                case ITEM_TYPES.SANITARIES:
                    PlayerPrefs.SetInt("ITEM_SANITARIES", theInventory[i].quantity);
                    break;
            }
        }

        // Writes the pending PlayerPrefs changes to storage. It runs after every add and remove,
        // since each of those calls SaveData.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the stored count of one type to 0 so a removed item does not reload. It only acts when
    /// the type appears in AllPossibleItems, and it does not flush PlayerPrefs itself; the
    /// following SaveData does.
    /// </summary>
    public void SetItemSaveToZero(ITEM_TYPES theType)
    {
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            if (AllPossibleItems[i].theType == theType)
            {
                // Switches on the catalog entry's type, which equals theType at this point, so the
                // case chosen is the same as switching on the argument.
                switch (AllPossibleItems[i].theType)
                {
                    case ITEM_TYPES.BEER:
                        PlayerPrefs.SetInt("ITEM_BEER", 0);
                        break;
                    case ITEM_TYPES.CIGARETTES:
                        PlayerPrefs.SetInt("ITEM_CIG", 0);
                        break;
                    case ITEM_TYPES.CRISPS:
                        PlayerPrefs.SetInt("ITEM_CRISPS", 0);
                        break;
                    case ITEM_TYPES.DEODORANT:
                        PlayerPrefs.SetInt("ITEM_DEO", 0);
                        break;
                    case ITEM_TYPES.DOGFOOD:
                        PlayerPrefs.SetInt("ITEM_DOGFOOD", 0);
                        break;
                    case ITEM_TYPES.FRUIT:
                        PlayerPrefs.SetInt("ITEM_FRUIT", 0);
                        break;
                    case ITEM_TYPES.GUITAR:
                        PlayerPrefs.SetInt("ITEM_GUITAR", 0);
                        break;
                    case ITEM_TYPES.MEALDEAL:
                        PlayerPrefs.SetInt("ITEM_MEALDEAL", 0);
                        break;
                    case ITEM_TYPES.NEWCLOTHES:
                        PlayerPrefs.SetInt("ITEM_NEWCLOTHES", 0);
                        break;
                    case ITEM_TYPES.PAPERS:
                        PlayerPrefs.SetInt("ITEM_PAPERS", 0);
                        break;
                    case ITEM_TYPES.SANDWICH:
                        PlayerPrefs.SetInt("ITEM_SANDWICH", 0);
                        break;
                    case ITEM_TYPES.SAUSAGEROLL:
                        PlayerPrefs.SetInt("ITEM_SAUSAGEROLL", 0);
                        break;
                    case ITEM_TYPES.SLEEPINGBAG:
                        PlayerPrefs.SetInt("ITEM_SLEEPINGBAG", 0);
                        break;
                    case ITEM_TYPES.TRASH:
                        PlayerPrefs.SetInt("ITEM_TRASH", 0);
                        break;
                    case ITEM_TYPES.BIGGERBAG:
                        PlayerPrefs.SetInt("ITEM_BIGGERBAG", 0);
                        break;
                    case ITEM_TYPES.BUSPASS:
                        PlayerPrefs.SetInt("ITEM_BUSPASS", 0);
                        break;
                    case ITEM_TYPES.CHOCOLATE:
                        PlayerPrefs.SetInt("ITEM_CHOCOLATE", 0);
                        break;
                    case ITEM_TYPES.COFFEE:
                        PlayerPrefs.SetInt("ITEM_COFFEE", 0);
                        break;
                    case ITEM_TYPES.CUP:
                        PlayerPrefs.SetInt("ITEM_CUP", 0);
                        break;
                    case ITEM_TYPES.GLOVES:
                        PlayerPrefs.SetInt("ITEM_GLOVES", 0);
                        break;
                    case ITEM_TYPES.GUITARPICK:
                        PlayerPrefs.SetInt("ITEM_GUITARPICK", 0);
                        break;
                    case ITEM_TYPES.HAT:
                        PlayerPrefs.SetInt("ITEM_HAT", 0);
                        break;
                    case ITEM_TYPES.HOTDOG:
                        PlayerPrefs.SetInt("ITEM_HOTDOG", 0);
                        break;
                    case ITEM_TYPES.NEWSHOES:
                        PlayerPrefs.SetInt("ITEM_NEWSHOES", 0);
                        break;
                    case ITEM_TYPES.PILLS:
                        PlayerPrefs.SetInt("ITEM_PILLS", 0);
                        break;
                    case ITEM_TYPES.READINGGLASSES:
                        PlayerPrefs.SetInt("ITEM_GLASSES", 0);
                        break;
                    case ITEM_TYPES.SANITIZER:
                        PlayerPrefs.SetInt("ITEM_SANITIZER", 0);
                        break;
                    case ITEM_TYPES.SCRATCHCARD:
                        PlayerPrefs.SetInt("ITEM_SCRATCHCARD", 0);
                        break;
                    case ITEM_TYPES.SOAP:
                        PlayerPrefs.SetInt("ITEM_SOAP", 0);
                        break;
                    case ITEM_TYPES.TENT:
                        PlayerPrefs.SetInt("ITEM_TENT", 0);
                        break;
                    case ITEM_TYPES.TEXTBOOK:
                        PlayerPrefs.SetInt("ITEM_TEXTBOOK", 0);
                        break;
                    case ITEM_TYPES.TIE:
                        PlayerPrefs.SetInt("ITEM_TIE", 0);
                        break;
                    case ITEM_TYPES.WINTERCOAT:
                        PlayerPrefs.SetInt("ITEM_WINTERCOAT", 0);
                        break;
                    case ITEM_TYPES.BLANKET:
                        PlayerPrefs.SetInt("ITEM_BLANKET", 0);
                        break;
                    case ITEM_TYPES.BURGER:
                        PlayerPrefs.SetInt("ITEM_BURGER", 0);
                        break;
                    case ITEM_TYPES.LITTER_PICKER:
                        PlayerPrefs.SetInt("ITEM_LITTERPICKER", 0);
                        break;
                    case ITEM_TYPES.NOVEL:
                        PlayerPrefs.SetInt("ITEM_NOVEL", 0);
                        break;
                    case ITEM_TYPES.SCARF:
                        PlayerPrefs.SetInt("ITEM_SCARF", 0);
                        break;
                    case ITEM_TYPES.VITAMINS:
                        PlayerPrefs.SetInt("ITEM_VITAMINS", 0);
                        break;
                    case ITEM_TYPES.HOT_CHOC:
                        PlayerPrefs.SetInt("ITEM_HOTCHOC", 0);
                        break;
                    case ITEM_TYPES.TOOTHBRUSH:
                        PlayerPrefs.SetInt("ITEM_TOOTHBRUSH", 0);
                        break;
                    case ITEM_TYPES.PILLOW:
                        PlayerPrefs.SetInt("ITEM_PILLOW", 0);
                        break;
                    case ITEM_TYPES.MOBILE_PHONE:
                        PlayerPrefs.SetInt("ITEM_MOBILE_PHONE", 0);
                        break;
                    case ITEM_TYPES.CAKE:
                        PlayerPrefs.SetInt("ITEM_CAKE", 0);
                        break;
                    case ITEM_TYPES.LIBRARY_CARD:
                        PlayerPrefs.SetInt("ITEM_LIBRARYCARD", 0);
                        break;
                    case ITEM_TYPES.SECURE_BAG:
                        PlayerPrefs.SetInt("ITEM_SECUREBAG", 0);
                        break;
                    case ITEM_TYPES.LIBRARY_BOOK:
                        PlayerPrefs.SetInt("ITEM_LIBRARY_BOOK", 0);
                        break;
                    case ITEM_TYPES.BOOKMARK:
                        PlayerPrefs.SetInt("ITEM_BOOKMARK", 0);
                        break;
                    case ITEM_TYPES.BREAD_LOAF:
                        PlayerPrefs.SetInt("ITEM_BREAD_LOAF", 0);
                        break;
                    case ITEM_TYPES.DOG_COLLAR:
                        PlayerPrefs.SetInt("ITEM_DOG_COLLAR", 0);
                        break;
                    case ITEM_TYPES.ENERGY_DRINK:
                        PlayerPrefs.SetInt("ITEM_ENERGY_DRINK", 0);
                        break;
                    case ITEM_TYPES.FINGERLESS_GLOVES:
                        PlayerPrefs.SetInt("ITEM_FINGERLESS_GLOVES", 0);
                        break;
                    case ITEM_TYPES.FOOD_STAMP:
                        PlayerPrefs.SetInt("ITEM_FOOD_STAMP", 0);
                        break;
                    case ITEM_TYPES.FRESH_SOCKS:
                        PlayerPrefs.SetInt("ITEM_FRESH_SOCKS", 0);
                        break;
                    case ITEM_TYPES.SALAD:
                        PlayerPrefs.SetInt("ITEM_SALAD", 0);
                        break;
                    case ITEM_TYPES.SHADES:
                        PlayerPrefs.SetInt("ITEM_SHADES", 0);
                        break;
                    case ITEM_TYPES.SPIRITS:
                        PlayerPrefs.SetInt("ITEM_SPIRITS", 0);
                        break;
                    case ITEM_TYPES.SWEATER:
                        PlayerPrefs.SetInt("ITEM_SWEATER", 0);
                        break;
                    case ITEM_TYPES.UMBRELLA:
                        PlayerPrefs.SetInt("ITEM_UMBRELLA", 0);
                        break;
                    case ITEM_TYPES.BEGGING_SIGN:
                        PlayerPrefs.SetInt("ITEM_BEGGING_SIGN", 0);
                        break;
                    case ITEM_TYPES.BIN_LINERS:
                        PlayerPrefs.SetInt("ITEM_BIN_LINERS", 0);
                        break;
                    case ITEM_TYPES.FLASK:
                        PlayerPrefs.SetInt("ITEM_FLASK", 0);
                        break;
                    case ITEM_TYPES.MARKER_PEN:
                        PlayerPrefs.SetInt("ITEM_MARKER_PEN", 0);
                        break;
                    case ITEM_TYPES.UNDERWEAR:
                        PlayerPrefs.SetInt("ITEM_UNDERWEAR", 0);
                        break;
                    case ITEM_TYPES.WET_WIPES:
                        PlayerPrefs.SetInt("ITEM_WET_WIPES", 0);
                        break;
                    case ITEM_TYPES.RESIDENCY_CARD:
                        PlayerPrefs.SetInt("ITEM_RESIDENCY_CARD", 0);
                        break;
                    case ITEM_TYPES.NECKERCHIEF:
                        PlayerPrefs.SetInt("ITEM_NECKERCHIEF", 0);
                        break;
                    case ITEM_TYPES.WALLET:
                        PlayerPrefs.SetInt("ITEM_WALLET", 0);
                        break;
                    case ITEM_TYPES.WATERPROOF_TROUSERS:
                        PlayerPrefs.SetInt("ITEM_WATERPROOFTROUSERS", 0);
                        break;
                    case ITEM_TYPES.WRIST_WATCH:
                        PlayerPrefs.SetInt("ITEM_WRISTWATCH", 0);
                        break;
                    case ITEM_TYPES.MAGAZINE:
                        PlayerPrefs.SetInt("ITEM_MAGAZINE", 0);
                        break;
                    case ITEM_TYPES.SNACK_BAR:
                        PlayerPrefs.SetInt("ITEM_SNACKBAR", 0);
                        break;
                    case ITEM_TYPES.RADIO:
                        PlayerPrefs.SetInt("ITEM_RADIO", 0);
                        break;
                    case ITEM_TYPES.LIGHTER:
                        PlayerPrefs.SetInt("ITEM_LIGHTER", 0);
                        break;
                    case ITEM_TYPES.DRUGS:
                        PlayerPrefs.SetInt("ITEM_DRUGS", 0);
                        break;
                    case ITEM_TYPES.SHAWL:
                        PlayerPrefs.SetInt("ITEM_SHAWL", 0);
                        break;
                    case ITEM_TYPES.SODA:
                        PlayerPrefs.SetInt("ITEM_SODA", 0);
                        break;
                    case ITEM_TYPES.BANDANA:
                        PlayerPrefs.SetInt("ITEM_BANDANA", 0);
                        break;
                    case ITEM_TYPES.CANE:
                        PlayerPrefs.SetInt("ITEM_CANE", 0);
                        break;
                    case ITEM_TYPES.SPARE_TOP:
                        PlayerPrefs.SetInt("ITEM_SPARE_TOP", 0);
                        break;
                    case ITEM_TYPES.HEADBAND:
                        PlayerPrefs.SetInt("ITEM_HEADBAND", 0);
                        break;
                    case ITEM_TYPES.MATCHES:
                        PlayerPrefs.SetInt("ITEM_MATCHES", 0);
                        break;
                    case ITEM_TYPES.ROCK:
                        PlayerPrefs.SetInt("ITEM_ROCK", 0);
                        break;
                    case ITEM_TYPES.PEP_DRINK:
                        PlayerPrefs.SetInt("ITEM_PEPDRINK", 0);
                        break;
                    
                    case ITEM_TYPES.JUICE:
                        PlayerPrefs.SetInt("ITEM_JUICE", 0);
                        break;
                    case ITEM_TYPES.FISH_N_CHIPS:
                        PlayerPrefs.SetInt("ITEM_FISHNCHIPS", 0);
                        break;
                    case ITEM_TYPES.SANITARIES:
                        PlayerPrefs.SetInt("ITEM_SANITARIES", 0);
                        break;
                }

                // Leaves the catalog scan after the first match, so each call zeroes at most one
                // key.
                break;
            }
        }
    }

    /// <summary>
    /// Restores the flask fill, then for each catalog type reads its key (default 0) and passes the
    /// count to AddItemToInventory. That call ignores 0, creates or merges the entry, may show the
    /// new icon, and saves after every add. Loaded entries end up in theInventory in catalog order.
    /// </summary>
    public void LoadData()
    {
        // A missing key reads as 0, which becomes the FLASK_FILLS member with value 0.
        currentFlaskFill = (FLASK_FILLS)PlayerPrefs.GetInt("FLASK_FILL", 0);

        // Iterates the catalog, not the saved keys, so a type without a definition in
        // AllPossibleItems is never loaded even if its key holds a count.
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            switch (AllPossibleItems[i].theType)
            {
                case ITEM_TYPES.BEER:
                    AddItemToInventory(ITEM_TYPES.BEER, PlayerPrefs.GetInt("ITEM_BEER", 0));
                    break;
                case ITEM_TYPES.CIGARETTES:
                    AddItemToInventory(ITEM_TYPES.CIGARETTES, PlayerPrefs.GetInt("ITEM_CIG", 0));
                    break;
                case ITEM_TYPES.CRISPS:
                    AddItemToInventory(ITEM_TYPES.CRISPS, PlayerPrefs.GetInt("ITEM_CRISPS", 0));
                    break;
                case ITEM_TYPES.DEODORANT:
                    AddItemToInventory(ITEM_TYPES.DEODORANT, PlayerPrefs.GetInt("ITEM_DEO", 0));
                    break;
                case ITEM_TYPES.DOGFOOD:
                    AddItemToInventory(ITEM_TYPES.DOGFOOD, PlayerPrefs.GetInt("ITEM_DOGFOOD", 0));
                    break;
                case ITEM_TYPES.FRUIT:
                    AddItemToInventory(ITEM_TYPES.FRUIT, PlayerPrefs.GetInt("ITEM_FRUIT", 0));
                    break;
                case ITEM_TYPES.GUITAR:
                    AddItemToInventory(ITEM_TYPES.GUITAR, PlayerPrefs.GetInt("ITEM_GUITAR", 0));
                    break;
                case ITEM_TYPES.MEALDEAL:
                    AddItemToInventory(ITEM_TYPES.MEALDEAL, PlayerPrefs.GetInt("ITEM_MEALDEAL", 0));
                    break;
                case ITEM_TYPES.NEWCLOTHES:
                    AddItemToInventory(ITEM_TYPES.NEWCLOTHES, PlayerPrefs.GetInt("ITEM_NEWCLOTHES", 0));
                    break;
                case ITEM_TYPES.PAPERS:
                    AddItemToInventory(ITEM_TYPES.PAPERS, PlayerPrefs.GetInt("ITEM_PAPERS", 0));
                    break;
                case ITEM_TYPES.SANDWICH:
                    AddItemToInventory(ITEM_TYPES.SANDWICH, PlayerPrefs.GetInt("ITEM_SANDWICH", 0));
                    break;
                case ITEM_TYPES.SAUSAGEROLL:
                    AddItemToInventory(ITEM_TYPES.SAUSAGEROLL, PlayerPrefs.GetInt("ITEM_SAUSAGEROLL", 0));
                    break;
                case ITEM_TYPES.SLEEPINGBAG:
                    AddItemToInventory(ITEM_TYPES.SLEEPINGBAG, PlayerPrefs.GetInt("ITEM_SLEEPINGBAG", 0));
                    break;
                case ITEM_TYPES.TRASH:
                    AddItemToInventory(ITEM_TYPES.TRASH, PlayerPrefs.GetInt("ITEM_TRASH", 0));
                    break;
                case ITEM_TYPES.BIGGERBAG:
                    AddItemToInventory(ITEM_TYPES.BIGGERBAG, PlayerPrefs.GetInt("ITEM_BIGGERBAG", 0));
                    break;
                case ITEM_TYPES.BUSPASS:
                    AddItemToInventory(ITEM_TYPES.BUSPASS, PlayerPrefs.GetInt("ITEM_BUSPASS", 0));
                    break;
                case ITEM_TYPES.CHOCOLATE:
                    AddItemToInventory(ITEM_TYPES.CHOCOLATE, PlayerPrefs.GetInt("ITEM_CHOCOLATE", 0));
                    break;
                case ITEM_TYPES.COFFEE:
                    AddItemToInventory(ITEM_TYPES.COFFEE, PlayerPrefs.GetInt("ITEM_COFFEE", 0));
                    break;
                case ITEM_TYPES.CUP:
                    AddItemToInventory(ITEM_TYPES.CUP, PlayerPrefs.GetInt("ITEM_CUP", 0));
                    break;
                case ITEM_TYPES.GLOVES:
                    AddItemToInventory(ITEM_TYPES.GLOVES, PlayerPrefs.GetInt("ITEM_GLOVES", 0));
                    break;
                case ITEM_TYPES.GUITARPICK:
                    AddItemToInventory(ITEM_TYPES.GUITARPICK, PlayerPrefs.GetInt("ITEM_GUITARPICK", 0));
                    break;
                case ITEM_TYPES.HAT:
                    AddItemToInventory(ITEM_TYPES.HAT, PlayerPrefs.GetInt("ITEM_HAT", 0));
                    break;
                case ITEM_TYPES.HOTDOG:
                    AddItemToInventory(ITEM_TYPES.HOTDOG, PlayerPrefs.GetInt("ITEM_HOTDOG", 0));
                    break;
                case ITEM_TYPES.NEWSHOES:
                    AddItemToInventory(ITEM_TYPES.NEWSHOES, PlayerPrefs.GetInt("ITEM_NEWSHOES", 0));
                    break;
                case ITEM_TYPES.PILLS:
                    AddItemToInventory(ITEM_TYPES.PILLS, PlayerPrefs.GetInt("ITEM_PILLS", 0));
                    break;
                case ITEM_TYPES.READINGGLASSES:
                    AddItemToInventory(ITEM_TYPES.READINGGLASSES, PlayerPrefs.GetInt("ITEM_GLASSES", 0));
                    break;
                case ITEM_TYPES.SANITIZER:
                    AddItemToInventory(ITEM_TYPES.SANITIZER, PlayerPrefs.GetInt("ITEM_SANITIZER", 0));
                    break;
                case ITEM_TYPES.SCRATCHCARD:
                    AddItemToInventory(ITEM_TYPES.SCRATCHCARD, PlayerPrefs.GetInt("ITEM_SCRATCHCARD", 0));
                    break;
                case ITEM_TYPES.SOAP:
                    AddItemToInventory(ITEM_TYPES.SOAP, PlayerPrefs.GetInt("ITEM_SOAP", 0));
                    break;
                case ITEM_TYPES.TENT:
                    AddItemToInventory(ITEM_TYPES.TENT, PlayerPrefs.GetInt("ITEM_TENT", 0));
                    break;
                case ITEM_TYPES.TEXTBOOK:
                    AddItemToInventory(ITEM_TYPES.TEXTBOOK, PlayerPrefs.GetInt("ITEM_TEXTBOOK", 0));
                    break;
                case ITEM_TYPES.TIE:
                    AddItemToInventory(ITEM_TYPES.TIE, PlayerPrefs.GetInt("ITEM_TIE", 0));
                    break;
                case ITEM_TYPES.WINTERCOAT:
                    AddItemToInventory(ITEM_TYPES.WINTERCOAT, PlayerPrefs.GetInt("ITEM_WINTERCOAT", 0));
                    break;
                case ITEM_TYPES.BLANKET:
                    AddItemToInventory(ITEM_TYPES.BLANKET, PlayerPrefs.GetInt("ITEM_BLANKET", 0));
                    break;
                case ITEM_TYPES.BURGER:
                    AddItemToInventory(ITEM_TYPES.BURGER, PlayerPrefs.GetInt("ITEM_BURGER", 0));
                    break;
                case ITEM_TYPES.LITTER_PICKER:
                    AddItemToInventory(ITEM_TYPES.LITTER_PICKER, PlayerPrefs.GetInt("ITEM_LITTERPICKER", 0));
                    break;
                case ITEM_TYPES.NOVEL:
                    AddItemToInventory(ITEM_TYPES.NOVEL, PlayerPrefs.GetInt("ITEM_NOVEL", 0));
                    break;
                case ITEM_TYPES.VITAMINS:
                    AddItemToInventory(ITEM_TYPES.VITAMINS, PlayerPrefs.GetInt("ITEM_VITAMINS", 0));
                    break;
                case ITEM_TYPES.SCARF:
                    AddItemToInventory(ITEM_TYPES.SCARF, PlayerPrefs.GetInt("ITEM_SCARF", 0));
                    break;
                case ITEM_TYPES.HOT_CHOC:
                    AddItemToInventory(ITEM_TYPES.HOT_CHOC, PlayerPrefs.GetInt("ITEM_HOTCHOC", 0));
                    break;
                case ITEM_TYPES.TOOTHBRUSH:
                    AddItemToInventory(ITEM_TYPES.TOOTHBRUSH, PlayerPrefs.GetInt("ITEM_TOOTHBRUSH", 0));
                    break;
                case ITEM_TYPES.PILLOW:
                    AddItemToInventory(ITEM_TYPES.PILLOW, PlayerPrefs.GetInt("ITEM_PILLOW", 0));
                    break;
                case ITEM_TYPES.MOBILE_PHONE:
                    AddItemToInventory(ITEM_TYPES.MOBILE_PHONE, PlayerPrefs.GetInt("ITEM_MOBILE_PHONE", 0));
                    break;
                case ITEM_TYPES.CAKE:
                    AddItemToInventory(ITEM_TYPES.CAKE, PlayerPrefs.GetInt("ITEM_CAKE", 0));
                    break;
                case ITEM_TYPES.LIBRARY_CARD:
                    AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, PlayerPrefs.GetInt("ITEM_LIBRARYCARD", 0));
                    break;
                case ITEM_TYPES.SECURE_BAG:
                    AddItemToInventory(ITEM_TYPES.SECURE_BAG, PlayerPrefs.GetInt("ITEM_SECUREBAG", 0));
                    break;
                case ITEM_TYPES.BOOKMARK:
                    AddItemToInventory(ITEM_TYPES.BOOKMARK, PlayerPrefs.GetInt("ITEM_BOOKMARK", 0));
                    break;
                case ITEM_TYPES.BREAD_LOAF:
                    AddItemToInventory(ITEM_TYPES.BREAD_LOAF, PlayerPrefs.GetInt("ITEM_BREAD_LOAF", 0));
                    break;
                case ITEM_TYPES.DOG_COLLAR:
                    AddItemToInventory(ITEM_TYPES.DOG_COLLAR, PlayerPrefs.GetInt("ITEM_DOG_COLLAR", 0));
                    break;
                case ITEM_TYPES.ENERGY_DRINK:
                    AddItemToInventory(ITEM_TYPES.ENERGY_DRINK, PlayerPrefs.GetInt("ITEM_ENERGY_DRINK", 0));
                    break;
                case ITEM_TYPES.FINGERLESS_GLOVES:
                    AddItemToInventory(ITEM_TYPES.FINGERLESS_GLOVES, PlayerPrefs.GetInt("ITEM_FINGERLESS_GLOVES", 0));
                    break;
                case ITEM_TYPES.FOOD_STAMP:
                    AddItemToInventory(ITEM_TYPES.FOOD_STAMP, PlayerPrefs.GetInt("ITEM_FOOD_STAMP", 0));
                    break;
                case ITEM_TYPES.FRESH_SOCKS:
                    AddItemToInventory(ITEM_TYPES.FRESH_SOCKS, PlayerPrefs.GetInt("ITEM_FRESH_SOCKS", 0));
                    break;
                case ITEM_TYPES.LIBRARY_BOOK:
                    AddItemToInventory(ITEM_TYPES.LIBRARY_BOOK, PlayerPrefs.GetInt("ITEM_LIBRARY_BOOK", 0));
                    break;
                case ITEM_TYPES.SALAD:
                    AddItemToInventory(ITEM_TYPES.SALAD, PlayerPrefs.GetInt("ITEM_SALAD", 0));
                    break;
                case ITEM_TYPES.SHADES:
                    AddItemToInventory(ITEM_TYPES.SHADES, PlayerPrefs.GetInt("ITEM_SHADES", 0));
                    break;
                case ITEM_TYPES.SPIRITS:
                    AddItemToInventory(ITEM_TYPES.SPIRITS, PlayerPrefs.GetInt("ITEM_SPIRITS", 0));
                    break;
                case ITEM_TYPES.SWEATER:
                    AddItemToInventory(ITEM_TYPES.SWEATER, PlayerPrefs.GetInt("ITEM_SWEATER", 0));
                    break;
                case ITEM_TYPES.UMBRELLA:
                    AddItemToInventory(ITEM_TYPES.UMBRELLA, PlayerPrefs.GetInt("ITEM_UMBRELLA", 0));
                    break;
                case ITEM_TYPES.BEGGING_SIGN:
                    AddItemToInventory(ITEM_TYPES.BEGGING_SIGN, PlayerPrefs.GetInt("ITEM_BEGGING_SIGN", 0));
                    break;
                case ITEM_TYPES.BIN_LINERS:
                    AddItemToInventory(ITEM_TYPES.BIN_LINERS, PlayerPrefs.GetInt("ITEM_BIN_LINERS", 0));
                    break;
                case ITEM_TYPES.FLASK:
                    AddItemToInventory(ITEM_TYPES.FLASK, PlayerPrefs.GetInt("ITEM_FLASK", 0));
                    break;
                case ITEM_TYPES.MARKER_PEN:
                    AddItemToInventory(ITEM_TYPES.MARKER_PEN, PlayerPrefs.GetInt("ITEM_MARKER_PEN", 0));
                    break;
                case ITEM_TYPES.UNDERWEAR:
                    AddItemToInventory(ITEM_TYPES.UNDERWEAR, PlayerPrefs.GetInt("ITEM_UNDERWEAR", 0));
                    break;
                case ITEM_TYPES.WET_WIPES:
                    AddItemToInventory(ITEM_TYPES.WET_WIPES, PlayerPrefs.GetInt("ITEM_WET_WIPES", 0));
                    break;
                case ITEM_TYPES.RESIDENCY_CARD:
                    AddItemToInventory(ITEM_TYPES.RESIDENCY_CARD, PlayerPrefs.GetInt("ITEM_RESIDENCY_CARD", 0));
                    break;
                case ITEM_TYPES.NECKERCHIEF:
                    AddItemToInventory(ITEM_TYPES.NECKERCHIEF, PlayerPrefs.GetInt("ITEM_NECKERCHIEF", 0));
                    break;
                case ITEM_TYPES.WALLET:
                    AddItemToInventory(ITEM_TYPES.WALLET, PlayerPrefs.GetInt("ITEM_WALLET", 0));
                    break;
                case ITEM_TYPES.WATERPROOF_TROUSERS:
                    AddItemToInventory(ITEM_TYPES.WATERPROOF_TROUSERS, PlayerPrefs.GetInt("ITEM_WATERPROOFTROUSERS", 0));
                    break;
                case ITEM_TYPES.MAGAZINE:
                    AddItemToInventory(ITEM_TYPES.MAGAZINE, PlayerPrefs.GetInt("ITEM_MAGAZINE", 0));
                    break;
                case ITEM_TYPES.SNACK_BAR:
                    AddItemToInventory(ITEM_TYPES.SNACK_BAR, PlayerPrefs.GetInt("ITEM_SNACKBAR", 0));
                    break;
                case ITEM_TYPES.WRIST_WATCH:
                    AddItemToInventory(ITEM_TYPES.WRIST_WATCH, PlayerPrefs.GetInt("ITEM_WRISTWATCH", 0));
                    break;
                case ITEM_TYPES.RADIO:
                    AddItemToInventory(ITEM_TYPES.RADIO, PlayerPrefs.GetInt("ITEM_RADIO", 0));
                    break;
                case ITEM_TYPES.LIGHTER:
                    AddItemToInventory(ITEM_TYPES.LIGHTER, PlayerPrefs.GetInt("ITEM_LIGHTER", 0));
                    break;
                case ITEM_TYPES.DRUGS:
                    AddItemToInventory(ITEM_TYPES.DRUGS, PlayerPrefs.GetInt("ITEM_DRUGS", 0));
                    break;
                case ITEM_TYPES.SHAWL:
                    AddItemToInventory(ITEM_TYPES.SHAWL, PlayerPrefs.GetInt("ITEM_SHAWL", 0));
                    break;
                case ITEM_TYPES.SODA:
                    AddItemToInventory(ITEM_TYPES.SODA, PlayerPrefs.GetInt("ITEM_SODA", 0));
                    break;
                case ITEM_TYPES.BANDANA:
                    AddItemToInventory(ITEM_TYPES.BANDANA, PlayerPrefs.GetInt("ITEM_BANDANA", 0));
                    break;
                case ITEM_TYPES.CANE:
                    AddItemToInventory(ITEM_TYPES.CANE, PlayerPrefs.GetInt("ITEM_CANE", 0));
                    break;
                case ITEM_TYPES.SPARE_TOP:
                    AddItemToInventory(ITEM_TYPES.SPARE_TOP, PlayerPrefs.GetInt("ITEM_SPARE_TOP", 0));
                    break;
                case ITEM_TYPES.HEADBAND:
                    AddItemToInventory(ITEM_TYPES.HEADBAND, PlayerPrefs.GetInt("ITEM_HEADBAND", 0));
                    break;
                case ITEM_TYPES.ROCK:
                    AddItemToInventory(ITEM_TYPES.ROCK, PlayerPrefs.GetInt("ITEM_ROCK", 0));
                    break;
                case ITEM_TYPES.MATCHES:
                    AddItemToInventory(ITEM_TYPES.MATCHES, PlayerPrefs.GetInt("ITEM_MATCHES", 0));
                    break;
                case ITEM_TYPES.PEP_DRINK:
                    AddItemToInventory(ITEM_TYPES.PEP_DRINK, PlayerPrefs.GetInt("ITEM_PEPDRINK", 0));
                    break;
                
                case ITEM_TYPES.JUICE:
                    AddItemToInventory(ITEM_TYPES.JUICE, PlayerPrefs.GetInt("ITEM_JUICE", 0));
                    break;
                case ITEM_TYPES.FISH_N_CHIPS:
                    AddItemToInventory(ITEM_TYPES.FISH_N_CHIPS, PlayerPrefs.GetInt("ITEM_FISHNCHIPS", 0));
                    break;
                case ITEM_TYPES.SANITARIES:
                    AddItemToInventory(ITEM_TYPES.SANITARIES, PlayerPrefs.GetInt("ITEM_SANITARIES", 0));
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the catalog's base steal chance for the type, or 20 when the type has no catalog
    /// entry.
    /// </summary>
    public int GetItemStealChance(ITEM_TYPES theType)
    {
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            if (AllPossibleItems[i].theType == theType)
            {
                return AllPossibleItems[i].baseStealChance;
            }
        }

        return 20;//default
    }

    /// <summary>
    /// Maps a shop enum value to the inventory enum member of the same meaning. Any shop value
    /// without a case returns TRASH.
    /// </summary>
    public ITEM_TYPES ConvertToInventoyItemType(BuildingMenu.itemTypes theType)
    {
        switch (theType)
        {
            case BuildingMenu.itemTypes.BEER:
                return ITEM_TYPES.BEER;
            case BuildingMenu.itemTypes.BIGGERBAG:
                return ITEM_TYPES.BIGGERBAG;
            case BuildingMenu.itemTypes.BUSPASS:
                return ITEM_TYPES.BUSPASS;
            case BuildingMenu.itemTypes.CHOCOLATE:
                return ITEM_TYPES.CHOCOLATE;
            case BuildingMenu.itemTypes.CIGARETTES:
                return ITEM_TYPES.CIGARETTES;
            case BuildingMenu.itemTypes.COFFEE:
                return ITEM_TYPES.COFFEE;
            case BuildingMenu.itemTypes.CRISPS:
                return ITEM_TYPES.CRISPS;
            case BuildingMenu.itemTypes.CUP:
                return ITEM_TYPES.CUP;
            case BuildingMenu.itemTypes.DEODORANT:
                return ITEM_TYPES.DEODORANT;
            case BuildingMenu.itemTypes.DOGFOOD:
                return ITEM_TYPES.DOGFOOD;
            case BuildingMenu.itemTypes.FRUIT:
                return ITEM_TYPES.FRUIT;
            case BuildingMenu.itemTypes.GLOVES:
                return ITEM_TYPES.GLOVES;
            case BuildingMenu.itemTypes.GUITAR:
                return ITEM_TYPES.GUITAR;
            case BuildingMenu.itemTypes.GUITARPICK:
                return ITEM_TYPES.GUITARPICK;
            case BuildingMenu.itemTypes.HAT:
                return ITEM_TYPES.HAT;
            case BuildingMenu.itemTypes.HOTDOG:
                return ITEM_TYPES.HOTDOG;
            case BuildingMenu.itemTypes.MEALDEAL:
                return ITEM_TYPES.MEALDEAL;
            case BuildingMenu.itemTypes.NEWCLOTHES:
                return ITEM_TYPES.NEWCLOTHES;
            case BuildingMenu.itemTypes.NEWSHOES:
                return ITEM_TYPES.NEWSHOES;
            case BuildingMenu.itemTypes.PILLS:
                return ITEM_TYPES.PILLS;
            case BuildingMenu.itemTypes.READINGGLASSES:
                return ITEM_TYPES.READINGGLASSES;
            case BuildingMenu.itemTypes.SANDWICH:
                return ITEM_TYPES.SANDWICH;
            case BuildingMenu.itemTypes.SANITIZER:
                return ITEM_TYPES.SANITIZER;
            case BuildingMenu.itemTypes.SAUSAGEROLL:
                return ITEM_TYPES.SAUSAGEROLL;
            case BuildingMenu.itemTypes.SCRATCHCARD:
                return ITEM_TYPES.SCRATCHCARD;
            case BuildingMenu.itemTypes.SLEEPINGBAG:
                return ITEM_TYPES.SLEEPINGBAG;
            case BuildingMenu.itemTypes.SOAP:
                return ITEM_TYPES.SOAP;
            case BuildingMenu.itemTypes.TENT:
                return ITEM_TYPES.TENT;
            case BuildingMenu.itemTypes.TEXTBOOK:
                return ITEM_TYPES.TEXTBOOK;
            case BuildingMenu.itemTypes.TIE:
                return ITEM_TYPES.TIE;
            case BuildingMenu.itemTypes.WINTERCOAT:
                return ITEM_TYPES.WINTERCOAT;
            case BuildingMenu.itemTypes.SCARF:
                return ITEM_TYPES.SCARF;
            case BuildingMenu.itemTypes.VITAMINS:
                return ITEM_TYPES.VITAMINS;
            case BuildingMenu.itemTypes.BLANKET:
                return ITEM_TYPES.BLANKET;
            case BuildingMenu.itemTypes.BURGER:
                return ITEM_TYPES.BURGER;
            case BuildingMenu.itemTypes.NOVEL:
                return ITEM_TYPES.NOVEL;
            // The shop enum spells this member LITTERPICKER, while the inventory enum uses
            // LITTER_PICKER.
            case BuildingMenu.itemTypes.LITTERPICKER:
                return ITEM_TYPES.LITTER_PICKER;
            case BuildingMenu.itemTypes.HOT_CHOC:
                return ITEM_TYPES.HOT_CHOC;
            case BuildingMenu.itemTypes.TOOTHBRUSH:
                return ITEM_TYPES.TOOTHBRUSH;
            case BuildingMenu.itemTypes.PILLOW:
                return ITEM_TYPES.PILLOW;
            case BuildingMenu.itemTypes.MOBILE_PHONE:
                return ITEM_TYPES.MOBILE_PHONE;
            case BuildingMenu.itemTypes.CAKE:
                return ITEM_TYPES.CAKE;
            case BuildingMenu.itemTypes.SECURE_BAG:
                return ITEM_TYPES.SECURE_BAG;
            case BuildingMenu.itemTypes.LIBRARY_CARD:
                return ITEM_TYPES.LIBRARY_CARD;
            case BuildingMenu.itemTypes.LIBRARY_BOOK:
                return ITEM_TYPES.LIBRARY_BOOK;
            case BuildingMenu.itemTypes.BOOKMARK:
                return ITEM_TYPES.BOOKMARK;
            case BuildingMenu.itemTypes.FINGERLESS_GLOVES:
                return ITEM_TYPES.FINGERLESS_GLOVES;
            case BuildingMenu.itemTypes.FRESH_SOCKS:
                return ITEM_TYPES.FRESH_SOCKS;
            case BuildingMenu.itemTypes.DOG_COLLAR:
                return ITEM_TYPES.DOG_COLLAR;
            case BuildingMenu.itemTypes.FOOD_STAMP:
                return ITEM_TYPES.FOOD_STAMP;
            case BuildingMenu.itemTypes.ENERGY_DRINK:
                return ITEM_TYPES.ENERGY_DRINK;
            case BuildingMenu.itemTypes.SALAD:
                return ITEM_TYPES.SALAD;
            case BuildingMenu.itemTypes.SHADES:
                return ITEM_TYPES.SHADES;
            case BuildingMenu.itemTypes.SPIRITS:
                return ITEM_TYPES.SPIRITS;
            case BuildingMenu.itemTypes.SWEATER:
                return ITEM_TYPES.SWEATER;
            case BuildingMenu.itemTypes.BREAD_LOAF:
                return ITEM_TYPES.BREAD_LOAF;
            case BuildingMenu.itemTypes.UMBRELLA:
                return ITEM_TYPES.UMBRELLA;
            case BuildingMenu.itemTypes.BEGGING_SIGN:
                return ITEM_TYPES.BEGGING_SIGN;
            case BuildingMenu.itemTypes.BIN_LINERS:
                return ITEM_TYPES.BIN_LINERS;
            case BuildingMenu.itemTypes.FLASK:
                return ITEM_TYPES.FLASK;
            case BuildingMenu.itemTypes.MARKER_PEN:
                return ITEM_TYPES.MARKER_PEN;
            case BuildingMenu.itemTypes.UNDERWEAR:
                return ITEM_TYPES.UNDERWEAR;
            case BuildingMenu.itemTypes.WET_WIPES:
                return ITEM_TYPES.WET_WIPES;
            case BuildingMenu.itemTypes.NECKERCHIEF:
                return ITEM_TYPES.NECKERCHIEF;
            case BuildingMenu.itemTypes.WALLET:
                return ITEM_TYPES.WALLET;
            case BuildingMenu.itemTypes.WATERPROOF_TROUSERS:
                return ITEM_TYPES.WATERPROOF_TROUSERS;
            case BuildingMenu.itemTypes.WRIST_WATCH:
                return ITEM_TYPES.WRIST_WATCH;
            case BuildingMenu.itemTypes.MAGAZINE:
                return ITEM_TYPES.MAGAZINE;
            case BuildingMenu.itemTypes.SNACK_BAR:
                return ITEM_TYPES.SNACK_BAR;
            case BuildingMenu.itemTypes.LIGHTER:
                return ITEM_TYPES.LIGHTER;
            case BuildingMenu.itemTypes.SHAWL:
                return ITEM_TYPES.SHAWL;
            case BuildingMenu.itemTypes.SODA:
                return ITEM_TYPES.SODA;
            case BuildingMenu.itemTypes.BANDANA:
                return ITEM_TYPES.BANDANA;
            case BuildingMenu.itemTypes.CANE:
                return ITEM_TYPES.CANE;
            case BuildingMenu.itemTypes.SPARE_TOP:
                return ITEM_TYPES.SPARE_TOP;
            case BuildingMenu.itemTypes.HEADBAND:
                return ITEM_TYPES.HEADBAND;
            case BuildingMenu.itemTypes.MATCHES:
                return ITEM_TYPES.MATCHES;
            case BuildingMenu.itemTypes.ROCK:
                return ITEM_TYPES.ROCK;
            case BuildingMenu.itemTypes.PEP_DRINK:
                return ITEM_TYPES.PEP_DRINK;
            
            case BuildingMenu.itemTypes.JUICE:
                return ITEM_TYPES.JUICE;
            case BuildingMenu.itemTypes.FISH_N_CHIPS:
                return ITEM_TYPES.FISH_N_CHIPS;
            case BuildingMenu.itemTypes.SANITARIES:
                return ITEM_TYPES.SANITARIES;
        }

        return ITEM_TYPES.TRASH;
    }

    /// <summary>
    /// Reverse mapping from inventory type to shop type. Types with no case, such as TRASH, DRUGS,
    /// PAPERS and RESIDENCY_CARD, return BEER.
    /// </summary>
    public BuildingMenu.itemTypes ConvertToShopItemType(ITEM_TYPES theType)
    {
        switch (theType)
        {
            case ITEM_TYPES.BEER:
                return BuildingMenu.itemTypes.BEER;
            case ITEM_TYPES.BIGGERBAG:
                return BuildingMenu.itemTypes.BIGGERBAG;
            case ITEM_TYPES.BUSPASS:
                return BuildingMenu.itemTypes.BUSPASS;
            case ITEM_TYPES.CHOCOLATE:
                return BuildingMenu.itemTypes.CHOCOLATE;
            case ITEM_TYPES.CIGARETTES:
                return BuildingMenu.itemTypes.CIGARETTES;
            case ITEM_TYPES.COFFEE:
                return BuildingMenu.itemTypes.COFFEE;
            case ITEM_TYPES.CRISPS:
                return BuildingMenu.itemTypes.CRISPS;
            case ITEM_TYPES.CUP:
                return BuildingMenu.itemTypes.CUP;
            case ITEM_TYPES.DEODORANT:
                return BuildingMenu.itemTypes.DEODORANT;
            case ITEM_TYPES.DOGFOOD:
                return BuildingMenu.itemTypes.DOGFOOD;
            case ITEM_TYPES.FRUIT:
                return BuildingMenu.itemTypes.FRUIT;
            case ITEM_TYPES.GLOVES:
                return BuildingMenu.itemTypes.GLOVES;
            case ITEM_TYPES.GUITAR:
                return BuildingMenu.itemTypes.GUITAR;
            case ITEM_TYPES.GUITARPICK:
                return BuildingMenu.itemTypes.GUITARPICK;
            case ITEM_TYPES.HAT:
                return BuildingMenu.itemTypes.HAT;
            case ITEM_TYPES.HOTDOG:
                return BuildingMenu.itemTypes.HOTDOG;
            case ITEM_TYPES.MEALDEAL:
                return BuildingMenu.itemTypes.MEALDEAL;
            case ITEM_TYPES.NEWCLOTHES:
                return BuildingMenu.itemTypes.NEWCLOTHES;
            case ITEM_TYPES.NEWSHOES:
                return BuildingMenu.itemTypes.NEWSHOES;
            case ITEM_TYPES.PILLS:
                return BuildingMenu.itemTypes.PILLS;
            case ITEM_TYPES.READINGGLASSES:
                return BuildingMenu.itemTypes.READINGGLASSES;
            case ITEM_TYPES.SANDWICH:
                return BuildingMenu.itemTypes.SANDWICH;
            case ITEM_TYPES.SANITIZER:
                return BuildingMenu.itemTypes.SANITIZER;
            case ITEM_TYPES.SAUSAGEROLL:
                return BuildingMenu.itemTypes.SAUSAGEROLL;
            case ITEM_TYPES.SCRATCHCARD:
                return BuildingMenu.itemTypes.SCRATCHCARD;
            case ITEM_TYPES.SLEEPINGBAG:
                return BuildingMenu.itemTypes.SLEEPINGBAG;
            case ITEM_TYPES.SOAP:
                return BuildingMenu.itemTypes.SOAP;
            case ITEM_TYPES.TENT:
                return BuildingMenu.itemTypes.TENT;
            case ITEM_TYPES.TEXTBOOK:
                return BuildingMenu.itemTypes.TEXTBOOK;
            case ITEM_TYPES.TIE:
                return BuildingMenu.itemTypes.TIE;
            case ITEM_TYPES.WINTERCOAT:
                return BuildingMenu.itemTypes.WINTERCOAT;
            case ITEM_TYPES.SCARF:
                return BuildingMenu.itemTypes.SCARF;
            case ITEM_TYPES.VITAMINS:
                return BuildingMenu.itemTypes.VITAMINS;
            case ITEM_TYPES.BLANKET:
                return BuildingMenu.itemTypes.BLANKET;
            case ITEM_TYPES.BURGER:
                return BuildingMenu.itemTypes.BURGER;
            case ITEM_TYPES.NOVEL:
                return BuildingMenu.itemTypes.NOVEL;
            case ITEM_TYPES.LITTER_PICKER:
                return BuildingMenu.itemTypes.LITTERPICKER;
            case ITEM_TYPES.HOT_CHOC:
                return BuildingMenu.itemTypes.HOT_CHOC;
            case ITEM_TYPES.TOOTHBRUSH:
                return BuildingMenu.itemTypes.TOOTHBRUSH;
            case ITEM_TYPES.PILLOW:
                return BuildingMenu.itemTypes.PILLOW;
            case ITEM_TYPES.MOBILE_PHONE:
                return BuildingMenu.itemTypes.MOBILE_PHONE;
            case ITEM_TYPES.CAKE:
                return BuildingMenu.itemTypes.CAKE;
            case ITEM_TYPES.SECURE_BAG:
                return BuildingMenu.itemTypes.SECURE_BAG;
            case ITEM_TYPES.LIBRARY_CARD:
                return BuildingMenu.itemTypes.LIBRARY_CARD;
            case ITEM_TYPES.LIBRARY_BOOK:
                return BuildingMenu.itemTypes.LIBRARY_BOOK;
            case ITEM_TYPES.BOOKMARK:
                return BuildingMenu.itemTypes.BOOKMARK;
            case ITEM_TYPES.FINGERLESS_GLOVES:
                return BuildingMenu.itemTypes.FINGERLESS_GLOVES;
            case ITEM_TYPES.FRESH_SOCKS:
                return BuildingMenu.itemTypes.FRESH_SOCKS;
            case ITEM_TYPES.DOG_COLLAR:
                return BuildingMenu.itemTypes.DOG_COLLAR;
            case ITEM_TYPES.FOOD_STAMP:
                return BuildingMenu.itemTypes.FOOD_STAMP;
            case ITEM_TYPES.ENERGY_DRINK:
                return BuildingMenu.itemTypes.ENERGY_DRINK;
            case ITEM_TYPES.SALAD:
                return BuildingMenu.itemTypes.SALAD;
            case ITEM_TYPES.SHADES:
                return BuildingMenu.itemTypes.SHADES;
            case ITEM_TYPES.SPIRITS:
                return BuildingMenu.itemTypes.SPIRITS;
            case ITEM_TYPES.SWEATER:
                return BuildingMenu.itemTypes.SWEATER;
            case ITEM_TYPES.BREAD_LOAF:
                return BuildingMenu.itemTypes.BREAD_LOAF;
            case ITEM_TYPES.UMBRELLA:
                return BuildingMenu.itemTypes.UMBRELLA;
            case ITEM_TYPES.BEGGING_SIGN:
                return BuildingMenu.itemTypes.BEGGING_SIGN;
            case ITEM_TYPES.BIN_LINERS:
                return BuildingMenu.itemTypes.BIN_LINERS;
            case ITEM_TYPES.FLASK:
                return BuildingMenu.itemTypes.FLASK;
            case ITEM_TYPES.MARKER_PEN:
                return BuildingMenu.itemTypes.MARKER_PEN;
            case ITEM_TYPES.UNDERWEAR:
                return BuildingMenu.itemTypes.UNDERWEAR;
            case ITEM_TYPES.WET_WIPES:
                return BuildingMenu.itemTypes.WET_WIPES;
            case ITEM_TYPES.NECKERCHIEF:
                return BuildingMenu.itemTypes.NECKERCHIEF;
            case ITEM_TYPES.WALLET:
                return BuildingMenu.itemTypes.WALLET;
            case ITEM_TYPES.WATERPROOF_TROUSERS:
                return BuildingMenu.itemTypes.WATERPROOF_TROUSERS;
            case ITEM_TYPES.WRIST_WATCH:
                return BuildingMenu.itemTypes.WRIST_WATCH;
            case ITEM_TYPES.MAGAZINE:
                return BuildingMenu.itemTypes.MAGAZINE;
            case ITEM_TYPES.SNACK_BAR:
                return BuildingMenu.itemTypes.SNACK_BAR;
            case ITEM_TYPES.LIGHTER:
                return BuildingMenu.itemTypes.LIGHTER;
            case ITEM_TYPES.SHAWL:
                return BuildingMenu.itemTypes.SHAWL;
            case ITEM_TYPES.SODA:
                return BuildingMenu.itemTypes.SODA;
            case ITEM_TYPES.BANDANA:
                return BuildingMenu.itemTypes.BANDANA;
            case ITEM_TYPES.CANE:
                return BuildingMenu.itemTypes.CANE;
            case ITEM_TYPES.SPARE_TOP:
                return BuildingMenu.itemTypes.SPARE_TOP;
            case ITEM_TYPES.HEADBAND:
                return BuildingMenu.itemTypes.HEADBAND;
            case ITEM_TYPES.MATCHES:
                return BuildingMenu.itemTypes.MATCHES;
            case ITEM_TYPES.ROCK:
                return BuildingMenu.itemTypes.ROCK;
            case ITEM_TYPES.PEP_DRINK:
                return BuildingMenu.itemTypes.PEP_DRINK;
            
            case ITEM_TYPES.JUICE:
                return BuildingMenu.itemTypes.JUICE;
            case ITEM_TYPES.FISH_N_CHIPS:
                return BuildingMenu.itemTypes.FISH_N_CHIPS;
            case ITEM_TYPES.SANITARIES:
                return BuildingMenu.itemTypes.SANITARIES;
        }

        return BuildingMenu.itemTypes.BEER;
    }

    /// <summary>
    /// Looks up the catalog sprite for a type. An unknown type gets the first catalog entry's
    /// sprite, which requires AllPossibleItems to be non-empty.
    /// </summary>
    public Sprite GetSpriteForItem(ITEM_TYPES theType)
    {
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (ii.theType == theType)
            {
                return ii.theSprite;

            }
        }

        return AllPossibleItems[0].theSprite;
    }

    /// <summary>
    /// Builds the set of wearable catalog types that are unlocked and not currently held, then
    /// picks one uniformly. Returns BEER when every candidate is owned or locked.
    /// </summary>
    public ITEM_TYPES GetRandomClothingReward()
    {
        List<ITEM_TYPES> availableItems = new List<ITEM_TYPES>();
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            ITEM_TYPES thisType = AllPossibleItems[i].theType;
            // Each clause pairs one wearable type with its own "not held and unlocked" test. The
            // && clauses bind tighter than ||, so a catalog type qualifies through exactly one
            // clause.
            if ((thisType == ITEM_TYPES.NEWSHOES) && (GetItemCount(ITEM_TYPES.NEWSHOES) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NEWSHOES) ||
                (thisType == ITEM_TYPES.NEWCLOTHES) && (GetItemCount(ITEM_TYPES.NEWCLOTHES) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NEWCLOTHES) ||
                (thisType == ITEM_TYPES.GLOVES) && (GetItemCount(ITEM_TYPES.GLOVES) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.GLOVES) ||
                (thisType == ITEM_TYPES.WINTERCOAT) && (GetItemCount(ITEM_TYPES.WINTERCOAT) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WINTERCOAT) ||
                (thisType == ITEM_TYPES.TIE) && (GetItemCount(ITEM_TYPES.TIE) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.TIE) ||
                (thisType == ITEM_TYPES.FINGERLESS_GLOVES) && (GetItemCount(ITEM_TYPES.FINGERLESS_GLOVES) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FINGERLESS_GLOVES) ||
                (thisType == ITEM_TYPES.FRESH_SOCKS) && (GetItemCount(ITEM_TYPES.FRESH_SOCKS) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FRESH_SOCKS) ||
                (thisType == ITEM_TYPES.SCARF) && (GetItemCount(ITEM_TYPES.SCARF) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SCARF) ||
                (thisType == ITEM_TYPES.SWEATER) && (GetItemCount(ITEM_TYPES.SWEATER) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SWEATER) ||
                (thisType == ITEM_TYPES.BLANKET) && (GetItemCount(ITEM_TYPES.BLANKET) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BLANKET) ||
                (thisType == ITEM_TYPES.SHADES) && (GetItemCount(ITEM_TYPES.SHADES) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SHADES) ||
                (thisType == ITEM_TYPES.UNDERWEAR) && (GetItemCount(ITEM_TYPES.UNDERWEAR) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.UNDERWEAR) ||
                (thisType == ITEM_TYPES.HAT) && (GetItemCount(ITEM_TYPES.HAT) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HAT) ||
                (thisType == ITEM_TYPES.NECKERCHIEF) && (GetItemCount(ITEM_TYPES.NECKERCHIEF) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NECKERCHIEF) ||
                (thisType == ITEM_TYPES.WRIST_WATCH) && (GetItemCount(ITEM_TYPES.WRIST_WATCH) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WRIST_WATCH) ||
                (thisType == ITEM_TYPES.SHAWL) && (GetItemCount(ITEM_TYPES.SHAWL) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SHAWL) ||
                (thisType == ITEM_TYPES.SPARE_TOP) && (GetItemCount(ITEM_TYPES.SPARE_TOP) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SPARE_TOP) ||
                (thisType == ITEM_TYPES.BANDANA) && (GetItemCount(ITEM_TYPES.BANDANA) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BANDANA) ||
                (thisType == ITEM_TYPES.HEADBAND) && (GetItemCount(ITEM_TYPES.HEADBAND) < 1) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HEADBAND))

            {
                availableItems.Add(thisType);
            }
        }
        if (availableItems.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Count-1.
            return availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
        }
        else
        {
            return ITEM_TYPES.BEER;
        }
    }

    /// <summary>
    /// Picks uniformly from the listed food types that are unlocked, ignoring whether they are
    /// held. There is no fallback: with none unlocked, Random.Range(0, 0) returns 0 and indexing
    /// the empty list throws, so at least one must be unlocked.
    /// </summary>
    public ITEM_TYPES GetRandomFoodReward()
    {
        List<ITEM_TYPES> availableItems = new List<ITEM_TYPES>();
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            ITEM_TYPES thisType = AllPossibleItems[i].theType;
            if ((thisType == ITEM_TYPES.SANDWICH) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SANDWICH) ||
                (thisType == ITEM_TYPES.SAUSAGEROLL) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SAUSAGEROLL) ||
                (thisType == ITEM_TYPES.MEALDEAL) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.MEALDEAL) ||
                (thisType == ITEM_TYPES.CRISPS) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.CRISPS) ||
                (thisType == ITEM_TYPES.SNACK_BAR) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SNACK_BAR) ||
                (thisType == ITEM_TYPES.FRUIT) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FRUIT)
            )
            {
                availableItems.Add(thisType);
            }
        }

        return availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
    }

    /// <summary>
    /// Same selection for the listed drink types. At least one must be unlocked for the final index
    /// to be valid.
    /// </summary>
    public ITEM_TYPES GetRandomDrinkReward()
    {
        List<ITEM_TYPES> availableItems = new List<ITEM_TYPES>();
        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            ITEM_TYPES thisType = AllPossibleItems[i].theType;
            if ((thisType == ITEM_TYPES.COFFEE) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.COFFEE) ||
                (thisType == ITEM_TYPES.ENERGY_DRINK) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.ENERGY_DRINK) ||
                (thisType == ITEM_TYPES.HOT_CHOC) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HOT_CHOC) ||
                (thisType == ITEM_TYPES.SODA) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SODA) ||
                (thisType == ITEM_TYPES.PEP_DRINK) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.PEP_DRINK) ||
                (thisType == ITEM_TYPES.JUICE) && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.JUICE)
            )
            {
                availableItems.Add(thisType);
            }
        }

        return availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
    }

    /// <summary>
    /// Rewards a permanent item the player does not yet own. It skips the cards, the library book,
    /// sanitaries, the busking licence and anything locked, and falls back to BEER when nothing
    /// qualifies.
    /// </summary>
    public ITEM_TYPES GetRandomItemReward()
    {
        List<ITEM_TYPES> availableItems = new List<ITEM_TYPES>();

        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            ITEM_TYPES thisType = AllPossibleItems[i].theType;

            // Excluded and locked types are skipped before any count or permanence check.
            if ((thisType == ITEM_TYPES.RESIDENCY_CARD) ||
                (thisType == ITEM_TYPES.LIBRARY_CARD) ||
                (thisType == ITEM_TYPES.LIBRARY_BOOK) ||
                (thisType == ITEM_TYPES.SANITARIES) ||
                (thisType == ITEM_TYPES.BUSKING_LICENSE) ||
                !ProgressionManager.instance.IsItemUnlocked(thisType)
                )
            {
                continue;
            }
            if ((GetItemCount(thisType) < 1) && IsItemPermanent(thisType) && ProgressionManager.instance.IsItemUnlocked(thisType))
            {
                availableItems.Add(thisType);
            }
        }

        if (availableItems.Count > 0)
        {
            return availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
        }
        else
        {
            return ITEM_TYPES.BEER;
        }
    }

    /// <summary>
    /// Wider reward pool. It includes permanent items not yet owned plus every unlocked consumable,
    /// even when already held, apart from the excluded types. Falls back to BEER when the pool is
    /// empty.
    /// </summary>
    public ITEM_TYPES GetRandomAllItemReward()
    {
        List<ITEM_TYPES> availableItems = new List<ITEM_TYPES>();

        for (int i = 0; i < AllPossibleItems.Length; ++i)
        {
            ITEM_TYPES thisType = AllPossibleItems[i].theType;
            // Excludes cards, quest-like items, scrap and cups, and the rock, sign, radio and
            // sanitaries, as well as anything locked.
            if (thisType == ITEM_TYPES.RESIDENCY_CARD ||
                thisType == ITEM_TYPES.LIBRARY_CARD ||
                thisType == ITEM_TYPES.ROCK ||
                thisType == ITEM_TYPES.BEGGING_SIGN ||
                thisType == ITEM_TYPES.FOOD_STAMP ||
                thisType == ITEM_TYPES.BUSKING_LICENSE ||
                thisType == ITEM_TYPES.LIBRARY_BOOK ||
                thisType == ITEM_TYPES.RADIO ||
                (thisType == ITEM_TYPES.TRASH) ||
                (thisType == ITEM_TYPES.CUP) ||
                (thisType == ITEM_TYPES.SANITARIES) ||
                !ProgressionManager.instance.IsItemUnlocked(thisType)
                )
            {
                continue;
            }
            if ((GetItemCount(thisType) < 1) && IsItemPermanent(thisType) && ProgressionManager.instance.IsItemUnlocked(thisType))
            {
                availableItems.Add(thisType);
            }
            else if (!IsItemPermanent(thisType) && ProgressionManager.instance.IsItemUnlocked(thisType))
            {
                availableItems.Add(thisType);
            }
        }

        if (availableItems.Count > 0)
        {
            return availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
        }
        else
        {
            return ITEM_TYPES.BEER;
        }
    }

    /// <summary>
    /// Checks whether amount more scrap would exceed capacity. With a max of 25 and 24 held, adding
    /// 1 gives 0 over and is allowed, while adding 2 gives 1 over and is refused.
    /// </summary>
    public bool CanAddScrap(int amount)
    {
        int maxBeforeFull = GetScrapMax();
        if ((amount + GetItemCount(ITEM_TYPES.TRASH) - maxBeforeFull) > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// Scrap capacity built from a base plus modifiers, in this order, truncating after each
    /// multiply. With every modifier: 50, +15 = 65, ×1.5 = 97, +5 = 102, ×1.25 = 127, ×0.8 = 101.
    /// It needs GameManager.theGameManager and LibraryMenu.instance to exist.
    /// </summary>
    public int GetScrapMax()
    {
        // The base is 25. Holding a bigger bag replaces it with 50 rather than adding to it.
        int retAmt = 25;
        if (GetItemCount(ITEM_TYPES.BIGGERBAG) > 0)
        {
            retAmt = 50;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STRONG_BACK))
        {
            retAmt += 15;
        }

        // The SCRAP_MASTER book effect multiplies the running total, so it also scales the
        // STRONG_BACK bonus.
        if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.SCRAP_MASTER)
        {
            retAmt = (int)(retAmt * 1.5f);
        }

        // Bin liners add 5 and then scale by 1.25. With only bin liners: (25 + 5) × 1.25 = 37.5,
        // truncated to 37.
        if (GetItemCount(ITEM_TYPES.BIN_LINERS) > 0)
        {
            retAmt += 5;
            retAmt = (int)(retAmt * 1.25f);
        }

        // TOTTER is applied last and cuts whatever total has been reached by 20%.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.TOTTER))
        {
            retAmt = (int)(retAmt * 0.8f);
        }

        return retAmt;
    }

    /// <summary>
    /// Takes food from the first quantity food entries in inventory order, a random amount from
    /// each. The stacks are chosen by list order; only the amounts are random.
    /// </summary>
    public void RemoveRandomFood(int quantity = 1)
    {
        // Snapshot of food entries. RemoveItemFromInventory changes theInventory during the second
        // loop, and iterating this separate list keeps that safe.
        List<InventoryItem> food = new List<InventoryItem>();

        foreach (InventoryItem ii in theInventory)
        {
            if ((ii.theType == ITEM_TYPES.BURGER) ||
                (ii.theType == ITEM_TYPES.CHOCOLATE) ||
                (ii.theType == ITEM_TYPES.CRISPS) ||
                (ii.theType == ITEM_TYPES.FRUIT) ||
                (ii.theType == ITEM_TYPES.HOTDOG) ||
                (ii.theType == ITEM_TYPES.MEALDEAL) ||
                (ii.theType == ITEM_TYPES.SANDWICH) ||
                (ii.theType == ITEM_TYPES.CAKE) ||
                (ii.theType == ITEM_TYPES.SNACK_BAR) ||
                (ii.theType == ITEM_TYPES.BREAD_LOAF) ||
                (ii.theType == ITEM_TYPES.SALAD) ||
                (ii.theType == ITEM_TYPES.FISH_N_CHIPS) ||
                (ii.theType == ITEM_TYPES.SAUSAGEROLL))
            {
                food.Add(ii);
            }
        }

        bool vermHater = GameManager.theGameManager.HasPerk(GameManager.thePerks.VERMIN_HATER);

        // Stops at whichever is smaller: the requested number of stacks or the number of food
        // stacks held.
        for (int i = 0; i < quantity && i < food.Count; ++i)
        {
            // The int Range excludes its upper bound, so a stack of 5 loses 1 to 4 units. A stack
            // of 1 gives Range(1, 1), which returns 1.
            int howMuch = UnityEngine.Random.Range(1, GetItemCount(food[i].theType));

            // VERMIN_HATER halves losses above 1 with integer division: 4 becomes 2 and 3 becomes
            // 1.
            if (vermHater && (howMuch > 1))
            {
                howMuch /= 2;
            }

            // Ensures at least one unit is always taken from each chosen stack.
            if (howMuch < 1)
            {
                howMuch = 1;//just in case
            }

            RemoveItemFromInventory(food[i].theType, howMuch);
        }
    }

    /// <summary>
    /// Food types used by GetFoodCount and by GetItemDescription to decide which descriptions get
    /// stat figures appended.
    /// </summary>
    public bool IsFood(ITEM_TYPES item)
    {
        if ((item == ITEM_TYPES.BURGER) ||
                (item == ITEM_TYPES.CHOCOLATE) ||
                (item == ITEM_TYPES.CRISPS) ||
                (item == ITEM_TYPES.FRUIT) ||
                (item == ITEM_TYPES.HOTDOG) ||
                (item == ITEM_TYPES.MEALDEAL) ||
                (item == ITEM_TYPES.SANDWICH) ||
                (item == ITEM_TYPES.CAKE) ||
                (item == ITEM_TYPES.SNACK_BAR) ||
                (item == ITEM_TYPES.BREAD_LOAF) ||
                (item == ITEM_TYPES.SALAD) ||
                (item == ITEM_TYPES.FISH_N_CHIPS) ||
                (item == ITEM_TYPES.SAUSAGEROLL))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Strips up to quantity owned permanent items, taken from the listed types in inventory order,
    /// zeroes their saved counts, saves once, and shows one popup for the first item removed.
    /// </summary>
    public void RemoveRandomPerm(int quantity = 1)
    {
        List<InventoryItem> permItems = new List<InventoryItem>();

        foreach (InventoryItem ii in theInventory)
        {
            if (
            (ii.theType == ITEM_TYPES.BLANKET) ||
            (ii.theType == ITEM_TYPES.BIGGERBAG) ||
            (ii.theType == ITEM_TYPES.BUSPASS) ||
            (ii.theType == ITEM_TYPES.GLOVES) ||
            (ii.theType == ITEM_TYPES.GUITAR) ||
            (ii.theType == ITEM_TYPES.GUITARPICK) ||
            (ii.theType == ITEM_TYPES.HAT) ||
            (ii.theType == ITEM_TYPES.LITTER_PICKER) ||
            (ii.theType == ITEM_TYPES.NEWCLOTHES) ||
            (ii.theType == ITEM_TYPES.NEWSHOES) ||
            (ii.theType == ITEM_TYPES.NOVEL) ||
            (ii.theType == ITEM_TYPES.READINGGLASSES) ||
            (ii.theType == ITEM_TYPES.SCARF) ||
            (ii.theType == ITEM_TYPES.SLEEPINGBAG) ||
            (ii.theType == ITEM_TYPES.SOAP) ||
            (ii.theType == ITEM_TYPES.TENT) ||
            (ii.theType == ITEM_TYPES.TEXTBOOK) ||
            (ii.theType == ITEM_TYPES.WINTERCOAT) ||
            (ii.theType == ITEM_TYPES.TOOTHBRUSH) ||
            (ii.theType == ITEM_TYPES.SECURE_BAG) ||
            (ii.theType == ITEM_TYPES.PILLOW) ||
            (ii.theType == ITEM_TYPES.MOBILE_PHONE) ||
            (ii.theType == ITEM_TYPES.WINTERCOAT) ||
            (ii.theType == ITEM_TYPES.UNDERWEAR) ||
            (ii.theType == ITEM_TYPES.WALLET) ||
            (ii.theType == ITEM_TYPES.WATERPROOF_TROUSERS) ||
            (ii.theType == ITEM_TYPES.WRIST_WATCH) ||
            (ii.theType == ITEM_TYPES.NECKERCHIEF) ||
            (ii.theType == ITEM_TYPES.SHAWL) ||
            (ii.theType == ITEM_TYPES.CANE) ||
            (ii.theType == ITEM_TYPES.SPARE_TOP) ||
            (ii.theType == ITEM_TYPES.BANDANA) ||
            (ii.theType == ITEM_TYPES.HEADBAND) ||
            (ii.theType == ITEM_TYPES.TIE)
            )
            {
                permItems.Add(ii);
            }
        }

        // Removes from theInventory while iterating the separate permItems list. Each removal also
        // zeroes the saved key so the item does not reload.
        for (int i = 0; i < quantity && i < permItems.Count; ++i)
        {
            theInventory.Remove(permItems[i]);
            SetItemSaveToZero(permItems[i].theType);
        }
        // A single save after all removals, since the removal loop does not go through
        // RemoveItemFromInventory.
        SaveData();

        // The popup names only the first removed item, in lower case via GetItemName, with that
        // item's sprite, even when several were taken.
        if (permItems.Count > 0)
        {
            string theItemName = GetItemName(permItems[0].theType);
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.JAIL_ITEM_GONE, "你的" + theItemName + "已消失……", GetSpriteForItem(permItems[0].theType), PERK_TYPES.BEGGING, 0f);
        }
    }

    /// <summary>
    /// Picks a random held permanent item other than the residency and library cards. Returns BEER
    /// when none qualify, so callers must treat BEER as "nothing found".
    /// </summary>
    public ITEM_TYPES GetRandomPermItemFromInventory()
    {
        List<InventoryItem> permItems = new List<InventoryItem>();

        foreach (InventoryItem ii in theInventory)
        {
            if (ii.isPermanent)
            {
                if ((ii.theType != ITEM_TYPES.RESIDENCY_CARD) && (ii.theType != ITEM_TYPES.LIBRARY_CARD))//cant take away the libraryCard
                {
                    permItems.Add(ii);
                }
            }
        }

        if (permItems.Count == 0)
        {
            return ITEM_TYPES.BEER;
        }

        return permItems[UnityEngine.Random.Range(0, permItems.Count)].theType;
    }

    /// <summary>
    /// Picks a random held consumable other than cup, food stamp, trash and begging sign. Returns
    /// TRASH when none qualify.
    /// </summary>
    public ITEM_TYPES GetRandomUseItemFromInventory()
    {
        List<InventoryItem> useItems = new List<InventoryItem>();

        foreach (InventoryItem ii in theInventory)
        {
            if (!ii.isPermanent)
            {
                if ((ii.theType != ITEM_TYPES.CUP) && (ii.theType != ITEM_TYPES.FOOD_STAMP) && (ii.theType != ITEM_TYPES.TRASH) && (ii.theType != ITEM_TYPES.BEGGING_SIGN))
                {
                    useItems.Add(ii);
                }
            }
        }

        if (useItems.Count == 0)
        {
            return ITEM_TYPES.TRASH;
        }

        return useItems[UnityEngine.Random.Range(0, useItems.Count)].theType;
    }

    /// <summary>
    /// Records the drink as the flask contents only while a flask is held. Each later drink
    /// overwrites the previous fill.
    /// </summary>
    public void FillFlask(FLASK_FILLS theFill)
    {
        if (GetItemCount(ITEM_TYPES.FLASK) > 0)
        {
            currentFlaskFill = theFill;
        }
    }

    /// <summary>
    /// Applies one unit's effects to the player and removes that unit. Most branches assume
    /// Tramp.theTramp, MusicManager, MaladyManager and GameManager instances exist. Types without a
    /// case do nothing.
    /// </summary>
    public void ConsumeItem(ITEM_TYPES item)
    {
        // RATIONER scales hunger for most foods. Burger and bread loaf restore their full amount,
        // and chocolate, crisps, fruit, sausage roll and snack bar are additionally scaled by the
        // MORSEL_MISER multiplier.
        float hungerMultiplier = 1;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            hungerMultiplier = GameManager.rationerHungerMultiplier;
        }

        float cheapMultiplier = 1f;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MORSEL_MISER))
        {
            cheapMultiplier = GameManager.cheapFoodHungerMultiplier;
        }

        switch (item)
        {
            case ITEM_TYPES.BEER:
                MusicManager.theMusicManager.Drink();
                // Malady bonuses stack: NEED_TO_FORGET adds 4 and DOPAMINE_DISORDER adds 5. With
                // both maladies and tolerance, beer gives 9 + 9 = 18 happiness; with none of them,
                // it gives 14.
                int modifier = 0;
                if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                {
                    modifier += 4;
                }
                if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                {
                    modifier += 5;
                }
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                {
                    Tramp.theTramp.changeHappiness(BEER_HAPPINESS_TOLERANCE + modifier);
                }
                else
                {
                    Tramp.theTramp.changeHappiness(BEER_HAPPINESS + modifier);
                }
                // Liver damage halves current hunger, truncated. At 60 hunger, changeHunger(-30)
                // leaves 30. It is skipped when hunger is already 0 or below.
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                {
                    Tramp.theTramp.changeHunger((int)-((Tramp.theTramp.hunger / 2f)));
                }
                Tramp.theTramp.hasDrunkToday = true;
                Tramp.theTramp.daysWithoutDrinking = 0;
                SaturationController.instance.DoDrunk();
                GameManager.theGameManager.beerUseCount += 1;
                // Only sets the flask to beer if a flask is held, via FillFlask's check.
                instance.FillFlask(FLASK_FILLS.BEER);
                int beerReq = 2;
                if (MaladyManager.instance.HasMalady(MaladyTypes.RECOVERING_ADDICT))
                {
                    beerReq = 4;
                }
                // The addiction roll starts on the third beer since the last reset. With a counter
                // of 3 and the base threshold of 2, Range(0, 12) < 5 succeeds 5 times in 12. A
                // success increases alcohol addiction and resets the counter, and no roll happens
                // at 97 happiness or above.
                if ((GameManager.theGameManager.beerUseCount > 2) && (UnityEngine.Random.Range(0, 12) < (beerReq + GameManager.theGameManager.beerUseCount)) && (Tramp.theTramp.happiness < 97f))
                {
                    MaladyManager.instance.IncreaseAlcAddiction();
                    GameManager.theGameManager.beerUseCount = 0;
                }
                // The unit is removed last. The removal saves, refreshes pocket slots and rebuilds
                // the menu if it is open.
                instance.RemoveItemFromInventory(ITEM_TYPES.BEER, 1);
                break;
            case ITEM_TYPES.SANITARIES:
                MusicManager.theMusicManager.Click();
                // Using sanitaries clears the GameManager's periodNeedsHandling flag, then removes
                // one unit.
                GameManager.theGameManager.periodNeedsHandling = false;
                RemoveItemFromInventory(ITEM_TYPES.SANITARIES, 1);
                break;
            case ITEM_TYPES.DRUGS:
                // The first dose adds the DRUGS_ADDICT malady and shows the addiction popup. Later
                // doses skip this.
                if (!MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT))
                {
                    MaladyManager.instance.AddMalady(MaladyTypes.DRUGS_ADDICT);
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.BECAME_ADDICTED, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                }
                // Every third dose deepens the drug addiction and resets the count: doses 1 and 2
                // do nothing, and dose 3 brings the count to 3 (>2) and triggers the increase.
                GameManager.theGameManager.drugsTakenCount++;
                if (GameManager.theGameManager.drugsTakenCount > 2)
                {
                    MaladyManager.instance.IncreaseDrugsAddiction();
                    GameManager.theGameManager.drugsTakenCount = 0;
                }
                Tramp.theTramp.changeHappiness(DRUGS_HAPPINESS);
                GameManager.theGameManager.hasTakenDrugsToday = true;
                GameManager.theGameManager.daysWithoutDrugs = 0;
                MusicManager.theMusicManager.Click();
                RemoveItemFromInventory(ITEM_TYPES.DRUGS, 1);
                break;
            // Spirits remove the unit first, unlike beer, so the inventory and save update before
            // any effects apply.
            case ITEM_TYPES.SPIRITS:
                instance.RemoveItemFromInventory(ITEM_TYPES.SPIRITS, 1);
                int modifier2 = 0;
                if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                {
                    modifier2 += 5;
                }
                if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                {
                    modifier2 += 6;
                }
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                {
                    Tramp.theTramp.changeHappiness(SPIRITS_HAPPINESS_TOLERANCE + modifier2);
                }
                else
                {
                    Tramp.theTramp.changeHappiness(SPIRITS_HAPPINESS + modifier2);
                }
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                {
                    Tramp.theTramp.changeHunger((int)-((Tramp.theTramp.hunger / 2)));
                }
                Tramp.theTramp.hasDrunkToday = true;
                Tramp.theTramp.daysWithoutDrinking = 0;
                SaturationController.instance.DoDrunk();
                // Spirits add 2 to the shared alcohol counter. The first spirit reaches 2 with no
                // roll; a second reaches 4 and rolls Range(0, 12) < 7, a 7-in-12 chance.
                GameManager.theGameManager.beerUseCount += 2;
                instance.FillFlask(FLASK_FILLS.SPIRITS);
                int spiritReq = 3;
                if (MaladyManager.instance.HasMalady(MaladyTypes.RECOVERING_ADDICT))
                {
                    spiritReq = 4;
                }
                if ((GameManager.theGameManager.beerUseCount > 2) && (UnityEngine.Random.Range(0, 12) < (spiritReq + GameManager.theGameManager.beerUseCount)) && (Tramp.theTramp.happiness < 97f))
                {
                    GameManager.theGameManager.beerUseCount = 0;
                    MaladyManager.instance.IncreaseAlcAddiction();
                }
                MusicManager.theMusicManager.Drink();
                break;
            case ITEM_TYPES.CIGARETTES:
                // DOPAMINE_DISORDER adds 5 to the base 12 cigarette happiness.
                int happinessModifier = 0;
                if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                {
                    happinessModifier += 5;
                }
                Tramp.theTramp.changeHappiness(CIG_HAPPINESS + happinessModifier);
                GameManager.theGameManager.cigUseCount += 1;
                Tramp.theTramp.hasSmokedToday = true;
                Tramp.theTramp.daysWithoutSmoking = 0;
                // With SMOKERS_LUNG, Range(0, 10) < 5 makes each cigarette a 50% chance of turning
                // the player sick and showing the sick popup.
                if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_SMOKERS_LUNG) && (UnityEngine.Random.Range(0, 10) < 5))
                {
                    Tramp.theTramp.isSick = true;
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SICK, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                }
                // Threshold for the cigarette addiction roll: 3, or 5 when recovering. With a
                // counter of 3 and the base value, Range(0, 12) < 6 gives an even chance.
                int BEER_REQ = 3;
                if (MaladyManager.instance.HasMalady(MaladyTypes.RECOVERING_ADDICT))
                {
                    BEER_REQ = 5;
                }
                if ((GameManager.theGameManager.cigUseCount > 2) && (UnityEngine.Random.Range(0, 12) < (BEER_REQ + GameManager.theGameManager.cigUseCount)) && (Tramp.theTramp.happiness < 97f))
                {
                    MaladyManager.instance.IncreaseCigAddiction();
                    GameManager.theGameManager.cigUseCount = 0;
                }

                instance.RemoveItemFromInventory(ITEM_TYPES.CIGARETTES, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.BREAD_LOAF:
                instance.RemoveItemFromInventory(ITEM_TYPES.BREAD_LOAF, 1);
                // Bread restores its full 100 hunger with no perk multiplier, then lowers
                // happiness by one.
                Tramp.theTramp.changeHunger(BREAD_HUNGER);
                Tramp.theTramp.changeHappiness(BREAD_HAPPINESS);
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                instance.RemoveItemFromInventory(ITEM_TYPES.FISH_N_CHIPS, 1);
                Tramp.theTramp.changeHunger(FISH_HUNGER);
                Tramp.theTramp.changeHygiene(FISH_HYGIENE);
                break;

            case ITEM_TYPES.JUICE:
                int juiceModifier = 0;
                // The HEALTHY perk adds 1 to juice happiness, giving 2 instead of 1.
                if( GameManager.theGameManager.HasPerk( GameManager.thePerks.HEALTHY ) ) {
                    juiceModifier = 1;
                }
                instance.RemoveItemFromInventory(ITEM_TYPES.JUICE, 1);
                Tramp.theTramp.changeHappiness(JUICE_HAPPINESS + juiceModifier);
                MusicManager.theMusicManager.Drink();
                break;
            case ITEM_TYPES.PEP_DRINK:
                // A pep drink is consumed only while sick and then sets two pep-drink days.
                // Otherwise the unit is kept, a negative click plays and the shared description
                // label shows a refusal.
                if (Tramp.theTramp.isSick)
                {
                    MusicManager.theMusicManager.Drink();
                    instance.RemoveItemFromInventory(ITEM_TYPES.PEP_DRINK, 1);
                    GameManager.theGameManager.pepDrinkDays = 2;
                }
                else
                {
                    MusicManager.theMusicManager.NegClick();
                    theDescriptionText.text = "如果没有生病最好不要喝……";
                }
                break;
            case ITEM_TYPES.CHOCOLATE:
                Tramp.theTramp.changeHunger((int)(CHOCOLATE_HUNGER * hungerMultiplier * cheapMultiplier));
                Tramp.theTramp.changeHappiness(CHOCOLATE_HAPPINESS);
                instance.RemoveItemFromInventory(ITEM_TYPES.CHOCOLATE, 1);
                break;
            case ITEM_TYPES.COFFEE:
                // Coffee gives a 0.42 walk-speed buff, leaves an empty CUP in the inventory and
                // becomes the flask fill.
                Tramp.theTramp.walkSpeedBuff = 0.42f;
                Tramp.theTramp.drankCoffeeToday = true;
                instance.RemoveItemFromInventory(ITEM_TYPES.COFFEE, 1);
                MusicManager.theMusicManager.Drink();
                instance.AddItemToInventory(ITEM_TYPES.CUP, 1);
                instance.FillFlask(FLASK_FILLS.COFFEE);
                break;
            case ITEM_TYPES.CRISPS:
                Tramp.theTramp.changeHunger((int)(CRISPS_HUNGER * hungerMultiplier * cheapMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.CRISPS, 1);
                break;
            case ITEM_TYPES.DEODORANT:
                // The deodorant day count starts at -1 instead of 0 when underwear is held, then
                // hygiene is raised by 100.
                Tramp.hasDeoderant = true;
                Tramp.deoDays = 0;
                if (instance.GetItemCount(ITEM_TYPES.UNDERWEAR) > 0)
                {
                    Tramp.deoDays -= 1;
                }
                Tramp.theTramp.changeHygiene(100);
                instance.RemoveItemFromInventory(ITEM_TYPES.DEODORANT, 1);
                MusicManager.theMusicManager.DeoSound();
                break;
            case ITEM_TYPES.DOGFOOD:
                // Dog food raises the dog's hunger stat by 100 rather than the player's.
                Tramp.theTramp.changeDogHunger(100);
                instance.RemoveItemFromInventory(ITEM_TYPES.DOGFOOD, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.ENERGY_DRINK:
                // The energy drink gives a stronger 0.5 walk buff than coffee, adds two energy
                // days and becomes the flask fill. It leaves no cup.
                Tramp.theTramp.walkSpeedBuff = 0.5f;
                Tramp.theTramp.drankCoffeeToday = true;
                instance.RemoveItemFromInventory(ITEM_TYPES.ENERGY_DRINK, 1);
                MusicManager.theMusicManager.Drink();
                GameManager.theGameManager.AddEnergyDays(2);
                instance.FillFlask(FLASK_FILLS.ENERGY_DRINK);
                break;
            case ITEM_TYPES.FRUIT:
                int fruitModifier = 0;
                // With HEALTHY and no multipliers, fruit restores (10 + 5) = 15 hunger. With
                // perks, the sum is multiplied by both multipliers before a single truncation.
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                {
                    fruitModifier = 5;
                }
                Tramp.theTramp.changeHunger((int)((FRUIT_HUNGER + fruitModifier) * hungerMultiplier * cheapMultiplier));
                Tramp.theTramp.changeHappiness(1);
                instance.RemoveItemFromInventory(ITEM_TYPES.FRUIT, 1);
                break;
            case ITEM_TYPES.HOTDOG:
                Tramp.theTramp.changeHunger((int)(HOTDOG_HUNGER * hungerMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.HOTDOG, 1);
                break;
            case ITEM_TYPES.SODA:
                // Soda raises happiness only while hunger is above 0, always lowers hunger by 22,
                // and adds one trash only if CanAddScrap allows it.
                if (Tramp.theTramp.hunger > 0f)
                {
                    Tramp.theTramp.changeHappiness(SODA_HAPPINESS);
                }
                Tramp.theTramp.changeHunger(SODA_HUNGER);
                MusicManager.theMusicManager.Drink();
                instance.RemoveItemFromInventory(ITEM_TYPES.SODA, 1);
                if (instance.CanAddScrap(1))
                {
                    instance.AddItemToInventory(ITEM_TYPES.TRASH, 1);
                }
                instance.FillFlask(FLASK_FILLS.SODA);
                break;
            case ITEM_TYPES.MAGAZINE:
                MusicManager.theMusicManager.BookSFX();
                // The magazine only opens its reward popup; whatever it grants is decided by that
                // popup.
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MAGAZINE_REWARD, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                instance.RemoveItemFromInventory(ITEM_TYPES.MAGAZINE, 1);
                break;
            case ITEM_TYPES.MEALDEAL:
                Tramp.theTramp.changeHunger((int)(MEALDEAL_HUNGER * hungerMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.MEALDEAL, 1);
                break;
            case ITEM_TYPES.PILLS:
                // Pills only set the player's takenPills flag before the unit is removed.
                Tramp.theTramp.takenPills = true;
                instance.RemoveItemFromInventory(ITEM_TYPES.PILLS, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.SALAD:
                int saladModifier = 0;
                // HEALTHY adds 10 to salad hunger: (33 + 10) × the rationer multiplier, truncated.
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                {
                    saladModifier = 10;
                }
                instance.RemoveItemFromInventory(ITEM_TYPES.SALAD, 1);
                Tramp.theTramp.changeHunger((int)((SALAD_HUNGER + saladModifier) * hungerMultiplier));
                Tramp.theTramp.changeHappiness(SALAD_HAPPINESS);
                break;
            case ITEM_TYPES.SANDWICH:
                Tramp.theTramp.changeHunger((int)(SANDWICH_HUNGER * hungerMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.SANDWICH, 1);
                break;
            case ITEM_TYPES.SANITIZER:
                // Hand sanitizer gives 5 uses, or 8 when underwear is held.
                Tramp.theTramp.sanitizerCountRemaining = 5;
                if (instance.GetItemCount(ITEM_TYPES.UNDERWEAR) > 0)
                {
                    Tramp.theTramp.sanitizerCountRemaining += 3;
                }
                instance.RemoveItemFromInventory(ITEM_TYPES.SANITIZER, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                Tramp.theTramp.changeHunger((int)(SROLL_HUNGER * hungerMultiplier * cheapMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.SAUSAGEROLL, 1);
                break;
            case ITEM_TYPES.SCRATCHCARD:
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SCRATCHCARD, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                instance.RemoveItemFromInventory(ITEM_TYPES.SCRATCHCARD, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.SNACK_BAR:
                Tramp.theTramp.changeHunger((int)(SNACK_BAR_HUNGER * hungerMultiplier * cheapMultiplier));
                instance.RemoveItemFromInventory(ITEM_TYPES.SNACK_BAR, 1);
                break;
            case ITEM_TYPES.BURGER:
                // The burger restores its full 100 hunger with no perk multiplier.
                Tramp.theTramp.changeHunger(BURGER_HUNGER);
                instance.RemoveItemFromInventory(ITEM_TYPES.BURGER, 1);
                break;
            case ITEM_TYPES.CAKE:
                Tramp.theTramp.changeHunger((int)(CAKE_HUNGER * hungerMultiplier));
                Tramp.theTramp.changeHappiness(CAKE_HAPPINESS);
                instance.RemoveItemFromInventory(ITEM_TYPES.CAKE, 1);
                break;
            case ITEM_TYPES.HOT_CHOC:
                // Hot chocolate warms the player. The CUP is added before the drink is removed, so
                // both changes are saved in turn.
                Tramp.theTramp.SetWarmed();
                Tramp.theTramp.changeHappiness(HOT_CHOC_HAPPINESS);
                instance.AddItemToInventory(ITEM_TYPES.CUP, 1);
                instance.RemoveItemFromInventory(ITEM_TYPES.HOT_CHOC, 1);
                MusicManager.theMusicManager.Drink();
                instance.FillFlask(FLASK_FILLS.HOT_CHOC);
                break;
            case ITEM_TYPES.VITAMINS:
                Tramp.theTramp.takenVitamins = true;
                instance.RemoveItemFromInventory(ITEM_TYPES.VITAMINS, 1);
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.WET_WIPES:
                // Wet wipes restore 50 hygiene, or 60 when underwear is held.
                int wipesModifier = WET_WIPES_HYGIENE;
                if (instance.GetItemCount(ITEM_TYPES.UNDERWEAR) > 0)
                {
                    wipesModifier += 10;
                }
                Tramp.theTramp.changeHygiene(wipesModifier);
                instance.RemoveItemFromInventory(ITEM_TYPES.WET_WIPES, 1);
                MusicManager.theMusicManager.Click();
                break;
        }
    }

    /// <summary>
    /// Returns true at the first held entry whose type is in this food list, without checking
    /// quantity.
    /// </summary>
    public bool HasFood()
    {
        foreach (InventoryItem ii in theInventory)
        {
            if ((ii.theType == ITEM_TYPES.BURGER) ||
                (ii.theType == ITEM_TYPES.CHOCOLATE) ||
                (ii.theType == ITEM_TYPES.CRISPS) ||
                (ii.theType == ITEM_TYPES.FRUIT) ||
                (ii.theType == ITEM_TYPES.HOTDOG) ||
                (ii.theType == ITEM_TYPES.MEALDEAL) ||
                (ii.theType == ITEM_TYPES.SANDWICH) ||
                (ii.theType == ITEM_TYPES.CAKE) ||
                (ii.theType == ITEM_TYPES.SNACK_BAR) ||
                (ii.theType == ITEM_TYPES.FISH_N_CHIPS) ||
                (ii.theType == ITEM_TYPES.SAUSAGEROLL))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks up the current shop price from BuildingMenu.instance, which must exist. Returns -1 for
    /// types with no price mapping here, such as TRASH and DRUGS.
    /// </summary>
    public float GetPriceForItem(ITEM_TYPES theType)
    {
        switch (theType)
        {
            case ITEM_TYPES.BEER:
                return BuildingMenu.instance.beerPrice;
            case ITEM_TYPES.BIGGERBAG:
                return BuildingMenu.instance.biggerBagPrice;
            case ITEM_TYPES.BLANKET:
                return BuildingMenu.instance.blanketPrice;
            case ITEM_TYPES.BURGER:
                return BuildingMenu.instance.burgerPrice;
            case ITEM_TYPES.BUSPASS:
                return BuildingMenu.instance.busPassPrice;
            case ITEM_TYPES.CAKE:
                return BuildingMenu.instance.cakePrice;
            case ITEM_TYPES.CHOCOLATE:
                return BuildingMenu.instance.chocolatePrice;
            case ITEM_TYPES.CIGARETTES:
                return BuildingMenu.instance.cigPrice;
            case ITEM_TYPES.COFFEE:
                return BuildingMenu.instance.coffeePrice;
            case ITEM_TYPES.CRISPS:
                return BuildingMenu.instance.crispsPrice;
            case ITEM_TYPES.DEODORANT:
                return BuildingMenu.instance.deodorantPrice;
            case ITEM_TYPES.DOGFOOD:
                return BuildingMenu.instance.dogfoodPrice;
            case ITEM_TYPES.FRUIT:
                return BuildingMenu.instance.fruitPrice;
            case ITEM_TYPES.GLOVES:
                return BuildingMenu.instance.glovesPrice;
            case ITEM_TYPES.GUITAR:
                return BuildingMenu.instance.guitarPrice;
            case ITEM_TYPES.GUITARPICK:
                return BuildingMenu.instance.guitarPickPrice;
            case ITEM_TYPES.HAT:
                return BuildingMenu.instance.hatPrice;
            case ITEM_TYPES.HOTDOG:
                return BuildingMenu.instance.hotdogPrice;
            case ITEM_TYPES.HOT_CHOC:
                return BuildingMenu.instance.hotChocPrice;
            case ITEM_TYPES.LIBRARY_CARD:
                return BuildingMenu.instance.libraryCardPrice;
            case ITEM_TYPES.LITTER_PICKER:
                return BuildingMenu.instance.litterPickerPrice;
            case ITEM_TYPES.MEALDEAL:
                return BuildingMenu.instance.mealdealPrice;
            case ITEM_TYPES.MOBILE_PHONE:
                return BuildingMenu.instance.mobilePrice;
            case ITEM_TYPES.NEWCLOTHES:
                return BuildingMenu.instance.clothesPrice;
            case ITEM_TYPES.NEWSHOES:
                return BuildingMenu.instance.newShoesPrice;
            case ITEM_TYPES.NOVEL:
                return BuildingMenu.instance.novelPrice;
            case ITEM_TYPES.PILLOW:
                return BuildingMenu.instance.pillowPrice;
            case ITEM_TYPES.PILLS:
                return BuildingMenu.instance.pillsPrice;
            case ITEM_TYPES.READINGGLASSES:
                return BuildingMenu.instance.readingGlassesPrice;
            case ITEM_TYPES.SANDWICH:
                return BuildingMenu.instance.sandwichPrice;
            case ITEM_TYPES.SANITIZER:
                return BuildingMenu.instance.sanitizerPrice;
            case ITEM_TYPES.SAUSAGEROLL:
                return BuildingMenu.instance.sausagePrice;
            case ITEM_TYPES.SCARF:
                return BuildingMenu.instance.scarfPrice;
            case ITEM_TYPES.SCRATCHCARD:
                return BuildingMenu.instance.scratchcardPrice;
            case ITEM_TYPES.SECURE_BAG:
                return BuildingMenu.instance.secureBagPrice;
            case ITEM_TYPES.SLEEPINGBAG:
                return BuildingMenu.instance.sleepingBagPrice;
            case ITEM_TYPES.SOAP:
                return BuildingMenu.instance.soapPrice;
            case ITEM_TYPES.TENT:
                return BuildingMenu.instance.tentPrice;
            case ITEM_TYPES.TEXTBOOK:
                return BuildingMenu.instance.textbookPrice;
            case ITEM_TYPES.TIE:
                return BuildingMenu.instance.tiePrice;
            case ITEM_TYPES.TOOTHBRUSH:
                return BuildingMenu.instance.toothbrushPrice;
            case ITEM_TYPES.VITAMINS:
                return BuildingMenu.instance.vitaminsPrice;
            case ITEM_TYPES.WINTERCOAT:
                return BuildingMenu.instance.winterCoatPrice;
            case ITEM_TYPES.BOOKMARK:
                return BuildingMenu.instance.bookmarkPrice;
            case ITEM_TYPES.BREAD_LOAF:
                return BuildingMenu.instance.breadLoafPrice;
            case ITEM_TYPES.DOG_COLLAR:
                return BuildingMenu.instance.dogCollarPrice;
            case ITEM_TYPES.ENERGY_DRINK:
                return BuildingMenu.instance.energyDrinkPrice;
            case ITEM_TYPES.FINGERLESS_GLOVES:
                return BuildingMenu.instance.fingerlessGlovesPrice;
            case ITEM_TYPES.FRESH_SOCKS:
                return BuildingMenu.instance.freshSocksPrice;
            case ITEM_TYPES.SALAD:
                return BuildingMenu.instance.saladPrice;
            case ITEM_TYPES.SHADES:
                return BuildingMenu.instance.shadesPrice;
            case ITEM_TYPES.SPIRITS:
                return BuildingMenu.instance.spiritsPrice;
            case ITEM_TYPES.SWEATER:
                return BuildingMenu.instance.sweaterPrice;
            case ITEM_TYPES.UMBRELLA:
                return BuildingMenu.instance.umbrellaPrice;
            // Bin liners are priced from the shop's trashBagPrice field.
            case ITEM_TYPES.BIN_LINERS:
                return BuildingMenu.instance.trashBagPrice;
            case ITEM_TYPES.FLASK:
                return BuildingMenu.instance.flaskPrice;
            case ITEM_TYPES.MARKER_PEN:
                return BuildingMenu.instance.markerPenPrice;
            case ITEM_TYPES.UNDERWEAR:
                return BuildingMenu.instance.underwearPrice;
            case ITEM_TYPES.WET_WIPES:
                return BuildingMenu.instance.wetWipesPrice;
            case ITEM_TYPES.NECKERCHIEF:
                return BuildingMenu.instance.neckerchiefPrice;
            case ITEM_TYPES.WALLET:
                return BuildingMenu.instance.walletPrice;
            case ITEM_TYPES.WRIST_WATCH:
                return BuildingMenu.instance.wristWatchPrice;
            case ITEM_TYPES.WATERPROOF_TROUSERS:
                return BuildingMenu.instance.waterproofTrousersPrice;
            case ITEM_TYPES.SNACK_BAR:
                return BuildingMenu.instance.snackBarPrice;
            case ITEM_TYPES.MAGAZINE:
                return BuildingMenu.instance.magazinePrice;
            case ITEM_TYPES.LIGHTER:
                return BuildingMenu.instance.lighterPrice;
            case ITEM_TYPES.SHAWL:
                return BuildingMenu.instance.shawlPrice;
            case ITEM_TYPES.SODA:
                return BuildingMenu.instance.sodaPrice;
            case ITEM_TYPES.CANE:
                return BuildingMenu.instance.canePrice;
            case ITEM_TYPES.SPARE_TOP:
                return BuildingMenu.instance.spareTopPrice;
            case ITEM_TYPES.BANDANA:
                return BuildingMenu.instance.bandanaPrice;
            case ITEM_TYPES.HEADBAND:
                return BuildingMenu.instance.headbandPrice;
            case ITEM_TYPES.MATCHES:
                return BuildingMenu.instance.matchesPrice;
            case ITEM_TYPES.ROCK:
                return BuildingMenu.instance.rockPrice;
            case ITEM_TYPES.PEP_DRINK:
                return BuildingMenu.instance.pepdrinkPrice;
            
            case ITEM_TYPES.JUICE:
                return BuildingMenu.instance.juicePrice;
            case ITEM_TYPES.FISH_N_CHIPS:
                return BuildingMenu.instance.fishnchipsPrice;
            case ITEM_TYPES.SANITARIES:
                return BuildingMenu.instance.sanitariesPrice;
        }

        return -1;
    }

    /// <summary>
    /// Starts from the catalog's detailed description (empty when the type is unknown) and appends
    /// stat figures for food, hot chocolate, soda and juice.
    /// </summary>
    public string GetItemDescription(ITEM_TYPES theItem)
    {
        string theText = string.Empty;
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (ii.theType == theItem)
            {
                theText = ii.detailedDescription;
                break;
            }
        }

        if ((IsFood(theItem)) || (theItem == ITEM_TYPES.HOT_CHOC) || (theItem == ITEM_TYPES.SODA) || (theItem == ITEM_TYPES.JUICE))
        {
            theText = FinishDescriptionText(theItem, theText);
        }

        return theText;

    }

    /// <summary>
    /// Appends the hunger and/or happiness amounts with their stat labels, computed live so perks
    /// and maladies are reflected. With HEALTHY and no other modifiers, fruit gets "15" hunger and
    /// "1" happiness appended. Types without a case are returned unchanged.
    /// </summary>
    private string FinishDescriptionText(ITEM_TYPES theItem, string s)
    {
        switch (theItem)
        {
            case ITEM_TYPES.BURGER:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.CHOCOLATE:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.CRISPS:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.FRUIT:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值&" + GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
            case ITEM_TYPES.HOTDOG:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.MEALDEAL:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.SANDWICH:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.BREAD_LOAF:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.CAKE:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值&" + GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                // Fish and chips list the hunger gain and then the raw FISH_HYGIENE value as the
                // hygiene cost.
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值，消耗" + FISH_HYGIENE + "卫生";
                break;
            case ITEM_TYPES.HOT_CHOC:
                s += GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
            case ITEM_TYPES.JUICE:
                s += GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
            case ITEM_TYPES.SALAD:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值&" + GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
            case ITEM_TYPES.SNACK_BAR:
                s += GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.SODA:
                // Soda lists its happiness gain first, which only applies when the player is not
                // starving, then its negative hunger change, printed as -22.
                s += GetItemHappinessRestoreAmount(theItem) + "非饥饿&消耗状态时的幸福值" + GetItemHungerRestoreAmount(theItem) + "饥饿值";
                break;
            case ITEM_TYPES.SPIRITS:
                s += GetItemHappinessRestoreAmount(theItem) + "幸福值";
                break;
        }

        return s;
    }

    /// <summary>
    /// Returns the catalog name in lower case for use inside sentences, or "item" for an unknown
    /// type.
    /// </summary>
    public string GetItemName(ITEM_TYPES theItem)
    {
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (ii.theType == theItem)
            {
                return ii.name.ToLower();
            }
        }
        return "item";
    }

    /// <summary>
    /// Random.Range(0, 5) yields 0 to 4. The four numbered cases map to pills, vitamins, wipes and
    /// sanitizer, and 4 falls to the default pep drink, so each has a 1-in-5 chance.
    /// </summary>
    public ITEM_TYPES GetMedicalItem()
    {
        int result = UnityEngine.Random.Range(0, 5);
        ITEM_TYPES itemType = ITEM_TYPES.PILLS;
        switch (result)
        {
            case 0:
                itemType = ITEM_TYPES.PILLS;
                break;
            case 1:
                itemType = ITEM_TYPES.VITAMINS;
                break;
            case 2:
                itemType = ITEM_TYPES.WET_WIPES;
                break;
            case 3:
                itemType = ITEM_TYPES.SANITIZER;
                break;
            default:
                itemType = ITEM_TYPES.PEP_DRINK;
                break;
        }

        return itemType;
    }

    /// <summary>
    /// Values 0 to 3 select one of four garments. A roll of 4 matches no case and keeps the initial
    /// GLOVES, giving each of the five items a 1-in-5 chance.
    /// </summary>
    public ITEM_TYPES GetVeteranStartItem()
    {
        int result = UnityEngine.Random.Range(0, 5);
        ITEM_TYPES itemType = ITEM_TYPES.GLOVES;
        switch (result)
        {
            case 0:
                itemType = ITEM_TYPES.SWEATER;
                break;
            case 1:
                itemType = ITEM_TYPES.FRESH_SOCKS;
                break;
            case 2:
                itemType = ITEM_TYPES.SCARF;
                break;
            case 3:
                itemType = ITEM_TYPES.BANDANA;
                break;
        }

        return itemType;
    }

    /// <summary>
    /// Grants one of five starter items with equal chance; a roll of 4 lands on the default,
    /// gloves. It goes through AddItemToInventory, so the grant is saved immediately.
    /// </summary>
    public void AwardStartBonusItem()
    {
        switch (UnityEngine.Random.Range(0, 5))
        {
            case 0:
                AddItemToInventory(ITEM_TYPES.TOOTHBRUSH, 1);
                break;
            case 1:
                AddItemToInventory(ITEM_TYPES.FINGERLESS_GLOVES, 1);
                break;
            case 2:
                AddItemToInventory(ITEM_TYPES.BLANKET, 1);
                break;
            case 3:
                AddItemToInventory(ITEM_TYPES.HAT, 1);
                break;
            default:
                AddItemToInventory(ITEM_TYPES.GLOVES, 1);
                break;
        }
    }

    /// <summary>
    /// Adds one of every catalog type not already held. Each add saves, so this persists the full
    /// set.
    /// </summary>
    public void DebugAddAllItems()
    {
        foreach (InventoryItem ii in AllPossibleItems)
        {
            if (GetItemCount(ii.theType) < 1)
            {
                AddItemToInventory(ii.theType, 1);
            }
        }
    }

    /// <summary>
    /// Hunger restored by one unit, for display. MORSEL_MISER is applied per type with a
    /// truncation, then RATIONER scales the result with a second truncation. With no perks, a
    /// sandwich shows 56. Types with no case, including drinks other than soda, return 0.
    /// </summary>
    public int GetItemHungerRestoreAmount(ITEM_TYPES foodType)
    {
        int amount = 0;

        float rationerMultiplier = 1;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            rationerMultiplier = GameManager.rationerHungerMultiplier;
        }

        int fruitSaladModifier = 0;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
        {
            // The HEALTHY bonus adds 5 to both fruit and salad here.
            fruitSaladModifier = 5;
        }

        float cheapMultiplier = 1;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MORSEL_MISER))
        {
            cheapMultiplier = GameManager.cheapFoodHungerMultiplier;
        }

        switch (foodType)
        {
            case ITEM_TYPES.BREAD_LOAF:
                amount = BREAD_HUNGER;
                break;
            case ITEM_TYPES.BURGER:
                amount = BURGER_HUNGER;
                break;
            case ITEM_TYPES.CAKE:
                amount = CAKE_HUNGER;
                break;
            case ITEM_TYPES.CHOCOLATE:
                amount = (int)(CHOCOLATE_HUNGER * cheapMultiplier);
                break;
            case ITEM_TYPES.CRISPS:
                amount = (int)(CRISPS_HUNGER * cheapMultiplier);
                break;
            case ITEM_TYPES.FRUIT:
                amount = (int)((FRUIT_HUNGER + fruitSaladModifier) * cheapMultiplier);
                break;
            case ITEM_TYPES.HOTDOG:
                amount = HOTDOG_HUNGER;
                break;
            case ITEM_TYPES.MEALDEAL:
                amount = MEALDEAL_HUNGER;
                break;
            case ITEM_TYPES.SALAD:
                amount = SALAD_HUNGER + fruitSaladModifier;
                break;
            case ITEM_TYPES.SANDWICH:
                amount = SANDWICH_HUNGER; ;
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                amount = (int)(SROLL_HUNGER * cheapMultiplier);
                break;
            case ITEM_TYPES.SNACK_BAR:
                amount = (int)(SNACK_BAR_HUNGER * cheapMultiplier);
                break;
            case ITEM_TYPES.SODA:
                amount = SODA_HUNGER;
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                amount = FISH_HUNGER;
                break;
        }

        // The rationer multiplier is applied after the per-type amount, including the cheap-food
        // scaling, has already been truncated.
        amount = (int)(amount * rationerMultiplier);

        return amount;
    }

    /// <summary>
    /// Happiness gained from one unit, for display. Alcohol includes the tolerance swap and the
    /// malady bonuses, and cigarettes include the dopamine bonus. Types with no case return 0.
    /// </summary>
    public int GetItemHappinessRestoreAmount(ITEM_TYPES foodType)
    {
        int amount = 0;
        int needModifier = 0;

        if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
        {
            needModifier = 4;
        }

        int dopamineModifier = 0;
        if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
        {
            dopamineModifier = 5;
        }

        int fruitSaladModifier = 0;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
        {
            fruitSaladModifier = 1;
        }

        switch (foodType)
        {
            case ITEM_TYPES.BREAD_LOAF:
                amount = BREAD_HAPPINESS;
                break;
            case ITEM_TYPES.SALAD:
                amount = SALAD_HAPPINESS;
                break;
            case ITEM_TYPES.SPIRITS:
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                {
                    amount = SPIRITS_HAPPINESS_TOLERANCE;
                }
                else
                {
                    amount = SPIRITS_HAPPINESS;
                }
                // Spirits add the dopamine bonus of 5 and the need-to-forget bonus of 4 on top of
                // the tolerance-dependent base.
                amount = amount + dopamineModifier + needModifier;
                break;
            // Shades and sweater fall through with amount still 0.
            case ITEM_TYPES.SHADES:
            case ITEM_TYPES.SWEATER:
                break;
            default:
                // Every other type reaches this nested switch. Types listed in neither switch keep
                // amount 0.
                switch (foodType)
                {
                    case ITEM_TYPES.BEER:
                        if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                        {
                            amount = BEER_HAPPINESS_TOLERANCE;
                        }
                        else
                        {
                            amount = BEER_HAPPINESS;
                        }
                        // Beer: tolerance picks 9 or 14, then the malady bonuses are added. With
                        // both maladies and no tolerance, 14 + 5 + 4 = 23.
                        amount = amount + dopamineModifier + needModifier;
                        break;
                    case ITEM_TYPES.CAKE:
                        amount = CAKE_HAPPINESS;
                        break;
                    case ITEM_TYPES.CHOCOLATE:
                        amount = CHOCOLATE_HAPPINESS;
                        break;
                    case ITEM_TYPES.CIGARETTES:
                        amount = CIG_HAPPINESS + dopamineModifier;
                        break;
                    case ITEM_TYPES.FRUIT:
                        amount = FRUIT_HAPPINESS;
                        break;
                    case ITEM_TYPES.SODA:
                        amount = SODA_HAPPINESS;
                        break;
                    case ITEM_TYPES.HOT_CHOC:
                        amount = HOT_CHOC_HAPPINESS;
                        break;
                    case ITEM_TYPES.JUICE:
                        amount = JUICE_HAPPINESS + fruitSaladModifier;
                        break;
                }

                break;
        }
        return amount;
    }

    /// <summary>
    /// Entry point when the player taps an item. Food, drinks and other consumables go to
    /// ConsumeItem; tools start a mode or open a screen and are not removed; the flask, marker pen,
    /// cup and books are handled here.
    /// </summary>
    public void UseItem(ITEM_TYPES theItem)
    {
        // Ignored while a popup is open, so nothing is used behind a dialog.
        if (Popup.isShowing)
        {
            return;
        }

        float rationerMultiplier = 1;
        
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            rationerMultiplier = GameManager.rationerHungerMultiplier;
        }
        switch (theItem)
        {
            case ITEM_TYPES.BEER:
                instance.ConsumeItem(ITEM_TYPES.BEER);
                break;
            case ITEM_TYPES.DRUGS:
                instance.ConsumeItem(ITEM_TYPES.DRUGS);
                break;
            case ITEM_TYPES.CIGARETTES:
                instance.ConsumeItem(ITEM_TYPES.CIGARETTES);
                break;
            case ITEM_TYPES.CRISPS:
                instance.ConsumeItem(ITEM_TYPES.CRISPS);
                break;
            case ITEM_TYPES.ROCK:
                // The rock only switches the player into car-break-in mode and shows a prompt.
                // Nothing is removed here.
                Tramp.theTramp.isBreakingInFast = true;
                GameManager.theGameManager.WarningTextSaySomething("选择一辆车闯入……");
                break;
            case ITEM_TYPES.LIGHTER:
                // The lighter and matches set different fire-setting flags, the matches one being
                // the fast variant. Both show the same prompt.
                Tramp.theTramp.isSettingFire = true;
                GameManager.theGameManager.WarningTextSaySomething("选择一个垃圾桶点火……");
                break;
            case ITEM_TYPES.MATCHES:
                Tramp.theTramp.isSettingFireFast = true;
                GameManager.theGameManager.WarningTextSaySomething("选择一个垃圾桶点火……");
                break;
            case ITEM_TYPES.MARKER_PEN:
                // Needs at least SIGN_SCRAP_REQUIREMENT trash. On success it spends that trash and
                // adds a sign; otherwise the player says there is not enough scrap. The plain
                // click plays in both cases, after BigClick on success.
                if (instance.GetItemCount(ITEM_TYPES.TRASH) >= SIGN_SCRAP_REQUIREMENT)
                {
                    MusicManager.theMusicManager.BigClick();
                    instance.RemoveItemFromInventory(ITEM_TYPES.TRASH, SIGN_SCRAP_REQUIREMENT);
                    instance.AddItemToInventory(ITEM_TYPES.BEGGING_SIGN, 1);
                }
                else
                {
                    Tramp.theTramp.saySomething("我没有足够的废品来制作标牌……");
                }
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.RESIDENCY_CARD:
                // Closes the pause menu before asking the GPS manager to find the residency
                // shelter.
                PauseMenu.instance.leaveButton();
                GPSManager.instance.FindResidencyShelter();
                break;
            case ITEM_TYPES.SANITARIES:
                ConsumeItem(ITEM_TYPES.SANITARIES);
                break;
            case ITEM_TYPES.LIBRARY_BOOK:
                if (LibraryMenu.instance)
                {
                    // A book can be used when no book effect is active, or when the current book
                    // has not yet been used. Using it sets the used flag, creates the effect and
                    // shows its popup.
                    if ((LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.NONE) || !GameManager.theGameManager.currentLibraryBookUsed)
                    {
                        GameManager.theGameManager.currentLibraryBookUsed = true;
                        LibraryMenu.instance.CreateLibraryBookEffect();
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                    }
                    else
                    {
                        Tramp.theTramp.saySomething("已经阅读过这本书了");
                    }
                }
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.DEODORANT:
                instance.ConsumeItem(ITEM_TYPES.DEODORANT);
                break;
            case ITEM_TYPES.JUICE:
                instance.ConsumeItem(ITEM_TYPES.JUICE);
                break;
            case ITEM_TYPES.PEP_DRINK:
                instance.ConsumeItem(ITEM_TYPES.PEP_DRINK);
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                instance.ConsumeItem(ITEM_TYPES.FISH_N_CHIPS);
                break;
            case ITEM_TYPES.DOGFOOD:
                instance.ConsumeItem(ITEM_TYPES.DOGFOOD);
                break;
            case ITEM_TYPES.FRUIT:
                instance.ConsumeItem(ITEM_TYPES.FRUIT);
                break;
            case ITEM_TYPES.GUITAR:
                // The guitar starts busking and is not consumed; the papers below work the same
                // way for selling.
                Tramp.theTramp.startBusking();
                break;
            case ITEM_TYPES.MEALDEAL:
                instance.ConsumeItem(ITEM_TYPES.MEALDEAL);
                break;
            case ITEM_TYPES.PAPERS:
                Tramp.theTramp.startSellingPapers();
                break;
            case ITEM_TYPES.SANDWICH:
                instance.ConsumeItem(ITEM_TYPES.SANDWICH);
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                instance.ConsumeItem(ITEM_TYPES.SAUSAGEROLL);
                break;
            case ITEM_TYPES.COFFEE:
                instance.ConsumeItem(ITEM_TYPES.COFFEE);
                break;
            case ITEM_TYPES.ENERGY_DRINK:
                instance.ConsumeItem(ITEM_TYPES.ENERGY_DRINK);
                break;
            case ITEM_TYPES.BREAD_LOAF:
                instance.ConsumeItem(ITEM_TYPES.BREAD_LOAF);
                break;
            case ITEM_TYPES.SALAD:
                instance.ConsumeItem(ITEM_TYPES.SALAD);
                break;
            case ITEM_TYPES.SPIRITS:
                instance.ConsumeItem(ITEM_TYPES.SPIRITS);
                break;
            case ITEM_TYPES.CUP:
                // An empty cup turns into one trash only when there is room for scrap. When full,
                // the tap does nothing.
                if (instance.CanAddScrap(1))
                {
                    MusicManager.theMusicManager.Click();
                    instance.RemoveItemFromInventory(ITEM_TYPES.CUP, 1);
                    instance.AddItemToInventory(ITEM_TYPES.TRASH, 1);
                }
                break;
            case ITEM_TYPES.CHOCOLATE:
                instance.ConsumeItem(ITEM_TYPES.CHOCOLATE);
                break;
            case ITEM_TYPES.WET_WIPES:
                instance.ConsumeItem(ITEM_TYPES.WET_WIPES);
                break;
            case ITEM_TYPES.FLASK:
                // Drinking from the flask applies the stored drink's effects without removing the
                // flask, then empties it. An empty flask does nothing.
                if (instance.currentFlaskFill != FLASK_FILLS.NOTHING)
                {
                    MusicManager.theMusicManager.Drink();
                    int modifier = 0;

                    switch (instance.currentFlaskFill)
                    {
                        case FLASK_FILLS.BEER:
                            if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                            {
                                // A beer fill gets the dopamine bonus of 5 only, on top of the
                                // tolerance-dependent base.
                                modifier = 5;
                            }
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                            {
                                Tramp.theTramp.changeHappiness(BEER_HAPPINESS_TOLERANCE + modifier);
                            }
                            else
                            {
                                Tramp.theTramp.changeHappiness(BEER_HAPPINESS + modifier);
                            }
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                            {
                                Tramp.theTramp.changeHunger((int)-((Tramp.theTramp.hunger / 2f)));
                            }
                            Tramp.theTramp.hasDrunkToday = true;
                            Tramp.theTramp.daysWithoutDrinking = 0;
                            SaturationController.instance.DoDrunk();
                            GameManager.theGameManager.beerUseCount += 1;
                            // Same roll as a beer: the alcohol counter rises by 1, and from 3
                            // upward Range(0, 12) < (2 + counter) may raise alcohol addiction and
                            // reset the counter.
                            if ((GameManager.theGameManager.beerUseCount > 2) && (UnityEngine.Random.Range(0, 12) < (2 + GameManager.theGameManager.beerUseCount)) && (Tramp.theTramp.happiness < 97f))
                            {
                                MaladyManager.instance.IncreaseAlcAddiction();
                                GameManager.theGameManager.beerUseCount = 0;
                            }
                            break;
                        case FLASK_FILLS.COFFEE:
                            // Coffee and energy drink fills both give a 0.4 walk buff; the energy
                            // fill also adds two energy days.
                            Tramp.theTramp.walkSpeedBuff = 0.4f;
                            Tramp.theTramp.drankCoffeeToday = true;
                            break;
                        case FLASK_FILLS.ENERGY_DRINK:
                            Tramp.theTramp.walkSpeedBuff = 0.4f;
                            Tramp.theTramp.drankCoffeeToday = true;
                            GameManager.theGameManager.AddEnergyDays(2);
                            break;
                        case FLASK_FILLS.HOT_CHOC:
                            Tramp.theTramp.SetWarmed();
                            Tramp.theTramp.changeHappiness(HOT_CHOC_HAPPINESS);
                            break;
                        case FLASK_FILLS.JUICE:
                            // A juice fill uses the display helper, so the HEALTHY bonus applies
                            // and the player gains 2 instead of 1.
                            Tramp.theTramp.changeHappiness(GetItemHappinessRestoreAmount(ITEM_TYPES.JUICE));
                            break;
                        case FLASK_FILLS.SPIRITS:
                            // A spirits fill resets the modifier and adds only the need-to-forget
                            // bonus of 4.
                            modifier = 0;
                            if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                            {
                                modifier = 4;
                            }
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                            {
                                Tramp.theTramp.changeHappiness(SPIRITS_HAPPINESS_TOLERANCE + modifier);
                            }
                            else
                            {
                                Tramp.theTramp.changeHappiness(SPIRITS_HAPPINESS + modifier);
                            }
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                            {
                                Tramp.theTramp.changeHunger((int)-((Tramp.theTramp.hunger / 2f)));
                            }
                            Tramp.theTramp.hasDrunkToday = true;
                            Tramp.theTramp.daysWithoutDrinking = 0;
                            SaturationController.instance.DoDrunk();
                            // A spirits fill adds 2 to the alcohol counter and rolls with a base
                            // of 3, the same as drinking a bottle of spirits.
                            GameManager.theGameManager.beerUseCount += 2;
                            if ((GameManager.theGameManager.beerUseCount > 2) && (UnityEngine.Random.Range(0, 12) < (3 + GameManager.theGameManager.beerUseCount)) && (Tramp.theTramp.happiness < 97f))
                            {
                                GameManager.theGameManager.beerUseCount = 0;
                                MaladyManager.instance.IncreaseAlcAddiction();
                            }
                            break;
                        case FLASK_FILLS.SODA:
                            // A soda fill always adds SODA_HAPPINESS, with no hunger check, and
                            // lowers hunger by 22.
                            Tramp.theTramp.changeHappiness(SODA_HAPPINESS);
                            Tramp.theTramp.changeHunger(SODA_HUNGER);
                            break;
                    }
                    // Every fill is emptied after one drink. The empty state is saved only by the
                    // next SaveData, since this branch does not call it.
                    instance.currentFlaskFill = FLASK_FILLS.NOTHING;

                }
                break;
            case ITEM_TYPES.HOTDOG:
                instance.ConsumeItem(ITEM_TYPES.HOTDOG);
                break;
            case ITEM_TYPES.BURGER:
                instance.ConsumeItem(ITEM_TYPES.BURGER);
                break;
            case ITEM_TYPES.SNACK_BAR:
                instance.ConsumeItem(ITEM_TYPES.SNACK_BAR);
                break;
            case ITEM_TYPES.MAGAZINE:
                instance.ConsumeItem(ITEM_TYPES.MAGAZINE);
                break;
            case ITEM_TYPES.PILLS:
                instance.ConsumeItem(ITEM_TYPES.PILLS);
                break;
            case ITEM_TYPES.VITAMINS:
                instance.ConsumeItem(ITEM_TYPES.VITAMINS);
                break;
            case ITEM_TYPES.SANITIZER:
                instance.ConsumeItem(ITEM_TYPES.SANITIZER);
                break;
            case ITEM_TYPES.HOT_CHOC:
                instance.ConsumeItem(ITEM_TYPES.HOT_CHOC);
                break;
            case ITEM_TYPES.CAKE:
                instance.ConsumeItem(ITEM_TYPES.CAKE);
                break;
            case ITEM_TYPES.SODA:
                instance.ConsumeItem(ITEM_TYPES.SODA);
                break;
            case ITEM_TYPES.MOBILE_PHONE:
                // The phone cannot be opened while the park map is showing. Otherwise it pauses
                // the game and opens the mobile screen.
                if (ParkMapManager.isShowing)
                {
                    return;
                }
                MusicManager.theMusicManager.Click();
                TimeManager.theTimeManager.activatePauseMenu();
                PauseMenu.instance.OpenMobile();
                break;
            case ITEM_TYPES.SCRATCHCARD:
                instance.ConsumeItem(ITEM_TYPES.SCRATCHCARD);
                break;
            case ITEM_TYPES.TEXTBOOK:
                // Studying needs the hour to be before 20 and the textbook to be unused today. The
                // wait starts at 2 hours; the STUDENT perk's one-time short study makes it 1, ADHD
                // adds 1, and FOCUSED with happiness above 90 subtracts 1, with a floor of 1. For
                // example, ADHD alone gives 3, and STUDENT plus FOCUSED gives 0, raised to 1.
                if ((TimeManager.hours < 20f) && !GameManager.theGameManager.usedTextbookToday)
                {
                    GameManager.theGameManager.usedTextbookToday = true;
                    int hoursToAdd = 2;
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT) && !GameManager.theGameManager.shortStudyUsed)
                    {
                        GameManager.theGameManager.shortStudyUsed = true;
                        hoursToAdd = 1;
                    }
                    if (MaladyManager.instance.HasMalady(MaladyTypes.ADHD))
                    {
                        hoursToAdd += 1;
                    }
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.FOCUSED) && (Tramp.theTramp.happiness > 90f))
                    {
                        hoursToAdd -= 1;
                    }

                    if (hoursToAdd < 1)
                    {
                        hoursToAdd = 1;
                    }
                    PauseMenu.instance.leaveButton();
                    // The wait target is the whole current hour plus the study time. At 14.5 hours
                    // with a 2-hour study, the clock waits to hour 16.
                    TimeManager.theTimeManager.WaitToHour((int)TimeManager.hours + hoursToAdd);
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STUDY, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                    MusicManager.theMusicManager.Click();
                }
                else
                {
                    MusicManager.theMusicManager.NegClick();
                    Tramp.theTramp.saySomething("我太累了，现在无法学习。");
                }
                break;
            case ITEM_TYPES.NOVEL:
                // A novel can be read once per day. It adds 1 to 3 happiness (the int Range
                // excludes 4) and study of 3 or 4 with BOOKWORM, or a flat 2 without, then closes
                // the pause menu.
                if (!GameManager.theGameManager.usedNovelToday)
                {
                    GameManager.theGameManager.usedNovelToday = true;
                    Tramp.theTramp.changeHappiness(UnityEngine.Random.Range(1, 4));
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BOOKWORM))
                    {
                        Tramp.theTramp.changeStudy(UnityEngine.Random.Range(3, 5));
                    }
                    else
                    {
                        Tramp.theTramp.changeStudy(2f);
                    }
                    PauseMenu.instance.leaveButton();
                    MusicManager.theMusicManager.Click();
                }
                else
                {
                    Tramp.theTramp.saySomething("今天已经读过书了。");
                    MusicManager.theMusicManager.NegClick();
                }
                break;
        }
    }
}

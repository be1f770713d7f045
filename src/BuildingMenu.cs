/*
 * Runs a shop panel with three item slots. For every building in theShops it rolls one item per
 * slot into the parallel lists allItem1, allItem2 and allItem3. When the panel is enabled, it
 * copies the entries for theCurrentBuilding into item1Type to item3Type, and setTexts fills in
 * names, descriptions, icons, premium styling and inflation-scaled prices. A slot click goes
 * through DoSelection; via UpdatePriceTexts and SetTextForSteal, that stores the steal chance
 * buyItem later reads. buyItem pays with cash, swaps a food stamp, or rolls a theft; a failed
 * theft closes the panel, and gaining a permanent item rerolls the third slot of every shop
 * offering it. Opening and closing slide the panel and fade the parent CanvasGroup in coroutines,
 * and the static isShowing flag reports whether the shop is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Needs a parent object that carries a CanvasGroup, which shopFade fades out, and Inspector wiring
/// for every UI reference below. One second after Start, the wait coroutine deactivates that
/// parent, so the shop starts hidden with its lists already built.
/// </summary>
public class BuildingMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and readable without a reference. It becomes true
    /// at the end of a full OnEnable and false in shopFade and OnDisable.
    /// </summary>
    public static bool isShowing;

    /// <summary>
    /// Slid along its local x axis only: movePanels moves it toward -220 and movePanelsBack toward
    /// -520, while y and z are copied back unchanged each frame.
    /// </summary>
    public RectTransform thePanel;
    /// <summary>
    /// Name labels indexed by slot 0 to 2; setTexts writes them and SetupSelection copies the
    /// chosen one into itemNameText. Several methods declare a local itemTypes[] that is also
    /// called items, which hides this field inside those methods.
    /// </summary>
    public Text[] items;
    /// <summary>
    /// Description labels indexed like items. SetupSelection copies the selected one into
    /// itemDescriptionText, so setTexts must have filled them before a selection is drawn.
    /// </summary>
    public Text[] itemDescriptions;
    /// <summary>
    /// The last slot-one roll in GenerateShopLists. It is kept between calls so that each new
    /// slot-one roll lands at least 12 away from the one before, even across different shops.
    /// </summary>
    int previousX = 0;

    /// <summary>
    /// Highlight that SetupSelection moves onto the chosen button's world position. When nothing is
    /// selected it is parked at (99999, 99999, 9999), far outside any view.
    /// </summary>
    public GameObject itemSelector;
    public Text itemNameText;
    public Text itemDescriptionText;
    public Text itemPriceText;
    /// <summary>
    /// One stamp marker per slot. UpdatePriceTexts shows a marker only while the inventory holds at
    /// least one FOOD_STAMP and InventoryManager.IsFood says the slot's item is food.
    /// </summary>
    public GameObject foodStamp1;
    public GameObject foodStamp2;
    public GameObject foodStamp3;

    /// <summary>
    /// These animators run only while their slot shows a permanent item, as decided at the end of
    /// setTexts. Start, OnEnable and OnDisable switch all three off.
    /// </summary>
    public Animator item1Anim;
    public Animator item2Anim;
    public Animator item3Anim;

    /// <summary>
    /// Each slot is tinted PremiumButtonColor or theNonPremiumButtonColor. After every tint change,
    /// the matching Button's normalColor is rebuilt from this tint with alpha forced to 1.
    /// </summary>
    public Image Button1Image;
    public Image Button2Image;
    public Image Button3Image;
    public Button button1;
    public Button button2;
    public Button button3;

    /// <summary>
    /// The background colour also serves as the permanence flag. setTexts first paints
    /// premiumColour for permanent items, then compares the colour against premiumColour to choose
    /// the animator state and button tint.
    /// </summary>
    public Image item1Background;
    public Image item2Background;
    public Image item3Background;

    public Text button1Text;
    public Text button2Text;
    public Text button3Text;

    /// <summary>
    /// Icons replaced by setTexts with the sprite for the slot's item type. A type without a case
    /// there gets sandwichSprite.
    /// </summary>
    public Image item1Icon;
    public Image item2Icon;
    public Image item3Icon;

    /// <summary>
    /// The buy button is hidden when nothing is selected, or when the selected item costs more than
    /// the cash held and no food stamp applies. UpdatePriceTexts forces it on for a food item while
    /// a stamp is held.
    /// </summary>
    public GameObject buyButton;
    public GameObject stealButton;
    /// <summary>
    /// buyButtonText switches between the purchase label and the stamp-exchange label in
    /// UpdatePriceTexts. stealButtonText shows the percentage that SetTextForSteal computed.
    /// </summary>
    public Text buyButtonText;
    public Text stealButtonText;

    /// <summary>
    /// Set by buyItem when a permanent item is bought or stolen. While it is true, every
    /// GenerateShopLists pass takes slot three from InventoryManager's random reward. It is cleared
    /// at the start of each buyItem call and again in shopFade.
    /// </summary>
    bool boughtPermItem = false;

    /// <summary>
    /// Only theNonPremiumButtonColor gets the initializer here. nonPremiumColour keeps its default
    /// value until Start assigns it, so the first OnEnable, which Unity runs before Start, paints
    /// the backgrounds with that default.
    /// </summary>
    Color nonPremiumColour, theNonPremiumButtonColor = new Color(0.33f, 0.33f, 0.33f, 1f);
    /// <summary>
    /// Must differ from the value Start gives nonPremiumColour, because setTexts tells permanent
    /// slots apart by comparing background colours for equality.
    /// </summary>
    public Color premiumColour;
    public Color PremiumButtonColor;

    /// <summary>
    /// Played for most purchases and for food-stamp swaps, not only for food; some consumables,
    /// such as DEODORANT, COFFEE and SODA, buy silently.
    /// </summary>
    public AudioClip eatClip;

    /// <summary>
    /// The prices displayed for the three slots. setTexts stores each base price and then
    /// multiplies it by the inflation factor, so these already include inflation. SetupSelection
    /// prints them and UpdatePriceTexts compares them with Tramp.cashAmount.
    /// </summary>
    float price1, price2, price3;

    /// <summary>
    /// Base prices in pounds, set on the component. buyItem charges price × inflation multiplier
    /// and setTexts shows the same product; for example, 2.00 at inflation level 3 costs 2.70.
    /// </summary>
    public float sandwichPrice, sausagePrice, fruitPrice, crispsPrice, dogfoodPrice, beerPrice, mealdealPrice, deodorantPrice, cigPrice, clothesPrice, sleepingBagPrice, guitarPrice, coffeePrice, chocolatePrice, hotdogPrice, scratchcardPrice, newShoesPrice, winterCoatPrice, sanitizerPrice, hatPrice, glovesPrice, pillsPrice, biggerBagPrice, tiePrice, textbookPrice, readingGlassesPrice, guitarPickPrice, busPassPrice, cupPrice, soapPrice, tentPrice, scarfPrice, vitaminsPrice, blanketPrice, burgerPrice, novelPrice, litterPickerPrice, hotChocPrice, toothbrushPrice, pillowPrice, mobilePrice, cakePrice, secureBagPrice, libraryCardPrice, bookmarkPrice, fingerlessGlovesPrice, freshSocksPrice, dogCollarPrice, foodStampPrice, energyDrinkPrice, saladPrice, shadesPrice, spiritsPrice, sweaterPrice, breadLoafPrice, umbrellaPrice, flaskPrice, underwearPrice, markerPenPrice, wetWipesPrice, trashBagPrice, neckerchiefPrice, walletPrice, waterproofTrousersPrice, wristWatchPrice, magazinePrice, snackBarPrice, lighterPrice, sanitariesPrice,
    shawlPrice, sodaPrice, spareTopPrice, bandanaPrice, canePrice, headbandPrice, matchesPrice, rockPrice, juicePrice, pepdrinkPrice, fishnchipsPrice;

    /// <summary>
    /// -1 means no slot is selected and 0 to 2 index the slots. SetupSelection treats any other
    /// value like -1, and buyItemNew and StealItemNew do nothing for it.
    /// </summary>
    int currentSelection = -1;
    /// <summary>
    /// Every theft attempt sets this to true, whether it succeeds or fails. While it is true,
    /// buyItem returns immediately for purchases and thefts alike; this class only ever sets it to
    /// true.
    /// </summary>
    public bool hasStolen = false;

    static int lastDay;

    /// <summary>
    /// Parallel per-shop lists: entry i holds the slot-one, slot-two and slot-three items for
    /// theShops[i]. RefreshShops rebuilds all three lists, while later rerolls replace only
    /// allItem3 entries.
    /// </summary>
    public List<itemTypes> allItem1, allItem2, allItem3;

    /// <summary>
    /// The items currently shown. BEER is also the reset value: GenerateShopLists starts and ends
    /// with all three fields at BEER, and OnEnable calls RefreshShops when slot three reads BEER.
    /// </summary>
    itemTypes item1Type = itemTypes.BEER, item2Type = itemTypes.BEER, item3Type = itemTypes.BEER;

    /// <summary>
    /// Written by SetTextForSteal, through UpdatePriceTexts, and only for the selected slot.
    /// buyItem reads the value for the matching slot and adds 9 before rolling.
    /// </summary>
    float item1StealChance, item2StealChance, item3StealChance;
    /// <summary>
    /// Counts consecutive successful thefts and drops to 0 on any failure. SetTextForSteal divides
    /// the displayed chance by 1 + 0.13 per success, or by 1 + 0.04 per success with AGILE.
    /// </summary>
    int stealAttemptCount = 0;

    public float smallItemStealChance = 30f, bigItemStealChance = 5f;

    /// <summary>
    /// Shop-side item ids. InventoryManager converts between these and ITEM_TYPES, where spellings
    /// can differ: buyItem maps LITTERPICKER to ITEM_TYPES.LITTER_PICKER.
    /// </summary>
    public enum itemTypes
    {
        SANDWICH,
        SAUSAGEROLL,
        FRUIT,
        CRISPS,
        DOGFOOD,
        BEER,
        MEALDEAL,
        DEODORANT,
        CIGARETTES,
        NEWCLOTHES,
        SLEEPINGBAG,
        GUITAR,
        COFFEE,
        CHOCOLATE,
        HOTDOG,
        SCRATCHCARD,
        NEWSHOES,
        WINTERCOAT,
        SANITIZER,
        HAT,
        GLOVES,
        PILLS,
        BIGGERBAG,
        TIE,
        TEXTBOOK,
        READINGGLASSES,
        GUITARPICK,
        BUSPASS,
        CUP,
        SOAP,
        TENT,
        SCARF,
        VITAMINS,
        BLANKET,
        BURGER,
        NOVEL,
        LITTERPICKER,
        HOT_CHOC,
        TOOTHBRUSH,
        PILLOW,
        MOBILE_PHONE,
        CAKE,
        SECURE_BAG,
        LIBRARY_CARD,
        LIBRARY_BOOK,
        BOOKMARK,
        FINGERLESS_GLOVES,
        FRESH_SOCKS,
        DOG_COLLAR,
        FOOD_STAMP,
        ENERGY_DRINK,
        SALAD,
        SHADES,
        SPIRITS,
        SWEATER,
        BREAD_LOAF,
        UMBRELLA,
        FLASK,
        UNDERWEAR,
        MARKER_PEN,
        BEGGING_SIGN,
        WET_WIPES,
        BIN_LINERS,
        NECKERCHIEF,
        WALLET,
        WATERPROOF_TROUSERS,
        WRIST_WATCH,
        MAGAZINE,
        SNACK_BAR,
        RADIO,
        LIGHTER,
        SHAWL,
        SODA,
        BANDANA,
        CANE,
        SPARE_TOP,
        HEADBAND,
        MATCHES,
        ROCK,
        PEP_DRINK,
        JUICE,
        FISH_N_CHIPS,
        SANITARIES
    }

    public static itemTypes previousPermItem = itemTypes.BEER;

    /// <summary>
    /// Runs after the first OnEnable. It publishes this object as instance, assigns the real
    /// nonPremiumColour, greys all three buttons, stops the premium animators and schedules the
    /// first shop build.
    /// </summary>
    void Start()
    {
        // instance is static, so only the most recently started BuildingMenu is reachable through
        // it.
        instance = this;
      

        // nonPremiumColour gets its semi-transparent grey here rather than at the declaration, so
        // anything that reads it before Start sees the default value.
        nonPremiumColour = new Color(0.44f, 0.44f, 0.44f, 0.48f);
        Button1Image.color = theNonPremiumButtonColor;
        Button2Image.color = theNonPremiumButtonColor;
        Button3Image.color = theNonPremiumButtonColor;
        // ColorBlock is a struct, so it is read out, edited and assigned back; assigning
        // button1.colors.normalColor directly would not compile. Setting disabledColor to the same
        // grey keeps a non-interactable button looking unchanged.
        var colors = button1.colors;
        colors.normalColor = Button1Image.color;
        colors.disabledColor = Button1Image.color;
        button1.colors = colors;

        colors = button2.colors;
        colors.normalColor = Button2Image.color;
        colors.disabledColor = Button2Image.color;
        button2.colors = colors;

        colors = button3.colors;
        colors.normalColor = Button3Image.color;
        colors.disabledColor = Button3Image.color;
        button3.colors = colors;

        // Premium animators stay off until setTexts finds a permanent item in their slot.
        item1Anim.enabled = false;
        item2Anim.enabled = false;
        item3Anim.enabled = false;

        // Started by name, so the StopAllCoroutines call in leaveButton also cancels it if the
        // shop is left within the first second.
        StartCoroutine("wait");
    }

    /// <summary>
    /// Delays the first RefreshShops by one second after Start, then hides the parent. Deactivating
    /// the parent disables this object in the hierarchy, which runs OnDisable and its TogglePauseOn
    /// and FadeAmbienceIn calls.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
        RefreshShops();
        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds every shop's three items from scratch. The lists are cleared first so that index p
    /// in each list matches theShops[p]; with an empty theShops, all three lists stay empty.
    /// </summary>
    public void RefreshShops()
    {
        allItem1.Clear();
        allItem2.Clear();
        allItem3.Clear();

        for (int p = 0; p < theShops.Count; p++)
        {
            // GenerateShopLists returns a new array and leaves the three type fields at BEER. The
            // local array named items hides the Text[] field of the same name for the rest of this
            // method.
            itemTypes[] items = GenerateShopLists(p);
            allItem1.Add(items[0]);
            allItem2.Add(items[1]);
            allItem3.Add(items[2]);
        }

        // Redraws labels and prices from whatever the type fields hold at this point;
        // updateShopList later loads a real shop's entries.
        setTexts();
        UpdatePriceTexts();
    }

    /// <summary>
    /// Rerolls the third slot of the shop at index theShopID and redraws the panel; that shop's
    /// first two slots keep their items. Out-of-range indexes throw on the list write.
    /// </summary>
    void ChangeShopItems(int theShopID)
    {
        item1Type = itemTypes.BEER;
        item2Type = itemTypes.BEER;
        item3Type = itemTypes.BEER;
        // Only items[2] of the new roll is kept; the array's first two entries are discarded.
        itemTypes[] items = GenerateShopLists(theShopID * UnityEngine.Random.Range(0, 100));
        allItem3[theShopID] = items[2];
        // updateShopList draws the shop at the index of theCurrentBuilding, so after another
        // shop's reroll the panel still shows the current shop.
        updateShopList(theShops[theShopID]);
    }

    /// <summary>
    /// Returns the building's position in theShops, which is also its index into allItem1 to
    /// allItem3, or -1 when the building is not listed.
    /// </summary>
    int GetShopID(Building theBuilding)
    {
        return theShops.IndexOf(theBuilding);
    }

    /// <summary>
    /// Scans slot three of every shop, the current one included, and rerolls each shop whose slot
    /// three equals itemType. buyItem calls it after a permanent item is gained, so shops stop
    /// offering that item in slot three.
    /// </summary>
    public void CheckAllOtherShopsForItemAndRefresh(itemTypes itemType)
    {
        for (int i = 0; i < allItem3.Count; i++)
        {
            if (allItem3[i] == itemType)
            {
                ChangeShopItems(i);
            }
        }
    }

    /// <summary>
    /// The same reroll as ChangeShopItems, aimed at theCurrentBuilding. That building must be in
    /// theShops: IndexOf would return -1, and writing allItem3[-1] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    void RefreshSingleShop()
    {
        int theB = theShops.IndexOf(theCurrentBuilding);
        item1Type = itemTypes.BEER;
        item2Type = itemTypes.BEER;
        item3Type = itemTypes.BEER;
        // If boughtPermItem is still set when this runs, as it is when called from buyItem,
        // GenerateShopLists takes slot three from the random reward on every pass.
        itemTypes[] items = GenerateShopLists(theB * UnityEngine.Random.Range(0, 100));
        allItem3[theB] = items[2];
        updateShopList(theCurrentBuilding);
    }

    /// <summary>
    /// Rolls one item per slot and retries until all three differ. Slot one draws food, slot two
    /// draws consumables with need-based overrides, and slot three draws unowned, unlocked
    /// permanent items, falling back to InventoryManager's random reward. Returns [slot1, slot2,
    /// slot3]; along the way it updates previousX, redraws the labels through setTexts and
    /// UpdatePriceTexts, and ends with the type fields back at BEER.
    /// </summary>
    public itemTypes[] GenerateShopLists(int id)
    {
        // All three fields start equal, which makes the retry loop below run at least once.
        item1Type = itemTypes.BEER;
        item2Type = itemTypes.BEER;
        item3Type = itemTypes.BEER;

        // Retries until the three slots differ pairwise. Each pass rerolls every slot, not just
        // the clashing one, and later overrides in a pass can create a new clash that forces
        // another pass.
        while (item1Type == item2Type || item1Type == item3Type || item2Type == item3Type)
        {
            // Redraws until the slot-one roll is at least 12 away from the previous one. With
            // previousX at 50, the roll must be 0 to 38 or 62 to 99; every previousX in 0 to 99
            // leaves such values, so the inner loop always ends.
            int next = UnityEngine.Random.Range(0, 100);
            while (Mathf.Abs(next - previousX) < 12)
            {
                next = UnityEngine.Random.Range(0, 100);
            }

            if (id < 4)
            {
                id *= UnityEngine.Random.Range(6, 10);
            }
            else if (id < 8)
            {
                id *= UnityEngine.Random.Range(4, 8);
            }
            else if (id < 12)
            {
                id *= UnityEngine.Random.Range(2, 4);
            }

            id /= 4;

            // Saved for the next pass or call, so consecutive slot-one rolls never fall within 12
            // of each other.
            previousX = next;

            // Slot one uses cumulative thresholds on a 0–99 roll: SANDWICH below 20, BREAD_LOAF
            // 20–29, SAUSAGEROLL 30–37, HOTDOG 38–46, and so on up to FISH_N_CHIPS below 92. A
            // locked item's range falls through to the next unlocked branch with a higher
            // threshold; for example, a roll of 15 with SANDWICH locked and BREAD_LOAF unlocked
            // gives BREAD_LOAF.
            if (next < 20 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SANDWICH))
            {
                item1Type = itemTypes.SANDWICH;
            }
            else if (next < 30 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BREAD_LOAF))
            {
                item1Type = itemTypes.BREAD_LOAF;
            }
            else if (next < 38 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SAUSAGEROLL))
            {
                item1Type = itemTypes.SAUSAGEROLL;
            }
            else if (next < 47 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HOTDOG))
            {
                item1Type = itemTypes.HOTDOG;
            }
            else if (next < 54 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FRUIT))
            {
                item1Type = itemTypes.FRUIT;
            }
            else if (next < 58 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.CHOCOLATE))
            {
                item1Type = itemTypes.CHOCOLATE;
            }
            else if (next < 72 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BURGER))
            {
                item1Type = itemTypes.BURGER;
            }
            else if (next < 83 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SNACK_BAR))
            {
                item1Type = itemTypes.SNACK_BAR;
            }
            else if (next < 85 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SALAD))
            {
                item1Type = itemTypes.SALAD;
            }
            else if (next < 92 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FISH_N_CHIPS))
            {
                item1Type = itemTypes.FISH_N_CHIPS;
            }
            else
            {
                // CRISPS has no unlock check, so it is the result for rolls of 92 or more and for
                // any roll whose later branches are all locked.
                item1Type = itemTypes.CRISPS;
            }

            // A fresh 0–99 roll for slot two; unlike slot one, it has no distance rule.
            next = UnityEngine.Random.Range(0, 100);

            // The same cumulative scheme: PEP_DRINK below 7, SCRATCHCARD 7–17, ENERGY_DRINK 18–22,
            // SANITIZER 23–25, PILLS 26–28, DEODORANT 29–36, SPIRITS 37–42, WET_WIPES 43–46,
            // LIGHTER 47–51, BIN_LINERS 52–55, BEER 56–65, CIGARETTES 66–75, SODA 76–80, MATCHES
            // 81–86, and MAGAZINE for the rest. Each branch needs its item unlocked, and a locked
            // one passes the roll on.
            if (next < 7 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.PEP_DRINK))
            {
                item2Type = itemTypes.PEP_DRINK;
            }
            else if (next < 18 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SCRATCHCARD))
            {
                item2Type = itemTypes.SCRATCHCARD;
            }
            else if (next < 23 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.ENERGY_DRINK))
            {
                item2Type = itemTypes.ENERGY_DRINK;
            }
            else if (next < 26 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SANITIZER))
            {
                item2Type = itemTypes.SANITIZER;
            }
            else if (next < 29 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.PILLS))
            {
                item2Type = itemTypes.PILLS;
            }
            else if (next < 37 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.DEODORANT))
            {
                item2Type = itemTypes.DEODORANT;
            }
            else if (next < 43 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SPIRITS))
            {
                item2Type = itemTypes.SPIRITS;
            }
            else if (next < 47 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WET_WIPES))
            {
                item2Type = itemTypes.WET_WIPES;
            }
            else if (next < 52 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.LIGHTER))
            {
                item2Type = itemTypes.LIGHTER;
            }
            else if (next < 56 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BIN_LINERS))
            {
                item2Type = itemTypes.BIN_LINERS;
            }
            else if (next < 66 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BEER))
            {
                item2Type = itemTypes.BEER;
            }
            else if (next < 76 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.CIGARETTES))
            {
                item2Type = itemTypes.CIGARETTES;
            }
            else if (next < 81 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SODA))
            {
                item2Type = itemTypes.SODA;
            }
            else if (next < 87 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.MATCHES))
            {
                item2Type = itemTypes.MATCHES;
            }
            else if (ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.MAGAZINE))
            {
                // If MAGAZINE is locked as well, no branch assigns, and slot two keeps its value
                // from before this pass: BEER on the first pass, the previous pass's pick
                // afterwards.
                item2Type = itemTypes.MAGAZINE;
            }



            // Below 60 happiness, two independent overrides run: each 0–99 roll above pcn forces
            // BEER, then CIGARETTES. With pcn at 90, only 91–99 pass, a 9% chance; with pcn at 50,
            // 51–99 pass, 49%.
            if (Tramp.theTramp.happiness < 60f)
            {
                int pcn = 90;
                // An alcohol addiction lowers pcn to 50, and pcn stays 50 for the cigarette roll
                // below, so that roll is 49% either way when this malady is present.
                if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT))
                {
                    pcn = 50;
                }
                if (UnityEngine.Random.Range(0, 100) > pcn)
                {
                    item2Type = itemTypes.BEER;
                }

                // A cigarette addiction also sets pcn to 50. CIGARETTES is applied second, so it
                // wins when both rolls fire.
                if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT))
                {
                    pcn = 50;
                }
                if (UnityEngine.Random.Range(0, 100) > pcn)
                {
                    item2Type = itemTypes.CIGARETTES;
                }
            }
            // With a dog (hasDog == 1), DOGFOOD replaces slot two when a 20–69 roll beats
            // dogHunger or a 0–9 roll is under 3 (30%). At dogHunger 40, the first test passes on
            // 41–69, 29 of 50 values. At 69 or more, only the 30% roll can pass.
            if (GameManager.theGameManager.hasDog == 1)
            {
                if (UnityEngine.Random.Range(20, 70) > Tramp.theTramp.dogHunger || UnityEngine.Random.Range(0, 10) < 3)
                {
                    item2Type = itemTypes.DOGFOOD;
                }
            }

            // For a female character, SANITARIES can override everything above in slot two. Its
            // chance is about 40% while periodNeedsHandling is set (Random.value above 0.6);
            // otherwise, including when that roll misses, a second draw below 0.12 gives about
            // 12%.
            if (ProgressionManager.instance.currentGender == GENDERS.FEMALE)
            {
                if (GameManager.theGameManager.periodNeedsHandling == true && Random.value > 0.6f)
                {
                    item2Type = itemTypes.SANITARIES;
                }
                else if (Random.value < 0.12f)
                {
                    // Random.value is drawn again here, independent of the 0.6 test, so with
                    // periodNeedsHandling set the combined chance is about 0.4 + 0.6 × 0.12,
                    // roughly 47%.
                    item2Type = itemTypes.SANITARIES;
                }

            }

            // A fresh 0–99 roll for slot three.
            next = UnityEngine.Random.Range(0, 100);

            // In slot three, each branch needs the roll under its threshold, an inventory count
            // below 1 and the item unlocked. A failed branch passes the roll on to later branches
            // with higher thresholds: a roll of 4 with NEWCLOTHES owned tries SLEEPINGBAG, then
            // GUITAR, and so on.
            if (next < 3 && InventoryManager.instance.GetItemCount(ITEM_TYPES.NEWCLOTHES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NEWCLOTHES))
            {
                item3Type = itemTypes.NEWCLOTHES;
            }
            else if (next < 5 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SLEEPINGBAG) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SLEEPINGBAG))
            {
                item3Type = itemTypes.SLEEPINGBAG;
            }
            else if (next < 12 && InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.GUITAR))
            {
                item3Type = itemTypes.GUITAR;
            }
            else if (next < 12 && InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) > 0 && InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITARPICK) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.GUITARPICK))
            {
                // Shares GUITAR's threshold of 12 but requires a guitar already in the inventory,
                // while GUITAR requires none, so the two are never both eligible.
                item3Type = itemTypes.GUITARPICK;
            }
            else if (next < 15 && InventoryManager.instance.GetItemCount(ITEM_TYPES.NEWSHOES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NEWSHOES))
            {
                item3Type = itemTypes.NEWSHOES;
            }
            else if (next < 17 && InventoryManager.instance.GetItemCount(ITEM_TYPES.HEADBAND) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HEADBAND))
            {
                item3Type = itemTypes.HEADBAND;
            }
            else if (next < 19 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BOOKMARK) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BOOKMARK))
            {
                item3Type = itemTypes.BOOKMARK;
            }
            else if (next < 21 && InventoryManager.instance.GetItemCount(ITEM_TYPES.CANE) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.CANE))
            {
                item3Type = itemTypes.CANE;
            }
            else if (next < 23 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SHAWL) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SHAWL))
            {
                item3Type = itemTypes.SHAWL;
            }
            else if (next < 25 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SPARE_TOP) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SPARE_TOP))
            {
                item3Type = itemTypes.SPARE_TOP;
            }
            else if (next < 27 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BANDANA) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BANDANA))
            {
                item3Type = itemTypes.BANDANA;
            }
            else if (next < 29 && InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WINTERCOAT))
            {
                item3Type = itemTypes.WINTERCOAT;
            }
            else if (next < 31 && InventoryManager.instance.GetItemCount(ITEM_TYPES.HAT) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.HAT))
            {
                item3Type = itemTypes.HAT;
            }
            else if (next < 33 && InventoryManager.instance.GetItemCount(ITEM_TYPES.GLOVES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.GLOVES))
            {
                item3Type = itemTypes.GLOVES;
            }
            else if (next < 35 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BIGGERBAG) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BIGGERBAG))
            {
                item3Type = itemTypes.BIGGERBAG;
            }
            else if (next < 37 && InventoryManager.instance.GetItemCount(ITEM_TYPES.TIE) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.TIE))
            {
                item3Type = itemTypes.TIE;
            }
            else if (next < 39 && InventoryManager.instance.GetItemCount(ITEM_TYPES.TEXTBOOK) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.TEXTBOOK))
            {
                item3Type = itemTypes.TEXTBOOK;
            }
            else if (next < 41 && InventoryManager.instance.GetItemCount(ITEM_TYPES.READINGGLASSES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.READINGGLASSES))
            {
                item3Type = itemTypes.READINGGLASSES;
            }
            else if (next < 43 && InventoryManager.instance.GetItemCount(ITEM_TYPES.FINGERLESS_GLOVES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FINGERLESS_GLOVES))
            {
                item3Type = itemTypes.FINGERLESS_GLOVES;
            }
            else if (next < 45 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BUSPASS) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BUSPASS))
            {
                item3Type = itemTypes.BUSPASS;
            }
            else if (next < 47 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SOAP) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SOAP))
            {
                item3Type = itemTypes.SOAP;
            }
            else if (next < 49 && InventoryManager.instance.GetItemCount(ITEM_TYPES.TENT) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.TENT))
            {
                item3Type = itemTypes.TENT;
            }
            else if (next < 51 && InventoryManager.instance.GetItemCount(ITEM_TYPES.FRESH_SOCKS) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FRESH_SOCKS))
            {
                item3Type = itemTypes.FRESH_SOCKS;
            }
            else if (next < 53 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BLANKET) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.BLANKET))
            {
                item3Type = itemTypes.BLANKET;
            }
            else if (next < 55 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SHADES) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SHADES))
            {
                item3Type = itemTypes.SHADES;
            }
            else if (next < 57 && InventoryManager.instance.GetItemCount(ITEM_TYPES.LITTER_PICKER) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.LITTER_PICKER))
            {
                // The shop type LITTERPICKER is checked through ITEM_TYPES.LITTER_PICKER, because
                // the two enums spell it differently.
                item3Type = itemTypes.LITTERPICKER;
            }
            else if (next < 60 && InventoryManager.instance.GetItemCount(ITEM_TYPES.NOVEL) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NOVEL))
            {
                item3Type = itemTypes.NOVEL;
            }
            else if (next < 62 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SCARF) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SCARF))
            {
                item3Type = itemTypes.SCARF;
            }
            else if (next < 64 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SWEATER) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SWEATER))
            {
                item3Type = itemTypes.SWEATER;
            }
            else if (next < 67 && InventoryManager.instance.GetItemCount(ITEM_TYPES.TOOTHBRUSH) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.TOOTHBRUSH))
            {
                item3Type = itemTypes.TOOTHBRUSH;
            }
            else if (next < 70 && InventoryManager.instance.GetItemCount(ITEM_TYPES.UMBRELLA) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.UMBRELLA))
            {
                item3Type = itemTypes.UMBRELLA;
            }
            else if (next < 72 && InventoryManager.instance.GetItemCount(ITEM_TYPES.PILLOW) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.PILLOW))
            {
                item3Type = itemTypes.PILLOW;
            }
            else if (next < 74 && GameManager.theGameManager.hasDog == 1 && InventoryManager.instance.GetItemCount(ITEM_TYPES.DOG_COLLAR) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.DOG_COLLAR))
            {
                // Also requires a dog; without one, rolls of 72 and 73 move on to the MOBILE_PHONE
                // branch.
                item3Type = itemTypes.DOG_COLLAR;
            }
            else if (next < 77 && InventoryManager.instance.GetItemCount(ITEM_TYPES.MOBILE_PHONE) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.MOBILE_PHONE))
            {
                item3Type = itemTypes.MOBILE_PHONE;
            }
            else if (next < 81 && InventoryManager.instance.GetItemCount(ITEM_TYPES.SECURE_BAG) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SECURE_BAG))
            {
                item3Type = itemTypes.SECURE_BAG;
            }
            else if (next < 83 && InventoryManager.instance.GetItemCount(ITEM_TYPES.UNDERWEAR) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.UNDERWEAR))
            {
                item3Type = itemTypes.UNDERWEAR;
            }
            else if (next < 85 && InventoryManager.instance.GetItemCount(ITEM_TYPES.NECKERCHIEF) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.NECKERCHIEF))
            {
                item3Type = itemTypes.NECKERCHIEF;
            }
            else if (next < 87 && InventoryManager.instance.GetItemCount(ITEM_TYPES.WALLET) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WALLET))
            {
                item3Type = itemTypes.WALLET;
            }
            else if (next < 91 && InventoryManager.instance.GetItemCount(ITEM_TYPES.WATERPROOF_TROUSERS) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WATERPROOF_TROUSERS))
            {
                item3Type = itemTypes.WATERPROOF_TROUSERS;
            }
            else if (next < 94 && InventoryManager.instance.GetItemCount(ITEM_TYPES.WRIST_WATCH) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.WRIST_WATCH))
            {
                item3Type = itemTypes.WRIST_WATCH;
            }
            else if (next < 97 && InventoryManager.instance.GetItemCount(ITEM_TYPES.FLASK) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.FLASK))
            {
                item3Type = itemTypes.FLASK;
            }
            else if (next < 100 && InventoryManager.instance.GetItemCount(ITEM_TYPES.MARKER_PEN) < 1 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.MARKER_PEN))
            {
                // The last threshold is 100, so a roll of 99 still reaches MARKER_PEN when earlier
                // branches fail.
                item3Type = itemTypes.MARKER_PEN;
            }
            else
            {
                // Set only when nothing earlier matched; the SANDWICH check further down then
                // replaces it with InventoryManager's random reward.
                item3Type = itemTypes.SANDWICH;
            }

            // With more than 10 permanent items, about 20% of passes (Random.value above 0.8)
            // replace slot three with a random reward item converted to a shop type.
            if (InventoryManager.instance.GetPermItemCount() > 10 && Random.value > 0.8f)
            {
                item3Type = InventoryManager.instance.ConvertToShopItemType(InventoryManager.instance.GetRandomAllItemReward());
            }

            // Right after a permanent item is gained, slot three always comes from the random
            // reward, on every pass of the retry loop.
            if (boughtPermItem == true)
            {
                item3Type = InventoryManager.instance.ConvertToShopItemType(InventoryManager.instance.GetRandomAllItemReward());
            }

            // SANDWICH is not offered in slot three; it is swapped for a random reward item, and a
            // clash with slot one restarts the loop.
            if (item3Type == itemTypes.SANDWICH)
            {
                item3Type = InventoryManager.instance.ConvertToShopItemType(InventoryManager.instance.GetRandomAllItemReward());
            }
        }
        // Packed before the fields are reset; indexes 0, 1 and 2 match allItem1, allItem2 and
        // allItem3.
        itemTypes[] items = new itemTypes[3];
        items[0] = item1Type;
        items[1] = item2Type;
        items[2] = item3Type;

        // Runs while the fields still hold this roll, so the labels, icons and prices show the
        // generated set.
        setTexts();
        UpdatePriceTexts();
        // After this reset the fields read BEER until updateShopList loads a shop, and OnEnable's
        // slot-three BEER test sees that value.
        item1Type = itemTypes.BEER;
        item2Type = itemTypes.BEER;
        item3Type = itemTypes.BEER;

        return items;
    }

    /// <summary>
    /// Loads the entries for theCurrentBuilding into the type fields and redraws. The index is
    /// looked up from the static theCurrentBuilding. Backgrounds are reset to the non-premium
    /// colour and the selection is cleared before setTexts recolours the permanent slots.
    /// </summary>
    public void updateShopList(Building theShop)
    {
        int shopID = theShops.IndexOf(theCurrentBuilding);

        // Empty lists are built on demand. If theShops is also empty they stay empty, and the
        // reads below throw.
        if (allItem1 == null || allItem1.Count < 1)
        {
            RefreshShops();
        }

        // theCurrentBuilding must be in theShops; otherwise shopID is -1 and these reads throw
        // ArgumentOutOfRangeException.
        item1Type = allItem1[shopID];
        item2Type = allItem2[shopID];
        item3Type = allItem3[shopID];

        // Cleared first so a slot that was premium in the previous shop does not stay highlighted;
        // setTexts repaints the permanent ones.
        item1Background.color = nonPremiumColour;
        item2Background.color = nonPremiumColour;
        item3Background.color = nonPremiumColour;

        // Reloading deselects, so the detail pane cannot keep showing an item from the shop shown
        // before.
        currentSelection = -1;

        setTexts();
        UpdatePriceTexts();
    }

    /// <summary>
    /// Fills the name, description, price and icon for slot i from the matching type field, and
    /// marks permanent items. It then scales the three stored prices by inflation and sets the
    /// animators and button tints from the background colours. Hunger values in descriptions are
    /// multiplied by foodEffectMultiplier and cast to int, the same way buyItem computes what
    /// eating gives.
    /// </summary>
    void setTexts()
    {
        // Inflation levels 0 to 3 map to 1, 1.1, 1.2 and 1.35; any other level keeps 1. buyItem
        // and UpdatePriceTexts repeat this table, so all three copies must stay the same.
        float multiplier = 1f;
        int inflationEventLevel = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION);
        switch (inflationEventLevel)
        {
            case 0:
                multiplier = 1f;
                break;
            case 1:
                multiplier = 1.1f;
                break;
            case 2:
                multiplier = 1.2f;
                break;
            case 3:
                multiplier = 1.35f;
                break;
        }
        // Declared once per call, outside the slot loop, so a value set while filling one slot is
        // still present for the next slot unless a case resets it.
        int rationerExtraHappiness = 0;
        float foodEffectMultiplier = 1f;
        // With the RATIONER perk, hunger figures shown for food are scaled by
        // GameManager.rationerHungerMultiplier, the same factor buyItem applies when eating.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            foodEffectMultiplier = GameManager.rationerHungerMultiplier;
        }

        for (int i = 0; i < 3; i++)
        {
            // theType starts as item1Type and is replaced for slots 1 and 2. A type without a case
            // below keeps itemPrice 0 and the sandwich sprite, and that slot's texts keep their
            // previous content.
            itemTypes theType = item1Type;
            float itemPrice = 0f;
            Sprite theSprite = sandwichSprite;
            if (i == 1)
            {
                theType = item2Type;
            }
            else if (i == 2)
            {
                theType = item3Type;
            }
            else
            {
                theType = item1Type;
            }
            // Each case writes name and description into the labels for slot i and picks the base
            // price field and sprite; the sprite and price names do not always match the enum
            // spelling.
            switch (theType)
            {
                // Shows SANDWICH_HUNGER × multiplier truncated to int; a value of 25 with a
                // multiplier of 0.8 shows 20.
                case itemTypes.SANDWICH:
                    items[i].text = "三明治";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.SANDWICH_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = sandwichPrice;
                    theSprite = sandwichSprite;
                    break;
                // Shows the scaled hunger gain together with the unscaled FISH_HYGIENE change,
                // which buyItem's auto-eat applies to hygiene.
                case itemTypes.FISH_N_CHIPS:
                    items[i].text = "炸鱼和薯片";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.FISH_HUNGER * foodEffectMultiplier) + "回复饥饿值&消耗" + InventoryManager.FISH_HYGIENE + "清洁值";
                    itemPrice = fishnchipsPrice;
                    theSprite = fishnchipsSprite;
                    break;
                case itemTypes.SANITARIES:
                    items[i].text = "卫生用品";
                    itemDescriptions[i].text = "经期调理";
                    itemPrice = sanitariesPrice;
                    theSprite = sanitariesSprite;
                    break;
                // The HEALTHY perk adds 1 to JUICE_HAPPINESS in the text.
                case itemTypes.JUICE:
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                    {
                        rationerExtraHappiness = 1;
                    }
                    items[i].text = "果汁";
                    itemDescriptions[i].text = "回复" + (InventoryManager.JUICE_HAPPINESS + rationerExtraHappiness) + "幸福值";
                    itemPrice = juicePrice;
                    theSprite = juiceSprite;
                    break;
                // Fixed-text cases like this one show no figures; only the price field and sprite
                // differ between them.
                case itemTypes.PEP_DRINK:
                    items[i].text = "接触后预防药剂";
                    itemDescriptions[i].text = "疾病的影响减少2天";
                    itemPrice = pepdrinkPrice;
                    theSprite = pepdrinkSprite;
                    break;
                case itemTypes.MATCHES:
                    items[i].text = "火柴";
                    itemDescriptions[i].text = "可立即点燃垃圾";
                    itemPrice = matchesPrice;
                    theSprite = matchesSprite;
                    break;
                case itemTypes.HEADBAND:
                    items[i].text = "头巾";
                    itemDescriptions[i].text = "减少工作或学习时的清洁值衰减";
                    itemPrice = headbandPrice;
                    theSprite = headbandSprite;
                    break;
                // Both SODA constants are shown unscaled, because foodEffectMultiplier is not
                // applied to this drink.
                case itemTypes.SODA:
                    items[i].text = "苏打水";
                    itemDescriptions[i].text = "回复" + InventoryManager.SODA_HAPPINESS + "非饥饿&消耗状态时的幸福值" + InventoryManager.SODA_HUNGER + "饥饿值";
                    itemPrice = sodaPrice;
                    theSprite = sodaSprite;
                    break;
                case itemTypes.SAUSAGEROLL:
                    items[i].text = "香肠卷";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.SROLL_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = sausagePrice;
                    theSprite = sausageSprite;
                    break;
                // HEALTHY adds 5 before scaling, as buyItem's FRUIT auto-eat does: with a base of
                // 20 and a multiplier of 0.8 the text shows (20 + 5) × 0.8 = 20.
                case itemTypes.FRUIT:
                    int rationerExtraHunger = 0;
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                    {
                        rationerExtraHunger = 5;
                    }
                    items[i].text = "水果";
                    itemDescriptions[i].text = "回复" + (int)((InventoryManager.FRUIT_HUNGER + rationerExtraHunger) * foodEffectMultiplier) + "饥饿值& 1幸福值";
                    itemPrice = fruitPrice;
                    theSprite = fruitSprite;
                    break;
                case itemTypes.CRISPS:
                    items[i].text = "薯片";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.CRISPS_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = crispsPrice;
                    theSprite = crispsSprite;
                    break;
                case itemTypes.MEALDEAL:
                    items[i].text = "优惠套餐";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.MEALDEAL_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = mealdealPrice;
                    theSprite = mealdealSprite;
                    break;
                // Fixed text; buyItem's auto-feed sets dog hunger with changeDogHunger(100).
                case itemTypes.DOGFOOD:
                    items[i].text = "狗粮";
                    itemDescriptions[i].text = "狗狗饥饿值满格";
                    itemPrice = dogfoodPrice;
                    theSprite = dogfoodSprite;
                    break;
                // The bonus is reset to 0 first. NEED_TO_FORGET gives 4, and DOPAMINE_DISORDER,
                // checked second, overwrites it with 5. ALC_TOLERANCE switches the base from
                // BEER_HAPPINESS to BEER_HAPPINESS_TOLERANCE.
                case itemTypes.BEER:
                    items[i].text = "啤酒";
                    rationerExtraHappiness = 0;
                    if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                    {
                        rationerExtraHappiness = 4;
                    }
                    if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                    {
                        rationerExtraHappiness = 5;
                    }
                    if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                    {
                        itemDescriptions[i].text = "回复" + (InventoryManager.BEER_HAPPINESS_TOLERANCE + rationerExtraHappiness) + "幸福值";
                    }
                    else
                    {
                        itemDescriptions[i].text = "回复" + (InventoryManager.BEER_HAPPINESS + rationerExtraHappiness) + "幸福值";
                    }
                    itemPrice = beerPrice;
                    theSprite = beerSprite;
                    break;
                // The sprite field for this case is spelled deoderantSprite.
                case itemTypes.DEODORANT:
                    items[i].text = "体香剂";
                    itemDescriptions[i].text = "清洁值满格持续2天";
                    itemPrice = deodorantPrice;
                    theSprite = deoderantSprite;
                    break;
                // buyItem adds 3 LIGHTER units per purchase or theft.
                case itemTypes.LIGHTER:
                    items[i].text = "打火机";
                    itemDescriptions[i].text = "用垃圾生活来取暖。可使用3次";
                    itemPrice = lighterPrice;
                    theSprite = lighterSprite;
                    break;
                // The bonus is reset to 0 first; only DOPAMINE_DISORDER adds to CIG_HAPPINESS, by
                // 5.
                case itemTypes.CIGARETTES:
                    items[i].text = "香烟";
                    rationerExtraHappiness = 0;
					if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
					{
						rationerExtraHappiness = 5;
					}
                    itemDescriptions[i].text = "回复" + (InventoryManager.CIG_HAPPINESS + rationerExtraHappiness) + "幸福值";
                    itemPrice = cigPrice;
                    theSprite = cigarettesSprite;
                    break;
                case itemTypes.NEWCLOTHES:
                    items[i].text = "正装衬衫";
                    itemDescriptions[i].text = "增加找工作成功几率";
                    itemPrice = clothesPrice;
                    theSprite = newclothesSprite;
                    break;
                case itemTypes.BANDANA:
                    items[i].text = "大手帕";
                    itemDescriptions[i].text = "在被警察驱逐之前会得到警示";
                    itemPrice = bandanaPrice;
                    theSprite = bandanaSprite;
                    break;
                case itemTypes.CANE:
                    items[i].text = "手杖";
                    itemDescriptions[i].text = "增加受伤后的行走速度";
                    itemPrice = canePrice;
                    theSprite = caneSprite;
                    break;
                case itemTypes.SPARE_TOP:
                    items[i].text = "SPARE TOP";
                    itemDescriptions[i].text = "衣服不容易变脏";
                    itemPrice = spareTopPrice;
                    theSprite = spareTopSprite;
                    break;
                case itemTypes.SHAWL:
                    items[i].text = "披肩";
                    itemDescriptions[i].text = "增加在每种疾病下乞讨时获得的金钱";
                    itemPrice = shawlPrice;
                    theSprite = shawlSprite;
                    break;
                case itemTypes.SLEEPINGBAG:
                    items[i].text = "睡袋";
                    itemDescriptions[i].text = "睡得更舒服";
                    itemPrice = sleepingBagPrice;
                    theSprite = sleepingbagSprite;
                    break;
                // One of the permanent items; IsItemPermanent decides the premium styling applied
                // after the switch.
                case itemTypes.GUITAR:
                    items[i].text = "吉他";
                    itemDescriptions[i].text = "街头卖艺时获得更多金钱";
                    itemPrice = guitarPrice;
                    theSprite = guitarSprite;
                    break;
                case itemTypes.BIGGERBAG:
                    items[i].text = "大袋子";
                    itemDescriptions[i].text = "可以携带更多废品";
                    itemPrice = biggerBagPrice;
                    theSprite = biggerBagSprite;
                    break;
                case itemTypes.BUSPASS:
                    items[i].text = "公交卡";
                    itemDescriptions[i].text = "免费乘坐公车";
                    itemPrice = busPassPrice;
                    theSprite = busPassSprite;
                    break;
                // Scaled hunger plus unscaled CHOCOLATE_HAPPINESS, matching the two changes
                // buyItem's auto-eat applies.
                case itemTypes.CHOCOLATE:
                    items[i].text = "巧克力";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.CHOCOLATE_HUNGER * foodEffectMultiplier) + "饥饿值&" + InventoryManager.CHOCOLATE_HAPPINESS + "幸福值";
                    itemPrice = chocolatePrice;
                    theSprite = chocolateSprite;
                    break;
                case itemTypes.COFFEE:
                    items[i].text = "咖啡";
                    itemDescriptions[i].text = "增加速度持续1天";
                    itemPrice = coffeePrice;
                    theSprite = coffeeSprite;
                    break;
                case itemTypes.GLOVES:
                    items[i].text = "厚手套";
                    itemDescriptions[i].text = "翻找垃圾时有50%几率不会损失清洁值";
                    itemPrice = glovesPrice;
                    theSprite = glovesSprite;
                    break;
                case itemTypes.GUITARPICK:
                    items[i].text = "吉他拨片";
                    itemDescriptions[i].text = "街头表演倍数增长更快";
                    itemPrice = guitarPickPrice;
                    theSprite = guitarPickSprite;
                    break;
                case itemTypes.HAT:
                    items[i].text = "帽子";
                    itemDescriptions[i].text = "减少天气的负面影响";
                    itemPrice = hatPrice;
                    theSprite = hatSprite;
                    break;
                // Scaled HOTDOG_HUNGER, truncated to int.
                case itemTypes.HOTDOG:
                    items[i].text = "热狗";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.HOTDOG_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = hotdogPrice;
                    theSprite = hotdogSprite;
                    break;
                case itemTypes.NEWSHOES:
                    items[i].text = "新鞋";
                    itemDescriptions[i].text = "增加速度";
                    itemPrice = newShoesPrice;
                    theSprite = newShoesSprite;
                    break;
                case itemTypes.PILLS:
                    items[i].text = "药品";
                    itemDescriptions[i].text = "预防生病持续1天";
                    itemPrice = pillsPrice;
                    theSprite = pillsSprite;
                    break;
                case itemTypes.READINGGLASSES:
                    items[i].text = "眼镜";
                    itemDescriptions[i].text = "增加知识获取";
                    itemPrice = readingGlassesPrice;
                    theSprite = readingGlassesSprite;
                    break;
                case itemTypes.SANITIZER:
                    items[i].text = "消毒洗手液";
                    itemDescriptions[i].text = "免除5次降低清洁值的行为。";
                    itemPrice = sanitizerPrice;
                    theSprite = sanitizerSprite;
                    break;
                case itemTypes.SCRATCHCARD:
                    items[i].text = "彩票";
                    itemDescriptions[i].text = "赌钱，输钱会消耗幸福值";
                    itemPrice = scratchcardPrice;
                    theSprite = scratchcardSprite;
                    break;
                case itemTypes.SOAP:
                    items[i].text = "肥皂";
                    itemDescriptions[i].text = "6小时内不会降低清洁值";
                    itemPrice = soapPrice;
                    theSprite = soapSprite;
                    break;
                case itemTypes.TENT:
                    items[i].text = "帐篷";
                    itemDescriptions[i].text = "露宿街头时更为安全";
                    itemPrice = tentPrice;
                    theSprite = tentSprite;
                    break;
                case itemTypes.TEXTBOOK:
                    items[i].text = "笔记本";
                    itemDescriptions[i].text = "每天可在任意地方进行一次学习。";
                    itemPrice = textbookPrice;
                    theSprite = textbookSprite;
                    break;
                case itemTypes.TIE:
                    items[i].text = "领带";
                    itemDescriptions[i].text = "增加找工作成功几率";
                    itemPrice = tiePrice;
                    theSprite = tieSprite;
                    break;
                case itemTypes.WINTERCOAT:
                    items[i].text = "冬大衣";
                    itemDescriptions[i].text = "大幅减少天气的影响";
                    itemPrice = winterCoatPrice;
                    theSprite = winterCoatSprite;
                    break;
                case itemTypes.BLANKET:
                    items[i].text = "毛毯";
                    itemDescriptions[i].text = "冬天睡在室外可以预防疾病";
                    itemPrice = blanketPrice;
                    theSprite = blanketSprite;
                    break;
                // Shows BURGER_HUNGER without foodEffectMultiplier, unlike the other hunger
                // figures.
                case itemTypes.BURGER:
                    items[i].text = "汉堡";
                    itemDescriptions[i].text = "回复" + InventoryManager.BURGER_HUNGER + "饥饿值";
                    itemPrice = burgerPrice;
                    theSprite = burgerSprite;
                    break;
                // The shop type LITTERPICKER uses the price field litterPickerPrice and the sprite
                // field litterPickerSprite.
                case itemTypes.LITTERPICKER:
                    items[i].text = "垃圾夹";
                    itemDescriptions[i].text = "翻找垃圾&寻找物品时降低清洁值衰减";
                    itemPrice = litterPickerPrice;
                    theSprite = litterPickerSprite;
                    break;
                case itemTypes.NOVEL:
                    items[i].text = "小说";
                    itemDescriptions[i].text = "每天阅读可获得少量知识水平&幸福值";
                    itemPrice = novelPrice;
                    theSprite = novelSprite;
                    break;
                case itemTypes.SCARF:
                    items[i].text = "围巾";
                    itemDescriptions[i].text = "增加在室外的保暖时间";
                    itemPrice = scarfPrice;
                    theSprite = scarfSprite;
                    break;
                case itemTypes.VITAMINS:
                    items[i].text = "维生素";
                    itemDescriptions[i].text = "预防生病一次";
                    itemPrice = vitaminsPrice;
                    theSprite = vitaminsSprite;
                    break;
                // The sprite field for this case is hotChocolateSprite, and only
                // HOT_CHOC_HAPPINESS is shown.
                case itemTypes.HOT_CHOC:
                    items[i].text = "巧克力热饮";
                    itemDescriptions[i].text = "保暖 - 回复" + InventoryManager.HOT_CHOC_HAPPINESS + "幸福值";
                    itemPrice = hotChocPrice;
                    theSprite = hotChocolateSprite;
                    break;
                case itemTypes.TOOTHBRUSH:
                    items[i].text = "牙刷";
                    itemDescriptions[i].text = "待在收容所可获得清洁值";
                    itemPrice = toothbrushPrice;
                    theSprite = toothbrushSprite;
                    break;
                case itemTypes.PILLOW:
                    items[i].text = "枕头";
                    itemDescriptions[i].text = "待在收容所可获得幸福值";
                    itemPrice = pillowPrice;
                    theSprite = pillowSprite;
                    break;
                case itemTypes.MOBILE_PHONE:
                    items[i].text = "手机";
                    itemDescriptions[i].text = "非常有用的物品 - 消耗";
                    itemPrice = mobilePrice;
                    theSprite = mobileSprite;
                    break;
                // Scaled CAKE_HUNGER plus unscaled CAKE_HAPPINESS.
                case itemTypes.CAKE:
                    items[i].text = "蛋糕";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.CAKE_HUNGER * foodEffectMultiplier) + "饥饿值&" + InventoryManager.CAKE_HAPPINESS + "幸福值";
                    itemPrice = cakePrice;
                    theSprite = cakeSprite;
                    break;
                case itemTypes.SECURE_BAG:
                    items[i].text = "安全袋";
                    itemDescriptions[i].text = "大幅减少夜晚的虫鼠患几率";
                    itemPrice = secureBagPrice;
                    theSprite = secureBagSprite;
                    break;
                case itemTypes.LIBRARY_CARD:
                    items[i].text = "借书证";
                    itemDescriptions[i].text = "增强图书馆";
                    itemPrice = libraryCardPrice;
                    theSprite = libraryCardSprite;
                    break;
                // The sprite field for this case is capitalised BookmarkSprite.
                case itemTypes.BOOKMARK:
                    items[i].text = "书签";
                    itemDescriptions[i].text = "减少知识水平消耗";
                    itemPrice = bookmarkPrice;
                    theSprite = BookmarkSprite;
                    break;
                // Shows BREAD_HUNGER and BREAD_HAPPINESS unscaled; buyItem's bread auto-eat also
                // skips the multiplier.
                case itemTypes.BREAD_LOAF:
                    items[i].text = "纯小麦粉面包";
                    itemDescriptions[i].text = InventoryManager.BREAD_HUNGER + "饥饿值，" + InventoryManager.BREAD_HAPPINESS + "幸福值";
                    itemPrice = breadLoafPrice;
                    theSprite = breadloafSprite;
                    break;
                case itemTypes.DOG_COLLAR:
                    items[i].text = "狗项圈";
                    itemDescriptions[i].text = "减慢狗狗的饥饿值衰减";
                    itemPrice = dogCollarPrice;
                    theSprite = dogCollarSprite;
                    break;
                case itemTypes.ENERGY_DRINK:
                    items[i].text = "能量饮料";
                    itemDescriptions[i].text = "增加行走速度持续2天";
                    itemPrice = energyDrinkPrice;
                    theSprite = energyDrinkSprite;
                    break;
                case itemTypes.FINGERLESS_GLOVES:
                    items[i].text = "露指手套";
                    itemDescriptions[i].text = "增加偷窃成功几率";
                    itemPrice = fingerlessGlovesPrice;
                    theSprite = fingerlessGlovesSprite;
                    break;
                case itemTypes.FRESH_SOCKS:
                    items[i].text = "新袜子";
                    itemDescriptions[i].text = "降低清洁值衰减";
                    itemPrice = freshSocksPrice;
                    theSprite = freshSocksSprite;
                    break;
                // HEALTHY adds 10 before scaling: with a base of 30 and a multiplier of 1, the
                // text shows 40.
                case itemTypes.SALAD:
                    int rationerExtraHunger2 = 0;
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                    {
                        rationerExtraHunger2 = 10;
                    }
                    items[i].text = "沙拉";
                    itemDescriptions[i].text = "回复" + (int)((InventoryManager.SALAD_HUNGER + rationerExtraHunger2) * foodEffectMultiplier) + "饥饿值&" + InventoryManager.SALAD_HAPPINESS + "幸福值";
                    itemPrice = saladPrice;
                    theSprite = saladSprite;
                    break;
                case itemTypes.SHADES:
                    items[i].text = "墨镜";
                    itemDescriptions[i].text = "减少犯罪水平";
                    itemPrice = shadesPrice;
                    theSprite = shadesSprite;
                    break;
                // Same bonus rules as BEER: 0, then 4 for NEED_TO_FORGET, then 5 for
                // DOPAMINE_DISORDER; ALC_TOLERANCE picks SPIRITS_HAPPINESS_TOLERANCE. The sprite
                // field is spiritsprite.
                case itemTypes.SPIRITS:
                    items[i].text = "烈酒";
                    rationerExtraHappiness = 0;
                    if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                    {
                        rationerExtraHappiness = 4;
                    }
                    if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                    {
                        rationerExtraHappiness = 5;
                    }
                    if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                    {
                        itemDescriptions[i].text = "容易上瘾&" + "回复" + (InventoryManager.SPIRITS_HAPPINESS_TOLERANCE + rationerExtraHappiness) + "幸福值";
                    }
                    else
                    {
                        itemDescriptions[i].text = "容易上瘾&" + "回复" + (InventoryManager.SPIRITS_HAPPINESS + rationerExtraHappiness) + "幸福值";
                    }
                    itemPrice = spiritsPrice;
                    theSprite = spiritsprite;
                    break;
                case itemTypes.SWEATER:
                    items[i].text = "毛线衣";
                    itemDescriptions[i].text = "每天第一次热身效果增强";
                    itemPrice = sweaterPrice;
                    theSprite = sweaterSprite;
                    break;
                case itemTypes.UMBRELLA:
                    items[i].text = "雨伞";
                    itemDescriptions[i].text = "免除雨天的影响";
                    itemPrice = umbrellaPrice;
                    theSprite = umbrellaSprite;
                    break;
                case itemTypes.FLASK:
                    items[i].text = "酒瓶";
                    itemDescriptions[i].text = "重复上次醉酒的影响";
                    itemPrice = flaskPrice;
                    theSprite = flaskSprite;
                    break;
                // The shop type BIN_LINERS uses trashBagPrice and trashBagsSprite.
                case itemTypes.BIN_LINERS:
                    items[i].text = "垃圾袋";
                    itemDescriptions[i].text = "增加废品价值和携带上限";
                    itemPrice = trashBagPrice;
                    theSprite = trashBagsSprite;
                    break;
                case itemTypes.MARKER_PEN:
                    items[i].text = "马克笔";
                    itemDescriptions[i].text = "可用废品做标牌";
                    itemPrice = markerPenPrice;
                    theSprite = markerPenSprite;
                    break;
                case itemTypes.UNDERWEAR:
                    items[i].text = "新内衣";
                    itemDescriptions[i].text = "增加清洁值物品的效果";
                    itemPrice = underwearPrice;
                    theSprite = underwearSprite;
                    break;
                case itemTypes.WET_WIPES:
                    items[i].text = "湿巾";
                    itemDescriptions[i].text = "增加清洁值";
                    itemPrice = wetWipesPrice;
                    theSprite = wetWipesSprite;
                    break;
                case itemTypes.NECKERCHIEF:
                    items[i].text = "领巾";
                    itemDescriptions[i].text = "增加被警察逮捕时被判无罪的几率";
                    itemPrice = neckerchiefPrice;
                    theSprite = neckerchiefSprite;
                    break;
                case itemTypes.WALLET:
                    items[i].text = "钱包";
                    itemDescriptions[i].text = "被抢劫时可以保留部分金钱";
                    itemPrice = walletPrice;
                    theSprite = walletSprite;
                    break;
                case itemTypes.WATERPROOF_TROUSERS:
                    items[i].text = "防水裤";
                    itemDescriptions[i].text = "增加怀天气下的行走速度";
                    itemPrice = waterproofTrousersPrice;
                    theSprite = waterproofTrousersSprite;
                    break;
                case itemTypes.WRIST_WATCH:
                    items[i].text = "手表";
                    itemDescriptions[i].text = "提前一小时睡醒";
                    itemPrice = wristWatchPrice;
                    theSprite = wristWatchSprite;
                    break;
                case itemTypes.MAGAZINE:
                    items[i].text = "杂志";
                    itemDescriptions[i].text = "随机获得幸福值、知识水平或者其他效果";
                    itemPrice = magazinePrice;
                    theSprite = magazineSprite;
                    break;
                // Scaled SNACK_BAR_HUNGER, truncated to int.
                case itemTypes.SNACK_BAR:
                    items[i].text = "小吃店";
                    itemDescriptions[i].text = "回复" + (int)(InventoryManager.SNACK_BAR_HUNGER * foodEffectMultiplier) + "饥饿值";
                    itemPrice = snackBarPrice;
                    theSprite = snackBarSprite;
                    break;

            }
            // Stores the unscaled price and the icon for this slot. Permanence comes from
            // InventoryManager after the shop type is converted to ITEM_TYPES.
            if (i == 1)
            {
                price2 = itemPrice;
                item2Icon.sprite = theSprite;
                if (InventoryManager.instance.IsItemPermanent(InventoryManager.instance.ConvertToInventoyItemType(item2Type)))
                {
                    item2Background.color = premiumColour;
                }
                else
                {
                    item2Background.color = nonPremiumColour;
                }
            }
            else if (i == 2)
            {
                price3 = itemPrice;
                item3Icon.sprite = theSprite;
                if (InventoryManager.instance.IsItemPermanent(InventoryManager.instance.ConvertToInventoyItemType(item3Type)))
                {
                    item3Background.color = premiumColour;
                }
                else
                {
                    item3Background.color = nonPremiumColour;
                }
            }
            else
            {
                price1 = itemPrice;
                item1Icon.sprite = theSprite;
                if (InventoryManager.instance.IsItemPermanent(InventoryManager.instance.ConvertToInventoyItemType(item1Type)))
                {
                    item1Background.color = premiumColour;
                }
                else
                {
                    item1Background.color = nonPremiumColour;
                }
            }
        }

        // Inflation is applied after the loop, so price1 to price3 hold scaled values from here
        // on; for example, a base of 3.00 at level 1 becomes 3.30.
        price1 *= multiplier;
        price2 *= multiplier;
        price3 *= multiplier;
        // ToUpper leaves characters without case unchanged, so only Latin-script labels are
        // affected.
        items[0].text = items[0].text.ToUpper();
        items[1].text = items[1].text.ToUpper();
        items[2].text = items[2].text.ToUpper();

        // The background colour set above is the permanence test here: a premium slot gets its
        // animator on and PremiumButtonColor, and any other slot gets neither.
        if (item1Background.color == premiumColour)
        {
            item1Anim.enabled = true;
            Button1Image.color = PremiumButtonColor;
        }
        else
        {
            item1Anim.enabled = false;
            Button1Image.color = theNonPremiumButtonColor;
        }

        if (item2Background.color == premiumColour)
        {
            item2Anim.enabled = true;
            Button2Image.color = PremiumButtonColor;
        }
        else
        {
            item2Anim.enabled = false;
            Button2Image.color = theNonPremiumButtonColor;
        }

        if (item3Background.color == premiumColour)
        {
            item3Anim.enabled = true;
            Button3Image.color = PremiumButtonColor;
        }
        else
        {
            item3Anim.enabled = false;
            Button3Image.color = theNonPremiumButtonColor;
        }


        // Copies each tint into its button's normal colour with alpha set to 1; ColorBlock is a
        // struct, so it is read, changed and assigned back.
        var colors = button1.colors;
        colors.normalColor = new Color(Button1Image.color.r, Button1Image.color.g, Button1Image.color.b, 1f);
        button1.colors = colors;
        colors = button2.colors;
        colors.normalColor = new Color(Button2Image.color.r, Button2Image.color.g, Button2Image.color.b, 1f);
        button2.colors = colors;
        colors = button3.colors;
        colors.normalColor = new Color(Button3Image.color.r, Button3Image.color.g, Button3Image.color.b, 1f);
        button3.colors = colors;
    }

    /// <summary>
    /// The public entry for slot clicks (0 to 2), and also the redraw after a buy or theft.
    /// SetupSelection must run first, because it turns the buy button on and writes the price,
    /// which UpdatePriceTexts may then hide or replace with the stamp text.
    /// </summary>
    public void DoSelection(int selection)
    {
        currentSelection = selection;
        SetupSelection();
        UpdatePriceTexts();
    }



    void SetupSelection()
    {
        switch (currentSelection)
        {
            // Any value outside 0 to 2, including -1: clears the details, hides both action
            // buttons and parks the selector far off-screen.
            default:
                itemDescriptionText.text = "选择一件物品";
                itemPriceText.text = "";
                itemSelector.transform.position = new Vector3(99999, 99999, 9999);

                buyButton.SetActive(false);
                stealButton.SetActive(false);
                itemNameText.enabled = false;
                break;
            // Copies the texts setTexts already filled for this slot. price1 already includes
            // inflation and is printed with two decimals, so 2.7 shows as £2.70.
            case 0:
                buyButton.SetActive(true);
                stealButton.SetActive(true);
                itemNameText.enabled = true;
                itemDescriptionText.text = itemDescriptions[currentSelection].text;
                itemNameText.text = items[currentSelection].text;
                itemPriceText.text = "£" + price1.ToString("F2");
                itemSelector.transform.position = button1.transform.position;
                break;
            case 1:
                buyButton.SetActive(true);
                stealButton.SetActive(true);
                itemNameText.enabled = true;
                itemDescriptionText.text = itemDescriptions[currentSelection].text;
                itemPriceText.text = "£" + price2.ToString("F2");
                itemNameText.text = items[currentSelection].text;
                itemSelector.transform.position = button2.transform.position;
                break;
            case 2:
                buyButton.SetActive(true);
                stealButton.SetActive(true);
                itemNameText.enabled = true;
                itemDescriptionText.text = itemDescriptions[currentSelection].text;
                itemPriceText.text = "£" + price3.ToString("F2");
                itemNameText.text = items[currentSelection].text;
                itemSelector.transform.position = button3.transform.position;
                break;
        }
    }

    /// <summary>
    /// Tries to steal the selected slot, then redraws. A failed theft calls leaveButton, which sets
    /// currentSelection to -1, so the redraw hides the details.
    /// </summary>
    public void StealItemNew()
    {
        switch (currentSelection)
        {
            case 0:
                buyItem(item1Type, true);
                break;
            case 1:
                buyItem(item2Type, true);
                break;
            case 2:
                buyItem(item3Type, true);
                break;
        }
        // Re-running the selection refreshes the buttons and the steal chance after
        // stealAttemptCount has changed.
        DoSelection(currentSelection);
    }

    /// <summary>
    /// Buys the selected slot and redraws it; with no slot selected, only the redraw happens.
    /// </summary>
    public void buyItemNew()
    {
        switch (currentSelection)
        {
            case 0:
                buyItem(item1Type);
                break;
            case 1:
                buyItem(item2Type);
                break;
            case 2:
                buyItem(item3Type);
                break;
        }
        DoSelection(currentSelection);
    }

    /// <summary>
    /// Handles both purchase and theft for one item type. A set hasStolen blocks everything, and a
    /// food stamp buys any food for free unless stealing. Otherwise the inflation multiplier and
    /// the slot's steal chance plus 9 are prepared, and the type's case either charges cash or
    /// rolls the theft. A permanent gain then triggers the achievement and rerolls the third slots.
    /// </summary>
    public void buyItem(itemTypes theTypes, bool stealing = false)
    {
        // After any theft attempt this returns immediately, for buying as well as stealing.
        if (hasStolen)
        {
            return;
        }

        float multiplier = 1f;

        // A food stamp takes priority over cash: with at least one stamp and a food item, one
        // stamp is spent and the item goes to the inventory even when cash would cover it. The
        // food check is InventoryManager.IsFood after converting to ITEM_TYPES.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0 && InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(theTypes)) && !stealing)
        {
            InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.FOOD_STAMP, 1);
            InventoryManager.instance.AddItemToInventory(InventoryManager.instance.ConvertToInventoyItemType(theTypes), 1);
            MusicManager.theMusicManager.DoSFX(eatClip);
            UpdatePriceTexts();
            // Returns before the type switch, so a stamp swap never sets boughtPermItem and never
            // rerolls a shop.
            return;
        }

        // The same level-to-factor table as setTexts; it scales both the affordability check and
        // the amount charged.
        int multiplierEventType = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION);
        switch (multiplierEventType)
        {
            case 0:
                multiplier = 1f;
                break;
            case 1:
                multiplier = 1.1f;
                break;
            case 2:
                multiplier = 1.2f;
                break;
            case 3:
                multiplier = 1.35f;
                break;
        }
        // The steal chance comes from the slot whose type matches, checked from slot one; after
        // GenerateShopLists the three types differ, so at most one matches. A type that matches no
        // slot keeps 0.
        float stealChance = 0f;

        if (theTypes == item1Type)
        {
            stealChance = item1StealChance;
        }
        else if (theTypes == item2Type)
        {
            stealChance = item2StealChance;
        }
        else if (theTypes == item3Type)
        {
            stealChance = item3StealChance;
        }
        // A flat 9 is added: a stored 30.94 becomes a threshold of 39.94, and a 0–99 roll then
        // succeeds on 0–39, a 40% chance.
        stealChance += 9f;

        // Cleared before the switch, so only this call's gain can trigger the reroll at the end.
        boughtPermItem = false;

        // The RATIONER factor scales hunger gains from immediate eating below; the auto-eat
        // thresholds still use the unscaled constants.
        float foodEffectMultiplier = 1f;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            foodEffectMultiplier = GameManager.rationerHungerMultiplier;
        }

        switch (theTypes)
        {
            // The common pattern: with enough cash and not stealing, pay price × multiplier. Not
            // stealing with too little cash does nothing at all. When stealing, the first test
            // always fails and the theft branch runs whatever the cash.
            case itemTypes.SANDWICH:
                if (Tramp.cashAmount >= sandwichPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sandwichPrice * multiplier);
                    // Auto-eat: with PauseMenu.AutoEatOn and hunger, truncated to int, below 100
                    // minus the unscaled gain, the sandwich is eaten at once; otherwise it is
                    // stored. With a gain of 25, hunger 74 eats and 75 stores.
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.SANDWICH_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.SANDWICH_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    // Set before the roll, so a failed attempt blocks later purchases just as a
                    // success does.
                    hasStolen = true;
                    // A 0–99 roll against stealChance. Success adds the item, with SNEAKY a 30%
                    // chance of one more, and increments stealAttemptCount; failure resets the
                    // count, shows the fail popup and closes the shop.
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 1);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 1);
                        }
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        // Starts the closing coroutines; this call still finishes, and the
                        // caller's DoSelection then redraws with no selection.
                        leaveButton();
                    }
                }
                break;
            // Same flow as SANDWICH, except that auto-eating also applies FISH_HYGIENE through
            // changeHygiene.
            case itemTypes.FISH_N_CHIPS:
                if (Tramp.cashAmount >= fishnchipsPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-fishnchipsPrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.FISH_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.FISH_HUNGER * foodEffectMultiplier));
                        Tramp.theTramp.changeHygiene(InventoryManager.FISH_HYGIENE);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FISH_N_CHIPS, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FISH_N_CHIPS, 1);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FISH_N_CHIPS, 1);
                        }
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Same flow as SANDWICH with SROLL_HUNGER; the fail branch closes the shop before
            // resetting the count.
            case itemTypes.SAUSAGEROLL:
                if (Tramp.cashAmount >= sausagePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sausagePrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.SROLL_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.SROLL_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SAUSAGEROLL, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SAUSAGEROLL, 1);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SAUSAGEROLL, 1);
                        }
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // The auto-eat test is ordered differently but has the same meaning. HEALTHY adds 5
            // before scaling, and FRUIT_HAPPINESS is applied too.
            case itemTypes.FRUIT:
                if (Tramp.cashAmount >= fruitPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-fruitPrice * multiplier);
                    if ((int)Tramp.theTramp.hunger < (100 - InventoryManager.FRUIT_HUNGER) && PauseMenu.AutoEatOn)
                    {
                        int rationerExtraHunger = 0;
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                        {
                            rationerExtraHunger = 5;
                        }
                        Tramp.theTramp.changeHunger((int)((InventoryManager.FRUIT_HUNGER + rationerExtraHunger) * foodEffectMultiplier));
                        Tramp.theTramp.changeHappiness(InventoryManager.FRUIT_HAPPINESS);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRUIT, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRUIT, 1);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRUIT, 1);
                        }
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Same flow as SANDWICH with CRISPS_HUNGER and crispsPrice.
            case itemTypes.CRISPS:
                if (Tramp.cashAmount >= crispsPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-crispsPrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.CRISPS_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.CRISPS_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CRISPS, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CRISPS, 1);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CRISPS, 1);
                        }
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // The SNEAKY bonus unit is added before the guaranteed one; the total is the same
            // either way.
            case itemTypes.MEALDEAL:
                if (Tramp.cashAmount >= mealdealPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-mealdealPrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.MEALDEAL_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.MEALDEAL_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MEALDEAL, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MEALDEAL, 1);
                        }
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MEALDEAL, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Auto-feeds the dog when AutoEatOn is set and dogHunger is below 30, calling
            // changeDogHunger(100); otherwise the food is stored.
            case itemTypes.DOGFOOD:
                if (Tramp.cashAmount >= dogfoodPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-dogfoodPrice * multiplier);
                    if (PauseMenu.AutoEatOn && Tramp.theTramp.dogHunger < 30f)
                    {
                        Tramp.theTramp.changeDogHunger(100f);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOGFOOD, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOGFOOD, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOGFOOD, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Beer is never consumed on purchase; it always goes to the inventory, and there is no
            // SNEAKY bonus.
            case itemTypes.BEER:
                if (Tramp.cashAmount >= beerPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-beerPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Purchased deodorant is stored without the eat sound.
            case itemTypes.DEODORANT:
                if (Tramp.cashAmount >= deodorantPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-deodorantPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DEODORANT, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DEODORANT, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Sanitaries are stored on purchase; a theft follows the standard roll without a
            // SNEAKY bonus.
            case itemTypes.SANITARIES:
                if (Tramp.cashAmount >= sanitariesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sanitariesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANITARIES, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANITARIES, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Matches are stored; they can appear in slot two for rolls 81–86 once unlocked.
            case itemTypes.MATCHES:
                if (Tramp.cashAmount >= matchesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-matchesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MATCHES, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MATCHES, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // PEP_DRINK is stored; in GenerateShopLists it takes slot-two rolls below 7.
            case itemTypes.PEP_DRINK:
                if (Tramp.cashAmount >= pepdrinkPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-pepdrinkPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PEP_DRINK, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PEP_DRINK, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Juice is stored; no branch in GenerateShopLists picks it, so it reaches a slot only
            // through the random reward conversion.
            case itemTypes.JUICE:
                if (Tramp.cashAmount >= juicePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-juicePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.JUICE, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.JUICE, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Both purchase and a successful theft add 3 units.
            case itemTypes.LIGHTER:
                if (Tramp.cashAmount >= lighterPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-lighterPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIGHTER, 3);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIGHTER, 3);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // Cigarettes are stored with the eat sound; no SNEAKY bonus.
            case itemTypes.CIGARETTES:
                if (Tramp.cashAmount >= cigPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-cigPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CIGARETTES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CIGARETTES, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // A permanent item: boughtPermItem is set on purchase or on a successful theft, which
            // later rerolls slot three. Purchase also sets Tramp.hasNewClothes.
            case itemTypes.NEWCLOTHES:
                if (Tramp.cashAmount >= clothesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-clothesPrice * multiplier);
                    Tramp.hasNewClothes = true;
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NEWCLOTHES, 1);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        stealAttemptCount++;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NEWCLOTHES, 1);
                        boughtPermItem = true;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // A permanent item; it sets boughtPermItem on both paths.
            case itemTypes.HEADBAND:
                if (Tramp.cashAmount >= headbandPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-headbandPrice * multiplier);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HEADBAND, 1);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        stealAttemptCount++;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HEADBAND, 1);
                        boughtPermItem = true;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // A permanent item; purchase also sets Tramp.hasSleepingBag.
            case itemTypes.SLEEPINGBAG:

                if (Tramp.cashAmount >= sleepingBagPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sleepingBagPrice * multiplier);
                    Tramp.hasSleepingBag = true;
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SLEEPINGBAG, 1);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        stealAttemptCount++;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SLEEPINGBAG, 1);
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Buying also needs no guitar already owned. If one is owned, neither buying nor
            // stealing does anything here, and hasStolen is left unchanged.
            case itemTypes.GUITAR:
                if (Tramp.cashAmount >= guitarPrice * multiplier && InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) < 1 && !stealing)
                {
                    boughtPermItem = true;
                    Tramp.theTramp.giveCash(-guitarPrice * multiplier);
                    Tramp.hasGuitar = true;
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GUITAR, 1);

                }
                else
                {
                    // Reached when stealing, when cash is short, or when a guitar is owned; only
                    // the theft case without a guitar acts.
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) < 1)
                    {
                        if (stealing)
                        {
                            hasStolen = true;
                            if (UnityEngine.Random.Range(0, 100) < stealChance)
                            {
                                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GUITAR, 1);
                                stealAttemptCount++;
                                boughtPermItem = true;
                            }
                            else
                            {
                                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                                leaveButton();
                                stealAttemptCount = 0;
                            }
                        }
                    }
                }
                break;
            // A permanent item; it sets boughtPermItem on purchase or a successful theft.
            case itemTypes.BIGGERBAG:
                if (Tramp.cashAmount >= biggerBagPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-biggerBagPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BIGGERBAG, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BIGGERBAG, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard theft roll.
            case itemTypes.BUSPASS:
                if (Tramp.cashAmount >= busPassPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-busPassPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BUSPASS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BUSPASS, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // The eat sound plays before the auto-eat decision. Auto-eating adds scaled hunger and
            // unscaled CHOCOLATE_HAPPINESS.
            case itemTypes.CHOCOLATE:
                if (Tramp.cashAmount >= chocolatePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-chocolatePrice * multiplier);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.CHOCOLATE_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.CHOCOLATE_HUNGER * foodEffectMultiplier));
                        Tramp.theTramp.changeHappiness(InventoryManager.CHOCOLATE_HAPPINESS);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CHOCOLATE, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CHOCOLATE, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CHOCOLATE, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Coffee is stored silently; it has no auto-consume path.
            case itemTypes.COFFEE:
                if (Tramp.cashAmount >= coffeePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-coffeePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.COFFEE, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.COFFEE, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Soda is stored silently; the theft roll is standard, without a SNEAKY bonus.
            case itemTypes.SODA:
                if (Tramp.cashAmount >= sodaPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sodaPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SODA, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SODA, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; its price field is spareTopPrice.
            case itemTypes.SPARE_TOP:
                if (Tramp.cashAmount >= spareTopPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-spareTopPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SPARE_TOP, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SPARE_TOP, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 21–22 when unowned and unlocked.
            case itemTypes.SHAWL:
                if (Tramp.cashAmount >= shawlPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-shawlPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SHAWL, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SHAWL, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.BANDANA:
                if (Tramp.cashAmount >= bandanaPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-bandanaPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BANDANA, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BANDANA, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 19–20.
            case itemTypes.CANE:
                if (Tramp.cashAmount >= canePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-canePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CANE, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CANE, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; it sets boughtPermItem on both paths.
            case itemTypes.GLOVES:
                if (Tramp.cashAmount >= glovesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-glovesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GLOVES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GLOVES, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; GenerateShopLists only offers it while a guitar is owned.
            case itemTypes.GUITARPICK:
                if (Tramp.cashAmount >= guitarPickPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-guitarPickPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GUITARPICK, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.GUITARPICK, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.HAT:
                if (Tramp.cashAmount >= hatPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-hatPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HAT, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HAT, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Auto-eat plays the eat sound, but storing the hot dog plays none. SNEAKY can add one
            // more on a theft.
            case itemTypes.HOTDOG:
                if (Tramp.cashAmount >= hotdogPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-hotdogPrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.HOTDOG_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.HOTDOG_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOTDOG, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOTDOG, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOTDOG, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 12–14.
            case itemTypes.NEWSHOES:
                if (Tramp.cashAmount >= newShoesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-newShoesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NEWSHOES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NEWSHOES, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound; it does not set boughtPermItem.
            case itemTypes.PILLS:
                if (Tramp.cashAmount >= pillsPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-pillsPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PILLS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PILLS, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.READINGGLASSES:
                if (Tramp.cashAmount >= readingGlassesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-readingGlassesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.READINGGLASSES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.READINGGLASSES, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound.
            case itemTypes.SANITIZER:
                if (Tramp.cashAmount >= sanitizerPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sanitizerPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANITIZER, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANITIZER, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound; slot two offers it for rolls 7–17.
            case itemTypes.SCRATCHCARD:
                if (Tramp.cashAmount >= scratchcardPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-scratchcardPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCRATCHCARD, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCRATCHCARD, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Sets boughtPermItem on both paths, so slot three rerolls after soap is bought or
            // stolen.
            case itemTypes.SOAP:
                if (Tramp.cashAmount >= soapPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-soapPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SOAP, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SOAP, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.TENT:
                if (Tramp.cashAmount >= tentPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-tentPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TENT, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TENT, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 37–38.
            case itemTypes.TEXTBOOK:
                if (Tramp.cashAmount >= textbookPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-textbookPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TEXTBOOK, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TEXTBOOK, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.TIE:
                if (Tramp.cashAmount >= tiePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-tiePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TIE, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TIE, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 27–28.
            case itemTypes.WINTERCOAT:
                if (Tramp.cashAmount >= winterCoatPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-winterCoatPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WINTERCOAT, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WINTERCOAT, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.BLANKET:
                if (Tramp.cashAmount >= blanketPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-blanketPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BLANKET, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BLANKET, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // No auto-eat: the burger is always stored, silently. SNEAKY can add one more on a
            // theft.
            case itemTypes.BURGER:
                if (Tramp.cashAmount >= burgerPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-burgerPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // The shop type LITTERPICKER is added as ITEM_TYPES.LITTER_PICKER.
            case itemTypes.LITTERPICKER:
                if (Tramp.cashAmount >= litterPickerPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-litterPickerPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LITTER_PICKER, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LITTER_PICKER, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.NOVEL:
                if (Tramp.cashAmount >= novelPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-novelPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NOVEL, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NOVEL, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.SCARF:
                if (Tramp.cashAmount >= scarfPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-scarfPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCARF, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCARF, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound.
            case itemTypes.VITAMINS:
                if (Tramp.cashAmount >= vitaminsPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-vitaminsPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.VITAMINS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.VITAMINS, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound; it is not auto-consumed.
            case itemTypes.HOT_CHOC:
                if (Tramp.cashAmount >= hotChocPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-hotChocPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOT_CHOC, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOT_CHOC, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.TOOTHBRUSH:
                if (Tramp.cashAmount >= toothbrushPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-toothbrushPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TOOTHBRUSH, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TOOTHBRUSH, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.PILLOW:
                if (Tramp.cashAmount >= pillowPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-pillowPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PILLOW, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PILLOW, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 74–76.
            case itemTypes.MOBILE_PHONE:
                if (Tramp.cashAmount >= mobilePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-mobilePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MOBILE_PHONE, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MOBILE_PHONE, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Auto-eat adds scaled CAKE_HUNGER and unscaled CAKE_HAPPINESS, with the sound.
            // Storing the cake is silent.
            case itemTypes.CAKE:
                if (Tramp.cashAmount >= cakePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-cakePrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.CAKE_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.CAKE_HUNGER * foodEffectMultiplier));
                        Tramp.theTramp.changeHappiness(InventoryManager.CAKE_HAPPINESS);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CAKE, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CAKE, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CAKE, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 77–80.
            case itemTypes.SECURE_BAG:
                if (Tramp.cashAmount >= secureBagPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-secureBagPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SECURE_BAG, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SECURE_BAG, 1);
                        stealAttemptCount++;
                        boughtPermItem = true;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; GenerateShopLists has no slot-three branch for it, so it arrives
            // only through the random reward.
            case itemTypes.LIBRARY_CARD:
                if (Tramp.cashAmount >= libraryCardPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-libraryCardPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 17–18.
            case itemTypes.BOOKMARK:
                if (Tramp.cashAmount >= bookmarkPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-bookmarkPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BOOKMARK, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BOOKMARK, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three only offers it while a dog is owned.
            case itemTypes.DOG_COLLAR:
                if (Tramp.cashAmount >= dogCollarPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-dogCollarPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOG_COLLAR, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DOG_COLLAR, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; owning one also multiplies the chance SetTextForSteal shows by
            // 1.15.
            case itemTypes.FINGERLESS_GLOVES:
                if (Tramp.cashAmount >= fingerlessGlovesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-fingerlessGlovesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FINGERLESS_GLOVES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FINGERLESS_GLOVES, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.FRESH_SOCKS:
                if (Tramp.cashAmount >= freshSocksPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-freshSocksPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRESH_SOCKS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRESH_SOCKS, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.SHADES:
                if (Tramp.cashAmount >= shadesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-shadesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SHADES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SHADES, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.SWEATER:
                if (Tramp.cashAmount >= sweaterPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-sweaterPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SWEATER, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SWEATER, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 67–69.
            case itemTypes.UMBRELLA:
                if (Tramp.cashAmount >= umbrellaPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-umbrellaPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.UMBRELLA, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.UMBRELLA, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Auto-eats only when hunger is exactly 0, and applies the unscaled BREAD_HUNGER and
            // BREAD_HAPPINESS; otherwise the loaf is stored.
            case itemTypes.BREAD_LOAF:
                if (Tramp.cashAmount >= breadLoafPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-breadLoafPrice * multiplier);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    if (PauseMenu.AutoEatOn && Tramp.theTramp.hunger == 0f)
                    {
                        Tramp.theTramp.changeHunger(InventoryManager.BREAD_HUNGER);
                        Tramp.theTramp.changeHappiness(InventoryManager.BREAD_HAPPINESS);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BREAD_LOAF, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BREAD_LOAF, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BREAD_LOAF, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A consumable stored with the eat sound.
            case itemTypes.ENERGY_DRINK:
                if (Tramp.cashAmount >= energyDrinkPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-energyDrinkPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.ENERGY_DRINK, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.ENERGY_DRINK, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Auto-eats when hunger is at most 100 minus SALAD_HUNGER, compared without the int
            // cast that other foods use. HEALTHY adds 10 before scaling.
            case itemTypes.SALAD:
                if (Tramp.cashAmount >= saladPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-saladPrice * multiplier);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    if (PauseMenu.AutoEatOn && Tramp.theTramp.hunger <= (100 - InventoryManager.SALAD_HUNGER))
                    {
                        int rationerExtraHunger = 0;
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEALTHY))
                        {
                            rationerExtraHunger = 10;
                        }
                        Tramp.theTramp.changeHunger((int)((InventoryManager.SALAD_HUNGER + rationerExtraHunger) * foodEffectMultiplier));
                        Tramp.theTramp.changeHappiness(InventoryManager.SALAD_HAPPINESS);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SALAD, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SALAD, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SALAD, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A purchase with auto-use on drinks the spirits immediately and applies the whole
            // drinking routine; otherwise they are stored. A theft always stores them.
            case itemTypes.SPIRITS:
                if (Tramp.cashAmount >= spiritsPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-spiritsPrice * multiplier);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    // Uses happiness rather than hunger: it drinks when happiness is at most 100
                    // minus the unscaled SPIRITS_HAPPINESS.
                    if (PauseMenu.AutoEatOn && Tramp.theTramp.happiness <= (100 - InventoryManager.SPIRITS_HAPPINESS))
                    {
                        // Unlike the description in setTexts, only NEED_TO_FORGET adds a bonus
                        // here, of 4.
                        int rationerExtraHappiness = 0;
                        if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                        {
                            rationerExtraHappiness = 4;
                        }
                        if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                        {
                            Tramp.theTramp.changeHappiness(InventoryManager.SPIRITS_HAPPINESS_TOLERANCE + rationerExtraHappiness);
                        }
                        else
                        {
                            Tramp.theTramp.changeHappiness(InventoryManager.SPIRITS_HAPPINESS + rationerExtraHappiness);
                        }
						// With liver damage and any hunger left, hunger drops by half: at 60 it
						// falls by 30, and at 7 by 3, because of the int cast.
						if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0)
                        {
                            Tramp.theTramp.changeHunger((int)-(Tramp.theTramp.hunger/2f));
                        }
                        // Marks today as a drinking day, resets the dry streak, starts the drunk
                        // effect and records SPIRITS as the flask's fill.
                        Tramp.theTramp.hasDrunkToday = true;
                        Tramp.theTramp.daysWithoutDrinking = 0;
                        SaturationController.instance.DoDrunk();
                        // Spirits add 2 to the shared beerUseCount, so a single drink already
                        // passes the greater-than-1 test below.
                        GameManager.theGameManager.beerUseCount += 2;
                        InventoryManager.instance.currentFlaskFill = FLASK_FILLS.SPIRITS;
                        // Addiction roll: 0–11 must be below 2 + beerUseCount. A count of 2 gives
                        // 4 in 12 (33%), 4 gives 50%, and 10 or more always triggers. A trigger
                        // resets the count and raises the addiction.
                        if (GameManager.theGameManager.beerUseCount > 1 && UnityEngine.Random.Range(0, 12) < 2 + GameManager.theGameManager.beerUseCount)
                        {
                            GameManager.theGameManager.beerUseCount = 0;
                            MaladyManager.instance.IncreaseAlcAddiction();
                        }
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SPIRITS, 1);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SPIRITS, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // The shop type BIN_LINERS is charged at trashBagPrice.
            case itemTypes.BIN_LINERS:
                if (Tramp.cashAmount >= trashBagPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-trashBagPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BIN_LINERS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BIN_LINERS, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Same flow as SANDWICH with SNACK_BAR_HUNGER; both outcomes play the sound.
            case itemTypes.SNACK_BAR:
                if (Tramp.cashAmount >= snackBarPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-snackBarPrice * multiplier);
                    if (PauseMenu.AutoEatOn && ((int)Tramp.theTramp.hunger) < (100 - InventoryManager.SNACK_BAR_HUNGER))
                    {
                        Tramp.theTramp.changeHunger((int)(InventoryManager.SNACK_BAR_HUNGER * foodEffectMultiplier));
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SNACK_BAR, 1);
                        MusicManager.theMusicManager.DoSFX(eatClip);
                    }
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SNEAKY) && Random.value < 0.3f)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SNACK_BAR, 1);
                        }
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SNACK_BAR, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                        stealAttemptCount = 0;
                    }
                }
                break;
            // A consumable stored with the eat sound; it is slot two's final fallback.
            case itemTypes.MAGAZINE:
                if (Tramp.cashAmount >= magazinePrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-magazinePrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MAGAZINE, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MAGAZINE, 1);
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 94–96.
            case itemTypes.FLASK:
                if (Tramp.cashAmount >= flaskPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-flaskPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FLASK, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FLASK, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.NECKERCHIEF:
                if (Tramp.cashAmount >= neckerchiefPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-neckerchiefPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NECKERCHIEF, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.NECKERCHIEF, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item with the standard permanent flow.
            case itemTypes.WALLET:
                if (Tramp.cashAmount >= walletPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-walletPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WALLET, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WALLET, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 87–90.
            case itemTypes.WATERPROOF_TROUSERS:
                if (Tramp.cashAmount >= waterproofTrousersPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-waterproofTrousersPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WATERPROOF_TROUSERS, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WATERPROOF_TROUSERS, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 91–93.
            case itemTypes.WRIST_WATCH:
                if (Tramp.cashAmount >= wristWatchPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-wristWatchPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WRIST_WATCH, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WRIST_WATCH, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 97–99.
            case itemTypes.MARKER_PEN:
                if (Tramp.cashAmount >= markerPenPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-markerPenPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MARKER_PEN, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MARKER_PEN, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // A permanent item; slot three offers it for rolls 81–82.
            case itemTypes.UNDERWEAR:
                if (Tramp.cashAmount >= underwearPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-underwearPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.UNDERWEAR, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                    boughtPermItem = true;
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.UNDERWEAR, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
            // Purchased wipes are stored with the eat sound.
            case itemTypes.WET_WIPES:
                if (Tramp.cashAmount >= wetWipesPrice * multiplier && !stealing)
                {
                    Tramp.theTramp.giveCash(-wetWipesPrice * multiplier);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WET_WIPES, 1);
                    MusicManager.theMusicManager.DoSFX(eatClip);
                }
                else if (stealing)
                {
                    hasStolen = true;
                    if (UnityEngine.Random.Range(0, 100) < stealChance)
                    {
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_SUCCESS, "", null, PERK_TYPES.BEGGING);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WET_WIPES, 1);
                        boughtPermItem = true;
                        stealAttemptCount++;
                    }
                    else
                    {
                        stealAttemptCount = 0;
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STEAL_FAIL, "", null, PERK_TYPES.BEGGING);
                        leaveButton();
                    }
                }
                break;
        }
        // Cash, stamps or stealAttemptCount may have changed, so the buy-button state and steal
        // text are rebuilt.
        UpdatePriceTexts();
         

        // After a permanent gain: the achievement is awarded, the current shop's slot three is
        // rerolled, and then every shop whose slot three still holds the same type is rerolled.
        // boughtPermItem is still true during both rerolls, so their slot three comes from the
        // random reward.
        if (boughtPermItem == true)
        { 
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.GETPERMITEM);
            RefreshSingleShop();
            CheckAllOtherShopsForItemAndRefresh(theTypes);
        }
    }


    /// <summary>
    /// Buys slot one directly, without the selection redraw that buyItemNew performs.
    /// </summary>
    public void buyItem1()
    {
        buyItem(item1Type);

    }

    public void buyItem2()
    {
        buyItem(item2Type);
    }

    public void buyItem3()
    {
        buyItem(item3Type);
    }

    /// <summary>
    /// Click sound first, then the normal close.
    /// </summary>
    public void ActualLeaveButton()
    {
        MusicManager.theMusicManager.Click();
        leaveButton();
    }
    /// <summary>
    /// Closes the panel: clears the selection, zooms out, and stops every coroutine on this
    /// component, including a running movePanels or shopFade. It then starts the slide-out and the
    /// fade, and shopFade ends by deactivating the parent, which runs OnDisable.
    /// </summary>
    public void leaveButton()
    {
        currentSelection = -1;

        Tramp.theTramp.DoZoom(false);
        StopAllCoroutines();
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    /// <summary>
    /// Runs each time the parent is activated. It resets slot styling to non-premium. Then, except
    /// on the first enable or within 3 s of a level load, it calls TogglePauseOff, fades the
    /// ambience, makes sure the shop lists exist, loads theCurrentBuilding, clears the selection
    /// and slides the panel in.
    /// </summary>
    void OnEnable()
    {
        item1Background.color = nonPremiumColour;
        item2Background.color = nonPremiumColour;
        item3Background.color = nonPremiumColour;
        Button1Image.color = theNonPremiumButtonColor;
        Button2Image.color = theNonPremiumButtonColor;
        Button3Image.color = theNonPremiumButtonColor;
        item1Anim.enabled = false;
        item2Anim.enabled = false;
        item3Anim.enabled = false;

        var colors = button1.colors;
        colors.normalColor = new Color(Button1Image.color.r, Button1Image.color.g, Button1Image.color.b, 1f);
        // The disabled colour mirrors the normal colour, so a non-interactable button keeps its
        // tint.
        colors.disabledColor = colors.normalColor;
        button1.colors = colors;
        colors = button2.colors;
        colors.normalColor = new Color(Button2Image.color.r, Button2Image.color.g, Button2Image.color.b, 1f);
        colors.disabledColor = colors.normalColor;
        button2.colors = colors;
        colors = button3.colors;
        colors.normalColor = new Color(Button3Image.color.r, Button3Image.color.g, Button3Image.color.b, 1f);
        colors.disabledColor = colors.normalColor;
        button3.colors = colors;

        // An enable within 3 s of a level load, or the very first one, only styles the panel.
        // firstShown is static, so it is shared by all instances.
        if (Time.timeSinceLevelLoad < 3f || !firstShown)
        {
            firstShown = true;
            return;
        }

        GameManager.theGameManager.TogglePauseOff();
        MusicManager.theMusicManager.FadeAmbienceOut();



        // A slot three of BEER is the state GenerateShopLists leaves behind, and no slot-three
        // branch picks BEER, so all shops are rebuilt before loading.
        if (item3Type == itemTypes.BEER)
        {
            RefreshShops();
        }

        // Opening the shop ends an active paper-selling session.
        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }

        // Unity's bool conversion treats a null or destroyed object as false; in that case the
        // panel keeps its previous contents.
        if (theCurrentBuilding)
        {
            updateShopList(theCurrentBuilding);
        }
        // Records the day on which the shop was opened.
        lastDay = GameManager.theGameManager.dayCount;
        // Opens deselected; SetupSelection hides the buy and steal buttons until a slot is picked.
        currentSelection = -1;
        SetupSelection();
        isShowing = true;
        // The slide-in starts only after isShowing is already true.
        StartCoroutine("movePanels");
    }

    /// <summary>
    /// For the selected slot, sets buy-button visibility, price colour and the steal label, then
    /// the food-stamp markers and labels. SetTextForSteal, called from here, stores the slot's
    /// steal chance, so buyItem's theft odds depend on this having run since the last change of
    /// selection, inventory, perks or time.
    /// </summary>
    public void UpdatePriceTexts()
    {
        float multiplier = 1f;
        int multiplierEventType = GovEvent.instance.GetEventLevel(GovEvent.TYPE.INFLATION);
        switch (multiplierEventType)
        {
            case 0:
                multiplier = 1f;
                break;
            case 1:
                multiplier = 1.1f;
                break;
            case 2:
                multiplier = 1.2f;
                break;
            case 3:
                multiplier = 1.35f;
                break;
        }
        switch (currentSelection)
        {
            case 0:
                // Unaffordable items keep the buy button only when they are food and a stamp is
                // held; otherwise the button hides and the price turns red. With 1.50 in cash and
                // price1 at 2.40, a non-food item is hidden and shown in red.
                if (Tramp.cashAmount < price1 && currentSelection == 0)
                {

                    if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item1Type)) && InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0)
                    {
                        buyButton.SetActive(true);
                        itemPriceText.color = Color.white;
                    }
                    else
                    {
                        buyButton.SetActive(false);
                        itemPriceText.color = Color.red;
                    }
                }
                else
                {
                    buyButton.SetActive(true);
                    itemPriceText.color = Color.white;
                }
                // Besides setting the label, this stores item1StealChance for buyItem.
                stealButtonText.text = SetTextForSteal(item1Type, 1);
                break;
            case 1:
                if (Tramp.cashAmount < price2 && currentSelection == 1)
                {
                    if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item2Type)) && InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0)
                    {
                        buyButton.SetActive(true);
                        itemPriceText.color = Color.white;
                    }
                    else
                    {
                        buyButton.SetActive(false);
                        itemPriceText.color = Color.red;
                    }
                }
                else
                {
                    buyButton.SetActive(true);
                    itemPriceText.color = Color.white;
                }
                stealButtonText.text = SetTextForSteal(item2Type, 2);
                break;
            case 2:
                if (Tramp.cashAmount < price3 && currentSelection == 2)
                {
                    if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item3Type)) && InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0)
                    {
                        buyButton.SetActive(true);
                        itemPriceText.color = Color.white;
                    }
                    else
                    {
                        buyButton.SetActive(false);
                        itemPriceText.color = Color.red;
                    }
                }
                else
                {
                    buyButton.SetActive(true);
                    itemPriceText.color = Color.white;
                }
                stealButtonText.text = SetTextForSteal(item3Type, 3);
                break;
        }

        // Stamp handling runs after the cash test, so a food item with a stamp is always offered
        // for free.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.FOOD_STAMP) > 0)
        {
            // For a selected food item, the stamp marker shows, the price reads as free, the buy
            // label switches to the stamp exchange and the button is forced on.
            if (currentSelection == 0)
            {
                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item1Type)))
                {
                    foodStamp1.SetActive(true);
                    itemPriceText.text = "免费";
                    buyButtonText.text = "交换\n救济券";
                    buyButton.SetActive(true);
                }
                else
                {
                    buyButtonText.text = "购买";
                    foodStamp1.SetActive(false);
                }
            }
            if (currentSelection == 1)
            {
                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item2Type)))
                {
                    foodStamp2.SetActive(true);
                    itemPriceText.text = "免费";
                    buyButtonText.text = "交换\n救济券";
                    buyButton.SetActive(true);

                }
                else
                {
                    buyButtonText.text = "购买";
                    foodStamp2.SetActive(false);
                }
            }
            if (currentSelection == 2)
            {
                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item3Type)))
                {
                    foodStamp3.SetActive(true);
                    itemPriceText.text = "免费";
                    buyButtonText.text = "交换\n救济券";
                    buyButton.SetActive(true);
                }
                else
                {
                    buyButtonText.text = "购买";
                    foodStamp3.SetActive(false);
                }
            }
            else
            {
                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item1Type)))
                {
                    foodStamp1.SetActive(true);
                }
                else
                {
                    foodStamp1.SetActive(false);
                }

                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item2Type)))
                {
                    foodStamp2.SetActive(true);
                }
                else
                {
                    foodStamp2.SetActive(false);
                }

                if (InventoryManager.instance.IsFood(InventoryManager.instance.ConvertToInventoyItemType(item3Type)))
                {
                    foodStamp3.SetActive(true);
                }
                else
                {
                    foodStamp3.SetActive(false);
                }
            }
        }
        else
        {
            // With no stamps, the buy label is the plain purchase label and every marker is
            // hidden.
            buyButtonText.text = "购买";
            foodStamp1.SetActive(false);
            foodStamp2.SetActive(false);
            foodStamp3.SetActive(false);
        }
    }

    /// <summary>
    /// Computes the theft chance shown on the steal button for one slot (theItemNumber 1 to 3) and
    /// stores it in the matching item1StealChance to item3StealChance field, where buyItem reads
    /// it.
    /// </summary>
    string SetTextForSteal(itemTypes theType, int theItemNumber)
    {
        string re = "偷窃 30%";

        float stealPercent = UnityEngine.Random.Range(0, 10);

        // The base chance comes from InventoryManager for the item converted to ITEM_TYPES.
        float stealCalculatedPercent = InventoryManager.instance.GetItemStealChance(InventoryManager.instance.ConvertToInventoyItemType(theType));

        stealPercent = stealCalculatedPercent;

        // Each consecutive success shrinks the chance: a base of 30 after 2 successes gives 30 /
        // 1.26 ≈ 23.8, or 30 / 1.08 ≈ 27.8 with AGILE.
        if (stealAttemptCount > 0)
        {
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.AGILE))
            {
                stealPercent /= (stealAttemptCount * 0.04f) + 1f;
            }
            else
            {
                stealPercent /= (stealAttemptCount * 0.13f) + 1f;
            }
        }

        // The floor of 5 is applied before the multipliers, so with THIEF and fingerless gloves
        // the lowest value is 5 × 1.13 × 1.15 ≈ 6.50.
        if (stealPercent < 5)
        {
            stealPercent = 5;
        }

        // THIEF scales by 1.13 and the gloves by 1.15; continuing the example, 23.8 becomes about
        // 26.9, then 30.9.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.THIEF))
        {
            stealPercent *= 1.13f;
        }
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.FINGERLESS_GLOVES) > 0)
        {
            stealPercent *= 1.15f;
        }

        // EARLY_BIRD adds a flat 10 points before hour 12.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EARLY_BIRD) && TimeManager.hours < 12)
        {
            stealPercent += 10f;
        }

        // Any other item number stores nothing.
        switch (theItemNumber)
        {
            case 1:
                item1StealChance = stealPercent;
                break;
            case 2:
                item2StealChance = stealPercent;
                break;
            case 3:
                item3StealChance = stealPercent;
                break;
        }

        // The "####" format rounds to a whole number with no padding, so 30.94 shows as 31, while
        // the stored value keeps its fraction.
        re = "偷窃\n" + stealPercent.ToString("####") + "%";

        return re;
    }

    /// <summary>
    /// Runs whenever the parent is deactivated, including the hide one second after Start and the
    /// end of shopFade.
    /// </summary>
    void OnDisable()
    {
        item1Anim.enabled = false;
        item2Anim.enabled = false;
        item3Anim.enabled = false;

        GameManager.theGameManager.TogglePauseOn();
        MusicManager.theMusicManager.FadeAmbienceIn();

        // isShowing ends up false either way.
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
    }

    /// <summary>
    /// Static and false until the first OnEnable, which only styles the panel and sets it.
    /// </summary>
    static bool firstShown;
    /// <summary>
    /// Static, and assigned outside this class. It must be an element of theShops when
    /// updateShopList or RefreshSingleShop runs.
    /// </summary>
    public static Building theCurrentBuilding;
    /// <summary>
    /// Order defines the shop ids: index i here matches index i in allItem1 to allItem3.
    /// </summary>
    public List<Building> theShops = new List<Building>();

    /// <summary>
    /// Slides the panel in toward local x -220 over about 1.5 s, with t growing by deltaTime / 1.5
    /// each frame. Each frame covers a growing fraction of the remaining distance, and the last
    /// line snaps to -220 exactly.
    /// </summary>
    IEnumerator movePanels()
    {

        // Stops a slide-out started by name, so only one coroutine writes the panel's x.
        StopCoroutine("movePanelsBack");
        // TurnDayTime(false) is called when sliding in; movePanelsBack calls TurnDayTime(true).
        TimeManager.theTimeManager.TurnDayTime(false);
        float t = 0;


        while (t < 1f)
        {
            float xPos = thePanel.localPosition.x;
            xPos = Mathf.Lerp(xPos, -220f, t);
            thePanel.localPosition = new Vector3(xPos, thePanel.localPosition.y, thePanel.localPosition.z);
            t += Time.deltaTime / 1.5f;
            yield return 0;
        }

        thePanel.localPosition = new Vector3(-220, thePanel.localPosition.y, thePanel.localPosition.z);
    }

    /// <summary>
    /// Slides the panel out toward local x -520 over about 1.5 s, then snaps it there.
    /// </summary>
    IEnumerator movePanelsBack()
    {
        // Stops a slide-in still running, so the two do not alternate writes to x.
        StopCoroutine("movePanels");
        float t = 0;

        while (t < 1f)
        {
            float xPos = thePanel.localPosition.x;
            xPos = Mathf.Lerp(xPos, -520f, t);
            // Once t passes 0.125, about 0.19 s in at steady frame rates, FadeAmbienceIn and
            // TurnDayTime(true) are called on every remaining frame.
            if (t > 0.125f)
            {
                MusicManager.theMusicManager.FadeAmbienceIn();
                TimeManager.theTimeManager.TurnDayTime(true);
            }

            thePanel.localPosition = new Vector3(xPos, thePanel.localPosition.y, thePanel.localPosition.z);
            t += Time.deltaTime / 1.5f;
            yield return 0;
        }

        thePanel.localPosition = new Vector3(-520, thePanel.localPosition.y, thePanel.localPosition.z);
    }

    /// <summary>
    /// After a 0.25 s pause, fades the parent CanvasGroup to 0, waits 0.15 s, clears isShowing,
    /// disables input on the group and deactivates the parent.
    /// </summary>
    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup theGroup = transform.parent.GetComponent<CanvasGroup>();
        float step = 0;

        // Cleared here so a pending permanent-item state does not carry over into the next
        // opening's rolls.
        if (boughtPermItem == true)
        {
            boughtPermItem = false;
        }

        // Alpha moves toward 0 with step growing by deltaTime × 2 on each fixed-update wait. The
        // explicit alpha of 0 afterwards removes whatever the lerp left.
        while (step < 1f)
        {
            theGroup.alpha = Mathf.Lerp(theGroup.alpha, 0f, step);
            step += Time.deltaTime * 2f;
            yield return new WaitForFixedUpdate();
        }
        theGroup.alpha = 0;
        yield return new WaitForSeconds(0.15f);
        isShowing = false;
        // Turns off input and raycast blocking on the group before the parent is deactivated,
        // which in turn runs OnDisable.
        theGroup.interactable = false;
        theGroup.blocksRaycasts = false;
        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns a type's base price without inflation. Types without a case, LIGHTER among them,
    /// return 0.
    /// </summary>
    float getPriceForItem(itemTypes theItem)
    {
        switch (theItem)
        {
            case itemTypes.BEER:
                return beerPrice;
            case itemTypes.CIGARETTES:
                return cigPrice;
            case itemTypes.CRISPS:
                return crispsPrice;
            case itemTypes.DEODORANT:
                return deodorantPrice;
            case itemTypes.DOGFOOD:
                return dogfoodPrice;
            case itemTypes.FRUIT:
                return fruitPrice;
            case itemTypes.MEALDEAL:
                return mealdealPrice;
            case itemTypes.SANDWICH:
                return sandwichPrice;
            case itemTypes.SAUSAGEROLL:
                return sausagePrice;
            case itemTypes.GUITAR:
                return guitarPrice;
            case itemTypes.SLEEPINGBAG:
                return sleepingBagPrice;
            case itemTypes.NEWCLOTHES:
                return clothesPrice;
            case itemTypes.WRIST_WATCH:
                return wristWatchPrice;
            case itemTypes.BIGGERBAG:
                return biggerBagPrice;
            case itemTypes.BIN_LINERS:
                return trashBagPrice;
            case itemTypes.BLANKET:
                return blanketPrice;
            case itemTypes.BOOKMARK:
                return bookmarkPrice;
            case itemTypes.BREAD_LOAF:
                return breadLoafPrice;
            case itemTypes.BURGER:
                return burgerPrice;
            case itemTypes.BUSPASS:
                return busPassPrice;
            case itemTypes.CAKE:
                return cakePrice;
            case itemTypes.CHOCOLATE:
                return chocolatePrice;
            case itemTypes.COFFEE:
                return coffeePrice;
            case itemTypes.DOG_COLLAR:
                return dogCollarPrice;
            case itemTypes.ENERGY_DRINK:
                return energyDrinkPrice;
            case itemTypes.FINGERLESS_GLOVES:
                return fingerlessGlovesPrice;
            case itemTypes.FLASK:
                return flaskPrice;
            case itemTypes.FRESH_SOCKS:
                return freshSocksPrice;
            case itemTypes.GLOVES:
                return glovesPrice;
            case itemTypes.GUITARPICK:
                return guitarPickPrice;
            case itemTypes.HAT:
                return hatPrice;
            case itemTypes.HOTDOG:
                return hotdogPrice;
            case itemTypes.HOT_CHOC:
                return hotChocPrice;
            case itemTypes.LIBRARY_CARD:
                return libraryCardPrice;
            case itemTypes.LITTERPICKER:
                return litterPickerPrice;
            case itemTypes.MAGAZINE:
                return magazinePrice;
            case itemTypes.MARKER_PEN:
                return markerPenPrice;
            case itemTypes.MOBILE_PHONE:
                return mobilePrice;
            case itemTypes.NECKERCHIEF:
                return neckerchiefPrice;
            case itemTypes.NEWSHOES:
                return newShoesPrice;
            case itemTypes.NOVEL:
                return novelPrice;
            case itemTypes.PILLOW:
                return pillowPrice;
            case itemTypes.PILLS:
                return pillsPrice;
            case itemTypes.READINGGLASSES:
                return readingGlassesPrice;
            case itemTypes.SALAD:
                return saladPrice;
            case itemTypes.SANITIZER:
                return sanitizerPrice;
            case itemTypes.SCARF:
                return scarfPrice;
            case itemTypes.SCRATCHCARD:
                return scratchcardPrice;
            case itemTypes.SECURE_BAG:
                return secureBagPrice;
            case itemTypes.SHADES:
                return shadesPrice;
            case itemTypes.SNACK_BAR:
                return snackBarPrice;
            case itemTypes.SOAP:
                return soapPrice;
            case itemTypes.SPIRITS:
                return spiritsPrice;
            case itemTypes.SWEATER:
                return sweaterPrice;
            case itemTypes.TENT:
                return tentPrice;
            case itemTypes.TEXTBOOK:
                return textbookPrice;
            case itemTypes.TIE:
                return tiePrice;
            case itemTypes.TOOTHBRUSH:
                return toothbrushPrice;
            case itemTypes.UMBRELLA:
                return umbrellaPrice;
            case itemTypes.UNDERWEAR:
                return underwearPrice;
            case itemTypes.VITAMINS:
                return vitaminsPrice;
            case itemTypes.WALLET:
                return walletPrice;
            case itemTypes.WATERPROOF_TROUSERS:
                return waterproofTrousersPrice;
            case itemTypes.WET_WIPES:
                return wetWipesPrice;
            case itemTypes.WINTERCOAT:
                return winterCoatPrice;
            case itemTypes.SODA:
                return sodaPrice;
            case itemTypes.SHAWL:
                return shawlPrice;
            case itemTypes.SPARE_TOP:
                return spareTopPrice;
            case itemTypes.BANDANA:
                return bandanaPrice;
            case itemTypes.CANE:
                return canePrice;
            case itemTypes.HEADBAND:
                return headbandPrice;
            case itemTypes.MATCHES:
                return matchesPrice;
            case itemTypes.ROCK:
                return rockPrice;
            case itemTypes.PEP_DRINK:
                return pepdrinkPrice;
            case itemTypes.JUICE:
                return juicePrice;
            case itemTypes.FISH_N_CHIPS:
                return fishnchipsPrice;
            case itemTypes.SANITARIES:
                return sanitariesPrice;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Static handle assigned in Start; it refers to the most recently started instance.
    /// </summary>
    public static BuildingMenu instance;

    /// <summary>
    /// Icons assigned on the component; setTexts picks one per slot by item type.
    /// </summary>
    public Sprite sandwichSprite, sausageSprite, fruitSprite, crispsSprite, dogfoodSprite,
    beerSprite, mealdealSprite, deoderantSprite, cigarettesSprite,
    newclothesSprite, sleepingbagSprite, guitarSprite, coffeeSprite,
    chocolateSprite, hotdogSprite, scratchcardSprite, newShoesSprite,
    winterCoatSprite, sanitizerSprite, hatSprite, glovesSprite, pillsSprite,
    biggerBagSprite, tieSprite, textbookSprite, readingGlassesSprite,
    guitarPickSprite, busPassSprite, cupSprite, soapSprite, tentSprite,
    scarfSprite, vitaminsSprite, blanketSprite, burgerSprite, novelSprite,
    litterPickerSprite, hotChocolateSprite, toothbrushSprite, pillowSprite, mobileSprite,
    cakeSprite, secureBagSprite, libraryCardSprite, libraryBookSprite, BookmarkSprite, fingerlessGlovesSprite,
     freshSocksSprite, dogCollarSprite, foodStampSprite, energyDrinkSprite, saladSprite, shadesSprite,
    spiritsprite, sweaterSprite, breadloafSprite, umbrellaSprite, flaskSprite, underwearSprite,
    markerPenSprite, wetWipesSprite, trashBagsSprite,   neckerchiefSprite, walletSprite, waterproofTrousersSprite, wristWatchSprite, magazineSprite, snackBarSprite, lighterSprite, sodaSprite,
    shawlSprite, caneSprite, spareTopSprite, bandanaSprite, headbandSprite, matchesSprite, rockSprite, pepdrinkSprite, juiceSprite, fishnchipsSprite, sanitariesSprite;
}

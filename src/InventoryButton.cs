/*
 * Drives one item button in the inventory menu. setupPerks refreshes the button's sprite, count
 * label and fallback description. Pointer enter and exit show or hide the shared ItemDescription
 * panel, and Click applies the item's effect. The button reads counts from
 * InventoryManager.instance and changes state on Tramp.theTramp, GameManager.theGameManager and
 * PauseMenu.instance, so those singletons must exist before these methods run. While PauseMenu is
 * choosing a quick item, hover text is left alone, and a click puts the item in a pocket slot
 * instead of using it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Shared description label. It may be left unassigned, so every write to it is guarded by a
    /// null check.
    /// </summary>
    public Text descriptionText;

    /// <summary>
    /// Child label that shows the stack count for papers and trash and is cleared for every other
    /// item.
    /// </summary>
    public Text questionMarkText;

    public Image buttonImage;

    public Sprite lockedImage;

    /// <summary>
    /// Only the first sprite is used, and only when the array is not empty.
    /// </summary>
    public Sprite[] unlockedImages;

    /// <summary>
    /// Fallback hover text. setupPerks fills it for four item types only; for any other item it
    /// keeps its Inspector value.
    /// </summary>
    public string theDescriptionText;

    /// <summary>
    /// Gates hover and exit handling. It is false until setupPerks runs, so a button that was never
    /// set up ignores the pointer.
    /// </summary>
    private bool unlocked;

    /// <summary>
    /// Item this button stands for; every switch below branches on it.
    /// </summary>
    public ITEM_TYPES theItem;

    /// <summary>
    /// Caches the Image on this object and the first Text found by GetComponentInChildren, which
    /// also searches this object itself.
    /// </summary>
    private void Awake()
    {
        buttonImage = GetComponent<Image>();
        questionMarkText = GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Refreshes the button for its item. Call it after theItem is set and after
    /// InventoryManager.instance exists, because the trash text reads GetScrapMax and the labels
    /// read item counts.
    /// </summary>
    public virtual void setupPerks()
    {
        // Repeats Awake's lookups so the method still works if it is called before Awake has run.
        if (!buttonImage)
        {
            buttonImage = GetComponent<Image>();
        }

        if (!questionMarkText)
        {
            questionMarkText = GetComponentInChildren<Text>();
        }

        switch (theItem)
        {
            case ITEM_TYPES.PAPERS:
                theDescriptionText = "开始卖报纸";
                break;
            case ITEM_TYPES.GUITAR:
                theDescriptionText = "开始街头卖艺";
                break;
            case ITEM_TYPES.SLEEPINGBAG:
                theDescriptionText = "露宿街头损失的幸福值减少 + 夜晚安全性增加";
                break;
            case ITEM_TYPES.TRASH:
                // The scrap cap is baked into the string when setupPerks runs, so the text keeps
                // the old cap until the next call.
                theDescriptionText = "废品。去废品回收站换钱。携带不能超过" + InventoryManager.instance.GetScrapMax();
                break;
        }

        unlocked = true;

        if (unlockedImages.Length > 0)
        {
            buttonImage.sprite = unlockedImages[0];
        }

        if (!unlocked)
        {
            buttonImage.enabled = false;
            GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonImage.enabled = true;
            GetComponent<Button>().interactable = true;
            // The label is cleared first so that only papers and trash show a count; holding 3
            // papers makes the label read 3.
            questionMarkText.text = string.Empty;
            if (theItem == ITEM_TYPES.PAPERS)
            {
                questionMarkText.text = InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS).ToString();
            }

            if (theItem == ITEM_TYPES.TRASH)
            {
                questionMarkText.text = InventoryManager.instance.GetItemCount(ITEM_TYPES.TRASH).ToString();
            }

            // The hover prompt is restored unless a quick-item selection is in progress, which
            // keeps its own text.
            if (descriptionText && !PauseMenu.instance.isSelectingQuickItem)
            {
                descriptionText.text = "移至物品上方可查看详情";
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        changeText();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseExited();
    }

    /// <summary>
    /// Chooses the hover text. SetupDescriptionForItem runs first for its side effect of filling
    /// the stat panel, so it runs even when the count is zero. The plain theDescriptionText is
    /// shown only when the item has no stat layout (the call returns false) and at least one is
    /// held. Otherwise, for example food with a layout or a zero count, the label shows a select
    /// prompt if the inventory has any entry, or stays empty.
    /// </summary>
    public void changeText()
    {
        if (unlocked && descriptionText && !PauseMenu.instance.isSelectingQuickItem)
        {
            if (!ItemDescription.instance.SetupDescriptionForItem(theItem) && InventoryManager.instance.GetItemCount(theItem) > 0)
            {
                descriptionText.text = theDescriptionText;
            }
            else
            {
                if (InventoryManager.instance.theInventory.Count > 0)
                {
                    descriptionText.text = "选择一件物品";
                }
                else
                {
                    descriptionText.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Hides the stat panel and restores the hover prompt; this is skipped until setupPerks has set
    /// unlocked.
    /// </summary>
    public void mouseExited()
    {
        if (unlocked)
        {
            ItemDescription.instance.Hide();
            if (descriptionText)
            {
                descriptionText.text = "移至物品上方可查看详情";
            }
        }
    }
    
    /// <summary>
    /// Uses the item. A showing popup blocks every click. In quick-item mode the item is stored in
    /// PocketManager's selected slot and the menu closes without using the item. Most consumables
    /// are handed to InventoryManager.ConsumeItem, and the remaining items are handled inline
    /// below.
    /// </summary>
    public virtual void Click()
    {
        if (Popup.isShowing)
        {
            return;
        }

        if (PauseMenu.instance.isSelectingQuickItem)
        {
            PocketManager.instance.SetItemSlot(PocketManager.instance.currentlySelectedSlot, theItem);
            PauseMenu.instance.leaveButton();
            return;
        }

        float multiplier = 1f;
        // Clearing the label first lets a branch below write a failure message that then stays
        // visible.
        if (descriptionText)
        {
            descriptionText.text = string.Empty;
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.RATIONER))
        {
            multiplier = GameManager.rationerHungerMultiplier;
        }

        switch (theItem)
        {
            case ITEM_TYPES.BEER:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.BEER);
                break;
            case ITEM_TYPES.PAPERS:
                MusicManager.theMusicManager.Click();
                startSellingPapers();
                break;
            case ITEM_TYPES.DRUGS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.DRUGS);
                break;
            case ITEM_TYPES.CIGARETTES:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.CIGARETTES);
                break;
            case ITEM_TYPES.CRISPS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.CRISPS);
                break;
            // Lighter and matches set different fire flags on the tramp. The menu then closes so
            // the player can pick a bin in the world.
            case ITEM_TYPES.LIGHTER:
                MusicManager.theMusicManager.Click();
                Tramp.theTramp.isSettingFire = true;
                PauseMenu.instance.leaveButton();
                GameManager.theGameManager.WarningTextSaySomething("选择一个垃圾桶点火……");
                break;
            case ITEM_TYPES.MATCHES:
                MusicManager.theMusicManager.Click();
                Tramp.theTramp.isSettingFireFast = true;
                PauseMenu.instance.leaveButton();
                GameManager.theGameManager.WarningTextSaySomething("选择一个垃圾桶点火……");
                break;
            // Sets the fast break-in flag and closes the menu so a car can be picked.
            case ITEM_TYPES.ROCK:
                MusicManager.theMusicManager.Click();
                Tramp.theTramp.isBreakingInFast = true;
                PauseMenu.instance.leaveButton();
                GameManager.theGameManager.WarningTextSaySomething("选择一辆车闯入……");
                break;
            // Crafts one begging sign from SIGN_SCRAP_REQUIREMENT trash. With less trash, nothing
            // is removed and a message is shown. Click plays in both cases, so a successful craft
            // plays BigClick and then Click.
            case ITEM_TYPES.MARKER_PEN:
                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TRASH) >= InventoryManager.SIGN_SCRAP_REQUIREMENT)
                {
                    MusicManager.theMusicManager.BigClick();
                    InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.TRASH, InventoryManager.SIGN_SCRAP_REQUIREMENT);
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEGGING_SIGN, 1);
                }
                else if (descriptionText)
                {
                    descriptionText.text = "没有足够的废品来制作标牌";
                }
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.RESIDENCY_CARD:
                // The menu closes before GPSManager is asked to find the shelter.
                PauseMenu.instance.leaveButton();
                GPSManager.instance.FindResidencyShelter();
                MusicManager.theMusicManager.Click();
                break;
            case ITEM_TYPES.GUITAR:
                MusicManager.theMusicManager.Click();
                startBusking();
                break;
            case ITEM_TYPES.LIBRARY_BOOK:
                // Without a LibraryMenu instance, only the book sound plays.
                if (LibraryMenu.instance)
                {
                    // An effect is created when no effect is set or the current book is unused.
                    // The used flag is set before the effect is created and the popup is shown.
                    if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.NONE || !GameManager.theGameManager.currentLibraryBookUsed)
                    {
                        GameManager.theGameManager.currentLibraryBookUsed = true;
                        LibraryMenu.instance.CreateLibraryBookEffect();
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                    }
                    else if (descriptionText)
                    {
                        descriptionText.text = "已经阅读过这本书了";
                    }
                }
                MusicManager.theMusicManager.BookSFX();
                break;
            case ITEM_TYPES.DEODORANT:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.DEODORANT);
                break;
            case ITEM_TYPES.SPIRITS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SPIRITS);
                break;
            case ITEM_TYPES.SODA:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SODA);
                break;
            case ITEM_TYPES.JUICE:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.JUICE);
                break;
            case ITEM_TYPES.FISH_N_CHIPS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.FISH_N_CHIPS);
                break;
            case ITEM_TYPES.PEP_DRINK:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.PEP_DRINK);
                break;
            case ITEM_TYPES.DOGFOOD:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.DOGFOOD);
                break;
            case ITEM_TYPES.FRUIT:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.FRUIT);
                break;
            case ITEM_TYPES.SANITARIES:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SANITARIES);
                break;
            case ITEM_TYPES.MEALDEAL:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.MEALDEAL);
                break;
            case ITEM_TYPES.SANDWICH:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SANDWICH);
                break;
            case ITEM_TYPES.SAUSAGEROLL:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SAUSAGEROLL);
                break;
            case ITEM_TYPES.COFFEE:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.COFFEE);
                break;
            case ITEM_TYPES.ENERGY_DRINK:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.ENERGY_DRINK);
                break;
            case ITEM_TYPES.BREAD_LOAF:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.BREAD_LOAF);
                break;
            case ITEM_TYPES.SALAD:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SALAD);
                break;
            // Turns one cup into one trash, but only if the scrap cap has room for one more.
            // Otherwise a negative click plays and the method returns early.
            case ITEM_TYPES.CUP:
                if (!InventoryManager.instance.CanAddScrap(1))
                {
                    MusicManager.theMusicManager.NegClick();
                    return;
                }
                MusicManager.theMusicManager.Click();
                InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.CUP, 1);
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, 1);
                break;
            case ITEM_TYPES.CHOCOLATE:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.CHOCOLATE);
                break;
            case ITEM_TYPES.WET_WIPES:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.WET_WIPES);
                break;
            // Drinks the flask's contents instead of using up a stack item. It applies the effect
            // for the current fill and then empties the flask. An empty flask does nothing and
            // plays no sound.
            case ITEM_TYPES.FLASK:
                if (InventoryManager.instance.currentFlaskFill != FLASK_FILLS.NOTHING)
                {
                    MusicManager.theMusicManager.Drink();
                    // DOPAMINE_DISORDER adds 5 happiness to beer. The spirits branch resets this
                    // bonus and uses its own.
                    int bonus = 0;
                    if (MaladyManager.instance.HasMalady(MaladyTypes.DOPAMINE_DISORDER))
                    {
                        bonus = 5;
                    }
                    switch (InventoryManager.instance.currentFlaskFill)
                    {
                        case FLASK_FILLS.BEER:
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                            {
                                Tramp.theTramp.changeHappiness(InventoryManager.BEER_HAPPINESS_TOLERANCE + bonus, false);
                            }
                            else
                            {
                                Tramp.theTramp.changeHappiness(InventoryManager.BEER_HAPPINESS + bonus, false);
                            }

                            // Liver damage removes half of the remaining hunger, truncated toward
                            // zero: hunger 7 gives changeHunger(-3).
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                            {
                                Tramp.theTramp.changeHunger((int)(-(Tramp.theTramp.hunger / 2f)));
                            }
                            Tramp.theTramp.hasDrunkToday = true;
                            Tramp.theTramp.daysWithoutDrinking = 0;
                            SaturationController.instance.DoDrunk();
                            // Each beer adds 1 to beerUseCount. From the third use, a
                            // Random.Range(0, 12) roll (0 to 11) below 2 plus the count raises
                            // addiction and resets the count, unless happiness is 97 or more. With
                            // the count at 3 the chance is 5 in 12.
                            GameManager.theGameManager.beerUseCount++;
                            if (GameManager.theGameManager.beerUseCount > 2 && Random.Range(0, 12) < 2 + GameManager.theGameManager.beerUseCount && Tramp.theTramp.happiness < 97f)
                            {
                                MaladyManager.instance.IncreaseAlcAddiction();
                                GameManager.theGameManager.beerUseCount = 0;
                            }
                            break;
                        case FLASK_FILLS.SPIRITS:
                            bonus = 0;
                            // NEED_TO_FORGET gives spirits a bonus of 4 instead of the dopamine
                            // bonus.
                            if (MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET))
                            {
                                bonus = 4;
                            }
                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
                            {
                                Tramp.theTramp.changeHappiness(InventoryManager.SPIRITS_HAPPINESS_TOLERANCE + bonus, false);
                            }
                            else
                            {
                                Tramp.theTramp.changeHappiness(InventoryManager.SPIRITS_HAPPINESS + bonus, false);
                            }

                            if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE) && Tramp.theTramp.hunger > 0f)
                            {
                                Tramp.theTramp.changeHunger((int)(-(Tramp.theTramp.hunger / 2f)));
                            }
                            Tramp.theTramp.hasDrunkToday = true;
                            Tramp.theTramp.daysWithoutDrinking = 0; 
                            SaturationController.instance.DoDrunk();
                            // Spirits add 2 to the count. One flask from zero reaches 2 and cannot
                            // trigger; a second reaches 4, which gives a roll below 6, a 6 in 12
                            // chance.
                            GameManager.theGameManager.beerUseCount += 2;
                            if (GameManager.theGameManager.beerUseCount > 2 && Random.Range(0, 12) < 2 + GameManager.theGameManager.beerUseCount && Tramp.theTramp.happiness < 97f)
                            {
                                GameManager.theGameManager.beerUseCount = 0;
                                MaladyManager.instance.IncreaseAlcAddiction();
                            }
                            break;
                        case FLASK_FILLS.SODA:
                            Tramp.theTramp.changeHappiness(InventoryManager.SODA_HAPPINESS, false);
                            Tramp.theTramp.changeHunger(InventoryManager.SODA_HUNGER);
                            break;
                        case FLASK_FILLS.JUICE:
                            Tramp.theTramp.changeHappiness(InventoryManager.instance.GetItemHappinessRestoreAmount(ITEM_TYPES.JUICE), false);
                            break;
                        case FLASK_FILLS.COFFEE:
                            // Coffee and energy drink set the same 0.4 walk speed buff; energy
                            // drink also adds two energy days.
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
                            Tramp.theTramp.changeHappiness(InventoryManager.HOT_CHOC_HAPPINESS, false);
                            break;
                    }
                    // The flask is emptied after any fill, including fills that no case matches.
                    InventoryManager.instance.currentFlaskFill = FLASK_FILLS.NOTHING;
                }
                break;
            case ITEM_TYPES.BURGER:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.BURGER);
                break;
            case ITEM_TYPES.HOTDOG:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.HOTDOG);
                break;
            case ITEM_TYPES.SNACK_BAR:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SNACK_BAR);
                break;
            case ITEM_TYPES.MAGAZINE:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.MAGAZINE);
                break;
            case ITEM_TYPES.PILLS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.PILLS);
                break;
            case ITEM_TYPES.VITAMINS:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.VITAMINS);
                break;
            case ITEM_TYPES.SANITIZER:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SANITIZER);
                break;
            case ITEM_TYPES.HOT_CHOC:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.HOT_CHOC);
                break;
            case ITEM_TYPES.CAKE:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.CAKE);
                break;
            case ITEM_TYPES.MOBILE_PHONE:
                // Ignored while the park map is showing; the method returns before any sound
                // plays.
                if (ParkMapManager.isShowing)
                {
                    return;
                }
                MusicManager.theMusicManager.Click();
                PauseMenu.instance.OpenMobile();
                break;
            case ITEM_TYPES.SCRATCHCARD:
                InventoryManager.instance.ConsumeItem(ITEM_TYPES.SCRATCHCARD);
                break;
            case ITEM_TYPES.TEXTBOOK:
                // Studying is allowed once a day and only before hour 19. It skips time forward 2
                // hours, or 1 hour the first time with the STUDENT perk, because shortStudyUsed is
                // then set. At hour 14.5, WaitToHour gets 16.
                if (TimeManager.hours < 19f && !GameManager.theGameManager.usedTextbookToday)
                {
                    GameManager.theGameManager.usedTextbookToday = true;
                    int hoursAdvance = 2;
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT) && !GameManager.theGameManager.shortStudyUsed)
                    {
                        GameManager.theGameManager.shortStudyUsed = true;
                        hoursAdvance = 1;
                    }
                    if (PauseMenu.isShowing)
                    {
                        PauseMenu.instance.leaveButton();
                    }
                    TimeManager.theTimeManager.WaitToHour((int)TimeManager.hours + hoursAdvance);
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STUDY, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                    MusicManager.theMusicManager.Click();
                }
                else if (PauseMenu.isShowing && descriptionText)
                {
                    descriptionText.text = "现在过于疲惫，无法学习。";
                }
                else
                {
                    Tramp.theTramp.saySomething("太累了，现在做不到……");
                }
                break;
            case ITEM_TYPES.NOVEL:
                // Reading is allowed once a day before hour 20. It gives 1 to 3 happiness (the int
                // upper bound of Random.Range is exclusive) and 3 or 4 study with BOOKWORM,
                // otherwise 2.
                if (TimeManager.hours < 20f && !GameManager.theGameManager.usedNovelToday)
                {
                    GameManager.theGameManager.usedNovelToday = true;
                    Tramp.theTramp.changeHappiness(Random.Range(1, 4), false);
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BOOKWORM))
                    {
                        Tramp.theTramp.changeStudy(Random.Range(3, 5));
                    }
                    else
                    {
                        Tramp.theTramp.changeStudy(2);
                    }

                    if (PauseMenu.isShowing)
                    {
                        PauseMenu.instance.leaveButton();
                    }
                    MusicManager.theMusicManager.Click();
                }
                else if (descriptionText && PauseMenu.isShowing)
                {
                    descriptionText.text = "现在过于疲惫，无法阅读。";
                }
                else
                {
                    Tramp.theTramp.saySomething("太累了，现在做不到……");
                }
                break;
        }
    }

    /// <summary>
    /// Closes the pause menu before the tramp starts busking.
    /// </summary>
    public void startBusking()
    {
        PauseMenu.instance.leaveButton();
        Tramp.theTramp.startBusking();
    }

    /// <summary>
    /// Closes the pause menu before the tramp starts selling papers.
    /// </summary>
    public void startSellingPapers()
    {
        PauseMenu.instance.leaveButton();
        Tramp.theTramp.startSellingPapers();
    }
}

/*
 * Runs a Unity library screen where the player can spend in-game hours studying, get a library
 * card, and borrow or return one book that grants a random effect for a limited time. OnEnable
 * slides the panel in and calls SetCanUse, which rebuilds the buttons, their labels and the
 * librarian's line from the clock, hygiene, drunkenness, card and book counts and any overdue
 * fine. buy and RentBook check the same conditions, act, then call SetCanUse again to refresh the
 * screen. DoRentalChecks advances the book and fine counters once per call. leaveButton starts
 * movePanelsBack and shopFade, and shopFade ends by deactivating the parent object, which triggers
 * OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LibraryMenu : MonoBehaviour
{
    public Color nightColour;
    public Color dayColour;
    /// <summary>
    /// Compared against TimeManager.hours, so 15 closes the library at 15:00, and the closed
    /// message prints CLOSED_HOUR - 12, which is 3, as "3PM".
    /// </summary>
    public static int CLOSED_HOUR = 15;
    public static int MAX_BOOK_DAYS = 2;
    public BuildingTextScript theBuildingSpeech;

    public static LibraryMenu instance;
    public static bool isShowing;

    public RectTransform thePanel;

    public BOOK_EFFECTS currentBookEffect;
    public Image theBackgroundRenderer;
    public GameObject theLibrarian;
    public GameObject theSpeechBubbleObject;

    /// <summary>
    /// Static, so it survives scene objects being recreated; the first OnEnable, or any OnEnable
    /// within 3 seconds of level load, only sets it and skips the screen setup.
    /// </summary>
    static bool firstShown;
    public float currentRentalFine;
    public GameObject theRentButton;
    public GameObject theRestButton;
    public Text theText;
    public Text timeText;
    public GameObject theLeaveButton;
    public StudyBar theStudyBar;

    public Text rentBookText;

    /// <summary>
    /// Set in Awake to a mid grey; restored on rentBookText whenever the red "can't do this" tint
    /// no longer applies.
    /// </summary>
    Color origTextColour;
    /// <summary>
    /// Hygiene below 30 blocks studying in both buy and SetCanUse.
    /// </summary>
    const int HygieneRequirement = 30;

    private void Awake()
    {
        // buy and RentBook reach this object through instance, so it must be assigned before any
        // button is pressed.
        instance = this;
        origTextColour = new Color(0.6f, 0.6f, 0.6f, 1);
    }

    public void UpdateSpeech()
    {
        // Deactivating and then reactivating the parent makes Unity run its OnDisable and OnEnable
        // callbacks again, which refreshes the building speech.
        theBuildingSpeech.transform.parent.gameObject.SetActive(false);
        theBuildingSpeech.transform.parent.gameObject.SetActive(true);
    }

    public void buy()
    {
        MusicManager.theMusicManager.Click();
        // Refreshes the buttons first, so the screen is up to date even when one of the guards
        // below returns early.
        instance.SetCanUse();

        if (Tramp.theTramp.isInLibrary)
            return;

        // The first visit each day is free; a second visit on the same day needs a library card.
        if (GameManager.theGameManager.usedLibraryToday)
        {
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) < 1)
            {
                return;
            }
        }

        if (TimeManager.hours >= CLOSED_HOUR)
            return;

        if (Tramp.theTramp.hygiene < HygieneRequirement)
            return;

        if (rentalFineActive)
            return;

        // Reached only after every guard passes, so a refused attempt does not use up the day's
        // free visit.
        GameManager.theGameManager.usedLibraryToday = true;

        Tramp.theTramp.isInLibrary = true;
        theRestButton.SetActive(false);
        theLeaveButton.SetActive(false);

        // Hours to study: base 2, a one-time 1 with STUDENT, +1 for ADHD, +1 for HYPER_FOCUS, -1
        // for FOCUSED when happiness is above 90, and never below 1. For example STUDENT first use
        // 1, plus ADHD gives 2, minus FOCUSED gives 1.
        int studyTime = 2;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT))
        {
            if (GameManager.theGameManager.shortStudyUsed == false)
            {
                GameManager.theGameManager.shortStudyUsed = true;
                studyTime = 1;
            }
        }

        if (MaladyManager.instance.HasMalady(MaladyTypes.ADHD))
            studyTime += 1;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HYPER_FOCUS))
            studyTime += 1;

        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.FOCUSED))
        {
            if (Tramp.theTramp.happiness > 90)
                studyTime -= 1;
        }

        if (studyTime < 1)
            studyTime = 1;
        // The target is the truncated hour plus studyTime; at hour 13.5 with studyTime 2 the wait
        // runs to 15, which is closing time.
        TimeManager.theTimeManager.WaitToHour((int)TimeManager.hours + studyTime);

        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.STUDY, string.Empty, null);

        // Caps study at 100 before the bar is rescaled, so the bar never overflows.
        if (Tramp.theTramp.study > 100)
        {
            Tramp.theTramp.study = 100;
        }
        StudyBar.theBar.SetScale();
    }

    /// <summary>
    /// Recomputes the whole screen each call, and order matters: later blocks overwrite text,
    /// colour and button state set by earlier ones, and the closing-time block near the end wins
    /// over everything.
    /// </summary>
    public void SetCanUse()
    {
        bool homelessMale = false;

        if (Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
        {
            homelessMale = true;
        }

        // The study button stays on only if it is before closing, hygiene is at least 30, the
        // building is not turning people away, no fine is due, and the player is sober or has
        // MASKING_MASTER.
        if (TimeManager.hours >= CLOSED_HOUR || Tramp.theTramp.hygiene < HygieneRequirement || homelessMale || rentalFineActive ||
            (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER)))
        {
            theRestButton.SetActive(false);
        }
        else
        {
            theRestButton.SetActive(true);
        }

        theBackgroundRenderer.color = this.dayColour;
        theLibrarian.SetActive(true);
        theSpeechBubbleObject.SetActive(true);

        // Only one message is shown; the chain checks closed, turned away, card needed, drunk, low
        // hygiene, fine due, then the default invitation, in that order.
        if (TimeManager.hours >= CLOSED_HOUR)
        {
            theText.text = "抱歉，我们后来关门了。" + (CLOSED_HOUR - 12) + "PM...";

            theBackgroundRenderer.color = this.nightColour;
            theLibrarian.SetActive(false);
            theSpeechBubbleObject.SetActive(false);
        }
        else if (Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
        {
            theText.text = "现在不允许流浪人员进入。";
            theRestButton.SetActive(false);

        }
        else if (GameManager.theGameManager.usedLibraryToday &&
                 InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) < 1)
        {
            theRestButton.SetActive(false);
            theText.text = "抱歉，如果你还想在这儿待，得办张借书证……";
        }
        else if (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))
        {
            theText.text = "喝醉酒的时候无法学习";
        }
        else if (Tramp.theTramp.hygiene < HygieneRequirement)
        {
            theText.text = "你的清洁值过低，无法进入……";

        }
        else if (rentalFineActive)
        {
            theText.text = "你得支付延迟还书的罚款……";

        }
        else
        {
            theText.text = "进入收容所学习\n\n需要良好的清洁值";
        }

        // Applies only while the study button is still active, so a refusal message set above is
        // never replaced by the depression message.
        if (MaladyManager.instance.HasMalady(MaladyTypes.DEPRESSION))
        {
            if (Tramp.theTramp.happiness <= 40 && theRestButton.activeInHierarchy)
            {
                theText.text = "你现在没有学习的意愿。";
                theRestButton.SetActive(false);
            }
        }

        // With a card and before closing, the label reads "borrow", becomes "return" while a book
        // is held, and becomes "pay fine" with the amount while a fine is due; it turns red when
        // cash is below the fine.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) > 0)
        {
            if (TimeManager.hours >= CLOSED_HOUR)
            {
                theRentButton.SetActive(false);
            }
            else
            {
                theRentButton.SetActive(true);
                if (GameManager.theGameManager.daysSinceLastRental == 0)
                {
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) <= 0)
                    {
                        rentBookText.text = "借书";
                    }
                }
                else
                {
                    rentBookText.text = "借书";
                }

                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
                {
                    rentBookText.text = "还书";
                }

                if (rentalFineActive)
                {
                    theRentButton.SetActive(true);


                    rentBookText.text = "支付罚款 -" + currentRentalFine.ToString("F2");


                    if (Tramp.cashAmount >= currentRentalFine)
                    {
                        rentBookText.color = origTextColour;

                    }
                    else
                    {
                        rentBookText.color = Color.red;
                    }
                }
            }
        }
        else
        {
            // Without a card the button offers one; red when there is no residency and no book,
            // matching the case where RentBook refuses.
            theRentButton.SetActive(true);
            rentBookText.text = "借书证";


            if (GameManager.theGameManager.hasResidency == false && InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) <= 0)
            {
                rentBookText.color = Color.red;
            }
            else
            {
                rentBookText.color = origTextColour;
            }
        }

        // A held book always shows the return button, even without a card.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
        {
            rentBookText.text = "还书";
            theRentButton.SetActive(true);
        }

        // Repeats the fine label outside the card branch, so a due fine overrides the label in
        // both branches.
        if (rentalFineActive && currentRentalFine > 0)
        {
            theRentButton.SetActive(true);
            rentBookText.text = "支付罚款 -" + currentRentalFine.ToString("F2");

            if (Tramp.cashAmount >= currentRentalFine)
            {
                rentBookText.color = origTextColour;

            }
            else
            {
                rentBookText.color = Color.red;
            }
        }

        // Checked again last so that, after closing, both action buttons are hidden whatever the
        // blocks above set.
        if (TimeManager.hours >= CLOSED_HOUR)
        {
            theText.text = "抱歉，我们后来关门了。" + (CLOSED_HOUR - 12) + "PM...";

            theBackgroundRenderer.color = this.nightColour;
            theLibrarian.SetActive(false);
            theRentButton.SetActive(false);
            theRestButton.SetActive(false);
            theSpeechBubbleObject.SetActive(false);
        }
        else if (Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
        {
            theText.text = "抱歉，上头要求不能让太多你这样的人进来……";
            theRestButton.SetActive(false);

        }

        // Shows 1H only while the one-time STUDENT short session is unused; the other modifiers
        // from buy are not reflected here.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STUDENT) && GameManager.theGameManager.shortStudyUsed == false)
        {
            timeText.text = "1H";
        }
        else
        {
            timeText.text = "2H";

        }
    }

    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();

        // Leaving is ignored while a study session is running or a popup is open.
        if ((Tramp.theTramp.isInLibrary) || Popup.isShowing)
        {
            return;
        }
        MusicManager.theMusicManager.FadeAmbienceIn();
        // Stops a slide-in still in progress, so the in and out animations do not move the panel
        // at the same time.
        this.StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);
        // Started by name so that the StopCoroutine calls by name inside movePanels and
        // movePanelsBack can stop them.
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // Lets the object be enabled once at load without pausing changes, music fades or the
        // panel sliding in.
        if (Time.timeSinceLevelLoad < 3 || !firstShown)
        {
            firstShown = true;
            return;
        }

        MusicManager.theMusicManager.FadeAmbienceOut();
        GameManager.theGameManager.TogglePauseOff();
        this.SetCanUse();
        theStudyBar.SetScale();
        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }
        isShowing = true;
        this.StopAllCoroutines();
        StartCoroutine("movePanels");
        
    }
    /// <summary>
    /// Set by DoRentalChecks and cleared by paying in RentBook; not written to PlayerPrefs here.
    /// </summary>
    bool rentalFineActive = false;
    public float price = 5;
    /// <summary>
    /// Added to the fine once per DoRentalChecks call while a fine is due, up to a cap of 15.
    /// </summary>
    float rentalFineAdder = .99f;
    /// <summary>
    /// Book effect: ActivateBookEffect sets the day counter to 0, the first call makes it 1, and
    /// the second makes it 2, which is above 1, so the effect ends and NONE is saved. Scrap master
    /// is switched off as it ends.
    /// </summary>
    public void DoRentalChecks()
    {
        if (currentBookEffect != BOOK_EFFECTS.NONE)
        {
            GameManager.theGameManager.currentLibraryBookDays += 1;
        }

        if (GameManager.theGameManager.currentLibraryBookDays > 1)
        {
            if (currentBookEffect == BOOK_EFFECTS.SCRAP_MASTER)
            {
                GameManager.theGameManager.DeactivateScrapMaster();
            }
            currentBookEffect = BOOK_EFFECTS.NONE;
            PlayerPrefs.SetInt("currentBookEffect", (int)currentBookEffect);
        }

        // The overdue counter runs only while a book is held; borrowing resets it to 0, so the
        // fine starts on the second call after borrowing.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
        {
            GameManager.theGameManager.daysSinceLastRental += 1;
        }

        if (GameManager.theGameManager.daysSinceLastRental > 1 &&
            InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
        {
            rentalFineActive = true;
        }
        else
        {
            rentalFineActive = false;
        }

        // The fine grows 0.99, 1.98, 2.97 and so on; 0.99 times 16 is 15.84, so the 16th call caps
        // it at 15. It is reset only when paid.
        if (rentalFineActive)
        {

            currentRentalFine += rentalFineAdder;

            if (currentRentalFine > 15)
                currentRentalFine = 15;

        }
    }

    public void RentBook()
    {
        bool showBookIsRented = false;
        bool showBookRented = false;

        // Refuses when there is no residency, no card, no book and no fine, and explains the
        // residency rule with GameManager.RESIDENCY_DAYS_REQUIRED.
        if (GameManager.theGameManager.hasResidency == false && InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) < 1 && rentalFineActive == false && InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) < 1)
        {
            theText.text = "你要有常住地址才能办理借书证" + "\n" + "\n" + "待在同一间收容所" + GameManager.RESIDENCY_DAYS_REQUIRED + "天可获得居留身份";
            return;
        }

        // A due fine takes priority: the press either pays it in full or plays the negative click,
        // and nothing else happens.
        if (rentalFineActive)
        {
            if (Tramp.cashAmount >= currentRentalFine)
            {

                // giveCash with a negative amount deducts the fine; the game is saved right away
                // so the payment persists.
                Tramp.theTramp.giveCash(-currentRentalFine);
                currentRentalFine = 0;


                rentalFineActive = false;
                GameManager.theGameManager.saveGame();
                this.SetCanUse();
            }
            else
            {
                MusicManager.theMusicManager.NegClick();
            }
            return;
        }


        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) > 0 || InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
        {

            // A book borrowed today (daysSinceLastRental still 0) cannot be returned the same day.
            if (GameManager.theGameManager.daysSinceLastRental < 1 && InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
            {
                showBookIsRented = true;
            }
            else
            {
                // Returning removes the book but leaves currentBookEffect alone; the effect runs
                // out through DoRentalChecks.
                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
                {
                    InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.LIBRARY_BOOK, 1);
                    GameManager.theGameManager.currentLibraryBookUsed = false;
                    GameManager.theGameManager.saveGame();
                }
                else
                {

                    // A new book cannot be borrowed while the previous book's effect is still
                    // active, even after it has been returned.
                    if (currentBookEffect != BOOK_EFFECTS.NONE)
                    {
                        showBookIsRented = true;
                    }
                    else
                    {
                        // When instance is this object, currentBookEffect is NONE here, so a new
                        // effect is rolled and shown on every borrow.
                        if (instance.currentBookEffect == BOOK_EFFECTS.NONE || GameManager.theGameManager.currentLibraryBookUsed == false)
                        {
                            GameManager.theGameManager.currentLibraryBookUsed = true;
                            instance.CreateLibraryBookEffect();

                            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT, string.Empty, null);
                        }

                        // Resets both counters so the overdue countdown in DoRentalChecks starts
                        // fresh.
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIBRARY_BOOK, 1);
                        GameManager.theGameManager.bookRentalDays = 0;
                        GameManager.theGameManager.daysSinceLastRental = 0;
                    }

                }
                showBookRented = true;
            }
        }
        else
        {
            // With neither card nor book, a card is issued only with residency; the case without
            // residency already returned at the top.
            if (GameManager.theGameManager.hasResidency && InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_CARD) < 1)
            {
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.LIBRARY_CARD, 1);
            }
        }

        // Saves and refreshes before writing the outcome message, because SetCanUse overwrites
        // theText.
        GameManager.theGameManager.saveGame();
        this.SetCanUse();

        if (showBookIsRented)
        {
            theText.text = "你已经借过一本书了。" + "\n" + "\n" + "明天再来吧。";
        }
        else if (showBookRented)
        {
            // The book count after the action decides between the "bring it back tomorrow" and
            // "thanks for returning it" messages.
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.LIBRARY_BOOK) > 0)
            {
                theText.text = "明天记得把书带来！";

            }
            else
            {
                theText.text = "谢谢你把它还回来……";
            }
        }

    }
    /// <summary>
    /// Each frame lerps from the panel's current x toward -220 by a growing t, so the slide starts
    /// slow, speeds up and reaches the target when t hits 1 after about 1.5 seconds.
    /// </summary>
    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime(false);

        float t = 0f;

        while (t < 1f)
        {
            float xPosition = thePanel.localPosition.x;
            xPosition = Mathf.Lerp(xPosition, -220, t);

            thePanel.localPosition = new Vector3(xPosition, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;

            t += Time.deltaTime / (3f / 2);
        }
    }

    /// <summary>
    /// Same easing toward -720; daytime is switched back on once t passes 0.125, about 0.19 seconds
    /// in.
    /// </summary>
    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");
        float t = 0f;

        while (t < 1f)
        {
            float xPosition = thePanel.localPosition.x;
            xPosition = Mathf.Lerp(xPosition, -720, t);
            if (t > .125f)
            {
                TimeManager.theTimeManager.TurnDayTime(true);
            }
            thePanel.localPosition = new Vector3(xPosition, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;

            t += Time.deltaTime / (3f / 2);
        }
    }

    /// <summary>
    /// Waits 0.25 s, fades the parent CanvasGroup to 0 over about 0.5 s, waits 0.15 s, then makes
    /// it non-interactive and deactivates the parent, which triggers OnDisable.
    /// </summary>
    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(.25f);
        CanvasGroup cg = this.transform.parent.GetComponent<CanvasGroup>();

        float t = 0;
        while (t < 1)
        {
            cg.alpha = Mathf.Lerp(cg.alpha, 0, t);

            yield return null;
            t += Time.deltaTime * 2f;
        }
        cg.alpha = 0;
        yield return new WaitForSeconds(.15f);
        Tramp.theTramp.updateScale();
        LibraryMenu.isShowing = false;
        cg.interactable = false;
        cg.blocksRaycasts = false;
        this.transform.parent.gameObject.SetActive(false);

    }

    private void OnDisable()
    {
        // Runs on every disable, balancing TogglePauseOff in OnEnable; the isShowing check only
        // skips a redundant reset.
        GameManager.theGameManager.TogglePauseOn();
        if (!isShowing)
            return;

        isShowing = false;

    }


    /// <summary>
    /// Random.Range with ints excludes the maximum, so rolls are 1 to 7, or 0 to 7 with a guitar,
    /// which adds MUSIC_THEORY. A roll of 7 gives SURVIVAL_SKILLS in winter and PEOPLE_SKILLS
    /// otherwise, so outside winter PEOPLE_SKILLS comes up for 2 of the 7 values.
    /// </summary>
    public void CreateLibraryBookEffect()
    {
        int effect = Random.Range(1, 8);

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) > 0)
        {
            effect = Random.Range(0, 8);
        }

        switch (effect)
        {
            case 0:
                currentBookEffect = BOOK_EFFECTS.MUSIC_THEORY;
                break;
            case 1:
                currentBookEffect = BOOK_EFFECTS.IDEALISM;
                break;
            case 2:
                currentBookEffect = BOOK_EFFECTS.INSPIRATION;
                break;
            case 3:
                currentBookEffect = BOOK_EFFECTS.CONCENTRATION;
                break;
            case 4:
                currentBookEffect = BOOK_EFFECTS.PEOPLE_SKILLS;
                break;
            case 5:
                currentBookEffect = BOOK_EFFECTS.REALISM;
                break;
            case 6:
                currentBookEffect = BOOK_EFFECTS.SCRAP_MASTER;
                break;
            default:
                if (GameManager.theGameManager.isWinter)
                {
                    currentBookEffect = BOOK_EFFECTS.SURVIVAL_SKILLS;
                }
                else
                {
                    currentBookEffect = BOOK_EFFECTS.PEOPLE_SKILLS;
                }
                break;
        }

        ActivateBookEffect(currentBookEffect);
    }

    /// <summary>
    /// Public so a saved effect can be applied again; it resets the effect's day counter and stores
    /// the effect in PlayerPrefs as an int.
    /// </summary>
    public void ActivateBookEffect(BOOK_EFFECTS theEffect)
    {
        currentBookEffect = theEffect;
        if (currentBookEffect == BOOK_EFFECTS.SCRAP_MASTER)
        {
            GameManager.theGameManager.ActivateScrapMaster();
        }
        GameManager.theGameManager.currentLibraryBookDays = 0;

        PlayerPrefs.SetInt("currentBookEffect", (int)currentBookEffect);
    }
}

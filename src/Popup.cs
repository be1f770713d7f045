/*
 * Runs the game's single modal popup. A caller passes a POPUP_TYPES value to ShowPopup, which
 * either shows it at once or, while another popup or a blocking menu or state is up, hands it to a
 * QueuePopup coroutine that waits and then tries again. Showing a popup runs SetupUI to choose the
 * buttons, clock and icon, then a SetupText overload to fill the title and body. Many types apply
 * their game effect (cash, items, happiness, perk points) during that text setup rather than on a
 * click. The Yes, No and Resume handlers then act on theType, and Hide fades the canvas out
 * through Fade, which finally clears the static isShowing flag that gates every new popup. Job,
 * study and laundry popups run a DoClock progress coroutine while Time.timeScale is not 1, and
 * show their outcome when set up at a timeScale of exactly 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One scene object does all the work. Awake stores it in the static thePopup, and every popup
/// request, including ones this class makes to itself, goes through that instance's ShowPopup.
/// </summary>
public class Popup : MonoBehaviour
{
    /// <summary>
    /// Each value picks a branch in SetupUI (controls), in SetupText (title, body and effect), and
    /// sometimes in ShowPopup's sound switch and the button handlers. A value that no SetupUI case
    /// matches is shown with every button hidden, so a new type needs at least a SetupUI case to be
    /// dismissable.
    /// </summary>
    public enum POPUP_TYPES
    {
        GENERAL,
        ADDICTED_ALC,
        SICK,
        CURED,
        BENCH,
        TRASH,
        JOB,
        STUDY,
        FIRED,
        PERK,
        EXIT,
        DOG_HUNGRY,
        BENCH_REWARD,
        LOW_HAPPINESS,
        WITHDRAWAL_SMOKE,
        WITHDRAWAL_DRINK,
        TUTORIAL,
        STEAL_SUCCESS,
        STEAL_FAIL,
        POLICE_EYE,
        NO_SHOP,
        SURE_TO_SLEEP,
        OTHER_TRAMP,
        SCRATCHCARD,
        BECAME_ADDICTED,
        DRUG_WITHDRAWAL,
        QUIT,
        RESET,
        ADDICTED_SMOKE,
        NO_ADDICT_DRINK,
        NO_ADDICT_SMOKE,
        CHARITY,
        ANTI_HOMELESS_BENCH,
        CITY_EVENT_POLICE,
        CITY_EVENT_WELFARE,
        CITY_EVENT_ANTI_HOMELESS_BENCHES,
        CITY_EVENT_WASTE_DISPOSAL,
        CITY_EVENT_INFLATION,
        CITY_EVENT_TABLOID,
        CITY_EVENT_PEST,
        PEST,
        START_BONUS,
        PARK_PICNIC_SEARCH,
        PARK_PICNIC_BEG,
        PARK_MYSTERY,
        CAMP_STEAL,
        CAMP_STEAL_FAIL,
        LIBRARY_BOOK_EFFECT,
        JAIL_ITEM_GONE,
        WORKBUFF_BEING_WATCHED,
        WORKBUFF_SORE_BACK,
        WORKBUFF_PUNCTUAL,
        WORKBUFF_PAYRISE,
        WORKBUFF_DISLIKED,
        WORKBUFF_TRUSTED,
        WORK_WARNING,
        WORK_WARNING_LATE,
        PERK_CHOICE,
        MALADY_DEPRESSION,
        MALADY_ALC_HEADACHES,
        MALADY_ALC_TOLERANCE,
        MALADY_ALC_LIVER,
        MALADY_CIG_STRESS,
        MALADY_CIG_APPETITE,
        MALADY_CIG_SMOKERSLUNG,
        RESIDENCY_LOST,
        ACCOUNT_BLOCKED,
        RESIDENCY_GAIN,
        DAY_LABOUR_PROMPT,
        CHARACTER_UNLOCK,
        MAGAZINE_REWARD,
        TOILET_CLOSED,
        DAY_LABOUR_BAD_EVENT,
        DAY_LABOUR_REWARD,
        MALADY_PARANOIA,
        MALADY_ANXIETY,
        MALADY_LEARNING_DIFFICULTIES,
        MALADY_SOCIALLY_INEPT,
        MALADY_AUTISM,
        MALADY_ADHD,
        MALADY_SCHIZOPHRENIA,
        MALADY_BI_POLAR,
        DELUSION_NO_TOILETS,
        DELUSION_NO_SHELTERS,
        DELUSION_NO_LIBRARIES,
        SENSORY_OVERLOAD_JOB,
        DAY_LABOUR_TOO_LATE,
        SIGN_DESTROYED,
        ITEM_LOST,
        MAIN_MENU_PROMPT,
        PARKED_CAR_PROMPT,
        PARKED_CAR_REWARD,
        MALADY_DRUGS_EMPTY,
        MALADY_DRUGS_BROKEN,
        NO_ADDICT_DRUGS,
        DRUG_DEALER,
        MALADY_DIRTY_CLOTHES,
        MALADY_INJURED,
        MALADY_HAGGARD,
        INJURED_CURED,
        HAGGARD_CURED,
        WASHING_CLOTHES,
        JOB_EVENT,
        JOB_EVENT_CHOICE,
        RESIDENCY_LOST_VIA_EVENT,
        FIRED_AFTER_WARNING,
        WASHING_CLOTHES_PREMIUM,
        BUS_NEW_AREA,
        GOT_BILLS_NUMBER,
        GOT_MAGGIES_NUMBER,
        GOT_JOES_NUMBER,
        GOT_DEALERS_NUMBER,
        BILL_TEACHING,
        JOE_SUPPORT,
        PERIOD,
        COLD_WARNING
    }

    /// <summary>
    /// Singleton set in Awake. The ADDICTION_COUNCILLING text setup and the overtime path in
    /// ResumeButton call ShowPopup through it, so Awake must have run before the first popup is
    /// requested.
    /// </summary>
    public static Popup thePopup;
    /// <summary>
    /// Static gate read by ShowPopup and QueuePopup. It is true from the first frame of a fade-in
    /// until the end of a fade-out, or until HideFast, and any request made while it holds is
    /// queued instead of shown.
    /// </summary>
    public static bool isShowing;
    /// <summary>
    /// While true, DoClock holds the progress clock where it is every frame. SetupUI clears it each
    /// time a popup is set up.
    /// </summary>
    public bool interrupted;
    /// <summary>
    /// The other homeless character that an OTHER_TRAMP popup is about. SetupText, YesButton and
    /// NoButton read it without a null check, so it must be assigned before that type is shown.
    /// </summary>
    public static OtherTramp currentOtherTramp;
    /// <summary>
    /// Set by TrashYes when food eaten from a bin makes the character ill. It is read when the
    /// TRASH popup fades out, which then voices a complaint and either makes the character sick or
    /// costs happiness. SetupUI and the TRASH text setup reset it each show.
    /// </summary>
    bool trampMadeIll;

    /// <summary>
    /// Perk tree picked at random when a BILL_TEACHING popup is set up. ResumeButton later awards
    /// that same tree, so the points match the line the player read.
    /// </summary>
    PERK_TYPES currentTeachingType;

    public POPUP_TYPES theType;
    public Button posButton;
    public Button negButton;
    public Button resButton;
    public Text theTitleText;
    public Text theBodyText;
    public Image theIconImage;
    public Sprite theStudySprite;
    public Sprite theSadSprite;
    public Sprite theHappySprite;
    public Sprite shelterSprite;
    public Sprite shopSprite;
    public Sprite workSprite;
    public Sprite bagSprite;
    public Sprite dirtyClothesSprite;
    public Sprite policeSprite;
    public Sprite sickSprite;
    public Sprite drugsSprite;
    public Sprite newsSprite;
    public Sprite clothingSprite;
    public Sprite hungerSprite;
    public Sprite jobSprite;
    public Sprite ratSprite;
    public Sprite libraryBookSprite;
    public Sprite hygieneSprite;
    public Sprite workBuffSprite;
    public Sprite cashUpSprite;
    public Sprite cashDownSprite;
    public Sprite injuredSprite;
    public Sprite perkSprite;
    public Sprite coldSprite;
    /// <summary>
    /// Radial fill image used as the progress clock for JOB, STUDY and the two washing types.
    /// DoClock moves its fillAmount from 0 towards 1, and ShowReward shrinks it away afterwards.
    /// </summary>
    public Image theClock;
    public static bool lowHappinessDone;
    /// <summary>
    /// Only this object's x position is used. BenchLay moves the sleeping character to it.
    /// </summary>
    public GameObject thePositionObject;
    /// <summary>
    /// The icon's resting local y, taken in Awake. SetupUI puts the icon back there on every show
    /// because a customSize request in ShowPopup lifts the icon by a third of that size.
    /// </summary>
    public float iconYPosition;
    /// <summary>
    /// Its alpha, interactable and blocksRaycasts are the real visible and clickable state of the
    /// popup. Fade and HideFast write all three.
    /// </summary>
    CanvasGroup theCanvas;
    /// <summary>
    /// Set when ResumeButton completes, or when a perk choice has nothing to offer. Together with
    /// selectionFinished it blocks further Resume clicks until the next ShowPopup clears it.
    /// </summary>
    bool finished;
    PerkButton thePerkButton;

    /// <summary>
    /// Page index for DoNextTutorial, running from 0 to 6. Hide and HideFast reset it, so a
    /// reopened tutorial starts from the first page.
    /// </summary>
    int tutorialCounter;
    Text yesButtonText;
    Text noButtonText;
    Text resButtonText;
    string yesButtonString;
    string noButtonString;
    string resButtonString;

    /// <summary>
    /// ShowPopup switches between these content roots. START_BONUS shows startBonusObject,
    /// PERK_CHOICE turns on perkAwardMenuObject, and every other type shows popupObject. The
    /// fade-out puts popupObject back and hides startBonusObject.
    /// </summary>
    public GameObject startBonusObject;
    public GameObject perkAwardMenuObject;
    public GameObject popupObject;

    /// <summary>
    /// Decided for each job event in DoClock. When true, the event goes to PopupInterrupter for an
    /// answer, and no non-interrupt reward is prepared for it.
    /// </summary>
    bool shouldBeInterrupted;
    bool doneEvent;
    bool stoppedEarly;
    /// <summary>
    /// Guards YesButton and ResumeButton against a second click on the same popup. TUTORIAL is
    /// exempt because its pages reuse the same buttons. ShowPopup clears it.
    /// </summary>
    bool selectionFinished;

    /// <summary>
    /// Caches the singleton, the canvas group, the three button labels and the icon's resting
    /// height. The labels are looked up once here, so SetupText writes to these cached Text
    /// components from then on.
    /// </summary>
    void Awake()
    {
        thePopup = this;
        theCanvas = GetComponent<CanvasGroup>();
        thePerkButton = FindObjectOfType<PerkButton>();
        yesButtonText = posButton.GetComponentInChildren<Text>();
        noButtonText = negButton.GetComponentInChildren<Text>();
        resButtonText = resButton.GetComponentInChildren<Text>();
        iconYPosition = theIconImage.transform.localPosition.y;
    }

    /// <summary>
    /// Puts the popup in a blank state: all buttons, the icon and the clock hidden, the icon back
    /// at its resting y and untinted. It then enables what theType needs. It runs before SetupText,
    /// so the text setup can still override these choices. For example, TRASH applies its hygiene
    /// loss here and then trashMessage swaps the buttons.
    /// </summary>
    void SetupUI()
    {
        interrupted = false;
        if(posButton) posButton.gameObject.SetActive(false);
        if(negButton) negButton.gameObject.SetActive(false);
        if(resButton) resButton.gameObject.SetActive(false);
        if(theIconImage) theIconImage.enabled = false;
        if(theClock) theClock.enabled = false;

        trampMadeIll = false;

        if(theIconImage)
        {
            theIconImage.transform.localPosition = new Vector3(theIconImage.transform.localPosition.x, iconYPosition, theIconImage.transform.localPosition.z);
            theIconImage.color = Color.white;
        }

        // The cases below choose the controls. Notices get a lone Resume button, questions get Yes
        // and No, and timed activities start with the clock alone. A type that no case matches
        // keeps every button hidden.
        switch(theType)
        {
            case POPUP_TYPES.ADDICTED_ALC:
            case POPUP_TYPES.CURED:
            case POPUP_TYPES.FIRED:
            case POPUP_TYPES.DOG_HUNGRY:
            case POPUP_TYPES.BENCH_REWARD:
            case POPUP_TYPES.STEAL_SUCCESS:
            case POPUP_TYPES.POLICE_EYE:
            case POPUP_TYPES.NO_SHOP:
            case POPUP_TYPES.BECAME_ADDICTED:
            case POPUP_TYPES.ADDICTED_SMOKE:
            case POPUP_TYPES.NO_ADDICT_DRINK:
            case POPUP_TYPES.NO_ADDICT_SMOKE:
            case POPUP_TYPES.CHARITY:
            case POPUP_TYPES.ANTI_HOMELESS_BENCH:
            case POPUP_TYPES.CITY_EVENT_POLICE:
            case POPUP_TYPES.CITY_EVENT_WELFARE:
            case POPUP_TYPES.CITY_EVENT_ANTI_HOMELESS_BENCHES:
            case POPUP_TYPES.CITY_EVENT_WASTE_DISPOSAL:
            case POPUP_TYPES.CITY_EVENT_INFLATION:
            case POPUP_TYPES.CITY_EVENT_TABLOID:
            case POPUP_TYPES.CITY_EVENT_PEST:
            case POPUP_TYPES.PEST:
            case POPUP_TYPES.PARK_PICNIC_SEARCH:
            case POPUP_TYPES.PARK_PICNIC_BEG:
            case POPUP_TYPES.PARK_MYSTERY:
            case POPUP_TYPES.CAMP_STEAL:
            case POPUP_TYPES.CAMP_STEAL_FAIL:
            case POPUP_TYPES.WORK_WARNING:
            case POPUP_TYPES.WORK_WARNING_LATE:
            case POPUP_TYPES.MALADY_DEPRESSION:
            case POPUP_TYPES.MALADY_ALC_HEADACHES:
            case POPUP_TYPES.MALADY_ALC_TOLERANCE:
            case POPUP_TYPES.MALADY_ALC_LIVER:
            case POPUP_TYPES.MALADY_CIG_STRESS:
            case POPUP_TYPES.MALADY_CIG_APPETITE:
            case POPUP_TYPES.MALADY_CIG_SMOKERSLUNG:
            case POPUP_TYPES.RESIDENCY_LOST:
            case POPUP_TYPES.ACCOUNT_BLOCKED:
            case POPUP_TYPES.RESIDENCY_GAIN:
            case POPUP_TYPES.CHARACTER_UNLOCK:
            case POPUP_TYPES.TOILET_CLOSED:
            case POPUP_TYPES.DAY_LABOUR_REWARD:
            case POPUP_TYPES.MALADY_PARANOIA:
            case POPUP_TYPES.MALADY_ANXIETY:
            case POPUP_TYPES.MALADY_LEARNING_DIFFICULTIES:
            case POPUP_TYPES.MALADY_SOCIALLY_INEPT:
            case POPUP_TYPES.MALADY_AUTISM:
            case POPUP_TYPES.MALADY_ADHD:
            case POPUP_TYPES.MALADY_SCHIZOPHRENIA:
            case POPUP_TYPES.MALADY_BI_POLAR:
            case POPUP_TYPES.DELUSION_NO_TOILETS:
            case POPUP_TYPES.DELUSION_NO_SHELTERS:
            case POPUP_TYPES.DELUSION_NO_LIBRARIES:
            case POPUP_TYPES.SENSORY_OVERLOAD_JOB:
            case POPUP_TYPES.DAY_LABOUR_TOO_LATE:
            case POPUP_TYPES.SIGN_DESTROYED:
            case POPUP_TYPES.ITEM_LOST:
            case POPUP_TYPES.PARKED_CAR_REWARD:
            case POPUP_TYPES.MALADY_DRUGS_EMPTY:
            case POPUP_TYPES.MALADY_DRUGS_BROKEN:
            case POPUP_TYPES.NO_ADDICT_DRUGS:
            case POPUP_TYPES.MALADY_DIRTY_CLOTHES:
            case POPUP_TYPES.MALADY_INJURED:
            case POPUP_TYPES.MALADY_HAGGARD:
            case POPUP_TYPES.INJURED_CURED:
            case POPUP_TYPES.HAGGARD_CURED:
            case POPUP_TYPES.JOB_EVENT:
            case POPUP_TYPES.RESIDENCY_LOST_VIA_EVENT:
            case POPUP_TYPES.FIRED_AFTER_WARNING:
            case POPUP_TYPES.GOT_BILLS_NUMBER:
            case POPUP_TYPES.GOT_MAGGIES_NUMBER:
            case POPUP_TYPES.GOT_JOES_NUMBER:
            case POPUP_TYPES.GOT_DEALERS_NUMBER:
            case POPUP_TYPES.BILL_TEACHING:
            case POPUP_TYPES.JOE_SUPPORT:
            case POPUP_TYPES.PERIOD:
                // Notice-style types only need to be acknowledged, so only the Resume button is
                // enabled for them.
                resButton.gameObject.SetActive(true);
                break;
            // SICK is the one notice that also fixes its icon here. The other icon-bearing notices
            // further down pick their sprites the same way.
            case POPUP_TYPES.SICK:
                theIconImage.enabled = true;
                resButton.gameObject.SetActive(true);
                theIconImage.sprite = sickSprite;
                break;
            case POPUP_TYPES.BENCH:
            case POPUP_TYPES.TUTORIAL:
            case POPUP_TYPES.SURE_TO_SLEEP:
            case POPUP_TYPES.QUIT:
            case POPUP_TYPES.RESET:
            case POPUP_TYPES.OTHER_TRAMP:
            case POPUP_TYPES.MAIN_MENU_PROMPT:
            case POPUP_TYPES.PARKED_CAR_PROMPT:
            case POPUP_TYPES.DRUG_DEALER:
            case POPUP_TYPES.JOB_EVENT_CHOICE:
            case POPUP_TYPES.BUS_NEW_AREA:
                posButton.gameObject.SetActive(true);
                negButton.gameObject.SetActive(true);
                // Giving money to the other person is offered only with at least £1 in hand. With
                // less, only the No button, relabelled to start a conversation, is left.
                if(theType == POPUP_TYPES.OTHER_TRAMP)
                {
                    if(Tramp.cashAmount < 1) posButton.gameObject.SetActive(false);
                }
                break;
            case POPUP_TYPES.TRASH:
                posButton.gameObject.SetActive(true);
                negButton.gameObject.SetActive(true);
                theIconImage.sprite = hygieneSprite;
                // Hygiene loss for rummaging in a bin. sickChance here is a negative amount passed
                // to changeHygiene: -7 to -9 to start, 6 more taken past reality level 1, +4 for a
                // litter picker, +3 for PRECISE_PICKER, and -4 each for SCOURER and TRASH_MASTER.
                // Example: a roll of -8 at reality level 2 with a litter picker gives -8 - 6 + 4 =
                // -10.
                float deoChance = 0;
                var sickChance = -Random.Range(7,10);
                if(ProgressionManager.instance.currentRealityLevel > 1)
                    sickChance -= 6;
                // Without gloves, deoChance stays 0 and the loss depends only on deodorant and
                // sanitizer. With gloves it is a whole number from 0 to 12, and values of 5 and up
                // (8 of the 13) skip the loss.
                if(InventoryManager.instance.GetItemCount(ITEM_TYPES.GLOVES) > 0)
                    deoChance = Random.Range(0,13);
                if(InventoryManager.instance.GetItemCount(ITEM_TYPES.LITTER_PICKER) > 0)
                    sickChance += 4;
                if(GameManager.theGameManager.HasPerk(GameManager.thePerks.PRECISE_PICKER))
                    sickChance += 3;
                if(GameManager.theGameManager.HasPerk(GameManager.thePerks.SCOURER))
                    sickChance -= 4;
                if(GameManager.theGameManager.HasPerk(GameManager.thePerks.TRASH_MASTER))
                    sickChance -= 4;
                // The loss is applied during setup, before the player chooses anything. The
                // hygiene icon is shown only when the loss was actually applied.
                if(!Tramp.hasDeoderant && deoChance < 5 && Tramp.theTramp.sanitizerCountRemaining == 0)
                {
                    theIconImage.enabled = true;
                    Tramp.theTramp.changeHygiene(sickChance);
                }
                else
                    theIconImage.enabled = false;
                break;
            case POPUP_TYPES.JOB:
            case POPUP_TYPES.STUDY:
            case POPUP_TYPES.WASHING_CLOTHES:
            case POPUP_TYPES.WASHING_CLOTHES_PREMIUM:
                // Timed activities start with just the clock. SetupText enables Resume once the
                // activity's result is shown at normal speed.
                theClock.enabled = true;
                break;
            // The icon is the sprite of GameManager.lastPerkAwarded, which must already hold the
            // new perk when a PERK popup is requested.
            case POPUP_TYPES.PERK:
                resButton.gameObject.SetActive(true);
                theIconImage.enabled = true;
                theIconImage.sprite = PerkManager.instance.GetPerkSprite(GameManager.theGameManager.lastPerkAwarded);
                break;
            case POPUP_TYPES.EXIT:
            case POPUP_TYPES.SCRATCHCARD:
            case POPUP_TYPES.MAGAZINE_REWARD:
                resButton.gameObject.SetActive(true);
                break;
            // Withdrawal, low happiness and a bad day-labour result share the sad icon and a
            // single Resume button.
            case POPUP_TYPES.LOW_HAPPINESS:
            case POPUP_TYPES.WITHDRAWAL_SMOKE:
            case POPUP_TYPES.WITHDRAWAL_DRINK:
            case POPUP_TYPES.DRUG_WITHDRAWAL:
            case POPUP_TYPES.DAY_LABOUR_BAD_EVENT:
                theIconImage.enabled = true;
                resButton.gameObject.SetActive(true);
                theIconImage.sprite = theSadSprite;
                break;
            case POPUP_TYPES.STEAL_FAIL:
                resButton.gameObject.SetActive(true);
                theIconImage.enabled = true;
                theIconImage.sprite = policeSprite;
                break;
            case POPUP_TYPES.LIBRARY_BOOK_EFFECT:
                resButton.gameObject.SetActive(true);
                theIconImage.enabled = true;
                theIconImage.sprite = libraryBookSprite;
                break;
            // The icon is enabled without choosing a sprite here. Callers can pass one to
            // ShowPopup as iconSprite, which is applied after the text setup.
            case POPUP_TYPES.JAIL_ITEM_GONE:
                resButton.gameObject.SetActive(true);
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.WORKBUFF_BEING_WATCHED:
            case POPUP_TYPES.WORKBUFF_SORE_BACK:
            case POPUP_TYPES.WORKBUFF_PUNCTUAL:
            case POPUP_TYPES.WORKBUFF_PAYRISE:
            case POPUP_TYPES.WORKBUFF_DISLIKED:
            case POPUP_TYPES.WORKBUFF_TRUSTED:
                resButton.gameObject.SetActive(true);
                theIconImage.enabled = true;
                theIconImage.sprite = workBuffSprite;
                break;
            // Yes (wait for work) is offered only before DayLabourManager.CLOSED_HOUR. No is shown
            // in either case, so the prompt can still be closed after that hour.
            case POPUP_TYPES.DAY_LABOUR_PROMPT:
                if(TimeManager.hours < DayLabourManager.CLOSED_HOUR)
                    posButton.gameObject.SetActive(true);
                negButton.gameObject.SetActive(true);
                break;
            case POPUP_TYPES.COLD_WARNING:
                resButton.gameObject.SetActive(true);
                theIconImage.sprite = coldSprite;
                theIconImage.enabled = true;
                break;
        }

        // Sizes the icon to its sprite's native pixel size. SetupText resizes it again afterwards
        // with its own scale rules.
        if(theIconImage.enabled && theIconImage.sprite != null)
        {
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width);
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height);
        }
    }

    /// <summary>
    /// Food-poisoning roll for a TRASH popup. trashMessage stores 0 to 99 here whenever it offers
    /// food, and TrashYes adjusts it for perks and sickness before comparing it with 29. The Eat
    /// button appears only on the branch that rerolls this value.
    /// </summary>
    private int sickChance = 100;

    /// <summary>
    /// Used when the caller supplies the body text. The given text replaces the usual body, and
    /// only a few types also set a title. JOB_EVENT and JAIL_ITEM_GONE also run the full SetupText,
    /// which sets their titles and button labels but leaves the body alone, because neither of
    /// those cases writes theBodyText.
    /// </summary>
    void SetupText(string someText)
    {
        theBodyText.text = someText;

        // SICK gets its title even when the caller supplies its own body text.
        if(theType == POPUP_TYPES.SICK)
            theTitleText.text = "生病";

        if(theType == POPUP_TYPES.JOB_EVENT || theType == POPUP_TYPES.JAIL_ITEM_GONE)
            SetupText();

        // Scales the icon to three times the current sprite's pixel size, so a 32×32 sprite
        // becomes 96×96. A sprite must already be on the icon image for the size lookup.
        if(theType == POPUP_TYPES.CHARACTER_UNLOCK)
        {
            theTitleText.text = "新故事";
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*3);
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*3);
        }
    }

    /// <summary>
    /// Fills the title and body for theType. For many types it also applies the type's game effect
    /// here, so each show of such a popup grants its reward or penalty once, whether or not the
    /// player then clicks anything. Button labels and colours are reset first, so custom labels
    /// from an earlier popup (OTHER_TRAMP, DRUG_DEALER) do not carry over.
    /// </summary>
    public void SetupText()
    {
        noButtonText.text = "否";
        yesButtonText.text = "是";
        resButtonText.text = "OK";

        noButtonText.color = Color.white;
        yesButtonText.color = Color.white;

        switch(theType)
        {
            case POPUP_TYPES.ADDICTED_ALC:
                theTitleText.text = "成瘾性疾病";
                theBodyText.text = "不喝酒会损失幸福值。\n\n除非几天不喝酒你也能活下去……";
                break;
            case POPUP_TYPES.SICK:
                theTitleText.text = "生病";
                theBodyText.text = "你生病了。饥饿值会加速下降。";
                break;
            case POPUP_TYPES.CURED:
                theTitleText.text = "病愈";
                theBodyText.text = "你的病已经好了。";
                break;
            case POPUP_TYPES.BENCH:
                theTitleText.text = "长椅";
                theBodyText.text = "可能这个收容所条件不太行，但可以在这里休息一会儿……";
                break;
            case POPUP_TYPES.TRASH:
                // The illness flag is cleared before trashMessage runs, so only a choice made on
                // this popup (TrashYes) can set it.
                trampMadeIll = false;
                trashMessage();
                break;
            case POPUP_TYPES.JOB:
                theTitleText.text = "工作";
                // Time.timeScale doubles as the phase flag. Anything other than 1 means the shift
                // is still being fast-forwarded, so only the clock runs. At exactly 1 the shift is
                // treated as over and its result is shown.
                if(Time.timeScale != 1f)
                {
                    theBodyText.text = "工作中……";
                    StartClock();
                }
                else if(Time.timeScale == 1f)
                {
                    resButton.gameObject.SetActive(true);
                    // chance (0 to 9) picks the description. 0 to 2 give the first alternative, 3
                    // to 6 the second, and 7 to 9 keep the default line set just before.
                    int chance = Random.Range(0,10);
                    string description = "";
                    float paymod = 1f;
                    // The shown pay is the base amount × paymod. For example, construction with
                    // PAY_RISE shows 21.25 × 1.15 = £24.44. The cash itself is granted in
                    // ResumeButton, which builds its own multiplier.
                    if(JobsMenu.theJobsMenu != null && JobsMenu.theJobsMenu.HasWorkBuff(WORK_BUFFS.PAY_RISE))
                    {
                        paymod = 1.15f;
                    }
                    // Example: a café shift cut short shows 18 × 0.5 = £9.00, and with PAY_RISE as
                    // well, 18 × 1.15 × 0.5 = £10.35.
                    if(stoppedEarly){
                        paymod *= .5f;
                        stoppedEarly = false;
                    }
                    switch (JobsMenu.currentJob)
                    {
                        case JobsMenu.jobTypes.CONSTRUCTION:
                            description = "在工地上搬砖。\n\n赚得 £" + (21.25f*paymod).ToString("F2");
                            if(chance < 3)
                                description = "将泥沙搬离了建筑区。\n\n赚得 £" + (21.25f*paymod).ToString("F2");

                            else if(chance < 7)
                                description = "挖掘岩石泥块。\n\n赚得 £" + (21.25f*paymod).ToString("F2");
                            break;
                        case JobsMenu.jobTypes.SHOP_ASSISTANT:
                            description = "整理了一下午的书架。\n\n赚得 £" + (16.25f*paymod).ToString("F2");
                            if(chance < 3)
                                description = "拖了地板。\n\n赚得 £" + (16.25f*paymod).ToString("F2");
                            else if(chance < 7)
                                description = "花了一天时间为顾客服务。\n\n赚得 £" + (16.25f*paymod).ToString("F2");
                            break;
                        case JobsMenu.jobTypes.CAFE:
                            description = "洗盘子和擦地板。\n\n赚得 £" + (18f*paymod).ToString("F2");
                            if(chance < 3)
                                description = "为客人点餐。\n\n赚得 £" + (18f*paymod).ToString("F2");
                            else if(chance < 7)
                                description = "准备餐食，上了三明治。\n\n赚得 £" + (18f*paymod).ToString("F2");
                            break;
                        case JobsMenu.jobTypes.FAST_FOOD:
                            description = "做了一整天汉堡。\n\n赚得 £" + (11f*paymod).ToString("F2");
                            if(chance < 3)
                                description = "用了一整天的热油煎锅。\n\n赚得 £" + (11f*paymod).ToString("F2");
                            else if(chance < 7)
                                description = "花了一天时间为顾客上菜。\n\n赚得 £" + (11f*paymod).ToString("F2");
                            break;
                        case JobsMenu.jobTypes.STREET_CLEANER:
                            description = "拖了一天地板。\n\n赚得 £" + (13.5f*paymod).ToString("F2");
                            if(chance < 3)
                                description = "花了一天时间吸地除尘。\n\n赚得 £" + (13.5f*paymod).ToString("F2");
                            else if(chance < 7)
                                description = "花了一天时间擦灰尘。\n\n赚得 £" + (13.5f*paymod).ToString("F2");
                            break;
                    }
                    // With no job, the description stays empty and neither warnings nor work buffs
                    // are checked. Otherwise the warning check runs only when the character is
                    // grubby (hygiene under 23) or unhappy (happiness under 70).
                    if(JobsMenu.currentJob != JobsMenu.jobTypes.NONE)
                    {
                        if(Tramp.theTramp.hygiene < 23 || Tramp.theTramp.happiness < 70)
                        {
                            // randy = 60 + 0.25 × happiness + 0.25 × hygiene, and a roll from 0 to
                            // 99 above it gives a warning, costs 3 happiness and lets JobsMenu
                            // decide on firing. Example: happiness 50 and hygiene 20 give 60 +
                            // 12.5 + 5 = 77, so rolls 78 to 99 (22%) warn; any other roll checks
                            // work buffs instead.
                            int randy = (int)(60f + (((Tramp.theTramp.happiness * .25f) + (Tramp.theTramp.hygiene * .25f))));
                            if(Random.Range(0, 100) > randy)
                            {
                                Tramp.theTramp.changeHappiness(-3);
                                GameManager.theGameManager.workWarningsRecieved += 1;
                                JobsMenu.theJobsMenu.CheckJobWarnings();
                            }

                            else
                                JobsMenu.theJobsMenu.CheckWorkBuffs();
                        }
                        else
                            JobsMenu.theJobsMenu.CheckWorkBuffs();
                    }
                    // A JOB result needs JobsMenu.theJobsMenu to exist, because it is used here
                    // and in the warning branch.
                    JobsMenu.theJobsMenu.updateText();
                    theBodyText.text = description;
                }
                break;
            case POPUP_TYPES.STUDY:
                theTitleText.text = "学习";
                // Uses the same timeScale phase test as JOB. At 1, the study gain is applied later
                // by the ShowReward coroutine started through DoRewardIcon, and the library is
                // marked usable again.
                if(Time.timeScale == 1f)
                {
                    DoRewardIcon();
                    resButton.gameObject.SetActive(true);
                    if(LibraryMenu.instance) LibraryMenu.instance.SetCanUse();
                }
                else
                {
                    StartClock();
                    theBodyText.text = "学习中……";
                }
                break;
            case POPUP_TYPES.FIRED:
                theTitleText.text = "被解雇";
                theBodyText.text = "你被解雇了。";
                break;
            case POPUP_TYPES.PERK:
                theTitleText.text = "新天赋";
                // The body comes from SetupPerkText, which reads GameManager.lastPerkAwarded.
                SetupPerkText();
                break;
            case POPUP_TYPES.EXIT:
                theTitleText.text = "继续前进";
                theBodyText.text = "快到城市边界了。\n\n如果继续前进，便会搬到新地区。";
                break;
            case POPUP_TYPES.DOG_HUNGRY:
                theTitleText.text = "关照朋友";
                theBodyText.text = "狗狗饿了。要去商店买点狗粮。";
                break;
            case POPUP_TYPES.BENCH_REWARD:
                theTitleText.text = "露宿街头";
                // The bench pays only after at least one hour. Earnings are benchHours × a random
                // 0.30 to 0.45, ×1.5 with BENCHED, +0.04 with a begging sign, and ×1.3 when a cup
                // is used up. Example: 8 hours × 0.40 = 3.20, BENCHED makes 4.80, the sign makes
                // 4.84, and the cup makes 6.29.
                if(Tramp.theTramp.benchHours < 1)
                    theBodyText.text = "没有人给你留下任何东西。也许你再多待一会儿就会……";
                else
                {
                    float benchCalc = Tramp.theTramp.benchHours * Random.Range(0.30f,0.45f);
                    if(benchCalc <= 0)
                        benchCalc = Random.Range(0.01f,0.10f);
                    if(GameManager.theGameManager.HasPerk(GameManager.thePerks.BENCHED))
                        benchCalc *= 1.5f;
                    // Street perk progress is 1.5 per bench hour, truncated, so 7 hours gives 10.
                    PerkManager.instance.IncreaseStreet((int)(Tramp.theTramp.benchHours*1.5f));
                    if(InventoryManager.instance.GetItemCount(ITEM_TYPES.BEGGING_SIGN) > 0)
                    {
                        benchCalc += 0.04f;
                        // A cup is removed from the inventory each time it boosts the earnings.
                        if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CUP) > 0)
                        {
                            InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.CUP, 1);
                            benchCalc *= 1.3f;
                            theBodyText.text = "有路人在你睡着的时候给你留了些钱。\n\n多亏写了个牌子，你的杯子里装满了钱！\n\n" + benchCalc.ToString("F2");
                        }
                        else
                            theBodyText.text = "有路人在你睡着的时候给你留了些钱。\n\n多亏写了个牌子，你的杯子里又有些散钱了！\n\n" + benchCalc.ToString("F2");
                    }
                    else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CUP) > 0)
                    {
                        InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.CUP, 1);
                        benchCalc *= 1.3f;
                        theBodyText.text = "有路人在你睡着的时候给你留了些钱。\n\n你的杯子里装满了钱！\n\n" + benchCalc.ToString("F2");
                    }
                    else
                        theBodyText.text = "有路人在你睡着的时候给你留了些钱。\n\n" + benchCalc.ToString("F2");
                    Tramp.theTramp.giveCash(benchCalc);
                    // At £2.25 or more (1.50 + 0.75) there is a 6 in 10 chance (rolls 0 to 5) of
                    // +1 happiness.
                    if(benchCalc >= 1.50+.75)
                    {
                        if(Random.Range(0, 10) < 6)
                            Tramp.theTramp.changeHappiness(1);
                    }
                    // benchHours is cleared so the same sleep cannot be paid twice. The rain flag
                    // set by BenchLay is reported and then cleared here. isShowing is already true
                    // at this point, so SIGN_DESTROYED is queued behind this popup, and it is that
                    // popup's setup that removes the sign.
                    Tramp.theTramp.benchHours = 0;
                    if(Tramp.theTramp.beggingSignDestroyed)
                        ShowPopup(POPUP_TYPES.SIGN_DESTROYED, "");
                    Tramp.theTramp.beggingSignDestroyed = false;
                }
                break;
            case POPUP_TYPES.LOW_HAPPINESS:
                theTitleText.text = "低幸福值";
                theBodyText.text = "幸福值过低。如果归零，就活不下去了……";
                break;
            case POPUP_TYPES.WITHDRAWAL_SMOKE:
                theTitleText.text = "戒断反应";
                theBodyText.text = "昨天没有抽烟。戒断反应让你备受煎熬。";
                break;
            case POPUP_TYPES.WITHDRAWAL_DRINK:
                theTitleText.text = "戒断反应";
                theBodyText.text = "昨天没有喝酒。戒断反应让你备受煎熬。";
                break;
            case POPUP_TYPES.TUTORIAL:
                theTitleText.text = "进入教程?";
                theBodyText.text = "如果这是你的第一次，我可以给你些建议帮你活下去。";
                negButton.GetComponentInChildren<Text>().text = "算了";
                posButton.GetComponentInChildren<Text>().text = "好的";
                break;
            case POPUP_TYPES.STEAL_SUCCESS:
                theTitleText.text = "偷窃";
                // steal runs from 0 to 4. Values 1 to 3 each pick their own line, and 0 and 4
                // share the default.
                int steal = Random.Range(0, 5);
                switch(steal)
                {
                    case 1:
                        theBodyText.text = "成功从商店里偷了东西。";
                        break;
                    case 2:
                        theBodyText.text = "你从商店里偷了些东西出来，而且没有被抓。";
                        break;
                    case 3:
                        theBodyText.text = "成功！他们没有发现你……";
                        break;
                    default:
                        theBodyText.text = "你从商店里偷了些东西。你的行为越轨了。";
                        break;
                }
                // Every success bumps both steal counters and adds 8 to 19 crime perk progress.
                // THRILL_SEEKER also adds 1 to 3 happiness.
                GameManager.theGameManager.stealCount += 1;
                GameManager.theGameManager.stealSuccessCount += 1;
                PerkManager.instance.IncreaseCrime(Random.Range(8,20));
                if(GameManager.theGameManager.HasPerk(GameManager.thePerks.THRILL_SEEKER))
                    Tramp.theTramp.changeHappiness(Random.Range(1,4));
                break;
            case POPUP_TYPES.STEAL_FAIL:
                theTitleText.text = "偷窃";
                // chance3 runs from 0 to 3 and picks the line, with 0 and 3 sharing the default.
                // With SLIPPERY, a roll of 91 to 99 (9%) sets it to 10 instead, which gives its
                // own line and skips setting hasStolenToday.
                int chance3 = Random.Range(0,4);
                if(GameManager.theGameManager.HasPerk(GameManager.thePerks.SLIPPERY))
                {
                    if(Random.Range(0,100) > 90)
                        chance3 = 10;
                }
                switch(chance3)
                {
                    case 10:
                        theBodyText.text = "该死，你被发现了。但没人看清你的脸……";
                        break;
                    case 2:
                        theBodyText.text = "快跑。你想伸手偷东西的时候被人发现了。";
                        break;
                    case 1:
                        theBodyText.text = "这次真不走运……这下得等到明天才能进商店了。";
                        break;
                    default:
                        theBodyText.text = "你被人发现了。今天你得避避风头……";
                        break;
                }
                GameManager.theGameManager.stealCount += 1;
                PerkManager.instance.IncreaseCrime(Random.Range(9,14));
                // Unless the character has SHAMELESS, a failure costs 1 or 2 happiness. Every
                // failure then adds 15 to the crime stat and saves the game.
                if(!GameManager.theGameManager.HasPerk(GameManager.thePerks.SHAMELESS))
                    Tramp.theTramp.changeHappiness(-Random.Range(1,3));
                if(chance3 != 10)
                    GameManager.theGameManager.hasStolenToday = true;
                Tramp.theTramp.changeCrime(15f);
                GameManager.theGameManager.saveGame();
                break;
            case POPUP_TYPES.POLICE_EYE:
                theTitleText.text = "警局挂名";
                theBodyText.text = "你现在在警局挂了名了。\n\n如果再被发现就会被逮捕。";
                break;
            case POPUP_TYPES.NO_SHOP:
                theTitleText.text = "避风头";
                theBodyText.text = "今天得避避风头。明天才能再进商店。";
                break;
            case POPUP_TYPES.SURE_TO_SLEEP:
                theTitleText.text = "早睡";
                theBodyText.text = "确定要提早结束这一天吗?";
                break;
            case POPUP_TYPES.OTHER_TRAMP:
                theTitleText.text = "街上的陌生人";
                // The stored relationship status is shifted up by one before matching, so each
                // message belongs to the status one below the enum value named in its case. Any
                // other value gets the default line.
                switch((RelationshipStatus)(StoryManager.instance.GetRelationshipStatus(currentOtherTramp.characterType)+1))
                {
                    case RelationshipStatus.STRANGER:
                        theBodyText.text = "鉴于之前发生的事，现在最好不要接近他们……";
                        break;
                    case RelationshipStatus.TRUSTED:
                        theBodyText.text = "可能他们现在心情好些了……?";
                        break;
                    case (RelationshipStatus)4:
                        theBodyText.text = "啊，友好的表情……";
                        break;
                    default:
                        theBodyText.text = "看来不只你一个人走背运……";
                        break;
                }
                // The title shows the character's name only once the player has met them. Until
                // then the generic stranger title stays.
                switch(currentOtherTramp.characterType)
                {
                    case TRAMP_TYPES.MAGGIE:
                        if(StoryManager.instance.metMaggie)
                            theTitleText.text = "玛吉";
                        break;
                    case TRAMP_TYPES.BILL:
                        if(StoryManager.instance.metBill)
                            theTitleText.text = "比尔";
                        break;
                    case TRAMP_TYPES.JOE:
                        if(StoryManager.instance.metJoe)
                            theTitleText.text = "乔";
                        break;
                }
                // The labels are swapped for this encounter. No starts a conversation and Yes
                // gives £1, as handled in NoButton and YesButton.
                noButtonText.text = "交谈";
                yesButtonText.text = "给出£1";
                resButtonText.text = "无视";
                break;
            case POPUP_TYPES.SCRATCHCARD:
                theTitleText.text = "彩票";
                // scratchChance runs from 0 to 999 and is compared with fractional thresholds. The
                // bands are 0 to 6 (£25, 0.7%), 7 to 26 (£10, 2%), 27 to 80 (£5, 5.4%), 81 to 340
                // (£1, 26%) and 341 to 999 (nothing, 65.9%).
                int scratchChance = Random.Range(0,1000);
                theIconImage.gameObject.SetActive(true);
                if(scratchChance < 7)
                {
                    theBodyText.text = "我的天！你中了£25！今天真是走运。";
                    Tramp.theTramp.changeHappiness(4);
                    Tramp.theTramp.giveCash(25f);
                }
                else if(scratchChance < 26.5)
                {
                    theBodyText.text = "哇！你中了£10！这个奖真不赖！";
                    theIconImage.sprite = theHappySprite;
                    Tramp.theTramp.changeHappiness(2);
                    Tramp.theTramp.giveCash(10f);
                }
                else if(scratchChance < 80.5)
                {
                    theBodyText.text = "你中了£5！总比啥也没有强。";
                    theIconImage.sprite = theHappySprite;
                    Tramp.theTramp.changeHappiness(2);
                    Tramp.theTramp.giveCash(5f);
                }
                else if(scratchChance < 340.5)
                {
                    theBodyText.text = "£1...嘁，还不如再买一张刮刮卡。";
                    theIconImage.sprite = theHappySprite;
                    Tramp.theTramp.changeHappiness(1);
                    Tramp.theTramp.giveCash(1f);
                }
                else
                {
                    // When foundScratchcardCount is above zero, a loss is shown with the icon
                    // hidden and no penalty. Otherwise the loss shows the sad icon and costs 2
                    // happiness.
                    if(GameManager.theGameManager.foundScratchcardCount > 0)
                    {
                        theIconImage.gameObject.SetActive(false);
                        theBodyText.text = "嘁，啥也没有！至少这张彩票没花我的钱。";
                    }
                    else
                    {
                        theBodyText.text = "啥都没。钱打了水漂，让你无比失望。";
                        theIconImage.sprite = theSadSprite;
                        Tramp.theTramp.changeHappiness(-2);
                    }
                }
                // Each scratch uses up one found-card credit, win or lose, if any are pending.
                // trashMessage adds these credits when it finds a card.
                if(GameManager.theGameManager.foundScratchcardCount > 0)
                    GameManager.theGameManager.foundScratchcardCount--;
                break;
            case POPUP_TYPES.BECAME_ADDICTED:
                theTitleText.text = "享乐";
                theBodyText.text = "你的内心感受到了平静。但是痛苦也随之来临……";
                break;
            case POPUP_TYPES.DRUG_WITHDRAWAL:
                theTitleText.text = "戒断反应";
                theBodyText.text = "焦虑、烦恼、痛苦。整个人被掏空。";
                // Drug withdrawal takes effect when the popup is set up: -12 happiness, or -6 when
                // addiction counselling is active, which this uses up. Drink and smoke withdrawal
                // are applied on Resume instead.
                if(GameManager.theGameManager.addictionCounsellingActive)
                {
                    GameManager.theGameManager.addictionCounsellingActive = false;
                    Tramp.theTramp.changeHappiness(-6);
                }
                else
                    Tramp.theTramp.changeHappiness(-12);
                break;
            case POPUP_TYPES.QUIT:
                theTitleText.text = "退出";
                theBodyText.text = "确定要退出吗?昨晚到目前为止的进度将会丢失。";
                break;
            case POPUP_TYPES.RESET:
                theTitleText.text = "真的要重置吗?!";
                theBodyText.text = "确定一定以及肯定要重置吗?这将会将一切全部重置。\n\n如果你想重新开始游戏，就前往主菜单点击重新开始。";
                break;
            case POPUP_TYPES.ADDICTED_SMOKE:
                theTitleText.text = "成瘾性疾病";
                theBodyText.text = "不抽烟会损失幸福值。\n\n除非几天不抽烟你也能活下去……";
                break;
            case POPUP_TYPES.NO_ADDICT_DRINK:
                theTitleText.text = "意志力";
                theBodyText.text = "你克服了酒瘾。";
                // Overcoming an addiction sets its use counter back to 0.
                GameManager.theGameManager.beerUseCount = 0;
                break;
            case POPUP_TYPES.NO_ADDICT_SMOKE:
                theTitleText.text = "意志力";
                theBodyText.text = "你克服了烟瘾。";
                GameManager.theGameManager.cigUseCount = 0;
                break;
            case POPUP_TYPES.CHARITY:
                theTitleText.text = "慈善";
                switch(CharityEvent.instance.theEventType)
                {
                    case CharityEvent.TYPES.CLOTHING_DRIVE:
                        theBodyText.text = "获得了一件新物品！可进入背包查看。";
                        // A BEER result from GetRandomClothingReward is treated as "nothing
                        // useful": no item is added and the icon is hidden.
                        ITEM_TYPES newReward = InventoryManager.instance.GetRandomClothingReward();
                        if(newReward == ITEM_TYPES.BEER)
                        {
                            theIconImage.enabled = false;
                            theBodyText.text = "什么有用的东西也弄不到……";
                        }
                        else
                        {
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(newReward);
                            theIconImage.enabled = true;
                            InventoryManager.instance.AddItemToInventory(newReward, 1);
                        }
                        break;
                    case CharityEvent.TYPES.SOUP_KITCHEN:
                        theBodyText.text = "你在施餐点填饱了肚子，心满意足地走了！";
                        // TRUST_ISSUES roughly halves most charity benefits. The soup kitchen
                        // gives 50 hunger and +1 happiness instead of 100 and +3, classes give 4
                        // to 6 study instead of 7 to 10, food drives and food stamps give one item
                        // instead of two, and the support group gives +7 instead of +12.
                        if(!MaladyManager.instance.HasMalady(MaladyTypes.TRUST_ISSUES))
                        {
                            Tramp.theTramp.changeHunger(100);
                            Tramp.theTramp.changeHappiness(3);
                        }
                        else
                        {
                            Tramp.theTramp.changeHunger(50);
                            Tramp.theTramp.changeHappiness(1);
                        }
                        theIconImage.sprite = hungerSprite;
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.JOB_ASSISTANCE:
                        theBodyText.text = "你找了个职业顾问聊了聊，下次找工作的成功几率会高一些！";
                        // The boost flag is stored on GameManager for the next job application to
                        // read.
                        GameManager.theGameManager.usingJobSuccessBoost = true;
                        theIconImage.sprite = jobSprite;
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.EDUCATIONAL_CLASS:
                        theBodyText.text = "你参加了一个免费培训班，学到了一些知识！";
                        if(!MaladyManager.instance.HasMalady(MaladyTypes.TRUST_ISSUES))
                        {
                            Tramp.theTramp.changeStudy(Random.Range(7,11));
                        }
                        else
                        {
                            Tramp.theTramp.changeStudy(Random.Range(4,7));
                        }
                        theIconImage.sprite = theStudySprite;
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.FOOD_DRIVE:
                        theBodyText.text = "你获得了一些食物！可进入背包查看。";
                        // Both food rolls are made up front, but the second item is added only
                        // without TRUST_ISSUES.
                        ITEM_TYPES foodReward = InventoryManager.instance.GetRandomFoodReward();
                        ITEM_TYPES foodReward2 = InventoryManager.instance.GetRandomFoodReward();
                        InventoryManager.instance.AddItemToInventory(foodReward, 1);
                        if(!MaladyManager.instance.HasMalady(MaladyTypes.TRUST_ISSUES))
                            InventoryManager.instance.AddItemToInventory(foodReward2, 1);
                        theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(foodReward);
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.MEDICAL_CHECK:
                        theBodyText.text = "你做了体检，感觉身体健康状况好了一些，预防了染上下一个疾病的可能性";
                        // takenVitamins protects once against bin food. TrashYes clears it instead
                        // of making the character ill.
                        Tramp.theTramp.takenVitamins = true;
                        theIconImage.sprite = drugsSprite;
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.SUPPORT_GROUP:
                        theBodyText.text = "和别人敞开心扉会让你感到更快乐";
                        if(!MaladyManager.instance.HasMalady(MaladyTypes.TRUST_ISSUES))
                            Tramp.theTramp.changeHappiness(12);
                        else
                            Tramp.theTramp.changeHappiness(7);
                        theIconImage.sprite = theHappySprite;
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.FOOD_STAMPS:
                        theBodyText.text = "你获得了一些食品券！";
                        if(!MaladyManager.instance.HasMalady(MaladyTypes.TRUST_ISSUES))
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FOOD_STAMP, 2);
                        else
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FOOD_STAMP, 1);
                        theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.FOOD_STAMP);
                        theIconImage.enabled = true;
                        break;
                    case CharityEvent.TYPES.ADDICTION_COUNCILLING:
                        // Counselling adds one day to each abstinence counter and arms
                        // addictionCounsellingActive, which halves the next withdrawal penalty. If
                        // that extra day pushes a counter past its recovery time, the addiction is
                        // removed at once and the game saved. The NO_ADDICT popups are queued
                        // behind this one, because isShowing is already true.
                        theBodyText.text = "在戒断治疗咨询获得的帮助坚定了你的决心！\n\n戒断剩余时间以及戒断反应减少一天。";
                        theIconImage.sprite = theHappySprite;
                        Tramp.theTramp.daysWithoutDrinking++;
                        Tramp.theTramp.daysWithoutSmoking++;
                        GameManager.theGameManager.daysWithoutDrugs++;
                        GameManager.theGameManager.addictionCounsellingActive = true;
                        if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT) && Tramp.theTramp.daysWithoutDrinking > MaladyManager.instance.GetAlcRecoveryTime())
                        {
                            MaladyManager.instance.RemoveAlcAddiction();
                            thePopup.ShowPopup(POPUP_TYPES.NO_ADDICT_DRINK, "");
                            Tramp.theTramp.daysWithoutDrinking = 0;
                            GameManager.theGameManager.saveGame();
                        }
                        // Drug recovery also needs no drugs taken today. Unlike drink and smoking,
                        // its day counter is not reset here.
                        if(MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT) && !GameManager.theGameManager.hasTakenDrugsToday && GameManager.theGameManager.daysWithoutDrugs > MaladyManager.instance.GetDrugsRecoveryTime())
                        {
                            MaladyManager.instance.RemoveDrugAddiction();
                            thePopup.ShowPopup(POPUP_TYPES.NO_ADDICT_DRUGS, "");
                            GameManager.theGameManager.saveGame();
                        }
                        if(MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT) && Tramp.theTramp.daysWithoutSmoking > MaladyManager.instance.GetCigRecoveryTime())
                        {
                            MaladyManager.instance.RemoveCigAddiction();
                            thePopup.ShowPopup(POPUP_TYPES.NO_ADDICT_SMOKE, "");
                            Tramp.theTramp.daysWithoutSmoking = 0;
                            GameManager.theGameManager.saveGame();
                        }
                        theIconImage.enabled = true;
                        break;
                }
                break;
            case POPUP_TYPES.ANTI_HOMELESS_BENCH:
                theTitleText.text = "长椅";
                theBodyText.text = "我也许可以睡在这里……\n\n但这些长椅的摆放角度很奇怪，就好像专门为了阻止像我这样的人在上面休息一样。";
                break;
            case POPUP_TYPES.CITY_EVENT_POLICE:
                theTitleText.text = "- 城市事件 -\n警务拨款";
                // Levels 1 and 3 have their own text, and any other level uses the generic funding
                // message.
                var eventLevel = GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING);
                switch(eventLevel)
                {
                    case 1:
                        theBodyText.text = "\n该市命令警方要积极阻止流浪人员翻找垃圾。";
                        break;
                    case 3:
                        theBodyText.text = "\n该市强制给警察分配了逮捕数量指标……";
                        break;
                    default:
                        theBodyText.text = "\n该市增加了对警察的拨款，城市里的巡逻警察增多。";
                        break;
                }
                theIconImage.sprite = policeSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_WELFARE:
                theTitleText.text = "- 城市事件 -\n福利削减";
                theBodyText.text = "\n该市削减了福利，导致收容所的效率降低……";
                // At welfare-cut level 2, the shelter buildings are closed as soon as this popup
                // is set up.
                if(GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) == 2)
                    GameManager.theGameManager.CloseDownShelterBuildings();
                theIconImage.sprite = theSadSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_ANTI_HOMELESS_BENCHES:
                theTitleText.text = "- 城市事件 -\n反流浪人员措施";
                theBodyText.text = "\n该市正在采取措施驱赶特定地区的流浪人员。";
                // At level 2, buildings are set to turn away homeless people as soon as this popup
                // is set up.
                if(GovEvent.instance.GetEventLevel(GovEvent.TYPE.ANTI_SLEEP_BENCHES) == 2)
                    GameManager.theGameManager.SetBuildingsTurnAwayHomeless();
                theIconImage.sprite = theSadSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_WASTE_DISPOSAL:
                theTitleText.text = "- 城市事件 -\n垃圾处理拨款";
                theBodyText.text = "\n该市增加了垃圾处理的财政拨款，街上的垃圾越来越少，垃圾桶都逐渐变空了。";
                theIconImage.sprite = theSadSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_INFLATION:
                theTitleText.text = "- 城市事件 -\n通货膨胀";
                theBodyText.text = "\n该市经济不景气导致物价上涨。";
                theIconImage.sprite = theSadSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_TABLOID:
                theTitleText.text = "- 城市事件 -\n小报消息";
                // Rolls 0 to 2, 3 to 6 and 7 to 9 each pick one of three stories.
                var tabloidAction = Random.Range(0,10);
                if(tabloidAction < 3)
                    theBodyText.text = "\n一家小报社刊登了一篇报道说，很多流浪人员都秘密地住上了豪宅。\n\n人们的友善度降低了……";
                else if(tabloidAction < 7)
                    theBodyText.text = "\n一家小报社刊登了一篇报道说，很多流浪人员靠乞讨挣得比平均工资还多。\n\n人们的友善度降低了……";
                else if(tabloidAction < 10)
                    theBodyText.text = "\n一家小报社刊登了一篇报道说，许多流浪人员明明有家，还拿着政府的救济过生活。\n\n人们的友善度降低了……";
                theIconImage.sprite = newsSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.CITY_EVENT_PEST:
                theTitleText.text = "- 城市事件 -\n虫鼠之害";
                theBodyText.text = "\n该城市里到处都是觅食的老鼠和狐狸……";
                theIconImage.sprite = ratSprite;
                theIconImage.enabled = true;
                break;
            case POPUP_TYPES.PEST:
                theTitleText.text = "虫鼠患";
                // Rolls 0 to 2, 3 to 5 and 6 to 9 each pick a message. Losing the food itself
                // happens in the code that requests this popup.
                int randomPest = Random.Range(0,10);
                if(randomPest < 3)
                    theBodyText.text = "你的部分食物晚上被虫鼠给吃掉了……";
                else if(randomPest < 6)
                    theBodyText.text = "你醒来时发现有只狐狸在你的背包里翻找。\n\n它带着部分食物跑了。";
                else
                    theBodyText.text = "一只老鼠发现了你的食物。\n\n部分食物被偷了。";
                break;
            case POPUP_TYPES.PARK_PICNIC_SEARCH:
                theTitleText.text = "搜索野餐区";
                // There is a 30% chance of finding something, or 20% in winter. rand2 runs from 0
                // to 11: 1, 2 and 7 give scrap, 3 a blanket, 4 beer, and the other seven values
                // food.
                float chance2 = 0.3f;
                if(GameManager.theGameManager.isWinter)
                    chance2 = 0.2f;
                if(Random.value < chance2)
                {
                    int rand2 = Random.Range(0,12);
                    // Owning a blanket turns a 3 into a 4, so beer replaces a second blanket.
                    if(rand2 == 3 && InventoryManager.instance.GetItemCount(ITEM_TYPES.BLANKET) > 0)
                        rand2 += 1;
                    switch(rand2)
                    {
                        case 1:
                        case 7:
                        case 2:
                            ITEM_TYPES item = ITEM_TYPES.TRASH;
                            theBodyText.text = "嗯，今天这里没找到什么有用的，但你找到了些可以回收利用的东西。";
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(item);
                            theIconImage.enabled = true;
                            // The scrap count starts at 6 to 12 and is lowered one at a time until
                            // CanAddScrap accepts it. If nothing fits, 0 is added.
                            int rand = Random.Range(6,13);
                            for(int i = rand; i > 0; i--)
                            {
                                if(InventoryManager.instance.CanAddScrap(rand))
                                    break;
                                rand -= 1;
                            }
                            InventoryManager.instance.AddItemToInventory(item, rand);
                            break;
                        case 3:
                            ITEM_TYPES item2 = ITEM_TYPES.BLANKET;
                            theBodyText.text = "惊喜！有人留了张毯子在这儿！这下可暖和多了……";
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(item2);
                            theIconImage.enabled = true;
                            InventoryManager.instance.AddItemToInventory(item2, 1);
                            break;
                        case 4:
                            ITEM_TYPES item3 = ITEM_TYPES.BEER;
                            theBodyText.text = "看起来有人举办了一场派对，还剩下了一些啤酒！";
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(item3);
                            theIconImage.enabled = true;
                            // The upper bound of Unity's integer Random.Range is exclusive, so
                            // this yields 1.
                            InventoryManager.instance.AddItemToInventory(item3, Random.Range(1,2));
                            break;
                        default:
                            ITEM_TYPES food = InventoryManager.instance.GetRandomFoodReward();
                            string foodName = InventoryManager.instance.GetItemName(food);
                            theBodyText.text = "真是走运，你找到了个完好的" + foodName + "!";
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(food);
                            theIconImage.enabled = true;
                            InventoryManager.instance.AddItemToInventory(food, 1);
                            break;
                    }
                }
                else
                    theBodyText.text = "该死。这儿啥也没有。";
                break;
            case POPUP_TYPES.PARK_PICNIC_BEG:
                theTitleText.text = "在公园乞讨";
                // About 35% of attempts get a random food item. Otherwise a roll of 0 to 2 picks
                // the response.
                if(Random.value > 0.65f)
                {
                    ITEM_TYPES food2 = InventoryManager.instance.GetRandomFoodReward();
                    string foodName2 = InventoryManager.instance.GetItemName(food2);
                    theBodyText.text = "你真走运，获得了一个" + foodName2 +"!";
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(food2);
                    theIconImage.enabled = true;
                    InventoryManager.instance.AddItemToInventory(food2, 1);
                }
                else
                {
                    // Rolls 0 and 1 cost 1 and 2 happiness and show the icon. Roll 2 is simply
                    // ignored and leaves the icon as SetupUI left it.
                    int begResult = Random.Range(0,3);
                    switch(begResult)
                    {
                        case 0:
                            theBodyText.text = "你被愤怒的父母驱赶着离开了……";
                            Tramp.theTramp.changeHappiness(-1);
                            theIconImage.enabled = true;
                            break;
                        case 1:
                            theBodyText.text = "你因为打扰了别人，被人咆哮着骂了个狗血喷头！";
                            Tramp.theTramp.changeHappiness(-2);
                            theIconImage.enabled = true;
                            break;
                        default:
                            theBodyText.text = "大家都对你视而不见……";
                            break;
                    }
                    theIconImage.sprite = theSadSprite;
                }
                break;
            case POPUP_TYPES.PARK_MYSTERY:
                theTitleText.text = "公园事件";
                // The body comes from MysteryParkEvent, which must already hold the current
                // event's text when this popup is shown.
                theBodyText.text = MysteryParkEvent.instance.currentEventText;
                break;
            case POPUP_TYPES.CAMP_STEAL:
            case POPUP_TYPES.CAMP_STEAL_FAIL:
                theTitleText.text = "偷窃";
                break;
            case POPUP_TYPES.LIBRARY_BOOK_EFFECT:
                theTitleText.text = "图书馆藏书";
                // The message reflects the book effect LibraryMenu holds. An effect with no case
                // leaves the body as it was.
                switch(LibraryMenu.instance.currentBookEffect)
                {
                    case BOOK_EFFECTS.CONCENTRATION:
                        theBodyText.text = "读书提高了你的专注！";
                        break;
                    case BOOK_EFFECTS.IDEALISM:
                        theBodyText.text = "读书让你变得更加理想主义了！";
                        break;
                    case BOOK_EFFECTS.INSPIRATION:
                        theBodyText.text = "读书激发了你的学习兴趣！";
                        break;
                    case BOOK_EFFECTS.SCRAP_MASTER:
                        theBodyText.text = "读书让你学到了更多收废品的新方法！";
                        break;
                    case BOOK_EFFECTS.PEOPLE_SKILLS:
                        theBodyText.text = "读书让你学到了人际交往的技巧！";
                        break;
                    case BOOK_EFFECTS.REALISM:
                        theBodyText.text = "读书让你变得更加实事求是了！";
                        break;
                    case BOOK_EFFECTS.MUSIC_THEORY:
                        theBodyText.text = "读书让你学到了一些乐理！";
                        break;
                    case BOOK_EFFECTS.SURVIVAL_SKILLS:
                        theBodyText.text = "读书让你学到了一些保暖的方法！";
                        break;
                }
                break;
            case POPUP_TYPES.JAIL_ITEM_GONE:
                theTitleText.text = "物品被没收";
                break;
            case POPUP_TYPES.WORKBUFF_BEING_WATCHED:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "有些员工发现了你在街头做的事情。经理现在在看着你。";
                break;
            case POPUP_TYPES.WORKBUFF_SORE_BACK:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "在糟糕的状态下工作让你腰酸背痛……";
                break;
            case POPUP_TYPES.WORKBUFF_PUNCTUAL:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "你很守时，引起了经理的注意。";
                break;
            case POPUP_TYPES.WORKBUFF_PAYRISE:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "你总是干干净净、干劲十足地去上班。你涨工资了！";
                break;
            case POPUP_TYPES.WORKBUFF_DISLIKED:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "你工作时不讲卫生，引起了部分同事的反感。";
                break;
            case POPUP_TYPES.WORKBUFF_TRUSTED:
                theTitleText.text = "获得了职业特性";
                theBodyText.text = "你工作了一段时间，同事们开始信任你了。";
                break;
            case POPUP_TYPES.WORK_WARNING:
                theTitleText.text = "行政警告";
                theBodyText.text = "你的工作表现很差。\n\n如果不改正，就会被解雇。想办法提高清洁值和幸福值。";
                break;
            case POPUP_TYPES.WORK_WARNING_LATE:
                theTitleText.text = "行政警告";
                theBodyText.text = "你上班迟到。\n\n如果不改正，就会被解雇。";
                break;
            case POPUP_TYPES.MALADY_DEPRESSION:
                theTitleText.text = "新疾病";
                // Malady bodies come from MaladyManager.GetText, so their wording lives there.
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.DEPRESSION);
                break;
            case POPUP_TYPES.MALADY_ALC_HEADACHES:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.ALC_HEADACHES);
                break;
            case POPUP_TYPES.MALADY_ALC_TOLERANCE:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.ALC_TOLERANCE);
                break;
            case POPUP_TYPES.MALADY_ALC_LIVER:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.ALC_LIVER_DAMAGE);
                break;
            case POPUP_TYPES.MALADY_CIG_STRESS:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.CIG_STRESSED);
                break;
            case POPUP_TYPES.MALADY_CIG_APPETITE:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.CIG_APPETITE_LOSS);
                break;
            case POPUP_TYPES.MALADY_CIG_SMOKERSLUNG:
                theTitleText.text = "新疾病";
                theBodyText.text = MaladyManager.instance.GetText(MaladyTypes.CIG_SMOKERS_LUNG);
                break;
            case POPUP_TYPES.RESIDENCY_LOST:
                theTitleText.text = "失去居留身份";
                theBodyText.text = "你有很长一段时间没在上次住的收容所里住了。\n\n你的居留身份已被取消。";
                break;
            case POPUP_TYPES.ACCOUNT_BLOCKED:
                theTitleText.text = "银行账户冻结";
                theBodyText.text = "银行发现你失去了常住地址和身份证明。\n\n在重新获得居留身份之前，你的银行账户被冻结。";
                break;
            case POPUP_TYPES.RESIDENCY_GAIN:
                theTitleText.text = "获得居留身份";
                theBodyText.text = "你获得了该收容所的居留身份。\n\n只要不离开该地区，就可以增加饥饿值回复和开立银行账户的机会。";
                break;
            case POPUP_TYPES.DAY_LABOUR_PROMPT:
                theTitleText.text = "要等着找零工吗?";
                theBodyText.text = "在这里等待过往车辆提供零工机会。\n\n打零工可能会有风险，而且会有其他人跟你争抢工作机会。";
                // After the closing hour the prompt still opens, with a note added. SetupUI has
                // hidden Yes in that case.
                if(TimeManager.hours >= DayLabourManager.CLOSED_HOUR)
                    theBodyText.text += "\n不过，今天已经太迟了。";
                break;
            case POPUP_TYPES.CHARACTER_UNLOCK:
                theTitleText.text = "新故事";
                theBodyText.text = "解锁了新故事……";
                // The perk sound plays from the text setup, whether or not the caller passed
                // custom text.
                MusicManager.theMusicManager.DoPerkSound();
                break;
            case POPUP_TYPES.MAGAZINE_REWARD:
                // chance5 runs from 0 to 99. Under 25 gives +3 to 5 happiness (25%), 25 to 54
                // gives study (30%), and 55 and up gives a perk boost (45%).
                var chance5 = Random.Range(0,100);
                theTitleText.text = "杂志";
                // With every perk owned, the roll drops by 50 to a range of -50 to 49. That gives
                // 75% happiness, 25% study and no perk boost.
                if(PerkManager.instance.HasAllPerks())
                    chance5 -= 50;
                if(chance5 < 25)
                {
                    theBodyText.text = "读了些有趣的书让你变快乐了！";
                    theIconImage.sprite = theHappySprite;
                    Tramp.theTramp.changeHappiness(Random.Range(3,6));
                }
                else if(chance5 < 55)
                {
                    theBodyText.text = "阅读有趣的文章增加了你的知识！";
                    theIconImage.sprite = theStudySprite;
                    // BOOKWORM raises the study gain from 2–3 to 4–6.
                    if(GameManager.theGameManager.HasPerk(GameManager.thePerks.BOOKWORM))
                        Tramp.theTramp.changeStudy(Random.Range(4,7));
                    else
                        Tramp.theTramp.changeStudy(Random.Range(2,4));
                }
                else
                {
                    theBodyText.text = "阅读真实的故事让你学到了些关于生活的事情。\n你会提早获得下一个天赋！";
                    theIconImage.sprite = perkSprite;
                    // Picks one of seven perk trees (0 begging up to 6 busking) whose total is
                    // under 10, rerolling until one qualifies.
                    var chance6 = Random.Range(0,7);
                    // Without a guitar, a 6 becomes 7, which no case accepts, so busking gets
                    // rerolled away.
                    if(chance6 == 6 && InventoryManager.instance.GetItemCount(ITEM_TYPES.GUITAR) < 1)
                        chance6 += 1;
                    bool ready = false;
                    while(!ready)
                    {
                        switch(chance6)
                        {
                            case 0:
                                if(PerkManager.instance.beggingPerkTotal < 10)
                                    ready = true;
                                break;
                            case 1:
                                if(PerkManager.instance.streetPerkTotal < 10)
                                    ready = true;
                                break;
                            case 2:
                                if(PerkManager.instance.survivalPerkTotal < 10)
                                    ready = true;
                                break;
                            case 3:
                                if(PerkManager.instance.scavengingPerkTotal < 10)
                                    ready = true;
                                break;
                            case 4:
                                if(PerkManager.instance.crimePerkTotal < 10)
                                    ready = true;
                                break;
                            case 5:
                                if(PerkManager.instance.workStudyPerkTotal < 10)
                                    ready = true;
                                break;
                            case 6:
                                if(PerkManager.instance.buskingPerkTotal < 10)
                                    ready = true;
                                break;
                        }
                        if(!ready)
                            chance6 = Random.Range(0,7);
                    }

                    // The chosen tree gets 20 to 29 points.
                    switch(chance6)
                    {
                        case 0:
                            PerkManager.instance.IncreaseBegging(Random.Range(20,30));
                            break;
                        case 1:
                            PerkManager.instance.IncreaseStreet(Random.Range(20,30));
                            break;
                        case 2:
                            PerkManager.instance.IncreaseSurvival(Random.Range(20,30));
                            break;
                        case 3:
                            PerkManager.instance.IncreaseScavenging(Random.Range(20,30));
                            break;
                        case 4:
                            PerkManager.instance.IncreaseCrime(Random.Range(20,30));
                            break;
                        case 5:
                            PerkManager.instance.IncreaseWorkStudy(Random.Range(20,30));
                            break;
                        case 6:
                            PerkManager.instance.IncreaseBusking(Random.Range(20,30));
                            break;
                    }
                }
                // This type's icon object is re-activated because SCRATCHCARD and other setups can
                // deactivate it.
                theIconImage.enabled = true;
                theIconImage.gameObject.SetActive(true);
                break;
            case POPUP_TYPES.TOILET_CLOSED:
                theTitleText.text = "厕所关门";
                theBodyText.text = "晚上8点后公厕会关门。";
                break;
            case POPUP_TYPES.DAY_LABOUR_BAD_EVENT:
                theTitleText.text = "零工完成！";
                // NO_PAY gives nothing. INJURY pays the wages, adds the INJURED malady and costs 2
                // happiness. ABUSE pays the wages and costs 4 happiness.
                switch(DayLabourManager.instance.currentJob.theBadEvent)
                {
                    case DayLabourManager.LABOUR_EVENTS.NO_PAY:
                        theBodyText.text = "工作做完了……但我真的付不起你的钱。抱歉了！";
                        break;
                    case DayLabourManager.LABOUR_EVENTS.INJURY:
                        theBodyText.text = "工作做完了……但你在工作的时候受伤了。\n\n赚得 £"+DayLabourManager.instance.currentJob.wages.ToString("F2")+"!";
                        Tramp.theTramp.giveCash(DayLabourManager.instance.currentJob.wages);
                        MaladyManager.instance.AddMalady(MaladyTypes.INJURED);
                        Tramp.theTramp.changeHappiness(-2);
                        break;
                    case DayLabourManager.LABOUR_EVENTS.ABUSE:
                        theBodyText.text = "工作做完了……但你在工作的时候受到了骚扰和虐待。\n\n赚得 £"+DayLabourManager.instance.currentJob.wages.ToString("F2")+"!";
                        Tramp.theTramp.changeHappiness(-4);
                        Tramp.theTramp.giveCash(DayLabourManager.instance.currentJob.wages);
                        break;
                }
                // Every bad outcome still grants 10 work/study progress.
                PerkManager.instance.IncreaseWorkStudy(10);
                break;
            case POPUP_TYPES.DAY_LABOUR_REWARD:
                theTitleText.text = "零工完成！";
                switch(DayLabourManager.instance.currentJob.jobType)
                {
                    case DayLabourManager.JOB_TYPES.HOUSEKEEPING:
                        theBodyText.text = "你为一个生活优越的人打扫了房间。\n\n赚得 £" + DayLabourManager.instance.currentJob.wages.ToString("F2")+"!";
                        break;
                    case DayLabourManager.JOB_TYPES.FACTORY_WORK:
                        theBodyText.text = "你在工厂完成了一次轮班。\n\n赚得 £" + DayLabourManager.instance.currentJob.wages.ToString("F2")+"!";
                        break;
                    case DayLabourManager.JOB_TYPES.ODD_JOBS:
                        theBodyText.text = "你为一个陌生人做完了杂活。\n\n赚得 £" + DayLabourManager.instance.currentJob.wages.ToString("F2")+"!";
                        break;
                }
                // Every good outcome pays the job's wages and 15 work/study progress, whatever the
                // job type.
                Tramp.theTramp.giveCash(DayLabourManager.instance.currentJob.wages);
                PerkManager.instance.IncreaseWorkStudy(15);
                break;
            case POPUP_TYPES.MALADY_PARANOIA:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有妄想症。使用收容所时会损失幸福值。";
                break;
            case POPUP_TYPES.MALADY_ANXIETY:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有焦虑症。与行人和警察的互动产生的负面影响会更为严重。";
                break;
            case POPUP_TYPES.MALADY_LEARNING_DIFFICULTIES:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有学习困难症。学习效率降低。";
                break;
            case POPUP_TYPES.MALADY_SOCIALLY_INEPT:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有社交焦虑症。乞讨效率降低。";
                break;
            case POPUP_TYPES.MALADY_AUTISM:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有自闭症。可能会遭受感官超负荷的折磨。";
                break;
            case POPUP_TYPES.MALADY_ADHD:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有多动症。脑力流失会更为严重，学习时间会更长。";
                break;
            case POPUP_TYPES.MALADY_SCHIZOPHRENIA:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有精神分裂症。可能会产生妄想。";
                break;
            case POPUP_TYPES.MALADY_BI_POLAR:
                theTitleText.text = "心理健康";
                theBodyText.text = "你有双向情感障碍。每天都会变得狂躁或抑郁。";
                break;
            case POPUP_TYPES.DELUSION_NO_TOILETS:
                theTitleText.text = "他们在看我";
                theBodyText.text = "我刚看到他们中的一个进了厕所！\n可能是在镜子后面装摄像头。\n\n今天我不能再冒险进去了……";
                break;
            case POPUP_TYPES.DELUSION_NO_SHELTERS:
                theTitleText.text = "他们在看我";
                theBodyText.text = "他们到收容所来了！我觉得他们这次没发现我。\n\n可是……今晚我不能再冒险进去了！";
                break;
            case POPUP_TYPES.DELUSION_NO_LIBRARIES:
                theTitleText.text = "他们在看我";
                theBodyText.text = "图书馆。我看见其中一个人进去了……他们要来了吗?\n\n最好不要靠近那里……";
                break;
            case POPUP_TYPES.SENSORY_OVERLOAD_JOB:
                theTitleText.text = "感官超负荷";
                string desc2 = "";
                // The text follows the current job. With no job, the body ends up empty.
                switch(JobsMenu.currentJob)
                {
                    case JobsMenu.jobTypes.CONSTRUCTION:
                        desc2 = "锤子。钻头。那些噪音……我受不了了。\n\n他们找到我的时候，我在墙后面跳摇滚舞；我只是想把它从脑子里赶出去……我希望他们能理解我。";
                        break;
                    case JobsMenu.jobTypes.SHOP_ASSISTANT:
                        desc2 = "好多好多人。苛刻的顾客，明亮的灯光，混乱一团……\n\n我突然大喊一声……所有人都盯着我看。我希望他们能理解我。";
                        break;
                    case JobsMenu.jobTypes.CAFE:
                        desc2 = "盘子上刀叉的叮当声，人声，灯光……\n\n我又发作了。我只能尖叫着抓自己的胳膊……我只是想把它从脑子里赶出去。我希望他们能理解我。";
                        break;
                    case JobsMenu.jobTypes.FAST_FOOD:
                        desc2 = "忙碌的服务员喋喋不休，没完没了的订单，经理们的叫喊……\n\n我不得不走到外面去跺脚，大声喊叫进行发泄……我希望他们能理解我。";
                        break;
                    case JobsMenu.jobTypes.STREET_CLEANER:
                        desc2 = "气味，凝视，汽车……\n\n我不想伤害自己……我只是想把它从脑子里赶出去。我希望他们能理解我……";
                        break;
                }
                theBodyText.text = desc2;
                break;
            case POPUP_TYPES.DAY_LABOUR_TOO_LATE:
                theTitleText.text = "打零工";
                theBodyText.text = "可以在这儿等着有风险的工作，但现在太晚了。\n\n下午2点前要回来。";
                break;
            case POPUP_TYPES.SIGN_DESTROYED:
                theTitleText.text = "牌子被毁";
                theBodyText.text = "你的牌子被大雨打坏了。";
                // The sign leaves the inventory when this popup is set up, not when it is
                // dismissed.
                InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.BEGGING_SIGN, 1);
                break;
            case POPUP_TYPES.ITEM_LOST:
                theTitleText.text = "物品丢失";
                theBodyText.text = "有些东西夜里被偷了……";
                break;
            case POPUP_TYPES.MAIN_MENU_PROMPT:
                theTitleText.text = "返回主菜单？";
                theBodyText.text = "确定要返回主菜单吗?\n\n昨晚到现在的进度将会丢失。";
                break;
            case POPUP_TYPES.PARKED_CAR_PROMPT:
                theTitleText.text = "停靠的车辆";
                theBodyText.text = "那里停靠着一辆车。里面可能有东西，但是强行打开会很危险……\n\n别被警察发现你在做这种事！";
                negButton.GetComponentInChildren<Text>().text = "算了";
                posButton.GetComponentInChildren<Text>().text = "闯入";
                break;
            case POPUP_TYPES.PARKED_CAR_REWARD:
                theTitleText.text = "偷窃";
                // The reward was chosen in advance on the parked car. FOOD adds 2 or 3 random
                // foods, leaving the last one's sprite on the icon. CASH gives a whole-pound
                // amount from 9 to 14.
                var reward = ParkedCarMenu.instance.currentParkedCar.currentItem;
                switch(reward)
                {
                    case ParkedCar.PARKED_CAR_ITEMS.FOOD:
                        var foodRare = Random.Range(2,4);
                        for(int i = 0; i < foodRare; i++)
                        {
                            var food = InventoryManager.instance.GetRandomFoodReward();
                            theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(food);
                            InventoryManager.instance.AddItemToInventory(food, 1);
                        }
                        theBodyText.text = "你在车里找到些吃的！";
                        break;
                    case ParkedCar.PARKED_CAR_ITEMS.CASH:
                        float cash = Random.Range(9,15);
                        theBodyText.text = "你找到了 £" + cash.ToString("F2") + "在车里！";
                        Tramp.theTramp.giveCash(cash);
                        break;
                    case ParkedCar.PARKED_CAR_ITEMS.RADIO:
                        theBodyText.text = "这儿啥也没有。不过这个收音机可以拿去卖了……";
                        theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.RADIO);
                        theIconImage.enabled = true;
                        theIconImage.gameObject.SetActive(true);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.RADIO, 1);
                        break;
                }
                break;
            case POPUP_TYPES.MALADY_DRUGS_EMPTY:
                theTitleText.text = "新疾病";
                theBodyText.text = "这个世界越来越空虚了……为什么还要去和它有瓜葛呢?";
                break;
            case POPUP_TYPES.MALADY_DRUGS_BROKEN:
                theTitleText.text = "新疾病";
                theBodyText.text = "你对药物的滥用正在将身体推向崩溃的边缘……";
                break;
            case POPUP_TYPES.NO_ADDICT_DRUGS:
                theTitleText.text = "意志力";
                theBodyText.text = "你克服了享乐。";
                // The achievement is reported only when a SteamContoller instance exists.
                // Character unlocks are checked for the ADDICT class, and the drug counter is
                // reset.
                if(SteamContoller.instance)
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.BEAT_BLISS_ADDICTION);
                ProgressionManager.instance.CheckCharacterUnlocks(GameManager.CHARACTER_CLASS.ADDICT);
                GameManager.theGameManager.drugsTakenCount = 0;
                break;
            case POPUP_TYPES.DRUG_DEALER:
                theTitleText.text = "经销商";
                theBodyText.text = "需要点什么吗？我这儿有你要的东西。换£7或者别的什么东西。";
                noButtonText.text = "算了";
                // Selling a radio takes precedence over paying cash, matching the order in
                // YesButton. Without a radio and with under £7, the label turns red but the button
                // stays clickable.
                if(InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO) > 0)
                    yesButtonText.text = "卖掉收音机";
                else if(Tramp.cashAmount >= 7f)
                    yesButtonText.text = "享乐 £7";
                else
                {
                    yesButtonText.text = "享乐 £7";
                    yesButtonText.color = Color.red;
                }
                resButtonText.text = "无视";
                break;
            case POPUP_TYPES.MALADY_DIRTY_CLOTHES:
                theTitleText.text = "新疾病";
                theBodyText.text = "你有一段时间没洗衣服了。如果不去洗衣房，清洁值上限会限制为50。";
                theIconImage.sprite = dirtyClothesSprite;
                break;
            case POPUP_TYPES.MALADY_INJURED:
                theTitleText.text = "新疾病";
                theBodyText.text = "你受伤了。行走速度减慢，持续一天。";
                theIconImage.sprite = injuredSprite;
                break;
            case POPUP_TYPES.MALADY_HAGGARD:
                theTitleText.text = "新疾病";
                theBodyText.text = "饥饿时间过长，你变憔悴了。行走会减少大量饥饿值，不过会增加乞讨成功率……";
                break;
            case POPUP_TYPES.INJURED_CURED:
                theTitleText.text = "不再受伤";
                theBodyText.text = "伤口愈合了，伤已经好了。";
                break;
            case POPUP_TYPES.HAGGARD_CURED:
                theTitleText.text = "不再憔悴";
                theBodyText.text = "最近吃得不错，你不再憔悴了。";
                break;
            case POPUP_TYPES.WASHING_CLOTHES:
                theTitleText.text = "洗衣房";
                if(Time.timeScale == 1f)
                {
                    // At normal speed the wash counts as done: dirty clothes are cleared, hygiene
                    // +100, and the three laundrette buttons are shown again.
                    if(MaladyManager.instance.HasMalady(MaladyTypes.DIRTY_CLOTHES))
                        MaladyManager.instance.RemoveMalady(MaladyTypes.DIRTY_CLOTHES);
                    DoRewardIcon();
                    LaundretteMenu.instance.washButton.SetActive(true);
                    LaundretteMenu.instance.leaveButtonObject.SetActive(true);
                    LaundretteMenu.instance.premiumWashButton.SetActive(true);
                    Tramp.theTramp.changeHygiene(100);
                    theBodyText.text = "衣服变得干净整洁了！";
                    resButton.gameObject.SetActive(true);
                    if(LaundretteMenu.instance) LaundretteMenu.instance.SetCanUse();
                }
                else
                {
                    // While time is still sped up, only the clock runs.
                    StartClock();
                    theBodyText.text = "正在洗衣服……";
                }
                break;
            case POPUP_TYPES.JOB_EVENT:
            case POPUP_TYPES.JOB_EVENT_CHOICE:
                theTitleText.text = "工作事件";
                break;
            case POPUP_TYPES.RESIDENCY_LOST_VIA_EVENT:
                theTitleText.text = "失去居留身份";
                theBodyText.text = "你的居留身份已被取消……";
                break;
            case POPUP_TYPES.FIRED_AFTER_WARNING:
                theTitleText.text = "被解雇";
                theBodyText.text = "在被多次警告要注意个人卫生和工作积极性之后，你被解雇了。";
                break;
            case POPUP_TYPES.WASHING_CLOTHES_PREMIUM:
                theTitleText.text = "洗衣房";
                if(Time.timeScale == 1f)
                {
                    if(MaladyManager.instance.HasMalady(MaladyTypes.DIRTY_CLOTHES))
                        MaladyManager.instance.RemoveMalady(MaladyTypes.DIRTY_CLOTHES);
                    DoRewardIcon();
                    // Identical to the standard wash apart from its text.
                    LaundretteMenu.instance.premiumWashButton.SetActive(true);
                    LaundretteMenu.instance.washButton.SetActive(true);
                    LaundretteMenu.instance.leaveButtonObject.SetActive(true);
                    Tramp.theTramp.changeHygiene(100);
                    theBodyText.text = "衣服变得干净整洁了！高质量洗衣让衣服变得整洁如新！";
                    resButton.gameObject.SetActive(true);
                    if(LaundretteMenu.instance) LaundretteMenu.instance.SetCanUse();
                }
                else
                {
                    StartClock();
                    theBodyText.text = "正在洗衣服……";
                }
                break;
            case POPUP_TYPES.BUS_NEW_AREA:
                theTitleText.text = "前往新地区?";
                theBodyText.text = "你将搬离到城市的另一个区域，且无法返回原住地。确定要前往吗?";
                negButton.GetComponentInChildren<Text>().text = "否";
                posButton.GetComponentInChildren<Text>().text = "是";
                break;
            case POPUP_TYPES.GOT_BILLS_NUMBER:
                theTitleText.text = "新电话号码";
                theBodyText.text = "你现在可以打电话给比尔了，问问他在哪儿，好好聊一聊……";
                break;
            case POPUP_TYPES.GOT_MAGGIES_NUMBER:
                theTitleText.text = "新电话号码";
                theBodyText.text = "你现在可以打电话给玛吉了，问问他在哪儿，好好聊一聊……";
                break;
            case POPUP_TYPES.GOT_JOES_NUMBER:
                theTitleText.text = "新电话号码";
                theBodyText.text = "你现在可以打电话给乔了，问问他在哪儿，好好聊一聊……";
                break;
            case POPUP_TYPES.GOT_DEALERS_NUMBER:
                theTitleText.text = "新电话号码";
                theBodyText.text = "你现在可以打电话给经销商了，问问他在哪儿，好好聊一聊……";
                break;
            case POPUP_TYPES.BILL_TEACHING:
                theTitleText.text = "睿智之言";
                theIconImage.sprite = perkSprite;
                theIconImage.enabled = true;
                currentTeachingType = PERK_TYPES.SCAVENGING;
                // Random.value is drawn twice. Under 0.4 on the first draw gives STREET (40%).
                // Otherwise a second draw over 0.5 gives SURVIVAL (30% overall), and the rest stay
                // SCAVENGING (30%).
                if(Random.value < 0.4f)
                    currentTeachingType = PERK_TYPES.STREET;
                else if(Random.value > 0.5f)
                    currentTeachingType = PERK_TYPES.SURVIVAL;
                switch(currentTeachingType)
                {
                    default:
                        theBodyText.text = "好，我这儿可以给你些如何找东西的小提示……";
                        break;
                    case PERK_TYPES.STREET:
                        theBodyText.text = "听好了，你得知道要怎样保证自己的安全……";
                        break;
                    case PERK_TYPES.SURVIVAL:
                        theBodyText.text = "好，我就来教你一些生存技能……";
                        break;
                }
                break;
            case POPUP_TYPES.JOE_SUPPORT:
                theTitleText.text = "街头赞助商";
                theBodyText.text = "有个可以依靠的人真好。\n\n你可以说出你的渴望，减少它们在你脑海里冒出来的次数……";
                // Joe's support arms the same counselling flag that halves the next withdrawal
                // penalty.
                GameManager.theGameManager.addictionCounsellingActive = true;
                break;
            case POPUP_TYPES.PERIOD:
                theTitleText.text = "生理期";
                theBodyText.text = "你的生理期来了。如果不使用卫生用品，你的清洁值会快速下降";
                break;
            case POPUP_TYPES.COLD_WARNING:
                theTitleText.text = "冻僵";
                theBodyText.text = "你快冻僵了！在冬季之中如果不想办法保暖，幸福值会飞速下降！\n\n可进入图书馆、公厕或者其他建筑物来快速取暖！";
                break;
        }

        // Scales the icon by its pixel size. Over 42 px on either side stays 1:1, 32 to 42 becomes
        // 1.5× (truncated), and anything smaller 2.5×. Example: a 40×20 sprite becomes 60×30, and
        // a 16×16 sprite 40×40. A sprite must be set whenever the icon is enabled.
        if(theIconImage.enabled)
        {
            if(theIconImage.sprite.textureRect.width > 42 || theIconImage.sprite.textureRect.height > 42)
            {
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*1f);
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*1f);
            }
            else if(theIconImage.sprite.textureRect.width >= 32 || theIconImage.sprite.textureRect.height >= 32)
            {
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (int)(theIconImage.sprite.textureRect.width*1.5f));
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (int)(theIconImage.sprite.textureRect.height*1.5f));
            }
            else
            {
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*2.5f);
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*2.5f);
            }
            // The hygiene sprite is put back to 1:1 whatever band it fell in.
            if(theIconImage.sprite == hygieneSprite)
            {
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*1f);
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*1f);
            }
            iTween.PunchScale(theIconImage.gameObject, new Vector3(1.08f,1.08f,1.08f), 1.2f);
        }
    }

    /// <summary>
    /// Sets the body to the description of GameManager.lastPerkAwarded. A perk with no case leaves
    /// the body empty. The two addiction entries get warning text instead of the inventory hint.
    /// </summary>
    void SetupPerkText()
    {
        string desc = "";
        switch (GameManager.theGameManager.lastPerkAwarded)
        {
            case GameManager.thePerks.DOG:
                desc = "获得“狗狗”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.LOVE:
                desc = "获得“爱心”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.STREETSAVVY:
                desc = "获得“街头机灵鬼”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.SURVIVOR:
                desc = "获得“幸存者”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.EXPLORER:
                desc = "获得“探险家”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.TRAVELLER:
                desc = "获得“旅行家”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.WORKETHICS:
                desc = "获得“职业道德”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.EMPLOYEE:
                desc = "获得“雇员”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.EXPERIENCED:
                desc = "获得“经验丰富”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.PRO:
                desc = "获得“专业”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.SHELTERED:
                desc = "获得“庇护”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.SHELTER_REG:
                desc = "获得“收容所常客”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.BEGGAR:
                desc = "获得“乞丐”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.M_BEGGAR:
                desc = "获得“乞丐大师”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.STRONG_STOMACH:
                desc = "获得“大胃王”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.FORAGER:
                desc = "获得“粮草征收人”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.HEALTHY:
                desc = "获得“健康”天赋！可进入背包查看。";
                break;

            case GameManager.thePerks.CIG_ADDICT:
                desc = "你染上了烟瘾。每天都要抽烟，否则便会损失幸福值，除非几天不抽烟你也能活下去……";
                break;
            case GameManager.thePerks.ALC_ADDICT:
                desc = "你染上了酒瘾。每天都要喝酒，否则便会损失幸福值，除非几天不喝酒你也能活下去……";
                break;
            case GameManager.thePerks.CHARISMA:
                desc = "获得“悉心照料”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.CHARM:
                desc = "获得“魅力”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.AMATEUR:
                desc = "获得“业余”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.PERFORMER:
                desc = "获得“演员”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.HOME:
                desc = "获得“家园”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.COLLECTOR:
                desc = "获得“收藏家”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.RECYCLER:
                desc = "获得“回收专业户”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.SIZE_UP:
                desc = "获得“评估师”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.HEART_OF_STONE:
                desc = "获得“铁石心肠”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.EMOTIONAL_WALL:
                desc = "获得“情感墙”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.THIEF:
                desc = "获得“窃贼”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.VAGRANT:
                desc = "获得“无业游民”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.SLIPPERY:
                desc = "获得“狡猾”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.DUMPSTER_DIVER:
                desc = "获得“淘垃圾专业户”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.LOOKOUT:
                desc = "获得“守望者”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.PRACTICALLY_INVISIBLE:
                desc = "获得“隐身”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.STUDENT:
                desc = "获得“学生”天赋！可进入背包查看。";
                break;
            case GameManager.thePerks.AMBITION:
                desc = "获得“雄心”天赋！可进入背包查看。";
                break;
            default:
                break;
        }
        theBodyText.text = desc;
    }

    /// <summary>
    /// Entry point for every popup. It shows at once only when no popup or night event is up and no
    /// blocking state applies; otherwise it falls through to the queue at the end. Optional
    /// arguments: someText replaces the body, iconSprite replaces the icon (sized by the same pixel
    /// rules), perkType feeds PERK_CHOICE, and customSize forces a square icon size.
    /// </summary>
    public void ShowPopup(POPUP_TYPES aType, string someText = "", Sprite iconSprite = null, PERK_TYPES perkType = PERK_TYPES.BEGGING, float customSize = 0)
    {
        if(isShowing == false && NightEvent.isShowing == false)
        {
            // Each empty branch is a blocking state that sends the request to the queue below.
            // They are 20:50 to 20:59, the laundrette (except its own wash popups), a moving bus,
            // the bank, an area change, a conversation, the shelter menu, and the pause menu
            // (except the listed menu-safe types).
            if(TimeManager.hours == 20 && TimeManager.minutes >= 50) {}
            else if(LaundretteMenu.isShowing && aType != POPUP_TYPES.WASHING_CLOTHES && aType != POPUP_TYPES.WASHING_CLOTHES_PREMIUM) {}
            else if(BusManager.instance.busMoving) {}
            else if(BankMenu.isShowing) {}
            else if(GameManager.theGameManager.movingArea) {}
            else if(Person.someoneIsTalking) {}
            else if(ShelterMenu.isShowing) {}
            else if(PauseMenu.isShowing && aType != Popup.POPUP_TYPES.MAIN_MENU_PROMPT && aType != Popup.POPUP_TYPES.QUIT && aType != Popup.POPUP_TYPES.RESET && aType != Popup.POPUP_TYPES.MAGAZINE_REWARD && aType != Popup.POPUP_TYPES.SCRATCHCARD && aType != Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT && aType != Popup.POPUP_TYPES.STUDY) {}
            else
            {
                // Per-show state is reset here. theType is set before SetupUI and SetupText
                // because both switch on it.
                selectionFinished = false;
                finished = false;
                theType = aType;
                theIconImage.transform.localScale = Vector3.one;
                if(aType == POPUP_TYPES.PERK || aType == POPUP_TYPES.PERK_CHOICE)
                {
                    // PERK_CHOICE skips the normal setup and shows the perk chooser instead of
                    // text and buttons. If CreateChoice has nothing to offer, the popup is marked
                    // finished and nothing is shown or queued. isShowing is raised by the Fade
                    // coroutine rather than here.
                    if(aType == POPUP_TYPES.PERK_CHOICE)
                    {
                        perkAwardMenuObject.SetActive(true);
                        theBodyText.text = "";
                        theTitleText.text = "";
                        if(!PerkChooser.instance.CreateChoice(perkType))
                        {
                            finished = true;
                            selectionFinished = true;
                            perkAwardMenuObject.SetActive(false);
                            return;
                        }
                        MusicManager.theMusicManager.DoPerkSound();

                        // Passing null restores the default cursor. Linux uses the Auto mode, and
                        // other platforms force the software cursor.
                        if(Application.platform == RuntimePlatform.LinuxPlayer) Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                        else Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);

                        DoPunchITween();
                        resButton.gameObject.SetActive(false);
                        negButton.gameObject.SetActive(false);
                        posButton.gameObject.SetActive(false);
                        // The running fade is stopped first, so an unfinished fade-out cannot
                        // fight this fade-in.
                        StopCoroutine("Fade");
                        StartCoroutine("Fade", true);
                        return;
                    }
                    else
                        MusicManager.theMusicManager.DoPerkSound();
                }
                // isShowing is raised before the text setup, so any ShowPopup made during setup
                // (SIGN_DESTROYED, the NO_ADDICT types) is queued behind this one.
                isShowing = true;
                perkAwardMenuObject.SetActive(false);
                SetupUI();
                if(someText != "")
                    SetupText(someText);
                else
                    SetupText();
                // Sound cue by outcome: the bad fanfare for setbacks and the minor fanfare for
                // rewards. Other types play nothing here.
                switch (aType)
                {
                    case POPUP_TYPES.ADDICTED_ALC:
                    case POPUP_TYPES.SICK:
                    case POPUP_TYPES.FIRED:
                    case POPUP_TYPES.EXIT:
                    case POPUP_TYPES.LOW_HAPPINESS:
                    case POPUP_TYPES.WITHDRAWAL_SMOKE:
                    case POPUP_TYPES.WITHDRAWAL_DRINK:
                    case POPUP_TYPES.STEAL_FAIL:
                    case POPUP_TYPES.POLICE_EYE:
                    case POPUP_TYPES.BECAME_ADDICTED:
                    case POPUP_TYPES.DRUG_WITHDRAWAL:
                    case POPUP_TYPES.ADDICTED_SMOKE:
                    case POPUP_TYPES.CITY_EVENT_POLICE:
                    case POPUP_TYPES.CITY_EVENT_WELFARE:
                    case POPUP_TYPES.CITY_EVENT_ANTI_HOMELESS_BENCHES:
                    case POPUP_TYPES.CITY_EVENT_WASTE_DISPOSAL:
                    case POPUP_TYPES.CITY_EVENT_INFLATION:
                    case POPUP_TYPES.CITY_EVENT_TABLOID:
                    case POPUP_TYPES.CITY_EVENT_PEST:
                    case POPUP_TYPES.CAMP_STEAL_FAIL:
                    case POPUP_TYPES.MALADY_ALC_HEADACHES:
                    case POPUP_TYPES.MALADY_ALC_TOLERANCE:
                    case POPUP_TYPES.MALADY_ALC_LIVER:
                    case POPUP_TYPES.MALADY_CIG_APPETITE:
                    case POPUP_TYPES.MALADY_CIG_SMOKERSLUNG:
                    case POPUP_TYPES.MALADY_CIG_STRESS:
                    case POPUP_TYPES.FIRED_AFTER_WARNING:
                    case POPUP_TYPES.COLD_WARNING:
                    case POPUP_TYPES.MALADY_DIRTY_CLOTHES:
                    case POPUP_TYPES.MALADY_HAGGARD:
                        MusicManager.theMusicManager.DoBadFanfare();
                        break;
                    case POPUP_TYPES.CURED:
                    case POPUP_TYPES.STEAL_SUCCESS:
                    case POPUP_TYPES.CHARITY:
                    case POPUP_TYPES.MAGAZINE_REWARD:
                    case POPUP_TYPES.DAY_LABOUR_REWARD:
                    case POPUP_TYPES.GOT_BILLS_NUMBER:
                    case POPUP_TYPES.GOT_MAGGIES_NUMBER:
                    case POPUP_TYPES.GOT_JOES_NUMBER:
                    case POPUP_TYPES.GOT_DEALERS_NUMBER:
                    case POPUP_TYPES.BILL_TEACHING:
                    case POPUP_TYPES.JOE_SUPPORT:
                    case POPUP_TYPES.PARKED_CAR_REWARD:
                        MusicManager.theMusicManager.MinorFanfareSFX();
                        break;
                }

                if(Application.platform == RuntimePlatform.LinuxPlayer) Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                else Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);

                DoPunchITween();
                
                // START_BONUS replaces the normal panel with its own object.
                if(theType == POPUP_TYPES.START_BONUS)
                {
                    startBonusObject.SetActive(true);
                    perkAwardMenuObject.SetActive(false);
                    popupObject.SetActive(false);
                }
                else
                {
                    startBonusObject.SetActive(false);
                    perkAwardMenuObject.SetActive(false);
                    popupObject.SetActive(true);
                }

                // The caller's sprite is applied after SetupText, so it overrides any sprite
                // chosen there and is sized by the same three pixel bands.
                if(iconSprite != null)
                {
                    theIconImage.sprite = iconSprite;
                    theIconImage.enabled = true;
                    if(theIconImage.sprite.textureRect.width > 42 || theIconImage.sprite.textureRect.height > 42)
                    {
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*1f);
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*1f);
                    }
                    else if(theIconImage.sprite.textureRect.width >= 32 || theIconImage.sprite.textureRect.height >= 32)
                    {
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (int)(theIconImage.sprite.textureRect.width*1.5f));
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (int)(theIconImage.sprite.textureRect.height*1.5f));
                    }
                    else
                    {
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*2.5f);
                        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*2.5f);
                    }
                }
                // customSize forces a square icon and lifts it by a third of the size. For
                // example, 60 gives a 60×60 icon raised 20 above its resting y.
                if(customSize != 0)
                {
                    theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, customSize);
                    theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, customSize);
                    theIconImage.transform.localPosition = new Vector3(theIconImage.transform.localPosition.x, iconYPosition + (customSize/3f), theIconImage.transform.localPosition.z);
                }
                // Fade(true) raises isShowing on its first step, and only then does the popup
                // accept input.
                StopCoroutine("Fade");
                StartCoroutine("Fade", true);
                return;
            }
        }
        // queue this one for later
        if(theType == POPUP_TYPES.NO_SHOP && aType == POPUP_TYPES.NO_SHOP) return;
        // Like NO_SHOP just above, a repeat of this type is dropped rather than queued. The check
        // compares with theType, the most recently shown type, which keeps its value after that
        // popup has closed.
        if(theType == POPUP_TYPES.TOILET_CLOSED && aType == POPUP_TYPES.TOILET_CLOSED) return;
        // Everything else waits in its own coroutine. Several can be pending at once, and each
        // calls ShowPopup again when its wait ends.
        StartCoroutine(QueuePopup(aType, someText, iconSprite, perkType, customSize));
    }

    /// <summary>
    /// Punch-scales the whole popup and schedules a scale reset 0.75 s later, just after the 0.62 s
    /// punch.
    /// </summary>
    void DoPunchITween()
    {
        iTween.PunchScale(gameObject, new Vector3(0.85f, 0.85f, 0.85f), 0.62f);
        StartCoroutine(FixScalingAfterPunch(0.75f));
    }

    /// <summary>
    /// Stops any iTween still running on the popup and snaps its scale back to 1 if it is still
    /// visible (alpha above 0.5), so an interrupted punch cannot leave it the wrong size.
    /// </summary>
    IEnumerator FixScalingAfterPunch(float delay)
    {
        yield return new WaitForSeconds(delay);
        iTween.Stop(gameObject);
        if(gameObject.activeInHierarchy && theCanvas.alpha > 0.5f)
            transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Types recorded by QueuePopup while waiting, used to refuse a second wait while BENCH, TRASH
    /// or OTHER_TRAMP is the current type. Each entry is theType at the moment the wait began.
    /// </summary>
    List<POPUP_TYPES> queuedTypes = new List<POPUP_TYPES>();

    /// <summary>
    /// Waits one frame at a time while any blocking state holds, then calls ShowPopup. The
    /// condition mirrors ShowPopup's, except that the laundrette exemption here covers only
    /// WASHING_CLOTHES. ShowPopup checks everything again, and if it is still blocked the request
    /// is queued once more.
    /// </summary>
    IEnumerator QueuePopup(POPUP_TYPES aType, string someText, Sprite iconSprite = null, PERK_TYPES perkType = PERK_TYPES.BEGGING, float customSize = 0)
    {
        switch(theType)
        {
            case POPUP_TYPES.BENCH:
            case POPUP_TYPES.TRASH:
            case POPUP_TYPES.OTHER_TRAMP:
                if(queuedTypes.Contains(theType))
                    yield break;
                break;
        }
        queuedTypes.Add(theType);
        // When several waiters are released on the same frame, the first ShowPopup raises
        // isShowing before returning. The rest then queue again, so pending popups come out one at
        // a time.
        while(isShowing || NightEvent.isShowing || (TimeManager.hours == 20 && TimeManager.minutes >= 50)
                || (LaundretteMenu.isShowing && aType != POPUP_TYPES.WASHING_CLOTHES) || BusManager.instance.busMoving || BankMenu.isShowing || GameManager.theGameManager.movingArea || Person.someoneIsTalking || ShelterMenu.isShowing
                || (PauseMenu.isShowing && aType != Popup.POPUP_TYPES.MAIN_MENU_PROMPT && aType != Popup.POPUP_TYPES.QUIT && aType != Popup.POPUP_TYPES.LIBRARY_BOOK_EFFECT && aType != Popup.POPUP_TYPES.STUDY && aType != Popup.POPUP_TYPES.RESET && aType != Popup.POPUP_TYPES.MAGAZINE_REWARD && aType != Popup.POPUP_TYPES.SCRATCHCARD)) yield return null;
        // Removes one matching entry, letting a later request of that kind wait again.
        if(queuedTypes.Contains(theType))
            queuedTypes.Remove(theType);
        ShowPopup(aType, someText, iconSprite, perkType, customSize);
    }

    /// <summary>
    /// Normal close. It clears the building's stolen flag, stops the character, resets a slowed
    /// timeScale below 1 to 1 and fades out. A sped-up timeScale above 1 is left alone. isShowing
    /// drops only when the fade ends.
    /// </summary>
    public void Hide()
    {
        if(BuildingMenu.instance)
            BuildingMenu.instance.hasStolen = false;
        Tramp.theTramp.StopMoving();
        if(Time.timeScale < 1f)
            Time.timeScale = 1f;
        tutorialCounter = 0;
        StopCoroutine("Fade");
        StartCoroutine("Fade", false);
    }

    /// <summary>
    /// Immediate close with no fade. Unlike Hide, it does not stop the character, skips the TRASH
    /// illness follow-up and leaves startBonusObject and popupObject as they are.
    /// </summary>
    public void HideFast()
    {
        if(BuildingMenu.instance)
            BuildingMenu.instance.hasStolen = false;
        if(Time.timeScale < 1f)
            Time.timeScale = 1f;
        tutorialCounter = 0;
        theCanvas.alpha = 0;
        theCanvas.interactable = false;
        theCanvas.blocksRaycasts = false;
        isShowing = false;
    }

    /// <summary>
    /// Fades alpha in scaled time. t grows by deltaTime × 8 per frame, and the loop snaps to the
    /// target once t passes 0.86. Example at 60 fps: the step is about 0.133, so t reaches 0.93 on
    /// the eighth pass, after seven frames or about 0.12 s. A sped-up game fades faster.
    /// </summary>
    IEnumerator Fade(bool fadeIn)
    {
        var startAlpha = theCanvas.alpha;
        var destinationAlpha = 0f;
        if(fadeIn == true)
        {
            destinationAlpha = 1f;
            // Raising isShowing at the very start of a fade-in makes requests made during the fade
            // queue. Input is enabled only once the popup is fully opaque.
            isShowing = true;
        }
        for(float t = 0; t < 1; t += Time.deltaTime*8f)
        {
            theCanvas.alpha = Mathf.Lerp(startAlpha, destinationAlpha, t);
            if(t > 0.86f)
            {
                theCanvas.alpha = destinationAlpha;
                break;
            }
            yield return null;
        }
        theCanvas.alpha = destinationAlpha;
        if(fadeIn)
        {
            isShowing = true;
            theCanvas.interactable = true;
            theCanvas.blocksRaycasts = true;
            // The punch tween is stopped 0.4 s after the fade completes.
            yield return new WaitForSeconds(0.4f);
            iTween.Stop(gameObject);
        }
        else
        {
            // After a TRASH popup closes with trampMadeIll set, the character says one of four
            // lines. If they are not already sick, 2 s later they become sick and a SICK popup is
            // requested, which queues because isShowing stays true until this coroutine ends. If
            // they are already sick, they lose 2 happiness instead.
            if(theType == POPUP_TYPES.TRASH)
            {
                if(trampMadeIll)
                {
                    string trashMessage = "我感觉不太好……";
                    switch(Random.Range(0,4))
                    {
                        case 0:
                            trashMessage = "呃，我不应该吃那个的……";
                            break;
                        case 1:
                            trashMessage = "呕……好难受。";
                            break;
                        case 2:
                            trashMessage = "我感觉我要吐了。";
                            break;
                        case 3:
                            trashMessage = "……我肚子好痛。";
                            break;
                    }
                    Tramp.theTramp.saySomething(trashMessage);
                    if(Tramp.theTramp.isSick == false)
                    {
                        yield return new WaitForSeconds(2f);
                        Tramp.theTramp.isSick = true;
                        ShowPopup(POPUP_TYPES.SICK, "");
                        trampMadeIll = false;
                    }
                    else
                        Tramp.theTramp.changeHappiness(-2, true, 1.5f);
                }
            }
            // Puts back the default content root and disables input. isShowing is cleared last, so
            // a queued popup can start only after this cleanup.
            startBonusObject.SetActive(false);
            popupObject.SetActive(true);
            theCanvas.interactable = false;
            theCanvas.blocksRaycasts = false;
            isShowing = false;
        }
    }
    /// <summary>
    /// Restarts DoClock by name, so a second call replaces the running clock instead of running a
    /// second one.
    /// </summary>
    void StartClock()
    {
        StopCoroutine("DoClock");
        StartCoroutine("DoClock");
    }

    /// <summary>
    /// Fills the clock while an activity is fast-forwarded. divider sets the pace: 26 to start, ×
    /// (hours × 2) for a job, × study hours / 2 for study, then × the whole part of timeScale. t
    /// advances by deltaTime / divider, and fillAmount = Lerp(fill, 1, t) eases towards 1. The loop
    /// ends once the fill passes 0.97.
    /// </summary>
    IEnumerator DoClock()
    {
        theClock.fillAmount = 0;
        theClock.transform.localScale = Vector3.one;
        float divider = 26f;
        if(theType == POPUP_TYPES.JOB)
        {
            // Shift lengths in hours: construction and shop 5, café and street cleaning 6, fast
            // food 4, and 1 for any other job value.
            int jobHours = 1;
            switch(JobsMenu.currentJob)
            {
                case JobsMenu.jobTypes.CONSTRUCTION:
                    jobHours = 5;
                    break;
                case JobsMenu.jobTypes.SHOP_ASSISTANT:
                    jobHours = 5;
                    break;
                case JobsMenu.jobTypes.CAFE:
                    jobHours = 6;
                    break;
                case JobsMenu.jobTypes.FAST_FOOD:
                    jobHours = 4;
                    break;
                case JobsMenu.jobTypes.STREET_CLEANER:
                    jobHours = 6;
                    break;
            }
            // Two per hour, so construction's 5 hours gives 26 × 10 = 260.
            divider *= jobHours*2;
        }
        else if(theType == POPUP_TYPES.STUDY)
        {
            // Study takes 2 hours, 3 with ADHD, and 1 fewer with FOCUSED while happiness is over
            // 90. Then divider = 26 × hours / 2, so 3 hours gives 39.
            var studyhours = 2;
            if(MaladyManager.instance.HasMalady(MaladyTypes.ADHD))
                studyhours += 1;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.FOCUSED) && Tramp.theTramp.happiness > 90)
                studyhours -= 1;
            divider *= studyhours;
            divider /= 2f;
        }

        // Scaled deltaTime grows with timeScale, so multiplying by it keeps the fill at a similar
        // real-time pace at any speed-up. The cast drops fractions, so 2.5 counts as 2.
        divider *= (int)Time.timeScale;

        int tickCount = 0;
        float t = 0;
        while(t < 1.0f)
        {
            theClock.fillAmount = Mathf.Lerp(theClock.fillAmount, (1f), t);

            var roundFill = theClock.fillAmount;
            // Tick sounds. A fill of exactly 0 (normally only the first pass) ticks once, then
            // each threshold fires once, guarded by tickCount, with rising pitch. In the else-if
            // chain at most one tick plays per frame, so a big jump in fill catches up over
            // several frames.
            if(roundFill == 0)
            {
                MusicManager.theMusicManager.DoClockTick(0.4f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.2f) && tickCount < 2)
            {
                MusicManager.theMusicManager.DoClockTick(0.6f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.4f) && tickCount < 3)
            {
                MusicManager.theMusicManager.DoClockTick(0.7f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.5f) && tickCount < 4)
            {
                // At the halfway tick a JOB has a 31% chance (rolls 0 to 30) of a job event.
                // Events that need an answer go to PopupInterrupter. The rest get a prepared
                // reward and a JOB_EVENT popup, or a yes/no JOB_EVENT_CHOICE for overtime; if a
                // popup is still up, these requests queue. CAFE_LEAVE_EARLY ends the shift at
                // once.
                if(theType == POPUP_TYPES.JOB)
                {
                    if(Random.Range(0,100) < 31)
                    {
                        var yesText = "是";
                        var noText = "否";
                        shouldBeInterrupted = false;
                        bool canWorkOvertime = false;
                        JobsMenu.theJobsMenu.CreateJobEvent();
                        switch(JobsMenu.theJobsMenu.currentJobEvent)
                        {
                            case JOB_EVENT_TYPES.SHOP_CUSTOMER_STEALING:
                                shouldBeInterrupted = true;
                                break;
                            case JOB_EVENT_TYPES.SHOP_OVERTIME:
                                canWorkOvertime = true;
                                break;
                            case JOB_EVENT_TYPES.SHOP_KEEP_THE_CHANGE:
                                shouldBeInterrupted = true;
                                yesText = "留着";
                                noText = "放入收银台";
                                break;
                            case JOB_EVENT_TYPES.CLEANER_CAN_STEAL:
                                shouldBeInterrupted = true;
                                break;
                            case JOB_EVENT_TYPES.CAFE_LEAVE_EARLY:
                                StopWorkingEarly();
                                break;
                            case JOB_EVENT_TYPES.FASTFOOD_CATCH_STEALING:
                                shouldBeInterrupted = true;
                                break;
                            case JOB_EVENT_TYPES.FASTFOOD_DISCARDED_FOOD_RAID:
                                shouldBeInterrupted = true;
                                break;
                            case JOB_EVENT_TYPES.CLEANER_DIRTY_WASH:
                                break;
                            case JOB_EVENT_TYPES.CLEANER_ALREADY_CLEAN:
                                break;
                            case JOB_EVENT_TYPES.CAFE_TIP:
                                break;
                        }
                        // The reward is prepared only for events with no interrupting question.
                        // GiveNonInterruptJobEventReward pays it when the JOB_EVENT popup is
                        // dismissed.
                        if(!shouldBeInterrupted)
                            JobsMenu.theJobsMenu.SetNonInterruptEventReward();

                        if(shouldBeInterrupted)
                            PopupInterrupter.instance.Show(JobsMenu.theJobsMenu.currentEventText, yesText, noText);
                        else if (!canWorkOvertime)
                            ShowPopup(POPUP_TYPES.JOB_EVENT, JobsMenu.theJobsMenu.currentEventText, JobsMenu.theJobsMenu.currentJobEventReward.theIcon);
                        else
                            ShowPopup(POPUP_TYPES.JOB_EVENT_CHOICE, JobsMenu.theJobsMenu.currentEventText);
                    }
                }
                MusicManager.theMusicManager.DoClockTick(0.7f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.6f) && tickCount < 5)
            {
                MusicManager.theMusicManager.DoClockTick(0.7f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.7f) && tickCount < 6)
            {
                MusicManager.theMusicManager.DoClockTick(0.7f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.8f) && tickCount < 7)
            {
                MusicManager.theMusicManager.DoClockTick(0.7f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.9f) && tickCount < 8)
            {
                MusicManager.theMusicManager.DoClockTick(0.75f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.93f) && tickCount < 9)
            {
                MusicManager.theMusicManager.DoClockTick(0.8f + theClock.fillAmount);
                tickCount += 1;
            }
            else if(roundFill > (0.96f) && tickCount < 10)
            {
                MusicManager.theMusicManager.DoClockTick(0.9f + theClock.fillAmount);
                tickCount += 1;
            }

            // The clock holds here without advancing t while interrupted is set, and resumes from
            // the same fill.
            while(interrupted)
                yield return null;
            // The loop ends at 0.97 instead of waiting for the easing to reach 1. The fill is then
            // set to 1 after the loop.
            if(theClock.fillAmount > 0.97f)
                break;

            yield return null;
            t += Time.deltaTime/divider;
        }

        theClock.fillAmount = 1f;
    }
    /// <summary>
    /// Ends the running clock at full and hands control back to TimeManager to stop
    /// fast-forwarding.
    /// </summary>
    public void StopWorkingEarly()
    {
        StopCoroutine("DoClock");
        theClock.fillAmount = 1f;
        // This is read once by the next JOB text setup, the one StopWaitingAndSpeedUp runs now,
        // which halves the shown pay and then clears the flag.
        stoppedEarly = true;
        TimeManager.theTimeManager.StopWaitingAndSpeedUp();
    }

    /// <summary>
    /// Shrinks the clock away, then applies and reports the study gain for STUDY, or shows a money
    /// icon for JOB. It reads theType when it runs, so it depends on the popup type that started
    /// it.
    /// </summary>
    IEnumerator ShowReward()
    {
        iTween.ScaleTo(theClock.gameObject, Vector3.zero, 0.4f);
        yield return new WaitForSeconds(0.1f);
        theClock.fillAmount = 0;
        theClock.transform.localScale = Vector3.one;
        if(theType == POPUP_TYPES.STUDY)
        {
            MusicManager.theMusicManager.BookSFX();
            // studyRange starts at 2 to 4 and drops by 1 under 80 happiness, 3 under 50 and 7
            // under 30 (cumulative). Reading glasses add 1 to 2, and the result is floored at 1.
            // Example: a roll of 3 at happiness 45 gives 3 - 1 - 2 = 0, which is floored to 1.
            var studyRange = Random.Range(2,5);
            if(Tramp.theTramp.happiness < 80)
                studyRange -= 1;
            if(Tramp.theTramp.happiness < 50)
                studyRange -= 2;
            if(Tramp.theTramp.happiness < 30)
                studyRange -= 4;
            if(InventoryManager.instance.GetItemCount(ITEM_TYPES.READINGGLASSES) > 0)
                studyRange += Random.Range(1,3);
            if(studyRange <= 0)
                studyRange = 1;
            // Bipolar adds 1 when manic and takes 2 otherwise, and the floor of 1 is applied again
            // after it.
            if(MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR))
            {
                if(Tramp.theTramp.isManic)
                    studyRange += 1;
                else
                    studyRange -= 2;
            }
            if(studyRange < 1)
                studyRange = 1;
            // INSPIRATION adds 2, WELL_READ raises anything below 3 to 3, and INSIGHT adds 3 on
            // the first study of the day. The total is capped at 6. Continuing the example: 1 with
            // INSPIRATION becomes 3.
            if(LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.INSPIRATION)
                studyRange += 2;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.WELL_READ) && studyRange < 3)
                studyRange = 3;
            if(!GameManager.theGameManager.hasStudiedToday && GameManager.theGameManager.HasPerk(GameManager.thePerks.INSIGHT))
                studyRange += 3;

            if(studyRange > 6)
                studyRange = 6;
            // HYPER_FOCUS gives a 40% chance of the engrossed result.
            bool isEngrossed = false;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.HYPER_FOCUS) && Random.value > 0.6f)
            {
                isEngrossed = true;
            }
            // The gain passed here is the value capped at 6. The engrossed branch below shows five
            // icons.
            Tramp.theTramp.changeStudy(studyRange);
            if(theType == POPUP_TYPES.STUDY && isEngrossed)
            {
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                studyRange += 3;
                theBodyText.text = "你迷上了学习，而且学到了很多东西！";
            }
            else if(theType == POPUP_TYPES.STUDY && studyRange < 3)
            {
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                theBodyText.text = "你在学习的时候不够专注。";
            }
            else if(theType == POPUP_TYPES.STUDY && studyRange < 5)
            {
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                theBodyText.text = "你学习了一段时间。";
            }
            else if(theType == POPUP_TYPES.STUDY)
            {
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.STUDY);
                Tramp.theTramp.changeHappiness(1);
                theBodyText.text = "你低头学习了一段时间，学到了不少东西！";
            }
            // Refreshes every study bar that exists so the new study value shows at once.
            if(theType == POPUP_TYPES.STUDY)
            {
                if(LibraryMenu.isShowing)
                {
                    LibraryMenu.instance.theStudyBar.SetScale();
                    LibraryMenu.instance.UpdateSpeech();
                    LibraryMenu.instance.SetCanUse();
                }
                if(JobsMenu.theJobsMenu != null)
                    JobsMenu.theJobsMenu.theStudyBar.SetScale();
                if(StudyBar.theBar)
                    StudyBar.theBar.SetScale();
            }
        }
        if(theType == POPUP_TYPES.JOB)
            GameManager.theGameManager.ShowRewardIcon(RewardPopIcon.RewardType.MONEY);
    }

    /// <summary>
    /// Restarts ShowReward by name, so only one reward sequence runs at a time.
    /// </summary>
    public void DoRewardIcon()
    {
        StopCoroutine("ShowReward");
        StartCoroutine("ShowReward");
    }

    /// <summary>
    /// Puts the character to sleep on the bench. It marks them as on the bench, fast-forwards time,
    /// remembers where they stood, moves them to the bench, locks movement and plays the sleep
    /// animation.
    /// </summary>
    void BenchLay()
    {
        Tramp.theTramp.ToggleBenchCanvas(true);
        Tramp.theTramp.isOnBench = true;
        TimeManager.theTimeManager.FastForwardTime();
        Tramp.theTramp.previousBenchPosition = Tramp.theTramp.transform.position;
        // -2.2 and -1.6 are the fixed y and z used for the bench. Only x comes from
        // thePositionObject.
        var newPosition = new Vector3(thePositionObject.transform.position.x, -2.2f, -1.6f);
        Tramp.theTramp.canMove = false;
        Tramp.theTramp.isMoving = false;
        GameManager.theGameManager.TogglePauseOff();
        Tramp.theTramp.transform.position = newPosition;
        Tramp.theTramp.theAnimator.switchAnim(TheAnimator.animStates.STATE_SLEEP);
        Tramp.theTramp.StopStuffFast();
        Tramp.theTramp.isOnBench = true;
        // Sleeping in the rain with a begging sign and no umbrella sets the flag that the later
        // BENCH_REWARD popup reports as a destroyed sign.
        if(TimeManager.isRaining && InventoryManager.instance.GetItemCount(ITEM_TYPES.BEGGING_SIGN) > 0 && InventoryManager.instance.GetItemCount(ITEM_TYPES.UMBRELLA) < 1)
            Tramp.theTramp.beggingSignDestroyed = true;
    }

    /// <summary>
    /// Text setup for TRASH. It decides between an empty bin, a doubtful food offer with an Eat
    /// button, or a found item, and grants found items immediately. Every search marks the bin as
    /// searched today and grants scavenging progress, even when nothing is found.
    /// </summary>
    void trashMessage()
    {
        Tramp.theTramp.searchedTrashToday = true;
        int chance = Random.Range(0,100);
        int chance2 = Random.Range(0,100);
        int perkChance = 0;

        // JUNKER gives a 40% chance of 1 to 4 extra scrap, lowered until it fits in the bag.
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.JUNKER) && Random.Range(0,10) < 4)
        {
            int scrapAmount = Random.Range(1,5);
            for(int i = scrapAmount; i > 0; i--)
            {
                if(InventoryManager.instance.CanAddScrap(i))
                    break;
                scrapAmount -= 1;
            }
            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, scrapAmount);
        }
        // With RUMMAGER, rolls 94 to 99 (6%) find £0.25 to £0.90, shown as floating text and a
        // cash icon.
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.RUMMAGER) && Random.Range(0,100) > 93)
        {
            var cashFound = Random.Range(0.25f,0.9f);
            Tramp.theTramp.giveCash(cashFound);
            FloatingTextManager.instance.CreateFloatingText("£"+cashFound.ToString("F2"), Tramp.theTramp.transform.position, 1.8f);
            theIconImage.sprite = cashUpSprite;
            theIconImage.enabled = true;
            theIconImage.gameObject.SetActive(true);
        }

        GameManager.theGameManager.totalTrashUseCount++;
        PerkManager.instance.IncreaseScavenging(Random.Range(1,3));
        theTitleText.text = "垃圾桶";

        // perkChance shifts the "empty" threshold of 62: +15 at waste-disposal level above 1, -7
        // for DUMPSTER_DIVER and -10 for SCOURER. A litter picker instead adds 10 to the roll.
        // Example: with a litter picker and DUMPSTER_DIVER, roll + 10 < 55 means raw rolls 0 to 44
        // (45%) come up empty, down from 62%.
        if(GovEvent.instance != null && GovEvent.instance.GetEventLevel(GovEvent.TYPE.WASTE_DISPOSAL) > 1)
            perkChance += 15;
        if(InventoryManager.instance.GetItemCount(ITEM_TYPES.LITTER_PICKER) > 0)
            chance += 10;
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.DUMPSTER_DIVER))
            perkChance -= 7;
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.SCOURER))
            perkChance -= 10;

        if(chance < 62 + perkChance)
        {
            // The empty-bin line is picked by chance2: 0–19, 20–39, 40–59 (only when hygiene is
            // under 50), and otherwise the last line. Only OK is offered.
            if(chance2 < 20)
                theBodyText.text = "除了垃圾还是垃圾。";
            else if(chance2 < 40)
                theBodyText.text = "这次里面没有吃的。\n\n明天再来瞧瞧吧。";
            else if(chance2 < 60 && Tramp.theTramp.hygiene < 50)
                theBodyText.text = "除了垃圾啥都没有。\n\n天，我身上都开始发臭了……";
            else
                theBodyText.text = "唔，啥也没有。";
            resButton.GetComponentInChildren<Text>().text = "Ok";
            resButton.gameObject.SetActive(true);
            posButton.gameObject.SetActive(false);
            negButton.gameObject.SetActive(false);
        }
        else if(Tramp.theTramp.hunger < 80)
        {
            if(chance2 < 20)
                theBodyText.text = "嗯，找到半块三明治。\n\n真的要吃这个么……?";
            else if(chance2 < 40)
                theBodyText.text = "一些比萨饼面皮。感觉有点坏了啊……\n\n不知道还能不能吃。";
            else if(chance2 < 60)
                theBodyText.text = "嗯，找到一卷没打开过的香肠！\n\n哦，包装打开过的。可是，我好饿……\n\n真的要吃这个么?";
            else
                theBodyText.text = "被咬过的苹果。\n\n不知道还能不能吃。";
            // The poisoning roll is stored for TrashYes. MORSEL_MASTER reveals the raw roll's
            // risk: over 70 reads as fine, 21 to 70 as uncertain, and 0 to 20 as bad, before
            // TrashYes applies any modifiers.
            sickChance = Random.Range(0,100);
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.MORSEL_MASTER))
            {
                if(sickChance > 70)
                    theBodyText.text += "\n\n应该安全的吧。";
                else if(sickChance > 20)
                    theBodyText.text += "\n\n嗯，应该没事的吧……?";
                else
                    theBodyText.text += "\n\n看起来很不好的样子。";
            }
            posButton.gameObject.SetActive(true);

            // SCROUNGER gives a 60% chance of doubling the count of beer, cigarettes or
            // scratchcards found, and of doubling the cash multiplier.
            int chance3 = 1;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.SCROUNGER) && Random.Range(0,10) < 6)
                chance3 += 1;
            
            // A roll above 90 (after the litter picker bonus) turns the offer into a bonus find.
            // chance2 0–9 gives beer, 10–19 cash, 20–49 food, 50–59 cigarettes, 60–69 a
            // scratchcard if unlocked, and otherwise scrap. The Eat button is then replaced by OK.
            if(chance > 90)
            {
                if(chance2 < 10)
                {
                    theBodyText.text = "这里没啥可找的了……\n\n但有一瓶没打开的啤酒！";
                    // With SCHIZOPHRENIA, 40% of beer, cash and food finds are refused and nothing
                    // is granted. Cigarettes, scratchcards and scrap are not affected.
                    if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                    {
                        theBodyText.text += "\n\n一定是他们放这儿的。是陷阱吗?有可能被下药了……还是不要冒这个险了。";
                    }
                    else
                    {
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, chance3);
                        theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.BEER);
                        theIconImage.enabled = true;
                        theIconImage.gameObject.SetActive(true);
                    }
                }
                else if(chance2 < 20)
                {
                    theBodyText.text = "嘁，又是啥都没有……\n\n等一下，垃圾桶旁边有钱呐！";
                    if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                    {
                        theBodyText.text += "\n\n有人放在这儿专门引我上钩的吧。嘁，我才不会上当。";
                    }
                    else
                    {
                        Tramp.theTramp.giveCash(Random.Range(0.2f,0.6f)*chance3);
                        theIconImage.sprite = cashUpSprite;
                    }
                }
                else if(chance2 < 50)
                {
                    ITEM_TYPES food = InventoryManager.instance.GetRandomFoodReward();
                    string foodName = InventoryManager.instance.GetItemName(food);
                    theBodyText.text = "真是走运，你找到了个完好的" + foodName + "!";
                    if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                    {
                        theBodyText.text += "\n\n一定是他们放这儿的。是陷阱吗?有可能被下药了……还是不要冒这个险了。";
                    }
                    else
                    {
                        theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(food);
                        theIconImage.enabled = true;
                        theIconImage.gameObject.SetActive(true);
                        InventoryManager.instance.AddItemToInventory(food, 1);
                    }
                }
                else if(chance2 < 60)
                {
                    theBodyText.text = "这里啥也没有，不过有包没打开的香烟！";
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CIGARETTES, chance3);
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.CIGARETTES);
                    theIconImage.enabled = true;
                    theIconImage.gameObject.SetActive(true);
                }
                else if(chance2 < 70 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SCRATCHCARD))
                {
                    // Each found card adds a credit that makes a losing SCRATCHCARD free of its
                    // happiness penalty.
                    GameManager.theGameManager.foundScratchcardCount++;
                    theBodyText.text = "这次不走运。\n\n哦，但这里有张没刮开过的彩票！";
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCRATCHCARD, chance3);
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.SCRATCHCARD);
                    theIconImage.enabled = true;
                    theIconImage.gameObject.SetActive(true);
                }
                else
                {
                    theBodyText.text = "没有吃的，啥都没有……\n\n不过有些废品可以拿去卖或者回收利用。\n\n你把废品收进了包里。";
                    // Scrap is 2 to 4 plus chance3, lowered until CanAddScrap accepts it. At 0 the
                    // full-bag text is used and 0 is added.
                    var scrapAmount = Random.Range(2,5) + chance3;
                    for(int i = scrapAmount; i > 0; i--)
                    {
                        if(InventoryManager.instance.CanAddScrap(i))
                            break;
                        scrapAmount -= 1;
                    }
                    if(scrapAmount < 1)
                        theBodyText.text = "没有吃的，啥都没有……\n\n不过有些废品可以拿去卖或者回收利用。\n\n可以背包已经满了。";
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, scrapAmount);
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.TRASH);
                    theIconImage.enabled = true;
                    theIconImage.gameObject.SetActive(true); 
                }
                resButton.GetComponentInChildren<Text>().text = "Ok";
                resButton.gameObject.SetActive(true);
                posButton.gameObject.SetActive(false);
                negButton.gameObject.SetActive(false);
            }
            negButton.GetComponentInChildren<Text>().text = "算了";
            posButton.GetComponentInChildren<Text>().text = "吃掉";
        }
        else
        {
            // Not hungry: no food is offered. chance2 picks the result: 0–19 and 20–45 nothing,
            // 46–50 a magazine, 51–54 beer, 55–59 cash, 60–74 food, 75–79 cigarettes, 80–87 a
            // scratchcard if unlocked, and otherwise scrap. Only OK is shown at the end.
            posButton.gameObject.SetActive(true);

            int chance3 = 1;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.SCROUNGER) && Random.Range(0,10) < 6)
                chance3 += 1;
            
            if(chance2 < 20)
                theBodyText.text = "除了垃圾还是垃圾。";
            else if(chance2 < 46)
                theBodyText.text = "这次里面没有吃的。\n\n明天再来瞧瞧吧。";
            else if(chance2 < 51)
            {
                theBodyText.text = "是本旧杂志哎！\n\n你把它放进了包里。";
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MAGAZINE, 1);
                theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.MAGAZINE);
                theIconImage.enabled = true;
                theIconImage.gameObject.SetActive(true);
            }
            else if(chance2 < 55)
            {
                theBodyText.text = "这里没啥可找的了……\n\n但有一瓶没打开的啤酒！";
                if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                {
                    theBodyText.text += "\n\n一定是他们放这儿的。是陷阱吗?有可能被下药了……还是不要冒这个险了。";
                }
                else
                {
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, chance3);
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.BEER);
                    theIconImage.enabled = true;
                    theIconImage.gameObject.SetActive(true);
                }
            }
            else if(chance2 < 60)
            {
                theBodyText.text = "嘁，又是啥都没有……\n\n等一下，垃圾桶旁边有钱呐！";
                if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                {
                    theBodyText.text += "\n\n有人放在这儿专门引我上钩的吧。嘁，我才不会上当。";
                }
                else
                {
                    Tramp.theTramp.giveCash(Random.Range(0.2f,0.6f)*chance3);
                }
            }
            else if(chance2 < 75)
            {
                ITEM_TYPES food = InventoryManager.instance.GetRandomFoodReward();
                string foodName = InventoryManager.instance.GetItemName(food);
                theBodyText.text = "真是走运，你找到了个完好的" + foodName + "!";
                if(MaladyManager.instance.HasMalady(MaladyTypes.SCHIZOPHRENIA) && Random.value > 0.6f)
                {
                    theBodyText.text += "\n\n一定是他们放这儿的。是陷阱吗?有可能被下药了……还是不要冒这个险了。";
                }
                else
                {
                    theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(food);
                    theIconImage.enabled = true;
                    theIconImage.gameObject.SetActive(true);
                    InventoryManager.instance.AddItemToInventory(food, 1);
                }
            }
            else if(chance2 < 80)
            {
                theBodyText.text = "这里啥也没有，不过有包没打开的香烟！";
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CIGARETTES, chance3);
                theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.CIGARETTES);
                theIconImage.enabled = true;
                theIconImage.gameObject.SetActive(true);
            }
            else if(chance2 < 88 && ProgressionManager.instance.IsItemUnlocked(ITEM_TYPES.SCRATCHCARD))
            {
                GameManager.theGameManager.foundScratchcardCount++;
                theBodyText.text = "这次不走运。\n\n哦，但这里有张没刮开过的彩票！";
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SCRATCHCARD, chance3);
                theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.SCRATCHCARD);
                theIconImage.enabled = true;
                theIconImage.gameObject.SetActive(true);
            }
            else
            {
                theBodyText.text = "没有吃的，啥都没有……\n\n不过有些废品可以拿去卖或者回收利用。\n\n你把废品收进了包里。";
                var scrapAmount = Random.Range(2,5) + chance3;
                for(int i = scrapAmount; i > 0; i--)
                {
                    if(InventoryManager.instance.CanAddScrap(i))
                        break;
                    scrapAmount -= 1;
                }
                if(scrapAmount < 1)
                    theBodyText.text = "没有吃的，啥都没有……\n\n不过有些废品可以拿去卖或者回收利用。\n\n可以背包已经满了。";
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, scrapAmount);
                theIconImage.sprite = InventoryManager.instance.GetSpriteForItem(ITEM_TYPES.TRASH);
                theIconImage.enabled = true;
                theIconImage.gameObject.SetActive(true);                
            }
            resButton.GetComponentInChildren<Text>().text = "Ok";
            resButton.gameObject.SetActive(true);
            posButton.gameObject.SetActive(false);
            negButton.gameObject.SetActive(false);
        }
        // Found-item icons are first drawn at twice their pixel size. SetupText's band sizing runs
        // after this returns and sets the final size.
        if(theIconImage.enabled && theIconImage.sprite != null)
        {
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, theIconImage.sprite.textureRect.width*2f);
            theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, theIconImage.sprite.textureRect.height*2f);
        }
    }

    /// <summary>
    /// Eating bin food gives +23 to 33 hunger (24 to 49 with FORAGER) and 4 to 8 scavenging
    /// progress. The illness itself is applied later, when the popup fades out.
    /// </summary>
    void TrashYes()
    {
        var chance3 = Random.Range(0,100);

        GameManager.theGameManager.trashUseCount++;
        PerkManager.instance.IncreaseScavenging(Random.Range(4,9));
        if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.FORAGER])
            Tramp.theTramp.changeHunger(Random.Range(24,50));
        else
            Tramp.theTramp.changeHunger(Random.Range(23,34));
        // STRONG_STOMACH adds 18 to the stored roll and being sick already takes 7. Below 29,
        // without pills, the character falls ill unless vitamins absorb it, and absorbing it uses
        // them up. Example: roll 20 + 18 = 38, so no illness; roll 30 while sick gives 23, so ill.
        if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.STRONG_STOMACH])
            sickChance += 18;

        if(Tramp.theTramp.isSick)
            sickChance -= 7;

        if(sickChance < 29 && !Tramp.theTramp.takenPills)
        {
            if(Tramp.theTramp.takenVitamins)
                Tramp.theTramp.takenVitamins = false;
            else
                trampMadeIll = true;
        }
    }

    /// <summary>
    /// Handles the positive choice for the current type, then hides the popup. TUTORIAL is the
    /// exception: it moves to the next page and stays open. DAY_LABOUR_PROMPT also differs and
    /// closes at once with HideFast. Scene changes and quitting reset timeScale to 1 first.
    /// </summary>
    public void YesButton()
    {
        // One selection per popup. TUTORIAL is exempt because its Next button is pressed
        // repeatedly.
        if(selectionFinished && theType != POPUP_TYPES.TUTORIAL)
            return;
        selectionFinished = true;
        MusicManager.theMusicManager.Click();
        switch(theType)
        {
            case POPUP_TYPES.PARKED_CAR_PROMPT:
                ParkedCarMenu.instance.StartBreakIn();
                break;
            case POPUP_TYPES.MAIN_MENU_PROMPT:
                Time.timeScale = 1f;
                MusicManager.theMusicManager.StopMusic(true);
                // GameManager's coroutines are stopped before scene 0 loads, so none of them keeps
                // running during the scene change.
                GameManager.theGameManager.StopAllCoroutines();
                SceneManager.LoadScene(0);
                break;
            case POPUP_TYPES.RESET:
                Time.timeScale = 1f;
                // BigReset runs before loading scene 0, so the new scene starts from the reset
                // state.
                GameManager.theGameManager.BigReset();
                SceneManager.LoadScene(0);
                break;
            case POPUP_TYPES.QUIT:
                Time.timeScale = 1f;
                // Quit saves the game and flushes PlayerPrefs before the application quits.
                GameManager.theGameManager.saveGame();
                PlayerPrefs.Save();
                Application.Quit();
                break;
            case POPUP_TYPES.TRASH:
                TrashYes();
                break;
            case POPUP_TYPES.BENCH:
                BenchLay();
                break;
            case POPUP_TYPES.EXIT:
                break;
            case POPUP_TYPES.TUTORIAL:
                DoNextTutorial();
                return;
            case POPUP_TYPES.OTHER_TRAMP:
                // OTHER_TRAMP offers this button only with at least £1, as set up in SetupUI.
                Popup.currentOtherTramp.GiveCash();
                break;
            case POPUP_TYPES.DAY_LABOUR_PROMPT:
                // Waiting starts at once and the popup closes without a fade.
                DayLabourManager.instance.StartWaiting();
                HideFast();
                return;
            case POPUP_TYPES.DRUG_DEALER:
                // A radio is traded before cash is spent, matching the label chosen in SetupText.
                // With neither, nothing is bought but the popup still closes.
                if(InventoryManager.instance.GetItemCount(ITEM_TYPES.RADIO) > 0)
                {
                    InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DRUGS, 1);
                    InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.RADIO, 1);
                }
                    else if(Tramp.cashAmount >= 7)
                    {
                        Tramp.theTramp.giveCash(-7f);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DRUGS, 1);
                    }
                break;
            case POPUP_TYPES.BUS_NEW_AREA:
                // The bus trip starts here. While the bus is moving, ShowPopup queues any new
                // popup.
                BusManager.instance.StartBus(BusManager.destinations.NEW_AREA);
                break;
        }
        Hide();
    }

    /// <summary>
    /// Negative choice: it declines the tutorial, or starts talking to the other person. Bill,
    /// Maggie and Joe get a full conversation once met, and anyone else gets
    /// OtherTramp.Talk(false). There is no selectionFinished guard here.
    /// </summary>
    public void NoButton()
    {
        MusicManager.theMusicManager.Click();
        if(theType == POPUP_TYPES.TUTORIAL)
            TutorialManager.instance.NoTutorial();
        if(theType == POPUP_TYPES.OTHER_TRAMP)
        {
            if(currentOtherTramp.characterType == TRAMP_TYPES.BILL && StoryManager.instance.metBill)
                TalkManager.instance.InitiateTalk(TalkZoomTypes.NO_ZOOM, currentOtherTramp.characterType, CONVERSATION_TYPES.REGULAR);
            else if(currentOtherTramp.characterType == TRAMP_TYPES.MAGGIE && StoryManager.instance.metMaggie)
                TalkManager.instance.InitiateTalk(TalkZoomTypes.NO_ZOOM, currentOtherTramp.characterType, CONVERSATION_TYPES.REGULAR);
            else if(currentOtherTramp.characterType == TRAMP_TYPES.JOE && StoryManager.instance.metJoe)
                TalkManager.instance.InitiateTalk(TalkZoomTypes.NO_ZOOM, currentOtherTramp.characterType, CONVERSATION_TYPES.REGULAR);
            else
                currentOtherTramp.Talk(false);
        }

        Hide();
    }

    /// <summary>
    /// OK/Resume. It applies the effects that belong to dismissing the popup (job pay, job-event
    /// reward, withdrawal penalties, firing, Bill's teaching), then hides it.
    /// </summary>
    public void ResumeButton()
    {
        // Repeat clicks are ignored once a selection is made, except on tutorial pages.
        if(finished || selectionFinished)
        {
            if(theType != POPUP_TYPES.TUTORIAL)
            return;
        }
        selectionFinished = true;
        MusicManager.theMusicManager.Click();
        // Closing NO_SHOP or TOILET_CLOSED also zooms the camera back out.
        if(theType == POPUP_TYPES.NO_SHOP || theType == POPUP_TYPES.TOILET_CLOSED)
            Tramp.theTramp.DoZoom(false);
        if(theType == POPUP_TYPES.JOB)
        {
            // While time is still sped up the job is in progress, so Resume stops here.
            if(Time.timeScale > 1f)
                return;
            // Pay is hours × hourly rate × paymod, where paymod is 1, +0.15 for PAY_RISE and +0.1
            // for WORKETHICS. Example: construction is 5 × 4.25 = £21.25, or 5 × 4.25 × 1.25 =
            // £26.56 with both bonuses.
            float paymod = 1f;
            
            if(JobsMenu.theJobsMenu != null && JobsMenu.theJobsMenu.currentWorkBuffs.Contains(WORK_BUFFS.PAY_RISE))
                paymod = 1.15f;
            if(GameManager.theGameManager.HasPerk(GameManager.thePerks.WORKETHICS))
                paymod += 0.1f;
            switch(JobsMenu.currentJob)
            {
                case JobsMenu.jobTypes.CONSTRUCTION:
                    Tramp.theTramp.giveCash(5*(4.25f*paymod));
                    break;
                case JobsMenu.jobTypes.SHOP_ASSISTANT:
                    Tramp.theTramp.giveCash(5*(3.25f*paymod));
                    break;
                case JobsMenu.jobTypes.CAFE:
                    Tramp.theTramp.giveCash(6*(3f*paymod));
                    break;
                case JobsMenu.jobTypes.FAST_FOOD:
                    Tramp.theTramp.giveCash(4*(2.75f*paymod));
                    break;
                case JobsMenu.jobTypes.STREET_CLEANER:
                    Tramp.theTramp.giveCash(6*(2.25f*paymod));
                    break;
            }
            // Autism gives an 18% chance, after each paid shift, of a sensory overload popup and a
            // work warning. The popup queues behind this one.
            if(MaladyManager.instance.HasMalady(MaladyTypes.AUTISM) && Random.value < 0.18f)
            {
                ShowPopup(POPUP_TYPES.SENSORY_OVERLOAD_JOB, "");
                GameManager.theGameManager.workWarningsRecieved++;
                JobsMenu.theJobsMenu.CheckJobWarnings();
            }
            // Overtime is used once. Time waits until four hours past the current hour, and
            // another JOB popup is requested, which queues until this one has faded out.
            if(Tramp.hasJob && JobsMenu.theJobsMenu.willWorkOvertime) 
            {
                JobsMenu.theJobsMenu.willWorkOvertime = false;
                TimeManager.theTimeManager.WaitToHour((int)(TimeManager.hours+4f));
                thePopup.ShowPopup(Popup.POPUP_TYPES.JOB, "");
            }
        }
        if(theType == POPUP_TYPES.JOB_EVENT)
        {
            GiveNonInterruptJobEventReward();
        }
        // Withdrawal penalties land on dismissal: drink -16 and smoking -10, halved while
        // counselling is active, which this uses up.
        if(theType == POPUP_TYPES.WITHDRAWAL_DRINK)
        {
            if(GameManager.theGameManager.addictionCounsellingActive)
            {
                GameManager.theGameManager.addictionCounsellingActive = false;
                Tramp.theTramp.changeHappiness(-8);
            }
            else
                Tramp.theTramp.changeHappiness(-16);
        }
        if(theType == POPUP_TYPES.WITHDRAWAL_SMOKE)
        {
            if(GameManager.theGameManager.addictionCounsellingActive)
            {
                GameManager.theGameManager.addictionCounsellingActive = false;
                Tramp.theTramp.changeHappiness(-5);
            }
            else
                Tramp.theTramp.changeHappiness(-10);
        }
        // Firing costs 3 to 5 happiness, clears the job and deletes the saved "jobType" key.
        if(theType == POPUP_TYPES.FIRED || theType == POPUP_TYPES.FIRED_AFTER_WARNING)
        {
            Tramp.theTramp.changeHappiness(-Random.Range(3,6));
            Tramp.hasJob = false;
            PlayerPrefs.DeleteKey("jobType");
            JobsMenu.isFired = true;
        }
        if(theType == POPUP_TYPES.BILL_TEACHING)
        {
            // Bill's lesson resets the help counter and awards a level's worth of points in the
            // tree picked at setup, then saves.
            GameManager.theGameManager.timesHelpedOtherHomeless = 0;
            PerkManager.instance.AwardPointsForNewLevel(currentTeachingType);
            GameManager.theGameManager.saveGame();
        }
        if(theType == POPUP_TYPES.TUTORIAL)
        {
            // On a tutorial page, Resume acts like Next. On the last page this is what ends the
            // tutorial.
            DoNextTutorial();
            return;
        }
        finished = true;
        Hide();
    }

    /// <summary>
    /// Pays the reward that DoClock prepared through SetNonInterruptEventReward when a JOB_EVENT
    /// popup is dismissed. CASH pays the amount, HAPPINESS changes happiness by it, DISGUSTING
    /// costs 30 hygiene and changes happiness by the amount, and INJURY adds the malady and costs 1
    /// happiness.
    /// </summary>
    void GiveNonInterruptJobEventReward()
    {
        switch(JobsMenu.theJobsMenu.currentJobEventReward.rewardType)
        {
            case JOB_EVENT_REWARDS.CASH:
                Tramp.theTramp.giveCash(JobsMenu.theJobsMenu.currentJobEventReward.amount);
                break;
            case JOB_EVENT_REWARDS.HAPPINESS:
                Tramp.theTramp.changeHappiness((int)JobsMenu.theJobsMenu.currentJobEventReward.amount);
                break;
            case JOB_EVENT_REWARDS.DISGUSTING:
                Tramp.theTramp.changeHygiene(-30);
                Tramp.theTramp.changeHappiness((int)JobsMenu.theJobsMenu.currentJobEventReward.amount);
                break;
            case JOB_EVENT_REWARDS.INJURY:
                MaladyManager.instance.AddMalady(MaladyTypes.INJURED);
                Tramp.theTramp.changeHappiness(-1);
                break;
        }
    }

    /// <summary>
    /// Six pages indexed by tutorialCounter 0 to 5, each with its own icon and size. The last page
    /// swaps Yes and No for a single Resume button, and the next press, with the counter at 6,
    /// accepts the tutorial and closes the popup.
    /// </summary>
    void DoNextTutorial()
    {
        if(tutorialCounter == 6)
        {
            tutorialCounter = 0;
            TutorialManager.instance.YesTutorial();
            Hide();
            return;
        }
        theTitleText.text = "教程";
        negButton.GetComponentInChildren<Text>().text = "够了";
        posButton.GetComponentInChildren<Text>().text = "下一个";
        // The icon box starts at 28×72 on every page, and each page then sets its own width, plus
        // its own height on the last two.
        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 28f);
        theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 72f);
        switch(tutorialCounter)
        {
            case 0:
                theBodyText.text = "首先，你得知道要去哪儿找吃的。商店是最佳选择，不过也有别的方法……";
                theIconImage.sprite = shopSprite;
                theIconImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 90f);
                theIconImage.enabled = true;
                break;
            case 1:
                theBodyText.text = "其次，而且十分重要，在夜晚到来之前一定要找到收容所。你是不会想让自己困在寒风里的……但是要小心，有时候会遇上坏家伙。";
                theIconImage.sprite = shelterSprite;
                theIconImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 90f);
                theIconImage.enabled = true;
                break;
            case 2:
                theBodyText.text = "然后，想要活得好，就得弄到钱。你可以乞讨度日，但找个工作更为妥当。当然，要是有人会要你的话……";
                theIconImage.sprite = workSprite;
                theIconImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 90f);
                theIconImage.enabled = true;
                break;
            case 3:
                theBodyText.text = "冬季即将来临……一定要保证食物储备，注意保暖。饥饿或严寒会快速降低幸福值……要时常注意顶部状态栏里的严寒图标！";
                theIconImage.sprite = coldSprite;
                theIconImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 34f);
                theIconImage.enabled = true;
                break;
            case 4:
                theBodyText.text = "最后，要小心警察。别让他们看见你乞讨，不然的话，你会被关起来的，被关之后会发生别的什么那就不好说了。不过，在牢房里住一晚有时也不是什么坏事。";
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 28f);
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 34f);
                theIconImage.sprite = policeSprite;
                theIconImage.enabled = true;
                break;
            case 5:
                theBodyText.text = "好了，就说这么多。记得经常点击右上方的图标来检查你的物品。祝你好运。";
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
                theIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
                theIconImage.sprite = bagSprite;
                theIconImage.enabled = true;
                // The last page leaves only a Resume button, and ResumeButton sends its click back
                // here with the counter at 6.
                resButton.gameObject.SetActive(true);
                negButton.gameObject.SetActive(false);
                posButton.gameObject.SetActive(false);
                resButton.GetComponentInChildren<Text>().text = "谢谢";
                break;
        }
        tutorialCounter += 1;
    }
}

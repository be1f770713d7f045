/*
 * Runs the shelter screen for whichever building is in the static currentBuilding. Each time the
 * panel object is enabled (after the first time), OnEnable calls SetCanUse to fill the texts and
 * decide whether the rest button shows, then slides the panels in with movePanels. restButton
 * updates residency counters, stats and inventory, moves the clock to at least 20:00, and starts
 * movePanelsBack, which ends by fast-forwarding time while the tramp is in the shelter.
 * leaveButton slides the panels out and starts shopFade, which fades the parent CanvasGroup and
 * then deactivates the parent, so OnDisable runs. isShowing and firstShown are static, so their
 * values carry over between enables.
 */
using UnityEngine.UI;
using UnityEngine;

using System.Collections;

public class ShelterMenu : MonoBehaviour
{
    /// <summary>
    /// Set true by OnEnable and false by leaveButton, shopFade and OnDisable, so other code can
    /// test it without holding a reference.
    /// </summary>
    public static bool isShowing = false;

    public RectTransform thePanel;
    public RectTransform theCharityEventPanel;

    public Image theBackgroundRenderer;
    /// <summary>
    /// Static, so only the first OnEnable in the whole run is skipped, not the first one in each
    /// scene.
    /// </summary>
    static bool firstShown = false;
    public GameObject theRestButton;
    public Text theText;
    public Text curfewText;
    public Text titleText;
    public Button theBuyButton;
    public Text residencyText;
    public Sprite onSprite;
    public Sprite offSprite;

    /// <summary>
    /// Both restButton and SetCanUse skip this limit when the player has the SHELTER_REG perk and
    /// this building is their residential shelter.
    /// </summary>
    public int curfewHour = 20;

    public static ShelterMenu instance;

    static public Building currentBuilding;

    /// <summary>
    /// SetCanUse checks this list before anything else and hides the rest button for any building
    /// in it.
    /// </summary>
    public System.Collections.Generic.List<Building> closedShelterBuildings = new System.Collections.Generic.List<Building>();

    public void restButton()
    {
        MusicManager.theMusicManager.Click();
        // The empty branch lets a SHELTER_REG resident rest at or after curfewHour. Everyone else
        // is turned away once hours reaches curfewHour.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SHELTER_REG) && GameManager.theGameManager.residentialShelter == currentBuilding)
        {
            //curfew extension!
        }
        else if (TimeManager.hours >= curfewHour)
        {
            return;
        }

        // Resting is refused during the morning rush, dawn and midday, the same states in which
        // SetCanUse hides the button.
        if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR
            || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.DAWN || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.MIDDAY)
        {
            return;
        }

        

        Tramp.theTramp.isInShelter = true;
        if(GameManager.theGameManager.familyShelterBuildings.Contains(currentBuilding))
        {
            Tramp.theTramp.isInWomenShelter = true;
        }

        bool shouldReceiveResidencyACPBonus = false;

        //Residency
        if (!GameManager.theGameManager.hasResidency)
        {
            if (GameManager.theGameManager.residentialShelter)
            {
                if (GameManager.theGameManager.residentialShelter != currentBuilding)
                {
                    GameManager.theGameManager.residencyDayCount = 0;
                }
            }
            else
            {
                GameManager.theGameManager.residencyDayCount = 0;
            }

            GameManager.theGameManager.residentialShelter = currentBuilding;
            
            
            GameManager.theGameManager.residencyDayCount++;

            // For example, if the constant is 5 and the player has stayed four nights in a row,
            // this fifth stay makes the count 5. That grants residency, shows the popup, adds one
            // residency card and saves.
            if (GameManager.theGameManager.residencyDayCount >= GameManager.RESIDENCY_DAYS_REQUIRED)
            {
                GameManager.theGameManager.hasResidency = true;
                GameManager.theGameManager.residentialShelterID = currentBuilding.thisShelterID;

                GameManager.theGameManager.daysWithResidencyNotAtShelter = 0;
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.RESIDENCY_GAIN, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                
                InventoryManager.instance.AddItemToInventory(ITEM_TYPES.RESIDENCY_CARD, 1);

                GameManager.theGameManager.saveGame();
            }
        }
        else if (currentBuilding.thisShelterID == GameManager.theGameManager.residentialShelterID)
        {
            GameManager.theGameManager.residentialShelter = currentBuilding;
            GameManager.theGameManager.residencyDayCount++;
            GameManager.theGameManager.daysWithResidencyNotAtShelter = 0;

            shouldReceiveResidencyACPBonus = true;
        }
        else
        {
            GameManager.theGameManager.daysWithResidencyNotAtShelter++;
        }

        GameManager.theGameManager.lastShelterStayedAtID = currentBuilding.thisShelterID;
        GameManager.theGameManager.shelterUseCount++;
        
        // The counter is reset when it passes 1, so every second stay gives 10 to 14 street points
        // (integer Random.Range excludes its upper bound).
        if(GameManager.theGameManager.shelterUseCount > 1)
        {
            PerkManager.instance.IncreaseStreet(Random.Range(10, 15));
            GameManager.theGameManager.shelterUseCount = 0;
        }
        
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.PILLOW) > 0)
        {
            // Integer Random.Range(1, 3) gives 1 or 2 happiness.
            Tramp.theTramp.changeHappiness(Random.Range(1, 3), false, 0f);
        }

        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TOOTHBRUSH) > 0)
        {
            Tramp.theTramp.changeHygiene(50);
        }

        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
            Tramp.dailyIssueCount = 0;

            int dirtyPapers = InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS);

            // This lowers the count until CanAddScrap accepts it. For example, with 8 papers and
            // room for 5 scrap, 5 trash are added and all 8 papers are removed, so 3 are lost.
            while (!InventoryManager.instance.CanAddScrap(dirtyPapers) && dirtyPapers > 0)
            {
                dirtyPapers--;
            }

            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.TRASH, dirtyPapers);
            InventoryManager.instance.RemoveAllItemType(ITEM_TYPES.PAPERS);
        }

        //Food
        int bonusFood = 0;
        if (shouldReceiveResidencyACPBonus) { bonusFood = 10; }

        // No food at welfare-cut level 3 or above. Otherwise a resident at their home shelter with
        // reality level 3 gets 20 + 10 = 30 hunger, and a non-resident above level 5 gets 10.
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.WELFARE_CUTS) < 3)
        {
            if (ProgressionManager.instance.currentRealityLevel > 5)
            {
                Tramp.theTramp.changeHunger(10 + bonusFood);
            }
            else
            {
                Tramp.theTramp.changeHunger(20 + bonusFood);
            }
        }

        // Moves the clock forward to 20:00 but never backward. movePanelsBack reads this hour when
        // deciding whether to fast-forward.
        if (TimeManager.hours < 20)
        {
            TimeManager.hours = 20;
        }
        theBackgroundRenderer.sprite = offSprite;

        if (CharityEvent.instance != null)
        {
            CharityEvent.instance.CheckEventAndHandleRewards();
        }

        // Stops movePanels and any other coroutine so the slide-in and slide-out never fight over
        // the panel positions.
        StopAllCoroutines();
        StartCoroutine("movePanelsBack");
    }
    /// <summary>
    /// Called from OnEnable before the panel slides in. Later checks overwrite theText, so the
    /// message shown follows this priority: family-shelter refusal, then drunkenness, then the time
    /// or curfew messages.
    /// </summary>
    private void SetCanUse()
    {
        //critical: check if the building is eligible for resting...
        if (closedShelterBuildings.Contains(currentBuilding))
        {
            theText.text = "该收容所已停业……";
            curfewText.text = "关闭";
            residencyText.text = string.Empty;
            theRestButton.gameObject.SetActive(false);
            theBackgroundRenderer.sprite = offSprite;
            return;
        }

        bool refusedAtFamilyShelter = false;

        // This test uses Building.currentSelectedBuilding, while every other check in this method
        // uses currentBuilding.
        if (GameManager.theGameManager.familyShelterBuildings.Contains(Building.currentSelectedBuilding))
        {
            if (!ProgressionManager.instance.isFemaleVisual)
            {
                refusedAtFamilyShelter = true;
            }
            titleText.text = "家庭和妇女收容所";
        }
        else
        {
            titleText.text = "收容所";
        }

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SHELTER_REG) && GameManager.theGameManager.residentialShelter == currentBuilding) { }
        else if (TimeManager.hours >= curfewHour)
        {
            theText.text = "宵禁之后\n无法进入该收容所。";
        }
        else if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.DAWN || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.MIDDAY)
        {
            theText.text = "抱歉，我们\n4:30PM关门";
        }
        else
        {
            theText.text = "可在这里过夜，还有免费食物。\n\n必须在宵禁前进入。";
        }

        if (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER))
        {
            theText.text = "抱歉，在你酒清前我们不能让你进来。";
        }

        if (refusedAtFamilyShelter)
        {
            theText.text = "抱歉，这间收容所只接待妇女和儿童……";
        }

        if (GameManager.theGameManager.hasResidency && currentBuilding != null && currentBuilding.thisShelterID == GameManager.theGameManager.residentialShelterID)
        {
            residencyText.text = "居留身份";
        }
        else if (GameManager.theGameManager.residencyDayCount > 0 && GameManager.theGameManager.residentialShelter == currentBuilding)
        {
            // For example, with a required count of 5 and a current count of 3, this shows 2. A
            // count of 7 would give -2, which is clamped to 0.
            int daysLeft = GameManager.RESIDENCY_DAYS_REQUIRED - GameManager.theGameManager.residencyDayCount;

            if (daysLeft < 0)
            {
                daysLeft = 0;
            }
            residencyText.text = "取得居留身份的剩余天数：" + daysLeft;
        }
        else
        {
            residencyText.text = string.Empty;
        }

        // Set only when no curfew extension applies, so an extended resident keeps the button
        // after curfewHour.
        bool thecurf = false;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SHELTER_REG) && GameManager.theGameManager.residentialShelter == currentBuilding)
        {
            curfewText.text = "宵禁：9:00PM";
        }
        else
        {
            curfewText.text = "宵禁：8:00PM";
            if (TimeManager.hours >= curfewHour)
            {
                thecurf = true;
            }
        }

        // Hides the button under the same conditions that produced the refusal texts above.
        if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.DAWN || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.MIDDAY || refusedAtFamilyShelter || thecurf || (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER)))
        {
            theRestButton.gameObject.SetActive(false);
        }
        else
        {
            theRestButton.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Switches to the lit sprite, marks the night as spent in a shelter, waits 0.75 s, warms the
    /// tramp in winter and then leaves through the normal leave path.
    /// </summary>
    public IEnumerator nightWait()
    {
        theBackgroundRenderer.sprite = onSprite;
        GameManager.theGameManager.stayedInShelterLastNight = true;
        yield return new WaitForSeconds(0.75f);

        if(GameManager.theGameManager.isWinter)
        {
            Tramp.theTramp.SetWarmed();
        }

        leaveButton();
    }
    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        MusicManager.theMusicManager.FadeAmbienceIn();

        // Clears running slide coroutines before starting the slide-out and the fade together.
        StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
        Tramp.theTramp.updateScale();
        isShowing = false;
    }


    private void OnEnable()
    {
        instance = this;

        // The first enable, or any enable within 3 s of a level load, only records firstShown and
        // returns. The panel stays unset and not marked as showing.
        if (Time.timeSinceLevelLoad < 3f || firstShown == false)
        {
            firstShown = true;
            return;
        }

        SetCanUse();
        GameManager.theGameManager.TogglePauseOff();
        MusicManager.theMusicManager.FadeAmbienceOut();

        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }

        isShowing = true;

        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    private void OnDisable()
    {
        // The null check lets this run while TimeManager is being torn down.
        if (TimeManager.theTimeManager)
        {
            TimeManager.theTimeManager.pauseButton.SetActive(true);
        }

        GameManager.theGameManager.TogglePauseOn();
        if (isShowing == false)
            return;
        isShowing = false;
    }
    /// <summary>
    /// Each frame lerps from the panel's current x toward the target with a growing factor t, which
    /// gives an ease-in. Once t passes 0.51 (about 0.77 s at deltaTime/1.5), both panels snap to
    /// their final positions.
    /// </summary>
    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime(false);
        float t = 0;
        float xx;
        while (t < 1)
        {
            xx = thePanel.localPosition.x;
            xx = Mathf.Lerp(xx, -220, t);
            thePanel.localPosition = new Vector3(xx, thePanel.localPosition.y, thePanel.localPosition.z);


            xx = theCharityEventPanel.localPosition.x;
            xx = Mathf.Lerp(xx, 240, t);
            theCharityEventPanel.localPosition = new Vector3(xx, theCharityEventPanel.localPosition.y, theCharityEventPanel.localPosition.z);

            if (t > 0.51f)
            {
                t = 1;
                thePanel.localPosition = new Vector3(-220, thePanel.localPosition.y, thePanel.localPosition.z);
                theCharityEventPanel.localPosition = new Vector3(240, theCharityEventPanel.localPosition.y, theCharityEventPanel.localPosition.z);
                break;
            }
            yield return null;
            t += Time.deltaTime / 1.5f;
        }

        // After the slide-in finishes, the charity panel pulses only if CharityEvent reports an
        // event ready for this building.
        if (CharityEvent.instance && CharityEvent.instance.IsEventReadyForShelter(currentBuilding))
        {
            iTween.Stop(theCharityEventPanel.gameObject);
            iTween.PunchScale(theCharityEventPanel.gameObject, new Vector3(0.13f, 0.13f, 0.13f), 1.75f);
            CharityEvent.instance.DoPulse();
        }
    }

    /// <summary>
    /// Unlike movePanels there is no snap: the loop runs until t reaches 1, about 1.5 s. iTween is
    /// stopped first so a running punch-scale doesn't keep changing the charity panel while it
    /// slides away.
    /// </summary>
    IEnumerator movePanelsBack()
    {
        iTween.Stop(theCharityEventPanel.gameObject);
        StopCoroutine("movePanels");
        float t = 0;
        float xx;
        while (t < 1)
        {
            xx = thePanel.localPosition.x;
            xx = Mathf.Lerp(xx, -550, t);
            thePanel.localPosition = new Vector3(xx, thePanel.localPosition.y, thePanel.localPosition.z);

            xx = theCharityEventPanel.localPosition.x;
            xx = Mathf.Lerp(xx, 550, t);
            theCharityEventPanel.localPosition = new Vector3(xx, theCharityEventPanel.localPosition.y, theCharityEventPanel.localPosition.z);

            // Once t passes 0.125 (about 0.19 s), this call repeats every remaining frame.
            if (t > 0.125f)
            {
                TimeManager.theTimeManager.TurnDayTime(true);
            }
            yield return null;
            t += Time.deltaTime / 1.5f;
        }

        if (Tramp.theTramp.isInShelter)
        {
            // After a rest, time is fast-forwarded unless the clock already reads 20:51 to 20:59.
            if (!(TimeManager.hours == 20 && TimeManager.minutes > 50))
                TimeManager.theTimeManager.FastForwardTime();
        }
    }

    /// <summary>
    /// Waits 0.25 s and then fades alpha toward 0 over about 0.5 s. It forces alpha to exactly 0,
    /// waits 0.15 s, disables input and deactivates the parent, which triggers OnDisable.
    /// </summary>
    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup cg = transform.parent.GetComponent<CanvasGroup>();

        float t = 0;
        while (t < 1)
        {
            cg.alpha = Mathf.Lerp(cg.alpha, 0, t);

            yield return null;
            t += Time.deltaTime * 2.0f;
        }

        cg.alpha = 0;
        yield return new WaitForSeconds(0.15f);

        Tramp.theTramp.updateScale();

        isShowing = false;
        cg.interactable = false;
        cg.blocksRaycasts = false;
        transform.parent.gameObject.SetActive(false);
    }
}

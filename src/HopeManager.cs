/*
 * Runs the end-of-run progression screen. BringInProgression slides the main panel away, shows the
 * current level and XP bar, fades the previous canvas out, records the starting level, lets
 * DoLevelup turn happiness lost, day count and cash earned into an XP award, and waits on
 * BarFiller. BarFiller animates the bar through each level the award covers, pausing on ShowPrize
 * to lay out that level's unlocks, then adds the award to ProgressionManager, animates the
 * leftover XP, and finally resets the GameManager and reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HopeManager : MonoBehaviour {
    //PUBLIC VARS
    public Sprite barSprite;
    public Sprite clinicSprite;
    public Sprite subwaySprite;

    //UI
    public CanvasGroup theProgressionCanvas;
    public CanvasGroup thePreviousCanvas;
    public Text progressionUITitle;
    public Text conButtonText;
    public Text xpText;
    public Text levelText;
    public GameObject MenuButtonObject;
    public GameObject conButtonObject;
    public Image barFill;
    public Image prizeImage;
    public GameObject MainPanelMoverObject;
    public Transform gridTransform;

    //PRIVATE
    int buttonUseCount;
    int totalAwardedXP;
    int startLevel;
    public Text newItemsText;

    #region LevelingUp

    IEnumerator BringInProgression()
    {
        ProgressionManager thePM = ProgressionManager.instance;

        LeanTween.moveLocalY(MainPanelMoverObject, 1000, 1f);

        if (thePM.currentLevel < ProgressionManager.MAX_LEVEL)
        {
            // The multiply and divide by 100 cancel out, so the fill is plain current XP over the
            // requirement: 30 of 120 XP gives 0.25.
            barFill.fillAmount = thePM.currentXP * (100f / thePM.GetRequiredXPForCurrentLevel()) / 100f;
        }

        else
        {
            barFill.fillAmount = 1;
        }

        if (thePM.currentXP <= 0)
        {
            xpText.text = "0/" + thePM.GetRequiredXPForCurrentLevel();
        }
        else
        {
            xpText.text = thePM.currentXP.ToString() + "/" + thePM.GetRequiredXPForCurrentLevel();
        }
        levelText.text = thePM.currentLevel.ToString();

        if (thePM.currentLevel == ProgressionManager.MAX_LEVEL)
        {
            xpText.text = "更多等级即将呈现！";
            levelText.text = "Lv Max";
        }

        theProgressionCanvas.alpha = 1;

        //FADE OUT CAROPUPS
        for (float i = 0; i < 1f; i += Time.deltaTime * 4f)
        {
            thePreviousCanvas.alpha = Mathf.Lerp(1, 0, i);
            yield return null;
        }

        // Captured before BarFiller runs, because BarFiller labels each animated level as
        // startLevel plus its offset.
        startLevel = thePM.currentLevel;
        DoLevelup();
        //EXECUTE LEVELUP
        yield return StartCoroutine("BarFiller");
    }

    void DoLevelup()
    {
        int happinessAward = GameManager.theGameManager.totalHappinessLost;
        int dayAward = GameManager.theGameManager.dayCount;
        int cashAward = (int)GameManager.totalCashEarned;

        // Each factor is raised to at least 1 so a zero or negative stat does not erase the other
        // two; the award can still be 0 when the product is under 110.
        if (happinessAward <= 0)
        {
            happinessAward = 1;
        }

        if (dayAward <= 0)
        {
            dayAward = 1;
        }

        if (cashAward <= 0)
        {
            cashAward = 1;
        }
        // Integer division: happiness 20, days 5 and cash 300 give 30000 / 110 = 272 XP, and
        // anything above 750 is cut to 750.
        int theXP = (happinessAward) * (dayAward) * (cashAward) / 110;

        //THIS IS TO KEEP THE CYCLE RESULTING IN SOMETHING CLOSE TO 3, CAN BE TWEAKED
        if (theXP > 750)
        {
            theXP = 750;
        }

        totalAwardedXP = theXP;
    }

    IEnumerator BarFiller()
    {
        ProgressionManager thePM = ProgressionManager.instance;
        //DO LEVELS GAINED
        int levelsGained = 0;
        int numberOfItemsGained = 0;

        // Starts at the table entry for the current level and keeps a running total of
        // requirements, counting a level while award plus current XP still covers it. Level 2 with
        // 40 XP, award 272 and requirements 100, 150, 200 gives totals 100, 250, 450: two levels
        // gained, stop at 450.
        for (int i = thePM.currentLevel - 1; i < thePM.playerDataList.Count; i++)
        {
            numberOfItemsGained += thePM.playerDataList[i].requiredXp;

            if (totalAwardedXP + thePM.currentXP >= numberOfItemsGained)
            {
                levelsGained++;
            }

            if (totalAwardedXP + thePM.currentXP < numberOfItemsGained)
            {
                break;
            }
        }
        float theXP = thePM.currentXP;
        if (levelsGained > 0)
        {
            //leveling!
            for (int j = 0; j < levelsGained; j++)
            {
                barFill.fillAmount = 0f;

                //loop through levels gained
                for (float a = 0; a < 1; a += Time.deltaTime / 3f * levelsGained)
                {
                    // Steps scale with levelsGained, so all gained levels share about three
                    // seconds of animation.
                    int XPToReach = thePM.GetRequiredXPForLevel(startLevel + j);
                    theXP = Mathf.Lerp(theXP, XPToReach, a);
                    barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, 1f, a);
                    // The "####" format drops decimals and prints nothing for a value of zero.
                    xpText.text = theXP.ToString("####") + "/" + XPToReach;
                    levelText.text = "Lv " + (startLevel + j).ToString();

                    // Once the bar is nearly full the level is done: setting a to 1 ends this
                    // level's loop after the prize display, and the bar restarts empty.
                    if (barFill.fillAmount >= 0.99f)
                    {
                        barFill.fillAmount = 0f;
                        a = 1f;
                        xpText.text = XPToReach + "/" + XPToReach;

                        // currentLevel is still the starting level here because AddXP runs only
                        // after this loop; ShowPrize is started by name, so renaming it breaks
                        // this call without a compile error.
                        yield return StartCoroutine("ShowPrize", thePM.currentLevel + j);
                    }
                    yield return null;
                }
                theXP = 0;
            }
        }

        barFill.fillAmount = 0;

        // Recomputed after AddXP below, so the bar reflects the XP held after this award.
        float theEndingBarFill = (thePM.currentXP * (100f / thePM.GetRequiredXPForCurrentLevel())) / 100f;

        levelText.text = "Lv " + thePM.currentLevel.ToString();
        if (thePM.currentLevel == ProgressionManager.MAX_LEVEL)
        {
            levelText.text = "Lv Max";
        }
        //LEVEL UP! SETS CURRENT XP TO WHAT'S LEFT OVER AFTER LEVELING, AND WE ADD THERE WHAT WAS GAINED ON THIS VISIT TO MENU
        if (thePM.currentLevel < ProgressionManager.MAX_LEVEL)
        {
            thePM.AddXP(totalAwardedXP);
        }
        totalAwardedXP = 0;

        numberOfItemsGained = 0;
        ////FILL THE BAR
        if (thePM.currentLevel != ProgressionManager.MAX_LEVEL)
        {
            theEndingBarFill = (thePM.currentXP * (100f / thePM.GetRequiredXPForCurrentLevel())) / 100f;
            // Stepping by a fifth of the frame time makes this final fill take about five seconds,
            // easing the text and bar toward the values held after AddXP.
            for (float i = 0; i < 1; i += Time.deltaTime / 5f)
            {
                theXP = Mathf.Lerp(theXP, thePM.currentXP, i);
                xpText.text = theXP.ToString("####") + "/" + thePM.GetRequiredXPForCurrentLevel();
                barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, theEndingBarFill, i);

                yield return null;
            }
        }
        yield return new WaitForSeconds(3f);

        //RESET GAME
        GameManager.theGameManager.Reset();
        // Scene 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }

    IEnumerator ShowPrize(int theLevel)
    {
        ProgressionManager thePM = ProgressionManager.instance;

        yield return new WaitForSeconds(0.2f);

        // Levels count from 1 while the list counts from 0, hence theLevel - 1.
        ITEM_TYPES[] itemsUnlocked = thePM.playerDataList[theLevel - 1].unlockedItems.ToArray();
        Building.buildingTypes[] buildingsUnlocked = thePM.playerDataList[theLevel - 1].unlockedBuildings.ToArray();

        List<Sprite> spritesUnlocked = new List<Sprite>();

        for (int i = 0; i < itemsUnlocked.Length; i++)
        {
            spritesUnlocked.Add(InventoryManager.instance.GetSpriteForItem(itemsUnlocked[i]));
        }

        // Only BAR, CLINIC and SUBWAY have sprites here; other building types add nothing.
        for (int i = 0; i < buildingsUnlocked.Length; i++)
        {
            
            if (buildingsUnlocked[i] == Building.buildingTypes.BAR)
            {
                spritesUnlocked.Add(barSprite);
            }

            if (buildingsUnlocked[i] == Building.buildingTypes.CLINIC)
            {
                spritesUnlocked.Add(clinicSprite);
            }
            if (buildingsUnlocked[i] == Building.buildingTypes.SUBWAY)
            {
                spritesUnlocked.Add(subwaySprite);
            }
        }

        newItemsText.enabled = true;

        for (int i = 0; i < spritesUnlocked.Count; i++)
        {
            // Each prize is a copy of prizeImage under the grid, popped in 0.2 seconds apart, and
            // BarFiller waits until all are shown.
            Image theItemine = Instantiate(prizeImage, gridTransform);
            theItemine.sprite = spritesUnlocked[i];
            iTween.PunchScale(theItemine.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1);
            yield return new WaitForSeconds(0.2f);
        }
    }
    #endregion
}

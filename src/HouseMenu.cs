/*
 * Shows the house-rental menu, which finishes the game: opening checks two requirements, enough
 * cash and having a job, ticks a toggle for each, and shows the rest button only when both are
 * met. buy re-checks both, deducts the price, locks the menu, grants achievements for the current
 * reality level and character class, then calls DoEnding. The open, leave, slide and fade flow
 * mirrors the bar menu with faster slides, a different off-screen position and no rescaling of the
 * player. The private locked flag stops a second purchase and keeps OnDisable from calling
 * TogglePauseOn after the ending starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HouseMenu : MonoBehaviour 
{
    /// <summary>
    /// Static, so it is shared by all HouseMenu components.
    /// </summary>
    public static bool isShowing;
    public RectTransform thePanel;
    public Image theBackgroundRenderer;
    static bool firstShown;
    public GameObject theRestButton;
    public Text theText;

    public Button theBuyButton;

    /// <summary>
    /// Static, so changing it affects every HouseMenu as well as the checks in buy and SetCanUse.
    /// </summary>
    public static float price = 200;

    public Toggle jobToggle;
    public Toggle moneyToggle;

    /// <summary>
    /// Set by a successful buy and cleared nowhere in this class, so after a purchase later buys
    /// return early and OnDisable skips its work.
    /// </summary>
    bool locked;

    void Start()
    {

    }

    public void buy()
    {
        // The click plays before any check, so a refused purchase still makes the normal click
        // sound.
        MusicManager.theMusicManager.Click();
        if (Tramp.cashAmount < price)
            return;

        if (!Tramp.hasJob)
            return;

        if (locked)
            return;


        locked = true;

        // Cash is subtracted directly from the static total, not through giveCash.
        Tramp.cashAmount -= price;

        CanvasGroup window = transform.parent.GetComponent<CanvasGroup>();
        // Only interaction is disabled; the window stays visible and still blocks raycasts while
        // the ending plays.
        window.interactable = false;

        if (SteamContoller.instance)
        {
            // Reality levels 1 to 10 each map to their own achievement; any other level awards
            // none from this switch.
            switch (ProgressionManager.instance.currentRealityLevel)
            {
                case 1:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_1);
                    break;
                case 2:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_2);
                    break;
                case 3:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_3);
                    break;
                case 4:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_4);
                    break;
                case 5:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_5);
                    break;
                case 6:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_6);
                    break;
                case 7:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_7);
                    break;
                case 8:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_8);
                    break;
                case 9:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_9);
                    break;
                case 10:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.REALITY_10);
                    break;
            }

            // Classes outside these five cases award no class achievement.
            switch (ProgressionManager.instance.currentCharacterClass)
            {
                case GameManager.CHARACTER_CLASS.POVERTY:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.POVERTY_COMPLETE);
                    break;
                case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.MENTAL_COMPLETE);
                    break;
                case GameManager.CHARACTER_CLASS.VETERAN:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.VETERAN_COMPLETE);
                    break;
                case GameManager.CHARACTER_CLASS.ADDICT:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.ADDICT_COMPLETE);
                    break;
                case GameManager.CHARACTER_CLASS.ABANDONED:
                    SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.ABANDONED_COMPLETE);
                    break;
            }


        }
        // The RENTAHOME achievement is granted only after DoEnding returns, and only when the
        // Steam controller exists.
        Tramp.theTramp.DoEnding();
        if (SteamContoller.instance)
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.RENTAHOME);


    }

    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        MusicManager.theMusicManager.FadeAmbienceIn();
        StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);

        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        if (Time.timeSinceLevelLoad < 3 || !firstShown)
        {
            firstShown = true;
            return;
        }
        GameManager.theGameManager.TogglePauseOff();

        SetCanUse();
        MusicManager.theMusicManager.FadeAmbienceOut();

        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }

        isShowing = true;
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    void SetCanUse()
    {
        // The toggles only display the two requirements; buy checks cash and job again on its own
        // and does not read them.
        if (Tramp.cashAmount >= price)
            moneyToggle.isOn = true;
        else
            moneyToggle.isOn = false;

        if (Tramp.hasJob)
            jobToggle.isOn = true;
        else
            jobToggle.isOn = false;


        // The rest button is hidden unless both requirements are met.
        if (jobToggle.isOn && moneyToggle.isOn)
            theRestButton.SetActive(true);
        else
            theRestButton.SetActive(false);
    }

    void OnDisable()
    {
        // After a purchase the menu stays locked, so disabling it neither calls TogglePauseOn nor
        // clears isShowing.
        if (locked)
            return;
        GameManager.theGameManager.TogglePauseOn();

        if (!isShowing)
            return;

        isShowing = false;
    }

    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime(false);
        float holder = 0;
        float x;
        while (holder < 1)
        {
            x = thePanel.localPosition.x;
            x = Mathf.Lerp(x, -220f, holder);
            thePanel.localPosition = new Vector3(x, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            // Dividing by 1.5 makes this slide last about 1.5 seconds, faster than the bar menu's
            // 4 seconds.
            holder += Time.deltaTime / 1.5f;
        }
    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");
        float holder = 0;
        float x;
        while (holder < 1)
        {
            x = thePanel.localPosition.x;
            x = Mathf.Lerp(x, -550f, holder);
            // Daytime comes back once holder passes 0.125, about 0.19 seconds into the slide out
            // to -550.
            if (holder > 0.125f)
                TimeManager.theTimeManager.TurnDayTime(true);
            thePanel.localPosition = new Vector3(x, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            holder += Time.deltaTime / 1.5f;
        }
    }

    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup window = transform.parent.GetComponent<CanvasGroup>();
        float holder = 0;
        while (holder < 1)
        {
            // Alpha eases toward 0 for about half a second, then is set to 0 below so the window
            // ends fully transparent.
            window.alpha = Mathf.Lerp(window.alpha, 0, holder);
            yield return null;
            holder += Time.deltaTime * 2;
        }
        window.alpha = 0;
        yield return new WaitForSeconds(0.15f);
        isShowing = false;
        window.interactable = false;
        window.blocksRaycasts = false;
        // Deactivating the parent runs OnDisable, which calls TogglePauseOn unless a purchase has
        // locked the menu.
        transform.parent.gameObject.SetActive(false);
    }
}

/*
 * Runs the bar's pop-up menu: enabling it calls TogglePauseOff, fades the ambience out, stops
 * paper selling, updates the shop state through SetCanUse and slides the panel in. buy charges the
 * price, marks the player as drinking and starts the bar event. leaveButton slides the panel back
 * out and fades the parent window, and deactivating that parent runs OnDisable. The static
 * isShowing flag is raised on a full open and lowered by shopFade or OnDisable. Start publishes
 * the component through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class BarMenu : MonoBehaviour 
{
    /// <summary>
    /// Static, so it is shared by every BarMenu and outlives scene reloads.
    /// </summary>
    public static bool isShowing;
    public RectTransform thePanel;
    public static BarMenu instance;
    public Image theBackgroundRenderer;
    /// <summary>
    /// Static and never cleared here, so only the first enable of any BarMenu in the session is
    /// skipped by OnEnable.
    /// </summary>
    static bool firstShown;
    public GameObject theRestButton;
    public Text theText;
    public GameObject barEvent;

    public GameObject statsObject;

    public Button theBuyButton;

    /// <summary>
    /// Compared with Tramp.cashAmount both in buy and in SetCanUse, where it colours the rest
    /// button's text.
    /// </summary>
    public float price = 4.99f;

    void Start()
    {
        instance = this;
    }

    public void buy()
    {
        // While the bar event runs, buy and leaveButton both do nothing, so extra presses can
        // neither charge twice nor close the menu mid-event.
        if (Tramp.theTramp.isInBar)
            return;
        if (Tramp.cashAmount < price)
        {
            MusicManager.theMusicManager.NegClick();
            return;
        }
        // The bar refuses sales during DAWN and AM_RUSHHOUR, with a negative click and no
        // charge.
        if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.DAWN || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR)
        {
            MusicManager.theMusicManager.NegClick();
            return;
        }
        // A negative amount passed to giveCash deducts the price.
        Tramp.theTramp.giveCash(-price);
        Tramp.theTramp.isInBar = true;
        Tramp.theTramp.hasDrunkToday = true;
        Tramp.theTramp.daysWithoutDrinking = 0;

        GameManager.theGameManager.beerUseCount++;
        // Addiction can only trigger from the third visit counted, with chance (2 + count) out of
        // 12 because Random.Range(0, 12) yields 0 to 11: count 3 gives 5/12, count 6 gives 8/12,
        // and count 10 or more always triggers. A trigger resets the counter to 0.
        if (GameManager.theGameManager.beerUseCount > 2 && Random.Range(0, 12) < (2 + GameManager.theGameManager.beerUseCount))
        {
            MaladyManager.instance.IncreaseAlcAddiction();
            GameManager.theGameManager.beerUseCount = 0;
        }

        Tramp.theTramp.changeHunger(40);
        MusicManager.theMusicManager.Click();
        barEvent.SetActive(true);
    }

    public void SetCanUse()
    {
        // Hours above 19 close the bar from 20:00 onward, as well as in the two early time states.
        if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.DAWN || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.hours > 19)
        {
            theText.text = "我们中午开门，8PM关门";
            theBuyButton.gameObject.SetActive(false);
            statsObject.SetActive(false);

        }
        else
        {
            theText.text = string.Empty;
            theBuyButton.gameObject.SetActive(true);
            statsObject.SetActive(true);
        }

        // Checked after the opening hours so a building that turns the player away overrides an
        // open bar; the Unity object test also skips a missing building.
        if (Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
        {
            theText.text = "你不能进来……";
            theBuyButton.gameObject.SetActive(false);
            statsObject.gameObject.SetActive(false);
        }

        // Only the text colour changes; the rest button stays usable even when the player cannot
        // afford it.
        if (Tramp.cashAmount < price)
        {
            theRestButton.GetComponentInChildren<Text>().color = Color.red;
        }
        else
        {
            theRestButton.GetComponentInChildren<Text>().color = Color.white;
        }
    }

    public void leaveButton()
    {
        if (Tramp.theTramp.isInBar)
            return;
        MusicManager.theMusicManager.Click();
        MusicManager.theMusicManager.FadeAmbienceIn();
        // Cancels any slide-in or fade still running; the coroutines are started by name so the
        // StopCoroutine(string) calls inside them can stop each other.
        StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // Returns early on the first enable, or within 3 seconds of a level load, so nothing
        // pauses, slides or plays.
        if (Time.timeSinceLevelLoad < 3 || !firstShown)
        {
            firstShown = true;
            return;
        }
        GameManager.theGameManager.TogglePauseOff();

        MusicManager.theMusicManager.FadeAmbienceOut();

        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }

        SetCanUse();
        isShowing = true;
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    void OnDisable()
    {
        // Runs on every disable, including one following an early return from OnEnable.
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
            // Lerping from the current x by a growing factor eases the panel toward -220; at 60
            // fps holder grows about 0.004 per frame, so the slide takes about 4 seconds.
            x = Mathf.Lerp(x, -220f, holder);
            thePanel.localPosition = new Vector3(x, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            holder += Time.deltaTime / 4;
        }
    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");
        float holder = 0;
        float x;
        while (holder < 1)
        {
            // Once holder passes 0.125, about half a second into the 4-second slide, daytime is
            // turned back on every frame.
            if (holder > 0.125f)
                TimeManager.theTimeManager.TurnDayTime(true);
            x = thePanel.localPosition.x;
            x = Mathf.Lerp(x, -720f, holder);
            thePanel.localPosition = new Vector3(x, thePanel.localPosition.y, thePanel.localPosition.z);
            yield return null;
            holder += Time.deltaTime / 4;
        }
    }

    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup window = transform.parent.GetComponent<CanvasGroup>();
        float holder = 0;
        while (holder < 1)
        {
            window.alpha = Mathf.Lerp(window.alpha, 0, holder);
            yield return null;
            // Multiplying by 2 makes the fade last about half a second before alpha is forced to
            // exactly 0.
            holder += Time.deltaTime * 2;
        }
        window.alpha = 0;
        yield return new WaitForSeconds(0.15f);
        Tramp.theTramp.updateScale();
        isShowing = false;
        window.interactable = false;
        window.blocksRaycasts = false;
        // Deactivating the parent disables this component, so OnDisable runs and finds isShowing
        // already false.
        transform.parent.gameObject.SetActive(false);
    }
}

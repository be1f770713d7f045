/*
 * Runs a police panel that slides in when its object is enabled, except on the first enable or
 * within three seconds of level load. Showing it unpauses the game, fades ambience out, stops
 * paper selling, shows the wait button only at crime level 50 or more, and turns daytime off.
 * Leaving slides the panel back, restores daytime, then fades out and deactivates the parent
 * canvas. The two slide coroutines stop each other by name, and the static isShowing tracks
 * visibility.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PoliceMenu : MonoBehaviour
{
    public static bool isShowing;

    public RectTransform thePanel;
    public Image theBackgroundRenderer;
    private static bool firstShown;
    public GameObject theWaitButton;
    public GameObject theLeaveButton;
    public Text theText;

    public static PoliceMenu instance;
    public Image crimeBarImage;
    public Text crimeBarText;

    void Start()
    {
        instance = this;
    }

    void UpdateCrimeBar()
    {
        crimeBarText.text = ((int)Tramp.theTramp.crimeLevel).ToString();
        // Crime level is read as 0 to 100; 75 gives fill 0.75 and text "75", with the int cast
        // truncating.
        crimeBarImage.fillAmount = Tramp.theTramp.crimeLevel / 100f;
    }

    public void WaitButton()
    {
        MusicManager.theMusicManager.Click();
        // Matches the 50 threshold in SetCanUse; the isShowing check keeps the prison event from
        // being started twice.
        if (Tramp.theTramp.crimeLevel >= 50f) {
            if (!PrisonEvent.isShowing) {
                PrisonEvent.isTurnedIn = true;
                Tramp.theTramp.ShowPrisonEvent();
            }
        }
    }

    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        MusicManager.theMusicManager.FadeAmbienceIn();

        // Stops a running slide-in so it cannot fight the slide-back.
        StopAllCoroutines();

        Tramp.theTramp.DoZoom(false);

        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // Returns early without pausing changes or sliding, marking the panel as shown once.
        if (Time.timeSinceLevelLoad < 3f || !firstShown)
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

    public void SetCanUse()
    {
        if (Tramp.theTramp.crimeLevel >= 50f)
        {
            theWaitButton.SetActive(true);
        }
        else
        {
            theWaitButton.SetActive(false);
        }
        UpdateCrimeBar();
    }

    void OnDisable()
    {
        // Pauses again on every disable, even when the panel was never shown.
        GameManager.theGameManager.TogglePauseOn();
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
    }

    IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");

       TimeManager.theTimeManager.TurnDayTime(false);

        float dTime = 0f;
        while (dTime < 1f) {
            var d = thePanel.localPosition.x;
            // Lerps from the current x, so movement eases out; dTime reaches 1 after 1.5 seconds.
            d = Mathf.Lerp(d, -220f, dTime);
            thePanel.localPosition = new Vector3(d, 0f, thePanel.localPosition.z);
            yield return null;
            dTime += Time.deltaTime / 1.5f;
        }
    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");

        float dTime = 0f;
        while (dTime < 1f) {
            var d = thePanel.localPosition.x;
            d = Mathf.Lerp(d, -720f, dTime);
            // Daytime returns once dTime passes 0.125, about 0.19 seconds in.
            if (dTime > 0.125f)
                TimeManager.theTimeManager.TurnDayTime(true);
            thePanel.localPosition = new Vector3(d, 0f, thePanel.localPosition.z);
            yield return null;
            dTime += Time.deltaTime / 1.5f;
        }
    }

    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);

        var cGroup = transform.parent.GetComponent<CanvasGroup>();

        float time = 0f;
        while (time < 1f)
        {
            cGroup.alpha = Mathf.Lerp(cGroup.alpha, 0f, time);
            yield return null;
            // After the 0.25 second wait, the fade lasts about half a second.
            time += Time.deltaTime * 2f;
        }

        cGroup.alpha = 0f;

        yield return new WaitForSeconds(0.15f);

        Tramp.theTramp.updateScale();

        isShowing = false;

        // Stops the hidden canvas from catching clicks.
        cGroup.interactable = false;
        cGroup.blocksRaycasts = false;

        transform.parent.gameObject.SetActive(false);

    }
}

/*
 * Drives the subway ticket panel. When the object is enabled after the load guard, it calls
 * TogglePauseOff, stops paper selling, sets the buttons and message from the hour and cash, and
 * slides the panel in. Buying a ticket saves, charges trainPrice, marks the tramp as in the train
 * and starts SubwayManager before leaving. Leaving slides the panel out and fades the parent
 * CanvasGroup, then deactivates the parent, which runs OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubwayMenu : MonoBehaviour
{
    public static bool isShowing;
    public RectTransform thePanel;
    public Image theBackgroundRenderer;
    static bool firstShown = false;
    public Button thebuyButton;
    public Button thebuskButton;
    public Text  theBuyText;
    public Text  theBuskText;
    public Text  theText;
    public static SubwayMenu instance;
    public float trainPrice = 4f;
    public float buskPrice = 10f;

    void Start()
    {
        instance = this;

     }

    public void BuyTicketButton()
    {
        // With cash below 3 the press does nothing, not even the click sound.
        if(Tramp.cashAmount < 3)
        {
            return;
        }
        GameManager.theGameManager.saveGame();
        MusicManager.theMusicManager.Click();
        Tramp.theTramp.giveCash(-trainPrice);
        // Set before leaveButton so that OnDisable, reached when the fade deactivates the parent,
        // skips TogglePauseOn during the ride.
        Tramp.theTramp.isInTrain = true;
        SubwayManager.instance.SetupAndBegin();
        leaveButton();

    }

    public void BuyBuskButton()
    {
        MusicManager.theMusicManager.Click();
    }

    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        // This clears every coroutine on the component before the slide-out and fade start
        // together.
        StopAllCoroutines();
        Tramp.theTramp.DoZoom(false);
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        //make sure we cant spawn it upon loading the game unless we have found it once
        if (Time.timeSinceLevelLoad < 3f || !firstShown)
        {
            firstShown = true;
            return;
        }
        GameManager.theGameManager.TogglePauseOff();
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
        // Hours is compared as a float, so 19.5 counts as closed and exactly 19 does not.
        if(TimeManager.hours > 19f)
        {
            theText.text = "车站晚上8点关闭。";
        }
        else
        {
            theText.text = "在城里来回乞讨。\n\n不要惹怒乘客……";
        }

        // Buy is disabled when the station is closed or cash is short; for example, with the
        // default trainPrice of 4, cash of 3.99 turns the buy text red.
        if(TimeManager.hours > 19f || Tramp.cashAmount < trainPrice)
        {
            thebuyButton.enabled = false;
            theBuyText.color = Color.red;
        }
        else
        {
            thebuyButton.enabled = true;
            theBuyText.color = Color.white;
        }

        if (TimeManager.hours > 19f || Tramp.cashAmount < buskPrice)
        {
             thebuskButton.enabled = false;
            theBuskText.color = Color.red;
        }
        else
        {
            thebuskButton.enabled = true;
            theBuskText.color = Color.white;
        }
        // The busk button is hidden whatever the checks above set.
        thebuskButton.gameObject.SetActive(false);
    }

	private void OnDisable()
	{
		// Unity's null check on Tramp.theTramp skips the pause call when there is no tramp, and
		// while isInTrain is set TogglePauseOn is not called.
		if (Tramp.theTramp && !Tramp.theTramp.isInTrain)
		{
			GameManager.theGameManager.TogglePauseOn();
		}
		MusicManager.theMusicManager.FadeAmbienceIn();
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

        float t = 0;
        float newPos;
        while (t < 1f)
        {
            newPos = thePanel.localPosition.x;
            newPos = Mathf.Lerp(newPos, -220, t);
            // Y is pinned to 0 each frame while x eases toward -220 over about 1.5 s.
            thePanel.localPosition = new Vector3(newPos, 0, thePanel.localPosition.z);
            t += Time.deltaTime / 1.5f;
            yield return null;
        }
    }

    IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");

        float t = 0;
        float newPos;
        while (t < 1f)
        {
            newPos = thePanel.localPosition.x;
            newPos = Mathf.Lerp(newPos, -720, t);
            // From about 0.19 s in, TurnDayTime(true) is called every frame.
            if (t > 0.125f)
            {
                TimeManager.theTimeManager.TurnDayTime(true);
            }
            thePanel.localPosition = new Vector3(newPos, 0, thePanel.localPosition.z);
            t += Time.deltaTime / 1.5f;
            yield return null;
        }
    }

    IEnumerator shopFade()
    {
  
        CanvasGroup sr = transform.parent.GetComponent<CanvasGroup>();

        float t = 0;
        while (t < 1f)
        {
            sr.alpha = Mathf.Lerp(sr.alpha, 0, t );
            t += Time.deltaTime * 2f;
            yield return null;
        }
        sr.alpha = 0;
        // After the fade, a 0.25 s wait runs before updateScale and the deactivation.
        yield return new WaitForSeconds(.25f);
        Tramp.theTramp.updateScale();
        isShowing = false;
        sr.interactable = false;
        sr.blocksRaycasts = false;
        // Deactivates the parent, not this object, which also runs this component's OnDisable and
        // stops these coroutines.
        transform.parent.gameObject.SetActive(false);
        yield return new WaitForSeconds(.15f);
    }
}

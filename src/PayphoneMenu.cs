/*
 * Drives the payphone menu panel. When the object is enabled after the load guard, it calls
 * TogglePauseOff, stops paper selling, rebuilds the call buttons from the number flags and cash,
 * and slides the panel in while fading up the parent CanvasGroup. Each call button asks
 * TalkManager to dial and then leaves. Leaving runs the slide-out and the fade-out side by side,
 * and the fade ends by deactivating the object, so OnDisable calls TogglePauseOn and clears
 * isShowing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayphoneMenu : MonoBehaviour
{
    public static PayphoneMenu instance;
    public static bool isShowing;
    public RectTransform thePanel;
    /// <summary>
    /// Static, so it keeps its value across scene loads for the whole run; the first OnEnable only
    /// sets it and returns.
    /// </summary>
    static bool firstShown = false;
    public bool callInProgress = false;
    public PayPhone currentPayphone;
    public GameObject  billCallButton;
    public GameObject  maggieCallButton;
    public GameObject  joeCallButton;
    public GameObject  dealerCallButton;
    public GameObject  callMenuObject;
    public Text noNumbersText;
    /// <summary>
    /// Minimum cash SetupMenu needs to show the call buttons; nothing in this class takes it from
    /// the cash.
    /// </summary>
    public float price = 0.25f;

    void Start()
    {
        instance = this;
        SetupMenu();
        // Deactivating here runs OnDisable, so TogglePauseOn is also called once at startup.
        gameObject.SetActive(false);
    }


  
    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        // While the pause menu is open, leaving closes that menu instead and this panel is left as
        // it is.
        if (PauseMenu.isShowing)
        {
            PauseMenu.instance.CloseMobile();
            PauseMenu.instance.leaveButton();
            return;
        }
        // The coroutines were started by string name, so they are stopped by the same names before
        // being restarted.
        StopCoroutine("movePanels");
        StopCoroutine("movePanelsBack");
        StopCoroutine("shopFade");

        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");

    }
    void SetupMenu()
    {
        billCallButton.SetActive(GameManager.theGameManager.hasBillsNumber);
        maggieCallButton.SetActive(GameManager.theGameManager.hasMaggiesNumber);
        joeCallButton.SetActive(GameManager.theGameManager.hasJoesNumber);
        dealerCallButton.SetActive(GameManager.theGameManager.hasDealersNumber);
        // The no-numbers case is checked first, so its message shows even when cash would be
        // enough.
        if(!GameManager.theGameManager.hasBillsNumber  && !GameManager.theGameManager.hasMaggiesNumber && !GameManager.theGameManager.hasJoesNumber && !GameManager.theGameManager.hasDealersNumber)
        {
            callMenuObject.SetActive(false);
            noNumbersText.gameObject.SetActive(true);
            noNumbersText.text = "你没有电话号码";
        }
        else if(Tramp.cashAmount >= price)
        {
            callMenuObject.SetActive(true);
            noNumbersText.gameObject.SetActive(false);
        }
        else
        {
            callMenuObject.SetActive(false);
            noNumbersText.gameObject.SetActive(true);
            noNumbersText.text = "钱不够……";
        }


    }

    public void CallMaggie()
    {
        TalkManager.instance.CallNumber(PHONE_NUMBERS.MAGGIE);
        leaveButton();
    }

    public void CallJoe()
    {
        TalkManager.instance.CallNumber(PHONE_NUMBERS.JOE);
        leaveButton();
    }

    public void CallBill()
    {
        TalkManager.instance.CallNumber(PHONE_NUMBERS.BILL);
        leaveButton();
    }

    public void CallDealer()
    {
        TalkManager.instance.CallNumber(PHONE_NUMBERS.DEALER);
        leaveButton();
    }

    public void SearchPhone()
    {
        currentPayphone.RemoveChange();
    }

    void OnEnable()
    {
        //make sure we cant spawn it upon loading the game unless we have found it once
        if (Time.timeSinceLevelLoad < 3f || !firstShown)
		{
			// Returns early both on the very first enable and within three seconds of a level
			// load, so the open sequence is skipped then.
			firstShown = true;
			return;
        }
        GameManager.theGameManager.TogglePauseOff();
        if (Tramp.theTramp.isSellingPapers)
		{
			Tramp.theTramp.stopSellingPapers();
		}
        SetupMenu();
        isShowing = true;
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

	private void OnDisable()
	{
		GameManager.theGameManager.TogglePauseOn();
        isShowing = false;
	}



	IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        TimeManager.theTimeManager.TurnDayTime(false);
        CanvasGroup cg = transform.parent.GetComponent<CanvasGroup>();
        cg.interactable = true;
        cg.blocksRaycasts = true;

        float t = 0;
        float newPos;
        while (t < 1f)                              
        {
            newPos = thePanel.localPosition.x;
            // Lerp starts from the current x each frame with a growing t, so the slide eases out;
            // at t = 0.5 the panel closes half of the remaining gap to -220 in that frame.
            newPos = Mathf.Lerp(newPos, -220, t);
            // t*2 reaches 1 at t = 0.5, and Lerp clamps t, so the menu is fully opaque after about
            // 0.75 s.
            cg.alpha = Mathf.Lerp(0, 1, t * 2f);
            thePanel.localPosition = new Vector3(newPos, thePanel.localPosition.y, thePanel.localPosition.z);
            // Dividing by 1.5 makes the loop last about 1.5 seconds.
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
            newPos = Mathf.Lerp(newPos, -550, t);
            if (t > 0.125f)
            {
                // Called every frame once t passes 0.125, roughly 0.19 s after leaving starts.
                TimeManager.theTimeManager.TurnDayTime(true);
            }
            thePanel.localPosition = new Vector3(newPos, thePanel.localPosition.y, thePanel.localPosition.z);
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
            // Doubling makes the fade last about 0.5 s; deactivating the object at the end also
            // stops movePanelsBack if it is still running.
            t += Time.deltaTime * 2f;
            yield return null;
        }
        // Snaps alpha to exactly 0, since the last lerp step can leave it slightly above zero.
        sr.alpha = 0;
        isShowing = false;
        sr.interactable = false;
        sr.blocksRaycasts = false;
        gameObject.SetActive(false);
    }
}

/*
 * Runs a timed break-in on a parked car. StartBreakIn marks the car used, stops player movement,
 * calls TogglePauseOff and starts two coroutines: one fades the panel in, the other fills a
 * progress bar. When the bar fills, the panel is hidden and the reward popup is shown. Stop
 * cancels both coroutines, so no popup appears. The static isShowing is also read by speech
 * bubbles to decide whether to stay visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ParkedCarMenu : MonoBehaviour
{
    public static bool isShowing;

    public static ParkedCarMenu instance;

    public CanvasGroup theCanvasGroup;
    public Image barFillImage;

    public ParkedCar currentParkedCar;

 

    public bool isCurrentlyBreakingIn;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Restores movement and calls TogglePauseOn before the popup opens.
    /// </summary>
    void ShowRewardPopup()
    {
        isShowing = false;
        
        Tramp.theTramp.canMove = true;

        isCurrentlyBreakingIn = false;
        GameManager.theGameManager.TogglePauseOn();

        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARKED_CAR_REWARD);
    }

    public void Stop()
    {
        isCurrentlyBreakingIn = false;
        isShowing = false;
        // Stopping every coroutine also cancels DoBreakIn, which is what prevents the reward from
        // firing.
        StopAllCoroutines();

        theCanvasGroup.alpha = 0;
        theCanvasGroup.interactable = theCanvasGroup.blocksRaycasts = false;

        Tramp.theTramp.canMove = true;
        GameManager.theGameManager.TogglePauseOn();
    }

    public void StartBreakIn()
    {
        GameManager.theGameManager.TogglePauseOff();

        isCurrentlyBreakingIn = true;
        currentParkedCar.SetUsed();

        // Clears any earlier fade or break-in so two fill loops never run at once.
        StopAllCoroutines();

        Tramp.theTramp.canMove = false;

        StartCoroutine("FadeMenuIn");
        StartCoroutine("DoBreakIn");
    }

    IEnumerator DoBreakIn()
    {
        // At 0.09 per second the bar takes about 11 s to fill; the OPPORTUNIST perk raises the
        // rate to 0.16, about 6 s.
        float breakInMultipler = 0.09f;

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.OPPORTUNIST))
        {
            breakInMultipler = 0.16f;
        }
        float lerpingValue = 0;

        while (lerpingValue < 1)
        {
            barFillImage.fillAmount = Mathf.Lerp(0, 1, lerpingValue);
            // Past 0.98 the bar snaps to full and exits, so the last frame shows a complete bar.
            if (lerpingValue > 0.98f)
            {
                barFillImage.fillAmount = 1.0f;
                lerpingValue = 1;
                break;
            }
            lerpingValue += Time.deltaTime * breakInMultipler;
            yield return null;
        }

        theCanvasGroup.alpha = 0;
        theCanvasGroup.interactable = theCanvasGroup.blocksRaycasts = false;

        ShowRewardPopup();
    }

    IEnumerator FadeMenuIn()
    {
        // Input stays blocked until the fade, about 0.22 s at rate 4.5, has finished.
        theCanvasGroup.blocksRaycasts = theCanvasGroup.interactable = false;
        isShowing = true;
        iTween.PunchScale(gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.5f);

        float lerpingValue = 0;

        while (lerpingValue < 1)
        {
            theCanvasGroup.alpha = Mathf.Lerp(0, 1, lerpingValue);
            lerpingValue += Time.deltaTime * 4.5f;
            yield return null;
        }

        theCanvasGroup.blocksRaycasts = theCanvasGroup.interactable = true;
    }

    IEnumerator FadeMenuOut()
    {
        // Flags, pause and movement are restored before the roughly 0.15 s fade, so they take
        // effect at once.
        isShowing = false;
        theCanvasGroup.blocksRaycasts = theCanvasGroup.interactable = false;

        GameManager.theGameManager.TogglePauseOn();
        Tramp.theTramp.canMove = true;

        float lerpingValue = 0;
        while (lerpingValue < 1)
        {
            theCanvasGroup.alpha = Mathf.Lerp(1, 0, lerpingValue);
            lerpingValue += Time.deltaTime * 6.5f;
            yield return null;
        }
    }
}

/*
 * Fades a yes/no panel in and out over a CanvasGroup and routes the answer to JobsMenu. Show and
 * Hide each stop any running fade first, so the two coroutines never fight over alpha. While the
 * panel is up, Popup.thePopup.interrupted is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PopupInterrupter : MonoBehaviour
{
    public static PopupInterrupter instance;

    public CanvasGroup theCanvasGroup;

    public Text theBodyText;

    public Text theYesButtonText;
    public Text theNoButtonText;

    float previousTimeScale = 1f;

    void Awake()
    {
        instance = this;
    }

    public void Show(string bodyText, string yesButtonText = "YES", string noButtonText = "NO")
    {
        theBodyText.text = bodyText;
        theNoButtonText.text = noButtonText;
        theYesButtonText.text = yesButtonText;

        StopAllCoroutines();
        StartCoroutine("DoShow");
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine("DoHide");
    }

    IEnumerator DoShow()
    {
        Popup.thePopup.interrupted = true;

        theCanvasGroup.gameObject.SetActive(true);
        float timer = 0;

        // Lerps from the current alpha with a t that grows by scaled Time.deltaTime. The fade
        // takes about one second of game time and stalls while the time scale is zero, then alpha
        // is snapped to 1; DoHide does the same towards 0.
        while (timer < 1)
        {
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 1, timer);

            timer += Time.deltaTime;

            yield return null;
        }

        theCanvasGroup.alpha = 1;
    }

    public void YesButton()
    {
        JobsMenu.theJobsMenu.JobEventResponse(true);
    }

    public void NoButton()
    {
        JobsMenu.theJobsMenu.JobEventResponse(false);
    }

    IEnumerator DoHide()
    {
        float timer = 0;

        while (timer < 1)
        {
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0, timer);

            timer += Time.deltaTime;

            yield return null;
        }

        theCanvasGroup.alpha = 0;

        Popup.thePopup.interrupted = false;
        theCanvasGroup.gameObject.SetActive(false);

    }
}

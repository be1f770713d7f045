/*
 * Runs the timed menu for lighting a trash fire or warming up at one that is already burning.
 * StartBreakIn freezes the tramp, fades the menu in and fills a progress bar. When the bar is
 * full, DoSetFire either starts the fire or warms the tramp. Stop aborts at any point by
 * cancelling both coroutines and hiding the menu. currentTrash must be set before StartBreakIn,
 * since both it and DoSetFire read it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrashFireMenu : MonoBehaviour
{
    public static bool isShowing;
    public static TrashFireMenu instance;
    public CanvasGroup theCanvasGroup;

    public Image barFillImage;
    public Trash currentTrash;
    public bool isCurrentlySettingFire;
    public Text theText;

	// Use this for initialization
	void Start ()
    {
        instance = this;
    }
	
    /// <summary>
    /// Called by DoBreakIn when the bar completes; it restores movement and calls TogglePauseOn,
    /// undoing what StartBreakIn changed.
    /// </summary>
    public void DoSetFire()
    {
        isShowing = false;
        Tramp.theTramp.canMove = true;
        isCurrentlySettingFire = false;
        if (!currentTrash.onFire)
        {
            currentTrash.StartFire();
        }

        else
        {
            Tramp.theTramp.SetWarmed();
        }
        GameManager.theGameManager.TogglePauseOn();
    }

    public void Stop()
    {
        isCurrentlySettingFire = false;
        isShowing = false;
        // Coroutines were started by name, so StopAllCoroutines is what halts both the fade and
        // the fill.
        StopAllCoroutines();
        theCanvasGroup.alpha = 0;
        theCanvasGroup.interactable = false;
        theCanvasGroup.blocksRaycasts = false;
        Tramp.theTramp.canMove = true;
        GameManager.theGameManager.TogglePauseOn();
    }

    public void StartBreakIn()
    {
        GameManager.theGameManager.TogglePauseOff();
        StopAllCoroutines();
        if (!currentTrash.onFire)
        {
            isCurrentlySettingFire = true;
            // isCurrentlySettingFire is only raised here, for an unlit pile; warming at a lit one
            // leaves it false.
            theText.text = "生火";
        }

        else
        {
            theText.text = "保暖";
        }
        Tramp.theTramp.canMove = false;
        StartCoroutine("FadeMenuIn");
        StartCoroutine("DoBreakIn");
    }

    /// <summary>
    /// Fills the bar at 0.22 per second, or 0.31 with the OPPORTUNIST perk. Once t passes 0.98 the
    /// bar snaps to full, so it completes after about 4.5 seconds normally or about 3.2 with the
    /// perk.
    /// </summary>
    IEnumerator DoBreakIn()
    {
        float theSpeed = 0.22f;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.OPPORTUNIST))
        {
            theSpeed = 0.31f;
        }
        float t = 0;
        while (t < 1f)
        {
            barFillImage.fillAmount = Mathf.Lerp(0, 1f, t);
            if(t > 0.98f)
            {
                barFillImage.fillAmount = 1f;
                t = 1f;
                break;
            }

            yield return null;
            t += Time.deltaTime * theSpeed;
        }

        theCanvasGroup.alpha = 0;
        theCanvasGroup.interactable = false;
        theCanvasGroup.blocksRaycasts = false;
        DoSetFire();
    }

    /// <summary>
    /// Input stays blocked until the fade finishes; at 4.5 per second it takes about 0.22 seconds.
    /// </summary>
    IEnumerator FadeMenuIn()
    {
        theCanvasGroup.blocksRaycasts = false;
        theCanvasGroup.interactable = false;
        isShowing = true;
        iTween.PunchScale(gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.5f);

        float t = 0;

        while (t < 1f)
        {
            theCanvasGroup.alpha = Mathf.Lerp(0, 1f, t);
            yield return null;
            t += Time.deltaTime * 4.5f;
        }

        theCanvasGroup.blocksRaycasts = true;
        theCanvasGroup.interactable = true;
    }

    /// <summary>
    /// Releases input and movement at once, then fades alpha from 1 to 0 at 6.5 per second, which
    /// takes about 0.15 seconds.
    /// </summary>
    IEnumerator FadeMenuOut()
    {
        isShowing = false;
        theCanvasGroup.blocksRaycasts = false;
        theCanvasGroup.interactable = false;
        GameManager.theGameManager.TogglePauseOn();
        Tramp.theTramp.canMove = true;
        float t = 0;

        while (t < 1f)
        {
            theCanvasGroup.alpha = Mathf.Lerp(1f, 0, t);
            yield return null;
            t += Time.deltaTime * 6.5f;
        }
    }
}

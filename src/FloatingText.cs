/*
 * Shows a short popup text, optionally with a stat icon, near a given position. Either
 * ActivateText overload marks it ACTIVE, sets the text, an offset position and a delay, then
 * restarts DoFloat. DoFloat waits out the delay, fades the popup in while drifting it upward,
 * holds briefly, fades it out in green or red, and then marks it INACTIVE and hides its parts, so
 * currentState tells other code whether the popup is free to reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    //PUBLIC
    public FLOATING_TEXT_STATE currentState = FLOATING_TEXT_STATE.INACTIVE;
    public Text theText;
    public Image theIcon;

    //PRIVATE
    float currentDelay;

    public void ActivateText(string s, Vector3 thePosition, float delay = 0f)
    {
        currentState = FLOATING_TEXT_STATE.ACTIVE;
        theText.text = s;
        transform.position = new Vector3(thePosition.x - 0.19f, thePosition.y + 0.04f, 0f);
        currentDelay = delay;
        // Stopping first cancels any float still running, so a reused popup never has two
        // coroutines writing its position and colors.
        StopAllCoroutines();
        StartCoroutine(DoFloat());
    }

    public void ActivateText(string s, Vector3 thePosition, FLOATING_ICON_TYPES theIconType, float delay = 0f)
    {
        currentState = FLOATING_TEXT_STATE.ACTIVE;
        theText.text = s;
        currentDelay = delay;
        transform.position = new Vector3(thePosition.x - 0.29f, thePosition.y + 0.04f, 0f);

        // Icon types outside these four cases leave the previously assigned sprite in place.
        switch (theIconType)
        {
            case FLOATING_ICON_TYPES.HAPPINESS:
                theIcon.sprite = FloatingTextManager.instance.happySprite;
                break;
            case FLOATING_ICON_TYPES.HUNGER:
                theIcon.sprite = FloatingTextManager.instance.hungerSprite;
                break;
            case FLOATING_ICON_TYPES.HYGIENE:
                theIcon.sprite = FloatingTextManager.instance.hygieneSprite;
                break;
            case FLOATING_ICON_TYPES.SAD:
                theIcon.sprite = FloatingTextManager.instance.sadSprite;
                break;
        }

        StopAllCoroutines();
        StartCoroutine(DoFloat());
    }

    IEnumerator DoFloat()
    {
        yield return new WaitForSeconds(currentDelay);

        theText.enabled = true;

        if (theIcon != null)
        {
            theIcon.enabled = true;
        }

        Vector3 newPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 70, transform.localPosition.z);
        iTween.Stop(this.gameObject);
        iTween.PunchScale(this.gameObject, new Vector3(1f, 1f, 1f), 0.7f);

        bool hasIcon = false;

        if (theIcon != null)
        {
            hasIcon = true;
        }
        // i grows by 2.4 times the frame time, so the fade-in lasts about 0.42 seconds; lerping
        // from the current position each frame covers a growing share of the remaining gap, which
        // eases the motion out.
        for (float i = 0; i < 1f; i += Time.deltaTime * 2.4f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, i);
            theText.color = Color.Lerp(Color.clear, Color.white, i);

            if (hasIcon)
            {
                theIcon.color = Color.Lerp(Color.clear, Color.white, i);
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        //EXTRA: FADE OUT WHEN DONE

        Color theColor = Color.green;
        // Any minus sign in the text picks red for the fade-out, otherwise green, and the fade
        // starts from that color rather than from white.
        if (theText.text.Contains("-"))
        {
            theColor = Color.red;
        }

        for (float i = 0; i < 1f; i += Time.deltaTime * 4f)
        {
            theText.color = Color.Lerp(theColor, Color.clear, i);
            if (hasIcon)
            {
                theIcon.color = Color.Lerp(Color.white, Color.clear, i);
            }
            yield return null;
        }

        currentState = FLOATING_TEXT_STATE.INACTIVE;
        theText.enabled = false;

        if (hasIcon)
        {
            theIcon.enabled = false;
        }
    }
}

/*
 * Pulses a UI text's colour to a warning colour and back. It keeps repeating each cycle while the
 * hour is past 17, until StopPulse restores the colour captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimerTextColourPulse : MonoBehaviour
{
    public static TimerTextColourPulse instance;
    Color fadeFromColour;
    public Color fadeToColour = Color.red;
    Text theText;
    public float speed = 1;

    // Use this for initialization
    void Start ()
    {
        theText = GetComponent<Text>();
        fadeFromColour = theText.color;
        instance = this;
    }

    public void DoPulse()
    {
        // Stopping first keeps only one pulse running, so repeated calls restart the cycle instead
        // of stacking.
        StopAllCoroutines();
        StartCoroutine("Pulse");
    }

    public void StopPulse()
    {
        StopAllCoroutines();
        theText.color = fadeFromColour;
    }
    IEnumerator Pulse()
    {
        float lerpAmount = 0;

        while(lerpAmount < 1)
        {
            // Lerping from the current colour with a growing factor eases in. Each half takes
            // about 1/speed seconds, so two seconds per pulse at speed 1.
            theText.color = Color.Lerp(theText.color, fadeToColour, lerpAmount);
            lerpAmount += Time.deltaTime * speed;
            yield return null;
        }

        lerpAmount = 0;

        while (lerpAmount < 1)
        {
            theText.color = Color.Lerp(theText.color, fadeFromColour, lerpAmount);
            lerpAmount += Time.deltaTime * speed;
            yield return null;
        }
        theText.color = fadeFromColour;

        // Restarts only from hour 18 onward, and ends at the original colour otherwise.
        if(TimeManager.hours > 17)
        {
            StartCoroutine("Pulse");
        }
    }
}

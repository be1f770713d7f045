/*
 * Switches a window's light and lit sprite on and off. Ordinary windows (storyWindowNum zero) poll
 * wait every 5 to 9 seconds, switching on after hour 17 or off at hour 8, with each change delayed
 * by otherWait. Story windows skip polling and instead flip once at Start and flip back through
 * DoStoryWindows. Every change toggles both components, so isOn must stay in step with the
 * renderer's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WindowLight : MonoBehaviour
{

    bool shouldTurnOnTonight;
    float waitTime;
    float otherWaitTime;
    public SpriteRenderer theRenderer;
    public Light theLight;
    bool isOn;

    public float storyWindowNum;
    

    // Start is called before the first frame update
    void Start()
    {
        // Destroy takes effect after the current frame, so the rest of Start still runs for
        // windows above local height 5.
        if (this.transform.localPosition.y > 5f)
        {
            Destroy(this.gameObject);
        }

        // The integer overloads exclude the maximum, so waitTime is 5 to 9 seconds and
        // otherWaitTime is 0 to 14.
        waitTime = Random.Range(5, 10);
        otherWaitTime = Random.Range(0, 15);
        // Rolls 0 to 7 out of 0 to 9 pass, an 80% chance.
        if (Random.Range(0,10) < 8)
        {
            shouldTurnOnTonight = true;
        } else
        {
            shouldTurnOnTonight = false;
        }

        if (storyWindowNum == 0f)
        {
            InvokeRepeating("wait", waitTime, waitTime);
        }

        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            theLight.enabled = true;
            theRenderer.enabled = true;
        } else
        {
            if ((storyWindowNum != 0f) && (GameManager.theGameManager.isFreshSave) && (PauseMenu.FastStartOn == false))
            {
                theLight.enabled = !theLight.enabled;
                theRenderer.enabled = !theRenderer.enabled;
                isOn = theRenderer.enabled;
                StartCoroutine(DoStoryWindows());
            }
        }


    }

    IEnumerator DoStoryWindows()
    {
        while(StartText.startFinished == false)
        {
            yield return null;
        }

        // For example, storyWindowNum 2 flips back 4.75 seconds after the start text finishes.
        yield return new WaitForSeconds(storyWindowNum + 2.75f);

        theLight.enabled = !theLight.enabled;
        theRenderer.enabled = !theRenderer.enabled;
        isOn = theRenderer.enabled;
    }

    IEnumerator otherWait()
    {

        yield return new WaitForSeconds(otherWaitTime);

        if(theLight)
        {
            theLight.enabled = !theLight.enabled;
        }
        
        theRenderer.enabled = !theRenderer.enabled;
        isOn = theRenderer.enabled;
    }


    void wait()
    {

        if (shouldTurnOnTonight && TimeManager.hours > 17f && !isOn)
        {
            // Set before the delayed toggle so that polls during the delay don't start a second
            // one.
            isOn = true;
            otherWaitTime = Random.Range(0, 15);
            StartCoroutine("otherWait");
        }

        if (isOn && TimeManager.hours == 8f)
        {
            StartCoroutine("otherWait");
            isOn = false;
        }

        if(TimeManager.hours == 7f)
        {
            if (Random.Range(0, 10) < 8)
            {
                shouldTurnOnTonight = true;
            }
            else
            {
                shouldTurnOnTonight = false;
            }

        }

    }
}

/*
 * Flashes a police image on the left or right of the screen as a warning. It does nothing while
 * the player is inside a building. Each activation shows the canvas group fully, punch-scales the
 * chosen image and restarts a fade. The fade waits 2.6 seconds, fades the group out, then hides
 * both images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PoliceLookController : MonoBehaviour {

    public static PoliceLookController instance;
    public Image policeLeftImage;
    public Image policeRightImage;
    CanvasGroup theCanvasGroup;


	// Use this for initialization
	void Start () {
        instance = this;
        theCanvasGroup = GetComponent<CanvasGroup>();
	}
	
	public void ActivateLeft()
    {
        DoActivation(policeLeftImage);
    }
    public void ActivateRight()
    {
        DoActivation(policeRightImage);
    }

    void DoActivation(Image theImage)
    {
        if (GameManager.theGameManager.IsInBuilding())
        {
            return;
        }
        theCanvasGroup.alpha = 1;
        iTween.PunchScale(theImage.gameObject, new Vector3(1.07f, 1.07f, 1.07f), 0.8f);
        theImage.enabled = true;
        // Stopping by name before starting again restarts the 2.6 second wait, so repeated
        // warnings keep the images up.
        StopCoroutine("FadeCanvas");
        StartCoroutine("FadeCanvas");
    }
    IEnumerator FadeCanvas()
    {
        yield return new WaitForSeconds(2.6f);
        float lerpAmount = 0;

        while(lerpAmount < 1)
        {
            // Lerping from the current alpha with a growing factor eases the fade out, reaching
            // zero after about one second.
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0, lerpAmount);
            lerpAmount += Time.deltaTime;
            yield return null;
        }
        DeactivateBoth();
    }
    public void DeactivateBoth()
    {
        policeLeftImage.enabled = false;
        policeRightImage.enabled = false;
    }
}

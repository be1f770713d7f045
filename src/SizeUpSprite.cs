/*
 * Shows and hides a sprite by fading it while sliding it between local heights 0.45 and 0.55.
 * Awake snaps it to the low position and starts it hidden; DoFadeIn and DoFadeOut each stop the
 * running fade before starting theirs, so the newest call wins.
 */
using UnityEngine;
using System.Collections;

public class SizeUpSprite : MonoBehaviour {

    SpriteRenderer theRenderer;

	// Use this for initialization
	void Awake ()
    {
        theRenderer = GetComponent<SpriteRenderer>();

        // Field initializers run before Awake, so startYPosition already holds 0.45 here.
        transform.localPosition = new Vector3(transform.localPosition.x, startYPosition, transform.localPosition.z);
        DoFadeOut();

	}

    public void DoFadeIn()
    {
        StopAllCoroutines();
        StartCoroutine("FadeIn");
    }

    public void DoFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine("FadeOut");

    }

    float startYPosition = 0.45f;
    float endYPosition = 0.55f;
    public bool isActive = false;

    IEnumerator FadeIn()
    {
        // Set before the delay, so isActive is true during the 0.6 s wait before anything shows.
        isActive = true;

        yield return new WaitForSeconds(0.6f);


        float lerpTime = 1.5f;
        float currentLerpTime = 0;

        Vector3 v3 = new Vector3(transform.localPosition.x, endYPosition, transform.localPosition.z);

        while (currentLerpTime < 1)
        {
            theRenderer.color = Color.Lerp(theRenderer.color, Color.white, currentLerpTime);
            transform.localPosition = Vector3.Lerp(transform.localPosition, v3, currentLerpTime);

            yield return null;

            // At rate 1.5 the move and fade end after about 0.67 s.
            currentLerpTime += Time.deltaTime * lerpTime;
        }

    }

    IEnumerator FadeOut()
    {
        isActive = false;

        float lerpTime = 1.5f;
        float currentLerpTime = 0;

        Vector3 v3 = new Vector3(transform.localPosition.x, startYPosition, transform.localPosition.z);

        while (currentLerpTime < 1)
        {
            theRenderer.color = Color.Lerp(theRenderer.color, Color.clear, currentLerpTime);

            transform.localPosition = Vector3.Lerp(transform.localPosition, v3, currentLerpTime);
            yield return null;

            currentLerpTime += Time.deltaTime * lerpTime;
        }

    }

}

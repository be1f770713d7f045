/*
 * A clickable note that drifts upward, fades in and reports to Tramp: a click before its time runs
 * out counts as a hit, otherwise as a miss. Start picks the lifetime, starts the move tween and
 * the timer and fade-in coroutines, and keeps the collider off until the fade-in ends. Every
 * ending path goes through fadeOut, which destroys the object.
 */
using UnityEngine;
using System.Collections;

public class MusicNote : MonoBehaviour {

    SpriteRenderer theRenderer;
    BoxCollider theCollider;

    float destroyTime = 2f;

	// Use this for initialization
	void Start ()
    {
        theRenderer = GetComponent<SpriteRenderer>();
        theCollider = GetComponent<BoxCollider>();

        // Example: a roll of 3.0 with the perk and while drunk leaves 3.0 - 1.15 - 0.75 = 1.1 s to
        // click.
        destroyTime = Random.Range(2.5f,4.5f);

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SHOW_OFF))
            destroyTime -= 1.15f;
        
        if(Tramp.theTramp.isDrunk)
        {
            destroyTime -= 0.75f;
            Vector3 v3;
            v3 = new Vector3(transform.position.x + Random.Range(-2.5f,2.5f), transform.position.y + 2f, transform.position.z);
            LeanTween.moveLocal(gameObject, v3, destroyTime);
        }
        else
        {
            // The int overload gives -1 or 0, so sober notes drift less sideways than drunk ones.
            Vector3 v3 = new Vector3(transform.position.x + Random.Range(-1, 1), transform.position.y + 2f, transform.position.z);
            LeanTween.moveLocal(gameObject, v3, destroyTime);
        }

        StartCoroutine("timer");
        StartCoroutine("fadeIn");

        theCollider.enabled = false;


	}

    public void stop()
    {
        // Stopping the timer here means no miss is reported.
        StopAllCoroutines();
        StartCoroutine("fadeOut");
    }
	
	IEnumerator timer()
    {
        yield return new WaitForSeconds(destroyTime);
        
        theRenderer.color = Color.red;
        theCollider.enabled = false;
        Tramp.theTramp.noteMissed();
        StartCoroutine("fadeOut");
    }

    IEnumerator fadeIn()
    {
        float lerpTime = 0;
        Color newColor;
        while(lerpTime < 1)
        {
            newColor = Color.Lerp(theRenderer.color, Color.white, lerpTime);
            theRenderer.color = newColor;
            yield return null;
            lerpTime += Time.deltaTime * 2f;
        }
        // Clicks only register once the note is fully shown, after about 0.5 s.
        theCollider.enabled = true;
    }

    IEnumerator fadeOut()
    {
        Color targetColor = new Color(1, 0, 0, 0);
        Color newColor;

        float lerpTime = 0;
        while (lerpTime < 1)
        {
            newColor = Color.Lerp(theRenderer.color, targetColor, lerpTime);
            theRenderer.color = newColor;
            yield return null;
            lerpTime += Time.deltaTime * 2f;
        }

        yield return new WaitForSeconds(0.25f);

        Destroy(gameObject);
    }

    void OnMouseDown()
    {
        Tramp.theTramp.NoteHit();
        theCollider.enabled = false;
        theRenderer.color = Color.green;
        // Cancels the timer so a hit note is never also counted as missed.
        StopAllCoroutines();
        StartCoroutine("fadeOut");
    }

    public void Pause()
    {
        LeanTween.pause(gameObject);
    }
    public void Resume()
    {
        LeanTween.resume(gameObject);
    }
}

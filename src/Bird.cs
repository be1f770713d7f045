/*
 * Drives a bird through a loop: it waits in the air, tweens down near the player character, pecks,
 * then tweens back up off screen. Coroutines time the waits. Update ends each flight on arrival
 * and sends waiting or pecking birds up when Dog.bark is set. switchState cancels both tween
 * libraries and both timers before starting the new state, so a previous state's motion or timer
 * cannot keep running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bird : MonoBehaviour
{
	public enum birdStates
	{
		STATE_IN_AIR = 0,
		STATE_FLYING_DOWN = 1,
		STATE_PECKING = 2,
		STATE_FLYING_UP = 3
	}

	public birdStates currentState;

	private float waitAirTimeMax;

	private float peckingTimeMax;

	private Animator anim;

	private bool facingRight = true;

	private Vector3 targetPosition;

	private SpriteRenderer theRenderer;

	private AudioSource theAudio;

	private void Start()
	{
		anim = GetComponent<Animator>();
		theRenderer = GetComponent<SpriteRenderer>();
		theAudio = GetComponentInChildren<AudioSource>();
		// Integer Random.Range excludes the upper bound, so the air wait is 4 to 36 seconds and
		// pecking lasts 3 to 11 seconds.
		waitAirTimeMax = Random.Range(4, 37);
		peckingTimeMax = Random.Range(3, 12);
		StartCoroutine("airWait");
		anim.SetInteger("state", 0);
		// Scale is 3 or 4; size-4 birds are tinted white and size-3 birds gray.
		int scale = Random.Range(3, 5);
		base.transform.localScale = new Vector3(scale, scale, 1f);
		if (scale >= 4)
		{
			theRenderer.color = Color.white;
		}
		else
		{
			theRenderer.color = Color.gray;
		}
	}

	private void Update()
	{
		// STATE_IN_AIR and STATE_PECKING both fall to default, so a bark sends off both waiting
		// and feeding birds.
		switch (currentState)
		{
		case birdStates.STATE_FLYING_DOWN:
			if (Vector3.Distance(base.transform.position, targetPosition) < 0.3f)
			{
				switchState(birdStates.STATE_PECKING);
			}
			break;
		case birdStates.STATE_FLYING_UP:
			if (Vector3.Distance(base.transform.position, targetPosition) < 0.3f)
			{
				switchState(birdStates.STATE_IN_AIR);
			}
			break;
		default:
			if (Dog.bark)
			{
				switchState(birdStates.STATE_FLYING_UP);
			}
			break;
		}
	}

	private IEnumerator airWait()
	{
		yield return new WaitForSeconds(waitAirTimeMax);
		waitAirTimeMax = Random.Range(4, 37);
		peckingTimeMax = Random.Range(3, 12);
		// After hour 17, a second freshly rolled delay is added before the bird lands.
		if (TimeManager.hours > 17f)
		{
			yield return new WaitForSeconds(waitAirTimeMax);
		}
		switchState(birdStates.STATE_FLYING_DOWN);
	}

	private IEnumerator peckWait()
	{
		yield return new WaitForSeconds(peckingTimeMax);
		switchState(birdStates.STATE_FLYING_UP);
	}

	private void switchState(birdStates theState)
	{
		currentState = theState;
		iTween.Stop(base.gameObject);
		LeanTween.cancel(base.gameObject);
		StopCoroutine("airWait");
		StopCoroutine("peckWait");
		switch (theState)
		{
		case birdStates.STATE_IN_AIR:
			StartCoroutine("airWait");
			break;
		case birdStates.STATE_FLYING_DOWN:
		{
			Scene activeScene = SceneManager.GetActiveScene();
			// In build index 3 the landing spot is centred on the ending's player character; in
			// other scenes it is centred on the tramp, within 9 units either side.
			if (activeScene.buildIndex == 3)
			{
				targetPosition = new Vector3(Random.Range(EndingDirector.instance.playerCharacter.transform.position.x - 9f, EndingDirector.instance.playerCharacter.transform.position.x + 9f), Random.Range(-2.5f, -4f), 3.1f);
			}
			else
			{
				targetPosition = new Vector3(Random.Range(Tramp.theTramp.transform.position.x - 9f, Tramp.theTramp.transform.position.x + 9f), Random.Range(-2.5f, -4f), 3.1f);
			}
			// Depth follows height: y above -2.75 gives z 4 and y below -3.5 gives z 2. For
			// example, y -3.8 gives z 2, while y -3 keeps z 3.1.
			if (targetPosition.y > -2.75f)
			{
				targetPosition = new Vector3(targetPosition.x, targetPosition.y, 4f);
			}
			if (targetPosition.y < -3.5f)
			{
				targetPosition = new Vector3(targetPosition.x, targetPosition.y, 2f);
			}
			iTween.MoveTo(base.gameObject, targetPosition, 2f);
			anim.SetInteger("state", 0);
			// Flip only when the heading changes; facingRight records the current flip.
			if (targetPosition.x < base.transform.position.x && facingRight)
			{
				theRenderer.flipX = true;
				facingRight = false;
			}
			if (targetPosition.x > base.transform.position.x && !facingRight)
			{
				theRenderer.flipX = false;
				facingRight = true;
			}
			break;
		}
		case birdStates.STATE_PECKING:
			StartCoroutine("peckWait");
			anim.SetInteger("state", 1);
			break;
		case birdStates.STATE_FLYING_UP:
		{
			// The roll is 1 to 9: values 1 to 4 exit right and 5 to 9 exit left, 8 to 14 units
			// from the character at height 9.
			int directionRoll = Random.Range(1, 10);
			Scene activeScene = SceneManager.GetActiveScene();
			if (activeScene.buildIndex == 3)
			{
				if (directionRoll < 5)
				{
					targetPosition = new Vector3(Random.Range(EndingDirector.instance.playerCharacter.transform.position.x + 8f, EndingDirector.instance.playerCharacter.transform.position.x + 14f), 9f, 3f);
				}
				else
				{
					targetPosition = new Vector3(Random.Range(EndingDirector.instance.playerCharacter.transform.position.x + -8f, EndingDirector.instance.playerCharacter.transform.position.x - 14f), 9f, 3f);
				}
			}
			else if (directionRoll < 5)
			{
				targetPosition = new Vector3(Random.Range(Tramp.theTramp.transform.position.x + 8f, Tramp.theTramp.transform.position.x + 14f), 9f, 3f);
			}
			else
			{
				targetPosition = new Vector3(Random.Range(Tramp.theTramp.transform.position.x + -8f, Tramp.theTramp.transform.position.x - 14f), 9f, 3f);
			}
			// The take-off sound needs a GameManager and is skipped inside buildings. Pitch varies
			// from 0.9 to 1.2, and volume is scaled by GameManager.SFXVolume.
			if (GameManager.theGameManager && !GameManager.theGameManager.IsInBuilding())
			{
				theAudio.pitch = Random.Range(0.9f, 1.2f);
				theAudio.PlayOneShot(theAudio.clip, theAudio.volume * GameManager.SFXVolume);
			}
			LeanTween.move(base.gameObject, targetPosition, 2.2f);
			anim.SetInteger("state", 0);
			if (targetPosition.x < base.transform.position.x && facingRight)
			{
				theRenderer.flipX = true;
				facingRight = false;
			}
			if (targetPosition.x > base.transform.position.x && !facingRight)
			{
				theRenderer.flipX = false;
				facingRight = true;
			}
			break;
		}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		// Touching the tramp scares the bird only while it is pecking.
		if (c.GetComponent<Tramp>() && currentState == birdStates.STATE_PECKING)
		{
			switchState(birdStates.STATE_FLYING_UP);
		}
	}
}

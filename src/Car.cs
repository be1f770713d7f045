/*
 * Moves a car sprite steadily to the right and keeps recycling it behind the tramp, so traffic
 * keeps passing. Start sets the static instance, picks a random sprite and starts the `wait`
 * coroutine, which restarts itself every five seconds. SetCarVolume waits briefly and then sets
 * the engine volume lower while the game is inside a building.
 */
using System.Collections;
using UnityEngine;

public class Car : MonoBehaviour
{
	private SpriteRenderer theRenderer;

	public Sprite[] theCarTypes;

	private AudioSource theAudio;

	public static Car instance;

	private void Start()
	{
		instance = this;
		theRenderer = GetComponent<SpriteRenderer>();
		theRenderer.sprite = theCarTypes[Random.Range(0, theCarTypes.Length)];
		theAudio = GetComponentInChildren<AudioSource>();
		StartCoroutine("wait");
	}

	private void Update()
	{
		// The car moves at 17 units per second in world space, at any frame rate.
		base.transform.position = new Vector3(base.transform.position.x + Time.deltaTime * 17f, base.transform.position.y, base.transform.position.z);
	}

	private IEnumerator wait()
	{
		yield return new WaitForSeconds(5f);
		// The car is recycled only when it is more than 80 units ahead of the tramp, or when the
		// tramp is within 30 units of the park position.
		if (base.transform.position.x > Tramp.theTramp.transform.position.x + 80f || Vector3.Distance(Tramp.theTramp.transform.position, Tramp.parkXPosition) < 30f)
		{
			theRenderer.sprite = theCarTypes[Random.Range(0, theCarTypes.Length)];
			// The integer Random.Range excludes its upper bound, so the gap is 300 to 1499, or 200
			// to 599 in rush hour. For example, a gap of 300 with the tramp at x=1000 puts the car
			// at x=700.
			float distanceBehind = Random.Range(300, 1500);
			if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.PM_RUSHHOUR)
			{
				distanceBehind = Random.Range(200, 600);
			}
			base.transform.position = new Vector3(Tramp.theTramp.transform.position.x - distanceBehind, base.transform.position.y, base.transform.position.z);
			theAudio.pitch = Random.Range(0.9f, 1.1f);
		}
		// Restarting itself turns the coroutine into an endless five-second check loop.
		StartCoroutine("wait");
	}

	public void SetCarVolume()
	{
		StartCoroutine("VolumeWait");
	}

	private IEnumerator VolumeWait()
	{
		yield return new WaitForSeconds(0.7f);
		if (GameManager.theGameManager.IsInBuilding())
		{
			theAudio.volume = 0.1f * GameManager.SFXVolume;
		}
		else
		{
			theAudio.volume = 0.8f * GameManager.SFXVolume;
		}
	}
}

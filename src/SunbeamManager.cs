/*
 * Spawns sunbeam objects around the camera while their count stays below a limit that follows the
 * in-game hour. Update adds at most one beam per call, then waits for waitUpdate to lift the 0.02
 * s throttle before it adds another.
 */
using UnityEngine;
using System.Collections;

public class SunbeamManager : MonoBehaviour {
	public float sunbeamLimit = 25;
	public GameObject sunbeam;
	public int sunbeamCount;
	public int levelMinWidth;
	public int levelMaxWidth;
	
	public static SunbeamManager theSunbeamManager;
	
	// Use this for initialization
	void Awake () {
		levelMinWidth -= 10;
		theSunbeamManager = this;
		// An inspector value of 25 becomes 15 here. That value stays the limit in levels 0 and 3,
		// where the hour table is skipped.
		sunbeamLimit *= 0.6f;
	}
	
	bool shouldUpdate = true;
	
	// Update is called once per frame
	void Update () {
		// Nothing is spawned in the first 0.2 s after a level loads.
		if(Time.timeSinceLevelLoad < 0.2f)
		{
			return;
		}
		if(sunbeamCount < sunbeamLimit && shouldUpdate)
		{
			addSunbeam();
		}
		if(Application.loadedLevel != 3 && Application.loadedLevel != 0)
		{
			// The hour is truncated, so 13.7 gives 13 and a limit of 42. Hours outside 7 to 20
			// give 0, so no more beams are added. The limit is set after the spawn check, so a
			// change takes effect from the next frame.
			switch((int)TimeManager.hours)
			{
				case 7:
					sunbeamLimit = 16;
					break;
				case 8:
					sunbeamLimit = 24;
					break;
				case 9:
					sunbeamLimit = 28;
					break;
				case 10:
					sunbeamLimit = 32;
					break;
				case 11:
					sunbeamLimit = 36;
					break;
				case 12:
					sunbeamLimit = 40;
					break;
				case 13:
					sunbeamLimit = 42;
					break;
				case 14:
					sunbeamLimit = 38;
					break;
				case 15:
					sunbeamLimit = 32;
					break;
				case 16:
					sunbeamLimit = 32;
					break;
				case 17:
					sunbeamLimit = 24;
					break;
				case 18:
					sunbeamLimit = 22;
					break;
				case 19:
					sunbeamLimit = 22;
					break;
				case 20:
					sunbeamLimit = 22;
					break;
				default:
					sunbeamLimit = 0;
					break;
			}
		}
	}
	
	void addSunbeam()
	{
		shouldUpdate = false;
		StartCoroutine("waitUpdate");
		float x;
		var pos = Camera.main.transform.position;
		// Picks an x within 24 units either side of the camera. Each beam sits at z -2 and is
		// tilted 22 degrees about z.
		x = Random.Range(pos.x - 24, Camera.main.transform.position.x + 24);
		Instantiate(sunbeam,new Vector3(x,0,-2),Quaternion.Euler(0,0,22));
	}
	
	IEnumerator waitUpdate()
	{
		yield return new WaitForSeconds(0.02f);
		shouldUpdate = true;
	}
}

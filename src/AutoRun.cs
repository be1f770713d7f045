/*
 * Places a sprite 10 units to one side of Tramp.theTramp each time it is enabled, runs it across
 * toward the other side, and deactivates it once it is 13 units away, so re-enabling starts a new
 * pass.
 */
using UnityEngine;

public class AutoRun : MonoBehaviour
{
	public SpriteRenderer theRenderer;

	public float speed;

	private bool runningLeft;

	private void OnEnable()
	{
		float spawnY = -3.6f;
		if (Random.value < 0.5f)
		{
			spawnY = -1f;
		}
		// Integer Range(0, 10) gives 0 to 9, so each side is picked half the time.
		if (Random.Range(0, 10) < 5)
		{
			base.transform.position = new Vector3(Tramp.theTramp.transform.position.x - 10f, spawnY, 27.65f);
		}
		else
		{
			base.transform.position = new Vector3(Tramp.theTramp.transform.position.x + 10f, spawnY, 27.65f);
		}
		// Spawning on the right (+10) flips the sprite and runs it left.
		if (Tramp.theTramp.transform.position.x < base.transform.position.x)
		{
			theRenderer.flipX = true;
			runningLeft = true;
		}
		else
		{
			theRenderer.flipX = false;
			runningLeft = false;
		}
	}

	private void Update()
	{
		if (runningLeft)
		{
			base.transform.position = new Vector3(base.transform.position.x - Time.deltaTime * speed, base.transform.position.y, base.transform.position.z);
		}
		else
		{
			base.transform.position = new Vector3(base.transform.position.x + Time.deltaTime * speed, base.transform.position.y, base.transform.position.z);
		}
		// Starting at ±10, the sprite crosses and disappears at ∓13.
		if (base.transform.position.x - Tramp.theTramp.transform.position.x >= 13f || base.transform.position.x - Tramp.theTramp.transform.position.x <= -13f)
		{
			base.gameObject.SetActive(value: false);
		}
	}
}

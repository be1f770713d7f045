/*
 * Scrolls the object along x every frame and wraps it to the opposite side once it moves more than
 * 20 units past the tramp's current x. Start records positions relative to the tramp, which must
 * already exist.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
	public float speed = 100f;
	public bool movingRight = false;
	public float xPositionStart;
	public float xPositionReset;

	void Start ()
	{
		if (movingRight)
		{
			xPositionStart = Tramp.theTramp.transform.position.x - transform.localPosition.x;
			xPositionReset = Tramp.theTramp.transform.position.x + 20f;
		}
		else
		{
			xPositionStart = Tramp.theTramp.transform.position.x + transform.localPosition.x;
			xPositionReset = Tramp.theTramp.transform.position.x - 20f;
		}
	}

	void Update ()
	{
		// The step is multiplied by Time.deltaTime again below, so at 60 fps and speed 100 the
		// object moves about 0.028 units per frame.
		float distanceToMove = speed * Time.deltaTime;

		if (movingRight)
		{
			transform.position = new Vector3(transform.position.x + distanceToMove * Time.deltaTime, transform.position.y, transform.position.z);

			if (transform.position.x > Tramp.theTramp.transform.position.x + 20f)
			{
				transform.position = new Vector3(Tramp.theTramp.transform.position.x - 20f, transform.position.y, transform.position.z);
			}
		}
		else
		{
			transform.position = new Vector3(transform.position.x - distanceToMove * Time.deltaTime, transform.position.y, transform.position.z);

			if (transform.position.x < Tramp.theTramp.transform.position.x - 20f)
			{
				transform.position = new Vector3(Tramp.theTramp.transform.position.x + 20f, transform.position.y, transform.position.z);
			}
		}
	}
}

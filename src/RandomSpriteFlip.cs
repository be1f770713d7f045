/*
 * Mirrors the object half the time, because Range(0, 10) yields 0 to 9 and values below 5 flip it,
 * using flipX or, with no SpriteRenderer, a negated x scale.
 */
using UnityEngine;
using System;

public class RandomSpriteFlip : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
	
		if (UnityEngine.Random.Range (0, 10) < 5)
		{
			if (GetComponent<SpriteRenderer>())
			{
				GetComponent<SpriteRenderer>().flipX = true;
			}
			else
			{
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}

			if (GetComponent<Building>())
			{
				BoxCollider[] colliders = GetComponents<BoxCollider>();

				foreach (BoxCollider col in colliders)
				{
					if (col)
					{
						// Building box collider centres are mirrored on x so their offsets match
						// the flipped side.
						col.center = new Vector3(-col.center.x, col.center.y, col.center.z);
					}
				}
			}
		}
	}
}

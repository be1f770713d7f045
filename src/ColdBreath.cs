/*
 * Plays the breath particles on enable in winter and stops them otherwise; Activate and Stop can
 * also be called directly.
 */
using UnityEngine;

public class ColdBreath : MonoBehaviour
{
	public ParticleSystem particles;

	private void OnEnable()
	{
		if (GameManager.theGameManager)
		{
			if (GameManager.theGameManager.isWinter)
			{
				Activate();
			}
			else
			{
				Stop();
			}
		}
	}

	public void Activate()
	{
		particles.Play();
	}

	public void Stop()
	{
		particles.Stop();
	}
}

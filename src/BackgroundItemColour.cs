/*
 * Tints the renderer once at start with a random entry of possibleColors.
 */
using UnityEngine;

public class BackgroundItemColour : MonoBehaviour
{
	public SpriteRenderer theRenderer;

	public Color[] possibleColors;

	private void Start()
	{
		theRenderer.color = possibleColors[Random.Range(0, possibleColors.Length)];
	}
}

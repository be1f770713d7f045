/*
 * On Start, registers itself as the static CrimeBar.theBar, records its RectTransform and starting
 * local scale, then calls SetScale.
 */
using UnityEngine;

public class CrimeBar : MonoBehaviour {
	private RectTransform theRect;

	public static CrimeBar theBar;
	Vector3 startScale;
	
	// Use this for initialization
	void Start () {
		theBar = this;
		theRect = GetComponent<RectTransform>();
		startScale = theRect.localScale;
		SetScale ();
	}
	
	public void SetScale () {
	}
}

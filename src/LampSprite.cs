using UnityEngine;

public class LampSprite : MonoBehaviour
{
	public SpriteRenderer theRenderer;
	public Sprite off;
	public Sprite on;

	public SpriteRenderer glow;

	private bool isOn = true;
	
	/// <summary>
	/// Flips only the glow; the on and off sprites are not touched here.
	/// </summary>
	public void changeSprite(){
		isOn = !isOn;
		if (isOn) {
			glow.enabled = true;
		} else {
			glow.enabled = false;
		}
	}

	/// <summary>
	/// Leaves the field isOn untouched, so the next changeSprite toggles from the earlier state.
	/// </summary>
	public void ForceSwitch(bool isOn)
	{
		glow.enabled = isOn;
	}
}

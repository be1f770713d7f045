using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple class to advance the text when the user presses a key or the mouse button.
/// </summary>

public class AdvanceOnKeypressOrMouseInput : MonoBehaviour {

	//Whether or not to use the corresponding input options below
	public bool useKeyCode;
	public KeyCode keyCode;
	public bool useMouseButton;
	public int mouseButton;

	/// <summary>
	/// Handles key and mouse input
	/// </summary>

	void Update () {
		// Fires only on the frame the input goes down, so holding it advances once.
		if((useKeyCode && Input.GetKeyDown(keyCode) || (useMouseButton && Input.GetMouseButtonDown(mouseButton)))){
			this.GetComponent<Typewriter>().Advance();
		}
	}
}

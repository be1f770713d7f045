using UnityEngine;


/// <summary>
/// Script to make an obejct always face the camera, irrespective of orientation.
/// </summary>

public class Billboard : MonoBehaviour {

	//The camera which the object should face
	public Camera cameraToFace;
	
	// Use this for initialization
	void Start () {
		if(null == cameraToFace){ //Use the main camera if none is set
			cameraToFace = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// LookAt turns the forward axis toward the camera every frame.
		transform.LookAt(cameraToFace.transform.position);//Point it at the camera
	}
}

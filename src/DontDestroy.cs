/*
 * Keeps its object across scene loads, but on Start destroys it if another DontDestroy with the
 * same object name exists.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroy[] others = FindObjectsOfType<DontDestroy>();
		for(int i=0;i<others.Length;i++)
		{
			if(others[i].gameObject.name == gameObject.name && others[i] != this)
				Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}

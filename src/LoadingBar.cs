using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {

    Vector3 startScale;

    void Start()
    {
        startScale = transform.localScale;
        // Shifts the bar right once by its x scale.
        transform.position = new Vector3(transform.position.x + startScale.x, transform.position.y, transform.position.z);
    }

    void Update()
    {
        // Pins the x position to the starting x scale every frame, in world units.
        transform.position = new Vector3(startScale.x, transform.position.y, transform.position.z);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {

    Vector3 startScale;
    float startX;

    void Start()
    {
        startScale = transform.localScale;
        // Shifts the bar right once by its x scale.
        transform.position = new Vector3(transform.position.x + startScale.x, transform.position.y, transform.position.z);
        startX = transform.position.x;
    }

    void Update()
    {
        // Pins the x position to the shifted starting x every frame, in world units.
        transform.position = new Vector3(startX, transform.position.y, transform.position.z);
    }
}

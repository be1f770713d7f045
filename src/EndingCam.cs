using UnityEngine;

/// <summary>
/// Ending-scene camera. While shouldFollow is set, it keeps level with trampObject in x; height
/// and depth are left to EndingDirector's own camera moves.
/// </summary>
public class EndingCam : MonoBehaviour
{
    public bool shouldFollow;
    public GameObject trampObject;

    void LateUpdate()
    {
        if (!shouldFollow || !trampObject)
        {
            return;
        }

        transform.position = new Vector3(trampObject.transform.position.x, transform.position.y, transform.position.z);
    }
}

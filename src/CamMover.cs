using UnityEngine;

/// <summary>
/// Camera mover. While activated is set, another mover has the camera and Tramp.LateUpdate skips
/// its follow.
/// </summary>
public class CamMover : MonoBehaviour
{
    public static bool activated;
}

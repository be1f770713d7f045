/*
 * A data-only component that carries one public shouldFlip flag per object.
 */
using UnityEngine;

public class ShouldFlip : MonoBehaviour {

    public bool shouldFlip;

}

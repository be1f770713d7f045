/*
 * Two-state flag for floating text: ACTIVE (zero) or INACTIVE.
 */
using UnityEngine;

public enum FLOATING_TEXT_STATE
{
    ACTIVE,
    INACTIVE
}

/*
 * Icon kinds for floating feedback; NOTHING is the zero value.
 */
using UnityEngine;

public enum FLOATING_ICON_TYPES
{
    NOTHING,
    HAPPINESS,
    SAD,
    HUNGER,
    HYGIENE
}

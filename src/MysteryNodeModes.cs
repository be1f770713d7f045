/*
 * Which mystery node position is active: top, bottom, middle, or NONE.
 */
using UnityEngine;

public enum MysteryNodeModes
{
    TOP_ACTIVE,
    BOT_ACTIVE,
    MID_ACTIVE,
    NONE
}

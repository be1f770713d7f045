/*
 * Night events are either GOOD (zero) or BAD.
 */
using UnityEngine;

public enum NightEventTypes
{
    GOOD,
    BAD
}

/*
 * Mystery event outcomes; NOTHING is the zero value.
 */
using UnityEngine;

public enum MysteryEventTypes
{
    NOTHING,
    KINDNESS,
    DISCOVERY,
    ABUSE,
    MUGGING,
    HAPPY_EVENT
}

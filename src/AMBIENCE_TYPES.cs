/*
 * Three kinds of background ambience: street, park and subway.
 */
using UnityEngine;

public enum AMBIENCE_TYPES
{
    STREET,
    PARK,
    SUBWAY
}

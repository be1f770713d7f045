/*
 * Perk categories, from begging through to special.
 */
using UnityEngine;

public enum PERK_TYPES
{
    BEGGING,
    STREET,
    SURVIVAL,
    SCAVENGING,
    CRIME,
    WORKSTUDY,
    BUSKING,
    SPECIAL
}

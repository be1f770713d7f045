/*
 * Relationship levels; HATED is -1, so STRANGER is zero, the default value.
 */
using UnityEngine;

public enum RelationshipStatus
{
    HATED = -1,
    STRANGER,
    AQUAINTANCE,
    LIKED,
    TRUSTED
}

using UnityEngine;

/// <summary>
/// Talk thresholds named on RelationshipStatus: NEUTRAL is STRANGER (not yet met), CORDIAL is LIKED,
/// the first friendly tier.
/// </summary>
public static class RELATIONSHIP_STATUSES
{
    public const RelationshipStatus NEUTRAL = RelationshipStatus.STRANGER;
    public const RelationshipStatus CORDIAL = RelationshipStatus.LIKED;
}

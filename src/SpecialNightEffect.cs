using UnityEngine;

public enum SpecialNightEffect
{
    /// <summary>
    /// NOTHING is 0, the default of an unset effect, so no one is teleported unless set.
    /// </summary>
    NOTHING,
    BILL_TELEPORTED,
    JOE_TELEPORTED,
    MAGGIE_TELEPORTED,
    ALL_TELEPORTED,
    MAGGIE_JOE_TELEPORTED,
    WATCHED_IN_SHELTER_MUGGING
}

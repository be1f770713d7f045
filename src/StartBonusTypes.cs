using UnityEngine;

public enum StartBonusTypes
{
    /// <summary>
    /// Values follow the order of the start bonus roll, from CASH at 0 through PERM_ITEM at 5.
    /// </summary>
    CASH,
    FOOD,
    UTILITY,
    SURVIVAL_KIT,
    PERK,
    PERM_ITEM
}

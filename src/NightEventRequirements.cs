/*
 * Serializable condition for one night event. It pairs a requirement type with a comparison and a
 * threshold, plus extra fields that only some requirement types read.
 */
using UnityEngine;
[System.Serializable]
public class NightEventRequirements {

    public enum CONDITIONS
    {
        GreaterThan,
        LessThan,
        EqualTo
    }
    /// <summary>
    /// Comparisons are strict, and EqualTo needs an exact match.
    /// </summary>
    public CONDITIONS theCondition;

    public enum REQUIREMENTS
    {
        NONE,
        Happiness,
        Hunger,
        Hygiene,
        IsSick,
        IsAddictedToDrink,
        IsAddictedToSmoke,
        HasDog,
        Cash,
        Reputation,
        IsRaining,
        IsWinter,
        HasDrunkToday,
        HasSmokedToday,
        ClassRequired,
        Crime,
        HasJob,
        MaggieRelationshipLevel,
        BillRelationshipLevel,
        JoeRelationshipLevel,
        HasPerk,
        HasItem,
        HasItemForTrade,
        DayCount,
        PermItemCount,
        JoeAddicted,
        MaggiePromiseBroken,
        MaggiePromiseFulfilled,
        HasResidency,
        MetMaggie,
        MetJoe,
        MetBill,
        isSubClass,
        AddictedToBliss,
        IsLayingLow,
        BeggingPerkCount,
        SurvivalPerkCount,
        CrimePerkCount,
        StreetPerkCount,
        BuskingPerkCount,
        ScavengingPerkCount,
        WorkStudyPerkCount,
        FoodCount,
    }
    public REQUIREMENTS theRequirement;

    /// <summary>
    /// Read only when theRequirement is ClassRequired.
    /// </summary>
    public GameManager.CHARACTER_CLASS theRequiredClass;
    public STORY_SUBCLASSES theSubclass;
    public GameManager.thePerks perkToCheck;
    public ITEM_TYPES itemToCheck;

    /// <summary>
    /// Threshold the measured value is compared with. Yes-or-no requirements measure 0 or 1, so
    /// EqualTo 1 means the state holds.
    /// </summary>
    public int theAmount;
}

using System.Collections.Generic;

/// <summary>
/// One entry of ProgressionManager.playerDataList, set in the inspector. Entry i belongs to level
/// i + 1: the XP needed to leave that level, and what the level-up out of it unlocks.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int requiredXp;
    public List<ITEM_TYPES> unlockedItems = new List<ITEM_TYPES>();
    public List<Building.buildingTypes> unlockedBuildings = new List<Building.buildingTypes>();
}

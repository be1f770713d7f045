/*
 * Checks what outlives a restart. Each test boots scene 0, changes the inventory or the
 * progression through its manager and checks what was written. It then restarts and reads the same
 * values back.
 */
using UnityEngine;
using Xunit;

/// <summary>What is kept across runs: the inventory's save and the player's progression.</summary>
public class ProgressTests
{
    [Fact]
    public void AnItemAddedIsSavedAndComesBackAfterARestart()
    {
        Game.Boot(0);
        Game.Run(1);
        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 2);
        // The count is written to the prefs under the item's key as soon as it is added, before
        // any restart.
        Assert.Equal(2, PlayerPrefs.GetInt("ITEM_SANDWICH"));

        Game.Restart(0);
        Game.Run(1);
        Assert.Equal(2, InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH));
    }

    [Fact]
    public void XpLevelsThePlayerUpUnlocksTheLevelsItemsAndIsKept()
    {
        Game.Boot(0);
        Game.Run(1);
        var pm = ProgressionManager.instance;
        // The first item that the first entry of the level table unlocks; it must still be locked
        // at level 1.
        ITEM_TYPES reward = pm.playerDataList[0].unlockedItems[0];
        Assert.Equal(1, pm.currentLevel);
        Assert.False(pm.IsItemUnlocked(reward));

        // The level-1 requirement plus 7 crosses exactly one level, and the 7 left over becomes
        // the current XP at level 2.
        pm.AddXP(pm.GetRequiredXPForLevel(1) + 7);
        Assert.Equal(2, pm.currentLevel);
        Assert.Equal(7, pm.currentXP);
        Assert.True(pm.IsItemUnlocked(reward));

        Game.Restart(0);
        Game.Run(1);
        Assert.Equal(2, ProgressionManager.instance.currentLevel);
        Assert.Equal(7, ProgressionManager.instance.currentXP);
        Assert.True(ProgressionManager.instance.IsItemUnlocked(reward));
    }
}

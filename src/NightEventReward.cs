/*
 * Serializable night event reward: its type, an amount range, and awarded items and perks.
 */
using UnityEngine;

[System.Serializable]
public class NightEventReward  {

    public NightRewardTypes theType;
    public int rewardMin;
    public int rewardMax;
    public ITEM_TYPES[] awardedItems;
    public GameManager.thePerks[] awardedPerk;

}

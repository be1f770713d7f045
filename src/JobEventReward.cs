using UnityEngine;

/// <summary>
/// A decision affecting a variable of the player
/// </summary>
public class JobEventReward
{
    /// <summary>
    /// Which reward is being given to the player e.g. cash, food etc
    /// </summary>
    public JOB_EVENT_REWARDS rewardType;

    /// <summary>
    /// The quantity of the given reward type
    /// </summary>
    public float amount;

    /// <summary>
    /// Sprite shown for this reward.
    /// </summary>
    public Sprite theIcon;
}

using UnityEngine;

public enum WORK_BUFFS
{
    /// <summary>
    /// Saved as ints to PlayerPrefs. NOTHING is 0, the empty slot and the default; NUM is last and
    /// marks an unused icon.
    /// </summary>
    NOTHING,
    PUNCTUAL,
    PAY_RISE,
    TRUSTED,
    DISLIKED,
    SORE_BACK,
    BEING_WATCHED,
    NUM
}

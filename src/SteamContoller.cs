/*
 * Unlocks Steam achievements through the Steamworks.NET API. The first instance registers itself
 * in Start as the static instance and destroys the GameObject of any later copy. AddAchievement
 * does nothing unless SteamManager reports that Steam is initialized. Otherwise it maps the given
 * ACHIEVEMENTS value to an achievement API name string, marks that achievement as set, and asks
 * Steam to store the stats so the unlock is uploaded.
 */
using UnityEngine;
using Steamworks;

public class SteamContoller : MonoBehaviour
{
    /// <summary>
    /// Set by the first controller to run Start; it stays null until then, so code that runs
    /// earlier sees it unset.
    /// </summary>
    public static SteamContoller instance;
    /// <summary>
    /// Game-side achievement identifiers. These names are never sent to Steam; AddAchievement
    /// translates each one to a string, so a new member needs its own case there.
    /// </summary>
    public enum ACHIEVEMENTS
    {
        SURVIVAL10DAYS,
        DOG,
        COLLECTALLPERKS,
        GETAJOB,
        RENTAHOME,
        GETPERMITEM,
        POVERTY_COMPLETE,
        MENTAL_COMPLETE,
        VETERAN_COMPLETE,
        ADDICT_COMPLETE,
        ABANDONED_COMPLETE,
        MAX_PERKS_CATEGORY,
        ALL_CHARACTERS_COMPLETE,
        REALITY_1,
        REALITY_2,
        REALITY_3,
        REALITY_4,
        REALITY_5,
        REALITY_6,
        REALITY_7,
        REALITY_8,
        REALITY_9,
        REALITY_10,
        MAX_PLAYER_LEVEL,
        TRUE_ENDING,
        SURVIVAL25DAYS,
        SURVIVAL50DAYS,
        BEAT_BLISS_ADDICTION,
        TRADING,
        MAKE_A_FRIEND,
    }

    // Use this for initialization
    void Start ()
    {
        // Unity's implicit bool is false for a destroyed instance, so the slot can be claimed
        // again by the next controller to start. A duplicate loses its whole GameObject, not just
        // this component.
        if (instance)
        {
            Destroy(this.gameObject);

        }
        else
        {
            instance = this;
        }
	}

    //Gives the player the chosen achievement
    public void AddAchievement(ACHIEVEMENTS achivement)
    {
        //Don't do anything if the Steam client isn't active
        if (!SteamManager.Initialized) { return; }

        //Give just the player the achievement
        switch (achivement)
        {
            // Each string must equal the API name of an achievement configured for the app, or
            // SetAchievement returns false and nothing is set. The strings need not match the enum
            // names: SURVIVAL10DAYS is sent as SURVIVE10DAYS.
            case ACHIEVEMENTS.SURVIVAL10DAYS:
                SteamUserStats.SetAchievement("SURVIVE10DAYS");
                break;
            case ACHIEVEMENTS.DOG:
                SteamUserStats.SetAchievement("狗狗");
                break;
            case ACHIEVEMENTS.COLLECTALLPERKS:
                SteamUserStats.SetAchievement("COLLECTALLPERKS");
                break;
            case ACHIEVEMENTS.GETAJOB:
                SteamUserStats.SetAchievement("GETAJOB");
                break;
            case ACHIEVEMENTS.RENTAHOME:
                SteamUserStats.SetAchievement("RENTAHOME");
                break;
            case ACHIEVEMENTS.GETPERMITEM:
                SteamUserStats.SetAchievement("GETPERMITEM");
                break;
            case ACHIEVEMENTS.ABANDONED_COMPLETE:
                SteamUserStats.SetAchievement("ABANDONED_COMPLETE");
                break;
            case ACHIEVEMENTS.ADDICT_COMPLETE:
                SteamUserStats.SetAchievement("ADDICT_COMPLETE");
                break;
            case ACHIEVEMENTS.ALL_CHARACTERS_COMPLETE:
                SteamUserStats.SetAchievement("ALL_CHARACTERS_COMPLETE");
                break;
            case ACHIEVEMENTS.BEAT_BLISS_ADDICTION:
                SteamUserStats.SetAchievement("BEAT_BLISS_ADDICTION");
                break;
            case ACHIEVEMENTS.MAKE_A_FRIEND:
                SteamUserStats.SetAchievement("MAKE_A_FRIEND");
                break;
            case ACHIEVEMENTS.MAX_PERKS_CATEGORY:
                SteamUserStats.SetAchievement("MAX_PERKS_CATEGORY");
                break;
            case ACHIEVEMENTS.MAX_PLAYER_LEVEL:
                SteamUserStats.SetAchievement("MAX_PLAYER_LEVEL");
                break;
            case ACHIEVEMENTS.MENTAL_COMPLETE:
                SteamUserStats.SetAchievement("MENTAL_COMPLETE");
                break;
            case ACHIEVEMENTS.POVERTY_COMPLETE:
                SteamUserStats.SetAchievement("POVERTY_COMPLETE");
                break;
            case ACHIEVEMENTS.REALITY_1:
                SteamUserStats.SetAchievement("REALITY_1");
                break;
            case ACHIEVEMENTS.REALITY_10:
                SteamUserStats.SetAchievement("REALITY_10");
                break;
            case ACHIEVEMENTS.REALITY_2:
                SteamUserStats.SetAchievement("REALITY_2");
                break;
            case ACHIEVEMENTS.REALITY_3:
                SteamUserStats.SetAchievement("REALITY_3");
                break;
            case ACHIEVEMENTS.REALITY_4:
                SteamUserStats.SetAchievement("REALITY_4");
                break;
            case ACHIEVEMENTS.REALITY_5:
                SteamUserStats.SetAchievement("REALITY_5");
                break;
            case ACHIEVEMENTS.REALITY_6:
                SteamUserStats.SetAchievement("REALITY_6");
                break;
            case ACHIEVEMENTS.REALITY_7:
                SteamUserStats.SetAchievement("REALITY_7");
                break;
            case ACHIEVEMENTS.REALITY_8:
                SteamUserStats.SetAchievement("REALITY_8");
                break;
            case ACHIEVEMENTS.REALITY_9:
                SteamUserStats.SetAchievement("REALITY_9");
                break;
            case ACHIEVEMENTS.SURVIVAL25DAYS:
                SteamUserStats.SetAchievement("SURVIVAL25DAYS");
                break;
            case ACHIEVEMENTS.SURVIVAL50DAYS:
                SteamUserStats.SetAchievement("SURVIVAL50DAYS");
                break;
            case ACHIEVEMENTS.TRADING:
                SteamUserStats.SetAchievement("TRADING");
                break;
            case ACHIEVEMENTS.TRUE_ENDING:
                SteamUserStats.SetAchievement("TRUE_ENDING");
                break;
            case ACHIEVEMENTS.VETERAN_COMPLETE:
                SteamUserStats.SetAchievement("VETERAN_COMPLETE");
                break;
        }

        //Sync to Steam if the Steam client is active
        if (SteamManager.Initialized)
        {
            // SetAchievement only changes the locally held stats; StoreStats sends them to the
            // server, and that is what records the unlock. A value with no case above still
            // reaches this call and stores unchanged stats.
            SteamUserStats.StoreStats();
        }
    }


}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Progress kept across runs: player level and XP with the unlocks of the level table, the chosen
/// character, the class unlocks, the reality levels and the days survived in the previous run.
/// It lives in the menu scene, survives scene loads, and keeps everything in PlayerPrefs under its
/// own PROG_ keys.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
    public static ProgressionManager instance;

    /// <summary>
    /// Highest player level. The level table needs an entry for every level up to and including
    /// this one, since the end screens read the current entry's requiredXp even at the top.
    /// </summary>
    public const int MAX_LEVEL = 10;

    /// <summary>
    /// Completed stories needed to reach the true ending; EndingDirector checks for more than two.
    /// </summary>
    public const int UNLOCK_ENDING_CHAR_COUNT = 3;

    /// <summary>
    /// The first winter starts on the night of day 4 and ends on the night of day 6, so a run that
    /// reached day 7 has survived it and earns the start bonus of the next run.
    /// </summary>
    const int START_BONUS_DAYS = 7;

    /// <summary>
    /// Days a run must last for the night check to unlock the veteran and the abandoned stories.
    /// </summary>
    const int VETERAN_UNLOCK_DAYS = 10;
    const int ABANDONED_UNLOCK_DAYS = 25;

    /// <summary>
    /// Level table, one entry per level from level 1: entry i holds the XP needed to leave level
    /// i + 1 and the items and buildings that level-up unlocks.
    /// </summary>
    public List<PlayerData> playerDataList = new List<PlayerData>();

    public int currentLevel = 1;
    /// <summary>
    /// XP gathered inside the current level.
    /// </summary>
    public int currentXP;

    public GameManager.CHARACTER_CLASS currentCharacterClass;
    public GENDERS currentGender;
    public bool isFemaleVisual;

    public bool veteranUnlocked;
    public bool mentalUnlocked;
    public bool abandonedUnlocked;
    public bool addictUnlocked;

    public int currentRealityLevel;
    /// <summary>
    /// Highest reality level each class may pick. Above 0 the class's story has been completed.
    /// </summary>
    public int POVERTY_MAX_REALITY_LEVEL;
    public int VETERAN_MAX_REALITY_LEVEL;
    public int MENTAL_MAX_REALITY_LEVEL;
    public int ADDICT_MAX_REALITY_LEVEL;
    public int ABANDONED_MAX_REALITY_LEVEL;

    /// <summary>
    /// Day count of the last run, updated each dawn and cleared once the start bonus is offered.
    /// </summary>
    public int daysSurvivedPreviously;

    void Awake()
    {
        // Only the first instance survives scene loads; later copies destroy themselves.
        if(instance)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
        LoadData();
    }

    public int GetRequiredXPForLevel(int level)
    {
        return playerDataList[level - 1].requiredXp;
    }

    public int GetRequiredXPForCurrentLevel()
    {
        return GetRequiredXPForLevel(currentLevel);
    }

    /// <summary>
    /// Adds the XP and levels up while it covers the current level's requirement, keeping what is
    /// left over, up to MAX_LEVEL. For example 30 of 120 plus 200 gives the next level with 110.
    /// </summary>
    public void AddXP(int xp)
    {
        currentXP += xp;

        while(currentLevel < MAX_LEVEL && currentXP >= GetRequiredXPForCurrentLevel())
        {
            currentXP -= GetRequiredXPForCurrentLevel();
            currentLevel++;

            if(currentLevel == MAX_LEVEL && SteamContoller.instance)
            {
                SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.MAX_PLAYER_LEVEL);
            }
        }

        SaveData();
    }

    /// <summary>
    /// An item listed in entry i is unlocked by the level-up out of level i + 1, so from level
    /// i + 2 on. Items that no entry lists are always available.
    /// </summary>
    public bool IsItemUnlocked(ITEM_TYPES theItem)
    {
        bool listed = false;

        for(int i = 0; i < playerDataList.Count; i++)
        {
            if(playerDataList[i].unlockedItems.Contains(theItem))
            {
                if(i < currentLevel - 1)
                {
                    return true;
                }
                listed = true;
            }
        }

        return !listed;
    }

    /// <summary>
    /// The same rule as IsItemUnlocked, on the buildings of the level table.
    /// </summary>
    public bool IsBuildingUnlocked(Building.buildingTypes theBuilding)
    {
        bool listed = false;

        for(int i = 0; i < playerDataList.Count; i++)
        {
            if(playerDataList[i].unlockedBuildings.Contains(theBuilding))
            {
                if(i < currentLevel - 1)
                {
                    return true;
                }
                listed = true;
            }
        }

        return !listed;
    }

    /// <summary>
    /// POVERTY is the check at the end of every night: a run that lasts long enough unlocks the
    /// veteran and then the abandoned story. ADDICT comes after beating the bliss addiction and
    /// unlocks the addict. The mental story is unlocked by reaching the ending. A new unlock shows
    /// the new story popup and is saved.
    /// </summary>
    public void CheckCharacterUnlocks(GameManager.CHARACTER_CLASS theClass)
    {
        bool newUnlock = false;

        switch(theClass)
        {
            case GameManager.CHARACTER_CLASS.POVERTY:
                if(!veteranUnlocked && GameManager.theGameManager.dayCount >= VETERAN_UNLOCK_DAYS)
                {
                    veteranUnlocked = true;
                    newUnlock = true;
                }
                if(!abandonedUnlocked && GameManager.theGameManager.dayCount >= ABANDONED_UNLOCK_DAYS)
                {
                    abandonedUnlocked = true;
                    newUnlock = true;
                }
                break;
            case GameManager.CHARACTER_CLASS.ADDICT:
                if(!addictUnlocked)
                {
                    addictUnlocked = true;
                    newUnlock = true;
                }
                break;
        }

        if(newUnlock)
        {
            SaveData();
            if(Popup.thePopup)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CHARACTER_UNLOCK, string.Empty);
            }
        }
    }

    /// <summary>
    /// Unlocks the next reality level of the class being played, then saves.
    /// </summary>
    public void RealityLevelIncrease()
    {
        switch(currentCharacterClass)
        {
            case GameManager.CHARACTER_CLASS.POVERTY:
                POVERTY_MAX_REALITY_LEVEL++;
                break;
            case GameManager.CHARACTER_CLASS.VETERAN:
                VETERAN_MAX_REALITY_LEVEL++;
                break;
            case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
                MENTAL_MAX_REALITY_LEVEL++;
                break;
            case GameManager.CHARACTER_CLASS.ADDICT:
                ADDICT_MAX_REALITY_LEVEL++;
                break;
            case GameManager.CHARACTER_CLASS.ABANDONED:
                ABANDONED_MAX_REALITY_LEVEL++;
                break;
        }

        if(GetCompletedCharactersCount() == 5 && SteamContoller.instance)
        {
            SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.ALL_CHARACTERS_COMPLETE);
        }

        SaveData();
    }

    /// <summary>
    /// Number of classes whose story is completed, i.e. whose max reality level is above 0.
    /// </summary>
    public int GetCompletedCharactersCount()
    {
        int count = 0;

        if(POVERTY_MAX_REALITY_LEVEL > 0) count++;
        if(VETERAN_MAX_REALITY_LEVEL > 0) count++;
        if(MENTAL_MAX_REALITY_LEVEL > 0) count++;
        if(ADDICT_MAX_REALITY_LEVEL > 0) count++;
        if(ABANDONED_MAX_REALITY_LEVEL > 0) count++;

        return count;
    }

    /// <summary>
    /// One line for each effect the current reality level has switched on; level 0 has none.
    /// </summary>
    public string GetRealityLevelText()
    {
        List<string> lines = new List<string>();

        if(currentRealityLevel > 0) lines.Add("慈善活动推迟出现");
        if(currentRealityLevel > 1) lines.Add("翻垃圾时损失更多清洁值");
        if(currentRealityLevel > 2) lines.Add("生病时饥饿值下降更快");
        if(currentRealityLevel > 3) lines.Add("冬季提前一天到来");
        if(currentRealityLevel > 4) lines.Add("慈善活动进一步推迟");
        if(currentRealityLevel > 5) lines.Add("收容所提供的食物减半");
        if(currentRealityLevel > 6) lines.Add("取暖时间缩短");
        if(currentRealityLevel > 7) lines.Add("城市事件更加频繁");
        if(currentRealityLevel > 8) lines.Add("好的夜间事件变少");
        if(currentRealityLevel > 9) lines.Add("城市事件更早开始");

        return string.Join("\n", lines);
    }

    /// <summary>
    /// True when the last run survived the first winter; the tutorial helper then offers the
    /// start bonus.
    /// </summary>
    public bool StartBonusActive()
    {
        return daysSurvivedPreviously >= START_BONUS_DAYS;
    }

    /// <summary>
    /// Writes everything from memory, since it is called right after PlayerPrefs.DeleteAll. Keys
    /// here must match those read in LoadData.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("PROG_LEVEL", currentLevel);
        PlayerPrefs.SetInt("PROG_XP", currentXP);

        PlayerPrefs.SetInt("PROG_VETERAN_UNLOCKED", veteranUnlocked ? 1 : 0);
        PlayerPrefs.SetInt("PROG_MENTAL_UNLOCKED", mentalUnlocked ? 1 : 0);
        PlayerPrefs.SetInt("PROG_ABANDONED_UNLOCKED", abandonedUnlocked ? 1 : 0);
        PlayerPrefs.SetInt("PROG_ADDICT_UNLOCKED", addictUnlocked ? 1 : 0);

        PlayerPrefs.SetInt("PROG_CHARACTER_CLASS", (int)currentCharacterClass);
        PlayerPrefs.SetInt("PROG_GENDER", (int)currentGender);
        PlayerPrefs.SetInt("PROG_FEMALE_VISUAL", isFemaleVisual ? 1 : 0);

        PlayerPrefs.SetInt("PROG_REALITY_LEVEL", currentRealityLevel);
        PlayerPrefs.SetInt("PROG_POVERTY_MAX_REALITY_LEVEL", POVERTY_MAX_REALITY_LEVEL);
        PlayerPrefs.SetInt("PROG_VETERAN_MAX_REALITY_LEVEL", VETERAN_MAX_REALITY_LEVEL);
        PlayerPrefs.SetInt("PROG_MENTAL_MAX_REALITY_LEVEL", MENTAL_MAX_REALITY_LEVEL);
        PlayerPrefs.SetInt("PROG_ADDICT_MAX_REALITY_LEVEL", ADDICT_MAX_REALITY_LEVEL);
        PlayerPrefs.SetInt("PROG_ABANDONED_MAX_REALITY_LEVEL", ABANDONED_MAX_REALITY_LEVEL);

        PlayerPrefs.SetInt("PROG_DAYS_SURVIVED_PREVIOUSLY", daysSurvivedPreviously);

        PlayerPrefs.Save();
    }

    void LoadData()
    {
        currentLevel = PlayerPrefs.GetInt("PROG_LEVEL", 1);
        currentXP = PlayerPrefs.GetInt("PROG_XP", 0);

        veteranUnlocked = PlayerPrefs.GetInt("PROG_VETERAN_UNLOCKED", 0) == 1;
        mentalUnlocked = PlayerPrefs.GetInt("PROG_MENTAL_UNLOCKED", 0) == 1;
        abandonedUnlocked = PlayerPrefs.GetInt("PROG_ABANDONED_UNLOCKED", 0) == 1;
        addictUnlocked = PlayerPrefs.GetInt("PROG_ADDICT_UNLOCKED", 0) == 1;

        currentCharacterClass = (GameManager.CHARACTER_CLASS)PlayerPrefs.GetInt("PROG_CHARACTER_CLASS", 0);
        currentGender = (GENDERS)PlayerPrefs.GetInt("PROG_GENDER", 0);
        isFemaleVisual = PlayerPrefs.GetInt("PROG_FEMALE_VISUAL", 0) == 1;

        currentRealityLevel = PlayerPrefs.GetInt("PROG_REALITY_LEVEL", 0);
        POVERTY_MAX_REALITY_LEVEL = PlayerPrefs.GetInt("PROG_POVERTY_MAX_REALITY_LEVEL", 0);
        VETERAN_MAX_REALITY_LEVEL = PlayerPrefs.GetInt("PROG_VETERAN_MAX_REALITY_LEVEL", 0);
        MENTAL_MAX_REALITY_LEVEL = PlayerPrefs.GetInt("PROG_MENTAL_MAX_REALITY_LEVEL", 0);
        ADDICT_MAX_REALITY_LEVEL = PlayerPrefs.GetInt("PROG_ADDICT_MAX_REALITY_LEVEL", 0);
        ABANDONED_MAX_REALITY_LEVEL = PlayerPrefs.GetInt("PROG_ABANDONED_MAX_REALITY_LEVEL", 0);

        daysSurvivedPreviously = PlayerPrefs.GetInt("PROG_DAYS_SURVIVED_PREVIOUSLY", 0);
    }
}

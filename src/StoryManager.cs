/*
 * Keeps the story state for the characters Maggie, Bill and Joe as one persistent singleton. That
 * state covers standing scores, relationship levels, story progress, met and promise flags, and
 * which night events have already run. ChangeStanding and LoadData both end in
 * DoRelationshipChecks, which rebuilds every relationship level from the standings and then saves.
 * All state lives in PlayerPrefs under fixed keys, and each finished night event is stored under
 * its own identifier with value 1. ChooseStoryEvent picks a random unplayed event that the night
 * event manager accepts and marks it done at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself.
    /// </summary>
    public static StoryManager instance;
    /// <summary>
    /// Identifiers of played night events. CreateEventList rebuilds the list from PlayerPrefs,
    /// SetEventDone appends to it without duplicates, and SaveData writes each entry back as a key.
    /// </summary>
    List<string> doneEvents = new List<string>();
    /// <summary>
    /// Starts true, and Reset and a missing saved key also give true.
    /// </summary>
    public bool joeAddicted = true;
    public STORY_SUBCLASSES currentSubClass;
    /// <summary>
    /// Raw standings moved by ChangeStanding. DoRelationshipChecks turns them into the relationship
    /// status fields.
    /// </summary>
    public int maggieStanding;
    public int joeStanding;
    public int billStanding;

    List<NightEventObject> allEvents = new List<NightEventObject>();
    /// <summary>
    /// Event pool for story choices. Each identifier doubles as a PlayerPrefs key marking the event
    /// as played.
    /// </summary>
    public NightEventObject[] theEvents;

    public bool metBill;
    public bool metMaggie;
    public bool metJoe;

    public bool promisedMaggieNoAlc;
    public bool brokenPromiseMaggie;
    public bool fulfilledPromiseMaggie;

    public RelationshipStatus maggieRelationshipStatus;
    public RelationshipStatus joeRelationshipStatus;
    public RelationshipStatus billRelationshipStatus;

    public STORY_PROGRESS_STATES billStoryProgress;
    public STORY_PROGRESS_STATES maggieStoryProgress;
    public STORY_PROGRESS_STATES joeStoryProgress;

    void Awake()
    {
        if(instance)
        {
            Destroy(gameObject);
            return;
        }

        // The object survives scene loads, so story state persists across scenes.
        DontDestroyOnLoad(gameObject);
        instance = this;
        // Needs theEvents assigned, since the loop reads every element.
        CreateEventList();
    }

    /// <summary>
    /// Any character type other than these three reads as STRANGER.
    /// </summary>
    public RelationshipStatus GetRelationshipStatus(TRAMP_TYPES characterType)
    {
        switch(characterType)
        {
            case TRAMP_TYPES.MAGGIE:
                return maggieRelationshipStatus;
            case TRAMP_TYPES.BILL:
                return billRelationshipStatus;
            case TRAMP_TYPES.JOE:
                return joeRelationshipStatus;
        }
        return RelationshipStatus.STRANGER;
    }

    /// <summary>
    /// Stores the status directly and saves. The next DoRelationshipChecks recomputes every status
    /// from the standings, which replaces a value set here.
    /// </summary>
    public void SetRelationship(TRAMP_TYPES characterType, RelationshipStatus theRelationship)
    {
        switch (characterType)
        {
            case TRAMP_TYPES.MAGGIE:
                maggieRelationshipStatus = theRelationship;
                break;
            case TRAMP_TYPES.BILL:
                billRelationshipStatus = theRelationship;
                break;
            case TRAMP_TYPES.JOE:
                joeRelationshipStatus = theRelationship;
                break;
        }
        SaveData();
    }

    /// <summary>
    /// The amount may be negative to lower standing. Other character types change nothing but still
    /// trigger the recompute and save.
    /// </summary>
    public void ChangeStanding(TRAMP_TYPES characterType, int amount)
    {
        switch (characterType)
        {
            case TRAMP_TYPES.MAGGIE:
                maggieStanding += amount;
                break;
            case TRAMP_TYPES.BILL:
                billStanding += amount;
                break;
            case TRAMP_TYPES.JOE:
                joeStanding += amount;
                break;
        }
        DoRelationshipChecks();
    }

    /// <summary>
    /// Maps each standing plus a shared bonus to a status band, unlocks the friend achievement when
    /// any status reaches LIKED or above, then saves.
    /// </summary>
    void DoRelationshipChecks()
    {
        // The bonus applies only while a GameManager exists: +8 with the SOCIAL perk and +5 for
        // the ABANDONED class, up to 13.
        int mod = 0;
        if(GameManager.theGameManager)
        {
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SOCIAL))
            {
                mod += 8;
            }
            if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
            {
                mod += 5;
            }
        }

        // Bands: -12 or less is HATED, below 20 is STRANGER or AQUAINTANCE depending on the met
        // flag, 20 to 50 is LIKED, and above 50 is TRUSTED. For example, standing 10 with both
        // bonuses gives 23, which is LIKED, while standing -20 with both gives -7, which is
        // AQUAINTANCE once met.
        if (maggieStanding + mod <= -12)
        {
            maggieRelationshipStatus = RelationshipStatus.HATED;
        }
        else if (maggieStanding + mod < 20)
        {
            if (!metMaggie)
            {
                maggieRelationshipStatus = RelationshipStatus.STRANGER;
            }
            else
            {
                maggieRelationshipStatus = RelationshipStatus.AQUAINTANCE;
            }
        }
        else if (maggieStanding + mod <= 50)
        {
            maggieRelationshipStatus = RelationshipStatus.LIKED;
        }
        else
        {
            maggieRelationshipStatus = RelationshipStatus.TRUSTED;
        }

        // Same bands and bonus as Maggie, using metJoe.
        if(joeStanding + mod <= -12)
        {
            joeRelationshipStatus = RelationshipStatus.HATED;
        }
        else if(joeStanding + mod < 20)
        {
            if (!metJoe)
            {
                joeRelationshipStatus = RelationshipStatus.STRANGER;
            }
            else
            {
                joeRelationshipStatus = RelationshipStatus.AQUAINTANCE;
            }
        }
        else if(joeStanding + mod <= 50)
        {
            joeRelationshipStatus = RelationshipStatus.LIKED;
        }
        else
        {
            joeRelationshipStatus = RelationshipStatus.TRUSTED;
        }

        // Same bands and bonus again, using metBill.
        if(billStanding + mod <= -12)
        {
            billRelationshipStatus = RelationshipStatus.HATED;
        }
        else if(billStanding + mod < 20)
        {
            if (!metBill)
            {
                billRelationshipStatus = RelationshipStatus.STRANGER;
            }
            else
            {
                billRelationshipStatus = RelationshipStatus.AQUAINTANCE;
            }
        }
        else if(billStanding + mod <= 50)
        {
            billRelationshipStatus = RelationshipStatus.LIKED;
        }
        else
        {
            billRelationshipStatus = RelationshipStatus.TRUSTED;
        }
        // Compares by the enum's numeric order, so any status valued above LIKED also counts. The
        // achievement is only sent when a SteamContoller instance exists.
        if (billRelationshipStatus >= RelationshipStatus.LIKED || joeRelationshipStatus >= RelationshipStatus.LIKED || maggieRelationshipStatus >= RelationshipStatus.LIKED)
        {
            if (SteamContoller.instance)
            {
                SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.MAKE_A_FRIEND);
            }
        }
        SaveData();
    }
    /// <summary>
    /// Writes every field to PlayerPrefs as an int. Enums are cast to their numeric value and bools
    /// are stored as 1 or 0, and LoadData reads them back the same way.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("maggieRelationship", ((int)maggieRelationshipStatus));
        PlayerPrefs.SetInt("billRelationship", ((int)billRelationshipStatus));
        PlayerPrefs.SetInt("joeRelationship", ((int)joeRelationshipStatus));

        PlayerPrefs.SetInt("maggieStanding", maggieStanding);
        PlayerPrefs.SetInt("joeStanding", joeStanding);
        PlayerPrefs.SetInt("billStanding", billStanding);

        PlayerPrefs.SetInt("subClass", ((int)currentSubClass));

        if(joeAddicted)
        {
            PlayerPrefs.SetInt("joeAddicted", 1);
        }
        else
        {
            PlayerPrefs.SetInt("joeAddicted", 0);
        }

        if (promisedMaggieNoAlc)
        {
            PlayerPrefs.SetInt("promisedMaggieNoAlc", 1);
        }
        else
        {
            PlayerPrefs.SetInt("promisedMaggieNoAlc", 0);
        }
        if (promisedMaggieNoAlc)
        {
            PlayerPrefs.SetInt("promisedMaggieNoAlc", 1);
        }
        else
        {
            PlayerPrefs.SetInt("promisedMaggieNoAlc", 0);
        }
        if (fulfilledPromiseMaggie)
        {
            PlayerPrefs.SetInt("fulfilledPromiseMaggie", 1);
        }
        else
        {
            PlayerPrefs.SetInt("fulfilledPromiseMaggie", 0);
        }

        if (brokenPromiseMaggie)
        {
            PlayerPrefs.SetInt("brokenPromiseMaggie", 1);
        }
        else
        {
            PlayerPrefs.SetInt("brokenPromiseMaggie", 0);
        }

        PlayerPrefs.SetInt("billStoryProgress", ((int)billStoryProgress));
        PlayerPrefs.SetInt("maggieStoryProgress", ((int)maggieStoryProgress));
        PlayerPrefs.SetInt("joeStoryProgress", ((int)joeStoryProgress));
        if (metBill)
        {
            PlayerPrefs.SetInt("metBill", 1);
        }
        else
        {
            PlayerPrefs.SetInt("metBill", 0);
        }

        if (metMaggie)
        {
            PlayerPrefs.SetInt("metMaggie", 1);
        }
        else
        {
            PlayerPrefs.SetInt("metMaggie", 0);
        }

        if (metJoe)
        {
            PlayerPrefs.SetInt("metJoe", 1);
        }
        else
        {
            PlayerPrefs.SetInt("metJoe", 0);
        }

        // Each played event becomes its own key set to 1, which CreateEventList reads on the next
        // start.
        if (doneEvents.Count > 0)
        {
            for (int i = 0; i < doneEvents.Count; i++)
            {
                PlayerPrefs.SetInt(doneEvents[i], 1);
            }
        }
    }

    /// <summary>
    /// A missing key for promisedMaggieNoAlc defaults to true while the other promise flags and the
    /// met flags default to false.
    /// </summary>
    public void LoadData()
    {
        // Missing keys read as 0, which becomes whichever enum member has value 0.
        maggieRelationshipStatus = (RelationshipStatus)PlayerPrefs.GetInt("maggieRelationship", 0);
        billRelationshipStatus = (RelationshipStatus)PlayerPrefs.GetInt("billRelationship", 0);
        joeRelationshipStatus = (RelationshipStatus)PlayerPrefs.GetInt("joeRelationship", 0);

        maggieStanding = PlayerPrefs.GetInt("maggieStanding", 0);
        billStanding = PlayerPrefs.GetInt("billStanding", 0);
        joeStanding = PlayerPrefs.GetInt("joeStanding", 0);

        currentSubClass = (STORY_SUBCLASSES)PlayerPrefs.GetInt("subClass", 0);
        billStoryProgress = (STORY_PROGRESS_STATES)PlayerPrefs.GetInt("billStoryProgress", 0);
        maggieStoryProgress = (STORY_PROGRESS_STATES)PlayerPrefs.GetInt("maggieStoryProgress", 0);
        joeStoryProgress = (STORY_PROGRESS_STATES)PlayerPrefs.GetInt("joeStoryProgress", 0);
        // Defaults to 1 so a save without this key loads joeAddicted as true, matching the field's
        // starting value.
        if (PlayerPrefs.GetInt("joeAddicted", 1) == 1)
        {
            joeAddicted = true;
        }
        else
        {
            joeAddicted = false;
        }

        if (PlayerPrefs.GetInt("promisedMaggieNoAlc", 1) == 1)
        {
            promisedMaggieNoAlc = true;
        }
        else
        {
            promisedMaggieNoAlc = false;
        }

        if (PlayerPrefs.GetInt("fulfilledPromiseMaggie", 0) == 1)
        {
            fulfilledPromiseMaggie = true;
        }
        else
        {
            fulfilledPromiseMaggie = false;
        }
        
        if (PlayerPrefs.GetInt("brokenPromiseMaggie", 0) == 1)
        {
            brokenPromiseMaggie = true;
        }
        else
        {
            brokenPromiseMaggie = false;
        }

        if (PlayerPrefs.GetInt("metMaggie", 0) == 1)
        {
            metMaggie = true;
        }
        else
        {
            metMaggie = false;
        }

        if (PlayerPrefs.GetInt("metJoe", 0) == 1)
        {
            metJoe = true;
        }
        else
        {
            metJoe = false;
        }

        if (PlayerPrefs.GetInt("metBill", 0) == 1)
        {
            metBill = true;
        }
        else
        {
            metBill = false;
        }

        // Rebuilds the statuses from the loaded standings and met flags, which replaces the status
        // values just read, and then saves.
        DoRelationshipChecks();
    }

    /// <summary>
    /// Restores starting values and saves them. Because promisedMaggieNoAlc is written as 0 here,
    /// LoadData's default of true only applies when the key was never written.
    /// </summary>
    public void Reset()
    {
        doneEvents.Clear();
        maggieRelationshipStatus = RelationshipStatus.STRANGER;
        billRelationshipStatus = RelationshipStatus.STRANGER;
        joeRelationshipStatus = RelationshipStatus.STRANGER;
        currentSubClass = STORY_SUBCLASSES.DEFAULT;
        joeAddicted = true;
        brokenPromiseMaggie = false;
        fulfilledPromiseMaggie = false;
        promisedMaggieNoAlc = false;
        maggieStanding = 0;
        joeStanding = 0;
        billStanding = 0;
        billStoryProgress = STORY_PROGRESS_STATES.NONE;
        maggieStoryProgress = STORY_PROGRESS_STATES.NONE;
        joeStoryProgress = STORY_PROGRESS_STATES.NONE;
        metBill = false;
        metMaggie = false;
        metJoe = false;
        SaveData();
    }

    /// <summary>
    /// An identifier already in the list is not added again, but a full save still happens.
    /// </summary>
    public void SetEventDone(NightEventObject theObject)
    {
        if(!doneEvents.Contains(theObject.identifier))
        {
            doneEvents.Add(theObject.identifier);
        }
        SaveData();
    }

    /// <summary>
    /// Called only from Awake, when doneEvents is still empty, so the list gets no duplicate
    /// identifiers. An event counts as played when its identifier key holds 1.
    /// </summary>
    void CreateEventList()
    {
        allEvents.Clear();
        foreach(NightEventObject theObject in theEvents)
        {
            if (PlayerPrefs.GetInt(theObject.identifier, 0) == 1)
            {
                doneEvents.Add(theObject.identifier);
            }
        }
    }

    /// <summary>
    /// Returns null when every event is played or rejected. Otherwise it returns a uniformly random
    /// usable event.
    /// </summary>
    public NightEventObject ChooseStoryEvent()
    {
        List<NightEventObject> usableEvents = new List<NightEventObject>();

        int i = 0;

        for(i = 0; i < theEvents.Length; i++)
        {
            if(doneEvents.Contains(theEvents[i].identifier))
            {
                continue;
            }
            // Usability is decided by the night event manager reached through NightEvent.instance,
            // so that object must exist when this runs.
            if(NightEvent.instance.theNightEventManager.IsEventUsable(theEvents[i]))
            {
                usableEvents.Add(theEvents[i]);
            }
        }
        if(usableEvents.Count == 0)
        {
            return null;
        }

        // Integer Random.Range excludes the upper bound: with three usable events the index is 0,
        // 1 or 2.
        int eventNum = Random.Range(0, usableEvents.Count);
        // Marking the event done before returning excludes it from every later call and persists
        // that choice.
        SetEventDone(usableEvents[eventNum]);
        return usableEvents[eventNum];
        
    }

    /// <summary>
    /// Checks each requirement in turn, stopping at the first that fails CheckAmount, then applies
    /// the indoor and outdoor flags. A null requirement list leaves only the location checks.
    /// </summary>
    bool IsEventUsable(NightEventObject theNightEvent)
    {
        bool passed = true;

        
        if (theNightEvent.theRequirements != null)
        {
            foreach (NightEventRequirements theEvent in theNightEvent.theRequirements)
            {
                // Requirement types with no branch below, such as HasPerk, HasItem or DayCount,
                // leave this at 0 and compare 0 with the threshold.
                float checkAmount = 0;
                // A NONE entry sets passed to false and moves on without stopping the loop. The
                // next requirement's result then overwrites passed.
                if (theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.NONE)
                {
                    passed = false;
                    continue;
                }
                else
                {
                    if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Happiness)
                    {
                        checkAmount = Tramp.theTramp.happiness;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Hunger)
                    {
                        checkAmount = Tramp.theTramp.hunger;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Hygiene)
                    {
                        checkAmount = GameManager.theGameManager.hygiene;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.HasDog)
                    {
                        checkAmount = GameManager.theGameManager.hasDog;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Cash)
                    {
                        checkAmount = Tramp.cashAmount;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.IsSick)
                    {
                        // Yes-or-no requirements measure 1 when the state holds and 0 otherwise,
                        // to be tested with EqualTo 1 or GreaterThan 0.
                        if(Tramp.theTramp.isSick)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Reputation)
                    {
                        checkAmount = Tramp.theTramp.homelessReputation;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.IsRaining)
                    {
                        if(TimeManager.isRaining)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.IsWinter)
                    {
                        if(GameManager.theGameManager.isWinter)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.HasDrunkToday)
                    {
                        if(Tramp.theTramp.hasDrunkToday)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.HasSmokedToday)
                    {
                        if(Tramp.theTramp.hasSmokedToday)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.IsAddictedToDrink)
                    {
                        if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT))
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.IsAddictedToSmoke)
                    {
                        if(MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT))
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.ClassRequired)
                    {
                        if(ProgressionManager.instance.currentCharacterClass == theEvent.theRequiredClass )
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.Crime)
                    {
                        checkAmount = Tramp.theTramp.crimeLevel;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.HasJob)
                    {
                        if(Tramp.hasJob)
                        {
                            checkAmount = 1;
                        }
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.MaggieRelationshipLevel)
                    {
                        // Relationship levels are compared as the enum's int values.
                        checkAmount = (int)StoryManager.instance.maggieRelationshipStatus;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.JoeRelationshipLevel)
                    {
                        checkAmount = (int)StoryManager.instance.joeRelationshipStatus;
                    }
                    else if(theEvent.theRequirement == NightEventRequirements.REQUIREMENTS.BillRelationshipLevel)
                    {
                        checkAmount = (int)StoryManager.instance.billRelationshipStatus;
                    }

                    

                    // Each check overwrites passed, and a failure ends the loop, so later
                    // requirements are not read.
                    passed = CheckAmount(checkAmount, theEvent);
                    if (passed == false)
                    {
                        break;
                    }
                }

            }
        }

        // These checks run after the requirements and can only turn a pass into a fail.
        if(theNightEvent.indoorsOnly && !Tramp.theTramp.isInShelter)
        {
            passed = false;
        }
        if(theNightEvent.outdoorsOnly && Tramp.theTramp.isInShelter)
        {
            passed = false;
        }

        return passed;
    }

    /// <summary>
    /// Returns true only if the strict comparison holds. For example, Cash 25 with GreaterThan 25
    /// fails while 25.5 passes. EqualTo compares the float exactly with the int threshold, and any
    /// other condition value returns false.
    /// </summary>
    bool CheckAmount(float theAmount, NightEventRequirements theRequirement)
    {
        switch (theRequirement.theCondition)
        {
            case NightEventRequirements.CONDITIONS.EqualTo:
                if (theAmount == theRequirement.theAmount)
                {
                    return true;
                }
                break;
            case NightEventRequirements.CONDITIONS.GreaterThan:
                if (theAmount > theRequirement.theAmount)
                {
                    return true;
                }
                break;
            case NightEventRequirements.CONDITIONS.LessThan:
                if (theAmount < theRequirement.theAmount)
                {
                    return true;
                }
                break;
        }
        return false;
    }
}

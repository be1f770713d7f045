/*
 * Picks one night event each night from an authored pool, applies the chosen outcome to the player
 * and world state, and keeps a short history so recent events are not repeated. ChooseEvent first
 * tries a story event. It then filters the pool through IsEventUsable, which checks state
 * requirements and makes random pacing rolls, and swaps in the first-night sets when they apply.
 * It may replace the pick with a mugging, then pre-rolls random item rewards into
 * NightEvent.instance.randomRewardItems. HandleReward must run after ChooseEvent for the same
 * event, because its RandomPermItem and RandomUseItem cases read that shared list instead of
 * rolling their own. The history is written to PlayerPrefs after each pick and read back in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NightEventManager : MonoBehaviour
{
    /// <summary>
    /// Recent picks, oldest at index 0. ChooseEvent leaves any listed event out of the candidate
    /// pool. It removes index 0 once the count passes 14, just before adding, so the list holds at
    /// most 15 entries after a pick.
    /// </summary>
    private List<NightEventObject> previousNightEvents = new List<NightEventObject>();
	/// <summary>
	/// The general pool ChooseEvent draws from. It is also the set whose history flags
	/// Save/LoadPreviousEvents write and read, so only these events keep their history across a
	/// restart.
	/// </summary>
	public NightEventObject[] allNightEvents;
    private NightEventObject previousStoryEvent;
    public NightEventObject getDogEvent;
	public NightEventObject loseDogEvent;
    public NightEventObject drugsEvent;
	/// <summary>
	/// Used in place of the filtered pool on the first night the player sleeps in a shelter. These
	/// entries are added as they are, without IsEventUsable checks or the history exclusion.
	/// </summary>
	public NightEventObject[] firstShelterEvents;
    /// <summary>
    /// The street counterpart of firstShelterEvents, used on the first night spent outside and
    /// likewise added without any usability checks.
    /// </summary>
    public NightEventObject[] firstStreetEvents;

    int nightCount;
    /// <summary>
    /// Rebuilds previousNightEvents from PlayerPrefs so the exclusion of recent events carries over
    /// between sessions.
    /// </summary>
    void Start()
    {
        this.LoadPreviousEvents();
    }

	/// <summary>
	/// Returns the night's event and records it in the history, except that a story event returns
	/// early without being recorded. When no event ends up chosen, it drops the oldest history
	/// entry and calls itself again. Each call also rolls again for story events and for every
	/// random check in IsEventUsable.
	/// </summary>
	public NightEventObject ChooseEvent()
	{
        List<NightEventObject> usableEvents = new List<NightEventObject>();
        // Range(0, 100) on ints yields 0..99, so "< 14" is a 14-in-100 chance. A story attempt is
        // also forced once daysSinceLastStory reaches 4, which is after four nights without a
        // story.
        if (UnityEngine.Random.Range(0, 100) < 14 || GameManager.theGameManager.daysSinceLastStory > 3)
        {
            // No story events before day 3. A null story event, or one that fails IsEventUsable,
            // falls through to the normal pool. In that case the counter is still incremented
            // below.
            if(GameManager.theGameManager.dayCount > 2)
            {
                NightEventObject theEvent = StoryManager.instance.ChooseStoryEvent();
                if(theEvent != null)
                {
                    if (this.IsEventUsable(theEvent))
                    {
                        // A story event returns here, before the history, save and pre-roll steps.
                        // It is therefore never added to previousNightEvents, and its random-item
                        // rewards are not pre-rolled by this method.
                        GameManager.theGameManager.daysSinceLastStory = 0;
                        return theEvent;
                    }
                }
            }
        }
        // Incremented on every pass that reaches the pool, including each recursive retry made
        // further down.
        GameManager.theGameManager.daysSinceLastStory++;
        // Keeps events that pass IsEventUsable and are not in the history. IsEventUsable makes
        // random rolls, so an event can pass on one call and fail on the next.
        for (int i = 0; i < this.allNightEvents.Length; i++)
        {
            if (this.IsEventUsable(this.allNightEvents[i]))
            {
                if(!this.previousNightEvents.Contains(this.allNightEvents[i]))
                    usableEvents.Add(this.allNightEvents[i]);
            }
        }
        // On the first night in each kind of location, the filtered candidates are discarded and
        // replaced by the first-night set. The flag is set here, so this happens only once per
        // location. The flag stays set even if this call later retries.
        if (Tramp.theTramp.isInShelter)
        {
            if (!GameManager.theGameManager.hasSleptShelter)
            {
                GameManager.theGameManager.hasSleptShelter = true;
                usableEvents.Clear();
                for (int i = 0; i < this.firstShelterEvents.Length; i++)
                {
                    usableEvents.Add(this.firstShelterEvents[i]);
                }
            }
        }
        else
        {
            if (!GameManager.theGameManager.hasSleptOutside)
            {
                GameManager.theGameManager.hasSleptOutside = true;
                usableEvents.Clear();
                for (int i = 0; i < this.firstStreetEvents.Length; i++)
                {
                    usableEvents.Add(this.firstStreetEvents[i]);
                }
            }
        }
        
        // Trimming before the add below keeps the history at 15 entries or fewer.
        if(this.previousNightEvents.Count > 14)
        {
            this.previousNightEvents.RemoveAt(0);
        }
        NightEventObject theNightEvent = null;
        // The reroll loop below ends only once it hits a non-mugging entry, so it runs only when
        // at least one exists. If none exists, theNightEvent stays null unless the mugging roll
        // picks one.
        if (usableEvents.Exists(e => !e.isMuggingEvent))
        {
            // The int overload of Range excludes its max, so the index is always in bounds.
            theNightEvent = usableEvents[UnityEngine.Random.Range(0, usableEvents.Count)];
            while (theNightEvent.isMuggingEvent)
            {
                theNightEvent = usableEvents[UnityEngine.Random.Range(0, usableEvents.Count)];
            }
        }


        
        
        // A mugging happens when a roll in 0..muggingRandomizer-1 lands below muggingThreshold.
        // More cash, a shelter or HEAVY_SLEEPER raises the threshold. ALERT, an active NOMAD perk
        // or reputation enlarge the randomizer, which lowers the chance.
        float muggingThreshold = 8f + Tramp.cashAmount;
        int muggingRandomizer = 545;
        if(GameManager.theGameManager.HasPerk(GameManager.thePerks.ALERT))
        {
            muggingRandomizer = 775;
        }
        if (Tramp.theTramp.isInShelter)
        {
            muggingThreshold += 7f;
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEAVY_SLEEPER))
        {
            muggingThreshold += 10f;
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.NOMAD) && GameManager.theGameManager.nomadActive)
        {
            muggingRandomizer += 505;
        }
        // Reputation is truncated to int and added. Each permanent item held takes 2 off the
        // randomizer, which makes a mugging more likely.
        muggingRandomizer += (int)Tramp.theTramp.homelessReputation;
        muggingRandomizer -= InventoryManager.instance.GetPermItemCount() * 2;
        // Range(0, n) never returns a value below 0, so a threshold of -1 rules out muggings
        // before day 5. The watched-in-shelter effect below is applied afterwards and overrides
        // this.
        if(GameManager.theGameManager.dayCount < 5)
        {
            muggingThreshold = -1f;
        }
        // A threshold of 2000 makes the roll succeed whenever muggingRandomizer is 2000 or less.
        if(NightEvent.instance.currentNightEffect == SpecialNightEffect.WATCHED_IN_SHELTER_MUGGING)
        {
            if (Tramp.theTramp.isInShelter)
            {
                muggingThreshold = 2000f;
            }
        }
        // Example: with 20 cash, sleeping outside, no perks, reputation 0 and 5 permanent items,
        // the threshold is 28 and the randomizer is 545 - 10 = 535. The values 0..27 succeed, a
        // 28-in-535 chance, about 5%.
        if (UnityEngine.Random.Range(0, muggingRandomizer) < muggingThreshold)
        {
            
            // Each match overwrites the previous one, so the last mugging event in the list wins.
            // If the list has no mugging event, the earlier non-mugging pick stays.
            for(int i = 0; i < usableEvents.Count; i++)
            {
                
                if (usableEvents[i].isMuggingEvent)
                {
                    theNightEvent = usableEvents[i];
                    
                }
            }
        }
        
        // Nothing usable was picked. Dropping the oldest history entry lets that event become a
        // candidate on the retry. The retry reruns the whole selection, including the story roll
        // and every random usability check.
        if (theNightEvent == null || usableEvents.Count == 0)
        {
            
            if (this.previousNightEvents.Count > 0)
            {
                this.previousNightEvents.RemoveAt(0);
            }
            
            return this.ChooseEvent();
        }

        // Only events chosen through the pool reach this point, so only they enter the history.
        previousNightEvents.Add(theNightEvent);
        this.SavePreviousEvents();

        

        // Pre-rolls item lists for the RandomX rewards in rewards, yes1RewardsA, yes1RewardsB and
        // noRewards, in that order; yes2Rewards is not scanned. Each Create call clears the shared
        // list first, so only the last random-item reward found across these four arrays leaves
        // its items for HandleReward. rewardResult excludes rewardMax: min 1 and max 3 give 1 or
        // 2.
        for (int j = 0; j < theNightEvent.rewards.Length; j++)
        {
            int rewardResult = UnityEngine.Random.Range(theNightEvent.rewards[j].rewardMin, theNightEvent.rewards[j].rewardMax);
            if(theNightEvent.rewards[j].theType == NightRewardTypes.RandomPermItem)
            {                
                // A permanent-item reward is always one drawn type, repeated rewardResult times.
                this.CreateRandomPermItemRewards(rewardResult, 1);
            }
            if (theNightEvent.rewards[j].theType == NightRewardTypes.RandomDrinkItem)
            {
                // The number of awardedItems entries sets how many separate drink types are drawn;
                // each type is repeated rewardResult times.
                this.CreateRandomDrinkRewards(rewardResult, theNightEvent.rewards[j].awardedItems.Length);
            }
            if (theNightEvent.rewards[j].theType == NightRewardTypes.RandomUseItem)
            {
                this.CreateRandomFoodRewards(rewardResult, theNightEvent.rewards[j].awardedItems.Length);
            }
            


        }
        
        for (int j = 0; j < theNightEvent.yes1RewardsA.Length; j++)
        {
            int rewardResult = UnityEngine.Random.Range(theNightEvent.yes1RewardsA[j].rewardMin, theNightEvent.yes1RewardsA[j].rewardMax);
            if (theNightEvent.yes1RewardsA[j].theType == NightRewardTypes.RandomPermItem)
            {
                this.CreateRandomPermItemRewards(rewardResult, 1);
            }
            if (theNightEvent.yes1RewardsA[j].theType == NightRewardTypes.RandomDrinkItem)
            {
                this.CreateRandomDrinkRewards(rewardResult, theNightEvent.yes1RewardsA[j].awardedItems.Length);
            }
            if (theNightEvent.yes1RewardsA[j].theType == NightRewardTypes.RandomUseItem)
            {
                this.CreateRandomFoodRewards(rewardResult, theNightEvent.yes1RewardsA[j].awardedItems.Length);
            }

        }
        for (int j = 0; j < theNightEvent.yes1RewardsB.Length; j++)
        {
            int rewardResult = UnityEngine.Random.Range(theNightEvent.yes1RewardsB[j].rewardMin, theNightEvent.yes1RewardsB[j].rewardMax);
            if (theNightEvent.yes1RewardsB[j].theType == NightRewardTypes.RandomPermItem)
            {
                this.CreateRandomPermItemRewards(rewardResult, 1);
            }
            if (theNightEvent.yes1RewardsB[j].theType == NightRewardTypes.RandomDrinkItem)
            {
                this.CreateRandomDrinkRewards(rewardResult, theNightEvent.yes1RewardsB[j].awardedItems.Length);
            }
            if (theNightEvent.yes1RewardsB[j].theType == NightRewardTypes.RandomUseItem)
            {
                this.CreateRandomFoodRewards(rewardResult, theNightEvent.yes1RewardsB[j].awardedItems.Length);
            }

        }
        // noRewards is scanned last, so any random-item reward it holds replaces the lists filled
        // from the earlier arrays.
        for (int j = 0; j < theNightEvent.noRewards.Length; j++)
        {
            int rewardResult = UnityEngine.Random.Range(theNightEvent.noRewards[j].rewardMin, theNightEvent.noRewards[j].rewardMax);
            if (theNightEvent.noRewards[j].theType == NightRewardTypes.RandomPermItem)
            {
                this.CreateRandomPermItemRewards(rewardResult, 1);
            }
            if (theNightEvent.noRewards[j].theType == NightRewardTypes.RandomDrinkItem)
            {
                this.CreateRandomDrinkRewards(rewardResult, theNightEvent.noRewards[j].awardedItems.Length);
            }
            if (theNightEvent.noRewards[j].theType == NightRewardTypes.RandomUseItem)
            {
                this.CreateRandomFoodRewards(rewardResult, theNightEvent.noRewards[j].awardedItems.Length);
            }

        }

        return theNightEvent;
	}

    /// <summary>
    /// Clears the shared list, then draws numberOfItemTypes food types, adding each numberOfItems
    /// times. Example: (3, 2) adds two draws three times each, six entries in all. The two draws
    /// may be the same type. A count of zero or less leaves the list empty.
    /// </summary>
    public void CreateRandomFoodRewards(int numberOfItems = 1, int numberOfItemTypes = 1)
    {
        NightEvent.instance.randomRewardItems.Clear();
        for(int i = 0; i < numberOfItemTypes; i++)
        {
            ITEM_TYPES itemToAdd = InventoryManager.instance.GetRandomFoodReward();
            for (int j = 0; j < numberOfItems; j++)
            {
                NightEvent.instance.randomRewardItems.Add(itemToAdd);
            }
        }
        
    }
    /// <summary>
    /// Fills the same shared list with drinks. HandleReward's RandomDrinkItem case does not read
    /// this list; it draws its own drinks. The RandomPermItem and RandomUseItem cases read whatever
    /// the last Create call left here.
    /// </summary>
    public void CreateRandomDrinkRewards(int numberOfItems = 1, int numberOfItemTypes = 1)
    {
        NightEvent.instance.randomRewardItems.Clear();
        for (int i = 0; i < numberOfItemTypes; i++)
        {
            ITEM_TYPES itemToAdd = InventoryManager.instance.GetRandomDrinkReward();
            for (int j = 0; j < numberOfItems; j++)
            {
                NightEvent.instance.randomRewardItems.Add(itemToAdd);
            }
        }
        
    }
    /// <summary>
    /// The same shape as the food version, but draws from GetRandomItemReward. ChooseEvent always
    /// passes one type.
    /// </summary>
    public void CreateRandomPermItemRewards(int numberOfItems = 1, int numberOfItemTypes = 1)
    {
        NightEvent.instance.randomRewardItems.Clear();
        for (int i = 0; i < numberOfItemTypes; i++)
        {
            ITEM_TYPES itemToAdd = InventoryManager.instance.GetRandomItemReward();
            for (int j = 0; j < numberOfItems; j++)
            {
                NightEvent.instance.randomRewardItems.Add(itemToAdd);
            }
        }
    }

    /// <summary>
    /// Applies one outcome branch of the event. id selects the reward array; an unrecognised id
    /// keeps the default rewards. Each entry gets its own roll, and the adjustments below are
    /// applied in order before the switch acts on the value.
    /// </summary>
    public void HandleReward(NightEventObject theNightEvent, NIGHTREWARDID id)
    {
        //Execute rewards for the event
        NightEventReward[] rewardsUsed = theNightEvent.rewards;
        switch (id)
        {
            case NIGHTREWARDID.DEFAULT:
                rewardsUsed = theNightEvent.rewards;
                break;
            case NIGHTREWARDID.YES1A:
                rewardsUsed = theNightEvent.yes1RewardsA;
                break;
            case NIGHTREWARDID.YES1B:
                rewardsUsed = theNightEvent.yes1RewardsB;
                break;
            case NIGHTREWARDID.YES2:
                rewardsUsed = theNightEvent.yes2Rewards;
                break;
            case NIGHTREWARDID.NO:
                rewardsUsed = theNightEvent.noRewards;
                break;
            default:
                //nothing
                break;
        }
        
        foreach (NightEventReward reward in rewardsUsed)
        {
            NightEventReward currentReward = reward;
            // The int Range returns a whole number below rewardMax, stored as a float. When
            // rewardMin equals rewardMax, the roll returns rewardMin.
            float result = UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax);
            
            
            
            // With the NEED_TO_FORGET malady, a happiness loss is made 2 larger; for example, -3
            // becomes -5.
            if(MaladyManager.instance.HasMalady(MaladyTypes.NEED_TO_FORGET) && currentReward.theType == NightRewardTypes.Happiness  && result <0)
            {
                result -= 2f;
            }
            // Wallet floor for mugging events, applied to every reward type of the event, not only
            // cash. Example: with 30 cash, a result of -40 and a roll of 7, the loop raises the
            // result to -23, which leaves 7 cash. It runs only when cash already exceeds the roll.
            int extraNegativeRoll = UnityEngine.Random.Range(5, 10);
            
            if (theNightEvent.isMuggingEvent && InventoryManager.instance.GetItemCount(ITEM_TYPES.WALLET) > 0 && Tramp.cashAmount > extraNegativeRoll)
            {
                while(Tramp.cashAmount + result < extraNegativeRoll)
                {
                    result += 1f;
                }
            }
            
            // STOIC damps happiness in both directions. A gain of 3 becomes 2, and a loss of 5
            // becomes 3. Results from -2 up to 1 are unchanged.
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STOIC) && currentReward.theType == NightRewardTypes.Happiness)
            {
                if(result > 1f)
                {
                    result--;
                }
                if(result < -2f)
                {
                    result += 2f;
                }
            }

            // rewardMax below 0 means every roll is a loss. The loss grows by 1 after day 20 and
            // by 1 more after day 40; for example, -2 becomes -4 on day 41.
            if(currentReward.theType == NightRewardTypes.Happiness && currentReward.rewardMax < 0)
            {
                if(GameManager.theGameManager.dayCount > 20)
                {
                    result -= 1f;
                }
                if (GameManager.theGameManager.dayCount > 40)
                {
                    result -= 1f;
                }
            }

            // A mugging's cash result ignores the rolled value and takes 55% of current cash plus
            // 10..18 more. Example: with 100 cash and an extra 12, the result is -67. With 20 cash
            // and an extra 15, the result is -26; if a wallet is held and the floor roll is 12,
            // the loop raises it to -8, which leaves 12.
            if (theNightEvent.isMuggingEvent && currentReward.theType == NightRewardTypes.Cash)
            {
                result = -(Tramp.cashAmount * .55f);
                result -= UnityEngine.Random.Range(10, 19);
                
                extraNegativeRoll = UnityEngine.Random.Range(10, 20);
                if (InventoryManager.instance.GetItemCount(ITEM_TYPES.WALLET) > 0 && Tramp.cashAmount > extraNegativeRoll)
                {
                    while (Tramp.cashAmount + result < extraNegativeRoll)
                    {
                        result += 1f;
                    }
                }
            }
            // Random.value above .7 gives roughly a 30% chance of +1 on a happiness gain.
            if (currentReward.theType == NightRewardTypes.Happiness && result > 0)
            {
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.PEACEFUL_SLEEPER))
                {
                    if(UnityEngine.Random.value > .7f)
                        result += 1f;
                }
            }
            

            // The int casts truncate toward zero. Cash, Crime and HomelessRep receive the float
            // result unchanged.
            switch (currentReward.theType)
            {
                
                case NightRewardTypes.Warming:
                    Tramp.theTramp.SetWarmed();
                    break;
                case NightRewardTypes.Cash:
                    Tramp.theTramp.giveCash(result);
                    break;
                case NightRewardTypes.Happiness:
                    Tramp.theTramp.changeHappiness((int)result);
                    break;
                case NightRewardTypes.Crime:
                    Tramp.theTramp.changeCrime(result);
                    break;
                case NightRewardTypes.HomelessRep:
                    Tramp.theTramp.changeReputation(result);
                    break;
                case NightRewardTypes.Hunger:
                    Tramp.theTramp.changeHunger((int)result);
                    break;
                case NightRewardTypes.Hygiene:
                    Tramp.theTramp.changeHygiene((int)result);
                    break;
                case NightRewardTypes.Dog_hunger:
                    Tramp.theTramp.changeDogHunger((int)result);
                    break;
                case NightRewardTypes.AddictionCounselling:
                    GameManager.theGameManager.addictionCounsellingActive = true;
                    break;
                case NightRewardTypes.Sick:
                    Tramp.theTramp.isSick = true;
                    Tramp.theTramp.sickDays = 0;
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.SICK);
                    break;
                case NightRewardTypes.StreetPerkPoints:
                    // The perk-point cases roll their own amount, so the adjustments above do not
                    // affect them.
                    PerkManager.instance.IncreaseStreet(UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax));
                    break;
                case NightRewardTypes.SurvivalPerkPoints:
                    PerkManager.instance.IncreaseSurvival(UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax));
                    break;
                case NightRewardTypes.CrimePerkPoints:
                    PerkManager.instance.IncreaseCrime(UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax));
                    break;
                case NightRewardTypes.Malady:
                    // The malady comes from the event, not from the reward entry, so every Malady
                    // entry in an event adds the same malady.
                    MaladyManager.instance.AddMalady(theNightEvent.maladyReward);
                    break;
                case NightRewardTypes.Item:
                    foreach (ITEM_TYPES item in currentReward.awardedItems)
                    {
                        // When both bounds are negative, the count to remove is drawn between the
                        // negated bounds. Otherwise the count is added. Each SCRATCHCARD entry
                        // adds 1 to the found counter, whatever quantity is rolled.
                        if (currentReward.rewardMax < 0 && currentReward.rewardMin < 0)
                        {
                            InventoryManager.instance.RemoveItemFromInventory(item, UnityEngine.Random.Range(-currentReward.rewardMin, -currentReward.rewardMax));
                        }
                        else
                        {
                            if (item == ITEM_TYPES.SCRATCHCARD)
                            {
                                GameManager.theGameManager.foundScratchcardCount++;
                            }
                            InventoryManager.instance.AddItemToInventory(item, UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax));
                        }
                    }
                    break;
                case NightRewardTypes.MaggiePromiseMade:
                    StoryManager.instance.promisedMaggieNoAlc = true;
                    break;
                case NightRewardTypes.JoeConvincedNoAlc:
                    StoryManager.instance.joeAddicted = false;
                    if (!StoryManager.instance.brokenPromiseMaggie)
                    {
                        StoryManager.instance.fulfilledPromiseMaggie = true;
                    }

                    break;
                case NightRewardTypes.RandomPermItem:
                    // Reads the list pre-rolled in ChooseEvent. Each entry adds one copy, so a
                    // type listed three times gives three items.
                    for (int j = 0; j < NightEvent.instance.randomRewardItems.Count; j++)
                    {
                        ITEM_TYPES rewardItem = NightEvent.instance.randomRewardItems[j];
                        InventoryManager.instance.AddItemToInventory(rewardItem, 1);
                    }
                    break;
                case NightRewardTypes.GetDog:
                    // The dog is activated only when both bounds are positive; any other pair of
                    // bounds deactivates it.
                    if (currentReward.rewardMax > 0 && currentReward.rewardMin > 0)
                    {
                        GameManager.theGameManager.ActivateDog();
                    }
                    else
                    {
                        GameManager.theGameManager.DeactivateDog();
                    }
                    break;
                case NightRewardTypes.HadDrugs:
                    GameManager.theGameManager.DoDrugs();
                    break;
                case NightRewardTypes.RandomDrinkItem:
                    // Draws a fresh drink for each of rewardMax passes, one item each. This case
                    // does not use rewardMin, the roll or the pre-rolled list.
                    for (int j = 0; j < currentReward.rewardMax; j++)
                    {
                        ITEM_TYPES itemToAdd = InventoryManager.instance.GetRandomDrinkReward();

                        InventoryManager.instance.AddItemToInventory(itemToAdd, 1);
                    }
                    break;
                case NightRewardTypes.RandomUseItem:
                    // Each pre-rolled entry gets its own quantity, drawn separately from the
                    // reward's bounds.
                    for (int j = 0; j < NightEvent.instance.randomRewardItems.Count; j++)
                    {
                        ITEM_TYPES rewardItem = NightEvent.instance.randomRewardItems[j];
                        InventoryManager.instance.AddItemToInventory(rewardItem, UnityEngine.Random.Range(currentReward.rewardMin, currentReward.rewardMax));
                    }
                    break;
                case NightRewardTypes.RemoveRandomPerm:
                    // Up to three thefts can happen. A BEER result removes nothing and shows no
                    // popup. Above 12 permanent items, a second theft happens on 0..5 of 0..9, a
                    // 60% chance. Above 16, a third happens on 5..9, a 50% chance. Each count is
                    // read again after any earlier removal.
                    ITEM_TYPES removeItem = InventoryManager.instance.GetRandomPermItemFromInventory();
                    if (removeItem != ITEM_TYPES.BEER)
                    {
                        InventoryManager.instance.RemoveItemFromInventory(removeItem, 1);
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ITEM_LOST, "有些东西夜里被偷了……", InventoryManager.instance.GetSpriteForItem(removeItem));
                    }
                    if(InventoryManager.instance.GetPermItemCount() > 12)
                    {
                        if(UnityEngine.Random.Range(0, 10) < 6)
                        {
                            removeItem = InventoryManager.instance.GetRandomPermItemFromInventory();
                            if (removeItem != ITEM_TYPES.BEER)
                            {
                                InventoryManager.instance.RemoveItemFromInventory(removeItem, 1);
                                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ITEM_LOST, "有些东西夜里被偷了……", InventoryManager.instance.GetSpriteForItem(removeItem));
                            }
                        }
                    }
                    if (InventoryManager.instance.GetPermItemCount() > 16)
                    {
                        if (UnityEngine.Random.Range(0, 10) > 4)
                        {
                            removeItem = InventoryManager.instance.GetRandomPermItemFromInventory();
                            if (removeItem != ITEM_TYPES.BEER)
                            {
                                InventoryManager.instance.RemoveItemFromInventory(removeItem, 1);
                                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ITEM_LOST, "有些东西夜里被偷了……", InventoryManager.instance.GetSpriteForItem(removeItem));
                            }
                        }
                    }
                    break;
                case NightRewardTypes.HadASmoke:
                    GameManager.theGameManager.HaveASmoke();
                    break;
                case NightRewardTypes.BuskingPerkPoints:
                    PerkManager.instance.IncreaseBusking((int)result);
                    break;
                case NightRewardTypes.Pest:
                    // Pests act only when food is held. They remove 1..3 food items, plus another
                    // 1..3 when the pest infestation level is above 1.
                    if (InventoryManager.instance.HasFood())
                    {
                        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.PEST_INFEST) > 1)
                        {
                            InventoryManager.instance.RemoveRandomFood(UnityEngine.Random.Range(1, 4));
                        }
                        InventoryManager.instance.RemoveRandomFood(UnityEngine.Random.Range(1, 4));
                        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PEST);
                    }
                    break;
                case NightRewardTypes.HadADrink:
                    GameManager.theGameManager.HaveADrink();
                    break;
                case NightRewardTypes.Perk:
                    foreach(GameManager.thePerks perk in currentReward.awardedPerk)
                    {
                        GameManager.theGameManager.AwardPerk(perk);
                    }
                    break;
                case NightRewardTypes.BillMet:
                    StoryManager.instance.metBill = true;
                    break;
                case NightRewardTypes.MaggieMet:
                    StoryManager.instance.metMaggie = true;
                    break;
                case NightRewardTypes.JoeMet:
                    StoryManager.instance.metJoe = true;
                    break;
                case NightRewardTypes.Maggie_standing:
                    // The UnityEngine.Object bool check skips the standing change when the
                    // instance is missing or destroyed.
                    if (StoryManager.instance)
                    {
                        StoryManager.instance.ChangeStanding(TRAMP_TYPES.MAGGIE, (int)result);
                    }
                    break;
                case NightRewardTypes.Joe_standing:
                    if (StoryManager.instance)
                    {
                        StoryManager.instance.ChangeStanding(TRAMP_TYPES.JOE, (int)result);
                    }
                    break;
                case NightRewardTypes.Bill_standing:
                    if (StoryManager.instance)
                    {
                        StoryManager.instance.ChangeStanding(TRAMP_TYPES.BILL, (int)result);
                    }
                    break;
                case NightRewardTypes.SentToBuilding:
                    float newPositionx;
                    // Defaults to the x of a random shelter building, then uses the BusManager
                    // target for sendToBuilding whenever BusManager exists. Only x changes; y and
                    // z are kept.
                    newPositionx = GameManager.theGameManager.shelterBuildings[UnityEngine.Random.Range(0, GameManager.theGameManager.shelterBuildings.Count)].transform.position.x;
                    if (BusManager.instance)
                    {
                        newPositionx = BusManager.instance.GetTargetBuildingPosition(theNightEvent.sendToBuilding).x;
                    }
                    // Arriving at the shelter also counts as being warmed and indoors for the rest
                    // of the night logic.
                    if (theNightEvent.sendToBuilding == BusManager.destinations.SHELTER)
                    {
                        Tramp.theTramp.SetWarmed();
                        Tramp.theTramp.isInShelter = true;
                    }
                    Tramp.theTramp.transform.position = new Vector3(newPositionx, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
                    if (Tramp.theTramp.isOnBench)
                    {
                        Tramp.theTramp.StopBench();
                    }
                    break;
                case NightRewardTypes.ResidencyLost:
                    GameManager.theGameManager.LoseResidency();
                    break;
                case NightRewardTypes.ResidencyProgress:
                    GameManager.theGameManager.residencyDayCount += (int)result;
                    break;
                case NightRewardTypes.Laundry:
                    // Two negative bounds mean the clothes got dirty: the malady is added and the
                    // days since the last wash go up by 2. Any other bounds mean a wash.
                    if(currentReward.rewardMin < 0 && currentReward.rewardMax < 0)
                    {
                        MaladyManager.instance.AddMalady(MaladyTypes.DIRTY_CLOTHES);
                        GameManager.theGameManager.daysSinceLastClothingWash += 2;
                    }
                    else
                    {
                        MaladyManager.instance.RemoveMalady(MaladyTypes.DIRTY_CLOTHES);
                        GameManager.theGameManager.daysSinceLastClothingWash = 0;
                        if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SPARE_TOP) > 0)
                        {
                            // With a spare top, the counter ends at -1 instead of 0.
                            GameManager.theGameManager.daysSinceLastClothingWash--;
                        }
                        Tramp.theTramp.changeHygiene(100);
                    }
                    
                    break;
                default:
                    //nothing to do
                    break;
            }
        }

	}

	/// <summary>
	/// An event is usable only if every requirement passes its comparison; the loop stops at the
	/// first failure. The checks after the loop can only clear isSafe. Several of them are random,
	/// so repeated calls for the same event can disagree.
	/// </summary>
	public bool IsEventUsable(NightEventObject theNightEvent)
	{
        // Determine if the given night event should be usable
        bool isSafe = true;
        NightEventRequirements[] requirements = theNightEvent.theRequirements;
        if(requirements != null)
        {
            foreach (NightEventRequirements requirement in requirements)
            {
                float result = 0f;
                // An entry left at the enum's default value clears isSafe and moves to the next
                // entry without making a comparison.
                if (requirement.theRequirement == default(NightEventRequirements.REQUIREMENTS))
                {
                    isSafe = false;
                    continue;
                }
                // Each requirement becomes a number: a state value, or 1/0 for a flag. A
                // requirement type not listed here stays 0.
                switch (requirement.theRequirement)
                {
                    case NightEventRequirements.REQUIREMENTS.Happiness:
                        result = Tramp.theTramp.happiness;
                        break;
                    case NightEventRequirements.REQUIREMENTS.Hunger:
                        result = Tramp.theTramp.hunger;
                        break;
                    case NightEventRequirements.REQUIREMENTS.Hygiene:
                        result = GameManager.theGameManager.hygiene;
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasDog:
                        result = GameManager.theGameManager.hasDog;
                        break;
                    case NightEventRequirements.REQUIREMENTS.Cash:
                        result = Tramp.cashAmount;
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsSick:
                        if (Tramp.theTramp.isSick)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.Reputation:
                        result = Tramp.theTramp.homelessReputation;
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsRaining:
                        if (TimeManager.isRaining)
                        {
                            result = 1;
                        }
                        
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsWinter:
                        if (GameManager.theGameManager.isWinter)
                        {
                            result = 1;
                        }

                        break;
                    case NightEventRequirements.REQUIREMENTS.HasDrunkToday:
                        if (Tramp.theTramp.hasDrunkToday)
                        {
                            result = 1;
                        }
                        
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasSmokedToday:
                        if (Tramp.theTramp.hasSmokedToday)
                        {
                            result = 1;
                        }
                        
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsAddictedToDrink:
                        if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_ADDICT))
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsAddictedToSmoke:
                        if (MaladyManager.instance.HasMalady(MaladyTypes.CIG_ADDICT))
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.ClassRequired:
                        // Gives 1 only when the current class equals the entry's theRequiredClass.
                        if (ProgressionManager.instance.currentCharacterClass == requirement.theRequiredClass)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.Crime:
                        result = Tramp.theTramp.crimeLevel;
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasJob:
                        if (Tramp.hasJob)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasPerk:
                        if (GameManager.theGameManager.HasPerk(requirement.perkToCheck))
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.MaggieRelationshipLevel:
                        result = (int)StoryManager.instance.maggieRelationshipStatus;
                        break;
                    case NightEventRequirements.REQUIREMENTS.JoeRelationshipLevel:
                        result = (int)StoryManager.instance.joeRelationshipStatus;
                        break;
                    case NightEventRequirements.REQUIREMENTS.BillRelationshipLevel:
                        result = (int)StoryManager.instance.billRelationshipStatus;
                        break;
                    case NightEventRequirements.REQUIREMENTS.FoodCount:
                        result = InventoryManager.instance.GetFoodCount();
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasItem:
                        if (InventoryManager.instance.GetItemCount(requirement.itemToCheck) > 0)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasItemForTrade:
                        // Gives 1 if any inventory entry is permanent.
                        for(int i = 0; i < InventoryManager.instance.theInventory.Count; i++)
                        {
                            if(InventoryManager.instance.theInventory[i].isPermanent)
                            {
                                result = 1;
                                break;
                            }
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.MetBill:
                        if (StoryManager.instance.metBill)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.MetMaggie:
                        if (StoryManager.instance.metMaggie)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.MetJoe:
                        if(StoryManager.instance.metJoe)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.DayCount:
                        result = GameManager.theGameManager.dayCount;
                        break;
                    case NightEventRequirements.REQUIREMENTS.PermItemCount:
                        result = InventoryManager.instance.GetPermItemCount();
                        break;
                    case NightEventRequirements.REQUIREMENTS.MaggiePromiseBroken:
                        if (StoryManager.instance.brokenPromiseMaggie)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.JoeAddicted:
                        if(StoryManager.instance.joeAddicted)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.MaggiePromiseFulfilled:
                        if (StoryManager.instance.fulfilledPromiseMaggie)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.IsLayingLow:
                        
                        // IsLayingLow reads whether the player has stolen today.
                        if (GameManager.theGameManager.hasStolenToday)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.HasResidency:

                        if (GameManager.theGameManager.hasResidency)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.BeggingPerkCount:
                        result = PerkManager.instance.beggingPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.StreetPerkCount:
                        result = PerkManager.instance.streetPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.SurvivalPerkCount:
                        result = PerkManager.instance.survivalPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.CrimePerkCount:
                        result = PerkManager.instance.crimePerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.ScavengingPerkCount:
                        result = PerkManager.instance.scavengingPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.BuskingPerkCount:
                        result = PerkManager.instance.buskingPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.WorkStudyPerkCount:
                        result = PerkManager.instance.workStudyPerkTotal;
                        break;
                    case NightEventRequirements.REQUIREMENTS.isSubClass:
                        if(StoryManager.instance.currentSubClass == requirement.theSubclass)
                        {
                            result = 1;
                        }
                        break;
                    case NightEventRequirements.REQUIREMENTS.AddictedToBliss:
                        if (MaladyManager.instance.HasMalady(MaladyTypes.DRUGS_ADDICT))
                        {
                            result = 1;
                        }
                        break;
                }
                // The comparison result replaces isSafe for each entry.
                isSafe = this.CheckAmount(result, requirement);

                // An IsWinter requirement fails on any day when daysSinceLastWinterChange is below
                // 1, whatever the comparison gave.
                if(requirement.theRequirement == NightEventRequirements.REQUIREMENTS.IsWinter && GameManager.theGameManager.daysSinceLastWinterChange < 1)
                {
                    isSafe = false;
                }
                if (isSafe == false)
                {
                    break;
                }
                // This runs after the break check, so the loop goes on. A later entry's comparison
                // assigns isSafe again.
                if (requirement.theRequirement == NightEventRequirements.REQUIREMENTS.HasPerk && GameManager.theGameManager.HasPerk(requirement.perkToCheck))
                {
                    isSafe = false;
                }
            }
        }


        // Fixed placement flags for gender, the women's shelter, and indoors or outdoors.
        if (theNightEvent.requiresGender && ProgressionManager.instance.currentGender != theNightEvent.requiredGender)
        {
            isSafe = false;
        }
        if (theNightEvent.onlyShowInWomenShelter && !Tramp.theTramp.isInWomenShelter)
        {
            isSafe = false;
        }
        if(theNightEvent.canShowInWomenShelter == false && Tramp.theTramp.isInWomenShelter)
        {
            
            isSafe = false;
        }
        if (theNightEvent.indoorsOnly && !Tramp.theTramp.isInShelter)
        {
            isSafe = false;
        }
        if (theNightEvent.outdoorsOnly && Tramp.theTramp.isInShelter)
        {
            isSafe = false;
        }

        // Outside, a tent blocks a bad event on 71..99, a 29% chance. A sleeping bag blocks one on
        // 91..99, a 9% chance. The two rolls are made independently.
        if(Tramp.theTramp.isInShelter == false && theNightEvent.theType == NightEventTypes.BAD)
        {
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.TENT) > 0)
            {
                if(UnityEngine.Random.Range(0, 100) > 70)
                {
                    isSafe = false;
                }
            }
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SLEEPINGBAG) > 0)
            {
                if (UnityEngine.Random.Range(0, 100) > 90)
                {
                    isSafe = false;
                }
            }
        }

        // Pacing rules apply only once more than two events are in the history. A good event right
        // after a good one is always blocked.
        if (this.previousNightEvents.Count > 2)
        {
            if(theNightEvent.theType == NightEventTypes.GOOD 
                && this.previousNightEvents[this.previousNightEvents.Count-1].theType == NightEventTypes.GOOD)
            {
                isSafe = false;
            }
            // A bad event after two bad ones in a row is blocked 65% of the time.
            if (theNightEvent.theType == NightEventTypes.BAD
                && this.previousNightEvents.Count > 1
                && this.previousNightEvents[this.previousNightEvents.Count - 1].theType == NightEventTypes.BAD
                && this.previousNightEvents[this.previousNightEvents.Count - 2].theType == NightEventTypes.BAD)
            {
                if (UnityEngine.Random.Range(0, 100) < 65)
                {
                    isSafe = false;
                }
            }
        }

        // The happier the player, the more often good events are held back: 70% above 88, 27%
        // above 65, and 10% from 40 up to 65. Below 40 they are not held back.
        if (Tramp.theTramp.happiness > 88f && theNightEvent.theType == NightEventTypes.GOOD)
        {
            if (UnityEngine.Random.Range(0, 100) < 70)
            {
                isSafe = false;
            }
        }
        else if (Tramp.theTramp.happiness > 65f && theNightEvent.theType == NightEventTypes.GOOD)
        {
            if (UnityEngine.Random.Range(0, 100) < 27)
            {
                isSafe = false;
            }
        }
        else
        {
            if (theNightEvent.theType == NightEventTypes.GOOD && UnityEngine.Random.Range(0,100) < 10 && Tramp.theTramp.happiness >= 40f)
            {
                isSafe = false;
            }
        }
        // Below 20 happiness, bad events are blocked 24% of the time.
        if (Tramp.theTramp.happiness < 20f && theNightEvent.theType == NightEventTypes.BAD && UnityEngine.Random.Range(0, 100) < 24)
        {
            isSafe = false;
        }

        // Above reality level 8, good events are blocked 35% of the time.
        if(ProgressionManager.instance.currentRealityLevel > 8 && theNightEvent.theType == NightEventTypes.GOOD && UnityEngine.Random.Range(0, 100) < 35)
        {
            isSafe = false;
        }

        // Before day 2, good events are always blocked.
        if(GameManager.theGameManager.dayCount < 2 && theNightEvent.theType == NightEventTypes.GOOD)
        {
            isSafe = false;
        }

        // With OUSTED, a good event in a shelter is blocked about 9% of the time, and a bad event
        // outside about 15% of the time.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.OUSTED))
        {
            if(Tramp.theTramp.isInShelter && theNightEvent.theType == NightEventTypes.GOOD && UnityEngine.Random.value > .91f)
            {
                isSafe = false;
            }
            if(!Tramp.theTramp.isInShelter && theNightEvent.theType == NightEventTypes.BAD && UnityEngine.Random.value > .85f)
            {
                isSafe = false;
            }
        }

        return isSafe;
	}

    /// <summary>
    /// Compares the derived value with the requirement's amount using the entry's condition. A
    /// condition not handled here returns false.
    /// </summary>
    private bool CheckAmount(float theAmount, NightEventRequirements theRequirement)
    {
        switch (theRequirement.theCondition)
        {
            case NightEventRequirements.CONDITIONS.EqualTo:
                // Exact float equality. This suits the 1/0 flags and whole-number counts used
                // above.
                if(theAmount == theRequirement.theAmount)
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

    /// <summary>
    /// Stores one 0/1 flag per pool event, keyed by "PrevEvents" plus the asset name, so two events
    /// with the same name share a key. The order of the history is not stored.
    /// </summary>
    public void SavePreviousEvents()
    {
        for(int i = 0; i < allNightEvents.Length; i++)
        {
            for (int j = 0; j < previousNightEvents.Count; j++)
            {
                // The inner loop writes the same value once per history entry; the value stored
                // for each event does not change between passes.
                if (this.previousNightEvents.Contains(allNightEvents[i]))
                {
                    PlayerPrefs.SetInt("PrevEvents" + allNightEvents[i].name, 1);
                }
                else
                {
                    PlayerPrefs.SetInt("PrevEvents" + allNightEvents[i].name, 0);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the history in allNightEvents order rather than the order events were picked, so
    /// after a load the oldest-first trimming follows the array order.
    /// </summary>
    public void LoadPreviousEvents()
    {
        for (int i = 0; i < allNightEvents.Length; i++)
        {
            if(PlayerPrefs.GetInt("PrevEvents" + allNightEvents[i].name, 0) == 1)
            {
                this.previousNightEvents.Add(allNightEvents[i]);
            }
        }
        // Keeps the same 15-entry limit that ChooseEvent maintains.
        while(this.previousNightEvents.Count > 15)
        {
            this.previousNightEvents.RemoveAt(0);
        }
    }

}

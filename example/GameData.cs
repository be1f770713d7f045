using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data the scenes held, in its plainest working form: the item catalogue, the price table, the
/// level table, the night events and the perk tables. Values are the ones the code itself implies
/// (its constants, comments and the numbers beside them); text the scene held as words is blank.
/// Every method builds fresh objects, as each scene load does.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Permanent items: the shop's third slot (BuildingMenu.GenerateShopLists, whose purchases set
    /// boughtPermItem), the cards GetRandomPermItemFromInventory keeps out, and the items
    /// GetRandomItemReward keeps out of its permanent pool besides the consumable sanitaries.
    /// </summary>
    static readonly HashSet<ITEM_TYPES> Permanent = new HashSet<ITEM_TYPES>
    {
        ITEM_TYPES.NEWCLOTHES, ITEM_TYPES.SLEEPINGBAG, ITEM_TYPES.GUITAR, ITEM_TYPES.GUITARPICK, ITEM_TYPES.NEWSHOES,
        ITEM_TYPES.HEADBAND, ITEM_TYPES.BOOKMARK, ITEM_TYPES.CANE, ITEM_TYPES.SHAWL, ITEM_TYPES.SPARE_TOP,
        ITEM_TYPES.BANDANA, ITEM_TYPES.WINTERCOAT, ITEM_TYPES.HAT, ITEM_TYPES.GLOVES, ITEM_TYPES.BIGGERBAG,
        ITEM_TYPES.TIE, ITEM_TYPES.TEXTBOOK, ITEM_TYPES.READINGGLASSES, ITEM_TYPES.FINGERLESS_GLOVES, ITEM_TYPES.BUSPASS,
        ITEM_TYPES.SOAP, ITEM_TYPES.TENT, ITEM_TYPES.FRESH_SOCKS, ITEM_TYPES.BLANKET, ITEM_TYPES.SHADES,
        ITEM_TYPES.LITTER_PICKER, ITEM_TYPES.NOVEL, ITEM_TYPES.SCARF, ITEM_TYPES.SWEATER, ITEM_TYPES.TOOTHBRUSH,
        ITEM_TYPES.UMBRELLA, ITEM_TYPES.PILLOW, ITEM_TYPES.DOG_COLLAR, ITEM_TYPES.MOBILE_PHONE, ITEM_TYPES.SECURE_BAG,
        ITEM_TYPES.UNDERWEAR, ITEM_TYPES.NECKERCHIEF, ITEM_TYPES.WALLET, ITEM_TYPES.WATERPROOF_TROUSERS, ITEM_TYPES.WRIST_WATCH,
        ITEM_TYPES.FLASK, ITEM_TYPES.MARKER_PEN,
        ITEM_TYPES.RESIDENCY_CARD, ITEM_TYPES.LIBRARY_CARD, ITEM_TYPES.LIBRARY_BOOK, ITEM_TYPES.BUSKING_LICENSE, ITEM_TYPES.RADIO,
    };

    /// <summary>
    /// Prices in pounds. Consumables stay under the 7 that BridgeMenu treats as cheap; a bus ride is
    /// £1 (BusStop), newspapers are bought at £0.50 (JobsMenu) and drugs cost DRUGS_COST.
    /// </summary>
    static readonly Dictionary<ITEM_TYPES, float> Prices = new Dictionary<ITEM_TYPES, float>
    {
        { ITEM_TYPES.SANDWICH, 2.5f }, { ITEM_TYPES.SAUSAGEROLL, 1.5f }, { ITEM_TYPES.FRUIT, 0.75f }, { ITEM_TYPES.CRISPS, 0.8f },
        { ITEM_TYPES.DOGFOOD, 1.5f }, { ITEM_TYPES.BEER, 2f }, { ITEM_TYPES.MEALDEAL, 3.5f }, { ITEM_TYPES.DEODORANT, 2f },
        { ITEM_TYPES.CIGARETTES, 4f }, { ITEM_TYPES.NEWCLOTHES, 15f }, { ITEM_TYPES.SLEEPINGBAG, 20f }, { ITEM_TYPES.GUITAR, 30f },
        { ITEM_TYPES.PAPERS, 0.5f }, { ITEM_TYPES.COFFEE, 1.8f }, { ITEM_TYPES.CHOCOLATE, 0.9f }, { ITEM_TYPES.HOTDOG, 2.8f },
        { ITEM_TYPES.SCRATCHCARD, 1f }, { ITEM_TYPES.NEWSHOES, 18f }, { ITEM_TYPES.WINTERCOAT, 25f }, { ITEM_TYPES.SANITIZER, 1.5f },
        { ITEM_TYPES.HAT, 6f }, { ITEM_TYPES.GLOVES, 5f }, { ITEM_TYPES.PILLS, 3f }, { ITEM_TYPES.BIGGERBAG, 12f },
        { ITEM_TYPES.TIE, 8f }, { ITEM_TYPES.TEXTBOOK, 14f }, { ITEM_TYPES.READINGGLASSES, 10f }, { ITEM_TYPES.GUITARPICK, 2.5f },
        { ITEM_TYPES.BUSPASS, 15f }, { ITEM_TYPES.SOAP, 3f }, { ITEM_TYPES.TENT, 35f }, { ITEM_TYPES.SCARF, 6f },
        { ITEM_TYPES.VITAMINS, 3f }, { ITEM_TYPES.BLANKET, 10f }, { ITEM_TYPES.BURGER, 4.5f }, { ITEM_TYPES.NOVEL, 7f },
        { ITEM_TYPES.LITTER_PICKER, 12f }, { ITEM_TYPES.HOT_CHOC, 1.8f }, { ITEM_TYPES.TOOTHBRUSH, 2.5f }, { ITEM_TYPES.PILLOW, 8f },
        { ITEM_TYPES.MOBILE_PHONE, 40f }, { ITEM_TYPES.CAKE, 3f }, { ITEM_TYPES.SECURE_BAG, 16f }, { ITEM_TYPES.LIBRARY_CARD, 5f },
        { ITEM_TYPES.BOOKMARK, 2f }, { ITEM_TYPES.FINGERLESS_GLOVES, 5f }, { ITEM_TYPES.FRESH_SOCKS, 4f }, { ITEM_TYPES.DOG_COLLAR, 6f },
        { ITEM_TYPES.ENERGY_DRINK, 1.5f }, { ITEM_TYPES.SALAD, 3.2f }, { ITEM_TYPES.SHADES, 9f }, { ITEM_TYPES.SPIRITS, 6f },
        { ITEM_TYPES.SWEATER, 12f }, { ITEM_TYPES.BREAD_LOAF, 1.2f }, { ITEM_TYPES.UMBRELLA, 7f }, { ITEM_TYPES.FLASK, 9f },
        { ITEM_TYPES.UNDERWEAR, 5f }, { ITEM_TYPES.MARKER_PEN, 3f }, { ITEM_TYPES.WET_WIPES, 1.5f }, { ITEM_TYPES.BIN_LINERS, 1.2f },
        { ITEM_TYPES.NECKERCHIEF, 6f }, { ITEM_TYPES.WALLET, 10f }, { ITEM_TYPES.WATERPROOF_TROUSERS, 14f }, { ITEM_TYPES.WRIST_WATCH, 18f },
        { ITEM_TYPES.MAGAZINE, 2.5f }, { ITEM_TYPES.SNACK_BAR, 1f }, { ITEM_TYPES.LIGHTER, 1.5f }, { ITEM_TYPES.SHAWL, 8f },
        { ITEM_TYPES.SODA, 1f }, { ITEM_TYPES.SPARE_TOP, 7f }, { ITEM_TYPES.BANDANA, 4f }, { ITEM_TYPES.CANE, 10f },
        { ITEM_TYPES.HEADBAND, 4f }, { ITEM_TYPES.MATCHES, 0.8f }, { ITEM_TYPES.ROCK, 0.5f }, { ITEM_TYPES.PEP_DRINK, 2.5f },
        { ITEM_TYPES.JUICE, 1.5f }, { ITEM_TYPES.FISH_N_CHIPS, 5f }, { ITEM_TYPES.SANITARIES, 2.5f },
    };

    static float Price(ITEM_TYPES type)
    {
        if (type == ITEM_TYPES.DRUGS) return InventoryManager.DRUGS_COST;
        return Prices.TryGetValue(type, out float price) ? price : 0f;
    }

    /// <summary>What one use restores (hunger, happiness, hygiene): InventoryManager's own constants, as ConsumeItem applies them.</summary>
    static (int hunger, int happiness, int hygiene) Restore(ITEM_TYPES type)
    {
        switch (type)
        {
            case ITEM_TYPES.SANDWICH: return (InventoryManager.SANDWICH_HUNGER, 0, 0);
            case ITEM_TYPES.SAUSAGEROLL: return (InventoryManager.SROLL_HUNGER, 0, 0);
            case ITEM_TYPES.FRUIT: return (InventoryManager.FRUIT_HUNGER, InventoryManager.FRUIT_HAPPINESS, 0);
            case ITEM_TYPES.CRISPS: return (InventoryManager.CRISPS_HUNGER, 0, 0);
            case ITEM_TYPES.MEALDEAL: return (InventoryManager.MEALDEAL_HUNGER, 0, 0);
            case ITEM_TYPES.CHOCOLATE: return (InventoryManager.CHOCOLATE_HUNGER, InventoryManager.CHOCOLATE_HAPPINESS, 0);
            case ITEM_TYPES.HOTDOG: return (InventoryManager.HOTDOG_HUNGER, 0, 0);
            case ITEM_TYPES.BURGER: return (InventoryManager.BURGER_HUNGER, 0, 0);
            case ITEM_TYPES.CAKE: return (InventoryManager.CAKE_HUNGER, InventoryManager.CAKE_HAPPINESS, 0);
            case ITEM_TYPES.SNACK_BAR: return (InventoryManager.SNACK_BAR_HUNGER, 0, 0);
            case ITEM_TYPES.BREAD_LOAF: return (InventoryManager.BREAD_HUNGER, InventoryManager.BREAD_HAPPINESS, 0);
            case ITEM_TYPES.SALAD: return (InventoryManager.SALAD_HUNGER, InventoryManager.SALAD_HAPPINESS, 0);
            case ITEM_TYPES.FISH_N_CHIPS: return (InventoryManager.FISH_HUNGER, 0, InventoryManager.FISH_HYGIENE);
            case ITEM_TYPES.SODA: return (InventoryManager.SODA_HUNGER, InventoryManager.SODA_HAPPINESS, 0);
            case ITEM_TYPES.HOT_CHOC: return (0, InventoryManager.HOT_CHOC_HAPPINESS, 0);
            case ITEM_TYPES.JUICE: return (0, InventoryManager.JUICE_HAPPINESS, 0);
            case ITEM_TYPES.BEER: return (0, InventoryManager.BEER_HAPPINESS, 0);
            case ITEM_TYPES.SPIRITS: return (0, InventoryManager.SPIRITS_HAPPINESS, 0);
            case ITEM_TYPES.CIGARETTES: return (0, InventoryManager.CIG_HAPPINESS, 0);
            case ITEM_TYPES.DRUGS: return (0, InventoryManager.DRUGS_HAPPINESS, 0);
            case ITEM_TYPES.DEODORANT: return (0, 0, 100);
            case ITEM_TYPES.WET_WIPES: return (0, 0, InventoryManager.WET_WIPES_HYGIENE);
            default: return (0, 0, 0);
        }
    }

    /// <summary>
    /// InventoryManager.AllPossibleItems: one entry per ITEM_TYPES value, in enum order. The name is
    /// the enum name (GetItemName lower-cases it); descriptions are blank; the sprite is left to the
    /// start. Steal chances are BuildingMenu's defaults: smallItemStealChance 30 for consumables,
    /// bigItemStealChance 5 for permanent items.
    /// </summary>
    public static InventoryItem[] Items()
    {
        var items = new List<InventoryItem>();
        foreach (ITEM_TYPES type in Enum.GetValues(typeof(ITEM_TYPES)))
        {
            var restore = Restore(type);
            bool permanent = Permanent.Contains(type);
            items.Add(new InventoryItem
            {
                theType = type, name = type.ToString(), description = "", detailedDescription = "", cost = Price(type),
                hungerRestore = restore.hunger, happinessRestore = restore.happiness, hygieneRestore = restore.hygiene,
                isPermanent = permanent, baseStealChance = permanent ? 5 : 30,
            });
        }
        return items.ToArray();
    }

    /// <summary>BuildingMenu's price fields, the global price table that InventoryManager.GetPriceForItem reads.</summary>
    public static void SetPrices(BuildingMenu m)
    {
        m.sandwichPrice = Price(ITEM_TYPES.SANDWICH); m.sausagePrice = Price(ITEM_TYPES.SAUSAGEROLL); m.fruitPrice = Price(ITEM_TYPES.FRUIT);
        m.crispsPrice = Price(ITEM_TYPES.CRISPS); m.dogfoodPrice = Price(ITEM_TYPES.DOGFOOD); m.beerPrice = Price(ITEM_TYPES.BEER);
        m.mealdealPrice = Price(ITEM_TYPES.MEALDEAL); m.deodorantPrice = Price(ITEM_TYPES.DEODORANT); m.cigPrice = Price(ITEM_TYPES.CIGARETTES);
        m.clothesPrice = Price(ITEM_TYPES.NEWCLOTHES); m.sleepingBagPrice = Price(ITEM_TYPES.SLEEPINGBAG); m.guitarPrice = Price(ITEM_TYPES.GUITAR);
        m.coffeePrice = Price(ITEM_TYPES.COFFEE); m.chocolatePrice = Price(ITEM_TYPES.CHOCOLATE); m.hotdogPrice = Price(ITEM_TYPES.HOTDOG);
        m.scratchcardPrice = Price(ITEM_TYPES.SCRATCHCARD); m.newShoesPrice = Price(ITEM_TYPES.NEWSHOES); m.winterCoatPrice = Price(ITEM_TYPES.WINTERCOAT);
        m.sanitizerPrice = Price(ITEM_TYPES.SANITIZER); m.hatPrice = Price(ITEM_TYPES.HAT); m.glovesPrice = Price(ITEM_TYPES.GLOVES);
        m.pillsPrice = Price(ITEM_TYPES.PILLS); m.biggerBagPrice = Price(ITEM_TYPES.BIGGERBAG); m.tiePrice = Price(ITEM_TYPES.TIE);
        m.textbookPrice = Price(ITEM_TYPES.TEXTBOOK); m.readingGlassesPrice = Price(ITEM_TYPES.READINGGLASSES); m.guitarPickPrice = Price(ITEM_TYPES.GUITARPICK);
        m.busPassPrice = Price(ITEM_TYPES.BUSPASS); m.cupPrice = Price(ITEM_TYPES.CUP); m.soapPrice = Price(ITEM_TYPES.SOAP);
        m.tentPrice = Price(ITEM_TYPES.TENT); m.scarfPrice = Price(ITEM_TYPES.SCARF); m.vitaminsPrice = Price(ITEM_TYPES.VITAMINS);
        m.blanketPrice = Price(ITEM_TYPES.BLANKET); m.burgerPrice = Price(ITEM_TYPES.BURGER); m.novelPrice = Price(ITEM_TYPES.NOVEL);
        m.litterPickerPrice = Price(ITEM_TYPES.LITTER_PICKER); m.hotChocPrice = Price(ITEM_TYPES.HOT_CHOC); m.toothbrushPrice = Price(ITEM_TYPES.TOOTHBRUSH);
        m.pillowPrice = Price(ITEM_TYPES.PILLOW); m.mobilePrice = Price(ITEM_TYPES.MOBILE_PHONE); m.cakePrice = Price(ITEM_TYPES.CAKE);
        m.secureBagPrice = Price(ITEM_TYPES.SECURE_BAG); m.libraryCardPrice = Price(ITEM_TYPES.LIBRARY_CARD); m.bookmarkPrice = Price(ITEM_TYPES.BOOKMARK);
        m.fingerlessGlovesPrice = Price(ITEM_TYPES.FINGERLESS_GLOVES); m.freshSocksPrice = Price(ITEM_TYPES.FRESH_SOCKS); m.dogCollarPrice = Price(ITEM_TYPES.DOG_COLLAR);
        m.foodStampPrice = Price(ITEM_TYPES.FOOD_STAMP); m.energyDrinkPrice = Price(ITEM_TYPES.ENERGY_DRINK); m.saladPrice = Price(ITEM_TYPES.SALAD);
        m.shadesPrice = Price(ITEM_TYPES.SHADES); m.spiritsPrice = Price(ITEM_TYPES.SPIRITS); m.sweaterPrice = Price(ITEM_TYPES.SWEATER);
        m.breadLoafPrice = Price(ITEM_TYPES.BREAD_LOAF); m.umbrellaPrice = Price(ITEM_TYPES.UMBRELLA); m.flaskPrice = Price(ITEM_TYPES.FLASK);
        m.underwearPrice = Price(ITEM_TYPES.UNDERWEAR); m.markerPenPrice = Price(ITEM_TYPES.MARKER_PEN); m.wetWipesPrice = Price(ITEM_TYPES.WET_WIPES);
        m.trashBagPrice = Price(ITEM_TYPES.BIN_LINERS); m.neckerchiefPrice = Price(ITEM_TYPES.NECKERCHIEF); m.walletPrice = Price(ITEM_TYPES.WALLET);
        m.waterproofTrousersPrice = Price(ITEM_TYPES.WATERPROOF_TROUSERS); m.wristWatchPrice = Price(ITEM_TYPES.WRIST_WATCH); m.magazinePrice = Price(ITEM_TYPES.MAGAZINE);
        m.snackBarPrice = Price(ITEM_TYPES.SNACK_BAR); m.lighterPrice = Price(ITEM_TYPES.LIGHTER); m.sanitariesPrice = Price(ITEM_TYPES.SANITARIES);
        m.shawlPrice = Price(ITEM_TYPES.SHAWL); m.sodaPrice = Price(ITEM_TYPES.SODA); m.spareTopPrice = Price(ITEM_TYPES.SPARE_TOP);
        m.bandanaPrice = Price(ITEM_TYPES.BANDANA); m.canePrice = Price(ITEM_TYPES.CANE); m.headbandPrice = Price(ITEM_TYPES.HEADBAND);
        m.matchesPrice = Price(ITEM_TYPES.MATCHES); m.rockPrice = Price(ITEM_TYPES.ROCK); m.juicePrice = Price(ITEM_TYPES.JUICE);
        m.pepdrinkPrice = Price(ITEM_TYPES.PEP_DRINK); m.fishnchipsPrice = Price(ITEM_TYPES.FISH_N_CHIPS);
    }

    /// <summary>
    /// What each level-up unlocks: entry k is the level-up out of level k + 1. Always available (in
    /// no entry): the cheap food and drinks the start and the reward pickers need (sandwich, sausage
    /// roll, fruit, crisps, meal deal, chocolate, soda, juice, beer, cigarettes, deodorant), the
    /// veteran's start clothes, the start-bonus items, the sleeping bag and new clothes. Coffee, hot
    /// chocolate and energy drinks are locked, so the drinks vendors wait for the first level-up.
    /// </summary>
    static readonly ITEM_TYPES[][] ItemUnlocks =
    {
        new[] { ITEM_TYPES.COFFEE, ITEM_TYPES.BREAD_LOAF, ITEM_TYPES.WET_WIPES, ITEM_TYPES.SCRATCHCARD, ITEM_TYPES.NEWSHOES, ITEM_TYPES.WINTERCOAT },
        new[] { ITEM_TYPES.HOTDOG, ITEM_TYPES.SANITIZER, ITEM_TYPES.LIGHTER, ITEM_TYPES.GUITAR, ITEM_TYPES.UMBRELLA, ITEM_TYPES.BIGGERBAG },
        new[] { ITEM_TYPES.HOT_CHOC, ITEM_TYPES.PILLS, ITEM_TYPES.MATCHES, ITEM_TYPES.GUITARPICK, ITEM_TYPES.TENT, ITEM_TYPES.SOAP },
        new[] { ITEM_TYPES.SNACK_BAR, ITEM_TYPES.SPIRITS, ITEM_TYPES.BIN_LINERS, ITEM_TYPES.TEXTBOOK, ITEM_TYPES.BUSPASS, ITEM_TYPES.PILLOW },
        new[] { ITEM_TYPES.BURGER, ITEM_TYPES.MAGAZINE, ITEM_TYPES.NOVEL, ITEM_TYPES.READINGGLASSES, ITEM_TYPES.UNDERWEAR, ITEM_TYPES.SPARE_TOP },
        new[] { ITEM_TYPES.ENERGY_DRINK, ITEM_TYPES.PEP_DRINK, ITEM_TYPES.TIE, ITEM_TYPES.LITTER_PICKER, ITEM_TYPES.MARKER_PEN },
        new[] { ITEM_TYPES.SALAD, ITEM_TYPES.SHADES, ITEM_TYPES.HEADBAND, ITEM_TYPES.SHAWL, ITEM_TYPES.NECKERCHIEF },
        new[] { ITEM_TYPES.FISH_N_CHIPS, ITEM_TYPES.MOBILE_PHONE, ITEM_TYPES.SECURE_BAG, ITEM_TYPES.FLASK, ITEM_TYPES.DOG_COLLAR },
        new[] { ITEM_TYPES.WALLET, ITEM_TYPES.WATERPROOF_TROUSERS, ITEM_TYPES.WRIST_WATCH, ITEM_TYPES.CANE, ITEM_TYPES.BOOKMARK },
    };

    /// <summary>The buildings the city and the bus ask about, each unlocked by one level-up (entry index).</summary>
    static readonly Dictionary<int, Building.buildingTypes> BuildingUnlocks = new Dictionary<int, Building.buildingTypes>
    {
        { 1, Building.buildingTypes.BAR }, { 2, Building.buildingTypes.CLINIC }, { 4, Building.buildingTypes.SUBWAY },
    };

    /// <summary>
    /// ProgressionManager.playerDataList: MAX_LEVEL entries, entry k the XP to leave level k + 1
    /// (100, 200, ... 1000; a run awards at most 750) and what that level-up unlocks. The last
    /// entry unlocks nothing; the end screens read its requiredXp at the top level.
    /// </summary>
    public static List<PlayerData> Levels()
    {
        var levels = new List<PlayerData>();
        for (int k = 0; k < ProgressionManager.MAX_LEVEL; k++)
        {
            var level = new PlayerData { requiredXp = 100 * (k + 1) };
            if (k < ItemUnlocks.Length) level.unlockedItems.AddRange(ItemUnlocks[k]);
            if (BuildingUnlocks.TryGetValue(k, out Building.buildingTypes building)) level.unlockedBuildings.Add(building);
            levels.Add(level);
        }
        return levels;
    }

    /// <summary>One reward line; the item and perk lists are never null, as the night code reads their lengths.</summary>
    static NightEventReward Reward(NightRewardTypes type, int min, int max, params ITEM_TYPES[] items)
    {
        return new NightEventReward { theType = type, rewardMin = min, rewardMax = max, awardedItems = items, awardedPerk = new GameManager.thePerks[0] };
    }

    /// <summary>
    /// A night event. A plain event has one text (its rewards apply when the night closes); a choice
    /// event has five: [0] the question, [1]-[2] the yes outcomes, [3]-[4] the no outcomes. NightEvent
    /// finds the page shown by comparing texts, so the pages of a choice event must differ: the
    /// opening is blank and the outcome pages carry only the name of their reward set.
    /// </summary>
    static NightEventObject Event(string name, NightEventTypes type, NightEventReward[] rewards, NightEventReward[] yes = null, NightEventReward[] no = null)
    {
        var e = ScriptableObject.CreateInstance<NightEventObject>();
        e.name = name;
        e.identifier = name;
        e.theType = type;
        e.theTexts = yes == null && no == null ? new[] { "" } : new[] { "", "YES1A", "YES1B", "NO1", "NO2" };
        e.yesButtonText = "";
        e.noButtonText = "";
        e.rewards = rewards;
        e.yes1RewardsA = yes ?? new NightEventReward[0];
        e.yes1RewardsB = yes ?? new NightEventReward[0];
        e.yes2Rewards = new NightEventReward[0];
        e.noRewards = no ?? new NightEventReward[0];
        e.theRequirements = new NightEventRequirements[0];
        e.canShowInWomenShelter = true;
        return e;
    }

    /// <summary>
    /// NightEventManager.allNightEvents: a good and a bad night for the street and for the shelter.
    /// Each place keeps a bad event without requirements, so ChooseEvent always finds one in the end.
    /// No mugging event: ChooseEvent re-picks while its pick is a mugging, which never ends in a pool
    /// where only the mugging passed the night's random checks.
    /// </summary>
    public static NightEventObject[] NightEvents()
    {
        NightEventObject streetGood = Event("streetGood", NightEventTypes.GOOD,
            new[] { Reward(NightRewardTypes.Happiness, 2, 5), Reward(NightRewardTypes.Item, 1, 3, ITEM_TYPES.SANDWICH) });
        NightEventObject streetBad = Event("streetBad", NightEventTypes.BAD,
            new[] { Reward(NightRewardTypes.Happiness, -5, -2), Reward(NightRewardTypes.Hygiene, -10, -4) });
        NightEventObject shelterGood = Event("shelterGood", NightEventTypes.GOOD,
            new[] { Reward(NightRewardTypes.Happiness, 2, 5), Reward(NightRewardTypes.Hunger, 10, 20) });
        NightEventObject shelterBad = Event("shelterBad", NightEventTypes.BAD,
            new[] { Reward(NightRewardTypes.Happiness, -4, -1), Reward(NightRewardTypes.Hygiene, -6, -2) });
        streetGood.outdoorsOnly = streetBad.outdoorsOnly = true;
        shelterGood.indoorsOnly = shelterBad.indoorsOnly = true;
        return new[] { streetGood, streetBad, shelterGood, shelterBad };
    }

    /// <summary>NightEventManager.firstShelterEvents: the first night in a shelter.</summary>
    public static NightEventObject[] FirstShelterEvents()
    {
        return new[] { Event("firstShelter", NightEventTypes.GOOD, new[] { Reward(NightRewardTypes.Happiness, 1, 3) }) };
    }

    /// <summary>NightEventManager.firstStreetEvents: the first night outside.</summary>
    public static NightEventObject[] FirstStreetEvents()
    {
        return new[] { Event("firstStreet", NightEventTypes.BAD, new[] { Reward(NightRewardTypes.Happiness, -4, -2) }) };
    }

    /// <summary>NightEventManager.getDogEvent: yes takes the dog (GetDog with both bounds positive).</summary>
    public static NightEventObject GetDogEvent()
    {
        return Event("getDog", NightEventTypes.GOOD, new NightEventReward[0],
            new[] { Reward(NightRewardTypes.GetDog, 1, 1), Reward(NightRewardTypes.Happiness, 3, 6) });
    }

    /// <summary>NightEventManager.loseDogEvent: the unfed dog leaves (GetDog with a range not both positive).</summary>
    public static NightEventObject LoseDogEvent()
    {
        return Event("loseDog", NightEventTypes.BAD,
            new[] { Reward(NightRewardTypes.GetDog, 0, 0), Reward(NightRewardTypes.Happiness, -10, -5) });
    }

    /// <summary>
    /// NightEventManager.drugsEvent: yes takes the drugs (HadDrugs, GameManager.DoDrugs); no refuses
    /// them for the 10 happiness that NightEvent.noButton's own drugs case grants.
    /// </summary>
    public static NightEventObject DrugsEvent()
    {
        return Event("drugs", NightEventTypes.BAD, new NightEventReward[0], new[] { Reward(NightRewardTypes.HadDrugs, 0, 0) },
            new[] { Reward(NightRewardTypes.Happiness, 10, 10) });
    }

    /// <summary>
    /// StoryManager.theEvents: meeting Maggie, Bill and Joe. Identifiers are PlayerPrefs keys of
    /// finished story events, distinct from StoryManager's own keys.
    /// </summary>
    public static NightEventObject[] StoryEvents()
    {
        return new[]
        {
            Event("storyMeetMaggie", NightEventTypes.GOOD, new[] { Reward(NightRewardTypes.MaggieMet, 1, 1), Reward(NightRewardTypes.Maggie_standing, 3, 6) }),
            Event("storyMeetBill", NightEventTypes.GOOD, new[] { Reward(NightRewardTypes.BillMet, 1, 1), Reward(NightRewardTypes.Bill_standing, 3, 6) }),
            Event("storyMeetJoe", NightEventTypes.GOOD, new[] { Reward(NightRewardTypes.JoeMet, 1, 1), Reward(NightRewardTypes.Joe_standing, 3, 6) }),
        };
    }

    /// <summary>GameManager.perkCollection: one flag per thePerks value, none earned.</summary>
    public static bool[] PerkCollection()
    {
        return new bool[Enum.GetValues(typeof(GameManager.thePerks)).Length];
    }

    /// <summary>
    /// PerkManager.perkPointLevelAmounts: the points for each next perk of a category, indexed by the
    /// perks it holds (0..9, capped at 10). PerkManager's own POINTS_LEVELUP_MARK 28 rising by
    /// POINTS_LEVELUP_MULTI 7: 28, 35, ... 91.
    /// </summary>
    public static int[] PerkPointLevelAmounts()
    {
        var amounts = new int[PerkManager.GENERAL_PERK_MAX];
        for (int k = 0; k < amounts.Length; k++) amounts[k] = 28 + 7 * k;
        return amounts;
    }

    /// <summary>JobsMenu.currentWorkBuffs: the five buff slots (saved as WORKBUFF1..5), all empty.</summary>
    public static List<WORK_BUFFS> WorkBuffs()
    {
        return new List<WORK_BUFFS> { WORK_BUFFS.NOTHING, WORK_BUFFS.NOTHING, WORK_BUFFS.NOTHING, WORK_BUFFS.NOTHING, WORK_BUFFS.NOTHING };
    }

    /// <summary>
    /// StreetSign.namesList on the street sign prefab: blank names (the scene held words). At least
    /// two, as the sign picks from all but the last.
    /// </summary>
    public static string[] StreetNames()
    {
        return new[] { "", "", "", "", "", "", "", "" };
    }

    /// <summary>BackgroundItemColour.possibleColors on background prefabs: untinted.</summary>
    public static Color[] BackgroundColours()
    {
        return new[] { Color.white };
    }
}

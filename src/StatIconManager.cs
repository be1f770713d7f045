/*
 * Keeps fourteen status icon slots in step with the player's condition by polling instead of
 * reacting to events. Start gathers the slots into an array, hides them all and launches a
 * coroutine. The coroutine waits 0.75 seconds, reads state from Tramp, GameManager,
 * InventoryManager, MaladyManager, TimeManager and LibraryMenu, and then starts itself again. Each
 * pass first hides showing icons whose condition has lapsed. It then takes the first free slot,
 * hides every slot after it, and shows there the first condition in a fixed priority list that
 * holds and whose Done flag is false. At most one slot is filled per pass, so new icons arrive one
 * at a time in slot order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Registers itself as a static singleton and owns the fourteen slots. Everything it displays is
/// read from other singletons, and every pass dereferences Tramp.theTramp,
/// GameManager.theGameManager, InventoryManager.instance and MaladyManager.instance without null
/// checks, so all of them must exist by the time the first pass runs.
/// </summary>
public class StatIconManager : MonoBehaviour
{
    /// <summary>
    /// Global handle for other scripts. It is written in Start, so until this component's Start has
    /// run it keeps whatever value it held before, which starts as null.
    /// </summary>
    public static StatIconManager instance;

    /// <summary>
    /// Slots in display order, stat1 first. The fill pass looks for the lowest-numbered free slot
    /// and hides every slot after it. So when a pass ends, nothing is left showing beyond the first
    /// slot it found free, and the showing icons sit together from stat1 upward.
    /// </summary>
    public StatIcon stat1;
    public StatIcon stat2;
    public StatIcon stat3;
    public StatIcon stat4;
    public StatIcon stat5;
    public StatIcon stat6;
    public StatIcon stat7;
    public StatIcon stat8;
    public StatIcon stat9;
    public StatIcon stat10;
    public StatIcon stat11;
    public StatIcon stat12;
    public StatIcon stat13;
    /// <summary>
    /// Last slot. With stat1 to stat14 all showing, the fill pass finds no free slot and adds
    /// nothing. So this class shows at most fourteen icons, although its priority chain can choose
    /// from twenty-one types.
    /// </summary>
    public StatIcon stat14;

    /// <summary>
    /// One flag per condition, all starting false and read only by the fill pass: while a flag is
    /// true, this class will not put its type into a free slot. The hide pass ignores the flags, so
    /// setting one leaves any icon of that type already on screen in place. Nothing in this class
    /// ever sets them.
    /// </summary>
    public bool hungerDone = false;
    public bool sickDone = false;
    public bool exposedDone = false;
    public bool rainDone = false;
    public bool drunkDone = false;
    public bool dogHungerDone = false;
    /// <summary>
    /// Gates BEGGING_WARNING, whose trigger count is warningsNeeded, worked out on every pass from
    /// whether a bandana is held.
    /// </summary>
    public bool begWarningDone = false;
    /// <summary>
    /// Gates DEO, which is driven by the static Tramp.hasDeoderant rather than by a field of
    /// theTramp.
    /// </summary>
    public bool deoDone = false;
    public bool layingLowDone = false;
    public bool badHygieneDone = false;
    public bool coffeeDone = false;
    public bool sanitizerDone = false;
    public bool warmedDone = false;
    /// <summary>
    /// Gates ILL_NEGATE, which follows Tramp.takenVitamins; the next flag gates ILL_PREVENT, which
    /// follows takenPills.
    /// </summary>
    public bool illNegateDone = false;
    public bool illPreventDone = false;
    /// <summary>
    /// Gates BRAIN_DRAIN, whose day limit is forgetThreshold as set on each pass by the bookmark
    /// and ADHD checks.
    /// </summary>
    public bool brainDrainDone = false;

    /// <summary>
    /// Gates LIBRARY_BOOK, which is shown while LibraryMenu reports a current book effect other
    /// than NONE.
    /// </summary>
    public bool libraryDone = false;
    /// <summary>
    /// A single flag covers both MANIC and DEPRESSIVE, so once it is true the fill pass can place
    /// neither mood icon.
    /// </summary>
    public bool bipolarDone = false;
    /// <summary>
    /// Gates PEP_DRINK, which is shown while GameManager.pepDrinkDays is 1 or more.
    /// </summary>
    public bool pepDrinkDone = false;
    /// <summary>
    /// Gates PERIOD, which is shown while GameManager.periodNeedsHandling is true.
    /// </summary>
    public bool periodDone = false;

    /// <summary>
    /// The same fourteen slot references as stat1 to stat14, in the same order, held as an array so
    /// Start and the hide pass can loop over them. The fill pass names the fields directly, so
    /// adding a slot means changing the fields, this array and the fill branches together.
    /// </summary>
    StatIcon[] theIcons;
       
    // Start is called before the first frame update
    void Start()
    {
        // Set here rather than in Awake, so any code that reads StatIconManager.instance before
        // this Start runs does not yet see this object.
        instance = this;

        // Built on each Start from the Inspector fields. Index i holds slot i+1, so theIcons[4] is
        // stat5 and theIcons[13] is stat14.
        theIcons = new StatIcon[14];
        theIcons[0] = stat1;
        theIcons[1] = stat2;
        theIcons[2] = stat3;
        theIcons[3] = stat4;
        theIcons[4] = stat5;
        theIcons[5] = stat6;
        theIcons[6] = stat7;
        theIcons[7] = stat8;
        theIcons[8] = stat9;
        theIcons[9] = stat10;
        theIcons[10] = stat11;
        theIcons[11] = stat12;
        theIcons[12] = stat13;
        theIcons[13] = stat14;

        // Clears every slot before the first pass, so polling starts with nothing shown. A slot
        // field left unassigned in the Inspector is null here and throws, which also ends Start
        // before the coroutine below is launched.
        foreach (StatIcon icon in theIcons)
        {
            // Hide is called on every slot whether or not it currently shows anything.
            icon.Hide();
        }

        // Started by name, so the string must match the method name exactly; a mismatch only shows
        // up at runtime. A coroutine started by name can also be halted with StopCoroutine and the
        // same string.
        StartCoroutine("CheckStatsAndUpdate");
    }

    /// <summary>
    /// One polling pass. It does not loop internally; its last statement starts a fresh copy of
    /// itself. Passes therefore repeat about every 0.75 seconds until the coroutine is stopped, the
    /// object is deactivated or destroyed, or a pass throws. Start runs only once, so nothing here
    /// restarts the chain after it ends.
    /// </summary>
    IEnumerator CheckStatsAndUpdate()
    {
        // This is called separately to the Update() function to save this being done every frame

        WaitForSeconds waiter = new WaitForSeconds(0.75f);
        // The wait comes first, so the first pass runs 0.75 seconds after Start and every value
        // below is read after the wait. WaitForSeconds counts scaled time, so with Time.timeScale
        // at 0 the polling pauses too.
        yield return waiter;

        // Number of days without study that BRAIN_DRAIN tolerates. It starts at 2; a bookmark sets
        // it to 3 and ADHD then subtracts 1. That gives 2 with neither, 3 with a bookmark only, 1
        // with ADHD only and 2 with both.
        int forgetThreshold = 2;
        // The bookmark step assigns instead of adding, so it must run before the ADHD step. In the
        // other order, a player with both would end at 3 rather than 2.
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.BOOKMARK) > 0)
        {
            // Any bookmark count above 0 gives 3; holding several does not raise it further.
            forgetThreshold = 3;
        }
        if (MaladyManager.instance.HasMalady(MaladyTypes.ADHD))
        {
            // Example: ADHD and no bookmark give 1, so two days since the last study already
            // exceed the limit.
            forgetThreshold -= 1;
        }
        // Read once per pass and shared by the RAIN hide test and every copy of the RAIN show
        // test.
        bool hasUmbrella = InventoryManager.instance.GetItemCount(ITEM_TYPES.UMBRELLA) > 0;

        // Number of police warnings needed before BEGGING_WARNING counts: 3, or 4 while a bandana
        // is in the inventory.
        int warningsNeeded = 3;
        if (InventoryManager.instance.GetItemCount(ITEM_TYPES.BANDANA) > 0)
        {
            // Like the bookmark, any bandana count above 0 gives the same value of 4.
            warningsNeeded = 4;
        }
        // The cold popup needs hasShownColdWarning to be false, winter, and the tramp not warmed.
        // Unlike the EXPOSED icon, this test does not look at whether the tramp is in the toilet,
        // bar, library, shelter or train.
        if (!GameManager.theGameManager.hasShownColdWarning && (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed))
        {
            // The flag is set before the popup is requested, so later passes skip this block;
            // without it the popup would be requested again every 0.75 seconds. It can fire again
            // only after something clears the flag.
            GameManager.theGameManager.hasShownColdWarning = true;
            // Requested in the same pass, before either icon pass runs.
            Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.COLD_WARNING);
        }

        // Then go through each one and check their associated stat, hiding if not required
        foreach (StatIcon icon in theIcons)
        {
            // Hidden slots are skipped. Each showing slot is tested only against its own thisType,
            // and a type that matches none of the branches below is never removed by this pass.
            if (icon.isShowing)
            {
                // The type checks form one else-if chain, so each showing slot matches at most one
                // branch per pass.
                if (icon.thisType == StatIcon.STAT_TYPE.HUNGRY)
                {
                    // HUNGRY goes as soon as hunger is above 0, while it is placed only when
                    // hunger is exactly 0.
                    if (Tramp.theTramp.hunger > 0)
                    {
                        // Hiding here only frees the slot. The fill pass later in this same run
                        // decides what, if anything, goes there next.
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.SICK)
                {
                    // SICK stays exactly as long as isSick is true.
                    if (!Tramp.theTramp.isSick)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.RAIN)
                {
                    // RAIN goes when the rain stops, when an umbrella is held, or when the tramp
                    // is in the toilet, bar, library or shelter. The train is not in this list,
                    // whereas the EXPOSED test below includes it.
                    if ((!TimeManager.isRaining || hasUmbrella) || Tramp.theTramp.isInToilet || Tramp.theTramp.isInBar || Tramp.theTramp.isInLibrary || Tramp.theTramp.isInShelter)
                    {
                        // Walking into one of those places takes effect at the next pass, not at
                        // once.
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.DRUNK)
                {
                    // DRUNK stays while isDrunk is true.
                    if (!Tramp.theTramp.isDrunk)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.DOG_HUNGRY)
                {
                    // A dog hunger of 30 or more, or losing the DOG perk, removes the icon. This
                    // mirrors the below-30 placement test, so 29 keeps it and 30 removes it.
                    if (Tramp.theTramp.dogHunger >= 30 || !GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.BEGGING_WARNING)
                {
                    // Uses this pass's warningsNeeded, so gaining a bandana can clear a showing
                    // warning. For example, a count of 3 now faces a limit of 4, and 3 is below 4.
                    if (Tramp.theTramp.policeWarningCount < warningsNeeded)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.DEO)
                {
                    // hasDeoderant is read from the Tramp type itself, so it is a static value
                    // rather than part of theTramp.
                    if (!Tramp.hasDeoderant)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.LAY_LOW)
                {
                    // LAY_LOW lasts while GameManager.hasStolenToday is true.
                    if (!GameManager.theGameManager.hasStolenToday)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.BAD_HYGIENE)
                {
                    // A hygiene of 20 or more removes the icon and 19 keeps it, matching the
                    // below-20 placement test.
                    if (Tramp.theTramp.hygiene >= 20)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.COFFEE)
                {
                    // COFFEE lasts while drankCoffeeToday is true.
                    if (!Tramp.theTramp.drankCoffeeToday)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.SANITIZER)
                {
                    // Removed when no sanitizer uses remain; a count of 1 or more keeps it.
                    if (Tramp.theTramp.sanitizerCountRemaining < 1)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.WARMED)
                {
                    if (!Tramp.theTramp.isWarmed)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.ILL_PREVENT)
                {
                    // ILL_PREVENT is tied to takenPills.
                    if (!Tramp.theTramp.takenPills)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.ILL_NEGATE)
                {
                    // ILL_NEGATE is tied to takenVitamins.
                    if (!Tramp.theTramp.takenVitamins)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.BRAIN_DRAIN)
                {
                    // Removed when the days since the last study are at or below forgetThreshold,
                    // or when study is 0 or less. Example: a bookmark and no ADHD give a threshold
                    // of 3. Then 3 days removes the icon, and 4 days keeps it while study is above
                    // 0.
                    if (GameManager.theGameManager.daysSincelastStudy <= forgetThreshold || Tramp.theTramp.study <= 0)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.EXPOSED)
                {
                    // EXPOSED is removed outside winter, once the tramp is warmed, or while in the
                    // toilet, bar, library, train or shelter.
                    if (!GameManager.theGameManager.isWinter || Tramp.theTramp.isWarmed || Tramp.theTramp.isInToilet || Tramp.theTramp.isInBar || Tramp.theTramp.isInLibrary || Tramp.theTramp.isInTrain|| Tramp.theTramp.isInShelter)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.LIBRARY_BOOK)
                {
                    // The icon goes once the current book effect is back to NONE.
                    if (LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.NONE)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.MANIC)
                {
                    // MANIC and DEPRESSIVE look only at isManic here, not at the malady. A swing
                    // out of mania removes MANIC, and because both share bipolarDone, a later fill
                    // can place DEPRESSIVE.
                    if (!Tramp.theTramp.isManic)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.DEPRESSIVE)
                {
                    // DEPRESSIVE is removed as soon as isManic turns true.
                    if (Tramp.theTramp.isManic)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.PEP_DRINK)
                {
                    // Removed once pepDrinkDays falls below 1, that is at 0 or lower.
                    if (GameManager.theGameManager.pepDrinkDays < 1)
                    {
                        icon.Hide();
                    }
                }
                else if (icon.thisType == StatIcon.STAT_TYPE.PERIOD)
                {
                    // PERIOD lasts while periodNeedsHandling is true.
                    if (!GameManager.theGameManager.periodNeedsHandling)
                    {
                        icon.Hide();
                    }
                }
            }
        }

        // Read after the hide pass and used only by the MANIC and DEPRESSIVE placement tests.
        bool hasBiPolar = MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR);

        // Finally, check for any empty spots and add new icons
        if (!stat1.isShowing)
        {
            // A free stat1 means the first slot is empty, so every later slot is hidden too, and
            // icons cleared this way come back only one per pass through the chain below. Example:
            // stat1 showed HUNGRY and stat2 showed SICK, and the tramp ate, so the hide pass
            // removed HUNGRY. This pass then hides SICK in stat2 and refills stat1 from the chain.
            stat2.Hide();
            stat3.Hide();
            stat4.Hide();
            stat5.Hide();
            stat6.Hide();
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            // This is the priority chain. Tests run from top to bottom, the first one that holds
            // gets the slot, and no other icon is shown this pass. The same chain is written out
            // for every slot, so a change to any test must be copied into all fourteen branches.
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat1.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                // SICK ranks second, so when the tramp is both starving and sick with both flags
                // false, HUNGRY takes this slot first.
                stat1.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                // This mirrors the RAIN hide test, using the same hasUmbrella value and the same
                // four indoor places.
                stat1.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat1.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                // The && operator stops early, so HasPerk is only called when dog hunger is below
                // 30 and dogHungerDone is false.
                stat1.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                // With no bandana a count of 3 is enough; with a bandana it takes 4.
                stat1.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant &&!deoDone)
            {
                // DEO ranks above bad hygiene, so a tramp with deodorant and low hygiene gets DEO
                // in this slot while deoDone is false.
                stat1.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                // Hygiene must be below 20, so 19 qualifies and 20 does not.
                stat1.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                // LAY_LOW comes after hygiene in this chain, although the hide pass lists them the
                // other way round. Only the order here affects which icon wins a slot.
                stat1.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat1.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                // Any remaining sanitizer count of 1 or more qualifies.
                stat1.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                // WARMED and EXPOSED split on isWarmed, so at most one of the two can match in a
                // pass, and WARMED is tried first.
                stat1.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                // ILL_PREVENT, from takenPills, is tried before ILL_NEGATE, from takenVitamins.
                stat1.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat1.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                // Needs study above 0 and a gap strictly above forgetThreshold. With ADHD and no
                // bookmark the threshold is 1, so a gap of 2 days is enough.
                stat1.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                // Placed only in winter, when the tramp is unwarmed and outside the toilet, bar,
                // library, shelter and train, the same places the hide pass checks.
                stat1.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                // The leading test on LibraryMenu.instance keeps this branch from reading
                // currentBookEffect when there is no library menu instance.
                stat1.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                // With hasBiPolar true and bipolarDone false, one of this pair always matches,
                // because the two split on isManic. So PEP_DRINK and PERIOD are reached only when
                // the malady is absent or bipolarDone is true.
                stat1.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                // DEPRESSIVE is the non-manic half of the pair and shares bipolarDone with MANIC.
                stat1.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                // The single & on two bools evaluates both sides but gives the same result as &&.
                // The icon needs pepDrinkDays of at least 1.
                stat1.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                // Lowest priority. If this test also fails, stat1 stays free and the next pass
                // tries it again with fresh state.
                stat1.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }

        }
        else if (!stat2.isShowing)
        {
            // stat2 is tested only when stat1 is showing, and slots 3 to 14 are cleared before the
            // chain runs. The chain does not look at which type stat1 holds, so the only thing
            // here that keeps stat1's type out of stat2 is that type's Done flag.
            stat3.Hide();
            stat4.Hide();
            stat5.Hide();
            stat6.Hide();
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            // Example: hunger 5, isSick true and sickDone false. The HUNGRY test fails on hunger,
            // SICK matches, stat2 gets SICK, and no later test is evaluated.
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                // Example with a bandana: a policeWarningCount of 3 fails against 4, so the chain
                // moves on. At 4, with begWarningDone false, this branch wins unless a test above
                // it already matched.
                stat2.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                // Example: hasBiPolar true, isManic false, bipolarDone false, and nothing earlier
                // matched. MANIC fails on isManic, so DEPRESSIVE is placed here.
                stat2.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat2.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat3.isShowing)
        {
            // Reached with stat1 and stat2 showing and stat3 free, and slots 4 to 14 are cleared.
            // If the hide pass had just emptied stat3 while stat4 and stat5 still showed, those
            // two are hidden here and can return only through later passes.
            stat4.Hide();
            stat5.Hide();
            stat6.Hide();
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                // Example: raining, no umbrella, rainDone false, and the tramp in the shelter. The
                // shelter test fails, so RAIN is not placed and the chain goes on to DRUNK.
                stat3.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                // Example: winter, the tramp not warmed and riding the train. EXPOSED is not
                // placed, while the cold popup above may still have fired, since it ignores
                // location.
                stat3.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat3.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat4.isShowing)
        {
            // Fourth slot, reached with the first three showing; slots 5 to 14 are cleared first.
            stat5.Hide();
            stat6.Hide();
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                // Example with a bookmark and ADHD: the threshold is 2. With study above 0, 3 days
                // since the last study place the icon, while 2 days do not.
                stat4.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat4.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat5.isShowing)
        {
            // Fifth slot, reached with the first four showing; slots 6 to 14 are cleared first.
            stat6.Hide();
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                // Example: raining with an umbrella in the inventory. hasUmbrella is true, so RAIN
                // is skipped even when the tramp is outdoors.
                stat5.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat5.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat6.isShowing)
        {
            // Sixth slot: the first five are showing, and slots 7 to 14 are cleared before the
            // chain chooses.
            stat7.Hide();
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                // Example: dogHunger 20, the DOG perk held and dogHungerDone false place
                // DOG_HUNGRY here unless a higher test matched. Without the perk the test fails
                // and the chain moves on.
                stat6.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat6.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat7.isShowing)
        {
            // Seventh slot, with slots 8 to 14 cleared; the chain and its order are the same as
            // for the first slot.
            stat8.Hide();
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                // Example: a manic tramp with the malady and bipolarDone false gets MANIC here. If
                // isManic later turns false, the hide pass removes it and a later fill can offer
                // DEPRESSIVE.
                stat7.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat7.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat8.isShowing)
        {
            // Eighth slot; slots 9 to 14 are cleared first.
            stat9.Hide();
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                // Example: pepDrinkDays 2 with pepDrinkDone false places PEP_DRINK here when
                // nothing above matched; at 0 the test fails.
                stat8.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat8.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat9.isShowing)
        {
            // Ninth slot; slots 10 to 14 are cleared first.
            stat10.Hide();
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat9.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                // Example: periodNeedsHandling true and periodDone false place PERIOD only after
                // all twenty earlier tests have failed.
                stat9.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat10.isShowing)
        {
            // Tenth slot; slots 11 to 14 are cleared first.
            stat11.Hide();
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                // Example: LibraryMenu.instance is present and its current book effect is
                // something other than NONE. LIBRARY_BOOK goes here if libraryDone is false and
                // nothing above it matched.
                stat10.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat10.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }

        else if (!stat11.isShowing)
        {
            // Eleventh slot; only slots 12 to 14 remain to be cleared.
            stat12.Hide();
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                // Example: warningsNeeded 3 and a policeWarningCount of 5 satisfy the at-least
                // test, so without a bandana any count from 3 upward qualifies.
                stat11.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat11.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat12.isShowing)
        {
            // Twelfth slot; slots 13 and 14 are cleared first.
            stat13.Hide();
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                // Example: hygiene 10 with badHygieneDone false qualifies, but DEO wins first
                // whenever hasDeoderant is true and deoDone is false.
                stat12.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat12.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat13.isShowing)
        {
            // Thirteenth slot; only stat14 lies after it.
            stat14.Hide();
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                stat13.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }
        else if (!stat14.isShowing)
        {
            // The last slot has nothing after it to clear, so this branch goes straight to the
            // chain. When stat14 is showing too, no branch runs and the pass adds nothing.
            if (Tramp.theTramp.hunger == 0 && !hungerDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.HUNGRY);
            }
            else if (Tramp.theTramp.isSick && !sickDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.SICK);
            }
            else if (TimeManager.isRaining && !hasUmbrella && !rainDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.RAIN);
            }
            else if (Tramp.theTramp.isDrunk && !drunkDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.DRUNK);
            }
            else if (Tramp.theTramp.dogHunger < 30 && !dogHungerDone && GameManager.theGameManager.HasPerk(GameManager.thePerks.DOG))
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.DOG_HUNGRY);
            }
            else if (Tramp.theTramp.policeWarningCount >= warningsNeeded && !begWarningDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.BEGGING_WARNING);
            }
            else if (Tramp.hasDeoderant && !deoDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.DEO);
            }
            else if (Tramp.theTramp.hygiene < 20 && !badHygieneDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.BAD_HYGIENE);
            }
            else if (GameManager.theGameManager.hasStolenToday && !layingLowDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.LAY_LOW);
            }
            else if (Tramp.theTramp.drankCoffeeToday && !coffeeDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.COFFEE);
            }
            else if (Tramp.theTramp.sanitizerCountRemaining > 0 && !sanitizerDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.SANITIZER);
            }
            else if (Tramp.theTramp.isWarmed && !warmedDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.WARMED);
            }
            else if (Tramp.theTramp.takenPills && !illPreventDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.ILL_PREVENT);
            }
            else if (Tramp.theTramp.takenVitamins && !illNegateDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.ILL_NEGATE);
            }
            else if (Tramp.theTramp.study > 0 && GameManager.theGameManager.daysSincelastStudy > forgetThreshold && !brainDrainDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.BRAIN_DRAIN);
            }
            else if (GameManager.theGameManager.isWinter && !Tramp.theTramp.isWarmed && !exposedDone && !Tramp.theTramp.isInToilet && !Tramp.theTramp.isInBar && !Tramp.theTramp.isInLibrary && !Tramp.theTramp.isInShelter && !Tramp.theTramp.isInTrain)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.EXPOSED);
            }
            else if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect != BOOK_EFFECTS.NONE && !libraryDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.LIBRARY_BOOK);
            }
            else if ((hasBiPolar && Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.MANIC);
            }
            else if ((hasBiPolar && !Tramp.theTramp.isManic) && !bipolarDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.DEPRESSIVE);
            }
            else if (GameManager.theGameManager.pepDrinkDays > 0 & !pepDrinkDone)
            {
                stat14.ShowIcon(StatIcon.STAT_TYPE.PEP_DRINK);
            }
            else if (GameManager.theGameManager.periodNeedsHandling & !periodDone)
            {
                // This is the last test of the last slot. A condition that ranks this low is
                // placed only in a pass that finds a free slot and in which every earlier test
                // fails.
                stat14.ShowIcon(StatIcon.STAT_TYPE.PERIOD);
            }
        }

        // Starts the next pass as a new coroutine, so each pass begins with its own 0.75-second
        // wait and recomputes forgetThreshold, hasUmbrella and warningsNeeded. An exception
        // anywhere above, such as from a missing singleton, ends the loop for good, because this
        // line is never reached.
        StartCoroutine("CheckStatsAndUpdate");
    }
}

/*
 * Tracks each category's progress toward new perks, and maps each perk enum value to its category,
 * icon, button type and Chinese display text. Gameplay code raises a category's points through the
 * Increase methods. Each call compares the points with the perkPointLevelAmounts entry for the
 * number of perks already owned in that category, lowered by ABANDONED_PERK_MINUS for the
 * abandoned class. When the points reach it, the call opens a perk-choice popup and zeroes them.
 * The per-category totals are rebuilt by ConstructFromPerkList from the perks GameManager reports
 * as owned, and LoadData calls it right after restoring the saved points from PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// Scene singleton that owns the perk progress counters. Other code reaches it through the static
/// instance set in Awake, so one PerkManager per scene is expected, and it must have woken before
/// any caller uses instance.
/// </summary>
public class PerkManager : MonoBehaviour
{
	/// <summary>
	/// Point thresholds indexed by how many perks a category already holds: with 3 begging perks
	/// owned, the next begging choice needs perkPointLevelAmounts[3] points. The Increase methods
	/// index it only while the total is below GENERAL_PERK_MAX, so it needs at least ten entries,
	/// or a category at nine perks would read past its end and throw.
	/// </summary>
	public int[] perkPointLevelAmounts;

	/// <summary>
	/// Set in Awake to the most recent PerkManager that woke. This class never clears it, so it
	/// keeps pointing at that object until another PerkManager wakes.
	/// </summary>
	public static PerkManager instance;

	private const int POINTS_LEVELUP_MARK = 28;

	private const float POINTS_LEVELUP_MULTI = 7f;

	/// <summary>
	/// Cap on perks per category. Once a category's total reaches ten, its Increase method returns
	/// before adding any points, so that category's progress stays frozen. CheckPerkCollector and
	/// HasAllPerks compare against the literal 10 rather than this constant.
	/// </summary>
	public const int GENERAL_PERK_MAX = 10;

	/// <summary>
	/// Subtracted from every threshold when the current character class is ABANDONED. With a table
	/// entry of 30, an abandoned character is offered a choice at 22 points instead of 30.
	/// </summary>
	private const int ABANDONED_PERK_MINUS = 8;

	/// <summary>
	/// Icons assigned in the Inspector, one field per perk, read only by GetPerkSprite. An
	/// unassigned field comes back as a null sprite; the streetSavvySprite fallback applies only to
	/// perks that have no case there.
	/// </summary>
	public Sprite streetSavvySprite;

	public Sprite dogSprite;

	public Sprite loveSprite;

	public Sprite survivorSprite;

	public Sprite explorerSprite;

	public Sprite travellerSprite;

	public Sprite workEthicsSprite;

	public Sprite employeeSprite;

	public Sprite experienceSprite;

	public Sprite proSprite;

	public Sprite shelteredSprite;

	public Sprite shelterRegularSprite;

	public Sprite beggarSprite;

	public Sprite masterBeggarSprite;

	public Sprite strongStomachSprite;

	public Sprite foragerSprite;

	public Sprite healthySprite;

	public Sprite charismaSprite;

	public Sprite charmSprite;

	public Sprite amatuerSprite;

	public Sprite performerSprite;

	public Sprite collectorSprite;

	public Sprite recyclerSprite;

	public Sprite sizeUpSprite;

	public Sprite emotionalWallSprite;

	public Sprite heartOfStoneSprite;

	public Sprite thiefSprite;

	public Sprite vagrantSprite;

	public Sprite slipperySprite;

	public Sprite dumpsterDiverSprite;

	public Sprite lookoutSprite;

	public Sprite practicallyInvisibleSprite;

	public Sprite studentSprite;

	public Sprite ambitionSprite;

	public Sprite smoothTalkerSprite;

	public Sprite beguilerSprite;

	public Sprite manipulatorSprite;

	public Sprite concealmentSprite;

	public Sprite toleratedSprite;

	public Sprite harmlessSprite;

	public Sprite drifterSprite;

	public Sprite thrillSeekerSprite;

	public Sprite ironStomachSprite;

	public Sprite hikerSprite;

	public Sprite strongLegsSprite;

	public Sprite willPowerSprite;

	public Sprite conserverSprite;

	public Sprite survivalistSprite;

	public Sprite connectedSprite;

	public Sprite benchWarmerSprite;

	public Sprite alertSprite;

	public Sprite socialSprite;

	public Sprite roughSleeperSprite;

	public Sprite cityPhobeSprite;

	public Sprite prideSprite;

	public Sprite strongBackSprite;

	public Sprite junkerSprite;

	public Sprite scroungerSprite;

	public Sprite gathererSprite;

	public Sprite morselMasterSprite;

	public Sprite hardWorkerSprite;

	public Sprite libraryRegularSprite;

	public Sprite goodMemorySprite;

	public Sprite confidenceSprite;

	public Sprite crowdPleaserSprite;

	public Sprite streetBardSprite;

	public Sprite talentedSprite;

	public Sprite artistSprite;

	public Sprite encoredSprite;

	public Sprite showOffSprite;

	public Sprite musicianSprite;

	public Sprite improvisorSprite;

	public Sprite humilitySprite;

	public Sprite needySprite;

	public Sprite agileSprite;

	public Sprite sneakySprite;

	public Sprite rationerSprite;

	public Sprite sustainedSprite;

	public Sprite verminHaterSprite;

	public Sprite benchedSprite;

	public Sprite salvagerSprite;

	public Sprite rummageSprite;

	public Sprite cautiousWorkerSprite;

	public Sprite twoEndedCandleSprite;

	public Sprite silverTongueSprite;

	public Sprite tenacitySprite;

	public Sprite shamelessSprite;

	public Sprite smallfrySprite;

	public Sprite warmerSprite;

	public Sprite disciplineSprite;

	public Sprite hagglerSprite;

	public Sprite stoicSprite;

	public Sprite scruffySprite;

	public Sprite trashMasterSprite;

	public Sprite focusedSprite;

	public Sprite bookwormSprite;

	public Sprite gratefulSprite;

	public Sprite martyrSprite;

	public Sprite earlyBirdSprite;

	public Sprite opportunistSprite;

	public Sprite powerwalkerSprite;

	public Sprite abstainerSprite;

	public Sprite nomadSprite;

	public Sprite determinedSprite;

	public Sprite precisepickerSprite;

	public Sprite hoarderSprite;

	public Sprite wellreadSprite;

	public Sprite insightSprite;

	public Sprite morselMiserSprite;

	public Sprite exploiterSprite;

	public Sprite gourmandSprite;

	public Sprite pluviorroSprite;

	public Sprite earnerSprite;

	public Sprite deprivedSprite;

	public Sprite peacefulSleeperSprite;

	public Sprite oustedSprite;

	public Sprite heavySleeperSprite;

	public Sprite permissiveProneSprite;

	public Sprite stealthySprite;

	public Sprite desperationSprite;

	public Sprite totterSprite;

	public Sprite scourerSprite;

	public Sprite fastidiousSprite;

	public Sprite hyperfocusSprite;

	public Sprite labourerSprite;

	public Sprite blaggerSprite;

	/// <summary>
	/// Icons for the three *_SPECIAL perks, returned by the last explicit cases of GetPerkSprite.
	/// </summary>
	public Sprite maggiePerkSprite;

	public Sprite joePerkSprite;

	public Sprite billPerkSprite;

	/// <summary>
	/// Number of owned perks in each category. ConstructFromPerkList rebuilds these from scratch,
	/// and nothing else in this class writes them, so they reflect a newly owned perk only after
	/// that method runs again. They choose the threshold index in the Increase methods and gate
	/// further progress at GENERAL_PERK_MAX.
	/// </summary>
	public int beggingPerkTotal;

	public int streetPerkTotal;

	public int scavengingPerkTotal;

	public int survivalPerkTotal;

	public int workStudyPerkTotal;

	public int crimePerkTotal;

	public int buskingPerkTotal;

	/// <summary>
	/// Progress toward the next perk choice in each category. IncreasePoints adds to them, each
	/// Award method zeroes its own, and SaveData and LoadData persist them. Unlike the totals, they
	/// are not derived from owned perks and must be saved to survive a restart.
	/// </summary>
	public int beggingPoints;

	public int streetPoints;

	public int scavengingPoints;

	public int workStudyPoints;

	public int survivalPoints;

	public int buskingPoints;

	public int crimePoints;

	/// <summary>
	/// Awake runs before any Start in the same scene load, so callers that wait until Start find
	/// instance set. A second PerkManager waking later replaces the first without warning.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Clears progress in all seven categories but leaves the perk totals alone, since those come
	/// from owned perks through ConstructFromPerkList. It does not touch PlayerPrefs, so the saved
	/// values stay until SaveData runs. Because the name matches Unity's editor callback, the
	/// editor also calls it when the component is added or reset in the Inspector.
	/// </summary>
	public void Reset()
	{
		beggingPoints = 0;
		streetPoints = 0;
		crimePoints = 0;
		scavengingPoints = 0;
		workStudyPoints = 0;
		survivalPoints = 0;
		buskingPoints = 0;
		crimePoints = 0;
	}

	/// <summary>
	/// Writes only the seven point counters; the totals are rebuilt on load and need no keys.
	/// PlayerPrefs.SetInt keeps values in memory until Unity writes them out, for example on a
	/// PlayerPrefs.Save call or on a normal quit.
	/// </summary>
	public void SaveData()
	{
		// These key strings must match LoadData's exactly. Renaming one on either side makes that
		// category load as 0.
		PlayerPrefs.SetInt("beggingPoints", beggingPoints);
		PlayerPrefs.SetInt("streetPoints", streetPoints);
		PlayerPrefs.SetInt("scavengingPoints", scavengingPoints);
		PlayerPrefs.SetInt("workStudyPoints", workStudyPoints);
		PlayerPrefs.SetInt("survivalPoints", survivalPoints);
		PlayerPrefs.SetInt("buskingPoints", buskingPoints);
		PlayerPrefs.SetInt("crimePoints", crimePoints);
	}

	/// <summary>
	/// Reads each counter back with 0 as the default, so a missing key, as on a first run, starts
	/// that category empty. GameManager's owned-perk data should already be in place, because the
	/// totals are recounted from whatever HasPerk reports at this moment.
	/// </summary>
	public void LoadData()
	{
		beggingPoints = PlayerPrefs.GetInt("beggingPoints", 0);
		streetPoints = PlayerPrefs.GetInt("streetPoints", 0);
		scavengingPoints = PlayerPrefs.GetInt("scavengingPoints", 0);
		workStudyPoints = PlayerPrefs.GetInt("workStudyPoints", 0);
		survivalPoints = PlayerPrefs.GetInt("survivalPoints", 0);
		buskingPoints = PlayerPrefs.GetInt("buskingPoints", 0);
		crimePoints = PlayerPrefs.GetInt("crimePoints", 0);
		// Recount the totals now so the next Increase call looks up the threshold for the loaded
		// perk set rather than for totals left over from before.
		ConstructFromPerkList();
	}

	/// <summary>
	/// Recounts each category's total from scratch. It walks every index of GameManager's
	/// perkCollection, treats the index as a thePerks value, asks HasPerk whether that perk is
	/// owned, and adds one to the total of the category GetPerkType reports. Perks mapped to
	/// SPECIAL match no case and are counted nowhere, so they never affect thresholds or
	/// achievements. Example: owning BEGGAR, CHARM and THIEF gives beggingPerkTotal 2 and
	/// crimePerkTotal 1.
	/// </summary>
	public void ConstructFromPerkList()
	{
		// Zeroing first makes repeated calls recount rather than add onto earlier counts.
		beggingPerkTotal = 0;
		streetPerkTotal = 0;
		scavengingPerkTotal = 0;
		survivalPerkTotal = 0;
		workStudyPerkTotal = 0;
		crimePerkTotal = 0;
		buskingPerkTotal = 0;
		// Each index i is cast to thePerks on the next line, so the counts are meaningful only
		// when perkCollection is laid out in enum order and spans the enum values to be counted.
		for (int i = 0; i < GameManager.theGameManager.perkCollection.Length; i++)
		{
			GameManager.thePerks thePerks = (GameManager.thePerks)i;
			if (!GameManager.theGameManager.HasPerk(thePerks))
			{
				continue;
			}
			// PERK_TYPES.SPECIAL has no case, so those perks drop through the switch uncounted.
			switch (GetPerkType(thePerks))
			{
			case PERK_TYPES.BEGGING:
				beggingPerkTotal++;
				break;
			case PERK_TYPES.BUSKING:
				buskingPerkTotal++;
				break;
			case PERK_TYPES.CRIME:
				crimePerkTotal++;
				break;
			case PERK_TYPES.SCAVENGING:
				scavengingPerkTotal++;
				break;
			case PERK_TYPES.STREET:
				streetPerkTotal++;
				break;
			case PERK_TYPES.SURVIVAL:
				survivalPerkTotal++;
				break;
			case PERK_TYPES.WORKSTUDY:
				workStudyPerkTotal++;
				break;
			}
		}
	}

	/// <summary>
	/// Tops up one category with just enough points to pass its next threshold, then goes through
	/// the matching Increase method so the usual cap, movingArea check and popup apply. The gap is
	/// threshold minus current points, and one more point lifts the counter strictly above the
	/// threshold. Example: threshold 30 and 12 points give a gap of 18, an increase of 19, 31
	/// points, and a choice. Only BEGGING, STREET, SURVIVAL and SCAVENGING have cases; any other
	/// type does nothing.
	/// </summary>
	public void AwardPointsForNewLevel(PERK_TYPES theType)
	{
		// Stays 0 when the total has run past the end of the table, so the call then adds just 1.
		// The Increase method still returns early once the total is at GENERAL_PERK_MAX.
		int pointsToThreshold = 0;
		switch (theType)
		{
		case PERK_TYPES.BEGGING:
			// The length check keeps this index in range. The Increase methods rely on the
			// GENERAL_PERK_MAX guard for the same purpose.
			if (beggingPerkTotal < perkPointLevelAmounts.Length)
			{
				// Uses the full table value without the ABANDONED reduction. For an abandoned
				// character the real threshold sits 8 lower, so the top-up clears it by 9 instead
				// of 1 and still triggers the choice.
				pointsToThreshold = perkPointLevelAmounts[beggingPerkTotal] - beggingPoints;
			}
			// Even with the top-up, no popup opens while GameManager reports movingArea. The
			// points then stay above the threshold until the next begging increase.
			IncreaseBegging(pointsToThreshold + 1);
			break;
		case PERK_TYPES.STREET:
			if (streetPerkTotal < perkPointLevelAmounts.Length)
			{
				pointsToThreshold = perkPointLevelAmounts[streetPerkTotal] - streetPoints;
			}
			// Same top-up as the begging case, applied to the street counter and total.
			IncreaseStreet(pointsToThreshold + 1);
			break;
		case PERK_TYPES.SURVIVAL:
			if (survivalPerkTotal < perkPointLevelAmounts.Length)
			{
				pointsToThreshold = perkPointLevelAmounts[survivalPerkTotal] - survivalPoints;
			}
			// Same top-up for survival; the gap is measured against survivalPoints at the moment
			// of the call.
			IncreaseSurvival(pointsToThreshold + 1);
			break;
		case PERK_TYPES.SCAVENGING:
			if (scavengingPerkTotal < perkPointLevelAmounts.Length)
			{
				pointsToThreshold = perkPointLevelAmounts[scavengingPerkTotal] - scavengingPoints;
			}
			// Same top-up for scavenging; CRIME, WORKSTUDY and BUSKING have no matching case
			// above, so this method never tops them up.
			IncreaseScavenging(pointsToThreshold + 1);
			break;
		}
	}

	/// <summary>
	/// Adds amount to one category's counter without clamping, so a negative amount lowers progress
	/// and can take it below zero. SPECIAL matches no case and is ignored. It does not compare
	/// against any threshold; the public Increase methods do that after calling it.
	/// </summary>
	private void IncreasePoints(PERK_TYPES theType, int amount)
	{
		switch (theType)
		{
		case PERK_TYPES.BEGGING:
			beggingPoints += amount;
			break;
		case PERK_TYPES.STREET:
			streetPoints += amount;
			break;
		case PERK_TYPES.SCAVENGING:
			scavengingPoints += amount;
			break;
		case PERK_TYPES.SURVIVAL:
			survivalPoints += amount;
			break;
		case PERK_TYPES.CRIME:
			crimePoints += amount;
			break;
		case PERK_TYPES.WORKSTUDY:
			workStudyPoints += amount;
			break;
		case PERK_TYPES.BUSKING:
			buskingPoints += amount;
			break;
		}
	}

	/// <summary>
	/// Maps each perk to its progression category. The seven groups list disjoint members, so a
	/// perk counts toward at most one category. Anything not listed falls to SPECIAL, which
	/// ConstructFromPerkList and IncreasePoints ignore; this includes DOG, LOVE, HOME, CIG_ADDICT,
	/// ALC_ADDICT and the *_SPECIAL perks. A perk added to thePerks without a case here is left out
	/// of every total.
	/// </summary>
	public PERK_TYPES GetPerkType(GameManager.thePerks perk)
	{
		switch (perk)
		{
		// Begging group: 19 entries, more than the ten-perk cap on begging choices.
		case GameManager.thePerks.BEGGAR:
		case GameManager.thePerks.M_BEGGAR:
		case GameManager.thePerks.CHARISMA:
		case GameManager.thePerks.CHARM:
		case GameManager.thePerks.SIZE_UP:
		case GameManager.thePerks.HEART_OF_STONE:
		case GameManager.thePerks.EMOTIONAL_WALL:
		case GameManager.thePerks.SMOOTH_TALKER:
		case GameManager.thePerks.BEGUILER:
		case GameManager.thePerks.MANIPULATOR:
		case GameManager.thePerks.HUMILITY:
		case GameManager.thePerks.NEEDY:
		case GameManager.thePerks.SILVER_TONGUE:
		case GameManager.thePerks.TENACITY:
		case GameManager.thePerks.GRATEFUL:
		case GameManager.thePerks.MARTYR:
		case GameManager.thePerks.PLUVIORRO:
		case GameManager.thePerks.EARNER:
		case GameManager.thePerks.DEPRIVED:
			return PERK_TYPES.BEGGING;
		// Crime group, 19 entries, counted into crimePerkTotal and checked against the cap in
		// IncreaseCrime.
		case GameManager.thePerks.THIEF:
		case GameManager.thePerks.VAGRANT:
		case GameManager.thePerks.SLIPPERY:
		case GameManager.thePerks.LOOKOUT:
		case GameManager.thePerks.PRACTICALLY_INVISIBLE:
		case GameManager.thePerks.CONCEALMENT:
		case GameManager.thePerks.TOLERATED:
		case GameManager.thePerks.HARMLESS:
		case GameManager.thePerks.DRIFTER:
		case GameManager.thePerks.THRILL_SEEKER:
		case GameManager.thePerks.AGILE:
		case GameManager.thePerks.SNEAKY:
		case GameManager.thePerks.SHAMELESS:
		case GameManager.thePerks.SMALL_FRY:
		case GameManager.thePerks.EARLY_BIRD:
		case GameManager.thePerks.OPPORTUNIST:
		case GameManager.thePerks.PERMISSIVE_PRONE:
		case GameManager.thePerks.STEALTHY:
		case GameManager.thePerks.DESPERATION:
			return PERK_TYPES.CRIME;
		// Survival group, 19 entries; survivalPerkTotal is the index IncreaseSurvival uses for its
		// threshold.
		case GameManager.thePerks.SURVIVOR:
		case GameManager.thePerks.EXPLORER:
		case GameManager.thePerks.TRAVELLER:
		case GameManager.thePerks.HEALTHY:
		case GameManager.thePerks.IRON_STOMACH:
		case GameManager.thePerks.HIKER:
		case GameManager.thePerks.STRONG_LEGS:
		case GameManager.thePerks.WILLPOWER:
		case GameManager.thePerks.CONSERVER:
		case GameManager.thePerks.SURVIVALIST:
		case GameManager.thePerks.RATIONER:
		case GameManager.thePerks.SUSTAINED:
		case GameManager.thePerks.WARMER:
		case GameManager.thePerks.DISCIPLINE:
		case GameManager.thePerks.POWER_WALKER:
		case GameManager.thePerks.ABSTAINER:
		case GameManager.thePerks.MORSEL_MISER:
		case GameManager.thePerks.EXPLOITER:
		case GameManager.thePerks.GOURMAND:
			return PERK_TYPES.SURVIVAL;
		// Street group, 19 entries.
		case GameManager.thePerks.STREETSAVVY:
		case GameManager.thePerks.SHELTERED:
		case GameManager.thePerks.SHELTER_REG:
		case GameManager.thePerks.CONNECTED:
		case GameManager.thePerks.BENCH_WARMER:
		case GameManager.thePerks.ALERT:
		case GameManager.thePerks.SOCIAL:
		case GameManager.thePerks.ROUGH_SLEEPER:
		case GameManager.thePerks.CITY_PHOBE:
		case GameManager.thePerks.PRIDE:
		case GameManager.thePerks.VERMIN_HATER:
		case GameManager.thePerks.BENCHED:
		case GameManager.thePerks.HAGGLER:
		case GameManager.thePerks.STOIC:
		case GameManager.thePerks.NOMAD:
		case GameManager.thePerks.DETERMINED:
		case GameManager.thePerks.PEACEFUL_SLEEPER:
		case GameManager.thePerks.OUSTED:
		case GameManager.thePerks.HEAVY_SLEEPER:
			return PERK_TYPES.STREET;
		// Scavenging group, 19 entries.
		case GameManager.thePerks.STRONG_STOMACH:
		case GameManager.thePerks.FORAGER:
		case GameManager.thePerks.COLLECTOR:
		case GameManager.thePerks.RECYCLER:
		case GameManager.thePerks.DUMPSTER_DIVER:
		case GameManager.thePerks.STRONG_BACK:
		case GameManager.thePerks.JUNKER:
		case GameManager.thePerks.SCROUNGER:
		case GameManager.thePerks.GATHERER:
		case GameManager.thePerks.MORSEL_MASTER:
		case GameManager.thePerks.SALVAGER:
		case GameManager.thePerks.RUMMAGER:
		case GameManager.thePerks.SCRUFFY:
		case GameManager.thePerks.TRASH_MASTER:
		case GameManager.thePerks.PRECISE_PICKER:
		case GameManager.thePerks.HOARDER:
		case GameManager.thePerks.TOTTER:
		case GameManager.thePerks.SCOURER:
		case GameManager.thePerks.FASTIDIOUS:
			return PERK_TYPES.SCAVENGING;
		// Work/study group, 19 entries.
		case GameManager.thePerks.WORKETHICS:
		case GameManager.thePerks.EMPLOYEE:
		case GameManager.thePerks.EXPERIENCED:
		case GameManager.thePerks.PRO:
		case GameManager.thePerks.STUDENT:
		case GameManager.thePerks.AMBITION:
		case GameManager.thePerks.HARD_WORKER:
		case GameManager.thePerks.LIBRARY_REGULAR:
		case GameManager.thePerks.GOOD_MEMORY:
		case GameManager.thePerks.CONFIDENCE:
		case GameManager.thePerks.CAUTIOUS_WORKER:
		case GameManager.thePerks.TWO_ENDED_CANDLE:
		case GameManager.thePerks.FOCUSED:
		case GameManager.thePerks.BOOKWORM:
		case GameManager.thePerks.WELL_READ:
		case GameManager.thePerks.INSIGHT:
		case GameManager.thePerks.HYPER_FOCUS:
		case GameManager.thePerks.LABOURER:
		case GameManager.thePerks.BLAGGER:
			return PERK_TYPES.WORKSTUDY;
		// Busking group: 10 entries, the same as GENERAL_PERK_MAX, so buskingPerkTotal reaches the
		// cap only when every busking perk is owned.
		case GameManager.thePerks.AMATEUR:
		case GameManager.thePerks.PERFORMER:
		case GameManager.thePerks.CROWD_PLEASER:
		case GameManager.thePerks.STREET_BARD:
		case GameManager.thePerks.TALENTED:
		case GameManager.thePerks.ARTIST:
		case GameManager.thePerks.ENCORED:
		case GameManager.thePerks.SHOW_OFF:
		case GameManager.thePerks.MUSICIAN:
		case GameManager.thePerks.IMPROVISOR:
			return PERK_TYPES.BUSKING;
		// Catch-all for perks outside the seven progression groups; callers treat SPECIAL as
		// belonging to no category.
		default:
			return PERK_TYPES.SPECIAL;
		}
	}

	/// <summary>
	/// Adds begging points and offers a begging perk choice once they reach the threshold for the
	/// current begging total. The cap check comes first so a full category gains nothing, then the
	/// points are added, then the threshold is read. Example: with beggingPerkTotal 2 and a table
	/// entry of 30, a normal character at 26 points who gains 5 reaches 31 and sees the popup, and
	/// beggingPoints returns to 0. The 1 point above 30 is not carried over. An ABANDONED character
	/// compares against 22 instead.
	/// </summary>
	public void IncreaseBegging(int amount)
	{
		// Also keeps the array index below ten, the range perkPointLevelAmounts must cover.
		if (beggingPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.BEGGING, amount);
		// The threshold depends on the current total, so it moves to the next table entry only
		// after ConstructFromPerkList has counted the newly chosen perk.
		int threshold = perkPointLevelAmounts[beggingPerkTotal];
		// The class is read fresh on every call, so a class change takes effect on the next
		// increase without any stored state.
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		// While movingArea is set, no popup opens, but the points already added are kept. The
		// choice then appears on the first begging increase after the move ends, even one of 0.
		if (beggingPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardBeggingPerkChoice();
		}
	}

	/// <summary>
	/// Crime uses the same steps as IncreaseBegging: cap, add, threshold with the ABANDONED
	/// reduction, then a popup unless moving between areas. AwardPointsForNewLevel has no crime
	/// case, so crime choices come only from amounts passed here.
	/// </summary>
	public void IncreaseCrime(int amount)
	{
		if (crimePerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.CRIME, amount);
		// crimePerkTotal is at most 9 here because of the guard above.
		int threshold = perkPointLevelAmounts[crimePerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		// Crime points keep accumulating past the threshold while movingArea is set, and the popup
		// opens on the next crime increase after it clears.
		if (crimePoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardCrimePerkChoice();
		}
	}

	/// <summary>
	/// Busking follows the same cap, add, threshold and popup steps. Like crime, it has no top-up
	/// path in AwardPointsForNewLevel.
	/// </summary>
	public void IncreaseBusking(int amount)
	{
		if (buskingPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.BUSKING, amount);
		// With all ten busking perks owned, the guard above returns first, so this read never uses
		// index 10.
		int threshold = perkPointLevelAmounts[buskingPerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		// Meeting the threshold exactly is enough: 30 points against a threshold of 30 opens the
		// choice.
		if (buskingPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardBuskingPerkChoice();
		}
	}

	/// <summary>
	/// Scavenging follows the same steps. It is one of the four types AwardPointsForNewLevel can
	/// push over the threshold.
	/// </summary>
	public void IncreaseScavenging(int amount)
	{
		if (scavengingPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.SCAVENGING, amount);
		// The threshold is the unreduced table value here; the ABANDONED adjustment below lowers
		// it by 8 only for that class.
		int threshold = perkPointLevelAmounts[scavengingPerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		if (scavengingPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardScavengingPerkChoice();
		}
	}

	/// <summary>
	/// Street follows the same steps. AwardPointsForNewLevel reaches it through its STREET case.
	/// </summary>
	public void IncreaseStreet(int amount)
	{
		if (streetPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.STREET, amount);
		int threshold = perkPointLevelAmounts[streetPerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		// Zeroing happens inside AwardStreetPerkChoice, so the counter stays above the threshold
		// only if the popup was skipped for movingArea.
		if (streetPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardStreetPerkChoice();
		}
	}

	/// <summary>
	/// Grants two achievements from the category totals, so it gives the right answer only after
	/// ConstructFromPerkList has counted the current perks. Both checks read the street, begging,
	/// scavenging, crime, work/study and busking totals. The first asks each to be at least 10; the
	/// second asks each to be exactly 10, so a total counted at 11 would pass the first check but
	/// not the second.
	/// </summary>
	public void CheckPerkCollector()
	{
		// Unity's bool conversion is false both for null and for a destroyed object, so
		// achievements are skipped when no SteamContoller instance is alive.
		if (!SteamContoller.instance)
		{
			return;
		}
		// Each of the six named totals must be 10 or more for COLLECTALLPERKS.
		if (streetPerkTotal >= 10 && beggingPerkTotal >= 10 && scavengingPerkTotal >= 10 && crimePerkTotal >= 10 && workStudyPerkTotal >= 10 && buskingPerkTotal >= 10)
		{
			SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.COLLECTALLPERKS);
		}
		// MAX_PERKS_CATEGORY needs the same six totals to be exactly 10.
		if (streetPerkTotal == 10 && beggingPerkTotal == 10 && scavengingPerkTotal == 10 && crimePerkTotal == 10 && workStudyPerkTotal == 10 && buskingPerkTotal == 10)
		{
			SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.MAX_PERKS_CATEGORY);
		}
	}

	/// <summary>
	/// True only when the street, begging, scavenging, crime, work/study and busking totals are
	/// each at least 10. Like CheckPerkCollector, it reads the totals as last counted and uses the
	/// literal 10.
	/// </summary>
	public bool HasAllPerks()
	{
		if (streetPerkTotal >= 10 && beggingPerkTotal >= 10 && scavengingPerkTotal >= 10 && crimePerkTotal >= 10 && workStudyPerkTotal >= 10)
		{
			// Reached only when the first five totals pass, so busking alone decides the result at
			// this point.
			return buskingPerkTotal >= 10;
		}
		return false;
	}

	/// <summary>
	/// Survival follows the same cap, add, threshold and popup steps. It is also one of the four
	/// types AwardPointsForNewLevel can top up.
	/// </summary>
	public void IncreaseSurvival(int amount)
	{
		if (survivalPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.SURVIVAL, amount);
		// survivalPerkTotal is below GENERAL_PERK_MAX here, so the index stays within the ten
		// entries the table must have.
		int threshold = perkPointLevelAmounts[survivalPerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		if (survivalPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardSurvivalPerkChoice();
		}
	}

	/// <summary>
	/// Work/study follows the same steps. It has no case in AwardPointsForNewLevel, so its choices
	/// come only from amounts passed here.
	/// </summary>
	public void IncreaseWorkStudy(int amount)
	{
		if (workStudyPerkTotal >= GENERAL_PERK_MAX)
		{
			return;
		}
		IncreasePoints(PERK_TYPES.WORKSTUDY, amount);
		int threshold = perkPointLevelAmounts[workStudyPerkTotal];
		if (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
		{
			threshold -= ABANDONED_PERK_MINUS;
		}
		// A threshold already met while moving is acted on at the next work/study increase,
		// whatever its amount.
		if (workStudyPoints >= threshold && !GameManager.theGameManager.movingArea)
		{
			AwardWorkStudyPerkChoice();
		}
	}

	/// <summary>
	/// Opens the perk-choice popup for begging, with an empty message and 0 as the last argument,
	/// then zeroes begging progress so the next choice starts from nothing. The perk total is not
	/// changed here; the chosen perk moves the next threshold only after ConstructFromPerkList runs
	/// again.
	/// </summary>
	private void AwardBeggingPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.BEGGING, 0f);
		// Zeroed after the popup call, so any excess above the threshold is dropped rather than
		// carried forward.
		beggingPoints = 0;
	}

	/// <summary>
	/// Same as AwardBeggingPerkChoice for busking; only the PERK_TYPES passed to the popup and the
	/// counter zeroed differ.
	/// </summary>
	private void AwardBuskingPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.BUSKING, 0f);
		buskingPoints = 0;
	}

	/// <summary>
	/// Crime version of the award step. Crime progress restarts at 0 once the popup has been
	/// requested.
	/// </summary>
	private void AwardCrimePerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.CRIME, 0f);
		crimePoints = 0;
	}

	/// <summary>
	/// Scavenging version of the award step. This is also how an AwardPointsForNewLevel top-up for
	/// scavenging ends.
	/// </summary>
	private void AwardScavengingPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.SCAVENGING, 0f);
		scavengingPoints = 0;
	}

	/// <summary>
	/// Street version of the award step. The popup receives PERK_TYPES.STREET so the choice is
	/// offered from that category.
	/// </summary>
	private void AwardStreetPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.STREET, 0f);
		streetPoints = 0;
	}

	/// <summary>
	/// Survival version of the award step, zeroing survivalPoints after the popup is requested.
	/// </summary>
	private void AwardSurvivalPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.SURVIVAL, 0f);
		survivalPoints = 0;
	}

	/// <summary>
	/// Work/study version of the award step, zeroing workStudyPoints after the popup is requested.
	/// </summary>
	private void AwardWorkStudyPerkChoice()
	{
		Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PERK_CHOICE, string.Empty, null, PERK_TYPES.WORKSTUDY, 0f);
		workStudyPoints = 0;
	}

	/// <summary>
	/// Returns the Inspector sprite for a perk by explicit case. Some field names are spelled
	/// differently from their perks, so the switch, not the names, defines the mapping. Perks
	/// without a case, such as CIG_ADDICT, ALC_ADDICT and HOME, get streetSavvySprite, so a new
	/// perk shows that icon until a case is added.
	/// </summary>
	public Sprite GetPerkSprite(GameManager.thePerks perk)
	{
		switch (perk)
		{
		case GameManager.thePerks.ALERT:
			return alertSprite;
		case GameManager.thePerks.AMATEUR:
			return amatuerSprite;
		case GameManager.thePerks.AMBITION:
			return ambitionSprite;
		case GameManager.thePerks.ARTIST:
			return artistSprite;
		case GameManager.thePerks.BEGGAR:
			return beggarSprite;
		case GameManager.thePerks.BEGUILER:
			return beguilerSprite;
		case GameManager.thePerks.BENCH_WARMER:
			return benchWarmerSprite;
		case GameManager.thePerks.CHARISMA:
			return charismaSprite;
		case GameManager.thePerks.CHARM:
			return charmSprite;
		case GameManager.thePerks.CITY_PHOBE:
			return cityPhobeSprite;
		case GameManager.thePerks.COLLECTOR:
			return collectorSprite;
		case GameManager.thePerks.CONCEALMENT:
			return concealmentSprite;
		case GameManager.thePerks.CONFIDENCE:
			return confidenceSprite;
		case GameManager.thePerks.CONNECTED:
			return connectedSprite;
		case GameManager.thePerks.CONSERVER:
			return conserverSprite;
		case GameManager.thePerks.CROWD_PLEASER:
			return crowdPleaserSprite;
		// DOG and LOVE have icons even though GetPerkType puts them in SPECIAL and they count
		// toward no category.
		case GameManager.thePerks.DOG:
			return dogSprite;
		case GameManager.thePerks.DRIFTER:
			return drifterSprite;
		case GameManager.thePerks.DUMPSTER_DIVER:
			return dumpsterDiverSprite;
		case GameManager.thePerks.EMOTIONAL_WALL:
			return emotionalWallSprite;
		case GameManager.thePerks.EMPLOYEE:
			return employeeSprite;
		case GameManager.thePerks.ENCORED:
			return encoredSprite;
		case GameManager.thePerks.EXPERIENCED:
			return experienceSprite;
		case GameManager.thePerks.EXPLORER:
			return explorerSprite;
		case GameManager.thePerks.FORAGER:
			return foragerSprite;
		case GameManager.thePerks.GATHERER:
			return gathererSprite;
		case GameManager.thePerks.GOOD_MEMORY:
			return goodMemorySprite;
		case GameManager.thePerks.HARD_WORKER:
			return hardWorkerSprite;
		case GameManager.thePerks.HARMLESS:
			return harmlessSprite;
		case GameManager.thePerks.HEALTHY:
			return healthySprite;
		case GameManager.thePerks.HEART_OF_STONE:
			return heartOfStoneSprite;
		case GameManager.thePerks.HIKER:
			return hikerSprite;
		case GameManager.thePerks.IMPROVISOR:
			return improvisorSprite;
		case GameManager.thePerks.IRON_STOMACH:
			return ironStomachSprite;
		case GameManager.thePerks.JUNKER:
			return junkerSprite;
		case GameManager.thePerks.LIBRARY_REGULAR:
			return libraryRegularSprite;
		case GameManager.thePerks.LOOKOUT:
			return lookoutSprite;
		case GameManager.thePerks.LOVE:
			return loveSprite;
		case GameManager.thePerks.MANIPULATOR:
			return manipulatorSprite;
		case GameManager.thePerks.MORSEL_MASTER:
			return morselMasterSprite;
		case GameManager.thePerks.MUSICIAN:
			return musicianSprite;
		case GameManager.thePerks.M_BEGGAR:
			return masterBeggarSprite;
		case GameManager.thePerks.PERFORMER:
			return performerSprite;
		case GameManager.thePerks.PRACTICALLY_INVISIBLE:
			return practicallyInvisibleSprite;
		case GameManager.thePerks.PRIDE:
			return prideSprite;
		case GameManager.thePerks.PRO:
			return proSprite;
		case GameManager.thePerks.RECYCLER:
			return recyclerSprite;
		case GameManager.thePerks.ROUGH_SLEEPER:
			return roughSleeperSprite;
		case GameManager.thePerks.SCROUNGER:
			return scroungerSprite;
		case GameManager.thePerks.SHELTERED:
			return shelteredSprite;
		case GameManager.thePerks.SHELTER_REG:
			return shelterRegularSprite;
		case GameManager.thePerks.SHOW_OFF:
			return showOffSprite;
		case GameManager.thePerks.SIZE_UP:
			return sizeUpSprite;
		case GameManager.thePerks.SLIPPERY:
			return slipperySprite;
		case GameManager.thePerks.SMOOTH_TALKER:
			return smoothTalkerSprite;
		case GameManager.thePerks.SOCIAL:
			return socialSprite;
		case GameManager.thePerks.STREETSAVVY:
			return streetSavvySprite;
		case GameManager.thePerks.STREET_BARD:
			return streetBardSprite;
		case GameManager.thePerks.STRONG_BACK:
			return strongBackSprite;
		case GameManager.thePerks.STRONG_LEGS:
			return strongLegsSprite;
		case GameManager.thePerks.STRONG_STOMACH:
			return strongStomachSprite;
		case GameManager.thePerks.STUDENT:
			return studentSprite;
		case GameManager.thePerks.SURVIVALIST:
			return survivalistSprite;
		case GameManager.thePerks.SURVIVOR:
			return survivorSprite;
		case GameManager.thePerks.TALENTED:
			return talentedSprite;
		case GameManager.thePerks.THIEF:
			return thiefSprite;
		case GameManager.thePerks.THRILL_SEEKER:
			return thrillSeekerSprite;
		case GameManager.thePerks.TOLERATED:
			return toleratedSprite;
		case GameManager.thePerks.TRAVELLER:
			return travellerSprite;
		case GameManager.thePerks.VAGRANT:
			return vagrantSprite;
		case GameManager.thePerks.WILLPOWER:
			return willPowerSprite;
		case GameManager.thePerks.WORKETHICS:
			return workEthicsSprite;
		case GameManager.thePerks.HUMILITY:
			return humilitySprite;
		case GameManager.thePerks.NEEDY:
			return needySprite;
		case GameManager.thePerks.SALVAGER:
			return salvagerSprite;
		case GameManager.thePerks.RUMMAGER:
			return rummageSprite;
		case GameManager.thePerks.CAUTIOUS_WORKER:
			return cautiousWorkerSprite;
		case GameManager.thePerks.TWO_ENDED_CANDLE:
			return twoEndedCandleSprite;
		case GameManager.thePerks.VERMIN_HATER:
			return verminHaterSprite;
		case GameManager.thePerks.BENCHED:
			return benchedSprite;
		case GameManager.thePerks.RATIONER:
			return rationerSprite;
		case GameManager.thePerks.SUSTAINED:
			return sustainedSprite;
		case GameManager.thePerks.AGILE:
			return agileSprite;
		case GameManager.thePerks.SNEAKY:
			return sneakySprite;
		case GameManager.thePerks.SILVER_TONGUE:
			return silverTongueSprite;
		case GameManager.thePerks.TENACITY:
			return tenacitySprite;
		case GameManager.thePerks.SHAMELESS:
			return shamelessSprite;
		case GameManager.thePerks.SMALL_FRY:
			return smallfrySprite;
		case GameManager.thePerks.WARMER:
			return warmerSprite;
		case GameManager.thePerks.DISCIPLINE:
			return disciplineSprite;
		case GameManager.thePerks.HAGGLER:
			return hagglerSprite;
		case GameManager.thePerks.STOIC:
			return stoicSprite;
		case GameManager.thePerks.SCRUFFY:
			return scruffySprite;
		case GameManager.thePerks.TRASH_MASTER:
			return trashMasterSprite;
		case GameManager.thePerks.FOCUSED:
			return focusedSprite;
		case GameManager.thePerks.BOOKWORM:
			return bookwormSprite;
		case GameManager.thePerks.GRATEFUL:
			return gratefulSprite;
		case GameManager.thePerks.MARTYR:
			return martyrSprite;
		case GameManager.thePerks.EARLY_BIRD:
			return earlyBirdSprite;
		case GameManager.thePerks.OPPORTUNIST:
			return opportunistSprite;
		case GameManager.thePerks.POWER_WALKER:
			return powerwalkerSprite;
		case GameManager.thePerks.ABSTAINER:
			return abstainerSprite;
		case GameManager.thePerks.NOMAD:
			return nomadSprite;
		case GameManager.thePerks.DETERMINED:
			return determinedSprite;
		case GameManager.thePerks.PRECISE_PICKER:
			return precisepickerSprite;
		case GameManager.thePerks.HOARDER:
			return hoarderSprite;
		case GameManager.thePerks.WELL_READ:
			return wellreadSprite;
		case GameManager.thePerks.INSIGHT:
			return insightSprite;
		case GameManager.thePerks.MORSEL_MISER:
			return morselMiserSprite;
		case GameManager.thePerks.EXPLOITER:
			return exploiterSprite;
		case GameManager.thePerks.GOURMAND:
			return gourmandSprite;
		case GameManager.thePerks.PLUVIORRO:
			return pluviorroSprite;
		case GameManager.thePerks.EARNER:
			return earnerSprite;
		case GameManager.thePerks.DEPRIVED:
			return deprivedSprite;
		case GameManager.thePerks.PEACEFUL_SLEEPER:
			return peacefulSleeperSprite;
		case GameManager.thePerks.OUSTED:
			return oustedSprite;
		case GameManager.thePerks.HEAVY_SLEEPER:
			return heavySleeperSprite;
		case GameManager.thePerks.PERMISSIVE_PRONE:
			return permissiveProneSprite;
		case GameManager.thePerks.STEALTHY:
			return stealthySprite;
		case GameManager.thePerks.DESPERATION:
			return desperationSprite;
		case GameManager.thePerks.TOTTER:
			return totterSprite;
		case GameManager.thePerks.SCOURER:
			return scourerSprite;
		case GameManager.thePerks.FASTIDIOUS:
			return fastidiousSprite;
		case GameManager.thePerks.HYPER_FOCUS:
			return hyperfocusSprite;
		case GameManager.thePerks.LABOURER:
			return labourerSprite;
		case GameManager.thePerks.BLAGGER:
			return blaggerSprite;
		// The three *_SPECIAL perks have icons here, although GetPerkType puts them in SPECIAL.
		case GameManager.thePerks.MAGGIE_SPECIAL:
			return maggiePerkSprite;
		case GameManager.thePerks.JOE_SPECIAL:
			return joePerkSprite;
		case GameManager.thePerks.BILL_SPECIAL:
			return billPerkSprite;
		// Fallback icon for any perk not listed above.
		default:
			return streetSavvySprite;
		}
	}

	/// <summary>
	/// Translates the UI button enum to the game's perk enum member by member, matching by name
	/// rather than numeric value, so the two enums need not share values or order. Any button type
	/// without a case returns BEGGAR, so a new button value added without a case here would act as
	/// that perk.
	/// </summary>
	public GameManager.thePerks ConvertPerkButtonType(PerkButton.perkType perk)
	{
		switch (perk)
		{
		// DOG and LOVE convert like any other perk, even though GetPerkType places them outside
		// every category.
		case PerkButton.perkType.DOG:
			return GameManager.thePerks.DOG;
		case PerkButton.perkType.LOVE:
			return GameManager.thePerks.LOVE;
		case PerkButton.perkType.STREETSAVVY:
			return GameManager.thePerks.STREETSAVVY;
		case PerkButton.perkType.SURVIVOR:
			return GameManager.thePerks.SURVIVOR;
		case PerkButton.perkType.EXPLORER:
			return GameManager.thePerks.EXPLORER;
		case PerkButton.perkType.TRAVELLER:
			return GameManager.thePerks.TRAVELLER;
		case PerkButton.perkType.WORKETHICS:
			return GameManager.thePerks.WORKETHICS;
		case PerkButton.perkType.EMPLOYEE:
			return GameManager.thePerks.EMPLOYEE;
		case PerkButton.perkType.EXPERIENCED:
			return GameManager.thePerks.EXPERIENCED;
		case PerkButton.perkType.PRO:
			return GameManager.thePerks.PRO;
		case PerkButton.perkType.SHELTERED:
			return GameManager.thePerks.SHELTERED;
		case PerkButton.perkType.SHELTER_REG:
			return GameManager.thePerks.SHELTER_REG;
		case PerkButton.perkType.BEGGAR:
			return GameManager.thePerks.BEGGAR;
		case PerkButton.perkType.M_BEGGAR:
			return GameManager.thePerks.M_BEGGAR;
		case PerkButton.perkType.STRONG_STOMACH:
			return GameManager.thePerks.STRONG_STOMACH;
		case PerkButton.perkType.FORAGER:
			return GameManager.thePerks.FORAGER;
		case PerkButton.perkType.HEALTHY:
			return GameManager.thePerks.HEALTHY;
		// CIG_ADDICT and ALC_ADDICT convert to perks that have descriptions but no sprite case, so
		// GetPerkSprite shows the fallback icon for them.
		case PerkButton.perkType.CIG_ADDICT:
			return GameManager.thePerks.CIG_ADDICT;
		case PerkButton.perkType.ALC_ADDICT:
			return GameManager.thePerks.ALC_ADDICT;
		case PerkButton.perkType.CHARISMA:
			return GameManager.thePerks.CHARISMA;
		case PerkButton.perkType.CHARM:
			return GameManager.thePerks.CHARM;
		case PerkButton.perkType.AMATEUR:
			return GameManager.thePerks.AMATEUR;
		case PerkButton.perkType.PERFORMER:
			return GameManager.thePerks.PERFORMER;
		// HOME is another perk with a button and text but no sprite case and no category.
		case PerkButton.perkType.HOME:
			return GameManager.thePerks.HOME;
		case PerkButton.perkType.COLLECTOR:
			return GameManager.thePerks.COLLECTOR;
		case PerkButton.perkType.RECYCLER:
			return GameManager.thePerks.RECYCLER;
		case PerkButton.perkType.SIZE_UP:
			return GameManager.thePerks.SIZE_UP;
		case PerkButton.perkType.HEART_OF_STONE:
			return GameManager.thePerks.HEART_OF_STONE;
		case PerkButton.perkType.EMOTIONAL_WALL:
			return GameManager.thePerks.EMOTIONAL_WALL;
		case PerkButton.perkType.THIEF:
			return GameManager.thePerks.THIEF;
		case PerkButton.perkType.VAGRANT:
			return GameManager.thePerks.VAGRANT;
		case PerkButton.perkType.SLIPPERY:
			return GameManager.thePerks.SLIPPERY;
		case PerkButton.perkType.DUMPSTER_DIVER:
			return GameManager.thePerks.DUMPSTER_DIVER;
		case PerkButton.perkType.LOOKOUT:
			return GameManager.thePerks.LOOKOUT;
		case PerkButton.perkType.PRACTICALLY_INVISIBLE:
			return GameManager.thePerks.PRACTICALLY_INVISIBLE;
		case PerkButton.perkType.STUDENT:
			return GameManager.thePerks.STUDENT;
		case PerkButton.perkType.AMBITION:
			return GameManager.thePerks.AMBITION;
		case PerkButton.perkType.ALERT:
			return GameManager.thePerks.ALERT;
		case PerkButton.perkType.ARTIST:
			return GameManager.thePerks.ARTIST;
		case PerkButton.perkType.BEGUILER:
			return GameManager.thePerks.BEGUILER;
		case PerkButton.perkType.BENCH_WARMER:
			return GameManager.thePerks.BENCH_WARMER;
		case PerkButton.perkType.CITY_PHOBE:
			return GameManager.thePerks.CITY_PHOBE;
		case PerkButton.perkType.CONCEALMENT:
			return GameManager.thePerks.CONCEALMENT;
		case PerkButton.perkType.CONFIDENCE:
			return GameManager.thePerks.CONFIDENCE;
		case PerkButton.perkType.CONNECTED:
			return GameManager.thePerks.CONNECTED;
		case PerkButton.perkType.CONSERVER:
			return GameManager.thePerks.CONSERVER;
		case PerkButton.perkType.CROWD_PLEASER:
			return GameManager.thePerks.CROWD_PLEASER;
		case PerkButton.perkType.DRIFTER:
			return GameManager.thePerks.DRIFTER;
		case PerkButton.perkType.ENCORED:
			return GameManager.thePerks.ENCORED;
		case PerkButton.perkType.GATHERER:
			return GameManager.thePerks.GATHERER;
		case PerkButton.perkType.GOOD_MEMORY:
			return GameManager.thePerks.GOOD_MEMORY;
		case PerkButton.perkType.HARD_WORKER:
			return GameManager.thePerks.HARD_WORKER;
		case PerkButton.perkType.HARMLESS:
			return GameManager.thePerks.HARMLESS;
		case PerkButton.perkType.HIKER:
			return GameManager.thePerks.HIKER;
		case PerkButton.perkType.IMPROVISOR:
			return GameManager.thePerks.IMPROVISOR;
		case PerkButton.perkType.IRON_STOMACH:
			return GameManager.thePerks.IRON_STOMACH;
		case PerkButton.perkType.JUNKER:
			return GameManager.thePerks.JUNKER;
		case PerkButton.perkType.LIBRARY_REGULAR:
			return GameManager.thePerks.LIBRARY_REGULAR;
		case PerkButton.perkType.MANIPULATOR:
			return GameManager.thePerks.MANIPULATOR;
		case PerkButton.perkType.MORSEL_MASTER:
			return GameManager.thePerks.MORSEL_MASTER;
		case PerkButton.perkType.MUSICIAN:
			return GameManager.thePerks.MUSICIAN;
		case PerkButton.perkType.PRIDE:
			return GameManager.thePerks.PRIDE;
		case PerkButton.perkType.ROUGH_SLEEPER:
			return GameManager.thePerks.ROUGH_SLEEPER;
		case PerkButton.perkType.SCROUNGER:
			return GameManager.thePerks.SCROUNGER;
		case PerkButton.perkType.SHOW_OFF:
			return GameManager.thePerks.SHOW_OFF;
		case PerkButton.perkType.SMOOTH_TALKER:
			return GameManager.thePerks.SMOOTH_TALKER;
		case PerkButton.perkType.SOCIAL:
			return GameManager.thePerks.SOCIAL;
		case PerkButton.perkType.STREET_BARD:
			return GameManager.thePerks.STREET_BARD;
		case PerkButton.perkType.STRONG_BACK:
			return GameManager.thePerks.STRONG_BACK;
		case PerkButton.perkType.STRONG_LEGS:
			return GameManager.thePerks.STRONG_LEGS;
		case PerkButton.perkType.SURVIVALIST:
			return GameManager.thePerks.SURVIVALIST;
		case PerkButton.perkType.TALENTED:
			return GameManager.thePerks.TALENTED;
		case PerkButton.perkType.THRILL_SEEKER:
			return GameManager.thePerks.THRILL_SEEKER;
		case PerkButton.perkType.TOLERATED:
			return GameManager.thePerks.TOLERATED;
		case PerkButton.perkType.WILLPOWER:
			return GameManager.thePerks.WILLPOWER;
		case PerkButton.perkType.HUMILITY:
			return GameManager.thePerks.HUMILITY;
		case PerkButton.perkType.NEEDY:
			return GameManager.thePerks.NEEDY;
		case PerkButton.perkType.AGILE:
			return GameManager.thePerks.AGILE;
		case PerkButton.perkType.SNEAKY:
			return GameManager.thePerks.SNEAKY;
		case PerkButton.perkType.RATIONER:
			return GameManager.thePerks.RATIONER;
		case PerkButton.perkType.SUSTAINED:
			return GameManager.thePerks.SUSTAINED;
		case PerkButton.perkType.VERMIN_HATER:
			return GameManager.thePerks.VERMIN_HATER;
		case PerkButton.perkType.BENCHED:
			return GameManager.thePerks.BENCHED;
		case PerkButton.perkType.SALVAGER:
			return GameManager.thePerks.SALVAGER;
		case PerkButton.perkType.RUMMAGER:
			return GameManager.thePerks.RUMMAGER;
		case PerkButton.perkType.CAUTIOUS_WORKER:
			return GameManager.thePerks.CAUTIOUS_WORKER;
		case PerkButton.perkType.TWO_ENDED_CANDLE:
			return GameManager.thePerks.TWO_ENDED_CANDLE;
		case PerkButton.perkType.SILVER_TONGUE:
			return GameManager.thePerks.SILVER_TONGUE;
		case PerkButton.perkType.TENACITY:
			return GameManager.thePerks.TENACITY;
		case PerkButton.perkType.SHAMELESS:
			return GameManager.thePerks.SHAMELESS;
		case PerkButton.perkType.SMALL_FRY:
			return GameManager.thePerks.SMALL_FRY;
		case PerkButton.perkType.WARMER:
			return GameManager.thePerks.WARMER;
		case PerkButton.perkType.DISCIPLINE:
			return GameManager.thePerks.DISCIPLINE;
		case PerkButton.perkType.HAGGLER:
			return GameManager.thePerks.HAGGLER;
		case PerkButton.perkType.STOIC:
			return GameManager.thePerks.STOIC;
		case PerkButton.perkType.SCRUFFY:
			return GameManager.thePerks.SCRUFFY;
		case PerkButton.perkType.TRASH_MASTER:
			return GameManager.thePerks.TRASH_MASTER;
		case PerkButton.perkType.FOCUSED:
			return GameManager.thePerks.FOCUSED;
		case PerkButton.perkType.BOOKWORM:
			return GameManager.thePerks.BOOKWORM;
		case PerkButton.perkType.GRATEFUL:
			return GameManager.thePerks.GRATEFUL;
		case PerkButton.perkType.MARTYR:
			return GameManager.thePerks.MARTYR;
		case PerkButton.perkType.EARLY_BIRD:
			return GameManager.thePerks.EARLY_BIRD;
		case PerkButton.perkType.OPPORTUNIST:
			return GameManager.thePerks.OPPORTUNIST;
		case PerkButton.perkType.POWER_WALKER:
			return GameManager.thePerks.POWER_WALKER;
		case PerkButton.perkType.ABSTAINER:
			return GameManager.thePerks.ABSTAINER;
		case PerkButton.perkType.DETERMINED:
			return GameManager.thePerks.DETERMINED;
		case PerkButton.perkType.NOMAD:
			return GameManager.thePerks.NOMAD;
		case PerkButton.perkType.PRECISE_PICKER:
			return GameManager.thePerks.PRECISE_PICKER;
		case PerkButton.perkType.HOARDER:
			return GameManager.thePerks.HOARDER;
		case PerkButton.perkType.WELL_READ:
			return GameManager.thePerks.WELL_READ;
		case PerkButton.perkType.INSIGHT:
			return GameManager.thePerks.INSIGHT;
		case PerkButton.perkType.MORSEL_MISER:
			return GameManager.thePerks.MORSEL_MISER;
		case PerkButton.perkType.EXPLOITER:
			return GameManager.thePerks.EXPLOITER;
		case PerkButton.perkType.GOURMAND:
			return GameManager.thePerks.GOURMAND;
		case PerkButton.perkType.PLUVIORRO:
			return GameManager.thePerks.PLUVIORRO;
		case PerkButton.perkType.EARNER:
			return GameManager.thePerks.EARNER;
		case PerkButton.perkType.DEPRIVED:
			return GameManager.thePerks.DEPRIVED;
		case PerkButton.perkType.PEACEFUL_SLEEPER:
			return GameManager.thePerks.PEACEFUL_SLEEPER;
		case PerkButton.perkType.OUSTED:
			return GameManager.thePerks.OUSTED;
		case PerkButton.perkType.HEAVY_SLEEPER:
			return GameManager.thePerks.HEAVY_SLEEPER;
		case PerkButton.perkType.PERMISSIVE_PRONE:
			return GameManager.thePerks.PERMISSIVE_PRONE;
		case PerkButton.perkType.STEALTHY:
			return GameManager.thePerks.STEALTHY;
		case PerkButton.perkType.DESPERATION:
			return GameManager.thePerks.DESPERATION;
		case PerkButton.perkType.TOTTER:
			return GameManager.thePerks.TOTTER;
		case PerkButton.perkType.SCOURER:
			return GameManager.thePerks.SCOURER;
		case PerkButton.perkType.FASTIDIOUS:
			return GameManager.thePerks.FASTIDIOUS;
		case PerkButton.perkType.HYPER_FOCUS:
			return GameManager.thePerks.HYPER_FOCUS;
		case PerkButton.perkType.LABOURER:
			return GameManager.thePerks.LABOURER;
		case PerkButton.perkType.BLAGGER:
			return GameManager.thePerks.BLAGGER;
		// The three *_SPECIAL button values map to their perk counterparts, which GetPerkType
		// classifies as SPECIAL.
		case PerkButton.perkType.MAGGIE_SPECIAL:
			return GameManager.thePerks.MAGGIE_SPECIAL;
		case PerkButton.perkType.JOE_SPECIAL:
			return GameManager.thePerks.JOE_SPECIAL;
		case PerkButton.perkType.BILL_SPECIAL:
			return GameManager.thePerks.BILL_SPECIAL;
		// Unmatched button values fall back to BEGGAR rather than throwing.
		default:
			return GameManager.thePerks.BEGGAR;
		}
	}

	/// <summary>
	/// Returns the Chinese display text for a perk: its name, a newline, then its effect. Perks
	/// with no case, including any added later to thePerks, return the empty string. Nothing in
	/// this class reads the text back, so editing it changes only what the player sees.
	/// </summary>
	public string GetPerkDescriptionText(GameManager.thePerks perk)
	{
		string result = string.Empty;
		switch (perk)
		{
		case GameManager.thePerks.DOG:
			result = "狗狗\n乞讨成功几率增加，幸福值衰减减慢";
			break;
		case GameManager.thePerks.LOVE:
			result = "爱心\n乞讨获得金钱增加，幸福值回复加快";
			break;
		case GameManager.thePerks.STREETSAVVY:
			result = "街头机灵鬼\n未来天赋的选择增多";
			break;
		case GameManager.thePerks.SURVIVOR:
			result = "幸存者\n当幸福值高于90时，饥饿值衰减减慢";
			break;
		case GameManager.thePerks.EXPLORER:
			result = "探险家\n当饥饿值高于80时，行走速度大幅增加";
			break;
		case GameManager.thePerks.TRAVELLER:
			result = "旅行家\n行走速度中幅增加";
			break;
		case GameManager.thePerks.WORKETHICS:
			result = "职业道德\n工作赚得的金钱增加";
			break;
		case GameManager.thePerks.EMPLOYEE:
			result = "雇员\n上班可以迟到一小时";
			break;
		case GameManager.thePerks.EXPERIENCED:
			result = "经验丰富\n找工作的成功几率增加";
			break;
		case GameManager.thePerks.PRO:
			result = "专业\n如果最近有学习，找工作成功几率增加";
			break;
		case GameManager.thePerks.SHELTERED:
			result = "庇护\n待在收容所的饥饿值回复增加";
			break;
		case GameManager.thePerks.SHELTER_REG:
			result = "收容所常客\n如果待在常住收容所里，或前一晚的同一间收容所里，则免除宵禁。";
			break;
		case GameManager.thePerks.BEGGAR:
			result = "乞丐\n乞讨成功几率增加";
			break;
		case GameManager.thePerks.M_BEGGAR:
			result = "乞丐大师\n高峰时段乞讨成功率增加";
			break;
		case GameManager.thePerks.STRONG_STOMACH:
			result = "大胃王\n吃垃圾桶里的食物的得病几率减少";
			break;
		case GameManager.thePerks.FORAGER:
			result = "粮草征收人\n垃圾桶里找到的食物可回复更多饥饿值";
			break;
		case GameManager.thePerks.HEALTHY:
			result = "健康\n健康用品可回复更多饥饿值和幸福值";
			break;
		// CIG_ADDICT and ALC_ADDICT have descriptions here even though they have no sprite case
		// and no category.
		case GameManager.thePerks.CIG_ADDICT:
			result = "烟瘾\n不抽烟会损失幸福值";
			break;
		case GameManager.thePerks.ALC_ADDICT:
			result = "酒瘾\n不喝酒会损失幸福值";
			break;
		case GameManager.thePerks.CHARISMA:
			result = "悉心照料\n过低的清洁值对乞讨成功的影响较小";
			break;
		case GameManager.thePerks.CHARM:
			result = "魅力\n路人施舍物品的品质提升";
			break;
		case GameManager.thePerks.AMATEUR:
			result = "业余\n街头卖艺赚得的金钱增加";
			break;
		case GameManager.thePerks.PERFORMER:
			result = "演员\n街头卖艺赚钱加速";
			break;
		// HOME has a description but, in GetPerkSprite, only the fallback icon.
		case GameManager.thePerks.HOME:
			result = "家园\n清洁值和干渴不再衰减。每天回复部分幸福值";
			break;
		case GameManager.thePerks.COLLECTOR:
			result = "收藏家\n每次捡废品时有几率获得2份";
			break;
		case GameManager.thePerks.RECYCLER:
			result = "回收专业户\n每回收20件会获得奖励";
			break;
		case GameManager.thePerks.SIZE_UP:
			result = "评估师\n走到路人身边时，你有机会了解他们什么时候会给钱";
			break;
		case GameManager.thePerks.HEART_OF_STONE:
			result = "铁石心肠\n路人不友善时，你损失幸福值的可能性降低";
			break;
		case GameManager.thePerks.EMOTIONAL_WALL:
			result = "情感墙\n路人不友善时，你损失的幸福值降低";
			break;
		case GameManager.thePerks.THIEF:
			result = "窃贼\n略微擅长偷窃";
			break;
		case GameManager.thePerks.VAGRANT:
			result = "无业游民\n每当你搬到新地区时，你的犯罪水平下降";
			break;
		case GameManager.thePerks.SLIPPERY:
			result = "狡猾\n偷窃被抓后，有较小几率不用避风头";
			break;
		case GameManager.thePerks.DUMPSTER_DIVER:
			result = "淘垃圾专业户\n在垃圾中找到更好的物品";
			break;
		case GameManager.thePerks.LOOKOUT:
			result = "守望者\n警察靠近时你可以提前发现";
			break;
		case GameManager.thePerks.PRACTICALLY_INVISIBLE:
			result = "隐身\n在警察身边乞讨会有较小几率不被发现";
			break;
		case GameManager.thePerks.STUDENT:
			result = "学生\n每天的第一次学习时间变短，学习时的饥饿值衰减降低";
			break;
		case GameManager.thePerks.AMBITION:
			result = "雄心\n学习完后获得较少幸福值";
			break;
		case GameManager.thePerks.ALERT:
			result = "警惕\n被抢劫的几率降低";
			break;
		case GameManager.thePerks.ARTIST:
			result = "艺术家\n街头卖艺时的饥饿值衰减减慢";
			break;
		case GameManager.thePerks.BEGUILER:
			result = "消遣者\n对选择的回应成功几率提升";
			break;
		case GameManager.thePerks.BENCH_WARMER:
			result = "长椅睡客\n睡在长椅上的饥饿值衰减大幅降低";
			break;
		case GameManager.thePerks.CITY_PHOBE:
			result = "城市爱好者\n在公园里会有更好的遭遇事件";
			break;
		case GameManager.thePerks.CONCEALMENT:
			result = "隐匿\n被捕后丢失物品的几率降低";
			break;
		case GameManager.thePerks.CONFIDENCE:
			result = "信心\n属性较低对找工作成功几率的影响减少";
			break;
		case GameManager.thePerks.CONNECTED:
			result = "保持联络\n更好的交易";
			break;
		case GameManager.thePerks.CONSERVER:
			result = "贮藏\n行走过多时饥饿值衰减降低";
			break;
		case GameManager.thePerks.CROWD_PLEASER:
			result = "取悦大众\n在街头表演时，基于观看人数获得奖励";
			break;
		case GameManager.thePerks.DRIFTER:
			result = "流浪汉\n遇到警察时损失的幸福值减少";
			break;
		case GameManager.thePerks.ENCORED:
			result = "安可\n极大增加倍数最大值，降低所得";
			break;
		case GameManager.thePerks.GATHERER:
			result = "收集者\n在垃圾中翻到物品的几率增加";
			break;
		case GameManager.thePerks.GOOD_MEMORY:
			result = "好记性\n脑力流失降低知识水平不会低于20";
			break;
		case GameManager.thePerks.HARD_WORKER:
			result = "勤奋工作者\n工作增益效果产生几率增加";
			break;
		case GameManager.thePerks.HARMLESS:
			result = "无害\n拒不认罪时的每日犯罪衰减加倍";
			break;
		case GameManager.thePerks.HIKER:
			result = "徒步旅行者\n旅行加速&大幅减少在公园里的饥饿值衰减";
			break;
		case GameManager.thePerks.IMPROVISOR:
			result = "即兴表演者\n漏弹音符不会充值街头卖艺倍数";
			break;
		case GameManager.thePerks.IRON_STOMACH:
			result = "铁胃\n疾病持续时间减少";
			break;
		case GameManager.thePerks.JUNKER:
			result = "瘾君子\n翻找垃圾时有几率获得废品";
			break;
		case GameManager.thePerks.LIBRARY_REGULAR:
			result = "图书馆常客\n进入图书馆的清洁值限制降低";
			break;
		case GameManager.thePerks.MANIPULATOR:
			result = "铁齿铜牙\n多次向一个人乞讨的成功几率提升";
			break;
		case GameManager.thePerks.MORSEL_MASTER:
			result = "小吃大师\n更容易在垃圾中发现食品";
			break;
		case GameManager.thePerks.MUSICIAN:
			result = "音乐家\n达到最大倍数时会增加幸福值";
			break;
		case GameManager.thePerks.PRIDE:
			result = "骄傲\n不乞讨时每日可获得幸福值";
			break;
		case GameManager.thePerks.ROUGH_SLEEPER:
			result = "露宿街头者\n露宿街头不再损失幸福值";
			break;
		case GameManager.thePerks.SCROUNGER:
			result = "行乞者\n在垃圾中发现物品时会额外获得物品";
			break;
		case GameManager.thePerks.SHOW_OFF:
			result = "卖弄\n街头卖艺难度增加，但可赚取更多金钱";
			break;
		case GameManager.thePerks.SMOOTH_TALKER:
			result = "花言巧语\n清洁值满格时大幅增加乞讨成功几率";
			break;
		case GameManager.thePerks.SOCIAL:
			result = "社交\n其他流浪人员会更容易接受你";
			break;
		case GameManager.thePerks.STREET_BARD:
			result = "街头吟游诗人\n街头卖艺难度降低";
			break;
		case GameManager.thePerks.STRONG_BACK:
			result = "虎背熊腰\n携带废品上限增加";
			break;
		case GameManager.thePerks.STRONG_LEGS:
			result = "健步如飞\n恶劣天气对行走速度的影响减小";
			break;
		case GameManager.thePerks.SURVIVALIST:
			result = "生存主义者\n饥饿值低于30时，其衰减减慢";
			break;
		case GameManager.thePerks.TALENTED:
			result = "天赋异禀\n稍微增加最大倍数";
			break;
		case GameManager.thePerks.THRILL_SEEKER:
			result = "刺激探索者\n成功偷窃可获得幸福值";
			break;
		case GameManager.thePerks.TOLERATED:
			result = "容忍\n拒不认罪时可获得警方原谅";
			break;
		case GameManager.thePerks.WILLPOWER:
			result = "意志\n幸福值不低于50时，饥饿时的幸福值衰减降低";
			break;
		case GameManager.thePerks.HUMILITY:
			result = "谦逊\n幸福值低于50时，乞讨成功时获取的幸福值增加";
			break;
		case GameManager.thePerks.NEEDY:
			result = "生活困苦\n幸福值、饥饿值或清洁值低于50时，乞讨时获得的金钱增加";
			break;
		case GameManager.thePerks.SALVAGER:
			result = "打捞员\n回收最大值废品时获得少量幸福值";
			break;
		case GameManager.thePerks.RUMMAGER:
			result = "搜查者\n翻找垃圾时有较小几率找到金钱";
			break;
		case GameManager.thePerks.CAUTIOUS_WORKER:
			result = "谨慎的工人\n大幅减少零工风险";
			break;
		case GameManager.thePerks.TWO_ENDED_CANDLE:
			result = "挑灯夜读\n大幅增加知识水平获取学习时会损失幸福值。";
			break;
		case GameManager.thePerks.VERMIN_HATER:
			result = "害虫痛恨者\n夜间的虫鼠患带走的食物减少";
			break;
		case GameManager.thePerks.BENCHED:
			result = "长椅常客\n使用长椅时获得的金钱增加";
			break;
		case GameManager.thePerks.RATIONER:
			result = "配粮员\n少量增加所有食物的饥饿值回复";
			break;
		case GameManager.thePerks.SUSTAINED:
			result = "持久\n吃饱后的饥饿值衰减减慢";
			break;
		case GameManager.thePerks.AGILE:
			result = "敏捷\n偷窃多个物品时的偷窃难度降低";
			break;
		case GameManager.thePerks.SNEAKY:
			result = "鬼祟\n偷窃食物时，有较小几率获得额外食物";
			break;
		case GameManager.thePerks.SILVER_TONGUE:
			result = "口才\n在高峰时段乞讨获得的金钱增加";
			break;
		case GameManager.thePerks.TENACITY:
			result = "韧性\n当幸福值高于90时，乞讨成功几率大幅增加";
			break;
		case GameManager.thePerks.SHAMELESS:
			result = "无耻\n偷窃被抓时损失的幸福值减少";
			break;
		case GameManager.thePerks.SMALL_FRY:
			result = "无足轻重\n当犯罪水平低于20时，不会被警察驱赶离开该地区";
			break;
		case GameManager.thePerks.WARMER:
			result = "多点温暖\n冬季保暖一整天可增加幸福值";
			break;
		case GameManager.thePerks.DISCIPLINE:
			result = "纪律\n从成瘾性疾病中恢复的时间减少";
			break;
		case GameManager.thePerks.HAGGLER:
			result = "讨价还价\n街头小贩可以给优惠价";
			break;
		case GameManager.thePerks.STOIC:
			result = "坚忍克己\n少量降低夜间事件的所有幸福值影响";
			break;
		case GameManager.thePerks.SCRUFFY:
			result = "肮脏\n清洁值为0时幸福值衰减减慢";
			break;
		case GameManager.thePerks.TRASH_MASTER:
			result = "垃圾大师\n可以翻找垃圾桶两次，但会增加翻找时的清洁值损失";
			break;
		case GameManager.thePerks.FOCUSED:
			result = "专注\n当幸福值高于90时，学习速度大幅增加";
			break;
		case GameManager.thePerks.BOOKWORM:
			result = "书虫\n增加读书和杂志时的知识水平获取";
			break;
		case GameManager.thePerks.GRATEFUL:
			result = "感谢\n增加被人友善对待时获得幸福值的几率";
			break;
		case GameManager.thePerks.MARTYR:
			result = "烈士\n少量增加每种疾病下的乞讨成功几率";
			break;
		case GameManager.thePerks.EARLY_BIRD:
			result = "早鸟\n早晨的偷窃几率大幅增加";
			break;
		case GameManager.thePerks.OPPORTUNIST:
			result = "机会主义者\n提升闯入车辆或生火的速度";
			break;
		case GameManager.thePerks.POWER_WALKER:
			result = "力量步行者\n行走速度大幅增加，但消耗饥饿值会加快";
			break;
		case GameManager.thePerks.ABSTAINER:
			result = "戒断者\n在每日首次吃东西之前的饥饿值衰减降低";
			break;
		case GameManager.thePerks.DETERMINED:
			result = "坚决\n较低的幸福值对行走速度的影响减少";
			break;
		case GameManager.thePerks.NOMAD:
			result = "流浪者\n在与前一晚不同的地方过夜时，大幅降低被抢几率";
			break;
		case GameManager.thePerks.PRECISE_PICKER:
			result = "精准垃圾夹\n翻找垃圾时的清洁值损失大幅减少";
			break;
		case GameManager.thePerks.HOARDER:
			result = "囤积狂\n交付最大值废品时获得金钱奖励";
			break;
		case GameManager.thePerks.WELL_READ:
			result = "博览群书\n增加最低知识水平获取";
			break;
		case GameManager.thePerks.INSIGHT:
			result = "洞察\n每日首次学习获得额外知识水平";
			break;
		case GameManager.thePerks.MORSEL_MISER:
			result = "小吃吝啬鬼\n廉价食物可回复的饥饿值少量增加";
			break;
		case GameManager.thePerks.EXPLOITER:
			result = "开拓者\n某些特殊物品可获得额外用途";
			break;
		case GameManager.thePerks.GOURMAND:
			result = "美食家\n饥饿值衰减加快，但饥饿时的幸福值衰减减慢";
			break;
		case GameManager.thePerks.PLUVIORRO:
			result = "普鲁维奥洛\n恶劣天气下的乞讨成功几率大幅增加";
			break;
		case GameManager.thePerks.EARNER:
			result = "赚钱者\n一天之内通过乞讨至少赚得£9时获得幸福值提升";
			break;
		case GameManager.thePerks.DEPRIVED:
			result = "穷困潦倒\n被人施舍食物时，有较小几率同时获得金钱";
			break;
		case GameManager.thePerks.PEACEFUL_SLEEPER:
			result = "浅睡者\n大部分好事中获得的幸福值少量增加";
			break;
		case GameManager.thePerks.OUSTED:
			result = "驱逐\n街道上会出现更多好事，但收容所会少量出现坏事";
			break;
		case GameManager.thePerks.HEAVY_SLEEPER:
			result = "深睡者\n在室内过夜可获得幸福值，但会增加被抢几率";
			break;
		case GameManager.thePerks.PERMISSIVE_PRONE:
			result = "纵容倾向\n当犯罪水平低于15时，警察友善待人的可能性增加";
			break;
		case GameManager.thePerks.STEALTHY:
			result = "隐秘\n生火或闯入车辆时，路人不再做出反应";
			break;
		case GameManager.thePerks.DESPERATION:
			result = "绝望\n饥饿值低于25时，犯罪水平的提升大幅降低";
			break;
		case GameManager.thePerks.TOTTER:
			result = "蹒跚\n增加废品价值，但废品可携带上限减少";
			break;
		case GameManager.thePerks.SCOURER:
			result = "擦洗者\n翻找垃圾时清洁值损失增加，但大幅增加获得优质物品的几率";
			break;
		case GameManager.thePerks.FASTIDIOUS:
			result = "挑剔\n清洁值衰减少量降低";
			break;
		case GameManager.thePerks.HYPER_FOCUS:
			result = "高度集中\n学习时间变长，但有时会获得大量学习奖励";
			break;
		case GameManager.thePerks.LABOURER:
			result = "劳工\n打零工赚取的金钱增加";
			break;
		case GameManager.thePerks.BLAGGER:
			result = "伸手党\n降低找工作时的知识水平门槛，但会增加不良工作事件的几率";
			break;
		// The three *_SPECIAL perks close the list; their text follows the same name, newline,
		// effect layout.
		case GameManager.thePerks.MAGGIE_SPECIAL:
			result = "玛吉的提示\n可在自动售货机上免费获得一件物品，每日一次";
			break;
		case GameManager.thePerks.JOE_SPECIAL:
			result = "乔的建议\n街头卖艺达到最大水平时可随机获得幸福值";
			break;
		case GameManager.thePerks.BILL_SPECIAL:
			result = "比尔的友谊\n比尔可能会在晚上保护你";
			break;
		}
		// Still empty unless a case above assigned it.
		return result;
	}

	/// <summary>
	/// Sum of all seven category totals. SPECIAL perks are not part of it because
	/// ConstructFromPerkList never counts them, and the sum reflects the totals as last recounted.
	/// </summary>
	public int GetPerkTotal()
	{
		// Survival is included here, so this sum can differ from the six totals that HasAllPerks
		// and CheckPerkCollector examine.
		return beggingPerkTotal + survivalPerkTotal + scavengingPerkTotal + crimePerkTotal + workStudyPerkTotal + buskingPerkTotal + streetPerkTotal;
	}

	/// <summary>
	/// Returns only the Chinese perk name, with no newline or effect text. Perks without a case
	/// give the empty string. GetPerkDescriptionText returns the name and effect together.
	/// </summary>
	public string GetPerkNameText(GameManager.thePerks perk)
	{
		string result = string.Empty;
		switch (perk)
		{
		case GameManager.thePerks.DOG:
			result = "狗狗";
			break;
		case GameManager.thePerks.LOVE:
			result = "爱心";
			break;
		case GameManager.thePerks.STREETSAVVY:
			result = "街头机灵鬼";
			break;
		case GameManager.thePerks.SURVIVOR:
			result = "幸存者";
			break;
		case GameManager.thePerks.EXPLORER:
			result = "探险家";
			break;
		case GameManager.thePerks.TRAVELLER:
			result = "旅行家";
			break;
		case GameManager.thePerks.WORKETHICS:
			result = "职业道德";
			break;
		case GameManager.thePerks.EMPLOYEE:
			result = "雇员";
			break;
		case GameManager.thePerks.EXPERIENCED:
			result = "经验丰富";
			break;
		case GameManager.thePerks.PRO:
			result = "专业";
			break;
		case GameManager.thePerks.SHELTERED:
			result = "庇护";
			break;
		case GameManager.thePerks.SHELTER_REG:
			result = "收容所常客";
			break;
		case GameManager.thePerks.BEGGAR:
			result = "乞丐";
			break;
		case GameManager.thePerks.M_BEGGAR:
			result = "乞丐大师";
			break;
		case GameManager.thePerks.STRONG_STOMACH:
			result = "大胃王";
			break;
		case GameManager.thePerks.FORAGER:
			result = "粮草征收人";
			break;
		case GameManager.thePerks.HEALTHY:
			result = "健康";
			break;
		// CIG_ADDICT and ALC_ADDICT have names here, matching their entries in the description
		// lookup.
		case GameManager.thePerks.CIG_ADDICT:
			result = "烟瘾";
			break;
		case GameManager.thePerks.ALC_ADDICT:
			result = "酒瘾";
			break;
		case GameManager.thePerks.CHARISMA:
			result = "悉心照料";
			break;
		case GameManager.thePerks.CHARM:
			result = "魅力";
			break;
		case GameManager.thePerks.AMATEUR:
			result = "业余";
			break;
		case GameManager.thePerks.PERFORMER:
			result = "演员";
			break;
		case GameManager.thePerks.COLLECTOR:
			result = "收藏家";
			break;
		case GameManager.thePerks.RECYCLER:
			result = "回收专业户";
			break;
		case GameManager.thePerks.SIZE_UP:
			result = "评估师";
			break;
		case GameManager.thePerks.HEART_OF_STONE:
			result = "铁石心肠";
			break;
		case GameManager.thePerks.EMOTIONAL_WALL:
			result = "情感墙";
			break;
		case GameManager.thePerks.THIEF:
			result = "窃贼";
			break;
		case GameManager.thePerks.VAGRANT:
			result = "无业游民";
			break;
		case GameManager.thePerks.SLIPPERY:
			result = "狡猾";
			break;
		case GameManager.thePerks.DUMPSTER_DIVER:
			result = "淘垃圾专业户";
			break;
		case GameManager.thePerks.LOOKOUT:
			result = "守望者";
			break;
		case GameManager.thePerks.PRACTICALLY_INVISIBLE:
			result = "隐身";
			break;
		case GameManager.thePerks.STUDENT:
			result = "学生";
			break;
		case GameManager.thePerks.AMBITION:
			result = "雄心";
			break;
		case GameManager.thePerks.ALERT:
			result = "警惕";
			break;
		case GameManager.thePerks.ARTIST:
			result = "艺术家";
			break;
		case GameManager.thePerks.BEGUILER:
			result = "消遣者";
			break;
		case GameManager.thePerks.BENCH_WARMER:
			result = "长椅睡客";
			break;
		case GameManager.thePerks.CITY_PHOBE:
			result = "城市恐怖";
			break;
		case GameManager.thePerks.CONCEALMENT:
			result = "隐匿";
			break;
		case GameManager.thePerks.CONFIDENCE:
			result = "信心";
			break;
		case GameManager.thePerks.CONNECTED:
			result = "保持联络";
			break;
		case GameManager.thePerks.CONSERVER:
			result = "贮藏";
			break;
		case GameManager.thePerks.CROWD_PLEASER:
			result = "取悦大众";
			break;
		case GameManager.thePerks.DRIFTER:
			result = "流浪汉";
			break;
		case GameManager.thePerks.ENCORED:
			result = "安可";
			break;
		case GameManager.thePerks.GATHERER:
			result = "收集者";
			break;
		case GameManager.thePerks.GOOD_MEMORY:
			result = "好记性";
			break;
		case GameManager.thePerks.HARD_WORKER:
			result = "勤奋工作者";
			break;
		case GameManager.thePerks.HARMLESS:
			result = "无害";
			break;
		case GameManager.thePerks.HIKER:
			result = "徒步旅行者";
			break;
		case GameManager.thePerks.IMPROVISOR:
			result = "即兴表演者";
			break;
		case GameManager.thePerks.IRON_STOMACH:
			result = "铁胃";
			break;
		case GameManager.thePerks.JUNKER:
			result = "瘾君子";
			break;
		case GameManager.thePerks.LIBRARY_REGULAR:
			result = "图书馆常客";
			break;
		case GameManager.thePerks.MANIPULATOR:
			result = "铁齿铜牙";
			break;
		case GameManager.thePerks.MORSEL_MASTER:
			result = "小吃大师";
			break;
		case GameManager.thePerks.MUSICIAN:
			result = "音乐家";
			break;
		case GameManager.thePerks.PRIDE:
			result = "骄傲";
			break;
		case GameManager.thePerks.ROUGH_SLEEPER:
			result = "露宿街头者";
			break;
		case GameManager.thePerks.SCROUNGER:
			result = "行乞者";
			break;
		case GameManager.thePerks.SHOW_OFF:
			result = "卖弄";
			break;
		case GameManager.thePerks.SMOOTH_TALKER:
			result = "花言巧语";
			break;
		case GameManager.thePerks.SOCIAL:
			result = "社交";
			break;
		case GameManager.thePerks.STREET_BARD:
			result = "街头吟游诗人";
			break;
		case GameManager.thePerks.STRONG_BACK:
			result = "虎背熊腰";
			break;
		case GameManager.thePerks.STRONG_LEGS:
			result = "健步如飞";
			break;
		case GameManager.thePerks.SURVIVALIST:
			result = "生存主义者";
			break;
		case GameManager.thePerks.TALENTED:
			result = "天赋异禀";
			break;
		case GameManager.thePerks.THRILL_SEEKER:
			result = "刺激探索者";
			break;
		case GameManager.thePerks.TOLERATED:
			result = "容忍";
			break;
		case GameManager.thePerks.WILLPOWER:
			result = "意志";
			break;
		case GameManager.thePerks.HUMILITY:
			result = "谦逊";
			break;
		case GameManager.thePerks.NEEDY:
			result = "生活困苦";
			break;
		case GameManager.thePerks.SALVAGER:
			result = "打捞员";
			break;
		case GameManager.thePerks.RUMMAGER:
			result = "搜查者";
			break;
		case GameManager.thePerks.CAUTIOUS_WORKER:
			result = "谨慎的工人";
			break;
		case GameManager.thePerks.TWO_ENDED_CANDLE:
			result = "挑灯夜读";
			break;
		case GameManager.thePerks.VERMIN_HATER:
			result = "害虫痛恨者";
			break;
		case GameManager.thePerks.BENCHED:
			result = "长椅常客";
			break;
		case GameManager.thePerks.RATIONER:
			result = "配粮员";
			break;
		case GameManager.thePerks.SUSTAINED:
			result = "持久";
			break;
		case GameManager.thePerks.AGILE:
			result = "敏捷";
			break;
		case GameManager.thePerks.SNEAKY:
			result = "鬼祟";
			break;
		case GameManager.thePerks.SILVER_TONGUE:
			result = "口才";
			break;
		case GameManager.thePerks.TENACITY:
			result = "韧性";
			break;
		case GameManager.thePerks.SHAMELESS:
			result = "无耻";
			break;
		case GameManager.thePerks.SMALL_FRY:
			result = "无足轻重";
			break;
		case GameManager.thePerks.WARMER:
			result = "多点温暖";
			break;
		case GameManager.thePerks.DISCIPLINE:
			result = "纪律";
			break;
		case GameManager.thePerks.HAGGLER:
			result = "讨价还价";
			break;
		case GameManager.thePerks.STOIC:
			result = "坚忍克己";
			break;
		case GameManager.thePerks.SCRUFFY:
			result = "肮脏";
			break;
		case GameManager.thePerks.TRASH_MASTER:
			result = "垃圾大师";
			break;
		case GameManager.thePerks.FOCUSED:
			result = "专注";
			break;
		case GameManager.thePerks.BOOKWORM:
			result = "书虫";
			break;
		case GameManager.thePerks.GRATEFUL:
			result = "感谢";
			break;
		case GameManager.thePerks.MARTYR:
			result = "烈士";
			break;
		case GameManager.thePerks.EARLY_BIRD:
			result = "早鸟";
			break;
		case GameManager.thePerks.OPPORTUNIST:
			result = "机会主义者";
			break;
		case GameManager.thePerks.POWER_WALKER:
			result = "力量步行者";
			break;
		case GameManager.thePerks.ABSTAINER:
			result = "戒断者";
			break;
		case GameManager.thePerks.NOMAD:
			result = "流浪者";
			break;
		case GameManager.thePerks.DETERMINED:
			result = "坚决";
			break;
		case GameManager.thePerks.PRECISE_PICKER:
			result = "精准垃圾夹";
			break;
		case GameManager.thePerks.HOARDER:
			result = "囤积狂";
			break;
		case GameManager.thePerks.WELL_READ:
			result = "博览群书";
			break;
		case GameManager.thePerks.INSIGHT:
			result = "洞察";
			break;
		case GameManager.thePerks.MORSEL_MISER:
			result = "小吃吝啬鬼";
			break;
		case GameManager.thePerks.EXPLOITER:
			result = "开拓者";
			break;
		case GameManager.thePerks.GOURMAND:
			result = "美食家";
			break;
		case GameManager.thePerks.PLUVIORRO:
			result = "普鲁维奥洛";
			break;
		case GameManager.thePerks.EARNER:
			result = "赚钱者";
			break;
		case GameManager.thePerks.DEPRIVED:
			result = "穷困潦倒";
			break;
		case GameManager.thePerks.PEACEFUL_SLEEPER:
			result = "浅睡者";
			break;
		case GameManager.thePerks.OUSTED:
			result = "驱逐";
			break;
		case GameManager.thePerks.HEAVY_SLEEPER:
			result = "深睡者";
			break;
		case GameManager.thePerks.PERMISSIVE_PRONE:
			result = "纵容倾向";
			break;
		case GameManager.thePerks.STEALTHY:
			result = "隐秘";
			break;
		case GameManager.thePerks.DESPERATION:
			result = "绝望";
			break;
		case GameManager.thePerks.TOTTER:
			result = "蹒跚";
			break;
		case GameManager.thePerks.SCOURER:
			result = "擦洗者";
			break;
		case GameManager.thePerks.FASTIDIOUS:
			result = "挑剔";
			break;
		case GameManager.thePerks.HYPER_FOCUS:
			result = "高度集中";
			break;
		case GameManager.thePerks.LABOURER:
			result = "劳工";
			break;
		case GameManager.thePerks.BLAGGER:
			result = "伸手党";
			break;
		// The three *_SPECIAL perks are the last named entries; any perk after them in thePerks
		// without a case returns the empty string.
		case GameManager.thePerks.MAGGIE_SPECIAL:
			result = "玛吉的提示";
			break;
		case GameManager.thePerks.JOE_SPECIAL:
			result = "乔的建议";
			break;
		case GameManager.thePerks.BILL_SPECIAL:
			result = "比尔的友谊";
			break;
		}
		// Empty when no case matched.
		return result;
	}
}

/*
 * Tracks which maladies the player currently has, persists them to PlayerPrefs and builds the
 * description text for the malady panel. The list of held maladies is shared by every method:
 * AddMalady and RemoveMalady change it and save at once, while LoadData refills it from saved
 * flags during Awake without showing popups or saving. CheckMaladies applies a day's malady
 * effects and the depression and dirty-clothes rules, reading counters from GameManager and stats
 * from Tramp. The three Increase*Addiction methods step through a fixed chain of addiction
 * maladies, and the matching recovery-time methods turn the held steps into a day count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaladyManager : MonoBehaviour
{
	/// <summary>
	/// Upper bound for the SaveData loop, which casts each integer from 0 to 35 to MaladyTypes and
	/// clears the flag of any it doesn't hold.
	/// </summary>
	private const int MaladyTypesMax = 36;
	/// <summary>
	/// Set in Awake, so it is only usable once this component has woken.
	/// </summary>
	public static MaladyManager instance;
	/// <summary>
	/// Holds each malady at most once, because AddMalady and LoadData both check for the type
	/// before adding it.
	/// </summary>
	private List<MaladyTypes> currentMaladies = new List<MaladyTypes>();
	public List<MaladyIcon> theMaladyIcons;
	public Text descriptionText;
	/// <summary>
	/// Number of CheckMaladies calls after a wash before DIRTY_CLOTHES is added; it is static and
	/// public, so changing it affects the next check.
	/// </summary>
	public static int daysWithoutWashingTilDirty = 4;
	
	// Use this for initialization
	void Awake() 
	{
		// Assigned before LoadData so the static reference is ready by the time any loaded state
		// exists.
		instance = this;
		
		LoadData();
	}
	
	public int GetMaladyCount()
	{
		return currentMaladies.Count;
	}
	
	public int GetAddictionMaladyCount()
	{
		// Counts the eleven alcohol, cigarette and drug maladies held, giving a result from 0 to
		// 11; mental and other maladies are not counted.
		int count = 0;
		
		if(HasMalady(MaladyTypes.ALC_ADDICT))
			count ++;
		
		if(HasMalady(MaladyTypes.ALC_HEADACHES))
			count ++;
		
		if(HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
			count ++;
		
		if(HasMalady(MaladyTypes.ALC_TOLERANCE))
			count ++;
		
		if(HasMalady(MaladyTypes.CIG_ADDICT))
			count ++;
		
		if(HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
			count ++;
		
		if(HasMalady(MaladyTypes.CIG_SMOKERS_LUNG))
			count ++;
		
		if(HasMalady(MaladyTypes.CIG_STRESSED))
			count ++;
		
		if(HasMalady(MaladyTypes.DRUGS_ADDICT))
			count ++;
		
		if(HasMalady(MaladyTypes.DRUGS_BROKEN))
			count ++;
		
		if(HasMalady(MaladyTypes.DRUGS_EMPTY))
			count ++;
		
		return count;
	}
	
	private void DoMaladyEffects()
	{
	
		// Costs one happiness per call while DEPRESSION is held; CheckMaladies runs this before it
		// adds or removes depression, so a change made that day only takes effect on the next
		// check.
		if(HasMalady(MaladyTypes.DEPRESSION))
		{
			Tramp.theTramp.changeHappiness(-1,false,0f);
		}
	}
	
	public void CreateMentalMaladies()
	{
		// Both start equal so the loop body runs at least once.
		MaladyTypes first = MaladyTypes.ANXIETY;
		MaladyTypes second = MaladyTypes.ANXIETY;
		
		// Rerolls both picks until they differ, so two distinct types are chosen; each roll picks
		// one of the eight mental types with equal odds, since the integer Random.Range excludes
		// its upper bound.
		while(first == second)
		{
			switch(Random.Range(0,8))
			{
			case 0:
				first = MaladyTypes.ADHD;
				break;
			case 1:
				first = MaladyTypes.ANXIETY;
				break;
			case 2:
				first = MaladyTypes.AUTISM;
				break;
			case 3:
				first = MaladyTypes.BI_POLAR;
				break;
			case 4:
				first = MaladyTypes.LEARNING_DIFFICULTIES;
				break;
			case 5:
				first = MaladyTypes.PARANOIA;
				break;
			case 6:
				first = MaladyTypes.SCHIZOPHRENIA;
				break;
			case 7:
				first = MaladyTypes.SOCIALLY_INEPT;
				break;
			}

			switch(Random.Range(0,8))
			{
			case 0:
				second = MaladyTypes.ADHD;
				break;
			case 1:
				second = MaladyTypes.ANXIETY;
				break;
			case 2:
				second = MaladyTypes.AUTISM;
				break;
			case 3:
				second = MaladyTypes.BI_POLAR;
				break;
			case 4:
				second = MaladyTypes.LEARNING_DIFFICULTIES;
				break;
			case 5:
				second = MaladyTypes.PARANOIA;
				break;
			case 6:
				second = MaladyTypes.SCHIZOPHRENIA;
				break;
			case 7:
				second = MaladyTypes.SOCIALLY_INEPT;
				break;
			}
		}
		// AddMalady skips types already held, so if one pick is already present only the other is
		// newly added and only it gets a popup.
		AddMalady(first);
		AddMalady(second);
	}
	
	public void Reset()
	{
		// Clears only the in-memory list; the PlayerPrefs flags keep their old values until
		// SaveData next runs.
		currentMaladies.Clear();
	}
	
	public void CheckMaladies()
	{
		DoMaladyEffects();
		
		// Depression is added once more than four low-happiness days have passed, e.g. at 5 but
		// not at 4.
		if(GameManager.theGameManager.lowHappinessDays > 4)
		{
			AddMalady(MaladyTypes.DEPRESSION);
		}
		
		// Counts this call as a day without washing; starting from 0, the fourth call brings it to
		// 4 and meets the default threshold.
		GameManager.theGameManager.daysSinceLastClothingWash ++;
		// Checking for DIRTY_CLOTHES keeps the hygiene change below from repeating on every later
		// day while the clothes stay dirty.
		if(GameManager.theGameManager.daysSinceLastClothingWash >= daysWithoutWashingTilDirty && !HasMalady(MaladyTypes.DIRTY_CLOTHES))
		{
			// Only hygiene above 50 is touched; the two changes are applied in order, lowering by
			// 100 and then raising by 50, so the end value depends on how changeHygiene bounds it.
			if(Tramp.theTramp.hygiene > 50f)
			{
				Tramp.theTramp.changeHygiene(-100);
				Tramp.theTramp.changeHygiene(50);
			}
			
			AddMalady(MaladyTypes.DIRTY_CLOTHES);
		}
		
		// Runs after the add above, so when both counters are high in the same call depression is
		// added and then removed again.
		if(HasMalady(MaladyTypes.DEPRESSION) && GameManager.theGameManager.daysWithHighHappiness > 3)
		{
			RemoveMalady(MaladyTypes.DEPRESSION);
		}
	}
	
	public void AddMalady(MaladyTypes type)
	{
		// Adding a held type does nothing: no icon, popup or save.
		if(!currentMaladies.Contains(type))
		{
			// The pause menu may not exist in every scene, hence the check before flagging the
			// new-malady icon.
			if(PauseMenu.instance)
				PauseMenu.instance.ShowMaladyNewIcon();
			
			// Popups are held back for the first two seconds after a level loads, so maladies
			// added during setup appear silently.
			if(Time.timeSinceLevelLoad > 2f)
				ConfigurePopup(type);
			
			currentMaladies.Add(type);
			
			// Each new malady is written to PlayerPrefs at once, not at the end of a day.
			SaveData();
		}
	}
	
	private void ConfigurePopup(MaladyTypes type)
	{
		// Maps a malady to its popup; types with no case here, such as the mental ones or
		// DRUGS_ADDICT, show none. The other arguments are passed as the same fixed values in
		// every case.
		switch(type)
		{
			case MaladyTypes.CIG_ADDICT:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ADDICTED_SMOKE,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;
	
			case MaladyTypes.ALC_ADDICT:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.ADDICTED_ALC,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;
	
			case MaladyTypes.ALC_HEADACHES:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_ALC_HEADACHES,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.ALC_LIVER_DAMAGE:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_ALC_LIVER,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.ALC_TOLERANCE:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_ALC_TOLERANCE,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.CIG_APPETITE_LOSS:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_CIG_APPETITE,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.CIG_SMOKERS_LUNG:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_CIG_SMOKERSLUNG,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.CIG_STRESSED:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_CIG_STRESS,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.DEPRESSION:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_DEPRESSION,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.DRUGS_BROKEN:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_DRUGS_BROKEN,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;

			case MaladyTypes.DRUGS_EMPTY:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_DRUGS_EMPTY,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;
			
			case MaladyTypes.INJURED:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_INJURED,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;
				
			case MaladyTypes.DIRTY_CLOTHES:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_DIRTY_CLOTHES,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;
				
			case MaladyTypes.HAGGARD:
				Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.MALADY_HAGGARD,string.Empty,null,PERK_TYPES.BEGGING,0f);
				break;			
				
			default:
				break;
		}
	}
	
	public void RemoveMalady(MaladyTypes type)
	{
		// Removing a type that isn't held does nothing and doesn't save.
		if(currentMaladies.Contains(type))
		{
			currentMaladies.Remove(type);
			
			SaveData();
		}
	}
	
	/// <summary>
	/// Clears the whole alcohol chain; each removal saves separately, so up to four saves happen
	/// here.
	/// </summary>
	public void RemoveAlcAddiction()
	{
		RemoveMalady(MaladyTypes.ALC_ADDICT);
		RemoveMalady(MaladyTypes.ALC_HEADACHES);
		RemoveMalady(MaladyTypes.ALC_TOLERANCE);
		RemoveMalady(MaladyTypes.ALC_LIVER_DAMAGE);		
	}
	
	public void RemoveCigAddiction()
	{
		RemoveMalady(MaladyTypes.CIG_ADDICT);
		RemoveMalady(MaladyTypes.CIG_APPETITE_LOSS);
		RemoveMalady(MaladyTypes.CIG_SMOKERS_LUNG);
		RemoveMalady(MaladyTypes.CIG_STRESSED);		
	}
	
	public void RemoveDrugAddiction()
	{
		RemoveMalady(MaladyTypes.DRUGS_ADDICT);
		RemoveMalady(MaladyTypes.DRUGS_BROKEN);
		RemoveMalady(MaladyTypes.DRUGS_EMPTY);		
	}
	
	public int GetAlcRecoveryTime()
	{
		// Base of 2 days plus one per extra alcohol malady held, less one with the DISCIPLINE
		// perk: e.g. headaches and tolerance with DISCIPLINE gives 2+1+1-1 = 3; the range is 1 to
		// 5.
		int days = 2;
		
		if(HasMalady(MaladyTypes.ALC_HEADACHES))
			days ++;
		
		if(HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
			days ++;
		
		if(HasMalady(MaladyTypes.ALC_TOLERANCE))
			days ++;

		if(GameManager.theGameManager.HasPerk(GameManager.thePerks.DISCIPLINE))
			days --;
			
		return days;
	}
	
	public int GetCigRecoveryTime()
	{
		// Same shape as the alcohol time: 2 days plus one each for appetite loss, smoker's lung
		// and stress, less one with DISCIPLINE, so 1 to 5.
		int days = 2;
		
		if(HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
			days ++;
		
		if(HasMalady(MaladyTypes.CIG_SMOKERS_LUNG))
			days ++;
		
		if(HasMalady(MaladyTypes.CIG_STRESSED))
			days ++;
		
		if(GameManager.theGameManager.HasPerk(GameManager.thePerks.DISCIPLINE))
			days --;
		
		return days;
	}
	
	public int GetDrugsRecoveryTime()
	{
		// Drugs start at 4 days and add one each for DRUGS_BROKEN and DRUGS_EMPTY, less one with
		// DISCIPLINE, so 3 to 6; e.g. both held without the perk gives 6.
		int days = 4;
		
		if(HasMalady(MaladyTypes.DRUGS_BROKEN))
			days ++;

		if(HasMalady(MaladyTypes.DRUGS_EMPTY))
			days ++;
		
		if(GameManager.theGameManager.HasPerk(GameManager.thePerks.DISCIPLINE))
			days --;
		
		return days;
	}
	
	public void IncreaseAlcAddiction()
	{
		// Adds one step per call in the order addict, headaches, tolerance, liver damage; once all
		// four are held further calls do nothing.
		if(!HasMalady(MaladyTypes.ALC_ADDICT))
			AddMalady(MaladyTypes.ALC_ADDICT);
		else if(!HasMalady(MaladyTypes.ALC_HEADACHES))
			AddMalady(MaladyTypes.ALC_HEADACHES);
		else if(!HasMalady(MaladyTypes.ALC_TOLERANCE))
			AddMalady(MaladyTypes.ALC_TOLERANCE);
		else if(!HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
			AddMalady(MaladyTypes.ALC_LIVER_DAMAGE);
	}
	
	public void IncreaseDrugsAddiction()
	{
		// Adds one step per call in the order addict, empty, broken; with all three held nothing
		// changes.
		if(!HasMalady(MaladyTypes.DRUGS_ADDICT))
			AddMalady(MaladyTypes.DRUGS_ADDICT);
		else if(!HasMalady(MaladyTypes.DRUGS_EMPTY))
			AddMalady(MaladyTypes.DRUGS_EMPTY);
		else if(!HasMalady(MaladyTypes.DRUGS_BROKEN))
			AddMalady(MaladyTypes.DRUGS_BROKEN);
	}
	
	public void IncreaseCigAddiction()
	{
		// Adds one step per call in the order addict, stressed, appetite loss, smoker's lung; with
		// all four held nothing changes.
		if(!HasMalady(MaladyTypes.CIG_ADDICT))
			AddMalady(MaladyTypes.CIG_ADDICT);
		else if(!HasMalady(MaladyTypes.CIG_STRESSED))
			AddMalady(MaladyTypes.CIG_STRESSED);
		else if(!HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
			AddMalady(MaladyTypes.CIG_APPETITE_LOSS);
		else if(!HasMalady(MaladyTypes.CIG_SMOKERS_LUNG))
			AddMalady(MaladyTypes.CIG_SMOKERS_LUNG);
	}
	
	public void SaveData()
	{
		// First writes 0 for every index not held so that removed maladies are cleared in storage;
		// keys are "MaladyData" followed by the enum value's name.
		for(int i=0;i<MaladyTypesMax;i++)
		{
			if(!HasMalady((MaladyTypes)i))
			{
				PlayerPrefs.SetInt("MaladyData"+((MaladyTypes)i).ToString(),0);
			}
		}
	
		// Then writes 1 for each held malady; the two loops together leave every key from the
		// first loop matching the list.
		for(int i=0;i<currentMaladies.Count;i++)
		{
			PlayerPrefs.SetInt("MaladyData"+currentMaladies[i].ToString(),1);
		}		
		
		// Flushes PlayerPrefs to disk right away rather than waiting for the application to quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads each malady's flag directly into the list, bypassing AddMalady, so loading neither
	/// shows popups nor saves; only the types listed here are restored, and a missing key counts as
	/// 0.
	/// </summary>
	public void LoadData()
	{
		// The HasMalady check keeps the list free of duplicates if LoadData runs again while the
		// list is not empty.
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ADHD.ToString(),0) == 1 && !HasMalady(MaladyTypes.ADHD))
			currentMaladies.Add(MaladyTypes.ADHD);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ALC_ADDICT.ToString(),0) == 1 && !HasMalady(MaladyTypes.ALC_ADDICT))
			currentMaladies.Add(MaladyTypes.ALC_ADDICT);		

		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ALC_HEADACHES.ToString(),0) == 1 && !HasMalady(MaladyTypes.ALC_HEADACHES))
			currentMaladies.Add(MaladyTypes.ALC_HEADACHES);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ALC_LIVER_DAMAGE.ToString(),0) == 1 && !HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
			currentMaladies.Add(MaladyTypes.ALC_LIVER_DAMAGE);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ALC_TOLERANCE.ToString(),0) == 1 && !HasMalady(MaladyTypes.ALC_TOLERANCE))
			currentMaladies.Add(MaladyTypes.ALC_TOLERANCE);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.ANXIETY.ToString(),0) == 1 && !HasMalady(MaladyTypes.ANXIETY))
			currentMaladies.Add(MaladyTypes.ANXIETY);		

		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.AUTISM.ToString(),0) == 1 && !HasMalady(MaladyTypes.AUTISM))
			currentMaladies.Add(MaladyTypes.AUTISM);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.BI_POLAR.ToString(),0) == 1 && !HasMalady(MaladyTypes.BI_POLAR))
			currentMaladies.Add(MaladyTypes.BI_POLAR);			
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.CIG_ADDICT.ToString(),0) == 1 && !HasMalady(MaladyTypes.CIG_ADDICT))
			currentMaladies.Add(MaladyTypes.CIG_ADDICT);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.CIG_APPETITE_LOSS.ToString(),0) == 1 && !HasMalady(MaladyTypes.CIG_APPETITE_LOSS))
			currentMaladies.Add(MaladyTypes.CIG_APPETITE_LOSS);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.CIG_SMOKERS_LUNG.ToString(),0) == 1 && !HasMalady(MaladyTypes.CIG_SMOKERS_LUNG))
			currentMaladies.Add(MaladyTypes.CIG_SMOKERS_LUNG);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.CIG_STRESSED.ToString(),0) == 1 && !HasMalady(MaladyTypes.CIG_STRESSED))
			currentMaladies.Add(MaladyTypes.CIG_STRESSED);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DEPRESSION.ToString(),0) == 1 && !HasMalady(MaladyTypes.DEPRESSION))
			currentMaladies.Add(MaladyTypes.DEPRESSION);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DOPAMINE_DISORDER.ToString(),0) == 1 && !HasMalady(MaladyTypes.DOPAMINE_DISORDER))
			currentMaladies.Add(MaladyTypes.DOPAMINE_DISORDER);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.KNOWN_CRIMINAL.ToString(),0) == 1 && !HasMalady(MaladyTypes.KNOWN_CRIMINAL))
			currentMaladies.Add(MaladyTypes.KNOWN_CRIMINAL);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.LEARNING_DIFFICULTIES.ToString(),0) == 1 && !HasMalady(MaladyTypes.LEARNING_DIFFICULTIES))
			currentMaladies.Add(MaladyTypes.LEARNING_DIFFICULTIES);	
		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.OLD_INJURY.ToString(),0) == 1 && !HasMalady(MaladyTypes.OLD_INJURY))
			currentMaladies.Add(MaladyTypes.OLD_INJURY);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.OUTCAST.ToString(),0) == 1 && !HasMalady(MaladyTypes.OUTCAST))
			currentMaladies.Add(MaladyTypes.OUTCAST);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.PARANOIA.ToString(),0) == 1 && !HasMalady(MaladyTypes.PARANOIA))
			currentMaladies.Add(MaladyTypes.PARANOIA);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.RECOVERING_ADDICT.ToString(),0) == 1 && !HasMalady(MaladyTypes.RECOVERING_ADDICT))
			currentMaladies.Add(MaladyTypes.RECOVERING_ADDICT);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.SCHIZOPHRENIA.ToString(),0) == 1 && !HasMalady(MaladyTypes.SCHIZOPHRENIA))
			currentMaladies.Add(MaladyTypes.SCHIZOPHRENIA);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.SKIN_AND_BONES.ToString(),0) == 1 && !HasMalady(MaladyTypes.SKIN_AND_BONES))
			currentMaladies.Add(MaladyTypes.SKIN_AND_BONES);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.SOCIALLY_INEPT.ToString(),0) == 1 && !HasMalady(MaladyTypes.SOCIALLY_INEPT))
			currentMaladies.Add(MaladyTypes.SOCIALLY_INEPT);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.TRUST_ISSUES.ToString(),0) == 1 && !HasMalady(MaladyTypes.TRUST_ISSUES))
			currentMaladies.Add(MaladyTypes.TRUST_ISSUES);		
		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.NEED_TO_FORGET.ToString(),0) == 1 && !HasMalady(MaladyTypes.NEED_TO_FORGET))
			currentMaladies.Add(MaladyTypes.NEED_TO_FORGET);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.PTSD.ToString(),0) == 1 && !HasMalady(MaladyTypes.PTSD))
			currentMaladies.Add(MaladyTypes.PTSD);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.GUARDED.ToString(),0) == 1 && !HasMalady(MaladyTypes.GUARDED))
			currentMaladies.Add(MaladyTypes.GUARDED);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DYSFUNCTIONAL_PAST.ToString(),0) == 1 && !HasMalady(MaladyTypes.DYSFUNCTIONAL_PAST))
			currentMaladies.Add(MaladyTypes.DYSFUNCTIONAL_PAST);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.INSTITUTIONALISED.ToString(),0) == 1 && !HasMalady(MaladyTypes.INSTITUTIONALISED))
			currentMaladies.Add(MaladyTypes.INSTITUTIONALISED);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.MASKING_MASTER.ToString(),0) == 1 && !HasMalady(MaladyTypes.MASKING_MASTER))
			currentMaladies.Add(MaladyTypes.MASKING_MASTER);	
		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DRUGS_ADDICT.ToString(),0) == 1 && !HasMalady(MaladyTypes.DRUGS_ADDICT))
			currentMaladies.Add(MaladyTypes.DRUGS_ADDICT);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DRUGS_BROKEN.ToString(),0) == 1 && !HasMalady(MaladyTypes.DRUGS_BROKEN))
			currentMaladies.Add(MaladyTypes.DRUGS_BROKEN);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DRUGS_EMPTY.ToString(),0) == 1 && !HasMalady(MaladyTypes.DRUGS_EMPTY))
			currentMaladies.Add(MaladyTypes.DRUGS_EMPTY);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.DIRTY_CLOTHES.ToString(),0) == 1 && !HasMalady(MaladyTypes.DIRTY_CLOTHES))
			currentMaladies.Add(MaladyTypes.DIRTY_CLOTHES);		
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.INJURED.ToString(),0) == 1 && !HasMalady(MaladyTypes.INJURED))
			currentMaladies.Add(MaladyTypes.INJURED);	
		
		if(PlayerPrefs.GetInt("MaladyData"+MaladyTypes.HAGGARD.ToString(),0) == 1 && !HasMalady(MaladyTypes.HAGGARD))
			currentMaladies.Add(MaladyTypes.HAGGARD);		
	}
	
	public bool HasMalady(MaladyTypes type)
	{
		// Linear search of the held list; the list is small, so this is used freely throughout the
		// class.
		return currentMaladies.Contains(type);
	}
	
	public void ResetText()
	{
		// Shows one message when any malady is held and another when none are, giving the panel
		// its default text between hovers.
		if(currentMaladies.Count > 0)
			descriptionText.text = "移到疾病上可查看详情";
		else
			descriptionText.text = "未染上疾病";
	}
	
	public string GetText(MaladyTypes theType)
	{
		string description = string.Empty;
		
		// Returns a fixed display string for each type with a case; any other type falls through
		// and the method returns an empty string.
		switch(theType)
		{
			case MaladyTypes.ADHD:
				description = "多动症：脑力流失会更为严重，学习时间会更长";			
				break;
			
			case MaladyTypes.ALC_ADDICT:
				description = "酒瘾：不喝酒时每天都会损失幸福值";			
				break;			

			case MaladyTypes.ALC_HEADACHES:
				description = "头痛：不喝酒时幸福值损失得更多";			
				break;

			case MaladyTypes.ALC_LIVER_DAMAGE:
				description = "肝损伤：每次喝酒都会损失饥饿值。行走速度减慢";			
				break;

			case MaladyTypes.ALC_TOLERANCE:
				description = "酒精耐受：醉酒效果持续时间减少。酒精回复的幸福值减少";			
				break;

			case MaladyTypes.ANXIETY:
				description = "焦虑症：乞讨不成功时获得负面效果，与警察的交互更为困难";			
				break;

			case MaladyTypes.AUTISM:
				description = "自闭症：工作时会遇到感官超负荷事件，降低工作的成功率。";			
				break;

			case MaladyTypes.BI_POLAR:
				description = "双向情感障碍：每天都会变得狂躁或抑郁";			
				break;

			case MaladyTypes.CIG_ADDICT:
				description = "烟瘾：不抽烟时每天都会损失幸福值";			
				break;

			case MaladyTypes.CIG_APPETITE_LOSS:
				description = "食欲丧失：减慢饥饿值衰减。疾病会加重";			
				break;

			case MaladyTypes.CIG_SMOKERS_LUNG:
				description = "烟枪肺：抽烟时可能会生病";			
				break;

			case MaladyTypes.CIG_STRESSED:
				description = "烟枪压力：减少幸福值增长";			
				break;

			case MaladyTypes.DEPRESSION:
				description = "沮丧：幸福值低于40时无法工作或学习。每天损失幸福值";			
				break;

			case MaladyTypes.DOPAMINE_DISORDER:
				description = "多巴胺失调：上瘾事物可回复更多幸福值。加快幸福值衰减";			
				break;

			case MaladyTypes.KNOWN_CRIMINAL:
				description = "已知犯罪：被逮捕时犯罪水平增长加快";			
				break;

			case MaladyTypes.LEARNING_DIFFICULTIES:
				description = "学习困难症：知识水平获得大幅减少";			
				break;

			case MaladyTypes.OLD_INJURY:
				description = "受伤：大幅减少行走速度";			
				break;

			case MaladyTypes.OUTCAST:
				description = "驱逐：街头名声&犯罪水平增加得更快";			
				break;

			case MaladyTypes.PARANOIA:
				description = "妄想症：待在收容所时会损失幸福值";			
				break;

			case MaladyTypes.RECOVERING_ADDICT:
				description = "成瘾反弹：容易成瘾";			
				break;

			case MaladyTypes.SCHIZOPHRENIA:
				description = "精神分裂症：可能会产生妄想";			
				break;

			case MaladyTypes.SKIN_AND_BONES:
				description = "皮包骨：取暖效果变差";			
				break;

			case MaladyTypes.SOCIALLY_INEPT:
				description = "社交焦虑症：乞讨成功几率大幅减少";			
				break;

			case MaladyTypes.TRUST_ISSUES:
				description = "信任危机：慈善事件效果降低";			
				break;

			case MaladyTypes.DYSFUNCTIONAL_PAST:
				description = "功能失调恢复：其他流浪人员的友善度可能会增加";			
				break;

			case MaladyTypes.GUARDED:
				description = "监视：人们很友善时也得不到幸福值";			
				break;

			case MaladyTypes.NEED_TO_FORGET:
				description = "需要忘却：饮酒可增加幸福值。负面夜间事件会更严重";			
				break;

			case MaladyTypes.PTSD:
				description = "创伤后应激障碍：可能会产生夜惊症&闪回症";			
				break;

			case MaladyTypes.INSTITUTIONALISED:
				description = "制度化：找工作成功几率下降";			
				break;
			
			case MaladyTypes.MASKING_MASTER:
				description = "掩饰大师：醉酒后也可以进入建筑物";			
				break;

			case MaladyTypes.DRUGS_ADDICT:
				description = "享乐成瘾：一天不享乐就会损失大量幸福值";			
				break;

			case MaladyTypes.DRUGS_BROKEN:
				description = "破碎：所有幸福值衰减加倍";			
				break;

			case MaladyTypes.DRUGS_EMPTY:
				description = "空虚：所有幸福值增长减半";			
				break;

			case MaladyTypes.DIRTY_CLOTHES:
				description = "脏衣服：衣服又破又脏。清洁值上限为50";			
				break;

			case MaladyTypes.INJURED:
				description = "受伤：你受伤了。行走速度减慢";			
				break;
				
			case MaladyTypes.HAGGARD:
				description = "憔悴：缺乏食物使你变得憔悴。行走会减少大量饥饿值，不过会增加乞讨成功率";			
				break;
		}
		
		return description;
	}
	
	public void SetText(MaladyTypes theType)
	{
		// Writes the description straight into the panel's Text field; a type with no case in
		// GetText blanks the text.
		descriptionText.text = GetText(theType);
	}
}

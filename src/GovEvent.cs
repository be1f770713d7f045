/*
 * Picks random city events, tracks a level from 1 to MAX_LEVEL for each event type, and stores
 * those levels in PlayerPrefs through one scene-persistent instance. CreateEvent asks SelectEvent
 * for a type, raises or creates that type's level, shows the matching popup, flags the pause
 * menu's city icon and then saves. SelectEvent avoids the last two picked types and any type
 * already at MAX_LEVEL, as long as some type still qualifies. Awake loads saved levels once, and
 * Reset clears both the list and the saved keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GovEvent : MonoBehaviour {

	public static GovEvent instance;



	//Anti-homeless benches, inflation, policefunding, waste disposal, welfare cuts
	public enum TYPE{POLICE_FUNDING, WELFARE_CUTS, ANTI_SLEEP_BENCHES, WASTE_DISPOSAL, INFLATION, TABLOID_SLUR, PEST_INFEST};

	public class CityEventLevel
	{
		public TYPE theType;
		public int level = 1;
	}

	/// <summary>
	/// Cap on an event's level; CreateEvent stops raising a type here, and SelectEvent rerolls away
	/// from capped types.
	/// </summary>
	const int MAX_LEVEL = 3;

	/// <summary>
	/// Holds at most one entry per type, because CreateEvent updates the first match instead of
	/// adding another entry; a type with no entry counts as level 0.
	/// </summary>
	List<CityEventLevel> currentEventLevels = new List<CityEventLevel>();

	/// <summary>
	/// Rolling record of the latest picks, trimmed to two entries in SelectEvent; it lives only in
	/// memory and is not saved.
	/// </summary>
	List<TYPE> previousEventTypes = new List<TYPE>();

	/// <summary>
	/// The first instance survives scene loads and loads saved levels; any later copy destroys its
	/// own GameObject, so levels are never loaded twice into the list.
	/// </summary>
	void Awake () 
	{
		if(instance)
		{
			Destroy (gameObject);
		}else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			LoadData();
		}
	}

	public void CreateEvent ()
	{
		TYPE eventType = SelectEvent();

		//If we already have one created..
		bool foundAndUpdated = false;

		//Loop through current events & chekc for this type.
		for (int i = 0; i < currentEventLevels.Count; i++) 
		{

			// A match counts as found even at the cap, so a capped type stays at 3 and gets no
			// duplicate entry; for example, level 2 becomes 3, and 3 stays 3.
			if(currentEventLevels[i].theType == eventType)
			{
				//Only if we're not already max level...
				//Up the level by one...ab
				if(currentEventLevels[i].level < MAX_LEVEL)
					currentEventLevels[i].level ++;

				foundAndUpdated = true;
				break;
			}

		}

		//If we didn't find it, we create it...
		if(!foundAndUpdated)
		{
			CityEventLevel newLevel = new CityEventLevel();
			newLevel.theType = eventType;
			newLevel.level = 1;

			currentEventLevels.Add(newLevel);

		}

		// Runs whenever this type is picked, including when its level was already capped.
		if(eventType == TYPE.ANTI_SLEEP_BENCHES)
		{
			GameManager.theGameManager.SetBenchesAntiHomeless();
		}

		switch (eventType)
		{
		case TYPE.ANTI_SLEEP_BENCHES:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_ANTI_HOMELESS_BENCHES, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.INFLATION:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_INFLATION, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.POLICE_FUNDING:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_POLICE, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.WASTE_DISPOSAL:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_WASTE_DISPOSAL, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.WELFARE_CUTS:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_WELFARE, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.TABLOID_SLUR:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_TABLOID, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		case TYPE.PEST_INFEST:
			Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CITY_EVENT_PEST, string.Empty, null, PERK_TYPES.BEGGING, 0f);
			break;
		}
	
		PauseMenu.instance.ShowCityNewIcon();

		// Saving after every event keeps PlayerPrefs in step with the list that LoadData rebuilds
		// on the next launch.
		SaveData();
	}

	TYPE SelectEvent ()
	{
		TYPE selectedType = TYPE.INFLATION;

		//we select a random event...
		int roll = UnityEngine.Random.Range(0,7);

		switch (roll)
		{
		case 0:
			selectedType =  TYPE.POLICE_FUNDING;
			break;
		case 1:
			selectedType =  TYPE.WELFARE_CUTS;
			break;
		case 2:
			selectedType =  TYPE.ANTI_SLEEP_BENCHES;
			break;
		case 3:
			selectedType =  TYPE.WASTE_DISPOSAL;
			break;
		case 4:
			selectedType =  TYPE.TABLOID_SLUR;
			break;
		case 5:
			selectedType =  TYPE.PEST_INFEST;
			break;
		default:
			selectedType =  TYPE.INFLATION;
			break;
		}

		// With no recent picks and no active levels nothing can be excluded, so the else branch
		// keeps a single uniform roll.
		if(previousEventTypes.Count>0 || currentEventLevels.Count>0)
		{
			int findMatchCount = 0;

			// While any type qualifies, rerolls until the type is neither one of the recent picks nor already at MAX_LEVEL.
			while(AnyTypeSelectable() && (previousEventTypes.Contains(selectedType) || GetEventLevel(selectedType) >= MAX_LEVEL))
			{
				findMatchCount++;

				roll = UnityEngine.Random.Range(0,7);
				
				switch (roll)
				{
				case 0:
					selectedType =  TYPE.POLICE_FUNDING;
					break;
				case 1:
					selectedType =  TYPE.WELFARE_CUTS;
					break;
				case 2:
					selectedType =  TYPE.ANTI_SLEEP_BENCHES;
					break;
				case 3:
					selectedType =  TYPE.WASTE_DISPOSAL;
					break;
				case 4:
					selectedType =  TYPE.TABLOID_SLUR;
					break;
				case 5:
					selectedType =  TYPE.PEST_INFEST;
					break;
				default:
					selectedType =  TYPE.INFLATION;
					break;
				}
			}
		}else
		{
			roll = UnityEngine.Random.Range(0,7);
			
			switch (roll)
			{
			case 0:
				selectedType =  TYPE.POLICE_FUNDING;
				break;
			case 1:
				selectedType =  TYPE.WELFARE_CUTS;
				break;
			case 2:
				selectedType =  TYPE.ANTI_SLEEP_BENCHES;
				break;
			case 3:
				selectedType =  TYPE.WASTE_DISPOSAL;
				break;
			case 4:
				selectedType =  TYPE.TABLOID_SLUR;
				break;
			case 5:
				selectedType =  TYPE.PEST_INFEST;
				break;
			default:
				selectedType =  TYPE.INFLATION;
				break;
			}
		}

		//Handle keeping the previous types list.
		if(previousEventTypes.Count>1)
		{
			//Need to get rid of the old one...
			previousEventTypes.RemoveAt(0);
		}

		//Add this new previous type...
		previousEventTypes.Add(selectedType);

		// By this point the recent list holds the two latest picks, for example [POLICE_FUNDING,
		// INFLATION] plus a new PEST_INFEST becomes [INFLATION, PEST_INFEST].
		return selectedType;
	}

	/// <summary>
	/// Returns true if any of the seven types is both outside the recent picks and below MAX_LEVEL;
	/// without this guard the reroll loop would never end once every type is recent or capped.
	/// </summary>
	bool AnyTypeSelectable ()
	{
		foreach (TYPE t in Enum.GetValues(typeof(TYPE)))
		{
			if(!previousEventTypes.Contains(t) && GetEventLevel(t) < MAX_LEVEL)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Linear search; 0 means the type has never been created, which matches the PlayerPrefs
	/// default used when loading.
	/// </summary>
	public int GetEventLevel (TYPE theType)
	{
		for (int i = 0; i < currentEventLevels.Count; i++) 
		{
			if(currentEventLevels[i].theType == theType)
			{
				return currentEventLevels[i].level;
			}
			
		}

		return 0;

	}

	/// <summary>
	/// Recent picks are kept, so they still steer the next selection after a reset.
	/// </summary>
	public void Reset ()
	{
		currentEventLevels.Clear();

		SetAllToZero();
	}

	void SetAllToZero ()
	{
		PlayerPrefs.SetInt("CITY_ANTISLEEPBENCHES",0);
		PlayerPrefs.SetInt("CITY_INFLATION",0);
		PlayerPrefs.SetInt("CITY_POLICE_FUNDING",0);
		PlayerPrefs.SetInt("CITY_WASTE_DISPOSAL",0);
		PlayerPrefs.SetInt("CITY_WELFARE_CUTS",0);
		PlayerPrefs.SetInt("CITY_PEST",0);
		PlayerPrefs.SetInt("CITY_TABLOID",0);

	}

	/// <summary>
	/// Writes only types present in the list, so a type without an entry keeps whatever its key
	/// already holds; SetAllToZero is what clears those keys.
	/// </summary>
	public void SaveData()
	{
		for (int i = 0; i < currentEventLevels.Count; i++) 
		{
			if(currentEventLevels[i].theType == TYPE.ANTI_SLEEP_BENCHES)
			{
				PlayerPrefs.SetInt("CITY_ANTISLEEPBENCHES",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.INFLATION)
			{
				PlayerPrefs.SetInt("CITY_INFLATION",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.POLICE_FUNDING)
			{
				PlayerPrefs.SetInt("CITY_POLICE_FUNDING",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.WASTE_DISPOSAL)
			{
				PlayerPrefs.SetInt("CITY_WASTE_DISPOSAL",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.WELFARE_CUTS)
			{
				PlayerPrefs.SetInt("CITY_WELFARE_CUTS",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.PEST_INFEST)
			{
				PlayerPrefs.SetInt("CITY_PEST",currentEventLevels[i].level);
			}

			if(currentEventLevels[i].theType == TYPE.TABLOID_SLUR)
			{
				PlayerPrefs.SetInt("CITY_TABLOID",currentEventLevels[i].level);
			}
		}
	}

	/// <summary>
	/// Appends to the list without clearing it, which relies on Awake calling it just once; each
	/// type is added only when its stored level is above 0, so a missing or zeroed key leaves that
	/// type inactive.
	/// </summary>
	public void LoadData()
	{
		//ANTI SLEEP BENCHES
		CityEventLevel newLevel = new CityEventLevel();
		newLevel.theType = TYPE.ANTI_SLEEP_BENCHES;

		int level = PlayerPrefs.GetInt("CITY_ANTISLEEPBENCHES",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}

		//INFLATION
		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.INFLATION;
		
		 level = PlayerPrefs.GetInt("CITY_INFLATION",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}

		//TABLOID
		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.TABLOID_SLUR;
		
		level = PlayerPrefs.GetInt("CITY_TABLOID",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}
		//PEST

		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.PEST_INFEST;
		
		level = PlayerPrefs.GetInt("CITY_PEST",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}

		//POLICE
		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.POLICE_FUNDING;
		
		level = PlayerPrefs.GetInt("CITY_POLICE_FUNDING",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}

		//WASTE
		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.WASTE_DISPOSAL;
		
		level = PlayerPrefs.GetInt("CITY_WASTE_DISPOSAL",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}

		//WELFARE
		newLevel = new CityEventLevel();
		newLevel.theType = TYPE.WELFARE_CUTS;
		
		level = PlayerPrefs.GetInt("CITY_WELFARE_CUTS",0);

		if(level > 0)
		{
			newLevel.level = level;
			currentEventLevels.Add(newLevel);
		}
	}
}

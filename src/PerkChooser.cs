/*
 * Builds a three-option perk offer for one perk category and awards whichever option the player
 * clicks. CreateChoice checks the category cap on PerkManager, fills a candidate list, drops perks
 * GameManager reports as owned, then picks distinct perks into perkChoice1 to perkChoice3 and
 * loads their icons and names. It returns false when no valid offer can be made. On success it
 * starts two coroutines: one fades the options in and punches their icons, the other enables input
 * after a delay and fires the glow pulse. The Choice and hover handlers read the stored picks, so
 * they only make sense after CreateChoice has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PerkChooser : MonoBehaviour
{
    public Image pulseGlowImage;
	/// <summary>
	/// Set in Awake so other code can reach the chooser; a second chooser awakening later would
	/// replace this reference.
	/// </summary>
	public static PerkChooser instance;

	/// <summary>
	/// Indexed 0 to 2 in step with perkChoice1 to perkChoice3; perkChoiceIcons and perkChoiceTexts
	/// use the same order.
	/// </summary>
	public GameObject[] thePerkChoiceParents;
	public Image[] perkChoiceIcons;
	public Text[] perkChoiceTexts;

	/// <summary>
	/// The three offered perks. ALC_ADDICT is used as an "unfilled" marker and no candidate list
	/// here contains it, so a slot still holding it after selection has no perk.
	/// </summary>
	private GameManager.thePerks perkChoice1;
	private GameManager.thePerks perkChoice2;
	private GameManager.thePerks perkChoice3;

	public Text descriptionText;
	public CanvasGroup theCanvasGroup;
	public Text categoryText;

	public CanvasGroup perk1CanvasGroup;
	public CanvasGroup perk2CanvasGroup;
	public CanvasGroup perk3CanvasGroup;

	public void Awake()
	{
		instance = this;
	}

    /// <summary>
    /// Returns true only when an offer was built and shown. It returns false when the category
    /// already has 10 picks, no candidates remain, or slot 1 or 2 is still unfilled.
    /// </summary>
    public bool CreateChoice(PERK_TYPES perkType)
	{
		// Input stays off until SetInteractableTimer turns it back on; on a false return it is
		// left off.
		theCanvasGroup.interactable = false;
		theCanvasGroup.blocksRaycasts = false;

		// Each category caps at 10 picks; at the cap the call ends before any label or slot is
		// touched.
		switch (perkType)
		{
			case PERK_TYPES.BEGGING:
				if (PerkManager.instance.beggingPerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.BUSKING:
				if (PerkManager.instance.buskingPerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.CRIME:
				if (PerkManager.instance.crimePerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.SCAVENGING:
				if (PerkManager.instance.scavengingPerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.STREET:
				if (PerkManager.instance.streetPerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.SURVIVAL:
				if (PerkManager.instance.survivalPerkTotal >= 10)
				{
					return false;
				}
			break;
			case PERK_TYPES.WORKSTUDY:
				if (PerkManager.instance.workStudyPerkTotal >= 10)
				{
					return false;
				}
			break;
		}

		// Candidates are the category's base perks plus, in most categories, an extra tier that
		// opens once the category total reaches 2.
		List<GameManager.thePerks> availablePerks = new List<GameManager.thePerks>();
		
		switch (perkType)
		{
			case PERK_TYPES.BEGGING:
				availablePerks.Add(GameManager.thePerks.BEGGAR);
				availablePerks.Add(GameManager.thePerks.BEGUILER);
				availablePerks.Add(GameManager.thePerks.CHARISMA);
				availablePerks.Add(GameManager.thePerks.SMOOTH_TALKER);
				availablePerks.Add(GameManager.thePerks.HEART_OF_STONE);
				availablePerks.Add(GameManager.thePerks.EMOTIONAL_WALL);
				availablePerks.Add(GameManager.thePerks.SIZE_UP);		
				availablePerks.Add(GameManager.thePerks.MANIPULATOR);
				availablePerks.Add(GameManager.thePerks.HUMILITY);
				availablePerks.Add(GameManager.thePerks.NEEDY);
				availablePerks.Add(GameManager.thePerks.SILVER_TONGUE);
				availablePerks.Add(GameManager.thePerks.TENACITY);
				availablePerks.Add(GameManager.thePerks.MARTYR);
				availablePerks.Add(GameManager.thePerks.PLUVIORRO);
				availablePerks.Add(GameManager.thePerks.EARNER);
				availablePerks.Add(GameManager.thePerks.DEPRIVED);
				
				// The extra tier opens from the third pick: with beggingPerkTotal at 2, the label
				// below reads 3/10 and GRATEFUL, CHARM and M_BEGGAR join the pool.
				if (PerkManager.instance.beggingPerkTotal >= 2)
				{
					availablePerks.Add(GameManager.thePerks.GRATEFUL);
					availablePerks.Add(GameManager.thePerks.CHARM);
					availablePerks.Add(GameManager.thePerks.M_BEGGAR);
				}
				
				// The label shows the number of the pick being offered, one past the current
				// total; a total of 0 shows 1/10.
				categoryText.text = "乞讨 -" + (PerkManager.instance.beggingPerkTotal + 1) + "/10";
			break;
			case PERK_TYPES.CRIME:
						
				availablePerks.Add(GameManager.thePerks.THIEF);	
				availablePerks.Add(GameManager.thePerks.VAGRANT);
				availablePerks.Add(GameManager.thePerks.SLIPPERY);
				availablePerks.Add(GameManager.thePerks.LOOKOUT);
				availablePerks.Add(GameManager.thePerks.CONCEALMENT);
				availablePerks.Add(GameManager.thePerks.HARMLESS);
				availablePerks.Add(GameManager.thePerks.DRIFTER);
				availablePerks.Add(GameManager.thePerks.THRILL_SEEKER);
				availablePerks.Add(GameManager.thePerks.SNEAKY);
				availablePerks.Add(GameManager.thePerks.AGILE);
				availablePerks.Add(GameManager.thePerks.SHAMELESS);
				availablePerks.Add(GameManager.thePerks.SMALL_FRY);
				availablePerks.Add(GameManager.thePerks.EARLY_BIRD);
				availablePerks.Add(GameManager.thePerks.OPPORTUNIST);
				availablePerks.Add(GameManager.thePerks.PERMISSIVE_PRONE);
				availablePerks.Add(GameManager.thePerks.STEALTHY);
				availablePerks.Add(GameManager.thePerks.DESPERATION);
				
				if (PerkManager.instance.crimePerkTotal >= 2)
				{
					availablePerks.Add(GameManager.thePerks.TOLERATED);
					availablePerks.Add(GameManager.thePerks.PRACTICALLY_INVISIBLE);
				}
				
				categoryText.text = "犯罪 -" + (PerkManager.instance.crimePerkTotal + 1) + "/10";
			break;
			case PERK_TYPES.SURVIVAL:
		
				availablePerks.Add(GameManager.thePerks.EXPLORER);	
				availablePerks.Add(GameManager.thePerks.TRAVELLER);
				availablePerks.Add(GameManager.thePerks.HEALTHY);
				availablePerks.Add(GameManager.thePerks.IRON_STOMACH);
				availablePerks.Add(GameManager.thePerks.HIKER);
				availablePerks.Add(GameManager.thePerks.STRONG_LEGS);
				availablePerks.Add(GameManager.thePerks.CONSERVER);
				availablePerks.Add(GameManager.thePerks.SURVIVALIST);
				availablePerks.Add(GameManager.thePerks.SUSTAINED);
				availablePerks.Add(GameManager.thePerks.WARMER);
				availablePerks.Add(GameManager.thePerks.DISCIPLINE);
				availablePerks.Add(GameManager.thePerks.POWER_WALKER);
				availablePerks.Add(GameManager.thePerks.ABSTAINER);
				availablePerks.Add(GameManager.thePerks.GOURMAND);
				availablePerks.Add(GameManager.thePerks.EXPLOITER);
				
				if (PerkManager.instance.survivalPerkTotal >= 2)
				{
					availablePerks.Add(GameManager.thePerks.MORSEL_MISER);
					availablePerks.Add(GameManager.thePerks.RATIONER);
					availablePerks.Add(GameManager.thePerks.SURVIVOR);
					availablePerks.Add(GameManager.thePerks.WILLPOWER);
				}

				categoryText.text = "生存 -" + (PerkManager.instance.survivalPerkTotal + 1) + "/10";
			break;
			// STREET, like BUSKING, has no unlock tier, so every candidate is open from the first
			// pick.
			case PERK_TYPES.STREET:
		
				availablePerks.Add(GameManager.thePerks.STREETSAVVY);	
				availablePerks.Add(GameManager.thePerks.SHELTERED);
				availablePerks.Add(GameManager.thePerks.SHELTER_REG);
				availablePerks.Add(GameManager.thePerks.CONNECTED);				
				availablePerks.Add(GameManager.thePerks.BENCH_WARMER);
				availablePerks.Add(GameManager.thePerks.ALERT);
                availablePerks.Add(GameManager.thePerks.SOCIAL);
				availablePerks.Add(GameManager.thePerks.ROUGH_SLEEPER);
				availablePerks.Add(GameManager.thePerks.CITY_PHOBE);
				availablePerks.Add(GameManager.thePerks.PRIDE);
				availablePerks.Add(GameManager.thePerks.VERMIN_HATER);
				availablePerks.Add(GameManager.thePerks.BENCHED);
				availablePerks.Add(GameManager.thePerks.HAGGLER);
                availablePerks.Add(GameManager.thePerks.STOIC);
                availablePerks.Add(GameManager.thePerks.NOMAD);
                availablePerks.Add(GameManager.thePerks.DETERMINED);
                availablePerks.Add(GameManager.thePerks.PEACEFUL_SLEEPER);
                availablePerks.Add(GameManager.thePerks.HEAVY_SLEEPER);
                availablePerks.Add(GameManager.thePerks.OUSTED);
				
				categoryText.text = "街头 -" + (PerkManager.instance.streetPerkTotal + 1) + "/10";
			break;
			case PERK_TYPES.SCAVENGING:
		
				availablePerks.Add(GameManager.thePerks.STRONG_STOMACH);	
				availablePerks.Add(GameManager.thePerks.FORAGER);
				availablePerks.Add(GameManager.thePerks.COLLECTOR);
				availablePerks.Add(GameManager.thePerks.DUMPSTER_DIVER);
				availablePerks.Add(GameManager.thePerks.STRONG_BACK);
				availablePerks.Add(GameManager.thePerks.JUNKER);
				availablePerks.Add(GameManager.thePerks.SCROUNGER);
				availablePerks.Add(GameManager.thePerks.MORSEL_MASTER);
				availablePerks.Add(GameManager.thePerks.RUMMAGER);
				availablePerks.Add(GameManager.thePerks.SALVAGER);
				availablePerks.Add(GameManager.thePerks.SCRUFFY);
				availablePerks.Add(GameManager.thePerks.PRECISE_PICKER);
				availablePerks.Add(GameManager.thePerks.HOARDER);
				availablePerks.Add(GameManager.thePerks.TOTTER);
				
				availablePerks.Add(GameManager.thePerks.SCOURER);
				availablePerks.Add(GameManager.thePerks.FASTIDIOUS);
			
				if (PerkManager.instance.scavengingPerkTotal >= 2)
				{
					availablePerks.Add(GameManager.thePerks.TRASH_MASTER);
					availablePerks.Add(GameManager.thePerks.RECYCLER);
					availablePerks.Add(GameManager.thePerks.GATHERER);
				}
				
				categoryText.text = "拾荒 -" + (PerkManager.instance.scavengingPerkTotal + 1) + "/10";
			break;
			case PERK_TYPES.WORKSTUDY:
				
				availablePerks.Add(GameManager.thePerks.WORKETHICS);
				availablePerks.Add(GameManager.thePerks.EMPLOYEE);
				availablePerks.Add(GameManager.thePerks.EXPERIENCED);
				availablePerks.Add(GameManager.thePerks.PRO);
				availablePerks.Add(GameManager.thePerks.HARD_WORKER);
				availablePerks.Add(GameManager.thePerks.STUDENT);
				availablePerks.Add(GameManager.thePerks.LIBRARY_REGULAR);
				availablePerks.Add(GameManager.thePerks.GOOD_MEMORY);
				availablePerks.Add(GameManager.thePerks.CAUTIOUS_WORKER);
				availablePerks.Add(GameManager.thePerks.TWO_ENDED_CANDLE);
				availablePerks.Add(GameManager.thePerks.BOOKWORM);
				availablePerks.Add(GameManager.thePerks.WELL_READ);
				availablePerks.Add(GameManager.thePerks.INSIGHT);
				availablePerks.Add(GameManager.thePerks.HYPER_FOCUS);

				if (PerkManager.instance.workStudyPerkTotal >= 2)
				{
					availablePerks.Add(GameManager.thePerks.LABOURER);
					availablePerks.Add(GameManager.thePerks.BLAGGER);
					availablePerks.Add(GameManager.thePerks.AMBITION);
					availablePerks.Add(GameManager.thePerks.CONFIDENCE);
					availablePerks.Add(GameManager.thePerks.FOCUSED);
				}

				categoryText.text = "工作 & 学习 -" + (PerkManager.instance.workStudyPerkTotal + 1) + "/10";
			break;
			case PERK_TYPES.BUSKING:
		
				availablePerks.Add(GameManager.thePerks.AMATEUR);	
				availablePerks.Add(GameManager.thePerks.PERFORMER);
				availablePerks.Add(GameManager.thePerks.CROWD_PLEASER);
				availablePerks.Add(GameManager.thePerks.STREET_BARD);
				availablePerks.Add(GameManager.thePerks.TALENTED);
				availablePerks.Add(GameManager.thePerks.ARTIST);
				availablePerks.Add(GameManager.thePerks.ENCORED);
                availablePerks.Add(GameManager.thePerks.SHOW_OFF);
                availablePerks.Add(GameManager.thePerks.MUSICIAN);
                availablePerks.Add(GameManager.thePerks.IMPROVISOR);

				categoryText.text = "街头卖艺 -" + (PerkManager.instance.buskingPerkTotal + 1) + "/10";
			break;
		}

		// Drops perks the player already owns so they are not offered again. Each pass removes the
		// first owned perk it finds, and possibly one more, then breaks before any foreach resumes
		// over the changed list, which would throw. The six passes bound how many perks are
		// removed.
		for (int j = 0; j < 6; j++)
		{
			foreach (GameManager.thePerks perk in availablePerks)
			{
				if (GameManager.theGameManager.HasPerk(perk) && availablePerks.Contains(perk))
				{
					availablePerks.Remove(perk);

					foreach (GameManager.thePerks perk2 in availablePerks)
					{
						if (GameManager.theGameManager.HasPerk(perk2) && availablePerks.Contains(perk2))
						{
							availablePerks.Remove(perk);

							foreach (GameManager.thePerks perk3 in availablePerks)
							{
								if (GameManager.theGameManager.HasPerk(perk3) && availablePerks.Contains(perk3))
								{
									availablePerks.Remove(perk3);
									break;
								}

							}

							break;
						}
					}

					break;
				}
			}
		}

		// All slots start on the marker so the draw loop below treats them as unfilled.
		perkChoice1 = GameManager.thePerks.ALC_ADDICT;
		perkChoice2 = GameManager.thePerks.ALC_ADDICT;
		perkChoice3 = GameManager.thePerks.ALC_ADDICT;

		if (availablePerks.Count == 0)
		{
			return false;
		}

		// Caps the draw loop at 10001 passes. With fewer than three distinct candidates the slots
		// can never all differ, and the loop would otherwise never end.
		int loopProtectionCount = 0;

		// The first street pick offers STREETSAVVY in slot 1, which is kept unless it collides
		// with another slot.
		if (perkType == PERK_TYPES.STREET && PerkManager.instance.streetPerkTotal < 1)
		{
			perkChoice1 = GameManager.thePerks.STREETSAVVY;
		}

		// Each pass redraws only the slots in a collision, and the checks run in order on values
		// already changed this pass. From an all-marker start, slot 1 is drawn, then slot 2 is
		// drawn because it still equals slot 3. Slot 3 is left on the marker because it no longer
		// matches either slot; the scans below fill such a slot. From (A, B, A), only slot 1 is
		// redrawn.
		while (perkChoice1 == perkChoice2 || perkChoice2 == perkChoice3 || perkChoice1 == perkChoice3 || perkChoice1 == GameManager.thePerks.ALC_ADDICT || perkChoice2 == GameManager.thePerks.ALC_ADDICT || perkChoice3 == GameManager.thePerks.ALC_ADDICT)
		{
			if (perkChoice1 == perkChoice2 || perkChoice1 == perkChoice3)
			{
				perkChoice1 = availablePerks[Random.Range(0, availablePerks.Count)];
			}

			if (perkChoice1 == perkChoice2 || perkChoice2 == perkChoice3)
			{
				perkChoice2 = availablePerks[Random.Range(0, availablePerks.Count)];
			}

			if (perkChoice2 == perkChoice3 || perkChoice1 == perkChoice3)
			{
				perkChoice3 = availablePerks[Random.Range(0, availablePerks.Count)];
			}

			loopProtectionCount++;

			if (loopProtectionCount > 10000)
			{
				break;
			}
		}

		// Applies the STREETSAVVY rule again after the draw, placing it in slot 1 unless slot 1 or
		// 2 already holds it.
		if (perkType == PERK_TYPES.STREET && PerkManager.instance.streetPerkTotal < 1 && perkChoice1 != GameManager.thePerks.STREETSAVVY && perkChoice2 != GameManager.thePerks.STREETSAVVY)
		{
			perkChoice1 = GameManager.thePerks.STREETSAVVY;
		}

		// Fallback when this slot is still on the marker and more than two candidates exist. It
		// walks the list from index 0 and stops at the first entry that differs from the other two
		// slots, trying entries up to the second-to-last only.
		if (perkChoice1 == GameManager.thePerks.ALC_ADDICT && availablePerks.Count > 2)
		{
			int i = 0;
			while (perkChoice1 == GameManager.thePerks.ALC_ADDICT || perkChoice1 == perkChoice2 || perkChoice1 == perkChoice3)
			{
				if (i >= availablePerks.Count - 1)
				{
					break;
				}
				perkChoice1 = availablePerks[i];
				i++;
			}
		}

		// Same scan for slot 2.
		if (perkChoice2 == GameManager.thePerks.ALC_ADDICT && availablePerks.Count > 2)
		{
			int i = 0;
			while (perkChoice2 == GameManager.thePerks.ALC_ADDICT || perkChoice1 == perkChoice2 || perkChoice2 == perkChoice3)
			{
				if (i >= availablePerks.Count - 1)
				{
					break;
				}
				perkChoice2 = availablePerks[i];
				i++;
			}
		}

		// Same scan for slot 3. With list [A, B, C, D] and slots (B, A, marker), index 0 gives A,
		// which matches slot 2, and index 1 gives B, which matches slot 1. Index 2 gives C, so
		// slot 3 ends as C.
		if (perkChoice3 == GameManager.thePerks.ALC_ADDICT && availablePerks.Count > 2)
		{
			int i = 0;
			while (perkChoice3 == GameManager.thePerks.ALC_ADDICT || perkChoice3 == perkChoice2 || perkChoice1 == perkChoice3)
			{
				if (i >= availablePerks.Count - 1)
				{
					break;
				}
				perkChoice3 = availablePerks[i];
				i++;
			}
		}



		perkChoiceIcons[0].sprite = PerkManager.instance.GetPerkSprite(perkChoice1);
		perkChoiceIcons[1].sprite = PerkManager.instance.GetPerkSprite(perkChoice2);
		perkChoiceIcons[2].sprite = PerkManager.instance.GetPerkSprite(perkChoice3);

		perkChoiceTexts[0].text = PerkManager.instance.GetPerkNameText(perkChoice1);
		perkChoiceTexts[1].text = PerkManager.instance.GetPerkNameText(perkChoice2);
		perkChoiceTexts[2].text = PerkManager.instance.GetPerkNameText(perkChoice3);

		Popup.isShowing = true;

		// A slot left on the marker has its option hidden rather than offered.
		if (perkChoice1 == GameManager.thePerks.ALC_ADDICT)
		{
			thePerkChoiceParents[0].SetActive(false);
		}

		if (perkChoice2 == GameManager.thePerks.ALC_ADDICT)
		{
			thePerkChoiceParents[1].SetActive(false);
		}

		// The third option shows only when the player owns STREETSAVVY and more than two
		// candidates exist. The marker check after this still hides it, so that check has to come
		// second.
		if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STREETSAVVY) && availablePerks.Count > 2)
		{
			thePerkChoiceParents[2].SetActive(true);
		}
		else
		{
			thePerkChoiceParents[2].SetActive(false);
		}

		if (perkChoice3 == GameManager.thePerks.ALC_ADDICT)
		{
			thePerkChoiceParents[2].SetActive(false);
		}

		// Cleared so no earlier hover text lingers; BringInOptions puts the prompt here after its
		// delay.
		descriptionText.text = string.Empty;

		// Slots 1 and 2 must hold real perks, while slot 3 may be unfilled because its option can
		// be hidden.
		if (perkChoice1 == GameManager.thePerks.ALC_ADDICT || perkChoice2 == GameManager.thePerks.ALC_ADDICT)
		{
			return false;
		}

		// Input opens at 0.4 seconds, while the options only begin fading in at 0.65 seconds.
		StartCoroutine(BringInOptions());
		StartCoroutine(SetInteractableTimer());
		return true;
    }

    /// <summary>
    /// Turns input back on 0.4 seconds after CreateChoice disabled it and flashes the glow at that
    /// moment.
    /// </summary>
    private IEnumerator SetInteractableTimer() 
	{
        yield return new WaitForSeconds(0.4f);      
	
		DoPulse();
		theCanvasGroup.interactable = true;
		theCanvasGroup.blocksRaycasts = true;
    }

	/// <summary>
	/// Each Choice handler awards whatever CreateChoice last stored for its slot; the popup is
	/// hidden before the award call.
	/// </summary>
	public void Choice1()
	{
		MusicManager.theMusicManager.Click();
		Popup.thePopup.Hide();
		GameManager.theGameManager.AwardPerkNoww(perkChoice1);
	}

	public void Choice2()
	{
		MusicManager.theMusicManager.Click();
		Popup.thePopup.Hide();
		GameManager.theGameManager.AwardPerkNoww(perkChoice2);
	}

	public void Choice3()
	{
		MusicManager.theMusicManager.Click();
		Popup.thePopup.Hide();
		GameManager.theGameManager.AwardPerkNoww(perkChoice3);
	}

	/// <summary>
	/// Hover handlers show the description of their slot's pick. HoverOff leaves the box empty
	/// rather than restoring the prompt.
	/// </summary>
	public void Choice1Hover()
	{
		descriptionText.text = PerkManager.instance.GetPerkDescriptionText(perkChoice1);
	}

	public void Choice2Hover()
	{
		descriptionText.text = PerkManager.instance.GetPerkDescriptionText(perkChoice2);
	}

	public void Choice3Hover()
	{
		descriptionText.text = PerkManager.instance.GetPerkDescriptionText(perkChoice3);
	}

	public void HoverOff()
	{
		descriptionText.text = string.Empty;
	}

	public void DoPulse()
	{
		// Stopped and started by name so a pulse already running restarts instead of two pulses
		// setting the colour at once. The string form of StopCoroutine stops only coroutines
		// started with the same string.
		StopCoroutine("Pulse");
		StartCoroutine("Pulse");
	}

	/// <summary>
	/// Fades the glow up over about 0.22 seconds, at 4.5 per second, and down over about 0.67
	/// seconds, at 1.5 per second. Each loop sets the colour before advancing, so the last colour
	/// set in each half falls just short of its end colour.
	/// </summary>
	private IEnumerator Pulse()
	{
		float value = 0f;

		while (value < 1f)
		{
			pulseGlowImage.color = Color.Lerp(Color.clear, Color.white, value);
	        yield return null;

        	value += Time.deltaTime * 4.5f;
		}
	
		float value2 = 0f;

		while (value2 < 1f)
		{
			pulseGlowImage.color = Color.Lerp(Color.white, Color.clear, value2);
	        yield return null;

        	value2 += Time.deltaTime * 1.5f;
		}
	}

	private IEnumerator BringInOptions()
	{
		// randomMultiplier is a fixed rate: value rises 1.5 per second, so the fade ends after
		// about 0.64 seconds once value passes 0.96.
		float randomMultiplier = 1.5f;
		float value = 0f;
		perk1CanvasGroup.alpha = 0f;
		perk2CanvasGroup.alpha = 0f;
		perk3CanvasGroup.alpha = 0f;
		
		yield return new WaitForSeconds(0.65f);
		
		descriptionText.text = "选择一个新天赋";

		while (value < 1f)
		{
			// Each frame moves alpha the fraction value of the way from its current level to 1.
			// Because alpha feeds back in, the rise is faster than linear: at value 0.5, an alpha
			// of 0.4 becomes 0.7.
			perk1CanvasGroup.alpha = Mathf.Lerp(perk1CanvasGroup.alpha, 1f, value);
			perk2CanvasGroup.alpha = Mathf.Lerp(perk2CanvasGroup.alpha, 1f, value);
			perk3CanvasGroup.alpha = Mathf.Lerp(perk3CanvasGroup.alpha, 1f, value);

			// Ends the fade once value passes 0.96 and snaps slot 1 to full opacity.
			if (value > 0.96f)
			{
				perk1CanvasGroup.alpha = 1f;
				break;
			}

	        yield return null;

        	value += Time.deltaTime * randomMultiplier;

		}

		
		iTween.PunchScale(perkChoiceIcons[2].gameObject, new Vector3(0.4f, 0.4f, 0.4f), 1.2f);
		iTween.PunchScale(perkChoiceIcons[0].gameObject, new Vector3(0.4f, 0.4f, 0.4f), 1.2f);
		iTween.PunchScale(perkChoiceIcons[1].gameObject, new Vector3(0.4f, 0.4f, 0.4f), 1.2f);
	}
}

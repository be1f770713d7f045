/*
 * Keeps a pool of non-player homeless characters and decides where they appear and what they are
 * doing. On Start it stores itself in the static instance, instantiates one object per prefab,
 * hides each one and spawns the pool at random positions relative to the player's x. Each
 * activation places a character and picks its state in SetTrampState, which depends on the
 * character type, the TimeManager time of day, visibility and one random roll. Phone calls first
 * go through GetCharacterCallAvailability, and GetCharacterPhoneResponse turns its result into a
 * line of dialogue.
 */
using UnityEngine;

public class HomelessManager : MonoBehaviour {
	public static   int               TradeReputationRequirement = 20;
	public static   int               RestReputationRequirement  = 50;
	/// <summary>
	/// Set only in Start, so other code reading it before this component has started gets null.
	/// </summary>
	public static   HomelessManager   instance;
	public          GameObject[]      TrampPrefabs;
	/// <summary>
	/// Four slots, filled in prefab order; lookups by type return the first slot that matches.
	/// </summary>
	private         OtherTramp[]      otherTrampPool;

	public HomelessManager() {
	}

	private void Start() {
		instance = this;
		CreateTramps();
	}

	/// <summary>
	/// The checks run in a fixed order: nearness wins over hatred, and hatred wins over state. So a
	/// HATED Maggie standing beside the player still returns PLAYER_IS_ALREADY_CLOSE, not HUNG_UP.
	/// </summary>
	public CALL_RESPONSES GetCharacterCallAvailability(TRAMP_TYPES theCharacter) {
		OtherTramp otherTramp =
			GetCharacter(theCharacter);
		if (otherTramp.IsTrampNear()) {
			return CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE;
		}

		switch (otherTramp.characterType) {
			case TRAMP_TYPES.MAGGIE:
				if (StoryManager.instance.maggieRelationshipStatus == RelationshipStatus.HATED) {
					return CALL_RESPONSES.HUNG_UP;
				}

				break;
			case TRAMP_TYPES.JOE:
				if (StoryManager.instance.joeRelationshipStatus == RelationshipStatus.HATED) {
					return CALL_RESPONSES.HUNG_UP;
				}

				break;
			case TRAMP_TYPES.BILL:
				if (StoryManager.instance.billRelationshipStatus == RelationshipStatus.HATED) {
					return CALL_RESPONSES.HUNG_UP;
				}

				break;
		}

		// Any state not listed here, such as WALKING_TOGETHER, gives NOT_AVAILABLE.
		switch (otherTramp.currentState) {
			case HOMELESS_STATES.BEGGING:
			case HOMELESS_STATES.WANDERING:
			case HOMELESS_STATES.TALKING:
				return CALL_RESPONSES.ANSWERED_FROM_STREET;
			case HOMELESS_STATES.NOT_IN_STREET:
				return CALL_RESPONSES.ANSWERED_FROM_PARK;
			case HOMELESS_STATES.WAITING_FOR_LABOUR:
				return CALL_RESPONSES.ANSWERED_BUT_BUSY;
			default:
				return CALL_RESPONSES.NOT_AVAILABLE;
		}
	}

	/// <summary>
	/// For JOE, MAGGIE and BILL, the results HUNG_UP and NOT_AVAILABLE assign nothing, so the
	/// caller gets string.Empty. STRANGER gets the same line whatever the availability.
	/// </summary>
	public string GetCharacterPhoneResponse(TRAMP_TYPES theType) {
		string response = string.Empty;
		CALL_RESPONSES availability = GetCharacterCallAvailability(theType);
		switch (theType) {
			case TRAMP_TYPES.JOE:
				switch (availability) {
					case CALL_RESPONSES.ANSWERED_BUT_BUSY:
						response = "抱歉，我现在有点忙。过会儿再找你。";
						break;
					case CALL_RESPONSES.ANSWERED_FROM_STREET:
					case CALL_RESPONSES.ANSWERED_FROM_PARK:
						response = "喂，我是乔……哦，嘿，你有什么需要吗?";
						break;
					case CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE:
						response = "你好?你人都已经在这儿了干嘛还给我打电话?";
						break;
				}

				break;
			case TRAMP_TYPES.MAGGIE:
				switch (availability) {
					case CALL_RESPONSES.ANSWERED_BUT_BUSY:
						response = "嘿，我正在忙，待会打给我。";
						break;
					case CALL_RESPONSES.ANSWERED_FROM_STREET:
					case CALL_RESPONSES.ANSWERED_FROM_PARK:
						response = "我是玛吉。嘿！你好吗?";
						break;
					case CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE:
						response = "嗯……嗨?你就站在我旁边哎。";
						break;
				}

				break;
			case TRAMP_TYPES.BILL:
				switch (availability) {
					case CALL_RESPONSES.ANSWERED_BUT_BUSY:
						response = "嘿，抱歉，我正在找零工做，晚点儿再打给我吧。";
						break;
					case CALL_RESPONSES.ANSWERED_FROM_STREET:
					case CALL_RESPONSES.ANSWERED_FROM_PARK:
						response = "我是比尔。哦，嗨。";
						break;
					case CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE:
						response = "呃，你要是到了就直接来找我聊……你能看得到我吗?";
						break;
				}

				break;
			case TRAMP_TYPES.STRANGER:
				response = "喂，要搭车吗?";
				break;
		}

		return response;
	}

	public OtherTramp GetCharacter(TRAMP_TYPES theType) {
		for (int i = 0; i < otherTrampPool.Length; i++) {
			// Talk and phone code name the dealer STRANGER; the dealer's own characterType is DRUG_DEALER.
			if (otherTrampPool[i].characterType == theType || theType == TRAMP_TYPES.STRANGER && otherTrampPool[i].characterType == TRAMP_TYPES.DRUG_DEALER) {
				return otherTrampPool[i];
			}
		}

		// Returned when no slot matches the requested type.
		return null;
	}

	public void CreateTramps() {
		otherTrampPool = new OtherTramp[4];
		for (int i = 0; i < TrampPrefabs.Length; i++) {
			otherTrampPool[i] =
				Instantiate<GameObject>(TrampPrefabs[i]).GetComponent<OtherTramp>();
			// While less than one second has passed since the level loaded, DeactivateTramp
			// disables the object even if it is on screen.
			DeactivateTramp(otherTrampPool[i]);
		}

		SpawnTramps();
	}

	public void ActivateTramp(OtherTramp theTramp, Vector3 thePosition) {
		// Before day 3 the generic TRAMP stays inactive and gets no state.
		if (theTramp.characterType == TRAMP_TYPES.TRAMP && GameManager.theGameManager.dayCount < 3) {
			return;
		}

		// There is a 40% chance (value above 0.6) that Joe is placed 2 units right of an active
		// Maggie, at z 4. If that x falls inside -14 to 14, it is pushed out. Example: Maggie at x
		// 5 gives x 7, which becomes (7+3)*3 = 30.
		if (theTramp.characterType == TRAMP_TYPES.JOE
		    && UnityEngine.Random.value > 0.6f) {
			for (int i = 0; i < otherTrampPool.Length; i++) {
				if (otherTrampPool[i].characterType == TRAMP_TYPES.MAGGIE) {
					if (otherTrampPool[i].isActiveAndEnabled) {
						thePosition = new Vector3(
							otherTrampPool[i].transform.position.x + 2f,
							thePosition.y,
							4f);
						if (thePosition.x < 14f && thePosition.x > -14f) {
							thePosition = new Vector3(
								(thePosition.x + 3f) * 3f,
								-0.6f,
								4f);
						}
					}
				}
			}
		}

		theTramp.transform.position =
			thePosition;
		theTramp.gameObject.SetActive(true);
		SetTrampState(theTramp);
	}

	/// <summary>
	/// Puts the character 1.5 units to the left or right of the player, at random, and keeps its
	/// own y and z.
	/// </summary>
	public void TeleportCharacterNearPlayer(TRAMP_TYPES theTrampType) {
		float offsetX = 1.5f;
		if (UnityEngine.Random.value > 0.5f) {
			offsetX = -offsetX;
		}

		OtherTramp otherTramp =
			GetCharacter(theTrampType);
		Vector3   position =
			new Vector3(
				Tramp.theTramp.transform.position.x + offsetX,
				otherTramp.transform.position.y,
				otherTramp.transform.position.z);
		otherTramp.transform.position =
			position;
	}

	public void DeactivateTramp(OtherTramp theTramp) {
		// Once a second has passed, a character the player can see stays active, so it does not
		// vanish on screen.
		if (!theTramp.IsVisible()
		    || Time.timeSinceLevelLoad < 1f) {
			theTramp.gameObject.SetActive(false);
		}
	}

	public void SpawnTramps() {
		Vector3 previousSpawn = Vector3.zero;
		for (int i = 0; i < otherTrampPool.Length; i++) {
			// Each slot has a 10% chance of being left out of this spawn.
			if (UnityEngine.Random.value < 0.1f) {
				DeactivateTramp(otherTrampPool[i]);
			} else {
				// The generic TRAMP is hidden while the player's happiness is above 80 without the
				// DRUGS_ADDICT malady, or at any time before day 3.
				if (otherTrampPool[i].characterType == TRAMP_TYPES.TRAMP
				    && Tramp.theTramp
				    && (Tramp.theTramp.happiness > 80f
				        && !MaladyManager.instance.
					        HasMalady(MaladyTypes.DRUGS_ADDICT)
				        || GameManager.theGameManager.dayCount < 3)) {
					DeactivateTramp(otherTrampPool[i]);
				} else {
					float spawnOffset = 55f;
					if (UnityEngine.Random.value > 0.5f) {
						spawnOffset = 55f;
					}

					// The x is random between 0.7 and 1.3 times the player's x, plus the offset.
					// With the player at x 10 it lands between 62 and 68.
					Vector3 spawnPosition =
						new Vector3(
							UnityEngine.Random.Range(
								Tramp.theTramp.transform.position.x * 0.7f,
								Tramp.theTramp.transform.position.x * 1.3f) +
							spawnOffset,
							-0.6f,
							4f);
					// Positions inside -14 to 14 are pushed out. Example: x 5 becomes (5+4)*3 =
					// 27.
					if (spawnPosition.x < 14f && spawnPosition.x > -14f) {
						spawnPosition = new Vector3((spawnPosition.x + 4f) * 3f, -0.6f, 4f);
					}

					// A zero previousSpawn means nothing has spawned yet. A spawn within 2 units
					// of the last one is moved, for example x 62 becomes (62+2)*1.3 = 83.2.
					if (previousSpawn != Vector3.zero
					    && Vector3.Distance(previousSpawn, spawnPosition) < 2f) {
						spawnPosition = new Vector3((spawnPosition.x + 2f) * 1.3f, -0.6f, 4f);
					}

					previousSpawn = spawnPosition;
					// ActivateTramp can still refuse the generic TRAMP or move Joe next to Maggie.
					ActivateTramp(otherTrampPool[i], spawnPosition);
				}
			}
		}
	}

	private void SetTrampState(OtherTramp tramp) {
		// One roll from 0 to 9 feeds every branch, so "roll < 6" is a 60% chance.
		int roll = UnityEngine.Random.Range(0, 10);
		// The states NOT_IN_STREET and WAITING_FOR_LABOUR are only chosen while the character is
		// not visible. WALKING_TOGETHER also needs the partner to be unseen and not NOT_IN_STREET.
		// Without a TimeManager, every character begs.
		if (tramp.characterType == TRAMP_TYPES.TRAMP) {
			tramp.SetState(HOMELESS_STATES.BEGGING, false);
		} else if (!TimeManager.theTimeManager) {
			tramp.SetState(HOMELESS_STATES.BEGGING, false);
		} else {
			switch (tramp.characterType) {
				case TRAMP_TYPES.JOE:
					switch (TimeManager.theTimeManager.currentTimeState) {
						case TimeManager.TIME_STATES.DAWN:
						case TimeManager.TIME_STATES.AM_RUSHHOUR:
						case TimeManager.TIME_STATES.MIDDAY:
							// Joe in the morning, when unseen: roll 0–5 waits for labour, 6–7
							// wanders and 8–9 begs. When seen, he wanders 80% of the time.
							if (!tramp.IsVisible() && roll < 6) {
								tramp.SetState(HOMELESS_STATES.WAITING_FOR_LABOUR, false);
							} else if (roll < 8) {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
						default:
							// If the roll is 7 or more, or Joe is visible, this falls through to
							// walking with Maggie when both are unseen and Maggie is still in the
							// street, and otherwise to begging.
							if (!tramp.IsVisible() && roll < 7) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else if (!tramp.IsVisible()
							           && !GetCharacter(TRAMP_TYPES.MAGGIE).IsVisible()
							           && GetCharacter(TRAMP_TYPES.MAGGIE).currentState != HOMELESS_STATES.NOT_IN_STREET) {
								tramp.SetState(HOMELESS_STATES.WALKING_TOGETHER, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
					}

					break;
				case TRAMP_TYPES.MAGGIE:
					switch (TimeManager.theTimeManager.currentTimeState) {
						case TimeManager.TIME_STATES.DAWN:
						case TimeManager.TIME_STATES.AM_RUSHHOUR:
							if (!tramp.IsVisible()) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else if (roll < 8) {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
						case TimeManager.TIME_STATES.EVENING:
							// Only an unseen Maggie with a roll of 0 or 1 leaves the street here,
							// which is a 20% chance.
							if (!tramp.IsVisible() && roll < 2) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else if (!tramp.IsVisible()
							           && !GetCharacter(TRAMP_TYPES.JOE).IsVisible()
							           && GetCharacter(TRAMP_TYPES.JOE).currentState != HOMELESS_STATES.NOT_IN_STREET) {
								tramp.SetState(HOMELESS_STATES.WALKING_TOGETHER, false);
							} else {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							}

							break;
						default:
							// Maggie walks with Joe only when both are unseen, Joe is in the
							// street and the roll is under 6. In every other case she begs.
							if (!tramp.IsVisible()
							    && !GetCharacter(TRAMP_TYPES.JOE).IsVisible()
							    && GetCharacter(TRAMP_TYPES.JOE).currentState != HOMELESS_STATES.NOT_IN_STREET
							    && roll < 6) {
								tramp.SetState(HOMELESS_STATES.WALKING_TOGETHER, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
					}

					break;
				case TRAMP_TYPES.BILL:
					switch (TimeManager.theTimeManager.currentTimeState) {
						case TimeManager.TIME_STATES.DAWN:
						case TimeManager.TIME_STATES.AM_RUSHHOUR:
							if (!tramp.IsVisible() && roll < 5) {
								tramp.SetState(HOMELESS_STATES.WAITING_FOR_LABOUR, false);
							} else if (roll < 8) {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
						case TimeManager.TIME_STATES.MIDDAY:
							if (!tramp.IsVisible()) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							}

							break;
						case TimeManager.TIME_STATES.EVENING:
							// An unseen Bill leaves on rolls 0–5 and wanders on 6–9, so the
							// begging branch is only reached by a visible Bill: 40% begging and
							// 60% wandering.
							if (!tramp.IsVisible() && roll < 6) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else if (roll < 4) {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							} else {
								tramp.SetState(HOMELESS_STATES.WANDERING, false);
							}

							break;
						default:
							if (!tramp.IsVisible()) {
								tramp.SetState(HOMELESS_STATES.NOT_IN_STREET, false);
							} else {
								tramp.SetState(HOMELESS_STATES.BEGGING, false);
							}

							break;
					}

					break;
			}
		}
	}

	/// <summary>
	/// Rerolls the state of every slot, including inactive ones. This does not go through
	/// ActivateTramp, so the generic TRAMP is set to begging even before day 3.
	/// </summary>
	public void DoTimeCheckOnTramps() {
		for (int i = 0; i < otherTrampPool.Length; i++) {
			SetTrampState(otherTrampPool[i]);
		}
	}

	/// <summary>
	/// A character scolds only when all of these hold: it is active, it is not the generic TRAMP,
	/// it is visible, it is near the player and it is begging.
	/// </summary>
	public void CheckScold() {
		for (int i = 0; i < otherTrampPool.Length; i++) {
			if (otherTrampPool[i].isActiveAndEnabled) {
				if (otherTrampPool[i].characterType != TRAMP_TYPES.TRAMP) {
					if (otherTrampPool[i].IsVisible()) {
						if (otherTrampPool[i].IsTrampNear()) {
							if (otherTrampPool[i].currentState == HOMELESS_STATES.BEGGING) {
								otherTrampPool[i].Scold();
							}
						}
					}
				}
			}
		}
	}
}

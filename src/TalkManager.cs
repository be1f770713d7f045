/*
 * Runs the dialogue panel for conversations with the other street characters, whether face to
 * face, in the park, or over the payphone. InitiateTalk records who is being spoken to and in
 * which mode, fills the reply buttons through SetupQuestions and starts a zoom-in coroutine; when
 * the mode is the park and the story conditions are met, one of three scripted scenes plays first
 * and turns on that character's special option. The TalkChoice methods feed GiveReponse, which
 * runs DoReponse: it picks a reply text from the matching Get*Response method, shows it, and on a
 * positive answer applies the effect. StopTalking undoes InitiateTalk and runs DoZoomOut. The
 * responseInProgress and isShowing flags are shared across these coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TalkManager : MonoBehaviour
{
	/// <summary>
	/// Shared flag that is set true as soon as any zoom-in coroutine starts and cleared only at the
	/// end of DoZoomOut, so it stays true for the whole exit animation.
	/// </summary>
	public static bool isShowing;
	/// <summary>
	/// Set in Awake, so other scripts can only reach this through instance after this object has
	/// woken.
	/// </summary>
	public static TalkManager instance;

	public CanvasGroup talkCanvasGroup;

	public Camera uiCam;
	public Vector3 bridgeZoomedPosition;
	public Vector3 campZoomedPosition;
	public Vector3 bottomBorderPosition;
	public RectTransform thePanel;
	CONVERSATION_TYPES button3Mode;

	/// <summary>
	/// Chooses the zoom target and which menu panel moves during zoom in and zoom out. It also
	/// gates the park-trip button, which only appears when this is NO_ZOOM.
	/// </summary>
	TalkZoomTypes currentType = TalkZoomTypes.NO_ZOOM;

	public Vector3 zoomAmount;
	public GameObject bridgeZoomObject;
	public GameObject campZoomObject;
	public GameObject bottomBorder;

	public Text titleText;

	/// <summary>
	/// Captured once in Awake, because the zoom-in coroutines move the border away and DoZoomOut
	/// needs its starting place to bring it back.
	/// </summary>
	Vector3 origBottomBorderPos;

	public GameObject responseButton1Object;
	public GameObject responseButton2Object;
	public GameObject responseButton3Object;
	public GameObject responseButton4Object;

	public Text responseButton1Text;
	public Text responseButton2Text;
	public Text responseButton3Text;

	/// <summary>
	/// Which character the talk is with. It picks the caption, the reply texts, the speech bubble
	/// position and the effect of each choice.
	/// </summary>
	public TRAMP_TYPES currentTrampType = TRAMP_TYPES.BILL;
	public CONVERSATION_TYPES currentConversationType;
	/// <summary>
	/// Guards GiveReponse against starting a second reply before the current one has finished. It
	/// is cleared at the end of DoReponse, in StopTalking and at the end of DoZoomOut.
	/// </summary>
	bool responseInProgress;

	void Awake ()
	{
		// Read before any zoom can move the border, so the saved value is the layout position.
		origBottomBorderPos = bottomBorder.transform.localPosition;
		instance = this;
	}

	/// <summary>
	/// Entry point for every conversation. Existing tweens and coroutines on this component are
	/// stopped first, so a new talk cancels any zoom, reply or call still running here. Movement is
	/// frozen except in the park. In the park, a character whose unlock conditions hold gets the
	/// unlock flag set before SetupQuestions runs, so the special option is already filled in when
	/// the scripted scene ends.
	/// </summary>
	public void InitiateTalk (TalkZoomTypes theType, TRAMP_TYPES theTrampType, CONVERSATION_TYPES conType)
	{
		currentConversationType = conType;
		currentType = theType;
		iTween.Stop (bridgeZoomObject);
		iTween.Stop (campZoomObject);
		StopAllCoroutines ();
		currentTrampType = theTrampType;

		if (conType != CONVERSATION_TYPES.PARK)
			Tramp.theTramp.canMove = false;

		switch (theTrampType) {
		case TRAMP_TYPES.MAGGIE:
			// Maggie's unlock needs her to have been met, a park talk, and both Maggie and Joe at
			// cordial or above.
			if (!GameManager.theGameManager.syndicateAllowed && StoryManager.instance.metMaggie && currentConversationType == CONVERSATION_TYPES.PARK && StoryManager.instance.GetRelationshipStatus (TRAMP_TYPES.MAGGIE) >= RELATIONSHIP_STATUSES.CORDIAL && StoryManager.instance.GetRelationshipStatus (TRAMP_TYPES.JOE) >= RELATIONSHIP_STATUSES.CORDIAL) {
				GameManager.theGameManager.syndicateAllowed = true;
				SetupQuestions ();
				StartCoroutine ("DoSyndicateUnlockZoom");
				return;
			}
			break;
		case TRAMP_TYPES.BILL:
			// Bill's unlock needs the help count to be strictly above
			// GameManager.HelpingHomelessThreshold. Equal to the threshold is not enough.
			if (!GameManager.theGameManager.billTeachingAllowed && StoryManager.instance.metBill && currentConversationType == CONVERSATION_TYPES.PARK && StoryManager.instance.GetRelationshipStatus (TRAMP_TYPES.BILL) >= RELATIONSHIP_STATUSES.CORDIAL && GameManager.theGameManager.timesHelpedOtherHomeless > GameManager.HelpingHomelessThreshold) {
				GameManager.theGameManager.billTeachingAllowed = true;
				SetupQuestions ();
				StartCoroutine ("DoTeachingUnlockZoom");
				return;
			}
			break;
		case TRAMP_TYPES.JOE:
			// Joe's unlock is refused while StoryManager reports him as addicted, even if he is
			// cordial.
			if (!GameManager.theGameManager.joeSupportAllowed && StoryManager.instance.metJoe && currentConversationType == CONVERSATION_TYPES.PARK && StoryManager.instance.GetRelationshipStatus (TRAMP_TYPES.JOE) >= RELATIONSHIP_STATUSES.CORDIAL && !StoryManager.instance.joeAddicted) {
				GameManager.theGameManager.joeSupportAllowed = true;
				SetupQuestions ();
				StartCoroutine ("DoJoeSupportUnlockZoom");
				return;
			}
			break;
		}

		// Normal path, reached when no unlock scene started or the character has no unlock case,
		// such as the stranger.
		StartCoroutine ("DoZoom");
		SetupQuestions ();
	}

	/// <summary>
	/// Ends the conversation. It reverses the movement freeze from InitiateTalk using the same park
	/// test. A regular street talk puts the character back into its previous state. It always ends
	/// by starting DoZoomOut, which clears isShowing and input.
	/// </summary>
	public void StopTalking ()
	{
		iTween.Stop (bridgeZoomObject);
		iTween.Stop (campZoomObject);
		StopAllCoroutines ();
		responseInProgress = false;
		// Only the no-zoom mode fades Bill's building text, and only when that text is currently
		// active.
		if (currentType == TalkZoomTypes.NO_ZOOM) {
			if (BridgeMenu.instance.billBuildingText.isActiveAndEnabled)
				BridgeMenu.instance.billBuildingText.FadeOut ();
		}
		if (currentConversationType != CONVERSATION_TYPES.PARK)
			Tramp.theTramp.canMove = true;

		if (currentConversationType == CONVERSATION_TYPES.REGULAR) {
			switch (currentTrampType) {
			case TRAMP_TYPES.MAGGIE:
				HomelessManager.instance.GetCharacter (TRAMP_TYPES.MAGGIE).ReturnToPreviousState ();
				break;
			case TRAMP_TYPES.BILL:
				HomelessManager.instance.GetCharacter (TRAMP_TYPES.BILL).ReturnToPreviousState ();
				break;
			case TRAMP_TYPES.JOE:
				HomelessManager.instance.GetCharacter (TRAMP_TYPES.JOE).ReturnToPreviousState ();
				break;
			}
		}
		StartCoroutine ("DoZoomOut");
	}

	/// <summary>
	/// First reply button. On the phone it asks where the character is, and that question always
	/// counts as positive. Face to face and in the park it is the ordinary tip talk.
	/// </summary>
	public void TalkChoice1 ()
	{
		switch (currentConversationType) {
		case CONVERSATION_TYPES.PHONE:
			GiveReponse (QUESTION_TYPES.WHERE_ARE_YOU, true);
			break;
		case CONVERSATION_TYPES.REGULAR:
			GiveReponse (QUESTION_TYPES.NORMAL_TIP_TALK, true);
			break;
		case CONVERSATION_TYPES.PARK:
			GiveReponse (QUESTION_TYPES.NORMAL_TIP_TALK, true);
			break;
		}

	}

	public void TalkChoice2 ()
	{
		// True when the player has a smoking, drinking or drugs addiction and has gone at least
		// one day without that substance. Only Joe's branch uses it.
		bool addictionCheck = false;
		if ((Tramp.theTramp.daysWithoutSmoking > 0 && MaladyManager.instance.HasMalady (MaladyTypes.CIG_ADDICT)) 
		    || (Tramp.theTramp.daysWithoutDrinking > 0 && MaladyManager.instance.HasMalady (MaladyTypes.ALC_ADDICT))
		    || (GameManager.theGameManager.daysWithoutDrugs > 0 && MaladyManager.instance.HasMalady (MaladyTypes.DRUGS_ADDICT))) {
			addictionCheck = true;
		}

		switch (currentTrampType) {
		case TRAMP_TYPES.BILL:
			// Bill's lesson is granted only in the park, at cordial or above, with the help count
			// at or above the threshold, and with a perk total below 38. Anything else gives a
			// negative reply.
			GiveReponse (QUESTION_TYPES.SPECIAL_ACTION, StoryManager.instance.billRelationshipStatus >= RELATIONSHIP_STATUSES.CORDIAL && currentConversationType == CONVERSATION_TYPES.PARK && GameManager.theGameManager.timesHelpedOtherHomeless >= GameManager.HelpingHomelessThreshold && PerkManager.instance.GetPerkTotal () < 38);
			break;
		case TRAMP_TYPES.JOE:
			// Joe says yes only at cordial or above and when addictionCheck holds. Below cordial,
			// the addiction state is ignored.
			GiveReponse (QUESTION_TYPES.SPECIAL_ACTION, StoryManager.instance.joeRelationshipStatus < RELATIONSHIP_STATUSES.CORDIAL ? false : addictionCheck);
			break;
		case TRAMP_TYPES.MAGGIE:
			GiveReponse (QUESTION_TYPES.SPECIAL_ACTION, StoryManager.instance.maggieRelationshipStatus >= RELATIONSHIP_STATUSES.CORDIAL && currentConversationType == CONVERSATION_TYPES.PARK);
			break;
		}
	}

	public void TalkChoice3 ()
	{
		// The number request succeeds at cordial or above. Button 3 itself already appears one
		// step lower, above NEUTRAL, so a player can ask and be turned down.
		GiveReponse (QUESTION_TYPES.SHARE_NUMBERS, StoryManager.instance.GetRelationshipStatus (currentTrampType) >= RELATIONSHIP_STATUSES.CORDIAL);
	}

	public void TalkChoice4 ()
	{
		// Same conditions that make button 4 visible in SetupQuestions, apart from the Maggie and
		// relationship tests. Before 20 on the hour counter in a regular street talk, the answer
		// is positive.
		GiveReponse (QUESTION_TYPES.GO_TO_PARK, currentType == TalkZoomTypes.NO_ZOOM && currentConversationType == CONVERSATION_TYPES.REGULAR && TimeManager.hours < 20);

	}

	/// <summary>
	/// Drops the choice silently while a reply is still running, so fast repeated clicks give one
	/// reply.
	/// </summary>
	void GiveReponse (QUESTION_TYPES theQuestionType, bool isPositiveResponse)
	{
		if (!responseInProgress) {
			StartCoroutine (DoReponse (theQuestionType, isPositiveResponse));
		}
	}

	/// <summary>
	/// Builds the reply for the current character, shows it, then applies the outcome. Only
	/// positive answers that are not tip talk wait 2.45 seconds and run an effect. Everything else
	/// just clears responseInProgress at once, so refusals still show their text but change
	/// nothing.
	/// </summary>
	IEnumerator DoReponse (QUESTION_TYPES theQuestionType, bool isPositiveResponse)
	{
		responseInProgress = true;
		// Stays as an empty Response if the character type matches none of the cases below. The
		// null-or-empty checks that follow then skip the bubble.
		Response resp = new Response ();
		switch (currentTrampType) {
		case TRAMP_TYPES.BILL:
			resp = GetBillResponse (theQuestionType, isPositiveResponse);
			break;
		case TRAMP_TYPES.MAGGIE:
			resp = GetMaggieResponse (theQuestionType, isPositiveResponse);
			break;
		case TRAMP_TYPES.JOE:
			resp = GetJoeResponse (theQuestionType, isPositiveResponse);
			break;
		case TRAMP_TYPES.STRANGER:
			resp = GetDealerResponse (theQuestionType, isPositiveResponse);
			break;
		}

		// Base position uses the player's x, the character's height and a point 12 units in front
		// of the player on z.
		Vector3 spawnPos = new Vector3 (Tramp.theTramp.transform.position.x, HomelessManager.instance.GetCharacter (currentTrampType).transform.position.y, Tramp.theTramp.transform.position.z - 12f);	
		if (currentConversationType == CONVERSATION_TYPES.PHONE) { //PHONE TALK
			spawnPos = new Vector3 (spawnPos.x + 3.2f, spawnPos.y + 2.35f, spawnPos.z);
			if (!string.IsNullOrEmpty (resp.reponseText)) {
				MessageBubbleManager.instance.SayPhoneResponse (resp.reponseText, spawnPos);
			}
		} else if (currentConversationType == CONVERSATION_TYPES.REGULAR) { //REG TALK
			// Bubble is placed to the right of the character and shifts with
			// GameManager.speechBubbleMaxScale. With a scale of 1, it sits 3.0 units right of the
			// character and 2.35 units above the base height.
			spawnPos = new Vector3 (HomelessManager.instance.GetCharacter (currentTrampType).transform.position.x + 1.45f + (GameManager.speechBubbleMaxScale * 1.55f), spawnPos.y + 1.35f + GameManager.speechBubbleMaxScale, spawnPos.z);
			if (!string.IsNullOrEmpty (resp.reponseText)) {
				MessageBubbleManager.instance.SayLeftPointedResponse (resp.reponseText, spawnPos);
			}
		} else if (currentConversationType == CONVERSATION_TYPES.PARK) {
			// In the park, replies are not shown as floating bubbles. Each character instead
			// speaks through its own building text, on the bridge menu for Bill and on the camp
			// menu for Maggie and Joe.
			if (!string.IsNullOrEmpty (resp.reponseText)) {
				if (currentTrampType == TRAMP_TYPES.BILL) {
					BridgeMenu.instance.billBuildingText.SaySomething (resp.reponseText);
				}
				if (currentTrampType == TRAMP_TYPES.MAGGIE) {
					CampMenu.instance.maggieBuildingText.SaySomething (resp.reponseText);
				}
				if (currentTrampType == TRAMP_TYPES.JOE) {
					CampMenu.instance.joeBuildingText.SaySomething (resp.reponseText);
				}
			}
		}

		if (isPositiveResponse && resp.theQuestionType != QUESTION_TYPES.NORMAL_TIP_TALK) {
			yield return new WaitForSeconds (2.45f);
			switch (resp.theQuestionType) {
			case QUESTION_TYPES.SHARE_NUMBERS:
				{
					switch (currentTrampType) {
					case TRAMP_TYPES.BILL:
						// Setting the has-number flag also makes SetupQuestions hide button 3 when
						// it reruns after this switch.
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.GOT_BILLS_NUMBER);
						GameManager.theGameManager.hasBillsNumber = true;
						break;
					case TRAMP_TYPES.MAGGIE:
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.GOT_MAGGIES_NUMBER);
						GameManager.theGameManager.hasMaggiesNumber = true;
						break;
					case TRAMP_TYPES.JOE:
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.GOT_JOES_NUMBER);
						GameManager.theGameManager.hasJoesNumber = true;
						break;
					case TRAMP_TYPES.STRANGER:
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.GOT_DEALERS_NUMBER);
						GameManager.theGameManager.hasDealersNumber = true;
						break;
					}
				}
				break;
			case QUESTION_TYPES.WHERE_ARE_YOU:
				{
					// Distance lookup happens only when the character answered from the street,
					// not from the park.
					if (HomelessManager.instance.GetCharacterCallAvailability (currentTrampType) == CALL_RESPONSES.ANSWERED_FROM_STREET) {
						GPSManager.instance.GetDistanceToTramp (currentTrampType);
					}
				}
				break;
			case QUESTION_TYPES.GO_TO_PARK:
				{
					StartText.instance.BusFade ();
					// Adds 25 minutes with a single carry. For example, 50 minutes becomes 75,
					// then 15, and the hour goes up by one. This covers every case where minutes
					// start below 60.
					TimeManager.minutes += 25f;
					if (TimeManager.minutes >= 60) {
						TimeManager.minutes -= 60;
						TimeManager.hours++;
					}
					yield return new WaitForSeconds (1.05f);
					// Random.Range with int arguments excludes the upper bound, so any index of
					// parkBuildings can be chosen. Only the player's x changes; y and z are kept.
					Vector3 spawnPark = GameManager.theGameManager.parkBuildings [Random.Range (0, GameManager.theGameManager.parkBuildings.Count)].position;
					Tramp.theTramp.transform.position = new Vector3 (spawnPark.x, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
					HomelessManager.instance.GetCharacter (currentTrampType).SetState (HOMELESS_STATES.NOT_IN_STREET, true);
					StopTalking ();
				}
				break;
			case QUESTION_TYPES.SPECIAL_ACTION:
				{
					switch (currentTrampType) {
					case TRAMP_TYPES.BILL:
						yield return new WaitForSeconds (0.86f);
						// Resets the help counter after a lesson, so the count must be built up
						// again before Bill's lesson can be granted next time.
						GameManager.theGameManager.timesHelpedOtherHomeless = 0;
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.BILL_TEACHING);
						StopTalking ();
						break;
					case TRAMP_TYPES.JOE:
						yield return new WaitForSeconds (0.46f);
						Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.JOE_SUPPORT);
						StopTalking ();
						break;
					case TRAMP_TYPES.MAGGIE:
						// Maggie's branch starts the syndicate fade without calling StopTalking,
						// so the conversation stays open.
						if (isPositiveResponse) {
							SyndicateManager.instance.DoFade ();
						}
						break;
					}
				}
				break;
			}

			// Rebuilds the buttons after the effect, so options that no longer apply, such as a
			// number just received, disappear.
			SetupQuestions ();
			responseInProgress = false;
		} else {
			responseInProgress = false;
		}
	}

	/// <summary>
	/// Sets the caption for the current character and decides which of the four reply buttons are
	/// shown. Buttons 1 to 3 are shown or hidden purely by whether their label text is empty, so
	/// leaving a label empty is how an option is removed.
	/// </summary>
	void SetupQuestions ()
	{
		//caption
		switch (currentTrampType) {
		case TRAMP_TYPES.BILL:
			titleText.text = "比尔";
			break;
		case TRAMP_TYPES.MAGGIE:
			titleText.text = "玛吉";
			break;
		case TRAMP_TYPES.JOE:
			titleText.text = "乔";
			break;
		case TRAMP_TYPES.STRANGER:
			titleText.text = "经销商";
			break;
		}

		//choices
		responseButton1Text.text = string.Empty;
		responseButton2Text.text = string.Empty;
		responseButton3Text.text = string.Empty;

		switch (currentConversationType) {
		// Button 1 asks where the character is. Button 2 appears only once that character's unlock
		// flag is set; the stranger never gets one.
		case CONVERSATION_TYPES.PHONE: //PHONE TALK
			responseButton1Text.text = "嘿，你在哪儿?";
			switch (currentTrampType) {
			case TRAMP_TYPES.BILL: 
				if (GameManager.theGameManager.billTeachingAllowed) {
					responseButton2Text.text = "你可以教教我吗?";
				}
				break;
			case TRAMP_TYPES.JOE: 
				if (GameManager.theGameManager.joeSupportAllowed) {
					responseButton2Text.text = "我真的需要点帮助……";
				}
				break;
			case TRAMP_TYPES.MAGGIE: 
				if (GameManager.theGameManager.syndicateAllowed) {
					responseButton2Text.text = "准备好把今天赚的都聚到一起了吗?";
				}
				break;
			}
			break;
		case CONVERSATION_TYPES.REGULAR:
			responseButton1Text.text = "有时间跟我聊会儿吗?";
			switch (currentTrampType) {
			case TRAMP_TYPES.BILL: 
				if (GameManager.theGameManager.billTeachingAllowed) {
					responseButton2Text.text = "你可以教教我吗?";
				}
				break;
			case TRAMP_TYPES.JOE: 
				if (GameManager.theGameManager.joeSupportAllowed) {
					responseButton2Text.text = "我真的需要点帮助……";
				}
				break;
			case TRAMP_TYPES.MAGGIE: 
				if (GameManager.theGameManager.syndicateAllowed) {
					responseButton2Text.text = "准备好把今天赚的都聚到一起了吗?";
				}
				break;
			}
			break;
		case CONVERSATION_TYPES.PARK:
			responseButton1Text.text = "有时间跟我聊会儿吗?";
			switch (currentTrampType) {
			case TRAMP_TYPES.BILL: 
				if (GameManager.theGameManager.billTeachingAllowed) {
					responseButton2Text.text = "你可以教教我吗?";
				}
				break;
			case TRAMP_TYPES.JOE: 
				if (GameManager.theGameManager.joeSupportAllowed) {
					responseButton2Text.text = "我真的需要点帮助……";
				}
				break;
			case TRAMP_TYPES.MAGGIE: 
				if (GameManager.theGameManager.syndicateAllowed) {
					responseButton2Text.text = "准备好把今天赚的都聚到一起了吗?";
				}
				break;
			}
			break;
		}	

		// The stranger offers a number whenever the player does not have it yet. The other three
		// also need a relationship above NEUTRAL.
		bool showNumberTalk = false;
		switch (currentTrampType) {
		case TRAMP_TYPES.BILL:
			if (!GameManager.theGameManager.hasBillsNumber && StoryManager.instance.billRelationshipStatus > RELATIONSHIP_STATUSES.NEUTRAL) {
				showNumberTalk = true;
			}
			break;
		case TRAMP_TYPES.MAGGIE:
			if (!GameManager.theGameManager.hasMaggiesNumber && StoryManager.instance.maggieRelationshipStatus > RELATIONSHIP_STATUSES.NEUTRAL) {
				showNumberTalk = true;
			}			
			break;
		case TRAMP_TYPES.JOE:
			if (!GameManager.theGameManager.hasJoesNumber && StoryManager.instance.joeRelationshipStatus > RELATIONSHIP_STATUSES.NEUTRAL) {
				showNumberTalk = true;
			}						
			break;
		case TRAMP_TYPES.STRANGER:
			if (!GameManager.theGameManager.hasDealersNumber) {
				showNumberTalk = true;
			}						
			break;
		}

		// Button 4, the park trip, needs a face-to-face talk with no zoom, a character other than
		// Maggie, an hour below 20, and cordial or better. It has no label of its own and is
		// toggled directly.
		if (currentType == TalkZoomTypes.NO_ZOOM && currentConversationType != CONVERSATION_TYPES.PHONE && currentTrampType != TRAMP_TYPES.MAGGIE && TimeManager.hours < 20) {
			responseButton4Object.SetActive (StoryManager.instance.GetRelationshipStatus (currentTrampType) >= RELATIONSHIP_STATUSES.CORDIAL);
		} else {
			responseButton4Object.SetActive (false);
		}

		if (showNumberTalk) {
			responseButton3Text.text = "可以给我你的电话号码吗?";
		} else {
			responseButton3Text.text = string.Empty;
		}
		//show/hide buttons

		responseButton1Object.SetActive (responseButton1Text.text != string.Empty);
		responseButton2Object.SetActive (responseButton2Text.text != string.Empty);
		responseButton3Object.SetActive (responseButton3Text.text != string.Empty);

	}

	/// <summary>
	/// Ignores new calls while PayphoneMenu reports a call in progress. Every branch of DoCall
	/// clears that flag again.
	/// </summary>
	public void CallNumber (PHONE_NUMBERS thePhoneNumber)
	{
		if (!PayphoneMenu.instance.callInProgress) {
			PayphoneMenu.instance.callInProgress = true;
			StartCoroutine (DoCall (thePhoneNumber));
		}
	}

	/// <summary>
	/// Plays the ringing and the answer for a payphone call. The phone number is mapped to a
	/// character, and its availability decides how long the phone rings and whether a conversation
	/// follows. A number that matches no case keeps the defaults and is treated as not available
	/// with the stranger.
	/// </summary>
	IEnumerator DoCall (PHONE_NUMBERS thePhoneNumber)
	{
		CALL_RESPONSES callResp = CALL_RESPONSES.NOT_AVAILABLE;
		TRAMP_TYPES type = TRAMP_TYPES.STRANGER;

		switch (thePhoneNumber) {
		case PHONE_NUMBERS.BILL:
			type = TRAMP_TYPES.BILL;
			callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.BILL);
			break;
		case PHONE_NUMBERS.MAGGIE:
			type = TRAMP_TYPES.MAGGIE;
			callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.MAGGIE);
			break;
		case PHONE_NUMBERS.JOE:
			type = TRAMP_TYPES.JOE;
			callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.JOE);
			break;
		case PHONE_NUMBERS.DEALER:
			type = TRAMP_TYPES.STRANGER;
			callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.STRANGER);
			break;
		}

		switch (callResp) {
		case CALL_RESPONSES.NOT_AVAILABLE:
			//not available
			MusicManager.theMusicManager.PhoneRing ();
			// Not available rings for one full clip plus 70 percent of a second one, then the
			// player says nobody answered.
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length);
			MusicManager.theMusicManager.PhoneRing ();
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length * 0.7f);
			MusicManager.theMusicManager.StopSfx (MusicManager.theMusicManager.phoneRingClip);
			yield return new WaitForSeconds (0.2f);
			Tramp.theTramp.saySomething ("没人接……");
			PayphoneMenu.instance.callInProgress = false;
			break;
		case CALL_RESPONSES.HUNG_UP:
			MusicManager.theMusicManager.PhoneRing ();
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length);
			MusicManager.theMusicManager.PhoneRing ();
			// A hang-up is cut off after 10 percent of the second ring.
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length * 0.1f);
			MusicManager.theMusicManager.StopSfx (MusicManager.theMusicManager.phoneRingClip);
			yield return new WaitForSeconds (0.2f);
			Tramp.theTramp.saySomething ("他们挂了……");
			PayphoneMenu.instance.callInProgress = false;
			break;
		// Any other availability value plays nothing and just frees the payphone.
		default:
			PayphoneMenu.instance.callInProgress = false;
			break;
		case CALL_RESPONSES.ANSWERED_FROM_STREET:
		case CALL_RESPONSES.ANSWERED_FROM_PARK:
		case CALL_RESPONSES.ANSWERED_BUT_BUSY:
		case CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE:
			MusicManager.theMusicManager.PhoneRing ();
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length);
			MusicManager.theMusicManager.PhoneRing ();
			// Every answered case stops the second ring at 12 percent of its clip length.
			yield return new WaitForSeconds (MusicManager.theMusicManager.phoneRingClip.length * 0.12f);
			MusicManager.theMusicManager.StopSfx (MusicManager.theMusicManager.phoneRingClip);
			yield return new WaitForSeconds (0.2f);
			string getText = HomelessManager.instance.GetCharacterPhoneResponse (type);
			Vector3 spawnPos = new Vector3 (Tramp.theTramp.transform.position.x + 3.2f, Tramp.theTramp.transform.position.y + 2.35f, Tramp.theTramp.transform.position.z - 12f);	
			if (callResp != CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE) {
				MessageBubbleManager.instance.SayPhoneResponse (getText, spawnPos);
			} else {
				// When the player is already close, the reply is a plain bubble centred above the
				// player instead of the offset phone bubble, and the call ends instead of opening
				// a phone conversation.
				spawnPos = new Vector3 (Tramp.theTramp.transform.position.x, Tramp.theTramp.transform.position.y + 2.35f, Tramp.theTramp.transform.position.z - 12f);
				MessageBubbleManager.instance.SaySomething (getText, spawnPos);
			}
			yield return new WaitForSeconds (2.2f);
			if (callResp != CALL_RESPONSES.PLAYER_IS_ALREADY_CLOSE) {
				// Opens the phone conversation with no zoom. InitiateTalk runs the zoom-in and
				// SetupQuestions as usual.
				InitiateTalk (TalkZoomTypes.NO_ZOOM, type, CONVERSATION_TYPES.PHONE);
			} else {
				StopTalking ();
			}
			PayphoneMenu.instance.callInProgress = false;
			break;
		}
	}

	/// <summary>
	/// Returns Bill's reply text for a question. It also triggers side effects for some questions.
	/// Tip talk only makes the character talk, here with Talk(true), and leaves the text empty, so
	/// DoReponse shows no bubble.
	/// </summary>
	public Response GetBillResponse (QUESTION_TYPES theQuestionType, bool isPositive)
	{
		string resp = string.Empty;

		switch (theQuestionType) {
		case QUESTION_TYPES.NORMAL_TIP_TALK:
			HomelessManager.instance.GetCharacter (currentTrampType).Talk (true);		
			break;
		case QUESTION_TYPES.SHARE_NUMBERS:
			if (isPositive) {
				resp = "当然，等我把手机拿出来……";
			} else {
				resp = "啊……我跟你不是很熟。";
			}
			break;
		case QUESTION_TYPES.WHERE_ARE_YOU:
			CALL_RESPONSES callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.BILL);
			if (callResp == CALL_RESPONSES.ANSWERED_FROM_PARK) {
				resp = "我现在就在公园的桥边。";
			} else {
				resp = "你想跟我见面吗?遵照这些说明……";
			}
			// Marks the character's state as forced for today once the player has asked where it
			// is.
			HomelessManager.instance.GetCharacter (currentTrampType).stateForcedToday = true;
			break;
		case QUESTION_TYPES.GO_TO_PARK:
			if (isPositive) {
				resp = "嗯，可以；我们走。";
			} else {
				resp = "天有点晚了，得赶紧找收容所。";
			}
			break;
		case QUESTION_TYPES.SPECIAL_ACTION:
			// The checks run in order. A positive answer in the park comes first. Otherwise, a
			// perk total of 38 or more gives the reply about having nothing left to teach.
			// Otherwise, a park talk gives the reply about having taught already. Any other place
			// gives the reply that sends the player to the park. For example, a phone request with
			// a perk total of 40 is answered by the second reply.
			if (isPositive && currentConversationType == CONVERSATION_TYPES.PARK) {
				resp = "嗯，看样子你还算不错……行吧。";
			} else if (PerkManager.instance.GetPerkTotal () >= 38) {
				resp = "看样子你做的不错，我能教的都教你了……";
			} else if (currentConversationType == CONVERSATION_TYPES.PARK) {
				resp = "不行，我已经教过你了……";
			} else {
				resp = "不是这里，我们在公园里见。";
			}
			break;
		}

		Response reponse = new Response ();
		reponse.reponseText = resp;
		reponse.theQuestionType = theQuestionType;
		return reponse;
	}

	/// <summary>
	/// Same shape as GetBillResponse, but for Maggie. Tip talk calls Talk(false), and the
	/// special-action refusal depends only on whether the talk is in the park.
	/// </summary>
	public Response GetMaggieResponse (QUESTION_TYPES theQuestionType, bool isPositive)
	{
		string resp = string.Empty;

		switch (theQuestionType) {
		case QUESTION_TYPES.NORMAL_TIP_TALK:
			HomelessManager.instance.GetCharacter (currentTrampType).Talk (false);		
			break;
		case QUESTION_TYPES.SHARE_NUMBERS:
			if (isPositive) {
				resp = "哦，好，我们可以做……";
			} else {
				resp = "呃……我不认识你。";
			}
			break;
		case QUESTION_TYPES.WHERE_ARE_YOU:
			CALL_RESPONSES callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.MAGGIE);
			if (callResp == CALL_RESPONSES.ANSWERED_FROM_PARK) {
				resp = "我在公园里的露营地闲逛。";
			} else {
				resp = "我在乞讨；你可以过来找我。";
			}
			HomelessManager.instance.GetCharacter (currentTrampType).stateForcedToday = true;
			break;
		case QUESTION_TYPES.GO_TO_PARK:
			if (isPositive) {
				resp = "是啊，今天就到此为止吧。";
			} else {
				resp = "不行，现在太晚了，我很快就要睡觉了。";
			}
			break;
		case QUESTION_TYPES.SPECIAL_ACTION:
			if (isPositive) {
				resp = "好，我们来看看今天的状况如何……";
			} else if (currentConversationType == CONVERSATION_TYPES.PARK) {
				resp = "嗯，要不晚点在看吧，\n\n等我们有时间多赚点的时候？";
			} else {
				resp = "我们去公园吧，我宁可待在家里也不想花钱……";
			}
			break;
		}

		Response reponse = new Response ();
		reponse.reponseText = resp;
		reponse.theQuestionType = theQuestionType;
		return reponse;
	}

	/// <summary>
	/// Same shape as GetBillResponse, but for Joe. His special-action refusal checks addiction
	/// without the days-without tests TalkChoice2 uses.
	/// </summary>
	public Response GetJoeResponse (QUESTION_TYPES theQuestionType, bool isPositive)
	{
		string resp = string.Empty;

		switch (theQuestionType) {
		case QUESTION_TYPES.NORMAL_TIP_TALK:
			HomelessManager.instance.GetCharacter (currentTrampType).Talk (false);		
			break;
		case QUESTION_TYPES.SHARE_NUMBERS:
			if (isPositive) {
				resp = "嗯，保持联系是件好事……";
			} else {
				resp = "不行，我不会把我的号码给别人的。";
			}
			break;
		case QUESTION_TYPES.WHERE_ARE_YOU:
			CALL_RESPONSES callResp = HomelessManager.instance.GetCharacterCallAvailability (TRAMP_TYPES.JOE);
			if (callResp == CALL_RESPONSES.ANSWERED_FROM_PARK) {
				resp = "我现在在公园里，可能一会儿就会回来。";
			} else {
				resp = "我现在在外面，这边。";
			}
			HomelessManager.instance.GetCharacter (currentTrampType).stateForcedToday = true;
			break;
		case QUESTION_TYPES.GO_TO_PARK:
			if (isPositive) {
				resp = "现在吗?好，可以。";
			} else {
				resp = "我马上就要去那儿了，不过只是去睡觉。下次?";
			}
			break;
		case QUESTION_TYPES.SPECIAL_ACTION:
			bool addictionCheck = false;
			// True for any of the three addictions, whatever the abstinence counters are. It only
			// picks which refusal text is shown.
			if (MaladyManager.instance.HasMalady (MaladyTypes.CIG_ADDICT)
			    || MaladyManager.instance.HasMalady (MaladyTypes.ALC_ADDICT)
			    || MaladyManager.instance.HasMalady (MaladyTypes.DRUGS_ADDICT)) {
				addictionCheck = true;
			}

			if (isPositive) {
				resp = "嗯，你可以随时来找我。";
			} else if (!addictionCheck) {
				resp = "真的吗?你看起来很清醒，也很干净。";
			} else {
				resp = "我看得出你并没有尽力。\n你得再多努把力戒掉它……";
			}
			break;
		}

		Response reponse = new Response ();
		reponse.reponseText = resp;
		reponse.theQuestionType = theQuestionType;
		return reponse;
	}

	/// <summary>
	/// Reply texts for the stranger. The go-to-park and where-are-you questions get a fixed reply
	/// whatever the positive flag says.
	/// </summary>
	public Response GetDealerResponse (QUESTION_TYPES theQuestionType, bool isPositive)
	{
		string resp = string.Empty;

		switch (theQuestionType) {
		case QUESTION_TYPES.NORMAL_TIP_TALK:
			HomelessManager.instance.GetCharacter (currentTrampType).Talk (false);		
			break;
		case QUESTION_TYPES.SHARE_NUMBERS:
			if (isPositive) {
				resp = "嗯，以后你随时可以打电话给我……";
			} else {
				resp = "不行，我不会把我的号码给别人的。";
			}
			break;
		case QUESTION_TYPES.WHERE_ARE_YOU:
			resp = "你可以在这边找到我……";
			HomelessManager.instance.GetCharacter (currentTrampType).stateForcedToday = true;
			break;
		case QUESTION_TYPES.GO_TO_PARK:
			resp = "现在吗?好，可以。";
			break;
		case QUESTION_TYPES.SPECIAL_ACTION:
			if (isPositive) {
				resp = "啊，现在有钱给了吗?";
			} else {
				resp = "不，我没东西可以给你。";
			}
			break;
		}

		Response reponse = new Response ();
		reponse.reponseText = resp;
		reponse.theQuestionType = theQuestionType;
		return reponse;
	}

	/// <summary>
	/// Scripted park scene that unlocks Maggie's option. It zooms in like DoZoom but leaves the
	/// reply panel off-screen. Four timed lines are spoken, then the panel slides in, and input is
	/// enabled only after that, so no choice can be clicked while the lines play.
	/// </summary>
	IEnumerator DoSyndicateUnlockZoom ()
	{
		isShowing = true;	
		Vector3 origPos = bridgeZoomObject.transform.localPosition;
		Vector3 origZoomed = bridgeZoomedPosition;
		GameObject zoomObject = bridgeZoomObject;
		// CAMP uses the camp zoom target and moves the camp menu aside. NO_ZOOM moves the bridge
		// menu aside. Any other value keeps the bridge zoom target and moves no menu.
		if (currentType == TalkZoomTypes.CAMP) {
			origPos = campZoomObject.transform.localPosition;
			origZoomed = campZoomedPosition;
			zoomObject = campZoomObject;
			CampMenu.instance.DoPanelMoveBack ();
		} else if (currentType == TalkZoomTypes.NO_ZOOM) {
			BridgeMenu.instance.DoPanelMoveBack ();
			zoomObject = bridgeZoomObject;
		}

		float speed = 1f;
		// The z value is forced to 0 on both targets, so only x and y are animated.
		bottomBorderPosition = new Vector3 (bottomBorderPosition.x, bottomBorderPosition.y, 00f);
		origZoomed = new Vector3 (origZoomed.x, origZoomed.y, 00f);	

		if (currentType != TalkZoomTypes.NO_ZOOM) {
			iTween.ScaleTo (zoomObject, zoomAmount, 1.5f);
		}
		float t = 0f;
		// At speed 1 this loop runs for about one second. Each frame moves the current position a
		// fraction t of the remaining distance, so the motion speeds up as t grows. Alpha uses t
		// times 2, and Mathf.Lerp clamps, so the panel is fully visible from t = 0.5.
		while (t < 1f) {
			if (currentType != TalkZoomTypes.NO_ZOOM) {
				zoomObject.transform.localPosition = Vector3.Lerp (zoomObject.transform.localPosition, origZoomed, t);
			}
			bottomBorder.transform.localPosition = Vector3.Lerp (bottomBorder.transform.localPosition, bottomBorderPosition, t);
			talkCanvasGroup.alpha = Mathf.Lerp (0f, 1f, t * 2f);
			yield return null;
			t += Time.deltaTime * speed;
		}

		string line = "我在想，你看起来是个可靠的人…";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.MAGGIE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "…你可以跟我们一块儿，我们可以把钱凑在一起分一分。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.MAGGIE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "这样我们当中如果有人缺钱了，还可以填饱肚子！";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.MAGGIE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "如果晚上有空可以来找我……";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.MAGGIE).SaySomething (line);
		yield return new WaitForSeconds (1.7f);
		float slideT = 0;
		float panelX;
		// Same slide as the one inside DoZoom's loop, run separately after the lines. It eases
		// thePanel's x toward -240 over about one second.
		while (slideT < 1f) {
			panelX = thePanel.localPosition.x;
			panelX = Mathf.Lerp (panelX, -240f, slideT);
			thePanel.localPosition = new Vector3 (panelX, thePanel.localPosition.y, thePanel.localPosition.z);
			yield return null;
			slideT += Time.deltaTime * speed;
		}

		talkCanvasGroup.blocksRaycasts = talkCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Bill's unlock scene, with the same zoom and slide steps as DoSyndicateUnlockZoom but his own
	/// four lines and a 1.9 second pause before the slide.
	/// </summary>
	IEnumerator DoTeachingUnlockZoom ()
	{
		isShowing = true;	
		Vector3 origPos = bridgeZoomObject.transform.localPosition;
		Vector3 origZoomed = bridgeZoomedPosition;
		GameObject zoomObject = bridgeZoomObject;
		if (currentType == TalkZoomTypes.CAMP) {
			origPos = campZoomObject.transform.localPosition;
			origZoomed = campZoomedPosition;
			zoomObject = campZoomObject;
			CampMenu.instance.DoPanelMoveBack ();
		} else if (currentType == TalkZoomTypes.NO_ZOOM) {
			BridgeMenu.instance.DoPanelMoveBack ();
			zoomObject = bridgeZoomObject;
		}

		float speed = 1f;
		bottomBorderPosition = new Vector3 (bottomBorderPosition.x, bottomBorderPosition.y, 00f);
		origZoomed = new Vector3 (origZoomed.x, origZoomed.y, 00f);	

		if (currentType != TalkZoomTypes.NO_ZOOM) {
			iTween.ScaleTo (zoomObject, zoomAmount, 1.5f);
		}
		float t = 0f;
		while (t < 1f) {
			if (currentType != TalkZoomTypes.NO_ZOOM) {
				zoomObject.transform.localPosition = Vector3.Lerp (zoomObject.transform.localPosition, origZoomed, t);
			}
			bottomBorder.transform.localPosition = Vector3.Lerp (bottomBorder.transform.localPosition, bottomBorderPosition, t);
			talkCanvasGroup.alpha = Mathf.Lerp (0f, 1f, t * 2f);
			yield return null;
			t += Time.deltaTime * speed;
		}

		string line = "喂。\n你表现不错……";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.BILL).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "……要不我来教教你该怎么样\n在这条街上混吧。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.BILL).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "我上岁数了，经历了不少酸甜苦辣，\n也许我的故事能给你提供些帮助……";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.BILL).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "……但前提是你要善待这里的人。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.BILL).SaySomething (line);
		yield return new WaitForSeconds (1.9f);
		float slideT = 0;
		float panelX;
		while (slideT < 1f) {
			panelX = thePanel.localPosition.x;
			panelX = Mathf.Lerp (panelX, -240f, slideT);
			thePanel.localPosition = new Vector3 (panelX, thePanel.localPosition.y, thePanel.localPosition.z);
			yield return null;
			slideT += Time.deltaTime * speed;
		}

		talkCanvasGroup.blocksRaycasts = talkCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Joe's unlock scene, with the same zoom and slide steps as DoSyndicateUnlockZoom, his own
	/// lines and a 1.9 second pause.
	/// </summary>
	IEnumerator DoJoeSupportUnlockZoom ()
	{
		isShowing = true;	
		Vector3 origPos = bridgeZoomObject.transform.localPosition;
		Vector3 origZoomed = bridgeZoomedPosition;
		GameObject zoomObject = bridgeZoomObject;
		if (currentType == TalkZoomTypes.CAMP) {
			origPos = campZoomObject.transform.localPosition;
			origZoomed = campZoomedPosition;
			zoomObject = campZoomObject;
			CampMenu.instance.DoPanelMoveBack ();
		} else if (currentType == TalkZoomTypes.NO_ZOOM) {
			BridgeMenu.instance.DoPanelMoveBack ();
			zoomObject = bridgeZoomObject;
		}

		float speed = 1f;
		bottomBorderPosition = new Vector3 (bottomBorderPosition.x, bottomBorderPosition.y, 00f);
		origZoomed = new Vector3 (origZoomed.x, origZoomed.y, 00f);	

		if (currentType != TalkZoomTypes.NO_ZOOM) {
			iTween.ScaleTo (zoomObject, zoomAmount, 1.5f);
		}
		float t = 0f;
		while (t < 1f) {
			if (currentType != TalkZoomTypes.NO_ZOOM) {
				zoomObject.transform.localPosition = Vector3.Lerp (zoomObject.transform.localPosition, origZoomed, t);
			}
			bottomBorder.transform.localPosition = Vector3.Lerp (bottomBorder.transform.localPosition, bottomBorderPosition, t);
			talkCanvasGroup.alpha = Mathf.Lerp (0f, 1f, t * 2f);
			yield return null;
			t += Time.deltaTime * speed;
		}

		string line = "嘿。我来是想对你的帮助说声谢谢。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.JOE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "如果以后你也需要帮助……";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.JOE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "……我随时都会帮你的。也可以找我做买卖，我这儿还是有几样好东西的。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.JOE).SaySomething (line);
		yield return new WaitForSeconds (3.95f);
		line = "……只是别掉进和我一样的坑里。";
		HomelessManager.instance.GetCharacter (TRAMP_TYPES.JOE).SaySomething (line);
		yield return new WaitForSeconds (1.9f);
		float slideT = 0;
		float panelX;
		while (slideT < 1f) {
			panelX = thePanel.localPosition.x;
			panelX = Mathf.Lerp (panelX, -240f, slideT);
			thePanel.localPosition = new Vector3 (panelX, thePanel.localPosition.y, thePanel.localPosition.z);
			yield return null;
			slideT += Time.deltaTime * speed;
		}

		talkCanvasGroup.blocksRaycasts = talkCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Normal zoom-in. The reply panel slides toward x = -240 within the same loop as the zoom and
	/// border move, so the choices arrive together with the fade-in.
	/// </summary>
	IEnumerator DoZoom ()
	{
		isShowing = true;	
		Vector3 origPos = bridgeZoomObject.transform.localPosition;
		Vector3 origZoomed = bridgeZoomedPosition;
		GameObject zoomObject = bridgeZoomObject;
		if (currentType == TalkZoomTypes.CAMP) {
			origPos = campZoomObject.transform.localPosition;
			origZoomed = campZoomedPosition;
			zoomObject = campZoomObject;
			CampMenu.instance.DoPanelMoveBack ();
		} else if (currentType == TalkZoomTypes.NO_ZOOM) {
			BridgeMenu.instance.DoPanelMoveBack ();
			zoomObject = bridgeZoomObject;
		}

		float speed = 1f;
		bottomBorderPosition = new Vector3 (bottomBorderPosition.x, bottomBorderPosition.y, 00f);
		origZoomed = new Vector3 (origZoomed.x, origZoomed.y, 00f);	

		if (currentType != TalkZoomTypes.NO_ZOOM) {
			iTween.ScaleTo (zoomObject, zoomAmount, 1.5f);
		}
		float t = 0f;
		float panelX;
		while (t < 1f) {
			if (currentType != TalkZoomTypes.NO_ZOOM) {
				zoomObject.transform.localPosition = Vector3.Lerp (zoomObject.transform.localPosition, origZoomed, t);
			}
			panelX = thePanel.localPosition.x;
			panelX = Mathf.Lerp (panelX, -240f, t);
			thePanel.localPosition = new Vector3 (panelX, thePanel.localPosition.y, thePanel.localPosition.z);
			bottomBorder.transform.localPosition = Vector3.Lerp (bottomBorder.transform.localPosition, bottomBorderPosition, t);
			talkCanvasGroup.alpha = Mathf.Lerp (0f, 1f, t * 2f);
			yield return null;
			t += Time.deltaTime * speed;
		}

		// Stops the camp menu's ShowSpeech coroutine before showing Maggie's or Joe's speech
		// object, so the two do not fight over the same speech display.
		CampMenu.instance.StopCoroutine ("ShowSpeech");
		if (currentTrampType == TRAMP_TYPES.MAGGIE) {
			CampMenu.instance.maggieSpeechObject.SetActive (true);
		}
		if (currentTrampType == TRAMP_TYPES.JOE) {
			CampMenu.instance.joeSpeechObject.SetActive (true);
		}
		HomelessManager.instance.GetCharacter (currentTrampType).Talk (false);
		// Input is enabled only after the animation, so choices cannot be clicked mid-zoom.
		talkCanvasGroup.blocksRaycasts = talkCanvasGroup.interactable = true;
	}

	/// <summary>
	/// Reverses the zoom-in. The target always eases to local position zero, including in NO_ZOOM,
	/// and the border returns to the position saved in Awake. The panel slides out toward x = -550
	/// while alpha reaches 0 by t = 0.5. The state flags are cleared only at the end.
	/// </summary>
	IEnumerator DoZoomOut ()
	{
		Vector3 origPos = Vector3.zero;

		GameObject zoomObject = bridgeZoomObject;
		// Every type other than CAMP brings the bridge menu back, NO_ZOOM included.
		if (currentType == TalkZoomTypes.CAMP) {
			CampMenu.instance.DoPanelMoveIn ();
			zoomObject = campZoomObject;
		} else {
			BridgeMenu.instance.DoPanelMoveIn ();
			zoomObject = bridgeZoomObject;
		}

		float speed = 1f;

		// Scale is reset to one only when a zoom-in actually scaled the object.
		if (currentType != TalkZoomTypes.NO_ZOOM) {
			iTween.ScaleTo (zoomObject, Vector3.one, 1.5f);
		}
		float t = 0f;
		float panelX;
		while (t < 1f) {
			zoomObject.transform.localPosition = Vector3.Lerp (zoomObject.transform.localPosition, origPos, t);
			bottomBorder.transform.localPosition = Vector3.Lerp (bottomBorder.transform.localPosition, origBottomBorderPos, t);
			talkCanvasGroup.alpha = Mathf.Lerp (1f, 0f, t * 2f);
			panelX = thePanel.localPosition.x;
			panelX = Mathf.Lerp (panelX, -550f, t);
			thePanel.localPosition = new Vector3 (panelX, thePanel.localPosition.y, thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime * speed;
		}

		// Cleared here as well as in StopTalking, so a reply started during the zoom-out does not
		// leave the guard set.
		responseInProgress = false;
		isShowing = false;
		talkCanvasGroup.blocksRaycasts = talkCanvasGroup.interactable = false;
	}
}

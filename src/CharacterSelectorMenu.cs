/*
 * Drives a character-select screen with five class portraits, each a male and a female Image, plus
 * star badges, lock labels, a description line and a random fact line. Start caches components,
 * tints unlocked portraits and shows star badges from ProgressionManager state. The public Select*
 * handlers route into SelectCharacter, which checks the unlock, stores the class in
 * ProgressionManager, saves, picks the current and previous Image for the active visual and starts
 * the DoSelection swap animation. ToggleGender and TransButton change gender state in
 * ProgressionManager and recolour every portrait so that only the selected one ends white. The
 * movingCharacters flag and StopAllCoroutines keep selection animations from overlapping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Its public methods take no arguments and return void, so they fit UI button events; nothing in
/// this class calls them.
/// </summary>
public class CharacterSelectorMenu : MonoBehaviour {

	/// <summary>
	/// Screen position of the centre slot, taken from the poverty portrait in Start; DoSelection
	/// moves whichever character is selected to this point.
	/// </summary>
	private Vector3 selectedPosition;
	private Vector3 position1;
	private Vector3 position2;
	private Vector3 position3;
	private Vector3 position4;

	/// <summary>
	/// Receives UpdateRealityUI once in Start and again after each accepted class change.
	/// </summary>
	public Manager theManager;

	/// <summary>
	/// Male portraits; Start reads an Image and a Button from each, and DoSelection moves their
	/// transforms when the selection changes.
	/// </summary>
	public GameObject povertyObject;
	public GameObject veteranObject;
	public GameObject mentalObject;
	public GameObject abandonedObject;
	public GameObject addictObject;

	/// <summary>
	/// Female counterparts of the portraits above; this class only reads their Image and changes
	/// its colour.
	/// </summary>
	public GameObject povertyObjectFemale;
	public GameObject veteranObjectFemale;
	public GameObject mentalObjectFemale;
	public GameObject abandonedObjectFemale;
	public GameObject addictObjectFemale;

	/// <summary>
	/// Lock labels for the four lockable classes; Start hides each one whose class
	/// ProgressionManager reports unlocked. Poverty has no label and no unlock check.
	/// </summary>
	public GameObject veteranLockText;
	public GameObject mentalLockText;
	public GameObject abandonedLockText;
	public GameObject addictLockText;

	private Button veteranButton;
	private Button povertyButton;
	private Button mentalButton;
	private Button abandonedButton;
	private Button addictButton;

	/// <summary>
	/// Cached in Start. In the gender handlers their colour encodes state: white for the selected
	/// class, unlockedColour when unlocked, black when locked, and clear while the female set is
	/// showing.
	/// </summary>
	private Image povertyImage;
	private Image veteranImage;
	private Image mentalImage;
	private Image abandonedImage;
	private Image addictImage;

	private Image povertyImageFemale;
	private Image veteranImageFemale;
	private Image mentalImageFemale;
	private Image abandonedImageFemale;
	private Image addictImageFemale;

	/// <summary>
	/// Star badges; Start activates each one only when that class's max reality level is above
	/// zero, and each must carry a BoxCollider used for its tooltip.
	/// </summary>
	public Image povertyStarImage;
	public Image addictStarImage;
	public Image veteranStarImage;
	public Image mentalStarImage;
	public Image abandonedStarImage;

	/// <summary>
	/// DoSelection fades these: every group but the selected class's goes towards 0, all are zeroed
	/// at the snap, then the selected one fades back to 1.
	/// </summary>
	public CanvasGroup povertyStarGroup;
	public CanvasGroup addictStarGroup;
	public CanvasGroup veteranStarGroup;
	public CanvasGroup mentalStarGroup;
	public CanvasGroup abandonedStarGroup;

	/// <summary>
	/// Faded to clear during the portrait swap, refilled by SetDescriptionText, then faded back to
	/// white.
	/// </summary>
	public Text descriptionText;

	/// <summary>
	/// The male portrait GameObject in the centre slot; SelectCharacter compares against it to
	/// ignore a repeat pick, and DoSelection moves it and previousSelectedCharacter.
	/// </summary>
	private GameObject currentSelectedCharacter;
	private GameObject previousSelectedCharacter;

	/// <summary>
	/// Male or female Image chosen by isFemaleVisual; DoSelection fades the current one to white
	/// and the previous one to unlockedColour, and the gender handlers remap both to the visible
	/// set.
	/// </summary>
	private Image currentCharacterImage;
	private Image previousCharacterImage;

	public Text didYouKnowText;

	/// <summary>
	/// True during the swap phase of DoSelection; SelectCharacter returns at once while it is set,
	/// so a click during the move is dropped, not queued.
	/// </summary>
	private bool movingCharacters;

	/// <summary>
	/// Tint for unlocked portraits that are not selected; the selected one is white.
	/// </summary>
	public Color unlockedColour;

	/// <summary>
	/// Raised to last sibling during selection so it draws above the portrait that was just raised.
	/// </summary>
	public GameObject tooltipUIObject;

	/// <summary>
	/// Tooltip colliders on the star images; DoSelection disables all five and re-enables only the
	/// selected class's.
	/// </summary>
	private BoxCollider povertyStarTooltipCollider;
	private BoxCollider mentalStarTooltipCollider;
	private BoxCollider addictStarTooltipCollider;
	private BoxCollider veteranStarTooltipCollider;
	private BoxCollider abandonedStarTooltipCollider;


	//Gender TOGGLE
	public Image genderIcon;

	/// <summary>
	/// genderIcon shows one of these per gender; maleSprite and femaleSprite also go on transImage.
	/// </summary>
	public Sprite maleSprite;
	public Sprite femaleSprite;
	public Sprite transSprite;
	public Sprite enbySprite;

	/// <summary>
	/// Put on transImage instead of the female and male sprites when the gender is OTHER: number1
	/// for the female visual, number2 for the male one.
	/// </summary>
	public Sprite number1;
	public Sprite number2;

	/// <summary>
	/// Faded to 0 and made non-interactive while the swap animation runs, then restored in its
	/// second phase.
	/// </summary>
	public CanvasGroup genderButtonGroup;
	/// <summary>
	/// Faded in for TRANS and out for MALE by the two fade coroutines, which also set whether it
	/// takes input.
	/// </summary>
	public CanvasGroup transGroup;
	public Image transImage;
	public Image transToImage;

	public Sprite chevronSprite;
	public Sprite questionMarkSprite;

	/// <summary>
	/// Enabled only while the gender is OTHER; ToggleGender disables it first on every call.
	/// </summary>
	public Text visageText;

	/// <summary>
	/// Caches every Image, Button and collider once; later methods use only these fields, so each
	/// referenced object must already carry those components when Start runs.
	/// </summary>
	void Start () 
	{
		// Poverty's portrait is taken as the initial selection, and its current position becomes
		// selectedPosition.
		currentSelectedCharacter = povertyObject;
		selectedPosition = povertyObject.transform.position;

		position1 = addictObject.transform.position;
		position2 = veteranObject.transform.position;
		position3 = mentalObject.transform.position;
		position4 = abandonedObject.transform.position;

		povertyImage = povertyObject.GetComponent<Image>();
		veteranImage = veteranObject.GetComponent<Image>();
		mentalImage = mentalObject.GetComponent<Image>();
		abandonedImage = abandonedObject.GetComponent<Image>();
		addictImage = addictObject.GetComponent<Image>();

		povertyImageFemale = povertyObjectFemale.GetComponent<Image>();
		veteranImageFemale = veteranObjectFemale.GetComponent<Image>();
		mentalImageFemale = mentalObjectFemale.GetComponent<Image>();
		abandonedImageFemale = abandonedObjectFemale.GetComponent<Image>();
		addictImageFemale = addictObjectFemale.GetComponent<Image>();

		povertyButton = povertyObject.GetComponent<Button>();
		veteranButton = veteranObject.GetComponent<Button>();
		mentalButton = mentalObject.GetComponent<Button>();
		abandonedButton = abandonedObject.GetComponent<Button>();
		addictButton = addictObject.GetComponent<Button>();

		// Only unlocked classes are tinted here; locked portraits keep the colour the scene gives
		// them, and poverty, which has no lock, is not touched.
		if (ProgressionManager.instance.veteranUnlocked == true)
		{
			veteranImage.color = unlockedColour;
			veteranLockText.SetActive(false);
			veteranLockText.SetActive(false);
		}
		if (ProgressionManager.instance.mentalUnlocked == true)
		{
			mentalImage.color = unlockedColour;
			mentalLockText.SetActive(false);
		}
		if (ProgressionManager.instance.abandonedUnlocked == true)
		{
			abandonedImage.color = unlockedColour;
			abandonedLockText.SetActive(false);
		}
		if (ProgressionManager.instance.addictUnlocked == true)
		{
			addictImage.color = unlockedColour;
			addictLockText.SetActive(false);
		}

		povertyStarTooltipCollider = povertyStarImage.GetComponent<BoxCollider>();
		mentalStarTooltipCollider = mentalStarImage.GetComponent<BoxCollider>();
		veteranStarTooltipCollider = veteranStarImage.GetComponent<BoxCollider>();
		addictStarTooltipCollider = addictStarImage.GetComponent<BoxCollider>();
		abandonedStarTooltipCollider = abandonedStarImage.GetComponent<BoxCollider>();

		// A class with a max reality level of 0 shows no star badge; deactivating the object also
		// takes its tooltip collider out of play.
		povertyStarImage.gameObject.SetActive(ProgressionManager.instance.POVERTY_MAX_REALITY_LEVEL > 0);
		veteranStarImage.gameObject.SetActive(ProgressionManager.instance.VETERAN_MAX_REALITY_LEVEL > 0);
		addictStarImage.gameObject.SetActive(ProgressionManager.instance.ADDICT_MAX_REALITY_LEVEL > 0);
		mentalStarImage.gameObject.SetActive(ProgressionManager.instance.MENTAL_MAX_REALITY_LEVEL > 0);
		abandonedStarImage.gameObject.SetActive(ProgressionManager.instance.ABANDONED_MAX_REALITY_LEVEL > 0);

		// The gender is reset to MALE, as the story screen's gender buttons start, unless a saved run
		// is there to continue with its own.
		if (PlayerPrefs.GetInt("saveExists", 0) == 0)
			ProgressionManager.instance.currentGender = GENDERS.MALE;
		// Runs after the gender reset above; SelectCharacter calls it again after each class
		// change.
		theManager.UpdateRealityUI();

		// Draws the first random fact; each later DoDidYouKnowText call draws again.
		DoDidYouKnowText();
	}

	/// <summary>
	/// Each Select* handler passes its own enum value to SelectCharacter, which does all the
	/// checking.
	/// </summary>
	public void SelectPoverty()
	{
		SelectCharacter(GameManager.CHARACTER_CLASS.POVERTY);	
	}

	public void SelectVeteran()
	{
		SelectCharacter(GameManager.CHARACTER_CLASS.VETERAN);	
	}

	public void SelectMental()
	{
		SelectCharacter(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS);	
	}

	public void SelectAbandoned()
	{
		SelectCharacter(GameManager.CHARACTER_CLASS.ABANDONED);	
	}

	public void SelectAddict()
	{
		SelectCharacter(GameManager.CHARACTER_CLASS.ADDICT);	
	}

	/// <summary>
	/// Switches to the given class. It is ignored while an animation runs, ignored with a NegClick
	/// when the class is locked, and ignored silently when the class is already selected. Otherwise
	/// it stores the class, saves, resolves the Images to fade, refreshes the reality UI and
	/// restarts DoSelection. Example: with veteran selected and addict unlocked, clicking addict
	/// makes previousCharacterClass VETERAN, currentSelectedCharacter addictObject, and the veteran
	/// and addict Images of the visible set the previous and current Images.
	/// </summary>
	private void SelectCharacter(GameManager.CHARACTER_CLASS theCharacter)
	{
		if(movingCharacters == true)
			return;

		// Read before the switch overwrites it, so the previous Image can be found further down.
		var previousCharacterClass = ProgressionManager.instance.currentCharacterClass;

		// Assigned before any check; because every accepted call sets it again here, a rejected
		// call leaves nothing stale for DoSelection.
		previousSelectedCharacter = currentSelectedCharacter;

		switch(theCharacter)
		{
		case(GameManager.CHARACTER_CLASS.POVERTY):
			// Poverty has no unlock check, so it can always be selected.
			if (currentSelectedCharacter == povertyObject)
				return;
			currentSelectedCharacter = povertyObject;
			ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.POVERTY;
			break;
			
		case(GameManager.CHARACTER_CLASS.VETERAN):
			// A locked class plays the negative click and changes nothing: no save, no UI refresh,
			// no animation.
			if(ProgressionManager.instance.veteranUnlocked == false)
			{
				MusicManager.theMusicManager.NegClick();
				return;		
			}
			if (currentSelectedCharacter == veteranObject)
				return;
			currentSelectedCharacter = veteranObject;
			ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.VETERAN;
			break;

		case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
			if(ProgressionManager.instance.mentalUnlocked == false)
			{
				MusicManager.theMusicManager.NegClick();
				return;		
			}
			if (currentSelectedCharacter == mentalObject)
				return;
			currentSelectedCharacter = mentalObject;
			ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.MENTAL_ILLNESS;
			break;

		case(GameManager.CHARACTER_CLASS.ABANDONED):
			if(ProgressionManager.instance.abandonedUnlocked == false)
			{
				MusicManager.theMusicManager.NegClick();
				return;		
			}
			if (currentSelectedCharacter == abandonedObject)
				return;
			currentSelectedCharacter = abandonedObject;
			ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.ABANDONED;
			break;

		case(GameManager.CHARACTER_CLASS.ADDICT):
			if(ProgressionManager.instance.addictUnlocked == false)
			{
				MusicManager.theMusicManager.NegClick();
				return;		
			}
			if (currentSelectedCharacter == addictObject)
				return;

			currentSelectedCharacter = addictObject;
			ProgressionManager.instance.currentCharacterClass = GameManager.CHARACTER_CLASS.ADDICT;
			break;
		}

		// Reached only for an accepted change of class.
		MusicManager.theMusicManager.BigClick();

		// Persists the new class right away, before any animation plays.
		ProgressionManager.instance.SaveData();

		// Both Images come from the set matching the current visual, because the male and female
		// portraits are separate Images and only one set is coloured in.
		if(ProgressionManager.instance.isFemaleVisual == true)
		{
			switch(previousCharacterClass) 
			{
			case(GameManager.CHARACTER_CLASS.ABANDONED):
				previousCharacterImage = abandonedImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.ADDICT):
				previousCharacterImage = addictImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
				previousCharacterImage = mentalImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.POVERTY):
				previousCharacterImage = povertyImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.VETERAN):
				previousCharacterImage = veteranImageFemale;
				break;
			}


			var charClassthing = ProgressionManager.instance.currentCharacterClass;


			switch(charClassthing) 
			{
			case(GameManager.CHARACTER_CLASS.ABANDONED):
				currentCharacterImage = abandonedImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.ADDICT):
				currentCharacterImage = addictImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
				currentCharacterImage = mentalImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.POVERTY):
				currentCharacterImage = povertyImageFemale;
				break;
				
			case(GameManager.CHARACTER_CLASS.VETERAN):
				currentCharacterImage = veteranImageFemale;
				break;
			}
		}
		else
		{
			switch(previousCharacterClass) 
			{
			case(GameManager.CHARACTER_CLASS.ABANDONED):
				previousCharacterImage = abandonedImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.ADDICT):
				previousCharacterImage = addictImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
				previousCharacterImage = mentalImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.POVERTY):
				previousCharacterImage = povertyImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.VETERAN):
				previousCharacterImage = veteranImage;
				break;
			}



			switch(ProgressionManager.instance.currentCharacterClass) 
			{
			case(GameManager.CHARACTER_CLASS.ABANDONED):
				currentCharacterImage = abandonedImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.ADDICT):
				currentCharacterImage = addictImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
				currentCharacterImage = mentalImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.POVERTY):
				currentCharacterImage = povertyImage;
				break;
				
			case(GameManager.CHARACTER_CLASS.VETERAN):
				currentCharacterImage = veteranImage;
				break;
			}
		}
		
		
		// Lets theManager update its reality UI for the newly stored class.
		theManager.UpdateRealityUI();
		
		// Stopping every coroutine on this object cancels a running DoSelection and also any trans
		// button fade that ToggleGender started, so only one selection animation drives the
		// portraits.
		StopAllCoroutines();
		StartCoroutine(DoSelection());
	}

	/// <summary>
	/// Runs in two phases. Phase one trades the new and old portraits' positions, fades the new
	/// Image to white and the old one to unlockedColour, hides the description and the other star
	/// groups, then snaps everything to its final value once f passes 0.3. Phase two writes the new
	/// description and fades it, the selected star group and the gender buttons back in. f rises by
	/// deltaTime*0.4 per frame, so 0.3 is reached after 0.3/0.4 = 0.75 s at any frame rate.
	/// </summary>
	IEnumerator DoSelection()
	{
		//Start move anim

		Vector3 savedCharacterPosition = currentSelectedCharacter.transform.position;
		
		// Gender buttons are shut off during the move, since ToggleGender and TransButton reassign
		// the Images and colours this loop is fading.
		genderButtonGroup.interactable = false;
		genderButtonGroup.blocksRaycasts = false;
		
		movingCharacters = true;

		genderButtonGroup.alpha = 0;

		// Raising the new portrait draws it over the others while it moves; the tooltip is raised
		// after it so that it stays on top.
		currentSelectedCharacter.transform.SetAsLastSibling();
		tooltipUIObject.transform.SetAsLastSibling();

		// Defaults to the poverty group; the switch below replaces it for every other class.
		var currentStarGroup = povertyStarGroup;

		// All tooltip colliders are turned off first so that only the selected class's star
		// responds.
		povertyStarTooltipCollider.enabled = false;
		addictStarTooltipCollider.enabled = false;
		veteranStarTooltipCollider.enabled = false;
		mentalStarTooltipCollider.enabled = false;
		abandonedStarTooltipCollider.enabled = false;

		switch(ProgressionManager.instance.currentCharacterClass) 
		{
		case(GameManager.CHARACTER_CLASS.POVERTY):
			povertyStarTooltipCollider.enabled = true;
			break;

		case(GameManager.CHARACTER_CLASS.VETERAN):
			currentStarGroup = veteranStarGroup;
			veteranStarTooltipCollider.enabled = true;
			break;

		case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
			currentStarGroup = mentalStarGroup;
			mentalStarTooltipCollider.enabled = true;
			break;

		case(GameManager.CHARACTER_CLASS.ABANDONED):
			currentStarGroup = abandonedStarGroup;
			abandonedStarTooltipCollider.enabled = true;
			break;

		case(GameManager.CHARACTER_CLASS.ADDICT):
			currentStarGroup = addictStarGroup;
			addictStarTooltipCollider.enabled = true;
			break;
		}



		for (float f = 0; f < 1; f += Time.deltaTime * 0.4f)
		{
			// Each lerp starts from the current value, not a fixed start, so the motion eases out
			// as f grows. The previous portrait heads to the point the new one held when the
			// coroutine began, so the two trade places.
			currentSelectedCharacter.transform.position = Vector3.Lerp(currentSelectedCharacter.transform.position, selectedPosition, f);
			previousSelectedCharacter.transform.position = Vector3.Lerp(previousSelectedCharacter.transform.position, savedCharacterPosition, f);
			
			currentCharacterImage.color = Color.Lerp(currentCharacterImage.color, Color.white, f);
			previousCharacterImage.color = Color.Lerp(previousCharacterImage.color, unlockedColour, f);
			descriptionText.color = Color.Lerp(descriptionText.color, Color.clear, f);
			
			// Every group except the selected class's fades towards 0; the snap step then zeroes
			// all five before phase two fades the selected one in.
			if(currentStarGroup != povertyStarGroup)
			{
				povertyStarGroup.alpha = Mathf.Lerp(povertyStarGroup.alpha, 0, f);
			}
			if(currentStarGroup != addictStarGroup)
			{
				addictStarGroup.alpha = Mathf.Lerp(addictStarGroup.alpha, 0, f);
			}
			if(currentStarGroup != veteranStarGroup)
			{
				veteranStarGroup.alpha = Mathf.Lerp(veteranStarGroup.alpha, 0, f);
			}
			if(currentStarGroup != abandonedStarGroup)
			{
				abandonedStarGroup.alpha = Mathf.Lerp(abandonedStarGroup.alpha, 0, f);
			}
			if(currentStarGroup != mentalStarGroup)
			{
				mentalStarGroup.alpha = Mathf.Lerp(mentalStarGroup.alpha, 0, f);
			}
			
			// Snap step: once f passes 0.3, every value is set to its target. Setting f to 1 makes
			// the loop exit after this frame's yield, because the increment then carries f past 1.
			if(f > 0.3f)
			{
				currentSelectedCharacter.transform.position = selectedPosition;
				previousSelectedCharacter.transform.position = savedCharacterPosition;
				
				currentCharacterImage.color = Color.white;
				
				povertyStarGroup.alpha = 0;
				mentalStarGroup.alpha = 0;
				veteranStarGroup.alpha = 0;
				abandonedStarGroup.alpha = 0;
				addictStarGroup.alpha = 0;
				
				previousCharacterImage.color = unlockedColour;
				
				f = 1;
				movingCharacters = false;
			}
			
			yield return null;
		}
		
		// Also cleared here in case one frame is long enough (deltaTime*0.4 over 0.7) to carry f
		// from at most 0.3 straight to 1 without entering the snap branch.
		movingCharacters = false;
		
		// The text changes while it is fully transparent, then fades in below.
		SetDescriptionText();

		genderButtonGroup.interactable = true;
		genderButtonGroup.blocksRaycasts = true;

		//EndMoveAnim
		for (float f = 0; f < 1; f += Time.deltaTime * 0.8f)
		{
			// Phase two: f rises by deltaTime*0.8, about 1/0.8 = 1.25 s, and each value eases from
			// where it stands towards its target, with no snap step.
			descriptionText.color = Color.Lerp(descriptionText.color, Color.white, f);

			currentStarGroup.alpha = Mathf.Lerp(currentStarGroup.alpha, 1, f);
			genderButtonGroup.alpha = Mathf.Lerp(genderButtonGroup.alpha, 1, f);
			yield return null;
		}
	}

	/// <summary>
	/// Sets a fixed description for the class stored in ProgressionManager; a class outside the
	/// five cases leaves the text as it was.
	/// </summary>
	private void SetDescriptionText()
	{
		switch(ProgressionManager.instance.currentCharacterClass) 
		{
		case(GameManager.CHARACTER_CLASS.POVERTY):
			descriptionText.text = "默认体验。开始时获得£5";
			break;
			
		case(GameManager.CHARACTER_CLASS.VETERAN):
			descriptionText.text = "开始时获得随机衣物、£7 & 特殊疾病。";
			break;

		case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
			descriptionText.text = "开始时获得£12 & 2 个随机精神疾病";
			break;

		case(GameManager.CHARACTER_CLASS.ABANDONED):
			descriptionText.text = "开始时获得物资，更快获得天赋&特殊疾病";
			break;

		case(GameManager.CHARACTER_CLASS.ADDICT):
			descriptionText.text = "开始时获得香烟&特殊成瘾性疾病";
			break;
		}
	}

	/// <summary>
	/// Each call draws a fresh random fact into didYouKnowText.
	/// </summary>
	public void DoDidYouKnowText()
	{
		didYouKnowText.text = GetDidYouKnowString();
	}

	/// <summary>
	/// The integer overload of Random.Range excludes its upper bound, so randomNumber runs from 0
	/// to 11 and each value has its own case, giving twelve equally likely facts.
	/// </summary>
	private string GetDidYouKnowString()
	{
		string theString = "你知道吗：近一半没有家庭的寄养儿童在离开看护中心后便成了流浪人员";

		var randomNumber = Random.Range(0, 12);

		switch(randomNumber)
		{
			case(0):
			theString = "你知道吗：逃离虐待或关系破裂是出现女性流浪人员的主要原因";
			break;

			case(1):
			theString = "你知道吗：流浪人员的平均预期寿命是44岁";
			break;

			case(2):
			theString = "你知道吗：流浪人员患精神疾病的可能性是正常人的5倍多";
			break;

			case(3):
			theString = "你知道吗：据报道，大约十分之一的流浪人员会被路人滋尿";
			break;

			case(4):
			theString = "你知道吗：超过十分之三的女性在成为流浪人员后遭到性侵";
			break;

			case(5):
			theString = "你知道吗：乞讨、街头滞留或流浪都是违法行为，在世界上许多城市中都会被逮捕，包括纽约和伦敦";
			break;

			case(6):
			theString = "你知道吗：在美国和亚洲的某些地区，收废品是流浪人员的主要收入来源。但在其他地方却很少见";
			break;

			case(7):
			theString = "你知道吗：由于基本没有机会享受医疗服务，很多流浪人员通过吸毒来自我治疗身心创伤";
			break;

			case(8):
			theString = "你知道吗：大约四分之一的流浪人员患有关节炎或其他慢性疼痛";
			break;

			case(9):
			theString = "你知道吗：大约四分之一的流浪人员是儿童";
			break;

			case(10):
			theString = "你知道吗：大多数流浪人员不会在街上出现，而是躲在青年旅馆、图书馆或社会福利机构里";
			break;

			case(11):
			theString = "你知道吗：城市中廉租房的匮乏是产生流浪人员的主要原因之一";
			break;
		}

		return theString;
	}

	//GENDER
	public void ToggleGender()
	{

		// Moves currentGender to the next GENDERS value and wraps from OTHER back to MALE; the ++
		// depends on the enum's declared order. It then sets icons and the trans button for that
		// gender and recolours every portrait: the selected class's visible Image white, other
		// unlocked ones unlockedColour, locked ones black, and the hidden set clear.
		if(ProgressionManager.instance.currentGender == GENDERS.OTHER)
		{
			ProgressionManager.instance.currentGender = GENDERS.MALE;
		}
		else
		{
			ProgressionManager.instance.currentGender++;
		}

		// Hidden on every step; only the OTHER case turns it back on.
		visageText.enabled = false;

		switch(ProgressionManager.instance.currentGender)
		{
			// MALE and FEMALE set isFemaleVisual outright; TRANS and OTHER leave it unchanged, so
			// their look follows the previous step or the trans button.
			case(GENDERS.MALE):

			// Both fades are stopped by name before one starts, so they never compete over
			// transGroup.alpha; StopCoroutine with a string only stops coroutines started with the
			// same string.
			StopCoroutine("FadeInTransButton");
			StopCoroutine("FadeOutTransButton");

			StartCoroutine("FadeOutTransButton");

			ProgressionManager.instance.isFemaleVisual = false;
			//Normal image
			genderIcon.sprite = maleSprite;

			//stop trans image

			break;

			case(GENDERS.FEMALE):

			ProgressionManager.instance.isFemaleVisual = true;

			genderIcon.sprite = femaleSprite;
			transImage.sprite = femaleSprite;

			//female image
			break;

			case(GENDERS.TRANS):

			StopCoroutine("FadeOutTransButton");
			StopCoroutine("FadeInTransButton");

			StartCoroutine("FadeInTransButton");

			transToImage.sprite = chevronSprite;
			genderIcon.sprite = transSprite;
			break;

			case(GENDERS.OTHER):
			
			transToImage.sprite = chevronSprite;
			genderIcon.sprite = enbySprite;
			transImage.sprite = number1;

			visageText.enabled = true;
			
			//genderText
			break;
		}




		//Make visual one

		switch(ProgressionManager.instance.currentCharacterClass) 
		{
		// Points currentCharacterImage at the selected class's Image in the set isFemaleVisual now
		// names, so the white tint at the end lands on the visible portrait.
		case(GameManager.CHARACTER_CLASS.ABANDONED):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = abandonedImageFemale;
			}
			else
			{
				currentCharacterImage = abandonedImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.ADDICT):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = addictImageFemale;
			}
			else
			{
				currentCharacterImage = addictImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = mentalImageFemale;
			}
			else
			{
				currentCharacterImage = mentalImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.POVERTY):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = povertyImageFemale;
			}
			else
			{
				currentCharacterImage = povertyImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.VETERAN):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = veteranImageFemale;
			}
			else
			{
				currentCharacterImage = veteranImage;
			}
			break;
		}










		// Female set visible: each male Image is cleared, and its female twin is white if
		// selected, unlockedColour if unlocked and black if locked. Poverty has no lock, so its
		// female Image is never black.
		if(ProgressionManager.instance.isFemaleVisual == true)
		{
			abandonedImage.color = Color.clear;
			if(ProgressionManager.instance.abandonedUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
				{
					abandonedImageFemale.color = Color.white;
				}
				else
				{
					abandonedImageFemale.color = unlockedColour;
				}
			}
			else
			{
				abandonedImageFemale.color = Color.black;
			}
			
			addictImage.color = Color.clear;
			if(ProgressionManager.instance.addictUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT)
				{
					addictImageFemale.color = Color.white;
				}
				else
				{
					addictImageFemale.color = unlockedColour;
				}
			}
			else
			{
				addictImageFemale.color = Color.black;
			}

			povertyImage.color = Color.clear;
			if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.POVERTY)
			{
				povertyImageFemale.color = Color.white;
			}
			else
			{
				povertyImageFemale.color = unlockedColour;
			}

			mentalImage.color = Color.clear;
			if(ProgressionManager.instance.mentalUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.MENTAL_ILLNESS)
				{
					mentalImageFemale.color = Color.white;
				}
				else
				{
					mentalImageFemale.color = unlockedColour;
				}
			}
			else
			{
				mentalImageFemale.color = Color.black;
			}

			//Vetr


			veteranImage.color = Color.clear;
			if(ProgressionManager.instance.veteranUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.VETERAN)
				{
					veteranImageFemale.color = Color.white;
				}
				else
				{
					veteranImageFemale.color = unlockedColour;
				}
			}
			else
			{
				veteranImageFemale.color = Color.black;
			}
			
			//previous
			if(previousCharacterImage == abandonedImage)
			{
				// previousCharacterImage moves to its twin in the visible set so the next
				// DoSelection fades a shown Image. At most one of these tests matches, because
				// each assignment yields a female Image that none of the later tests look for.
				previousCharacterImage = abandonedImageFemale;
			}
			
			if(previousCharacterImage == povertyImage)
			{
				previousCharacterImage = povertyImageFemale;
			}
			
			if(previousCharacterImage == mentalImage)
			{
				previousCharacterImage = mentalImageFemale;
			}
			
			if(previousCharacterImage == addictImage)
			{
				previousCharacterImage = addictImageFemale;
			}
			
			if(previousCharacterImage == veteranImage)
			{
				previousCharacterImage = veteranImageFemale;
			}
		}
		else
		{
			// Male set visible: mirrors the branch above, clearing each female Image and tinting
			// the male one by selection and unlock state.
			if(ProgressionManager.instance.abandonedUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
				{
					abandonedImage.color = Color.white;
				}
				else
				{
					abandonedImage.color = unlockedColour;
				}
			}
			else
			{
				abandonedImage.color = Color.black;
			}
			
			abandonedImageFemale.color = Color.clear;





			
			if(ProgressionManager.instance.addictUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT)
				{
					addictImage.color = Color.white;
				}
				else
				{
					addictImage.color = unlockedColour;
				}
			}
			else
			{
				addictImage.color = Color.black;
			}

			addictImageFemale.color = Color.clear;
			if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.POVERTY)
			{
				povertyImage.color = Color.white;
			}
			else
			{
				povertyImage.color = unlockedColour;
			}

			povertyImage.color = unlockedColour;
			povertyImageFemale.color = Color.clear;

			if(ProgressionManager.instance.mentalUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.MENTAL_ILLNESS)
				{
					mentalImage.color = Color.white;
				}
				else
				{
					mentalImage.color = unlockedColour;
				}
			}
			else
			{
				mentalImage.color = Color.black;
			}

			mentalImageFemale.color = Color.clear;
			if(ProgressionManager.instance.veteranUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.VETERAN)
				{
					veteranImage.color = Color.white;
				}
				else
				{
					veteranImage.color = unlockedColour;
				}
			}
			else
			{
				veteranImage.color = Color.black;
			}

			veteranImageFemale.color = Color.clear;
			
			//previous
			if(previousCharacterImage == abandonedImageFemale)
			{
				// Mirror of the remap above, moving previousCharacterImage back to the male set.
				previousCharacterImage = abandonedImage;
			}
			
			if(previousCharacterImage == povertyImageFemale)
			{
				previousCharacterImage = povertyImage;
			}
			
			if(previousCharacterImage == mentalImageFemale)
			{
				previousCharacterImage = mentalImage;
			}
			
			if(previousCharacterImage == addictImageFemale)
			{
				previousCharacterImage = addictImage;
			}
			
			if(previousCharacterImage == veteranImageFemale)
			{
				previousCharacterImage = veteranImage;
			}

		}

		// Applied last so the selected portrait ends white whatever the branch above gave it.
		currentCharacterImage.color = Color.white;
	}

	/// <summary>
	/// Makes transGroup take input at once, then fades alpha towards 1; f rises by deltaTime*2, so
	/// the loop lasts about 0.5 s.
	/// </summary>
	IEnumerator FadeInTransButton()
	{
		transGroup.interactable = true;
		transGroup.blocksRaycasts = true;

		for (float f = 0; f < 1; f += Time.deltaTime*2)
		{
			transGroup.alpha = Mathf.Lerp(transGroup.alpha, 1, f);
			yield return null;
		}
	}

	/// <summary>
	/// Input is cut off before the fade begins, so the button cannot be pressed while it fades out.
	/// </summary>
	IEnumerator FadeOutTransButton()
	{
		transGroup.interactable = false;
		transGroup.blocksRaycasts = false;

		for (float f = 0; f < 1; f += Time.deltaTime*2)
		{
			transGroup.alpha = Mathf.Lerp(transGroup.alpha, 0, f);
			yield return null;
		}
	}

	/// <summary>
	/// Flips isFemaleVisual without changing currentGender. It sets transImage to show the active
	/// visual, number1 or number2 for OTHER and the female or male sprite otherwise, then repeats
	/// ToggleGender's recolouring so only the selected class's Image in the newly visible set is
	/// white.
	/// </summary>
	public void TransButton()
	{
		ProgressionManager.instance.isFemaleVisual = !ProgressionManager.instance.isFemaleVisual;

		if(ProgressionManager.instance.isFemaleVisual == true)
		{
			if(ProgressionManager.instance.currentGender == GENDERS.OTHER)
			{
				transImage.sprite = number1;
			
			}
			else
			{
				transImage.sprite = femaleSprite;
			}
			 
			 
		}
		else
		{
			if(ProgressionManager.instance.currentGender == GENDERS.OTHER)
			{
				transImage.sprite = number2;
			
			}
			else
			{
				transImage.sprite = maleSprite;
			}
		}



		//Make visual one

		switch(ProgressionManager.instance.currentCharacterClass) 
		{
		// Same resolution as in ToggleGender, now using the flipped flag.
		case(GameManager.CHARACTER_CLASS.ABANDONED):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = abandonedImageFemale;
			}
			else
			{
				currentCharacterImage = abandonedImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.ADDICT):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = addictImageFemale;
			}
			else
			{
				currentCharacterImage = addictImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.MENTAL_ILLNESS):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = mentalImageFemale;
			}
			else
			{
				currentCharacterImage = mentalImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.POVERTY):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = povertyImageFemale;
			}
			else
			{
				currentCharacterImage = povertyImage;
			}
			break;
			
		case(GameManager.CHARACTER_CLASS.VETERAN):
			if(ProgressionManager.instance.isFemaleVisual == true)
			{
				currentCharacterImage = veteranImageFemale;
			}
			else
			{
				currentCharacterImage = veteranImage;
			}
			break;
		}










		// Same recolouring and previousCharacterImage remap as ToggleGender; a change to either
		// copy needs the same change in the other to keep both buttons consistent.
		if(ProgressionManager.instance.isFemaleVisual == true)
		{
			abandonedImage.color = Color.clear;
			if(ProgressionManager.instance.abandonedUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
				{
					abandonedImageFemale.color = Color.white;
				}
				else
				{
					abandonedImageFemale.color = unlockedColour;
				}
			}
			else
			{
				abandonedImageFemale.color = Color.black;
			}
			
			addictImage.color = Color.clear;
			if(ProgressionManager.instance.addictUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT)
				{
					addictImageFemale.color = Color.white;
				}
				else
				{
					addictImageFemale.color = unlockedColour;
				}
			}
			else
			{
				addictImageFemale.color = Color.black;
			}

			povertyImage.color = Color.clear;
			if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.POVERTY)
			{
				povertyImageFemale.color = Color.white;
			}
			else
			{
				povertyImageFemale.color = unlockedColour;
			}

			mentalImage.color = Color.clear;
			if(ProgressionManager.instance.mentalUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.MENTAL_ILLNESS)
				{
					mentalImageFemale.color = Color.white;
				}
				else
				{
					mentalImageFemale.color = unlockedColour;
				}
			}
			else
			{
				mentalImageFemale.color = Color.black;
			}

			//Vetr


			veteranImage.color = Color.clear;
			if(ProgressionManager.instance.veteranUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.VETERAN)
				{
					veteranImageFemale.color = Color.white;
				}
				else
				{
					veteranImageFemale.color = unlockedColour;
				}
			}
			else
			{
				veteranImageFemale.color = Color.black;
			}
			
			//previous
			if(previousCharacterImage == abandonedImage)
			{
				previousCharacterImage = abandonedImageFemale;
			}
			
			if(previousCharacterImage == povertyImage)
			{
				previousCharacterImage = povertyImageFemale;
			}
			
			if(previousCharacterImage == mentalImage)
			{
				previousCharacterImage = mentalImageFemale;
			}
			
			if(previousCharacterImage == addictImage)
			{
				previousCharacterImage = addictImageFemale;
			}
			
			if(previousCharacterImage == veteranImage)
			{
				previousCharacterImage = veteranImageFemale;
			}
		}
		else
		{
			if(ProgressionManager.instance.abandonedUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
				{
					abandonedImage.color = Color.white;
				}
				else
				{
					abandonedImage.color = unlockedColour;
				}
			}
			else
			{
				abandonedImage.color = Color.black;
			}
			
			abandonedImageFemale.color = Color.clear;





			
			if(ProgressionManager.instance.addictUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT)
				{
					addictImage.color = Color.white;
				}
				else
				{
					addictImage.color = unlockedColour;
				}
			}
			else
			{
				addictImage.color = Color.black;
			}

			addictImageFemale.color = Color.clear;
			if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.POVERTY)
			{
				povertyImage.color = Color.white;
			}
			else
			{
				povertyImage.color = unlockedColour;
			}

			povertyImage.color = unlockedColour;
			povertyImageFemale.color = Color.clear;

			if(ProgressionManager.instance.mentalUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.MENTAL_ILLNESS)
				{
					mentalImage.color = Color.white;
				}
				else
				{
					mentalImage.color = unlockedColour;
				}
			}
			else
			{
				mentalImage.color = Color.black;
			}

			mentalImageFemale.color = Color.clear;
			if(ProgressionManager.instance.veteranUnlocked == true)
			{
				if(ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.VETERAN)
				{
					veteranImage.color = Color.white;
				}
				else
				{
					veteranImage.color = unlockedColour;
				}
			}
			else
			{
				veteranImage.color = Color.black;
			}

			veteranImageFemale.color = Color.clear;
			
			//previous
			if(previousCharacterImage == abandonedImageFemale)
			{
				previousCharacterImage = abandonedImage;
			}
			
			if(previousCharacterImage == povertyImageFemale)
			{
				previousCharacterImage = povertyImage;
			}
			
			if(previousCharacterImage == mentalImageFemale)
			{
				previousCharacterImage = mentalImage;
			}
			
			if(previousCharacterImage == addictImageFemale)
			{
				previousCharacterImage = addictImage;
			}
			
			if(previousCharacterImage == veteranImageFemale)
			{
				previousCharacterImage = veteranImage;
			}

		}

		// As in ToggleGender, set last so the selected portrait ends white.
		currentCharacterImage.color = Color.white;
	
	}
}

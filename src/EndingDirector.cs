/*
 * Drives the ending cutscene as one long coroutine chain. Start picks the character model for the
 * current class and the female visual flag, reads progression to choose which ending plays, then
 * starts DoSequence, which runs each stage coroutine to completion before starting the next.
 * Stages move the camera, characters and scenery with per-frame lerps and LeanTween tweens, and
 * start helper coroutines (fades, flashes, begging voices) that run alongside them. Fields such as
 * playerCharacter, mainAnimation, cameraZPosition and currentScene are reassigned mid-sequence, so
 * later stages act on whatever earlier stages left there. Both endings finish by starting
 * BringInProgression on the HopeManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingDirector : MonoBehaviour
{
	/// <summary>
	/// Street objects that CityCrumble deactivates when the city explodes.
	/// </summary>
	public GameObject[] otherStreets;

	/// <summary>
	/// Animator of the character currently on screen; SwitchToOtherTramp moves its old value into
	/// otherTrampAnim and replaces it with properMainAnim, so later Play calls drive the second
	/// tramp.
	/// </summary>
	public Animator mainAnimation;

	public GameObject iceLine;

	public Bird[] birdObjects;

	public GameObject fallingParticles;

	public GameObject swimmingObject;

	public GameObject icePedestrianObject;

	/// <summary>
	/// Camera controller whose shouldFollow flag each stage toggles; it is switched off whenever a
	/// stage tweens the camera directly, so the follow logic and the tween do not both move it.
	/// </summary>
	public EndingCam theEndingCam;

	public Rigidbody2D waterBallRigidbody;

	public Light lightningLight;

	public GameObject underIceStreetObject;

	public GameObject properTrampObject;

	public Animator properMainAnim;

	public SpriteRenderer mountainMaskRenderer;

	public SpriteRenderer streetArtForeground;

	public SpriteRenderer streetArtForeground2;

	public Text[] endingTexts;

	public Rigidbody2D waterBall2Rigidbody;

	public GameObject finalStandingObject;

	/// <summary>
	/// Chooses between the short ending and the full ending in DoSequence. Start overwrites the
	/// inspector value whenever a ProgressionManager exists.
	/// </summary>
	public bool testModeOn;

	public GameObject whiteBackgroundFlashObject;

	public GameObject whiteForegroundFlashObject;

	public STATES currentState;

	public Rigidbody2D explodeRigidbody;

	public GameObject swimmingParticles;

	public Explodable[] backgroundExploders;

	public Rigidbody2D[] rigidbodyPieces;

	public HopeManager theHopeManager;

	public Text centreText;

	public PostProcessingBehaviour thePP;

	/// <summary>
	/// The character the stages move and speak from. SetupTramp may replace it with a
	/// class-specific model, and SwitchToOtherTramp later replaces it with properTrampObject.
	/// </summary>
	public GameObject playerCharacter;

	public GameObject PovertyCharacterF;

	public GameObject veteranCharacter;

	public GameObject veteranCharacterF;

	public GameObject mentalCharacter;

	public GameObject mentalCharacterF;

	public GameObject addictCharacter;

	public GameObject addictCharacterF;

	public GameObject abandonedCharacter;

	public GameObject abandonedCharacterF;

	public GameObject[] trampCharacters;

	public GameObject artsyCharacter;

	public Explodable theExploadableCity;

	public MessageBubble messageBubbleWhite;

	public MessageBubble messageBubbleBlack;

	public Transform[] climbingPoints;

	public CanvasGroup theCanvasGroup;

	public CanvasGroup whiteFadeCanvasGroup;

	public CanvasGroup blackFadeCanvasGroup;

	public CanvasGroup textCanvasGroup;

	public AudioClip doorSlamClip;

	public SpriteRenderer mainRenderer;

	public SpriteRenderer firstTrampRenderer;

	public SpriteRenderer secondTrampRenderer;

	public SpriteRenderer[] beggingRenderers;

	public MeshRenderer trampRenderer;

	public MeshRenderer normalSkinRenderer;

	public TheAnimator playerAnim;

	public TheAnimator normalSkinAnim;

	public MeshRenderer trampRendererF;

	public MeshRenderer normalSkinRendererF;

	public TheAnimator playerAnimF;

	public TheAnimator normalSkinAnimF;

	public MeshRenderer veteranTrampRenderer;

	public MeshRenderer veteranNormalSkinRenderer;

	public TheAnimator veteranPlayerAnim;

	public TheAnimator veteranNormalSkinAnim;

	public MeshRenderer veteranTrampRendererF;

	public MeshRenderer veteranNormalSkinRendererF;

	public TheAnimator veteranPlayerAnimF;

	public TheAnimator veteranNormalSkinAnimF;

	public MeshRenderer mentalTrampRenderer;

	public MeshRenderer mentalNormalSkinRenderer;

	public TheAnimator mentalPlayerAnim;

	public TheAnimator mentalNormalSkinAnim;

	public MeshRenderer mentalTrampRendererF;

	public MeshRenderer mentalNormalSkinRendererF;

	public TheAnimator mentalPlayerAnimF;

	public TheAnimator mentalNormalSkinAnimF;

	public MeshRenderer addictTrampRenderer;

	public MeshRenderer addictNormalSkinRenderer;

	public TheAnimator addictPlayerAnim;

	public TheAnimator addictNormalSkinAnim;

	public MeshRenderer addictTrampRendererF;

	public MeshRenderer addictNormalSkinRendererF;

	public TheAnimator addictPlayerAnimF;

	public TheAnimator addictNormalSkinAnimF;

	public MeshRenderer abandonedTrampRenderer;

	public MeshRenderer abandonedNormalSkinRenderer;

	public TheAnimator abandonedPlayerAnim;

	public TheAnimator abandonedNormalSkinAnim;

	public MeshRenderer abandonedTrampRendererF;

	public MeshRenderer abandonedNormalSkinRendererF;

	public TheAnimator abandonedPlayerAnimF;

	public TheAnimator abandonedNormalSkinAnimF;

	public ParticleSystem rain1;

	public ParticleSystem rain2;

	/// <summary>
	/// Set in Start to this component.
	/// </summary>
	public static EndingDirector instance;

	public GameObject fallingScene;

	public GameObject underIceScene;

	public GameObject[] icePedestrians;

	public Animator[] iceAnimators;

	public GameObject[] swimPedestrians;

	public Animator[] swimAnimators;

	public Text creditsText1;

	public Text creditsText2;

	public Text creditsText3;

	public Text creditsText4;

	public Text creditsText5;

	public Text creditsText6;

	public Image creditsChangeLogo;

	public AudioClip trueEndingMusic;

	public AudioClip nonTrueEndingMusic;

	private AudioSource theAudio;

	private Coroutine currentBlackFadeCoroutine;

	private Coroutine currentWhiteFadeCoroutine;

	public Text openingText;

	/// <summary>
	/// Camera z captured in Start after Opening has already set it to -550, so the later camera
	/// moves that use it are offsets from -550 rather than from the scene's authored position.
	/// </summary>
	private float cameraZPosition;

	/// <summary>
	/// Scene root that SwitchScene last activated; null until the first switch.
	/// </summary>
	private GameObject currentScene;

	/// <summary>
	/// Walking targets are world x positions: X1 to X2 in Walking, X2 to X3 in the begging walk,
	/// and the second tramp's walk ends at X4.
	/// </summary>
	[Header("Walking scene config")]
	public int walkingPositionX1;

	public int walkingPositionX2;

	public int walkingPositionX3;

	public int walkingPositionX4;

	public int mountainBaseXPosition;

	public int mountainPeakXPosition;

	private GameObject theCamera;

	private Animator otherTrampAnim;

	public AudioClip thunderClip;

	public Light lightning;

	/// <summary>
	/// Depth the falling shots zoom out by; with cameraZPosition at -550 the default of 300 takes
	/// the camera z to -850.
	/// </summary>
	[Header("Falling scene config")]
	[Space]
	public float CamZoomAmount = 300f;

	public enum STATES
	{
		OPENING,
		WALKING,
		WALKING_BEGGED,
		WALKING_BEGGAR,
		CITY_CRUMBLE,
		FALLING,
		DROWNING,
		SWIMMING,
		CLIMBING,
		ENDING,
		CREDITS
	}

	/// <summary>
	/// Runs once when the ending scene loads; its order matters because the coroutine it starts
	/// reads fields set before it and changes the camera before cameraZPosition is read.
	/// </summary>
	private void Start()
	{
		theAudio = GetComponent<AudioSource>();
		if (ProgressionManager.instance)
		{
			int maxRealityLevel = 0;
			// Picks the reality-level cap for the current class; an unmatched class leaves the cap
			// at 0.
			switch (ProgressionManager.instance.currentCharacterClass)
			{
			case GameManager.CHARACTER_CLASS.POVERTY:
				maxRealityLevel = ProgressionManager.instance.POVERTY_MAX_REALITY_LEVEL;
				break;
			case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
				maxRealityLevel = ProgressionManager.instance.MENTAL_MAX_REALITY_LEVEL;
				break;
			case GameManager.CHARACTER_CLASS.VETERAN:
				maxRealityLevel = ProgressionManager.instance.VETERAN_MAX_REALITY_LEVEL;
				break;
			case GameManager.CHARACTER_CLASS.ADDICT:
				maxRealityLevel = ProgressionManager.instance.ADDICT_MAX_REALITY_LEVEL;
				break;
			case GameManager.CHARACTER_CLASS.ABANDONED:
				maxRealityLevel = ProgressionManager.instance.ABANDONED_MAX_REALITY_LEVEL;
				break;
			}
			// A new reality level is unlocked only when the player is at the cap for this class
			// and below 10; for example level 4 with a cap of 4 appends the unlock line to
			// centreText and raises the level.
			if (ProgressionManager.instance.currentRealityLevel < 10 && ProgressionManager.instance.currentRealityLevel == maxRealityLevel)
			{
				centreText.text += "\n\n\n解锁了一个新现实等级……";
				ProgressionManager.instance.RealityLevelIncrease();
			}
			// Three or more completed characters select the full ending; with two or fewer the
			// short ending plays.
			if (ProgressionManager.instance.GetCompletedCharactersCount() > 2)
			{
				testModeOn = true;
			}
			else
			{
				testModeOn = false;
			}
		}
		if (MusicManager.theMusicManager)
		{
			MusicManager.theMusicManager.StopMusic(true);
		}
		theEndingCam.shouldFollow = true;
		SunbeamManager.theSunbeamManager.enabled = true;
		instance = this;
		// Read from the default character before SetupTramp, which may overwrite it with the
		// animator of a class-specific model.
		playerAnim = playerCharacter.GetComponent<TheAnimator>();
		GC.Collect();
		SetupTramp();
		theEndingCam.trampObject = playerCharacter;
		theCamera = Camera.main.gameObject;
		// StartCoroutine runs DoSequence, and through it Opening, synchronously until the first
		// yield, so Opening has already set the camera z to -550 when the next line reads it.
		StartCoroutine(DoSequence());
		cameraZPosition = Camera.main.transform.position.z;
		// The bloom values are edited on a local and written back through the settings property;
		// the write-back is what applies them. CityCrumble later raises the same three values.
		BloomModel.Settings settings = thePP.profile.bloom.settings;
		settings.bloom.intensity = 0.23f;
		settings.bloom.threshold = 0.09f;
		settings.bloom.radius = 1f;
		thePP.profile.bloom.settings = settings;
		if (ProgressionManager.instance)
		{
			ProgressionManager.instance.mentalUnlocked = true;
		}
	}

	/// <summary>
	/// Swaps the player-facing model and its renderers and animators to match the class and the
	/// female visual flag. With the female flag every listed class, Poverty included, gets its
	/// female model; without it Poverty keeps the default model and the other classes get theirs.
	/// Without a ProgressionManager nothing is swapped.
	/// </summary>
	private void SetupTramp()
	{
		if (ProgressionManager.instance)
		{
			if (ProgressionManager.instance.isFemaleVisual)
			{
				// Hidden before the switch; if the class matches no case, playerCharacter is still
				// the default and is reactivated at the end.
				playerCharacter.SetActive(false);
				switch (ProgressionManager.instance.currentCharacterClass)
				{
				case GameManager.CHARACTER_CLASS.POVERTY:
					playerCharacter = PovertyCharacterF;
					playerAnim = playerAnimF;
					trampRenderer = trampRendererF;
					normalSkinAnim = normalSkinAnimF;
					normalSkinRenderer = normalSkinRendererF;
					break;
				case GameManager.CHARACTER_CLASS.VETERAN:
					playerCharacter = veteranCharacterF;
					playerAnim = veteranPlayerAnimF;
					trampRenderer = veteranTrampRendererF;
					normalSkinAnim = veteranNormalSkinAnimF;
					normalSkinRenderer = veteranNormalSkinRendererF;
					break;
				case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
					playerCharacter = mentalCharacterF;
					playerAnim = mentalPlayerAnimF;
					trampRenderer = mentalTrampRendererF;
					normalSkinAnim = mentalNormalSkinAnimF;
					normalSkinRenderer = mentalNormalSkinRendererF;
					break;
				case GameManager.CHARACTER_CLASS.ADDICT:
					playerCharacter = addictCharacterF;
					playerAnim = addictPlayerAnimF;
					trampRenderer = addictTrampRendererF;
					normalSkinAnim = addictNormalSkinAnimF;
					normalSkinRenderer = addictNormalSkinRendererF;
					break;
				case GameManager.CHARACTER_CLASS.ABANDONED:
					playerCharacter = abandonedCharacterF;
					playerAnim = abandonedPlayerAnimF;
					trampRenderer = abandonedTrampRendererF;
					normalSkinAnim = abandonedNormalSkinAnimF;
					normalSkinRenderer = abandonedNormalSkinRendererF;
					break;
				}
			}
			else
			{
				switch (ProgressionManager.instance.currentCharacterClass)
				{
				case GameManager.CHARACTER_CLASS.VETERAN:
					playerCharacter.SetActive(false);
					playerCharacter = veteranCharacter;
					playerAnim = veteranPlayerAnim;
					trampRenderer = veteranTrampRenderer;
					normalSkinAnim = veteranNormalSkinAnim;
					normalSkinRenderer = veteranNormalSkinRenderer;
					break;
				case GameManager.CHARACTER_CLASS.MENTAL_ILLNESS:
					playerCharacter.SetActive(false);
					playerCharacter = mentalCharacter;
					playerAnim = mentalPlayerAnim;
					trampRenderer = mentalTrampRenderer;
					normalSkinAnim = mentalNormalSkinAnim;
					normalSkinRenderer = mentalNormalSkinRenderer;
					break;
				case GameManager.CHARACTER_CLASS.ADDICT:
					playerCharacter.SetActive(false);
					playerCharacter = addictCharacter;
					playerAnim = addictPlayerAnim;
					trampRenderer = addictTrampRenderer;
					normalSkinAnim = addictNormalSkinAnim;
					normalSkinRenderer = addictNormalSkinRenderer;
					break;
				case GameManager.CHARACTER_CLASS.ABANDONED:
					playerCharacter.SetActive(false);
					playerCharacter = abandonedCharacter;
					playerAnim = abandonedPlayerAnim;
					trampRenderer = abandonedTrampRenderer;
					normalSkinAnim = abandonedNormalSkinAnim;
					normalSkinRenderer = abandonedNormalSkinRenderer;
					break;
				}
			}
		}
		// The lightning light is looked up on whichever model was chosen, including inactive
		// children, replacing the inspector value; the flash coroutines use this light.
		lightningLight = playerCharacter.GetComponentInChildren<Light>(true);
		playerCharacter.SetActive(true);
	}

	/// <summary>
	/// Runs the stages in order, each finishing before the next starts. The short ending ends at
	/// FallingEndingNotUnlocked; the full ending runs through Credits.
	/// </summary>
	private IEnumerator DoSequence()
	{
		if (!testModeOn)
		{
			// The short ending hides the three ending texts and shows centreText, which may carry
			// the unlock line appended in Start.
			theAudio.clip = nonTrueEndingMusic;
			endingTexts[0].enabled = false;
			endingTexts[1].enabled = false;
			endingTexts[2].enabled = false;
			centreText.enabled = true;
			yield return StartCoroutine(Opening());
			yield return StartCoroutine(Walking());
			yield return StartCoroutine(WalkingBeggedNoEnding());
			yield return StartCoroutine(FallingEndingNotUnlocked());
		}
		else
		{
			theAudio.clip = trueEndingMusic;
			yield return StartCoroutine(Opening());
			yield return StartCoroutine(Walking());
			yield return StartCoroutine(WalkingBegged());
			yield return StartCoroutine(WalkingBeggar());
			yield return StartCoroutine(CityCrumble());
			yield return StartCoroutine(FallingIntoOcean());
			yield return StartCoroutine(Swimming());
			yield return StartCoroutine(Climbing());
			yield return StartCoroutine(Ending());
			yield return StartCoroutine(Credits());
		}
	}

	/// <summary>
	/// Fades the opening text in over about one second, pulls the camera back 180 units from z -550
	/// over 7 seconds, fades the audio and the black cover, then starts the first three speech
	/// bubbles.
	/// </summary>
	private IEnumerator Opening()
	{
		if (ProgressionManager.instance)
		{
			ProgressionManager.instance.mentalUnlocked = true;
		}
		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -550f);
		for (float t = 0f; t < 1f; t += Time.deltaTime)
		{
			openingText.color = Color.Lerp(Color.clear, Color.white, t);
			yield return null;
		}
		yield return new WaitForSeconds(2.5f);
		Vector3 end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z - 180f);
		LeanTween.move(theCamera, end, 7f).setEase(LeanTweenType.easeOutExpo);
		theAudio.volume = GameManager.MusicVolume;
		// The short-ending track is started silently at 21.5% of its length; the full-ending track
		// is started later, in Walking.
		if (theAudio.clip == nonTrueEndingMusic)
		{
			theAudio.volume = 0f;
			theAudio.time = nonTrueEndingMusic.length * 0.215f;
			theAudio.Play();
		}
		// The loop advances at 0.3 per second, so it lasts about 3.3 seconds; the text uses i * 2
		// and is fully clear after about 1.7 seconds, since Color.Lerp clamps its factor at 1.
		for (float i = 0f; i < 1f; i += Time.deltaTime * 0.3f)
		{
			theAudio.volume = Mathf.Lerp(0f, GameManager.MusicVolume, i);
			openingText.color = Color.Lerp(Color.white, Color.clear, i * 2f);
			theCanvasGroup.alpha = Mathf.Lerp(1f, 0f, i);
			yield return null;
		}
		yield return new WaitForSeconds(1.7f);
		saySomething("……我成功了。", false, playerCharacter);
		yield return new WaitForSeconds(2.9f);
		saySomething("新生活的第一天就从这里开始……", false, playerCharacter);
		yield return new WaitForSeconds(2.8f);
		saySomething("我真的需要帮助……", true, properTrampObject);
	}

	/// <summary>
	/// Waits 2.7 seconds, then walks the player from X1 to X2 over 4.45 seconds (lerpValue2 gains
	/// deltaTime / 4.45 each frame) and returns both animators to idle.
	/// </summary>
	private IEnumerator Walking()
	{
		yield return new WaitForSeconds(1.8f);
		yield return new WaitForSeconds(0.9f);
		playerAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		normalSkinAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		bool shouldCheckEndSpeak = false;
		float lerpValue2 = 0f;
		while (lerpValue2 < 1f)
		{
			float x = Mathf.Lerp(walkingPositionX1, walkingPositionX2, lerpValue2);
			playerCharacter.transform.position = new Vector3(x, playerCharacter.transform.position.y, playerCharacter.transform.position.z);
			// At 75% of the walk, about 3.3 seconds in, the full-ending track starts; the flag
			// keeps Play from being called again on later frames.
			if (lerpValue2 > 0.75f && !shouldCheckEndSpeak)
			{
				if (theAudio.clip == trueEndingMusic)
				{
					theAudio.Play();
				}
				shouldCheckEndSpeak = true;
			}
			lerpValue2 += Time.deltaTime / 4.45f;
			yield return null;
		}
		playerAnim.switchAnim(TheAnimator.animStates.STATE_IDLE);
		normalSkinAnim.switchAnim(TheAnimator.animStates.STATE_IDLE);
	}

	/// <summary>
	/// Short-ending version of the begging walk: the player walks X2 to X3 over 4.6 seconds, and at
	/// 16%, about 0.74 seconds in, the camera stops following and the first tramp turns back. The
	/// animators are left in the walk state.
	/// </summary>
	private IEnumerator WalkingBeggedNoEnding()
	{
		firstTrampRenderer.flipX = true;
		normalSkinAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		playerAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		bool shouldCheckFlip = false;
		float lerpValue2 = 0f;
		while (lerpValue2 < 1f)
		{
			float x = Mathf.Lerp(walkingPositionX2, walkingPositionX3, lerpValue2);
			playerCharacter.transform.position = new Vector3(x, playerCharacter.transform.position.y, playerCharacter.transform.position.z);
			if (lerpValue2 > 0.16f && !shouldCheckFlip)
			{
				theEndingCam.shouldFollow = false;
				firstTrampRenderer.flipX = false;
				shouldCheckFlip = true;
			}
			lerpValue2 += Time.deltaTime / 4.6f;
			yield return null;
		}
		yield return new WaitForSeconds(2.4f);
	}

	/// <summary>
	/// Full-ending begging walk. After the exchange of bubbles the player walks X2 to X3; at 16%
	/// the beggar fades, the player flashes and SwitchToOtherTramp starts in parallel. The walk
	/// takes 4.6 seconds plus the 11.4-second wait, close to SwitchToOtherTramp's 15.4 seconds.
	/// </summary>
	private IEnumerator WalkingBegged()
	{
		firstTrampRenderer.flipX = true;
		saySomething("喂，能给点零钱吗?", true, trampCharacters[0]);
		yield return new WaitForSeconds(1.6f);
		saySomething("哦，我没有，抱歉。", false, playerCharacter);
		yield return new WaitForSeconds(1.5f);
		normalSkinAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		playerAnim.switchAnim(TheAnimator.animStates.STATE_WALK);
		bool shouldCheckFlip = false;
		float lerpValue2 = 0f;
		while (lerpValue2 < 1f)
		{
			float x = Mathf.Lerp(walkingPositionX2, walkingPositionX3, lerpValue2);
			playerCharacter.transform.position = new Vector3(x, playerCharacter.transform.position.y, playerCharacter.transform.position.z);
			if (lerpValue2 > 0.16f && !shouldCheckFlip)
			{
				StartCoroutine(FadeOutBeggar(beggingRenderers[0]));
				// FlashCharacter's coroutine reads otherTrampAnim about 0.17 seconds from now;
				// SwitchToOtherTramp, started a few lines below, assigns it synchronously before
				// then.
				FlashCharacter();
				firstTrampRenderer.flipX = false;
				shouldCheckFlip = true;
				theEndingCam.shouldFollow = false;
				theEndingCam.trampObject = properTrampObject;
				StartCoroutine(SwitchToOtherTramp());
			}
			lerpValue2 += Time.deltaTime / 4.6f;
			yield return null;
		}
		yield return new WaitForSeconds(11.4f);
	}

	/// <summary>
	/// Brings in the second tramp and transfers the scene to it. After 3.8 seconds the camera pans
	/// in x toward the tramp over 11.6 seconds, reading the tramp's x each frame so it tracks the
	/// tramp once it moves; at the end the tramp becomes playerCharacter and camera following
	/// resumes.
	/// </summary>
	private IEnumerator SwitchToOtherTramp()
	{
		otherTrampAnim = mainAnimation;
		mainAnimation = properMainAnim;
		mainAnimation.gameObject.SetActive(true);
		// x and y are offset in local space, but z is taken from the old animator's world z minus
		// 9.
		mainAnimation.transform.localPosition = new Vector3(mainAnimation.transform.localPosition.x - 0.04f, mainAnimation.transform.localPosition.y - 0.18f, otherTrampAnim.transform.position.z - 9f);
		properTrampObject.transform.position = new Vector3(properTrampObject.transform.position.x, properTrampObject.transform.position.y, properTrampObject.transform.position.z - 10f);
		if (MusicManager.theMusicManager)
		{
			MusicManager.theMusicManager.FadeAmbienceOutEntire();
		}
		yield return new WaitForSeconds(3.8f);
		mainAnimation.Play("行走");
		float startPosition = theCamera.transform.position.x;
		bool handledPositiveSpeak = false;
		theAudio.volume = GameManager.MusicVolume;
		float lerpValue = 0f;
		while (lerpValue < 1f)
		{
			float x = Mathf.Lerp(startPosition, properTrampObject.transform.position.x, lerpValue);
			theCamera.transform.position = new Vector3(x, theCamera.transform.position.y, theCamera.transform.position.z);
			// At 61% of the pan, about 7.1 seconds in, the tramp starts an 8.6-second walk to X3,
			// so it is still moving when the pan ends and following takes over.
			if (lerpValue > 0.61f && !handledPositiveSpeak)
			{
				handledPositiveSpeak = true;
				LeanTween.moveX(properTrampObject, walkingPositionX3, 8.6f);
			}
			lerpValue += Time.deltaTime / 11.6f;
			yield return null;
		}
		mainAnimation.Play("行走");
		playerCharacter.SetActive(false);
		playerCharacter = properTrampObject;
		theEndingCam.shouldFollow = true;
	}

	/// <summary>
	/// Second beggar scene, run on the tramp that SwitchToOtherTramp installed; the opening
	/// 1.6-second wait gives that coroutine time to swap playerCharacter, which this stage first
	/// reads after the lightning flickers. The street art whitens, the rest of the beggars speak
	/// and fade, and the tramp walks to X4 over 11 seconds before the falling animation starts.
	/// </summary>
	private IEnumerator WalkingBeggar()
	{
		secondTrampRenderer.flipX = true;
		yield return new WaitForSeconds(1.6f);
		saySomething("喂，有零钱吗?求你了行么?", true, trampCharacters[1]);
		yield return new WaitForSeconds(1f);
		LeanTween.color(streetArtForeground.gameObject, Color.white, 3f);
		LeanTween.color(streetArtForeground2.gameObject, Color.white, 3f);
		StartCoroutine(FadeOutBeggar(beggingRenderers[1]));
		yield return new WaitForSeconds(0.6f);
		StartCoroutine(DoMultipleBegs());
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.05f);
		lightningLight.enabled = false;
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.05f);
		lightningLight.enabled = false;
		// The class model's tramp and normal-skin renderers are swapped briefly during the
		// flicker, then the tramp renderer is hidden again and the other character appears.
		trampRenderer.enabled = true;
		normalSkinRenderer.enabled = false;
		yield return new WaitForSeconds(0.16f);
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.05f);
		lightningLight.enabled = false;
		yield return new WaitForSeconds(0.05f);
		trampRenderer.enabled = false;
		artsyCharacter.SetActive(true);
		mainAnimation.Play("行走");
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.05f);
		lightningLight.enabled = false;
		SunbeamManager.theSunbeamManager.enabled = false;
		bool shouldCheckFlip = false;
		float startPosition = playerCharacter.transform.position.x;
		float lerpValue = 0f;
		// The beggar turns away at 10% of the walk, about 1.1 seconds in.
		while (lerpValue < 1f)
		{
			if (lerpValue > 0.1f && !shouldCheckFlip)
			{
				secondTrampRenderer.flipX = false;
				shouldCheckFlip = true;
			}
			float x = Mathf.Lerp(startPosition, walkingPositionX4, lerpValue);
			playerCharacter.transform.position = new Vector3(x, playerCharacter.transform.position.y, playerCharacter.transform.position.z);
			lerpValue += Time.deltaTime / 11f;
			yield return null;
		}
		mainAnimation.Play("WalkingToFalling");
	}

	/// <summary>
	/// Collapses the city in one frame: birds set to fly up, exploders fired, loose pieces pushed,
	/// other streets hidden and bloom raised, followed by a white flash of 0.08 seconds on the
	/// background and 0.04 seconds on both layers.
	/// </summary>
	private IEnumerator CityCrumble()
	{
		foreach (Bird bird in birdObjects)
		{
			bird.currentState = Bird.birdStates.STATE_FLYING_UP;
		}
		fallingParticles.SetActive(true);
		theExploadableCity.explode();
		for (int i = 0; i < backgroundExploders.Length; i++)
		{
			backgroundExploders[i].explode();
		}
		for (int j = 0; j < rigidbodyPieces.Length; j++)
		{
			ApplyRandomForce(rigidbodyPieces[j]);
		}
		for (int k = 0; k < otherStreets.Length; k++)
		{
			otherStreets[k].SetActive(false);
		}
		// DoBloomIntensify runs synchronously up to its yield, so the birds it deactivates are
		// hidden in this same frame.
		StartCoroutine(DoBloomIntensify());
		whiteBackgroundFlashObject.SetActive(true);
		yield return new WaitForSeconds(0.08f);
		whiteForegroundFlashObject.SetActive(true);
		yield return new WaitForSeconds(0.04f);
		whiteForegroundFlashObject.SetActive(false);
		whiteBackgroundFlashObject.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Raises bloom to intensity 1.2, radius 1.6 and threshold 0.05 (from 0.23, 1 and 0.09 in
	/// Start) and deactivates every bird; the values apply when the settings are written back.
	/// </summary>
	private IEnumerator DoBloomIntensify()
	{
		BloomModel.Settings bloom = thePP.profile.bloom.settings;
		bloom.bloom.threshold = 0.05f;
		for (int i = 0; i < birdObjects.Length; i++)
		{
			birdObjects[i].gameObject.SetActive(false);
		}
		bloom.bloom.intensity = 1.2f;
		bloom.bloom.radius = 1.6f;
		thePP.profile.bloom.settings = bloom;
		yield return null;
	}

	/// <summary>
	/// Stops any running black fade before starting a new one on the shared cover, so two fades
	/// never drive theCanvasGroup.alpha at once; the scene switch happens when the cover is fully
	/// black, about 5 seconds in at speed 0.2.
	/// </summary>
	private IEnumerator UnderIce()
	{
		if (currentBlackFadeCoroutine != null)
		{
			StopCoroutine(currentBlackFadeCoroutine);
		}
		currentBlackFadeCoroutine = StartCoroutine(FadeBlack(0.2f, 1f, underIceScene));
		yield return new WaitForSeconds(12.9f);
	}

	/// <summary>
	/// Fades to the falling scene, then after 5.1 seconds zooms the camera z to cameraZPosition -
	/// CamZoomAmount over 30 seconds, starts a slower fade and calls StopAllCoroutines 5.5 seconds
	/// later. StopAllCoroutines ends every coroutine on this component, DoSequence and running
	/// fades included.
	/// </summary>
	private IEnumerator Falling1()
	{
		if (currentBlackFadeCoroutine != null)
		{
			StopCoroutine(currentBlackFadeCoroutine);
		}
		currentBlackFadeCoroutine = StartCoroutine(FadeBlack(0.2f, 0f, fallingScene));
		yield return new WaitForSeconds(5.1f);
		Vector3 end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, cameraZPosition - CamZoomAmount);
		LeanTween.moveZ(theCamera, end.z, 30f);
		yield return new WaitForSeconds(4f);
		StartCoroutine(FadeBlack(0.1f, 5f, fallingScene));
		yield return new WaitForSeconds(5.5f);
		StopAllCoroutines();
	}

	/// <summary>
	/// Camera and character choreography for the plunge through the ice. Each new camera or
	/// character move first cancels that object's running LeanTween so two tweens never fight over
	/// it; y targets are computed from the current position, so the camera offsets build on
	/// wherever the last tween left it.
	/// </summary>
	private IEnumerator FallingIntoOcean()
	{
		yield return new WaitForSeconds(1.1f);
		theEndingCam.shouldFollow = false;
		Vector3 end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 1.4f, cameraZPosition + 64f);
		LeanTween.move(theCamera, end, 7.4f);
		yield return new WaitForSeconds(5.8f);
		LeanTween.moveY(iceLine, -1f, 1.1f);
		// Gravity is switched on for the water ball, which then falls under physics.
		waterBallRigidbody.gravityScale = 1f;
		yield return new WaitForSeconds(0.9f);
		mainAnimation.Play("WaterHit");
		Color start = new Color(0.3f, 0.3f, 0.3f, 1f);
		// The character darkens toward 0.3 grey; FadeMainAnimColour advances at 0.06 per second
		// and takes about 16.7 seconds.
		StartCoroutine(FadeMainAnimColour(start));
		LeanTween.moveY(playerCharacter, playerCharacter.transform.position.y - 1f, 1.6f);
		fallingParticles.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		LeanTween.cancel(iceLine);
		LeanTween.moveY(iceLine, -1.87f, 3f);
		yield return new WaitForSeconds(0.2f);
		underIceStreetObject.SetActive(true);
		end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 0.1f, cameraZPosition - 15f);
		LeanTween.cancel(theCamera);
		LeanTween.move(theCamera, end, 5f);
		yield return new WaitForSeconds(2f);
		LeanTween.cancel(playerCharacter);
		yield return new WaitForSeconds(1.9f);
		StartCoroutine(ActivateIcePedestrians());
		yield return new WaitForSeconds(1.6f);
		yield return new WaitForSeconds(1.4f);
		yield return new WaitForSeconds(1.2f);
		end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 1.15f, cameraZPosition + 85f);
		LeanTween.cancel(theCamera);
		LeanTween.move(theCamera, end, 8f).setEase(LeanTweenType.easeOutCubic);
		mainAnimation.Play("FloatingToUnderIce");
		LeanTween.moveY(playerCharacter, playerCharacter.transform.position.y + 1.6f, 3.95f).setEase(LeanTweenType.easeInOutCirc);
		yield return new WaitForSeconds(1.55f);
		yield return new WaitForSeconds(4.6f);
		yield return new WaitForSeconds(1.45f);
		end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 1.05f, cameraZPosition);
		LeanTween.cancel(theCamera);
		LeanTween.move(theCamera, end, 5f);
		LeanTween.moveY(iceLine, 1f, 5f);
		yield return new WaitForSeconds(0.1f);
		mainAnimation.Play("underIceToFloating");
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Same steps as Falling1 with a different hold argument to the first fade; StopAllCoroutines
	/// here also ends DoSequence.
	/// </summary>
	private IEnumerator Falling()
	{
		if (currentBlackFadeCoroutine != null)
		{
			StopCoroutine(currentBlackFadeCoroutine);
		}
		currentBlackFadeCoroutine = StartCoroutine(FadeBlack(0.2f, 1f, fallingScene));
		yield return new WaitForSeconds(5.1f);
		Vector3 end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, cameraZPosition - CamZoomAmount);
		LeanTween.moveZ(theCamera, end.z, 30f);
		yield return new WaitForSeconds(4f);
		StartCoroutine(FadeBlack(0.1f, 5f, fallingScene));
		yield return new WaitForSeconds(5.5f);
		StopAllCoroutines();
	}

	/// <summary>
	/// Final stage of the short ending. After switching to the falling scene the camera zooms out;
	/// only the z of end is passed to moveZ. At about 11 seconds the cover and the text fade in
	/// together, then a second fade starts.
	/// </summary>
	private IEnumerator FallingEndingNotUnlocked()
	{
		if (currentBlackFadeCoroutine != null)
		{
			StopCoroutine(currentBlackFadeCoroutine);
		}
		theEndingCam.shouldFollow = false;
		SunbeamManager.theSunbeamManager.enabled = false;
		currentBlackFadeCoroutine = StartCoroutine(FadeBlack(0.2f, 1f, fallingScene));
		yield return new WaitForSeconds(4.1f);
		Vector3 end = new Vector3(-200f, -0.3f, cameraZPosition - CamZoomAmount);
		LeanTween.moveZ(theCamera, end.z, 30f);
		yield return new WaitForSeconds(7f);
		centreText.color = Color.white;
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime)
		{
			theCanvasGroup.alpha = Mathf.Lerp(0f, 1f, lerpValue);
			textCanvasGroup.alpha = Mathf.Lerp(0f, 1f, lerpValue);
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		// At speed 0.1 this fade needs about 10 seconds to reach its scene switch, but
		// StopAllCoroutines runs about 8.7 seconds later, so it is stopped while the cover is
		// still fully black.
		StartCoroutine(FadeBlack(0.1f, 5f, fallingScene));
		yield return new WaitForSeconds(6.9f);
		for (float lerpValue2 = 0f; lerpValue2 < 1f; lerpValue2 += Time.deltaTime)
		{
			textCanvasGroup.alpha = Mathf.Lerp(1f, 0f, lerpValue2);
			yield return null;
		}
		yield return new WaitForSeconds(0.8f);
		// StopAllCoroutines only stops coroutines on this component; BringInProgression is started
		// on the HopeManager afterwards, so it keeps running.
		StopAllCoroutines();
		theHopeManager.StartCoroutine("BringInProgression");
	}

	/// <summary>
	/// Starts the swimming pedestrians, hides the ice scenery, switches to the swim animation and
	/// pushes the second water ball, then starts SlowDownAnim by name.
	/// </summary>
	private IEnumerator Swimming()
	{
		yield return new WaitForSeconds(2.7f);
		ActivateSwimPedestrians();
		yield return new WaitForSeconds(4f);
		icePedestrianObject.SetActive(false);
		underIceStreetObject.SetActive(false);
		mainAnimation.Play("IdleFloatToSwimming");
		Vector3 end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, cameraZPosition - 100f);
		LeanTween.cancel(theCamera);
		LeanTween.move(theCamera, end, 6f).setEase(LeanTweenType.easeOutCubic);
		yield return new WaitForSeconds(2.1f);
		yield return new WaitForSeconds(4.1f);
		theEndingCam.shouldFollow = true;
		LeanTween.moveX(playerCharacter, climbingPoints[0].position.x, 7f).setEase(LeanTweenType.easeInOutCirc);
		LeanTween.moveY(iceLine, -2.85f, 6f).setEase(LeanTweenType.easeInOutQuad);
		end = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 1.25f, cameraZPosition + 80f);
		LeanTween.move(theCamera, end, 4.5f).setEase(LeanTweenType.easeOutCubic);
		yield return new WaitForSeconds(2.5f);
		// Up plus three rights is (3, 1), so the force applied is (2040, 680).
		waterBall2Rigidbody.AddForce((Vector2.up + Vector2.right + Vector2.right + Vector2.right) * 680f);
		yield return new WaitForSeconds(0.4f);
		swimmingObject.SetActive(false);
		StartCoroutine("SlowDownAnim");
		yield return new WaitForSeconds(2.6f);
	}

	/// <summary>
	/// Eases the animator speed toward 0.7 over about 2.6 seconds; each frame lerps from the
	/// current speed with a growing factor, so the approach is fast at first.
	/// </summary>
	private IEnumerator SlowDownAnim()
	{
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime / 2.6f)
		{
			mainAnimation.speed = Mathf.Lerp(mainAnimation.speed, 0.7f, lerpValue);
			yield return null;
		}
	}

	/// <summary>
	/// Moves the character along climbingPoints 1 to 7, cancelling any tween first. Each leg's
	/// duration scales with its distance: a leg of 3 units at factor 1.3 takes 3.9 seconds. All
	/// targets use z 0. Climbing expects at least eight climbing points.
	/// </summary>
	private IEnumerator Climbing()
	{
		swimmingParticles.SetActive(false);
		theEndingCam.shouldFollow = false;
		LeanTween.cancel(playerCharacter);
		// Resets the animator speed that SlowDownAnim eased toward 0.7; Swimming waits 2.6 seconds
		// after starting that ramp, the same length as the ramp, before this stage begins.
		mainAnimation.speed = 1f;
		mainAnimation.Play("swimmingToCrawling");
		yield return new WaitForSeconds(1.8f);
		LeanTween.cancel(theCamera);
		Vector3 end = new Vector3(climbingPoints[6].position.x + 1f, 3.8f, theCamera.transform.position.z);
		LeanTween.move(theCamera, end, 12f);
		yield return new WaitForSeconds(1.6f);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[1].position.x, climbingPoints[1].position.y, 0f);
		float timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.3f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		yield return new WaitForSeconds(timeTween);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[2].position.x, climbingPoints[2].position.y, 0f);
		timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.3f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		yield return new WaitForSeconds(timeTween + 0.6f);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[3].position.x, climbingPoints[3].position.y, 0f);
		timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.2f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		yield return new WaitForSeconds(timeTween);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[4].position.x, climbingPoints[4].position.y, 0f);
		timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.4f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		yield return new WaitForSeconds(timeTween + 0.35f);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[5].position.x, climbingPoints[5].position.y, 0f);
		timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.1f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		yield return new WaitForSeconds(timeTween);
		end = new Vector3(climbingPoints[6].position.x, climbingPoints[6].position.y, 0f);
		timeTween = Vector3.Distance(playerCharacter.transform.position, end) * 1.3f;
		LeanTween.move(playerCharacter, end, timeTween).setEase(LeanTweenType.easeInOutCubic);
		// Only 80% of this leg is waited for before the final move and the standing animation
		// start, so they overlap the end of the climb.
		yield return new WaitForSeconds(timeTween * 0.8f);
		LeanTween.cancel(playerCharacter);
		end = new Vector3(climbingPoints[7].position.x, climbingPoints[7].position.y, 0f);
		mainAnimation.Play("ClimbingToClimbingStanding");
		LeanTween.move(playerCharacter, end, 1.1f);
		yield return new WaitForSeconds(3.45f);
		// The final shot pulls the camera back 640 units over 19 seconds; the stage returns after
		// 14.4 seconds, while the tween is still easing out.
		end = new Vector3(climbingPoints[4].position.x + 2.1f, 3.7f, theCamera.transform.position.z - 640f);
		LeanTween.move(theCamera, end, 19f).setEase(LeanTweenType.easeOutCubic);
		yield return new WaitForSeconds(14.4f);
	}

	/// <summary>
	/// Shows the cover and text layers at full alpha, fades the three ending texts in one after
	/// another (about 2.9 seconds each at 0.35 per second, with 0.9-second gaps), holds for 6
	/// seconds and fades all three out over 2 seconds.
	/// </summary>
	private IEnumerator Ending()
	{
		theCanvasGroup.alpha = 1f;
		textCanvasGroup.alpha = 1f;
		yield return new WaitForSeconds(2f);
		for (float lerpValue4 = 0f; lerpValue4 < 1f; lerpValue4 += Time.deltaTime * 0.35f)
		{
			endingTexts[0].color = Color.Lerp(Color.clear, Color.white, lerpValue4);
			yield return null;
		}
		yield return new WaitForSeconds(0.9f);
		for (float lerpValue3 = 0f; lerpValue3 < 1f; lerpValue3 += Time.deltaTime * 0.35f)
		{
			endingTexts[1].color = Color.Lerp(Color.clear, Color.white, lerpValue3);
			yield return null;
		}
		yield return new WaitForSeconds(0.9f);
		for (float lerpValue2 = 0f; lerpValue2 < 1f; lerpValue2 += Time.deltaTime * 0.35f)
		{
			endingTexts[2].color = Color.Lerp(Color.clear, Color.white, lerpValue2);
			yield return null;
		}
		yield return new WaitForSeconds(6f);
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * 0.5f)
		{
			Color color = Color.Lerp(Color.white, Color.clear, lerpValue);
			endingTexts[0].color = color;
			endingTexts[1].color = color;
			endingTexts[2].color = color;
			yield return null;
		}
	}

	/// <summary>
	/// Grants the true-ending achievement when a SteamContoller instance exists, then shows six
	/// credit texts in turn, each faded in, held (3 seconds, 10 for the last two) and faded out,
	/// then the logo fading over about 5 seconds, before handing over to the HopeManager.
	/// </summary>
	private IEnumerator Credits()
	{
		yield return new WaitForSeconds(1f);
		if (SteamContoller.instance)
		{
			SteamContoller.instance.AddAchievement(SteamContoller.ACHIEVEMENTS.TRUE_ENDING);
		}
		for (float lerpValue10 = 0f; lerpValue10 < 1f; lerpValue10 += Time.deltaTime * 0.5f)
		{
			creditsText1.color = Color.Lerp(Color.clear, Color.white, lerpValue10);
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		for (float lerpValue9 = 0f; lerpValue9 < 1f; lerpValue9 += Time.deltaTime * 1.2f)
		{
			creditsText1.color = Color.Lerp(Color.white, Color.clear, lerpValue9);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		for (float lerpValue8 = 0f; lerpValue8 < 1f; lerpValue8 += Time.deltaTime * 0.75f)
		{
			creditsText2.color = Color.Lerp(Color.clear, Color.white, lerpValue8);
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		for (float lerpValue7 = 0f; lerpValue7 < 1f; lerpValue7 += Time.deltaTime * 1.25f)
		{
			creditsText2.color = Color.Lerp(Color.white, Color.clear, lerpValue7);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		for (float lerpValue6 = 0f; lerpValue6 < 1f; lerpValue6 += Time.deltaTime * 0.75f)
		{
			creditsText3.color = Color.Lerp(Color.clear, Color.white, lerpValue6);
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		for (float lerpValue5 = 0f; lerpValue5 < 1f; lerpValue5 += Time.deltaTime * 1.25f)
		{
			creditsText3.color = Color.Lerp(Color.white, Color.clear, lerpValue5);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		for (float lerpValue4 = 0f; lerpValue4 < 1f; lerpValue4 += Time.deltaTime * 0.75f)
		{
			creditsText4.color = Color.Lerp(Color.clear, Color.white, lerpValue4);
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		for (float lerpValue3 = 0f; lerpValue3 < 1f; lerpValue3 += Time.deltaTime * 1.25f)
		{
			creditsText4.color = Color.Lerp(Color.white, Color.clear, lerpValue3);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		for (float lerpValue2 = 0f; lerpValue2 < 1f; lerpValue2 += Time.deltaTime * 0.75f)
		{
			creditsText5.color = Color.Lerp(Color.clear, Color.white, lerpValue2);
			yield return null;
		}
		yield return new WaitForSeconds(10f);
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * 1.25f)
		{
			creditsText5.color = Color.Lerp(Color.white, Color.clear, lerpValue);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		for (float lerpValue8 = 0f; lerpValue8 < 1f; lerpValue8 += Time.deltaTime * 0.75f)
		{
			creditsText6.color = Color.Lerp(Color.clear, Color.white, lerpValue8);
			yield return null;
		}
		yield return new WaitForSeconds(10f);
		for (float lerpValue7 = 0f; lerpValue7 < 1f; lerpValue7 += Time.deltaTime * 1.25f)
		{
			creditsText6.color = Color.Lerp(Color.white, Color.clear, lerpValue7);
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		creditsChangeLogo.enabled = true;
		yield return new WaitForSeconds(4f);
		for (float lerpValue6 = 0f; lerpValue6 < 1f; lerpValue6 += Time.deltaTime * 0.2f)
		{
			creditsChangeLogo.color = Color.Lerp(Color.white, Color.clear, lerpValue6);
			yield return null;
		}
		for (float fadeValue2 = 0f; fadeValue2 < 1f; fadeValue2 += Time.deltaTime)
		{
			textCanvasGroup.alpha = Mathf.Lerp(1f, 0f, fadeValue2);
			yield return null;
		}
		theHopeManager.StartCoroutine("BringInProgression");
	}

	/// <summary>
	/// Places a speech bubble 2.2 units plus the max bubble scale above the target and 12 units
	/// toward the camera; with the target at y 1 and a max scale of 0.5 the bubble sits at y 3.7.
	/// isBlack picks the bubble style through the fourth argument.
	/// </summary>
	public void saySomething(string s, bool isBlack, GameObject targetObject)
	{
		if (!isBlack)
		{
			Vector3 pos = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y + 2.2f + GameManager.speechBubbleMaxScale, targetObject.transform.position.z - 12f);
			MessageBubbleManager.instance.SaySomething(s, pos, false, false, false, targetObject);
		}
		else
		{
			Vector3 pos2 = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y + 2.2f + GameManager.speechBubbleMaxScale, targetObject.transform.position.z - 12f);
			MessageBubbleManager.instance.SaySomething(s, pos2, false, true, false, targetObject);
		}
	}

	/// <summary>
	/// Raises the rain, flickers the lightning twice, starts the second rain and tweens this
	/// object's audio to volume 0.35 and pitch 1 over 4 seconds.
	/// </summary>
	private IEnumerator BeginStorm()
	{
		rain1.emissionRate = 900f;
		yield return new WaitForSeconds(0.54f);
		lightning.enabled = true;
		yield return new WaitForSeconds(0.07f);
		lightning.enabled = false;
		yield return new WaitForSeconds(0.05f);
		lightning.enabled = true;
		yield return new WaitForSeconds(0.07f);
		lightning.enabled = false;
		yield return new WaitForSeconds(0.47f);
		rain2.emissionRate = 100f;
		iTween.AudioTo(base.gameObject, 0.35f, 1f, 4f);
	}

	/// <summary>
	/// Fades the mountain mask from its starting colour to clear over 5 seconds.
	/// </summary>
	private IEnumerator FadeOutMountainMask()
	{
		Color startColour = mountainMaskRenderer.color;
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * 0.2f)
		{
			mountainMaskRenderer.color = Color.Lerp(startColour, Color.clear, lerpValue);
			yield return null;
		}
	}

	/// <summary>
	/// Fades theCanvasGroup up, switches scene while the cover is black, then fades it down. Each
	/// half lerps from the current alpha with a factor that grows at speed per second, so a half
	/// lasts 1 / speed seconds: 5 seconds at 0.2, 10 at 0.1. Callers that overlap fades stop the
	/// previous one first through currentBlackFadeCoroutine.
	/// </summary>
	private IEnumerator FadeBlack(float speed, float holdTime, GameObject scene)
	{
		for (float lerpValue2 = 0f; lerpValue2 < 1f; lerpValue2 += Time.deltaTime * speed)
		{
			theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 1f, lerpValue2);
			yield return null;
		}
		SwitchScene(scene);
		WaitForSeconds waitForSeconds = new WaitForSeconds(holdTime);
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * speed)
		{
			theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0f, lerpValue);
			yield return null;
		}
	}

	/// <summary>
	/// Same fade shape as FadeBlack on the white cover, with no scene switch.
	/// </summary>
	private IEnumerator FadeWhite(float speed, float holdTime)
	{
		for (float lerpValue2 = 0f; lerpValue2 < 1f; lerpValue2 += Time.deltaTime * speed)
		{
			whiteFadeCanvasGroup.alpha = Mathf.Lerp(whiteFadeCanvasGroup.alpha, 1f, lerpValue2);
			yield return null;
		}
		WaitForSeconds waitForSeconds = new WaitForSeconds(holdTime);
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * speed)
		{
			whiteFadeCanvasGroup.alpha = Mathf.Lerp(whiteFadeCanvasGroup.alpha, 0f, lerpValue);
			yield return null;
		}
	}

	private void FlashCharacter()
	{
		StartCoroutine(DoFlashCharacter());
	}

	/// <summary>
	/// Flickers the lightning light, swaps the class model's renderers, then briefly shows the
	/// other character and plays the previous animator's walk before restoring the normal skin.
	/// otherTrampAnim must be set by the time the flicker reaches it.
	/// </summary>
	private IEnumerator DoFlashCharacter()
	{
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.02f);
		lightningLight.enabled = false;
		yield return new WaitForSeconds(0.04f);
		lightningLight.enabled = true;
		yield return new WaitForSeconds(0.02f);
		lightningLight.enabled = false;
		trampRenderer.enabled = true;
		normalSkinRenderer.enabled = false;
		yield return new WaitForSeconds(0.09f);
		lightningLight.enabled = true;
		trampRenderer.enabled = false;
		artsyCharacter.SetActive(true);
		otherTrampAnim.Play("行走");
		yield return new WaitForSeconds(0.09f);
		artsyCharacter.SetActive(false);
		lightningLight.enabled = false;
		trampRenderer.enabled = false;
		normalSkinRenderer.enabled = true;
	}

	/// <summary>
	/// Puts the camera at the target's x, y 0 and cameraZPosition, hides the previous scene and
	/// shows the target. Switching to the scene already current deactivates and reactivates the
	/// same object.
	/// </summary>
	private void SwitchScene(GameObject target)
	{
		Camera.main.transform.position = new Vector3(target.transform.position.x, 0f, cameraZPosition);
		if (currentScene)
		{
			currentScene.SetActive(false);
		}
		currentScene = target;
		target.SetActive(true);
	}

	/// <summary>
	/// Shows the falling scene for 0.54 seconds from 2000 units further back, with the camera
	/// unparented, then restores the camera position and parents it to playerCharacter with its
	/// local x set to 0.
	/// </summary>
	private IEnumerator ShowFallingFast()
	{
		Vector3 positionHolder = Camera.main.transform.position;
		Camera.main.transform.position = new Vector3(fallingScene.transform.position.x, 0f, cameraZPosition - 2000f);
		Camera.main.transform.parent = null;
		fallingScene.SetActive(true);
		if (currentScene)
		{
			currentScene.SetActive(false);
		}
		yield return new WaitForSeconds(0.54f);
		fallingScene.SetActive(false);
		Camera.main.transform.position = positionHolder;
		Camera.main.transform.parent = playerCharacter.transform;
		Camera.main.transform.localPosition = new Vector3(0f, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z);
	}

	/// <summary>
	/// Resets the game manager and loads the scene at build index 0.
	/// </summary>
	private void BackToMenu()
	{
		GameManager.theGameManager.Reset();
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// The int overloads of Random.Range exclude the maximum, so x force lies in -40..39, y force
	/// in -10..-1 (never upward) and torque in -100..99.
	/// </summary>
	private void ApplyRandomForce(Rigidbody2D theRigidbody)
	{
		float forceX = UnityEngine.Random.Range(-40, 40);
		float forceY = UnityEngine.Random.Range(-10, 0);
		theRigidbody.AddForce(new Vector2(forceX, forceY));
		theRigidbody.AddTorque(UnityEngine.Random.Range(-100, 100));
	}

	/// <summary>
	/// Staggers the ice pedestrians: each waits a random 0.01 to 0.1 seconds plus 0.17 times its
	/// index after the previous one, so pedestrian 3 starts 0.52 to 0.61 seconds after pedestrian
	/// 2. Each walks to local x 8 and starts its walk clip at a normalized time offset by 0.1 per
	/// index. iceAnimators needs at least as many entries as icePedestrians.
	/// </summary>
	private IEnumerator ActivateIcePedestrians()
	{
		int i = 0;
		while (i < icePedestrians.Length)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.1f) + i * 0.17f);
			LeanTween.moveLocalX(icePedestrians[i], 8f, UnityEngine.Random.Range(7.7f, 9f));
			iceAnimators[i].Play("行走", 0, UnityEngine.Random.Range(0f, 0.4f) + i * 0.1f);
			i++;
		}
	}

	/// <summary>
	/// Starts every swimmer at once, moving 54 units right in local space over 14.7 to 16 seconds,
	/// with the swim clip offset by 0.1 normalized time per index; swimAnimators needs matching
	/// entries.
	/// </summary>
	private void ActivateSwimPedestrians()
	{
		for (int i = 0; i < swimPedestrians.Length; i++)
		{
			LeanTween.moveLocalX(swimPedestrians[i], swimPedestrians[i].transform.localPosition.x + 54f, UnityEngine.Random.Range(14.7f, 16f));
			swimAnimators[i].Play("游泳", 0, UnityEngine.Random.Range(0f, 0.4f) + i * 0.1f);
		}
	}

	/// <summary>
	/// Covers the beggars from index 2 on, since 0 and 1 have their own scenes; one per second,
	/// only even indices speak, and every one fades. beggingRenderers needs at least as many
	/// entries as trampCharacters.
	/// </summary>
	private IEnumerator DoMultipleBegs()
	{
		for (int i = 2; i < trampCharacters.Length; i++)
		{
			yield return new WaitForSeconds(1f);
			if (i % 2 == 0)
			{
				saySomething(GetRandomBegText(i), true, trampCharacters[i]);
			}
			StartCoroutine(FadeOutBeggar(beggingRenderers[i]));
		}
	}

	/// <summary>
	/// Waits 1.6 seconds, then fades the renderer to transparent black over about 5 seconds,
	/// lerping from its current colour each frame, which gives an eased fade.
	/// </summary>
	private IEnumerator FadeOutBeggar(SpriteRenderer theRenderer)
	{
		Color targetColour = new Color(0f, 0f, 0f, 0f);
		yield return new WaitForSeconds(1.6f);
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * 0.2f)
		{
			theRenderer.color = Color.Lerp(theRenderer.color, targetColour, lerpValue);
			yield return null;
		}
	}

	/// <summary>
	/// Returns a fixed line per index from 2 to 9 and the default line for any other;
	/// DoMultipleBegs only passes even indices, so from there only the even cases and the default
	/// are reached.
	/// </summary>
	private string GetRandomBegText(int i)
	{
		string result = "求求你……";
		switch (i)
		{
		case 2:
			result = "我想要点零钱……";
			break;
		case 3:
			result = "求求你帮帮我！";
			break;
		case 4:
			result = "给点零钱吧?";
			break;
		case 5:
			result = "能给我点零钱吗?";
			break;
		case 6:
			result = "求求你！给点零钱吧?!";
			break;
		case 7:
			result = "我不想再这样下去了……";
			break;
		case 9:
			result = "你的帮助可以让我做个改变……";
			break;
		case 8:
			result = "我想要点零钱……";
			break;
		}
		return result;
	}

	/// <summary>
	/// Lerps the main renderer from its current colour toward the target, so the change is eased;
	/// at 0.06 per second it runs about 16.7 seconds.
	/// </summary>
	private IEnumerator FadeMainAnimColour(Color targetColour)
	{
		for (float lerpValue = 0f; lerpValue < 1f; lerpValue += Time.deltaTime * 0.06f)
		{
			mainRenderer.color = Color.Lerp(mainRenderer.color, targetColour, lerpValue);
			yield return null;
		}
	}
}

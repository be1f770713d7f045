/*
 * A perk-grid button that shows a perk's sprite and description once GameManager.perkCollection
 * marks it unlocked, and a "?" placeholder otherwise. Start delays setupPerks by half a second
 * through the init coroutine. setupPerks starts that same delay again for as long as
 * GameManager.theGameManager is missing. Pointer enter and exit switch descriptionText between
 * this perk's text and the default prompt, but only unlocked buttons show their own text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PerkButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	/// <summary>
	/// setupPerks uses (int)thePerk as the perkCollection index and casts it numerically to
	/// GameManager.thePerks, so the position of each value here decides which perk a button reads.
	/// </summary>
	public enum perkType
	{
		DOG,
		LOVE,
		STREETSAVVY,
		SURVIVOR,
		EXPLORER,
		TRAVELLER,
		WORKETHICS,
		EMPLOYEE,
		EXPERIENCED,
		PRO,
		SHELTERED,
		SHELTER_REG,
		BEGGAR,
		M_BEGGAR,
		STRONG_STOMACH,
		FORAGER,
		HEALTHY,
		CIG_ADDICT,
		ALC_ADDICT,
		CHARISMA,
		CHARM,
		AMATEUR,
		PERFORMER,
		HOME,
		COLLECTOR,
		RECYCLER,
		SIZE_UP,
		HEART_OF_STONE,
		EMOTIONAL_WALL,
		THIEF,
		VAGRANT,
		SLIPPERY,
		DUMPSTER_DIVER,
		LOOKOUT,
		PRACTICALLY_INVISIBLE,
		STUDENT,
		AMBITION,
		SMOOTH_TALKER,
		BEGUILER,
		MANIPULATOR,
		CONCEALMENT,
		TOLERATED,
		HARMLESS,
		DRIFTER,
		THRILL_SEEKER,
		IRON_STOMACH,
		HIKER,
		STRONG_LEGS,
		WILLPOWER,
		CONSERVER,
		SURVIVALIST,
		CONNECTED,
		BENCH_WARMER,
		ALERT,
		SOCIAL,
		ROUGH_SLEEPER,
		CITY_PHOBE,
		PRIDE,
		STRONG_BACK,
		JUNKER,
		SCROUNGER,
		GATHERER,
		MORSEL_MASTER,
		HARD_WORKER,
		LIBRARY_REGULAR,
		GOOD_MEMORY,
		CONFIDENCE,
		CROWD_PLEASER,
		STREET_BARD,
		TALENTED,
		ARTIST,
		ENCORED,
		SHOW_OFF,
		MUSICIAN,
		IMPROVISOR,
		HUMILITY,
		NEEDY,
		AGILE,
		SNEAKY,
		RATIONER,
		SUSTAINED,
		VERMIN_HATER,
		BENCHED,
		SALVAGER,
		RUMMAGER,
		CAUTIOUS_WORKER,
		TWO_ENDED_CANDLE,
		SILVER_TONGUE,
		TENACITY,
		SHAMELESS,
		SMALL_FRY,
		WARMER,
		DISCIPLINE,
		HAGGLER,
		STOIC,
		SCRUFFY,
		TRASH_MASTER,
		FOCUSED,
		BOOKWORM,
		GRATEFUL,
		MARTYR,
		EARLY_BIRD,
		OPPORTUNIST,
		POWER_WALKER,
		ABSTAINER,
		NOMAD,
		DETERMINED,
		PRECISE_PICKER,
		HOARDER,
		WELL_READ,
		INSIGHT,
		MAGGIE_SPECIAL,
		JOE_SPECIAL,
		BILL_SPECIAL,
		MORSEL_MISER,
		EXPLOITER,
		GOURMAND,
		PLUVIORRO,
		EARNER,
		DEPRIVED,
		PEACEFUL_SLEEPER,
		OUSTED,
		HEAVY_SLEEPER,
		PERMISSIVE_PRONE,
		STEALTHY,
		DESPERATION,
		TOTTER,
		SCOURER,
		FASTIDIOUS,
		HYPER_FOCUS,
		LABOURER,
		BLAGGER
	}

	public perkType thePerk;
	public Text descriptionText;
	public Text questionMarkText;
	private Button theButton;
	public Image buttonImage;
	public Sprite lockedImage;
	public Sprite[] unlockedImages;
	private string theDescriptionText;
	private bool unlocked;

	void Start()
	{
		theButton = GetComponent<Button>();
		// This keeps the label from catching pointer events meant for the button.
		questionMarkText.raycastTarget = false;
		// The coroutine is started by name, so setupPerks can start it again the same way.
		StartCoroutine("init");
	}

	IEnumerator init()
	{
		yield return new WaitForSeconds(0.5f);
		setupPerks();
	}

	public void OnPointerEnter(PointerEventData eData)
	{
		updateInfo();
	}

	public void OnPointerExit(PointerEventData eData)
	{
		ResetText();
	}

	public void setupPerks()
	{
		// PerkManager.instance is read before the GameManager check, so it must already exist on
		// every attempt.
		theDescriptionText = PerkManager.instance.GetPerkDescriptionText(PerkManager.instance.ConvertPerkButtonType(thePerk));

		// While GameManager is absent, setup retries every 0.5 seconds, and unlocked stays at its
		// previous value.
		if (!GameManager.theGameManager)
		{
			StartCoroutine("init");
			return;
		}

		unlocked = false;

		if (GameManager.theGameManager.perkCollection[(int)thePerk] == true)
		{
			buttonImage.sprite = PerkManager.instance.GetPerkSprite((GameManager.thePerks)thePerk);
			unlocked = true;
		}

		if (!unlocked)
		{
			buttonImage.raycastTarget = false;
			buttonImage.enabled = false;
			questionMarkText.text = "?";
			// Locked buttons move to the end of their parent's child order and unlocked ones move
			// to the front. This groups unlocked perks first in the layout.
			transform.SetAsLastSibling();
		}
		else
		{
			buttonImage.raycastTarget = true;
			descriptionText.text = "移至天赋上方可查看详情";

			buttonImage.enabled = true;

			questionMarkText.text = string.Empty;
			transform.SetAsFirstSibling();
		}
	}

	public void updateInfo()
	{
		// Locked buttons keep whatever text is already showing.
		if (unlocked)
			descriptionText.text = theDescriptionText;
	}

	public void ResetText()
	{
		descriptionText.text = "移至天赋上方可查看详情";
	}
}

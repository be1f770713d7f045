/*
 * Shows one malady as an image that is visible only while MaladyManager.instance reports the
 * player has that malady. Awake hides the image, and each OnEnable calls Setup. Setup toggles
 * visibility, moves a newly shown icon to the front of its siblings, then picks the sprite for the
 * icon's type through SetSprite. SetText and ResetText only forward to MaladyManager, which owns
 * the shared text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaladyIcon : MonoBehaviour {

    public Image theImage;
    /// <summary>
    /// Set per icon; it drives both the HasMalady check and the sprite chosen, so one icon stands
    /// for one malady.
    /// </summary>
    public MaladyTypes type;

    /// <summary>
    /// Filled in the Inspector; SetSprite copies only the one matching the current type into
    /// theImage.
    /// </summary>
    public Sprite alcAddictSprite;
    public Sprite alcHeadacheSprite;
    public Sprite alcToleranceSprite;
    public Sprite alcLiverSprite;

    public Sprite cigAddictSprite;
    public Sprite cigStressedSprite;
    public Sprite cigAppetiteLossSprite;
    public Sprite cigSmokersLungSprite;

    public Sprite depressionSprite;
    public Sprite knownCriminalSprite;
    public Sprite skinBonesSprite;
    public Sprite trustIssuesSprite;
    public Sprite paranoiaSprite;
    public Sprite anxietySprite;
    public Sprite learningDifficultiesSprite;
	public Sprite sociallyIneptSprite;
	public Sprite recoveringAddictSprite;
	public Sprite dopamineDisorderSprite;
	public Sprite oldInjurySprite;
	public Sprite outcastSprite;
	public Sprite autismSprite;
	public Sprite adhdSprite;
	public Sprite schizoSprite;
	public Sprite biPolarSprite;
	public Sprite needToForgetSprite;
	public Sprite ptsdSprite;
	public Sprite guardedSprite;

	public Sprite dysfunctionalSprite;
	public Sprite institutionalisedSprite;
	public Sprite maskingMasterSprite;

	public Sprite injuredSprite;
	public Sprite drugsAddictSprite;
	public Sprite drugsEmptySprite;
	public Sprite drugsBrokenSprite;
	public Sprite haggardSprite;

	public Sprite dirtyClothesSprite;


    void Awake()
    {
        // Starting hidden matters: Awake runs before the first OnEnable, so the first Setup sees a
        // disabled image. If the malady is present, Setup then treats the icon as newly shown and
        // moves it to the front.
        theImage.enabled = false;
    }

    void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        // MaladyManager.instance must already exist when this runs, including on the first enable.
        if (MaladyManager.instance.HasMalady(type))
        {
            // Only a hidden-to-shown change reorders, so icons already visible keep their places
            // and the most recently shown one becomes the first child. For example, if two icons
            // share a parent, gaining ANXIETY after DEPRESSION puts the anxiety icon before the
            // depression one.
            if (theImage.enabled == false)
            {
                transform.SetAsFirstSibling();
            }

            theImage.enabled = true;
        }
        else
        {
            theImage.enabled = false;
        }

        // The sprite is set even when the image is hidden, so it is ready if the malady appears
        // later.
        SetSprite();
    }

    /// <summary>
    /// Neither text method changes the icon itself; the text belongs to MaladyManager, and
    /// ResetText passes no type.
    /// </summary>
    public void SetText()
    {
        MaladyManager.instance.SetText(type);
    }

    public void ResetText()
    {
        MaladyManager.instance.ResetText();
    }

    public void SetSprite()
    {
        // A type with no case here leaves theImage.sprite as it was, so such an icon keeps the
        // sprite it had in the scene or from an earlier call.
        switch (type)
        {
            case MaladyTypes.ADHD:
                theImage.sprite = adhdSprite;
                break;
            case MaladyTypes.ALC_ADDICT:
                theImage.sprite = alcAddictSprite;
                break;
            case MaladyTypes.ALC_HEADACHES:
                theImage.sprite = alcHeadacheSprite;
                break;
            case MaladyTypes.ALC_LIVER_DAMAGE:
                theImage.sprite = alcLiverSprite;
                break;
            case MaladyTypes.ALC_TOLERANCE:
                theImage.sprite = alcToleranceSprite;
                break;
            case MaladyTypes.ANXIETY:
                theImage.sprite = anxietySprite;
                break;
            case MaladyTypes.AUTISM:
                theImage.sprite = autismSprite;
                break;
            case MaladyTypes.BI_POLAR:
                theImage.sprite = biPolarSprite;
                break;
            case MaladyTypes.CIG_ADDICT:
                theImage.sprite = cigAddictSprite;
                break;
            case MaladyTypes.CIG_APPETITE_LOSS:
                theImage.sprite = cigAppetiteLossSprite;
                break;
            case MaladyTypes.CIG_SMOKERS_LUNG:
                theImage.sprite = cigSmokersLungSprite;
                break;
            case MaladyTypes.CIG_STRESSED:
                theImage.sprite = cigStressedSprite;
                break;
            case MaladyTypes.DEPRESSION:
                theImage.sprite = depressionSprite;
                break;
            case MaladyTypes.DOPAMINE_DISORDER:
                theImage.sprite = dopamineDisorderSprite;
                break;
            case MaladyTypes.KNOWN_CRIMINAL:
                theImage.sprite = knownCriminalSprite;
                break;
            case MaladyTypes.LEARNING_DIFFICULTIES:
                theImage.sprite = learningDifficultiesSprite;
                break;
            case MaladyTypes.OLD_INJURY:
                theImage.sprite = oldInjurySprite;
                break;
            case MaladyTypes.OUTCAST:
                theImage.sprite = outcastSprite;
                break;
            case MaladyTypes.PARANOIA:
                theImage.sprite = paranoiaSprite;
                break;
            case MaladyTypes.RECOVERING_ADDICT:
                theImage.sprite = recoveringAddictSprite;
                break;
            case MaladyTypes.SCHIZOPHRENIA:
                theImage.sprite = schizoSprite;
                break;
            case MaladyTypes.SKIN_AND_BONES:
                theImage.sprite = skinBonesSprite;
                break;
            case MaladyTypes.SOCIALLY_INEPT:
                theImage.sprite = sociallyIneptSprite;
                break;
            case MaladyTypes.TRUST_ISSUES:
                theImage.sprite = trustIssuesSprite;
                break;
			case MaladyTypes.NEED_TO_FORGET:
				theImage.sprite = needToForgetSprite;
				break;
			case MaladyTypes.PTSD:
				theImage.sprite = ptsdSprite;
				break;
			case MaladyTypes.GUARDED:
				theImage.sprite = guardedSprite;
				break;
			case MaladyTypes.DYSFUNCTIONAL_PAST:
				theImage.sprite = dysfunctionalSprite;
				break;
			case MaladyTypes.INSTITUTIONALISED:
				theImage.sprite = institutionalisedSprite;
				break;
			case MaladyTypes.MASKING_MASTER:
				theImage.sprite = maskingMasterSprite;
				break;
			case MaladyTypes.INJURED:
				theImage.sprite = injuredSprite;
				break;
			case MaladyTypes.DIRTY_CLOTHES:
				theImage.sprite = dirtyClothesSprite;
				break;
        }
    }
}

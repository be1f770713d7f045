/*
 * Shows one work buff as an image with a matching tooltip type; JobInfoMenu sets buff and calls
 * Setup, and OnEnable repeats the same Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkBuffIcon : MonoBehaviour {

    public WORK_BUFFS buff;

    public Sprite beingWatchedSprite;
    public Sprite dislikedSprite;
    public Sprite payRiseSprite;
    public Sprite punctualSprite;
    public Sprite soreBackSprite;
    public Sprite trustedSprite;

    Image theImage;

    TooltipObject theTooltip;

    void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        // Components are fetched lazily because Setup can be called before OnEnable has run; an
        // Image and a TooltipObject must both sit on the same GameObject.
        if (theImage == null)
        {
            theImage = GetComponent<Image>();
        }

        if (theTooltip == null)
        {
            theTooltip = GetComponent<TooltipObject>();
        }


        theImage.enabled = true;
        theTooltip.enabled = true;
        // A buff with no case here, such as the NUM marker that JobInfoMenu uses for empty slots,
        // leaves the previous sprite and tooltip type in place while both components are still
        // enabled.
        switch (buff)
        {
            case WORK_BUFFS.BEING_WATCHED:
                theImage.sprite = beingWatchedSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_WATCHED;
                break;

            case WORK_BUFFS.DISLIKED:
                theImage.sprite = dislikedSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_DISLIKED;
                break;

            case WORK_BUFFS.PAY_RISE:
                theImage.sprite = payRiseSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_PAY_RISE;
                break;

            case WORK_BUFFS.PUNCTUAL:
                theImage.sprite = punctualSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_PUNCTUAL;
                break;

            case WORK_BUFFS.SORE_BACK:
                theImage.sprite = soreBackSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_SORE_BACK;
                break;

            case WORK_BUFFS.TRUSTED:
                theImage.sprite = trustedSprite;
                theTooltip.theType = Tooltip.TIP_TYPE.WORK_BUFF_TRUSTED;
                break;
        }
    }

}

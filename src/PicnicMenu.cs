/*
 * Drives the picnic spot panel. When the marker arrives at the spot, SetupPicnic picks one action
 * from the season and the hour. RestButton shows the popup for that action and then switches to
 * DONE, so each arrival allows one action. Activate slides the panel in, and leaveButton slides it
 * out while fading the parent canvas group.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PicnicMenu : MonoBehaviour
{
    /// <summary>
    /// DONE has no case in RestButton, so in that mode a press only reapplies the done state.
    /// </summary>
    private enum PicnicMode
    {
        LEFTOVERS_SEARCH,
        BEG,
        WINTER_SEARCH,
        DONE
    }

    private PicnicMode currentMode;

    public static bool isShowing;

    public RectTransform thePanel;


    public Image theBackgroundRenderer;

    private static bool firstShown;

    public GameObject theRestButton;

    private Text theButtonText;

    public GameObject coupleObject;

    public GameObject catcherObject;


    public Text descText;

    public static PicnicMenu instance;

    void Awake()
    {
        instance = this;
        // Needs a Text component on theRestButton or one of its children, because SetupPicnic
        // writes the button label through this field.
        theButtonText = theRestButton.GetComponentInChildren<Text>();
    }

    public void RestButton()
    {
        MusicManager.theMusicManager.Click();
        switch (currentMode)
        {
            case PicnicMode.LEFTOVERS_SEARCH:
                FindLeftovers();
                break;
            case PicnicMode.BEG:
                BegForFood();
                break;
            case PicnicMode.WINTER_SEARCH:
                WinterSearch();
                break;
        }
        SetDone();
    }

    /// <summary>
    /// FindLeftovers and WinterSearch open the same popup type; the two searches differ only in the
    /// text shown by SetupPicnic.
    /// </summary>
    public void FindLeftovers()
    {
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARK_PICNIC_SEARCH, string.Empty, null, PERK_TYPES.BEGGING, 0f);
    }

    public void BegForFood()
    {
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARK_PICNIC_BEG, string.Empty, null, PERK_TYPES.BEGGING, 0f);
    }

    public void WinterSearch()
    {
        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARK_PICNIC_SEARCH, string.Empty, null, PERK_TYPES.BEGGING, 0f);
    }

    public void SetupPicnic()
    {
        theRestButton.SetActive(value: true);
        // Winter is checked first and wins over the hour. Otherwise an hour of 16.9 gives BEG and
        // 17.5 gives LEFTOVERS_SEARCH.
        if (GameManager.theGameManager.isWinter)
        {
            currentMode = PicnicMode.WINTER_SEARCH;
        }
        else if (TimeManager.hours < 17f)
        {
            currentMode = PicnicMode.BEG;
        }
        else
        {
            currentMode = PicnicMode.LEFTOVERS_SEARCH;
        }
        switch (currentMode)
        {
            case PicnicMode.LEFTOVERS_SEARCH:
                catcherObject.SetActive(value: false);
                coupleObject.SetActive(value: false);
                theButtonText.text = "搜寻";
                descText.text = "这儿可能会有吃剩的食物……";
                break;
            case PicnicMode.BEG:
                // Only the begging mode shows the couple and catcher objects.
                catcherObject.SetActive(value: true);
                coupleObject.SetActive(value: true);
                theButtonText.text = "\u4e5e\u8ba8";
                descText.text = "也许会有人发善心……";
                break;
            case PicnicMode.WINTER_SEARCH:
                catcherObject.SetActive(value: false);
                coupleObject.SetActive(value: false);
                theButtonText.text = "搜寻";
                descText.text = "入冬了。这儿可能没啥东西……";
                break;
        }
    }

    private void SetDone()
    {
        currentMode = PicnicMode.DONE;
        theRestButton.SetActive(value: false);
        descText.text = "现在这里没什么可做的了";
    }
    public void leaveButton()
    {
        MusicManager.theMusicManager.Click();
        StopAllCoroutines();
        // Stopping every coroutine on the map manager halts a running FadeInMenu, which would
        // otherwise keep raising the picnic group's alpha while it fades out. It also stops any
        // other coroutine the map manager is running at that moment.
        ParkMapManager.instance.StopAllCoroutines();
        ParkMapManager.instance.picnicCanvasGroup.interactable = false;
        ParkMapManager.instance.picnicCanvasGroup.blocksRaycasts = false;
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    public void Activate()
    {
        instance = this;
        ParkMapManager.instance.picnicCanvasGroup.interactable = true;
        ParkMapManager.instance.picnicCanvasGroup.blocksRaycasts = true;
        isShowing = true;
        StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    private void OnDisable()
    {
        // The flag is cleared whenever the object is disabled, so it cannot stay set after the
        // panel is gone.
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
    }

    /// <summary>
    /// Eases the panel's local x toward -220 by lerping from its current position with a growing t
    /// over about 1.5 s. It does not snap at the end, so the panel can stop just short of -220.
    /// </summary>
    private IEnumerator movePanels()
    {
        StopCoroutine("movePanelsBack");
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            var targetX = thePanel.localPosition.x;
            targetX = Mathf.Lerp(targetX, -220f, lerpVal);
            thePanel.localPosition = new Vector3(targetX, thePanel.localPosition.y, thePanel.localPosition.z);
            lerpVal += Time.deltaTime / 1.5f;
            yield return null;
        }
    }

    /// <summary>
    /// Moves the panel the same way toward the hidden x of -550, and stops the slide-in first so
    /// the two do not fight over the panel.
    /// </summary>
    private IEnumerator movePanelsBack()
    {
        StopCoroutine("movePanels");
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            var targetX = thePanel.localPosition.x;
            targetX = Mathf.Lerp(targetX, -550f, lerpVal);
            thePanel.localPosition = new Vector3(targetX, thePanel.localPosition.y, thePanel.localPosition.z);
            lerpVal += Time.deltaTime / 1.5f;
            yield return null;
        }
    }

    /// <summary>
    /// Waits a quarter second before fading the parent's CanvasGroup at 0.45 per second (about 2.2
    /// s). It then forces the alpha to exactly 0 and, after another 0.15 s, clears isShowing and
    /// blocks input.
    /// </summary>
    private IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        var fadeCG = transform.parent.GetComponent<CanvasGroup>();
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            fadeCG.alpha = Mathf.Lerp(fadeCG.alpha, 0f, lerpVal);
            lerpVal += Time.deltaTime * 0.45f;
            yield return null;
        }
        fadeCG.alpha = 0f;
        yield return new WaitForSeconds(0.15f);
        isShowing = false;
        fadeCG.interactable = false;
        fadeCG.blocksRaycasts = false;
    }
}

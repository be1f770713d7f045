using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ClinicMenu : MonoBehaviour
{
    // Who is tha daddy
    public static ClinicMenu instance;

    // Is this panel currently being shown
    public static bool isShowing = false;

    // Array containing all clinic buildings in game
    public List<Building> theClinics = new List<Building>();

    // The panel to be used for the menu
    public RectTransform thePanel;
    // The background of THE PANEL
    public Image theBackgroundRenderer;

    // This cost of picking up medical equipment
    public float price = 2.99f;

    // Has the panel ever been shown in scene?
    private static bool firstShown = false;

    // The 'rest' button
    public GameObject theRestButton;

    // The item menu
    public Text theText;

    // The item image
    public Image itemImage;

    // The Item text
    public Text itemText;

    // The yes text object
    public Text itemButtonText;

    // The cure ilness button text
    public Text cureIllnessButtonText;

    /* Description of a clinic item:
     * Different clinics in the game sell different medical options
     * ie, sanitiser or a face mask etc..
     * This is used to check what building the current clinic menu is
     * So then we can ascertain what kind of medical item needs to be
     * shown in the pop up.
     */
    public Building currentBuilding;

    // Keep track of the current item 
    ITEM_TYPES currentItem;
    public List<ITEM_TYPES> buildingItemList = new List<ITEM_TYPES>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GenerateItems();
    }

    public void buy()
    {
        MusicManager.theMusicManager.Click();
        // Cash is only taken when the player is sick; otherwise nothing is bought, though the
        // click still plays.
        if(Tramp.cashAmount >= price)
        {
            // If player is sick, cure them!
            if(Tramp.theTramp.isSick)
            {
                Tramp.theTramp.isSick = false;
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.CURED, string.Empty);
                Tramp.theTramp.giveCash(-price);

                // The game is saved straight after the cure and payment.
                GameManager.theGameManager.saveGame();
            }
        }
    }

    public void GenerateItems()
    {
        // One item is drawn per clinic, so buildingItemList stays index-aligned with theClinics.
        buildingItemList.Clear();
        for (int i = 0; i < theClinics.Count; i++)
        {
            buildingItemList.Add(InventoryManager.instance.GetMedicalItem());
        }
    }

    void SetupItem()
    {
        // SANITIZER is used when no clinic matches either building.
        ITEM_TYPES currentType = ITEM_TYPES.SANITIZER;
        for (int i = 0; i < theClinics.Count && i < buildingItemList.Count; i++)
        {
            // Either the assigned building or the globally selected one picks the entry at the
            // same index.
            if (theClinics[i] == currentBuilding || theClinics[i] == Building.currentSelectedBuilding)
            {
                currentType = buildingItemList[i];
                break;
            }
        }

        // This local price is the item price and hides the price field, which is only the cure
        // cost.
        float price = InventoryManager.instance.GetPriceForItem(currentType);
        itemImage.sprite = InventoryManager.instance.GetSpriteForItem(currentType);
        itemText.text = InventoryManager.instance.GetItemName(currentType).ToUpper() + " - £" + price;
        currentItem = currentType;
        SetCanUse();
    }

    public void BuyItem()
    {
        if (Tramp.cashAmount >= InventoryManager.instance.GetPriceForItem(currentItem))
        {
            InventoryManager.instance.AddItemToInventory(currentItem, 1);
            Tramp.theTramp.giveCash(-InventoryManager.instance.GetPriceForItem(currentItem));
            MusicManager.theMusicManager.Click();
        }
        else
        {
            MusicManager.theMusicManager.NegClick();
        }
        // Colours are refreshed after every attempt because cash may have changed.
        SetCanUse();
    }

    public void leaveButton()
    {
        MusicManager.theMusicManager.FadeAmbienceIn();
        MusicManager.theMusicManager.Click();
        Tramp.theTramp.DoZoom(false);

        // Stopping everything first cancels an unfinished slide-in or an earlier fade, so the two
        // exit coroutines do not fight them.
        this.StopAllCoroutines();
        // The coroutines are started by name so they can be stopped by name in movePanels and
        // movePanelsBack.
        StartCoroutine("movePanelsBack");
        StartCoroutine("shopFade");
    }

    void OnEnable()
    {
        // If game just started, don't show the panel yet
        if (Time.timeSinceLevelLoad < 3 || !firstShown)
        {
            firstShown = true;
            return;
        }

        // This stops tramp from being able to do stuff
        // Like move around to select new buildings 
        GameManager.theGameManager.TogglePauseOff();
        MusicManager.theMusicManager.FadeAmbienceOut();
        if (Tramp.theTramp.isSellingPapers)
        {
            Tramp.theTramp.stopSellingPapers();
        }
        theRestButton.SetActive(true);

        // Items are generated here as well in case this runs before Start has filled the list.
        if(buildingItemList.Count < 1)
        {
            GenerateItems();
        }

        SetupItem();
        isShowing = true;
        this.StopAllCoroutines();
        StartCoroutine("movePanels");
    }

    // Set if the player can afford to use certain things
    // USed in the buttons to set if they can be interacted with
    void SetCanUse()
    {
        // The cure button also turns red when the player is not sick, even if they can afford it.
        if (Tramp.cashAmount >= price && Tramp.theTramp.isSick)
        {
            cureIllnessButtonText.color = Color.white;
        }
        else
        {
            cureIllnessButtonText.color = Color.red;
        }

        if (Tramp.cashAmount >= InventoryManager.instance.GetPriceForItem(currentItem))
        {
            itemButtonText.color = Color.white;
        }
        else
        {
            itemButtonText.color = Color.red;
        }
    }

    void OnDisable()
    {
        GameManager.theGameManager.TogglePauseOn();
        if (!isShowing)
            return;   

        isShowing = false;
    }

    IEnumerator movePanels()
    {
        this.StopCoroutine("movePanelsBack");

        // Add a duration timer
        TimeManager.theTimeManager.TurnDayTime(false);
        float duration = 0;

        while (duration < 1)
        {
            // Lerp towards -220 local coordinate
            float currentX = thePanel.localPosition.x;
            // Lerping from the current position with a growing t gives an ease-out, and t reaching
            // 1 lands exactly on -220; duration grows by deltaTime / 1.5, so the slide lasts about
            // 1.5 seconds.
            currentX = Mathf.Lerp(currentX, -220f, duration);

            // Now set the panel
            thePanel.localPosition = new Vector3(currentX,
                                        thePanel.localPosition.y,
                                        thePanel.localPosition.z);
            yield return null;

            duration += Time.deltaTime / 1.5f;
        }
    }

    // Function is called when leaving panel
    IEnumerator movePanelsBack()
    {
        this.StopCoroutine("movePanels");

        float duration = 0;

        while (duration < 1)
        {
            // Lerp towards -720 local coordinate
            float currentX = thePanel.localPosition.x;
            currentX = Mathf.Lerp(currentX, -720f, duration);

            // Once duration passes 0.125 (about 0.19 seconds in), daytime is turned back on, and
            // it is called again every frame after that.
            if(duration > 0.125f)
                TimeManager.theTimeManager.TurnDayTime(true);

            // Now set the panel
            thePanel.localPosition = new Vector3(currentX,
                                        thePanel.localPosition.y,
                                        thePanel.localPosition.z);
            yield return null;

            duration += Time.deltaTime / 1.5f;
        }
    }

    IEnumerator shopFade()
    {
        yield return new WaitForSeconds(0.25f);
        CanvasGroup myGroup = transform.parent.GetComponent<CanvasGroup>();

        float duration = 0;
        while (duration < 1)
        {
            myGroup.alpha = Mathf.Lerp(myGroup.alpha, 0, duration);
            yield return null;
            // Multiplying by 2 makes the fade take about 0.5 seconds after the 0.25 second wait.
            duration += Time.deltaTime * 2;
        }

        myGroup.alpha = 0;
        yield return new WaitForSeconds(0.15f);

        // HAVE TO DO THIS HERE!
        Tramp.theTramp.updateScale();
        // isShowing is cleared before the parent is deactivated, so the OnDisable this triggers
        // only toggles the pause and then returns early.
        ClinicMenu.isShowing = false;
        myGroup.interactable = false;
        myGroup.blocksRaycasts = false;
        // Deactivating the parent fires OnDisable, which calls TogglePauseOn.
        transform.parent.gameObject.SetActive(false);
    }
}

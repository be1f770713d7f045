/*
 * Drives the phone menu, which has a home page, a map page and a call page. Opening the map or
 * call page costs one unit of the mobile credit stored on GameManager. When the menu is enabled it
 * shows only the map buttons for building types that exist and only the call buttons for numbers
 * the player has. A top-up buys a full credit refill for cash, and each map button closes the
 * pause menu before asking GPSManager to point to the nearest building of that type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileMenu : MonoBehaviour
{
    /// <summary>
    /// Credit is set straight to this value on top-up; it is not added to what remains.
    /// </summary>
    public static int MAX_CREDIT = 30;
    public static float creditPrice = 5;

    public GameObject homeMenu;
    public GameObject mapMenu;
    public GameObject callMenu;

    public Image creditBar;

    public GameObject subwayMapButton;
    public GameObject barMapButton;
    public GameObject ClinicMapButton;

    public GameObject maggieCallButton;
    public GameObject joeCallButton;
    public GameObject billCallButton;
    public GameObject dealerCallButton;

    public Text callMenuText;

    void OnEnable()
    {
        // Subway, bar and clinic buttons are hidden when the scene has no building of that kind,
        // so FindBuilding is never asked to search those empty lists from here.
        if (GameManager.theGameManager.subwayBuildings.Count > 0)
            subwayMapButton.SetActive(true);
        else
            subwayMapButton.SetActive(false);

        if (GameManager.theGameManager.barBuildings.Count > 0)
            barMapButton.SetActive(true);
        else
            barMapButton.SetActive(false);

        if (GameManager.theGameManager.clinicBuildings.Count > 0)
            ClinicMapButton.SetActive(true);
        else
            ClinicMapButton.SetActive(false);

        maggieCallButton.SetActive(GameManager.theGameManager.hasMaggiesNumber);
        joeCallButton.SetActive(GameManager.theGameManager.hasJoesNumber);
        billCallButton.SetActive(GameManager.theGameManager.hasBillsNumber);  
        dealerCallButton.SetActive(GameManager.theGameManager.hasDealersNumber);

        // The prompt reads as "choose a number" when at least one number is known, otherwise "you
        // have no phone numbers".
        if (GameManager.theGameManager.hasMaggiesNumber || GameManager.theGameManager.hasJoesNumber || GameManager.theGameManager.hasBillsNumber || GameManager.theGameManager.hasDealersNumber)
        {
            callMenuText.text = "选择号码";
        }
        else
        {
            callMenuText.text = "你没有电话号码";
        }

        UpdateCreditUI();
    }

    void OnDisable()
    {
        // Disabling always resets to the home page, so the phone reopens there next time.
        OpenHomeMenu();
    }

    /// <summary>
    /// Charges one credit and refreshes the bar. It returns false without change at zero, which
    /// blocks the page switch in OpenCallMenu and OpenMapMenu.
    /// </summary>
    bool RemoveCredit()
    {
        if (GameManager.theGameManager.mobileCredit > 0)
        {
            GameManager.theGameManager.mobileCredit--;
            UpdateCreditUI();
            return true;
        }

        return false;
    }

    void UpdateCreditUI()
    {
        int creditInt = GameManager.theGameManager.mobileCredit;
        // Works out to credit × 0.03, so a full 30 credits fills the bar to 0.9 and 10 credits to
        // 0.3.
        float amount = creditInt * (MAX_CREDIT / 100f) / 10;

        print(creditInt);
        print(amount);
        creditBar.fillAmount = amount;
    }

    public void OpenHomeMenu()
    {
        homeMenu.SetActive(true);
        callMenu.SetActive(false);
        mapMenu.SetActive(false);
    }

    public void OpenCallMenu()
    {
        if (!RemoveCredit())
        {
            return;
        }

        homeMenu.SetActive(false);
        callMenu.SetActive(true);
    }

    public void OpenMapMenu()
    {
        if (!RemoveCredit())
        {
            return;
        }

        homeMenu.SetActive(false);
        mapMenu.SetActive(true);
    }

    public void TopupCredit()
    {
        // Top-up needs at least creditPrice (5) cash; with less, nothing is charged and credit is
        // unchanged.
        if (Tramp.cashAmount < creditPrice)
        {
            return;
        }

        // Payment is made by giving the tramp negative cash.
        Tramp.theTramp.giveCash(-creditPrice);
        GameManager.theGameManager.mobileCredit = MAX_CREDIT;

        UpdateCreditUI();
    }

    public void MapShop()
    {
        // Leaves the pause menu first so the GPS marker is visible once the game resumes; the same
        // order holds for every Map method below.
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.SHOP);
    }

    public void MapBank()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.BANK);
    }

    public void MapLaundrette()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.LAUNDRETTE);
    }

    public void MapBar()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.BAR);
    }

    public void MapClinic()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.CLINIC);
    }

    public void MapHouse()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.HOUSE);
    }

    public void MapJob()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.JOB);
    }

    public void MapLibrary()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.LIBRARY);
    }

    public void MapShelter()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.SHELTER);
    }

    public void MapSubway()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.SUBWAY);
    }

    public void MapToilet()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.TOILET);
    }

    public void MapTrash()
    {
        PauseMenu.instance.leaveButton();
        GPSManager.instance.FindBuilding(Building.buildingTypes.TRASH);
    }

    public void CallTaxi()
    {
    }
}

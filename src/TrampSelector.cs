using UnityEngine;

/// <summary>
/// Reference hub of the city scene. The scene wires its menus, cameras and prefabs here, so that
/// objects built at run time (the street blocks, the tramp, GameManager's level data) can reach
/// them. Belongs to the city only and is not kept across scene loads.
/// </summary>
public class TrampSelector : MonoBehaviour
{
    public static TrampSelector instance;

    // Set by Tramp.Start to the tramp in play.
    public Tramp selectedTramp;

    // All possible parked cars; GameManager instantiates a random one.
    public GameObject[] parkedCars;
    public GameObject theWinterParticles;
    public Camera uiCam;

    // menu panels, read once by the first Building to start
    public CanvasGroup theShop, theShelter, theJob, theClinic, theLibrary, theBar, theHouse;
    public CanvasGroup theTrash, theToilet, thePolice, thePark, theSubway, theBank, theLaundrette;

    public BuildingMenu thePanel;
    public ShelterMenu shelterPanel;
    public JobsMenu theJobsMenu;
    public ClinicMenu clinicMenu;
    public LibraryMenu theLibraryMenu;
    public BarMenu theBarMenu;
    public HouseMenu theHouseMenu;
    public TrashMenu theTrashMenu;
    public ToiletMenu theToiletMenu;
    public PoliceMenu thePoliceMenu;
    public ParkMenu theParkMenu;
    public SubwayMenu theSubwayMenu;
    public BankMenu theBankMenu;
    public LaundretteMenu theLaundretteMenu;

    // Set in Awake, because Building.Start and Tramp.Start read it.
    void Awake()
    {
        instance = this;
    }
}

using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

//the object in city park
public class ParkedCar : MonoBehaviour
{
    //could be a redundant bool, but just started on other way so continued with it

    bool alreadySearched = false;

    public bool unlocked = false;

    public Interactable theInteractable;

    public SpriteRenderer theRenderer;

    public Sprite[] carSprites;

    public enum PARKED_CAR_ITEMS
    {
        CASH,
        RADIO,
        FOOD
    }

    public PARKED_CAR_ITEMS currentItem = PARKED_CAR_ITEMS.CASH;


    // Use this for initialization
    void Start()
    {
        theInteractable = GetComponent<Interactable>();
    }

    //needs to wait for the click to have immediate seletion then wait, to sync with click

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);

        // Keeps checking every 0.2 seconds until the tramp is within 2 units in x.
        if (transform.position.x - Tramp.theTramp.transform.position.x < 2 && transform.position.x - Tramp.theTramp.transform.position.x > -2)
        {
            ParkedCarMenu.instance.currentParkedCar = this;

            if (Tramp.theTramp.isBreakingInFast)
            {
                Tramp.theTramp.isBreakingInFast = false;

                for (int i = 0; i < PedestrianManager.thePedestrianManager.allPeopleInPools.Count; i++)
                {
                    if (PedestrianManager.thePedestrianManager.allPeopleInPools[i].isActiveAndEnabled)
                    {
                        if (PedestrianManager.thePedestrianManager.allPeopleInPools[i].IsNearTramp())
                        {
                            PedestrianManager.thePedestrianManager.allPeopleInPools[i].NoticeCrime();
                            // Each nearby active pedestrian who notices adds 3 crime.
                            Tramp.theTramp.changeCrime(3);
                        }
                    }
                }

                // With police near, the tramp is held and chased, and the car is not marked
                // searched.
                if (Tramp.theTramp.isPoliceNear)
                {
                    Tramp.theTramp.canMove = false;
                    PedestrianManager.thePedestrianManager.theCurrentPoliceman.isChasingForBreakingIn = true;
                    PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
                }
                else
                {
                    SetUsed();
                    Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARKED_CAR_REWARD, string.Empty);
                }
            }
            else
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARKED_CAR_PROMPT, string.Empty);
            }
        }
        else
        {
            StartCoroutine("Wait");
        }
    }

    public void GenerateItems()
    {
        //generate item might be better description than set used :p
        alreadySearched = false;
        theInteractable.used = false;

        int random = UnityEngine.Random.Range(0, 10);

        // Roll 0-9: 20% cash, 30% food, 50% radio.
        if (random < 2)
        {
            currentItem = PARKED_CAR_ITEMS.CASH;
        }
        else if (random < 5)
        {
            currentItem = PARKED_CAR_ITEMS.FOOD;
        }
        else
        {
            currentItem = PARKED_CAR_ITEMS.RADIO;
        }

        //this file is controlled by parked car manager, and collider needs to be referneced and turned on/off
        //by parked car manager

        if (UnityEngine.Random.Range(0, 100) < 15)
        {
            unlocked = true;
        }
        else { unlocked = false; }
    }

    /// <summary>
    /// New contents and a random look each time the car is enabled from its pool.
    /// </summary>
    void OnEnable()
    {
        GenerateItems();
        theRenderer.sprite = carSprites[UnityEngine.Random.Range(0, carSprites.Length)];
    }

    public void OnMouseDown()
    {
        //condition allows car to restart when breaking in button shortcut used
        if (alreadySearched == false && Tramp.theTramp.canMove && GameManager.theGameManager.IsInBuilding() == false)
        {
            MusicManager.theMusicManager.BigClick();
            // Restarting makes sure only one Wait loop runs per car.
            StopCoroutine("Wait");
            StartCoroutine("Wait");
        }
    }

    public void SetUsed()
    {
        alreadySearched = true;
        theInteractable.used = true;
    }
}

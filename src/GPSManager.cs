/*
 * Points the player toward a chosen destination using left and right on-screen markers. Each
 * public finder measures straight-line distance from the tramp to a target: the residential
 * shelter, the nearest building of a type, or another character. It then shows the distance on the
 * marker for the side the target lies on, by comparing only the x coordinates. Every marker
 * activation makes the shared canvas group fully visible and restarts a single fade coroutine.
 * After about 2.6 seconds of display and a roughly one-second fade, both markers are hidden again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GPSManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than Awake, so callers reaching it before this component's Start see
    /// null.
    /// </summary>
    public static GPSManager instance;

    /// <summary>
    /// Only one of these is activated per request, chosen by whether the target's x is below the
    /// tramp's x.
    /// </summary>
    public Image leftMarker;
    public Image rightMarker;

    public Text leftText;
    public Text rightText;

    /// <summary>
    /// Shared by both markers, so its alpha fades whichever marker (or both) is currently active.
    /// </summary>
    public CanvasGroup theCanvasGroup;

    void Start()
    {
        instance = this;
    }

    public void FindResidencyShelter()
    {
        // With no residential shelter set, the method returns silently: no marker and no warning.
        if (!GameManager.theGameManager.residentialShelter)
            return;

        Vector3 theClosest = Tramp.theTramp.transform.position;
        float theDis = Vector3.Distance(Tramp.theTramp.transform.position, GameManager.theGameManager.residentialShelter.transform.position);
        // Overwrites the tramp-position default, so theClosest always ends up as the shelter's
        // position.
        theClosest = GameManager.theGameManager.residentialShelter.transform.position;

        // The same 25-unit threshold as FindBuilding: at 25 or less the player is told they are
        // already there instead of getting a marker.
        if (theDis > 25)
        {
            if (theClosest.x < Tramp.theTramp.transform.position.x)
            {
                // The "####" format prints no decimals, so 37.6 shows as "38", whereas
                // FindBuilding shows "37.6".
                leftText.text = theDis.ToString("####");
                ActivateLeft();
            }
            else
            {
                rightText.text = theDis.ToString("####");
                ActivateRight();
            }
        }
        else
        {
            GameManager.theGameManager.WarningTextSaySomething("你已经在此处了……");
        }
    }

    public void FindBuilding(Building.buildingTypes theType)
    {
        // Large starting value so that the first building scanned always becomes the closest
        // candidate.
        float theDistance = 9999999;
        Vector3 theClosest = Tramp.theTramp.transform.position;

        // Every case does the same linear nearest-distance scan, just over a different building
        // list held by GameManager.
        switch (theType)
        {
            case Building.buildingTypes.BAR:
                foreach (Transform t in GameManager.theGameManager.barBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.BANK:

                foreach (Transform t in GameManager.theGameManager.bankBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.LAUNDRETTE:

                foreach (Transform t in GameManager.theGameManager.laundretteBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.CLINIC:

                foreach (Transform t in GameManager.theGameManager.clinicBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.HOUSE:

                foreach (Transform t in GameManager.theGameManager.realEstateBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.JOB:

                foreach (Transform t in GameManager.theGameManager.jobBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.LIBRARY:

                foreach (Transform t in GameManager.theGameManager.libraryBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.SHELTER:

                foreach (Transform t in GameManager.theGameManager.shelterBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.SHOP:

                foreach (Transform t in GameManager.theGameManager.shopBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.SUBWAY:

                foreach (Transform t in GameManager.theGameManager.subwayBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.TOILET:

                foreach (Transform t in GameManager.theGameManager.toiletBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;

            case Building.buildingTypes.TRASH:

                foreach (Transform t in GameManager.theGameManager.trashBuildings)
                {
                    float theDis = Vector3.Distance(Tramp.theTramp.transform.position, t.position);

                    if (theDis < theDistance)
                    {
                        theDistance = theDis;
                        theClosest = t.position;
                    }
                }
                break;
        }

        // With an empty list, theDistance stays 9999999 and theClosest stays the tramp's own
        // position. The x test is then false, so the right marker shows "9999999.0".
        if (theDistance < 25)
        {
            GameManager.theGameManager.WarningTextSaySomething("你已经在此处了……");
        }
        else if (theClosest.x < Tramp.theTramp.transform.position.x)
        {
            leftText.text = theDistance.ToString("F1");
            ActivateLeft();
        }
        else
        {
            rightText.text = theDistance.ToString("F1");
            ActivateRight();
        }
    }

    public void GetDistanceToTramp(TRAMP_TYPES theType)
    {
        // Unlike the building finders, this has no 25-unit "already here" check, so a marker is
        // shown however close the character is.
        GameObject theGoal = HomelessManager.instance.GetCharacter(theType).gameObject;
        float theDis = Vector3.Distance(Tramp.theTramp.transform.position, theGoal.transform.position);

        Vector3 theClosest = theGoal.transform.position;

        if (theClosest.x < Tramp.theTramp.transform.position.x)
        {
            leftText.text = theDis.ToString("F1");
            ActivateLeft();
        }
        else
        {
            rightText.text = theDis.ToString("F1");
            ActivateRight();
        }
    }

    public void ActivateLeft()
    {
        DoActivation(leftMarker);
    }

    public void ActivateRight()
    {
        DoActivation(rightMarker);
    }

    void DoActivation(Image theImage)
    {
        // Alpha is reset to 1 because a previous FadeCanvas run leaves it at 0.
        theCanvasGroup.alpha = 1;
        iTween.PunchScale(theImage.gameObject, new Vector3(1.07f, 1.07f, 1.07f), 0.8f);
        // The opposite marker is not hidden here, so if it is still up from an earlier request
        // both stay visible until the fade ends.
        theImage.gameObject.SetActive(true);
        // Stopping by name and restarting means repeated requests extend the display instead of
        // fading in the middle of it.
        StopCoroutine("FadeCanvas");
        StartCoroutine("FadeCanvas");
    }

    IEnumerator FadeCanvas()
    {
        // Markers stay fully visible for 2.6 seconds before fading starts.
        yield return new WaitForSeconds(2.6f);
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            // Lerping from the current alpha with a growing t speeds the fade up. Once t reaches 1
            // (after about a second), Lerp clamps and alpha is exactly 0.
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0, t);
            yield return null;
        }

        // Markers are switched off only after the fade, so the canvas group's alpha is what hides
        // them visually during it.
        DeactivateBoth();
    }

    void DeactivateBoth()
    {
        rightMarker.gameObject.SetActive(false);
        leftMarker.gameObject.SetActive(false);
    }
}

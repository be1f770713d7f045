using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The train ride bought at the subway. SubwayMenu sets Tramp.isInTrain and calls SetupAndBegin;
/// the tramp then rides, out of the street and with time sped up, until TimeManager calls Finish
/// at 21:00.
/// </summary>
public class SubwayManager : MonoBehaviour
{
    public static SubwayManager instance;

    void Awake()
    {
        instance = this;
    }

    public void SetupAndBegin()
    {
        // The tramp and dog leave the street, as on a bus ride, and cannot be clicked into
        // anything until the ride ends.
        Tramp.theTramp.canMove = false;
        Tramp.theTramp.theRenderer.enabled = false;
        if (GameManager.theGameManager.hasDog == 1)
        {
            Dog.theDog.GetComponent<SpriteRenderer>().enabled = false;
        }
        StartText.instance.BusFade();
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.SUBWAY);
        TimeManager.theTimeManager.FastForwardTime();
    }

    public void Finish()
    {
        Tramp.theTramp.isInTrain = false;
        // Off the train, updateScale puts the tramp back at street height.
        Tramp.theTramp.updateScale();
        Tramp.theTramp.theRenderer.enabled = true;
        if (GameManager.theGameManager.hasDog == 1)
        {
            Dog.theDog.GetComponent<SpriteRenderer>().enabled = true;
        }
        Tramp.theTramp.canMove = true;
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.STREET);
        // SubwayMenu leaves pause off while the tramp boards the train; it is turned back on here.
        GameManager.theGameManager.TogglePauseOn();
    }
}

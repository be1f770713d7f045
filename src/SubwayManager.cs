using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The train ride bought at the subway: begging up and down a carriage. SubwayMenu sets
/// Tramp.isInTrain and calls SetupAndBegin; the tramp, still shown and free to move, then rides in
/// the carriage, off the street, among passengers taken from PedestrianManager's people. A click on
/// a passenger walks the tramp over and begs them as on the street, with the same payouts,
/// refusals and abuse. The clock runs as on the street until TimeManager calls Finish at 21:00,
/// which lets the passengers go and puts the tramp back on the street where it boarded.
/// </summary>
public class SubwayManager : MonoBehaviour
{
    public static SubwayManager instance;
    // The carriage, below street height; the tramp boards at its position.
    public Transform theCarriage;
    public int passengerCount;
    // The gap between two passengers along the carriage.
    public float passengerSpacing;

    List<GameObject> passengers = new List<GameObject>();
    Vector3 streetPosition;
    Vector3 walkTarget;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Tramp.Update skips the walking input in the train. A new moveTarget, as a click on a
        // passenger sets it, starts the walk instead; only its x is kept, so the tramp walks along
        // the carriage at its own height.
        if (Tramp.theTramp && Tramp.theTramp.isInTrain && Tramp.theTramp.moveTarget != walkTarget)
        {
            walkTarget = new Vector3(Tramp.theTramp.moveTarget.x, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
            Tramp.theTramp.moveTarget = walkTarget;
            Tramp.theTramp.isMoving = true;
        }
    }

    public void SetupAndBegin()
    {
        // The dog is hidden for the ride, as on a bus ride.
        if (GameManager.theGameManager.hasDog == 1)
        {
            Dog.theDog.GetComponent<SpriteRenderer>().enabled = false;
        }
        streetPosition = Tramp.theTramp.transform.position;
        Tramp.theTramp.transform.position = new Vector3(theCarriage.position.x, theCarriage.position.y, streetPosition.z);
        Tramp.theTramp.moveTarget = Tramp.theTramp.transform.position;
        walkTarget = Tramp.theTramp.moveTarget;

        // No walkers come down from the street until the ride ends; those about now are left
        // behind and walk out of bounds.
        PedestrianManager.thePedestrianManager.StopCoroutine("wait");
        // The passengers are the street's people not out walking, counted in and enabled by the
        // spawner (the pool holds enough for the walkers and passengers together), standing along
        // the carriage from the tramp.
        for (int i = 0; i < passengerCount; i++)
        {
            PedestrianManager.currentPeople++;
            GameObject passenger = PedestrianManager.thePedestrianManager.SpawnPedestrian();
            // A walker with no pace stands still.
            passenger.GetComponent<Person>().walkSpeed = 0;
            passengers.Add(passenger);
            passenger.transform.position = new Vector3(theCarriage.position.x + passengers.Count * passengerSpacing, theCarriage.position.y, passenger.transform.position.z);
        }

        StartText.instance.BusFade();
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.SUBWAY);
    }

    public void Finish()
    {
        Tramp.theTramp.isInTrain = false;
        // The passengers ride on: they leave the count and the pool as a walker out of bounds does,
        // and an answer they leave unfinished must not keep the talk flags set.
        foreach (GameObject passenger in passengers)
        {
            if (passenger.activeSelf)
            {
                PedestrianManager.currentPeople--;
                passenger.SetActive(false);
                passenger.transform.position = new Vector3(999, 999, 999);
            }
        }
        passengers.Clear();
        Person.someoneIsTalking = false;
        Person.talkInitiated = false;
        Tramp.theTramp.lookTarget = null;
        PedestrianManager.thePedestrianManager.StartCoroutine("wait");

        // Back where the tramp boarded; off the train, updateScale puts it back at street height.
        Tramp.theTramp.transform.position = streetPosition;
        Tramp.theTramp.moveTarget = streetPosition;
        Tramp.theTramp.updateScale();
        if (GameManager.theGameManager.hasDog == 1)
        {
            Dog.theDog.transform.position = new Vector3(streetPosition.x, Dog.theDog.transform.position.y, Dog.theDog.transform.position.z);
            Dog.theDog.GetComponent<SpriteRenderer>().enabled = true;
        }
        Tramp.theTramp.canMove = true;
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.STREET);
        // SubwayMenu leaves pause off while the tramp boards the train; it is turned back on here.
        GameManager.theGameManager.TogglePauseOn();
    }
}

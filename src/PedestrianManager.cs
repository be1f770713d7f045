/*
 * Spawns street life on a 1.25-second loop: pedestrians from pooled objects up to a cap set by the
 * time of day, plus an occasional dog, rat and policeman. currentPeople, currentPolice and
 * dogExists are public statics, and this loop only raises currentPeople and sets dogExists.
 * Pedestrians come from a winter or a normal pool, both gathered into allPeopleInPools at Start.
 * The rat and the policeman are each instantiated once and then reactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PedestrianManager : MonoBehaviour {

    public GameObject person1;
    public GameObject person2;
    public GameObject person3;
    public GameObject person4;
    public GameObject person5;
    public GameObject person6;
    public GameObject person7;
    public GameObject person8;
    public GameObject rat;
    public GameObject child;
    public GameObject police;
    public GameObject dog;

    GameObject actualPoliceman;

    public Person theCurrentPoliceman;

    public List<GameObject> personPool = new List<GameObject>();
    public List<GameObject> personWinterPool = new List<GameObject>();

    public List<Person> allPeopleInPools = new List<Person>();
    public static int currentPeople = 0;
    public static int currentPolice = 0;
    public static bool dogExists = false;

    public static PedestrianManager thePedestrianManager;

    GameObject currentRat;
    
    /// <summary>
    /// Kept between ticks, so a time state outside the switch reuses the previous cap.
    /// </summary>
    int maxpeople = 1;

	// Use this for initialization
	void Start ()
    {
        thePedestrianManager = this;
        StartCoroutine("wait");
        // Statics outlive the scene, so the count is reset here.
        currentPeople = 0;

        allPeopleInPools.Clear();

        for (int i = 0; i < personWinterPool.Count; i++)
            allPeopleInPools.Add(personWinterPool[i].GetComponent<Person>());

        for (int i = 0; i < personPool.Count; i++)
            allPeopleInPools.Add(personPool[i].GetComponent<Person>());
	}

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.25f);

        switch(TimeManager.theTimeManager.currentTimeState)
        {
            case TimeManager.TIME_STATES.DAWN:
                maxpeople = 2;
                break;
            case TimeManager.TIME_STATES.AM_RUSHHOUR:
                maxpeople = 5;
                break;
            case TimeManager.TIME_STATES.MIDDAY:
                maxpeople = 4;
                break;
            case TimeManager.TIME_STATES.PM_RUSHHOUR:
                maxpeople = 5;
                break;
            case TimeManager.TIME_STATES.EVENING:
                maxpeople = 4;
                break;
            case TimeManager.TIME_STATES.NIGHT:
                maxpeople = 2;
                break;
        }

        // At most one pedestrian is added per tick, so filling an empty street to 5 takes five
        // ticks.
        if(currentPeople < maxpeople)
        {
            currentPeople++;
            
            SpawnPedestrian();
        }


        // 3 in 600 rolls, or 0.5% per tick, and only with no dog present and hasDog at 0.
        if(Random.Range(0,600) < 3 && !dogExists && GameManager.theGameManager.hasDog == 0)
        {
            Instantiate(dog);
            dogExists = true;
        }

        if(Random.Range(0,100) < 7)
        {
            // Rats appear at 7% per tick, only after hour 18 or before hour 9.
            if(TimeManager.hours > 18 || TimeManager.hours < 9)
            {
            SpawnRat();
            }
        }

        // Example: crimeLevel 30 gives 2, plus 4 under raised police funding, so rolls 0 to 9
        // pass: 10 in 175, about 5.7% per tick.
        float hateLevel = Tramp.theTramp.crimeLevel / 15f;
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 1)
            hateLevel += 4;
            
        

        if (Random.Range(0,175) < 4 + hateLevel && currentPolice == 0)
        {
            // The policeman is instantiated once and reactivated afterwards.
            if(!theCurrentPoliceman)
            {
            theCurrentPoliceman = Instantiate(police).GetComponent<Person>();
            }
            else
            {
                theCurrentPoliceman.gameObject.SetActive(true);
            }
        }


        // Restarting itself makes this coroutine run again every 1.25 s.
        StartCoroutine("wait");
    }

    public GameObject SpawnPedestrian()
    {
        if (GameManager.theGameManager.isWinter == true)
        {
            // Scans forward from a random start, wrapping at the end, and activates the first
            // inactive entry. Example: with four entries starting at 2, if 2 and 3 are active the
            // index wraps to 0, and an inactive entry 0 is activated and returned.
            int index = Random.Range(0, personWinterPool.Count);

            bool doLoop = true;
            while (doLoop)
            {
                if (personWinterPool[index].activeInHierarchy == false)
                {
                    doLoop = false;
                    personWinterPool[index].SetActive(true);

                }
                else
                {
                    index++;

                }

                if (index >= personWinterPool.Count)
                {
                    index = 0;
                }
            }
            return personWinterPool[index];

        }
        else
        {
            int index = Random.Range(0, personPool.Count);

            bool doLoop = true;
            while (doLoop)
            {
                if (personPool[index].activeInHierarchy == false)
                {
                    doLoop = false;
                    personPool[index].SetActive(true);

                }
                else
                {
                    index++;

                }

                if (index >= personPool.Count)
                {
                    index = 0;
                }
            }
            return personPool[index];

        }
    }

    public void DespawnPedestrian()
    {
    }

    void SpawnRat()
    {
        // Only one rat exists, and an active rat is left as it is.
        if(!currentRat)
        {
            currentRat = Instantiate(rat);
        }
        else
        {  
            if(!currentRat.activeInHierarchy)
            {
            currentRat.SetActive(true);
            }

        }
    }
}

/*
 * Drives a companion sprite that trails the Tramp. After a short delay it either hides itself far
 * off along x when the game manager reports no dog, or places itself beside the Tramp and starts a
 * quarter-second check. That check sets the Tramp's current x as a target and turns the dog toward
 * it whenever the dog drifts more than 4 units away, or is off the Tramp's x at all while the
 * Tramp moves. Update then slides the dog along x at a speed built from the Tramp's speed, perks,
 * items, weather and maladies, and sits it down on arrival. Clicking the dog, when nothing blocks
 * input, starts the Tramp's greeting, plays a woof and briefly raises the static bark flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Dog : MonoBehaviour
{
    Animator anim;
    public enum states
    {
        WALKING,
        SITTING
    }

    /// <summary>
    /// Update reads this to decide whether to move. It changes only through switchAnim, which keeps
    /// the Animator's IsSitting bool in step with it.
    /// </summary>
    public states currentState = states.SITTING;
    private float sitTime = 2f;
    /// <summary>
    /// Assumes the sprite starts facing right. flip toggles it together with the x scale, so
    /// stayCloseTimer knows when the dog must turn.
    /// </summary>
    private bool facingRight = true;
    private GameObject theTramp;

    public AudioClip[] woofs;
    private AudioSource theAudio;
    public Texture2D cursoritem;
    bool isTalking = false;
    /// <summary>
    /// interact sets this true for 0.2 seconds and then clears it, so code polling it sees one
    /// short pulse per click.
    /// </summary>
    public static bool bark = false;
    /// <summary>
    /// stayCloseTimer sets this when it picks a catch-up target, and Update clears it on arrival.
    /// switchAnim refuses WALKING while it is false.
    /// </summary>
    private bool movingCloser = false;
    /// <summary>
    /// Built with the dog's own y and z, so the Vector3.Distance checks in Update measure only the
    /// x gap, because movement changes only x.
    /// </summary>
    private Vector3 target;
    void Start()
    {
        theAudio = GetComponent<AudioSource>();
        theDog = this;
        anim = GetComponent<Animator>();
        switchAnim(states.SITTING);
        
        StartCoroutine("init");
    }

    public void begin()
    {
        StartCoroutine("init");
    }

    IEnumerator init()
    {
        yield return new WaitForSeconds(.15f);
        theTramp = Tramp.theTramp.gameObject;
        if (GameManager.theGameManager.hasDog == 0)
        {
            isReady = false;
            setVisibility(false);
            // Parks the hidden dog at x 9999 and keeps its y and z.
            transform.position = new Vector3(9999, transform.position.y, transform.position.z);
        }else
        {
            isReady = true;
            // The follow check starts only in this branch, so without a dog no follow logic runs.
            StartCoroutine("stayCloseTimer");
            setVisibility(true);
            // Places the dog at the Tramp's x, 0.25 less on z than the Tramp.
            transform.position = new Vector3(theTramp.transform.position.x,transform.position.y,Tramp.theTramp.transform.position.z-.25f);
        }
    }

    /// <summary>
    /// init sets this. Until it is true, clicks, the hover cursor and the exit cursor reset are all
    /// ignored.
    /// </summary>
    private bool isReady = false;
    // Update is called once per frame
    void Update()
    {
        if(GameManager.theGameManager.hasDog == 0)
        {
            return;
        }
        // moveBoost adds to the Tramp's own speed. Example: EXPLORER with hunger above 80 (+0.45),
        // new shoes (+0.35), rain without STRONG_LEGS (-0.35) gives 0.45.
        float moveBoost = 0f;
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.EXPLORER] && Tramp.theTramp.hunger > 80f)
        {
            moveBoost += .45f;
        }
        if(GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.TRAVELLER])
        {
            moveBoost += .25f;
        }
        if(InventoryManager.instance.GetItemCount(ITEM_TYPES.NEWSHOES) > 0)
        {
            moveBoost += .35f;
        }
        if(MaladyManager.instance.HasMalady(MaladyTypes.BI_POLAR) && Tramp.theTramp.isManic)
        {
            moveBoost += .15f;
        }

        if (GameManager.theGameManager.isWinter)
        {
            float otherBoost = 0f; //brought on by decent boots in winter
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STRONG_LEGS))
            {
                otherBoost = .25f;
            }
            // In winter the subtraction is 0.6 minus otherBoost, so 0.35 in total when STRONG_LEGS
            // is held.
            moveBoost -= .6f - otherBoost;
        }
        if(TimeManager.isRaining)
        {
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STRONG_LEGS))
            {
                moveBoost -= .15f; //cuz getting soaked is good now, so smaller hit.
            }
            else
            {
                moveBoost -= .35f;
            }
        }
        if(TimeManager.isRaining || GameManager.theGameManager.isWinter)
        {
            if(InventoryManager.instance.GetItemCount(ITEM_TYPES.WATERPROOF_TROUSERS) > 0)
            {
                moveBoost += .2f;
            }
        }
        if(MaladyManager.instance.HasMalady(MaladyTypes.ALC_LIVER_DAMAGE))
        {
            moveBoost -= .25f;
        }
        
        // Example with the Tramp's moveSpeed at 2, moveBoost at 0.45 and happiness at 50: the far
        // band moves at 2 + 0.45 - 0.001 + 0.5 = 2.949 units per second, and the near band at
        // 2.65.
        if (currentState == states.WALKING)
        {
            //some movement logic.
            if (Vector3.Distance(gameObject.transform.position, target) > 1.35f)
            {
                if (transform.position.x < target.x)
                {
                    transform.position = new Vector3(transform.position.x + Time.deltaTime * (Tramp.theTramp.moveSpeed + moveBoost - .001f + Tramp.theTramp.happiness /100f), transform.position.y, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x - Time.deltaTime * (Tramp.theTramp.moveSpeed + moveBoost - .001f + Tramp.theTramp.happiness / 100f), transform.position.y, transform.position.z);
                }
            }
            else if (Vector3.Distance(gameObject.transform.position, target) > .26f)
            {
                if (transform.position.x < target.x)
                {
                    transform.position = new Vector3(transform.position.x + Time.deltaTime * (Tramp.theTramp.moveSpeed + moveBoost - .3f + Tramp.theTramp.happiness / 100f), transform.position.y, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x - Time.deltaTime * (Tramp.theTramp.moveSpeed + moveBoost - .3f + Tramp.theTramp.happiness / 100f), transform.position.y, transform.position.z);
                }
            }else if(Tramp.theTramp.isMoving && Tramp.theTramp.canMove)
            {

            }else
            {
                switchAnim(states.SITTING);
                movingCloser = false;
            }
        }

    }

    void OnMouseDown()
    {
        // Clicks that land on UI drawn over the dog are ignored.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if(GameManager.theGameManager.hasDog == 0)
        {
            return;
        }
        // Any open menu, popup, police chase or building interior blocks the interaction, and so
        // does a greeting still in progress.
        if (isTalking || !isReady || ParkMenu.isShowing || LaundretteMenu.isShowing || Person.policeChasing || BankMenu.isShowing || PauseMenu.isShowing || PoliceMenu.isShowing || ToiletMenu.isShowing || BusManager.isShowing || TrashMenu.isShowing || ShelterMenu.isShowing || Popup.isShowing || BuildingMenu.isShowing || JobsMenu.isShowing || PayphoneMenu.isShowing || SyndicateManager.isShowing || VendorMenu.isShowing || SubwayMenu.isShowing || ClinicMenu.isShowing || LibraryMenu.isShowing || BarMenu.isShowing || NightEvent.isShowing || GameManager.theGameManager.IsInBuilding())
        {
            return;
        }

        // Blocks further clicks until interact clears the flag about 2.3 seconds later.
        isTalking = true;
        Tramp.theTramp.StartCoroutine(Tramp.theTramp.helloDog()); //tramp in charge of who starts the interaction first
        StartCoroutine("interact");
    }

    void OnMouseEnter()
    {
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if(GameManager.theGameManager.hasDog == 0)
        {
            return;
        }
        // The hover cursor uses nearly the same conditions as the click. It does not check
        // isTalking, so the cursor still changes during a greeting.
        if (isReady && !Person.policeChasing && !LaundretteMenu.isShowing && !SubwayMenu.isShowing && !PauseMenu.isShowing && !ParkMenu.isShowing && !PoliceMenu.isShowing && !BankMenu.isShowing && !TrashMenu.isShowing && !ToiletMenu.isShowing && !BusManager.isShowing && !ClinicMenu.isShowing && !ShelterMenu.isShowing && !Popup.isShowing && !BuildingMenu.isShowing && !JobsMenu.isShowing && !PayphoneMenu.isShowing && !SyndicateManager.isShowing && !VendorMenu.isShowing && !LibraryMenu.isShowing && !BarMenu.isShowing && !NightEvent.isShowing && !GameManager.theGameManager.IsInBuilding())
        {
            Building.cursorSet = false;
            if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(cursoritem, Vector2.zero, CursorMode.Auto);
            }
        }
    }

    void OnMouseExit()
    {
        // The cursor resets to the default only when the dog is ready. Platforms other than Linux
        // force the software cursor mode here.
        if (isReady)
        {
            if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
            }
        }
    }


    IEnumerator interact()
    {
        yield return new WaitForSeconds(2f);
        // woofs must hold at least one clip. The integer Random.Range excludes its upper bound, so
        // the chosen index always lies inside the array.
        MusicManager.theMusicManager.DoSFX(woofs[Random.Range(0, woofs.Length)]);
        yield return new WaitForSeconds(.3f);
        bark = true;
        isTalking = false;
        yield return new WaitForSeconds(.2f);
        bark = false;
        yield break;
    }

    public void setVisibility(bool isVisible)
    {
        GetComponent<SpriteRenderer>().enabled = isVisible;
    }

    void switchAnim(states theState)
    {
        // Asking for the current state does nothing, so the Animator bool is not set again each
        // frame.
        if (currentState == theState)
        {
            return;
        }
        if(theState == states.WALKING)
        {
            // WALKING is accepted only while a catch-up is pending and the Tramp is both moving
            // and allowed to move. Otherwise the dog stays seated.
            if (!movingCloser || !Tramp.theTramp.isMoving || !Tramp.theTramp.canMove)
            {
                return;
            }
        }
        currentState = theState;
        switch (currentState)
        {
            case states.SITTING:
                anim.SetBool("IsSitting", true);
                break;
            case states.WALKING:
                anim.SetBool("IsSitting", false);
                break;
        }
    }

    static public Dog theDog;


    IEnumerator wander()
    {
        if (!movingCloser)
        {
            sitTime = Random.Range(4, 6);
            yield return new WaitForSeconds(sitTime);
            int amount = Random.Range(-6, 6);
            target = new Vector3(theTramp.transform.position.x + amount, transform.position.y, transform.position.z);
            switchAnim(states.WALKING);
            yield return new WaitForSeconds(2.95f);
            switchAnim(states.SITTING);
        }
        StartCoroutine("wander");
    }
    IEnumerator stayCloseTimer()
    {
        yield return new WaitForSeconds(.25f);
        while (true)
        {
            if (GameManager.theGameManager.hasDog == 0)
            {
                StopAllCoroutines();
            }
            // Example: with the Tramp at x 10, a dog at 14.5 walks back. A dog at 11 walks back
            // only while the Tramp is moving.
            if (transform.position.x > theTramp.transform.position.x+4 || (transform.position.x > theTramp.transform.position.x && Tramp.theTramp.isMoving))
            {
                target = new Vector3(theTramp.transform.position.x, transform.position.y, transform.position.z);
                if (facingRight)
                {
                    flip();
                }
                // movingCloser is set only after this call. On a fresh catch-up the state
                // therefore changes to WALKING on the next check, a quarter second later.
                switchAnim(states.WALKING);
                movingCloser = true;
            }
            if(transform.position.x < theTramp.transform.position.x-4 || (transform.position.x < theTramp.transform.position.x && Tramp.theTramp.isMoving))
            {
                target = new Vector3(theTramp.transform.position.x, transform.position.y, transform.position.z);
                if (!facingRight)
                {
                    flip();
                }
                switchAnim(states.WALKING);
                movingCloser = true;
            }
            // Starts a fresh copy of this coroutine and ends the current one, so exactly one check
            // runs every 0.25 seconds.
            StartCoroutine("stayCloseTimer");
            yield break; //don't need to loop it forever anymore - just 1/4 seconds check
        }
    }

    public void flip()
    {
        // Negating the x scale mirrors the sprite without changing its size.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        facingRight = !facingRight;
    }

}

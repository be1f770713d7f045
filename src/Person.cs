/*
 * Runs one pooled pedestrian, police officer or dog on the street around the tramp. OnEnable
 * rerolls its spawn side, speed, cash and a generosity score from many perks, maladies and world
 * states. LateUpdate then runs a small state machine that walks it past, lets it watch busking or
 * notice a crime, or, for police, chase the tramp. A click sets thisIsTalking, and once the tramp
 * is within 2.6 units LateUpdate starts a beggingWait, paperWait or choice-bubble exchange whose
 * timed coroutines pick a spoken response, pay out and release the tramp. Static flags such as
 * someoneIsTalking, policeChasing and talkInitiated are shared by every instance and must be
 * cleared when each exchange ends; coroutines are started and stopped by string name, so renaming
 * one means updating those strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class Person : MonoBehaviour
{
    /// <summary>
    /// Units per second along x. OnEnable rerolls it around origWalkSpeed for non-dogs, while
    /// DoChase and PoliceWait overwrite it with the fixed values 2.1 and 0.65 until the object is
    /// reused.
    /// </summary>
    public float walkSpeed;
    public AudioClip clickSound;
    public AudioClip cashSound;
    public AudioClip badNewsClip;

    public Texture2D mouseTextureBeg;
    public Texture2D mouseTextureSell;
    public Texture2D mouseTextureNeutral;
    /// <summary>
    /// Integer roll from -2 to 96 in OnEnable, shifted by perks, maladies, weather and events.
    /// beggingWait adjusts it per ask and maps it onto bands: below 1 abusive, 1 to 40 silent,
    /// below 75 polite refusal, then three paying bands. NoticeCrime sets it to 0.
    /// </summary>
    private float generosity;
    /// <summary>
    /// Cash this person carries, 1.25 to 4 before the tabloid and suit adjustments; beggingWait
    /// hands over a fraction or all of it.
    /// </summary>
    public float money;
    /// <summary>
    /// Result of the last ask: -1 marks the abusive refusal and 0 the polite one, values above 0
    /// are cash. beggingWait picks the response tier from it and talkingTimer pays it out.
    /// </summary>
    public float givingMoney;
    /// <summary>
    /// Walking direction for this spawn, true meaning rightward (+x). LateUpdate moves by it,
    /// OnMouseDown uses it for the range check, and NoticeCrimeTimer inverts it to send a witness
    /// back.
    /// </summary>
    private bool startsFromLeft;
    /// <summary>
    /// Set true only by generateTerribleResponse; talkingTimer reads it to charge a happiness loss
    /// instead of paying out.
    /// </summary>
    private bool isbad;
    public bool isPolice;
    public bool isSuit;
    /// <summary>
    /// Shared by all instances. While true, LateUpdate starts no conversation and neither police
    /// trigger starts another chase; PoliceWait clears it.
    /// </summary>
    public static bool policeChasing;
    /// <summary>
    /// Decided in OnEnable for ordinary pedestrians (SIZE_UP perk and generosity above 70); gates
    /// the hover fade-in and fade-out.
    /// </summary>
    private bool sizeUpEnabled;

    // MACHINE STATES
    public enum PersonStates {STATE_WALKING, STATE_TALKING, STATE_WATCHING, STATE_CHASING};
    /// <summary>
    /// LateUpdate moves the body only in WALKING and CHASING; TALKING and WATCHING hold position on
    /// the idle animation until a coroutine or the end of busking returns them to WALKING.
    /// </summary>
    public PersonStates currentState;
    /// <summary>
    /// Static lock: while any instance is mid-exchange, clicks and hovers on every pedestrian are
    /// ignored and walking pedestrians keep their Interactable marked used.
    /// </summary>
    public static bool someoneIsTalking;
    /// <summary>
    /// Asks made of this person. Several outcomes set it straight to 3, which blocks further clicks
    /// and hovers and keeps the Interactable used.
    /// </summary>
    private int talkCount;
    /// <summary>
    /// Set by OnMouseDown (and DoPoliceWarning) and consumed by LateUpdate the first frame the
    /// tramp is close enough.
    /// </summary>
    public bool thisIsTalking;

    public bool facingRight = true;
    /// <summary>
    /// True when this person was turned to face the tramp; the coroutine that ends the scene flips
    /// it back so the walk continues the way startsFromLeft says.
    /// </summary>
    public bool didFlip;
    public MessageBubble theMessageBubble;
    public bool isChasingForTrash;
    private bool willReactToCrime;
    public bool isDog;
    /// <summary>
    /// Static; set 0.2 s after a click by initWait and cleared whenever an exchange, timeout or
    /// police scene ends.
    /// </summary>
    public static bool talkInitiated;
    
    public GameObject sizeUpSprite;
    public SizeUpSprite theActualSizeUpSprite;

    private Interactable theInteractable;
    private TheAnimator anim;
    private BoxCollider theCollider;
    /// <summary>
    /// Prefab instantiated for each kindness-choice offer in LateUpdate.
    /// </summary>
    public GameObject theChoiceBubbles;
    /// <summary>
    /// Counts normal begging asks across all pedestrians since the last choice-bubble offer; an
    /// offer is only possible once it exceeds 5.
    /// </summary>
    public static int ChoiceCount;
    private bool willWatchBusking;
    /// <summary>
    /// Incremented when a walker stops to watch busking and decremented in STATE_WATCHING when
    /// buskingComplete is consumed.
    /// </summary>
    public static int buskingWatchers;
    /// <summary>
    /// The first watcher whose LateUpdate sees it clears it, so each time it is set exactly one
    /// watcher is subtracted from buskingWatchers.
    /// </summary>
    public static bool buskingComplete;

    /// <summary>
    /// Captured once in Awake. OnEnable derives each spawn's animation speed from it, which undoes
    /// the in-place reductions made by DoChase and PoliceWait.
    /// </summary>
    private float origAnimSpeed;
    /// <summary>
    /// Taken from the inspector value on the first non-dog OnEnable, while still 0, and used as the
    /// centre of every later speed roll.
    /// </summary>
    private float origWalkSpeed;
    /// <summary>
    /// flip compares localScale.x against this value to tell which way the sprite is mirrored.
    /// </summary>
    private float origXScale;
    /// <summary>
    /// Limits each spawn to one crime reaction; reset in OnEnable.
    /// </summary>
    private bool crimeNoticed;
    public bool isChasingForBreakingIn;
    public bool isChasingForFire;

    /// <summary>
    /// Awake runs once per object, while a reused object runs OnEnable each time, so the components
    /// and original speed and scale captured here carry across every reuse.
    /// </summary>
    void Awake() {
        // save refs for pooled instantiation
        if (!theInteractable) { theInteractable = GetComponent<Interactable>(); }
        if (!anim) { anim = GetComponent<TheAnimator>(); }
        if (!theCollider) { theCollider = GetComponent<BoxCollider>(); }

        origAnimSpeed = anim.animationSpeed;
        origXScale = transform.localScale.x;
    }



    // for resetting attributes where we don't want rigidbody(otherwise will continue from lost momentum)
    void OnEnable()
    {
        // With no pedestrians allowed, the object switches itself straight off; none of the reset
        // below runs, and the next enable repeats this check.
        if (PedestrianManager.currentPeople == 0) {
            gameObject.SetActive(false);
            return;
        }


        willReactToCrime = false;
        // Range(0,10) < 6 gives 6 in 10 non-dog spawns a crime reaction; STEALTHY then cancels it
        // for everyone.
        if (Random.Range(0,10) < 6 && !isDog) {
            willReactToCrime = true;
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.STEALTHY)) {
            willReactToCrime = false;
        }
        crimeNoticed = false;
        thisIsTalking = false;
        // A reused non-police pedestrian must have its collider re-enabled, because an earlier
        // exchange may have disabled it; police are never made clickable here.
        if (!isPolice) {
            theCollider.enabled = true;
            theInteractable.used = false;
        }
        talkCount = 0;
        // Integer overload, so -2 to 96. Example trace with HAGGARD, hygiene 50, rain and dayCount
        // below 2 and no other modifiers: roll 60 +5 +3 (50 x 0.06) +5 -3 gives 70.
        generosity = Random.Range(-2,97);
        int extraPerc;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MARTYR)) {
            // MARTYR adds 2 per malady, capped at 12, so 7 maladies add 12 rather than 14.
            extraPerc = MaladyManager.instance.GetMaladyCount() * 2;
            if (extraPerc > 12) extraPerc = 12;
            generosity += extraPerc;
        }
        if (MaladyManager.instance.HasMalady(MaladyTypes.HAGGARD)) {
            generosity += 5;
        }
        // With CHARISMA the 3 in 10 roll (7, 8 or 9) replaces the hygiene term entirely,
        // so a lucky hit skips the low-hygiene penalty as well.
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.CHARISMA] &&  Random.Range(0,10) > 6) {
            // lucky perk
            generosity += 5;
        } else if (Tramp.theTramp.hygiene > 20) {
            // Hygiene 80 adds 4.8. Hygiene of exactly 20 skips this branch and takes the -14
            // below.
            generosity += Tramp.theTramp.hygiene * 0.06f;
        } else if (Tramp.theTramp.hygiene <= 20) {
            generosity -= 14;
        }
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.DOG]) {
            generosity += 6;
        }
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.BEGGAR]) {
            // sad face
            generosity += 4;
        }
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.M_BEGGAR]) {
            // pressure to look productive
            if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.PM_RUSHHOUR) {
                generosity += 8;
            }
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SMOOTH_TALKER) && Tramp.theTramp.hygiene > 90) {
            generosity += 9;
        }
        if (LibraryMenu.instance && LibraryMenu.instance.currentBookEffect == BOOK_EFFECTS.PEOPLE_SKILLS) {
            generosity += 6;
        }
        if (GameManager.theGameManager.isWinter || TimeManager.isRaining) {
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.PLUVIORRO)) {
                generosity += 6;
            }
            generosity += 5;
        }
        if (MaladyManager.instance.HasMalady(MaladyTypes.SOCIALLY_INEPT)) {
            generosity -= 9;
        }
        // A tabloid slur at level 1 costs 6 generosity and at level 2 or more costs 9; level 2 or
        // more also cuts money by 30% below.
        int tL = GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR);
        if (tL > 0) {
            generosity -= 6;
        }
        if (tL > 1) {
            generosity -= 3;
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.TENACITY) && Tramp.theTramp.happiness > 80) {
            generosity += 8;
        }
        if (GameManager.theGameManager.dayCount < 2) {
            generosity -= 3;
        }
        // Float overload, so any value from 1.25 to 4. A suit then gives (money + 1) x 1.1, so 4
        // becomes 5.5 and 1.25 becomes 2.475.
        money = Random.Range(1.25f,4f);
        if (tL > 1) {
            money *= 0.7f;
        }
        if (isSuit) {
            money += 1;
            money *= 1.1f;
            generosity -= 2;
        }
        
        currentState = PersonStates.STATE_WALKING;

        // Range(0,10) gives 0 to 9. Facing right shifts it to 3 to 12, so 8 of 10 spawn on the
        // right; facing left shifts it to -3 to 6, so 8 of 10 spawn on the left. Most people
        // therefore arrive from the side the tramp faces.
        float stupidRand = Random.Range(0,10);
        if (Tramp.theTramp.facingRight) stupidRand += 3;
        else stupidRand -= 3;
        if (stupidRand >= 5) {
            startsFromLeft = false;
        } else {
            startsFromLeft = true;
        }

        if (startsFromLeft) {
            // 12 units to the left, inside the 16-unit bound at which LateUpdate despawns.
            transform.position = new Vector3(Tramp.theTramp.transform.position.x-12, Random.Range(-1.55f,-1.15f),5.4f + Random.Range(0.1f, 0.2f)); // jitter z-position to reduce visual clipping
            // Because flip toggles, it is called only when the sprite is mirrored, leaving scale
            // at origXScale for rightward walking; facingRight is then set outright in case the
            // flag was out of step with the scale.
            if (transform.localScale.x != origXScale) flip();
            facingRight = true; // added to look nice
            // police lookout
            if (isPolice && GameManager.theGameManager.HasPerk(GameManager.thePerks.LOOKOUT)) {
                PoliceLookController.instance.ActivateLeft();
            }


            
        } else {
            transform.position = new Vector3(Tramp.theTramp.transform.position.x+12, Random.Range(-1.55f,-1.15f),5.4f + Random.Range(0.1f, 0.2f)); // jitter z-position to reduce visual clipping 
            // Mirror of the left case: leftward walkers end up with the negative scale.
            if (transform.localScale.x == origXScale) flip();
            facingRight = false; // added to look nice
            if (isPolice && GameManager.theGameManager.HasPerk(GameManager.thePerks.LOOKOUT)) {
                PoliceLookController.instance.ActivateRight();
            }
        }

        // adjust for depth
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (transform.position.y * 1.5f));

        if (!isDog) {
            // save original WalkSpeed, for resetting
            if (origWalkSpeed == 0) origWalkSpeed = walkSpeed;

            // Example: origWalkSpeed 1.2 gives a speed from 0.85 to 1.65.
            walkSpeed = Random.Range(origWalkSpeed-0.35f, origWalkSpeed+0.45f);
        }
        
        if (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.PM_RUSHHOUR) {
            walkSpeed += 0.4f;
        }
        // The 0.8 floor is applied after the rush-hour bonus but before the police and dog
        // multipliers.
        if (walkSpeed < 0.8f) {
            walkSpeed = 0.8f;
        }

        if (isPolice) {
            walkSpeed *= 1.26f;
            // walkSpeed 1.5 lowers animationSpeed by 0.1035; the floor below keeps fast walkers
            // from reaching 0.06 or less.
            anim.animationSpeed = origAnimSpeed - (walkSpeed * 0.069f);
        } else {
            anim.animationSpeed = origAnimSpeed - (walkSpeed * 0.069f);
        }

        if (anim.animationSpeed < 0.06f) {
            anim.animationSpeed = 0.06f;
        }

        if (isPolice && !GameManager.theGameManager.IsInBuilding() && Tramp.theTramp.canMove) {
            // The arrival sound plays only outside buildings while the tramp can move.
            MusicManager.theMusicManager.DoSFX(cashSound, 0.08f * GameManager.SFXVolume);
        }

        if (isDog) {
            // Tripled after the animation speed is set, so a dog's frame rate reflects its speed
            // before tripling; its y and z are fixed instead of randomised.
            walkSpeed *= 3;
            transform.position = new Vector3(transform.position.x, -1.95f, 2.3f);
        }
        
        int stupRand2 = Random.Range(0,10);
        willWatchBusking = false;
        // About half of ordinary pedestrians may stop for busking; police and dogs never do.
        if (stupRand2 < 5 && !isPolice && !isDog) {
            willWatchBusking = true;
        }

        if (isPolice) {
            // Only police are counted up here. On despawn LateUpdate decrements currentPeople,
            // currentPolice or clears dogExists, depending on type.
            PedestrianManager.currentPolice++;
        } else if (!isDog) {
            // this is a regular pedestrian
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SIZE_UP) && generosity > 70f) {
                // Shows the size-up marker only for pedestrians generous enough to be worth
                // asking; OnMouseOver and OnMouseExit fade it in and out.
                sizeUpEnabled = true;
                sizeUpSprite.SetActive(true);
            } else {
                sizeUpEnabled = false;
                sizeUpSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles the mirror relative to origXScale and flips facingRight with it, so two calls
    /// restore the original facing.
    /// </summary>
    public void flip() {
        if (transform.localScale.x == origXScale) {
            transform.localScale = new Vector3(-origXScale, transform.localScale.y, transform.localScale.z);
        } else {
            transform.localScale =  new Vector3(origXScale, transform.localScale.y, transform.localScale.z);
        }
        facingRight = !facingRight;

    }

    void LateUpdate() {
        // The pause menu freezes every state, including the talk trigger at the end.
        if (PauseMenu.isShowing) return;
        
        switch(currentState) {
            case PersonStates.STATE_WALKING:
                anim.switchAnim(TheAnimator.animStates.STATE_WALK);
                
                if (startsFromLeft) {
                    // Scaled by Time.deltaTime so the walk speed does not depend on frame rate.
                    transform.position = new Vector3(transform.position.x + (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                } else {
                    transform.position = new Vector3(transform.position.x - (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                }

                // TRY WATCHING BUSKING
                if (Tramp.isBusking && willWatchBusking) {
                    // Stops only in a ring between 1.0 and 3.8 units from the tramp: 2.5 units to
                    // the right qualifies, 0.5 does not, so watchers never stand on the tramp.
                    if (transform.position.x - Tramp.theTramp.transform.position.x < 3.8f && transform.position.x - Tramp.theTramp.transform.position.x > -3.8f) {
                        if (transform.position.x - Tramp.theTramp.transform.position.x > 1.0f || transform.position.x - Tramp.theTramp.transform.position.x < -1.0f) {
                            buskingWatchers++;

                            currentState = PersonStates.STATE_WATCHING;
                            // Turns to face the tramp and records it in didFlip so STATE_WATCHING
                            // can turn back.
                            if (transform.position.x > Tramp.theTramp.transform.position.x && facingRight) {
                                flip();
                                didFlip = true;
                            } else
                            if (transform.position.x < Tramp.theTramp.transform.position.x && !facingRight) {
                                flip();
                                didFlip = true;
                            }
                        }
                    }
                }

                // TEST WHETHER THIS IS A POLICE OFFICER
                if (isPolice) {
                    // Each officer rewrites the shared isPoliceNear every walking frame, using an
                    // 8.1-unit window; begging while it is set can trigger a chase.
                    if (transform.position.x - Tramp.theTramp.transform.position.x < 8.1f && transform.position.x - Tramp.theTramp.transform.position.x > -8.1f) {
                        Tramp.theTramp.isPoliceNear = true;
                    } else {
                        Tramp.theTramp.isPoliceNear = false;
                    }

                    // can spontaneously switch to chase mode
                    if (Tramp.theTramp.isPoliceNear && ParkedCarMenu.instance.isCurrentlyBreakingIn && !policeChasing && PedestrianManager.thePedestrianManager.theCurrentPoliceman != null) {
                        ParkedCarMenu.instance.Stop();
                        Tramp.theTramp.canMove = false;
                        PedestrianManager.thePedestrianManager.theCurrentPoliceman.isChasingForBreakingIn = true;
                        PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
                        return;
                    }
                    else if (Tramp.theTramp.isPoliceNear && TrashFireMenu.instance.isCurrentlySettingFire && !policeChasing && PedestrianManager.thePedestrianManager.theCurrentPoliceman != null) {
                        TrashFireMenu.instance.Stop();
                        Tramp.theTramp.canMove = false;
                        PedestrianManager.thePedestrianManager.theCurrentPoliceman.isChasingForFire = true;
                        PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
                        return;
                    }
                } else { // not a cop
                    // Non-police in the 5.8-unit window may react. NoticeCrime rechecks both of
                    // its own guards.
                    if (ParkedCarMenu.instance.isCurrentlyBreakingIn || TrashFireMenu.instance.isCurrentlySettingFire) {
                        if (willReactToCrime) {
                            if (transform.position.x - Tramp.theTramp.transform.position.x < 5.8f && transform.position.x - Tramp.theTramp.transform.position.x > -5.8f && crimeNoticed == false) {
                                NoticeCrime();
                            }
                        }
                    }
                }

                // WALKED OUT OF BOUNDS:
                if (transform.position.x > Tramp.theTramp.transform.position.x + 16.0f || transform.position.x < Tramp.theTramp.transform.position.x - 16.0f) {
                    if (!isDog && !isPolice) {
                        PedestrianManager.currentPeople--;
                    }
                    if (isPolice) {
                        PedestrianManager.currentPolice--;
                        Tramp.theTramp.isPoliceNear = false;
                    }
                    if (isDog) {
                        PedestrianManager.dogExists = false;
                    }
                    
                    gameObject.SetActive(false);
                    transform.position = new Vector3(999,999,999);
                }

                // While any exchange runs every walker is marked used; afterwards only people
                // asked fewer than 3 times are released again.
                if (someoneIsTalking) {
                    theInteractable.used = true;
                } else if (talkCount < 3) {
                    theInteractable.used = false;
                }

                break;
            case PersonStates.STATE_CHASING:
                // move towards tramp
                anim.currentState = TheAnimator.animStates.STATE_WALK;

                // Inside a building the chaser freezes in place rather than following.
                if (GameManager.theGameManager.IsInBuilding()) return;

                // Closes to within 1.0 unit, then switches to TALKING and starts the warning once.
                // TALKING only idles, so PoliceWait must return the officer to WALKING.
                if (Tramp.theTramp.transform.position.x > transform.position.x+1.0f) {
                    transform.position = new Vector3(transform.position.x + (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                } else if (Tramp.theTramp.transform.position.x < transform.position.x-1.0f) {
                    transform.position = new Vector3(transform.position.x - (Time.deltaTime * walkSpeed), transform.position.y, transform.position.z);
                } else {
                    currentState = PersonStates.STATE_TALKING;
                    DoPoliceWarning();
                }

                break;
            case PersonStates.STATE_TALKING:
                anim.currentState = TheAnimator.animStates.STATE_IDLE;
                break;
            case PersonStates.STATE_WATCHING:
                anim.currentState = TheAnimator.animStates.STATE_IDLE;

                // Consumes the shared completion flag; see buskingComplete.
                if (buskingComplete) {
                    buskingComplete = false;
                    buskingWatchers--;
                }
                // When busking stops, a watcher that had turned to face the tramp turns back and
                // resumes its walk.
                if (Tramp.isBusking == false) {
                    if (didFlip) {
                        flip();
                    }
                    currentState = PersonStates.STATE_WALKING;
                }
                break;
        }

        
        // Runs after the switch whatever the state. The click sets thisIsTalking and the tramp
        // walks over, and the exchange starts on the first frame the person is within 2.6 units;
        // policeChasing holds it off during a chase.
        if (thisIsTalking && !policeChasing) {
            if (transform.position.x - Tramp.theTramp.transform.position.x < 2.6f && transform.position.x - Tramp.theTramp.transform.position.x > -2.6f && !isPolice) {
                if (PauseMenu.isShowing) {
                    thisIsTalking = false;
                    return;
                }
                // Stopping the timeout here keeps it from clearing the flags in the middle of the
                // exchange.
                StopCoroutine("BeggingTimeout");
                thisIsTalking = false;
                Tramp.theTramp.beg();
                

                // EVALUATE POLICE CHASE
                if (Tramp.theTramp.isPoliceNear && !Tramp.theTramp.isSellingPapers) {
                    // practically invisible perk
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.PRACTICALLY_INVISIBLE)) {
                        if (Random.Range(0,100) < 85 && PedestrianManager.thePedestrianManager.theCurrentPoliceman != null) {
                            PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
                            return; // <-- return early
                        }
                    } else {
                        // it's a sure-catch
                        if (PedestrianManager.thePedestrianManager.theCurrentPoliceman != null) {
                            PedestrianManager.thePedestrianManager.theCurrentPoliceman.DoChase();
                            return; // <-- return early
                        }
                    }
                    
                }

                someoneIsTalking = true;
                talkCount++;
                
                if (!Tramp.theTramp.isSellingPapers) { // normal begging
                    int choicecheck = Random.Range(0,100);
                    ChoiceCount++;
                    // 8 in 100 chance, available only once more than 5 asks have been counted
                    // since the last offer, that is from the 6th ask on.
                    if (choicecheck < 8 && ChoiceCount > 5) {
                        // for when a person is willing to give a choice of kindness.
                        ChoiceCount = 0;
                        GameObject choiceIns = (GameObject)Instantiate(theChoiceBubbles);
                        // The bubbles run choiceWait with this person, and the tramp is frozen;
                        // beggingWait is not started on this path.
                        choiceIns.GetComponent<ChoiceBubbles>().StartCoroutine(choiceIns.GetComponent<ChoiceBubbles>().choiceWait(this));
                        Tramp.theTramp.canMove = false; // user has to interact with bubbles now instead
                    } else {
                        // Stopping by name before starting keeps a single copy running;
                        // string-started coroutines can only be stopped by the same string.
                        StopCoroutine("beggingWait");
                        StartCoroutine("beggingWait");
                    }
                } else { // selling papers
                    StopCoroutine("paperWait");
                    StartCoroutine("paperWait"); // alt waiting choice
                }
                Tramp.theTramp.lookTarget = gameObject;
                
                
            }
        }
    }

    /// <summary>
    /// Called when a chaser reaches the tramp. It freezes the tramp and takes the shared talk flags
    /// before PoliceWait decides the outcome.
    /// </summary>
    void DoPoliceWarning() {
        Tramp.theTramp.lookTarget = gameObject;
        Tramp.theTramp.canMove = false;
        someoneIsTalking = true;
        thisIsTalking = true;
        StopCoroutine("PoliceWait");
        StartCoroutine("PoliceWait");
    }

    public bool IsNearTramp() {
        // The same 5.8-unit window LateUpdate uses for noticing crime.
        if (transform.position.x - Tramp.theTramp.transform.position.x < 5.8f && transform.position.x - Tramp.theTramp.transform.position.x > -5.8f) {
            return true;
        }
        return false;
    }

    

    /// <summary>
    /// Chooses the outcome in order: arrest if crimeLevel exceeds the threshold, else a kind pass
    /// if isKind rolled, else a warning. Every path then runs the shared tail at the bottom, which
    /// restores walking and releases the tramp.
    /// </summary>
    IEnumerator PoliceWait() {
        yield return new WaitForSeconds(2.1f);
        while (MessageBubbleManager.instance.am.IsPlaying()) yield return new WaitForEndOfFrame(); // wait for fmod to finish

        PerkManager.instance.IncreaseCrime(7);
        Tramp.theTramp.canMove = false;
        yield return new WaitForSeconds(0.4f);

        // if the tramp is very below wanted level, then sometimes police are nicer.
        int wantedLevel = 54;
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.POLICE_FUNDING) > 2) {
            wantedLevel = 39;
        }

        
        bool isKind = false;
        // Random.value above 0.97 is about 3 in 100. PERMISSIVE_PRONE with crimeLevel under 15
        // adds a second roll at about 6 in 100.
        if (Random.value > 0.97f) {
            isKind = true;
        }
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.PERMISSIVE_PRONE) && Tramp.theTramp.crimeLevel < 15f && Random.value > 0.94f) {
            isKind = true;
        }
        
        if (Tramp.theTramp.crimeLevel > wantedLevel) {
            // The arrest clears every chase reason, counts the catch and waits out any popup. The
            // shared flags are cleared before ShowPrisonEvent, so the street is free when the
            // prison scene opens.
            isChasingForBreakingIn = false;
            isChasingForFire = false;
            isChasingForTrash = false;
            generatePoliceArrest();
            GameManager.theGameManager.policeCaughtCount++;
            while (Popup.isShowing) yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(2.6f);

            policeChasing = false;
            thisIsTalking = false;
            someoneIsTalking = false;
            talkInitiated = false;

            Tramp.theTramp.ShowPrisonEvent();
            
            yield return new WaitForSeconds(1.6f);

            currentState = PersonStates.STATE_WALKING;
            if (didFlip) {
                flip();
            }
            didFlip = false;
            
            
        } else if (isKind) {
            
            GenerateKindResponse();
            
        } else {
            // Each warning adds one. With limit 3 the 4th warning (count 4 > 3) becomes the final
            // one; with a bandana it is the 5th.
            Tramp.theTramp.policeWarningCount++;
            int warningLimit = 3;
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.BANDANA) > 0) {
                warningLimit = 4;
            }

            // hunger mechanics:
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.DESPERATION) && Tramp.theTramp.hunger < 25f) {
                // hunger makes it easier to fly under the radar
            } else {
                Tramp.theTramp.changeCrime(5f);
            }
            
            if (Tramp.theTramp.policeWarningCount > warningLimit) {
                
                // Without SMALL_FRY this is always true. With it, the final warning needs
                // crimeLevel above 20; otherwise nothing in this block runs and the count stays
                // above the limit, so the next warning tests again.
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SMALL_FRY) && Tramp.theTramp.crimeLevel > 20f
                        || !GameManager.theGameManager.HasPerk(GameManager.thePerks.SMALL_FRY))
                {
                        

                    Tramp.theTramp.policeWarningCount = 0;
                    generatePoliceFinalWarning();

                    // stop chasing in case he was specifically chasing
                    isChasingForBreakingIn = false;
                    isChasingForFire = false;
                    isChasingForTrash = false;

                    // A neckerchief skips this +5 on 3 in 10 rolls.
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.NECKERCHIEF) > 0 && Random.value < 0.3f) {
                        // skip
                    } else {
                        Tramp.theTramp.changeCrime(5f);
                    }
                    if (Tramp.theTramp.crimeLevel > 30f) {
                        Tramp.theTramp.changeCrime(10f);
                    }
                    PerkManager.instance.IncreaseCrime(9);

                    yield return new WaitForSeconds(2.5f);

                }
            } else {
                // The wording follows the chase reason, fire before trash. A plain begging warning
                // is used otherwise, including after a break-in chase.
                if (isChasingForFire) {
                    generatePoliceFireWarning();
                } else if (isChasingForTrash) {
                    generatePoliceTrashWarning();
                } else {
                    generatePoliceWarning();
                }

                // stop chasing in case he was specifically chasing
                isChasingForBreakingIn = false;
                isChasingForFire = false;
                isChasingForTrash = false;

                // Base loss 3, or 4 with ANXIETY. DRIFTER rerolls it from 0 to hRand - 1, so 0 to
                // 2 without ANXIETY.
                int hRand = 3;
                if (MaladyManager.instance.HasMalady(MaladyTypes.ANXIETY)) {
                    hRand += 1;
                }

            if (!isKind) {
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.DRIFTER)) {
                    hRand = Random.Range(0,hRand);
                    Tramp.theTramp.changeHappiness(-hRand, true, 3.2f);
                } else {
                    Tramp.theTramp.changeHappiness(-hRand, true, 3.2f);
                }
            }
            
                yield return new WaitForSeconds(0.8f);
            }
            
            // Applies after both final and ordinary warnings: a neckerchief skips it 3 times in
            // 10, otherwise crime rises by 10 above level 30 and by 5 at or below it.
            if (InventoryManager.instance.GetItemCount(ITEM_TYPES.NECKERCHIEF) > 0 && Random.value < 0.3f) {
                // skip
            } else {
            if (Tramp.theTramp.crimeLevel > 30f) {
                Tramp.theTramp.changeCrime(10f);
            } else {
                Tramp.theTramp.changeCrime(5f);
            }
            }

            yield return new WaitForSeconds(2.1f);
        }
        
        
        
        
        if (isKind) {
            // Only kind outcomes: a 60% chance of 0.20 to 1.40, shown to two decimals and paid in
            // full, plus one happiness.
            if (Random.value < 0.6f) {
                float k = Random.Range(0.20f, 1.40f);
                FloatingTextManager.instance.CreateFloatingText("+ £" + k.ToString("F2"), Tramp.theTramp.transform.position);
                Tramp.theTramp.giveCash(k);
                Tramp.theTramp.changeHappiness(1, false);
            }
        }
        
        // The shared tail for every outcome: it releases the tramp, clears the static flags, and
        // turns the officer back if the chase had turned it.
        policeChasing = false;
        Tramp.theTramp.lookTarget = null;
        Tramp.theTramp.canMove = true;
        thisIsTalking = false;
        someoneIsTalking = false;
        talkInitiated = false;
        
        currentState = PersonStates.STATE_WALKING;
        if (didFlip) {
            flip();
        }
        didFlip = false;
        // The officer ambles off at 0.65. animationSpeed is lowered from its current value by
        // 0.04225 and floored at 0.06; OnEnable rebuilds both on reuse.
        walkSpeed = 0.65f;
        isChasingForBreakingIn = false;
        isChasingForFire = false;
        isChasingForTrash = false;
        anim.animationSpeed -= (walkSpeed * 0.065f);
        if (anim.animationSpeed < 0.06f) {
            anim.animationSpeed = 0.06f;
        }
    }

    /// <summary>
    /// Sets the static policeChasing, which blocks new conversations and further chases, and turns
    /// the officer to face the tramp, recording it in didFlip so PoliceWait's tail can undo it.
    /// </summary>
    public void DoChase() {
        policeChasing = true;
        if (transform.position.x > Tramp.theTramp.transform.position.x && facingRight) {
            flip();
            didFlip = true;
        } else
        if (transform.position.x < Tramp.theTramp.transform.position.x && !facingRight) {
            flip();
            didFlip = true;
        }

        AudioSource source = GetComponent<AudioSource>();
        source.PlayOneShot(cashSound, source.volume * GameManager.SFXVolume);
        // Chase speed 2.1 lowers animationSpeed by 0.1365 from its current value, subject to the
        // same 0.06 floor.
        walkSpeed = 2.1f;
        anim.animationSpeed -= (walkSpeed * 0.065f);
        if (anim.animationSpeed < 0.06f) {
            anim.animationSpeed = 0.06f;
        }
        currentState = PersonStates.STATE_CHASING;
    }

    /// <summary>
    /// Forces talkCount to 3, so each pedestrian is offered a paper at most once. Only generosity
    /// above 71 buys, and the sale starts talkingTimerPapers, which pays and restores walking.
    /// </summary>
    IEnumerator paperWait() {
        yield return new WaitForSeconds(1.8f);
        

        bool getsPaper = false;
        if (generosity > 71f) {
            getsPaper = true;
        }

        // The lock drops here and is taken again only if a sale follows.
        someoneIsTalking = false;
        talkCount = 3;

        if (generosity > 71f) {
            generatePaperResponse();
            StopCoroutine("talkingTimerPapers");
            StartCoroutine("talkingTimerPapers");
            currentState = PersonStates.STATE_TALKING;

            someoneIsTalking = true;

            if (transform.position.x > Tramp.theTramp.transform.position.x && facingRight) {
                flip();
                didFlip = true;
            } else
            if (transform.position.x < Tramp.theTramp.transform.position.x && !facingRight) {
                flip();
                didFlip = true;
            }
        } 

        // Runs on both outcomes, ending all clicking on this person for the current spawn.
        theInteractable.used = true;
        theCollider.enabled = false;
        talkInitiated = false;
        Tramp.theTramp.lookTarget = null;

        
    }

    /// <summary>
    /// Resolves one ask after the speech audio ends. It adjusts generosity for the ask number,
    /// drink and MANIPULATOR, maps it to an amount, starts talkingTimer for the spoken reply and
    /// payout, and turns the person to face the tramp.
    /// </summary>
    IEnumerator beggingWait() {
        yield return new WaitForSeconds(1.75f);
        while (MessageBubbleManager.instance.am.IsPlaying()) yield return new WaitForEndOfFrame(); // wait for fmod to finish
        GameManager.theGameManager.begCount++;
        PerkManager.instance.IncreaseBegging(1);
        someoneIsTalking = false;

        // Roll 1 to 9, or 3 to 11 with MANIPULATOR; above 7 adds 5. Without the perk 2 of 9 rolls
        // succeed (8, 9), with it 4 of 9 (6 to 9). A failure costs 10 on the first ask and 30 on
        // the second.
        if (talkCount == 1) {
            int stupid = Random.Range(1,10);
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MANIPULATOR)) {
                stupid += 2;
            }
            if (stupid > 7) {
                generosity += 5;
            } else {
                generosity -= 10;
            }
        }
        if (talkCount == 2) {
            int stupid = Random.Range(1,10);
            if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MANIPULATOR)) {
                stupid += 2;
            }
            if (stupid > 7) {
                generosity += 5;
            } else {
                generosity -= 30;
            }
        }

        // PERK EFFECTS
        if (Tramp.theTramp.isDrunk) {
            generosity -= 10;
        }

        // Range(0,10) > 5 is 4 in 10; it rescues low scores only.
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.MANIPULATOR) && generosity < 2 && Random.Range(0,10) > 5) {
            generosity += 5;
        }
        // generate response and set money amount based on results
        if (generosity < 1) {
            givingMoney = -1; // badness if this is -1
            talkCount = 3;
            PerkManager.instance.IncreaseBegging(1);
            
        } else if (generosity <= 40) {
            Tramp.theTramp.lookTarget = null;
            talkInitiated = false;
            yield break;
        } else if (generosity < 75) {
            givingMoney = 0;
            if (Random.value < 0.3f) {
                PerkManager.instance.IncreaseBegging(1);
            }
            talkCount = 3;
        } else if (generosity < 90) {
            // The only paying band that leaves talkCount unchanged, so a moderately generous
            // person can be asked again.
            givingMoney = money/2.64f;

            if (givingMoney > 1.05f) {
                PerkManager.instance.IncreaseBegging(2);
            } else {
                PerkManager.instance.IncreaseBegging(1);
            }

        } else if (generosity < 97) {
            talkCount = 3;
            // Example: money 4 gives about 2.56 here, a good rather than great response.
            givingMoney = money/1.56f;
            PerkManager.instance.IncreaseBegging(3);
            
        } else {
            givingMoney = money;
            talkCount = 3;
            PerkManager.instance.IncreaseBegging(5);
            
        }

        
        
        
        

        // NEEDY raises any payment by 20% when any one of happiness, hunger or hygiene is under
        // 50.
        if (givingMoney > 0f && GameManager.theGameManager.HasPerk(GameManager.thePerks.NEEDY)) {
            if (Tramp.theTramp.happiness < 50f || Tramp.theTramp.hunger < 50f || Tramp.theTramp.hygiene < 50f) {
                givingMoney *= 1.2f;
            }
        }

        // The tier follows givingMoney before talkingTimer's multipliers: 0 polite refusal, -1
        // abusive, under 3 good, 3 or more great. For example, a suit's 5.5 in the 90 to 96 band
        // gives about 3.53, a great response.
        if (generosity > 40 || generosity < 2) {
            StopCoroutine("talkingTimer");
            StartCoroutine("talkingTimer");
            currentState = PersonStates.STATE_TALKING;

            if (givingMoney == 0) {
                generateBadResponse();
            } else if (givingMoney == -1) {
                generateTerribleResponse();
            } else if (givingMoney < 3f) {
                generateGoodResponse();
            } else {
                generateGreatResponse();
            }
            someoneIsTalking = true;

            if (transform.position.x > Tramp.theTramp.transform.position.x && facingRight) {
                flip();
                didFlip = true;
            } else
            if (transform.position.x < Tramp.theTramp.transform.position.x && !facingRight) {
                flip();
                didFlip = true;
            }
        } 

        
        // After three asks, or any outcome that set talkCount to 3, the person stops being
        // clickable unless the tramp has MANIPULATOR.
        if (talkCount > 2 && !GameManager.theGameManager.HasPerk(GameManager.thePerks.MANIPULATOR)) {
            theInteractable.used = true;
            theCollider.enabled = false;
        }
        talkInitiated = false;
        Tramp.theTramp.lookTarget = null;
        
    }

    /// <summary>
    /// Started by a click. If the tramp has not come within 2.6 units after 3.6 s, LateUpdate never
    /// stopped it, so this clears the pending click.
    /// </summary>
    IEnumerator BeggingTimeout() {
        yield return new WaitForSeconds(3.6f);
        HomelessManager.instance.CheckScold();
        talkInitiated = false;
        thisIsTalking = false;
    }

    /// <summary>
    /// Sets talkInitiated 0.2 s after the click.
    /// </summary>
    IEnumerator initWait() {
        yield return new WaitForSeconds(0.2f);
        talkInitiated = true;
    }

    void OnMouseDown() {
        // Check if the pointer is over a UI element
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject()) {
            return; // Pointer is over a UI element, so ignore the mouse click
        }
        
        // Any open menu, event, active talk, busking or frozen tramp cancels the click; dogs are
        // also ignored.
        if (someoneIsTalking || TalkManager.isShowing || talkCount > 2 || thisIsTalking || SyndicateManager.isShowing || PayphoneMenu.isShowing || SubwayMenu.isShowing || ParkMenu.isShowing || PoliceMenu.isShowing || VendorMenu.isShowing || LaundretteMenu.isShowing || ToiletMenu.isShowing || TrashMenu.isShowing || StartText.isShowing || Popup.isShowing || BusManager.isShowing || BankMenu.isShowing || isDog || NightEvent.isShowing || BarMenu.isShowing || HouseMenu.isShowing || BuildingMenu.isShowing || ShelterMenu.isShowing || JobsMenu.isShowing || LibraryMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || PrisonEvent.isShowing || !Tramp.theTramp.canMove || ClinicMenu.isShowing) return; // added BuildingMenu.isShowing as edge case, to make sure nothing from this triggers while in a building

        

        // Ignores people more than 11 units past the tramp in their walking direction; they are
        // already heading for the 16-unit despawn bound.
        if (transform.position.x > Tramp.theTramp.transform.position.x+11 && startsFromLeft) return;
        if (transform.position.x < Tramp.theTramp.transform.position.x-11 && !startsFromLeft) return;

        // Police are rejected only after the range checks.
        if (isPolice) return;

        // if sizeup was active, stop doing it
        if (sizeUpSprite.activeInHierarchy) {
            // fade away
            HideSizeUp();
        }

        MusicManager.theMusicManager.BigClick();
        thisIsTalking = true;
        // The tramp heads for where the person stood when clicked; the person keeps walking, and
        // LateUpdate starts the exchange once they are within 2.6 units.
        Tramp.theTramp.moveTarget = transform.position;

        // remove pointer
        if (Application.platform == RuntimePlatform.LinuxPlayer) {
            // The cursor mode differs by platform: Auto on Linux, ForceSoftware elsewhere.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        } else {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        }
        
        StartCoroutine("BeggingTimeout");
        StartCoroutine("initWait");
    }

    void OnMouseOver() {
        // Runs every frame the pointer is over the collider. Its guards mirror OnMouseDown apart
        // from the UI-pointer and 11-unit checks.
        if (someoneIsTalking || TalkManager.isShowing || PrisonEvent.isShowing || SyndicateManager.isShowing || isPolice || SubwayMenu.isShowing || talkCount > 2 || Popup.isShowing || ParkMenu.isShowing || PoliceMenu.isShowing || isDog || ToiletMenu.isShowing || TrashMenu.isShowing || NightEvent.isShowing || !Tramp.theTramp.canMove || PayphoneMenu.isShowing || LaundretteMenu.isShowing || thisIsTalking || VendorMenu.isShowing || HouseMenu.isShowing || BusManager.isShowing || BankMenu.isShowing || BarMenu.isShowing || ClinicMenu.isShowing || LibraryMenu.isShowing || BuildingMenu.isShowing || ShelterMenu.isShowing || JobsMenu.isShowing || PauseMenu.isShowing || Tramp.isBusking || !Tramp.theTramp.canMove) return;

        Building.cursorSet = false;
        
        if (Tramp.theTramp.isSellingPapers) {
            if (Application.platform == RuntimePlatform.LinuxPlayer) {
                Cursor.SetCursor(mouseTextureBeg, Vector2.zero, CursorMode.Auto);
            } else {
                Cursor.SetCursor(mouseTextureBeg, Vector2.zero, CursorMode.Auto);
            }
            } else {
            // Fades the size-up marker in only when it is enabled for this spawn and not already
            // showing.
            if (sizeUpEnabled && !isDog && !isPolice && !(theActualSizeUpSprite.isActive)) {
                theActualSizeUpSprite.DoFadeIn();
            }
            
            if (Application.platform == RuntimePlatform.LinuxPlayer) {
                Cursor.SetCursor(mouseTextureBeg, Vector2.zero, CursorMode.Auto);
            } else {
                Cursor.SetCursor(mouseTextureBeg, Vector2.zero, CursorMode.Auto);
            }
        }
    }

    private void OnMouseExit() {
        // Fades out only a marker that is showing; the cursor is reset even if OnMouseOver had
        // returned early.
        if (!isDog && !isPolice && theActualSizeUpSprite.isActive && sizeUpEnabled && theActualSizeUpSprite.isActive) {
            theActualSizeUpSprite.DoFadeOut();
        }

        // Mouse cursor setting from script
        Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
    }

    /// <summary>
    /// Spawns its own MessageBubble at the usual head offset and picks one of five lines, since
    /// Range(1,6) gives 1 to 5. It holds the talk lock and pauses every MusicNote, and
    /// applauseTimer undoes both after 1 s.
    /// </summary>
    void buskingApplause()
    {
        Vector3 pos;
        // The head offset shared by every speech bubble here: 1.75 plus the largest bubble scale
        // above the person, and 12 units lower in z.
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        MessageBubble theProjectedMessageBubble;
        theProjectedMessageBubble = (MessageBubble) Instantiate(theMessageBubble, pos, Quaternion.identity);
        int rand = Random.Range(1, 6);
        switch (rand)
        {
            case 1:
            {
                theProjectedMessageBubble.saySomething("漂亮！", false, false, null);
                break;
            }
            case 2:
            {
                theProjectedMessageBubble.saySomething("真是不错。", false, false, null);
                break;
            }
            case 3:
            {
                theProjectedMessageBubble.saySomething("哇……", false, false, null);
                break;
            }
            case 4:
            {
                theProjectedMessageBubble.saySomething("酷。", false, false, null);
                break;
            }
            default:
            {
                theProjectedMessageBubble.saySomething("厉害！", false, false, null);
                break;
            }
        }

        someoneIsTalking = true;
        StartCoroutine("applauseTimer");
        MusicNote[] musicNotes = FindObjectsOfType<MusicNote>();
        foreach (MusicNote music in musicNotes)
        {
            music.Pause();
        }
    }

    IEnumerator applauseTimer()
    {
        yield return new WaitForSeconds(1.0f);
        // Releases the lock and resumes every MusicNote in the scene, not only ones this person
        // paused.
        someoneIsTalking = false;
        MusicNote[] musicNotes = FindObjectsOfType<MusicNote>();
        foreach (MusicNote music in musicNotes)
        {
            music.Resume();
        }

    }

    void generatePaperResponse() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        
        // 0 to 7; 0 falls to the default line.
        int rand = Random.Range(0,8);
        string use;
        switch (rand) {
            case 1: {
                use = "好，可以。";
                break;
            }
            case 2: {
                use = "啊，好，给你。";
                break;
            }
            case 3: {
                use = "好。";
                break;
            }
            case 4: {
                use = "我拿一个。";
                break;
            }
            case 5: {
                use = "好。";
                break;
            }
            case 6: {
                use = "好，祝你一天愉快！";
                break;
            }
            case 7: {
                use = "嗯，我买一个。";
                break;
            }
            default: {
                use = "好，我拿一个。";
                break;
            }
        }

        MessageBubbleManager.instance.SaySomething(use, pos, false, true, true, gameObject);
        
        
        isbad = false;
    }
    void generateTerribleResponse() {
        // Ends clicking on this person for the current spawn. Only one of the two isDrunk branches
        // runs, so exactly one table is used, and isbad is set so talkingTimer charges happiness.
        theInteractable.used = true;
        theCollider.enabled = false;
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 1 to 16, each with its own case.
        int rand = Random.Range(1,17);
        if (!Tramp.theTramp.isDrunk) {
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("别来烦我！", pos, true, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("给我滚开！", pos, true, false, false, gameObject);
                break;
            }
            case 3: {
              MessageBubbleManager.instance.SaySomething("唔。", pos, false, false, false, gameObject);
              break;
          }
            case 4: {
              MessageBubbleManager.instance.SaySomething("你真是一塌糊涂。", pos, false, false, false, gameObject);
              break;
          }
            case 5: {
              MessageBubbleManager.instance.SaySomething("去找份工作啊！", pos, true, false, false, gameObject);
              break;
          }
            case 6: {
              MessageBubbleManager.instance.SaySomething("可怜虫……", pos, false, false, false, gameObject);
              break;
          }
            case 7: {
              MessageBubbleManager.instance.SaySomething("不，你就只会嗑药。", pos, false, false, false, gameObject);
              break;
          }
            case 8: {
              MessageBubbleManager.instance.SaySomething("呸，没门。", pos, false, false, false, gameObject);
              break;
          }
            case 9: {
              MessageBubbleManager.instance.SaySomething("不要再烦我了！", pos, true, false, false, gameObject);
              break;
          }
          
          case 10: {
              MessageBubbleManager.instance.SaySomething("别再烦我了！", pos, true, false, false, gameObject);
              break;
          }
          
          case 11: {
              MessageBubbleManager.instance.SaySomething("别再来烦我了！", pos, true, false, false, gameObject);
              break;
          }
          
          case 12: {
              MessageBubbleManager.instance.SaySomething("我为什么要给你?", pos, false, false, false, gameObject);
              break;
          }
          
          case 13: {
            // Case 13 picks its line by whether hygiene is under 40.
            if (Tramp.theTramp.hygiene < 40f) {
              MessageBubbleManager.instance.SaySomething("唔，你真臭", pos, false, false, false, gameObject);
            } else {
              MessageBubbleManager.instance.SaySomething("说真的，不要逼我……", pos, false, false, false, gameObject);
            }
            break;
          }
          
          case 14: {
              MessageBubbleManager.instance.SaySomething("哈，你是在开玩笑吧。", pos, false, false, false, gameObject);
              break;
          }
          
          case 15: {
              MessageBubbleManager.instance.SaySomething("要我给你东西，想都别想。", pos, false, false, false, gameObject);
              break;
          }
          
          case 16: {
              MessageBubbleManager.instance.SaySomething("你们这种人真是阴魂不散……", pos, false, false, false, gameObject);
              break;
          }
          
          default: {
              MessageBubbleManager.instance.SaySomething("去找份工作啊！", pos, true, false, false, gameObject);
              break;
          }
        }
        }
        // Rerolled for the drunk table: 0 to 5, with 0 and 3 falling to the default line.
        rand = Random.Range(0,6);
        if (Tramp.theTramp.isDrunk) {
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("你个臭酒鬼……", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("没门，你个醉鬼！", pos, false, false, false, gameObject);
                break;
            }
            
          case 4: {
              MessageBubbleManager.instance.SaySomething("呸，你个该死的醉鬼。", pos, false, false, false, gameObject);
              break;
          }
          
          case 5: {
              MessageBubbleManager.instance.SaySomething("我不会给个醉鬼施舍一分钱。", pos, false, false, false, gameObject);
              break;
          }
          default: {
              MessageBubbleManager.instance.SaySomething("天啊，做梦去吧你……", pos, false, false, false, gameObject);
              break;
          }
        }
        }
        isbad = true;
    }
    /// <summary>
    /// Clears isbad, so a refusal is never treated as abusive.
    /// </summary>
    void generateBadResponse() {
        // Like the abusive response, this ends clicking on this person for the current spawn.
        theInteractable.used = true;
        theCollider.enabled = false;
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 24: cases 1 to 17 each have a line, and the other 8 values take the default.
        int rand = Random.Range(0,25);
        if (!Tramp.theTramp.isDrunk) {
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("抱歉，我没钱给你。", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("抱歉，我没钱。", pos, false, false, false, gameObject);
                break;
            }
            case 3: {
                MessageBubbleManager.instance.SaySomething("我没带钱，抱歉啊。", pos, false, false, false, gameObject);
                break;
            }
            case 4: {
                MessageBubbleManager.instance.SaySomething("没有，抱歉。", pos, false, false, false, gameObject);
                break;
            }
            case 5: {
                MessageBubbleManager.instance.SaySomething("抱歉，我自己也没钱了！", pos, false, false, false, gameObject);
                break;
            }
            case 6: {
                MessageBubbleManager.instance.SaySomething("我没有", pos, false, false, false, gameObject);
                break;
            }
            case 7: {
                MessageBubbleManager.instance.SaySomething("不行，我有急事。", pos, false, false, false, gameObject);
                break;
            }
            case 8: {
                MessageBubbleManager.instance.SaySomething("不行，我没钱。", pos, false, false, false, gameObject);
                break;
            }
            case 9: {
              MessageBubbleManager.instance.SaySomething("我身上没零钱了。", pos, false, false, false, gameObject);
              break;
          }
            case 10: {
              MessageBubbleManager.instance.SaySomething("现在不行，我有急事。", pos, false, false, false, gameObject);
              break;
          }
            case 11: {
              MessageBubbleManager.instance.SaySomething("唔。", pos, false, false, false, gameObject);
              break;
          }
            case 12: {
              MessageBubbleManager.instance.SaySomething("...", pos, false, false, false, gameObject);
              break;
          }
            case 13: {
              MessageBubbleManager.instance.SaySomething("我身上啥也没有，抱歉啊。", pos, false, false, false, gameObject);
              break;
          }
            case 14: {
              MessageBubbleManager.instance.SaySomething("我没有零钱给你。", pos, false, false, false, gameObject);
              break;
          }
            case 15: {
              MessageBubbleManager.instance.SaySomething("没有，抱歉啊老兄。", pos, false, false, false, gameObject);
              break;
          }
            case 16: {
              MessageBubbleManager.instance.SaySomething("抱歉，我得走了，上班要迟到了！", pos, false, false, false, gameObject);
              break;
          }
            case 17: {
                MessageBubbleManager.instance.SaySomething("我身上只带了卡，抱歉啊。", pos, false, false, false, gameObject);
                break;
            }
            default: {
                MessageBubbleManager.instance.SaySomething("...", pos, false, false, false, gameObject);
                break;
            }
        }
        }
        rand = Random.Range(0,10);
        if (Tramp.theTramp.isDrunk) {
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("唔，你个臭酒鬼。", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("我没钱可以给你……", pos, false, false, false, gameObject);
                break;
            }
            case 3: {
                MessageBubbleManager.instance.SaySomething("退后，你个酒鬼！", pos, true, false, false, gameObject);
                break;
            }
            case 4: {
                MessageBubbleManager.instance.SaySomething("呸，你个该死的酒鬼。", pos, false, false, false, gameObject);
                break;
            }
            case 5: {
                MessageBubbleManager.instance.SaySomething("我不会给个醉鬼施舍一分钱。", pos, false, false, false, gameObject);
                break;
            }
        }
        }
        isbad = false;
    }

    void generateGoodResponse() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 17; 0 and 17 reach the default, which picks a dog line, then a weather line, then a
        // generic one, in that priority.
        int rand = Random.Range(0,18);
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("哦，可以，我这儿还有点儿……", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("好的，给你……", pos, false, false, false, gameObject);
                break;
            }
            case 3: {
                MessageBubbleManager.instance.SaySomething("你应该会需要这个的。", pos, false, false, false, gameObject);
                break;
            }
            case 4: {
                MessageBubbleManager.instance.SaySomething("嗯?嗯，我有……", pos, false, false, false, gameObject);
                break;
            }
            case 5: {
                MessageBubbleManager.instance.SaySomething("去买些吃的吧?", pos, false, false, false, gameObject);
                break;
            }
            case 6: {
                MessageBubbleManager.instance.SaySomething("哦，呃……啊，给你。", pos, false, false, false, gameObject);
                break;
            }
            case 7: {
                MessageBubbleManager.instance.SaySomething("好，给。", pos, false, false, false, gameObject);
                break;
            }
            case 8: {
                MessageBubbleManager.instance.SaySomething("我就这些了。", pos, false, false, false, gameObject);
                break;
            }
            case 9: {
                MessageBubbleManager.instance.SaySomething("我看看啊……哦。", pos, false, false, false, gameObject);
                break;
            }
            case 10: {
                MessageBubbleManager.instance.SaySomething("哦，好，啊。", pos, false, false, false, gameObject);
                break;
            }
            case 11: {
                MessageBubbleManager.instance.SaySomething("给你，老兄。", pos, false, false, false, gameObject);
                break;
            }
            case 12: {
                MessageBubbleManager.instance.SaySomething("哦，给你。", pos, false, false, false, gameObject);
                break;
            }
            case 13: {
                MessageBubbleManager.instance.SaySomething("啊，我有些零钱……", pos, false, false, false, gameObject);
                break;
            }
            case 14: {
                MessageBubbleManager.instance.SaySomething("啊，可以。", pos, false, false, false, gameObject);
                break;
            }
            case 15: {
                MessageBubbleManager.instance.SaySomething("这个你拿去吧！", pos, false, false, false, gameObject);
                break;
            }
          case 16: {
              MessageBubbleManager.instance.SaySomething("嗯?啊，好。", pos, false, false, false, gameObject);
              break;
          }
            default: {
                if (GameManager.theGameManager.hasDog == 1) {
                    MessageBubbleManager.instance.SaySomething("哦，好可爱的狗狗！啊，给你。", pos, false, false, false, gameObject);
                } else
                if (TimeManager.isRaining || GameManager.theGameManager.isWinter) {
                  MessageBubbleManager.instance.SaySomething("可以，天气不好，进去躲躲吧！", pos, false, false, false, gameObject);
                } else {
                    MessageBubbleManager.instance.SaySomething("啊，这些零钱给你。", pos, false, false, false, gameObject);
                }
                break;
            }
        }
        
        isbad = false;
    }

    void generateGreatResponse() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 6; 0 falls to the default line.
        int rand = Random.Range(0,7);
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("找个暖和的地方过夜吧！", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("给你，去买件新衣服吧。", pos, false, false, false, gameObject);
                break;
            }
            case 3: {
                MessageBubbleManager.instance.SaySomething("给你，我就这么多了。", pos, false, false, false, gameObject);
                break;
            }
            case 4: {
                MessageBubbleManager.instance.SaySomething("当然可以！祝你一天愉快！", pos, false, false, false, gameObject);
                break;
            }
            case 5: {
                MessageBubbleManager.instance.SaySomething("啊，希望这能帮到你。", pos, false, false, false, gameObject);
                break;
            }
            case 6: {
                MessageBubbleManager.instance.SaySomething("好，祝你一天愉快！", pos, false, false, false, gameObject);
                break;
            }
            default: {
                MessageBubbleManager.instance.SaySomething("啊，给，拿着吧。", pos, false, false, false, gameObject);
                break;
            }
        }
        
        isbad = false;
    }

    void generatePoliceWarning() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 4; 0 and 4 take the default line.
        int rand = Random.Range(0,5);
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("喂，你不可以这样，快走。", pos, false, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("喂，这儿不准乞讨！", pos, true, false, false, gameObject);
                break;
            }
            
          case 3: {
              MessageBubbleManager.instance.SaySomething("你不能在这里乞讨。", pos, false, false, false, gameObject);
              break;
          }
          default: {
              MessageBubbleManager.instance.SaySomething("我警告你，不准乞讨。", pos, false, false, false, gameObject);
              break;
          }
        }
    }

    void GenerateKindResponse() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 4; 0 and 4 take the default line. PoliceWait pays any kind cash separately in its
        // tail.
        int rand = Random.Range(0,5);
        switch (rand) {
          case 1: {
              MessageBubbleManager.instance.SaySomething("你得找个别的营生……这些你先拿着。", pos, false, false, false, gameObject);
              break;
          }
          case 2: {
              MessageBubbleManager.instance.SaySomething("别再乞讨了……给你，去买店吃的吧。", pos, false, false, false, gameObject);
              break;
          }
          case 3: {
              MessageBubbleManager.instance.SaySomething("请你照做……这个你拿着，好好照顾自己。", pos, false, false, false, gameObject);
              break;
          }
          default: {
              MessageBubbleManager.instance.SaySomething("这次我就假装没看见。给……", pos, false, false, false, gameObject);
              break;
          }
        }
    }

	void generatePoliceFireWarning() {
		Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
		// 0 to 3; 0 takes the default line.
		int rand = Random.Range(0,4);
		switch (rand) {
			case 1: {
				MessageBubbleManager.instance.SaySomething("喂，你不能这样。快走快走。", pos, false, false, false, gameObject);
				break;
			}
			case 2: {
				MessageBubbleManager.instance.SaySomething("我跟你说，我知道现在很冷，但是你不能这样。", pos, false, false, false, gameObject);
				break;
			}
			
			case 3: {
				MessageBubbleManager.instance.SaySomething("我警告你，不准再烧垃圾了！", pos, true, false, false, gameObject);
				break;
			}
			default: {
				MessageBubbleManager.instance.SaySomething("喂，你不能这样！", pos, true, false, false, gameObject);
				break;
			}
		}
	}

    void generatePoliceTrashWarning() {
		Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
		// 0 to 3; 0 takes the default line.
		int rand = Random.Range(0,4);
		switch (rand) {
			case 1: {
				MessageBubbleManager.instance.SaySomething("喂，你不可以这样，快走。", pos, false, false, false, gameObject);
				break;
			}
			case 2: {
				MessageBubbleManager.instance.SaySomething("喂，你不能就这么乱翻别人的垃圾！", pos, true, false, false, gameObject);
				break;
			}
            
          case 3: {
              MessageBubbleManager.instance.SaySomething("我警告你，快住手。", pos, false, false, false, gameObject);
              break;
          }
          default: {
              MessageBubbleManager.instance.SaySomething("喂，你不能就这么乱翻别人的垃圾！", pos, true, false, false, gameObject);
              break;
          }
        }
    }

    void generatePoliceFinalWarning() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        // 0 to 5; 0 and 5 take the default line.
        int rand = Random.Range(0,6);
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("我警告你！快走。", pos, true, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("够了！快走吧。", pos, false, false, false, gameObject);
                break;
            }
            
            case 3: {
                MessageBubbleManager.instance.SaySomething("抱歉……我只是在履行我的职责。快走。", pos, false, false, false, gameObject);
                break;
            }
            case 4: {
                MessageBubbleManager.instance.SaySomething("好了！我警告过你了，现在跟我走。", pos, false, false, false, gameObject);
                break;
            }
            default: {
                MessageBubbleManager.instance.SaySomething("好了，你完了。", pos, false, false, false, gameObject);
                break;
            }
        }
    }

    void generatePoliceArrest() {
        Vector3 pos;
        pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale,
            transform.position.z - 12.0f);
        MessageBubble messageBubbleIns = (MessageBubble) Instantiate(theMessageBubble, pos, Quaternion.identity);
        // 0 to 4; 0 and 4 take the default line.
        int rand = Random.Range(0,5);
        switch (rand) {
            case 1: {
                MessageBubbleManager.instance.SaySomething("喂，我认得你……这下你跑不了了！", pos, true, false, false, gameObject);
                break;
            }
            case 2: {
                MessageBubbleManager.instance.SaySomething("好了，你被捕了。", pos, false, false, false, gameObject);
                break;
            }
            
            case 3: {
                MessageBubbleManager.instance.SaySomething("没机会了，你被捕了。", pos, false, false, false, gameObject);
                break;
            }
            default: {
                MessageBubbleManager.instance.SaySomething("喂，我认得你……这下你跑不了了！", pos, true, false, false, gameObject);
                break;
            }
        }
        
    }

    // CRIME OBSERVER
    public void NoticeCrime() {
        // The guards repeat LateUpdate's checks, so any caller gets the same once-per-spawn
        // reaction.
        if (willReactToCrime == false) return;
        if (crimeNoticed) return; // this only goes off one time per person

        int rand = Random.Range(0,4);
        // Zeroing generosity means a later ask starts from 0: a first-ask success lifts it to 5,
        // the silent band, and a failure drops it to -10, the abusive response.
        generosity = 0f;
        crimeNoticed = true;

        // Speech is skipped if a bubble is already showing, but the stop, the +2 crime and the
        // turn-back timer still run.
        if (!MessageBubble.isShowing) {
            Vector3 pos;
            pos = new Vector3(transform.position.x, transform.position.y + 1.75f + GameManager.speechBubbleMaxScale, transform.position.z - 12.0f);
            switch (rand) {
                case 1: {
                    MessageBubbleManager.instance.SaySomething("搞什么鬼?难道没人去阻止他们的吗?", pos, false, false, false, gameObject);
                    break;
                }
                case 2: {
                    MessageBubbleManager.instance.SaySomething("喔，他们怎么可以这么干?", pos, false, false, false, gameObject);
                    break;
                }
                case 3: {
                    MessageBubbleManager.instance.SaySomething("喔……看样子我不该走这边……", pos, false, false, false, gameObject);
                    break;
                }
                default: {
                    MessageBubbleManager.instance.SaySomething("天啊，我们得多叫点警察过来……", pos, false, false, false, gameObject);
                    break;
                }
            }
        }

        currentState = PersonStates.STATE_TALKING;
        Tramp.theTramp.changeCrime(2f);
        StartCoroutine("NoticeCrimeTimer");
    }

    /// <summary>
    /// After 1.7 s the witness turns round and walks back the way it came, because both the sprite
    /// and startsFromLeft are inverted.
    /// </summary>
    IEnumerator NoticeCrimeTimer() {
        yield return new WaitForSeconds(1.7f);
        currentState = PersonStates.STATE_WALKING;
        flip();
        startsFromLeft = !startsFromLeft;
    }

    /// <summary>
    /// Finishes an exchange 2.2 s after the reply. It charges happiness for abuse or pays
    /// givingMoney, then restores walking and clears the tramp's look target.
    /// </summary>
    IEnumerator talkingTimer() {
        yield return new WaitForSeconds(2.2f);
        someoneIsTalking = false;

        // While hasReviewed is set, neither the abuse penalty nor the payout runs; the flag is
        // cleared after CheckScold at the end.
        if (!Tramp.theTramp.hasReviewed) {
            // EVENT TRIGGER
            if (isbad) {
                // Every third abusive reply (the count passes 2) grants 1 to 3 begging progress
                // and resets the count.
                GameManager.theGameManager.abuseCount += 1;
                if (GameManager.theGameManager.abuseCount > 2) {
                    PerkManager.instance.IncreaseBegging(Random.Range(1,4));
                    GameManager.theGameManager.abuseCount = 0;
                }
                // Integer Range(2,3) yields 2, so the loss is 2, or 3 with ANXIETY, or 1 with
                // EMOTIONAL_WALL; with both, 2.
                int rand = Random.Range(2,3);
                if (MaladyManager.instance.HasMalady(MaladyTypes.ANXIETY)) {
                    rand += 1;
                }
                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.EMOTIONAL_WALL)) {
                    rand -= 1;
                }


                if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HEART_OF_STONE)) {
                    // it affects you less
                    if (Random.Range(0,10) > 4) {
                        Tramp.theTramp.changeHappiness(-rand, true, 1.0f);
                        MusicManager.theMusicManager.DoSFX(badNewsClip, 0.21f);
                    }
                } else {
                    Tramp.theTramp.changeHappiness(-rand, true, 1.0f);
                    MusicManager.theMusicManager.DoSFX(badNewsClip, 0.21f);
                }
            } else {
                if (givingMoney > 0f) {
                    GetComponent<AudioSource>().pitch = 0.6f;
                    GetComponent<AudioSource>().PlayOneShot(cashSound, 0.24f);

                    // Tramp reaction -> instead of thank youuuu for EVERYONE, give a certain percentage/chance of it happening. more realistic.
                    int baseMissingRoll = 0;
                    if (MaladyManager.instance.HasMalady(MaladyTypes.GUARDED)) {
                        baseMissingRoll -= 1;
                    }
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.GRATEFUL)) {
                        baseMissingRoll += 2;
                    }

                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HUMILITY) && Tramp.theTramp.happiness < 50f) {
                        if (Random.Range(0,11) < (4+baseMissingRoll)) {
                            Tramp.theTramp.changeHappiness(2, true, 1.0f);
                        }
                    }
                    else if (Random.Range(0,11) < (2+baseMissingRoll)) {
                        Tramp.theTramp.changeHappiness(1, true, 1.0f);
                    }

                    // silver tongue rush hour: +25% to income
                    if (GameManager.theGameManager.HasPerk(GameManager.thePerks.SILVER_TONGUE)
                    && (TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.AM_RUSHHOUR
                    || TimeManager.theTimeManager.currentTimeState == TimeManager.TIME_STATES.PM_RUSHHOUR)) {
                        givingMoney *= 1.25f;
                    }

                    // SHAWL ITEM
                    if (InventoryManager.instance.GetItemCount(ITEM_TYPES.SHAWL) > 0 && MaladyManager.instance.GetMaladyCount() > 0) {
                        float aug =1f;
                        aug += 0.05f * MaladyManager.instance.GetMaladyCount();

                        givingMoney *= aug;
                    }

                    




                    FloatingTextManager.instance.CreateFloatingText("+ £" + givingMoney.ToString("F2"), Tramp.theTramp.transform.position);
                    // The floating text appears before the cash is given; a 60% thanks adds
                    // another 0.7 s before payment.
                    yield return new WaitForSeconds(0.3f);
                    if (Random.Range(0,10) < 6) {
                        Tramp.theTramp.SayThanks();
                        yield return new WaitForSeconds(0.7f);
                    }
                    Tramp.theTramp.giveCash(givingMoney);
                    GameManager.theGameManager.beggingCashEarnedToday += givingMoney;
                }
            }
        }
        // Runs whether or not anything was paid, returning the person to its walk.
        currentState = PersonStates.STATE_WALKING;
        if (didFlip) {
            flip();
            didFlip = false;
        }
        Tramp.theTramp.lookTarget = null;
        yield return new WaitForSeconds(0.3f);
        // The review check runs 0.3 s after the person has turned away.
        if (Tramp.theTramp.hasReviewed) {
            HomelessManager.instance.CheckScold();
            Tramp.theTramp.hasReviewed = false;
        }
        
    }

    

    /// <summary>
    /// Pays a fixed price, 1.75 with WORKETHICS or 1.50 otherwise, and uses up one daily issue and
    /// one PAPERS item.
    /// </summary>
    IEnumerator talkingTimerPapers() {
        yield return new WaitForSeconds(2.5f);
        someoneIsTalking = false;

        // bought one
        GetComponent<AudioSource>().pitch = 0.6f;
        GetComponent<AudioSource>().PlayOneShot(cashSound, 0.2f);
        if (GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.WORKETHICS]) {
            FloatingTextManager.instance.CreateFloatingText("+ £1.75", Tramp.theTramp.transform.position);
            Tramp.theTramp.giveCash(1.75f);
        } else {
            FloatingTextManager.instance.CreateFloatingText("+ £1.50", Tramp.theTramp.transform.position);
            Tramp.theTramp.giveCash(1.5f);
        }
        Tramp.dailyIssueCount -= 1;
        InventoryManager.instance.RemoveItemFromInventory(ITEM_TYPES.PAPERS, 1);
        // Selling stops when either the daily issue count or the PAPERS stack runs out, whichever
        // comes first.
        if (Tramp.dailyIssueCount <= 0 || InventoryManager.instance.GetItemCount(ITEM_TYPES.PAPERS) == 0) {
            Tramp.theTramp.stopSellingPapers();
        }

        currentState = PersonStates.STATE_WALKING;
        if (didFlip) {
            flip();
            didFlip = false;
        }
        Tramp.theTramp.lookTarget = null;
    }

    /// <summary>
    /// Restarting by name keeps a single hide sequence running.
    /// </summary>
    void HideSizeUp() {
        StopCoroutine("DoHideSizeUp");
        StartCoroutine("DoHideSizeUp");
    }

    /// <summary>
    /// The marker stays for 3.95 s, punches, then shrinks to zero over 1 s, so it is gone 5.55 s
    /// after the click.
    /// </summary>
    IEnumerator DoHideSizeUp() {
        
        yield return new WaitForSeconds(3.95f);

            // do a scale up anim just before
            iTween.PunchScale(sizeUpSprite, new Vector3(0.15f,0.15f,0.15f), 1.1f);
            // then a scale down anim
            yield return new WaitForSeconds(0.6f); // must be 0.6f to time the next one
            // Stops the punch tween so ScaleTo starts from the current scale.
            iTween.Stop(sizeUpSprite);
            iTween.ScaleTo(sizeUpSprite, Vector3.zero, 1f);
            yield return new WaitForSeconds(1f);
            sizeUpSprite.SetActive(false);
            // The scale is restored to one after deactivation, so the next SetActive(true) in
            // OnEnable shows the marker at full size.
            sizeUpSprite.transform.localScale = Vector3.one; // and restore scale

    }
}

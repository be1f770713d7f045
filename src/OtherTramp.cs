/*
 * Runs one non-player street character as a state machine over HOMELESS_STATES. It moves the
 * character along a fixed street line, queues it at day-labour billboards, walks Maggie and Joe as
 * a pair, and produces its speech bubbles. SetState is the single path for state changes: it
 * passes a chain of guards (an open talk, a state forced earlier, billboard visibility) before
 * running per-state setup, and Update then animates WANDERING and WALKING_TOGETHER every frame.
 * Clicking the character polls until the player is within one unit, switches to TALKING and opens
 * a popup; the dialogue, cash and scolding methods then speak and later call
 * ReturnToPreviousState. Begging is a self-restarting coroutine whose newest handle is kept so a
 * state change can stop it, while standing and reputation are shared through StoryManager and
 * Tramp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OtherTramp : MonoBehaviour
{
    /// <summary>
    /// Public so other code can read it: Update reads the follow target's state, and the WANDERING
    /// branch reads Joe's. Within this class only SetState assigns it, together with previousState
    /// and the per-state setup, so writing it directly skips both.
    /// </summary>
    public HOMELESS_STATES currentState = HOMELESS_STATES.BEGGING;
    /// <summary>
    /// The state to go back to after a chat. SetState updates it only when leaving a non-TALKING
    /// state, so during BEGGING → TALKING → BEGGING it holds BEGGING the whole time.
    /// </summary>
    private HOMELESS_STATES previousState = HOMELESS_STATES.BEGGING;

    /// <summary>
    /// Selects the dialogue pool, the popup type, which StoryManager standing is changed, and the
    /// Maggie/Joe roles in WALKING_TOGETHER.
    /// </summary>
    public TRAMP_TYPES characterType;

    public MessageBubble theMessageBubble;

    public Texture2D cursorTexture;

    /// <summary>
    /// Handle of the newest DoBegTimer link. Each link starts the next one and overwrites this, so
    /// StopCoroutine on it halts the whole begging loop. It is not set back to null after stopping.
    /// </summary>
    private Coroutine beggingCoroutine;

    /// <summary>
    /// Direction used by Update for WANDERING and WALKING_TOGETHER; true means +x and goes with
    /// flipX false.
    /// </summary>
    private bool travellingRight = true;

    public Animator theAnimator;

    public SpriteRenderer theRenderer;

    /// <summary>
    /// Number of gifts since the object was last enabled. OnEnable resets it, and Thanks grades its
    /// reply on it.
    /// </summary>
    private int timesGivenMoney;

    /// <summary>
    /// The billboard this tramp is queued at, or null. WaitForDayLabour sets it and registers with
    /// the billboard; SetState clears it and unregisters, which keeps this field and the
    /// billboard's list matched.
    /// </summary>
    private DayLabourBillboard currentBillboard;

    /// <summary>
    /// The character followed while WALKING_TOGETHER. The WALKING_TOGETHER branch of SetState sets
    /// it (Joe gets Maggie), and Update reads it.
    /// </summary>
    private OtherTramp followTarget;

    /// <summary>
    /// Once a forced SetState sets this, unforced calls are ignored and only another forced call
    /// can change state. Within this class it is never set back to false.
    /// </summary>
    public bool stateForcedToday;

    /// <summary>
    /// Records that entering TALKING turned the sprite to face the player, so leaving TALKING turns
    /// it back exactly once.
    /// </summary>
    private bool didFlip;

    private void Awake()
    {
        theRenderer = GetComponent<SpriteRenderer>();
        // Starts on the street line at y −0.88 with a random depth between 3.9 and 4.1, so tramps
        // standing at the same x get slightly different z values.
        transform.position = new Vector3(transform.position.x, -0.88f, UnityEngine.Random.Range(3.9f, 4.1f));
        // The Animator is fetched only if none was assigned in the inspector.
        if (!theAnimator) theAnimator = this.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Resetting here makes the Thanks escalation start over each time the tramp comes back
        // into the street.
        timesGivenMoney = 0;

        // While dayCount is below 3, the drug dealer is handed back to HomelessManager. There is
        // no return after the call, so the rest of this method still runs.
        if (characterType == TRAMP_TYPES.DRUG_DEALER && GameManager.theGameManager.dayCount < 3)
        {
            HomelessManager.instance.DeactivateTramp(this);
        }

        // The two moving states leave the walk/idle choice to Update and SetState; every other
        // state starts on the idle animation.
        if (currentState != HOMELESS_STATES.WANDERING && currentState != HOMELESS_STATES.WALKING_TOGETHER)
        {
            theAnimator.SetBool("idle", true);
        }
    }

    /// <summary>
    /// Counts as visible when any camera renders the sprite or when the player is within 7.7 units
    /// horizontally (IsTrampNear). SetState and DeactivateWait use it to keep changes out of view.
    /// </summary>
    public bool IsVisible()
    {
        if (!theRenderer)
        {
            // Fetched lazily because this can be called on a tramp whose object has never been
            // active, so its Awake has not run yet (for example, Maggie checking Joe inside
            // SetState).
            theRenderer = GetComponent<SpriteRenderer>();
        }
        return (theRenderer.isVisible || IsTrampNear());
    }

    /// <summary>
    /// Runs only while the object is active. WANDERING walks at 0.43 units per second along x with
    /// y pinned to −0.88, and the facing is the one fixed when the state was entered.
    /// WALKING_TOGETHER chases followTarget, and all other states just hold the idle animation.
    /// </summary>
    void Update()
    {
        if (currentState == HOMELESS_STATES.WANDERING)
        {
            theAnimator.SetBool("idle", false);
            if (travellingRight)
            {
                // Example: at 60 frames per second deltaTime is about 0.0167, so each frame moves
                // about 0.007 units.
                transform.position = new Vector3(transform.position.x + Time.deltaTime * 0.43f, -0.88f, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x - Time.deltaTime * 0.43f, -0.88f, transform.position.z);
            }
        }
        else if (currentState == HOMELESS_STATES.WALKING_TOGETHER)
        {
            // With no followTarget nothing here runs, including the animator, so the tramp keeps
            // whatever animation it last had.
            if (followTarget)
            {
                // The follower moves only while its leader is WANDERING. If the leader is in any
                // other state, the follower idles where it stands.
                if (followTarget.currentState == HOMELESS_STATES.WANDERING)
                {
                    // Direction is recomputed toward the leader every frame, so when the leader
                    // turns around the follower turns with it.
                    if (followTarget.transform.position.x > transform.position.x)
                    {
                        travellingRight = true;
                    }
                    else
                    {
                        travellingRight = false;
                    }

                    // This is a 3D distance, so the small y and z differences count too. The
                    // follower closes in until it is within 1.7 units, then idles. Example: leader
                    // at x 3, follower at x 0.5 gives a distance of about 2.5, so it steps right;
                    // at x 1.4 the gap is about 1.6 and it stops.
                    if (Vector3.Distance(transform.position, followTarget.transform.position) > 1.7f)
                    {                        
                        if (theAnimator) theAnimator.SetBool("idle", false);
                        if (travellingRight)
                        {
                            // Unlike plain WANDERING, the follower's facing is refreshed on every
                            // moving frame, because its direction can change.
                            theRenderer.flipX = false;
                            transform.position = new Vector3(transform.position.x + Time.deltaTime * 0.43f, -0.88f, transform.position.z);
                        }
                        else
                        {
                            theRenderer.flipX = true;
                            transform.position = new Vector3(transform.position.x - Time.deltaTime * 0.43f, -0.88f, transform.position.z);
                        }
                    }                    
                    else
                    {
                        if (theAnimator) theAnimator.SetBool("idle", true);                        
                    }
                }
                else
                {
                    if (theAnimator) theAnimator.SetBool("idle", true);
                }
            }            
        }
        else
        {
            if (theAnimator) theAnimator.SetBool("idle", true);
        }
    }

    /// <summary>
    /// The central state change. forceState bypasses the talk and forced-today guards and marks the
    /// tramp as forced. Order matters here: re-grounding happens before the same-state return, the
    /// billboard guards run before the beg loop is stopped, and currentState is assigned only at
    /// the very end. Any nested SetState call made inside the switch therefore sees this tramp's
    /// old state.
    /// </summary>
    public void SetState(HOMELESS_STATES newState, bool forceState = false)
    {
        // While a TalkManager conversation is open, a TALKING tramp ignores unforced changes. A
        // scheduled ReturnToPreviousState that fires during the conversation therefore has no
        // effect.
        if(currentState == HOMELESS_STATES.TALKING && TalkManager.isShowing && forceState == false)
        {
            return;
        }

        if(stateForcedToday == true && forceState == false)
        {
            return;
        }

        // This is set before the remaining guards. A forced call that is then refused by the
        // same-state or billboard checks still locks the tramp against later unforced calls.
        if(forceState == true)
        {
            stateForcedToday = true;
        }

        if(currentState != HOMELESS_STATES.WAITING_FOR_LABOUR)
        {
            // A tramp lifted above the street line is put back at −0.88 with a fresh random depth.
            // This happens even when the call is refused further down. It is skipped for a tramp
            // queued at a billboard, which stands 0.6 above the billboard on purpose.
            if(transform.position.y > -0.88f)
            {
                transform.position = new Vector3(transform.position.x, -0.88f, UnityEngine.Random.Range(3.9f, 4.1f));
            }
        }

        // Asking for the current state does nothing, except for BEGGING: asking to beg again runs
        // the BEGGING branch and so restarts the beg timer.
        if (newState == currentState && newState != HOMELESS_STATES.BEGGING)
        {
            return;
        }        

        if(currentState == HOMELESS_STATES.WAITING_FOR_LABOUR)
        {
            // A queued tramp stays queued while the day-labour screen is open, or while it is
            // visible or near the player, so it is not seen leaving the billboard. This applies
            // whatever state is requested.
            if (DayLabourManager.isShowing || IsVisible())
            {
                return;
            }
        }

        if(newState == HOMELESS_STATES.WAITING_FOR_LABOUR)
        {
            if(previousState != HOMELESS_STATES.TALKING)
            {
                // Moving onto a billboard is refused while the tramp is visible or near the
                // player, so it does not appear to jump there in view.
                if (IsVisible())
                {
                    return;
                }
            }
        }
        
        if (theAnimator)
        {
            theAnimator.SetBool("idle", true);
        }

        if(currentState == HOMELESS_STATES.TALKING && didFlip == true)
        {
            // didFlip is cleared first, so the turn made to face the player is undone only once.
            didFlip = false;
            theRenderer.flipX = !theRenderer.flipX;
        }

        // Every change that gets this far stops the beg loop. Within SetState, only the BEGGING
        // branch starts it again.
        if (beggingCoroutine != null)
        {
            StopCoroutine(beggingCoroutine);
        }

        if (newState != HOMELESS_STATES.NOT_IN_STREET)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Re-activation happens only when the player is more than 7.7 units away
                // horizontally, so the tramp does not pop into existence beside them. Activating
                // also runs OnEnable at once, which resets the gift count.
                if (!IsTrampNear())
                {
                    gameObject.SetActive(true);
                }
            }
        }

        // TALKING is left out so a chat with a queued tramp keeps its billboard slot. Any other
        // move drops the slot so the billboard's count of waiting tramps stays right, and steps
        // down from the billboard to the street line.
        if (currentState == HOMELESS_STATES.WAITING_FOR_LABOUR && newState != HOMELESS_STATES.WAITING_FOR_LABOUR && newState != HOMELESS_STATES.TALKING)
        {
            if (currentBillboard)
            {
                currentBillboard.RemoveWaitingTramp(this);
            }
            currentBillboard = null;
            transform.position = new Vector3(transform.position.x, -0.88f, UnityEngine.Random.Range(3.9f, 4.1f));
        }
        // With the labour screen open, a tramp that is not already queued is sent wandering
        // instead of joining a billboard.
        if (currentState != HOMELESS_STATES.WAITING_FOR_LABOUR && newState == HOMELESS_STATES.WAITING_FOR_LABOUR)
        {
            if (DayLabourManager.isShowing == true)
            {
                newState = HOMELESS_STATES.WANDERING;
            }
        }        

        // If the object is still inactive here (the player was near, or a parent is inactive), the
        // state is recorded as NOT_IN_STREET whatever was requested.
        if(!gameObject.activeInHierarchy)
        {
            newState = HOMELESS_STATES.NOT_IN_STREET;
        }

        switch (newState)
        {
            case HOMELESS_STATES.TALKING:
                if(theAnimator)
                {
                    theAnimator.SetBool("idle", true);
                }
                // Turns toward the side the player stands on and remembers the turn in didFlip. At
                // equal x nothing changes.
                if(Tramp.theTramp.transform.position.x < transform.position.x)
                {
                    if(theRenderer.flipX == false)
                    {
                        didFlip = true;
                        theRenderer.flipX = true;
                    }
                }
                else if(Tramp.theTramp.transform.position.x > transform.position.x)
                {
                    if(theRenderer.flipX == true)
                    {
                        didFlip = true;
                        theRenderer.flipX = false;
                    }
                }
                break;
            case HOMELESS_STATES.BEGGING:
                // Begging stands still and restarts the timer loop described at DoBegTimer.
                ActivateBegging();
                if (theAnimator)
                {
                    theAnimator.SetBool("idle", true);
                }
                break;
            case HOMELESS_STATES.WAITING_FOR_LABOUR:
                // WaitForDayLabour does nothing when a billboard is already assigned, so the tramp
                // keeps its slot in the queue.
                WaitForDayLabour();
                if (theAnimator)
                {
                    theAnimator.SetBool("idle", true);
                }
                break;
            case HOMELESS_STATES.WANDERING:
                if (theAnimator)
                {
                    theAnimator.SetBool("idle", false);
                }
                // Coming back from a chat keeps the old travellingRight, so a wanderer resumes its
                // earlier direction.
                if (currentState != HOMELESS_STATES.TALKING)
                {
                    // While Joe is walking together, the character heads away from him so that Joe
                    // trails behind. Example: Maggie at x 0 and Joe placed at x 2 puts Joe on her
                    // right, so Maggie walks left, and Joe, more than 1.7 units off, follows left.
                    // The check reads Joe for every character entering WANDERING, not only Maggie.
                    if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).currentState == HOMELESS_STATES.WALKING_TOGETHER)
                    {
                        if (HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE).transform.position.x < transform.position.x)
                        {
                            travellingRight = true;
                            theRenderer.flipX = false;
                        }
                        else
                        {
                            travellingRight = false;
                            theRenderer.flipX = true;
                        }
                    }
                    else
                    {
                        // Otherwise it is a coin toss: Random.value below 0.5 goes left.
                        if (UnityEngine.Random.value < 0.5f)
                        {
                            travellingRight = false;
                            theRenderer.flipX = true;
                        }
                        else
                        {
                            theRenderer.flipX = false;
                            travellingRight = true;
                        }
                    }
                }
                break;
            case HOMELESS_STATES.NOT_IN_STREET:
                // Deactivating the GameObject also stops every coroutine on it, the beg loop and
                // any DeactivateWait poll included.
                gameObject.SetActive(false);
                if (theAnimator)
                {
                    theAnimator.SetBool("idle", false);
                }
                break;
            case HOMELESS_STATES.WALKING_TOGETHER:
                if (theAnimator)
                {
                    theAnimator.SetBool("idle", false);
                }
                // Maggie only leads. Joe is told to follow her, and he is moved 2 units to her
                // right if he is not visible so the pair appear together. The nested call then
                // runs the WANDERING branch for Maggie to choose her direction, and she stays
                // WANDERING, so this outer call ends there.
                if(characterType == TRAMP_TYPES.MAGGIE)
                {
                    OtherTramp joeTramp = HomelessManager.instance.GetCharacter(TRAMP_TYPES.JOE);
                    joeTramp.followTarget = this;
                    if (!joeTramp.IsVisible())
                    {
                        joeTramp.transform.position = new Vector3(this.transform.position.x + 2f, joeTramp.transform.position.y, joeTramp.transform.position.z);
                    }
                    joeTramp.SetState(HOMELESS_STATES.WALKING_TOGETHER, false);
                    SetState(HOMELESS_STATES.WANDERING, false);
                    return;
                }
                else
                {
                    // Any character other than Maggie follows Maggie. If it cannot be seen, it is
                    // placed 2 units to a random side of her; it then faces her and Maggie is
                    // switched to WANDERING. That call runs before this tramp's currentState
                    // changes, so if this is Joe, Maggie's WANDERING branch still reads his old
                    // state.
                    OtherTramp maggieTramp = HomelessManager.instance.GetCharacter(TRAMP_TYPES.MAGGIE);
                    if (!this.IsVisible())
                    {
                        if (UnityEngine.Random.value > 0.5f)
                        {
                            this.transform.position = new Vector3(maggieTramp.transform.position.x + 2f, this.transform.position.y, this.transform.position.z);                            
                        }
                        else
                        {
                            this.transform.position = new Vector3(maggieTramp.transform.position.x - 2f, this.transform.position.y, this.transform.position.z);
                        }
                    }
                    this.followTarget = maggieTramp;
                    if (followTarget.transform.position.x < transform.position.x)
                    {
                        theRenderer.flipX = true;
                    }
                    else if (followTarget.transform.position.x > transform.position.x)
                    {
                        theRenderer.flipX = false;
                    }
                    maggieTramp.SetState(HOMELESS_STATES.WANDERING, false);
                }
                break;
            default:
                break;
        }

        // Only non-TALKING states are recorded, which is what lets ReturnToPreviousState undo a
        // chat.
        if (currentState != HOMELESS_STATES.TALKING)
        {
            previousState = currentState;
        }
        currentState = newState;

        // Final animation rule: only the two moving states run the walk cycle.
        if (currentState != HOMELESS_STATES.WANDERING && currentState != HOMELESS_STATES.WALKING_TOGETHER)
        {
            if (theAnimator)
            {
                theAnimator.SetBool("idle", true);
            }
        }
    }

    /// <summary>
    /// Joins a random billboard's queue once; the billboards list must hold at least one entry.
    /// Queued tramps line up to the billboard's left, one unit apart, at x = billboard x − (1 +
    /// tramps already waiting) and y = billboard y + 0.6.
    /// </summary>
    void WaitForDayLabour()
    {
        if (!currentBillboard)
        {
            DayLabourBillboard theBillboard = GameManager.theGameManager.billboards[UnityEngine.Random.Range(0, GameManager.theGameManager.billboards.Count)];

            Vector3 position;
            // The count is read before AddWaitingTramp below. Example: with two already waiting,
            // the newcomer stands 3 units left of the billboard.
            position = new Vector3(theBillboard.transform.position.x - (1 + theBillboard.waitingTramps.Count), theBillboard.transform.position.y + 0.6f, theBillboard.transform.position.z);
            transform.position = position;

            currentBillboard = theBillboard;
            theBillboard.AddWaitingTramp(this);
        }
    }

    /// <summary>
    /// Ignored while inside a building, with a popup or pause menu up, or when the player cannot
    /// move. Otherwise every coroutine on this tramp is stopped (the beg loop included) and wait
    /// starts polling.
    /// </summary>
    private void OnMouseDown()
    {
        // 如果鼠标悬浮在UGUI上，则返回                      
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
            return;

        if (GameManager.theGameManager.IsInBuilding() == false)
        {
            if (Popup.isShowing == false)
            {
                if (PauseMenu.isShowing == false)
                {
                    if (Tramp.theTramp.canMove == true)
                    {
                        StopAllCoroutines();
                        // Because StopAllCoroutines runs first, repeated clicks leave a single
                        // wait poll.
                        StartCoroutine("wait");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks after 0.01 seconds, in practice about once a frame, whether the player is strictly
    /// within one unit horizontally. If not, it starts a fresh copy of itself and ends, so polling
    /// continues until the player arrives or coroutines are stopped. Once the player is close,
    /// movement stops, this tramp requests TALKING, a click sound plays, the tramp is stored as
    /// Popup.currentOtherTramp and the matching popup opens. The popup opens even if SetState
    /// refuses TALKING.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.01f);
        if (transform.position.x - Tramp.theTramp.transform.position.x < 1f && transform.position.x - Tramp.theTramp.transform.position.x > -1f)
        {
            Tramp.theTramp.StopMoving();
            SetState(HOMELESS_STATES.TALKING);
            MusicManager.theMusicManager.BigClick();  
            Popup.currentOtherTramp = this;
            if (characterType == TRAMP_TYPES.DRUG_DEALER)
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.DRUG_DEALER, string.Empty, null, PERK_TYPES.BEGGING);
            }
            else
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.OTHER_TRAMP, string.Empty, null, PERK_TYPES.BEGGING);
            }
        }
        else
        {
            StartCoroutine("wait");
        }
    }

    /// <summary>
    /// While hovering, shows cursorTexture with its hotspot at the texture's top-left corner, under
    /// the same conditions as a click. Linux players use CursorMode.Auto; other platforms force the
    /// software cursor.
    /// </summary>
    private void OnMouseEnter()
    {
        if (GameManager.theGameManager.IsInBuilding() == false)
        {
            if (Popup.isShowing == false)
            {
                if (PauseMenu.isShowing == false)
                {
                    if (Tramp.theTramp.canMove == true)
                    {
                        if (Application.platform == RuntimePlatform.LinuxPlayer)
                        {                            
                            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
                        }
                        else
                        {
                            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the default cursor by passing a null texture. Unlike OnMouseEnter, it does not
    /// check Popup.isShowing, so leaving the tramp while a popup is open still resets the cursor.
    /// </summary>
    private void OnMouseExit()
    {
        if (GameManager.theGameManager.IsInBuilding() == false)
        {
            if (PauseMenu.isShowing == false)
            {
                if (Tramp.theTramp.canMove == true)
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
        }
    }

    /// <summary>
    /// Needs at least 1 cash and no building or pause menu; otherwise nothing happens. It takes one
    /// unit from the player, stops the beg loop and schedules Thanks 0.73 seconds later. The state
    /// is not changed here, so begging resumes only when the tramp next enters BEGGING, for example
    /// through Thanks and ReturnToPreviousState after a popup chat.
    /// </summary>
    public void GiveCash()
    {
        if (Tramp.cashAmount >= 1f)
        {
            if (GameManager.theGameManager.IsInBuilding() == false)
            {
                if (PauseMenu.isShowing == false)
                {
                    Tramp.theTramp.giveCash(-1);
                    if (beggingCoroutine != null)
                    {
                        StopCoroutine(beggingCoroutine);
                    }
                    Invoke("Thanks", 0.73f);                    
                }
            }
        }
    }

    /// <summary>
    /// Fires 2.1 seconds after a first-meeting line. TalkManager.isShowing is checked again because
    /// a conversation may have opened in the meantime.
    /// </summary>
    void DelayedOpenTalk()
    {
        if(TalkManager.isShowing == false)
        {
            TalkManager.instance.InitiateTalk(TalkZoomTypes.NO_ZOOM, characterType, CONVERSATION_TYPES.REGULAR);
        }
    }

    /// <summary>
    /// Chooses a line from Maggie's relationship status and a roll of 0 to 8, then places it. HATED
    /// has a line for each roll. STRANGER and LIKED/TRUSTED fall to the default on rolls 0, 7 and 8
    /// (3 in 9). AQUAINTANCE has fixed lines on 4 and 6 and gives a GetTipString tip on the other
    /// seven rolls.
    /// </summary>
    public void CharacterTalkMaggie()
    {
        string sayString = "呃，你好?";
        int random = UnityEngine.Random.Range(0, 9);
        switch(StoryManager.instance.maggieRelationshipStatus)
        {
            case RelationshipStatus.HATED:
                switch (random)
                {                    
                    default:
                        sayString = "离我远点儿！";
                        break;
                    case 1:
                        sayString = "干嘛和我说话，瞧瞧你干了啥?";
                        break;
                    case 2:
                        sayString = "滚开。";
                        break;
                    case 3:
                        sayString = "我不想跟你说话。";
                        break;
                    case 4:
                        sayString = "...";
                        break;
                    case 5:
                        sayString = "别来烦我。";
                        break;
                    case 6:
                        sayString = "走开！";
                        break;
                    case 7:
                        sayString = "那天晚上你应该来帮我的。滚。";
                        break;
                    case 8:
                        sayString = "伙计，你走吧。";
                        break;
                }
                break;
            case RelationshipStatus.STRANGER:
                switch (random)
                {                    
                    default:
                        sayString = "呃，你好?";
                        break;
                    case 1:
                        sayString = "呃，你是谁?";
                        break;
                    case 2:
                        sayString = "抱歉，我不认识你。";
                        break;
                    case 3:
                        sayString = "我们以前见过吗……?";
                        break;
                    case 4:
                        sayString = "抱歉，我现在有点忙。";
                        break;
                    case 5:
                        sayString = "嗯，我真的不认识你……";
                        break;
                    case 6:
                        sayString = "抱歉，我现在不想说话。";
                        break;
                }
                break;
            case RelationshipStatus.AQUAINTANCE:
                switch (random)
                {
                    case 4:
                        sayString = "哦，你好啊?";
                        break;
                    case 6:
                        sayString = "过得怎么样?";
                        break;
                    default:
                        sayString = GetTipString();
                        break;
                }
                break;
            case RelationshipStatus.LIKED:
            case RelationshipStatus.TRUSTED:
                switch (random)
                {                    
                    default:
                        sayString = "嗨！过得怎么样?";
                        break;
                    case 1:
                        sayString = "非常感谢那天晚上出手帮忙。";
                        break;
                    case 2:
                        sayString = "我和乔都非常感激你所做的一切。";
                        break;
                    case 3:
                        sayString = "嘿，老兄！见到你真高兴！";
                        break;
                    case 4:
                        sayString = "……你是个好人。";
                        break;
                    case 5:
                        sayString = "有空就来公园找我和乔啊！";
                        break;
                    case 6:
                        sayString = "我和乔住在公园里，有空过来找我们啊！";
                        break;
                }
                break;
        }

        if(StoryManager.instance.metMaggie == false)
        {
            // The first meeting overrides the roll once: when not HATED and maggieStanding is
            // above 6 (7 or more), metMaggie is set, the player is frozen through canMove, and a
            // full talk opens after 2.1 seconds unless one is already showing.
            if(StoryManager.instance.maggieRelationshipStatus != RelationshipStatus.HATED && StoryManager.instance.maggieStanding > 6)
            {
                Tramp.theTramp.canMove = false;
                StoryManager.instance.metMaggie = true;
                sayString = "嘿，原来是你！\n我叫玛吉，很高兴认识你！";
                if (TalkManager.isShowing == false)
                {
                    Invoke("DelayedOpenTalk", 2.1f);
                }
            }
        }

        Vector3 position;
        // Default placement is a bubble 2.35 above the tramp, 12 units lower in z.
        position = new Vector3(transform.position.x, transform.position.y + 2.35f, transform.position.z - 12f);
        if (TalkManager.isShowing == true)
        {
            // If you are in the park talking to them
            if (TalkManager.instance.currentConversationType == CONVERSATION_TYPES.PARK)
            {
                // Say it on the right of the screen, unpointed
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.BILL)
                {
                    BridgeMenu.instance.billBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.MAGGIE)
                {
                    CampMenu.instance.maggieBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.JOE)
                {
                    CampMenu.instance.joeBuildingText.SaySomething(sayString);
                }

                // Returning here skips ReturnToPreviousState, so a park line leaves the state
                // unchanged. The text target follows TalkManager.currentTrampType, not this
                // character's type.
                return;
            }

            // Inside any other conversation, the bubble points left and is shifted by the bubble
            // scale: x + 1.45 + 1.55·scale and y + 1.35 + scale. Example: a scale of 1 gives x +
            // 3.0 and y + 2.35.
            position = new Vector3(transform.position.x + 1.45f + GameManager.speechBubbleMaxScale * 1.55f, transform.position.y + 1.35f + GameManager.speechBubbleMaxScale, transform.position.z - 12f);
            MessageBubbleManager.instance.SayLeftPointedResponse(sayString, position);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
        }

        // After 1.8 seconds the tramp goes back to its pre-talk state, if it is still TALKING by
        // then.
        Invoke("ReturnToPreviousState", 1.8f);
    }

    /// <summary>
    /// Same selection and placement scheme as CharacterTalkMaggie, using Joe's relationship status
    /// and lines.
    /// </summary>
    public void CharacterTalkJoe()
    {
        string sayString = "...";
        int random = UnityEngine.Random.Range(0, 9);
        switch (StoryManager.instance.joeRelationshipStatus)
        {
            case RelationshipStatus.HATED:
                switch (random)
                {                    
                    default:
                        sayString = "我不想和你说话。";
                        break;
                    case 1:
                        sayString = "那天晚上你应该来帮我的……";
                        break;
                    case 2:
                        sayString = "不，我不想和你说话。";
                        break;
                    case 3:
                        sayString = "我不想跟你说话。";
                        break;
                    case 4:
                        sayString = "...";
                        break;
                    case 5:
                        sayString = string.Empty;
                        break;
                    case 6:
                        sayString = "老兄，你很烦啊。";
                        break;
                    case 7:
                        sayString = "那天晚上你应该来帮我的。滚。";
                        break;
                    case 8:
                        sayString = "伙计，你走吧。";
                        break;
                }
                
                break;
            case RelationshipStatus.STRANGER:
                switch (random)
                {                    
                    default:
                        sayString = "呃，你好?";
                        break;
                    case 1:
                        sayString = "...";
                        break;
                    case 2:
                        sayString = "抱歉，我不认识你。";
                        break;
                    case 3:
                        sayString = "喂，我们以前见过吗……?";
                        break;
                    case 4:
                        sayString = "抱歉，我现在有点忙。";
                        break;
                    case 5:
                        sayString = "嗯，我真的不认识你……";
                        break;
                    case 6:
                        sayString = "抱歉，我现在不想说话。";
                        break;
                }
                break;
            case RelationshipStatus.AQUAINTANCE:
                switch (random)
                {
                    case 4:
                        sayString = "哦，你好啊?";
                        break;
                    case 6:
                        sayString = "过得怎么样?";
                        break;
                    default:
                        sayString = GetTipString();
                        break;
                }
                break;
            case RelationshipStatus.LIKED:
            case RelationshipStatus.TRUSTED:
                switch (random)
                {                    
                    default:
                        sayString = "嗨！过得怎么样?";
                        break;
                    case 1:
                        sayString = "非常感谢那天晚上出手帮忙。";
                        break;
                    case 2:
                        sayString = "我和玛吉都非常感激你所做的一切。";
                        break;
                    case 3:
                        sayString = "嘿，老兄！见到你真高兴！";
                        break;
                    case 4:
                        sayString = "……你是个好人。";
                        break;
                    case 5:
                        sayString = "有空就来公园找我和玛吉啊！";
                        break;
                    case 6:
                        sayString = "我和玛吉住在公园里，有空过来找我们啊！";
                        break;
                }
                break;
        }

        if (StoryManager.instance.metJoe == false)
        {
            // Joe's first meeting needs joeStanding above 7, that is 8 or more.
            if (StoryManager.instance.joeRelationshipStatus != RelationshipStatus.HATED && StoryManager.instance.joeStanding > 7)
            {
                StoryManager.instance.metJoe = true;
                sayString = "喂，谢谢你那天的帮忙。\n我是乔。";
                Tramp.theTramp.canMove = false;
                if (TalkManager.isShowing == false)
                {
                    Invoke("DelayedOpenTalk", 2.1f);
                }
            }
        }

        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2.35f, transform.position.z - 12f);
        if (TalkManager.isShowing == true)
        {
            if (TalkManager.instance.currentConversationType == CONVERSATION_TYPES.PARK)
            {
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.BILL)
                {
                    BridgeMenu.instance.billBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.MAGGIE)
                {
                    CampMenu.instance.maggieBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.JOE)
                {
                    CampMenu.instance.joeBuildingText.SaySomething(sayString);
                }

                return;
            }
            
            position = new Vector3(transform.position.x + 1.45f + GameManager.speechBubbleMaxScale * 1.55f, transform.position.y + 1.35f + GameManager.speechBubbleMaxScale, transform.position.z - 12f);
            MessageBubbleManager.instance.SayLeftPointedResponse(sayString, position);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
            // Here the return is scheduled only in the no-conversation branch. After a pointed
            // line in a non-park conversation, Joe stays TALKING until something else changes his
            // state.
            Invoke("ReturnToPreviousState", 1.8f);
        }
    }

    /// <summary>
    /// Bill's version of the same scheme. AQUAINTANCE has fixed lines on rolls 4 and 6, and tips on
    /// the rest.
    /// </summary>
    public void CharacterTalkBill()
    {
        string sayString = "...";
        int random = UnityEngine.Random.Range(0, 9);
        switch (StoryManager.instance.billRelationshipStatus)
        {
            case RelationshipStatus.HATED:
                switch (random)
                {                    
                    default:
                        sayString = "快滚。";
                        break;
                    case 1:
                        sayString = "你个坏家伙……";
                        break;
                    case 2:
                        sayString = "你和那些一个样。人渣。";
                        break;
                    case 3:
                        sayString = "你惹毛我了！我不想和你说话。";
                        break;
                    case 4:
                        sayString = "...";
                        break;
                    case 5:
                        sayString = "别来烦我。";
                        break;
                    case 6:
                        sayString = "我们本来可以成为朋友的……唉。";
                        break;
                    case 7:
                        sayString = "那天晚上你应该来帮我的。滚。";
                        break;
                    case 8:
                        sayString = "滚开！";
                        break;
                }                
                break;
            case RelationshipStatus.STRANGER:
                switch (random)
                {                    
                    default:
                        sayString = "呃，你好?";
                        break;
                    case 1:
                        sayString = "...";
                        break;
                    case 2:
                        sayString = "抱歉，我不认识你。";
                        break;
                    case 3:
                        sayString = "喂，我们以前见过吗……?";
                        break;
                    case 4:
                        sayString = "抱歉，我现在有点忙。";
                        break;
                    case 5:
                        sayString = "嗯，我真的不认识你……";
                        break;
                    case 6:
                        sayString = "抱歉，我现在不想说话。";
                        break;
                }
                break;
            case RelationshipStatus.AQUAINTANCE:
                switch (random)
                {
                    case 4:
                        sayString = "啊，又是你。";
                        break;
                    case 6:
                        sayString = "喂，很高兴见到你";
                        break;
                    default:
                        sayString = GetTipString();
                        break;
                }
                break;
            case RelationshipStatus.LIKED:
            case RelationshipStatus.TRUSTED:
                switch (random)
                {
                    default:
                        sayString = "喂，你好啊?";
                        break;
                    case 1:
                        sayString = "谢谢你那天晚上的帮忙。";
                        break;
                    case 2:
                        sayString = "你救了我一命。我希望能有机会报答你。";
                        break;
                    case 3:
                        sayString = "感谢你替我在收容所照顾那家伙。";
                        break;
                    case 4:
                        sayString = "……你是个好人。";
                        break;
                    case 5:
                        sayString = "有空你可以到公园的桥下来找我，我就住在那儿。";
                        break;
                    case 6:
                        sayString = "通常我都住公园，不过冬天的时候会去收容所。";
                        break;
                }
                break;
        }

        if (StoryManager.instance.metBill == false)
        {
            // Bill's first meeting needs billStanding above 7, that is 8 or more.
            if (StoryManager.instance.billRelationshipStatus != RelationshipStatus.HATED && StoryManager.instance.billStanding > 7)
            {
                StoryManager.instance.metBill = true;
                Tramp.theTramp.canMove = false;
                sayString = "哦，是你啊……感谢你那天晚上的帮忙。\n我叫比尔，你呢?";
                if (TalkManager.isShowing == false)
                {
                    Invoke("DelayedOpenTalk", 2.1f);
                }
            }
        }
        
        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2.35f, transform.position.z - 12f);
        if (TalkManager.isShowing == true)
        {
            if (TalkManager.instance.currentConversationType == CONVERSATION_TYPES.PARK)
            {
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.BILL)
                {
                    BridgeMenu.instance.billBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.MAGGIE)
                {
                    CampMenu.instance.maggieBuildingText.SaySomething(sayString);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.JOE)
                {
                    CampMenu.instance.joeBuildingText.SaySomething(sayString);
                }

                return;
            }

            position = new Vector3(transform.position.x + 1.45f + GameManager.speechBubbleMaxScale * 1.55f, transform.position.y + 1.35f + GameManager.speechBubbleMaxScale, transform.position.z - 12f);            
            MessageBubbleManager.instance.SayLeftPointedResponse(sayString, position);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
        }
        
        // Scheduled after both the pointed and the plain bubble; only the park branch returns
        // before it.
        Invoke("ReturnToPreviousState", 1.8f);
    }

    /// <summary>
    /// Requests TALKING, then speaks a line chosen per character; any type other than Bill, Maggie
    /// and Joe gives a random tip through HintTalk. If SetState refuses TALKING and the tramp was
    /// not already TALKING, the ReturnToPreviousState that the line schedules does nothing.
    /// </summary>
    public void Talk(bool usingTalkManager = false)
    {
        SetState(HOMELESS_STATES.TALKING);
        switch (characterType)
        {
            case TRAMP_TYPES.BILL:
                CharacterTalkBill();
                break;
            case TRAMP_TYPES.MAGGIE:
                CharacterTalkMaggie();
                break;
            case TRAMP_TYPES.JOE:
                CharacterTalkJoe();
                break;
            default:
                HintTalk();
                break;
        }
    }

    string GetTipString()
    {
        string sayString = "在高峰时间乞讨要容易得多。";
        // The roll is 0 to 14. Rolls 0 and 9 both reach the default line, so that line comes up 2
        // times in 15 and every other tip 1 time in 15.
        int random = UnityEngine.Random.Range(0, 15);
        switch (random)
        {
            case 1:
                sayString = "翻垃圾的时候要当心，\n会让自己发臭。";
                break;
            case 2:
                sayString = "一件事情做得越多，\n会变得越来越容易。";
                break;
            case 3:
                sayString = "有在公园遇到其他人吗?";
                break;
            case 4:
                sayString = "我听说那里可以在\n收容所宵禁之后留常客过夜。";
                break;
            case 5:
                sayString = "找工作前查看一下自己的清洁值是否够高。";
                break;
            case 6:
                sayString = "商店里可以买到让你\n在露宿街头时睡得安稳的物品。";
                break;
            case 7:
                sayString = "不知道怎么搞的，\n我淘垃圾基本不会生病。";
                break;
            case 8:
                sayString = "在商店偷窃\n会被驱逐。";
                break;
            case 9:
            default:
                sayString = "如果遇上下雨的天气，\n就去图书馆躲一躲。";
                break;
            case 10:
                sayString = "出现慈善事件的时候经常去收容所看看。";
                break;
            case 11:
                sayString = "走路走得多的时候经常很容易饥饿。";
                break;
            case 12:
                sayString = "我想最好还是\n在牢里过一夜。不是。";
                break;
            case 13:
                sayString = "我看到有条狗一直在附近转悠，\n看样子应该是没人要的。";
                break;
            case 14:
                sayString = "大多数在这儿喝酒的，\n基本都是些落魄的人。";
                break;

        }

        return sayString;
    }

    /// <summary>
    /// Draws from the same 15 tips with the same odds and places the line itself. By default the
    /// bubble sits 2 units above the tramp; inside a conversation it uses the left-pointed offset.
    /// The return comes after 2.1 seconds, and there is no park branch.
    /// </summary>
    public void HintTalk()
    {
        string sayString = "在高峰时间乞讨要容易得多。";
        int random = UnityEngine.Random.Range(0, 15);
        switch (random)
        {
            case 1:
                sayString = "翻垃圾的时候要当心，\n会让自己发臭。";
                break;
            case 2:
                sayString = "一件事情做得越多，\n会变得越来越容易。";
                break;
            case 3:
                sayString = "有在公园遇到其他人吗?";
                break;
            case 4:
                sayString = "我听说那里可以在\n收容所宵禁之后留常客过夜。";
                break;
            case 5:
                sayString = "找工作前查看一下自己的清洁值是否够高。";
                break;
            case 6:
                sayString = "商店里可以买到让你\n在露宿街头时睡得安稳的物品。";
                break;
            case 7:
                sayString = "不知道怎么搞的，\n我淘垃圾基本不会生病。";
                break;
            case 8:
                sayString = "在商店偷窃\n会被驱逐。";
                break;
            case 9:
            default:
                sayString = "如果遇上下雨的天气，\n就去图书馆躲一躲。";
                break;
            case 10:
                sayString = "出现慈善事件的时候经常去收容所看看。";
                break;
            case 11:
                sayString = "走路走得多的时候经常很容易饥饿。";
                break;
            case 12:
                sayString = "我想最好还是\n在牢里过一夜。不是。";
                break;
            case 13:
                sayString = "我看到有条狗一直在附近转悠，\n看样子应该是没人要的。";
                break;
            case 14:
                sayString = "大多数在这儿喝酒的，\n基本都是些落魄的人。";
                break;
        }
        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z - 12f);
        if(TalkManager.isShowing == true)
        {
            position = new Vector3(transform.position.x + 1.45f + GameManager.speechBubbleMaxScale * 1.55f, transform.position.y + 1.35f + GameManager.speechBubbleMaxScale, transform.position.z - 12f);
            MessageBubbleManager.instance.SayLeftPointedResponse(sayString, position);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
        }

        Invoke("ReturnToPreviousState", 2.1f);
    }

    /// <summary>
    /// Uses the same placement rules as the talk methods, with the default bubble 2 units above the
    /// tramp, but changes no state and schedules nothing.
    /// </summary>
    public void SaySomething(string s)
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z - 12f);        
        if (TalkManager.isShowing == true)
        {
            // If you are in the park talking to them
            if (TalkManager.instance.currentConversationType == CONVERSATION_TYPES.PARK)
            {
                // Say it on the right of the screen, unpointed
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.BILL)
                {
                    BridgeMenu.instance.billBuildingText.SaySomething(s);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.MAGGIE)
                {
                    CampMenu.instance.maggieBuildingText.SaySomething(s);
                }
                if (TalkManager.instance.currentTrampType == TRAMP_TYPES.JOE)
                {
                    CampMenu.instance.joeBuildingText.SaySomething(s);
                }
                                
                return;
            }

            position = new Vector3(transform.position.x + 1.45f + GameManager.speechBubbleMaxScale * 1.55f, transform.position.y + 1.35f + GameManager.speechBubbleMaxScale, transform.position.z - 12f);            
            MessageBubbleManager.instance.SayLeftPointedResponse(s, position);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething(s, position, false, false, false, gameObject);
        }
    }

    void ActivateBegging()
    {
        // Stopping first keeps only one DoBegTimer chain per tramp.
        if (beggingCoroutine != null)
        {
            StopCoroutine(beggingCoroutine);
        }

        if (theAnimator)
        {
            theAnimator.SetBool("idle", true);
        }
        beggingCoroutine = StartCoroutine(DoBegTimer());
    }

    /// <summary>
    /// One link of the beg loop. It waits 5 or 6 seconds, because the int overload of Random.Range
    /// excludes its maximum. It then begs only if nobody is talking, the player is within 7.7
    /// units, no popup, police, building, pause menu or message bubble is active, and the player
    /// can move. It ends by starting the next link and storing its handle.
    /// </summary>
    IEnumerator DoBegTimer()
    {
        if (theAnimator)
        {
            theAnimator.SetBool("idle", true);
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(5, 7));
        if (Person.someoneIsTalking == false)
        {
            if (IsTrampNear() == true)
            {
                if (Popup.isShowing == false)
                {
                    if (Tramp.theTramp.isPoliceNear == false)
                    {
                        if (Tramp.theTramp.canMove == true)
                        {
                            if (GameManager.theGameManager.IsInBuilding() == false)
                            {
                                if (PauseMenu.isShowing == false)
                                {
                                    if (MessageBubble.isShowing == false)
                                    {                       
                                        RandomBeg();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The loop keeps going until StopCoroutine on beggingCoroutine, StopAllCoroutines or
        // deactivation ends it.
        beggingCoroutine = StartCoroutine(DoBegTimer());
    }

    /// <summary>
    /// Acts only if the tramp is still TALKING when it fires. A NOT_IN_STREET previous state is not
    /// restored, so the tramp is not deactivated from here. The call is unforced, so SetState's
    /// talk and forced-today guards can still block it.
    /// </summary>
    public void ReturnToPreviousState()
    {
        if(currentState == HOMELESS_STATES.TALKING)
        {
            if (previousState != HOMELESS_STATES.NOT_IN_STREET)
            {
                SetState(previousState);
            }
        }
    }

    /// <summary>
    /// Public, so it checks range itself. For the drug dealer the roll is 0 to 4, and rolls 0 and 4
    /// give the default pitch. For everyone else the roll is 0 to 7, and rolls 0 and 7 give the
    /// default. The bubble sits 2.5 above the tramp.
    /// </summary>
    public void RandomBeg()
    {
        if (IsTrampNear() == false)
        {
            return;
        }

        string sayString = "能给点零钱吗?";
        switch (characterType)
        {
            case TRAMP_TYPES.DRUG_DEALER:
                int random = UnityEngine.Random.Range(0, 5);
                switch (random)
                {                    
                    default:
                        sayString = "喂，要买点什么吗?";
                        break;
                    case 1:
                        sayString = "看来你需要来点提神的东西……";
                        break;
                    case 2:
                        sayString = "哎，我这儿有你想要的。";
                        break;
                    case 3:
                        sayString = "我这儿有点儿东西可以让你撑下去……";
                        break;
                }
              
                break;
            default:
                random = UnityEngine.Random.Range(0, 8);
                switch (random)
                {                    
                    default:
                        sayString = "能给点零钱吗?";
                        break;
                    case 1:
                        sayString = "能帮我个忙吗?";
                        break;
                    case 2:
                        sayString = "我无家可归了，能给点儿钱吗?";
                        break;
                    case 3:
                        sayString = "我无家可归了，我好饿，能给点儿钱吗?";
                        break;
                    case 4:
                        sayString = "能给我点儿钱买吃的吗?";
                        break;
                    case 5:
                        sayString = "能多少给点吗?";
                        break;
                    case 6:
                        sayString = "给点钱让我在这里过夜吧……";
                        break;
                }

                break;
        }


        
        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z - 12f);
        MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
    }

    /// <summary>
    /// Replies to a gift, graded by timesGivenMoney after the increment, with rolls of 0 to 7 where
    /// 0 and 7 fall to the default line. The first gift gets a warm line, reputation +1 to 4
    /// (Random.Range(1, 5) on ints) and +1 standing for Bill, Maggie or Joe unless HATED. The
    /// second and third get a puzzled line and reputation +1. The fourth and later get no reward.
    /// Example: three gifts in one visit give a random 1–4, then +1, then +1.
    /// </summary>
    public void Thanks()
    {
        timesGivenMoney++;

        string sayString = "谢谢！";
        if (timesGivenMoney < 2)
        {
            int random = UnityEngine.Random.Range(0, 8);
            switch (random)
            {                
                default:
                    sayString = "谢谢！";
                    break;
                case 1:
                    sayString = "谢谢你伙计！";
                    break;
                case 2:
                    sayString = "上帝保佑你。";
                    break;
                case 3:
                    sayString = "哇，谢谢！";
                    break;
                case 4:
                    sayString = "感谢你的帮助！";
                    break;
                case 5:
                    sayString = "太感谢你了。";
                    break;
                case 6:
                    sayString = "谢谢！";
                    break;
            }
            Tramp.theTramp.changeReputation(UnityEngine.Random.Range(1, 5));
            switch (characterType)
            {
                case TRAMP_TYPES.BILL:
                    {
                        if (StoryManager.instance.billRelationshipStatus != RelationshipStatus.HATED)
                        {
                            StoryManager.instance.billStanding++;
                        }
                    }
                    break;
                case TRAMP_TYPES.MAGGIE:
                    {
                        if (StoryManager.instance.maggieRelationshipStatus != RelationshipStatus.HATED)
                        {
                            StoryManager.instance.maggieStanding++;
                        }
                    }
                    break;
                case TRAMP_TYPES.JOE:
                    {
                        if (StoryManager.instance.joeRelationshipStatus != RelationshipStatus.HATED)
                        {
                            StoryManager.instance.joeStanding++;
                        }
                    }
                    break;
            }
        }
        else if (timesGivenMoney < 4)
        {
            int random = UnityEngine.Random.Range(0, 8);
            switch (random)
            {                
                default:
                    sayString = "呃，谢谢！";
                    break;
                case 1:
                    sayString = "哦，好。";
                    break;
                case 2:
                    sayString = "还有吗?好……";
                    break;
                case 3:
                    sayString = "你真大方！";
                    break;
                case 4:
                    sayString = "你不是也无家可归了吗?";
                    break;
                case 5:
                    sayString = "你难道不需要这些钱吗?";
                    break;
                case 6:
                    sayString = "你真是个怪人，不过好吧。";
                    break;
            }
            Tramp.theTramp.changeReputation(1);
        }
        else
        {
            int random = UnityEngine.Random.Range(0, 8);
            switch (random)
            {                
                default:
                    sayString = "哦，真是奇怪。";
                    break;
                case 1:
                    sayString = "你到底是不是无家可归啊?";
                    break;
                case 2:
                    sayString = "还有?!";
                    break;
                case 3:
                    sayString = "你已经给我很多了……";
                    break;
                case 4:
                    sayString = "你为什么要给我?";
                    break;
                case 5:
                    sayString = "...";
                    break;
                case 6:
                    sayString = "...";
                    break;
            }
        }

        // A HATED Bill, Maggie or Joe always answers with the same reproach, replacing the line
        // picked above; any reputation already granted stays.
        switch (characterType)
        {
            case TRAMP_TYPES.BILL:
                if(StoryManager.instance.billRelationshipStatus == RelationshipStatus.HATED)
                {
                    sayString = "你觉得这样能弥补自己的过错?";
                }
                break;
            case TRAMP_TYPES.MAGGIE:
                if (StoryManager.instance.maggieRelationshipStatus == RelationshipStatus.HATED)
                {
                    sayString = "你觉得这样能弥补自己的过错?";
                }
                break;
            case TRAMP_TYPES.JOE:
                if (StoryManager.instance.joeRelationshipStatus == RelationshipStatus.HATED)
                {
                    sayString = "你觉得这样能弥补自己的过错?";
                }
                break;
        }

        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z - 12f);
        MessageBubbleManager.instance.SaySomething(sayString, position, false, false, false, gameObject);
        // As with the talk methods, the tramp returns to its pre-talk state after 1.8 seconds if
        // it is TALKING, which it is after the click popup.
        Invoke("ReturnToPreviousState", 1.8f);
    }

    /// <summary>
    /// A turf complaint. It stops the beg loop and says one of eight lines; rolls 0, 1 and 7 also
    /// pass bark as true to the bubble. It lowers the player's reputation by 1 and the standing of
    /// Bill, Maggie or Joe by 1, even when HATED. It then restarts the beg loop directly without
    /// touching currentState.
    /// </summary>
    public void Scold()
    {
        if (beggingCoroutine != null)
        {
            StopCoroutine(beggingCoroutine);
        }

        string sayString = "嘿，这是我的地盘。";
        bool bark = false;
        int random = UnityEngine.Random.Range(0, 8);
        switch (random)
        {            
            default:
                sayString = "嘿，这是我的地盘！";
                bark = true;
                break;
            case 1:
                sayString = "嘿，伙计，这里是我的，你别挤过来啊！";
                bark = true;
                break;
            case 2:
                sayString = "唷，我不打算把我的地盘分给你。滚蛋。";
                break;
            case 3:
                sayString = "你干嘛跑我的地盘上来啊?滚。";
                break;
            case 4:
                sayString = "去别地儿吧，老兄，你抢我饭碗了。";
                break;
            case 5:
                sayString = "住手，我也要吃的好么?";
                break;
            case 6:
                sayString = "哎，我可不要和你分享我的地盘。走开。";
                break;
            case 7:
                sayString = "喂，伙计，滚远点儿好么?!";
                bark = true;
                break;
        }

        Vector3 position;
        position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z - 12f);
        MessageBubbleManager.instance.SaySomething(sayString, position, bark, false, false, gameObject);
        
        Tramp.theTramp.changeReputation(-1);
        switch (characterType)
        {
            case TRAMP_TYPES.BILL:
                StoryManager.instance.billStanding--;
                break;
            case TRAMP_TYPES.MAGGIE:
                StoryManager.instance.maggieStanding--;
                break;
            case TRAMP_TYPES.JOE:
                StoryManager.instance.joeStanding--;
                break;
        }

        beggingCoroutine = StartCoroutine(DoBegTimer());
    }

    public bool IsTrampNear()
    {
        // A strict horizontal window: the player must be less than 7.7 units away on either side.
        // Example: 7.7 units gives false, and 7.69 gives true.
        if (transform.position.x - Tramp.theTramp.transform.position.x < 7.7f && transform.position.x - Tramp.theTramp.transform.position.x > -7.7f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a DeactivateWait poll that removes the tramp once it is out of sight.
    /// </summary>
    public void WaitToDisappear()
    {
        StopCoroutine(DeactivateWait());
        StartCoroutine(DeactivateWait());
    }

    /// <summary>
    /// Every half second it checks the tramp. Once it is neither seen nor near, HomelessManager
    /// deactivates it; otherwise a new poll is started, so this path never removes a tramp that is
    /// in view.
    /// </summary>
    IEnumerator DeactivateWait()
    {
        yield return new WaitForSeconds(0.5f);
        if (IsVisible() == false)
        {
            HomelessManager.instance.DeactivateTramp(this);
        }
        else
        {
            StartCoroutine(DeactivateWait());
        }
    }
}

/*
 * Speech bubble that sets text on a TextMesh above a character, animates it in with iTween, then
 * hides itself after a timed sequence. Static whiteBubble and blackBubble hold the latest ordinary
 * bubble of each colour, and a new bubble quickly removes the older one of the same colour.
 * saySomething increments the shared amountOfBubbles counter and adds the bubble to
 * MessageBubbleManager.currentBubbles; disabling or destroying reverses both and clears isShowing
 * once the count reaches zero. Choice bubbles skip the replacement and the timed hide, forward
 * clicks to ChoiceBubbles, and are removed through choiceWait instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageBubble : MonoBehaviour
{
    

    public TextMesh theText;
    public string whatToSay;
    /// <summary>
    /// Picks both the colour slot used for replacement and the text colour: black text on white
    /// bubbles, white text otherwise.
    /// </summary>
    public bool isWhite;
    public bool isChoiceBubble;
    public bool isYes;
    public static bool isShowing;
    public static int amountOfBubbles = 0;


    SpriteRenderer theRenderer;
    public static MessageBubble whiteBubble;
    public static MessageBubble blackBubble;
    GameObject currentFollowObject;

    bool firstEnableDone;

    // Use this for initialization
    void OnEnable()
    {
        if (!theRenderer)
        {
            theRenderer = GetComponent<SpriteRenderer>();
        }
    }

    void OnDestroy()
    {
        // The counter is capped at 2 before decrementing, so a count of 5 drops to 1 here rather
        // than 4.
        if (amountOfBubbles > 2)
        {
            amountOfBubbles = 2;
        }
        amountOfBubbles -= 1;
        if (amountOfBubbles <= 0)
        {
            isShowing = false;

        }

        if (MessageBubbleManager.instance && MessageBubbleManager.instance.currentBubbles.Contains(this))
        {
            MessageBubbleManager.instance.currentBubbles.Remove(this);
        }
    }

    void OnDisable()
    {
        if (amountOfBubbles > 2)
        {
            amountOfBubbles = 2;
        }
        amountOfBubbles -= 1;
        if (amountOfBubbles <= 0)
        {
            isShowing = false;
        }

        if (MessageBubbleManager.instance && MessageBubbleManager.instance.currentBubbles.Contains(this))
        {
            MessageBubbleManager.instance.currentBubbles.Remove(this);
        }

        // Clears running tweens and coroutines so a pooled bubble that is enabled again does not
        // resume an old scale, punch or fade.
        iTween.Stop(gameObject);
        StopAllCoroutines();
    }


    // Update is called once per frame
    void Update()
    {
        if (currentFollowObject != null)
        {
            // Only x tracks the followed object; the bubble keeps its own height and depth.
            transform.position = new Vector3(currentFollowObject.transform.position.x, transform.position.y, transform.position.z);
        }
    }

    public void saySomething(string someText, bool shout = false, bool isTramp = false, GameObject followObject = null)
    {
        bool isInMenu = false;

        // Outside scene index 3, a bubble inside a building is hidden at once unless one of the
        // listed menus is open or the tramp is in the train.
        if (UnityEngine.Application.loadedLevel != 3)
        {
            if (GameManager.theGameManager.IsInBuilding())
            {
                if (PayphoneMenu.isShowing)
                {
                    isInMenu = true;
                }
                else if (SyndicateManager.isShowing)
                {
                    isInMenu = true;
                }
                else if (ParkedCarMenu.isShowing)
                {
                    isInMenu = true;
                }
                else if (TrashFireMenu.isShowing)
                {
                    isInMenu = true;
                }
                else if (Tramp.theTramp.isInTrain)
                {
                    isInMenu = true;
                }
                else if (DayLabourManager.isShowing)
                {
                    isInMenu = true;
                }

                if (!isInMenu)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
        }

        iTween.Stop(gameObject);
        // This increment is matched by the decrement in OnDisable or OnDestroy.
        amountOfBubbles += 1;

        if (MessageBubbleManager.instance)
        {
            MessageBubbleManager.instance.currentBubbles.Add(this);
        }

        // The offset is applied to the current position, not an absolute one: with a max scale of
        // 1 the bubble moves 0.15 units lower than where it was.
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.85f + GameManager.speechBubbleMaxScale, transform.position.z);

        // A null followObject leaves any earlier follow target in place.
        if (followObject != null)
        {
            currentFollowObject = followObject;
        }

        if (!isChoiceBubble)
        {

            // An older bubble of the same colour is removed only if it is active, is a different
            // object and is still listed in the manager; this one then becomes the current bubble
            // for that colour.
            if (isWhite)
            {
                if (whiteBubble != null)
                {
                    if (whiteBubble.gameObject.activeSelf)
                    {
                        if (whiteBubble != this)
                        {
                            if (MessageBubbleManager.instance.currentBubbles.Contains(whiteBubble))
                            {
                                whiteBubble.StopAndRemove();
                            }
                        }
                    }
                }

                whiteBubble = this;
            }
            else
            {
                if (blackBubble)
                {
                    if (blackBubble.gameObject.activeSelf)
                    {
                        if (blackBubble != this)
                        {
                            if (MessageBubbleManager.instance.currentBubbles.Contains(blackBubble))
                            {
                                blackBubble.StopAndRemove();
                            }
                        }
                    }
                }

                blackBubble = this;
            }
        }
        
        if (!theRenderer)
        {
            theRenderer = GetComponent<SpriteRenderer>();
        }

   
        if (Tramp.theTramp)
        {
            // Slurring applies only to the tramp's own non-white bubbles while drunk. The
            // replacements run in order, each on the previous output and case-sensitive: "start"
            // becomes "shtart", then "shtawt".
            if (isTramp && !isWhite && Tramp.theTramp.isDrunk)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder(someText);

                builder.Replace("st", "sht");
                builder.Replace("sa", "sha");
                builder.Replace('r', 'w');
                builder.Replace("se", "she");
                builder.Replace("ce", "she");
                builder.Replace("ss", "sh");

                someText = builder.ToString();
            }
        }

        theText.text = someText;

        // Later thresholds override earlier ones, so the last one passed wins: 25 characters
        // passes >18 and >22 but not >28, giving 26; anything over 50 gets 13.
        theText.fontSize = 30;

        if (theText.text.Length > 18)
        {
            theText.fontSize = 28;
        }
        if (theText.text.Length > 22)
        {
            theText.fontSize = 26;
        }
        if (theText.text.Length > 28)
        {
            theText.fontSize = 24;
        }
        if (theText.text.Length > 30)
        {
            theText.fontSize = 20;
        }
        if (theText.text.Length > 36)
        {
            theText.fontSize = 18;
        }
        if (theText.text.Length > 40)
        {
            theText.fontSize = 16;
        }
        if (theText.text.Length > 46)
        {
            theText.fontSize = 14;
        }
        if (theText.text.Length > 50)
        {
            theText.fontSize = 13;
        }

        Vector3 maxScale = new Vector3(GameManager.speechBubbleMaxScale, GameManager.speechBubbleMaxScale, 1);

        // A normal bubble grows from zero to full size over 0.375 s; a shout appears at full size
        // with a scale punch. Both get a 0.24-unit vertical bounce over 1.9 s.
        if (!shout)
        {
            transform.localScale = Vector3.zero;
            iTween.ScaleTo(gameObject, maxScale, 0.375f);
        }
        else
        {
            transform.localScale = maxScale;
            iTween.PunchScale(gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.7f);
        }
        iTween.PunchPosition(gameObject, new Vector3(0, 0.24f, 0), 1.9f);
    

        // Restores full opacity on the renderer and text, since an earlier fade on this pooled
        // object may have left them transparent.
        Color theColor = theRenderer.color;
        theColor.a = 1;
        theRenderer.color = theColor;

        if (isWhite)
        {
            theText.color = Color.black;
        }
        else
        {
            theText.color = Color.white;
        }

        isShowing = true;

        // Choice bubbles stay up until choiceWait or something else removes them.
        if (!isChoiceBubble)
        {
            StartCoroutine("wait");
        }
    }

    void OnMouseDown()
    {
        // Unity only calls this when the object has a collider; the ChoiceBubbles instance is
        // looked up in the scene on each click.
        if (isChoiceBubble)
        {
            if (isYes)
            {
                ChoiceBubbles theChoiceBubbles = FindObjectOfType<ChoiceBubbles>();
                theChoiceBubbles.choiceYes();
            }
            else
            {
                ChoiceBubbles theChoiceBubbles = FindObjectOfType<ChoiceBubbles>();
                theChoiceBubbles.choiceNo();
            }
        }
    }


    /// <summary>
    /// Timeline: 0.8 s, then (outside scene 3) 0.55 s more, then 0.25 s plus 0.025 s per character,
    /// then 0.3 s of fade before deactivating. For 20 characters outside scene 3 that is 0.8 + 0.55
    /// + 0.75 + 0.3 = 2.4 s. Each SetActive(false) at a checkpoint stops this coroutine, so the
    /// later steps do not run.
    /// </summary>
    IEnumerator wait()
    {
        WaitForSeconds initialWait = new WaitForSeconds(0.8f);

        yield return initialWait;

        if (UnityEngine.Application.loadedLevel != 3)
        {
            if (GameManager.theGameManager.IsInBuilding())
            {
                if (!PayphoneMenu.isShowing && !SyndicateManager.isShowing && !ParkedCarMenu.isShowing && !TrashFireMenu.isShowing && !DayLabourManager.isShowing && !Tramp.theTramp.isInTrain)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        if (UnityEngine.Application.loadedLevel != 3)
        {
            WaitForSeconds initialWait2 = new WaitForSeconds(0.55f);

            yield return initialWait2;

            if (GameManager.theGameManager.IsInBuilding())
            {
                if (!PayphoneMenu.isShowing && !SyndicateManager.isShowing && !ParkedCarMenu.isShowing && !TrashFireMenu.isShowing && !DayLabourManager.isShowing && !Tramp.theTramp.isInTrain)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        float lengthOfText;

        lengthOfText = (theText.text.Length * 0.025f);

        WaitForSeconds lengthWait = new WaitForSeconds(0.25f + lengthOfText);

        yield return lengthWait;

        if (UnityEngine.Application.loadedLevel != 3)
        {
            if (GameManager.theGameManager.IsInBuilding())
            {
                if (!PayphoneMenu.isShowing && !SyndicateManager.isShowing && !ParkedCarMenu.isShowing && !TrashFireMenu.isShowing && !DayLabourManager.isShowing && !Tramp.theTramp.isInTrain)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // The fade starts only if no checkpoint above has already hidden the bubble.
        if (gameObject.activeSelf)
        {
            StartCoroutine("FadeOut");
        }

        WaitForSeconds theWait = new WaitForSeconds(0.3f);
        yield return theWait;

        iTween.Stop(gameObject);
        gameObject.SetActive(false);
    }

    IEnumerator FadeOut()
    {
        // Each frame lerps from the current colour toward transparent white, so the fade
        // compounds. wait deactivates the object after 0.3 s, when the factor is near 0.45, which
        // ends this loop.
        Color zeroColor = new Color(1, 1, 1, 0);
        float lerpingValue = 0;

        while (lerpingValue < 1)
        {
            theRenderer.color = Color.Lerp(theRenderer.color, zeroColor, lerpingValue);
            theText.color = Color.Lerp(theText.color, zeroColor, lerpingValue);
            lerpingValue += Time.deltaTime * 1.5f;
            yield return null;
        }
    }

    
    public void StopAndRemove()
    {
        // Cancels the running wait or fade sequence and replaces it with a short 0.2 s exit; an
        // inactive bubble is left as is.
        if (gameObject.activeSelf)
        {
            
            StopAllCoroutines();
            StartCoroutine("FastDestroy");
        }
    }

    IEnumerator FastDestroy()
    {
        iTween.Stop(gameObject);

        WaitForSeconds wait = new WaitForSeconds(0.2f);
        yield return wait;

        iTween.Stop(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the bubble and its text to clear over 0.35 s, then destroys the object after 0.7 s.
    /// Destruction runs the OnDestroy bookkeeping, though isShowing is cleared here regardless of
    /// how many bubbles remain.
    /// </summary>
    public IEnumerator choiceWait()
    {
        WaitForSeconds initialWait = new WaitForSeconds(0.1f);

        yield return initialWait;

        iTween.ColorTo(gameObject, Color.clear, 0.35f);
        iTween.ColorTo(theText.gameObject, Color.clear, 0.35f);

        WaitForSeconds lengthWait = new WaitForSeconds(0.7f);

        yield return lengthWait;

        isShowing = false;

        iTween.Stop(gameObject);
        Destroy(gameObject);
    }
}

/*
 * Runs the overnight jail panel: enabling the object rolls a story, applies the night's stat
 * changes to the tramp and fades the panel in. The resume button may remove an item, then starts
 * the exit sequence, which moves the tramp to the police building, advances to dawn and fades the
 * panel out until it deactivates itself. isTurnedIn must be set before the object is enabled,
 * since setEvent reads it for text and happiness and resumeButton clears it. isShowing is true and
 * the tramp cannot move while the panel is up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrisonEvent : MonoBehaviour
{
    enum eventType
    {
        EVENT_NOTHING = 0,
        EVENT_FIGHT,
        EVENT_DRUNK,
        EVENT_SEEDY_OFFER,
        EVENT_ASKED_TO_LEAVE,
        EVENT_CHARITY,
        EVENT_WATCHFUL_EYES
    }

    // Text
    public Text titleText;
    public Text bodyText;
    public Image rewardIconImage;
    public Sprite happySprite;
    public Sprite sadSprite;

    // Choice Game
    public bool choiceActive;
    public Button posButton;
    public Button conButton;
    public Button negButton;
    eventType currentEvent;

    // Misc
    CanvasGroup theGroup;
    bool hasExtraChoice;
    string[] extraStories;
    /// <summary>
    /// Holds at most three recent event indices; setEvent re-rolls any index already in it.
    /// </summary>
    List<int> previousEvents = new List<int>();
    AudioSource theAudio;
    bool requirementsMet = true;
    bool readyToLeave;
    /// <summary>
    /// Static so it can be set before this object is enabled; it changes the story and the
    /// happiness loss, and it skips the item loss.
    /// </summary>
    public static bool isTurnedIn;
    public static bool isShowing;

    void Start()
    {
        theGroup = GetComponent<CanvasGroup>();
        theAudio = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        // OnEnable runs before Start the first time the object is enabled, so the components are
        // fetched here too, or theGroup would still be null below.
        theGroup = GetComponent<CanvasGroup>();
        theAudio = GetComponent<AudioSource>();
       
        choiceActive = false;
        requirementsMet = true;
        // Runs before the fade starts, so the text is already set when fadeColour clears its
        // colour and fades it back in.
        setEvent();

        StartCoroutine(fadeColour(true));

        isShowing = true;
        theGroup.interactable = true;
        theGroup.blocksRaycasts = true;
        Tramp.theTramp.canMove = false;
    }

    void OnDisable()
    {
        isShowing = false;
        // Resets the group at once, so a panel disabled mid-fade is hidden and not clickable when
        // it is next enabled.
        theGroup.alpha = 0;
        theGroup.interactable = false;
        theGroup.blocksRaycasts = false;
        Tramp.theTramp.canMove = true;
    }


    void setEvent()
    {
        readyToLeave = false;
        titleText.text = "牢里蹲一夜";
        choiceActive = false;
        rewardIconImage.enabled = false;

        int theEvent = UnityEngine.Random.Range(0, 7);
        int theStory = UnityEngine.Random.Range(0, 10);
        bool hasNumber = true;

        // Re-rolls until the index is not in the recent list; each pass scans the whole list.
        // Example: with [1,4,6] a roll of 4 is re-rolled, while a roll of 2 ends the loop.
        while (hasNumber)
        {
            bool notneeded = false;
            for (int i = 0; i < previousEvents.Count; i++)
            {
                if (theEvent == previousEvents[i])
                    notneeded = true;
            }
            hasNumber = notneeded;

            if (hasNumber)
                theEvent = UnityEngine.Random.Range(0, 10);
        }
        
        // Drops the oldest entry before adding once three are stored, so [1,4,6] plus 2 becomes
        // [4,6,2].
        if (previousEvents.Count > 2)
            previousEvents.RemoveAt(0);
        previousEvents.Add(theEvent);

        currentEvent = eventType.EVENT_NOTHING;

        // theStory is 0 to 9, so this text shows on 3 rolls in 10 and the other text on the
        // remaining 7.
        if (theStory < 3)
        {
            bodyText.text = "怎么会变成这样?绝望真的可以改变一个人，变成一个连自己都不认识的人。\n\n你被抓进牢里去了，幸运的的是这次是你一个人。当大门紧闭，牢门紧锁的时候，就有了真正的结局；你偏执地觉得他们永远不会再放你出去了。\n\n第二天早晨，你被释放了，但是你感觉好像你忘记了什么。";
        }
        else
        {
            bodyText.text = "再也不要这样了。\n\n这不值得……只有在被剥夺了自由之后才会好好去珍惜，然后现实会好好地甩你一巴掌，就好像你已经错过了一个亿。这里也许会有免费的食物，但很难吃，这场经历让你感到天崩地裂。\n\n第二天早晨你离开了警局，人生境况变得更加惨烈。";
        }

        // A turned-in night replaces whichever story was picked above.
        if (isTurnedIn)
        {
            bodyText.text = "松了一口气。\n\n在牢里呆上一阵子好像并没有那么糟糕，特别是在想到自己原本会在冬夜里在门廊下瑟瑟发抖的样子。这里可以免费大吃大喝，还有地方睡，甚至连床都比收容所的好。\n\n不过话说回来……好像比这儿还差的地方也没有几家了。";
            
        }

        rewardIconImage.sprite = sadSprite;
        rewardIconImage.enabled = true;
        // The happiness change is rolled from a smaller range when turned in than when not.
        if (isTurnedIn)
        {
            Tramp.theTramp.changeHappiness(UnityEngine.Random.Range(-5, -10), false, 0);
        }
        else
        {
            Tramp.theTramp.changeHappiness(UnityEngine.Random.Range(-14, -19), false, 0);
        }
        // These fixed amounts are applied every night in jail, whatever story was shown.
        Tramp.theTramp.changeHunger(100);
        Tramp.theTramp.changeHygiene(100);
        Tramp.theTramp.changeCrime(-100);
    }

    public void resumeButton()
    {
        // The panel stays clickable while it fades out; a second click must not leave again.
        if (readyToLeave)
            return;
        readyToLeave = true;

        // Out of 100: 92 normally, or 62 with the concealment perk, so Range(0,100) must roll
        // below 62 for an item to be removed.
        int chanceToLosePermanent = 92;
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CONCEALMENT))
            chanceToLosePermanent -= 30;
        if (UnityEngine.Random.Range(0, 100) < chanceToLosePermanent && !isTurnedIn)
        {
            InventoryManager.instance.RemoveRandomPerm(1);
        }

        // Cleared here so the next jail night counts as a normal arrest unless the flag is set
        // again.
        isTurnedIn = false;
        MusicManager.theMusicManager.Click();
        Tramp.theTramp.canMove = true;
        // While a choice is still open the panel stays up; hide is started by name, so renaming it
        // would break this call.
        if (!choiceActive)
            StartCoroutine("hide");
        
    }

    public void yesButton()
    {
        theAudio.Play();
        choiceActive = false;

        // The first answer to a two-step choice only swaps the buttons for the continue button and
        // clears the flag; the story text is left as it is.
        if (hasExtraChoice)
        {
            posButton.gameObject.SetActive(choiceActive);
            negButton.gameObject.SetActive(choiceActive);
            conButton.gameObject.SetActive(!choiceActive);
            hasExtraChoice = false;
            return;
        }
        else
        {
            // Range(0,10) < 5 is true for 0 to 4, so extraStories[0] and [1] are each picked half
            // the time.
            if (UnityEngine.Random.Range(0, 10) < 5)
                StartCoroutine(fadeText(extraStories[0]));
            else
                StartCoroutine(fadeText(extraStories[1]));

            posButton.gameObject.SetActive(choiceActive);
            negButton.gameObject.SetActive(choiceActive);
            conButton.gameObject.SetActive(!choiceActive);
        }
    }

    public void noButton()
    {
        theAudio.Play();
        choiceActive = false;

        if (hasExtraChoice)
        {
            posButton.gameObject.SetActive(choiceActive);
            negButton.gameObject.SetActive(choiceActive);
            conButton.gameObject.SetActive(!choiceActive);
            hasExtraChoice = false;
            return;
        }
        else
        {
            // The no answer uses extraStories[2] and [3], again with even odds, so extraStories
            // needs at least four entries.
            if (UnityEngine.Random.Range(0, 10) < 5)
                StartCoroutine(fadeText(extraStories[2]));
            else
                StartCoroutine(fadeText(extraStories[3]));

            posButton.gameObject.SetActive(choiceActive);
            negButton.gameObject.SetActive(choiceActive);
            conButton.gameObject.SetActive(!choiceActive);
        }
    }

    IEnumerator hide()
    {
        // In winter the day counter is set to 10 and rechecked at once, before the dawn below.
        if (GameManager.theGameManager.isWinter)
        {
            GameManager.theGameManager.currentWinterDays = 10;
            GameManager.theGameManager.CheckWinter();
        }

        if(BusManager.instance)
        {
            // Only the x of the police building is used; the tramp keeps its own y and z.
            Vector3 busPos = BusManager.instance.GetTargetBuildingPosition(BusManager.destinations.POLICE);
            float newXPos = busPos.x;
            Tramp.theTramp.transform.position = new Vector3(newXPos, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
        }

        if(PoliceMenu.instance)
        {
            PoliceMenu.instance.SetCanUse();
        }

        TimeManager.theTimeManager.DoDawn();
        // Waits a short moment after dawn before the tramp may move and the fade-out starts.
        yield return new WaitForSeconds(0.1f);
        
        Tramp.theTramp.canMove = true;
        GameManager.theGameManager.hasStolenToday = false;
        // The fade-out ends by deactivating this object, which runs OnDisable.
        StartCoroutine(fadeColour(false));
    }

    public IEnumerator fadeColour(bool fadeIn)
    {
        float end = 1;

        if (!fadeIn)
            end = 0;

        float currentTime = 0.0f;
        float delay = 0.0f;

        // On fade-in the text, icon and all buttons are hidden first, so only the group alpha
        // changes during the first loop.
        if (end == 1)
        {
            bodyText.color = Color.clear;
            titleText.color = Color.clear;
            posButton.gameObject.SetActive(false);
            negButton.gameObject.SetActive(false);
            conButton.gameObject.SetActive(false);
            rewardIconImage.color = Color.clear;
        }        

        while (currentTime < 1)
        {
            // Lerps from the current alpha rather than a fixed start, so each frame closes part of
            // the remaining gap. t grows by half of deltaTime, so it passes 0.9 after about 1.8
            // seconds, and the branch below snaps the alpha to its end value.
            float alpha = Mathf.Lerp(theGroup.alpha, end, currentTime);

            theGroup.alpha = alpha;
            if (currentTime > 0.9f) 
            {
                if (end == 1)
                {
                    theGroup.alpha = 1;
                    theGroup.interactable = true;
                    theGroup.blocksRaycasts = true;
                }
                else
                {
                    theGroup.interactable = false;
                    theGroup.blocksRaycasts = false;
                    theGroup.alpha = 0;
                }
                break; 
            }
            yield return null;
            currentTime = currentTime + Time.deltaTime * 0.5f;
        }

        if (end == 1)
        {
            // The title fades in first, over about 1.5 seconds, then the body and icon fade in
            // together over another 1.5 seconds.
            while (delay < 1)
            {
                Color newCol = Color.Lerp(titleText.color, Color.white, delay);
                titleText.color = newCol;

                yield return null;
                delay = delay + Time.deltaTime / 1.5f;
            }

            delay = 0.0f;
            while (delay < 1)
            {
                Color newCol = Color.Lerp(bodyText.color, Color.white, delay);
                bodyText.color = newCol;
                rewardIconImage.color = newCol;

                yield return null;
                delay = delay + Time.deltaTime / 1.5f;
            }
        }

        // The continue button is shown at the end of both fades; on a fade-in this is the button
        // that calls resumeButton.
        conButton.gameObject.SetActive(true);

        // Deactivating the object here triggers OnDisable.
        if (end == 0)
        {
            gameObject.SetActive(false);
            Tramp.theTramp.canMove = true;
        }
    }

    public IEnumerator fadeText(string newText)
    {
        float currentTime = 0.0f;

        while (currentTime < 1)
        {
            // The body and icon fade to clear over about one second before the text is swapped, so
            // the new text never appears at full colour.
            Color newCol = Color.Lerp(bodyText.color, Color.clear, currentTime);
            bodyText.color = newCol;
            rewardIconImage.color = newCol;

            yield return null;
            currentTime = currentTime + Time.deltaTime * 1;
        }

        bodyText.text = newText;

        float delay = 0.0f;
        // Only the body fades back in; the icon stays clear after a choice.
        while (delay < 1)
        {
            Color newCol = Color.Lerp(bodyText.color, Color.white, delay);
            bodyText.color = newCol;

            yield return null;
            delay = delay + Time.deltaTime;
        }
    }
}

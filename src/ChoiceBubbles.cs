/*
 * Runs one begging exchange between the tramp and a passer-by, then removes itself. Start spawns a
 * question bubble, a reply bubble and two selectable choice bubbles, and createChoice rolls the
 * kind of exchange and fills every dialogue string. choiceWait, given the Person, turns them
 * toward the tramp, places the bubbles, then shows the question and then both answers. It abandons
 * the talk if a choice bubble has been destroyed in the meantime. choiceYes or choiceNo records
 * the pick and starts finalChoiceWait, which shows the reply, pays cash or an item from the same
 * roll r used for the text, restores the Person and tramp, and destroys this object; End is the
 * teardown for an exchange that stops early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChoiceBubbles : MonoBehaviour
{
    private GameObject theTramp;
    /// <summary>
    /// Kind of exchange chosen by createChoice. In finalChoiceWait, WHY pays only cash, while FOOD
    /// and SPECIAL give an item on Yes and usually cash on No.
    /// </summary>
    public enum choiceTypes
    {
        CHOICE_WHY,
        CHOICE_FOOD,
        CHOICE_SPECIAL
    }

    /// <summary>
    /// Set by choiceWait to the Person's GameObject. finalChoiceWait reads its Person and
    /// AudioSource with no null check, so a choice relies on choiceWait having reached its
    /// positioning step first.
    /// </summary>
    public GameObject personTarget;
    /// <summary>
    /// Prefab for the two selectable choice bubbles; thePersonMessageBubble is the prefab for the
    /// Person's question and reply bubbles.
    /// </summary>
    public GameObject theMessageBubble;
    public GameObject thePersonMessageBubble;
    MessageBubble MessageBubbleNo;
    MessageBubble MessageBubbleYes;
    MessageBubble questionBubble;
    MessageBubble responseBubble;
    choiceTypes theChoiceType;
    /// <summary>
    /// Dialogue filled by createChoice: personText is the question, yesText and noText label the
    /// two choice bubbles, and responseYesText and responseNoText are the replies handed to
    /// finalChoiceWait.
    /// </summary>
    string personText;
    string yesText;
    string noText;
    string responseYesText;
    string responseNoText;
    /// <summary>
    /// Range is 0–9, because Random.Range's int upper bound is exclusive. It is rolled once and
    /// kept as a field so the payout can follow the same band that picked the dialogue.
    /// </summary>
    int r;
    /// <summary>
    /// Written by choiceYes or choiceNo before finalChoiceWait reads it after its first wait.
    /// </summary>
    bool chooseYes;
    // Start is called before the first frame update
    void Start()
    {
        // All four bubbles start at the origin; choiceWait moves them beside the Person and the
        // tramp.
        GameObject newQuestionBubble = Instantiate(thePersonMessageBubble, Vector3.zero, Quaternion.identity);
        questionBubble = newQuestionBubble.GetComponent<MessageBubble>();

        GameObject newResponseBubble = Instantiate(thePersonMessageBubble, Vector3.zero, Quaternion.identity);
        responseBubble = newResponseBubble.GetComponent<MessageBubble>();

        GameObject newMessageBubbleNo = Instantiate(theMessageBubble, Vector3.zero, Quaternion.identity);
        MessageBubbleNo = newMessageBubbleNo.GetComponent<MessageBubble>();

        GameObject newMessageBubbleYes = Instantiate(theMessageBubble, Vector3.zero, Quaternion.identity);
        MessageBubbleYes = newMessageBubbleYes.GetComponent<MessageBubble>();

        // Only the two choice bubbles get isChoiceBubble and an enabled BoxCollider. isYes is the
        // one flag that tells the Yes bubble from the No bubble.
        MessageBubbleNo.isChoiceBubble = true;
        MessageBubbleYes.isChoiceBubble = true;
        MessageBubbleNo.GetComponent<BoxCollider>().enabled = true;
        MessageBubbleYes.GetComponent<BoxCollider>().enabled = true;
        MessageBubbleYes.isYes = true;

        // Fills the type and every text field that choiceWait and the choice handlers later read.
        createChoice();
    }
    /// <summary>
    /// Coroutine that stages the talk after waits of 0.1 s, 0.6 s and 2.05 s. At each resume it
    /// first rechecks that both choice bubbles exist. A destroyed bubble (End destroys them)
    /// compares equal to null through Unity's overloaded ==. In that case the Person goes back to
    /// walking, any flip made for the talk is undone and the tramp may move again, instead of the
    /// coroutine touching a dead object.
    /// </summary>
    public IEnumerator choiceWait(Person thePerson)
    {
        yield return new WaitForSeconds(0.1f);
        if (MessageBubbleNo == null || MessageBubbleYes == null)
        {
            Person.someoneIsTalking = false;
            Person.talkInitiated = false;
            thePerson.currentState = Person.PersonStates.STATE_WALKING;
            if (thePerson.didFlip)
            {
                thePerson.flip();
                thePerson.didFlip = false;
            }
            MessageBubble.isShowing = false;
            Tramp.theTramp.lookTarget = null;
            Tramp.theTramp.canMove = true;
        }
        else
        {
            thePerson.currentState = Person.PersonStates.STATE_TALKING;
            // Turns the Person to face the tramp: a Person to the tramp's right must face left,
            // and one to its left must face right. didFlip records the turn so the cleanup paths
            // flip back exactly once.
            if (thePerson.transform.position.x > Tramp.theTramp.transform.position.x && thePerson.facingRight)
            {
                thePerson.flip();
                thePerson.didFlip = true;
            }
            else if (thePerson.transform.position.x < Tramp.theTramp.transform.position.x && !thePerson.facingRight)
            {
                thePerson.flip();
                thePerson.didFlip = true;
            }
            personTarget = thePerson.gameObject;
            // The question and reply share one spot: 0.2 left of the Person, 1.75 above it and 2
            // lower on z.
            Vector3 thatpos = new Vector3(personTarget.transform.position.x - 0.2f, personTarget.transform.position.y + 1.75f, personTarget.transform.position.z - 2.0f);
            questionBubble.transform.position = thatpos; ;
            responseBubble.transform.position = thatpos;
            // The choice slots sit the same distance either side of the tramp and move further out
            // as the bubble scale grows. With speechBubbleMaxScale 1 the offset is 1.5 + 1 × 3.5 =
            // 5 units, left for yesPos and right for noPos.
            Vector3 yesPos = new Vector3(Tramp.theTramp.transform.position.x - (1.5f + (GameManager.speechBubbleMaxScale * 3.5f)), Tramp.theTramp.transform.position.y + 1.75f, Tramp.theTramp.transform.position.z - 2.0f);
            Vector3 noPos = new Vector3(Tramp.theTramp.transform.position.x + (1.5f + (GameManager.speechBubbleMaxScale * 3.5f)), Tramp.theTramp.transform.position.y + 1.75f, Tramp.theTramp.transform.position.z - 2.0f);
            // Random.Range(0,10) gives 0–9, so results 0–4 (half the time) put Yes on the right
            // and No on the left; the Yes answer does not keep a fixed side.
            if (Random.Range(0,10) < 5)
            {
                MessageBubbleNo.transform.position = yesPos;
                MessageBubbleYes.transform.position = noPos;
            }
            else
            {
                MessageBubbleNo.transform.position = noPos;
                MessageBubbleYes.transform.position = yesPos;
            }
            // The same speechBubbleMaxScale drives the offset above, so the spacing keeps pace
            // with the size; z scale stays 1.
            MessageBubbleNo.transform.localScale = new Vector3(GameManager.speechBubbleMaxScale, GameManager.speechBubbleMaxScale, 1);
            MessageBubbleYes.transform.localScale = new Vector3(GameManager.speechBubbleMaxScale, GameManager.speechBubbleMaxScale, 1);
            // Pause before the question appears. The bubbles can be destroyed during this wait,
            // hence the recheck that follows.
            yield return new WaitForSeconds(0.6f);
            if (MessageBubbleNo == null || MessageBubbleYes == null)
            {
                Person.someoneIsTalking = false;
                Person.talkInitiated = false;
                thePerson.currentState = Person.PersonStates.STATE_WALKING;
                if (thePerson.didFlip)
                {
                    thePerson.flip();
                    thePerson.didFlip = false;
                }
                Tramp.theTramp.canMove = true;
                Tramp.theTramp.lookTarget = null;
            }
            else
            {
                questionBubble.saySomething(personText, false, false);
                // The answers appear only after the question has been up for 2.05 s.
                yield return new WaitForSeconds(2.05f);
                if (MessageBubbleNo == null || MessageBubbleYes == null)
                {
                    Person.someoneIsTalking = false;
                    Person.talkInitiated = false;
                    thePerson.currentState = Person.PersonStates.STATE_WALKING;
                    if (thePerson.didFlip)
                    {
                        thePerson.flip();
                        thePerson.didFlip = false;
                    }
                    Tramp.theTramp.lookTarget = null;
                    Tramp.theTramp.canMove = true;
                }
                else
                {
                    // The prompt appears at the same moment as the two answers.
                    GameManager.theGameManager.WarningTextSaySomething("选择回应");
                    MessageBubbleNo.saySomething(noText, false, false);
                    MessageBubbleYes.saySomething(yesText, false, false);
                }
            }
        }
    }
    /// <summary>
    /// Rolls three 0–9 values plus r. i1 picks the type (0–7 WHY, 8–9 FOOD), i2 picks the Yes label
    /// and i3 picks the No label. Two overrides follow in order: a TABLOID_SLUR level above 2
    /// forces WHY, and then i1 of 0–1 with the CHARM perk forces SPECIAL. CHARM therefore wins over
    /// the event and gives SPECIAL a 2 in 10 chance. Example: i1 = 1 with CHARM gives SPECIAL even
    /// at event level 3.
    /// </summary>
    private void createChoice()
    {
        int i1 = Random.Range(0, 10);
        int i2 = Random.Range(0, 10);
        int i3 = Random.Range(0, 10);
        r = Random.Range(0, 10);
        if (i1 < 8)
        {
            theChoiceType = choiceTypes.CHOICE_WHY;
        }
        else
        {
            theChoiceType = choiceTypes.CHOICE_FOOD;
        }
        if (GovEvent.instance.GetEventLevel(GovEvent.TYPE.TABLOID_SLUR) > 2)
        {
            theChoiceType = choiceTypes.CHOICE_WHY;
        }
        if (i1 < 2 && GameManager.theGameManager.HasPerk(GameManager.thePerks.CHARM))
        {
            theChoiceType = choiceTypes.CHOICE_SPECIAL;
        }
        switch (theChoiceType)
        {
            case choiceTypes.CHOICE_WHY:
                personText = "你要拿它来干什么?";
                responseYesText = "好，给你。";
                responseNoText = "我不相信你。";
                // i2 bands: 0–1 give the first label, each of 2 to 7 gives its own label, and 8–9
                // give the last.
                if (i2 < 2)
                {
                    yesText = "我好饿。";
                }
                else if (i2 < 3)
                {
                    yesText = "我好久没吃东西了。";
                }
                else if (i2 < 4)
                {
                    yesText = "我要打个电话。";
                }
                else if (i2 < 5)
                {
                    yesText = "我想要点钱回家。";
                }
                else if (i2 < 6)
                {
                    yesText = "我想要点钱找个地方过夜。";
                }
                else if (i2 < 7)
                {
                    yesText = "求求你！我真的真的很需要！";
                }
                else if (i2 < 8)
                {
                    yesText = "这能让我撑过这一天……";
                }
                else
                {
                    yesText = "求你了好吗?";
                }
                if (i3 < 2)
                {
                    noText = "我需要件新衣服。";
                }
                else if (i3 < 4)
                {
                    noText = "求你了，把这个给我吧。抱歉……";
                }
                else if (i3 < 5)
                {
                    noText = "这是给我孩子的。";
                }
                else if (i3 < 7)
                {
                    noText = "我真的很想吃东西。";
                }
                else if (i3 < 9 && GameManager.theGameManager.hasDog==1)
                {
                    noText = "我要把它带给我的狗狗。";
                }
                else
                {
                    noText = "我要把它给我的家人带回去。";
                }
                // r of 0–2 or 3–5 replaces the question and both replies; r of 6–9 keeps the
                // defaults set above. finalChoiceWait pays on either choice only in the 3–5 band.
                if (r < 3)
                {
                    personText = "我觉得你还行，为什么?";
                    responseYesText = "哦，抱歉。这个给你。";
                    responseNoText = "抱歉，我不能给你。";
                }
                else if (r < 6)
                {
                    personText = "呃，要不?你真的需要这个吗?";
                    responseYesText = "啊，好吧，可以。给你。";
                    responseNoText = "哦，我这儿有一点……给你。";
                }
                // Separate 0–6 roll that overrides only the question for results 0–5; a 6 keeps
                // what the r bands set. The replies still follow r.
                switch (Random.Range(0,7))
                {
                    case 0:
                        personText = "我为什么要给你?";
                        break;
                    case 1:
                        personText = "我为什么要这么做?";
                        break;
                    case 2:
                        personText = "你这种人要它有什么用?";
                        break;
                    case 3:
                        personText = "我不知道……为啥?";
                        break;
                    case 4:
                        personText = "我觉得你还行，为什么?";
                        break;
                    case 5:
                        personText = "呃，要不?你真的需要这个吗?";
                        break;
                }
                break;
            case choiceTypes.CHOICE_FOOD: 
                
                personText = "我这儿有块三明治，你要吗?";
                // Here i2 and i3 each split 0–9 into five two-value bands.
                if (i2 < 2)
                {
                    yesText = "哇，谢谢你！";
                }
                else if (i2 < 4)
                {
                    yesText = "嗯，谢谢你！";
                }
                else if (i2 < 6)
                {
                    yesText = "你真是帮了大忙了，谢谢。";
                }
                else if (i2 < 8)
                {
                    yesText = "真的吗?谢谢！";
                }
                else
                {
                    yesText = "哦，哇，谢谢你！";
                }
                if (i3 < 2)
                {
                    noText = "嗯，要是能给点零钱就更好了。";
                }
                else if (i3 < 4)
                {
                    noText = "给钱可以吗?";
                }
                else if (i3 < 6)
                {
                    noText = "不行，我真的需要钱。";
                }
                else if (i3 < 8)
                {
                    noText = "我真的需要些钱……";
                }
                else
                {
                    noText = "可以给点钱吗?";
                }
                // These defaults belong to the r 8–9 band; the bands below overwrite them.
                responseYesText = "别客气，伙计。";
                responseNoText = "你这个穷样是装的吧?不行。";
                // r picks both the offer and what finalChoiceWait gives: r < 4 here shows fruit,
                // and rewards use the same r < 4 band for fruit.
                if (r < 4)
                {
                    personText = "我这儿有些水果，你要吗?";
                    responseYesText = "祝你一天愉快！";
                    responseNoText = "哦……呃，好吧。";
                }
                else if (r < 8)
                {
                    personText = "我这儿有些薯片……给你吃吧。";
                    responseYesText = "没关系。";
                    responseNoText = "你想要钱?好，给你。";
                }
                break;
            case choiceTypes.CHOICE_SPECIAL:
                personText = "我这儿有个汉堡，你要吗?";
                // Uses the same label bands and default replies as FOOD.
                if (i2 < 2)
                {
                    yesText = "哇，谢谢你！";
                }
                else if (i2 < 4)
                {
                    yesText = "嗯，谢谢你！";
                }
                else if (i2 < 6)
                {
                    yesText = "你真是帮了大忙了，谢谢。";
                }
                else if (i2 < 8)
                {
                    yesText = "真的吗?谢谢！";
                }
                else
                {
                    yesText = "哦，哇，谢谢你！";
                }
                if (i3 < 2)
                {
                    noText = "嗯，要是能给点零钱就更好了。";
                }
                else if (i3 < 4)
                {
                    noText = "给钱可以吗?";
                }
                else if (i3 < 6)
                {
                    noText = "不行，我真的需要钱。";
                }
                else if (i3 < 8)
                {
                    noText = "我真的需要些钱……";
                }
                else
                {
                    noText = "可以给点钱吗?";
                }
                responseYesText = "别客气，伙计。";
                responseNoText = "你这个穷样是装的吧?不行。";
                // As in the FOOD case, the text bands here (r < 4, r < 8) match the reward
                // bands (r < 4, r < 8) in finalChoiceWait.
                if (r < 4)
                {
                    personText = "我这儿有些湿巾，你要吗?";
                    responseYesText = "祝你一天愉快！";
                    responseNoText = "哦……呃，好吧。";
                }
                else if (r < 8)
                {
                    personText = "哦……我的酒可以给你喝，你要吗……?";
                    responseYesText = "没关系。";
                    responseNoText = "你想要钱?好，给你。";
                }
                break;
        }
    }
    /// <summary>
    /// Handler for picking Yes. Each choice bubble runs its own choiceWait on its own
    /// MonoBehaviour, so that coroutine lives and dies with the bubble rather than with this
    /// object. finalChoiceWait then gets the Yes reply.
    /// </summary>
    public void choiceYes()
    {
        chooseYes = true;
        MessageBubbleYes.StartCoroutine(MessageBubbleYes.choiceWait());
        MessageBubbleNo.StartCoroutine(MessageBubbleNo.choiceWait());
        StartCoroutine(finalChoiceWait(responseYesText));
    }
    /// <summary>
    /// Mirror of choiceYes. chooseYes is cleared so the payout takes the No branches.
    /// </summary>
    public void choiceNo()
    {
        chooseYes = false;
        MessageBubbleNo.StartCoroutine(MessageBubbleNo.choiceWait());
        MessageBubbleYes.StartCoroutine(MessageBubbleYes.choiceWait());
        StartCoroutine(finalChoiceWait(responseNoText));
    }
    /// <summary>
    /// Waits 1.1 s, works out the cash share, shows the reply, waits 1.6 s more, then pays out,
    /// releases the Person and tramp, and destroys this object. percHold is 0.3–0.6, or 0.45–0.75
    /// with BEGUILER. Example: money 10 and percHold 0.4 give 4, shown as "+ £4.00" by the F2
    /// format.
    /// </summary>
    IEnumerator finalChoiceWait(string theText)
    {
        yield return new WaitForSeconds(1.1f);
        float percHold = Random.Range(0.3f, 0.6f);
        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.BEGUILER))
        {
            percHold = percHold + 0.15f;
        }
        float toReceive = personTarget.GetComponent<Person>().money * percHold;
        // With the DEPRIVED perk, an accepted FOOD offer has an even chance (Random.value below
        // 0.5) of paying toReceive at once and swapping the reply text. The item from the switch
        // below is still given, so this path yields both cash and item.
        if (theChoiceType == choiceTypes.CHOICE_FOOD && chooseYes && GameManager.theGameManager.HasPerk(GameManager.thePerks.DEPRIVED) && Random.value < 0.5f)
        {
            FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
            Tramp.theTramp.giveCash(toReceive);
            theText = "呃，你也可以用这个……";
        }
        responseBubble.saySomething(theText, false, false);
        yield return new WaitForSeconds(1.6f);
        // The outcome depends on the choice type, on r (the same roll that picked the dialogue in
        // createChoice), and on which bubble was picked. The rewards have to line up with those
        // lines: for food and special choices, r < 4 and r < 8 are the second and third offers,
        // and the rest is the first offer.
        switch (theChoiceType)
        {
            // r of 0–2 or 6–9 pays only if Yes was picked; r of 3–5 pays on either pick.
            case choiceTypes.CHOICE_WHY:
                if (r < 3)
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                else if (r < 6)
                {
                    personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                    personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                    Tramp.theTramp.changeHappiness(1, false, 0);
                    FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                    Tramp.theTramp.giveCash(toReceive);
                }
                else
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                break;
            case choiceTypes.CHOICE_FOOD:
                // Yes gives the offered item and No gives the cash share, except in the r 8–9
                // sandwich band, where No gives nothing.
                if (r < 4)
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRUIT, 1);
                    }
                    else
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                else if (r < 8)
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CRISPS, 1);
                    }
                    else
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                else
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 1);
                    }
                }
                break;
            case choiceTypes.CHOICE_SPECIAL:
                // Same pattern as FOOD, with wet wipes, a drink and a burger; declining in the r
                // 8–9 burger band gives nothing.
                if (r < 4)
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.WET_WIPES, 1);
                    }
                    else
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                else if (r < 8)
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        // Local 0–9 roll, separate from createChoice's i1: 0–3 give COFFEE (4 in
                        // 10), 4–6 give HOT_CHOC and 7–9 give BEER (3 in 10 each).
                        int i1 = Random.Range(0, 10);
                        if (i1 < 4)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.COFFEE, 1);
                        }
                        else if (i1 < 7)
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOT_CHOC, 1);
                        }
                        else
                        {
                            InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BEER, 1);
                        }
                        
                    }
                    else
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        FloatingTextManager.instance.CreateFloatingText("+ £" + toReceive.ToString("F2"), Tramp.theTramp.transform.position, 0);
                        Tramp.theTramp.giveCash(toReceive);
                    }
                }
                else
                {
                    if (chooseYes)
                    {
                        personTarget.GetComponent<AudioSource>().pitch = 0.6f;
                        personTarget.GetComponent<AudioSource>().PlayOneShot(personTarget.GetComponent<Person>().cashSound, 0.2f);
                        Tramp.theTramp.changeHappiness(1, false, 0);
                        InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BURGER, 1);
                    }
                }
                break;
        }
        // Same release steps as choiceWait's abort path: static talk flags cleared, the Person
        // back to walking with any flip undone, and the tramp free to look and move. Destroying
        // the object then ends this coroutine with it.
        Person.someoneIsTalking = false;
        Person thePerson = personTarget.GetComponent<Person>();
        Person.talkInitiated = false;
        thePerson.currentState = Person.PersonStates.STATE_WALKING;
        if (thePerson.didFlip)
        {
            thePerson.flip();
            thePerson.didFlip = false;
        }
        Tramp.theTramp.lookTarget = null;
        Tramp.theTramp.canMove = true;
        Destroy(gameObject);
    }
    /// <summary>
    /// Teardown for an exchange that stops before finalChoiceWait finishes. personTarget is null if
    /// choiceWait never got past its first check, so the Person is restored only when it is set.
    /// Each bubble is tested with Unity's bool conversion, which is false for both null and
    /// destroyed objects, so End works after some bubbles are already gone.
    /// </summary>
    public void End()
    {
        Person.someoneIsTalking = false;
        Person.talkInitiated = false;
        if (personTarget != null)
        {
            Person thePerson = personTarget.GetComponent<Person>();
            thePerson.currentState = Person.PersonStates.STATE_WALKING;
            if (thePerson.didFlip)
            {
                thePerson.flip();
                thePerson.didFlip = false;
            }
        }
        Tramp.theTramp.lookTarget = null;
        Tramp.theTramp.canMove = true;
        if (MessageBubbleNo)
        {
            Destroy(MessageBubbleNo.gameObject);
        }
        if (MessageBubbleYes)
        {
            Destroy(MessageBubbleYes.gameObject);
        }
        if (questionBubble)
        {
            Destroy(questionBubble.gameObject);
        }
        if (responseBubble)
        {
            Destroy(responseBubble.gameObject);
        }
        Destroy(this.gameObject);
    }
}

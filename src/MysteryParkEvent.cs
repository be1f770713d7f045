/*
 * Rolls one random park outcome, applies its effect to the inventory, cash or happiness, then
 * builds the message and opens the park-mystery popup. CreateEvent sets currentEventType and, for
 * a discovery, currentItem before calling GetEventText, which reads both fields, so the effects
 * must run first. The finished text is kept in the public currentEventText field, and the popup
 * call itself gets an empty string. The static instance is set in Start, so it is null for any
 * caller that runs before then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class MysteryParkEvent : MonoBehaviour
{
    //use static instance rather than use assignInspector
    static public MysteryParkEvent instance;

    public MysteryEventTypes currentEventType;
    public string currentEventText;
    ITEM_TYPES currentItem;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Rolls 0 to 99 and maps it to six bands: under 20 mugging, 20 to 34 abuse, 35 to 59
    /// discovery, 60 to 69 kindness, 70 to 84 happy event, and 85 and up nothing. CITY_PHOBE shifts
    /// the roll to 15 to 114. That leaves mugging with 15 to 19 (5%) and widens nothing to 85 to
    /// 114 (30%). The middle bands keep their widths.
    /// </summary>
    public void CreateEvent()
    {
        int random = UnityEngine.Random.Range(0, 100);

        if (GameManager.theGameManager.HasPerk(GameManager.thePerks.CITY_PHOBE))
        {
            random += 15;
        }

        if (random < 20)
        {
            currentEventType = MysteryEventTypes.MUGGING;
        }
        else if (random < 35)
        {
            currentEventType = MysteryEventTypes.ABUSE;
        }
        else if (random < 60)
        {
            currentEventType = MysteryEventTypes.DISCOVERY;
        }
        else if (random < 70)
        {
            currentEventType = MysteryEventTypes.KINDNESS;
        }
        else if (random < 85)
        {
            currentEventType = MysteryEventTypes.HAPPY_EVENT;
        }
        else
        {
            currentEventType = MysteryEventTypes.NOTHING;
        }

        // The happy sprite is the default, so HAPPY_EVENT and NOTHING both show it, since no
        // branch below replaces it for them.
        Sprite theEventSprite = Popup.thePopup.theHappySprite;

        if (currentEventType == MysteryEventTypes.DISCOVERY)
        {
            currentItem = GetDisoveryItem();
            int itemCount = 1;

            //scrap is 4 - 11
            if (currentItem == ITEM_TYPES.TRASH)
            {
                // The integer Range has an exclusive top, so the roll is 4 to 11. The count then
                // drops by one until the inventory accepts it. For example, a roll of 9 with room
                // for only 6 adds 6.
                itemCount = UnityEngine.Random.Range(4, 12);
                while (!InventoryManager.instance.CanAddScrap(itemCount))
                {
                    itemCount--;
                }
            }

            InventoryManager.instance.AddItemToInventory(currentItem, itemCount);
            theEventSprite = InventoryManager.instance.GetSpriteForItem(currentItem);
        }

        if (currentEventType == MysteryEventTypes.KINDNESS)
        {
            // The float Range includes both ends, so the gift is between 0.7 and 1.9.
            Tramp.theTramp.giveCash(UnityEngine.Random.Range(0.7f, 1.9f));
            theEventSprite = Popup.thePopup.cashUpSprite;
        }

        if (currentEventType == MysteryEventTypes.ABUSE)
        {
            // The integer Range gives 1 or 2, negated, so happiness falls by 1 or 2.
            Tramp.theTramp.changeHappiness(-UnityEngine.Random.Range(1, 3), false, 0f);
            theEventSprite = Popup.thePopup.theSadSprite;
        }
        if (currentEventType == MysteryEventTypes.HAPPY_EVENT)
        {
            // Gives 2 or 3, since the upper bound 4 is exclusive.
            Tramp.theTramp.changeHappiness(UnityEngine.Random.Range(2, 4));
        }

        if (currentEventType == MysteryEventTypes.MUGGING)
        {
            theEventSprite = Popup.thePopup.cashDownSprite;
            // Takes a quarter of the current cash, so 8.00 becomes 6.00.
            Tramp.theTramp.giveCash(-(Tramp.cashAmount * 0.25f));
        }

        ParkMapManager.instance.SetupMysteryPosition();
        // The text is built only after the effects above, because the discovery text names the
        // item that was already added.
        currentEventText = GetEventText();

        Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.PARK_MYSTERY, string.Empty, theEventSprite);
    }

    string GetEventText()
    {
        string returnText = string.Empty;

        switch (currentEventType)
        {
            case MysteryEventTypes.MUGGING:

                returnText = "你在路上走着，突然感觉后脑勺被打了一下，失去了意识。\n醒来的时候，发现丢了东西……";
                break;

            case MysteryEventTypes.DISCOVERY:

                string itemToFind = InventoryManager.instance.GetItemName(currentItem);

                // Gives 0 to 3. A 0 falls to the default branch, so each of the four openings has
                // the same chance.
                switch (UnityEngine.Random.Range(0, 4))
                {
                    default:
                        returnText = "草地上的那个是啥?";
                        break;
                    case 1:
                        returnText = "那边地上好像有个东西……";
                        break;
                    case 2:
                        returnText = "你看到附近垃圾桶上有个东西……";
                        break;
                    case 3:
                        returnText = "路上的那个是啥东西?";
                        break;
                }

                if (itemToFind.EndsWith("s") || itemToFind.Contains("废品"))
                           {
                    returnText = returnText + "是" + InventoryManager.instance.GetItemName(currentItem) + "!";
                }
                else
                {
                    returnText = returnText + "是" + InventoryManager.instance.GetItemName(currentItem) + "!";
                }

                break;
            case MysteryEventTypes.KINDNESS:

                int eventType = UnityEngine.Random.Range(0, 10);

                returnText = "你在一条脏兮兮的小路上遇到了个人，他认出了你。他给了你一些钱！";


                break;
            case MysteryEventTypes.HAPPY_EVENT:
                // Gives 0 to 2, so the calm-breeze text has a one-in-three chance.
                int randomEventType = UnityEngine.Random.Range(0, 3);

                // 明确指定：随机值为0时显示特殊文本
                if (randomEventType == 0)
                {
                    returnText = "林间吹来的微风，还有脚下柔软的草地……都会给你带来平静的感觉。";
                }
                else
                {
                    // 随机值为1或2时，先判断是否有狗
                    if (GameManager.theGameManager.hasDog == 1)
                    {
                        returnText = "那条狗窜进了路边的树丛，然后叼了根棍子回来给你。\n之后你和狗狗继续这样玩了一会儿，感觉好多了。";
                    }
                    else
                    {
                        returnText = "有时候远离尘嚣是有好处的。远离城市的灯光和汽车尾气的味道能让你快乐一阵子。";
                    }
                }
                break;
            case MysteryEventTypes.ABUSE:

                returnText = "你走开的时候遇到了一群小青年在取笑你。真是惹人心烦……";

                break;
            case MysteryEventTypes.NOTHING:

                returnText = "嗯，看来这里已经没啥东西了……";

                break;
        }

        return returnText;
    }

    ITEM_TYPES GetDisoveryItem()
    {
        // Every branch of the switch below overwrites this starting value.
        ITEM_TYPES returnType = ITEM_TYPES.BEER;

        // Gives 0 to 9, so each of the ten items has a 10% chance, and 9 reaches the default
        // TRASH. Only TRASH gets the multi-item count in CreateEvent.
        switch (UnityEngine.Random.Range(0, 10))
        {
            case 0:
                returnType = ITEM_TYPES.CUP;
                break;
            case 1:
                returnType = ITEM_TYPES.DEODORANT;
                break;
            case 2:
                returnType = ITEM_TYPES.FRUIT;
                break;
            case 3:
                returnType = ITEM_TYPES.SNACK_BAR;
                break;
            case 4:
                returnType = ITEM_TYPES.SAUSAGEROLL;
                break;
            case 5:
                returnType = ITEM_TYPES.LIGHTER;
                break;
            case 6:
                returnType = ITEM_TYPES.CIGARETTES;
                break;
            case 7:
                returnType = ITEM_TYPES.BEER;
                break;
            case 8:
                returnType = ITEM_TYPES.ROCK;
                break;
            default:
                returnType = ITEM_TYPES.TRASH;
                break;
        }

        return returnType;
    }
}

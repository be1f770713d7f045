/*
 * Picks one line of dialogue for a building or character, chosen by a Types value. One random
 * number from 0 to 5 is rolled per call, and every nested switch reuses it. Some branches then
 * replace that pick based on state read from shared game singletons: the library's closing hour,
 * the player's hygiene, drunkenness and maladies, the selected building's turn-away flag, a
 * per-character relationship status, and the player's reputation among the homeless. Later
 * replacements win over earlier ones, and nothing is stored or changed.
 */
using UnityEngine;

/// <summary>
/// Static and holds no state, so it can be called from anywhere without an instance. Each call
/// depends only on Unity's shared random state and the game state it reads.
/// </summary>
public static class BuildingTexts
{
    /// <summary>
    /// Selects which speaker's lines GetText draws from. Every member has its own case in GetText,
    /// so a new member also needs a new case there or it falls back to the placeholder text.
    /// </summary>
    public enum Types
    {
        JOB,
        SHOP,
        CLINIC,
        LIBRARY,
        BAR,
        BRIDGE,
        JOE,
        MAGGIE,
        BILL
    }

    /// <summary>
    /// Never returns null, since every assignment is a literal or a concatenation. The placeholder
    /// word below comes back only when no branch assigns, which happens for a relationship status
    /// the JOE, MAGGIE or BILL branches do not handle.
    /// </summary>
    public static string GetText(Types theType)
    {
        // Fallback for when no case assigns, so callers get this literal word rather than null.
        string returnText = "Null";

        // Unity's integer Random.Range excludes its upper bound, so this yields 0 to 5 inclusive.
        // Whichever nested switch runs reads this same value, so each call makes exactly one roll.
        int randomVal = Random.Range(0, 6);

        switch(theType)
        {
            case Types.JOB:
                // Each roll from 0 to 5 maps straight to its own line, giving every line an equal
                // one-in-six chance. The shop, clinic, library and bar branches use the same
                // mapping.
                switch (randomVal)
                {
                    case 0:
                        returnText = "你在找工作是么……";
                        break;
                    case 1:
                        returnText = "我们很快会有些空出来的岗位。";
                        break;
                    case 2:
                        returnText = "但是不知道有没有适合你的……";
                        break;
                    case 3:
                        returnText = "可能这份工作你可以试试?";
                        break;
                    case 4:
                        returnText = "工资不是很高，但应该适合你吧?";
                        break;
                    case 5:
                        returnText = "看到你这样的家伙找到了工作还是蛮听人高兴的。";
                        break;
                    case 6:
                        returnText = "现在我们不招人。";
                        break;
                }
                break;
            case Types.SHOP:
                switch (randomVal)
                {
                    case 0:
                        returnText = "你要买东西吗?";
                        break;
                    case 1:
                        returnText = "我们每天都会有新货上架。";
                        break;
                    case 2:
                        returnText = "你可以明天过来看看。";
                        break;
                    case 3:
                        returnText = "你最好不要偷东西……";
                        break;
                    case 4:
                        returnText = "不买东西就给我滚蛋。";
                        break;
                    case 5:
                        returnText = "你别告诉我你没带钱。";
                        break;
                    case 6:
                        returnText = "...";
                        break;
                }
                break;
            case Types.CLINIC:
                switch (randomVal)
                {
                    case 0:
                        returnText = "今天感觉怎么样?";
                        break;
                    case 1:
                        returnText = "想找什么东西吗?";
                        break;
                    case 2:
                        returnText = "我们这幢楼里没有麻醉剂……";
                        break;
                    case 3:
                        returnText = "你给得起钱看病么?";
                        break;
                    case 4:
                        returnText = "看来你没有保险。";
                        break;
                    case 5:
                        returnText = "好，让我看看伤在哪儿了……";
                        break;
                    case 6:
                        returnText = "...";
                        break;
                }
                break;
            case Types.LIBRARY:
                switch (randomVal)
                {
                    case 0:
                        returnText = "请不要在图书馆喧哗。";
                        break;
                    case 1:
                        returnText = "你可以在这里自学。";
                        break;
                    case 2:
                        returnText = "哦，又来一个。";
                        break;
                    case 3:
                        returnText = "你是来这儿取暖的么?";
                        break;
                    case 4:
                        returnText = "没有什么比读一本好书更好的了。";
                        break;
                    case 5:
                        returnText = "想待在这里就请规矩一点。";
                        break;
                    case 6:
                        returnText = "...";
                        break;
                }
                // Runs after the random pick and replaces it. The comparison is strict, so when
                // hours equals CLOSED_HOUR the normal line still shows. Subtracting 12 turns a
                // 24-hour value into the 12-hour figure in the message; for example, a CLOSED_HOUR
                // of 18 reads as 6PM.
                if(TimeManager.hours > LibraryMenu.CLOSED_HOUR)
                {
                    returnText = "抱歉，我们的关门时间是" + (LibraryMenu.CLOSED_HOUR - 12) + "PM.";
                }
                // Skipped when there is no player instance, which leaves the earlier text in
                // place.
                if(Tramp.theTramp != null)
                {
                    // Refuses entry when hygiene is below 20, or when the player is drunk without
                    // the MASKING_MASTER malady, which cancels the drunk condition. Example:
                    // hygiene 25 and drunk without the malady is refused; hygiene 25 and drunk
                    // with it is not; hygiene 19 is refused either way.
                    if(Tramp.theTramp.hygiene < 20.0f || (Tramp.theTramp.isDrunk && !MaladyManager.instance.HasMalady(MaladyTypes.MASKING_MASTER)))
                    {
                        returnText = "抱歉，你不能进来……";
                    }
                }
                // Checked last, so the complaint message takes priority over both the closing-time
                // text and the refusal. Unity's implicit bool on the building is false when it is
                // null or destroyed, so this check is skipped when nothing is selected.
                if(Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
                {
                    returnText = "抱歉，最近我们收到很多关于放任流浪人员进来的投诉了……";
                }
                break;
            case Types.BAR:
                // The bar has no hours or hygiene rule; only the turn-away override below can
                // replace the rolled line.
                switch (randomVal)
                {
                    case 0:
                        returnText = "你要点餐吗?";
                        break;
                    case 1:
                        returnText = "想来点什麽?";
                        break;
                    case 2:
                        returnText = "别惹麻烦。";
                        break;
                    case 3:
                        returnText = "你有钱吗?";
                        break;
                    case 4:
                        returnText = "要是搞砸了，我就要你好看……";
                        break;
                    case 5:
                        returnText = "请等一会儿……";
                        break;
                    case 6:
                        returnText = "...";
                        break;
                }
                // Same override as the library, replacing whichever line was rolled.
                if(Building.currentSelectedBuilding && Building.currentSelectedBuilding.willTurnAwayHomeless)
                {
                    returnText = "抱歉，最近我们收到很多关于放任流浪人员进来的投诉了……";
                }
                break;
            case Types.JOE:
                // Reads the story-wide relationship with this character. The roll only chooses
                // among the lines for that status.
                RelationshipStatus status = StoryManager.instance.joeRelationshipStatus;

                switch (status)
                {
                    case RelationshipStatus.STRANGER:
                        // Rolls 1 to 3 each pick their own line and the default covers 0, 4 and 5,
                        // so the first line comes up half the time. Example: a roll of 4 gives the
                        // default greeting.
                        switch (randomVal)
                        {
                            default:
                                returnText = "喂，这是我们的地盘。";
                                break;
                            case 1:
                                returnText = "你在这儿干嘛?";
                                break;
                            case 2:
                                returnText = "求你别把我们的地方告诉别人。";
                                break;
                            case 3:
                                returnText = "抱歉，我们给你不熟。";
                                break;
                        }
                        break;
                    case RelationshipStatus.HATED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "这里不欢迎你。";
                                break;
                            case 1:
                                returnText = "嘿！别他妈再来了！";
                                break;
                            case 2:
                                returnText = "这不是你该来的地方。";
                                break;
                            case 3:
                                returnText = "我跟你没什么好说的。";
                                break;
                        }
                        break;
                    case RelationshipStatus.LIKED:
                    // LIKED and TRUSTED share one set of lines, so nothing in this text tells them
                    // apart.
                    case RelationshipStatus.TRUSTED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "嘿，很高兴见到你。";
                                break;
                            case 1:
                                returnText = "哟，瞧瞧这是谁啊！最近怎么样啊?";
                                break;
                            case 2:
                                returnText = "嗨！想坐过来跟我一起吗?";
                                break;
                            case 3:
                                returnText = "啊，能遇上个友好的人真好。";
                                break;
                        }
                        break;
                }
                break;

            case Types.MAGGIE:
                // Same structure and lines as the JOE branch but driven by a separate status
                // field, so the two characters can stand in different relationships at the same
                // time.
                RelationshipStatus maggieStatus = StoryManager.instance.maggieRelationshipStatus;

                switch (maggieStatus)
                {
                    case RelationshipStatus.STRANGER:
                        switch (randomVal)
                        {
                            default:
                                returnText = "喂，这是我们的地盘。";
                                break;
                            case 1:
                                returnText = "你在这儿干嘛?";
                                break;
                            case 2:
                                returnText = "求你别把我们的地方告诉别人。";
                                break;
                            case 3:
                                returnText = "抱歉，我们给你不熟。";
                                break;
                        }
                        break;
                    case RelationshipStatus.HATED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "这里不欢迎你。";
                                break;
                            case 1:
                                returnText = "嘿！别他妈再来了！";
                                break;
                            case 2:
                                returnText = "这不是你该来的地方。";
                                break;
                            case 3:
                                returnText = "我跟你没什么好说的。";
                                break;
                        }
                        break;
                    case RelationshipStatus.LIKED:
                    case RelationshipStatus.TRUSTED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "嘿，很高兴见到你。";
                                break;
                            case 1:
                                returnText = "哟，瞧瞧这是谁啊！最近怎么样啊?";
                                break;
                            case 2:
                                returnText = "嗨！想坐过来跟我一起吗?";
                                break;
                            case 3:
                                returnText = "啊，能遇上个友好的人真好。";
                                break;
                        }
                        break;
                }
                break;

            case Types.BILL:
                // Unlike the other two characters, a stranger always gets the same reply whatever
                // the roll. The liked lines differ from the others only in the third entry.
                RelationshipStatus billStatus = StoryManager.instance.billRelationshipStatus;

                switch (billStatus)
                {
                    case RelationshipStatus.STRANGER:
                        returnText = "...";
                        break;
                    case RelationshipStatus.HATED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "操，是你。";
                                break;
                            case 1:
                                returnText = "这里不欢迎你。";
                                break;
                            case 2:
                                returnText = "已经给过你机会了。快滚。";
                                break;
                            case 3:
                                returnText = "我跟你没什么好说的。";
                                break;
                        }
                        break;
                    case RelationshipStatus.LIKED:
                    case RelationshipStatus.TRUSTED:
                        switch (randomVal)
                        {
                            default:
                                returnText = "嘿，很高兴见到你。";
                                break;
                            case 1:
                                returnText = "哟，瞧瞧这是谁啊！最近怎么样啊?";
                                break;
                            case 2:
                                returnText = "嘿，来火边上烤烤吧。";
                                break;
                            case 3:
                                returnText = "啊，能遇上个友好的人真好。";
                                break;
                        }
                        break;
                }
                break;
            case Types.BRIDGE:
                // Reputation is tested against two HomelessManager thresholds, lowest tier first.
                // The middle tier can only be reached when TradeReputationRequirement is below
                // RestReputationRequirement.
                float rep = Tramp.theTramp.homelessReputation;
                if (rep < HomelessManager.TradeReputationRequirement)
                {
                    // Rolls 0 to 1 and 2 to 3 give the first two lines, and 4 to 5 fall to the
                    // default, so each line has a one-in-three chance. The other two tiers split
                    // the same way.
                    switch (randomVal)
                    {
                        case 0:
                        case 1:
                            returnText = "你是谁?!";
                            break;
                        case 2:
                        case 3:
                            returnText = "嘿，这是我的地盘。";
                            break;
                        default:
                            returnText = "我不认识你……";
                            break;
                    }
                }
                else if(rep < HomelessManager.RestReputationRequirement)
                {
                    switch (randomVal)
                    {
                        case 0:
                        case 1:
                            returnText = "我见过你……想买东西吗?";
                            break;
                        case 2:
                        case 3:
                            returnText = "人们都在说你的好话";
                            break;
                        default:
                            returnText = "哦，是你啊。";
                            break;
                    }
                }
                else
                {
                    switch (randomVal)
                    {
                        case 0:
                        case 1:
                            returnText = "喂，兄弟，过来暖暖身子吧。";
                            break;
                        case 2:
                        case 3:
                            returnText = "唷，你好啊?";
                            break;
                        default:
                            returnText = "你是个好人。";
                            break;
                    }
                }
                // Applied after the tiers, so it replaces whichever tier line was chosen. Both
                // comparisons are strict: with reputation 10 this fires on day 16 but not on day
                // 15.
                if(Tramp.theTramp.homelessReputation < 15.0f && GameManager.theGameManager.dayCount > 15)
                {
                    returnText = "你有种，居然敢来这里。";
                }

                break;

        }

        // Every branch reaches this line; no case returns early.
        return returnText;
    }


}

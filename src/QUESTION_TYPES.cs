/*
 * Kinds of question a conversation can pose.
 */
using UnityEngine;

public enum QUESTION_TYPES
{
    NORMAL_TIP_TALK,
    SPECIAL_ACTION,
    GO_TO_PARK,
    WHERE_ARE_YOU,
    SHARE_NUMBERS
}

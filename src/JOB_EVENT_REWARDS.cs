/*
 * Job event reward kinds; TO_BE_SET_LATER is the zero default.
 */
using UnityEngine;

public enum JOB_EVENT_REWARDS
{
    TO_BE_SET_LATER,
    CASH,
    HAPPINESS,
    INJURY,
    EXTRA_SHIFT,
    DISGUSTING,
    LEAVE_EARLY
}

/*
 * Story progress stages; NONE is the zero default.
 */
using UnityEngine;

public enum STORY_PROGRESS_STATES
{
    NONE,
    HELPED,
    GOT_PHONE_NUMBER,
    HELPED_2,
    SPECIAL_HELPED
}

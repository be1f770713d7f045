/*
 * Story background variants; DEFAULT is zero.
 */
using UnityEngine;

public enum STORY_SUBCLASSES
{
    DEFAULT,
    ABANDONED_ABUSED,
    ABANDONED_FOSTER,
    ABANDONED_KICKED_OUT
}

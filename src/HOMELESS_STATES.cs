/*
 * Street activity states; NOT_IN_STREET is zero and therefore the default.
 */
using UnityEngine;

public enum HOMELESS_STATES
{
    NOT_IN_STREET,
    BEGGING,
    WAITING_FOR_LABOUR,
    WANDERING,
    WALKING_TOGETHER,
    TALKING
}

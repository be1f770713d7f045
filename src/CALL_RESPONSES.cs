/*
 * Outcomes of a phone call, from unreachable to already nearby.
 */
using UnityEngine;

public enum CALL_RESPONSES
{
    NOT_AVAILABLE,
    HUNG_UP,
    ANSWERED_FROM_STREET,
    ANSWERED_FROM_PARK,
    ANSWERED_BUT_BUSY,
    PLAYER_IS_ALREADY_CLOSE
}

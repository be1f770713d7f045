/*
 * Item slot occupancy; EMPTY is zero, so an unset field reads EMPTY.
 */
using UnityEngine;

public enum ItemSlotStates
{
    EMPTY,
    FILLED
}

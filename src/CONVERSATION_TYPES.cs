/*
 * Conversation settings: by phone, regular, or in the park.
 */
using UnityEngine;

public enum CONVERSATION_TYPES
{
    PHONE,
    REGULAR,
    PARK
}

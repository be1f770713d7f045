/*
 * Delusions that rule out toilets, shelters or libraries; NONE is the zero default.
 */
using UnityEngine;

public enum DELUSION_TYPES
{
    NONE,
    WONT_USE_TOILETS,
    WONT_USE_SHELTERS,
    WONT_USE_LIBRARIES
}

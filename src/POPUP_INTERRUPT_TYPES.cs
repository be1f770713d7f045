/*
 * Popup interrupt sources: a job event or anything else.
 */
using UnityEngine;

public enum POPUP_INTERRUPT_TYPES
{
    JOB_EVENT,
    OTHER
}

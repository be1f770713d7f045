/*
 * Malady and disorder conditions a character can carry.
 */
using UnityEngine;

public enum MaladyTypes
{
    /// <summary>
    /// Values run from zero in declaration order, so inserting a member shifts the integer value of
    /// every later one.
    /// </summary>
    ALC_ADDICT,
    ALC_HEADACHES,
    ALC_TOLERANCE,
    ALC_LIVER_DAMAGE,
    CIG_ADDICT,
    CIG_STRESSED,
    CIG_APPETITE_LOSS,
    CIG_SMOKERS_LUNG,
    DEPRESSION,
    KNOWN_CRIMINAL,
    SKIN_AND_BONES,
    TRUST_ISSUES,
    PARANOIA,
    ANXIETY,
    LEARNING_DIFFICULTIES,
    SOCIALLY_INEPT,
    RECOVERING_ADDICT,
    DOPAMINE_DISORDER,
    OLD_INJURY,
    OUTCAST,
    //Complex Disorders
    AUTISM,
    ADHD,
    SCHIZOPHRENIA,
    BI_POLAR,
    NEED_TO_FORGET,
    PTSD,
    GUARDED,
    DYSFUNCTIONAL_PAST,
    INSTITUTIONALISED,
    MASKING_MASTER,
    DRUGS_ADDICT,
    DRUGS_EMPTY,
    DRUGS_BROKEN,
    DIRTY_CLOTHES,
    INJURED,
    HAGGARD
}

/*
 * Icon image kinds for happiness, hygiene, hunger and study.
 */
using UnityEngine;

public enum ICON_IMAGE_TYPES
{
    HAPPINESS,
    HYGIENE,
    HUNGER,
    STUDY
}

/*
 * Eat reminder setting: off, or prefer the lowest or highest value food.
 */
using UnityEngine;

public enum EatReminderMode
{
    OFF,
    LOWEST_VALUE_FOOD,
    HIGHEST_VALUE_FOOD
}

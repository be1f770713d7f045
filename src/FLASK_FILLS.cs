/*
 * Possible flask contents; NOTHING is the zero default.
 */
using UnityEngine;

public enum FLASK_FILLS
{
    NOTHING,
    COFFEE,
    ENERGY_DRINK,
    HOT_CHOC,
    BEER,
    SPIRITS,
    SODA,
    PEP_DRINK,
    JUICE
}

using UnityEngine;

public enum STREET_VENDOR_TYPES
{
    /// <summary>
    /// FOOD is 0, the default for an unset vendorType.
    /// </summary>
    FOOD,
    DRINKS_VENDING,
    CLOTHING
}

using UnityEngine;

public enum TRAMP_TYPES
{
    /// <summary>
    /// TRAMP is 0, so an unset characterType is a nameless tramp. STRANGER is the dealer in talk
    /// and phone code; DRUG_DEALER is the dealer's own characterType.
    /// </summary>
    TRAMP,
    MAGGIE,
    JOE,
    BILL,
    STRANGER,
    DRUG_DEALER
}

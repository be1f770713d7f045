/*
 * Contacts the phone can dial; comments give each implicit value.
 */
using UnityEngine;

public enum PHONE_NUMBERS
{
    MAGGIE, //0
    JOE, //1
    BILL, //2
    DEALER //3
}

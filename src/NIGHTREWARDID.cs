/*
 * Night reward identifiers; DEFAULT is zero, the unset value.
 */
using UnityEngine;

public enum NIGHTREWARDID
{
    DEFAULT,
    YES1A,
    YES1B,
    YES2,
    NO
}

/*
 * Gender options; MALE is the zero value an unset field reads as.
 */
using UnityEngine;

public enum GENDERS
{
    MALE,
    FEMALE,
    TRANS,
    OTHER
}

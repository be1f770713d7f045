/*
 * Plain data holder pairing a location type with arrays of opening and follow-up response texts.
 */
using UnityEngine;

public class NightEventData
{
    public enum TYPES
    {
        SHELTER,
        OUTSIDE,
        PARK
    }

    public TYPES theType;
    public string[] initialTexts;
    public string[] yesResponse;
    public string[] noResponse;
    public string[] yesResponse2;
    public string[] noResponse2;
    public string[] finalResponse;

}

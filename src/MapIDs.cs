/*
 * Map destinations: bridge, picnic, camp, mystery and exit.
 */
using UnityEngine;


public enum MapIDs
{
    BRIDGE,
    PICNIC,
    CAMP,
    MYSTERY,
    EXIT
}

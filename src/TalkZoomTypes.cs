using UnityEngine;

public enum TalkZoomTypes
{
    /// <summary>
    /// NO_ZOOM is 0, the default; CAMP and BRIDGE talk through the park menus' panels.
    /// </summary>
    NO_ZOOM,
    CAMP,
    BRIDGE
}

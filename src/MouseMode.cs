using UnityEngine;

public enum MouseMode
{
    /// <summary>
    /// Simple is 0, so it is the default mode.
    /// </summary>
    Simple, // This means use the default click to move but also has KeyCode toggles other than the Arrow keys
    RightClick_To_Move, // This is for people that prefer to use right clicking for movement
    LeftClick_To_Move // This is for people that like pure point-n-click that uses LMB
}

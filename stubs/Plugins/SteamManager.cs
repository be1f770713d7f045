// Headless stand-in for the Steamworks.NET SteamManager script: the Steam client counts as running, so Initialized is true.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get { return true; } }
}

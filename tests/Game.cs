using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the start's own scene setup, as a player starts it, and steps the player loop.
/// Every boot begins from a clean engine and an empty save folder of its own.
/// </summary>
public static class Game
{
    public static readonly List<string> Errors = new List<string>();
    static bool listening;

    public static void Boot(int scene, bool keepSave = false)
    {
        if (!listening)
        {
            listening = true;
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) Errors.Add(text + "\n" + stack); };
        }
        EngineLoop.Shutdown();
        if (!keepSave)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
        }
        PlayerPrefs.Load();
        Errors.Clear();
        Application.quitRequests = 0;
        Application.lastOpenedURL = null;
        SceneSetup.Boot(scene);
    }

    /// <summary>Quits and starts the game again: everything in memory goes, the saved file stays.</summary>
    public static void Restart(int scene) { Boot(scene, true); }

    public static void Run(float seconds) { EngineLoop.Run(seconds); }
}

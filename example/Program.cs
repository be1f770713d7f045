using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part (registers each scene's objects), loads a scene and runs the player
/// loop. `dotnet run --project example -- [scene] [seconds]`: the scene to start in (0 menu or 1 city;
/// 0 by default) and how many seconds of game time to play (20 by default). The death screen (2) and
/// the ending (3) are reached by play (happiness at 0; renting a home), from the run the city hands on.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0;
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20f;
        int errors = 0;
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors++; };
        SceneManager.sceneLoaded += (loaded, mode) => Console.WriteLine("== scene " + loaded.buildIndex + " (" + loaded.name + ") loaded");
        SceneSetup.Boot(scene);
        for (float t = 0; t < seconds; t += 1f)
        {
            // The player clicks through the city's intro pages, as they ask.
            if (StartText.isShowing && (int)t % 3 == 2) Input.ClickMouse(0);
            EngineLoop.Run(1f);
        }
        Console.WriteLine(SceneSetup.Describe());
        Console.WriteLine(errors + " errors logged");
        return 0;
    }
}

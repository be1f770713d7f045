using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// <summary>Each boot draws from the same sequence, so a test sees the same city and the same rolls every run.</summary>
    public static int Seed = 20261213;

    public static void Boot(int scene, bool keepSave = false)
    {
        if (!listening)
        {
            listening = true;
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) Errors.Add(text + "\n" + stack); };
        }
        EngineLoop.Shutdown();
        RestoreStatics();
        if (!keepSave)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
        }
        PlayerPrefs.Load();
        Errors.Clear();
        Application.quitRequests = 0;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.lastOpenedURL = null;
        UnityEngine.Random.InitState(Seed);
        SceneSetup.Boot(scene);
    }

    static List<KeyValuePair<FieldInfo, object>> statics;

    /// <summary>A new process starts with the game's static fields at their first values: put them back.</summary>
    static void RestoreStatics()
    {
        if (statics == null)
        {
            statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            return;
        }
        foreach (var pair in statics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is System.Collections.IList list && !(value is Array))
        {
            var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(item);
            return copy;
        }
        return value;
    }

    /// <summary>Quits and starts the game again: everything in memory goes, the saved file stays.</summary>
    public static void Restart(int scene) { Boot(scene, true); }

    public static void Run(float seconds) { EngineLoop.Run(seconds); }

    /// <summary>A passer-by's answer is still under way (or the tramp is held by it).</summary>
    public static bool Talking(Person p)
    {
        return p.thisIsTalking || Person.someoneIsTalking || p.currentState == Person.PersonStates.STATE_TALKING || !Tramp.theTramp.canMove;
    }

    /// <summary>The building of the given type nearest the tramp (leaving out some blocks), with the slot that holds it.</summary>
    public static Building Nearest(Building.buildingTypes type, out int slot, params Building[] avoid)
    {
        Building best = null;
        slot = -1;
        float bestDistance = float.MaxValue;
        foreach (Building b in UnityEngine.Object.FindObjectsOfType<Building>())
            for (int i = 0; i < b.theTypes.Length; i++)
            {
                float d = Mathf.Abs(b.theColliders[i].bounds.center.x - Tramp.theTramp.transform.position.x);
                if (b.theTypes[i] == type && d < bestDistance && System.Array.IndexOf(avoid, b) < 0)
                {
                    best = b;
                    slot = i;
                    bestDistance = d;
                }
            }
        Assert.NotNull(best);
        return best;
    }

    /// <summary>The tramp stands by the nearest building of the type, the player clicks its door and the tramp walks in.</summary>
    public static Building ClickBuilding(Building.buildingTypes type)
    {
        Tramp tramp = Tramp.theTramp;
        var (building, slot) = UnityEngine.Object.FindObjectsOfType<Building>()
            .SelectMany(b => Enumerable.Range(0, b.theTypes.Length).Where(i => b.theTypes[i] == type).Select(i => (b, i)))
            .OrderBy(d => Mathf.Abs(d.b.theBuildings[d.i].transform.position.x - tramp.transform.position.x)).First();
        ClickBuilding(building, slot);
        return building;
    }

    /// <summary>The tramp stands by the building's door in the slot, the player clicks it and the tramp walks in.</summary>
    public static void ClickBuilding(Building building, int slot)
    {
        Tramp tramp = Tramp.theTramp;
        Vector3 door = building.theBuildings[slot].transform.position;
        tramp.transform.position = new Vector3(door.x + 3, tramp.transform.position.y, tramp.transform.position.z);
        Game.Run(1);
        Vector3 view = tramp.orthoCam.WorldToViewportPoint(door);
        Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0);
        typeof(Building).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(building, null);
        Game.Run(4);
    }
}

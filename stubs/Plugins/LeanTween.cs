// Headless stand-in for the LeanTween plug-in: the static calls start tweens that one hidden, kept "~LeanTween" object steps each Update by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    // ---- moves ----
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Action.Move, time, to, 0f, default(Color)); }
    public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.MoveX, time, default(Vector3), to, default(Color)); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.MoveY, time, default(Vector3), to, default(Color)); }
    public static LTDescr moveZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.MoveZ, time, default(Vector3), to, default(Color)); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Action.MoveLocal, time, to, 0f, default(Color)); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.MoveLocalX, time, default(Vector3), to, default(Color)); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.MoveLocalY, time, default(Vector3), to, default(Color)); }

    // ---- rotation and colour ----
    /// <summary>Turns the object about its local Y axis to the angle to (degrees).</summary>
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Action.RotateY, time, default(Vector3), to, default(Color)); }
    /// <summary>Changes the colour the object shows (its sprite, graphic, text mesh or light).</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time) { return Add(gameObject, LTDescr.Action.Colour, time, default(Vector3), 0f, to); }

    // ---- control ----
    /// <summary>Ends every tween on the object, leaving it where they had brought it.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner == null) return;
        foreach (LTDescr d in runner.tweens)
            if (ReferenceEquals(d.target, gameObject)) d.done = true;
    }

    public static void pause(GameObject gameObject)
    {
        if (runner == null) return;
        foreach (LTDescr d in runner.tweens)
            if (ReferenceEquals(d.target, gameObject)) d.paused = true;
    }

    public static void resume(GameObject gameObject)
    {
        if (runner == null) return;
        foreach (LTDescr d in runner.tweens)
            if (ReferenceEquals(d.target, gameObject)) d.paused = false;
    }

    static LTDescr Add(GameObject target, LTDescr.Action action, float time, Vector3 vectorTo, float valueTo, Color colourTo)
    {
        if (runner == null)
        {
            GameObject holder = new GameObject("~LeanTween");
            DontDestroyOnLoad(holder);
            runner = holder.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr(target, action, time, vectorTo, valueTo, colourTo);
        runner.tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done || d.paused) continue;
            // A tween whose object was destroyed ends with it.
            if (d.target == null) { d.done = true; continue; }
            d.Step(Time.deltaTime);
        }
        tweens.RemoveAll(d => d.done);
    }
}

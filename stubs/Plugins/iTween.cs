// Headless stand-in for the iTween plug-in: each tween is an iTween component on its target, stepped in its Update by Time.deltaTime until done.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Colour, Audio, PunchScale, PunchPosition }

    // Private, so a copy made by Instantiate carries no tween and removes itself.
    bool configured, begun, done;
    Kind kind;
    float duration, elapsed;
    Vector3 vectorTo, vectorFrom, punchApplied;
    Color colourFrom, colourTo;
    float volumeFrom, volumeTo, pitchFrom, pitchTo;
    AudioSource audioSource;

    // ---- the calls ----

    /// <summary>Moves the object to a world position over time seconds.</summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Kind.Move, time, position, default(Color), 0f, 0f);
    }

    /// <summary>Changes the object's local scale to scale over time seconds.</summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, time, scale, default(Color), 0f, 0f);
    }

    /// <summary>Changes the colour of the object and of every child that shows one to colour over time seconds.</summary>
    public static void ColorTo(GameObject target, Color color, float time)
    {
        if (TweenColour.Has(target)) Launch(target, Kind.Colour, time, default(Vector3), color, 0f, 0f);
        foreach (Transform child in target.transform) ColorTo(child.gameObject, color, time);
    }

    /// <summary>Shows colour at once on the object and its children, then returns each to its own colour over time seconds.</summary>
    public static void ColorFrom(GameObject target, Color color, float time)
    {
        if (TweenColour.Has(target))
        {
            Color original = TweenColour.Get(target);
            TweenColour.Set(target, color);
            Launch(target, Kind.Colour, time, default(Vector3), original, 0f, 0f);
        }
        foreach (Transform child in target.transform) ColorFrom(child.gameObject, color, time);
    }

    /// <summary>Changes the volume and pitch of the object's AudioSource over time seconds.</summary>
    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        Launch(target, Kind.Audio, time, default(Vector3), default(Color), volume, pitch);
    }

    /// <summary>Shakes the local scale by up to amount, settling back on the scale it started from.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.PunchScale, time, amount, default(Color), 0f, 0f);
    }

    /// <summary>Shakes the position by up to amount along the object's own axes, settling back where it started.</summary>
    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.PunchPosition, time, amount, default(Color), 0f, 0f);
    }

    /// <summary>Ends every tween on the object (not its children), leaving it where the tweens had brought it.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish();
    }

    // ---- running ----

    static void Launch(GameObject target, Kind kind, float time, Vector3 vector, Color colour, float volume, float pitch)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.done || running.kind != kind) continue;
            // The same tween asked again while it runs (a call made every frame) goes on undisturbed;
            // a different tween of the same kind replaces it.
            if (running.duration == time && running.vectorTo == vector && running.colourTo == colour
                && running.volumeTo == volume && running.pitchTo == pitch) return;
            running.Finish();
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.duration = time;
        tween.vectorTo = vector;
        tween.colourTo = colour;
        tween.volumeTo = volume;
        tween.pitchTo = pitch;
        tween.configured = true;
    }

    void Update()
    {
        if (done) return;
        if (!configured) { Finish(); return; }
        if (!begun)
        {
            begun = true;
            if (!Begin()) { Finish(); return; }
        }
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        Apply(t);
        if (t >= 1f) Finish();
    }

    /// <summary>Takes the start values when the tween first runs; false when the object has nothing to tween.</summary>
    bool Begin()
    {
        switch (kind)
        {
            case Kind.Move: vectorFrom = transform.position; break;
            case Kind.Scale:
            case Kind.PunchScale: vectorFrom = transform.localScale; break;
            case Kind.Colour: colourFrom = TweenColour.Get(gameObject); break;
            case Kind.PunchPosition: punchApplied = Vector3.zero; break;
            case Kind.Audio:
                audioSource = GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
                    return false;
                }
                volumeFrom = audioSource.volume;
                pitchFrom = audioSource.pitch;
                break;
        }
        return true;
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move: transform.position = vectorFrom + (vectorTo - vectorFrom) * t; break;
            case Kind.Scale: transform.localScale = vectorFrom + (vectorTo - vectorFrom) * t; break;
            case Kind.Colour: TweenColour.Set(gameObject, TweenColour.Lerp(colourFrom, colourTo, t)); break;
            case Kind.Audio:
                if (audioSource == null) return;
                audioSource.volume = volumeFrom + (volumeTo - volumeFrom) * t;
                audioSource.pitch = pitchFrom + (pitchTo - pitchFrom) * t;
                break;
            case Kind.PunchScale: transform.localScale = vectorFrom + vectorTo * Punch(t); break;
            case Kind.PunchPosition:
                // Moved by the change of offset, so a move running at the same time still counts.
                Vector3 offset = vectorTo * Punch(t);
                transform.position = transform.position + transform.rotation * (offset - punchApplied);
                punchApplied = offset;
                break;
        }
    }

    /// <summary>A fading oscillation: 0 at the start and at the end, three swings in between.</summary>
    static float Punch(float t)
    {
        if (t <= 0f || t >= 1f) return 0f;
        float fade = (1f - t) * (1f - t);
        return fade * (float)Math.Sin(t * 6.0 * Math.PI);
    }

    void Finish()
    {
        if (done) return;
        done = true;
        Destroy(this);
    }
}

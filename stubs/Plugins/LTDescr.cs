// Headless stand-in for the LeanTween plug-in: LTDescr, one running tween, set up through its fluent members and stepped by LeanTween.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Action { Move, MoveX, MoveY, MoveZ, MoveLocal, MoveLocalX, MoveLocalY, RotateY, Colour }

    internal readonly GameObject target;
    internal readonly Action action;
    readonly float duration;
    readonly Vector3 vectorTo;
    readonly float valueTo;
    readonly Color colourTo;
    LeanTweenType ease = LeanTweenType.linear;
    float elapsed;
    bool begun;
    Vector3 vectorFrom;
    float valueFrom;
    Color colourFrom;
    internal bool paused, done;

    internal LTDescr(GameObject target, Action action, float time, Vector3 vectorTo, float valueTo, Color colourTo)
    {
        this.target = target;
        this.action = action;
        duration = time;
        this.vectorTo = vectorTo;
        this.valueTo = valueTo;
        this.colourTo = colourTo;
    }

    /// <summary>Sets the curve the tween follows from start to end.</summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Advances the tween by dt seconds; the start values are taken on its first step.</summary>
    internal void Step(float dt)
    {
        Transform t = target.transform;
        if (!begun)
        {
            begun = true;
            switch (action)
            {
                case Action.Move: vectorFrom = t.position; break;
                case Action.MoveLocal: vectorFrom = t.localPosition; break;
                case Action.MoveX: valueFrom = t.position.x; break;
                case Action.MoveY: valueFrom = t.position.y; break;
                case Action.MoveZ: valueFrom = t.position.z; break;
                case Action.MoveLocalX: valueFrom = t.localPosition.x; break;
                case Action.MoveLocalY: valueFrom = t.localPosition.y; break;
                case Action.RotateY: valueFrom = t.localEulerAngles.y; break;
                case Action.Colour: colourFrom = TweenColour.Get(target); break;
            }
        }
        elapsed += dt;
        float ratio = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        float k = ratio >= 1f ? 1f : Ease(ease, ratio);
        float value = valueFrom + (valueTo - valueFrom) * k;
        Vector3 v;
        switch (action)
        {
            case Action.Move: t.position = vectorFrom + (vectorTo - vectorFrom) * k; break;
            case Action.MoveLocal: t.localPosition = vectorFrom + (vectorTo - vectorFrom) * k; break;
            case Action.MoveX: v = t.position; v.x = value; t.position = v; break;
            case Action.MoveY: v = t.position; v.y = value; t.position = v; break;
            case Action.MoveZ: v = t.position; v.z = value; t.position = v; break;
            case Action.MoveLocalX: v = t.localPosition; v.x = value; t.localPosition = v; break;
            case Action.MoveLocalY: v = t.localPosition; v.y = value; t.localPosition = v; break;
            case Action.RotateY: v = t.localEulerAngles; v.y = value; t.localEulerAngles = v; break;
            case Action.Colour: TweenColour.Set(target, TweenColour.Lerp(colourFrom, colourTo, k)); break;
        }
        if (ratio >= 1f) done = true;
    }

    /// <summary>The share of the way covered at ratio (0 to 1) of the time, for each curve.</summary>
    static float Ease(LeanTweenType type, float r)
    {
        float u;
        switch (type)
        {
            case LeanTweenType.easeOutCirc:
                u = r - 1f;
                return (float)Math.Sqrt(1f - u * u);
            case LeanTweenType.easeOutExpo:
                return 1f - (float)Math.Pow(2.0, -10.0 * r);
            case LeanTweenType.easeOutCubic:
                u = 1f - r;
                return 1f - u * u * u;
            case LeanTweenType.easeInOutQuad:
                if (r < 0.5f) return 2f * r * r;
                u = 2f - 2f * r;
                return 1f - u * u / 2f;
            case LeanTweenType.easeInOutCubic:
                if (r < 0.5f) return 4f * r * r * r;
                u = 2f - 2f * r;
                return 1f - u * u * u / 2f;
            case LeanTweenType.easeInOutCirc:
                if (r < 0.5f) return (1f - (float)Math.Sqrt(1f - 4f * r * r)) / 2f;
                u = 2f - 2f * r;
                return (1f + (float)Math.Sqrt(1f - u * u)) / 2f;
            case LeanTweenType.easeSpring:
                // Overshoots the end and swings back onto it, the swing dying away.
                u = 1f - r;
                // The curve here is this stub's own formula: like LeanTween's spring ease it
                // overshoots and settles on the end, but the values along the way differ from
                // LeanTween's.
                return 1f - u * u * u * (float)Math.Cos(3.0 * Math.PI * r);
            default:
                return r;
        }
    }
}

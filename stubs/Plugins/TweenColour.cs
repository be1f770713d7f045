// Headless stand-in shared by the iTween and LeanTween stand-ins: the colour a GameObject shows (sprite, UI graphic, text mesh or light).
using UnityEngine;
using UnityEngine.UI;

internal static class TweenColour
{
    /// <summary>True when the object has a component whose colour a tween can change.</summary>
    public static bool Has(GameObject go)
    {
        return go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Graphic>() != null
            || go.GetComponent<TextMesh>() != null || go.GetComponent<Light>() != null;
    }

    public static Color Get(GameObject go)
    {
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color;
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null) return graphic.color;
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null) return mesh.color;
        Light light = go.GetComponent<Light>();
        if (light != null) return light.color;
        return new Color(1f, 1f, 1f, 1f);
    }

    public static void Set(GameObject go, Color colour)
    {
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null) { sprite.color = colour; return; }
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null) { graphic.color = colour; return; }
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null) { mesh.color = colour; return; }
        Light light = go.GetComponent<Light>();
        if (light != null) light.color = colour;
    }

    public static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

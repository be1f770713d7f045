// Part of the headless stand-in for the Unity engine: Canvas, the root that UI elements are drawn on.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>The camera the canvas is drawn for (null for a canvas drawn over the screen).</summary>
        public Camera worldCamera;
    }
}

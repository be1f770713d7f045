// Part of the headless stand-in for the Unity engine: Image, a UI graphic showing a sprite, possibly partly filled.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite;
        /// <summary>The shown part of a filled image, kept between 0 and 1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}

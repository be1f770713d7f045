// Part of the headless stand-in for the Unity engine: Texture and Texture2D, blank placeholders with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int pixelWidth, pixelHeight;

        public int width { get { return pixelWidth; } }
        public int height { get { return pixelHeight; } }
    }

    public class Texture2D : Texture
    {
        Texture2D() { } // a blank 0 x 0 placeholder, as the host makes for art the scene held

        public Texture2D(int width, int height)
        {
            pixelWidth = width;
            pixelHeight = height;
        }
    }
}

// Part of the headless stand-in for the Unity engine: Text, a UI label whose string, size and alignment are kept.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string shownText = "";

        /// <summary>The string shown; null is kept as an empty string, as the engine does.</summary>
        public virtual string text { get { return shownText; } set { shownText = value ?? ""; } }
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }
}

// Part of the headless stand-in for the Unity engine: Material, a set of named shader values kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Texture mainTexture;

        internal Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

        /// <summary>A colour never set reads as (0, 0, 0, 0).</summary>
        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : default(Color);
        }
    }
}

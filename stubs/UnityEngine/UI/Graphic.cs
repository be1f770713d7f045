// Part of the headless stand-in for the Unity engine: Graphic, the base of every drawn UI element (its colour).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color graphicColor = Color.white;

        public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }
        /// <summary>Whether pointer raycasts can hit this graphic.</summary>
        public bool raycastTarget = true;

        /// <summary>The element's RectTransform; a graphic requires one, so a plain Transform is replaced.</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }
}

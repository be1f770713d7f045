// Part of the headless stand-in for the Unity engine: Selectable, the base of UI controls, and its ColorBlock.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        /// <summary>
        /// True if the control accepts input: it is interactable and no CanvasGroup on it or above it
        /// has interactable switched off.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    /// <summary>The tints a control takes in its states; kept as set.</summary>
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f) }; }
        }
    }
}

// Part of the headless stand-in for the Unity engine: ScrollRect, a scrolled view (its scroll position is kept).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>Vertical scroll position: 0 is the bottom, 1 the top.</summary>
        public float verticalNormalizedPosition = 1f;
    }
}

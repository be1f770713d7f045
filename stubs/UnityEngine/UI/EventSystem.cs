// Part of the headless stand-in for the Unity engine: EventSystem, the scene's dispatcher of pointer events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        /// <summary>The first enabled event system, or null while none is enabled.</summary>
        public static EventSystem current { get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; } }

        /// <summary>There is no pointer device here, so no pointer is ever over a UI object.</summary>
        public bool IsPointerOverGameObject() { return false; }

        void OnEnable() { enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }
    }
}

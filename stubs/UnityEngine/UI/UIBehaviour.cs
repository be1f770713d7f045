// Part of the headless stand-in for the Unity engine: UIBehaviour, the script base of every UI component.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

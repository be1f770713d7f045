// Part of the headless stand-in for the Unity engine: CanvasGroup, the alpha and input switches of a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float groupAlpha = 1f;

        /// <summary>Opacity of the group, kept between 0 and 1.</summary>
        public float alpha { get { return groupAlpha; } set { groupAlpha = Mathf.Clamp01(value); } }
        /// <summary>Whether the Selectables below this object accept input (see Selectable.IsInteractable).</summary>
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

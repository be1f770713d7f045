// Headless stand-in for the Unity engine: ScriptableObject, a data asset the scene refers to.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }
}

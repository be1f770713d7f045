// Part of the headless stand-in for the Unity engine: the serialisation callbacks (never called: nothing is serialised here).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

// Part of the headless stand-in for the Unity engine: UnityEngine.SocialPlatforms, imported but unused, holding an empty interface.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}

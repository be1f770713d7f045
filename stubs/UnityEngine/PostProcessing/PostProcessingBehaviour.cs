// Part of the headless stand-in for the Unity engine: PostProcessingBehaviour, the camera effect holding a profile (nothing drawn).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}

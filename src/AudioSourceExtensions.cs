using UnityEngine;

/// <summary>
/// Lets callers ask an audio source, which may be unset, whether its sound still plays.
/// </summary>
public static class AudioSourceExtensions
{
    public static bool IsPlaying(this AudioSource source)
    {
        return source != null && source.isPlaying;
    }
}

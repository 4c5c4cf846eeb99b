// Stands in for the Unity engine (UnityEngine.Audio): the mixer asset (no sound device).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

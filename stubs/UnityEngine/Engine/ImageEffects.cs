// Stands in for Unity's standard assets image effect (UnityStandardAssets.ImageEffects): a camera
// component holding its settings; the stand-in player draws nothing.
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity = 0.036f;
        public float blur = 0.0f;
    }
}

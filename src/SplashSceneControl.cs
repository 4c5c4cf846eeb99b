using UnityEngine;
using CoreSystem;

/// <summary>
/// Splash of a node whose scene type runs defaultRootClass.SetSplashSceneStarter: the node's
/// options set the picture, how long it holds and the sound before the scene loads.
/// </summary>
public class SplashSceneControl : SplashSingleControl
{
    public static string imageFile;
    public static float duration;
    public static string soundFile;

    public override void OnOpen()
    {
        if (!string.IsNullOrEmpty(imageFile))
        {
            m_MainImage.sprite = BinaryLoad.LoadResources<Sprite>(imageFile);
        }
        m_intervalTime = duration;
        if (!string.IsNullOrEmpty(soundFile))
        {
            SoundManager5.Instance.PlaySound(string.Empty, soundFile);
        }
        base.OnOpen();
    }
}

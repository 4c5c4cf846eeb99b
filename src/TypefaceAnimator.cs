using UnityEngine;

/// <summary>
/// Plays a text animation on this object's Text over duration seconds after delay seconds.
/// progress runs from 0 to 1; isPlaying is true from Play until progress reaches 1. Setting
/// progress to 1 ends the animation at once.
/// </summary>
public class TypefaceAnimator : MonoBehaviour
{
	public float duration = 1f;
	public float delay;

	private float _progress;
	private float waited;
	private bool playing;

	public float progress
	{
		get { return _progress; }
		set
		{
			_progress = Mathf.Clamp01(value);
			if (_progress >= 1f)
			{
				playing = false;
			}
		}
	}

	public bool isPlaying { get { return playing; } }

	public void Play()
	{
		_progress = 0f;
		waited = 0f;
		playing = true;
	}

	void Update()
	{
		if (!playing) return;
		if (waited < delay)
		{
			waited += Time.deltaTime;
			return;
		}
		progress = duration > 0f ? _progress + Time.deltaTime / duration : 1f;
	}
}

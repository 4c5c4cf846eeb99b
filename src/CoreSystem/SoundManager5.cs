using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem
{
	/// <summary>
	/// The game's sound: a BGM channel, a voice channel, the system sound effects, an ambient loop
	/// ("atoms") and named sound channels, each an AudioSource on this object. Clips come from
	/// BinaryLoad by path (e.g. "bgm/td13_bgm02", "se/SE0856_stagestart"). The object is made on
	/// first use and kept across scenes.
	/// </summary>
	[AddComponentMenu("Core/SoundManager5")]
	public class SoundManager5 : MonoBehaviour
	{
		/// <summary>
		/// One AudioSource and what it plays. The play position is kept here from the simulated
		/// time, so PlayPar reads how far through its clip the channel is (0..1).
		/// </summary>
		public class SoundChannel
		{
			public AudioSource Source;
			/// <summary>
			/// Set while a voice is meant to run on into the next text (the story's background
			/// voice); the option screen stops such a voice when background voice is turned off.
			/// </summary>
			public bool next;

			string m_file;
			float m_startTime;
			float m_pausedPar;

			public SoundChannel(GameObject g)
			{
				Source = g.AddComponent<AudioSource>();
				Source.playOnAwake = false;
			}

			internal string file { get { return m_file; } }

			/// <summary>
			/// Plays file from position par (0..1 of its length), looping or not; with keep, a
			/// file that is already playing goes on as it is.
			/// </summary>
			public void Play(string file, float par, bool loop, bool keep, BinaryLoad.LoadType type)
			{
				if (keep && file == m_file && Source.isPlaying) return;
				Play(BinaryLoad.Load<AudioClip>(file, type), par, loop);
				m_file = file;
			}

			public void Play(AudioClip clip, float par, bool loop)
			{
				m_file = (clip != null) ? clip.name : null;
				Source.Stop();
				Source.clip = clip;
				Source.loop = loop;
				if (clip == null) return;
				m_startTime = Time.time - par * clip.length;
				Source.time = par * clip.length;
				Source.Play();
			}

			public void Stop()
			{
				Source.Stop();
				m_file = null;
				m_pausedPar = 0f;
				next = false;
			}

			public void Pause()
			{
				m_pausedPar = PlayPar();
				Source.Pause();
			}

			/// <summary>
			/// Plays the paused clip on from par.
			/// </summary>
			public void Resume(float par)
			{
				string f = m_file;
				Play(Source.clip, par, Source.loop);
				m_file = f;
			}

			public float PlayPar()
			{
				AudioClip clip = Source.clip;
				if (clip == null || clip.length <= 0f) return 0f;
				if (!Source.isPlaying) return m_pausedPar;
				float t = Time.time - m_startTime;
				return Source.loop ? (t % clip.length) / clip.length : Mathf.Clamp01(t / clip.length);
			}
		}

		private static SoundManager5 m_instance;
		public static SoundManager5 Instance
		{
			get
			{
				if (m_instance == null)
				{
					GameObject g = new GameObject("SoundManager5");
					DontDestroyOnLoad(g);
					g.AddComponent<SoundManager5>();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Inspector setting: movies play without their sound.
		/// </summary>
		[SerializeField]
		private bool m_movieMute = false;

		public SoundChannel bgm { get { Init(); return m_bgm; } }
		public SoundChannel voice { get { Init(); return m_voice; } }

		private SoundChannel m_bgm;
		private SoundChannel m_voice;
		private SoundChannel m_system;
		private SoundChannel m_atoms;
		private Dictionary<string, SoundChannel> m_sounds = new Dictionary<string, SoundChannel>();
		/// <summary>
		/// The scene's BGM, played back after a screen that played its own (SetFadeOutPlayBgm).
		/// </summary>
		private string m_baseBgm;

		void Awake()
		{
			m_instance = this;
			Init();
		}

		void Init()
		{
			if (m_bgm != null) return;
			m_bgm = new SoundChannel(gameObject);
			m_voice = new SoundChannel(gameObject);
			m_system = new SoundChannel(gameObject);
			m_atoms = new SoundChannel(gameObject);
		}

		public bool isMovieMute()
		{
			return m_movieMute;
		}

		public void PlaySystem(AudioClip clip)
		{
			if (clip == null) return;
			Init();
			m_system.Play(clip, 0f, false);
		}

		public void PlaySystem(string file)
		{
			Init();
			m_system.Play(file, 0f, false, false, BinaryLoad.LoadType.Auto);
		}

		/// <summary>
		/// Plays file once on the sound channel named ch (made on first use), after delay seconds.
		/// </summary>
		public void PlaySound(string ch, string file, float delay = 0f, BinaryLoad.LoadType type = BinaryLoad.LoadType.Auto)
		{
			SoundChannel c;
			if (!m_sounds.TryGetValue(ch, out c))
			{
				c = new SoundChannel(gameObject);
				m_sounds[ch] = c;
			}
			if (delay > 0f)
			{
				StartCoroutine(PlayDelayed(c, file, delay, type));
			}
			else
			{
				c.Play(file, 0f, false, false, type);
			}
		}

		IEnumerator PlayDelayed(SoundChannel c, string file, float delay, BinaryLoad.LoadType type)
		{
			yield return new WaitForSeconds(delay);
			c.Play(file, 0f, false, false, type);
		}

		public void StopSound()
		{
			foreach (SoundChannel c in m_sounds.Values)
			{
				c.Stop();
			}
		}

		/// <summary>
		/// Stops everything but the BGM.
		/// </summary>
		public void StopSoundAll()
		{
			Init();
			StopSound();
			m_voice.Stop();
			m_system.Stop();
			m_atoms.Stop();
		}

		public void PlayVoice(string file)
		{
			voice.Play(file, 0f, false, false, BinaryLoad.LoadType.Auto);
		}

		public void StopVoice()
		{
			voice.Stop();
		}

		public void PlayAtoms(string file)
		{
			Init();
			m_atoms.Play(file, 0f, true, true, BinaryLoad.LoadType.Auto);
		}

		public void StopAtoms()
		{
			Init();
			m_atoms.Stop();
		}

		/// <summary>
		/// Plays the scene's BGM, looping, from the start.
		/// </summary>
		public void PlayBgm(string file)
		{
			m_baseBgm = file;
			bgm.Play(file, 0f, true, false, BinaryLoad.LoadType.Auto);
		}

		/// <summary>
		/// Plays a BGM track from position par (the jukebox); the scene's BGM is kept to return to.
		/// </summary>
		public void PlayBgm(string file, float par)
		{
			bgm.Play(file, par, true, false, BinaryLoad.LoadType.Auto);
		}

		/// <summary>
		/// Plays the scene's BGM unless that file is already playing.
		/// </summary>
		public void NewPlayBgm(string file)
		{
			m_baseBgm = file;
			bgm.Play(file, 0f, true, true, BinaryLoad.LoadType.Auto);
		}

		public void PlayPauseBgm(float par)
		{
			bgm.Resume(par);
		}

		public void StopBgm()
		{
			bgm.Stop();
		}

		/// <summary>
		/// Fades the BGM out over t seconds, then plays the scene's BGM again.
		/// </summary>
		public void SetFadeOutPlayBgm(float t)
		{
			StartCoroutine(FadeOutPlayBgm(t));
		}

		IEnumerator FadeOutPlayBgm(float t)
		{
			AudioSource s = bgm.Source;
			float volume = s.volume;
			for (float e = 0f; e < t; e += Time.deltaTime)
			{
				s.volume = volume * (1f - e / t);
				yield return null;
			}
			s.volume = volume;
			if (!string.IsNullOrEmpty(m_baseBgm) && !(bgm.file == m_baseBgm && s.isPlaying))
			{
				bgm.Play(m_baseBgm, 0f, true, false, BinaryLoad.LoadType.Auto);
			}
		}
	}
}

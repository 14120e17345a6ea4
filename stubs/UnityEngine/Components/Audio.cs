// Stand-in for Unity 4's audio: AudioClip, AudioSource, AudioListener, AudioSettings and AudioSpeakerMode.
// Nothing sounds: a source "plays" its clip for the clip's length in game time (Time.deltaTime) and then stops
// unless it loops; a clip's length is 0 unless set, so such a sound ends on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioSpeakerMode
	{
		Raw = 0,
		Mono = 1,
		Stereo = 2,
		Quad = 3,
		Surround = 4,
		Mode5point1 = 5,
		Mode7point1 = 6,
		Prologic = 7
	}

	public sealed class AudioClip : Object
	{
		private float m_fLength;
		public int frequency = 44100;

		// seconds; 0 for a blank placeholder unless set
		public float length { get { return m_fLength; } set { m_fLength = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;

		private bool m_bPlaying;
		private bool m_bPaused;
		private float m_fTime;
		private int m_iStartFrame = -1;
		private double m_dScheduled = -1.0;
		// one-shots still sounding: remaining seconds
		private List<float> m_listOneShots = new List<float>();

		public bool isPlaying { get { return (m_bPlaying && !m_bPaused) || m_listOneShots.Count > 0; } }

		public int timeSamples
		{
			get { return clip != null ? (int)(m_fTime * clip.frequency) : 0; }
			set { m_fTime = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
		}

		public void Play()
		{
			if (m_bPaused && m_bPlaying)
			{
				m_bPaused = false;
				return;
			}
			m_dScheduled = -1.0;
			if (clip == null)
				return;
			m_bPlaying = true;
			m_bPaused = false;
			m_fTime = 0f;
			m_iStartFrame = Time.frameCount;
		}

		public void PlayScheduled(double time)
		{
			if (clip == null)
				return;
			m_bPlaying = true;
			m_bPaused = false;
			m_fTime = 0f;
			m_dScheduled = time;
			m_iStartFrame = Time.frameCount;
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fTime = 0f;
			m_dScheduled = -1.0;
		}

		public void Pause()
		{
			if (m_bPlaying)
				m_bPaused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			m_listOneShots.Add(clip.length);
			m_iStartFrame = Time.frameCount;
		}

		// a temporary object that plays the clip and is destroyed after it
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		internal override void OnEngineAwake()
		{
			if (playOnAwake && enabled && clip != null && !m_bPlaying)
				Play();
		}

		internal override void OnEngineUpdate()
		{
			if (!enabled)
				return;
			if (AudioListener.pause && !ignoreListenerPause)
				return;
			if (m_iStartFrame == Time.frameCount)
				return;
			float dt = Time.deltaTime;

			for (int i = m_listOneShots.Count - 1; i >= 0; i--)
			{
				m_listOneShots[i] -= dt;
				if (m_listOneShots[i] <= 0f)
					m_listOneShots.RemoveAt(i);
			}

			if (!m_bPlaying || m_bPaused)
				return;
			if (m_dScheduled >= 0.0)
			{
				if (AudioSettings.dspTime < m_dScheduled)
					return;
				m_dScheduled = -1.0;
				return;
			}
			float fLength = clip != null ? clip.length : 0f;
			m_fTime += dt * Math.Abs(pitch);
			if (m_fTime >= fLength)
			{
				if (loop && fLength > 0f)
					m_fTime = m_fTime % fLength;
				else if (loop)
					m_fTime = 0f;
				else
				{
					m_bPlaying = false;
					m_fTime = 0f;
				}
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSettings
	{
		public static AudioSpeakerMode speakerMode = AudioSpeakerMode.Stereo;

		// the audio clock in seconds: the engine's real time since the start
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}
}

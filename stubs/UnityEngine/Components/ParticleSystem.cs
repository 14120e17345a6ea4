// Stand-in for Unity 4's (Shuriken) ParticleSystem. Nothing is drawn: the system
// holds its values, plays for its duration in game time (Time.deltaTime * playbackSpeed) and then stops unless it
// loops; it counts its particles (emitted at emissionRate while playing, each living startLifetime seconds).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;

		private bool m_bPlaying;
		private bool m_bPaused;
		private float m_fTime;
		private float m_fEmitAccum;
		private int m_iStartFrame = -1;
		// remaining life of each particle
		private List<float> m_listParticles = new List<float>();

		public int particleCount { get { return m_listParticles.Count; } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			forEach(withChildren, ps => ps.play());
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			forEach(withChildren, ps => ps.stop());
		}

		public void Pause(bool withChildren)
		{
			forEach(withChildren, ps => ps.pause());
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			forEach(withChildren, ps => ps.m_listParticles.Clear());
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			bool bAlive = false;
			forEach(withChildren, ps => { if (ps.m_bPlaying || ps.m_listParticles.Count > 0) bAlive = true; });
			return bAlive;
		}

		public void Emit(int count)
		{
			// Each particle here is only its remaining lifetime, with no position, speed, size or
			// colour, whereas Unity's particles carry all of these.
			for (int i = 0; i < count && m_listParticles.Count < maxParticles; i++)
				m_listParticles.Add(startLifetime);
		}

		// advances the system by t seconds (from the start if restart) and leaves it paused
		public void Simulate(float t, bool withChildren, bool restart)
		{
			forEach(withChildren, ps =>
			{
				if (restart || !ps.m_bPlaying)
				{
					ps.m_listParticles.Clear();
					ps.play();
				}
				ps.m_bPaused = false;
				ps.advance(t);
				ps.m_bPaused = ps.m_bPlaying;
			});
		}

		private void forEach(bool withChildren, Action<ParticleSystem> action)
		{
			action(this);
			if (withChildren)
				forChildren(transform, action);
		}

		private static void forChildren(Transform t, Action<ParticleSystem> action)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				ParticleSystem ps = child.gameObject.GetComponent<ParticleSystem>();
				if (ps != null)
					action(ps);
				forChildren(child, action);
			}
		}

		private void play()
		{
			if (m_bPaused)
			{
				m_bPaused = false;
				return;
			}
			if (m_bPlaying)
				return;
			m_bPlaying = true;
			m_fTime = 0f;
			// the first particle comes out at once
			m_fEmitAccum = 1f;
			m_iStartFrame = Time.frameCount;
		}

		private void stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fTime = 0f;
		}

		private void pause()
		{
			if (m_bPlaying)
				m_bPaused = true;
		}

		/// <summary>
		/// Only emission rate, lifetime, duration, loop and playback speed are read here, so the
		/// shapes, forces and collisions that Unity's particle system applies have no effect.
		/// </summary>
		private void advance(float dt)
		{
			if (m_bPaused)
				return;
			for (int i = m_listParticles.Count - 1; i >= 0; i--)
			{
				m_listParticles[i] -= dt;
				if (m_listParticles[i] <= 0f)
					m_listParticles.RemoveAt(i);
			}
			if (!m_bPlaying)
				return;

			float fEnd = m_fTime + dt;
			if (!loop && fEnd >= duration)
				dt = Math.Max(0f, duration - m_fTime);
			if (enableEmission && emissionRate > 0f)
			{
				m_fEmitAccum += emissionRate * dt;
				int iCount = (int)m_fEmitAccum;
				m_fEmitAccum -= iCount;
				Emit(iCount);
			}
			if (loop)
				m_fTime = duration > 0f ? fEnd % duration : 0f;
			else if (fEnd >= duration)
			{
				m_bPlaying = false;
				m_fTime = duration;
			}
			else
				m_fTime = fEnd;
		}

		// ---- engine side ----

		internal override void OnEngineAwake()
		{
			if (playOnAwake && !m_bPlaying)
				play();
		}

		internal override void OnEngineUpdate()
		{
			if (m_iStartFrame == Time.frameCount)
				return;
			advance(Time.deltaTime * playbackSpeed);
		}
	}
}

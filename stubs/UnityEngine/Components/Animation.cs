// Stand-in for Unity 4's legacy animation: Animation, AnimationState, AnimationClip, AnimationEvent and the enums
// PlayMode, QueueMode, AnimationCullingType. Nothing moves: a playing state's time advances by
// Time.deltaTime * speed each frame; a clip that does not loop ends when its time reaches its length (a blank clip has
// length 0, so it ends on the next frame), firing its AnimationEvents by SendMessage as their time is passed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		BasedOnClipBounds = 2,
		BasedOnUserBounds = 3
	}

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public int intParameter;
		public float floatParameter;
		public string stringParameter = "";
		public Object objectReferenceParameter;

		internal AnimationState m_animationState;

		// the state that fired the event
		public AnimationState animationState { get { return m_animationState; } }
	}

	public sealed class AnimationClip : Object
	{
		private float m_fLength;
		private List<AnimationEvent> m_listEvents = new List<AnimationEvent>();

		public WrapMode wrapMode = WrapMode.Default;

		// seconds; 0 for a blank placeholder unless set
		public float length { get { return m_fLength; } set { m_fLength = value; } }

		public AnimationEvent[] events
		{
			get { return m_listEvents.ToArray(); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt != null)
				m_listEvents.Add(evt);
		}
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_clip;
		internal string m_strName;
		internal int m_iStartFrame = -1;
		internal bool m_bEnabled;
		internal WrapMode m_eWrapMode;

		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;

		public string name { get { return m_strName; } set { m_strName = value; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }

		public WrapMode wrapMode
		{
			get { return m_eWrapMode; }
			set { m_eWrapMode = value; }
		}

		// a state plays while it is enabled
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (value && !m_bEnabled)
					m_iStartFrame = Time.frameCount;
				m_bEnabled = value;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationCullingType cullingType = AnimationCullingType.BasedOnRenderers;

		private AnimationClip m_clip;
		private List<AnimationState> m_listStates = new List<AnimationState>();
		// states waiting for the others to complete
		private List<AnimationState> m_listQueued = new List<AnimationState>();

		// the default clip (it is one of the animation's clips)
		public AnimationClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				if (value != null && getState(value.name) == null)
					AddClip(value, value.name);
			}
		}

		public bool isPlaying
		{
			get
			{
				for (int i = 0; i < m_listStates.Count; i++)
				{
					if (m_listStates[i].m_bEnabled)
						return true;
				}
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get { return getState(name); }
		}

		private AnimationState getState(string name)
		{
			for (int i = 0; i < m_listStates.Count; i++)
			{
				if (m_listStates[i].m_strName == name)
					return m_listStates[i];
			}
			return null;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = getState(name);
			return state != null && state.m_bEnabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState state = getState(newName);
			if (state == null)
			{
				state = new AnimationState();
				state.m_strName = newName;
				m_listStates.Add(state);
			}
			state.m_clip = clip;
			state.m_eWrapMode = clip.wrapMode;
		}

		public void RemoveClip(AnimationClip clip)
		{
			m_listStates.RemoveAll(s => ReferenceEquals(s.m_clip, clip));
			m_listQueued.RemoveAll(s => ReferenceEquals(s.m_clip, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = getState(name);
			return state != null ? state.m_clip : null;
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			if (m_clip == null)
				return false;
			return Play(m_clip.name, mode);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = getState(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			stopOthers(state, mode);
			state.weight = 1f;
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		// the fade is immediate: the others stop now
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public AnimationState PlayQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation, queue, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// Unity makes a new copy of the state for each queued play and returns that copy; this
		/// stub queues and returns the clip's own state. Queuing the same clip twice therefore puts
		/// the same object in the queue twice, and changing the returned state's speed or time also
		/// changes the state that the indexer returns for that name.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = getState(animation);
			if (state == null)
				return null;
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				state.time = 0f;
				Play(animation, mode);
			}
			else
				m_listQueued.Add(state);
			return state;
		}

		/// <summary>
		/// In Unity the queued clip fades in over about 0.3 seconds; here it only calls PlayQueued,
		/// so it starts at full weight once the others have stopped, with no fade.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public void Stop()
		{
			m_listQueued.Clear();
			for (int i = 0; i < m_listStates.Count; i++)
			{
				m_listStates[i].m_bEnabled = false;
				m_listStates[i].time = 0f;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_listStates).GetEnumerator();
		}

		private void stopOthers(AnimationState state, PlayMode mode)
		{
			for (int i = 0; i < m_listStates.Count; i++)
			{
				AnimationState other = m_listStates[i];
				if (ReferenceEquals(other, state))
					continue;
				if (mode == PlayMode.StopAll || other.layer == state.layer)
				{
					other.m_bEnabled = false;
					other.time = 0f;
				}
			}
		}

		// ---- engine side ----

		internal override void OnEngineAwake()
		{
			if (playAutomatically && enabled && m_clip != null && !isPlaying)
				Play();
		}

		internal override void OnEngineUpdate()
		{
			if (!enabled)
				return;
			float dt = Time.deltaTime;
			int iFrame = Time.frameCount;
			AnimationState[] arStates = m_listStates.ToArray();
			for (int i = 0; i < arStates.Length; i++)
			{
				AnimationState state = arStates[i];
				if (!state.m_bEnabled || state.m_iStartFrame == iFrame)
					continue;
				advance(state, dt * state.speed);
			}

			if (m_listQueued.Count > 0 && !isPlaying)
			{
				AnimationState next = m_listQueued[0];
				m_listQueued.RemoveAt(0);
				if (m_listStates.Contains(next))
				{
					next.time = 0f;
					Play(next.m_strName);
				}
			}
		}

		private void advance(AnimationState state, float delta)
		{
			float fLength = state.length;
			float fFrom = state.time;
			float fTo = fFrom + delta;
			WrapMode eWrap = state.m_eWrapMode != WrapMode.Default ? state.m_eWrapMode : (wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once);
			bool bLoops = eWrap == WrapMode.Loop || eWrap == WrapMode.PingPong || eWrap == WrapMode.ClampForever;

			if (delta >= 0f)
			{
				if (eWrap == WrapMode.Loop && fLength > 0f && fTo >= fLength)
				{
					// to the end, then around from the start
					fireEvents(state, fFrom, fLength, true);
					float fRest = fTo % fLength;
					fireEvents(state, 0f, fRest, false);
					state.time = fRest;
					return;
				}
				bool bEnds = !bLoops && fTo >= fLength;
				fireEvents(state, fFrom, bEnds ? fLength : fTo, bEnds);
				state.time = fTo;
				if (bEnds)
				{
					state.m_bEnabled = false;
					state.time = 0f;
				}
			}
			else
			{
				bool bEnds = !bLoops && fTo <= 0f;
				state.time = bEnds ? 0f : fTo;
				if (bEnds)
					state.m_bEnabled = false;
			}
		}

		// events with fFrom <= time < fTo (or <= fTo at the end of the clip)
		private void fireEvents(AnimationState state, float fFrom, float fTo, bool bInclusiveEnd)
		{
			if (state.m_clip == null)
				return;
			AnimationEvent[] arEvents = state.m_clip.events;
			for (int i = 0; i < arEvents.Length; i++)
			{
				AnimationEvent evt = arEvents[i];
				if (evt.time >= fFrom && (evt.time < fTo || (bInclusiveEnd && evt.time <= fTo)))
				{
					evt.m_animationState = state;
					sendEvent(evt);
				}
			}
		}

		// the argument is chosen by the receiving method's parameter, as Unity does
		private void sendEvent(AnimationEvent evt)
		{
			object arg = null;
			MethodInfo method = findReceiver(evt.functionName);
			if (method != null)
			{
				ParameterInfo[] arParams = method.GetParameters();
				if (arParams.Length == 1)
				{
					Type t = arParams[0].ParameterType;
					if (t == typeof(AnimationEvent))
						arg = evt;
					else if (t == typeof(string))
						arg = evt.stringParameter;
					else if (t == typeof(float))
						arg = evt.floatParameter;
					else if (t == typeof(int))
						arg = evt.intParameter;
					else if (t.IsEnum)
						arg = Enum.ToObject(t, evt.intParameter);
					else if (typeof(Object).IsAssignableFrom(t))
						arg = evt.objectReferenceParameter;
				}
			}
			gameObject.SendMessage(evt.functionName, arg, SendMessageOptions.DontRequireReceiver);
		}

		private MethodInfo findReceiver(string strName)
		{
			MonoBehaviour[] arBehaviours = gameObject.GetComponents<MonoBehaviour>();
			for (int i = 0; i < arBehaviours.Length; i++)
			{
				MethodInfo[] arMethods = Engine.findMethods(arBehaviours[i].GetType(), strName);
				if (arMethods.Length > 0)
					return arMethods[0];
			}
			return null;
		}
	}
}

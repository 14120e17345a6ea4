// Stand-in for Unity 4's Component, Behaviour and MonoBehaviour: a component belongs to one GameObject and reaches
// its siblings; a Behaviour can be enabled and disabled (OnEnable / OnDisable); a MonoBehaviour is a game script
// whose messages (Awake, Start, Update, ...) the frame loop finds by name, and which runs coroutines and repeated calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_goThis;
		internal bool m_bAwoken;
		internal bool m_bPendingWake;

		public GameObject gameObject
		{
			get { return m_goThis; }
		}

		public Transform transform
		{
			get { return (object)m_goThis != null ? m_goThis.m_transform : null; }
		}

		internal override string getName()
		{
			return (object)m_goThis != null ? m_goThis.m_strName : m_strName;
		}

		internal override void setName(string value)
		{
			if ((object)m_goThis != null)
				m_goThis.m_strName = value;
			else
				m_strName = value;
		}

		// called by the frame loop once a frame while the object is active (animation, audio and particles advance)
		internal virtual void OnEngineUpdate()
		{
		}

		// called once when the component is woken, after its Awake (audio, animation and particles that play on awake)
		internal virtual void OnEngineAwake()
		{
		}

		public T GetComponent<T>()
		{
			return m_goThis.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_goThis.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_goThis.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_goThis.GetComponentsInChildren<T>(includeInactive);
		}

		// ---- the Unity 4 shortcuts ----

		public Camera camera
		{
			get { return m_goThis.GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return m_goThis.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return m_goThis.GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return m_goThis.GetComponent<Rigidbody>(); }
		}

		public GUIText guiText
		{
			get { return m_goThis.GetComponent<GUIText>(); }
		}
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;
		internal bool m_bEnableCalled;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if ((object)m_goThis == null)
					return;
				if (value)
					Engine.wakeComponent(this);
				else
					Engine.disableBehaviour(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bStarted;

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.startCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.stopAllCoroutines(this);
		}

		// ---- InvokeRepeating ----

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.addInvoke(this, methodName, time, repeatRate);
		}
	}
}

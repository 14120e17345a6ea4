// Stand-in for Unity 4's GameObject: a named, tagged, layered object with a Transform and a list of components;
// SetActive / activeSelf / activeInHierarchy (sending Awake, OnEnable and OnDisable as Unity does), AddComponent,
// GetComponent(s)(InChildren), Find / FindWithTag, SendMessage, CreatePrimitive and the Unity 4 shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal List<Component> m_listComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bIsAsset;
		internal bool m_bDontDestroyOnLoad;
		internal bool m_bDestroying;
		internal int m_iSeq;
		private string m_strTag = "Untagged";
		private int m_iLayer;

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_strName = name;
			Engine.registerGameObject(this);
			m_transform = new Transform();
			Engine.attachComponent(this, m_transform);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_strTag; }
			set { m_strTag = value; }
		}

		public int layer
		{
			get { return m_iLayer; }
			set { m_iLayer = value; }
		}

		// ---- activation ----

		public bool activeSelf
		{
			get { return m_bActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_transform;
				while ((object)t != null)
				{
					if (!t.m_goThis.m_bActiveSelf)
						return false;
					t = t.m_transParent;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
				return;
			List<GameObject> list = Engine.collectTree(this);
			bool[] arBefore = Engine.activeStates(list);
			m_bActiveSelf = value;
			Engine.applyActivation(list, arBefore);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.addComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_listComponents.Count; i++)
			{
				if (type.IsInstanceOfType(m_listComponents[i]))
					return m_listComponents[i];
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<Component> list = new List<Component>();
			Engine.componentsOf(this, typeof(T), list);
			return Engine.toArray<T>(list);
		}

		public T GetComponentInChildren<T>()
		{
			List<Component> list = new List<Component>();
			Engine.componentsInChildren(this, typeof(T), false, list);
			return list.Count > 0 ? (T)(object)list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Engine.componentsInChildren(this, typeof(T), includeInactive, list);
			return Engine.toArray<T>(list);
		}

		// ---- the Unity 4 shortcuts ----

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		// ---- messages ----

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.sendMessage(this, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.sendMessage(this, methodName, null, options);
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			return Engine.findGameObject(delegate (GameObject go) { return go.m_strName == name; });
		}

		// the first active object with the tag
		public static GameObject FindWithTag(string tag)
		{
			// Any string is accepted as a tag here, and the tag setter takes any string as well;
			// Unity throws a UnityException when a tag is not defined in the tag manager.
			return Engine.findGameObject(delegate (GameObject go) { return go.m_strTag == tag; });
		}

		// ---- primitives ----

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			// Every primitive type gets a SphereCollider here; Unity gives each type its own
			// collider, such as a BoxCollider for a cube or a CapsuleCollider for a capsule.
			go.AddComponent<SphereCollider>();
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}

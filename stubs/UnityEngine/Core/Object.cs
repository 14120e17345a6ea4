// Stand-in for Unity 4's UnityEngine.Object: the base of every engine object. Names, instance ids, Unity's
// "a destroyed object compares equal to null", Instantiate (clones an object tree and its components' fields),
// Destroy (at the end of the frame, or later), DestroyImmediate, DontDestroyOnLoad and FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_iNextInstanceID;

		internal int m_iInstanceID;
		internal bool m_bDestroyed;
		internal string m_strName = "";

		public Object()
		{
			m_iInstanceID = newInstanceID();
		}

		internal static int newInstanceID()
		{
			return ++s_iNextInstanceID;
		}

		/// <summary>
		/// The base getName and setName ignore m_bDestroyed, so a destroyed object still gives and
		/// takes its name here, whereas Unity throws a MissingReferenceException.
		/// </summary>
		public string name
		{
			get { return getName(); }
			set { setName(value); }
		}

		internal virtual string getName()
		{
			return m_strName;
		}

		internal virtual void setName(string value)
		{
			m_strName = value;
		}

		public int GetInstanceID()
		{
			return m_iInstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode()
		{
			return m_iInstanceID;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (other != null && (object)obj == null)
				return false;
			return compare(this, obj);
		}

		private static bool alive(Object obj)
		{
			return (object)obj != null && !obj.m_bDestroyed;
		}

		private static bool compare(Object a, Object b)
		{
			if ((object)a == null && (object)b == null)
				return true;
			if ((object)b == null)
				return !alive(a);
			if ((object)a == null)
				return !alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b)
		{
			return compare(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !compare(a, b);
		}

		public static implicit operator bool(Object exists)
		{
			return alive(exists);
		}

		// ---- creating and destroying ----

		public static Object Instantiate(Object original)
		{
			return Cloner.instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null)
				return;
			Engine.queueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.destroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component comp = target as Component;
			if ((object)comp != null)
				go = comp.m_goThis;
			if ((object)go != null)
				go.m_bDontDestroyOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.findObjectsOfType(type).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> list = Engine.findObjectsOfType(typeof(T));
			T[] arr = new T[list.Count];
			for (int i = 0; i < arr.Length; i++)
				arr[i] = (T)list[i];
			return arr;
		}

		// a plain copy of an engine asset (material, texture, ...) for Instantiate
		internal Object cloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_iInstanceID = newInstanceID();
			copy.m_bDestroyed = false;
			return copy;
		}
	}
}

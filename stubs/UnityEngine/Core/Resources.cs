// Stand-in for Unity 4's Resources and TextAsset. Resources.Load returns what the host registered under the path
// (EngineHost.RegisterResource), else a blank placeholder of the asked type named after the path (an empty
// GameObject asset for GameObject / Object, a blank Texture2D, AudioClip, TextAsset, Material, ...), or null when
// the asked type is one of the game's own classes that the host did not register.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private string m_strText = "";

		internal TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_strText = text != null ? text : "";
		}

		public string text
		{
			get { return m_strText; }
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_dictRegistered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, Object> s_dictPlaceholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (s_dictRegistered.TryGetValue(path, out asset) && asset != null)
			{
				if (systemTypeInstance.IsInstanceOfType(asset))
					return asset;
				GameObject go = asset as GameObject;
				if ((object)go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				{
					Component comp = go.GetComponent(systemTypeInstance);
					if ((object)comp != null)
						return comp;
				}
			}
			return placeholder(path, systemTypeInstance);
		}

		private static Object placeholder(string path, Type type)
		{
			if (type.Assembly != typeof(Object).Assembly || type.IsAbstract && type != typeof(Object))
				return null;
			string strKey = path + "|" + type.FullName;
			Object asset;
			if (s_dictPlaceholders.TryGetValue(strKey, out asset) && asset != null)
				return asset;

			int iSlash = path.LastIndexOf('/');
			string strName = iSlash >= 0 ? path.Substring(iSlash + 1) : path;
			if (type == typeof(Object) || type == typeof(GameObject))
				asset = EngineHost.BuildAsset<GameObject>(delegate { return new GameObject(strName); });
			else if (typeof(Component).IsAssignableFrom(type))
				asset = EngineHost.BuildAsset<Component>(delegate { return new GameObject(strName).AddComponent(type); });
			else
			{
				asset = Engine.createBlank(type);
				asset.name = strName;
			}
			s_dictPlaceholders[strKey] = asset;
			return asset;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static void UnloadUnusedAssets()
		{
		}

		internal static void reset()
		{
			s_dictRegistered.Clear();
			s_dictPlaceholders.Clear();
		}
	}
}

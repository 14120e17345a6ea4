// Stand-in for Unity 4's rendering types: Renderer (MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer),
// MeshFilter, Material, Shader, Texture, Texture2D, Light, TextMesh, GUIElement, GUIText, LightmapSettings and
// LightmapData. They hold their values and draw nothing; a renderer counts as visible while its bounds are in the
// main camera's view (OnBecameVisible / OnBecameInvisible are sent on a change). Textures are blank placeholders that
// keep their size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_bEnabled = true;
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

		public int sortingOrder;
		public int lightmapIndex = -1;

		private Material[] m_arSharedMaterials;
		private bool m_bInstanced;

		public bool isVisible { get { return s_setVisible.Contains(this); } }

		// a unit cube at the transform, scaled by its lossyScale
		public Bounds bounds
		{
			// Unity takes a renderer's bounds from its mesh or drawn shape. Here every renderer,
			// lines and trails included, gets this cube, so visibility follows only the
			// transform's position, rotation and scale.
			get { return Physics.worldBounds(transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f)); }
		}

		public Material sharedMaterial
		{
			get
			{
				Material[] ar = sharedMaterials;
				return ar.Length > 0 ? ar[0] : null;
			}
			set
			{
				m_arSharedMaterials = new Material[] { value };
				m_bInstanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				if (m_arSharedMaterials == null)
					m_arSharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")) };
				return m_arSharedMaterials;
			}
		}

		// the renderer's own copy of its shared material(s), made on first use as Unity does
		public Material material
		{
			get
			{
				Material[] ar = materials;
				return ar.Length > 0 ? ar[0] : null;
			}
			set
			{
				m_arSharedMaterials = new Material[] { value };
				m_bInstanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] ar = sharedMaterials;
				if (!m_bInstanced)
				{
					for (int i = 0; i < ar.Length; i++)
					{
						if (ar[i] != null)
						{
							Material mat = new Material(ar[i]);
							mat.name = ar[i].name + " (Instance)";
							ar[i] = mat;
						}
					}
					m_bInstanced = true;
				}
				return (Material[])ar.Clone();
			}
			set
			{
				m_arSharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
				m_bInstanced = true;
			}
		}

		// ---- engine side ----

		private static HashSet<Renderer> s_setVisible = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);

		internal static void reset()
		{
			s_setVisible.Clear();
		}

		// called by the frame loop each frame
		internal static void UpdateVisibility()
		{
			// Only the main camera counts, whereas Unity's isVisible and OnBecameVisible also
			// count any other camera, including the Scene view's.
			Camera cam = Camera.main;
			// the camera's pose, taken once for all renderers
			Quaternion qToCam = cam != null ? Quaternion.Inverse(cam.transform.rotation) : Quaternion.identity;
			Vector3 v3Cam = cam != null ? cam.transform.position : Vector3.zero;
			HashSet<Renderer> setNow = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
			List<Renderer> listBecame = new List<Renderer>();
			Renderer[] all = Object.FindObjectsOfType<Renderer>();
			for (int i = 0; i < all.Length; i++)
			{
				Renderer r = all[i];
				if (!r.enabled || cam == null || !inView(cam, qToCam, v3Cam, r.bounds))
					continue;
				setNow.Add(r);
				if (!s_setVisible.Contains(r))
					listBecame.Add(r);
			}

			List<Renderer> listLost = new List<Renderer>();
			foreach (Renderer r in s_setVisible)
			{
				if (!setNow.Contains(r))
					listLost.Add(r);
			}
			s_setVisible = setNow;

			for (int i = 0; i < listLost.Count; i++)
			{
				Renderer r = listLost[i];
				if (r != null && r.gameObject != null)
					r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
			for (int i = 0; i < listBecame.Count; i++)
			{
				Renderer r = listBecame[i];
				if (r != null && r.gameObject != null)
					r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		// the bounds' centre or one of its corners lies inside the camera's view
		private static bool inView(Camera cam, Quaternion qToCam, Vector3 v3Cam, Bounds b)
		{
			// Unity tests the box against the view's planes, so a box that encloses the view
			// counts as visible there even when its centre and every corner lie outside the view.
			// Here such a box counts as hidden.
			Vector3 c = b.center;
			Vector3 e = b.extents;
			if (pointInView(cam, qToCam, v3Cam, c))
				return true;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = new Vector3(c.x + ((i & 1) != 0 ? e.x : -e.x), c.y + ((i & 2) != 0 ? e.y : -e.y), c.z + ((i & 4) != 0 ? e.z : -e.z));
				if (pointInView(cam, qToCam, v3Cam, p))
					return true;
			}
			return false;
		}

		// what WorldToViewportPoint gives, from the camera's pose taken once a frame
		private static bool pointInView(Camera cam, Quaternion qToCam, Vector3 v3Cam, Vector3 p)
		{
			Vector3 v = cam.localToViewport(qToCam * (p - v3Cam));
			return v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_arPositions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_arPositions, Math.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_arPositions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_arPositions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Shader : Object
	{
		private static Dictionary<string, Shader> s_dictShaders = new Dictionary<string, Shader>();

		// a shader of that name (the same one for the same name)
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			// Unity returns null for a name with no shader. Here any non-null name yields a
			// shader, so a misspelt name goes unnoticed.
			if (!s_dictShaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				s_dictShaders[name] = shader;
			}
			return shader;
		}

		// nothing is drawn: a keyword changes nothing
		public static void EnableKeyword(string keyword)
		{
		}

		public static void DisableKeyword(string keyword)
		{
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;

		private Dictionary<string, object> m_dictProps = new Dictionary<string, object>();

		// a blank placeholder (Resources.Load)
		private Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			if (source == null)
				return;
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			m_dictProps = new Dictionary<string, object>(source.m_dictProps);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_dictProps[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			object o;
			if (m_dictProps.TryGetValue(propertyName, out o))
			{
				if (o is Color)
					return (Color)o;
				if (o is Vector4)
				{
					Vector4 v = (Vector4)o;
					return new Color(v.x, v.y, v.z, v.w);
				}
			}
			return propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			m_dictProps[propertyName] = vector;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_dictProps[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			object o;
			if (m_dictProps.TryGetValue(propertyName, out o) && o is float)
				return (float)o;
			return 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_dictProps[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			object o;
			if (m_dictProps.TryGetValue(propertyName, out o))
				return o as Texture;
			return null;
		}
	}

	public class Texture : Object
	{
		internal int m_iWidth = 1;
		internal int m_iHeight = 1;

		public virtual int width { get { return m_iWidth; } set { m_iWidth = value; } }
		public virtual int height { get { return m_iHeight; } set { m_iHeight = value; } }
	}

	public class Texture2D : Texture
	{
		// a blank placeholder (Resources.Load, WWW.texture)
		private Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			m_iWidth = width;
			m_iHeight = height;
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 0.5f;
		public float shadowStrength = 1f;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public sealed class LightmapSettings
	{
		private static LightmapData[] s_arLightmaps = new LightmapData[0];

		public static LightmapData[] lightmaps
		{
			get { return s_arLightmaps; }
			set { s_arLightmaps = value != null ? value : new LightmapData[0]; }
		}
	}
}

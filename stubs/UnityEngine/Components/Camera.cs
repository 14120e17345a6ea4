// Stand-in for Unity 4's Camera (with CameraClearFlags and DepthTextureMode): holds its settings and does a real
// perspective / orthographic projection from its transform (looking along +Z, screen origin bottom-left, pixels
// of Screen.width x Screen.height). It renders nothing.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public int eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public DepthTextureMode depthTextureMode = DepthTextureMode.None;

		private float m_fAspect = -1f;

		// the enabled camera tagged "MainCamera", else the first enabled camera
		public static Camera main
		{
			get
			{
				Camera[] arCams = allCameras;
				for (int i = 0; i < arCams.Length; i++)
				{
					if (arCams[i].gameObject.tag == "MainCamera")
						return arCams[i];
				}
				return arCams.Length > 0 ? arCams[0] : null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				Object[] all = Object.FindObjectsOfType(typeof(Camera));
				System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
				for (int i = 0; i < all.Length; i++)
				{
					Camera c = all[i] as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy)
						list.Add(c);
				}
				return list.ToArray();
			}
		}

		public float aspect
		{
			get
			{
				if (m_fAspect > 0f)
					return m_fAspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { m_fAspect = value; }
		}

		public void ResetAspect()
		{
			m_fAspect = -1f;
		}

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width;
				float h = Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
			set
			{
				float w = Screen.width;
				float h = Screen.height;
				rect = new Rect(w > 0f ? value.x / w : 0f, h > 0f ? value.y / h : 0f, w > 0f ? value.width / w : 0f, h > 0f ? value.height / h : 0f);
			}
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		// half width and height of the view at the given depth
		private void halfExtents(float z, out float halfW, out float halfH)
		{
			if (orthographic)
				halfH = orthographicSize;
			else
				halfH = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0) * z;
			halfW = halfH * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfW;
			float halfH;
			halfExtents(local.z, out halfW, out halfH);
			float x = halfW != 0f ? 0.5f + local.x / (2f * halfW) : 0.5f;
			float y = halfH != 0f ? 0.5f + local.y / (2f * halfH) : 0.5f;
			return new Vector3(x, y, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfW;
			float halfH;
			halfExtents(position.z, out halfW, out halfH);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 v3Near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Transform t = transform;
			if (orthographic)
				return new Ray(v3Near, t.rotation * Vector3.forward);
			return new Ray(v3Near, v3Near - t.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}

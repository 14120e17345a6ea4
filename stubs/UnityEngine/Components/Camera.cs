// Stand-in for Unity 4's Camera (with DepthTextureMode): holds its settings and does a real perspective projection
// from its transform (looking along +Z, screen origin bottom-left, the full screen of Screen.width x Screen.height
// pixels). It renders nothing.
using System;

namespace UnityEngine
{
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
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int eventMask = -1;
		public DepthTextureMode depthTextureMode = DepthTextureMode.None;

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
				return Array.FindAll(Object.FindObjectsOfType<Camera>(), delegate (Camera c) { return c.enabled; });
			}
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(0f, 0f, Screen.width, Screen.height); }
		}

		// half width and height of the view at the given depth
		private void halfExtents(float z, out float halfW, out float halfH)
		{
			halfH = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0) * z;
			halfW = halfH * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			return localToViewport(Quaternion.Inverse(t.rotation) * (position - t.position));
		}

		// a point in the camera's own space (looking along +Z) to the viewport
		internal Vector3 localToViewport(Vector3 local)
		{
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

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 v3Near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(v3Near, v3Near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}

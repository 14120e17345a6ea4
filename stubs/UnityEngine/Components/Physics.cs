// Stand-in for Unity 4's physics: Collider, SphereCollider, BoxCollider, CapsuleCollider, Rigidbody, ForceMode,
// RaycastHit and Physics. Plain overlap tests between the collider shapes each frame (trigger messages),
// ray tests against the same shapes, and a simple integration of non-kinematic rigidbodies.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public class Collider : Component
	{
		private bool m_bEnabled = true;
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
					t = t.parent;
				}
				return null;
			}
		}

		// world axis-aligned bounds
		public Bounds bounds { get { return worldBounds(); } }

		internal virtual Bounds worldBounds()
		{
			Vector3 center;
			Vector3 halfSize;
			localBox(out center, out halfSize);
			return Physics.worldBounds(transform, center, halfSize);
		}

		// the shape's box in local space (centre and half size, before the transform's scale)
		internal virtual void localBox(out Vector3 center, out Vector3 halfSize)
		{
			center = Vector3.zero;
			halfSize = new Vector3(0.5f, 0.5f, 0.5f);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			if (!intersectRay(ray, out t) || t > distance)
				return false;
			hitInfo.m_Point = ray.origin + ray.direction * t;
			hitInfo.m_Distance = t;
			hitInfo.m_Collider = this;
			return true;
		}

		// ray against the shape; default: the oriented local box
		internal virtual bool intersectRay(Ray ray, out float distance)
		{
			Vector3 center;
			Vector3 halfSize;
			localBox(out center, out halfSize);
			return Physics.rayBox(ray, transform, center, halfSize, out distance);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void localBox(out Vector3 c, out Vector3 halfSize)
		{
			c = center;
			halfSize = new Vector3(radius, radius, radius);
		}

		internal Vector3 worldCenter { get { return Physics.worldPoint(transform, center); } }
		internal float worldRadius { get { return radius * Physics.maxAbs(transform.lossyScale); } }

		internal override Bounds worldBounds()
		{
			float r = worldRadius;
			return new Bounds(worldCenter, new Vector3(r * 2f, r * 2f, r * 2f));
		}

		internal override bool intersectRay(Ray ray, out float distance)
		{
			return Physics.raySphere(ray, worldCenter, worldRadius, out distance);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void localBox(out Vector3 c, out Vector3 halfSize)
		{
			c = center;
			halfSize = size * 0.5f;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		// 0: X, 1: Y, 2: Z
		public int direction = 1;

		/// <summary>
		/// The capsule is handled as this box for its bounds and ray tests, so a ray can hit the
		/// box's corners beyond the rounded ends, unlike Unity's capsule test.
		/// </summary>
		internal override void localBox(out Vector3 c, out Vector3 halfSize)
		{
			c = center;
			float h = Math.Max(height * 0.5f, radius);
			if (direction == 0)
				halfSize = new Vector3(h, radius, radius);
			else if (direction == 2)
				halfSize = new Vector3(radius, radius, h);
			else
				halfSize = new Vector3(radius, h, radius);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;

		// force and acceleration applied at the next step
		internal Vector3 m_v3Acceleration = Vector3.zero;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					m_v3Acceleration = m_v3Acceleration + force / (mass > 0f ? mass : 1f);
					break;
				case ForceMode.Acceleration:
					m_v3Acceleration = m_v3Acceleration + force;
					break;
				case ForceMode.Impulse:
					velocity = velocity + force / (mass > 0f ? mass : 1f);
					break;
				case ForceMode.VelocityChange:
					velocity = velocity + force;
					break;
			}
		}

		// a ray from the centre of this body's colliders along the direction, against every other collider
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			// Unity sweeps the body's whole collider shapes. This casts one thin ray from the
			// centre, so it misses things that only the shape's edges would touch.
			Vector3 origin = transform.position;
			Collider own = gameObject.GetComponent<Collider>();
			if (own != null)
				origin = own.bounds.center;
			return Physics.raycast(new Ray(origin, direction), out hitInfo, distance, -1, this);
		}

		/// <summary>
		/// Velocity and position change only through forces, gravity and drag. Unity would also
		/// push bodies apart where solid colliders meet, so here bodies pass through one another
		/// and no OnCollision messages are sent.
		/// </summary>
		internal void step(float dt)
		{
			if (isKinematic)
			{
				m_v3Acceleration = Vector3.zero;
				return;
			}
			Vector3 v = velocity + m_v3Acceleration * dt;
			m_v3Acceleration = Vector3.zero;
			if (useGravity)
				v = v + Physics.gravity * dt;
			v = v * Math.Max(0f, 1f - drag * dt);
			velocity = v;
			Transform t = transform;
			t.position = t.position + v * dt;

			Vector3 w = angularVelocity * Math.Max(0f, 1f - angularDrag * dt);
			angularVelocity = w;
			float fSpeed = w.magnitude;
			if (fSpeed > 0f)
				t.rotation = Quaternion.AngleAxis(fSpeed * dt * (180f / (float)Math.PI), w / fSpeed) * t.rotation;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return raycast(ray, out hitInfo, distance, layerMask, null);
		}

		// ---- engine side ----

		private sealed class Pair
		{
			public Collider a;
			public Collider b;
			public GameObject goA;
			public GameObject goB;
			public GameObject goRbA;
			public GameObject goRbB;

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
			}

			public override bool Equals(object obj)
			{
				Pair p = obj as Pair;
				return p != null && ReferenceEquals(p.a, a) && ReferenceEquals(p.b, b);
			}
		}

		private static HashSet<Pair> s_setPairs = new HashSet<Pair>();

		internal static void reset()
		{
			s_setPairs.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		internal static List<Collider> liveColliders()
		{
			List<Collider> list = new List<Collider>();
			Collider[] all = Object.FindObjectsOfType<Collider>();
			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].enabled)
					list.Add(all[i]);
			}
			return list;
		}

		// called by the frame loop after FixedUpdate
		internal static void Simulate()
		{
			// Bodies move by Time.deltaTime once per call, whereas Unity's physics advances in
			// steps of Time.fixedDeltaTime.
			float dt = Time.deltaTime;
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			for (int i = 0; i < bodies.Length; i++)
				bodies[i].step(dt);

			List<Collider> cols = liveColliders();
			cols.Sort((x, y) => x.GetInstanceID().CompareTo(y.GetInstanceID()));
			Rigidbody[] rbs = new Rigidbody[cols.Count];
			Bounds[] arBounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				rbs[i] = cols[i].attachedRigidbody;
				arBounds[i] = cols[i].bounds;
			}

			HashSet<Pair> setNow = new HashSet<Pair>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i];
					Collider b = cols[j];
					// Pairs with no rigidbody on either side still get trigger messages here,
					// while Unity sends them only when at least one of the two colliders has a
					// rigidbody.
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (ReferenceEquals(a.gameObject, b.gameObject))
						continue;
					if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j]))
						continue;
					if (!boundsOverlap(arBounds[i], arBounds[j]) || !overlap(a, b))
						continue;
					Pair p = new Pair();
					p.a = a;
					p.b = b;
					p.goA = a.gameObject;
					p.goB = b.gameObject;
					p.goRbA = rbs[i] != null ? rbs[i].gameObject : null;
					p.goRbB = rbs[j] != null ? rbs[j].gameObject : null;
					setNow.Add(p);
				}
			}

			// a collider switched off, deactivated or destroyed inside a trigger leaves it without OnTriggerExit, as in Unity
			HashSet<Collider> setLive = new HashSet<Collider>(cols, ReferenceEqualityComparer.Instance);
			List<Pair> listExit = new List<Pair>();
			foreach (Pair p in s_setPairs)
			{
				if (!setNow.Contains(p) && setLive.Contains(p.a) && setLive.Contains(p.b))
					listExit.Add(p);
			}
			List<Pair> listEnter = new List<Pair>();
			List<Pair> listStay = new List<Pair>();
			foreach (Pair p in setNow)
			{
				if (s_setPairs.Contains(p))
					listStay.Add(p);
				else
					listEnter.Add(p);
			}
			s_setPairs = setNow;

			for (int i = 0; i < listExit.Count; i++)
				send(listExit[i], "OnTriggerExit");
			for (int i = 0; i < listEnter.Count; i++)
				send(listEnter[i], "OnTriggerEnter");
			for (int i = 0; i < listStay.Count; i++)
				send(listStay[i], "OnTriggerStay");
		}

		private static void send(Pair p, string strMessage)
		{
			sendTo(p.goA, p.goRbA, strMessage, p.b);
			sendTo(p.goB, p.goRbB, strMessage, p.a);
		}

		private static void sendTo(GameObject go, GameObject goRb, string strMessage, Collider other)
		{
			if (go != null)
				go.SendMessage(strMessage, other, SendMessageOptions.DontRequireReceiver);
			if (goRb != null && !ReferenceEquals(goRb, go))
				goRb.SendMessage(strMessage, other, SendMessageOptions.DontRequireReceiver);
		}

		internal static bool raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask, Rigidbody ignore)
		{
			hitInfo = new RaycastHit();
			bool bHit = false;
			float fBest = distance;
			List<Collider> cols = liveColliders();
			for (int i = 0; i < cols.Count; i++)
			{
				Collider c = cols[i];
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				if (ignore != null && ReferenceEquals(c.attachedRigidbody, ignore))
					continue;
				float t;
				if (!c.intersectRay(ray, out t) || t > fBest)
					continue;
				if (bHit && t == fBest)
					continue;
				bHit = true;
				fBest = t;
				hitInfo.m_Point = ray.origin + ray.direction * t;
				hitInfo.m_Distance = t;
				hitInfo.m_Collider = c;
			}
			return bHit;
		}

		// ---- shapes ----

		internal static float maxAbs(Vector3 v)
		{
			return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
		}

		internal static Vector3 worldPoint(Transform t, Vector3 local)
		{
			return t.position + t.rotation * Vector3.Scale(local, t.lossyScale);
		}

		// world point to the local space of the transform (scale included)
		internal static Vector3 localPoint(Transform t, Vector3 world)
		{
			return localVector(t, world - t.position);
		}

		internal static Vector3 localVector(Transform t, Vector3 world)
		{
			return Transform.divide(Quaternion.Inverse(t.rotation) * world, t.lossyScale);
		}

		internal static Bounds worldBounds(Transform t, Vector3 center, Vector3 halfSize)
		{
			Vector3 s = t.lossyScale;
			Quaternion q = t.rotation;
			Vector3 ax = q * new Vector3(halfSize.x * s.x, 0f, 0f);
			Vector3 ay = q * new Vector3(0f, halfSize.y * s.y, 0f);
			Vector3 az = q * new Vector3(0f, 0f, halfSize.z * s.z);
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.position + q * Vector3.Scale(center, s), ext * 2f);
		}

		private static bool boundsOverlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center;
			Vector3 e = a.extents + b.extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}

		internal static bool overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider;
			SphereCollider sb = b as SphereCollider;
			if (sa != null && sb != null)
			{
				float r = sa.worldRadius + sb.worldRadius;
				return (sa.worldCenter - sb.worldCenter).sqrMagnitude <= r * r;
			}
			if (sa != null && b is BoxCollider)
				return sphereBox(sa, (BoxCollider)b);
			if (sb != null && a is BoxCollider)
				return sphereBox(sb, (BoxCollider)a);
			if (sa != null && b is CapsuleCollider)
				return sphereCapsule(sa, (CapsuleCollider)b);
			if (sb != null && a is CapsuleCollider)
				return sphereCapsule(sb, (CapsuleCollider)a);
			// Any pair without a sphere, such as box against box, box against capsule or capsule
			// against capsule, is tested by world axis-aligned bounds. Rotated shapes can
			// therefore count as touching where Unity's exact tests would not.
			return boundsOverlap(a.bounds, b.bounds);
		}

		// closest point of the oriented box to the sphere's centre
		private static bool sphereBox(SphereCollider s, BoxCollider b)
		{
			Transform t = b.transform;
			Vector3 c = s.worldCenter;
			Vector3 local = localPoint(t, c) - b.center;
			Vector3 h = b.size * 0.5f;
			Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -Math.Abs(h.x), Math.Abs(h.x)), Mathf.Clamp(local.y, -Math.Abs(h.y), Math.Abs(h.y)), Mathf.Clamp(local.z, -Math.Abs(h.z), Math.Abs(h.z)));
			Vector3 closest = worldPoint(t, clamped + b.center);
			float r = s.worldRadius;
			return (closest - c).sqrMagnitude <= r * r;
		}

		// distance from the sphere's centre to the capsule's segment
		private static bool sphereCapsule(SphereCollider s, CapsuleCollider cap)
		{
			Transform t = cap.transform;
			Vector3 scale = t.lossyScale;
			Vector3 axis = cap.direction == 0 ? Vector3.right : (cap.direction == 2 ? Vector3.forward : Vector3.up);
			float fAxisScale = Math.Abs(cap.direction == 0 ? scale.x : (cap.direction == 2 ? scale.z : scale.y));
			float fRadiusScale = cap.direction == 0 ? Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)) : (cap.direction == 2 ? Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)) : Math.Max(Math.Abs(scale.x), Math.Abs(scale.z)));
			float r = cap.radius * fRadiusScale;
			float fHalf = Math.Max(0f, cap.height * 0.5f * fAxisScale - r);
			Vector3 center = worldPoint(t, cap.center);
			Vector3 dir = t.rotation * axis;
			Vector3 p0 = center - dir * fHalf;
			Vector3 p1 = center + dir * fHalf;
			Vector3 c = s.worldCenter;
			Vector3 seg = p1 - p0;
			float fLen2 = seg.sqrMagnitude;
			float u = fLen2 > 0f ? Mathf.Clamp01(Vector3.Dot(c - p0, seg) / fLen2) : 0f;
			Vector3 closest = p0 + seg * u;
			float fr = r + s.worldRadius;
			return (closest - c).sqrMagnitude <= fr * fr;
		}

		internal static bool raySphere(Ray ray, Vector3 center, float radius, out float distance)
		{
			distance = 0f;
			Vector3 d = ray.direction;
			Vector3 m = ray.origin - center;
			float b = Vector3.Dot(m, d);
			float c = m.sqrMagnitude - radius * radius;
			if (c > 0f && b > 0f)
				return false;
			float disc = b * b - c;
			if (disc < 0f)
				return false;
			float t = -b - (float)Math.Sqrt(disc);
			// An origin inside the sphere gives a hit at distance 0, whereas Unity's raycasts do
			// not report colliders that contain the ray's origin.
			if (t < 0f)
				t = 0f;
			distance = t;
			return true;
		}

		// ray against an oriented box given in the transform's local space
		internal static bool rayBox(Ray ray, Transform t, Vector3 center, Vector3 halfSize, out float distance)
		{
			distance = 0f;
			Vector3 o = localPoint(t, ray.origin) - center;
			Vector3 d = localVector(t, ray.direction);
			// Starting tMin at 0 gives the same result for a box around the origin: a hit at
			// distance 0, which Unity's raycasts would not report.
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z);
				float di = i == 0 ? d.x : (i == 1 ? d.y : d.z);
				float hi = Math.Abs(i == 0 ? halfSize.x : (i == 1 ? halfSize.y : halfSize.z));
				if (Math.Abs(di) < 1e-12f)
				{
					if (oi < -hi || oi > hi)
						return false;
					continue;
				}
				float t1 = (-hi - oi) / di;
				float t2 = (hi - oi) / di;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tMin)
					tMin = t1;
				if (t2 < tMax)
					tMax = t2;
				if (tMin > tMax)
					return false;
			}
			distance = tMin;
			return true;
		}
	}
}

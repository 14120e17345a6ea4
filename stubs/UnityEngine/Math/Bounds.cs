// Stand-in for UnityEngine.Bounds (Unity 4): an axis-aligned box (center, extents) as the physics and renderers use it.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public bool Contains(Vector3 point)
		{
			Vector3 v3Min = min;
			Vector3 v3Max = max;
			return point.x >= v3Min.x && point.x <= v3Max.x && point.y >= v3Min.y && point.y <= v3Max.y && point.z >= v3Min.z && point.z <= v3Max.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 v3Min = min;
			Vector3 v3Max = max;
			Vector3 v3OtherMin = bounds.min;
			Vector3 v3OtherMax = bounds.max;
			return v3Min.x <= v3OtherMax.x && v3Max.x >= v3OtherMin.x && v3Min.y <= v3OtherMax.y && v3Max.y >= v3OtherMin.y && v3Min.z <= v3OtherMax.z && v3Max.z >= v3OtherMin.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Min(Vector3.Max(point, min), max);
		}

		public float SqrDistance(Vector3 point)
		{
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		public bool IntersectRay(Ray ray)
		{
			float fDistance;
			return IntersectRay(ray, out fDistance);
		}

		// slab test; distance is 0 when the origin is inside
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 v3Min = min;
			Vector3 v3Max = max;
			Vector3 v3Origin = ray.origin;
			Vector3 v3Dir = ray.direction;
			float fNear = 0f;
			float fFar = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(v3Dir[i]) < 1E-08f)
				{
					if (v3Origin[i] < v3Min[i] || v3Origin[i] > v3Max[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float fT1 = (v3Min[i] - v3Origin[i]) / v3Dir[i];
				float fT2 = (v3Max[i] - v3Origin[i]) / v3Dir[i];
				if (fT1 > fT2)
				{
					float fTemp = fT1;
					fT1 = fT2;
					fT2 = fTemp;
				}
				fNear = Math.Max(fNear, fT1);
				fFar = Math.Min(fFar, fT2);
				if (fNear > fFar)
				{
					distance = 0f;
					return false;
				}
			}
			distance = fNear;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Bounds && this == (Bounds)other;
		}

		public override int GetHashCode()
		{
			return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return "Center: " + m_Center.ToString() + ", Extents: " + m_Extents.ToString();
		}
	}
}

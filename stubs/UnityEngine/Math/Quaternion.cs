// Stand-in for UnityEngine.Quaternion (Unity 4): rotations. Euler angles are in degrees and applied as Unity does:
// Z first, then X, then Y (q = qY * qX * qZ); eulerAngles reads them back in 0..360.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get { return toEuler(this); }
			set { this = Euler(value); }
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 v3Axis = axis.normalized;
			double dHalf = angle * Mathf.Deg2Rad * 0.5;
			float fSin = (float)Math.Sin(dHalf);
			return new Quaternion(v3Axis.x * fSin, v3Axis.y * fSin, v3Axis.z * fSin, (float)Math.Cos(dHalf));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float fSqr = Dot(rotation, rotation);
			if (fSqr < kEpsilon)
				return identity;
			return new Quaternion(-rotation.x / fSqr, -rotation.y / fSqr, -rotation.z / fSqr, rotation.w / fSqr);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float fDot = Dot(from, to);
			if (fDot < 0f)
			{
				fDot = -fDot;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			float fA;
			float fB;
			if (fDot > 0.9995f)
			{
				fA = 1f - t;
				fB = t;
			}
			else
			{
				double dTheta = Math.Acos(fDot);
				double dSin = Math.Sin(dTheta);
				fA = (float)(Math.Sin((1.0 - t) * dTheta) / dSin);
				fB = (float)(Math.Sin(t * dTheta) / dSin);
			}
			return normalize(new Quaternion(from.x * fA + to.x * fB, from.y * fA + to.y * fB, from.z * fA + to.z * fB, from.w * fA + to.w * fB));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 v3F = forward.normalized;
			// A zero forward vector gives identity silently here; Unity also returns identity but
			// logs that the look rotation viewing vector is zero.
			if (v3F == Vector3.zero)
				return identity;
			Vector3 v3R = Vector3.Cross(upwards, v3F);
			if (v3R.sqrMagnitude < 1E-10f)
				return FromToRotation(Vector3.forward, v3F);
			v3R.Normalize();
			Vector3 v3U = Vector3.Cross(v3F, v3R);
			return fromBasis(v3R, v3U, v3F);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 v3From = fromDirection.normalized;
			Vector3 v3To = toDirection.normalized;
			float fDot = Vector3.Dot(v3From, v3To);
			if (fDot >= 1f - kEpsilon)
				return identity;
			if (fDot <= -1f + kEpsilon)
			{
				Vector3 v3Axis = Vector3.Cross(Vector3.right, v3From);
				if (v3Axis.sqrMagnitude < 1E-06f)
					v3Axis = Vector3.Cross(Vector3.up, v3From);
				return AngleAxis(180f, v3Axis);
			}
			Vector3 v3Cross = Vector3.Cross(v3From, v3To);
			return normalize(new Quaternion(v3Cross.x, v3Cross.y, v3Cross.z, 1f + fDot));
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float fX = rotation.x * 2f;
			float fY = rotation.y * 2f;
			float fZ = rotation.z * 2f;
			float fXX = rotation.x * fX;
			float fYY = rotation.y * fY;
			float fZZ = rotation.z * fZ;
			float fXY = rotation.x * fY;
			float fXZ = rotation.x * fZ;
			float fYZ = rotation.y * fZ;
			float fWX = rotation.w * fX;
			float fWY = rotation.w * fY;
			float fWZ = rotation.w * fZ;
			return new Vector3(
				(1f - (fYY + fZZ)) * point.x + (fXY - fWZ) * point.y + (fXZ + fWY) * point.z,
				(fXY + fWZ) * point.x + (1f - (fXX + fZZ)) * point.y + (fYZ - fWX) * point.z,
				(fXZ - fWY) * point.x + (fYZ + fWX) * point.y + (1f - (fXX + fYY)) * point.z);
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 0.999999f;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		private static Quaternion normalize(Quaternion q)
		{
			float fMag = (float)Math.Sqrt(Dot(q, q));
			if (fMag < Mathf.Epsilon)
				return identity;
			return new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
		}

		// rotation whose matrix has the columns _v3R, _v3U, _v3F (orthonormal)
		private static Quaternion fromBasis(Vector3 _v3R, Vector3 _v3U, Vector3 _v3F)
		{
			float m00 = _v3R.x, m01 = _v3U.x, m02 = _v3F.x;
			float m10 = _v3R.y, m11 = _v3U.y, m12 = _v3F.y;
			float m20 = _v3R.z, m21 = _v3U.z, m22 = _v3F.z;
			float fTrace = m00 + m11 + m22;
			Quaternion q;
			if (fTrace > 0f)
			{
				float s = (float)Math.Sqrt(fTrace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return normalize(q);
		}

		// inverse of Euler: R = Ry * Rx * Rz
		private static Vector3 toEuler(Quaternion _q)
		{
			double dMag = Math.Sqrt(Dot(_q, _q));
			if (dMag < 1E-12)
				return Vector3.zero;
			double x = _q.x / dMag, y = _q.y / dMag, z = _q.z / dMag, w = _q.w / dMag;
			double m02 = 2.0 * (x * z + w * y);
			double m22 = 1.0 - 2.0 * (x * x + y * y);
			double m10 = 2.0 * (x * y + w * z);
			double m11 = 1.0 - 2.0 * (x * x + z * z);
			double m12 = 2.0 * (y * z - w * x);
			double m00 = 1.0 - 2.0 * (y * y + z * z);
			double m20 = 2.0 * (x * z - w * y);
			double dX = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m12)));
			double dY;
			double dZ;
			if (Math.Abs(m12) < 0.9999999)
			{
				dY = Math.Atan2(m02, m22);
				dZ = Math.Atan2(m10, m11);
			}
			else
			{
				dY = Math.Atan2(-m20, m00);
				dZ = 0.0;
			}
			return new Vector3(wrap360(dX), wrap360(dY), wrap360(dZ));
		}

		private static float wrap360(double _dRad)
		{
			float fDeg = (float)(_dRad * (180.0 / Math.PI));
			fDeg = fDeg % 360f;
			if (fDeg < 0f)
				fDeg += 360f;
			if (fDeg >= 360f)
				fDeg -= 360f;
			return fDeg;
		}
	}
}

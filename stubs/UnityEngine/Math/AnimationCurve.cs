// Stand-in for UnityEngine.AnimationCurve (Unity 4): keys sorted by time, evaluated by cubic Hermite interpolation
// with each key's out- and the next key's in-tangent; held at the first / last value outside the keys' range.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationCurve
	{
		private List<Keyframe> m_listKeys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
		}

		public Keyframe[] keys
		{
			get { return m_listKeys.ToArray(); }
			set
			{
				m_listKeys = new List<Keyframe>();
				if (value == null)
					return;
				m_listKeys.AddRange(value);
				m_listKeys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public Keyframe this[int index]
		{
			get { return m_listKeys[index]; }
		}

		public int length
		{
			get { return m_listKeys.Count; }
		}

		public float Evaluate(float time)
		{
			int iCount = m_listKeys.Count;
			if (iCount == 0)
				return 0f;
			Keyframe kFirst = m_listKeys[0];
			Keyframe kLast = m_listKeys[iCount - 1];
			// Before the first key and after the last key the value is always held here. Unity's
			// curve also has preWrapMode and postWrapMode (loop, ping-pong), which this stub does
			// not have.
			if (iCount == 1 || time <= kFirst.time)
				return kFirst.value;
			if (time >= kLast.time)
				return kLast.value;

			int i = 1;
			while (m_listKeys[i].time < time)
				i++;
			Keyframe k0 = m_listKeys[i - 1];
			Keyframe k1 = m_listKeys[i];
			float fDt = k1.time - k0.time;
			if (fDt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;

			float s = (time - k0.time) / fDt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * k0.outTangent * fDt + h01 * k1.value + h11 * k1.inTangent * fDt;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float fTangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, fTangent, fTangent), new Keyframe(timeEnd, valueEnd, fTangent, fTangent));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}

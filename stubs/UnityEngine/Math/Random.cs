// Stand-in for UnityEngine.Random (Unity 4): the engine's random numbers, backed by System.Random. It starts from a
// fixed seed so that runs repeat; setting seed starts it anew.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private const int c_iStartSeed = 0;

		private static int s_iSeed = c_iStartSeed;
		private static System.Random s_rnd = new System.Random(c_iStartSeed);

		public static int seed
		{
			get { return s_iSeed; }
			set
			{
				s_iSeed = value;
				s_rnd = new System.Random(value);
			}
		}

		// 0..1, both ends included
		public static float value
		{
			get { return (float)(s_rnd.Next(0x1000001) / (double)0x1000000); }
		}

		// min..max, both ends included
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min..max-1; with max below min: max+1..min
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (max < min)
				return (int)(max + 1 + s_rnd.NextInt64((long)min - max));
			return (int)(min + s_rnd.NextInt64((long)max - min));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double dAngle = s_rnd.NextDouble() * 2.0 * Math.PI;
				double dRadius = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(dAngle) * dRadius), (float)(Math.Sin(dAngle) * dRadius));
			}
		}

		public static Quaternion rotation
		{
			get
			{
				double dU1 = s_rnd.NextDouble();
				double dU2 = s_rnd.NextDouble() * 2.0 * Math.PI;
				double dU3 = s_rnd.NextDouble() * 2.0 * Math.PI;
				double dA = Math.Sqrt(1.0 - dU1);
				double dB = Math.Sqrt(dU1);
				return new Quaternion((float)(dA * Math.Sin(dU2)), (float)(dA * Math.Cos(dU2)), (float)(dB * Math.Sin(dU3)), (float)(dB * Math.Cos(dU3)));
			}
		}
	}
}

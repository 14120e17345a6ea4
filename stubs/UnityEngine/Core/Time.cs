// Stand-in for Unity 4's Time. Time is simulated: the frame loop advances 1/30 s of unscaled time a frame, so every
// run is repeatable; time and deltaTime are scaled by timeScale, realtimeSinceStartup is not.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_dTime;
		internal static double s_dRealtime;
		internal static float s_fDeltaTime;
		internal static float s_fTimeScale = 1f;
		internal static int s_iFrameCount;

		public static float time
		{
			get { return (float)s_dTime; }
		}

		public static float deltaTime
		{
			get { return s_fDeltaTime; }
		}

		public static float timeScale
		{
			get { return s_fTimeScale; }
			set { s_fTimeScale = value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_dRealtime; }
		}

		public static int frameCount
		{
			get { return s_iFrameCount; }
		}

		// the next frame: called by the frame loop first thing
		internal static void advance()
		{
			s_iFrameCount++;
			s_fDeltaTime = EngineHost.FrameTime * s_fTimeScale;
			s_dTime += s_fDeltaTime;
			s_dRealtime += EngineHost.FrameTime;
		}

		internal static void reset()
		{
			s_dTime = 0.0;
			s_dRealtime = 0.0;
			s_fDeltaTime = 0f;
			s_fTimeScale = 1f;
			s_iFrameCount = 0;
		}
	}
}

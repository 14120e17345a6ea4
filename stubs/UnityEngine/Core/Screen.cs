// Stand-in for Unity 4's Screen and Resolution: a portrait phone screen of 640 x 1136 pixels.
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		internal int m_iWidth;
		internal int m_iHeight;
		internal int m_iRefreshRate;

		public int width
		{
			get { return m_iWidth; }
		}

		public int height
		{
			get { return m_iHeight; }
		}

		public int refreshRate
		{
			get { return m_iRefreshRate; }
		}
	}

	public static class Screen
	{
		internal const int c_iDefaultWidth = 640;
		internal const int c_iDefaultHeight = 1136;

		private static int s_iWidth = c_iDefaultWidth;
		private static int s_iHeight = c_iDefaultHeight;

		public static int width
		{
			get { return s_iWidth; }
		}

		public static int height
		{
			get { return s_iHeight; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution res = new Resolution();
				res.m_iWidth = c_iDefaultWidth;
				res.m_iHeight = c_iDefaultHeight;
				res.m_iRefreshRate = 60;
				return res;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetResolution(width, height, fullscreen, 0);
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// Width and height change at once, ignoring fullscreen and refresh rate; Unity applies
			// the switch at the frame's end.
			s_iWidth = width;
			s_iHeight = height;
		}

		internal static void reset()
		{
			s_iWidth = c_iDefaultWidth;
			s_iHeight = c_iDefaultHeight;
		}
	}
}

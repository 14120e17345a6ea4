// Stand-in for Unity 4's immediate-mode GUI and GUILayout. Nothing is drawn; a button returns true exactly once,
// in the OnGUI pass after the host queued a click on its label (the host's `gui LABEL` command).
using System;

namespace UnityEngine
{
	public class GUI
	{
		private static string s_strQueued;
		private static string s_strPending;

		// ---- engine side ----

		internal static void reset()
		{
			s_strQueued = null;
			s_strPending = null;
		}

		// the host clicks the button with this text during the next OnGUI pass
		internal static void QueueClick(string label)
		{
			s_strQueued = label;
		}

		// called by the frame loop before the OnGUI pass
		internal static void BeginFrame()
		{
			if (s_strQueued != null)
			{
				s_strPending = s_strQueued;
				s_strQueued = null;
			}
		}

		// called by the frame loop after the OnGUI pass: a click no button took is dropped
		internal static void EndFrame()
		{
			if (s_strPending != null)
			{
				Debug.LogWarning("gui: no button '" + s_strPending + "'");
				s_strPending = null;
			}
		}

		internal static bool click(string text)
		{
			if (s_strPending != null && s_strPending == text)
			{
				s_strPending = null;
				return true;
			}
			return false;
		}

		// ---- Unity's API ----

		public static bool Button(Rect position, string text)
		{
			return click(text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public class GUILayout
	{
		public static bool Button(string text)
		{
			return GUI.click(text);
		}

		public static void Label(string text)
		{
		}

		public static string TextField(string text)
		{
			return text;
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}
	}
}

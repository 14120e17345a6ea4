// Stand-in for Unity 4's Input and KeyCode. The host feeds it (EngineHost.SetMouse / SetButton): each change takes
// effect at the start of the next frame, so GetMouseButtonDown / Up and GetButtonDown are true for exactly one frame.
// Mouse button 0 follows the host's finger; "Fire1" is mouse button 0; any other virtual button (e.g. "Jump") is fed
// by name (EngineHost.SetButton), and so is a key, under its KeyCode name (e.g. "F1"); axes read 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8,
		Q = 113,
		F1 = 282,
		F3 = 284
	}

	public static class Input
	{
		private struct MouseState
		{
			public Vector3 v3Position;
			public bool bDown;
		}

		private static Queue<MouseState> s_queueMouse = new Queue<MouseState>();

		private static Vector3 s_v3MousePosition;
		private static bool s_bMouse;
		private static bool s_bMouseDown;
		private static bool s_bMouseUp;

		private static List<KeyValuePair<string, bool>> s_listButtonEvents = new List<KeyValuePair<string, bool>>();
		private static HashSet<string> s_setButtons = new HashSet<string>();
		private static HashSet<string> s_setButtonsDown = new HashSet<string>();

		// ---- mouse ----

		public static Vector3 mousePosition
		{
			get { return s_v3MousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_bMouse;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_bMouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_bMouseUp;
		}

		// ---- keys, buttons and axes ----

		public static bool GetKeyDown(KeyCode key)
		{
			return s_setButtonsDown.Contains(key.ToString());
		}

		public static bool GetButton(string buttonName)
		{
			return buttonName == "Fire1" ? s_bMouse : s_setButtons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" ? s_bMouseDown : s_setButtonsDown.Contains(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		// ---- host side ----

		internal static void setMouse(Vector3 screenPosition, bool down)
		{
			MouseState state = new MouseState();
			state.v3Position = screenPosition;
			state.bDown = down;
			s_queueMouse.Enqueue(state);
		}

		internal static void setButton(string buttonName, bool down)
		{
			s_listButtonEvents.Add(new KeyValuePair<string, bool>(buttonName, down));
		}

		// the input of this frame: the next fed mouse state and, per button, the next fed button change
		internal static void beginFrame()
		{
			bool bWas = s_bMouse;
			if (s_queueMouse.Count > 0)
			{
				MouseState state = s_queueMouse.Dequeue();
				s_v3MousePosition = state.v3Position;
				s_bMouse = state.bDown;
			}
			s_bMouseDown = !bWas && s_bMouse;
			s_bMouseUp = bWas && !s_bMouse;

			s_setButtonsDown.Clear();
			HashSet<string> setButtonsChanged = new HashSet<string>();
			for (int i = 0; i < s_listButtonEvents.Count; i++)
			{
				string strButton = s_listButtonEvents[i].Key;
				if (!setButtonsChanged.Add(strButton))
					continue;
				bool bDown = s_listButtonEvents[i].Value;
				s_listButtonEvents.RemoveAt(i);
				i--;
				if (bDown && s_setButtons.Add(strButton))
					s_setButtonsDown.Add(strButton);
				else if (!bDown)
					s_setButtons.Remove(strButton);
			}
		}

		internal static void reset()
		{
			s_queueMouse.Clear();
			s_v3MousePosition = Vector3.zero;
			s_bMouse = false;
			s_bMouseDown = false;
			s_bMouseUp = false;
			s_listButtonEvents.Clear();
			s_setButtons.Clear();
			s_setButtonsDown.Clear();
		}
	}
}

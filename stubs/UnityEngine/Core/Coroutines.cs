// Stand-in for Unity 4's coroutine yield types: YieldInstruction, WaitForSeconds (scaled time), WaitForEndOfFrame
// and Coroutine (what StartCoroutine returns; yielding it waits for its end). The frame loop (Engine) resumes each
// coroutine at the point of the frame its yield asks for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			EndOfFrame,
			Coroutine,
			Www
		}

		internal MonoBehaviour m_mbOwner;
		internal List<IEnumerator> m_listStack = new List<IEnumerator>();
		internal Wait m_eWait;
		internal int m_iYieldFrame;
		internal double m_dWaitUntil;
		internal Coroutine m_coroWaitFor;
		internal WWW m_www;
		internal bool m_bDone;
		internal bool m_bRunning;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_mbOwner = owner;
			m_listStack.Add(routine);
		}
	}
}

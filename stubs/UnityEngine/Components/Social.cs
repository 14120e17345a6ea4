// Stand-in for Unity 4's Social API: Social.localUser, an ILocalUser (namespace UnityEngine.SocialPlatforms) that
// signs in a local player when asked.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// the local player: signing in always succeeds
	internal sealed class LocalUser : ILocalUser
	{
		private bool m_bAuthenticated;

		public bool authenticated { get { return m_bAuthenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			m_bAuthenticated = true;
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ILocalUser s_localUser = new LocalUser();

		public static ILocalUser localUser { get { return s_localUser; } }
	}
}

// Stand-in of Unity's social API (Social.localUser, SocialPlatforms.IAchievement/IAchievementDescription):
// the local user is not signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
	public interface IAchievement { }
	public interface IAchievementDescription { }

	sealed class LocalGuest : ILocalUser
	{
		public bool authenticated { get { return false; } }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static readonly ILocalUser s_localUser = new LocalGuest();
		public static ILocalUser localUser { get { return s_localUser; } }
	}
}

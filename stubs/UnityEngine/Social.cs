// Stand-in of the Unity engine (UnityEngine.Social): the platform's game service; the player is signed out and sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly ILocalUser sLocalUser = new LocalUser();

		public static ILocalUser localUser
		{
			get { return sLocalUser; }
		}

		public static void ShowAchievementsUI()
		{
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}
	}
}

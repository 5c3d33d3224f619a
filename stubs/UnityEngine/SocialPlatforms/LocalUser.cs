// Stand-in of the Unity engine (UnityEngine.SocialPlatforms.LocalUser): always signed out; signing in fails.
using System;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}
	}
}

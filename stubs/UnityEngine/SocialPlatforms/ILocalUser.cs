// Stand-in of the Unity engine (UnityEngine.SocialPlatforms.ILocalUser): the player on the platform's game service.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}
}

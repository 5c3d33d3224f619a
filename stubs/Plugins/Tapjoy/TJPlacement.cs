// Stand-in for a Tapjoy ad placement: the service never has content, so each request fails.
using System;

namespace TapjoyUnity
{
	/// <summary>
	/// Placements hold only their name: RequestContent raises OnRequestFailure synchronously,
	/// inside the call, rather than after a network reply, and no content is ever available, ready
	/// or shown.
	/// </summary>
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		private string mName;

		private TJPlacement(string name)
		{
			mName = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return mName;
		}

		public void RequestContent()
		{
			if (OnRequestFailure != null)
			{
				OnRequestFailure(this, "No content available");
			}
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
		}
	}
}

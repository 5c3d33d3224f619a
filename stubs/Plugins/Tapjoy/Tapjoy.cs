// Stand-in for the Tapjoy ad service's main class: it never connects and tracks nothing.
using System;

namespace TapjoyUnity
{
	public class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;

		public static void SetUserID(string userId)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double price, string campaignId)
		{
		}
	}
}

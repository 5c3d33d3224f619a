// Stand-in for the SmartBeat crash-report SDK: it records and sends nothing.
namespace SmartBeat
{
	public class SmartBeat
	{
		public static void init(string appKey, bool enabled)
		{
		}

		public static void onPause(bool pauseStatus)
		{
		}

		public static void setUserId(string userId)
		{
		}
	}
}

// Stand-in of the game's server: a date as the client reads it (nLibAccess.DateTime), UTC text without an offset.
using System;
using System.Globalization;

namespace GameServer
{
	public class ServerDate
	{
		public string date;

		public static ServerDate Now()
		{
			return At(DateTime.UtcNow);
		}

		public static ServerDate At(DateTime utc)
		{
			ServerDate date = new ServerDate();
			date.date = utc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return date;
		}
	}
}

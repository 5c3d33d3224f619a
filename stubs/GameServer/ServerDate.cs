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
			ServerDate now = new ServerDate();
			now.date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return now;
		}
	}
}

using System;
using System.Globalization;

namespace nLibAccess
{
	/// <summary>
	/// サーバー日時.
	/// The server sends every date as an object whose "date" field is UTC text without an offset,
	/// e.g. {"date":"2015-04-14 06:00:00"}; other fields of that object are not read.
	/// </summary>
	[Serializable]
	public class DateTime
	{
		/// <summary>
		/// UTC日時文字列.
		/// </summary>
		public string date;

		/// <summary>
		/// サーバー時刻と端末時刻の差.
		/// </summary>
		private static TimeSpan serverTimeOffset = TimeSpan.Zero;

		/// <summary>
		/// サーバー時刻に合わせた現在日時(UTC).
		/// Setting it, with the server time of a reply, keeps the difference to the device clock.
		/// </summary>
		public static System.DateTime AdjustUtcNow
		{
			get
			{
				return System.DateTime.UtcNow + serverTimeOffset;
			}
			set
			{
				serverTimeOffset = value - System.DateTime.UtcNow;
			}
		}

		/// <summary>
		/// date を UTC の System.DateTime として解釈.
		/// </summary>
		public System.DateTime Parse()
		{
			return System.DateTime.Parse(this.date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}
	}
}

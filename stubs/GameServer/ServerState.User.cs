// Stand-in of the game's server: the account transfers it keeps, by transfer id: the account, its code and
// the time until which it may be redeemed.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class ServerState
	{
		private class Takeover
		{
			public Account account;
			public string code;
			public DateTime expiration;
		}

		private Dictionary<string, Takeover> mTakeovers = new Dictionary<string, Takeover>();		// by transfer id

		/// <summary>
		/// A new transfer id and code of letters and digits for the account, redeemable until the given
		/// time; the account's earlier one is given up.
		/// </summary>
		public string[] StartTakeover(Account account, DateTime expiration)
		{
			foreach (KeyValuePair<string, Takeover> earlier in mTakeovers)
			{
				if (earlier.Value.account == account)
				{
					mTakeovers.Remove(earlier.Key);
					break;
				}
			}

			Takeover takeover = new Takeover();
			takeover.account = account;
			takeover.code = Guid.NewGuid().ToString("N").Substring(0, 8);
			takeover.expiration = expiration;
			string uid = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
			mTakeovers[uid] = takeover;
			return new string[] { uid, takeover.code };
		}

		/// <summary>
		/// The account of a transfer id and code that are redeemable now, null for any other; one that
		/// another account redeems is used up.
		/// </summary>
		public Account EndTakeover(string uid, string code, Account redeemer)
		{
			Takeover takeover;
			if (!mTakeovers.TryGetValue(uid, out takeover) || takeover.code != code || takeover.expiration <= DateTime.UtcNow)
			{
				return null;
			}
			if (takeover.account != redeemer)
			{
				mTakeovers.Remove(uid);
			}
			return takeover.account;
		}
	}
}

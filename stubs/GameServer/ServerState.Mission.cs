// Stand-in of the game's server: the accounts that the mission APIs look through (rivals and rankings).
using System.Collections.Generic;

namespace GameServer
{
	public partial class ServerState
	{
		public IEnumerable<Account> Accounts
		{
			get { return mAccounts.Values; }
		}
	}
}

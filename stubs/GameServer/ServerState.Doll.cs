// Stand-in of the game's server: the accounts as the doll jobs look through them (other users' dolls as helpers).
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

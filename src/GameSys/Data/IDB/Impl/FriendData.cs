/*
 * Holds one friend-relationship record and the per-field copy tables that partial updates use to
 * merge a server payload into a stored record. Records are keyed by gameuserId through
 * GetUniqueKey.
 */
using System;
using System.Collections.Generic;
using LitJson;


namespace GameSys.Data.IDB.Impl {
	[Serializable]
	public class FriendData : ISKLEntry {

		/// <summary>
		/// Maps a field name to an action that copies that field from a payload record (val) into a
		/// stored one (entry); looking up a name that is missing here makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		protected internal static Dictionary<string, Action<FriendData, FriendData>> _partialActions =
			new Dictionary<string, Action<FriendData, FriendData>> () {
			{ "gameuserId", (entry, val) => { entry.gameuserId = val.gameuserId; } },
			{ "friendId", (entry, val) => { entry.friendId = val.friendId; } },
			{ "status", (entry, val) => { entry.status = val.status; } },
			{ "flag", (entry, val) => { entry.flag = val.flag; } },
			{ "dailyBit", (entry, val) => { entry.dailyBit = val.dailyBit; } },
			{ "intimacy", (entry, val) => { entry.intimacy = val.intimacy; } },
			{ "lastUpdateDate", (entry, val) => { entry.lastUpdateDate = val.lastUpdateDate; } }
		};
		/// <summary>
		/// Maps a group name to the fields it updates; "all" lists every key of the table above.
		/// </summary>
		protected internal static Dictionary<string, List<string>> _partialGroups =
			new Dictionary<string, List<string>> () {
			{ "all", new List<string>(){ "gameuserId", "friendId", "status", "flag", "dailyBit", "intimacy", "lastUpdateDate" }
			},
		};

		private string _gameuserId;

		public string gameuserId {
			get { return _gameuserId; }
			set { _gameuserId = value; }
		}
		public string friendId {
			get { return _gameuserId; }
			set { _gameuserId = value; }
		}
		public int status;
		public int flag;
		public int dailyBit;
		public int intimacy;
		public nLibAccess.DateTime lastUpdateDate;

		public string GetUniqueKey() {
			return gameuserId;
		}
	}
}

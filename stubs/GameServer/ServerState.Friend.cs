// Stand-in of the game's server: the users as other users see them (their public data and the snapshot of their
// current doll), the ties between them, and the rankings: each user's best time in a ranking with the snapshot of
// the doll that ran it.
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;

namespace GameServer
{
	public partial class ServerState
	{
		public class RankingRecord
		{
			public string gameuserId;
			public string dollId;
			public int time;				// 1/1000 s
			public JsonData snapshot;
		}

		private Dictionary<string, Dictionary<string, RankingRecord>> mRankings = new Dictionary<string, Dictionary<string, RankingRecord>>();	// by name, then gameuserId

		// The parts places of a snapshot, in the order of the doll's slots that DollSnapshot reads.
		private static readonly string[] cPartsPlaces = new string[] { "eb", "ea", "el", "eh", "ex1", "ex2", "ab", "aa", "al", "ah", "ax1", "ax2" };

		/// <summary>
		/// The account of a user who has game data, by gameuserId or (by_user_id) by the public userId; null for none.
		/// </summary>
		public Account FindUser(string id, bool by_user_id)
		{
			foreach (Account account in mAccounts.Values)
			{
				if (account.game != null && id == (by_user_id ? account.game.common.userId : account.gameuserId))
				{
					return account;
				}
			}
			return null;
		}

		/// <summary>
		/// Ties two users, each with the status as it sees the other.
		/// </summary>
		public static void Tie(Account a, Account b, eFriendStatus a_sees, eFriendStatus b_sees)
		{
			FriendEntry entry = new FriendEntry();
			entry.gameuserId = b.gameuserId;
			entry.status = (int)a_sees;
			entry.lastUpdateDate = ServerDate.Now();
			a.game.friends[b.gameuserId] = entry;

			entry = new FriendEntry();
			entry.gameuserId = a.gameuserId;
			entry.status = (int)b_sees;
			entry.lastUpdateDate = ServerDate.Now();
			b.game.friends[a.gameuserId] = entry;
		}

		public static void Untie(Account a, Account b)
		{
			a.game.friends.Remove(b.gameuserId);
			b.game.friends.Remove(a.gameuserId);
		}

		/// <summary>
		/// The user's public data as PublicUserData reads it, its detail as JSON text.
		/// </summary>
		public static JsonData PublicUserData(Account account)
		{
			UserData common = account.game.common;
			JsonData detail = new JsonData();
			detail["userName"] = common.userName;
			detail["dollId"] = CurrentDoll(account).dollId;
			detail["rating"] = CurrentDoll(account).ratingPoint;

			JsonData data = new JsonData();
			data["gameuserId"] = account.gameuserId;
			data["userId"] = common.userId;
			data["currentDollNo"] = common.currentDollNo;
			data["jsonData"] = detail.ToJson();
			data["updateDate"] = JsonMapper.ToObject(JsonMapper.ToJson(common.latestLoginDate));
			return data;
		}

		/// <summary>
		/// The snapshot of the user's current doll as UserDollSnapshot reads it: the doll and the parts on its
		/// slots by place ("e..." the worn parts, "a..." the ones shown over them), as JSON text.
		/// </summary>
		public static JsonData DollSnapshot(Account account, string mission_id)
		{
			UserDoll doll = CurrentDoll(account);
			uint[] slots = new uint[] { doll.bodyPartsSlot, doll.armPartsSlot, doll.legPartsSlot, doll.hairPartsSlot, doll.extendPartsSlot_1, doll.extendPartsSlot_2,
				doll.bodyOverSlot, doll.armOverSlot, doll.legOverSlot, doll.hairOverSlot, doll.extendOverSlot_1, doll.extendOverSlot_2 };
			JsonData parts = new JsonData();
			parts.SetJsonType(JsonType.Object);
			for (int i = 0; i < slots.Length; ++i)
			{
				InventorySlot slot = account.game.inventory.Find(s => s.slotNo == slots[i]);
				if (slots[i] != 0 && slot != null)
				{
					JsonData place = new JsonData();
					place["itemType"] = (int)eItemType.PART;
					place["itemId"] = slot.itemId;
					place["entity"] = JsonMapper.ToObject(JsonMapper.ToJson(account.game.parts[slot.itemEntityNo.ToString()]));
					parts[cPartsPlaces[i]] = place;
				}
			}

			JsonData snapshot = new JsonData();
			snapshot["no"] = doll.dollPid;
			snapshot["gameuserId"] = account.gameuserId;
			snapshot["missionId"] = mission_id;
			snapshot["dollNo"] = doll.dollNo;
			snapshot["jsonDoll"] = JsonMapper.ToJson(doll);
			snapshot["jsonParts"] = parts.ToJson();
			snapshot["updateDate"] = JsonMapper.ToObject(JsonMapper.ToJson(ServerDate.Now()));
			return snapshot;
		}

		private static UserDoll CurrentDoll(Account account)
		{
			return account.game.dolls[account.game.common.currentDollNo.ToString()];
		}

		/// <summary>
		/// A time that the user's current doll ran in the ranking, kept when it is the user's best there.
		/// </summary>
		public void RecordRankingTime(string name, Account account, int time)
		{
			if (!mRankings.ContainsKey(name))
			{
				mRankings[name] = new Dictionary<string, RankingRecord>();
			}
			RankingRecord record;
			if (mRankings[name].TryGetValue(account.gameuserId, out record) && record.time <= time)
			{
				return;
			}
			record = new RankingRecord();
			record.gameuserId = account.gameuserId;
			record.dollId = CurrentDoll(account).dollId;
			record.time = time;
			record.snapshot = DollSnapshot(account, name);
			mRankings[name][account.gameuserId] = record;
		}

		/// <summary>
		/// The best times of the ranking, of the doll ("ALL" for any), fastest first (then by gameuserId).
		/// </summary>
		public List<RankingRecord> Ranking(string name, string doll_id)
		{
			List<RankingRecord> records = new List<RankingRecord>();
			if (name != null && mRankings.ContainsKey(name))
			{
				foreach (RankingRecord record in mRankings[name].Values)
				{
					if (doll_id == "ALL" || doll_id == record.dollId)
					{
						records.Add(record);
					}
				}
			}
			records.Sort((x, y) => (x.time != y.time) ? x.time.CompareTo(y.time) : string.CompareOrdinal(x.gameuserId, y.gameuserId));
			return records;
		}
	}
}

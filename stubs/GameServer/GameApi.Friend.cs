// Stand-in of the game's server: the friend and ranking APIs: the friend list, other users' public data, friend
// requests, their answers and the end of a friendship (each kept on both users), the rankings of best times and
// their rewards.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

namespace GameServer
{
	public partial class GameApi
	{
		private const int cRankingPageSize = 10;

		partial void RegisterFriendJobs()
		{
			mSessionApis[eApiInfo.GetFriendList] = GetFriendList;
			mSessionApis[eApiInfo.GetPublicUserDetailData] = GetPublicUserDetailData;
			mSessionApis[eApiInfo.RequestFriend] = RequestFriend;
			mSessionApis[eApiInfo.CancelRequestFriend] = CancelRequestFriend;
			mSessionApis[eApiInfo.ReplyRequestFriend] = ReplyRequestFriend;
			mSessionApis[eApiInfo.FriendRelease] = FriendRelease;
			mSessionApis[eApiInfo.GetRanking] = GetRanking;
			mSessionApis[eApiInfo.GetRankingReward] = GetRankingReward;
		}

		/// <summary>
		/// → {"friendNum","friendListJson","publicUserDataListJson","userSnapshotListJson"}: the user's ties, and
		/// the public data and current doll's snapshot of each user tied, as JSON text.
		/// </summary>
		private ApiReply GetFriendList(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			JsonData publics = new JsonData();
			publics.SetJsonType(JsonType.Array);
			JsonData snapshots = new JsonData();
			snapshots.SetJsonType(JsonType.Array);
			foreach (string gameuser_id in account.game.friends.Keys)
			{
				Account other = mState.FindAccount(gameuser_id);
				publics.Add(ServerState.PublicUserData(other));
				snapshots.Add(ServerState.DollSnapshot(other, string.Empty));
			}

			JsonData reply = new JsonData();
			reply["friendNum"] = account.game.FriendCount();
			reply["friendListJson"] = JsonMapper.ToJson(new List<FriendEntry>(account.game.friends.Values));
			reply["publicUserDataListJson"] = publics.ToJson();
			reply["userSnapshotListJson"] = snapshots.ToJson();
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// gameuser_ids[] or user_ids[], ranking_name (optional) → {"PublicUserData":[...],"UserDollSnapshot":[...]}:
		/// those users' public data and the snapshot of their current doll, or of the doll of their time in the
		/// ranking. InvalidParam for no id, UserIdNotfound for an id of no user, SnsDataNotFound (with the data
		/// found) for a user with no time in the ranking.
		/// </summary>
		private ApiReply GetPublicUserDetailData(ApiRequest request, Account account)
		{
			bool by_user_id = request.GetList("gameuser_ids").Count == 0;
			List<string> ids = request.GetList(by_user_id ? "user_ids" : "gameuser_ids");
			string ranking_name = request.Get("ranking_name");
			if (ids.Count == 0)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			JsonData publics = new JsonData();
			publics.SetJsonType(JsonType.Array);
			JsonData snapshots = new JsonData();
			snapshots.SetJsonType(JsonType.Array);
			bool has_all = true;
			foreach (string id in ids)
			{
				Account user = mState.FindUser(id, by_user_id);
				if (user == null)
				{
					return ApiReply.Error(eApiResultCode.UserIdNotfound);
				}
				publics.Add(ServerState.PublicUserData(user));
				if (string.IsNullOrEmpty(ranking_name))
				{
					snapshots.Add(ServerState.DollSnapshot(user, string.Empty));
				}
				else
				{
					ServerState.RankingRecord record = mState.Ranking(ranking_name, "ALL").Find(r => r.gameuserId == user.gameuserId);
					has_all &= (record != null);
					if (record != null)
					{
						snapshots.Add(record.snapshot);
					}
				}
			}

			JsonData reply = new JsonData();
			reply["PublicUserData"] = publics;
			reply["UserDollSnapshot"] = snapshots;
			ApiReply result = ApiReply.Success(reply.ToJson());
			if (!has_all)
			{
				result.code = eApiResultCode.SnsDataNotFound;
			}
			return result;
		}

		/// <summary>
		/// friend_id (a gameuserId) → a request from the user to that one, and the user's friend signal marked (an
		/// update_signal "mark" of "friend"), so that the next GetFriendList fetches the list that holds it.
		/// SnsInvalidFriendRequest for no such other user, SnsStatusFriend/SnsStatusRequest/SnsStatusWaiting when
		/// the two are tied already, SnsMaxValue or SnsMaxValueTarget when the user's or the other's friends are at
		/// the limit.
		/// </summary>
		private ApiReply RequestFriend(ApiRequest request, Account account)
		{
			Account other = mState.FindUser(request.Get("friend_id"), false);
			if (account.game == null || other == null || other == account)
			{
				return ApiReply.Error(eApiResultCode.SnsInvalidFriendRequest);
			}
			FriendEntry entry;
			if (account.game.friends.TryGetValue(other.gameuserId, out entry))
			{
				switch ((eFriendStatus)entry.status)
				{
				case eFriendStatus.Friend: return ApiReply.Error(eApiResultCode.SnsStatusFriend);
				case eFriendStatus.Request: return ApiReply.Error(eApiResultCode.SnsStatusRequest);
				default: return ApiReply.Error(eApiResultCode.SnsStatusWaiting);
				}
			}
			if (account.game.FriendCount() >= mData.NewUser.friendMax)
			{
				return ApiReply.Error(eApiResultCode.SnsMaxValue);
			}
			if (other.game.FriendCount() >= mData.NewUser.friendMax)
			{
				return ApiReply.Error(eApiResultCode.SnsMaxValueTarget);
			}
			ServerState.Tie(account, other, eFriendStatus.Request, eFriendStatus.Waiting);
			PartialData partial = new PartialData();
			DataUpdateSignals.PayloadJson signal = new DataUpdateSignals.PayloadJson();
			signal.sigid = DataUpdateSignals.SIG_ID_FRIEND;
			partial.Add(eIDBD.update_signal, "mark", signal.sigid, signal);
			return ApiReply.Success(string.Empty, partial);
		}

		/// <summary>
		/// friend_id → the user's request to that user withdrawn. SnsDataNotFound when there is none (refused),
		/// SnsStatusFriend when it was accepted, SnsInvalidState when the request is the other's.
		/// </summary>
		private ApiReply CancelRequestFriend(ApiRequest request, Account account)
		{
			FriendEntry entry = FindTie(account, request.Get("friend_id"));
			if (entry == null)
			{
				return ApiReply.Error(eApiResultCode.SnsDataNotFound);
			}
			switch ((eFriendStatus)entry.status)
			{
			case eFriendStatus.Friend: return ApiReply.Error(eApiResultCode.SnsStatusFriend);
			case eFriendStatus.Waiting: return ApiReply.Error(eApiResultCode.SnsInvalidState);
			}
			ServerState.Untie(account, mState.FindAccount(entry.gameuserId));
			return ApiReply.Success(string.Empty);
		}

		/// <summary>
		/// friend_id, consent (0 refuse, 1 accept) → the other's request answered: accepted, both are friends;
		/// refused, the request is dropped. SnsDataNotFound when there is no request (withdrawn), SnsInvalidState
		/// when the tie is no request to the user, SnsMaxValue/SnsMaxValueTarget when either's friends are at the
		/// limit, InvalidParam for another consent.
		/// </summary>
		private ApiReply ReplyRequestFriend(ApiRequest request, Account account)
		{
			string consent = request.Get("consent");
			if (consent != "0" && consent != "1")
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			FriendEntry entry = FindTie(account, request.Get("friend_id"));
			if (entry == null)
			{
				return ApiReply.Error(eApiResultCode.SnsDataNotFound);
			}
			if (entry.status != (int)eFriendStatus.Waiting)
			{
				return ApiReply.Error(eApiResultCode.SnsInvalidState);
			}

			Account other = mState.FindAccount(entry.gameuserId);
			if (consent == "0")
			{
				ServerState.Untie(account, other);
				return ApiReply.Success(string.Empty);
			}
			if (account.game.FriendCount() >= mData.NewUser.friendMax)
			{
				return ApiReply.Error(eApiResultCode.SnsMaxValue);
			}
			if (other.game.FriendCount() >= mData.NewUser.friendMax)
			{
				return ApiReply.Error(eApiResultCode.SnsMaxValueTarget);
			}
			ServerState.Tie(account, other, eFriendStatus.Friend, eFriendStatus.Friend);
			return ApiReply.Success(string.Empty);
		}

		/// <summary>
		/// friend_id → the friendship ended on both sides. SnsDataNotFound when the two are not tied,
		/// SnsStatusRequest when the tie is a request.
		/// </summary>
		private ApiReply FriendRelease(ApiRequest request, Account account)
		{
			FriendEntry entry = FindTie(account, request.Get("friend_id"));
			if (entry == null)
			{
				return ApiReply.Error(eApiResultCode.SnsDataNotFound);
			}
			if (entry.status != (int)eFriendStatus.Friend)
			{
				return ApiReply.Error(eApiResultCode.SnsStatusRequest);
			}
			ServerState.Untie(account, mState.FindAccount(entry.gameuserId));
			return ApiReply.Success(string.Empty);
		}

		private static FriendEntry FindTie(Account account, string gameuser_id)
		{
			FriendEntry entry = null;
			if (account.game != null && gameuser_id != null)
			{
				account.game.friends.TryGetValue(gameuser_id, out entry);
			}
			return entry;
		}

		/// <summary>
		/// name, doll_id ("ALL" or a doll), page, is_from_top → {"RANKING":{"user_ranking","ranking_list","max_page",
		/// "current_page","count"},"RUNLV"}: a page of the ranking's best times, fastest first, the rows in the
		/// short form that RankingData.Restruct reads; the page asked for from the top, else the user's own page.
		/// The user's own row has rank and time -1 when the user has no time there. RUNLV holds the run level of
		/// each user of the page by gameuserId.
		/// </summary>
		private ApiReply GetRanking(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			List<ServerState.RankingRecord> ranking = mState.Ranking(request.Get("name"), request.Get("doll_id"));
			int place = ranking.FindIndex(r => r.gameuserId == account.gameuserId);
			int max_page = Math.Max(0, (ranking.Count - 1) / cRankingPageSize);
			int page = 0;
			if (request.Get("is_from_top") == "1")
			{
				int.TryParse(request.Get("page"), out page);
			}
			else if (place >= 0)
			{
				page = place / cRankingPageSize;
			}
			page = Math.Min(Math.Max(page, 0), max_page);

			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			JsonData run_levels = new JsonData();
			run_levels.SetJsonType(JsonType.Object);
			for (int i = page * cRankingPageSize; i < ranking.Count && i < (page + 1) * cRankingPageSize; ++i)
			{
				Account user = mState.FindAccount(ranking[i].gameuserId);
				list.Add(RankingRow(user, ranking[i].dollId, i + 1, ranking[i].time, i == place));
				run_levels[user.gameuserId] = RankingRunLevel(user, request.Get("name"));
			}

			JsonData rows = new JsonData();
			rows["user_ranking"] = (place >= 0) ? RankingRow(account, ranking[place].dollId, place + 1, ranking[place].time, true) : RankingRow(account, null, -1, -1, true);
			rows["ranking_list"] = list;
			rows["max_page"] = max_page;
			rows["current_page"] = page;
			rows["count"] = ranking.Count;
			JsonData reply = new JsonData();
			reply["RANKING"] = rows;
			reply["RUNLV"] = run_levels;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// The user's run level in the ranking: the highest of the user's records on the compe missions of the
		/// ranking's category.
		/// </summary>
		private int RankingRunLevel(Account user, string name)
		{
			int level = 0;
			foreach (JsonData mission in mData.MasterRows(eApiInfo.GetMissionCompeDataList.ToString()))
			{
				if ((string)mission["categoryId"] == name)
				{
					level = Math.Max(level, (int)user.game.RunRecord(name + "." + (int)mission["missionNo"])["lv"]);
				}
			}
			return level;
		}

		private static JsonData RankingRow(Account user, string doll_id, int rank, int time, bool is_user)
		{
			JsonData row = new JsonData();
			row["m"] = is_user;
			row["u"] = user.gameuserId;
			row["d"] = doll_id ?? user.game.dolls[user.game.common.currentDollNo.ToString()].dollId;
			row["r"] = rank;
			row["s"] = time;
			row["o"] = user.game.common.userName;
			return row;
		}

		/// <summary>
		/// → the rewards of the rankings that have closed (the data set's "rankingRewards" by ranking name, closed
		/// at "end"), each given once: for the user's place, the first of the ranking's "rewards" whose "rank"
		/// reaches it, put in the present box.
		/// </summary>
		private ApiReply GetRankingReward(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			foreach (KeyValuePair<string, JsonData> closing in mData.RankingRewards)
			{
				DateTime end = DateTime.ParseExact((string)closing.Value["end"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				if (DateTime.UtcNow < end || !account.game.rankingRewarded.Add(closing.Key))
				{
					continue;
				}
				int place = mState.Ranking(closing.Key, "ALL").FindIndex(r => r.gameuserId == account.gameuserId) + 1;
				foreach (JsonData reward in closing.Value["rewards"])
				{
					if (place > 0 && place <= (int)reward["rank"])
					{
						account.game.AddPresent(1, 0, closing.Key, (eItemType)(int)reward["itemType"], (string)reward["itemId"], (uint)(int)reward["count"]);
						break;
					}
				}
			}
			return ApiReply.Success(string.Empty);
		}
	}
}

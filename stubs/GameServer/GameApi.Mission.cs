// Stand-in of the game's server: the mission APIs: the mission, special and compe lists and their rounds,
// entering a mission, starting a round (paid from the stamina), its result (coins, exp, progress, run
// record and stamps), leaving, the run levels, the rivals and the stamp sheets.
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
		// The lists and tables of each eMissionKind (Normal 1, SpEvent 2, Compe 3).
		private static readonly eApiInfo[] cCategoryLists = { eApiInfo.UnknownAPI, eApiInfo.GetMissionCategoryDataList, eApiInfo.GetMissionCategorySpDataList, eApiInfo.GetMissionCategoryCompeDataList };
		private static readonly eApiInfo[] cMissionLists = { eApiInfo.UnknownAPI, eApiInfo.GetMissionDataList, eApiInfo.GetMissionSpDataList, eApiInfo.GetMissionCompeDataList };
		private static readonly eApiInfo[] cRoundLists = { eApiInfo.UnknownAPI, eApiInfo.GetRoundDataList, eApiInfo.GetRoundSpDataList, eApiInfo.GetRoundCompeDataList };
		private static readonly eIDBD[] cMissionStats = { eIDBD.MAX, eIDBD.mission_stats, eIDBD.sp_mission_stats, eIDBD.compe_mission_stats };
		private static readonly eIDBD[] cAchievements = { eIDBD.MAX, eIDBD.mission_achievement, eIDBD.sp_mission_achievement, eIDBD.compe_mission_achievement };
		private static readonly eIDBD[] cRoundStats = { eIDBD.MAX, eIDBD.round_stats, eIDBD.sp_round_stats, eIDBD.compe_round_stats };

		// A run record's level goes up by one with each round won, up to the last rank (T).
		private const int cRunLevelMax = 9;

		partial void RegisterMissionJobs()
		{
			for (int kind = 1; kind < cCategoryLists.Length; ++kind)
			{
				mSessionApis[cCategoryLists[kind]] = GetMasterDataList;
				mSessionApis[cMissionLists[kind]] = GetMasterDataList;
				mSessionApis[cRoundLists[kind]] = GetRoundList;
			}
			mSessionApis[eApiInfo.GetUserRoundData] = GetUserRoundData;
			mSessionApis[eApiInfo.EnterMission] = EnterMission;
			mSessionApis[eApiInfo.StartRound] = StartRound;
			mSessionApis[eApiInfo.ResultRound] = ResultRound;
			mSessionApis[eApiInfo.ExitMission] = ExitMission;
			mSessionApis[eApiInfo.GetRunLv] = GetRunLv;
			mSessionApis[eApiInfo.GetRivalList] = GetRivalList;
			mSessionApis[eApiInfo.GetCompeStampSheet] = GetCompeStampSheet;
			mSessionApis[eApiInfo.GetMissionStampPreviewInfo] = GetMissionStampPreviewInfo;
		}

		#region Lists and rounds

		/// <summary>
		/// version, category_id → the rounds of the category as a patch of the round list (version_fid: the
		/// category); InvalidParam for an unknown category.
		/// </summary>
		private ApiReply GetRoundList(ApiRequest request, Account account)
		{
			int kind = Array.IndexOf(cRoundLists, FindApi(request.Api));
			string category_id = request.Get("category_id");
			if (FindRow(cCategoryLists[kind], category_id, row => (string)row["id"]) == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			string name = cRoundLists[kind].ToString();
			JsonData rounds = new JsonData();
			rounds.SetJsonType(mData.MasterList(name).IsArray ? JsonType.Array : JsonType.Object);
			foreach (JsonData row in mData.MasterRows(name))
			{
				if ((string)row["categoryId"] != category_id)
				{
					continue;
				}
				if (rounds.IsArray)
				{
					rounds.Add(row);
				}
				else
				{
					rounds[RoundKey(row)] = row;
				}
			}

			JsonData payload = new JsonData();
			payload["res_list"] = rounds;
			payload["res_count"] = rounds.Count;
			payload["version_fid"] = category_id;
			return ApiReply.Success(MasterDataStream.Reply(mData.MasterVersion(name), request.Get("version"), payload.ToJson()));
		}

		/// <summary>
		/// category_id, kind → the user's round records of the category by "missionId.roundNo".
		/// </summary>
		private ApiReply GetUserRoundData(ApiRequest request, Account account)
		{
			int kind = Kind(request.Get("kind"));
			if (account.game == null || kind == 0)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			JsonData rounds = new JsonData();
			rounds.SetJsonType(JsonType.Object);
			foreach (KeyValuePair<string, JsonData> round in account.game.Table(cRoundStats[kind]))
			{
				if (round.Key.StartsWith(request.Get("category_id") + "."))
				{
					rounds[round.Key] = round.Value;
				}
			}
			return ApiReply.Success(rounds.ToJson());
		}

		#endregion
		#region Playing a mission

		/// <summary>
		/// mission_id, kind → the mission is entered at its first round and its try counted;
		/// MissionNoMatch for an unknown mission, MissionClosingByExpiation for one whose period is over.
		/// </summary>
		private ApiReply EnterMission(ApiRequest request, Account account)
		{
			int kind = Kind(request.Get("kind"));
			string mission_id = request.Get("mission_id");
			JsonData mission = (kind == 0) ? null : Mission(kind, mission_id);
			if (account.game == null || mission == null)
			{
				return ApiReply.Error(eApiResultCode.MissionNoMatch);
			}
			JsonData category = FindRow(cCategoryLists[kind], (string)mission["categoryId"], row => (string)row["id"]);
			if (IsOver(mission) || IsOver(category))
			{
				return ApiReply.Error(eApiResultCode.MissionClosingByExpiation);
			}

			UserGameData game = account.game;
			game.enteredKind = kind;
			game.enteredMissionId = mission_id;
			game.roundNo = 1;
			game.roundStarted = false;
			JsonData stats = Entry(game.Table(cMissionStats[kind]), mission_id, "missionId", "totalTryMission", "totalClearMission", "rank");
			stats["totalTryMission"] = (int)stats["totalTryMission"] + 1;
			return ApiReply.Success(string.Empty);
		}

		/// <summary>
		/// doll_no, slot → {"mission_id","round_no","eff_amount","ck"}: the round of the mission entered is
		/// started and its cost paid from the stamina; MissionInvalidContext with no mission entered,
		/// MissionCostNotEnoughTheEng when the stamina is short of the cost.
		/// </summary>
		private ApiReply StartRound(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			if (game == null || game.enteredMissionId == null)
			{
				return ApiReply.Error(eApiResultCode.MissionInvalidContext);
			}
			if (!game.dolls.ContainsKey(request.Get("doll_no") ?? string.Empty))
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			JsonData round = Round(game.enteredKind, game.enteredMissionId, game.roundNo);
			if (!game.PayStamina((uint)(int)round["cost"]))
			{
				return ApiReply.Error(eApiResultCode.MissionCostNotEnoughTheEng);
			}
			game.roundStarted = true;
			game.retryCount = 0;

			JsonData reply = new JsonData();
			reply["mission_id"] = game.enteredMissionId;
			reply["round_no"] = game.roundNo;
			reply["eff_amount"] = game.common.startEffectAmount;
			reply["ck"] = 0;
			PartialData partial = new PartialData();
			partial.Add(eIDBD.user_data, "mission", game.common.userId, game.common);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// vd, doll_no, time (ms), in_skill[], rival_userid, slot → the result of the round started: the
		/// mission's coins for a win or a loss, its exp (the levels the doll reached in lv_map) and rating for
		/// a win, the continues bought for the round (retry_count), the round marked, the run record (and a
		/// compe time in its category's ranking), the medals of a compe round and a stamp of the mission's
		/// sheet (and the prizes at that stamp) for a win, the user's place in the compe ranking (rank), and
		/// the mission cleared after its last round (end) or the next round (round_no);
		/// MissionInvalidContext with no round started, MissionInvalidRequest for a race that the client
		/// found changed (change_flg 1).
		/// </summary>
		private ApiReply ResultRound(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			UserDoll doll;
			if (game == null || !game.roundStarted)
			{
				return ApiReply.Error(eApiResultCode.MissionInvalidContext);
			}
			if (!game.dolls.TryGetValue(request.Get("doll_no") ?? string.Empty, out doll))
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			if (request.Get("change_flg") == "1")
			{
				return ApiReply.Error(eApiResultCode.MissionInvalidRequest);
			}

			int kind = game.enteredKind;
			string mission_id = game.enteredMissionId;
			JsonData mission = Mission(kind, mission_id);
			bool win = request.Get("vd") == "1";
			int time = int.Parse(request.Get("time") ?? "0", CultureInfo.InvariantCulture);
			uint coin = (uint)(int)mission[win ? "missionWinGameCoin" : "missionLoseGameCoin"];
			uint exp = win ? (uint)(int)mission["missionWinGamePoint"] : 0u;
			uint rating = win ? (uint)(int)mission["missionWinRatingPoint"] : 0u;
			game.common.gameCoin += coin;
			Dictionary<string, uint> levels = GainExp(doll, exp);
			CloseRatingTerms(game, doll);
			doll.ratingPoint += rating;

			JsonData reply = new JsonData();
			reply["vd"] = win;
			reply["retry_count"] = game.retryCount;
			reply["new_record"] = false;
			reply["game_coin"] = coin;
			reply["game_point"] = 0;
			reply["result_exp"] = exp;
			reply["rating_pt"] = rating;
			reply["lv_map"] = JsonMapper.ToObject(JsonMapper.ToJson(levels));
			reply["mission_id"] = mission_id;
			reply["sheet_id"] = (string)mission["stampSheetId"];
			reply["befor_stamp_num"] = 0;
			reply["after_stamp_num"] = 0;
			reply["game_medal"] = 0;
			reply["rank_medal"] = 0;
			reply["enemy_medal"] = 0;

			JsonData record = game.RunRecord(mission_id);
			reply["old_run_lv"] = (int)record["lv"];
			bool end = false;
			game.roundStarted = false;
			PartialData partial = new PartialData();
			if (win)
			{
				if (kind == (int)eMissionKind.Compe)
				{
					CompeMedals(account, mission_id, (int)record["lv"], request.Get("rival_userid"), reply, partial);
				}
				JsonData rounds = game.Table(cRoundStats[kind]);
				if (!rounds.ContainsKey(mission_id + "." + game.roundNo))
				{
					JsonData round = new JsonData();
					round["missionId"] = mission_id;
					round["roundNo"] = (int)game.roundNo;
					round["dropFlag"] = 0;
					rounds[mission_id + "." + game.roundNo] = round;
				}
				if ((int)record["time"] == 0 || time < (int)record["time"])
				{
					record["time"] = time;
					reply["new_record"] = true;
				}
				record["lv"] = Math.Min((int)record["lv"] + 1, cRunLevelMax);
				game.roundsWon++;
				if (kind == (int)eMissionKind.Compe)
				{
					mState.RecordRankingTime((string)mission["categoryId"], account, time);
				}
				string sheet_id = (string)mission["stampSheetId"];
				if (!string.IsNullOrEmpty(sheet_id))
				{
					uint stamps;
					game.stamps.TryGetValue(sheet_id, out stamps);
					reply["befor_stamp_num"] = stamps;
					reply["after_stamp_num"] = game.stamps[sheet_id] = stamps + 1;
					foreach (JsonData prize in mData.StampSheet(sheet_id) ?? JsonMapper.ToObject("[]"))
					{
						if ((int)prize["stamp_num"] == stamps + 1 && (string)prize["payload_type"] == "ITEM")
						{
							GiveReward(game, (string)prize["reward_payload"], "Stamp");
						}
					}
				}

				end = RoundCount(kind, mission_id) <= game.roundNo;
				if (end)
				{
					Clear(game, kind, mission);
				}
				else
				{
					game.roundNo++;
				}
			}
			reply["end"] = end;
			reply["round_no"] = game.roundNo;
			reply["run_lv"] = (int)record["lv"];
			reply["rank"] = RunLevel(account, mission_id)["rank"];
			// A level is won with a round, not with a time: no time leads to the next one.
			reply["n_rank_time"] = 0;

			partial.Add(eIDBD.user_data, "mission", game.common.userId, game.common);
			partial.Add(eIDBD.user_doll, "health", doll.userId + "@" + doll.dollNo, doll);
			MeetTrainingConditions(game, partial);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// → the mission entered is left; MissionInvalidContext with none entered.
		/// </summary>
		private ApiReply ExitMission(ApiRequest request, Account account)
		{
			if (account.game == null || account.game.enteredMissionId == null)
			{
				return ApiReply.Error(eApiResultCode.MissionInvalidContext);
			}
			account.game.enteredKind = 0;
			account.game.enteredMissionId = null;
			account.game.roundStarted = false;
			return ApiReply.Success(string.Empty);
		}

		/// <summary>
		/// The mission cleared: its clear counted, its bit set in the category's achievement, and left.
		/// </summary>
		private static void Clear(UserGameData game, int kind, JsonData mission)
		{
			string mission_id = game.enteredMissionId;
			JsonData stats = Entry(game.Table(cMissionStats[kind]), mission_id, "missionId", "totalTryMission", "totalClearMission", "rank");
			stats["totalClearMission"] = (int)stats["totalClearMission"] + 1;
			JsonData achieve = Entry(game.Table(cAchievements[kind]), (string)mission["categoryId"], "categoryId", "missionUnlockedOrder", "missionFlag");
			achieve["missionFlag"] = (int)achieve["missionFlag"] | (1 << ((int)mission["missionNo"] - 1));
			game.enteredKind = 0;
			game.enteredMissionId = null;
		}

		#endregion
		#region Compe

		/// <summary>
		/// mission_id_list[], kind_list[] → the user's run record of each mission by its id.
		/// </summary>
		private ApiReply GetRunLv(ApiRequest request, Account account)
		{
			List<string> mission_ids = request.GetList("mission_id_list");
			if (account.game == null || mission_ids.Count != request.GetList("kind_list").Count)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			JsonData reply = new JsonData();
			reply.SetJsonType(JsonType.Object);
			foreach (string mission_id in mission_ids)
			{
				reply[mission_id] = RunLevel(account, mission_id);
			}
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// mission_id, doll_pid, rival_type, ratio, group_id → the other users, each with the current doll
		/// and record on the mission, the computer rivals of the group, and the user's own record (RUNDATA);
		/// InvalidParam for a mission that is not a compe mission.
		/// </summary>
		private ApiReply GetRivalList(ApiRequest request, Account account)
		{
			string mission_id = request.Get("mission_id");
			if (account.game == null || Mission((int)eMissionKind.Compe, mission_id) == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			JsonData users = new JsonData();
			JsonData snapshots = new JsonData();
			JsonData levels = new JsonData();
			users.SetJsonType(JsonType.Array);
			snapshots.SetJsonType(JsonType.Array);
			levels.SetJsonType(JsonType.Array);
			foreach (Account rival in mState.Accounts)
			{
				if (rival == account || rival.game == null)
				{
					continue;
				}
				users.Add(ServerState.PublicUserData(rival));
				snapshots.Add(ServerState.DollSnapshot(rival, mission_id));
				levels.Add(RunLevel(rival, mission_id));
			}
			JsonData npcs = new JsonData();
			npcs.SetJsonType(JsonType.Array);
			foreach (JsonData npc in mData.RivalNpcs)
			{
				if (((int)npc["group_id"]).ToString() == request.Get("group_id"))
				{
					npcs.Add(npc);
				}
			}

			JsonData reply = new JsonData();
			reply["RivalPublicUserData"] = users;
			reply["RivalUserMaxSnapshot"] = snapshots;
			reply["RivalTimeLv"] = levels;
			reply["NPC"] = npcs;
			reply["RUNDATA"] = RunLevel(account, mission_id);
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// The medals of a won compe round, as the compe screens tell them: the rival's (enemy_medal: a computer
		/// rival's acquire_point, the mission's acquirePoint for another user or none, twice that for a user
		/// whose place in the ranking is ahead of the user's, as cCompeUserEnemyInfo's bonus says), the rank
		/// bonus on them (rank_medal: the mission's acquireLevelPoint percent at the user's run level, as
		/// cCompeMissionInfo reads it) and both together (game_medal), which go to the wallet's exchange points.
		/// </summary>
		private void CompeMedals(Account account, string mission_id, int level, string rival_id, JsonData reply, PartialData partial)
		{
			MstCompeMission mst = JsonMapper.ToObject<MstCompeMission>(Mission((int)eMissionKind.Compe, mission_id).ToJson());
			mst.DeserializeAcquireLevelPointContainer();
			uint medals = (uint)mst.acquirePoint;
			foreach (JsonData npc in mData.RivalNpcs)
			{
				if ((int)npc["group_id"] + "@" + (int)npc["rival_id"] == rival_id)
				{
					medals = (uint)(int)npc["acquire_point"];
				}
			}
			Account rival = mState.FindAccount(rival_id);
			if (rival != null && rival.game != null && (int)RunLevel(rival, mission_id)["rank"] < (int)RunLevel(account, mission_id)["rank"])
			{
				medals *= 2;
			}
			uint bonus = medals * (uint)mst.GetAcquireLevelPoint(level) / 100;
			reply["enemy_medal"] = medals;
			reply["rank_medal"] = bonus;
			reply["game_medal"] = medals + bonus;
			SetPoints(account.game, "free_medal", account.game.Points("free_medal") + medals + bonus, partial);
		}

		/// <summary>
		/// The user's record of a mission; of a compe mission with its ranking: the user's place in the best
		/// times of its category (the ranking that GetRanking shows), 0 with no time there.
		/// </summary>
		private JsonData RunLevel(Account account, string mission_id)
		{
			JsonData record = JsonMapper.ToObject(account.game.RunRecord(mission_id).ToJson());
			JsonData mission = Mission((int)eMissionKind.Compe, mission_id);
			if (mission != null)
			{
				record["rank"] = mState.Ranking((string)mission["categoryId"], "ALL").FindIndex(r => r.gameuserId == account.gameuserId) + 1;
			}
			return record;
		}

		#endregion
		#region Stamps

		/// <summary>
		/// sheet_id → {"sheet_id","mst_stamp_list","stamp_num"}: the sheet's prizes and the user's stamps on
		/// it; InvalidParam for an unknown sheet.
		/// </summary>
		private ApiReply GetCompeStampSheet(ApiRequest request, Account account)
		{
			string sheet_id = request.Get("sheet_id");
			JsonData prizes = mData.StampSheet(sheet_id);
			if (account.game == null || prizes == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			uint stamps;
			account.game.stamps.TryGetValue(sheet_id, out stamps);
			JsonData reply = new JsonData();
			reply["sheet_id"] = sheet_id;
			reply["mst_stamp_list"] = prizes;
			reply["stamp_num"] = stamps;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// category_id → for each mission of the category with a stamp sheet, by its number, the next prize
		/// after the user's stamps (next_stamp_num, -1 when all are reached, its first reward and whether it
		/// has more); InvalidParam for a category with no missions.
		/// </summary>
		private ApiReply GetMissionStampPreviewInfo(ApiRequest request, Account account)
		{
			string category_id = request.Get("category_id");
			JsonData reply = new JsonData();
			reply.SetJsonType(JsonType.Object);
			bool found = false;
			for (int kind = 1; kind < cMissionLists.Length; ++kind)
			{
				foreach (JsonData mission in mData.MasterRows(cMissionLists[kind].ToString()))
				{
					if ((string)mission["categoryId"] != category_id)
					{
						continue;
					}
					found = true;
					JsonData prizes = mData.StampSheet((string)mission["stampSheetId"]);
					if (prizes == null || account.game == null)
					{
						continue;
					}

					uint stamps;
					account.game.stamps.TryGetValue((string)mission["stampSheetId"], out stamps);
					JsonData next = null;
					int count = 0;
					foreach (JsonData prize in prizes)
					{
						int stamp_num = (int)prize["stamp_num"];
						if (stamp_num > stamps && (next == null || stamp_num < (int)next["stamp_num"]))
						{
							next = prize;
						}
					}
					foreach (JsonData prize in prizes)
					{
						if (next != null && (int)prize["stamp_num"] == (int)next["stamp_num"])
						{
							next = ((int)prize["order"] < (int)next["order"]) ? prize : next;
							count++;
						}
					}

					JsonData preview = new JsonData();
					preview["is_multiple_reward"] = count > 1;
					preview["next_stamp_num"] = (next == null) ? -1 : (int)next["stamp_num"];
					preview["json_reward"] = (next == null) ? string.Empty : (string)next["reward_payload"];
					reply[((int)mission["missionNo"]).ToString()] = preview;
				}
			}
			if (!found)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			return ApiReply.Success(reply.ToJson());
		}

		#endregion
		#region Helpers

		private static int Kind(string kind)
		{
			int value;
			return (int.TryParse(kind, out value) && 0 < value && value < cMissionLists.Length) ? value : 0;
		}

		private static string RoundKey(JsonData round)
		{
			return (string)round["missionId"] + "." + (int)round["roundNo"];
		}

		private JsonData FindRow(eApiInfo list, string key, Func<JsonData, string> key_of)
		{
			foreach (JsonData row in mData.MasterRows(list.ToString()))
			{
				if (key_of(row) == key)
				{
					return row;
				}
			}
			return null;
		}

		private JsonData Mission(int kind, string mission_id)
		{
			return FindRow(cMissionLists[kind], mission_id, row => (string)row["categoryId"] + "." + (int)row["missionNo"]);
		}

		private JsonData Round(int kind, string mission_id, uint round_no)
		{
			return FindRow(cRoundLists[kind], mission_id + "." + round_no, RoundKey);
		}

		private int RoundCount(int kind, string mission_id)
		{
			int count = 0;
			foreach (JsonData row in mData.MasterRows(cRoundLists[kind].ToString()))
			{
				count += ((string)row["missionId"] == mission_id) ? 1 : 0;
			}
			return count;
		}

		/// <summary>
		/// Whether the row's scheduledEndDate has passed (a row without one never ends).
		/// </summary>
		private static bool IsOver(JsonData row)
		{
			if (row == null || !row.ContainsKey("scheduledEndDate"))
			{
				return false;
			}
			DateTime end = DateTime.Parse((string)row["scheduledEndDate"]["date"], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
			return end <= DateTime.UtcNow;
		}

		/// <summary>
		/// The table's entry of the key, made with the key in the first field and 0 in the others when
		/// there is none.
		/// </summary>
		private static JsonData Entry(JsonData table, string key, string key_field, params string[] fields)
		{
			if (!table.ContainsKey(key))
			{
				JsonData entry = new JsonData();
				entry[key_field] = key;
				foreach (string field in fields)
				{
					entry[field] = 0;
				}
				table[key] = entry;
			}
			return table[key];
		}

		#endregion
	}
}

// Stand-in of the game's server: the user area's APIs (name, account transfer, daily sequence, login bonus,
// serial codes, review reward), each answered from the request, the user's state and the data set.
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		const int cNicknameMax = 12;		// the length that the name screen cuts the input to
		const int cTakeoverDays = 7;		// how long a transfer id and code may be redeemed

		partial void RegisterUserJobs()
		{
			mSessionApis[eApiInfo.UserRename] = UserRename;
			mSessionApis[eApiInfo.StartTakeover] = StartTakeover;
			mSessionApis[eApiInfo.EndTakeover] = EndTakeover;
			mSessionApis[eApiInfo.StartUpBrandNewDay] = StartUpBrandNewDay;
			mSessionApis[eApiInfo.CheckTrigger] = CheckTrigger;
			mSessionApis[eApiInfo.ExecuteScenario] = ExecuteScenario;
			mSessionApis[eApiInfo.GetLoginBonus] = GetLoginBonus;
			mSessionApis[eApiInfo.GetSerialCodeCampaignList] = GetSerialCodeCampaignList;
			mSessionApis[eApiInfo.SerialCode] = SerialCode;
			mSessionApis[eApiInfo.AutoSerialCode] = AutoSerialCode;
			mSessionApis[eApiInfo.GetReviewReward] = GetReviewReward;
		}

		/// <summary>
		/// nickname, word_check_only (optional) → "": the name checked and, unless only checked, made the
		/// user's (the "name" update of user_data). HasOnlySpace, NicknameIsTooShort or NicknameIsTooLong
		/// for a name that the rule refuses.
		/// </summary>
		private ApiReply UserRename(ApiRequest request, Account account)
		{
			string name = request.Get("nickname") ?? string.Empty;
			if (name.Length > 0 && name.Trim().Length == 0)
			{
				return ApiReply.Error(eApiResultCode.HasOnlySpace);
			}
			if (name.Length == 0)
			{
				return ApiReply.Error(eApiResultCode.NicknameIsTooShort);
			}
			if (name.Length > cNicknameMax)
			{
				return ApiReply.Error(eApiResultCode.NicknameIsTooLong);
			}
			if (request.Get("word_check_only") != null)
			{
				return ApiReply.Success(string.Empty);
			}
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			account.game.common.userName = name;
			PartialData updates = new PartialData();
			updates.Add(eIDBD.user_data, "name", account.game.common.userId, account.game.common);
			return ApiReply.Success(string.Empty, updates);
		}

		/// <summary>
		/// → {"uid","code","expiration"}: a new transfer id and code of the session's account.
		/// </summary>
		private ApiReply StartTakeover(ApiRequest request, Account account)
		{
			DateTime expiration = DateTime.UtcNow.AddDays(cTakeoverDays);
			string[] takeover = mState.StartTakeover(account, expiration);

			JsonData reply = new JsonData();
			reply["uid"] = takeover[0];
			reply["code"] = takeover[1];
			reply["expiration"] = JsonMapper.ToObject(JsonMapper.ToJson(ServerDate.At(expiration)));
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// uid, code → {"gameuserId"}: the transferred account, which from now on takes the app id and
		/// password of the session's account (the new install). InvalidParam for an empty id or code,
		/// TakeoverDataNotFound for an id and code that are not redeemable, InvalidTakeoverState for the
		/// session's own account.
		/// </summary>
		private ApiReply EndTakeover(ApiRequest request, Account account)
		{
			string uid = request.Get("uid");
			string code = request.Get("code");
			if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(code))
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			Account taken = mState.EndTakeover(uid, code, account);
			if (taken == null)
			{
				return ApiReply.Error(eApiResultCode.TakeoverDataNotFound);
			}
			if (taken == account)
			{
				return ApiReply.Error(eApiResultCode.InvalidTakeoverState);
			}

			taken.appId = account.appId;
			taken.password = account.password;
			JsonData reply = new JsonData();
			reply["gameuserId"] = taken.gameuserId;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// → "": the pending UPDATE_DAY done: the in-game day advances a day turn (ingameProgressTime), each
		/// doll lives a turn more and has a turn of life less (see PassDollTurns), and CHECK_TRIGGER follows;
		/// data updates of user_data, user_doll and user_sequence. InvalidSequenceCode when no new day is pending.
		/// </summary>
		private ApiReply StartUpBrandNewDay(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (account.game.UserSequenceCode() != (uint)eUserSequenceType.UPDATE_DAY)
			{
				return ApiReply.Error(eApiResultCode.InvalidSequenceCode);
			}

			account.game.dayStarted = DateTime.UtcNow.Date;
			UserData common = account.game.common;
			cInGameDateTimeBaseInfo progress = new cInGameDateTimeBaseInfo(common.ingameProgressTime);
			progress.AddGameDateTime(new cInGameDateTimeBaseInfo("0.0.0." + cTurnInfo.mDayTurn));
			common.ingameProgressTime = string.Format("{0}.{1}.{2}.{3}", progress.Year, progress.Month, progress.Week, progress.Day);
			PartialData updates = new PartialData();
			updates.Add(eIDBD.user_data, "health", common.userId, common);
			foreach (UserDoll doll in account.game.dolls.Values)
			{
				PassDollTurns(account.game, doll, (uint)cTurnInfo.mDayTurn, (uint)cTurnInfo.mDayTurn, updates);
				updates.Add(eIDBD.user_doll, "health", common.userId + "@" + doll.dollNo, doll);
			}
			updates.Add(eIDBD.user_sequence, "all", "0.0", account.game.SetUserSequence((uint)eUserSequenceType.CHECK_TRIGGER));
			return ApiReply.Success(string.Empty, updates);
		}

		/// <summary>
		/// → "": the pending CHECK_TRIGGER done; no trigger of the data set queues a scenario, and
		/// EXECUTE_SCENARIO follows (a user_sequence update). InvalidSequenceCode when it is not pending.
		/// </summary>
		private ApiReply CheckTrigger(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (account.game.UserSequenceCode() != (uint)eUserSequenceType.CHECK_TRIGGER)
			{
				return ApiReply.Error(eApiResultCode.InvalidSequenceCode);
			}
			return ApiReply.Success(string.Empty, SequenceUpdate(account.game, (uint)eUserSequenceType.EXECUTE_SCENARIO));
		}

		/// <summary>
		/// scenario_id_list[] (optional) → {"scenario_id_list","reward_info"}: the scenarios given, run with
		/// no rewards of the data set; without ids, the pending EXECUTE_SCENARIO done with the scenarios that
		/// the day's triggers queued (none) and the sequence finished (a user_sequence update).
		/// InvalidSequenceCode when neither ids are given nor EXECUTE_SCENARIO is pending.
		/// </summary>
		private ApiReply ExecuteScenario(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			List<string> ids = request.GetList("scenario_id_list");
			if (ids.Count == 0 && account.game.UserSequenceCode() != (uint)eUserSequenceType.EXECUTE_SCENARIO)
			{
				return ApiReply.Error(eApiResultCode.InvalidSequenceCode);
			}

			ExecuteScenario.ExecuteScenarioResult result = new ExecuteScenario.ExecuteScenarioResult();
			result.scenario_id_list = new ScenarioQueueData[ids.Count];
			for (int i = 0; i < ids.Count; ++i)
			{
				result.scenario_id_list[i] = new ScenarioQueueData();
				result.scenario_id_list[i].scenarioId = int.Parse(ids[i]);
			}
			result.reward_info = new cRewardDetail[0];
			if (ids.Count > 0)
			{
				return ApiReply.Success(JsonMapper.ToJson(result));
			}
			return ApiReply.Success(JsonMapper.ToJson(result), SequenceUpdate(account.game, (uint)eSequenceFinish.ALL));
		}

		/// <summary>
		/// The user's own sequence set to the code, as a data update of user_sequence.
		/// </summary>
		private static PartialData SequenceUpdate(UserGameData game, uint code)
		{
			PartialData updates = new PartialData();
			updates.Add(eIDBD.user_sequence, "all", "0.0", game.SetUserSequence(code));
			return updates;
		}

		/// <summary>
		/// type (eLoginBonusType) → the sheet as GetLoginBonus.LoginBonusInfo: the day's stamp given, its prize
		/// put in the present box. A normal sheet starts again after its last stamp, an event sheet ends
		/// there. LoginbonusNoneBonus for a type without a sheet, LoginbonusAlreadyGetBonus for a second call
		/// the same server day, LoginbonusAllGetEventBonus for an event sheet with every stamp got.
		/// </summary>
		private ApiReply GetLoginBonus(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			uint type;
			JsonData sheet = uint.TryParse(request.Get("type"), out type) ? mData.LoginBonus(type) : null;
			if (sheet == null)
			{
				return ApiReply.Error(eApiResultCode.LoginbonusNoneBonus);
			}
			DateTime last;
			if (account.game.loginBonusDays.TryGetValue(type, out last) && last == DateTime.UtcNow.Date)
			{
				return ApiReply.Error(eApiResultCode.LoginbonusAlreadyGetBonus);
			}
			GetLoginBonus.LoginBonusInfo info = JsonMapper.ToObject<GetLoginBonus.LoginBonusInfo>(sheet.ToJson());
			uint size = (uint)info.bonus_prize_list.Length;
			uint got;
			account.game.loginBonusStamps.TryGetValue(type, out got);
			bool isEvent = (type == eLoginBonusType.EVENT);
			if (isEvent && got >= size)
			{
				return ApiReply.Error(eApiResultCode.LoginbonusAllGetEventBonus);
			}

			account.game.loginBonusStamps[type] = got + 1;
			account.game.loginBonusDays[type] = DateTime.UtcNow.Date;
			info.stamp = size;
			info.now_stamp_number = got % size + 1;
			info.next_stamp_number = (isEvent && info.now_stamp_number == size) ? 0 : info.now_stamp_number % size + 1;
			GetLoginBonus.LoginBonusPrize prize = info.bonus_prize_list[info.now_stamp_number - 1];
			account.game.AddPresent(1, 0, (string)sheet["message"], prize.itemType, prize.itemId, prize.count);
			return ApiReply.Success(JsonMapper.ToJson(info));
		}

		/// <summary>
		/// → the campaigns that have not ended, as GetSerialCodeCampaignList.SerialCodeInfo[].
		/// </summary>
		private ApiReply GetSerialCodeCampaignList(ApiRequest request, Account account)
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (KeyValuePair<string, JsonData> campaign in mData.SerialCampaigns)
			{
				if (!Ended(campaign.Value))
				{
					JsonData info = new JsonData();
					info["campainCode"] = campaign.Value["campainCode"];
					info["campainName"] = campaign.Value["campainName"];
					info["expirationDate"] = campaign.Value["expirationDate"];
					list.Add(info);
				}
			}
			return ApiReply.Success(list.ToJson());
		}

		/// <summary>
		/// cp_id, code → the reward as SerialCode.SerialCodeResult, put in the present box (see RedeemSerialCode).
		/// </summary>
		private ApiReply SerialCode(ApiRequest request, Account account)
		{
			string cp_id = request.Get("cp_id") ?? string.Empty;
			return RedeemSerialCode(account, mData.SerialCampaigns.ContainsKey(cp_id) ? mData.SerialCampaigns[cp_id] : null, request.Get("code"));
		}

		/// <summary>
		/// serial → the same for the code of a launch URL, in whichever campaign has it.
		/// </summary>
		private ApiReply AutoSerialCode(ApiRequest request, Account account)
		{
			string serial = request.Get("serial");
			foreach (KeyValuePair<string, JsonData> campaign in mData.SerialCampaigns)
			{
				if (HasCode(campaign.Value, serial))
				{
					return RedeemSerialCode(account, campaign.Value, serial);
				}
			}
			return RedeemSerialCode(account, null, serial);
		}

		/// <summary>
		/// The campaign's reward for the code, once for each user. SerialCodeNotFound for a code that the
		/// campaign doesn't have, SerialCodeExpiration for a campaign that has ended, SerialCodeUserd for a
		/// code that the user has used.
		/// </summary>
		private ApiReply RedeemSerialCode(Account account, JsonData campaign, string code)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (campaign == null || !HasCode(campaign, code))
			{
				return ApiReply.Error(eApiResultCode.SerialCodeNotFound);
			}
			if (Ended(campaign))
			{
				return ApiReply.Error(eApiResultCode.SerialCodeExpiration);
			}
			if (!account.game.usedSerialCodes.Add(code))
			{
				return ApiReply.Error(eApiResultCode.SerialCodeUserd);
			}

			SerialCode.SerialCodeResult result = new SerialCode.SerialCodeResult();
			result.itemType = (eItemType)(int)campaign["itemType"];
			result.itemId = (string)campaign["itemId"];
			result.count = (int)campaign["count"];
			account.game.AddPresent(1, 0, (string)campaign["campainName"], result.itemType, result.itemId, (uint)result.count);
			return ApiReply.Success(JsonMapper.ToJson(result));
		}

		private static bool HasCode(JsonData campaign, string code)
		{
			foreach (JsonData known in campaign["codes"])
			{
				if ((string)known == code)
				{
					return true;
				}
			}
			return false;
		}

		private static bool Ended(JsonData campaign)
		{
			return JsonMapper.ToObject<nLibAccess.DateTime>(campaign["expirationDate"].ToJson()).Parse() <= DateTime.UtcNow;
		}

		/// <summary>
		/// → "": the review reward of the data set put in the present box, the first time only.
		/// </summary>
		private ApiReply GetReviewReward(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (!account.game.reviewRewarded)
			{
				account.game.reviewRewarded = true;
				JsonData reward = mData.ReviewReward;
				account.game.AddPresent(1, 0, (string)reward["message"], (eItemType)(int)reward["itemType"], (string)reward["itemId"], (uint)(int)reward["count"]);
			}
			return ApiReply.Success(string.Empty);
		}
	}
}

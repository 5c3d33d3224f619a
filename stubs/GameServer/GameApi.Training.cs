// Stand-in of the game's server: the training APIs. The four lists are master data of the data set. A
// training pays its coin and physical cost, grows the doll's params by its effect and the doll's good
// training bonus (up to the doll's age cap) unless it fails by its failure ratio, and moves the in-game
// time and the doll's turn on by its turns and the doll's life down. An unlock or an enhance pays its coin
// cost and sets the training's (for an enhance: the next level's) bit in the user's unlock flags. The
// changed user data, doll and flags go back as partial data. A training's condition flag (the bit of its
// manageNo in flags_training, which the payment dialogs read) is set by the reply that meets its unlock
// row's condition: a round won (Race: the rounds won reach its value) or an event passed (DateEvent).
// Turns that move the doll into another rating term queue its rating sequence (see PassDollTurns).
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

namespace GameServer
{
	public partial class GameApi
	{
		private static readonly string[] cParamKeys = new string[] { "a", "s", "t", "p", "r", "h", "g" };
		private static readonly string[] cGoodTrainingKeys = new string[] { "power", "speed", "technic", "stamina", "mental" };

		private Random mTrainingRandom = new Random();

		partial void RegisterTrainingJobs()
		{
			foreach (eApiInfo api in new eApiInfo[] { eApiInfo.GetTrainingList, eApiInfo.GetGoodTrainingList,
				eApiInfo.GetTrainingUnlockList, eApiInfo.GetFlashSkillUnlockList })
			{
				mSessionApis[api] = GetMasterDataList;
			}
			mSessionApis[eApiInfo.GetTrainingResult] = GetTrainingResult;
			mSessionApis[eApiInfo.BuyTrainingUnlock] = BuyTrainingUnlock;
			mSessionApis[eApiInfo.BuyTrainingEnhance] = BuyTrainingEnhance;
		}

		/// <summary>
		/// training_id, current_doll_id → {"success_flg","changed_param","skill","is_max_status"} as
		/// TrainingResult reads it (success_flg 1 success, 2 failure; no skill is learnt here).
		/// TrainingNotExists, DollNotExists, TrainingOutOfPeriod (its period rules at the in-game time
		/// and the doll's turn), TrainingClosing (not unlocked yet), TrainingShortedCoin,
		/// TrainingShortedPhysical, TrainingShortedDollLife, AlreadyMaxStatus (no param can grow).
		/// </summary>
		private ApiReply GetTrainingResult(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			UserGameData game = account.game;
			MstTraining training = Training(request.Get("training_id"));
			if (training == null)
			{
				return ApiReply.Error(eApiResultCode.TrainingNotExists);
			}
			UserDoll doll;
			if (!game.dolls.TryGetValue(request.Get("current_doll_id") ?? string.Empty, out doll))
			{
				return ApiReply.Error(eApiResultCode.DollNotExists);
			}

			cInGameDateTimeBaseInfo now = new cInGameDateTimeBaseInfo(game.common.ingameOriginTime);
			now.AddGameDateTime(new cInGameDateTimeBaseInfo(game.common.ingameProgressTime));
			training.PDList.DeserializeFiltersFromJson(training.schedule);
			if (!training.IsOpening(new cGameTurnInfo(now.Turn), new cDollTurnInfo(doll.ageLiveTime)))
			{
				return ApiReply.Error(eApiResultCode.TrainingOutOfPeriod);
			}
			bool needs_unlock = training.IsUnlock() || (training.groupId != 0 && training.IsEnhance() && training.level > 1);
			if (needs_unlock && !game.HasFlag(eIDBD.flags_training_unlock, training.manageNo))
			{
				return ApiReply.Error(eApiResultCode.TrainingClosing);
			}
			int coin = CoinCost(training.consume);
			if (game.common.gameCoin < coin)
			{
				return ApiReply.Error(eApiResultCode.TrainingShortedCoin);
			}
			if (doll.physical < training.costPhysical)
			{
				return ApiReply.Error(eApiResultCode.TrainingShortedPhysical);
			}
			if (doll.lifetimeLeft == 0)
			{
				return ApiReply.Error(eApiResultCode.TrainingShortedDollLife);
			}

			// The params after the training: the effect and the good training bonus, up to the cap.
			JsonData grow = JsonMapper.ToObject(doll.growParamsJson ?? "{}");
			JsonData effect = JsonMapper.ToObject(training.effect);
			JsonData cap = JsonMapper.ToObject((string)mData.AgeDoll(doll.dollId, doll.age)["growcapParamsJson"]);
			JsonData good = mData.GoodTraining(training.id, doll.dollId);
			JsonData changed = new JsonData();
			bool can_grow = false;
			for (int i = 0; i < cParamKeys.Length; ++i)
			{
				string key = cParamKeys[i];
				int before = grow.ContainsKey(key) ? (int)grow[key] : 0;
				int add = (effect.ContainsKey(key) ? (int)effect[key] : 0) + ((good != null && i < cGoodTrainingKeys.Length) ? (int)good[cGoodTrainingKeys[i]] : 0);
				grow[key] = Math.Min(before + add, (int)cap[key]);
				changed[key] = (int)grow[key] - before;
				can_grow |= (int)changed[key] != 0;
			}
			if (!can_grow)
			{
				return ApiReply.Error(eApiResultCode.AlreadyMaxStatus);
			}

			bool success = mTrainingRandom.Next(100) >= training.failureRatio;
			if (success)
			{
				doll.growParamsJson = grow.ToJson();
			}
			else
			{
				foreach (string key in cParamKeys)
				{
					changed[key] = 0;
				}
			}
			game.common.gameCoin -= (uint)coin;
			doll.physical -= (uint)training.costPhysical;
			PartialData partial = new PartialData();
			PassDollTurns(game, doll, training.useTurn, training.lifeTimeFluctuation, partial);
			cTurnInfo progress = new cTurnInfo(new cInGameDateTimeBaseInfo(game.common.ingameProgressTime).Turn + (int)training.useTurn);
			game.common.ingameProgressTime = progress.Year + "." + progress.Month + "." + progress.Week + "." + progress.Day;

			partial.Add(eIDBD.user_data, "coin", game.common.userId, game.common);
			partial.Add(eIDBD.user_data, "health", game.common.userId, game.common);
			partial.Add(eIDBD.user_doll, "health", game.common.userId + "@" + doll.dollNo, doll);
			partial.Add(eIDBD.user_doll, "bonus", game.common.userId + "@" + doll.dollNo, doll);

			JsonData reply = new JsonData();
			reply["success_flg"] = success ? 1 : 2;
			reply["changed_param"] = changed.ToJson();
			reply["skill"] = "[]";
			reply["is_max_status"] = false;
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// training_id → nothing: the training's unlock cost paid and its unlock flag set.
		/// TrainingNotExists, NotEnoughTheGamecoin.
		/// </summary>
		private ApiReply BuyTrainingUnlock(ApiRequest request, Account account)
		{
			return BuyTraining(account, Training(request.Get("training_id")));
		}

		/// <summary>
		/// training_id, next_level, group_id → nothing: the unlock cost of the group's training of the
		/// next level paid and its unlock flag set. TrainingNotExists, NotEnoughTheGamecoin.
		/// </summary>
		private ApiReply BuyTrainingEnhance(ApiRequest request, Account account)
		{
			foreach (KeyValuePair<string, JsonData> row in mData.MasterList("GetTrainingList"))
			{
				if (row.Value["groupId"].ToString() == request.Get("group_id") && row.Value["level"].ToString() == request.Get("next_level"))
				{
					return BuyTraining(account, Training(row.Key));
				}
			}
			return BuyTraining(account, null);
		}

		private ApiReply BuyTraining(Account account, MstTraining training)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (training == null)
			{
				return ApiReply.Error(eApiResultCode.TrainingNotExists);
			}
			int coin = CoinCost(training.unlockConsume);
			if (account.game.common.gameCoin < coin)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			account.game.common.gameCoin -= (uint)coin;
			JsonData flags = account.game.SetFlag(eIDBD.flags_training_unlock, training.manageNo);

			PartialData partial = new PartialData();
			partial.Add(eIDBD.user_data, "coin", account.game.common.userId, account.game.common);
			partial.Add(eIDBD.flags_training_unlock, "all", flags["id"] + "@" + flags["metadata"], flags);
			return ApiReply.Success(string.Empty, partial);
		}

		/// <summary>
		/// Sets the condition flag of each training whose unlock row's condition the user meets now and
		/// adds it to the partial data: Race, the rounds won reach the row's value; DateEvent, the date
		/// event of the row's value is passed (its "viewed" flag is set).
		/// </summary>
		private void MeetTrainingConditions(UserGameData game, PartialData partial)
		{
			foreach (JsonData row in mData.MasterRows("GetTrainingUnlockList"))
			{
				MstTraining training = Training(row["trainingId"].ToString());
				string value = row["conditionValue"].ToString();
				bool met = false;
				switch ((eTrainingConditionType)(int)row["conditionType"])
				{
				case eTrainingConditionType.Race:
					met = game.roundsWon >= uint.Parse(value);
					break;
				case eTrainingConditionType.DateEvent:
					JsonData scenario = EventRow(value);
					met = scenario != null && game.HasFlag(eIDBD.flags_unique_event, EventFlagCluster((int)cScenarioManager.eScenarioEventType.Date, 2), (uint)(int)scenario["manageNo"]);
					break;
				}
				if (training != null && met && !game.HasFlag(eIDBD.flags_training, training.manageNo))
				{
					JsonData flags = game.SetFlag(eIDBD.flags_training, training.manageNo);
					partial.Add(eIDBD.flags_training, "all", flags["id"] + "@" + flags["metadata"], flags);
				}
			}
		}

		/// <summary>
		/// The training of the id as the client reads it from the list, null for an unknown id.
		/// </summary>
		private MstTraining Training(string id)
		{
			JsonData row = mData.MasterRow("GetTrainingList", id ?? string.Empty);
			return (row != null) ? JsonMapper.ToObject<MstTraining>(row.ToJson()) : null;
		}

		/// <summary>
		/// The game coins of a cost list, as the client's ConsumeContainer counts them.
		/// </summary>
		private static int CoinCost(string consume)
		{
			ConsumeContainer cost = new ConsumeContainer();
			JsonMapper.ToObject<List<ConsumeStructure>>(consume ?? "[]").ForEach(x => cost.Add(x.GetConsumeInfo()));
			return cost.getCoinQty();
		}
	}
}

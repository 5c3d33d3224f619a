// Stand-in of the game's server: the APIs of the events and scenarios. It keeps which events of the user are
// unlocked and passed as the flags of flags_unique_event (the table that GetUserAchievementData sends), and
// sends each flag that it sets as a partial update of that table, as the client's UserAchievementDataList
// reads it. An event passed gives its rewards of the data set.
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		/// <summary>
		/// The master lists of the events, one of which gives an event's flag number (manageNo); the
		/// client's lists of date events take theirs from the conditional list as well as the date list.
		/// </summary>
		private static readonly string[] cEventLists = { "GetEpisodeScenarioDataList", "GetConditionalScequenceDataList", "GetDateScenarioDataList" };

		partial void RegisterEventJobs()
		{
			mSessionApis[eApiInfo.UnlockUniqueScenario] = UnlockUniqueScenario;
			mSessionApis[eApiInfo.PassedUniqueScenario] = PassedUniqueScenario;
		}

		/// <summary>
		/// type, id → nothing: the event's "unlocked" flag is set.
		/// </summary>
		private ApiReply UnlockUniqueScenario(ApiRequest request, Account account)
		{
			return SetUniqueEventFlag(request, account, 1);
		}

		/// <summary>
		/// type, id → {"reward_info":[...]}: the event's "viewed" flag is set and its rewards put in the present
		/// box; AlreadyPassed when it was.
		/// </summary>
		private ApiReply PassedUniqueScenario(ApiRequest request, Account account)
		{
			return SetUniqueEventFlag(request, account, 2);
		}

		/// <summary>
		/// The event's row of the first list that has it, null for none.
		/// </summary>
		private JsonData EventRow(string id)
		{
			JsonData row = null;
			for (int i = 0; i < cEventLists.Length && row == null; ++i)
			{
				row = mData.MasterRow(cEventLists[i], id);
			}
			return row;
		}

		/// <summary>
		/// The cluster of flags_unique_event that holds an event type's flags of the sub-index.
		/// </summary>
		private static string EventFlagCluster(int type, int sub)
		{
			return (type * 10 + sub).ToString();
		}

		/// <summary>
		/// Sets the flag of the event of the request in the cluster of its type and the sub-index (1:
		/// unlocked, 2: viewed, which gives the event's rewards), the cluster's flags held 64 to an entry
		/// "cluster.block". InvalidParam for an event that no list has or another type; AlreadyPassed for a
		/// "viewed" flag that is set.
		/// </summary>
		private ApiReply SetUniqueEventFlag(ApiRequest request, Account account, int sub)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			int type;
			JsonData row = EventRow(request.Get("id") ?? string.Empty);
			// The type (cScenarioManager.eScenarioEventType: progress, conditional, date) names the flags' cluster.
			if (row == null || !int.TryParse(request.Get("type"), out type) || type < 0 || 2 < type)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			uint no = (uint)(int)row["manageNo"];
			string cluster = EventFlagCluster(type, sub);
			if (sub == 2 && account.game.HasFlag(eIDBD.flags_unique_event, cluster, no))
			{
				return ApiReply.Error(eApiResultCode.AlreadyPassed);
			}
			JsonData entry = account.game.SetFlag(eIDBD.flags_unique_event, cluster, no);
			JsonData rewards = JsonMapper.ToObject("{\"reward_info\":[]}");
			foreach (string reward in (sub == 2) ? mData.EventRewards(request.Get("id")) : new List<string>())
			{
				rewards["reward_info"].Add(GiveReward(account.game, reward, "Event"));
			}

			PartialData partial = new PartialData();
			partial.Add(eIDBD.flags_unique_event, "all", cluster + "@" + entry["metadata"], entry);
			if (sub == 2)
			{
				MeetTrainingConditions(account.game, partial);
			}
			ApiReply reply = ApiReply.Success((sub == 2) ? rewards.ToJson() : string.Empty);
			reply.partial = partial.ToJson();
			return reply;
		}
	}
}

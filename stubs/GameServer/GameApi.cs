// Stand-in of the game's server: the APIs it answers, each reply computed from the request, the state it
// keeps and its data set. An API that it does not answer gets ApiNotfound; a session key that it did not
// give gets InvalidSessionKey; a purchase is never granted.
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		private delegate ApiReply Handler(ApiRequest request, Account account);

		private ServerState mState;
		private GameData mData;
		private int mPort;
		private Dictionary<eApiInfo, Handler> mPublicApis = new Dictionary<eApiInfo, Handler>();		// answered before a Login
		private Dictionary<eApiInfo, Handler> mSessionApis = new Dictionary<eApiInfo, Handler>();		// only with the session key of a Login

		public GameApi(ServerState state, GameData data, int port)
		{
			mState = state;
			mData = data;
			mPort = port;

			mPublicApis[eApiInfo.GetApiEndpoint] = GetApiEndpoint;
			mPublicApis[eApiInfo.GetEnvironmentData] = GetEnvironmentData;
			mPublicApis[eApiInfo.CreateAccount] = CreateAccount;
			mPublicApis[eApiInfo.Login] = Login;
			mPublicApis[eApiInfo.ClientLogNotification] = ClientLogNotification;

			foreach (eApiInfo api in new eApiInfo[] { eApiInfo.GetDollDataList, eApiInfo.GetPartsDataList, eApiInfo.GetSkillDataList,
				eApiInfo.GetEpisodeScenarioDataList, eApiInfo.GetConditionalScequenceDataList, eApiInfo.GetDateScenarioDataList })
			{
				mSessionApis[api] = GetMasterDataList;
			}
			mSessionApis[eApiInfo.GetMerchandiseItem] = GetMerchandiseItem;
			mSessionApis[eApiInfo.CreateUserGameData] = CreateUserGameData;
			mSessionApis[eApiInfo.GetUserData] = GetUserData;
			mSessionApis[eApiInfo.GetUserDollsHeaderList] = GetUserDollsHeaderList;
			mSessionApis[eApiInfo.GetUserDollDataList] = GetUserDollDataList;
			mSessionApis[eApiInfo.GetUserInventory] = GetUserInventory;
			mSessionApis[eApiInfo.GetUserMissionData] = GetUserMissionData;
			mSessionApis[eApiInfo.GetUserAchievementData] = GetUserAchievementData;
			mSessionApis[eApiInfo.GetUserSequenceData] = GetUserSequenceData;
			mSessionApis[eApiInfo.GetDollHelper] = GetDollHelper;
			mSessionApis[eApiInfo.GetPaymentProductList] = GetPaymentProductList;
			mSessionApis[eApiInfo.PaymentGoogle] = RefusePayment;
			mSessionApis[eApiInfo.PaymentApple] = RefusePayment;
			mSessionApis[eApiInfo.PaymentTransaction] = RefusePayment;

			RegisterUserJobs();
			RegisterDollJobs();
			RegisterItemJobs();
			RegisterTrainingJobs();
			RegisterMissionJobs();
			RegisterFriendJobs();
			RegisterShopJobs();
			RegisterEventJobs();
		}

		// The APIs of each area's jobs, registered in its own file GameApi.<Area>.cs.
		partial void RegisterUserJobs();
		partial void RegisterDollJobs();
		partial void RegisterItemJobs();
		partial void RegisterTrainingJobs();
		partial void RegisterMissionJobs();
		partial void RegisterFriendJobs();
		partial void RegisterShopJobs();
		partial void RegisterEventJobs();

		/// <summary>
		/// The API of a UID (ApiInternalData.defines is in eApiInfo order), UnknownAPI for any other.
		/// </summary>
		public static eApiInfo FindApi(string uid)
		{
			for (int i = 0; i < ApiInternalData.defines.Length; ++i)
			{
				if (ApiInternalData.defines[i].UID == uid)
				{
					return (eApiInfo)i;
				}
			}
			return eApiInfo.UnknownAPI;
		}

		public ApiReply Call(ApiRequest request)
		{
			eApiInfo api = FindApi(request.Api);
			Handler handler;
			if (mPublicApis.TryGetValue(api, out handler))
			{
				return handler(request, null);
			}

			Account account = mState.FindSession(request.SessionKey);
			if (account == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidSessionKey);
			}
			if (mSessionApis.TryGetValue(api, out handler))
			{
				return handler(request, account);
			}
			return ApiReply.Error(eApiResultCode.ApiNotfound);
		}

		#region Endpoint and environment

		/// <summary>
		/// version → {"api_endpoint"}: this server itself.
		/// </summary>
		private ApiReply GetApiEndpoint(ApiRequest request, Account account)
		{
			JsonData reply = new JsonData();
			reply["api_endpoint"] = "http://127.0.0.1:" + mPort + "/api";
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// platform → {"data"}: the function switches as JSON text.
		/// </summary>
		private ApiReply GetEnvironmentData(ApiRequest request, Account account)
		{
			JsonData reply = new JsonData();
			reply["data"] = mData.FunctionSwitchJson;
			return ApiReply.Success(reply.ToJson());
		}

		private ApiReply ClientLogNotification(ApiRequest request, Account account)
		{
			Console.WriteLine("GameServer: client log: " + request.Get("log_data"));
			return ApiReply.Success(string.Empty);
		}

		#endregion
		#region Account

		/// <summary>
		/// app_id, password, version → {"gameuserId"}: a new account.
		/// </summary>
		private ApiReply CreateAccount(ApiRequest request, Account account)
		{
			string app_id = request.Get("app_id");
			string password = request.Get("password");
			if (string.IsNullOrEmpty(app_id) || string.IsNullOrEmpty(password))
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			JsonData reply = new JsonData();
			reply["gameuserId"] = mState.CreateAccount(app_id, password).gameuserId;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// gameuser_id, password, version → {"sessionId"}: a new session key of a known account;
		/// AccountNotFound for an unknown account, LoginFailed for a wrong password.
		/// </summary>
		private ApiReply Login(ApiRequest request, Account account)
		{
			account = mState.FindAccount(request.Get("gameuser_id"));
			if (account == null)
			{
				return ApiReply.Error(eApiResultCode.AccountNotFound);
			}
			if (account.password != request.Get("password"))
			{
				return ApiReply.Error(eApiResultCode.LoginFailed);
			}

			if (account.game != null)
			{
				account.game.common.latestLoginDate = ServerDate.Now();
			}
			JsonData reply = new JsonData();
			reply["sessionId"] = mState.OpenSession(account);
			return ApiReply.Success(reply.ToJson());
		}

		#endregion
		#region Master data

		/// <summary>
		/// version → {"version","dataSize","dataStream"}: the list of the API's name in the data set,
		/// no stream when the client holds that version already.
		/// </summary>
		private ApiReply GetMasterDataList(ApiRequest request, Account account)
		{
			string name = FindApi(request.Api).ToString();
			return ApiReply.Success(MasterDataStream.Reply(mData.MasterVersion(name), request.Get("version"), mData.MasterPayloadJson(name)));
		}

		/// <summary>
		/// → the merchandise by "id.shopType".
		/// </summary>
		private ApiReply GetMerchandiseItem(ApiRequest request, Account account)
		{
			return ApiReply.Success(mData.MerchandiseJson);
		}

		#endregion
		#region User

		/// <summary>
		/// selected_doll_token, valid_user_name → the user's common data (and the wallet as partial
		/// updates): made for a new user, the data it has for one that has it.
		/// </summary>
		private ApiReply CreateUserGameData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				int doll_token;
				if (!int.TryParse(request.Get("selected_doll_token"), out doll_token))
				{
					return ApiReply.Error(eApiResultCode.InvalidParam);
				}
				if (string.IsNullOrEmpty(request.Get("valid_user_name")))
				{
					return ApiReply.Error(eApiResultCode.NicknameIsTooShort);
				}
				if (mState.CreateUserGameData(account, doll_token, request.Get("valid_user_name"), mData) == null)
				{
					return ApiReply.Error(eApiResultCode.InvalidInitialUserDollParam);
				}
			}
			return ApiReply.Success(JsonMapper.ToJson(account.game.common), WalletPartial(account.game));
		}

		/// <summary>
		/// → the user's common data, and the wallet as partial updates.
		/// </summary>
		private ApiReply GetUserData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			return ApiReply.Success(JsonMapper.ToJson(account.game.common), WalletPartial(account.game));
		}

		/// <summary>
		/// → {"headers","mst_age_dolls","inventory_slot_max","make_new_doll_inventory_slots","friend_max"}:
		/// the headers of the user's dolls by dollNo and the age rows of those dolls, as JSON text. As the
		/// first reply of the user data load, it brings the user's common data and wallet too (as partial
		/// updates): after an account transfer the client takes the account's user, its public id, gems and
		/// medals from it.
		/// </summary>
		private ApiReply GetUserDollsHeaderList(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			Dictionary<string, DollHeader> headers = new Dictionary<string, DollHeader>();
			HashSet<string> doll_ids = new HashSet<string>();
			foreach (KeyValuePair<string, UserDoll> doll in account.game.dolls)
			{
				headers[doll.Key] = new DollHeader(doll.Value);
				doll_ids.Add(doll.Value.dollId);
			}

			JsonData reply = new JsonData();
			reply["headers"] = JsonMapper.ToJson(headers);
			reply["mst_age_dolls"] = mData.AgeDollsJson(doll_ids);
			reply["inventory_slot_max"] = mData.NewUser.inventorySlotMax;
			reply["make_new_doll_inventory_slots"] = mData.NewUser.makeNewDollInventorySlots;
			reply["friend_max"] = mData.NewUser.friendMax;
			PartialData partial = WalletPartial(account.game);
			partial.Add(eIDBD.user_data, "all", account.game.common.userId, account.game.common);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// doll_no_list[] → the user's dolls of those numbers, by dollNo.
		/// </summary>
		private ApiReply GetUserDollDataList(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			Dictionary<string, UserDoll> dolls = new Dictionary<string, UserDoll>();
			foreach (string doll_no in request.GetList("doll_no_list"))
			{
				UserDoll doll;
				if (account.game.dolls.TryGetValue(doll_no, out doll))
				{
					dolls[doll_no] = doll;
				}
			}
			return ApiReply.Success(JsonMapper.ToJson(dolls));
		}

		/// <summary>
		/// → {"inventory","parts_entity"}: the slots by slotNo and the parts by entityNo, as JSON text.
		/// </summary>
		private ApiReply GetUserInventory(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			Dictionary<string, InventorySlot> slots = new Dictionary<string, InventorySlot>();
			foreach (InventorySlot slot in account.game.inventory)
			{
				slots[slot.slotNo.ToString()] = slot;
			}

			JsonData reply = new JsonData();
			reply["inventory"] = JsonMapper.ToJson(slots);
			reply["parts_entity"] = JsonMapper.ToJson(account.game.parts);
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// kind (1: missions, 2: special missions) → {"achieve_list","mission_list"} as JSON text.
		/// </summary>
		private ApiReply GetUserMissionData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			JsonData reply = new JsonData();
			switch (request.Get("kind"))
			{
			case "1":
				reply["achieve_list"] = account.game.TableJson(eIDBD.mission_achievement);
				reply["mission_list"] = account.game.TableJson(eIDBD.mission_stats);
				break;
			case "2":
				reply["achieve_list"] = account.game.TableJson(eIDBD.sp_mission_achievement);
				reply["mission_list"] = account.game.TableJson(eIDBD.sp_mission_stats);
				break;
			default:
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// → the user's flag tables as JSON text.
		/// </summary>
		private ApiReply GetUserAchievementData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}

			JsonData reply = new JsonData();
			reply["achievementTraining"] = account.game.TableJson(eIDBD.flags_training);
			reply["trainingUnlock"] = account.game.TableJson(eIDBD.flags_training_unlock);
			reply["userCommon"] = account.game.TableJson(eIDBD.flags_user_common);
			reply["dollCommon"] = account.game.TableJson(eIDBD.flags_doll_common);
			reply["missionCtgUnlock"] = account.game.TableJson(eIDBD.flags_mission_ctg_unlock);
			reply["mission"] = account.game.TableJson(eIDBD.flags_mission);
			reply["uniqueEvent"] = account.game.TableJson(eIDBD.flags_unique_event);
			reply["skill"] = account.game.TableJson(eIDBD.flags_skill_unlock);
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// → the user's pending sequences by "type.subtype", a new day's among them.
		/// </summary>
		private ApiReply GetUserSequenceData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			account.game.QueueNewDay();
			return ApiReply.Success(account.game.TableJson(eIDBD.user_sequence));
		}

		/// <summary>
		/// helper_id (optional) → the helpers that SetDollHelper set on the user's dolls (only that helper's when
		/// given): the doll's pid, the helper's id, public data and current doll with its parts as JSON text.
		/// </summary>
		private ApiReply GetDollHelper(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			JsonData helpers = JsonMapper.ToObject("[]");
			foreach (KeyValuePair<uint, string> set in account.game.helpers)
			{
				Account helper = mState.FindAccount(set.Value);
				if (helper.game == null || (!string.IsNullOrEmpty(request.Get("helper_id")) && request.Get("helper_id") != set.Value))
				{
					continue;
				}
				JsonData entry = new JsonData();
				entry["dollPid"] = set.Key;
				entry["helperId"] = set.Value;
				entry["helperUserJson"] = helper.game.PublicUser(set.Value).ToJson();
				entry["helperDollJson"] = helper.game.DollSnapshot(helper.game.CurrentDoll).ToJson();
				entry["helperPartsJson"] = helper.game.PartsSnapshot(helper.game.CurrentDoll).ToJson();
				helpers.Add(entry);
			}
			return ApiReply.Success(helpers.ToJson());
		}

		#endregion
		#region Payment

		/// <summary>
		/// provider_id → {"productList"}: the gem packs of the data set, none of which is ever sold.
		/// </summary>
		private ApiReply GetPaymentProductList(ApiRequest request, Account account)
		{
			JsonData products = new JsonData();
			products.SetJsonType(JsonType.Array);
			foreach (KeyValuePair<string, JsonData> product in mData.MasterList("GetPaymentProductList"))
			{
				products.Add(product.Value);
			}
			JsonData reply = new JsonData();
			reply["productList"] = products;
			return ApiReply.Success(reply.ToJson());
		}

		private ApiReply RefusePayment(ApiRequest request, Account account)
		{
			return ApiReply.Error(eApiResultCode.PaymentNotSupported);
		}

		#endregion
	}
}

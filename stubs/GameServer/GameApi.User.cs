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
			return ApiReply.Success(string.Empty).Update(eIDBD.user_data, "name", account.game.common.userId, account.game.common);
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
	}
}

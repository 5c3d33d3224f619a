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

		partial void RegisterUserJobs()
		{
			mSessionApis[eApiInfo.UserRename] = UserRename;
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
	}
}

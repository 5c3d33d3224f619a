/*
 * Declares the skill activation timings and the kinds of server API call. eApiInfo numbers its
 * members implicitly from 0 in declaration order, so inserting or moving a member renumbers every
 * member after it wherever the numeric value is stored or compared.
 */
using System;

namespace EvviNix.Game.Const
{
	/// <summary>
	/// スキル発動タイミング
	/// </summary>
	[System.Serializable]
	public enum SkillTiming
	{
		/// <summary>
		/// Both timing values are explicit, 0 and 1, so they do not shift if members are reordered.
		/// </summary>
		Normal		= 0,	///< ゴールに向かっている通常状態
		OverHeat	= 1,	///< オーバーヒート状態

	}



	//____________________________________________________________
	/// <summary>
	/// API種類
	/// </summary>
	public enum eApiInfo
	{
		/// <summary>
		/// Only this first member has an explicit value; the rest count up one by one, so Login is
		/// 2, Logout 3 and SandboxAPI 121.
		/// </summary>
		CreateAccount = 0,
		FixCreateAccount,
		Login,
		Logout,
		Relogin,
		StartTakeover,
		EndTakeover,
		PaymentApple,
		PaymentGoogle,
		GetPaymentProductList,
		GetPurchaseLimitList,
		GetPurchasePrice,
		PaymentTransaction,
		GetLocalizedTextList,
		LogNotification,
		GetServerTime,
		GetApiEndpoint,
		GetResourceDownloadInfo,
		ClientLogNotification,
		CreateUserGameData,
		GetUserData,
		GetUserDollData,
		GetUserDollDataList,
		GetUserDollsHeaderList,
		GetUserInventory,
		GetUserMissionData,
		GetUserRoundData,
		GetMissionStampPreviewInfo,
		UserRename,
		DollRename,
		CurrentDollChange,
		SellItem,
		DollEquipmentPartsChange,
		DollEvolve,
		DollReborn,
		DollAbsorption,
		DollInstantiate,
		DollDispose,
		DollAlternation,
		GetDollRatingTerm,
		SetDollSkill,
		GetDollSkill,
		MakeNewDollCurrentChange,
		SetDollHelper,
		GetDollHelper,
		GetRivalData,
		PartsComposition,
		PartsAbsorption,
		GetPresentBoxData,
		GetPresent,
		GetUserAchievementData,
		GetUserSequenceData,
		GetRankingReward,
		GetReviewReward,
		GetAlbumDollSnapshot,
		SetAlbumDollSnapshot,
		EnterMission,
		StartRound,
		ResultRound,
		ExitMission,
		GetHelperList,
		RaceTermination,
		GetRivalList,
		GetRunLv,
		GachaMain,
		GetGachaList,
		GetGachaPrizeList,
		GetFriendHeaderData,
		GetFriendList,
		UpdateFriendFlag,
		GetPublicUserDetailData,
		RequestFriend,
		CancelRequestFriend,
		ReplyRequestFriend,
		FriendRelease,
		GetRanking,
		GetTrainingResult,
		BuyTrainingUnlock,
		BuyTrainingEnhance,
		StartUpBrandNewDay,
		ExecuteScenario,
		CheckTrigger,
		UnlockUniqueScenario,
		PassedUniqueScenario,
		GetDollDataList,
		GetPartsDataList,
		GetSkillDataList,
		GetMissionCategoryDataList,
		GetMissionDataList,
		GetRoundDataList,
		GetMissionCategorySpDataList,
		GetMissionSpDataList,
		GetRoundSpDataList,
		GetMissionAttributeDataList,
		GetMissionCategoryCompeDataList,
		GetMissionCompeDataList,
		GetRoundCompeDataList,
		GetTrainingList,
		GetTrainingUnlockList,
		GetFlashSkillUnlockList,
		GetSkillFlashByTrainingList,
		GetSkillFlashByDollList,
		GetDollUniqueSkillList,
		GetVersionLimitList,
		GetGoodTrainingList,
		GetEpisodeScenarioDataList,
		GetConditionalScequenceDataList,
		GetDateScenarioDataList,
		GetEnvironmentData,
		GetLoginBonus,
		GetSerialCodeCampaignList,
		SerialCode,
		GetCompeStampSheet,
		AutoSerialCode,
		BuyExpandInventory,
		BuyUserStaminaRecovery,
		BuyGameContinue,
		BuyMerchandiseItem,
		GetMerchandiseItem,
		GetExchangeItem,
		BuyExchangeItem,
		SandboxAPI,

		// デバッグ用API
		CHEAT_SendPresent,
		/// <summary>
		/// The debug members continue the same count, so CHEAT_SendPresent is 122, this member 123
		/// and CHEAT_GameDaysEdit 132.
		/// </summary>
		CHEAT_DollLvEdit,
		CHEAT_PartsLvEdit,
		CHEAT_MissionUnlockEdit,
		CHEAT_MissionCategoryUnlockEdit,
		CHEAT_DollIDEdit,
		CHEAT_DollLifeEdit,
		CHEAT_SetTutorial,
		CHEAT_GetScenarioEventCombList,
		CHEAT_QueueScenarioEvent,
		CHEAT_GameDaysEdit,

		/// <summary>
		/// Declared after the debug members, so it takes the value 133 rather than following
		/// SandboxAPI.
		/// </summary>
		GetInvitationList,

		/// <summary>
		/// Last member, with the value 134; it marks work that is not an API call.
		/// </summary>
		UnknownAPI,		///< APIではない処理

	}
}

/*
 * Enums shared by gameplay and UI code for boosts, camera commands, dialogs, friends, gacha, icon
 * sizes, period checks, ranks, drops, stars, status effects, status types, timing patterns and
 * user buttons. Every member has an explicit value, so reordering members keeps their numbers.
 */
using System;


//____________________________________________________________
/// <summary>
/// ブースト種類
/// </summary>
public enum eBoostType
{
	StartDash	= 0,
	TapAccel	= 1,
	Combination	= 2,
}

//____________________________________________________________
/// <summary>
/// カメラコマンド
/// </summary>
public enum eCameraCommand
{
	/// <summary>
	/// The root entry holds 0, and the camera commands themselves run from 1 to 11.
	/// </summary>
	_THE_ROOT_					= 0,
	CAMCMD_LOOK_RESET			= 1,
	CAMCMD_EYE_RESET			= 2,
	CAMCMD_LOOK_DETACH			= 3,
	CAMCMD_EYE_DETACH			= 4,
	CAMCMD_LOOK_FOR				= 5,
	CAMCMD_EYE_FOLLOW_FOR		= 6,
	CAMCMD_EYE_ATTACH_FOR		= 7,
	CAMCMD_ANIM_CROSSFADE		= 8,
	CAMCMD_ANIM_BLENDIN			= 9,
	CAMCMD_ANIM_BLENDIN_ADD		= 10,
	CAMCMD_ANIM_BLENDOUT		= 11,
}

//____________________________________________________________
/// <summary>
/// ダイアログ種類
/// </summary>
public enum eDialogType
{
	OK		= 0,
	YesNo	= 1,
}

//____________________________________________________________
/// <summary>
/// フレンド確認種類
/// </summary>
public enum eFriendConfirmType
{
	ReplyReject		= 0,
	ReplyAgreement	= 1,
	Withdrawal		= 2,
	Vote			= 3,
	Release			= 4,
	Request			= 5,
}

//____________________________________________________________
/// <summary>
/// フレンド状態
/// </summary>
public enum eFriendStatus
{
	/// <summary>
	/// UnInit holds 0, so a status field that was never set reads as UnInit.
	/// </summary>
	UnInit	= 0,
	Friend	= 1,
	Request	= 2,
	Waiting	= 3,
}

//____________________________________________________________
/// <summary>
/// ガチャ種類
/// </summary>
public enum eGachaType
{
	None		= 0,
	Free		= 1,
	Gem			= 2,
	Point		= 3,
	Item		= 4,
	Ticket		= 5,
	EventTicket	= 6,
}

//____________________________________________________________
/// <summary>
/// アイコンサイズ
/// </summary>
public enum eIconSize
{
	/// <summary>
	/// Values have gaps, 1 to 6, 11 to 13 and 21, so they cannot be used directly as a dense array
	/// index.
	/// </summary>
	Icon32			= 1,
	Icon64			= 2,
	Icon128			= 3,
	Icon256			= 4,
	Icon512			= 5,
	Icon1024		= 6,
	IconTall		= 11,
	IconTall2		= 12,
	IconTall3		= 13,
	IconAlpha512	= 21,
}

//____________________________________________________________
/// <summary>
/// 期間判定種類
/// </summary>
public enum ePeriodDecisionType
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 is not a named member; eRoundDropType below
	/// starts at 1 in the same way.
	/// </summary>
	DateTime	= 1,
	GameTime	= 2,
	DollTime	= 3,
}

//____________________________________________________________
/// <summary>
/// ランク種類
/// </summary>
public enum eRankType
{
	Doll1			= 0,
	Item1			= 1,
	DollAnd5Item	= 2,
	Total			= 3,
}

//____________________________________________________________
/// <summary>
/// ラウンドドロップ種類
/// </summary>
public enum eRoundDropType
{
	RoundDrop				= 1,
	MissionFirstClear		= 2,
	ItemComlete				= 3,
	MissionCategoryComplete	= 4,
	MissionClear			= 5,
	RunLevelup				= 6,
}

//____________________________________________________________
/// <summary>
/// 星種類
/// </summary>
public enum eStarType
{
	/// <summary>
	/// Empty holds 0 and is therefore the value of an unset star field.
	/// </summary>
	Empty	= 0,
	Normal	= 1,
	Up		= 2,
	Down	= 3,
}

//____________________________________________________________
/// <summary>
/// ステータス効果種類
/// </summary>
public enum eStatusEffectType
{
	/// <summary>
	/// Values run without gaps from 0 to 10, one per effect.
	/// </summary>
	MaxSpeed			= 0,
	AutoAccel			= 1,
	TapAccel			= 2,
	TimingGaugeSpeed	= 3,
	OverHeat			= 4,
	CurveDeceleration	= 5,
	Endurance			= 6,
	StartDashAccel		= 7,
	StartDashTime		= 8,
	TapAccelTime		= 9,
	DefaultSpeed		= 10,
}

//____________________________________________________________
/// <summary>
/// ステータス種類
/// </summary>
public enum eStatusType
{
	Speed		= 0,
	Power		= 1,
	Technique	= 2,
	Stamina		= 3,
	Mental		= 4,
	Heat		= 5,
	GaugeSpeed	= 6,
}

//____________________________________________________________
/// <summary>
/// タイミングパターン
/// </summary>
public enum eTimingPattern
{
	Random	= 0,
	Fixed	= 1,
}

//____________________________________________________________
/// <summary>
/// ユーザーボタン種類
/// </summary>
public enum eUserButtonType
{
	Friend			= 0,
	RequestSend		= 1,
	RequestReceive	= 2,
	Supporter		= 3,
	/// <summary>
	/// Max equals the count of the four button types before it, so it can serve as an array size or
	/// loop bound.
	/// </summary>
	Max				= 4,
}

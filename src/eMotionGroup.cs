//
//  MotionData.cs
//


//____________________________________________________________
/// <summary>
/// モーショングループ
/// </summary>
public enum eMotionGroup
{
	Default		= 1,			///< 1 通常
	Entry		= 11,			///< 11 エントリー
	Run			= 12,			///< 12 走行
	Skill		= 13,			///< 13 スキル
	Brave		= 14,			///< 14 勇気の一声
	OverHeat	= 15,			///< 15 オーバーヒート
	Goal		= 16,			///< 16 ゴール
	WinLose		= 17,			///< 17 勝敗
	/// <summary>
	/// Values are grouped in decades by use: 1x for racing, 2x for system, 4x for emotions and 9x
	/// for miscellaneous.
	/// </summary>
	System		= 21,			///< 21 調教時アニメーションなど
	Gacha		= 22,			///< 22 人形獲得時
	VerUp		= 23,			///< 23 成長時
	LevelUp		= 24,			///< 24 レベルアップ
	Rebirth		= 25,			///< 25 生まれ変わり
	Emotion01	= 41,			///< 41 ワクワク
	Emotion02	= 42,			///< 42 カッコイイ
	Emotion03	= 43,			///< 43 ボロボロ
	Emotion04	= 44,			///< 44 テレ
	Emotion05	= 45,			///< 45 キメッ
	Yarisugi	= 91,			///< 91 やりすぎ
	Kaiwa		= 92,			///< 92 会話
	Viewer		= 93,			///< 93 観客
}

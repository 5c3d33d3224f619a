/*
 * Defines the data types for battle results, run-level ranks, the skill book, speaker panels and
 * stamina. Round records are stored per round number and scored from judgement counts into a 0–100
 * score and a rank sprite. Result info bundles those records with bonus objects and reads point
 * totals through them on each access. Run-level info turns millisecond and level fields into
 * seconds, ranks, icon names and bonus texts. A singleton skill list builds per-skill info from
 * the master table once and groups it by type and tab, and each skill carries bit flags for UI
 * state. Stamina info counts recovery down from per-frame time and publishes the remaining time to
 * LocalPush.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TimingGauge;

/// <summary>
/// ミッション内１ラウンド事にの記録をセットするクラス
/// </summary>
public class cRoundRecordList
{
	/// <summary>
	/// Keyed by round number; each value holds all gauge records of that round.
	/// </summary>
	public Dictionary<int, cRoundRecord[]> RoundRecordList;

	public cRoundRecordList() {
		RoundRecordList = new Dictionary<int, cRoundRecord[]>();
	}

	/// <summary>
	/// Returns null for an unknown round instead of throwing, so callers must check the result.
	/// </summary>
	public cRoundRecord[] GetRecord(int roundNo) {
		if (!RoundRecordList.ContainsKey(roundNo)) {
			return null;
		}
		return RoundRecordList[roundNo];
	}

	/// <summary>
	/// Indexer assignment adds a new round or replaces the whole array of an existing one. A stored
	/// null reads back the same as a missing round.
	/// </summary>
	public void SetRecord(int roundNo, cRoundRecord[] record) {
		RoundRecordList[roundNo] = record;
	}

	public void Clear() {
		RoundRecordList.Clear();
	}
}

/// <summary>
/// 各ラウンドのリザルト情報１ラウンドの全てのゲージタイミングの結果の記録用
/// </summary>
public class cRoundRecord
{
	/// <summary>
	/// UserName, Rank and MaxSpeedKPH are not set here and keep their defaults until assigned;
	/// bNewRecord always starts false.
	/// </summary>
	public cRoundRecord(float time, string name, int param, cEvaluateRegister evaluation, cCombination combo) {
		RecordTime = time;
		bNewRecord = false;
		Name = name;
		Param = param;
		Evaluation = evaluation;
		Combination = combo;
	}

	/// <summary>
	/// 記録ラウンド目安のタイム(秒)
	/// </summary>
	public float RecordTime { get; set; }

	/// <summary>
	/// ニューレコードフラグ
	/// </summary>
	public bool bNewRecord { get; set; }
	
	/// <summary>
	/// 固定のゲージ対象の名前
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// ランキング用
	/// </summary>
	public string UserName { get; set; }

	/// <summary>
	/// 固定ゲージ対象の付随情報
	/// </summary>
	public int Param { get; set; }

	/// <summary>
	/// 各ゲージのタイミングの判定情報
	/// </summary>
	public cEvaluateRegister Evaluation { get; set; }

	/// <summary>
	/// 最大コンボ情報
	/// </summary>
	public cCombination Combination { get; set; }

	/// <summary>
	/// ランキング順位
	/// </summary>
	public int Rank { get; set; }

	/// <summary>
	/// 最高速度
	/// </summary>
	public float MaxSpeedKPH { get; set; }

	/// <summary>
	/// 記録秒数をミリ秒表記のint型に変換
	/// </summary>
	/// <returns>記録秒数を小数第3位で四捨五入し1000倍したもの</returns>
	public int FormatTime() {
		// Rounds to three decimals with halves away from zero, then scales and truncates, e.g.
		// 12.3456 s becomes 12.346 and then 12346.
		double value = Math.Round((double)RecordTime, 3, MidpointRounding.AwayFromZero);
		return (int)(value * 1000);
    }

	/// <summary>
	/// 記録秒数文字列を作成
	/// </summary>
	public string TextFromTime(float time) {
		// Pads to at least two integer digits and two decimals, e.g. 5.2 gives "05.20" and 123.456
		// gives "123.46".
		return time.ToString("00.00");
	}
	public string TextFromTime() {
		return TextFromTime(RecordTime);
    }

	/// <summary>
	/// スコア算出 100 ～ 0
	/// </summary>
	public int CalcScore() {
		// With no judgements the score is 0, which also avoids dividing by zero below.
		int nCountTotal = this.Evaluation.GetTotalCount();
		if (nCountTotal <= 0) return 0;

		// Each term is divided on its own, so each truncates separately. For example, with a total
		// of 3, a max combo of 2, 2 Great and 1 Bad: 30*2/3=20, 60*2/3=40, 10*1/3=3, giving 63.
		int nScore = 30 * Combination.MaxCount / nCountTotal
					+ 70 * Evaluation.GetCount(eEvaluateType.Excellent) / nCountTotal
					+ 60 * Evaluation.GetCount(eEvaluateType.Great) / nCountTotal
					+ 50 * Evaluation.GetCount(eEvaluateType.Good) / nCountTotal
					+ 10 * Evaluation.GetCount(eEvaluateType.Bad) / nCountTotal
					+ 2 * Evaluation.GetCount(eEvaluateType.Poor) / nCountTotal;
		// Keeps the result inside 0–100 even if the combo term plus the grade terms go past 100.
		nScore = Mathf.Clamp(nScore, 0, 100);
		Debug.Log("CalcScore score[" + nScore + "]");
		return nScore;
	}

	/// <summary>
	/// ランクインデックス算出
	/// </summary>
	public int GetRankIdx(int score) {
		// Takes the first bound the score does not exceed: 0–50 gives 0, 51–70 gives 1, 71–85
		// gives 2, 86–95 gives 3, and 96–100 gives 4.
		int[] ranks = { 50, 70, 85, 95, 100 };   // C, B, A, S, SS
		for (int i=0; i<ranks.Length; i++) {
			if (score <= ranks[i]) {
				return i;
			}
		}

		// A score above 100 matches no bound and falls back to index 0, the lowest rank.
		return 0;
	}

	/// <summary>
	/// ランクスプライト名取得
	/// </summary>
	public string GetRankSpriteName(int score) {
		// Index order matches the bounds in GetRankIdx, so an index from there always falls inside
		// this five-entry array.
		string[] sprites = { "Rank_C", "Rank_B", "Rank_A", "Rank_S", "Rank_SS" };
		int idx = GetRankIdx(score);
		string name = sprites[idx];
		Debug.Log("RankSpriteName[" + name + "]");
		return name;
	}
}

/// <summary>
/// シーンバトルの結果情報(1ラウンド分)
/// </summary>
public class cRoundResultInfo
{
	public cRoundResultInfo(cRoundRecord[] record, cRoundBonus bonus, cMisteryBoxList boxList, cMisteryBoxList getBoxList, GameSys.Data.IDB.Impl.UserRound userRound) {
		RoundRecord = record;
		// Stored here as well so other game modes can read the bonus straight from this object.
		RoundBonus = bonus;		// 重複させているが、他ゲームモードのバトル情報から直接参照する時に利用
		MisteryBoxList = boxList;
		GetMisteryBoxList = getBoxList;
		UserRound = userRound;
	}

	public string MissionId {get; set;}

	/// <summary>
	/// 現在のラウンド数 （サーバー通信のラウンドrno
	/// </summary>
	public int RoundNo { get; set; }
	
	/// <summary>
	/// ミッション全体の最大ラウンド数
	/// </summary>
	public int MaxRound { get; set; }

	/// <summary>
	/// ラウンドのクリア有無
	/// </summary>
	public bool bRoundWin { get; set; }

	/// <summary>
	/// ミッション成功有無
	/// </summary>
	public bool bMissionEnd { get; set; }

	/// <summary>
	/// 経験値ボーナス
	/// </summary>
	public uint ExpBonusType { get; set; }

	/// <summary>
	/// クリスタルボーナス
	/// </summary>
	public uint CrystalBonusType { get; set; }

	public cMisteryBoxCounter MisteryBoxCounter { get; set; }

	public int UseBoostNum { get; set; }

	/// <summary>
	/// マップ名
	/// </summary>
	public string MapName { get; set; }

	/// <summary>
	/// マップの長さ
	/// </summary>
	public float MapLength { get; set; }

	/// <summary>
	/// ボーナスコイン
	/// </summary>
	public int BonusCoin {
		// This property and the three below have no setter and read through RoundBonus on every
		// access, so replacing RoundBonus changes what they return.
		get {
			return RoundBonus.mCrystalBonus.GetTotalBonus();
		}
	}

	/// <summary>
	/// ゲームポイント
	/// </summary>
	public int GamePoint {
		get {
			return RoundBonus.mGamePoint.GamePoint;
		}
	}

	/// <summary>
	/// 経験値
	/// </summary>
	public int ExpPoint {
		get {
			return RoundBonus.mExpBonus.TotalBonus;
		}
	}

	/// <summary>
	/// レーティングポイント
	/// </summary>
	public int RatingPoint {
		get {
			return RoundBonus.mRatingPoint.RatingPoint;
		}
	}

	/// <summary>
	/// ユーザ実績保持(フレームワークのデータ更新用)
	/// </summary>
	public GameSys.Data.IDB.Impl.UserRound UserRound { get; set; }

	/// <summary>
	/// ラウンド毎の記録情報
	/// </summary>
	public cRoundRecord[] RoundRecord { get; set; }

	/// <summary>
	/// ラウンド毎のボーナス情報
	/// </summary>
	public cRoundBonus RoundBonus { get; set; }

	/// <summary>
	/// ミステリーボックスリスト
	/// </summary>
	public cMisteryBoxList MisteryBoxList { get; set; }

	/// <summary>
	/// 獲得したミステリーボックスリスト
	/// </summary>
	public cMisteryBoxList GetMisteryBoxList { get; set; }

	/// <summary>
	/// 利用する前のドールのパラメータ情報(ラウンドリザルトシーン用)
	/// </summary>
	public cMenuDollParameterInfo PreParam { get; set; }

	/// <summary>
	/// 経験値減算後のドールのパラメータ情報(ラウンドリザルトシーン用)
	/// </summary>
	public cMenuDollParameterInfo AfterParam { get; set; }

	/// <summary>
	/// バトルした道のレベル情報
	/// </summary>
	public Dictionary<string, uint> LevelMap { get; set; }

	/// <summary>
	/// バトルした時の天候情報
	/// </summary>
	public List<cWeatherData> WeatherList { get; set; }
}

/// <summary>
///	競争シーンバトルの結果情報
/// </summary>
public class cCompeRoundResultInfo : cRoundResultInfo
{
	/// <summary>
	/// Set only by the constructor and exposed read-only through UserRunLevelInfo.
	/// </summary>
	private cRunLevelInfo		mUserRunLevelInfo;

	public cCompeRoundResultInfo(cRoundRecord[] record, cRoundBonus bonus, cMisteryBoxList boxList, cMisteryBoxList getBoxList, GameSys.Data.IDB.Impl.UserRound userRound, cRunLevelInfo runInfo)
		: base(record, bonus, boxList, getBoxList, userRound)
	{
		mUserRunLevelInfo = runInfo;
	}

	public cRunLevelInfo UserRunLevelInfo { get { return mUserRunLevelInfo; } }
}

/// <summary>
/// リザルト時の対戦用情報
/// </summary>
public class cUserRunLevelInfo : cRunLevelInfo
{
	public string playername;

	/// <summary>
	/// Copies the four public fields from runInfo, so runInfo must not be null.
	/// </summary>
	public cUserRunLevelInfo(string name, cRunLevelInfo runInfo)
	{
		playername = name;
		time = runInfo.time;
		lv = runInfo.lv;
		ntime = runInfo.ntime;
		rank = runInfo.rank;
	}
}

/// <summary>
/// ランレベル情報
/// </summary>
public class cRunLevelInfo
{
	/// <summary>
	/// time and ntime are held in milliseconds, as the Time and NextTime getters show. lv drives
	/// every rank lookup, and rank is the ranking position.
	/// </summary>
	public uint time;
	public uint lv;
	public uint ntime;
	public int rank;

	/// <summary>
	/// ランクの区分
	/// </summary>
	public enum eRank
	{
		/// <summary>
		/// Values 1–9 equal the level numbers, which GetRank and GetRankIconName rely on when they
		/// match a level against an enum value.
		/// </summary>
		None = 0,
		G = 1,	//	ここから有効
		F,		//	2
		E,		//	3
		D,		//	4
		C,		//	5
		B,		//	6
		A,		//	7
		S,		//	8
		T,		//	9
	}

	/// <summary>
	/// 経過時間
	/// </summary>
	public float Time {
		get {
			// Milliseconds to seconds, e.g. 12345 becomes 12.345.
			return (float)time * 0.001f;
		}
	}

	/// <summary>
	/// 次の昇格まで残り時間
	/// </summary>
	public float NextTime {
		get {
			return (float)ntime * 0.001f;
		}
	}

	/// <summary>
	/// 取得したレベル
	/// </summary>
	public uint Level {
		get {
			return lv;
		}
	}

	/// <summary>
	/// ランクを取得
	/// </summary>
	public cRunLevelInfo.eRank Rank {
		get {
			return GetRank(lv);
		}
	}

	/// <summary>
	/// レベルアイコン名
	/// </summary>
	public string IconName {
		get {
			return GetRankIconName(lv);
		}
	}

	/// <summary>
	/// 背景アイコン名
	/// </summary>
	public string BgIconName {
		get {
			return GetRankBgIconName(lv);
		}
	}

	/// <summary>
	/// 次のランクを取得
	/// </summary>
	public cRunLevelInfo.eRank NextRank {
		get {
			// Levels 9 and above give T, because GetRank maps anything above 9 to T.
			return GetRank(lv + 1);
		}
	}

	/// <summary>
	/// ランキング(対人戦での成績順位)
	/// </summary>
	public int Ranking {
		get {
			return rank;
		}
	}

	/// <summary>
	/// ランキング(表示用のもの)
	/// </summary>
	public string RankingText {
		get {
			// A ranking of zero or below is shown as "---".
			return (this.Ranking <= 0) ? "---" : this.Ranking.ToString();
		}
	}

	/// <summary>
	/// アイテムの出現率上昇のテキスト
	/// </summary>
	public string ItemBonusText {
		get {
			return GetItemBonusText(this.Rank);
		}
	}

	/// <summary>
	/// 勲章報酬上昇のテキスト
	/// </summary>
	public string MedalBonusText {
		get {
			return GetMedalBonusText(this.Rank);
		}
	}

	/// <summary>
	/// 次ランクアップまでのタイム表示の必要性フラグ
	/// </summary>
	public bool IsNeedNextRankUpTimeFlag {
		get {
			// Casts the rank to its number, so only T (9) hides the next rank-up time.
			return IsNeedNextRankUpTime((uint)Rank);
		}
	}

	/// <summary>
	/// ランク演出アニメーション名取得
	/// </summary>
	public string RankAnimationName {
		get {
			// Ranks None through C use ui_result03, B and A use ui_result02, and S and T use
			// ui_result01. A value outside the enum keeps the default.
			string animation = "ui_result03";
			switch (this.Rank) {
				case cRunLevelInfo.eRank.None : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.G    : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.F    : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.E    : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.D    : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.C    : animation = "ui_result03"; break;
				case cRunLevelInfo.eRank.B    : animation = "ui_result02"; break;
				case cRunLevelInfo.eRank.A    : animation = "ui_result02"; break;
				case cRunLevelInfo.eRank.S    : animation = "ui_result01"; break;
				case cRunLevelInfo.eRank.T    : animation = "ui_result01"; break;
			}
			return animation;
		}
	}

	/// <summary>
	/// ランクの取得
	/// </summary>
	/// <param name="lv">レベル</param>
	/// <returns>ランク</returns>
	public static cRunLevelInfo.eRank GetRank(uint lv) {
		// Level 0 is clamped to G and levels above 9 to T, so the enum scan only sees 1–9.
		if (lv < 1) {
			return eRank.G;
		}
		if (lv > 9) {
			return eRank.T;
		}

		// Scans the enum values for the one whose number equals the level, e.g. level 5 returns C.
		Array array = Enum.GetValues(typeof(cRunLevelInfo.eRank));
		foreach (cRunLevelInfo.eRank rank in array) {
			if ((uint)rank == lv) {
				return rank;
			}
		}
		
		return eRank.G;
	}

	/// <summary>
	/// ランクアイコン名の取得
	/// </summary>
	/// <param name="lv">レベル</param>
	/// <returns>ランクアイコン名</returns>
	public static string GetRankIconName(uint lv) {
		// Level 0 uses the G icon and levels above 9 use the SS icon, matching the clamping in
		// GetRank.
		if (lv < 1) {
			return "Rank_G";
		}
		if (lv > 9) {
			return "Rank_SS";
		}

		Array array = Enum.GetValues(typeof(cRunLevelInfo.eRank));
		cRunLevelInfo.eRank chk = cRunLevelInfo.eRank.G;
		foreach (cRunLevelInfo.eRank rank in array) {
			if ((uint)rank == lv) {
				chk = rank;
				break;
			}
		}

		string iconname;
		// T has no icon of its own and shares Rank_SS. Other ranks build the name from the enum
		// name, e.g. level 7 gives "Rank_A".
		if (chk == cRunLevelInfo.eRank.T) {
			iconname = "Rank_SS";
		}
		else {
			iconname = "Rank_" + chk.ToString();
		}
		return iconname;
	}

	/// <summary>
	/// ランク演出アニメーション名取得
	/// </summary>
	/// <param name="rk">ランク</param>
	/// <returns>ランク演出アニメーション名</returns>
	public static string GetAnimationName(eRank rk) {
		// Same mapping as RankAnimationName, but for a rank passed in rather than the instance
		// level.
		string animation = "ui_result03";
		switch (rk) {
			case cRunLevelInfo.eRank.None : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.G    : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.F    : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.E    : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.D    : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.C    : animation = "ui_result03"; break;
			case cRunLevelInfo.eRank.B    : animation = "ui_result02"; break;
			case cRunLevelInfo.eRank.A    : animation = "ui_result02"; break;
			case cRunLevelInfo.eRank.S    : animation = "ui_result01"; break;
			case cRunLevelInfo.eRank.T    : animation = "ui_result01"; break;
		}
		return animation;
	}

	/// <summary>
	/// ランクの背景アイコン名の取得
	/// </summary>
	/// <param name="lv">レベル</param>
	/// <returns>ランクの背景アイコン名</returns>
	public static string GetRankBgIconName(uint lv) {
		// Level bands: 9 and above give 4, 7–8 give 3, 4–6 give 2, and anything lower gives 1. The
		// D2 format then yields e.g. "cmn_ico_TimeRank03".
		int ranknum;
		if (lv >= 9) {
			ranknum = 4;
		}
		else if (lv >= 7) {
			ranknum = 3;
		}
		else if (lv >= 4) {
			ranknum = 2;
		}
		else {
			ranknum = 1;
		}
		return string.Format("cmn_ico_TimeRank{0:D2}", ranknum);
	}

	/// <summary>
	/// アイテム出現率上昇を値からテキストに変換して返却
	/// </summary>
	public static string GetItemBonusText(cRunLevelInfo.eRank rank) {
		string effect = string.Empty;
		// None and G show the "none" text; only F and above carry a bonus.
		if (rank <= cRunLevelInfo.eRank.G) {
			effect = "なし";
		}
		else {
			// Bonus level is the rank number minus one, e.g. D (4) gives "Lv.3".
			int add = (int)rank - 1;
			effect = string.Format("出現率UP Lv.{0}", add);
		}
		
		return effect;
	}

	/// <summary>
	/// 勲章報酬上昇を値からテキストに変換して返却
	/// </summary>
	public static string GetMedalBonusText(cRunLevelInfo.eRank rank) {
		string effect = string.Empty;
		if (rank <= cRunLevelInfo.eRank.G) {
			effect = "なし";
		}
		else {
			int add = (int)rank - 1;
			// Five percent per step above G, e.g. S (8) gives (8-1)*5, shown as "+35%".
			effect = string.Format("+{0}%", add * 5);
		}
		
		return effect;
	}

	/// <summary>
	/// 次ランクアップまでのタイム表示の必要性フラグ
	/// </summary>
	/// <param name="rank">ランク</param>
	/// <returns>必要性フラグ</returns>
	public static bool IsNeedNextRankUpTime(uint rank) {
		// Expects the numeric rank value, so only ranks below T (9) need the time display.
		return rank < 9;
	}
}

////////////////////////////////////////////////////////////
// SkillList in Training area
/// <summary>
/// 技リストシーン情報
/// </summary>
public class cSkillBookInfo
{
	/// <summary>
	/// 選択中のタブ
	/// </summary>
	public int SelectedTab { get; set; }

	/// <summary>
	/// 技の選択可否
	/// </summary>
	public bool Selectable { get; set; }

	/// <summary>
	/// 決定ボタン名
	/// </summary>
	public string ButtonNameYes { get; set; }

	/// <summary>
	/// 戻るボタン名
	/// </summary>
	public string ButtonNameNo { get; set; }

	/// <summary>
	/// 技リスト
	/// </summary>
	public cSkillInfoList Skills { get; set; }
}

/// <summary>
/// 技情報
/// </summary>
public class cSkillInfo
{
	/// <summary>
	/// InitSkill casts the master's achievementClass straight to this enum, so the numeric values
	/// must match those classes.
	/// </summary>
	public enum eType
	{
		Inherit = 0,
		Awake,
		Event,
		Npc,
	}

	/// <summary>
	/// The five state flags occupy the top five bits of mPanelState; the lower 27 bits hold
	/// whatever other value is passed to the setters.
	/// </summary>
	private const uint cStateHave			= 0x08000000;
	private const uint cStateSelected		= 0x10000000;
	private const uint cStateDisabled		= 0x20000000;
	private const uint cStateCannotSelect	= 0x40000000;
	private const uint cStateUsed 			= 0x80000000;

	protected uint mPanelState;

	private cSkillData m_skillData;
	private GameSys.Data.IDB.Impl.MstSkill m_mstSkill;
	private cScrSkillBook.eTabType m_tabType;
	private cSkillInfo.eType m_type;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cSkillInfo() {
		mPanelState = 0;
		m_skillData = null;
		m_mstSkill = null;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cSkillInfo(GameSys.Data.IDB.Impl.MstSkill skl0) {
		mPanelState = 0;
		m_mstSkill = skl0;
		// Looks up skill data by the master's id and level, so skl0 must not be null.
		m_skillData = cDataContainerUtl.LoadData<cSkillData>(skl0.id, skl0.level);
	}

	/// <summary>
	/// Replaces the whole word, including every flag bit.
	/// </summary>
	public void setState(uint state) {
		mPanelState = state;
	}

	/* ボタンタイプ */
	public void setButtonTypeState(uint state) {
		// Keeps the five flag bits already set, drops all lower bits and ORs in state. Passing a
		// flag therefore adds it without clearing the other flags, and setNormal's 0 clears only
		// the lower bits.
		mPanelState = (mPanelState & (cStateHave|cStateSelected|cStateDisabled|cStateCannotSelect|cStateUsed)) | state;
	}

	//* 選択不可フラグ */
	public void setNotSelected() {
		setButtonTypeState(cStateCannotSelect);
	}
	public void orNotSelected() {
		cUtl.orFlag(ref mPanelState, cStateCannotSelect);
	}
	public void clrNotSelected() {
		cUtl.clrFlag(ref mPanelState, cStateCannotSelect);
	}
	public bool isNotSelected() {
		return cUtl.isFlag(mPanelState, cStateCannotSelect);
	}

	/* disabled: 表示は普通 */
	public void setDisabled() {
		setButtonTypeState(cStateDisabled);
	}
	public void orDisabled() {
		cUtl.orFlag(ref mPanelState, cStateDisabled);
	}
	public void clrDisabled() {
		cUtl.clrFlag(ref mPanelState, cStateDisabled);
	}
	public bool isDisabled() {
		return cUtl.isFlag(mPanelState, cStateDisabled);
	}

	/* 通常ボタン式 */
	public void setNormal() {
		setButtonTypeState(0);
	}
	public bool isNormal() {
		return !cUtl.isFlag(mPanelState, ~cStateDisabled);
	}

	/* Selected: apply時に設定. NGワードと同時設定不可 */
	public void setSelected() {
		setButtonTypeState(cStateSelected);
	}
	public void orSelected() {
		cUtl.orFlag(ref mPanelState, cStateSelected);
	}
	public void clrSelected() {
		cUtl.clrFlag(ref mPanelState, cStateSelected);
	}
	public bool isSelected() {
		return cUtl.isFlag(mPanelState, cStateSelected);
	}

	/* Used: 覚える画面で使用されている */
	public void setUsed() {
		setButtonTypeState(cStateUsed);
	}
	public void orUsed() {
		cUtl.orFlag(ref mPanelState, cStateUsed);
	}
	public void clrUsed() {
		cUtl.clrFlag(ref mPanelState, cStateUsed);
	}
	public bool isUsed() {
		return cUtl.isFlag(mPanelState, cStateUsed);
	}

	/* Have: 所有中フラグ. みためだけなので他状態と共存可 */
	public void setHave() {
		setButtonTypeState(cStateHave);
	}
	public void orHave() {
		cUtl.orFlag(ref mPanelState, cStateHave);
	}
	public void clrHave() {
		cUtl.clrFlag(ref mPanelState, cStateHave);
	}
	public bool isHave() {
		return cUtl.isFlag(mPanelState, cStateHave);
	}

	/// <summary>
	/// 技情報取得
	/// </summary>
	public cSkillData SkillData {
		get {
			return m_skillData;
		}
	}

	/// <summary>
	/// タブ種別
	/// </summary>
	public cScrSkillBook.eTabType TabType {
		get {
			return m_tabType;
		}
		set {
			m_tabType = value;
		}
	}

	/// <summary>
	/// 技の種類
	/// </summary>
	public cSkillInfo.eType Type {
		get {
			return m_type;
		}
		set {
			m_type = value;
		}
	}

	/// <summary>
	/// マスター
	/// </summary>
	public GameSys.Data.IDB.Impl.MstSkill Master {
		get {
			return m_mstSkill;
		}
	}

	/// <summary>
	/// 一意の keyを返す。
	/// 注意）単なる id ではダメ。
	/// </summary>
	public string UniqueKey {
		get {
			// Without a master the key is empty, and GetSkillInfo treats an empty key as not
			// found.
			return (Master == null) ? string.Empty : Master.GetUniqueKey();
		}
	}

	/// <summary>
	/// 所有中か確認
	/// </summary>
	public bool CheckHad() {
		// Without a master or the unlock list this returns false and leaves the flags untouched.
		if (m_mstSkill == null) {
			return false;
		}

		GameSys.Data.IDB.Impl.MstSkill skill = m_mstSkill;
		int classNo = (int)skill.achievementClass;
		int manageNo = (int)skill.manageNo;

		GameSys.Data.IDB.Impl.UserAchievementSkillbookUnlockDataList list
			= SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.flags_skill_unlock]
				as GameSys.Data.IDB.Impl.UserAchievementSkillbookUnlockDataList;
		if (list == null) {
			return false;
		}

		// Can only set the Have flag, never clear it, so a Have set earlier still makes this
		// return true. CheckHaveSkill clears every Have flag first for that reason.
		if (list.CheckFlag(classNo, manageNo)) {
			setHave();
		}

		return this.isHave();
	}
}

/// <summary>
/// 技リスト情報
/// </summary>
public class cSkillInfoList : SingletonBehaviour<cSkillInfoList>
{
	/// <summary>
	/// The guard lets InitOnce build only once; ClearCache nulls the three maps and resets the
	/// guard.
	/// </summary>
	private bool m_initOnce = false;
	private Dictionary<string, cSkillInfo> m_allSkills = null;
	private Dictionary<string, List<cSkillInfo>> m_skillsDic = null;
	private Dictionary<string, List<cSkillInfo>> m_tabbedDic = null;

	/// <summary>
	/// Must run before any lookup, because the maps are null until here and again after ClearCache.
	/// If the master list is missing, the maps stay empty but the guard is still set, so only
	/// ClearCache allows a rebuild.
	/// </summary>
	public void InitOnce() {
		if (m_initOnce) return;
		m_allSkills = new Dictionary<string, cSkillInfo>();
		m_skillsDic = new Dictionary<string, List<cSkillInfo>>();
		m_tabbedDic = new Dictionary<string, List<cSkillInfo>>();
		InitSkill();
		m_initOnce = true;
	}

	protected override void AwakeImpl() {
		// empty
	}
	protected override void DestroyImpl() {
		// empty
	}

	/// <summary>
	/// Never returns null once initialized: a missing type gets a new empty list stored under its
	/// enum name, so later callers share the same list.
	/// </summary>
	public List<cSkillInfo> GetTypedList(cSkillInfo.eType type0) {
		string typeStr = type0.ToString();
		if (m_skillsDic.ContainsKey(typeStr)) {
			return m_skillsDic[typeStr];
		}

		List<cSkillInfo> ls1 = new List<cSkillInfo>();
		m_skillsDic[typeStr] = ls1;
		return ls1;
	}

	public List<cSkillInfo> GetTabbedList(cScrSkillBook.eTabType type0) {
		string tabStr = type0.ToString();
		if (m_tabbedDic.ContainsKey(tabStr)) {
			return m_tabbedDic[tabStr];
		}

		List<cSkillInfo> ls1 = new List<cSkillInfo>();
		m_tabbedDic[tabStr] = ls1;
		return ls1;
	}

	private void InitSkill() {
		string key;

		GameSys.Data.IDB.Impl.MstSkillList list
			= SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_skill]
			as GameSys.Data.IDB.Impl.MstSkillList;
		if (list == null) {
			Debug.LogError("no MstSkillList.");
			return;
		}
		// Maps unique key to skill info for GetSkillInfo and the bulk flag clearing.
		Dictionary<string, cSkillInfo> hash = m_allSkills;
		hash.Clear();

		foreach(GameSys.Data.IDB.Impl.MstSkill skill in list) {
			cSkillInfo.eType skillinfoType = (cSkillInfo.eType)skill.achievementClass;
			List<cSkillInfo> ls1 = GetTypedList(skillinfoType);

			key = skill.GetUniqueKey();
			cSkillInfo si = new cSkillInfo(skill);
			si.Type = skillinfoType;
			// A repeated unique key replaces the earlier entry in this map, but both entries stay
			// in the typed list.
			hash[key] = si;
			ls1.Add(si);
		}

		List<cSkillInfo> ls0 = GetTypedList(cSkillInfo.eType.Inherit);
		foreach (cSkillInfo sk1 in ls0) {
			cScrSkillBook.eTabType tt1 = cScrSkillBook.eTabType.Rainbow;
			// Inherit skills go to a tab by master level: 1 Copper, 2 Silver, 3 Gold, and any
			// other level Rainbow.
			switch (sk1.Master.level) {
				case 1: tt1 = cScrSkillBook.eTabType.Copper; break;
				case 2: tt1 = cScrSkillBook.eTabType.Silver; break;
				case 3: tt1 = cScrSkillBook.eTabType.Gold; break;
				default: break;
			}
			List<cSkillInfo> ls2 = GetTabbedList(tt1);
			sk1.TabType = tt1;
			ls2.Add(sk1);
		}
		key = cScrSkillBook.eTabType.Arousal.ToString();
		// The Arousal tab stores the same list instance as the Awake type list, so a change to
		// either list shows in both.
		m_tabbedDic[key] = GetTypedList(cSkillInfo.eType.Awake);
	}

	public cSkillInfo GetSkillInfo(string strKey) {
		// Null, empty and unknown keys all return null rather than throwing.
		if (string.IsNullOrEmpty(strKey)) {
			return null;
		}
		if (!m_allSkills.ContainsKey(strKey)) {
			return null;
		}
		return m_allSkills[strKey];
	}

	public void ClearSelect() {
		// Clears Selected on every stored skill and skips null entries; ClearUsed below does the
		// same for Used.
		foreach (KeyValuePair<string, cSkillInfo> sv in m_allSkills)
		{
			cSkillInfo ski = sv.Value;
			if (ski == null) continue;
			ski.clrSelected();
		}
	}
	public void ClearUsed() {
		foreach (KeyValuePair<string, cSkillInfo> sv in m_allSkills)
		{
			cSkillInfo ski = sv.Value;
			if (ski == null) continue;
			ski.clrUsed();
		}
	}

	private void ClearHaveFlags() {
		foreach (KeyValuePair<string, cSkillInfo> sv in m_allSkills)
		{
			cSkillInfo ski = sv.Value;
			if (ski == null) continue;
			ski.clrHave();
		}
	}

	public void CheckHaveSkill() {
		// Clearing first makes each result depend only on the current unlock flags, since CheckHad
		// only ever sets Have.
		ClearHaveFlags();
		foreach (KeyValuePair<string, cSkillInfo> sv in m_allSkills)
		{
			cSkillInfo ski = sv.Value;
			if (ski == null) continue;
			ski.CheckHad();
		}
	}

	public static void ClearCache() {
		// Resets the singleton's maps and guard so the next InitOnce rebuilds from the master
		// table; lookups before that would hit null maps.
		cSkillInfoList me = SingletonBehaviour<cSkillInfoList>.Instance;
		me.m_allSkills = null;
		me.m_skillsDic = null;
		me.m_tabbedDic = null;
		me.m_initOnce = false;
	}
}


/// <summary>
/// スぺイクパネル情報
/// </summary>
public class cSpeakPanelInfo
{
	private string mCharaName;	// 喋ってるキャラクタ名
	private string mText;		// テキスト
	
	public cSpeakPanelInfo(string charaName, string text) {
		mCharaName = charaName;
		mText = text;
	}

	/// <summary>
	/// 喋ってるキャラクタ名
	/// </summary>
	public string CharaName {
		get {
			return mCharaName;
		}
	}

	/// <summary>
	/// テキスト
	/// </summary>
	public string Text {
		get {
			return mText;
		}
	}

}


/// <summary>
/// スタミナ情報
/// </summary>
public class cStaminaInfo
{
	private int mStamina;		// スタミナ
	private int mStaminaMax;	// スタミナ最大値
	/// <summary>
	/// Seconds left until the next stamina point; 0 means the countdown is idle, as after a full
	/// recovery.
	/// </summary>
	private int mSecond;
	private int mUseStamina;
	private int mIntervalSecond;
	/// <summary>
	/// Fractional seconds carried between frames, so no partial second is lost.
	/// </summary>
	private float mIntervalFrame;
	
	public cStaminaInfo(int stamina, int staminaMax, int second) {
		mStamina = stamina;
		mStaminaMax = staminaMax;
		mSecond = second;
		mUseStamina = 0;
		// Default recovery interval of 1200 seconds per point.
		mIntervalSecond = 1200;
		mIntervalFrame = 0f;
	}

	public cStaminaInfo(int stamina, int staminaMax, int second, int intervalSecond) {
		mStamina = stamina;
		mStaminaMax = staminaMax;
		mSecond = second;
		mUseStamina = 0;
		mIntervalSecond = intervalSecond;
		mIntervalFrame = 0f;
	}

	/// <summary>
	/// スタミナ
	/// </summary>
	public int Stamina {
		get {
			return mStamina;
		}
	}
	
	/// <summary>
	/// スタミナ最大値
	/// </summary>
	public int StaminaMax {
		get {
			return mStaminaMax;
		}
	}
	
	public int Second {
		get {
			return mSecond;
		}
	}

	/// <summary>
	/// 回復率を取得(0～1.0)
	/// </summary>
	public float GetStaminaRate() {
		// Current stamina over the maximum. A maximum of zero gives a non-finite float rather than
		// an exception.
		float time = (float)mStamina / (float)mStaminaMax;
		return time;
	}

	public void Update() {
		UpdateSecond();
	}

	private void UpdateStamina() {
		if (mUseStamina > 0) {
			mUseStamina--;
			mStamina--;
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void UpdateSecond() {
		// スタミナが最大値に達するまで時間更新
		if (!IsStaminaMax()) {
			// Adds frame time and spends it one whole second per DecSecond call, so a long frame
			// recovers several seconds at once.
			mIntervalFrame += Time.deltaTime;
			while (mIntervalFrame >= 1f) {
				mIntervalFrame--;
				DecSecond();
			}

			LocalPush.CancelStaminaPushNotify = false;
			// Seconds until full: remaining points times the interval, minus the part of the
			// current interval already spent. For example, max 10, stamina 7, interval 1200 and
			// 300 s left gives 3*1200-(1200-300)=2700.
			int lifeTime = (StaminaMax - Stamina) * mIntervalSecond - (mIntervalSecond - Second );
			if(lifeTime < 0){
				lifeTime = -1;
			}

			LocalPush.maxLifeTime = lifeTime;
		}
		else {
			LocalPush.maxLifeTime = -1;
		}
	}

	/// <summary>
	/// スタミナの消費
	/// </summary>
	public bool UseStamina (int subStamina) {
		// Fails without changing anything when stamina is insufficient.
		if (mStamina < subStamina) {
			return false;
		}
		
		mStamina -= subStamina;
		// Starts a fresh countdown when none was running, e.g. using 3 of a full 10 leaves 7 and
		// 1200 s to the next point.
		if (mSecond == 0) {
			mSecond = mIntervalSecond;
		}
		return true;
	}

	/// <summary>
	/// スタミナ回復
	/// </summary>
	public void RecoverStamina() {
		// Zeroing the countdown marks it idle, so the next UseStamina starts a full interval.
		mStamina = mStaminaMax;
		mSecond = 0;
	}

	/// <summary>
	/// On reaching zero, one point is added. The countdown restarts if still below max; otherwise
	/// stamina is clamped and the countdown and frame carry are zeroed.
	/// </summary>
	public void DecSecond() {
		mSecond--;
		if (mSecond <= 0) {
			mStamina++;
			if (mStamina < mStaminaMax) {
				mSecond = mIntervalSecond;
			}
			else {
				mStamina = mStaminaMax;
				mSecond = 0;
				mIntervalFrame = 0f;
			}
		}
	}

	/// <summary>
	/// スタミナが最大値にあるか
	/// </summary>
	public bool IsStaminaMax() {
		// Uses equality, so only an exact match stops the countdown in UpdateSecond.
		return mStamina == mStaminaMax;
	}
}

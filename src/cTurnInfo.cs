using System;
using UnityEngine;

/// <summary>
/// ターン情報.
/// </summary>
public class cTurnInfo 
{
	/// <summary>
	/// These are public static fields, so changing any of them at runtime shifts every calendar
	/// calculation; the derived ones are not recomputed.
	/// </summary>
	public static int mDayTurn = 1;												// 1日の間隔.
	public static int mWeekTurn = mDayTurn * 7;									// 1週間はdayturn７回分.
	public static int mMonthTurn = mWeekTurn * 4;								// 1ヶ月は7日間４回分.
	/// <summary>
	/// A year is 12 months of 28 turns, so 336 turns.
	/// </summary>
	public static int mYearTurn = mMonthTurn * 12;								// 1年間は1ヶ月の12ヶ月分.
	
	private int mTurn;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cTurnInfo(uint turn)
	{
		this.mTurn = (int)turn;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="cTurnInfo"/> class.
	/// </summary>
	public cTurnInfo(int turn)
	{
		this.mTurn = turn;
	}
	
	/// <summary>
	/// ターン加算.
	/// </summary>
	public void AddTurn(int turn){
		this.mTurn += turn;
	}
	
	/// <summary>
	/// ターン取得.
	/// </summary>
	public int Turn {
		get {
			return this.mTurn;
		}
	}
	
	/// <summary>
	/// 日付取得.
	/// </summary>
	public virtual int Day
	{
		get{
			// Zero-based; turn 30 gives 30 % 7 = 2. Negative turns give negative results because
			// C# remainder keeps the sign.
			int nDayTurn = this.mTurn % mWeekTurn;	// ターン-1週間単位にする.
			return nDayTurn / mDayTurn;	// 日数表示.
		}		
	}
	
	/// <summary>
	/// 週取得.
	/// </summary>
	public virtual int Week
	{
		get{
			int nDayTurn = this.mTurn % mMonthTurn;	// ターン-４週間単位にする.
			return nDayTurn / mWeekTurn;	// 週数表示.
		}		
	}
	
	/// <summary>
	/// 月取得.
	/// </summary>
	public virtual int Month
	{
		get{
			int nDayTurn = this.mTurn % mYearTurn;	// ターン-12ヶ月単位にする.
			return nDayTurn / mMonthTurn;	// 月数表示.
		}		
	}
	
	/// <summary>
	/// 年取得.
	/// </summary>
	public virtual int Year
	{
		get{
			int nDayTurn = this.mTurn;
			return nDayTurn / mYearTurn;	// 年数表示.
		}		
	}
	
	/// <summary>
	/// 期間テキスト作成.
	/// </summary>
	public string MakePeriodText()
	{
		// The day of the month is built from the zero-based week and Day; for the base class turn 30
		// gives week 0 and day 2, so "0年1ヶ月2日". In cGameTurnInfo the Day override makes it day 3,
		// so 0*7+3 = 3.
		return string.Format("{0}年{1}ヶ月{2}日", this.Year, this.Month, ((this.mTurn % mMonthTurn) / mWeekTurn)*mWeekTurn+this.Day);
	}

}

/// <summary>
/// ゲーム用ターン情報.
/// </summary>
public class cGameTurnInfo : cTurnInfo
{
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cGameTurnInfo(uint turn) : base(turn)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="cGameTurnInfo"/> class.
	/// </summary>
	public cGameTurnInfo(int turn) : base(turn)
	{
	}

	/// <summary>
	/// 日付取得.
	/// ゲームに関しては1始まりで最初は1日とする.
	/// </summary>
	public override int Day {
		get {
			// Adds 1 for display; Year is deliberately left zero-based.
			return base.Day + 1;
		}
	}
	
	/// <summary>
	/// 週取得.
	/// ゲームに関しては1始まりで最初は1週目とする.
	/// </summary>
	public override int Week {
		get {
			return base.Week + 1;
		}
	}
	
	/// <summary>
	/// 月取得.
	/// ゲームに関しては1始まりで最初は1月とする.
	/// </summary>
	public override int Month {
		get {
			return base.Month + 1;
		}
	}
	
	/// <summary>
	/// 年取得.
	/// </summary>
	public override int Year {
		get {
			return base.Year;
		}
	}
	
	/// <summary>
	/// 週タイプ取得.
	/// </summary>
	public System.DayOfWeek WeekType {
		get {
			System.DayOfWeek[] weekTypeTable = new System.DayOfWeek []{
				DayOfWeek.Sunday,
				DayOfWeek.Monday,
				DayOfWeek.Tuesday,
				DayOfWeek.Wednesday,
				DayOfWeek.Thursday,
				DayOfWeek.Friday,
				DayOfWeek.Saturday
			};
			
			// Uses the zero-based base.Day, so turn 0 maps to Sunday; the modulo only matters if
			// the week length is changed.
			int idx = base.Day % weekTypeTable.Length;
			
			return weekTypeTable [idx];
		}
	}
	
	/// <summary>
	/// 曜日のアイコン名作る.
	/// </summary>
	public string MakeWeekIconName()
	{
		// Sunday gives "cmn_ico_day01", Saturday gives "cmn_ico_day07".
		return string.Format("cmn_ico_day{0:00}", (int)this.WeekType + 1);
	}
	
	/// <summary>
	/// 月アイコン名作る.
	/// </summary>
	public string MakeSeasonIconName()
	{
		// Uses the one-based Month, so names run from C01 to C12.
		return string.Format("cmn_bg_Head_C{0:00}", this.Month);
	}

	
}

/// <summary>
/// ドール用ターン情報.
/// </summary>
public class cDollTurnInfo : cTurnInfo
{
	const int mInterval = 14;	///< ドールランクのインターバル.
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cDollTurnInfo(uint turn) : base(turn)
	{
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="cDollTurnInfo"/> class.
	/// </summary>
	public cDollTurnInfo(int turn) : base(turn)
	{
	}

	/// <summary>
	/// ランク更新表示日.
	/// </summary>
	public int GetRatingDispDay()
	{
		int nDispDay = -1;
		int nTurn = Turn;
		
		// 残りターン数を出す.
		nDispDay = mInterval - (nTurn % mInterval);
		
		return nDispDay;
	}
	
	/// <summary>
	/// ランク更新表示数
	/// 更新回数
	/// 先行値である必要あり.
	/// </summary>
	public int GetRatingDispNum()
	{
		// Integer division, so turns 0 to 13 give 0 and turn 14 gives 1.
		return Turn / mInterval;
	}
}

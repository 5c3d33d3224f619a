/*
 * Wraps a base date whose fields are zero-based and presents them one-based, and adds a weekday
 * derived from the day count. The weekday checks feed the race and girl-change rules, which also
 * consult tutorial state.
 */
using System;
using UnityEngine;

public class cInGameDateTimeInfo : cInGameDateTimeBaseInfo {

	public cInGameDateTimeInfo(string dateStr) : base(dateStr) {}
	public cInGameDateTimeInfo(cInGameDateTimeBaseInfo info) : base(info) {}
	/// <summary>
	/// This constructor runs the base's parameterless constructor and then copies the fields.
	/// </summary>
	public cInGameDateTimeInfo(cInGameDateTimeInfo info) {
		CopyFrom(info);
	}

	public void	CopyFrom(cInGameDateTimeInfo src0) {
		mbSign = src0.Sign;
		// The source getters add 1, so subtracting 1 stores the zero-based values again: a shown
		// day of 5 is stored as 4.
		mYear = src0.Year-1;
		mMonth = src0.Month - 1;
		mWeek = src0.Week - 1;
		mDay = src0.Day - 1;
	}

	public override int Day
	{ get { return base.Day + 1; } }
	public override int Week
	{ get { return base.Week + 1; } }
	public override int Month
	{ get { return base.Month + 1; } }
	public override int Year
	{ get { return base.Year + 1; } }
	// 曜日タイプ
	public DayOfWeek	WeekType {
		get {
			// 流れを汲んで 週中く日付け情報を日～土にしておくが、使用はされない(固定化防止)
			DayOfWeek[] temp = {
				DayOfWeek.Sunday,
				DayOfWeek.Monday,
				DayOfWeek.Tuesday,
				DayOfWeek.Wednesday,
				DayOfWeek.Thursday,
				DayOfWeek.Friday,
				DayOfWeek.Saturday, };
			// The double modulo keeps negative day counts in range: base day 0 is Sunday, 8 is
			// Monday and -1 is Saturday.
			int	no = ((base.Day % temp.Length) + temp.Length) % temp.Length;
			return temp[no];
		}
	}
	public string WeekTypeText
	{ get {
			// 流れを汲んで 週中く日付け情報を日～土にしておくが、使用はされない(固定化防止)
			DayOfWeek[] temp = {
					DayOfWeek.Sunday,
					DayOfWeek.Monday,
					DayOfWeek.Tuesday,
					DayOfWeek.Wednesday,
					DayOfWeek.Thursday,
					DayOfWeek.Friday,
					DayOfWeek.Saturday, };
			int	no = ((base.Day % temp.Length) + temp.Length) % temp.Length;
			return cText.get("time_unit_text."+ temp[no]);
	} }

	public bool IsHoliday() {
		DayOfWeek type = WeekType;
		return (type == DayOfWeek.Saturday || type == DayOfWeek.Sunday) ? true : false;
	}

	// 通常のレースか
	public bool IsNormalRace( bool check_first_day = true ) {
		// Saturday is a normal race day. With check_first_day set, the tutorial's first race also
		// counts, on any weekday.
		return (WeekType == DayOfWeek.Saturday ||
				( check_first_day == true && cTutorial.Instance.IsFirstRace() ) )
				? true : false;
	}

	// ガールチェンジか(日曜で固定
	public bool IsGirlChange() {
		// Requires both a Sunday and the tutorial reporting a girl change.
		return (WeekType == DayOfWeek.Sunday&&
		        cTutorial.Instance.IsGirlChange()) ? true : false;	// チュートリアルガールには反応しない
	}
}

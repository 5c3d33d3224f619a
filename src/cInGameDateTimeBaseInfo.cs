/*
 * Holds an in-game date as a sign plus year, month, week and day counts. It is built from a dotted
 * string, copied from another instance, or left zeroed by the default constructor. Parse splits
 * the text on dots, strips non-digits from each part and negates the values when the first part
 * carries a minus. Turn folds the four counts into one turn total using cTurnInfo's per-unit
 * weights. AddGameDateTime adds two such totals and splits the sum back into fields through
 * cTurnInfo.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class cInGameDateTimeBaseInfo {
	protected bool
		mbSign
	;//부호 true-> +, false-> -
	protected int
		mYear
	;//년
	protected int
		mMonth
	;//월
	protected int
		mWeek
	;//주
	protected int
		mDay
	;//일

	//------------------------------------------------------------
	// cInGameDateTimeBaseInfo
	//------------------------------------------------------------
	public cInGameDateTimeBaseInfo() {
	}//cInGameDateTimeBaseInfo()
	public cInGameDateTimeBaseInfo(string dateStr) {
		Parse(dateStr);
	}//cInGameDateTimeBaseInfo()
	public cInGameDateTimeBaseInfo(cInGameDateTimeBaseInfo src0) {
		CopyFrom(src0);
	}//cInGameDateTimeBaseInfo()
	 
	//------------------------------------------------------------
	// CopyFrom
	//------------------------------------------------------------
	public void CopyFrom(cInGameDateTimeBaseInfo src0) {
		// Reads through the properties, so a subclass that overrides Day, Week, Month or Year
		// supplies its overridden values here.
		mbSign = src0.Sign;
		mYear = src0.Year;
		mMonth = src0.Month;
		mWeek = src0.Week;
		mDay = src0.Day;
	}//CopyFrom()
	 
	//------------------------------------------------------------
	// Parse
	//------------------------------------------------------------
	private void Parse(string dateStr) {
		// Null or empty text yields a positive, all-zero date.
		if (string.IsNullOrEmpty(dateStr) == true) {
			mbSign = true;
			mYear = 0;
			mMonth = 0;
			mWeek = 0;
			mDay = 0;
			return;
		}

		// Expects at least four dot-separated parts; any parts after the fourth are ignored.
		string[]	dates = dateStr.Split('.');
		bool		isFinishDate = dates[0].IndexOf("@") <= -1 ? false : true;

		//dates sign parse
		mbSign = dates[0].IndexOf("-") <= -1 ? true : false;

		//dates year parse
		//------------------------------
		string	str0 = Regex.Replace(dates[0],"[^0-9]",string.Empty);
		if (int.TryParse(str0,out mYear) == true) {
			mYear = isFinishDate ? mYear-1 : mYear;
			mYear = mbSign ? mYear : -mYear;
		} else {
			Debug.LogWarning("dates[0] parse failed");
		}//if

		//dates month parse
		//------------------------------
		string	str1 = Regex.Replace(dates[1],"[^0-9]",string.Empty);
		if (int.TryParse(str1,out mMonth) == true) {
			mMonth = isFinishDate ? mMonth-1 : mMonth;
			mMonth = mbSign ? mMonth : -mMonth;
		} else {
			Debug.LogWarning("dates[1] parse failed");
		}//if

		//dates week parse
		//------------------------------
		string	str2 = Regex.Replace(dates[2],"[^0-9]",string.Empty);
		if (int.TryParse(str2,out mWeek) == true) {
			mWeek = isFinishDate ? mWeek-1 : mWeek;
			mWeek = mbSign ? mWeek : -mWeek;
		} else {
			Debug.LogWarning("dates[2] parse failed");
		}//if

		//dates day parse
		//------------------------------
		string	str3 = Regex.Replace(dates[3],"[^0-9]",string.Empty);
		if (int.TryParse(str3,out mDay) == true) {
			// Day gets only the sign, not the finish-date decrement applied to the other three
			// fields.
			mDay = mbSign ? mDay : -mDay;
		} else {
			Debug.LogWarning("dates[3] parse failed");
		}//if
	}//Parse()

	//------------------------------------------------------------
	// AddGameDateTime
	//------------------------------------------------------------
	public void AddGameDateTime(cInGameDateTimeBaseInfo gameDateInfo) {
		// Both dates are turned into turn counts so that carries between units come from
		// cTurnInfo's conversion rather than field-by-field addition.
		int		generalTurn = Turn + gameDateInfo.Turn;
		cTurnInfo turnInfo = new cTurnInfo(generalTurn);

		mYear = turnInfo.Year;
		mMonth = turnInfo.Month;
		mWeek = turnInfo.Week;
		mDay = turnInfo.Day;
	}//AddGameDateTime()


	//------------------------------------------------------------
	// Sign
	//------------------------------------------------------------
	public bool Sign {
		get { return mbSign; }
	}//Sign

	//------------------------------------------------------------
	// Day
	//------------------------------------------------------------
	public virtual int Day {
		get { return mDay; }
	}//Day

	//------------------------------------------------------------
	// Week
	//------------------------------------------------------------
	public virtual int Week {
		get { return mWeek; }
	}//Week

	//------------------------------------------------------------
	// Month
	//------------------------------------------------------------
	public virtual int Month {
		get { return mMonth; }
	}//Month

	//------------------------------------------------------------
	// Year
	//------------------------------------------------------------
	public virtual int Year {
		get { return mYear; }
	}//Year

	//------------------------------------------------------------
	// Turn
	//------------------------------------------------------------
	public int Turn {
		get {
			// Weighted sum of all four fields; a date parsed with a minus has all fields negative
			// and so gives a negative total.
			return	mYear*cTurnInfo.mYearTurn+
					mMonth*cTurnInfo.mMonthTurn+
					mWeek*cTurnInfo.mWeekTurn+
					mDay*cTurnInfo.mDayTurn;
		}
	}//Turn
}//cInGameDateTimeBaseInfo

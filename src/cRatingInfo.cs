/*
 * Maps a rating point value onto 24 tiers using the descending threshold table c_ratingLevels.
 * From the tier it derives the enum type, the display level, progress within the tier, and sprite
 * and font names for the medal UI. Every lookup scans the table from the highest threshold down
 * and stops at the first entry not above the rating. The index found there decides the min and max
 * bounds, GetLevel and Type alike. The class also parses a bracketed, comma-separated rating
 * history string and can build an instance for a doll from its stored rank in the achievement
 * data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class cRatingInfo {

	/// <summary>
	/// Values 0 to 23 are tier indices counted from the bottom of the threshold table, so G_00
	/// covers ratings 0 to 99 and SS_02 covers 69458 and up; Type returns ZERO only for negative
	/// ratings.
	/// </summary>
	public enum eRatingType{
		//これはエラー
		G_00 = 0,
		
		//↓うすいレア鉄
		F_00,
		F_01,

		//↓普通のレア鉄
		E_00,
		E_01,
		E_02,

		//↓濃いめのレア鉄
		D_00,
		D_01,
		D_02,

		//↓うすいレア銅
		C_00,
		C_01,
		C_02,

		//↓濃いめのレア銅
		B_00,
		B_01,
		B_02,

		//↓銀
		A_00,
		A_01,
		A_02,

		//↓金
		S_00,
		S_01,
		S_02,

		//↓チタン
		SS_00,
		SS_01,
		SS_02,

        // レートが負の場合
        ZERO = -1,
	}
	private int mRating;
	private String mRatingHistory;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cRatingInfo(int rating,string history) {
        mRating = rating;
		mRatingHistory = history;
    }

	/// <summary>
	/// Thresholds in descending order, 24 entries ending in 0, so every rating of zero or more
	/// matches some entry.
	/// </summary>
	private static int[] c_ratingLevels = new int[] {
		69458, 58965, 49891, 42060, 35316, 29523, 24559, 20318, 16706, 13641, 11050, 8870,
		7045, 5527, 4272, 3243, 2408, 1738, 1208, 797, 486, 258, 100, 0
	};

	// レート閾値,
	public int[] LevelMap { get { return c_ratingLevels; } }

	/// <summary>
	/// 最大レベルの閾値取得
	/// </summary>
	/// <returns>最大レベルの閾値</returns>
	public int GetMaxThreshold()
	{
		int ii, max;
		int maxThreshold = 10000;

		for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
			if(c_ratingLevels[ii] <= Rating) {
				// Returns the threshold of the next higher tier, e.g. rating 150 matches 100 at
				// index 22 and returns 258. A rating at or above the top entry returns -1, and a
				// negative rating matches nothing and keeps 10000.
				maxThreshold = ((ii == 0)? -1 : c_ratingLevels[ii-1]);
				break;
			}
		}

		return maxThreshold;
	}
	/// <summary>
	/// 最大レベルの閾値取得
	/// </summary>
	/// <returns>最大レベルの閾値</returns>
	public int GetMaxThreshold(int rating)
	{
		int ii, max;
		int maxThreshold = 10000;
		
		for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
			if(c_ratingLevels[ii] <= rating) {
				maxThreshold = ((ii == 0)? -1 : c_ratingLevels[ii-1]);
				break;
			}
		}
		
		return maxThreshold;
	}


	/// <summary>
	/// 最小レベルの閾値取得
	/// </summary>
	/// <returns>最小レベルの閾値</returns>
	public int GetMinThreshold()
	{
		int ii, max;
		int minThreshold = 0;

		for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
			// Lower bound of the current tier, e.g. 150 gives 100; a negative rating matches
			// nothing and gives 0.
			if(c_ratingLevels[ii] <= Rating) {
				minThreshold = c_ratingLevels[ii];
				break;
			}
		}
		return minThreshold;
	}
	/// <summary>
	/// 最小レベルの閾値取得
	/// </summary>
	/// <returns>最小レベルの閾値</returns>
	public int GetMinThreshold(int rating)
	{
		int ii, max;
		int minThreshold = 0;
		
		for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
			if(c_ratingLevels[ii] <= rating) {
				minThreshold = c_ratingLevels[ii];
				break;
			}
		}
		return minThreshold;
	}
	
	//レベル設定
	public int GetLevel(int rating) {
		int ii, max;
		int level = 0;
		
		for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
			if(c_ratingLevels[ii] <= rating) {
				level = ii;
				break;
			}
		}
		// Counts from the bottom: rating 150 stops at index 22 and gives 2, rating 0 gives 1, and
		// the top tier gives 24. A negative rating leaves level at 0 and also gives 24.
		return c_ratingLevels.Length - level;
	}


	//レーティング閾値取得.
	public cRatingInfo.eRatingType Type {
		get{
			int ii, max;
			//初期値設定.
			cRatingInfo.eRatingType ret = cRatingInfo.eRatingType.G_00;

			//レートが負
			if(Rating <= -1){
				return cRatingInfo.eRatingType.ZERO;
			}
			for( max=c_ratingLevels.Length, ii=0; ii<max; ++ii) {
				if(c_ratingLevels[ii] <= Rating) {
					// Reverses the index so that higher ratings get larger enum values, e.g. index
					// 22 becomes 1, which is F_00.
					ret = (cRatingInfo.eRatingType)((max - 1) - ii);
					break;
				}
			}
			return ret;
		}
	}

	/// <summary> ﾚｰﾃｨﾝｸﾞ値. </summary>
    public int Rating { get { return mRating; } set { mRating = value; } }

	/// <summary>Ranking Lvのspriteを作る.</summary>
	public string MakeMedalIconName()
	{
		return string.Format("cmn_medal{0:00}", GetLevel() );
	}
	/// <summary>PVP用.</summary>
	public string MakeMedalIconName(int level)
	{
		return string.Format("cmn_medal{0:00}", level );
	}

	/// <summary> 総合ランクSpriteNameCreate.</summary>
    public string MakeTotalRankSpriteName()
    {
		int rank = 0;
		// Groups the 24 tiers into three trophy icons; ZERO is the only value that reaches the
		// default and uses icon 04.
		switch(Type)
		{
			case cRatingInfo.eRatingType.A_00:
			case cRatingInfo.eRatingType.A_01:
			case cRatingInfo.eRatingType.A_02:
			case cRatingInfo.eRatingType.S_00:
			case cRatingInfo.eRatingType.S_01:
			case cRatingInfo.eRatingType.S_02:
			case cRatingInfo.eRatingType.SS_00:
			case cRatingInfo.eRatingType.SS_01:
			case cRatingInfo.eRatingType.SS_02:
				rank = 1;
				break;

			case cRatingInfo.eRatingType.D_00:
			case cRatingInfo.eRatingType.D_01:
			case cRatingInfo.eRatingType.D_02:
			case cRatingInfo.eRatingType.C_00:
			case cRatingInfo.eRatingType.C_01:
			case cRatingInfo.eRatingType.C_02:
			case cRatingInfo.eRatingType.B_00:
			case cRatingInfo.eRatingType.B_01:
			case cRatingInfo.eRatingType.B_02:
				rank = 2;
				break;

			case cRatingInfo.eRatingType.G_00:
			case cRatingInfo.eRatingType.F_00:
			case cRatingInfo.eRatingType.F_01:
			case cRatingInfo.eRatingType.E_00:
			case cRatingInfo.eRatingType.E_01:
			case cRatingInfo.eRatingType.E_02:
				rank = 3;
				break;

			//MAX画像
			default:
				rank = 4;
				break;
		}
        return string.Format("cmn_ico_Trophy{0:00}", rank);
    }
    /// <summary> 総合ランクFrameSpriteNameCreate.</summary>
    public string MakeFrameSpriteName()
    {
        return string.Format("cmn_frame_Trophy04");
    }

	//ラベル用レベル算出.
	public int GetLevel() {
		// Converts Type to a one-based level, e.g. F_00 gives 2; ZERO is -1, which is reset to 0
		// and so shows as level 1.
		int rank =  (int)Type;

		//エラーレベル
		if( rank < 0 || rank > 23 ){
			rank = 0;
		}
		rank++;
		return rank;
	}

	//次のレベルを求める.
	public int GetNextLevel(int levelOffset) {
		int rank =  (int)Type;
		
		// The offset is applied before the range check, so a result outside 0 to 23 falls back to
		// level 1 rather than being clamped to the nearest end.
		rank += levelOffset;
		//エラーレベル
		if( rank < 0 || rank > 23 ){
			rank = 0;
		}
		rank++;
		return rank;
	}

    public bool IsMaxLevel(int level) {
        if( level >= 23 ) {
            return true;
        }
		return false;
	}

	/// <summary>
	/// レベルの中でのレート割合を、0.0〜1.0のfloat値で返す.
	/// </summary>
	/// <returns>割合<returns>
	public float GetRate(){
		// Gives progress between the current tier's bounds, e.g. rating 179 with bounds 100 and
		// 258 gives 79/158 = 0.5. At the top tier max is -1, so max <= min and the result is 1.
		int max = GetMaxThreshold();
		int min = GetMinThreshold();
		int mid;
		//最大が最小より小さくなった場合は、最大レベルに達したとみなす.
		if( max <= min ) {
            return 1f;
		}
		mid = max-min;
		
		float rate = (float)(Rating-min)/(float)mid;
		return Mathf.Clamp01(rate);//0.0f - 1.0f;
	}


	/// <summary>
	/// 人形ランクIDから算出したレーティング情報を返す
	/// </summary>
    public static cRatingInfo GetDollRankInfo(int doll_pid, string rating_history) {
        
        //人形のｽﾃｰﾀｽを取得.
        GameSys.Data.IDB.Impl.UserAchievementDollCommonDataList data = cIDBAssessor<GameSys.Data.IDB.Impl.UserAchievementDollCommonDataList>.Get(GameSys.Data.IDB.eIDBD.flags_doll_common);
        //人形の種類から取得.
        int RawRank = (int)data.GetRank(doll_pid);

        //フラグが負だったら何もしない.
        if( RawRank < 0 ){
            // A negative rank yields rating -1 with an empty history, which Type reports as ZERO.
            return new cRatingInfo(-1, string.Empty);
        }

        //RatingInfo作成.
        int rating = (int)(c_ratingLevels[Mathf.Abs(RawRank-(c_ratingLevels.Length - 1))]);
        return new cRatingInfo( rating, rating_history );
    }
	
	/// <summary>
	/// フォント名を返す
	/// </summary>
	public string GetFontName()
	{
		return "menu_Medal_num38";
	}

	/// <summary>
	/// フォントのパスを返す
	/// </summary>
	public string GetFontPath()
	{
		string path = "Prefabs/Gui/Menu/Fonts";
		return path+"/"+GetFontName();
	}

	public int[] GetRatingHistory() {
		return GetRatingHistory(mRatingHistory);
	}

	public static int[] GetRatingHistory( string rating_history ) {
		string[] parseHistory = null;
		int[] result = null;
		if(rating_history == null) {
			// A null history is replaced with a fixed three-entry string, so the result is then 1,
			// 2, 3.
			rating_history = "[1,2,3]";
		}
		if(rating_history.Length > 2)
		{
			// Strips the first and last characters (the brackets) and then splits on commas. A
			// string of two or fewer characters, such as "[]", skips this step, and the method
			// returns null.
			rating_history = rating_history.Remove(rating_history.Length-1, 1);
			rating_history = rating_history.Remove(0, 1);
			parseHistory = rating_history.Split(',');
		}
		if(parseHistory != null && parseHistory.Length > 0){
			result = new int[parseHistory.Length];
			for (int i = 0; i < parseHistory.Length; i++) {
				// Entries that fail to parse become 0, e.g. "[5,x,7]" gives 5, 0, 7.
				if (parseHistory[i] == null || !int.TryParse (parseHistory[i], out result [i])) {
					result [i] = 0;
				}
			}
		}
		return result;
	}
}

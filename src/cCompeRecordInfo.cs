using UnityEngine;

/// <summary>
/// コンペ記録情報.
/// </summary>
public class cCompeRecordInfo {

	/// <summary>
	/// 情報をセットする.
	/// </summary>
	public cCompeRecordInfo( cRunLevelInfo info, int itemNum, int medalNum )
	{
        // A null run info is replaced by an empty one, so the getters never dereference null.
        this.mRunInfo = info == null ? new cRunLevelInfo() : info;
        // Stored as int, but ItemNum and MedalNum expose these values as float.
        this.mItemNum = itemNum;
		this.mMedalNum = medalNum;
	}

	// ******** ******** ******** ******** 

	/// <summary>
	/// 現状RunLevelInfoを返す.
	/// </summary>
	/// <returns>The now rank.</returns>
	public cRunLevelInfo GetNowRunLevelInfo(){
		return this.mRunInfo;
	}

	/// <summary>
	/// 現在のランクを返す.
	/// </summary>
	/// <returns>The now rank.</returns>
	public cRunLevelInfo.eRank GetNowRank(){
		return this.mRunInfo.Rank;
	}

	/// <summary>
	/// 次に到達できるランクを返す.
	/// </summary>
	/// <returns>The now rank.</returns>
	public cRunLevelInfo.eRank GetNextRank(){
		return this.mRunInfo.NextRank;
	}

	/// <summary>
	/// 最短記録時間を返す.
	/// </summary>
	/// <value>The best time.</value>
	public float BestTime { get { return this.mRunInfo.Time; } }

	/// <summary>
	/// 最短記録時間の文字列を返す.
	/// </summary>
	/// <value>The best time text.</value>
	public string BestTimeText { get { float time = this.BestTime;
			// Exactly 0 or exactly 999.999 is shown as "---". Other times get two decimals in the
			// current culture, for example 12.5 gives "12.50".
			return time == 0.0f || time == 999.999f ? "---" : time.ToString("f2"); } }

	/// <summary>
	/// 次ランクの最短記録時間を返す.
	/// </summary>
	/// <value>The next rank time.</value>
	public float NextRankTime { get { return this.mRunInfo.NextTime; } }

	/// <summary>
	/// 次ランクの最短記録時間の文字列を返す.
	/// </summary>
	/// <value>The next rank time text.</value>
	public string NextRankTimeText { get { float next = this.NextRankTime;
			// Uses the same "---" rule as the best time, through the shared static.
			return cCompeRecordInfo.GetNextRankTimeText(next); } }

    /// <summary>
    /// 順位を返す.
    /// </summary>
    public int Ranking { get { return this.mRunInfo.Ranking; } }

    /// <summary>
    /// 順位の文字列を返す.
    /// </summary>
    public string RankingText { get { return this.mRunInfo.RankingText; } }

    /// <summary>
    /// アイテム数を返す.
    /// </summary>
    public float ItemNum { get { return this.mItemNum; } }

    /// <summary>
    /// メダル数を返す.
    /// </summary>
    public float MedalNum { get { return this.mMedalNum; } }
	
	/// <summary>
	/// アイテムボーナステキストを返す.
	/// </summary>
	/// <value>The item bonus text.</value>
	public string ItemBonusText { get { return this.mRunInfo.ItemBonusText; } }

	/// <summary>
	/// メダルボーナステキストを返す.
	/// </summary>
	/// <value>The medal bonus text.</value>
	public string MedalBonusText { get { return this.mRunInfo.MedalBonusText; } }

	/// <summary>
	/// Static, so callers can format a time without a record instance.
	/// </summary>
	static public string GetNextRankTimeText( float next )
	{
		return next == 0.0f || next == 999.999f ? "---" : next.ToString("f2");
	}

	// ******** ******** ******** ******** 

	private cRunLevelInfo mRunInfo;
	private int mItemNum;
	private int mMedalNum;
}

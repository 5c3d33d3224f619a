using GameSys.Data.IDB.Impl;

/// <summary>
/// 敵の情報.
/// </summary>
public class cCompeEnemyInfo {

	/// <summary>
	/// Subclasses start here and call SetInfo; until then the name is null and the numbers are
	/// zero.
	/// </summary>
	public cCompeEnemyInfo(){}

	public cCompeEnemyInfo( string name, cRunLevelInfo.eRank rank, int item, int medal, int ranking ) {
		this.SetInfo( name, rank, item, medal, ranking );
	}
    
    // ******** ******** ******** ******** 
    
    protected void SetInfo( string name, cRunLevelInfo.eRank rank, int item, int medal, int ranking ) {
		// Replaces all five values at once.
		this.mPlayerName = name;
		this.mRank = rank;
		this.mItemNum = item;
		this.mMedalNum = medal;
        this.mRanking = ranking;
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// プレイヤー名を返す.
	/// </summary>
	/// <value>The name of the player.</value>
	public string PlayerName { get { return this.mPlayerName; } }

	/// <summary>
	/// ランクを返す.
	/// </summary>
	/// <value>The rank.</value>
	public cRunLevelInfo.eRank Rank { get { return this.mRank; } }

	/// <summary>
	/// アイテム数を返す.
	/// </summary>
	/// <value>The item number.</value>
	public int ItemNum { get { return this.mItemNum; } }

	/// <summary>
	/// メダル数を返す.
	/// </summary>
	/// <value>The medal number.</value>
	public int MedalNum { get { return this.mMedalNum; } }
	
	/// <summary>
	/// アイテムレートを返す.
	/// </summary>
	/// <value>The item rate.</value>
	public float ItemRate { get { return this.mItemNum * 0.1f; } }

	/// <summary>
	/// メダルレートを返す.
	/// </summary>
	/// <value>The medal rate.</value>
	public float MedalRate { get { return this.mMedalNum * 0.1f; } }

	/// <summary>
	/// アイテムボーナステキストを返す.
	/// </summary>
	/// <value>The item bonus text.</value>
	public virtual string ItemBonusText { get { return string.Empty; } }

	/// <summary>
	/// メダルボーナステキストを返す.
	/// </summary>
	/// <value>The medal bonus text.</value>
	public virtual string MedalBonusText { get { return string.Empty; } }
	
	/// <summary>
	/// ボーナステキストを返す.
	/// </summary>
	/// <value>The bonus text.</value>
	public virtual string BonusText { get { return string.Empty; } }

	/// <summary>
	/// ランキングを返す.
	/// </summary>
	/// <value>The ranking.</value>
	public int Ranking { get { return this.mRanking; } }

	/// <summary>
	/// ランキングテキストを返す.
	/// </summary>
	/// <value>The ranking text.</value>
	public string RankingText { get { 
            // A ranking of zero or below is shown as "---". For example, 0 gives "---" and 5 gives
            // "5".
            return this.mRanking <= 0 ? "---" : this.mRanking.ToString(); } }

	/// <summary>
	/// モデル番号を返す.
	/// </summary>
	/// <value>The model no.</value>
	public int ModelNo { get { return cDollUtl.GetDollModelId( this.DollId ); } }

	/// <summary>
	/// No.
	/// </summary>
	/// <value>The no.</value>
	public virtual int No { get { return 0; } }

	/// <summary>
	/// ドールIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public virtual string DollId { get { return string.Empty; } }

	/// <summary>
	/// アイコンIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public virtual string IconId { get { return string.Empty; } }

	/// <summary>
	/// ランレベル情報を返す.
	/// </summary>
	/// <value>The run level info.</value>
	public virtual cRunLevelInfo RunLevelInfo { get { return null; } }

	// ******** ******** ******** ******** 

	private string mPlayerName;
	private cRunLevelInfo.eRank mRank;
	/// <summary>
	/// ItemRate is this value times 0.1. For example, 15 gives 1.5.
	/// </summary>
	private int mItemNum;
	/// <summary>
	/// MedalRate scales the same way. For example, 20 gives 2.0.
	/// </summary>
	private int mMedalNum;
    private int mRanking;
}

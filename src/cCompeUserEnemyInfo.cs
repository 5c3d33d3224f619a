/*
 * Describes a rival who is a real player, built from public user data, a doll snapshot and
 * run-level info. The name comes from the user detail, and the doll and icon ids come from the
 * snapshot's doll detail. The three bonus texts compare the local player's ranking with this
 * rival's ranking. When the player's number is larger, they show a double-bonus text, and the item
 * and medal variants add a UP prefix.
 */
using UnityEngine;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ユーザー情報.
/// </summary>
public class cCompeUserEnemyInfo : cCompeEnemyInfo {

    /// <summary>
    /// playerRanking is kept only for the bonus comparisons. publicUser.detail and runLevelInfo are
    /// read here, so neither may be null.
    /// </summary>
    public cCompeUserEnemyInfo( PublicUserData publicUser, UserDollSnapshot snapshot, cRunLevelInfo runLevelInfo, int item, int medal, int playerRanking ) {
		this.mUserData = publicUser;
		this.mSnapshot = snapshot;
		this.mRunLevelInfo = runLevelInfo;
        this.mPlayerRanking = playerRanking;
		this.SetInfo( publicUser.detail.userName, runLevelInfo.Rank, item, medal, this.mRunLevelInfo.Ranking );
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// データを返す.
	/// </summary>
	/// <value>The user data.</value>
	public PublicUserData UserData { get { return this.mUserData; } }


	/// <summary>
	/// コンペ情報を返す.
	/// </summary>
	/// <value>The snapshot.</value>
	public UserDollSnapshot Snapshot { get { return this.mSnapshot; } }

	// ******** ******** ******** ******** 
	// オーバーライド.

	/// <summary>
	/// ドールIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public override string DollId { get { return this.mSnapshot.dollDetail.dollId; } }

	/// <summary>
	/// アイコンIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public override string IconId { get { return this.mSnapshot.dollDetail.dollId; } }

	/// <summary>
	/// ランレベル情報を返す.
	/// </summary>
	/// <value>The run level info.</value>
	public override cRunLevelInfo RunLevelInfo { get { return this.mRunLevelInfo; } }

	/// <summary>
	/// アイテムボーナスのテキストを返す.
	/// </summary>
	/// <value>The item bonus text.</value>
	public override string ItemBonusText { 
		// Returns an empty text when there is no run-level info. Otherwise it compares
		// mPlayerRanking with this rival's ranking.
		get { return this.RunLevelInfo == null ? 
                    string.Empty : this.GetItemBonusText( this.mPlayerRanking, this.RunLevelInfo.Ranking ); } }

	/// <summary>
	/// メダルボーナスのテキストを返す.
	/// </summary>
	/// <value>The medal bonus text.</value>
	public override string MedalBonusText { 
		get { return this.RunLevelInfo == null ? 
                    string.Empty : this.GetMedalBonusText( this.mPlayerRanking, this.RunLevelInfo.Ranking ); } }
	
	/// <summary>
	/// ボーナステキストを返す.
	/// </summary>
	/// <value>The bonus text.</value>
	public override string BonusText {
		get { return this.RunLevelInfo == null ? 
                    string.Empty : this.GetBonusText( this.mPlayerRanking, this.RunLevelInfo.Ranking ); } }

	/// <summary>
	/// Adds the UP prefix only when a bonus applies, so the no-bonus case stays an empty string.
	/// </summary>
	private string GetItemBonusText( int playerRanking, int ranking ) {
        string txt = string.Empty;
        
        txt = this.GetBonusText( playerRanking, ranking );
        if( !string.IsNullOrEmpty( txt ) ) { txt = "UP" + txt; }
        
        return txt;
    }

    /// <summary>
    /// Follows the same rule as the item text, giving an identical result for the same rankings.
    /// </summary>
    private string GetMedalBonusText( int playerRanking, int ranking ) {
        string txt = string.Empty;
        
        txt = this.GetBonusText( playerRanking, ranking );
        if( !string.IsNullOrEmpty( txt ) ) { txt = "UP" + txt; }
        
        return txt;
    }

    private string GetBonusText( int playerRanking, int ranking ) {
		string txt = string.Empty;
		// A positive diff means the player's ranking number is higher than the rival's. For
		// example, player 12 and rival 5 give 7, so the text is set, while 5 against 12, or equal
		// rankings, give none.
		int diff = playerRanking - ranking;
		if( 0 < diff ) {
            txt = "２倍！";
		}
		return txt;
	}

	// ******** ******** ******** ******** 

	private PublicUserData mUserData;
	private UserDollSnapshot mSnapshot;
	private cRunLevelInfo mRunLevelInfo;
    private int mPlayerRanking;
}

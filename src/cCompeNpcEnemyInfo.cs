/*
 * Describes a computer-controlled rival for the shared compe-enemy display. It takes a
 * GetRivalList.NPCResult, loads the enemy doll data by rival_id and reads character data from the
 * cache. It then passes the name, rank, drop count, point count and ranking to SetInfo. DollId and
 * IconId come from the character data, and No comes from the enemy doll data.
 */
using UnityEngine;

/// <summary>
/// NPC情報.
/// </summary>
public class cCompeNpcEnemyInfo : cCompeEnemyInfo {

	/// <summary>
	/// Uses the supplied run-level info for both rank and ranking.
	/// </summary>
	public cCompeNpcEnemyInfo( GetRivalList.NPCResult npcResult, cRunLevelInfo runLevelInfo ) {
        
        this.mNpcResult = npcResult;
		this.mRunLevelInfo = runLevelInfo;
		// The order matters here: the character lookup needs mDollData.CharacterId, and SetInfo
		// needs the character's name.
		this.mDollData = cDataContainerUtl.LoadData<EnemyDollData>( npcResult.rival_id );
        this.mCharaData = cDollUtl.GetCharaDataFromCache( this.mDollData.CharacterId );
        this.SetInfo( this.mCharaData.Name, runLevelInfo.Rank, npcResult.base_drop, npcResult.acquire_point, this.mRunLevelInfo.Ranking );
        
	}
    /// <summary>
    /// With no run-level info, a new one is made with only lv set from the result's level. Rank and
    /// Ranking are then whatever cRunLevelInfo gives for that state.
    /// </summary>
    public cCompeNpcEnemyInfo( GetRivalList.NPCResult npcResult ) {
        
        this.mNpcResult = npcResult;
		
        this.mRunLevelInfo = new cRunLevelInfo();
        // The level is cast to uint, so a negative level would wrap to a very large value.
        this.mRunLevelInfo.lv = (uint)npcResult.level;
        
		this.mDollData = cDataContainerUtl.LoadData<EnemyDollData>( npcResult.rival_id );
        this.mCharaData = cDollUtl.GetCharaDataFromCache( this.mDollData.CharacterId );
        this.SetInfo( this.mCharaData.Name, this.mRunLevelInfo.Rank, npcResult.base_drop, npcResult.acquire_point, this.mRunLevelInfo.Ranking );
        
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// 情報.
	/// </summary>
	/// <value>The npc result.</value>
	public GetRivalList.NPCResult NpcResult { get { return this.mNpcResult; } }

	/// <summary>
	/// データを返す.
	/// </summary>
	/// <value>The data.</value>
	public EnemyDollData DollData { get { return this.mDollData; } }

	/// <summary>
	/// キャラデータを返す.
	/// </summary>
	/// <value>The chara data.</value>
	public cCharacterData CharaData { get { return this.mCharaData; } }

	// ******** ******** ******** ******** 
	// オーバーライド.

	/// <summary>
	/// No.
	/// </summary>
	/// <value>The no.</value>
	public override int No { get { return this.mDollData.EnemyId; } }

	/// <summary>
	/// ドールIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public override string DollId { get { return this.mCharaData.DollId; } }

	/// <summary>
	/// アイコンIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public override string IconId { get { return this.mCharaData.DollId; } }

	/// <summary>
	/// ランレベル情報を返す.
	/// </summary>
	/// <value>The run level info.</value>
	public override cRunLevelInfo RunLevelInfo { get { return this.mRunLevelInfo; } }

	// ******** ******** ******** ******** 

	private GetRivalList.NPCResult mNpcResult;
	private cRunLevelInfo mRunLevelInfo;
	private EnemyDollData mDollData;
	private cCharacterData mCharaData;
}

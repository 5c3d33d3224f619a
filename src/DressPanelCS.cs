/*
 * Holds the values a dress had before a composition (status, level, level cap and limit,
 * experience and three skill levels) in cDressCompositionInfo. cDressCompositionResultInfo pairs
 * before and after snapshots of level, limit and status with a success grade. It keeps the two
 * snapshots in a two-slot array indexed by eParameterParent, and can also carry before and after
 * cDressCompositionInfo objects through PrevInfo and PostInfo. Numeric bonus codes become a
 * success grade through ConvertCompositionBonusToSuccessType.
 */
using UnityEngine;

/// <summary>
/// 作成前後の比較情報
/// </summary>
public class cDressCompositionInfo
{
	/// <summary>
	/// ステータス情報です。
	/// </summary>
	private cStatusInfo mBeforeStatus;
	private uint mBeforeLevel;
	private uint mBeforeLevelMax;
	private uint mBeforeLevelLimit;
	private uint mBeforeExp;
	private uint mBeforeNextExp;
	
	private uint skill_lv;
	private uint skill_lv2;
	private uint skill_lv3;
	
	/// <summary>
	/// Skill levels default to 0, so callers that track fewer than three skills can leave out the
	/// trailing arguments.
	/// </summary>
	public cDressCompositionInfo( cStatusInfo status, uint level, uint lvx, uint levelLimit, uint exp ,uint nextExp, uint sk1 = 0, uint sk2 = 0, uint sk3 = 0 )
	{
		this.mBeforeStatus = status;
		this.mBeforeLevelLimit = levelLimit;
		this.mBeforeLevel = level;
		this.mBeforeLevelMax = lvx;
		this.mBeforeExp = exp;
		this.mBeforeNextExp = nextExp;
		this.skill_lv = sk1;
		this.skill_lv2 = sk2;
		this.skill_lv3 = sk3;
	}
	
	public cStatusInfo BeforeStatus{
		get{ return this.mBeforeStatus; }
	}
	public uint BeforeLevel{
		get{ return this.mBeforeLevel; }
	}
	public uint BeforeLevelMax{
		get{ return this.mBeforeLevelMax; }
	}
	public uint BeforeLevelLimit{
		get{ return this.mBeforeLevelLimit; }
	}
	public uint BeforeExp{
		get{ return this.mBeforeExp; }
	}
	public uint BeforeNextExp{
		get{ return this.mBeforeNextExp; }
	}
	public uint SkillLv{
		get{ return this.skill_lv; }
	}
	public uint SkillLv2{
		get{ return this.skill_lv2; }
	}
	public uint SkillLv3{
		get{ return this.skill_lv3; }
	}
	/// <summary>
	/// Maps a zero-based skill slot to its level: 0, 1 and 2 give SkillLv, SkillLv2 and SkillLv3 as
	/// int, and any other index returns -1, which callers can test as an out-of-range marker.
	/// </summary>
	public int GetSkillLv( int nIdx ){
		
		switch( nIdx ){
		case 0:
			return (int)SkillLv;
		case 1:
			return (int)SkillLv2;
		case 2:
			return (int)SkillLv3;
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// Builds one line from the stored values and writes it through Debug.LogError, so it appears
	/// at error level in the Unity console.
	/// </summary>
	public void Dump(){
		
		string a = "--- cDressCompositionInfo";
		
		string b = ", BeforeLevel:" + this.BeforeLevel;
		string c = ", BeforeLevelLmit:" + this.BeforeLevelLimit;
		string d = ", BeforeExp:" + this.BeforeExp;
		string e = ", BeforeNextExp:" + this.BeforeNextExp;
		
		string f = ", sk1:" + this.skill_lv;
		string g = ", sk2:" + this.skill_lv2;
		string h = ", sk3:" + this.skill_lv3;
		
		Debug.LogError( a + 
		               b + c + d + e +
		               f + g + h );
	}
	
}

/// <summary>
/// 強化結果情報格納.
/// </summary>
public class cDressCompositionResultInfo
{
	/// <summary>
	/// Before and After are the array slots; Max is not a slot but the count used to size
	/// mParameter, which gives two entries.
	/// </summary>
	public enum eParameterParent
	{
		Before,
		After,
		Max,
	}
	
	public enum eSuccessType
	{
		Normal,
		Great,
		Super,
		OverLimit,
	}
	
	private cDressCompositionResultInfo.eSuccessType mSuccessType = cDressCompositionResultInfo.eSuccessType.Normal; 
	
	/// <summary>
	/// Index 0 holds the before snapshot and index 1 the after snapshot, and the constructor sets
	/// both.
	/// </summary>
	private cCompositionParameter[] mParameter = new cCompositionParameter[(int)cDressCompositionResultInfo.eParameterParent.Max]; 
	
	public cDressCompositionResultInfo(
		cDressCompositionResultInfo.cCompositionParameter before, 
		cDressCompositionResultInfo.cCompositionParameter after, 
		cDressCompositionResultInfo.eSuccessType type 
		)
	{
		this.mParameter[(int)cDressCompositionResultInfo.eParameterParent.Before] = before;
		this.mParameter[(int)cDressCompositionResultInfo.eParameterParent.After] = after;
		this.mSuccessType = type; 
	}
	
	public class cCompositionParameter{
		public int Level = 0;
		public int LevelLimit = 0;
		
		public cStatusInfo Status = null;
		
		public cCompositionParameter( int level, int levelLimit, cStatusInfo statusInfo )
		{
			LevelLimit = levelLimit;
			Level = level;
			// Status holds a new cStatusInfo built from the argument rather than the caller's
			// instance itself.
			Status = new cStatusInfo(statusInfo);
		}
	}
	
	public cDressCompositionInfo PrevInfo{ get; set; }
	public cDressCompositionInfo PostInfo{ get; set; }
	
	/// <summary>
	/// 強化前の情報
	/// ！！！　つけ外しと兼用　！！！
	/// </summary>
	public cDressCompositionResultInfo.cCompositionParameter BeforeParameter
	{
		get { return this.mParameter[(int)cDressCompositionResultInfo.eParameterParent.Before]; }
	}
	
	public cDressCompositionResultInfo.cCompositionParameter AfterParameter
	{
		get { return this.mParameter[(int)cDressCompositionResultInfo.eParameterParent.After]; }
	}
	
	public cDressCompositionResultInfo.eSuccessType SuccessType
	{
		get { return this.mSuccessType; }
	}
	
	/// <summary>
	/// 数値変換
	/// </summary>
	/// <returns>
	/// 変換値
	/// </returns>
	/// <param name='type'>
	/// 番号
	/// </param>
	public static eSuccessType ConvertCompositionBonusToSuccessType( uint type )
	{
		// Code 0 gives Normal, 1 gives Great, 2 gives Super, and every other value, such as 3,
		// falls back to Normal; OverLimit is never returned here.
		cDressCompositionResultInfo.eSuccessType convertValue = cDressCompositionResultInfo.eSuccessType.Normal;
		switch(type){
		case 0:
			convertValue = cDressCompositionResultInfo.eSuccessType.Normal;
			break;
		case 1:
			convertValue = cDressCompositionResultInfo.eSuccessType.Great;
			break;
		case 2:
			convertValue = cDressCompositionResultInfo.eSuccessType.Super;
			break;
		default:
			convertValue = cDressCompositionResultInfo.eSuccessType.Normal;
			break;
		}
		return convertValue;
	}
}

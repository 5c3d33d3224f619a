/*
 * Holds one doll's race data, such as appearance, stats, resistances, skills, physical and tension
 * values, rank, distance and time. GetStatusInfo returns the stored stats, or a penalised copy
 * when physical is 80 or less. CalcTensionStatus scales each stat by a percentage that rises from
 * a per-stat minimum at tensionMin to 100 at tension 100. MakeSkillPart builds doll skill entries
 * and rejects empty ids and level 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Skill;

/// <summary>
/// レースで使用されるドール情報クラス
/// </summary>
[Serializable]
public class cRaceDollInfo
{
	// 外見情報
	public cAppear mAppear;
	
	/// <summary>
	/// True for computer-controlled dolls; set only through the constructor here.
	/// </summary>
	public bool mbCPU = false;
	
	// 体力
	[SerializeField]
	private cRaceDollStatusInfo mStatusInfo = null;

	// 相性
	[SerializeField]
	private cResistInfo mResistInfo = null;

	// スキルリスト
	public List<Skill.cSkillPart> SkillList = new List<Skill.cSkillPart>();

	// フィジカル
	[SerializeField]
	private int mPhysical = 0;	
	
	// テンション	
	[SerializeField]
	private int mTension = 0;
	
	// 嬉しかった回数
	[SerializeField]
	private int mDashBoostNum = 0;
	// 順位
	public int mRank = 0;
	// 走った距離
	public float mLength = 0;	
	// レースの時間
	public float mTimer = 0.0f;
	// 合計値
	public int TotalParam = 0;

	// 装備情報
	[SerializeField]
	private	cMenuDollEquipInfo mEquipInfo;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cRaceDollInfo(string dollId, bool bCPU)
	{
		mbCPU = bCPU;
		mDollId = dollId;
	}
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	~cRaceDollInfo()
	{
		// Only drops references; nothing else is released.
		mAppear = null;
		mStatusInfo = null;
	}

	/// <summary>
	/// ドールID
	/// </summary>
	public string mDollId { get; protected set; }
	/// <summary>
	/// The same object GetStatusInfo returns unchanged when no penalty applies.
	/// </summary>
	public cRaceDollStatusInfo StatusInfo
	{
		get { return mStatusInfo; }
		set { mStatusInfo = value; }
	}

	// 相性
	public cResistInfo ResistInfo
	{
		get { return mResistInfo; }
		set { mResistInfo = value; }
	}
	
	// フィジカル
	public int Physical
	{
		get { return mPhysical; }
		set { mPhysical = value; }
	}

	// テンション
	public int Tension
	{
		get { return mTension; }
		set { mTension = value; }
	}
	
	// 嬉しかった回数
	public int DashBoostNum
	{
		get { return mDashBoostNum; }
		set { mDashBoostNum = value; }
	}

	// 名前
	public string Name { get; set; }
	
	// ユーザー名
	public string UserName { get; set; }
	
	// 装備品情報
	public cMenuDollEquipInfo EquipInfo
	{
		get { return mEquipInfo; }
		protected set { mEquipInfo = value; }
	}

	/// <summary>
	/// ドールのデータを初期化する
	/// </summary>
	public void Clear()
	{
		// Stats, skills, physical and tension are left as they are.
		Name = string.Empty;
		mRank = 0;
		mLength = 0;
		mTimer = 0;
	}

	/// <summary>
	/// ドールのデータを初期化し、成功を返す
	/// </summary>
	public bool DownloadFromDB(int dollId)
	{
		// Resets name and race results and always reports success.
		Clear();
		
		return ( true );
	}
	

	
	/// <summary>
	/// ゴール情報を保存する
	/// </summary>
	/// <param name="goalTime"></param>
	/// <param name="goalLength"></param>
	public void SaveGoalInfo(float goalTime, float goalLength)
	{
		mTimer = goalTime;
		mLength = goalLength;
	}
	
	/// <summary>
	/// モジュールステータスを取得する.
	/// </summary>
	public cRaceDollStatusInfo GetStatusInfo(int physical)
	{	
		// a is the physical threshold, b the step size, c the percent lost per step.
		int a = 80, b = 5, c = 1;
		
		// ペナルティーを計算しなくてもよいかどうかの確認.
		if (physical > a) {
			// Returns the stored object itself, not a copy, so a caller that changes it changes
			// the doll's stats.
			return mStatusInfo;
		}
		
		if (c <= 0) {
			return mStatusInfo;
		}
		
		// Integer division happens before the cast, so physical 63 gives (80-63)/5 = 3, a 3% cut,
		// and stats are multiplied by 0.97; physical 80 gives 0 and an unchanged copy.
		int r = Mathf.FloorToInt((float)((a - physical) / b)) * c;
		// Very low physical, such as -500, gives 116, which is clamped to 100 and zeroes every
		// stat.
		r = Mathf.Clamp(r, 0, 100);
		cRaceDollStatusInfo sts = new cRaceDollStatusInfo(mStatusInfo.Power, mStatusInfo.Speed, mStatusInfo.Technique, mStatusInfo.Stamina,mStatusInfo.Mental, mStatusInfo.Heat, mStatusInfo.GaugeSpeed);
		
		// フィジカルペナルティー適用.
		sts.MulStatus((100 - r) * 0.01f);
		
		return sts;
	}
	
	/// <summary>
	/// テンションスキルのステータスを計算する
	/// </summary>
	/// <param name="tension">テンション.</param>	
	public cRaceDollStatusInfo CalcTensionStatus(cRaceDollStatusInfo sts, cRaceDollStatusInfo tensionStatusPercent, int tensionMin, int tension)
	{
		// Without percentages the input object is returned as is.
		if ( tensionStatusPercent == null ) {
			return sts;
		}
		int pwr = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Power);
		int spd = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Speed);
		int tec = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Technique);
		int sta = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Stamina);
		int men = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Mental);
		int hea = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.Heat);
		int gai = CalcTensionPercent(tension, tensionMin, tensionStatusPercent.GaugeSpeed);

		// Each product is truncated toward zero, so Power 99 at 80% becomes 79.
		return new cRaceDollStatusInfo((int)(sts.Power * pwr * 0.01f), (int)(sts.Speed * spd * 0.01f), (int)(sts.Technique * tec * 0.01f), (int)(sts.Stamina * sta * 0.01f), (int)(sts.Mental * men * 0.01f), (int)(sts.Heat * hea * 0.01f), (int)(sts.GaugeSpeed * gai * 0.01f));
	}

	private int CalcTensionPercent(int tension, int tensionMin, int percentMin)
	{
		int percent = 0;
		// A minimum of 100 or more leaves stats at full strength.
		if ( tensionMin >= 100 ) {
			percent = 100;
		} else {
			tension = Mathf.Clamp(tension, tensionMin, 100);			
			// Tension below tensionMin is clamped up to it, giving 0 and so percentMin; e.g.
			// tensionMin 50, tension 75 gives 0.5.
			float prateLerp = ((float)(tension - tensionMin) / (float)(100 - tensionMin));
			percentMin = Mathf.Clamp(percentMin, 0, 100);
			
			// With percentMin 60 and lerp 0.5: (100-60)*0.5 = 20, plus 60 gives 80%.
			percent = Mathf.RoundToInt( ((100 - percentMin) * prateLerp) ) + percentMin;
		}
		return percent;
	}
	/// <summary>
	/// Returns null for an empty id or level 0; otherwise a DOLL-part entry whose level is cast
	/// from UInt32 to int.
	/// </summary>
	protected cSkillPart MakeSkillPart(string skillId, UInt32 skillLevel, PossessionSkillList.eSkillType possessionType)
	{
		if ( string.IsNullOrEmpty(skillId) ) {
			return (null);
		}
		if ( skillLevel == 0 ) {
			return (null);
		}
		cSkillPart part = new cSkillPart();
		part.mSkillId = skillId;
		part.mSkillLevel = (int)skillLevel;
		part.mSkillPart = eSkillPart.DOLL;
		part.mPossessionType = possessionType;
		return part;
	}
}

/*
 * Serializable asset holding one skill's master data at one level: id, level, group, names and
 * descriptions, skill and effect types, effect and sound references, cap, condition and effect
 * strings, the YarisugiId link, voice ids, recommendation and rarity. Each private serialized
 * field is exposed through a plain get/set property with no checks. In the shown code,
 * cSkillFactory reads SkillType, UseCondition, SkillLevel, Cap, GroupId and YarisugiId, and
 * cYarisugiProbability filters on SkillLevel and YarisugiId.
 */
using UnityEngine;

[System.Serializable]
public class cSkillData : ScriptableObject
{
	public enum eRecommendType
	{
		None,
		Straight,   //< 直線
		Curve,      //< カーブ
		Stamina,    //< スタミナ
		All,
	}
	[SerializeField] private string mSkillId;
	/// <summary>
	/// cSkillFactory multiplies this by 10 into Speed; cYarisugiProbability.SelectByLevel compares
	/// it against inclusive level bounds.
	/// </summary>
	[SerializeField] private int mSkillLevel;
	[SerializeField] private int mGroupId;
	[SerializeField] private string mName;
	[SerializeField] private string mDescription;
	[SerializeField] private string mEffectDescription;
	/// <summary>
	/// cSkillFactory.Create builds skills only when this is Passive.
	/// </summary>
	[SerializeField] private EvviNix.Game.Const.eSkillType mSkillType;
	[SerializeField] private EvviNix.Game.Const.eSkillActualType mActualType;
	[SerializeField] private string mEffectName;
	[SerializeField] private int mEffectSeId;
	[SerializeField] private int mCap;
	/// <summary>
	/// When non-empty, cSkillFactory.Create parses this with LitJson into a cSkillCondition. A null
	/// or empty value keeps the default condition.
	/// </summary>
	[SerializeField] private string mUseCondition;
	[SerializeField] private string mParamEffect;
	/// <summary>
	/// Skills with 0 here are dropped from the Yarisugi draw. A positive value adds 100000 to Speed
	/// in cSkillFactory.
	/// </summary>
	[SerializeField] private int m_YarisugiId;
	[SerializeField] private string mActEffectNames;
	[SerializeField] private string mVoiceIds;
	[SerializeField] private eRecommendType m_RecommendType;
	[SerializeField] private int m_RecommendLevel;
	[SerializeField] private int m_rarity;

	public string SkillId {
		get{ return mSkillId; }
		set{ mSkillId = value;}
	}
	public int SkillLevel {
		get{ return mSkillLevel; }
		set{ mSkillLevel = value; }
	}
	public int GroupId {
		get{ return mGroupId; }
		set{ mGroupId = value;}
	}
	public string Name {
		get{ return mName; }
		set{ mName = value;}
	}
	public string Description {
		get{ return mDescription; }
		set{ mDescription = value; }
	}
	public string EffectDescription{
		get{ return mEffectDescription; }
		set{ mEffectDescription = value; }
	}
	public EvviNix.Game.Const.eSkillType SkillType{
		get{ return mSkillType; }
		set{ mSkillType = value; }
	}
	public EvviNix.Game.Const.eSkillActualType ActualType{
		get{ return mActualType; }
		set{ mActualType = value; }
	}
	public string EffectName{
		get{ return mEffectName; }
		set{ mEffectName = value; }
	}
	public int EffectSeId{
		get{ return mEffectSeId; }
		set{ mEffectSeId = value; }
	}
	public int Cap{
		get{ return mCap; }
		set{ mCap = value; }
	}
	public string UseCondition{
		get{ return mUseCondition; }
		set{ mUseCondition = value; }
	}
	public string ParamEffect{
		get{ return mParamEffect; }
		set{ mParamEffect = value; }
	}
	public int YarisugiId{
		get{ return m_YarisugiId; }
		set{ m_YarisugiId = value; }
	}
	public string ActEffectNames{
		get{ return mActEffectNames; }
		set{ mActEffectNames = value; }
	}
	public string VoiceIds{
		get{ return mVoiceIds; }
		set{ mVoiceIds = value; }
	}
	public eRecommendType RecommendType{
		get{ return m_RecommendType; }
		set{ m_RecommendType = value; }
	}
	public int RecommendLevel{
		get{ return m_RecommendLevel; }
		set{ m_RecommendLevel = value; }
	}
	public int Rarity{
		get{ return m_rarity; }
		set{ m_rarity = value; }
	}
}

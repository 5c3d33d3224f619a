/*
 * Builds a racing doll's data from a stored snapshot rather than from live data. The constructor
 * loads the snapshot for the doll's pid and wraps its parts and visual parts into equip infos. It
 * then builds a parameter info, calculates its parameters from the snapshot's bias and grow
 * values, and fills the base class's status, resist, appearance, name, combat power and skill list
 * from the result. GetSkillList merges the snapshot's awake skills with inherited skills found by
 * pid and stored number.
 */
using GameSys.Data.IDB.Impl;
using System.Collections.Generic;
using System.Linq;
using Skill;

/// <summary>
/// 競争する娘の情報(保存されている記録から)
/// </summary>
public class UserStoreedRaceDollInfo : cRaceDollInfo
{
	public UserStoreedRaceDollInfo(cMenuDollParameterInfo dollParamInfo)
		: base(dollParamInfo.DollId, false)
	{
		var dollPid = dollParamInfo.DollPid;
		UserDollSnapshot dollSnap = cCompeUtl.GetStoredSnapshot(dollPid);
		UserDoll_DollSnapshotContainer containerDoll01 = dollSnap.dollDetail;

		///////////////////////
		/// 装備
		///////////////////////
		//装備リスト取り出す
		//装備品用のパラメータを作る
		mDollId = containerDoll01.dollId;
		List<cPartsInfo> partList = dollSnap.GetPartsInfoList();
		// A null parts list produces an empty equip info instead of an error; the visual list
		// below is handled the same way.
		cMenuDollEquipInfo calcEquipInfo = (partList == null) ? new cMenuDollEquipInfo() : new cMenuDollEquipInfo(partList.ToArray());
		List<cPartsInfo> visualList = dollSnap.GetVisualPartsInfoList();
		cMenuDollEquipInfo visualInfo = (visualList == null) ? new cMenuDollEquipInfo() : new cMenuDollEquipInfo(visualList.ToArray());

		// mDollId now holds the snapshot's doll id, which replaces the id passed to the base
		// constructor.
		cMenuDollParameterInfo paramDoll01 = new cMenuDollParameterInfo
			(dollParamInfo.UniqueId, mDollId, string.Empty, null, null, calcEquipInfo, visualInfo, null, null);
		var doll01 = paramDoll01;

		//パラメータ算出
		doll01.CalcParameters(mDollId,
			containerDoll01.biasStatus,
			containerDoll01.biasResist,
			containerDoll01.growStatus,
			containerDoll01.growResist);

		cPartsParam p = paramDoll01.TotalParam;

		// Status and resist both read TotalParam, which only reflects the snapshot after
		// CalcParameters above.
		StatusInfo = new cRaceDollStatusInfo(paramDoll01.TotalParam);
		ResistInfo = new cResistInfo(paramDoll01.TotalParam);
		Debug.LogWarning("UserStoreedRaceDollInfo status pow:{0} spd:{1} tec:{2} stm:{3} men:{4}",	StatusInfo.Power, StatusInfo.Speed, StatusInfo.Technique, StatusInfo.Stamina,  StatusInfo.Mental);

		mAppear = paramDoll01.GetRaceAppear();

		//---------------------------------------------------------
		Name = paramDoll01.Name;
		// The user name comes from the current user data manager, not from the snapshot.
		UserName = cUserDataManager.GetManager().GetUserName();

		DashBoostNum = 0;
		TotalParam = cDollUtl.GetCombatPower(StatusInfo);

		//耐久値
		Physical = 100;

		//緊張値
		Tension = 100;

		CheatProtect.SetUserStatusInfo(StatusInfo);

		Dictionary<string, cSkillKey> awakeSkillList = containerDoll01.GetAwakeSkillList();
		SkillList = GetSkillList(dollPid, cCompeUtl.UseStoredNo(dollPid), awakeSkillList);

		// The equip info kept is the one built from calculation parts; the visual parts only feed
		// the parameter info.
		EquipInfo = calcEquipInfo;
	}

	/// <summary>
	/// 娘の持つ技のリストを作成
	/// </summary>
	/// <returns>娘の持つ技のリスト</returns>
	private List<cSkillPart> GetSkillList(uint dollPid, uint storedNo, Dictionary<string, cSkillKey> awakeSkillList)
	{
		List<cSkillPart> ret = new List<cSkillPart>();

		//覚醒スキル
		foreach (var skill in awakeSkillList)
		{
			// Awake skills are added first and inherited ones after them, so the list order
			// follows that grouping.
			ret.Add(MakeSkillPart(skill.Value.id, skill.Value.lv, PossessionSkillList.eSkillType.Awake));
		}
		//継承スキル
		BringingSkillList bsList = SystemData.TmpSkillData.FindByStoredDollPid(dollPid, storedNo);
		foreach (cSkillKey key in bsList.Keys)
		{
			ret.Add(MakeSkillPart(key.id, key.lv, PossessionSkillList.eSkillType.Inherit));
		}

		return ret;
	}
}

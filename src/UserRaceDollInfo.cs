/*
 * Builds the local player's race doll from menu parameter data. Status, resistances and combat
 * power are looked up through cDollUtl by the doll's unique id and the user's dash boost count.
 * Stamina comes from the doll's condition, and tension from its swing value.
 */
using System.Collections.Generic;

public class UserRaceDollInfo : cRaceDollInfo
{
	public UserRaceDollInfo(cMenuDollParameterInfo dollParamInfo)
		: base(dollParamInfo.DollId, false)
	{
		// Parameters are recalculated before anything is read, so values that are read later
		// reflect the current equipment.
		dollParamInfo.CalcParameters((cPartsInfo)null);

		this.DashBoostNum = cUserDataManager.GetManager().GetDashBoost();
		this.StatusInfo = cDollUtl.GetDollStatus(dollParamInfo.UniqueId, this.DashBoostNum);
		this.ResistInfo = cDollUtl.GetDollResist(dollParamInfo.UniqueId, this.DashBoostNum);

		this.mAppear = dollParamInfo.GetRaceAppear();

		this.Name = dollParamInfo.Name;
		this.UserName = cUserDataManager.GetManager().GetUserName();

		this.TotalParam = cDollUtl.GetPlayerCombatPower(dollParamInfo.UniqueId, this.DashBoostNum);
		this.Physical = dollParamInfo.ConditionInfo.Condition;
		// The swing rate becomes a percentage and is truncated, e.g. 0.857 gives 85.
		this.Tension = (int)(dollParamInfo.TensionInfo.TensionSwing * 100f);

		// The computed status is passed to CheatProtect before the skill list is built.
		CheatProtect.SetUserStatusInfo(this.StatusInfo);

		this.SkillList = this.GetSkillList(dollParamInfo);
		this.EquipInfo = dollParamInfo.ParamEquips;
	}

	private List<Skill.cSkillPart> GetSkillList(cMenuDollParameterInfo param)
	{
		List<Skill.cSkillPart> skillList = new List<Skill.cSkillPart>();
		// Inherited skills come from temporary skill data matched by the doll's pid, not from the
		// parameter object.
		BringingSkillList bringingSkills = SystemData.TmpSkillData.FindByDollPid(param.DollPid);

		foreach (var v in param.AwakeSkillList) {
			skillList.Add(this.MakeSkillPart(v.Value.id, v.Value.lv, PossessionSkillList.eSkillType.Awake));
		}
		foreach (Skill.cSkillKey key in bringingSkills.Keys) {
			skillList.Add(this.MakeSkillPart(key.id, key.lv, PossessionSkillList.eSkillType.Inherit));
		}
		return skillList;
	}
}

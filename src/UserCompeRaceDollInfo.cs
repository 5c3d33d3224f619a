/*
 * Builds a race doll record from a competitor snapshot, so nothing is read from the local user's
 * save data. The snapshot's parts lists become equipment, a parameter object computes the doll's
 * totals from them and the snapshot's bias and growth values, and status, resistances, appearance
 * and combat power are taken from that result. Stamina and tension are fixed at 100, no dash
 * boosts are granted, and awakened and inherited skills are copied from the snapshot.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 通信対戦時のユーザー側の情報
/// </summary>
public class UserCompeRaceDollInfo : cRaceDollInfo
{
	public UserCompeRaceDollInfo(cCompeUserEnemyInfo info)
		: base(string.Empty, true)
	{
		GameSys.Data.IDB.Impl.UserDoll_DollSnapshotContainer params1 = info.Snapshot.dollDetail;

		this.mDollId = params1.dollId;
		
		// A missing parts list falls back to empty equipment, so the parameter calculation still
		// runs with no gear.
		List<cPartsInfo> tempList = info.Snapshot.GetPartsInfoList();
		cMenuDollEquipInfo dollEquip = tempList == null
			? new cMenuDollEquipInfo()
			: new cMenuDollEquipInfo(tempList.ToArray());
		
		// The visual parts only shape appearance; the equipment built from the stat parts is what
		// gets stored in EquipInfo at the end.
		List<cPartsInfo> visualdollEquip = info.Snapshot.GetVisualPartsInfoList();
		cMenuDollEquipInfo dollEquip2 = visualdollEquip == null
			? new cMenuDollEquipInfo()
			: new cMenuDollEquipInfo(visualdollEquip.ToArray());
		
		//ステータス系
		cMenuDollParameterInfo dollParamInfo = new cMenuDollParameterInfo(2000000000, this.mDollId,
		                                                                  string.Empty, null, null, dollEquip, dollEquip2, null, null);
		
		//最大値を求める
		dollParamInfo.CalcParameters(this.mDollId, params1.biasStatus,params1.biasResist, params1.growStatus, params1.growResist);

		cPartsParam param = dollParamInfo.TotalParam;
		this.StatusInfo = new cRaceDollStatusInfo(dollParamInfo.TotalParam);
		this.ResistInfo = new cResistInfo(dollParamInfo.TotalParam);

		Debug.LogWarning("UserCompeRaceDollInfo status pow:{0} spd:{1} tec:{2} stm:{3} men:{4}", this.StatusInfo.Power, this.StatusInfo.Speed, this.StatusInfo.Technique, this.StatusInfo.Stamina, this.StatusInfo.Mental);
		
		//耐性だけは別
		this.ResistInfo = new cResistInfo(
			(int)param.resistHeat,
			(int)param.resistRain,
			(int)param.resistSnow,
			(int)param.resistDesert,
			(int)param.resistWind
		);

		this.ResistInfo.AddResist(info.Snapshot.dollDetail.biasResist);
		this.ResistInfo.AddResist(info.Snapshot.dollDetail.growResist);

		this.mAppear = dollParamInfo.GetRaceAppear();
		
		this.Name = dollParamInfo.Name;
		this.UserName = info.PlayerName;
		
		this.DashBoostNum = 0;
		
		// Combat power comes from the computed status alone, because this doll has no local unique
		// id to look up.
		this.TotalParam = cDollUtl.GetCombatPower(this.StatusInfo);
		this.Physical = 100;
		this.Tension = 100;
		this.SkillList = new List<Skill.cSkillPart>();
		
		Dictionary<string, Skill.cSkillKey> awakeSkillList = info.Snapshot.dollDetail.GetAwakeSkillList();
		Dictionary<string, Skill.cSkillKey> inheritSkillList = info.Snapshot.dollDetail.GetInheritSkillList();
		//取得スキル
		foreach (var v in awakeSkillList) {
			this.SkillList.Add(this.MakeSkillPart(v.Value.id, v.Value.lv, PossessionSkillList.eSkillType.Awake));
		}
		foreach (var v in inheritSkillList) {
			this.SkillList.Add(this.MakeSkillPart(v.Value.id, v.Value.lv, PossessionSkillList.eSkillType.Inherit));
		}
		
		this.EquipInfo = dollEquip;
	}
}

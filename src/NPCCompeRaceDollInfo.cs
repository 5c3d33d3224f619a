/*
 * Builds race info for a ranking-match NPC from a cCompeNpcEnemyInfo. The enemy's part IDs become
 * equipment, and a menu parameter object computes level-1 stats from the character and parts. The
 * NPC's stored result then adds its base resistances and status on top. Combat power is derived
 * from the final status, and skills come from a JSON array in the result.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Race;

/// <summary>
/// ランキング対戦NPC情報
/// </summary>

public class NPCCompeRaceDollInfo : cRaceDollInfo
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NPCCompeRaceDollInfo( cCompeNpcEnemyInfo info )
		: base(string.Empty, true)
	{
		// エネミーマスター取得
		EnemyDollData enemyData = info.DollData;
		// キャラクターID取得
		mDollId = enemyData.CharacterId;



		// 装備情報作成

		List<string> partsIds = enemyData.GetPartsIds();
		// GetPartsIds always yields six entries in the order body, arms, legs, hair, accessory 1,
		// accessory 2; any of them may be null or empty.
		cMenuDollEquipInfo equipInfo = new cMenuDollEquipInfo(partsIds.ToArray());
		// 見た目用パラメータ作成

		cMenuDollParameterInfo mdpi = new cMenuDollParameterInfo(2000000000, mDollId, string.Empty, null, null, equipInfo, equipInfo, null, null);
		// 能力値算出

		mdpi.CalcEnemyParams(mDollId, (uint)1);

		// These stats are computed at level 1, so growth comes only from the NPC result added
		// below.
		cPartsParam totalParam = mdpi.TotalParam;

		// ---------------------------

		// 耐性情報作成
		ResistInfo = new cResistInfo(
			(int)totalParam.resistHeat
			, (int)totalParam.resistRain
			, (int)totalParam.resistSnow
			, (int)totalParam.resistDesert
			, (int)totalParam.resistWind);
		ResistInfo.AddResist(info.NpcResult.baseResist);
		
		// 【最終能力値】=【装備品増加後の能力値】+【成長分の能力値】

		// 能力情報作成
		StatusInfo = new cRaceDollStatusInfo(
			(int)totalParam.power,
			(int)totalParam.speed,
			(int)totalParam.technique,
			(int)totalParam.stamina,
			(int)totalParam.mental,
			(int)totalParam.heat,
			(int)totalParam.gaugespeed
		);
		
		StatusInfo.AddStatus(info.NpcResult.baseStatus);

		Debug.LogWarning("NPCCompeRaceDollInfo status pow:{0} spd:{1} tec:{2} stm:{3} men:{4}", StatusInfo.Power, StatusInfo.Speed, StatusInfo.Technique, StatusInfo.Stamina, StatusInfo.Mental );


		mAppear = mdpi.GetRaceAppear();
		
		Name = mdpi.Name;
		UserName = info.PlayerName;
		DashBoostNum = 0;
		// Uses the summed status, so the NPC's base status counts toward combat power.
		TotalParam = cDollUtl.GetCombatPower( StatusInfo );
		Physical = 100;
		Tension = 100;
		SkillList = GetSkillList( info.NpcResult.awake_skill );
		EquipInfo = equipInfo;
	}
	
	List<Skill.cSkillPart> GetSkillList(string skillJson)
	{
		if (string.IsNullOrEmpty(skillJson))
			return new List<Skill.cSkillPart>();

		// Expects a JSON array of objects with id and lv, each turned into an inherited-type skill
		// part. Null or empty input yields an empty list, not null.
		Skill.cSkillKey[] skillKeyArray = JsonMapper.ToObject<Skill.cSkillKey[]>(skillJson);

		List<Skill.cSkillPart> result = new List<Skill.cSkillPart>();
		foreach( var key in skillKeyArray )
		{
			result.Add( MakeSkillPart( key.id, key.lv, PossessionSkillList.eSkillType.Inherit ) );
		}
		return result;
	}
}

/*
 * Builds race info for a story-mission opponent. The round data for the mission and round number
 * names the enemy and its level, and the enemy's parts become equipment. Stats are computed at the
 * enemy level and then raised by the round's grown status. Resistances come from the parts alone,
 * the user name is a fixed constant, and skills are read from the round's JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// NPCキャラクター情報
/// </summary>

public class NPCRaceDollInfo : cRaceDollInfo
{
	/// <summary>
	/// User name shown for every mission opponent.
	/// </summary>
	const string cUserName = "対戦相手";
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NPCRaceDollInfo(string missionId, int roundNo)
		: base(string.Empty, true)
	{

		// ラウンドで情報マスター取得

		cRoundData roundData = cDataContainerUtl.LoadData<cRoundData>(missionId, roundNo);
		
		// エネミーマスター取得

		EnemyDollData enemyData = cDataContainerUtl.LoadData<EnemyDollData>(roundData.EnemyId);
		// キャラクターID取得

		mDollId = enemyData.CharacterId;



		// 装備情報作成

		List<string> partsIds = enemyData.GetPartsIds();
		cMenuDollEquipInfo equipInfo = new cMenuDollEquipInfo(partsIds.ToArray());
		// 見た目用パラメータ作成

		cMenuDollParameterInfo mdpi = new cMenuDollParameterInfo(2000000000, mDollId, string.Empty, null, null, equipInfo, equipInfo, null, null);
		// 能力値算出

		mdpi.CalcEnemyParams(mDollId, (uint)roundData.EnemyLv);

		cPartsParam totalParam = mdpi.TotalParam;

		// 耐性情報作成
		ResistInfo = new cResistInfo(
			(int)totalParam.resistHeat
		  , (int)totalParam.resistRain
		  , (int)totalParam.resistSnow
		  , (int)totalParam.resistDesert
		  , (int)totalParam.resistWind);
		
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

		// Growth is added after the parts-based stats, and GetGrownStatus is read again below for
		// combat power.
		StatusInfo.AddStatus(roundData.GetGrownStatus());


		mAppear = mdpi.GetRaceAppear();

		Name = mdpi.Name;
		UserName = cUserName;
		DashBoostNum = 0;
		// Combat power is computed from level, growth, parts and equip level rather than from
		// StatusInfo.
		TotalParam = cDollUtl.GetEnemyCombatPower( mDollId, (uint)roundData.EnemyLv, roundData.GetGrownStatus(), enemyData.GetPartsInfoList().ToArray(), (uint)roundData.EquipLv);
		Physical = 100;
		Tension = 100;
		SkillList = GetSkillList(roundData.EnemySkillJson);
		EquipInfo = equipInfo;
	}

	List<Skill.cSkillPart> GetSkillList(string skillJson)
	{
		if (string.IsNullOrEmpty(skillJson))
			return new List<Skill.cSkillPart>();

		// Expects a JSON array of id and lv objects; null or empty input returned an empty list
		// above.
		Skill.cSkillKey[] skillKeyArray = JsonMapper.ToObject<Skill.cSkillKey[]>(skillJson);
		
		List<Skill.cSkillPart> result = new List<Skill.cSkillPart>();
		foreach( var key in skillKeyArray )
		{
			result.Add( MakeSkillPart( key.id, key.lv, PossessionSkillList.eSkillType.Inherit ) );
		}
		return result;
	}
}

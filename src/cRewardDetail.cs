/*
 * Holds one reward as a payload type plus a JSON string, along with scene routing and present-box
 * fields. Each typed getter passes the JSON to its container parser only when rpType matches that
 * getter, and otherwise passes null or an empty string. The nested container classes parse with
 * LitJson and return a default object when given null. Skill, item, parameter and resist getters
 * then turn the parsed container into game data objects, so every getter read parses again.
 */
using UnityEngine;


/// <summary>
/// Lets Unity serialize the public fields of this class.
/// </summary>
[System.Serializable]
public class cRewardDetail {

	public EvviNix.Game.Const.eRewardPayloadType rpType;	// 報酬種類
	public string 	rpJson;			// 報酬詳細
	public uint 	scene;			// シーン番号
	public uint 	from;			// シーンからの誘導
	public bool		toPresent;		// プレゼントに送る場合 true


	public cItemInfo Item {
		get {
			// This getter and the BaseParams, PersonParams and FlagReg getters pass an empty string
			// rather than null when the payload type does not match. The Deserialize helpers only
			// build a default object for null, so an empty string still goes through the JSON parser.
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.ITEM) ? rpJson : string.Empty;
			ItemContainer container = ItemContainer.DeserializeItemContainer(json);
			return container.GetItemInfo();
		}
	}

	public cSkillData Skill {
		get {
			// Passes null when the type differs, so the container keeps default fields and the
			// skill lookup runs with them.
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.SKILL) ? rpJson : null;
			SkillContainer container = SkillContainer.DeserializeSkillContainer(json);
			return container.GetSkillData();
		}
	}

	public cStatusInfo ParamsBias {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.PARAMS_BIAS) ? rpJson : null;
			ParamsContainer container = ParamsContainer.DeserializeParamsContainer(json);
			return container.GetStatusInfo();
		}
	}

	public cStatusInfo ParamsGrow {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.PARAMS_GROW) ? rpJson : null;
			ParamsContainer container = ParamsContainer.DeserializeParamsContainer(json);
			return container.GetStatusInfo();
		}
	}

	public cResistInfo RegistBias {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.REGIST_BIAS) ? rpJson : null;
			ResistContainer container = ResistContainer.DeserializeResistContainer(json);
			return container.GetResistInfo();
		}
	}

	public cResistInfo RegistGrow {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.REGIST_GROW) ? rpJson : null;
			ResistContainer container = ResistContainer.DeserializeResistContainer(json);
			return container.GetResistInfo();
		}
	}

	public BaseParamsContainer BaseParams {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.BASE_PARAMS) ? rpJson : string.Empty;
			return BaseParamsContainer.DeserializeBaseParamsContainer(json);
		}
	}

	public PersonParamsContainer PersonParams {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.PERSON_PARAM) ? rpJson : string.Empty;
			return PersonParamsContainer.DeserializePersonParamsContainer(json);
		}
	}

	public FlagRegFContainer FlagRegF {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.FLAG_REG_F) ? rpJson : string.Empty;
			return FlagRegFContainer.DeserializeFlagRegFContainer(json);
		}
	}

	public FlagRegCContainer FlagRegC {
		get {
			string json = (rpType == EvviNix.Game.Const.eRewardPayloadType.FLAG_REG_C) ? rpJson : string.Empty;
			return FlagRegCContainer.DeserializeFlagRegCContainer(json);
		}
	}


	/**
	 * BASE_PARAMS用ステータスコンテナデータクラス.
	 */
	public class BaseParamsContainer {
		public int p;
		public int t;

		/// <summary>
		/// Null gives a new container with default fields. Otherwise LitJson maps JSON keys onto
		/// the public fields by name, and the other parsers below do the same.
		/// </summary>
		public static BaseParamsContainer DeserializeBaseParamsContainer(string json) {
			BaseParamsContainer outjson = null;
			if( json == null ) {
				outjson = new BaseParamsContainer();
			} else {
				outjson = LitJson.JsonMapper.ToObject<BaseParamsContainer>(json);
			}
			
			return outjson;
		}
	}

	/**
	 * PERSON_PARAM用ステータスコンテナデータクラス.
	 */
	public class PersonParamsContainer {
		public int e;

		public static PersonParamsContainer DeserializePersonParamsContainer(string json) {
			PersonParamsContainer outjson = null;
			if( json == null ) {
				outjson = new PersonParamsContainer();
			} else {
				outjson = LitJson.JsonMapper.ToObject<PersonParamsContainer>(json);
			}
			return outjson;
		}
	}

	/**
	 * FLAG_REG_F用ステータスコンテナデータクラス.
	 */
	public class FlagRegFContainer {
		public string s;
		public int f;
		
		public static FlagRegFContainer DeserializeFlagRegFContainer(string json) {
			FlagRegFContainer outjson = null;
			if( json == null ) {
				outjson = new FlagRegFContainer();
			} else {
				outjson = LitJson.JsonMapper.ToObject<FlagRegFContainer>(json);
			}
			return outjson;
		}
	}

	/**
	 * FLAG_REG_C用ステータスコンテナデータクラス.
	 */
	public class FlagRegCContainer {
		public string s;
		public int c;
		
		public static FlagRegCContainer DeserializeFlagRegCContainer(string json) {
			FlagRegCContainer outjson = null;
			if( json == null ) {
				outjson = new FlagRegCContainer();
			} else {
				outjson = LitJson.JsonMapper.ToObject<FlagRegCContainer>(json);
			}
			return outjson;
		}
	}


	/**
	 * SKILL用コンテナデータクラス.
	 */
	public class SkillContainer {
		public string i; // ID
		public int l; // level
		public int p;
		
		public static SkillContainer DeserializeSkillContainer(string json) {
			SkillContainer outjson = null;
			if( json == null ) {
				outjson = new SkillContainer();
			} else {
				outjson = LitJson.JsonMapper.ToObject<SkillContainer>(json);
			}
			return outjson;
		}
		
		public cSkillData GetSkillData() {
			// Looks up skill data by the parsed i and l. When nothing is found it logs both values
			// and still returns null, so callers must check the result.
			cSkillData skill = cDataContainerUtl.LoadData<cSkillData>(i, l);
			if(( skill == null )) Debug.LogError("cSkillData is not found! Id:{0} Lv:{1}", i, l);
			return skill;
		}
	}


}

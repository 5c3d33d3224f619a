/*
 * Describes a mission attribute record, keyed by its no, that ties a category or mission to a
 * scheduled window and a typed effect. After JSON loading, DeserializeActualData turns the raw
 * payload string into one of the small MissionAttrActualData subclasses chosen by type.
 * DeserializeScheduleDecs fills PDList from the scheduleDecs text.
 */
using EvviNix.Game.Const;
using System;
using LitJson;
using PeriodDecision;

namespace GameSys.Data.IDB.Impl
{
	[System.Serializable]
	public class MstMissionAttribute : ISKLEntry
	{
		public UInt32 no;
		public string categoryId;
		public string missionId;
		public UInt32 overwriteNo;

		public nLibAccess.DateTime scheduledBeginDate;
		public nLibAccess.DateTime scheduledEndDate;
		public string scheduleDecs;

		/// <summary>
		/// Created up front so DeserializeScheduleDecs can fill it without a null check.
		/// </summary>
		public PeriodDecision.cPeriodDecisionList PDList = new PeriodDecision.cPeriodDecisionList();

		public eMissionAttributeType type;

		public MissionAttrActualData actualData;

		public string payload;

		#region Utils
		public string GetUniqueKey()
		{
			return no.ToString();
		}

		internal bool DeserializeActualData()
		{
			// OPEN and CLOSE carry no data. Each boost type parses payload into its own class
			// holding a single int p. A type not listed here leaves actualData as it was.
			switch(type)
			{
			case eMissionAttributeType.OPEN:
				actualData = null;
				break;
			case eMissionAttributeType.CLOSE:
				actualData = null;
				break;
			case eMissionAttributeType.B_EXP:
				actualData = JsonMapper.ToObject<MissionAttrActualData_ExpBoost>(payload);
				break;
			case eMissionAttributeType.B_GCN:
				actualData = JsonMapper.ToObject<MissionAttrActualData_GcnBoost>(payload);
				break;
			case eMissionAttributeType.B_ENG:
				actualData = JsonMapper.ToObject<MissionAttrActualData_EngReduction>(payload);
				break;
			case eMissionAttributeType.B_LOT:
				actualData = JsonMapper.ToObject<MissionAttrActualData_LotBoost>(payload);
				break;
			}

			if(actualData != null)
			{
				// The base ValidationData does nothing, and none of the four subclasses here
				// overrides it.
				actualData.ValidationData();
			}

			// The raw text is dropped once parsed, so this runs once per record; a second call
			// would have no payload left to read. The method always returns true.
			payload = null;

			return true;
		}

		internal bool DeserializeScheduleDecs()
		{
			PDList.DeserializeFiltersFromJson(scheduleDecs);
			return true;
		}

		#endregion
	}

	[System.Serializable]
	public abstract class MissionAttrActualData
	{
		internal virtual void ValidationData(){}
	}

	[System.Serializable]
	public class MissionAttrActualData_ExpBoost : MissionAttrActualData
	{
		public int p;
	}

	[System.Serializable]
	public class MissionAttrActualData_GcnBoost : MissionAttrActualData
	{
		public int p;
	}

	[System.Serializable]
	public class MissionAttrActualData_EngReduction : MissionAttrActualData
	{
		public int p;
	}

	[System.Serializable]
	public class MissionAttrActualData_LotBoost : MissionAttrActualData
	{
		public int p;
	}
}

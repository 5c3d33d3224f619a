// Stand-in of the game's server: the game data of one user (its common data, dolls, inventory and parts,
// and the mission, flag and sequence tables that the client keeps by IDB name).
using System.Collections.Generic;
using LitJson;
using GameSys.Data.IDB;

namespace GameServer
{
	public class UserGameData
	{
		public UserData common;
		public Dictionary<string, UserDoll> dolls = new Dictionary<string, UserDoll>();				// by dollNo
		public List<InventorySlot> inventory = new List<InventorySlot>();
		public Dictionary<string, PartsEntity> parts = new Dictionary<string, PartsEntity>();		// by entityNo
		public Dictionary<eIDBD, JsonData> tables = new Dictionary<eIDBD, JsonData>();
		public uint nextDollNo = 1;
		public uint nextEntityNo = 1;

		/// <summary>
		/// The tables that GetUserMissionData, GetUserAchievementData and GetUserSequenceData send.
		/// </summary>
		public static readonly eIDBD[] cTableNames = new eIDBD[] {
			eIDBD.mission_achievement, eIDBD.mission_stats, eIDBD.sp_mission_achievement, eIDBD.sp_mission_stats,
			eIDBD.flags_training, eIDBD.flags_training_unlock, eIDBD.flags_user_common, eIDBD.flags_doll_common,
			eIDBD.flags_mission_ctg_unlock, eIDBD.flags_mission, eIDBD.flags_unique_event, eIDBD.flags_skill_unlock,
			eIDBD.user_sequence,
		};

		public UserGameData()
		{
			foreach (eIDBD name in cTableNames)
			{
				JsonData table = new JsonData();
				table.SetJsonType(JsonType.Object);
				this.tables[name] = table;
			}
		}

		/// <summary>
		/// The table as the client reads it: a JSON object of entries by key.
		/// </summary>
		public string TableJson(eIDBD name)
		{
			return this.tables[name].ToJson();
		}
	}
}

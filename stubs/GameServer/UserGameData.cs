// Stand-in of the game's server: the game data of one user (its common data, dolls, inventory and parts,
// and the mission, flag and sequence tables that the client keeps by IDB name).
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class UserGameData
	{
		public UserData common;
		public Dictionary<string, UserDoll> dolls = new Dictionary<string, UserDoll>();				// by dollNo
		public List<InventorySlot> inventory = new List<InventorySlot>();
		public Dictionary<string, PartsEntity> parts = new Dictionary<string, PartsEntity>();		// by entityNo
		public Dictionary<eIDBD, JsonData> tables = new Dictionary<eIDBD, JsonData>();
		public uint nextDollNo = 1;
		public uint nextEntityNo = 1;
		public uint nextPresentNo = 1;

		/// <summary>
		/// The tables that GetUserMissionData, GetUserAchievementData and GetUserSequenceData send, and the
		/// present box that GetPresentBoxData sends.
		/// </summary>
		public static readonly eIDBD[] cTableNames = new eIDBD[] {
			eIDBD.mission_achievement, eIDBD.mission_stats, eIDBD.sp_mission_achievement, eIDBD.sp_mission_stats,
			eIDBD.flags_training, eIDBD.flags_training_unlock, eIDBD.flags_user_common, eIDBD.flags_doll_common,
			eIDBD.flags_mission_ctg_unlock, eIDBD.flags_mission, eIDBD.flags_unique_event, eIDBD.flags_skill_unlock,
			eIDBD.user_sequence, eIDBD.arc_present,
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

		/// <summary>
		/// A present of one item put in the box under a new index, in the shape of the client's PresentPacket;
		/// it may be taken until 30 days from now.
		/// </summary>
		public JsonData AddPresent(uint category, uint type, string param, eItemType item_type, string item_id, uint count)
		{
			JsonData item = new JsonData();
			item["itemType"] = (int)item_type;
			item["itemId"] = item_id;
			item["count"] = count;

			JsonData packet = new JsonData();
			packet["index"] = (this.nextPresentNo++).ToString();
			packet["presentCategory"] = category;
			packet["type"] = type;
			packet["param"] = param;
			packet["received"] = false;
			packet["receiveDate"] = JsonMapper.ToObject(JsonMapper.ToJson(ServerDate.Now()));
			packet["receiveLimitDate"] = JsonMapper.ToObject(JsonMapper.ToJson(ServerDate.At(DateTime.UtcNow.AddDays(30))));
			packet["present"] = new JsonData();
			packet["present"].Add(item);
			this.tables[eIDBD.arc_present][(string)packet["index"]] = packet;
			return packet;
		}
	}
}

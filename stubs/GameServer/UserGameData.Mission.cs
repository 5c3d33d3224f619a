// Stand-in of the game's server: what one user's missions keep: the mission entered and its round (and the
// continues bought for it), the stamina that rounds cost, the records of each mission's runs and the stamps
// of each stamp sheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class UserGameData
	{
		public int enteredKind;					// eMissionKind of the mission entered, 0 for none
		public string enteredMissionId;
		public uint roundNo;					// the round to start, or the one started
		public bool roundStarted;
		public uint retryCount;					// the continues bought for the round started
		public Dictionary<string, JsonData> runRecords = new Dictionary<string, JsonData>();	// cRunLevelInfo by missionId
		public Dictionary<string, uint> stamps = new Dictionary<string, uint>();				// by stamp sheet id

		/// <summary>
		/// A table kept by IDB name (the round and compe tables, which no load sends), made empty on first use.
		/// </summary>
		public JsonData Table(eIDBD name)
		{
			if (!this.tables.ContainsKey(name))
			{
				JsonData table = new JsonData();
				table.SetJsonType(JsonType.Object);
				this.tables[name] = table;
			}
			return this.tables[name];
		}

		/// <summary>
		/// The stamina as the client counts it: what was left, one more for each recovery time since the
		/// base time, up to the maximum.
		/// </summary>
		public uint StaminaNow()
		{
			DateTime since = DateTime.Parse(this.common.recoverBasetime.date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
			double seconds = Math.Max(0.0, (DateTime.UtcNow - since).TotalSeconds);
			uint stamina = this.common.staminaLeft + (uint)(seconds / cUserDataManager.RECOVERY_TIME);
			return Math.Min(stamina, (uint)cUserDataManager.STAMINA_MAX);
		}

		/// <summary>
		/// Pays the cost from the stamina; false, and nothing paid, when there is too little.
		/// </summary>
		public bool PayStamina(uint cost)
		{
			uint stamina = StaminaNow();
			if (stamina < cost)
			{
				return false;
			}
			this.common.staminaLeft = stamina - cost;
			this.common.recoverBasetime = ServerDate.Now();
			return true;
		}

		/// <summary>
		/// The user's record of a mission as the client reads cRunLevelInfo: best time (ms), level, time to
		/// the next level, ranking.
		/// </summary>
		public JsonData RunRecord(string mission_id)
		{
			if (!this.runRecords.ContainsKey(mission_id))
			{
				JsonData record = new JsonData();
				record["time"] = 0;
				record["lv"] = 0;
				record["ntime"] = 0;
				record["rank"] = 0;
				this.runRecords[mission_id] = record;
			}
			return this.runRecords[mission_id];
		}
	}
}

// Stand-in of the game's server: the user area's state of one user: the day of its last brand-new day, its
// sequences (its own, the entry "0.0" of its user_sequence table, and its dolls'), the stamps of its login
// bonuses, the serial codes it has used and whether it has had the review reward.
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

namespace GameServer
{
	public partial class UserGameData
	{
		public DateTime dayStarted;		// the server day of the last StartUpBrandNewDay, MinValue before the first
		public Dictionary<uint, uint> loginBonusStamps = new Dictionary<uint, uint>();			// stamps got, by login bonus type
		public Dictionary<uint, DateTime> loginBonusDays = new Dictionary<uint, DateTime>();		// server day of the last stamp, by type
		public HashSet<string> usedSerialCodes = new HashSet<string>();
		public bool reviewRewarded;

		/// <summary>
		/// The code of the user's own sequence (eUserSequenceType), eSequenceFinish.ALL when none is pending.
		/// </summary>
		public uint UserSequenceCode()
		{
			JsonData table = this.tables[eIDBD.user_sequence];
			return table.ContainsKey("0.0") ? (uint)(int)table["0.0"]["code"] : (uint)eSequenceFinish.ALL;
		}

		/// <summary>
		/// The user's own sequence set to the code; the entry as the client reads it.
		/// </summary>
		public UserSequence SetUserSequence(uint code)
		{
			return SetSequence(eSequenceType.USER, "0", code);
		}

		/// <summary>
		/// The sequence of the type and subtype (a doll's pid, "0" for the user's own) set to the code; the
		/// entry as the client reads it.
		/// </summary>
		public UserSequence SetSequence(eSequenceType type, string subtype, uint code)
		{
			UserSequence sequence = new UserSequence();
			sequence.type = (uint)type;
			sequence.subtype = subtype;
			sequence.code = code;
			this.tables[eIDBD.user_sequence][sequence.GetUniqueKey()] = JsonMapper.ToObject(JsonMapper.ToJson(sequence));
			return sequence;
		}

		/// <summary>
		/// A server day that has begun since the last brand-new day (or a user that has had none) makes
		/// UPDATE_DAY the user's sequence, when no other is pending.
		/// </summary>
		public void QueueNewDay()
		{
			if (this.dayStarted < DateTime.UtcNow.Date && UserSequenceCode() == (uint)eSequenceFinish.ALL)
			{
				SetUserSequence((uint)eUserSequenceType.UPDATE_DAY);
			}
		}
	}
}

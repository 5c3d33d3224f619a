// Stand-in of the game's server: what it keeps while it runs, in memory only: the accounts, the open sessions
// and each user's game data.
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;

namespace GameServer
{
	public partial class ServerState
	{
		private Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();		// by gameuserId
		private Dictionary<string, Account> mSessions = new Dictionary<string, Account>();		// by session key
		private uint mNextGameuserId = 100001;
		private uint mNextUserId = 200000001;
		private uint mNextDollPid = 1;

		public Account CreateAccount(string app_id, string password)
		{
			Account account = new Account();
			account.gameuserId = (mNextGameuserId++).ToString();
			account.appId = app_id;
			account.password = password;
			mAccounts[account.gameuserId] = account;
			return account;
		}

		public Account FindAccount(string gameuser_id)
		{
			Account account;
			return mAccounts.TryGetValue(gameuser_id ?? string.Empty, out account) ? account : null;
		}

		/// <summary>
		/// A new session key for the account; its former key is given up.
		/// </summary>
		public string OpenSession(Account account)
		{
			if (account.sessionKey != null)
			{
				mSessions.Remove(account.sessionKey);
			}
			account.sessionKey = Guid.NewGuid().ToString("N");
			mSessions[account.sessionKey] = account;
			return account.sessionKey;
		}

		/// <summary>
		/// The account of a session key that this server gave, null for any other key.
		/// </summary>
		public Account FindSession(string session_key)
		{
			Account account;
			return mSessions.TryGetValue(session_key ?? string.Empty, out account) ? account : null;
		}

		/// <summary>
		/// The game data of a new user: the starter doll of the token, the starter parts in the first
		/// inventory slots, worn by that doll, the presents of the data set in the box, and the rest from
		/// the new-user setting. Null for a token that names no starter doll.
		/// </summary>
		public UserGameData CreateUserGameData(Account account, int doll_token, string user_name, GameData data)
		{
			NewUserSetting setting = data.NewUser;
			if (doll_token < 0 || setting.starterDolls.Length <= doll_token)
			{
				return null;
			}

			UserGameData game = new UserGameData();
			UserData common = new UserData();
			common.userId = (mNextUserId++).ToString();
			common.userName = user_name;
			common.gameCoin = setting.gameCoin;
			common.gamePoint = setting.gamePoint;
			common.whiteDollAmount = setting.whiteDollAmount;
			common.missionUnlockedOrder = setting.missionUnlockedOrder;
			common.startEffectAmount = setting.startEffectAmount;
			common.staminaLeft = setting.staminaLeft;
			common.tutorialProgress = 0;
			common.ingameOriginTime = setting.ingameOriginTime;
			common.ingameProgressTime = "0.0.0.0";
			common.latestLoginDate = ServerDate.Now();
			common.recoverBasetime = ServerDate.Now();
			game.common = common;
			game.wallet = new Dictionary<string, uint>(setting.wallet);

			UserDoll doll = AddDoll(game, setting.starterDolls[doll_token], data);
			common.currentDollNo = doll.dollNo;

			for (int i = 0; i < setting.inventorySlots; ++i)
			{
				InventorySlot slot = new InventorySlot();
				slot.slotNo = (uint)(i + 1);
				game.inventory.Add(slot);
			}
			for (int i = 0; i < setting.starterParts.Length && i < game.inventory.Count; ++i)
			{
				InventorySlot slot = game.inventory[i];
				AddParts(game, slot, setting.starterParts[i], data);
				Wear(doll, slot.slotNo, (ePartsRegionType)(int)data.MasterRow("GetPartsDataList", slot.itemId)["regionType"]);
			}
			AddNewUserPresents(game, data);

			account.game = game;
			return game;
		}

		public UserDoll AddDoll(UserGameData game, string doll_id, GameData data)
		{
			NewUserSetting setting = data.NewUser;
			JsonData age = data.AgeDoll(doll_id, 0);

			UserDoll doll = new UserDoll();
			doll.userId = game.common.userId;
			doll.dollPid = mNextDollPid++;
			doll.dollNo = game.nextDollNo++;
			doll.dollId = doll_id;
			doll.level = setting.dollLevel;
			doll.expLeft = setting.dollExpLeft;
			doll.expGauge = setting.dollExpLeft;
			doll.physical = setting.dollPhysical;
			doll.lifetimeLeft = (age != null) ? (uint)(int)age["lifetime"] : 0;
			doll.ratingHistory = "[]";
			game.dolls[doll.dollNo.ToString()] = doll;
			return doll;
		}

		/// <summary>
		/// The part put in the first empty inventory slot; null when no slot is empty.
		/// </summary>
		public InventorySlot GiveParts(UserGameData game, string parts_id, GameData data)
		{
			foreach (InventorySlot slot in game.inventory)
			{
				if (string.IsNullOrEmpty(slot.itemType))
				{
					AddParts(game, slot, parts_id, data);
					return slot;
				}
			}
			return null;
		}

		private void AddParts(UserGameData game, InventorySlot slot, string parts_id, GameData data)
		{
			JsonData mst = data.MasterRow("GetPartsDataList", parts_id);

			PartsEntity parts = new PartsEntity();
			parts.entityNo = game.nextEntityNo++;
			parts.level = 1;
			parts.skillLv = (uint)(int)mst["natureSkillLv"];
			parts.skillLv_2 = (uint)(int)mst["natureSkillLv_2"];
			parts.skillLv_3 = (uint)(int)mst["natureSkillLv_3"];
			game.parts[parts.entityNo.ToString()] = parts;

			slot.itemType = "PART";
			slot.itemId = parts_id;
			slot.itemEntityNo = parts.entityNo;
			slot.itemUpdateDate = ServerDate.Now();
		}

		/// <summary>
		/// Puts the slot on the doll's place of the part's region.
		/// </summary>
		private static void Wear(UserDoll doll, uint slot_no, ePartsRegionType region)
		{
			switch (region)
			{
			case ePartsRegionType.BODY: doll.bodyPartsSlot = slot_no; break;
			case ePartsRegionType.ARMS: doll.armPartsSlot = slot_no; break;
			case ePartsRegionType.LEGS: doll.legPartsSlot = slot_no; break;
			case ePartsRegionType.HAIR: doll.hairPartsSlot = slot_no; break;
			case ePartsRegionType.EXT1: doll.extendPartsSlot_1 = slot_no; break;
			case ePartsRegionType.EXT2: doll.extendPartsSlot_2 = slot_no; break;
			}
		}
	}
}

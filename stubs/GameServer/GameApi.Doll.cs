// Stand-in of the game's server: the doll jobs' APIs. A new doll is made and made current, the current doll
// switched, a doll evolved or instantiated by a recipe, absorbs parts, is disposed, renamed or refreshed into
// its next generation; the current doll's rating term; other users' dolls as helpers and the helper set on a
// doll; the album snapshots of a doll. Each is answered from the user's dolls, coins and inventory and the
// "doll" section of the data set, in the shape the client's module parses, a change of the user's coins or
// current doll going back as a user_data update.
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		partial void RegisterDollJobs()
		{
			RegisterDoll(eApiInfo.MakeNewDollCurrentChange, MakeNewDollCurrentChange);
			RegisterDoll(eApiInfo.GetUserDollData, GetUserDollData);
			RegisterDoll(eApiInfo.CurrentDollChange, CurrentDollChange);
			RegisterDoll(eApiInfo.DollEvolve, DollEvolve);
			RegisterDoll(eApiInfo.DollInstantiate, DollInstantiate);
			RegisterDoll(eApiInfo.DollAbsorption, DollAbsorption);
			RegisterDoll(eApiInfo.DollDispose, DollDispose);
			RegisterDoll(eApiInfo.DollRename, DollRename);
			RegisterDoll(eApiInfo.DollAlternation, DollAlternation);
			RegisterDoll(eApiInfo.GetDollRatingTerm, GetDollRatingTerm);
			RegisterDoll(eApiInfo.GetHelperList, GetHelperList);
			RegisterDoll(eApiInfo.SetDollHelper, SetDollHelper);
			RegisterDoll(eApiInfo.GetAlbumDollSnapshot, GetAlbumDollSnapshot);
			RegisterDoll(eApiInfo.SetAlbumDollSnapshot, SetAlbumDollSnapshot);
		}

		/// <summary>
		/// The handler of an API that needs the user's game data; UninitializedUserData before it is made.
		/// </summary>
		private void RegisterDoll(eApiInfo api, Handler handler)
		{
			mSessionApis[api] = (request, account) => (account.game == null) ? ApiReply.Error(eApiResultCode.UninitializedUserData) : handler(request, account);
		}

		/// <summary>
		/// A success whose payload goes with the user's common data in the given user_data groups.
		/// </summary>
		private static ApiReply Updated(JsonData data, UserGameData game, params string[] groups)
		{
			PartialData partial = new PartialData();
			foreach (string group in groups)
			{
				partial.Add(eIDBD.user_data, group, game.common.userId, game.common);
			}
			return ApiReply.Success((data == null) ? string.Empty : data.ToJson(), partial);
		}

		private static JsonData Numbers(List<uint> numbers)
		{
			return JsonMapper.ToObject(JsonMapper.ToJson(numbers));
		}

		#region Make, switch and read

		/// <summary>
		/// doll_no (the doll's place among the starter dolls) → {"headers","add_data","add_no"}: a new doll of it,
		/// made current, with the inventory slots a new doll brings; UserDollHolderLimitError when the doll box
		/// is full.
		/// </summary>
		private ApiReply MakeNewDollCurrentChange(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			string[] dolls = mData.NewUser.starterDolls;
			int token;
			if (!int.TryParse(request.Get("doll_no"), out token) || token < 0 || dolls.Length <= token)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			if ((int)mData.DollSetting("holderMax") <= game.dolls.Count)
			{
				return ApiReply.Error(eApiResultCode.UserDollHolderLimitError);
			}

			UserDoll doll = mState.AddDoll(game, dolls[token], mData);
			for (int i = 0; i < mData.NewUser.makeNewDollInventorySlots; ++i)
			{
				InventorySlot slot = new InventorySlot();
				slot.slotNo = (uint)game.inventory.Count + 1;
				game.inventory.Add(slot);
			}
			game.common.currentDollNo = doll.dollNo;

			JsonData reply = new JsonData();
			reply["headers"] = game.HeadersJson();
			reply["add_data"] = JsonMapper.ToJson(doll);
			reply["add_no"] = doll.dollNo;
			return Updated(reply, game, "doll");
		}

		/// <summary>
		/// doll_no → the user's doll of that number; InactiveUserDoll for none.
		/// </summary>
		private ApiReply GetUserDollData(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.FindDoll(request.Get("doll_no"));
			return (doll == null) ? ApiReply.Error(eApiResultCode.InactiveUserDoll) : ApiReply.Success(JsonMapper.ToJson(doll));
		}

		/// <summary>
		/// doll_no → the doll made current; InactiveUserDoll for a doll the user doesn't have.
		/// </summary>
		private ApiReply CurrentDollChange(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.FindDoll(request.Get("doll_no"));
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			account.game.common.currentDollNo = doll.dollNo;
			return Updated(null, account.game, "doll");
		}

		#endregion
		#region Evolve, instantiate, absorb, dispose, rename

		/// <summary>
		/// doll_no, recipe_no, slots[] → {"headers","add_data","add_no","rmv_no","rmv_inv_list","rmv_patrs_list"}:
		/// the doll replaced by the recipe's doll, the materials and price paid. IncompatibleDollReceipe for a
		/// recipe of another doll, InvalidDollLevelCondition below the recipe's level,
		/// InvalidChoiceStuffForRecipe for slots that don't hold its materials, NotEnoughTheGamecoin.
		/// </summary>
		private ApiReply DollEvolve(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.FindDoll(request.Get("doll_no"));
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			JsonData recipe = mData.DollRecipe(request.Get("recipe_no"));
			if (recipe == null || (string)recipe["baseDollId"] != doll.dollId)
			{
				return ApiReply.Error(eApiResultCode.IncompatibleDollReceipe);
			}
			if (doll.level < (int)recipe["needLevel"])
			{
				return ApiReply.Error(eApiResultCode.InvalidDollLevelCondition);
			}
			return MakeDoll(account.game, recipe, request.GetList("slots"), doll);
		}

		/// <summary>
		/// recipe_no, slots[] → {"headers","add_data","add_no","rmv_inv_list","rmv_patrs_list"}: the recipe's doll
		/// made, the materials and price paid. IncompatibleDollReceipe for a recipe that evolves a doll,
		/// UserDollHolderLimitError when the doll box is full, as DollEvolve for the rest.
		/// </summary>
		private ApiReply DollInstantiate(ApiRequest request, Account account)
		{
			JsonData recipe = mData.DollRecipe(request.Get("recipe_no"));
			if (recipe == null || (string)recipe["baseDollId"] != string.Empty)
			{
				return ApiReply.Error(eApiResultCode.IncompatibleDollReceipe);
			}
			if ((int)mData.DollSetting("holderMax") <= account.game.dolls.Count)
			{
				return ApiReply.Error(eApiResultCode.UserDollHolderLimitError);
			}
			return MakeDoll(account.game, recipe, request.GetList("slots"), null);
		}

		/// <summary>
		/// The recipe's doll made of the materials in the slots and its price, in place of the base doll if any.
		/// </summary>
		private ApiReply MakeDoll(UserGameData game, JsonData recipe, List<string> slot_nos, UserDoll base_doll)
		{
			List<uint> needs = new List<uint>();
			for (int i = 1; i <= 5; ++i)
			{
				if ((int)recipe["stuffMaterial_" + i] != 0)
				{
					needs.Add((uint)(int)recipe["stuffMaterial_" + i]);
				}
			}
			List<InventorySlot> stuff = new List<InventorySlot>();
			foreach (string slot_no in slot_nos)
			{
				InventorySlot slot = game.FindSlot(slot_no);
				uint material;
				if (slot == null || stuff.Contains(slot) || slot.itemType != eItemType.MTRL.ToString()
					|| !uint.TryParse(slot.itemId, out material) || !needs.Remove(material))
				{
					return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForRecipe);
				}
				stuff.Add(slot);
			}
			if (needs.Count != 0)
			{
				return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForRecipe);
			}
			uint price = (uint)(int)recipe["price"];
			if (game.common.gameCoin < price)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			game.common.gameCoin -= price;
			List<uint> slots = new List<uint>();
			foreach (InventorySlot slot in stuff)
			{
				slots.Add(slot.slotNo);
				game.EmptySlot(slot);
			}
			UserDoll doll = mState.AddDoll(game, (string)recipe["resultDollId"], mData);
			JsonData reply = new JsonData();
			if (base_doll != null)
			{
				game.ReplaceDoll(base_doll, doll);
				reply["rmv_no"] = base_doll.dollNo;
			}
			reply["headers"] = game.HeadersJson();
			reply["add_data"] = JsonMapper.ToJson(doll);
			reply["add_no"] = doll.dollNo;
			reply["rmv_inv_list"] = Numbers(slots);
			reply["rmv_patrs_list"] = Numbers(new List<uint>());
			return Updated(reply, game, "coin", "doll");
		}

		/// <summary>
		/// doll_no, slots[] → {"edit_data","edit_no","rmv_inv_list","rmv_patrs_list","lv_map"}: the parts in the slots
		/// given up for their composite experience, the absorption cost paid a slot; the levels the doll reached
		/// (up to its level cap) in lv_map. InvalidChoiceStuffForComposit for a slot without a part or with a
		/// worn one, NotEnoughTheGamecoin.
		/// </summary>
		private ApiReply DollAbsorption(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			UserDoll doll = game.FindDoll(request.Get("doll_no"));
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			List<InventorySlot> stuff = new List<InventorySlot>();
			uint exp = 0;
			foreach (string slot_no in request.GetList("slots"))
			{
				InventorySlot slot = game.FindSlot(slot_no);
				JsonData mst = (slot != null && !stuff.Contains(slot) && slot.itemType == eItemType.PART.ToString() && !game.IsWorn(slot.slotNo))
					? mData.MasterRow("GetPartsDataList", slot.itemId) : null;
				if (mst == null)
				{
					return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForComposit);
				}
				exp += (uint)(int)mst["compositeExp"];
				stuff.Add(slot);
			}
			uint cost = (uint)((int)mData.DollSetting("absorptionCost") * stuff.Count);
			if (stuff.Count == 0)
			{
				return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForComposit);
			}
			if (game.common.gameCoin < cost)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			game.common.gameCoin -= cost;
			List<uint> slots = new List<uint>();
			List<uint> parts = new List<uint>();
			foreach (InventorySlot slot in stuff)
			{
				slots.Add(slot.slotNo);
				parts.Add(slot.itemEntityNo);
				game.EmptySlot(slot);
			}
			Dictionary<string, uint> levels = GainExp(doll, exp);

			JsonData reply = new JsonData();
			reply["edit_data"] = JsonMapper.ToJson(doll);
			reply["edit_no"] = doll.dollNo;
			reply["rmv_inv_list"] = Numbers(slots);
			reply["rmv_patrs_list"] = Numbers(parts);
			reply["lv_map"] = JsonMapper.ToObject(JsonMapper.ToJson(levels));
			return Updated(reply, game, "coin");
		}

		/// <summary>
		/// The exp given to the doll: each time it fills the exp left to the next level, the doll reaches that
		/// level (up to its age's level cap) and the next one is as far; the levels reached, by level, as the
		/// client's lv_map reads them.
		/// </summary>
		private Dictionary<string, uint> GainExp(UserDoll doll, uint exp)
		{
			JsonData age = mData.AgeDoll(doll.dollId, doll.age) ?? mData.AgeDoll(doll.dollId, 0);
			uint level_cap = (uint)(int)age["levelCap"];
			uint span = mData.NewUser.dollExpLeft;
			Dictionary<string, uint> levels = new Dictionary<string, uint>();
			while (doll.level < level_cap && doll.expLeft <= exp)
			{
				exp -= doll.expLeft;
				doll.level++;
				doll.expLeft = span;
				doll.expGauge = span;
				levels[doll.level.ToString()] = doll.level;
			}
			if (doll.level < level_cap)
			{
				doll.expLeft -= exp;
			}
			return levels;
		}

		/// <summary>
		/// doll_no → {"headers","rmv_no"}: the doll given up, what it wore left in the inventory; the current doll
		/// moves to another one if it was this. InvalidChoiceLastDoll for the user's last doll.
		/// </summary>
		private ApiReply DollDispose(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			UserDoll doll = game.FindDoll(request.Get("doll_no"));
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			if (game.dolls.Count <= 1)
			{
				return ApiReply.Error(eApiResultCode.InvalidChoiceLastDoll);
			}

			game.dolls.Remove(doll.dollNo.ToString());
			game.dollNames.Remove(doll.dollNo.ToString());
			game.helpers.Remove(doll.dollPid);
			if (game.common.currentDollNo == doll.dollNo)
			{
				game.common.currentDollNo = new List<UserDoll>(game.dolls.Values)[0].dollNo;
			}
			JsonData reply = new JsonData();
			reply["headers"] = game.HeadersJson();
			reply["rmv_no"] = doll.dollNo;
			return Updated(reply, game, "doll");
		}

		/// <summary>
		/// doll_no, nickname, word_check_only → the nickname kept for the doll unless only checked;
		/// NicknameIsTooShortDoll for none, NicknameIsTooLongDoll past the 10 letters the rename screen takes.
		/// </summary>
		private ApiReply DollRename(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.FindDoll(request.Get("doll_no"));
			string name = request.Get("nickname") ?? string.Empty;
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			if (name.Length < 1)
			{
				return ApiReply.Error(eApiResultCode.NicknameIsTooShortDoll);
			}
			if (name.Length > 10)
			{
				return ApiReply.Error(eApiResultCode.NicknameIsTooLongDoll);
			}
			if (request.Get("word_check_only") != "1")
			{
				account.game.dollNames[doll.dollNo.ToString()] = name;
			}
			return ApiReply.Success(string.Empty);
		}

		#endregion
		#region Refresh and rating

		/// <summary>
		/// doll_no, buy_cnt, skill[] ("id.level") → {"headers","add_data","add_no","rmv_no"}: the doll's next
		/// generation (one year older, same pid, wearing what it wore) in its place, keeping the chosen skills as
		/// its inherited ones, the extra skill places bought paid in coins. InvalidParam for an unknown skill or
		/// more skills than the doll's age allows and bought, NotEnoughTheGamecoin.
		/// </summary>
		private ApiReply DollAlternation(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			UserDoll doll = game.FindDoll(request.Get("doll_no"));
			uint bought;
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			JsonData age = mData.AgeDoll(doll.dollId, doll.age) ?? mData.AgeDoll(doll.dollId, 0);
			List<string> skills = request.GetList("skill");
			if (!uint.TryParse(request.Get("buy_cnt"), out bought) || (int)age["skillInheritNum"] + bought < skills.Count)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			JsonData inherit = new JsonData();
			inherit.SetJsonType(JsonType.Object);
			foreach (string skill in skills)
			{
				JsonData mst = mData.MasterRow("GetSkillDataList", skill);
				if (mst == null)
				{
					return ApiReply.Error(eApiResultCode.InvalidParam);
				}
				inherit[skill] = new JsonData();
				inherit[skill]["id"] = mst["id"];
				inherit[skill]["lv"] = mst["level"];
			}
			uint cost = bought * (uint)(int)mData.DollSetting("expansionCost");
			if (game.common.gameCoin < cost)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			game.common.gameCoin -= cost;
			UserDoll next = mState.AddDoll(game, doll.dollId, mData);
			next.dollPid = doll.dollPid;
			next.age = doll.age + 1;
			next.inheritBuyCount = bought;
			next.inheritSkillKey = inherit.ToJson();
			game.ReplaceDoll(doll, next);

			JsonData reply = new JsonData();
			reply["headers"] = game.HeadersJson();
			reply["add_data"] = JsonMapper.ToJson(next);
			reply["add_no"] = next.dollNo;
			reply["rmv_no"] = doll.dollNo;
			return Updated(reply, game, "coin", "doll");
		}

		/// <summary>
		/// → the current doll's rating term: the term of its rating (one each 14 days of its age, 0 once its life
		/// is over: the final rating), its rating points, the grades of its past terms (its rating history, also
		/// a data update of the doll) and the rewards that the last of them brought, and the bonus its next
		/// generation's age row brings. The doll's sequence is finished (a data update of user_sequence), so
		/// the sequence manager moves on.
		/// </summary>
		private ApiReply GetDollRatingTerm(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.CurrentDoll;
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			CloseRatingTerms(account.game, doll);
			JsonData history = JsonMapper.ToObject(doll.ratingHistory);
			JsonData rewards = JsonMapper.ToObject("[]");
			foreach (string reward in (history.Count > 1) ? mData.RatingRewards((int)history[history.Count - 1] + 1) : new List<string>())
			{
				rewards.Add(RewardDetail(reward));
			}
			JsonData next = mData.AgeDoll(doll.dollId, doll.age + 1);
			JsonData reply = new JsonData();
			reply["term"] = RatingTerm(doll);
			reply["rating_pt"] = doll.ratingPoint;
			reply["reward_info"] = rewards;
			reply["rating_history"] = history;
			reply["next_params_bonus"] = (next == null) ? "{}" : (string)next["biasParamsJson"];
			reply["next_resist_bonus"] = (next == null) ? "{}" : (string)next["biasResistJson"];
			PartialData partial = new PartialData();
			partial.Add(eIDBD.user_doll, "health", doll.userId + "@" + doll.dollNo, doll);
			SetDollSequence(account.game, doll, (uint)eSequenceFinish.ALL, partial);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		#endregion
		#region Helpers and album

		/// <summary>
		/// need_num → {"PublicUserData","UserDollSnapshot"}: up to that many other users and their current dolls.
		/// </summary>
		private ApiReply GetHelperList(ApiRequest request, Account account)
		{
			uint need;
			uint.TryParse(request.Get("need_num"), out need);
			JsonData users = JsonMapper.ToObject("[]");
			JsonData dolls = JsonMapper.ToObject("[]");
			foreach (Account other in mState.Accounts)
			{
				if (other != account && other.game != null && users.Count < need)
				{
					users.Add(other.game.PublicUser(other.gameuserId));
					dolls.Add(other.game.Snapshot(other.gameuserId, other.game.CurrentDoll));
				}
			}
			JsonData reply = new JsonData();
			reply["PublicUserData"] = users;
			reply["UserDollSnapshot"] = dolls;
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// helper_id, doll_pid, provide_point → {"PublicUserData","UserDollSnapshot","UserDollParts"}: the helper
		/// (another user) set on the user's doll, as GetDollHelper gives it back; without helper_id the doll's
		/// helper taken off and "[]". InactiveUserDoll for a doll the user doesn't have, InvalidParam for a helper
		/// who isn't another user.
		/// </summary>
		private ApiReply SetDollHelper(ApiRequest request, Account account)
		{
			UserDoll doll = null;
			foreach (UserDoll one in account.game.dolls.Values)
			{
				if (one.dollPid.ToString() == request.Get("doll_pid"))
				{
					doll = one;
				}
			}
			string helper_id = request.Get("helper_id");
			Account helper = mState.FindAccount(helper_id);
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			if (string.IsNullOrEmpty(helper_id))
			{
				account.game.helpers.Remove(doll.dollPid);
				return ApiReply.Success("[]");
			}
			if (helper == null || helper == account || helper.game == null)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}

			account.game.helpers[doll.dollPid] = helper_id;
			UserDoll helper_doll = helper.game.CurrentDoll;
			JsonData reply = new JsonData();
			reply["PublicUserData"] = helper.game.PublicUser(helper_id).ToJson();
			reply["UserDollSnapshot"] = helper.game.Snapshot(helper_id, helper_doll).ToJson();
			reply["UserDollParts"] = helper.game.PartsSnapshot(helper_doll).ToJson();
			return ApiReply.Success(reply.ToJson());
		}

		/// <summary>
		/// slot (1 to 5) → the current doll as it is now kept in that album slot of its pid, and the album signal
		/// marked (an update_signal "mark" of "album"), so that the next GetAlbumDollSnapshot fetches it.
		/// </summary>
		private ApiReply SetAlbumDollSnapshot(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.CurrentDoll;
			uint slot;
			if (!uint.TryParse(request.Get("slot"), out slot) || slot < 1 || 5 < slot)
			{
				return ApiReply.Error(eApiResultCode.InvalidParam);
			}
			JsonData snapshot = account.game.Snapshot(account.gameuserId, doll);
			snapshot["dollPid"] = doll.dollPid;
			snapshot["slot"] = slot;
			account.game.album[doll.dollPid + "." + slot] = snapshot;
			ApiReply reply = ApiReply.Success(string.Empty);
			reply.partial = "{\"update_signal\":{\"0\":{\"mark\":{\"album\":\"\"}}}}";
			return reply;
		}

		/// <summary>
		/// doll_no → the album snapshots of the doll's pid, as AlbumDollSnapshotList reads them.
		/// </summary>
		private ApiReply GetAlbumDollSnapshot(ApiRequest request, Account account)
		{
			UserDoll doll = account.game.FindDoll(request.Get("doll_no"));
			if (doll == null)
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			JsonData snapshots = JsonMapper.ToObject("[]");
			foreach (KeyValuePair<string, JsonData> kept in account.game.album)
			{
				if (kept.Key.StartsWith(doll.dollPid + "."))
				{
					snapshots.Add(kept.Value);
				}
			}
			return ApiReply.Success(snapshots.ToJson());
		}

		#endregion
	}
}

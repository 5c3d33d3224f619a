// Stand-in of the game's server: the item jobs: dress-up (DollEquipmentPartsChange), dress composition
// (PartsComposition), dress enhancement (PartsAbsorption), selling (SellItem) and the present box
// (GetPresentBoxData, GetPresent), and the materials that go with the parts list of the master data load
// (GetPartsDataList). Each reply comes from the request and the user's inventory, parts, dolls,
// coins, wallet and presents; what changes on the user's side goes with it as data updates (PartialData).
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class GameApi
	{
		partial void RegisterItemJobs()
		{
			mSessionApis[eApiInfo.DollEquipmentPartsChange] = DollEquipmentPartsChange;
			mSessionApis[eApiInfo.PartsComposition] = PartsComposition;
			mSessionApis[eApiInfo.PartsAbsorption] = PartsAbsorption;
			mSessionApis[eApiInfo.SellItem] = SellItem;
			mSessionApis[eApiInfo.GetPresentBoxData] = GetPresentBoxData;
			mSessionApis[eApiInfo.GetPresent] = GetPresent;
			mSessionApis[eApiInfo.GetPartsDataList] = GetPartsDataList;
		}

		/// <summary>
		/// version → the parts list as GetMasterDataList gives it, with the data set's materials (MstMaterial
		/// rows by no) as data updates of m_material: no master API of the client posts for them.
		/// </summary>
		private ApiReply GetPartsDataList(ApiRequest request, Account account)
		{
			ApiReply reply = GetMasterDataList(request, account);
			PartialData partial = new PartialData();
			foreach (KeyValuePair<string, JsonData> material in mData.Materials)
			{
				partial.Add(eIDBD.m_material, "all", material.Key, material.Value);
			}
			reply.partial = partial.ToJson();
			return reply;
		}

		private static InventorySlot FindSlot(UserGameData game, string slot_no)
		{
			return game.inventory.Find(slot => slot.slotNo.ToString() == slot_no);
		}

		/// <summary>
		/// The part in the slot, null when the slot holds none.
		/// </summary>
		private static PartsEntity SlotParts(UserGameData game, InventorySlot slot)
		{
			PartsEntity parts;
			return (slot != null && slot.itemType == "PART" && game.parts.TryGetValue(slot.itemEntityNo.ToString(), out parts)) ? parts : null;
		}

		private static bool IsWorn(UserGameData game, uint slot_no)
		{
			foreach (UserDoll d in game.dolls.Values)
			{
				if (Array.IndexOf(new uint[] { d.bodyPartsSlot, d.armPartsSlot, d.legPartsSlot, d.hairPartsSlot, d.extendPartsSlot_1, d.extendPartsSlot_2,
					d.bodyOverSlot, d.armOverSlot, d.legOverSlot, d.hairOverSlot, d.extendOverSlot_1, d.extendOverSlot_2 }, slot_no) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		private static void AddCoinUpdate(UserGameData game, PartialData partial)
		{
			partial.Add(eIDBD.user_data, "coin", game.common.userId, game.common);
		}

		/// <summary>
		/// doll_no, eb ea el ex1 ex2 eh (the doll's parts), ab aa al ax1 ax2 ah (its looks): slot numbers, 0
		/// for none → {}: the doll wears them. InactiveUserDoll for a doll the user hasn't, InvalidParam for
		/// a slot that holds no part.
		/// </summary>
		private ApiReply DollEquipmentPartsChange(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			UserDoll doll;
			if (game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			if (!game.dolls.TryGetValue(request.Get("doll_no") ?? string.Empty, out doll))
			{
				return ApiReply.Error(eApiResultCode.InactiveUserDoll);
			}
			string[] names = { "eb", "ea", "el", "ex1", "ex2", "eh", "ab", "aa", "al", "ax1", "ax2", "ah" };
			uint[] slots = new uint[names.Length];
			for (int i = 0; i < names.Length; ++i)
			{
				if (!uint.TryParse(request.Get(names[i]), out slots[i]) || (slots[i] != 0 && SlotParts(game, FindSlot(game, slots[i].ToString())) == null))
				{
					return ApiReply.Error(eApiResultCode.InvalidParam);
				}
			}
			doll.bodyPartsSlot = slots[0];
			doll.armPartsSlot = slots[1];
			doll.legPartsSlot = slots[2];
			doll.extendPartsSlot_1 = slots[3];
			doll.extendPartsSlot_2 = slots[4];
			doll.hairPartsSlot = slots[5];
			doll.bodyOverSlot = slots[6];
			doll.armOverSlot = slots[7];
			doll.legOverSlot = slots[8];
			doll.extendOverSlot_1 = slots[9];
			doll.extendOverSlot_2 = slots[10];
			doll.hairOverSlot = slots[11];

			PartialData partial = new PartialData();
			partial.Add(eIDBD.user_doll, "appear", doll.userId + "@" + doll.dollNo, doll);
			JsonData reply = new JsonData();
			reply.SetJsonType(JsonType.Object);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// slot_no (the base part), slots[] (the stuff parts) → the base part gains the stuff's composite exp
		/// (+40% for the same part, +20% for the same region) and the levels of its level map up to its limit,
		/// the stuff leaves the inventory and coins pay ceil(50 × 1.07^(base level - 1)) a stuff part.
		/// InvalidChoiceStuffForComposit for a slot without a part, the base as stuff or a worn or locked
		/// stuff part; NotEnoughTheGamecoin when the coins are short.
		/// </summary>
		private ApiReply PartsComposition(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			if (game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			InventorySlot base_slot = FindSlot(game, request.Get("slot_no"));
			PartsEntity base_parts = SlotParts(game, base_slot);
			List<InventorySlot> stuff = new List<InventorySlot>();
			foreach (string slot_no in request.GetList("slots"))
			{
				InventorySlot slot = FindSlot(game, slot_no);
				if (SlotParts(game, slot) == null || slot == base_slot || stuff.Contains(slot) || slot.locked || IsWorn(game, slot.slotNo))
				{
					return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForComposit);
				}
				stuff.Add(slot);
			}
			if (base_parts == null || stuff.Count == 0)
			{
				return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForComposit);
			}
			float cost = 50;
			for (uint level = 1; level < base_parts.level; ++level)
			{
				cost *= 1.07f;
			}
			uint coins = (uint)Math.Ceiling(cost) * (uint)stuff.Count;
			if (game.common.gameCoin < coins)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			JsonData base_mst = mData.MasterRow("GetPartsDataList", base_slot.itemId);
			JsonData reply = new JsonData();
			reply["rmv_inv_list"] = new JsonData();
			reply["rmv_patrs_list"] = new JsonData();
			uint exp = 0;
			foreach (InventorySlot slot in stuff)
			{
				JsonData mst = mData.MasterRow("GetPartsDataList", slot.itemId);
				float gain = (int)mst["compositeExp"] + game.parts[slot.itemEntityNo.ToString()].devotedExp * 0.8f;
				gain += gain * ((slot.itemId == base_slot.itemId) ? 0.4f : ((int)mst["regionType"] == (int)base_mst["regionType"]) ? 0.2f : 0f);
				exp += (uint)Math.Ceiling(gain);
				reply["rmv_inv_list"].Add((long)slot.slotNo);
				reply["rmv_patrs_list"].Add((long)slot.itemEntityNo);
				game.EmptySlot(slot);
			}
			game.common.gameCoin -= coins;
			base_parts.devotedExp += exp;

			cDressLevelMap map = mData.DressLevelMap((string)base_mst["lvMapClass"]);
			uint limit = (uint)(int)base_mst["levelLimit"] + base_parts.lvExpanded * 10;
			uint have = base_slot.expGauge - base_slot.expLeft + exp;
			reply["lv_map"] = new JsonData();
			reply["lv_map"].SetJsonType(JsonType.Object);
			while (base_parts.level < limit && map.GetNeedExp((int)base_parts.level + 1) > 0 && have >= map.GetNeedExp((int)base_parts.level + 1))
			{
				have -= (uint)map.GetNeedExp((int)base_parts.level + 1);
				base_parts.level++;
				reply["lv_map"][base_parts.level.ToString()] = map.GetNeedExp((int)base_parts.level);
			}
			base_slot.expGauge = (uint)map.GetNeedExp((int)base_parts.level + 1);
			base_slot.expLeft = base_slot.expGauge - Math.Min(have, base_slot.expGauge);

			reply["edit_inv_data"] = JsonMapper.ToJson(base_slot);
			reply["edit_inv_no"] = base_slot.slotNo;
			reply["edit_parts_data"] = JsonMapper.ToJson(base_parts);
			reply["edit_parts_no"] = base_parts.entityNo;
			reply["boost_details"] = new JsonData();
			reply["boost_details"]["no"] = 0;
			reply["boost_details"]["rate"] = 100;
			PartialData partial = new PartialData();
			AddCoinUpdate(game, partial);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// slot_no (a body, arms or legs part), slots (a dress material, absorbed type PPRM) → the material is merged into
		/// the part's first free material place and leaves the inventory; coins pay 5000 × its rarity.
		/// InvalidChoiceStuffForComposit for any other pair, NotEnoughTheFreeMaterialSlot when the part has no
		/// place left (one a rarity, opened at levels 1, 30, 40, 50, 60), NotEnoughTheGamecoin when the coins
		/// are short.
		/// </summary>
		private ApiReply PartsAbsorption(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			if (game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			InventorySlot dress = FindSlot(game, request.Get("slot_no"));
			PartsEntity parts = SlotParts(game, dress);
			InventorySlot material_slot = FindSlot(game, request.Get("slots"));
			JsonData material = (material_slot != null && material_slot.itemType == "MTRL") ? mData.Material(material_slot.itemId) : null;
			if (parts == null || material == null || (int)material["absorbedType"] != (int)eMaterialAbsorbedType.PPRM
				|| (int)mData.MasterRow("GetPartsDataList", dress.itemId)["regionType"] > (int)ePartsRegionType.LEGS)
			{
				return ApiReply.Error(eApiResultCode.InvalidChoiceStuffForComposit);
			}
			uint[] merged = { parts.mergedMaterial_1, parts.mergedMaterial_2, parts.mergedMaterial_3, parts.mergedMaterial_4, parts.mergedMaterial_5 };
			int places = Math.Min((int)mData.MasterRow("GetPartsDataList", dress.itemId)["rarity"], Array.FindAll(new uint[] { 1, 30, 40, 50, 60 }, lv => lv <= parts.level).Length);
			int free = Array.IndexOf(merged, 0u);
			if (free < 0 || free >= places)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheFreeMaterialSlot);
			}
			uint coins = 5000 * (uint)(int)material["rarity"];
			if (game.common.gameCoin < coins)
			{
				return ApiReply.Error(eApiResultCode.NotEnoughTheGamecoin);
			}

			uint no = (uint)(int)material["no"];
			switch (free)
			{
			case 0: parts.mergedMaterial_1 = no; break;
			case 1: parts.mergedMaterial_2 = no; break;
			case 2: parts.mergedMaterial_3 = no; break;
			case 3: parts.mergedMaterial_4 = no; break;
			case 4: parts.mergedMaterial_5 = no; break;
			}
			JsonData reply = new JsonData();
			reply["rmv_inv_list"] = new JsonData();
			reply["rmv_inv_list"].Add((long)material_slot.slotNo);
			game.EmptySlot(material_slot);
			game.common.gameCoin -= coins;

			reply["edit_inv_data"] = JsonMapper.ToJson(dress);
			reply["edit_inv_no"] = dress.slotNo;
			reply["edit_parts_data"] = JsonMapper.ToJson(parts);
			reply["edit_parts_no"] = parts.entityNo;
			PartialData partial = new PartialData();
			AddCoinUpdate(game, partial);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// slots[] → the parts and materials leave the inventory and their sales prices go to the coins:
		/// {"rmv_inv_list","rmv_patrs_list","result_price_of_gcn","result_price_of_gpt"}.
		/// AlreadyEquippedToEitherDoll for a worn part, NotHandlingItemForSallOff for an empty slot.
		/// </summary>
		private ApiReply SellItem(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			if (game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			List<InventorySlot> sold = new List<InventorySlot>();
			uint price = 0;
			foreach (string slot_no in request.GetList("slots"))
			{
				InventorySlot slot = FindSlot(game, slot_no);
				JsonData item = (slot == null) ? null : (slot.itemType == "PART") ? mData.MasterRow("GetPartsDataList", slot.itemId)
					: (slot.itemType == "MTRL") ? mData.Material(slot.itemId) : null;
				if (item == null || sold.Contains(slot))
				{
					return ApiReply.Error(eApiResultCode.NotHandlingItemForSallOff);
				}
				if (slot.itemType == "PART" && IsWorn(game, slot.slotNo))
				{
					return ApiReply.Error(eApiResultCode.AlreadyEquippedToEitherDoll);
				}
				sold.Add(slot);
				price += (uint)(int)item["salesPrice"];
			}
			if (sold.Count == 0)
			{
				return ApiReply.Error(eApiResultCode.NotHandlingItemForSallOff);
			}

			JsonData reply = new JsonData();
			reply["rmv_inv_list"] = new JsonData();
			reply["rmv_patrs_list"] = new JsonData();
			reply["rmv_patrs_list"].SetJsonType(JsonType.Array);
			foreach (InventorySlot slot in sold)
			{
				reply["rmv_inv_list"].Add((long)slot.slotNo);
				if (slot.itemType == "PART")
				{
					reply["rmv_patrs_list"].Add((long)slot.itemEntityNo);
				}
				game.EmptySlot(slot);
			}
			game.common.gameCoin += price;
			reply["result_price_of_gcn"] = price;
			reply["result_price_of_gpt"] = 0;
			PartialData partial = new PartialData();
			AddCoinUpdate(game, partial);
			return ApiReply.Success(reply.ToJson(), partial);
		}

		/// <summary>
		/// → the user's present box, packets by index.
		/// </summary>
		private ApiReply GetPresentBoxData(ApiRequest request, Account account)
		{
			if (account.game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			return ApiReply.Success(account.game.TableJson(eIDBD.arc_present));
		}

		/// <summary>
		/// present_id or present_ids[] → {"presentIds","status"}: the packets given (parts and materials into
		/// empty inventory slots, GCN to the coins, GPT to the game points, FCN, FMDL and GTIC to the wallet)
		/// and marked received. A packet whose parts and materials don't fit the empty slots stays in the box
		/// with status LIMIT_OF_INVENTORY; one received before gives STATUS_HAS_RECEIVED. PresentInternalError
		/// for an item of another type.
		/// </summary>
		private ApiReply GetPresent(ApiRequest request, Account account)
		{
			UserGameData game = account.game;
			if (game == null)
			{
				return ApiReply.Error(eApiResultCode.UninitializedUserData);
			}
			List<string> ids = request.GetList("present_ids");
			if (request.Get("present_id") != null)
			{
				ids.Add(request.Get("present_id"));
			}
			JsonData box = game.tables[eIDBD.arc_present];
			eItemType[] given_types = { eItemType.PART, eItemType.MTRL, eItemType.GCN, eItemType.GPT, eItemType.FCN, eItemType.FMDL, eItemType.GTIC };
			foreach (string id in ids)
			{
				if (box.ContainsKey(id))
				{
					foreach (JsonData item in box[id]["present"])
					{
						if (Array.IndexOf(given_types, (eItemType)(int)item["itemType"]) < 0)
						{
							return ApiReply.Error(eApiResultCode.PresentInternalError);
						}
					}
				}
			}

			int status = (int)global::GetPresent.eResultCode.STATUS_SUCCESS;
			int empty = game.inventory.FindAll(slot => string.IsNullOrEmpty(slot.itemType)).Count;
			JsonData reply = new JsonData();
			reply["presentIds"] = new JsonData();
			reply["presentIds"].SetJsonType(JsonType.Array);
			PartialData partial = new PartialData();
			foreach (string id in ids)
			{
				if (!box.ContainsKey(id))
				{
					continue;
				}
				JsonData packet = box[id];
				if ((bool)packet["received"])
				{
					status = (int)global::GetPresent.eResultCode.STATUS_HAS_RECEIVED;
					continue;
				}
				int need = 0;
				foreach (JsonData item in packet["present"])
				{
					eItemType type = (eItemType)(int)item["itemType"];
					need += (type == eItemType.PART || type == eItemType.MTRL) ? (int)item["count"] : 0;
				}
				if (need > empty)
				{
					status = (int)global::GetPresent.eResultCode.LIMIT_OF_INVENTORY;
					continue;
				}
				empty -= need;
				foreach (JsonData item in packet["present"])
				{
					GivePresentItem(game, (eItemType)(int)item["itemType"], (string)item["itemId"], (uint)(int)item["count"], partial);
				}
				packet["received"] = true;
				box[id] = packet;		// LitJson keeps the box's text until the box itself is set
				reply["presentIds"].Add(id);
			}
			reply["status"] = status;
			return ApiReply.Success(reply.ToJson(), partial);
		}

		private void GivePresentItem(UserGameData game, eItemType type, string item_id, uint count, PartialData partial)
		{
			string point_type = null;
			for (uint n = 0; n < count && (type == eItemType.PART || type == eItemType.MTRL); ++n)
			{
				InventorySlot slot = game.inventory.Find(s => string.IsNullOrEmpty(s.itemType));
				if (type == eItemType.PART)
				{
					slot = mState.GiveParts(game, item_id, mData);
					partial.Add(eIDBD.parts_entity, "all", slot.itemEntityNo.ToString(), game.parts[slot.itemEntityNo.ToString()]);
				}
				else
				{
					slot.itemType = "MTRL";
					slot.itemId = item_id;
					slot.itemUpdateDate = ServerDate.Now();
				}
				partial.Add(eIDBD.user_inventory, "all", slot.slotNo.ToString(), slot);
			}
			uint amount = (type == eItemType.PART || type == eItemType.MTRL) ? 0 : count * uint.Parse(item_id);
			switch (type)
			{
			case eItemType.GCN: game.common.gameCoin += amount; break;
			case eItemType.GPT: game.common.gamePoint += amount; break;
			case eItemType.FCN: point_type = "free_point"; break;
			case eItemType.FMDL: point_type = "free_medal"; break;
			case eItemType.GTIC: point_type = "gacha_ticket"; break;
			}
			if (type == eItemType.GCN || type == eItemType.GPT)
			{
				AddCoinUpdate(game, partial);
			}
			if (point_type != null)
			{
				SetPoints(game, point_type, game.Points(point_type) + amount, partial);
			}
		}
	}
}

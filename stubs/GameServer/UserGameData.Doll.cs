// Stand-in of the game's server: what the doll jobs keep of one user besides its dolls (their nicknames, the
// helper chosen for each doll, the album snapshots) and the forms in which they send the user's data: the
// doll headers, the user_data updates, and the public data and doll snapshots that other users see.
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;

namespace GameServer
{
	public partial class UserGameData
	{
		public Dictionary<string, string> dollNames = new Dictionary<string, string>();		// nickname by dollNo
		public Dictionary<uint, string> helpers = new Dictionary<uint, string>();			// the helper's gameuserId by dollPid
		public Dictionary<string, JsonData> album = new Dictionary<string, JsonData>();		// snapshots by "dollPid.slot"

		public UserDoll FindDoll(string doll_no)
		{
			UserDoll doll;
			return this.dolls.TryGetValue(doll_no ?? string.Empty, out doll) ? doll : null;
		}

		public UserDoll CurrentDoll
		{
			get { return FindDoll(this.common.currentDollNo.ToString()); }
		}

		public InventorySlot FindSlot(string slot_no)
		{
			return this.inventory.Find(slot => slot.slotNo.ToString() == slot_no);
		}

		/// <summary>
		/// The parts slots and the visual slots of the doll, in that order (0 for none).
		/// </summary>
		public static uint[] WornSlots(UserDoll doll)
		{
			return new uint[] { doll.bodyPartsSlot, doll.armPartsSlot, doll.legPartsSlot, doll.hairPartsSlot, doll.extendPartsSlot_1, doll.extendPartsSlot_2,
				doll.bodyOverSlot, doll.armOverSlot, doll.legOverSlot, doll.hairOverSlot, doll.extendOverSlot_1, doll.extendOverSlot_2 };
		}

		public bool IsWorn(uint slot_no)
		{
			foreach (UserDoll doll in this.dolls.Values)
			{
				if (System.Array.IndexOf(WornSlots(doll), slot_no) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The doll replaced by another: what it wears goes over, and the current doll moves with it.
		/// </summary>
		public void ReplaceDoll(UserDoll old_doll, UserDoll doll)
		{
			doll.bodyPartsSlot = old_doll.bodyPartsSlot; doll.armPartsSlot = old_doll.armPartsSlot; doll.legPartsSlot = old_doll.legPartsSlot;
			doll.hairPartsSlot = old_doll.hairPartsSlot; doll.extendPartsSlot_1 = old_doll.extendPartsSlot_1; doll.extendPartsSlot_2 = old_doll.extendPartsSlot_2;
			doll.bodyOverSlot = old_doll.bodyOverSlot; doll.armOverSlot = old_doll.armOverSlot; doll.legOverSlot = old_doll.legOverSlot;
			doll.hairOverSlot = old_doll.hairOverSlot; doll.extendOverSlot_1 = old_doll.extendOverSlot_1; doll.extendOverSlot_2 = old_doll.extendOverSlot_2;
			this.dolls.Remove(old_doll.dollNo.ToString());
			if (this.common.currentDollNo == old_doll.dollNo)
			{
				this.common.currentDollNo = doll.dollNo;
			}
		}

		/// <summary>
		/// The slot emptied; the part it held is given up.
		/// </summary>
		public void EmptySlot(InventorySlot slot)
		{
			this.parts.Remove(slot.itemEntityNo.ToString());
			slot.itemType = null;
			slot.itemId = null;
			slot.itemEntityNo = 0;
			slot.expLeft = 0;
			slot.expGauge = 0;
			slot.locked = false;
			slot.itemUpdateDate = ServerDate.Now();
		}

		/// <summary>
		/// The headers of the dolls by dollNo, as DollHeaderList reads them.
		/// </summary>
		public string HeadersJson()
		{
			Dictionary<string, DollHeader> headers = new Dictionary<string, DollHeader>();
			foreach (KeyValuePair<string, UserDoll> doll in this.dolls)
			{
				headers[doll.Key] = new DollHeader(doll.Value);
			}
			return JsonMapper.ToJson(headers);
		}

		/// <summary>
		/// The user as others see it, in the shape of the client's PublicUserData.
		/// </summary>
		public JsonData PublicUser(string gameuser_id)
		{
			UserDoll doll = this.CurrentDoll;
			JsonData detail = new JsonData();
			detail["userName"] = this.common.userName;
			detail["dollId"] = doll.dollId;
			detail["rating"] = doll.ratingPoint;

			JsonData user = new JsonData();
			user["gameuserId"] = gameuser_id;
			user["userId"] = this.common.userId;
			user["currentDollNo"] = this.common.currentDollNo;
			user["jsonData"] = detail.ToJson();
			user["updateDate"] = JsonMapper.ToObject(JsonMapper.ToJson(this.common.latestLoginDate));
			return user;
		}

		/// <summary>
		/// The doll as others see it, in the shape of the client's UserDoll_DollSnapshotContainer.
		/// </summary>
		public JsonData DollSnapshot(UserDoll doll)
		{
			string name;
			JsonData snapshot = new JsonData();
			snapshot["dollName"] = this.dollNames.TryGetValue(doll.dollNo.ToString(), out name) ? name : null;
			snapshot["dollId"] = doll.dollId;
			snapshot["level"] = doll.level;
			snapshot["age"] = doll.age;
			snapshot["biasParamsJson"] = doll.biasParamsJson;
			snapshot["growParamsJson"] = doll.growParamsJson;
			snapshot["biasResistJson"] = doll.biasResistJson;
			snapshot["growResistJson"] = doll.growResistJson;
			snapshot["awakeSkillKey"] = doll.awakeSkillKey;
			snapshot["inheritSkillKey"] = doll.inheritSkillKey;
			return snapshot;
		}

		/// <summary>
		/// What the doll wears, as UserDoll_PartsSnapshotContainer entries by place: "e…" for the parts slots,
		/// "v…" for the visual slots.
		/// </summary>
		public JsonData PartsSnapshot(UserDoll doll)
		{
			string[] places = { "eBody", "eArm", "eLeg", "eHair", "eExtend1", "eExtend2", "vBody", "vArm", "vLeg", "vHair", "vExtend1", "vExtend2" };
			uint[] slots = WornSlots(doll);
			JsonData worn = new JsonData();
			worn.SetJsonType(JsonType.Object);
			for (int i = 0; i < slots.Length; ++i)
			{
				InventorySlot slot = FindSlot(slots[i].ToString());
				PartsEntity entity;
				if (slot == null || slot.itemType == null || !this.parts.TryGetValue(slot.itemEntityNo.ToString(), out entity))
				{
					continue;
				}
				JsonData part = new JsonData();
				part["itemType"] = (int)System.Enum.Parse(typeof(eItemType), slot.itemType);
				part["itemId"] = slot.itemId;
				part["entity"] = new JsonData();
				part["entity"]["level"] = entity.level;
				part["entity"]["lvExpanded"] = entity.lvExpanded;
				part["entity"]["skillLv"] = entity.skillLv;
				part["entity"]["skillLv_2"] = entity.skillLv_2;
				part["entity"]["skillLv_3"] = entity.skillLv_3;
				part["entity"]["mtrls"] = JsonMapper.ToObject(JsonMapper.ToJson(new uint[] { entity.mergedMaterial_1, entity.mergedMaterial_2,
					entity.mergedMaterial_3, entity.mergedMaterial_4, entity.mergedMaterial_5 }));
				worn[places[i]] = part;
			}
			return worn;
		}

		/// <summary>
		/// The doll and what it wears now, in the shape of the client's UserDollSnapshot.
		/// </summary>
		public JsonData Snapshot(string gameuser_id, UserDoll doll)
		{
			JsonData snapshot = new JsonData();
			snapshot["no"] = doll.dollPid;
			snapshot["gameuserId"] = gameuser_id;
			snapshot["missionId"] = string.Empty;
			snapshot["dollNo"] = doll.dollNo;
			snapshot["jsonDoll"] = DollSnapshot(doll).ToJson();
			snapshot["jsonParts"] = PartsSnapshot(doll).ToJson();
			snapshot["jsonBeloved"] = "{}";
			snapshot["updateDate"] = JsonMapper.ToObject(JsonMapper.ToJson(ServerDate.Now()));
			return snapshot;
		}
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// Inventoryのアイテムデータの管理とデータの提供を行う.
/// </summary>
public class cInvItem : MonoBehaviour
{
	/// <summary>
	/// 拡張スロットの上限値.
	/// </summary>
	public int ExtendSlotLimit = 0;

	/// <summary>
	/// 拡張スロットの追加スロット数.
	/// </summary>
	public int AddInventorySlots = 0;

	#region member val
	/// <summary>
	/// key : SlotNo val : ItemInfo.
	/// ItemInfoはパーツ、消耗品両方共通のデータなのでhashkeyはスロットを使用する.
	/// </summary>
	private Dictionary<uint, cItemInfo> mItemInfoDict = new Dictionary<uint, cItemInfo>();
	#endregion // member val

	/// <summary>
	/// シーン上のオブジェクト名.
	/// </summary>
	private static string mObjName = "InvItem";

	/// <summary>
	/// create this instance
	/// </summary>
	/// <returns>The create.</returns>
	public static GameObject Create()
	{
		// ゲームオブジェクト作る
		GameObject obj = GameObject.Find(mObjName);
		// The object is made only once, and later calls return the one found by name.
		if (obj == null) {
			obj = new GameObject(mObjName);
			obj.AddComponent<cInvItem>();
			obj.AddComponent<DontDestroyOnLoad>();
		}

		return obj;
	}

	/// <summary>
	/// InvItemをシーンから削除
	/// </summary>
	public static bool Delete()
	{
		GameObject obj = GameObject.Find(mObjName);
		if ( obj != null )
		{
			// Destroy is deferred to the end of the frame, so a Find in the same frame can still
			// return this object.
			Object.Destroy(obj);
			return true;
		}

		return false;
	}


	/// <summary>
	/// Gets the manager.
	/// </summary>
	/// <returns>The manager.</returns>
	public static cInvItem GetManager()
	{
		GameObject gObj = cInvItem.Create();

		cInvItem mgr = null;
		if(gObj != null)
		{
			// Null if an object with this name exists without the component.
			mgr = gObj.GetComponent<cInvItem>();
		}

		return mgr;
	}
	#region monobehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// idb observe
		var observer = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.user_inventory);
		// Removing before adding leaves exactly one subscription even if the handler was already
		// registered, so one change does not rebuild twice.
		observer.inGlobal -= OnUserInventoryUpdateDelegate;
		observer.inGlobal += OnUserInventoryUpdateDelegate;

		// idb observe
		observer = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.user_doll);
		observer.inGlobal -= OnUserDollUpdateDelegate;
		observer.inGlobal += OnUserDollUpdateDelegate;

		// ユーザーデータのアイテムデータからローカル管理のリストを作成
		InitItemInfoList();
	}
	#endregion // monobehaviour

	#region delegate
	/// <summary>
	/// ユーザーインベントリが更新されたときのデリゲート.
	/// </summary>
	/// <param name="idbd">Idbd.</param>
	/// <param name="idbdata">Idbdata.</param>
	private void OnUserInventoryUpdateDelegate(GameSys.Data.IDB.eIDBD idbd, GameSys.Data.IDB.BaseIDBDate idbdata, string[] keys)
	{
		// The rebuild must come first: it replaces every cached info object, so equip flags are
		// set afterwards on the new objects.
		InitItemInfoList();

		// ESlot自体に装備している情報を付加しないので、こっちからも装備情報を埋める
		SetEquipFlag(cMenuDollManager.GetManager().GetEquippedSlots());
	}

	/// <summary>
	/// ユーザードールが更新されたときのデリゲート.
	/// </summary>
	/// <param name="idbd">Idbd.</param>
	/// <param name="idbdata">Idbdata.</param>
	private void OnUserDollUpdateDelegate(GameSys.Data.IDB.eIDBD idbd, GameSys.Data.IDB.BaseIDBDate idbdata, string[] keys)
	{
		// ESlot自体に装備している情報を付加しないので、こっちからも装備情報を埋める
		SetEquipFlag(cMenuDollManager.GetManager().GetEquippedSlots());
	}
	#endregion // delegate

	/// <summary>
	/// 所持データのリストを作成
	/// </summary>
	public void InitItemInfoList()
	{
		// Clearing first drops slots that are now empty or gone from the cache.
		mItemInfoDict.Clear();

		// id has slot
		UserInventory userInventory = GetUserInventory();
		if (userInventory == null)
		{
			return;
		}
		foreach (var inventorySlot in userInventory)
		{
			if (inventorySlot == null)
			{
				// ゲーム内不整合
				continue;
			}

			if (inventorySlot.isEmptySlot)
			{
				// 空スロット
				continue;
			}

			cItemInfo itemInfo = GetItem(inventorySlot);

			if (itemInfo != null)
			{
				// Dictionary.Add throws if two slots report the same SlotNo. GetItem gives null
				// for types other than PART and MTRL, and those slots are left out of the cache.
				mItemInfoDict.Add(itemInfo.SlotNo, itemInfo);
			}
		}
	}

	/// <summary>
	/// 現在のリストを既存の装備中スロットリストで装備情報を整える
	/// </summary>
	/// <param name="slotList">Slot list.</param>
	public void SetEquipFlag(List<uint> slotList)
	{
		// Null leaves all current flags untouched, unlike an empty list.
		if(slotList == null)
		{
			return;
		}

		// 全部通常状態にする
		cPartsInfo buffPartsInfo = null;
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			// Materials are skipped and keep whatever state they had.
			if(!(item is cPartsInfo))
			{
				// パーツでない
				continue;
			}

			buffPartsInfo = item as cPartsInfo;
			// Parts not in slotList are reset to normal, so an empty list clears every equip mark.
			if(slotList.Contains(buffPartsInfo.SlotNo))
			{
				// 装備中のアイテム
				buffPartsInfo.setEquipped();
			}else
			{
				buffPartsInfo.setNormal();
			}
		}

	}

	#region inventory
	/// <summary>
	/// Users the inventory.
	/// </summary>
	/// <returns>The inventory.</returns>
	private UserInventory GetUserInventory()
	{
		var userInventory = IDBManager.Instance[eIDBD.user_inventory] as UserInventory;

		return userInventory;
	}

	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="inventorySlot">Inventory slot.</param>
	private cItemInfo GetItem(InventorySlot inventorySlot)
	{
		if(inventorySlot == null)
		{
			return null;
		}

		cItemInfo inventoryItem = null;
		// Any other item type falls through and returns null.
		EvviNix.Game.Const.eItemType itemType = inventorySlot.ItemType;

		// パーツ or アイテム
		if (itemType == EvviNix.Game.Const.eItemType.PART)
		{
			inventoryItem = GetPartsItem(inventorySlot);
		}
		else if (itemType == EvviNix.Game.Const.eItemType.MTRL)
		{
			inventoryItem = GetMaterialItem(inventorySlot);
		}
		// 拡張は必ず空になっているはず。

		return inventoryItem;
	}

	/// <summary>
	/// Gets the parts item.
	/// </summary>
	/// <returns>The parts item.</returns>
	private cPartsInfo GetPartsItem(InventorySlot inventorySlot)
	{
		cPartsInfo item = new cPartsInfo(inventorySlot);
		return item;
	}

	/// <summary>
	/// Gets the material item.
	/// </summary>
	/// <returns>The material item.</returns>
	private cMaterialInfo GetMaterialItem(InventorySlot inventorySlot)
	{
		cMaterialInfo item = new cMaterialInfo(inventorySlot);
		return item;
	}

	#endregion // inventory

	/// <summary>
	/// 持っているスロット数.
	/// </summary>
	/// <returns>The count.</returns>
	public int GetCount()
	{
		UserInventory userInventory = GetUserInventory();

		// Counts every slot, empty ones included. Example: 10 slots with 3 filled give 10 here but
		// 3 from GetItemCount().
		return (userInventory == null) ? 0 : userInventory.Count;
	}

	/// <summary>
	/// 空きスロットが無いかどうか.
	/// </summary>
	/// <returns><c>true</c>, if no slot is free, <c>false</c> otherwise.</returns>
	public bool IsLimitOver()
	{
		UserInventory userInventory = GetUserInventory();

		// Starts true, so a missing inventory reports full. A null or empty slot counts as free
		// and ends the scan.
		bool limitOver = true;

		if(userInventory != null)
		{
			// id has slot
			foreach (var inventorySlot in userInventory)
			{
				if (inventorySlot == null)
				{
					// ゲーム内不整合
					limitOver = false;
					break;
				}

				if (inventorySlot.isEmptySlot)
				{
					// 空スロット
					limitOver = false;
					break;
				}
			}
		}

		return limitOver;
	}

	/// <summary>
	/// Gets the item count.
	/// </summary>
	/// <returns>The item count.</returns>
	public int GetItemCount()
	{
		UserInventory userInventory = GetUserInventory();

		int itemCount = 0;
		if(userInventory != null)
		{
			// id has slot
			foreach (var inventorySlot in userInventory)
			{
				if (inventorySlot == null)
				{
					// ゲーム内不整合
					continue;
				}

				if (inventorySlot.isEmptySlot)
				{
					// 空スロット
					continue;
				}

				itemCount++;
			}
		}

		return itemCount;
	}


	/// <summary>
	/// Gets the item count.
	/// </summary>
	/// <returns>The item count.</returns>
	/// <param name="itemId">Item identifier.</param>
	public int GetItemCount(string itemId)
	{
		UserInventory userInventory = GetUserInventory();

		int itemCount = 0;
		if(userInventory != null)
		{
			// id has slot
			foreach (var inventorySlot in userInventory)
			{
				if (inventorySlot == null)
				{
					// ゲーム内不整合
					continue;
				}

				if (inventorySlot.isEmptySlot)
				{
					// 空スロット
					continue;
				}

				// Counts one per filled slot that holds itemId.
				if(inventorySlot.itemId == itemId)
				{
					itemCount++;
				}
			}
		}

		return itemCount;
	}

	/// <summary>
	/// 指定の個数以上持っているかどうかの判定.
	/// 材料が足りているかの判定に使用.
	/// </summary>
	/// <returns><c>true</c>, if have item was checked, <c>false</c> otherwise.</returns>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="count">Count.</param>
	public bool CheckHaveItem(string itemId, int count)
	{
		// A count of zero or less is always true, even with no inventory. Example: needing 3 while
		// holding 2 slots gives false.
		return count <= GetItemCount(itemId);
	}

	/// <summary>
	/// Gets the item info list.
	/// スロットのソートのみ
	/// </summary>
	/// <returns>The item info list.</returns>
	public List<cItemInfo> GetItemInfoList()
	{
		// Reflects the cache as of the last InitItemInfoList, and builds a new list on each call.
		return mItemInfoDict.Values.ToList();
	}

	/// <returns><c>true</c>, if item was hased, <c>false</c> otherwise.</returns>
	/// <param name="slotNo">Slot no.</param>
	public bool HasItem(uint slotNo)
	{
		UserInventory userInventory = GetUserInventory();
		// Reads live user data, not the cache, and looks the slot up by its number as a decimal
		// string.
		InventorySlot inventorySlot = userInventory[slotNo.ToString()];

		if (inventorySlot == null)
		{
			// 無い
			return false;
		}

		return !inventorySlot.isEmptySlot;
	}
	

	/// <summary>
	/// Gets the item info.
	/// </summary>
	/// <returns>The item info.</returns>
	/// <param name="slotNo">Slot no.</param>
	public cItemInfo GetItemInfo(uint slotNo)
	{
		// Null for empty slots and for slots of any type other than PART or MTRL, since those are
		// never cached.
		if(!mItemInfoDict.ContainsKey(slotNo))
		{
			return null;
		}
		else
		{
			return mItemInfoDict[slotNo];
		}
	}

	/// <summary>
	/// Gets the dress info detail list.
	/// パーツのスロット取得。所持物アクセス可能。
	/// parts simple list
	/// </summary>
	/// <returns>The dress info list.</returns>
	public List<cPartsInfo> GetDressInfoDetailList()
	{
		List<cPartsInfo> buff = new List<cPartsInfo>();
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			if(item.ItemType == EvviNix.Game.Const.eItemType.PART)
			{
				// Relies on GetItem building every PART slot as cPartsInfo.
				buff.Add(item as cPartsInfo);
			}
		}

		return buff;
	}

	/// <summary>
	/// Gets the dress info simple list.
	/// マスタ専用の簡易なパーツ情報リスト.
	/// 非推奨
	/// </summary>
	/// <returns>The dress info simple list.</returns>
	public List<cPartsInfo> GetDressInfoSimpleList()
	{
		List<cPartsInfo> buff = new List<cPartsInfo>();
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			if(item.ItemType == EvviNix.Game.Const.eItemType.PART)
			{
				buff.Add(item as cPartsInfo);
			}
		}

		return buff;
	}

	/// <summary>
	/// Gets the dress info simple list.
	/// マスタ専用の簡易なパーツ情報リスト.
	/// 非推奨
	/// </summary>
	/// <returns>The dress info simple list.</returns>
	/// <param name="dressType">Dress type.</param>
	public List<cPartsInfo> GetDressInfoSimpleList(cDressType.eDressType dressType)
	{
		List<cPartsInfo> buff = new List<cPartsInfo>();
		cPartsInfo partsInfo = null;
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			if(item.ItemType == EvviNix.Game.Const.eItemType.PART)
			{
				partsInfo = (item as cPartsInfo);
				if(partsInfo.DressType == dressType)
				{
					buff.Add(partsInfo);
				}
			}
		}

		return buff;
	}

	/// <summary>
	/// Gets the material item info detail list.
	/// 消耗アイテム及び所持情報を全取得する
	/// </summary>
	/// <returns>The material item info detail list.</returns>
	public List<cMaterialInfo> GetMaterialInfoDetailList()
	{
		List<cMaterialInfo> buff = new List<cMaterialInfo>();
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			if(item.ItemType == EvviNix.Game.Const.eItemType.MTRL)
			{
				// Relies on GetItem building every MTRL slot as cMaterialInfo.
				buff.Add(item as cMaterialInfo);
			}
		}

		return buff;
	}

	/// <summary>
	/// Gets the material info list.
	/// 消耗アイテム全取得
	/// </summary>
	/// <returns>The material info list.</returns>
	public List<cMaterialInfo> GetMaterialInfoList()
	{
		List<cMaterialInfo> buff = new List<cMaterialInfo>();
		foreach(var item in mItemInfoDict.Values)
		{
			if(item == null)
			{
				continue;
			}

			if(item.ItemType == EvviNix.Game.Const.eItemType.MTRL)
			{
				buff.Add(item as cMaterialInfo);
			}
		}

		return buff;
	}


	/// <summary>
	/// Gets the extend.
	/// </summary>
	/// <returns>The extend.</returns>
	public int GetExtendNum()
	{
		int itemCount = GetCount();
		DollHeaderList dollHeaders = IDBManager.Instance[eIDBD.doll_headers] as DollHeaderList;
		// The first doll header adds no slots (Count - 1). Example: AddInventorySlots 5 and 3
		// headers give 10 default slots, so 25 slots in total leave 15 extended slots.
		int defaltCount = AddInventorySlots * (dollHeaders.Count - 1);

		return itemCount - defaltCount;
	}

	/// <summary>
	/// Gets the extend limit.
	/// </summary>
	/// <returns>The extend limit.</returns>
	public int GetExtendLimit()
	{
		return ExtendSlotLimit;
	}

	/// <summary>
	/// Extends the limit over.
	/// </summary>
	/// <returns><c>true</c>, if limit over was extended, <c>false</c> otherwise.</returns>
	public bool IsExtendLimitOver()
	{
		int itemCount = GetExtendNum();
		// Equal counts as over. Example: a limit of 20 with 20 extended slots gives true.
		return ExtendSlotLimit <= itemCount;
	}
}

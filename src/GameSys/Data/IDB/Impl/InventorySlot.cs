/*
 * Holds one inventory slot as raw server fields, turns the itemType string into an eItemType on
 * first use, and resolves the slot's item to a parts entity through the IDBManager tables. The
 * static _partialActions and _partialGroups tables drive partial updates: a group name lists field
 * names, and each name maps to an action that copies that field from a parsed payload slot onto
 * the stored one. resetToEmpty clears every field except slotNo and also drops the cached enum, so
 * ItemType is parsed again after the string changes.
 */
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 未配置アイテムスロットです。
	/// </summary>
	[Serializable]
	public class InventorySlot : ISKLEntry {
		public uint									slotNo;										// スロットNO
		public string								itemType;									// アイテムタイプ（enum eItemType）
		public string								itemId;										// アイテムマスターID
		public uint									expLeft;									// 次の経験値入手時に強化に必要な経験値
		public uint									expGauge;									// 経験値ゲージ
		public uint									itemEntityNo;								// アイテム実体No
		public bool									locked;										// アイテムロック状態(「強化にに使用できない」フラグとして使用)
		public nLibAccess.DateTime					itemUpdateDate;								// 最終アップデート日時

		/// <summary>
		/// Cache for ItemType; invalid means not yet parsed, and apart from the initializer only
		/// resetToEmpty sets it back.
		/// </summary>
		private eItemType							_itemType = eItemType.invalid;

        /// <summary>
        /// 部分更新セットのビルドに必要な内部データ.
        /// </summary>
        #region Protected Region
		protected internal static Dictionary<String, Action<InventorySlot, InventorySlot>> _partialActions = new Dictionary<String, Action<InventorySlot, InventorySlot>>{
			{"slotNo", 		(entry, val)=> {entry.slotNo=val.slotNo;}},
			{"itemType", 		(entry, val)=> {entry.itemType=val.itemType;}},
			{"itemId", 		(entry, val)=> {entry.itemId=val.itemId;}},
			{"expLeft", 		(entry, val)=> {entry.expLeft=val.expLeft;}},
			{"expGauge", 		(entry, val)=> {entry.expGauge=val.expGauge;}},
			{"itemEntityNo", 		(entry, val)=> {entry.itemEntityNo=val.itemEntityNo;}},
			{"locked", 		(entry, val)=> {entry.locked=val.locked;}},
			{"itemUpdateDate", 		(entry, val)=> {entry.itemUpdateDate=val.itemUpdateDate;}},
		};
		protected internal static Dictionary<String, List<String>> _partialGroups = new Dictionary<String, List<String>>{
			{"all", new List<String>{
                "slotNo", "itemType", "itemId", "expLeft", "expGauge", "itemEntityNo",
                "locked", "itemUpdateDate"}},
		};
		#endregion // Protected Region

		/// <summary>
		/// Key取得。IDBImpl内のKeyメソッドのオーバーライド。
		/// 各IDBImpl内で値が変わる為、継承先にて置き換えを行う。
		/// </summary>
		public string GetUniqueKey() {
			// Slots are keyed by their number as text, so slot 7 is stored and looked up under
			// "7".
			return this.slotNo.ToString();
		}

		/// <summary>
		/// Keeps slotNo, so an emptied slot stays under its key; with itemType null, ItemType
		/// reports non and isEmptySlot becomes true.
		/// </summary>
		internal void resetToEmpty()
		{
			itemType = null;
			_itemType = eItemType.invalid;
			itemId = null;
			expLeft = 0;
			expGauge = 0;
			itemEntityNo = 0;
			locked = false;
			itemUpdateDate = null;
		}


		/// <summary>
		/// 空スロットであるか否か.
		/// </summary>
		/// <returns>空スロットであるか否か</returns>
		public bool isEmptySlot {
			get {
				// 非アイテムならスロットは空
				return (ItemType == eItemType.non);
			}
		}

		/// <summary>
		/// アイテムがロックされているか否か.
		/// </summary>
		/// <returns></returns>
		public bool isLocked {
			get {
				return locked;
			}
		}

		/// <summary>
		/// アイテムタイプを取得する.
		/// </summary>
		/// <returns></returns>
		public eItemType ItemType {
			get {
				// Parsed once and then cached: a null or empty string becomes non, and any other
				// string must be accepted by Enum.Parse or it throws.
				if (_itemType == eItemType.invalid) {
					_itemType =
						(string.IsNullOrEmpty(itemType))
							? eItemType.non
							: (eItemType)Enum.Parse(typeof(eItemType), itemType);
				}
				return _itemType;
			}
		}

		/// <summary>
		/// このスロットの物理アイテム実体データを取得する。
		/// </summary>
		/// <returns>取得した物理アイテムの実体クラス</returns>
		public ItemEntityBase getItemEntity() {
			switch (ItemType) {
			case eItemType.PART:
				UserPartsEntities _itParts = SingletonBehaviour<IDBManager>.Instance[eIDBD.parts_entity] as UserPartsEntities;
				// Entities are looked up by itemEntityNo as text; when none exists, a fresh
				// PartsEntity with that number is built from the master parts data for itemId.
				PartsEntity _parts = _itParts[this.itemEntityNo.ToString()];
				if (_parts == null) {
					_parts = new PartsEntity(this.itemEntityNo);
					MstPartsList _itMParts = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_parts] as MstPartsList;
					_parts.initWithMasterPartsData(_itMParts[this.itemId]);
				}
				return _parts;
			// Materials, empty slots and every other type have no entity and give null.
			case eItemType.MTRL:
			case eItemType.non:
				break;
			}
			return null;
		}
	}
}

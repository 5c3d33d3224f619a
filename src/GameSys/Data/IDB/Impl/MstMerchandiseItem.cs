/*
 * Loads the merchandise item list from a JSON object of rows and decodes each row's cost and item
 * texts into cItemInfo objects before storing them. is_patch_data is not read, so each load goes
 * through one path. FindByShopType then filters the stored rows by shop. Parse or decode failures
 * are logged and return null.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstMerchandiseItemList : BaseListCacheData<MstMerchandiseItem>
    {
        public MstMerchandiseItemList() { }

        //構成データの保存場所
        public override eIDBD getADBDataTag() { return eIDBD.m_merchandise_item; }

        //構成データをDataListにいれるときの処理
        public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data)
        {
            // The whole JSON text is logged on every load.
            Debug.Log("MstMerchandiseItemList.applyFromJSON_Impl() " + json_text);
            Dictionary<string, MstMerchandiseItem> dc = null;
            try
            {
                // The payload is a JSON object mapping keys to rows, decoded straight into a
                // dictionary.
                dc = JsonMapper.ToObject<Dictionary<string, MstMerchandiseItem>>(json_text);
                if (dc == null) return null;

                //アイテム関係のコンテナ文字列デコード
                foreach (var kvp in dc)
                {
                    kvp.Value.DeserializeCostData();
                    kvp.Value.DeserializeItemData();
                }

                //いずれにしてもクリア
                list.InjectionFromDictionary(dc, true);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
                UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
                return null;
            }
            return this;
        }
        /// <summary>
        /// ショップタイプ検索
        /// </summary>
        /// <param name="type">ショップタイプ</param>
        /// <returns></returns>
        public List<MstMerchandiseItem> FindByShopType(uint type)
        {
            // Filters by exact shopType; rows keep the list's order, not their order field.
            return list.FindAll(v => v.shopType == type);
        }

    }

    [Serializable()]
    public class MstMerchandiseItem : ISKLEntry
    {
        /// <summary>
        /// The key joins id and shopType, so id "p1" in shops 1 and 2 is stored as two rows, "p1.1"
        /// and "p1.2".
        /// </summary>
        public string         id;
        public uint shopType;
        public string         cost;
        public string        item;
        public uint order;
        public cItemInfo costInfo;
        public cItemInfo itemInfo;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return id + "." + shopType; }
        //Cost関係のコンテナ文字列デコード
        public void DeserializeCostData()
        {
            ItemContainer container = ItemContainer.DeserializeItemContainer(cost);
            costInfo = container.GetItemInfo();
            // Both raw texts are nulled after decoding, so each decode works only once per row.
            cost = null;
        }
        //Item関係のコンテナ文字列デコード
        public void DeserializeItemData()
        {
            ItemContainer container = ItemContainer.DeserializeItemContainer(item);
            itemInfo = container.GetItemInfo();
            item = null;
        }
    }


}

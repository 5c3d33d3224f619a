/*
 * Loads the exchange item list from a JSON array and decodes each row's cost and item texts into
 * cItemInfo objects. Each row can tell whether its expiration window covers the current time.
 * applyFromJSON is overridden directly and does not read is_patch_data. Decoding finishes for
 * every row before the list is filled, so a failure leaves the list as it was and returns null.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstExchangeItemList : BaseListCacheData<MstExchangeItem>
    {
        public MstExchangeItemList() { }

        //構成データの保存場所
        public override eIDBD getADBDataTag() { return eIDBD.m_exchange_item; }

        //構成データをDataListにいれるときの処理
        public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data)
        {
            if (string.IsNullOrEmpty(json_text))
            {
                // Null or empty text is not parsed: null goes to InjectionFromDictionary and the
                // method returns this.
                list.InjectionFromDictionary(null);
                return this;
            }
            Debug.Log("MstExchangeItemList.applyFromJSON_Impl() " + json_text);

            List<MstExchangeItem> dc = null;
            try
            {
                // The payload is a plain JSON array of rows, not the res_list wrapper other tables
                // decode.
                dc = JsonMapper.ToObject<List<MstExchangeItem>>(json_text);
                if (dc == null) return null;

                //アイテム関係のコンテナ文字列デコード
                foreach (var v in dc)
                {
                    v.DeserializeCostData();
                    v.DeserializeItemData();
                }

                //いずれにしてもクリア
                list.InjectionFromList(dc);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
                UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
                return null;
            }
            return this;
        }
    }

    [Serializable()]
    public class MstExchangeItem : ISKLEntry
    {
        public uint id;
        public uint itemType;
        public string cost;
        public string item;
        /// <summary>
        /// A null bound leaves that side of the window open.
        /// </summary>
        public nLibAccess.DateTime expirationFrom;
        public nLibAccess.DateTime expirationTo;
        public uint exchangeLimit;
        //更新周期(1:年、2:月、3:日)
        public uint exchangeChargeKind;
        //更新数(period_kindが2:月の場合、1 ～ 12の値。
        public uint exchangeChargeTerm;
        public uint order;
        public cItemInfo costInfo;
        public cItemInfo itemInfo;
        public bool isPresent;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return id.ToString(); }
        //Cost関係のコンテナ文字列デコード
        public void DeserializeCostData()
        {
            ItemContainer container = ItemContainer.DeserializeItemContainer(cost);
            costInfo = container.GetItemInfo();
            cost = null;
        }
        //Item関係のコンテナ文字列デコード
        public void DeserializeItemData()
        {
            ItemContainer container = ItemContainer.DeserializeItemContainer(item);
            itemInfo = container.GetItemInfo();
            // isPresent is read from the same container that gives itemInfo, before the item text
            // is dropped.
            isPresent = container.IsPresent();
            item = null;
        }
        /// <summary>
        /// 現在日時に対して、開催中か
        /// </summary>
        /// <returns></returns>
        public bool IsStart()
        {
            var nt = nLibAccess.DateTime.AdjustUtcNow;

            if (expirationFrom != null)
            {
                // From is inclusive and To exclusive: at exactly expirationTo the row is no longer
                // running.
                if (nt < expirationFrom.Parse()) return false;
            }

            if (expirationTo != null)
            {
                if (nt >= expirationTo.Parse()) return false;
            }

            return true;
        }
    }
}

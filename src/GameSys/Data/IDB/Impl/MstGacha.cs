/*
 * Declares the cached gacha list and its rows, keyed by gachaId; a row tells whether now lies
 * between startDate and endDate and whether its webviewSpaceId carries a given tab.
 */
using System;
using LitJson;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstGachaList : BaseListCacheData<MstGacha>
    {
        public MstGachaList() { }

        //構成データの保存場所
        public override eIDBD getADBDataTag() { return eIDBD.m_gacha; }
    }

    [Serializable()]
    public class MstGacha : ISKLEntry
    {
        public uint gachaId;
        public string name;
        public int groupId;
        public uint type;
        public uint costType;
        public uint cost;
        public eItemType itemType;
        public string itemId;
        public uint dischargeNumber;
        public uint baseAssetId;
        public string webviewSpaceId;
        public bool dayViewFlg;
        public bool countViewFlg;
        public uint remainingCount;
        public nLibAccess.DateTime startDate;
        public nLibAccess.DateTime endDate;

        public string GetUniqueKey() { return gachaId.ToString(); }
        public bool IsStart()
        {
            var nt = nLibAccess.DateTime.AdjustUtcNow;
            // Neither date is null-checked, so every row needs both; start is inclusive and end
            // exclusive.
            if (nt < startDate.Parse()) return false;
            if (nt >= endDate.Parse()) return false;
            return true;
        }
        /// <summary>
        /// jsonのtypeとの比較
        /// </summary>
        /// <returns></returns>
        public bool EqualsTabType(string tabType)
        {
            if (tabType == null) return false;
            // A plain substring search: tabType "1" is found in text holding "t=10" as well as
            // "t=1", and a null webviewSpaceId throws.
            return webviewSpaceId.IndexOf("t=" + tabType) != -1;
        }
    }

}

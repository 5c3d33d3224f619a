/*
 * Builds the MerchandiseItem entries for one shop type from the m_merchandise_item master table,
 * then sorts them by Order in ascending order. GetList returns this same list instance, not a
 * copy.
 */
using System;
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class MerchandiseItemList {
    /// <summary>
    /// 商品リスト取得.
    /// </summary>
    /// <returns></returns>
    public List<MerchandiseItem> GetList() {
        return List;
    }
    
    // ******** ******** ******** ******** 
    // privateメンバ.
    // ******** ******** ******** ******** 

    private uint ShopType;
    
    private List<MerchandiseItem> List = new List<MerchandiseItem>();
    
    public MerchandiseItemList(uint shopType) {
        ShopType = shopType;
        // FindByShopType returns the matching records, and each one is wrapped in a
        // MerchandiseItem.
        MstMerchandiseItemList IDBList = cIDBAssessor<MstMerchandiseItemList>.Get(eIDBD.m_merchandise_item);
        var infoList = IDBList.FindByShopType(shopType);
        infoList.ForEach(info => {
            List.Add(new MerchandiseItem(info));
        });

        // 並び順でソート.
        List.Sort((a, b) => {
            // Order is uint, so this subtraction wraps when b.Order is larger. For example, 2 - 5
            // gives 4294967293, and the int cast turns it back into -3. The sign is therefore
            // right only while the two orders differ by less than 2^31.
            var diff = a.Order - b.Order;
            return (int)diff;
        });
    }
}

/*
 * Holds one shop entry: an id, a shop type, the item that is sold, its cost and a sort order. It
 * is filled either field by field or from a master-data record of type MstMerchandiseItem.
 */
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// 戦術商品.
/// </summary>
public class MerchandiseItem {
    public string Id;                   // 商品ID.
    public uint ShopType;               // ショップ種別.
    public cItemInfo Item;              // 商品アイテム.
    public cItemInfo Cost;              // 商品の必要コスト.
    /// <summary>
    /// MerchandiseItemList sorts its entries by this value in ascending order.
    /// </summary>
    public uint Order;                  // 並び順.
    
    public MerchandiseItem(
                string id, 
                uint shopType, 
                cItemInfo item, 
                cItemInfo cost,
                uint order) {
        Id = id;
        ShopType = shopType;
        Item = item;
        Cost = cost;
        Order = order;
    }
    
    /// <summary>
    /// Takes each field straight from the master record, one to one.
    /// </summary>
    public MerchandiseItem(MstMerchandiseItem idb) {
        Id = idb.id;
        ShopType = idb.shopType;
        Item = idb.itemInfo;
        Cost = idb.costInfo;
        Order = idb.order;
    }
    
    /// <summary>
    /// ダンプ.
    /// </summary>
    public void Dump() {
        // Writes the item's type and count, then the cost's type and count, as a single debug log
        // line.
        Debug.Log("Item {0}:{1} Cost {2}:{3}", Item.ItemType.ToString(), Item.ItemNum, Cost.ItemType.ToString(), Cost.ItemNum);
    }
}

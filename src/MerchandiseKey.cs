/// <summary>
/// キャッシュキー.
/// </summary>
public class MerchandiseKey {
    /// <summary>
    /// 戦術商品ID、ショップ種別から生成する.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="shopType"></param>
    public MerchandiseKey(string id, uint shopType) {
        ShopType = shopType;
        Id = id;
    }
    
    // ******** ******** ******** ******** 
    // メンバ.
    // ******** ******** ******** ********
    public uint ShopType;
    public string Id;
    
    /// <summary>
    /// The id and shop type are joined with a dot. For example, Id "A1" with ShopType 3 gives
    /// "A1.3", and a null Id gives ".3".
    /// </summary>
    public string GetKey() {
        return Id + "." + ShopType;
    }
    
}

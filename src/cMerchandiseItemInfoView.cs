/*
 * Shows one shop merchandise entry: the item's name, amount, icon and unit, and the price's
 * amount, icon and unit. It reports taps through OnClickCallback. SetInfo stores the model and
 * redraws the view, and Start binds OnClick to a child button found by name.
 */
using UnityEngine;

public class cMerchandiseItemInfoView : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        this.AddButtonEvent();
    }

    public System.Action OnClickCallback;

    public MerchandiseItem ItemModel { get; private set; }

    public void SetInfo(MerchandiseItem info)
    {
        ItemModel = info;
        Draw();
    }

    private void Draw()
    {
        var itemNameTrans = this.transform.FindChild("Item/cmn_font(Name)");
        // Draw reads ItemModel.Item and ItemModel.Cost with no null checks and is only called from
        // SetInfo after the model is stored.
        cNguiUtl.SetLabel(itemNameTrans, ItemModel.Item.Name);

        var itemAmountTrans = this.transform.FindChild("Item/cmn_font(coin)");
        // ItemNum is cast to int before it is formatted as a price.
        cNguiUtl.SetLabel(itemAmountTrans, cStringUtl.Price((int)ItemModel.Item.ItemNum));

        var itemIconTrans = this.transform.FindChild("Item/Sprite(cmn_ico01)");
        cSpriteUtl.SetSprite(itemIconTrans, ItemModel.Item.IconName);

        var itemUnitTrans = this.transform.FindChild("Item/cmn_font(unit)");
        cNguiUtl.SetLabel(itemUnitTrans, cGeneralPanelInfo.GetItemUnit(ItemModel.Item.ItemType));

        var priceAmountTrans = this.transform.FindChild("Price/cmn_font(price)");
        cNguiUtl.SetLabel(priceAmountTrans, cStringUtl.Price((int)ItemModel.Cost.ItemNum));

        var priceIconTrans = this.transform.FindChild("Price/Sprite(cmn_ico02)");
        cSpriteUtl.SetSprite(priceIconTrans, ItemModel.Cost.IconName);

        var priceUnitTrans = this.transform.FindChild("Price/cmn_font(unit)");
        cNguiUtl.SetLabel(priceUnitTrans, cGeneralPanelInfo.GetItemUnit(ItemModel.Cost.ItemType));
    }

    private void OnClick()
    {
        Debug.Log("cShopItemInfoView.OnClick");

        // When no listener is assigned, a tap only writes the log.
        if (OnClickCallback != null)
        {
            OnClickCallback.Invoke();
        }
    }

    private void AddButtonEvent()
    {
        // The button is found by its exact object name, including the space and the trailing "01".
        GameObject touchPlate = cGameObjectUtl.FindInChildren(gameObject, ("Sprite (cmn_textbutton01)01"));
        // The handler is bound by the method name string "OnClick".
        cButtonUtl.AddButtonEvent(touchPlate, this, "OnClick");
    }
}

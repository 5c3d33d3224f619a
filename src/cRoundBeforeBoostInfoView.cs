/*
 * Sets up one boost button cloned by cRoundBeforeBoostListView. SetBoost stores the boost and its
 * click callback, fills the icon and cost under the clone, and registers OnClick on the clone's
 * UIButton. OnClick then hands the stored boost back to the callback.
 */
using UnityEngine;
using EvviNix.Game.Const;
//
// ブースト一件を表示する
//
public class cRoundBeforeBoostInfoView : MonoBehaviour
{
    /// <summary>
    /// This is the boost handed back on click; only SetBoost assigns it.
    /// </summary>
    private cItemBoostInfo Boost;

    private event System.Action<cItemBoostInfo> BoostClickCallback;

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnClick()
    {
        Debug.Log("cRoundBeforeBoostInfoView.OnClick");
        if (BoostClickCallback != null)
        {
            BoostClickCallback(Boost);
        }
    }

    public void SetBoost(GameObject item, cItemBoostInfo info, System.Action<cItemBoostInfo> onClick)
    {
        Boost = info;
        BoostClickCallback = onClick;
        SetIcon(item, info);
        SetCost(item, info);
        SetButtonEvent(item, info);
    }

    private void SetIcon(GameObject item, cItemBoostInfo info)
    {
        // The icon and the button share this child, and the sprite name is fixed, so every boost
        // shows the same icon.
        Transform icon = item.transform.FindChild("Sprite(cmn_btn_SPItem01)");
        if (icon == null)
        {
            return;
        }

        cSpriteUtl.SetSprite(icon, "cmn_btn_SPItem01");
    }

    private void SetCost(GameObject root, cItemBoostInfo info)
    {
        Transform costLabel = root.transform.FindChild("Sprite(cmn_bg22)/cmn_font(coin)");
        if (costLabel == null)
        {
            return;
        }

        // The cost is passed as a string wrapped in a GCN-typed panel info, and the label shows
        // that info's Num.
        cGeneralPanelInfo panelInfo = new cGeneralPanelInfo(eItemType.GCN, info.CostNum.ToString());
        cNguiUtl.SetLabel(costLabel, panelInfo.Num.ToString());
    }

    private void SetButtonEvent(GameObject item, cItemBoostInfo info)
    {
        Transform buttonObject = item.transform.FindChild("Sprite(cmn_btn_SPItem01)");
        if (buttonObject == null)
        {
            return;
        }

        UIButton button = buttonObject.GetComponent<UIButton>();
        cButtonUtl.AddButtonEvent(button, new EventDelegate.Callback(OnClick));
    }
}

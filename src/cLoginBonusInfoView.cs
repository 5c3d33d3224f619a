/*
 * Fills the login bonus panel's three labels (stamp count title, item received now, next reward)
 * from a cLoginBonusInfo. SetLoginBonusInfo is the entry point and calls the three setters in
 * turn. Each setter finds its label by a fixed child path through GetUILabel and returns without
 * change when the label or the menu text manager is missing. The two item setters take format
 * strings from the menu text manager and hide their group when the item has no name.
 */
using System;
using UnityEngine;

public class cLoginBonusInfoView : MonoBehaviour {

    private string mTitleLabelName = "00_Title/cmn_font(title)";

    private string mGetBonusLabelName = "01_UIGrid/Line01/cmn_font(item)";

    private string mNextBonusLabelName = "03_Next/Sprite/cmn_font";
    

    private UILabel GetUILabel(string name)
    {
        // FindChild takes a slash-separated path and walks down this transform's hierarchy; a
        // missing step gives null here.
        Transform trans = this.transform.FindChild(name);
        if (trans == null)
        {
            return null;
        }
        // GetComponentInChildren checks the found object itself before its children, so the label
        // may sit on the path's end object or below it.
        UILabel lab = trans.GetComponentInChildren<UILabel>();
        return lab;
    }

	public void SetLoginBonusInfo(cLoginBonusInfo loginInfo)
	{
        SetTitleText(loginInfo.Stamp, loginInfo.Type);
        SetGetItemText(loginInfo.BonusItem);
        SetNextBonusText(loginInfo.NextBonusItem);
    }

    private void SetTitleText(int num, bool type)
    {
        UILabel titleLabel = GetUILabel(mTitleLabelName);
        if (titleLabel == null)
        {
            return;
        }

        // 金の文字でせっときたい箇所
        // テキスト、区切りnumだよー
        titleLabel.text = string.Format("[ffd700]{0}個目[-]", num);
    }

    private void SetGetItemText(cBonusItemInfo item)
    {
        cMenuTextManager textManager = cMenuTextManager.GetManager();
        if (textManager == null)
        {
            return;
        }

        // An empty item name means there is no bonus to show, and the group is hidden at the end.
        bool active = !item.ItemName.Equals(string.Empty);

        GameObject bonusObj = this.transform.Find("01_UIGrid").gameObject;
        bonusObj.SetActive(true);
        UILabel getBonusLabel = GetUILabel(mGetBonusLabelName);
        if (getBonusLabel == null)
        {
            return;
        }

        // Element 2 of the "GetLoginBonus" texts is used as a format string: {0} is the item name
        // and {1} is the comma-grouped amount followed by the item's unit.
        string[] text = textManager.GetMenuTexts("GetLoginBonus");
        getBonusLabel.text = string.Format(
            text[2],
            item.ItemName,
            CommaString(item.ItemNum) + cGeneralPanelInfo.GetItemUnit(item.ItemType));

        // Visibility is applied only after the text is written; if the label lookup failed above,
        // the method returned and left the group active.
        bonusObj.SetActive(active);
    }

    private void SetNextBonusText(cBonusItemInfo item)
    {
        cMenuTextManager textManager = cMenuTextManager.GetManager();
        if (textManager == null)
        {
            return;
        }

        bool active = !item.ItemName.Equals(string.Empty);

        GameObject nextObj = this.transform.Find("03_Next").gameObject;
        nextObj.SetActive(true);
        UILabel getBonusLabel = GetUILabel(mNextBonusLabelName);
        if (getBonusLabel == null)
        {
            return;
        }

        // There are three cases: show the named item, show the sheet message when no item and
        // StampNo is 0, or hide the whole Next group.
        if (active)
        {
            // アイテム名とアイテム数が表示されているとき
            string[] text = textManager.GetMenuTexts("NextLoginBonus");
            getBonusLabel.text = string.Format(
                text[2],
                item.ItemName,
                CommaString(item.ItemNum) + cGeneralPanelInfo.GetItemUnit(item.ItemType));
        }
        else if (item.StampNo == 0)
        {
            // アイテム名とアイテム数が非表示で、押印回数が０の時(次回の報酬がシート)
            string[] text = textManager.GetMenuTexts("NextLoginBonussheet");
            // This text is used as it is, with no format arguments.
            getBonusLabel.text = text[2];
        }
        else
        {
            nextObj.SetActive(false);
        }
    }

    // 0000カンマ区切りの形にして返す
    private string CommaString(int num)
    {
        // The pattern groups thousands, and its final 0 keeps at least one digit: 1234567 gives
        // "1,234,567" and 0 gives "0". The separator follows the current culture.
        string comma = string.Format("{0:#,###0}", num);
        return comma;
    }

}

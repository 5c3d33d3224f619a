/*
 * Extends the base status view with doll-specific extras: a name label under this transform,
 * "after" values for the five inherited display slots, and a favourability level drawn by a
 * cLevelInfoView on the same GameObject. SetStatus runs the base SetStatus first, then
 * SetDollStatus, and the two-argument overload also sets the name.
 */
using UnityEngine;

public class cDollStatusInfoView : cStatusInfoView {

    string mDollNameLabelName = "Anchor(topleft)/cmn_font(name)";
    string mAfterLabelName = "cmn_font(after)";
    string mBonusLabelName = "cmn_font(plus)";

    public override void InitStatusInfoView(string statusParentName) {
        base.InitStatusInfoView(statusParentName);
    }

    public void SetStatus(cMenuDollStatusInfo info) {
        base.SetStatus(info);
        SetDollStatus(info);
    }

    public void SetStatus(cMenuDollStatusInfo info, string name) {
        base.SetStatus(info);
        SetDollStatus(info);
        SetDollName(name);
    }

    /// <summary>
    /// Writes each DispParam value into the "after" label of the inherited slot with the same
    /// number.
    /// </summary>
    public void SetEquipStatus(cStatusInfo info) {
        SetAfter(mDispObject1, info.DispParam1);
        SetAfter(mDispObject2, info.DispParam2);
        SetAfter(mDispObject3, info.DispParam3);
        SetAfter(mDispObject4, info.DispParam4);
        SetAfter(mDispObject5, info.DispParam5);
    }

    public void SetFavLvStatus(cLevelInfo info) {
        SetFavorabilityRating(info);
    }

    void SetDollStatus(cMenuDollStatusInfo info) {
    }

    void SetDollName(string name) {
        Transform trans;

        // FindChild takes a path relative to this transform. If the anchor or the label is absent,
        // the name is left unchanged.
        trans = transform.FindChild(mDollNameLabelName);
        if (trans == null) {
            return;
        }

        cNguiUtl.SetLabel(trans.gameObject, name);
    }

    void SetFavorabilityRating(cLevelInfo info) {
        // Reuses the cLevelInfoView already on this GameObject and adds one only on first use, so
        // repeated calls don't stack components.
        cLevelInfoView settingInfoView = gameObject.GetComponent<cLevelInfoView>();
        if (settingInfoView == null) {
            settingInfoView = gameObject.AddComponent<cLevelInfoView>();
        }
        settingInfoView.SetLevelInfo(info);
    }

    void SetBonus(string objName, int num) {
        UILabel label = GetUILabel(objName, mBonusLabelName);

        SetText(label, plusString(num));
        // The label is shown only for positive values, but its text is written in every case.
        label.gameObject.SetActive(num > 0 ? true : false);
    }

    void SetAfter(string objName, int num) {
        UILabel label = GetUILabel(objName, mAfterLabelName);
        SetText(label, afterString(num));
    }

    string plusString(int num) {
        // D2 pads to at least two digits: 5 becomes "+05" and 123 becomes "+123".
        return string.Format("+{0:D2}", num);
    }

    string afterString(int num) {
        // Zero or negative values show a placeholder. Positive values are right-aligned in a width
        // of three: 7 becomes "[  7]" and 1234 becomes "[1234]".
        return (num <= 0 ? "[ --- ]" : string.Format("[{0,3}]", num.ToString()));
    }

}

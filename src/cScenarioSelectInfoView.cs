/*
 * Holds one scenario choice option and shows its text, looked up by the option's text id through
 * cText, in this object's first child UILabel.
 */
using UnityEngine;
using GameSys;
using GameSys.Data.IDB.Impl;

/// <summary>
/// 会話、選択選択肢ビューモデル
/// </summary>
public class cScenarioSelectInfoView : MonoBehaviour {

    zScn.oScnOption mSelectInfo;
    public zScn.oScnOption SelectInfo {
        get { return this.mSelectInfo; }
    }

    public void SetInfoView(zScn.oScnOption info) {

        this.mSelectInfo = info;
        //選択肢情報を設定
        this.SetText(cText.@get(info.TxtId));
    }

    void SetText(string text) {
        UILabel lb = this.GetComponentInChildren<UILabel>();
        lb.text = text;
    }
}

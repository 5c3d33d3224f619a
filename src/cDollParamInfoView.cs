/*
 * Writes a doll's five stats and its combat power into rows of labels. Each row has a total, a
 * parts value and a grown bonus, and each value is capped to the number of digits its label shows.
 * Rows are found by fixed child names relative to this object.
 */
using UnityEngine;

/// <summary>
/// ドールパラメーター情報表示_View
/// </summary>
public class cDollParamInfoView : MonoBehaviour {
	public cDollParamInfoView() { // ctor.
	}

	public void SetDollParameters(cMenuDollParameterInfo param0) {
		cPartsParam param      = param0.TotalParam;
		cPartsParam param_gr   = param0.GrownParam;
		cPartsParam param_part = param0.PartsParam;
		
		// Rows GameObject01 to GameObject05 hold power, speed, technique, stamina and mental, in
		// that order.
		string[] arrText = new string[] {
		"GameObject01",
		"GameObject02",
		"GameObject03",
		"GameObject04",
		"GameObject05",
		};
		
		string path;
		path = arrText[0];
		SetTotalParam1(path, param.power);
		SetPartsParam1(path, param_part.power);
		SetPlusParam1(path, param_gr.power);
		
		path = arrText[1];
		SetTotalParam1(path, param.speed);
		SetPartsParam1(path, param_part.speed);
		SetPlusParam1(path, param_gr.speed);
		
		path = arrText[2];
		SetTotalParam1(path, param.technique);
		SetPartsParam1(path, param_part.technique);
		SetPlusParam1(path, param_gr.technique);
		
		path = arrText[3];
		SetTotalParam1(path, param.stamina);
		SetPartsParam1(path, param_part.stamina);
		SetPlusParam1(path, param_gr.stamina);
		
		path = arrText[4];
		SetTotalParam1(path, param.mental);
		SetPartsParam1(path, param_part.mental);
		SetPlusParam1(path, param_gr.mental);
	}
	
	/// <summary>
	/// 戦闘力の表示
	/// </summary>
	public void SetDollCombatPower(cMenuDollParameterInfo param0) {
        string path;
		// The same combat power value fills all three labels of row GameObject00, and each label's
		// setter applies its own cap and format.
		uint nVal = (uint)cDollUtl.GetCombatPower(param0.DollId, (uint)param0.LevelInfo.Level, param0.ParamEquips.InfoList.ToArray());
		
		path = "GameObject00";
		SetTotalParam1(path, nVal);
		SetPartsParam1(path, nVal);
		SetPlusParam1(path, nVal);
	}
	
	private void SetTotalParam1(string strBase, uint nVal) {
		// Values of 100000 or more are shown as 99999.
		if (nVal >= 100000) { nVal = 99999; }
		string path = strBase + "/cmn_font(before)";
		string strVal = nVal.ToString();
		SetText(path, strVal);
	}
	private void SetPartsParam1(string strBase, uint nVal) {
		if (nVal >= 10000) { nVal = 9999; }
		string path = strBase + "/cmn_font(after)";
		// nVal is unsigned, so the positive section is used every time: 25 shows as +25 and 0
		// shows as +0.
		string strVal = string.Format("{0:+##0;-##0}", nVal);
		SetText(path, strVal);
	}
	private void SetPlusParam1(string strBase, uint nVal) {
		if (nVal >= 100) { nVal = 99; }
		
		string path = strBase + "/cmn_font(plus)";
		string strNum = "" + nVal;
		string strVal = strNum.PadLeft(2, '0');
		// Zero gives an empty label; other values are padded to two digits, so 5 becomes +05, and
		// 150 is first capped to 99 and shows as +99.
		strVal = (nVal == 0 ? string.Empty : "+" + strVal);
		SetText(path, strVal);
	}
	
	private void SetText(string path, string text) {
		Transform target = base.transform.Find(path);
		if (target == null) { return; }
		UILabel label = target.GetComponent<UILabel>();
		if (label == null) { return; }
		label.text = text;
	}
}

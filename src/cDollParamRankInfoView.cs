/*
 * Writes rank rows for a doll's five stats, using either the total parameters or the grown doll
 * parameters. Each row shows a total, the parts value and a letter rank from cStatusInfo.GetRank.
 * A separate public method shows an up or down prediction marker for each stat. Both rank setters
 * and the prediction setter use the rows in c_strTypes in the order power, speed, technique,
 * stamina, mental, and each value goes through its own capped formatter before SetText writes it.
 */
using UnityEngine;

/// <summary>
/// ドールパラメーターランク情報表示_View
/// </summary>
public class cDollParamRankInfoView : MonoBehaviour {
	/// <summary>
	/// The row order is fixed: index 0 is power and index 4 is mental, and every public method
	/// depends on that order.
	/// </summary>
	private string[] c_strTypes = new string[] {
		"GameObject01", 
		"GameObject02", 
		"GameObject03", 
		"GameObject04", 
		"GameObject05",
	};
    /// <summary>
    /// This is appended to a row name, and the leading slash makes a child path such as
    /// GameObject01/UpDown.
    /// </summary>
    private string c_up_down_top_name = "/UpDown";
    private string c_up_name = "Sprite(UP)";
    private string c_down_name = "Sprite(Down)";

    public cDollParamRankInfoView() { // ctor.
	}

    /// <summary>
    /// 各パラメーター情報(Rank)を設定
    /// </summary>
    /// <param name="param0">ドールパラメータ画面に表示する表示用データ</param>
	public void SetDollParameterRanks(cMenuDollParameterInfo param0) {
        cPartsParam param = param0.TotalParam;
        cPartsParam param_part = param0.PartsParam;
		
		string path;
		path = c_strTypes[0];
		SetTotalParam1(path, param.power);
		SetPartsParam1(path, param_part.power);
		SetRankParam1(path, cStatusInfo.GetRank(param.power));
		
		path = c_strTypes[1];
		SetTotalParam1(path, param.speed);
		SetPartsParam1(path, param_part.speed);
		SetRankParam1(path, cStatusInfo.GetRank(param.speed));

		path = c_strTypes[2];
		SetTotalParam1(path, param.technique);
		SetPartsParam1(path, param_part.technique);
		SetRankParam1(path, cStatusInfo.GetRank(param.technique));
		
		path = c_strTypes[3];
		SetTotalParam1(path, param.stamina);
		SetPartsParam1(path, param_part.stamina);
		SetRankParam1(path, cStatusInfo.GetRank(param.stamina));
		
		path = c_strTypes[4];
		SetTotalParam1(path, param.mental);
		SetPartsParam1(path, param_part.mental);
		SetRankParam1(path, cStatusInfo.GetRank(param.mental));
	}

	/// <summary>
	/// 各成長パラメーター情報(Rank)を設定
	/// </summary>
	/// <param name="param0">ドールパラメータ画面に表示する表示用データ</param>
    public void SetDollGrownParamRanks(cMenuDollParameterInfo param0) {
        // Works like SetDollParameterRanks, but the totals and ranks use GrownDollParam while the
        // middle label still shows PartsParam.
        cPartsParam param = param0.GrownDollParam;
        cPartsParam param_part = param0.PartsParam;
		
		string path;
		path = c_strTypes[0];
		SetTotalParam1(path, param.power);
		SetPartsParam1(path, param_part.power);
		SetRankParam1(path, cStatusInfo.GetRank(param.power));
		
		path = c_strTypes[1];
		SetTotalParam1(path, param.speed);
		SetPartsParam1(path, param_part.speed);
		SetRankParam1(path, cStatusInfo.GetRank(param.speed));

		path = c_strTypes[2];
		SetTotalParam1(path, param.technique);
		SetPartsParam1(path, param_part.technique);
		SetRankParam1(path, cStatusInfo.GetRank(param.technique));
		
		path = c_strTypes[3];
		SetTotalParam1(path, param.stamina);
		SetPartsParam1(path, param_part.stamina);
		SetRankParam1(path, cStatusInfo.GetRank(param.stamina));
		
		path = c_strTypes[4];
		SetTotalParam1(path, param.mental);
		SetPartsParam1(path, param_part.mental);
		SetRankParam1(path, cStatusInfo.GetRank(param.mental));
	}
	
	/// <summary>
	/// 総合パラメーター情報の設定
	/// </summary>
	private void SetTotalParam1(string strBase, uint nVal) {
		// Totals of 100000 or more are shown as 99999.
		if (nVal >= 100000) { nVal = 99999; }
		string path = strBase + "/cmn_font(before)";
		string strVal = nVal.ToString();
		SetText(path, strVal);
	}
	
	/// <summary>
	/// 増減パラメーター情報の設定
	/// </summary>
	private void SetPartsParam1(string strBase, uint nVal) {
		if (nVal >= 10000) { nVal = 9999; }
		string path = strBase + "/cmn_font(after)";
		// With an unsigned value the plus section is always used, so 0 shows as +0 and 12000 is
		// capped to +9999.
		string strVal = string.Format("{0:+##0;-##0}", nVal);
		SetText(path, strVal);
	}
	
	/// <summary>
	/// ランク情報の設定
	/// </summary>
	private void SetRankParam1(string strBase, cStatusInfo.eRank rank) {
		string path = strBase + "/cmn_font(plus)";
		// The rank is shown as its enum member name.
		string strVal = rank.ToString();
		SetText(path, strVal);
	}
	
	/// <summary>
	/// パスで指定したオブジェクトにTEXTを設定
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="text">文字列</param>
	private void SetText(string path, string text) {
		Transform target = base.transform.Find(path);
		// A missing row child is skipped without logging.
		if (target == null) { return; }
		cNguiUtl.SetLabel (target.gameObject, text);
	}

    /// <summary>
    /// パラメータ上昇下降予測を設定
    /// </summary>
    /// <param name="pow">パワーのパラメータ</param>
    /// <param name="spd">スピードのパラメータ</param>
    /// <param name="tec">テクニックのパラメータ</param>
    /// <param name="stm">スタミナのパラメータ</param>
    /// <param name="men">メンタルのパラメータ</param>
    public void SetDollParameterOutcomePrediction(int pow, int spd, int tec, int stm, int men) {
        //並んでいるから仕方無い
        string path = c_strTypes[0] + c_up_down_top_name;
        // Each stat's prediction goes to the UpDown node of its own row.
        SetUpDown(path, pow);
        path = c_strTypes[1] + c_up_down_top_name;
        SetUpDown(path, spd);
        path = c_strTypes[2] + c_up_down_top_name;
        SetUpDown(path, tec);
        path = c_strTypes[3] + c_up_down_top_name;
        SetUpDown(path, stm);
        path = c_strTypes[4] + c_up_down_top_name;
        SetUpDown(path, men);
    }

    private void SetUpDown(string strBase, int param) {
        // The UpDown node is searched for under this object by cGameObjectUtl.FindInChildren, and
        // the up and down sprites are searched for under that node.
        GameObject topObj = cGameObjectUtl.FindInChildren(gameObject, strBase);
        if (topObj != null) {
            GameObject upObj = cGameObjectUtl.FindInChildren(topObj, c_up_name);
            GameObject downObj = cGameObjectUtl.FindInChildren(topObj, c_down_name);
            // The whole marker is hidden when param is 0, and the up and down children are then
            // left as they were.
            topObj.SetActive(param != 0);
            if (param > 0) {
                if (upObj != null) {
                    upObj.SetActive(true);
                    cNguiUtl.SetLabel(upObj, "UP" + param.ToString());
                }
                if (downObj != null) {
                    downObj.SetActive(false);
                }
            } else if (param < 0) {
                if (upObj != null) {
                    upObj.SetActive(false);
                }
                if (downObj != null) {
                    downObj.SetActive(true);
                    // Abs removes the sign, so -2 shows as DM2, while a positive 3 shows as UP3.
                    cNguiUtl.SetLabel(downObj, "DM" + Mathf.Abs(param).ToString());
                }
            }
        }
    }
}

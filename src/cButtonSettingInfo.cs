using UnityEngine;

/// <summary>
/// ボタンの設定情報.
/// </summary>
public class cButtonSettingInfo {

	// ******** ******** ******** ******** 
		
	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="bDsp">If set to <c>true</c> b dsp.</param>
	/// <param name="strCap">String cap.</param>
	/// <param name="target0">Target0.</param>
	/// <param name="method0">Method0.</param>
	public cButtonSettingInfo( bool bCfg, bool bDsp, string strCap, MonoBehaviour target0, string method0 ) {
		// All values are stored as given, with no checks.
		this.Setting = bCfg;
		this.Display = bDsp;
		this.Caption = strCap;
		this.Target = target0;
		// Method is a name, not a delegate. Renaming the listener's method is therefore not caught
		// at compile time.
		this.Method = method0;
	}
	
	// ******** ******** ******** ******** 
	// public.
	
	/// <summary>
	/// 設定フラグを返す.
	/// </summary>
	/// <value><c>true</c> if this instance setting; otherwise, <c>false</c>.</value>
	public bool Setting { get; set; }
	
	/// <summary>
	/// 表示フラグを返す.
	/// </summary>
	/// <value><c>true</c> if this instance display; otherwise, <c>false</c>.</value>
	public bool Display { get; set; }
	
	/// <summary>
	/// 表示文字列.
	/// </summary>
	/// <value>The caption.</value>
	public string Caption { get; set; }

	/// <summary>
	/// リスナの参照.
	/// </summary>
	/// <value>The target.</value>
	public MonoBehaviour Target { get; set; }

	/// <summary>
	/// リスナのメソッド名.
	/// </summary>
	/// <value>The method.</value>
	public string Method { get; set; }
}

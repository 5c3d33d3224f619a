using System;
using UnityEngine;

/// <summary>
/// コスト確認ダイアログ情報.
/// </summary>
public class cCostDialogInfo
{
	/// <summary>
	/// 情報を設定する.
	/// </summary>
	public cCostDialogInfo() { }

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="strTitle">String title.</param>
	/// <param name="strMsg">String message.</param>
	/// <param name="strCfm">String cfm.</param>
	public cCostDialogInfo( string strTitle = "", string strMsg = "", string strCfm = "" )
	{
		// A call with no arguments binds to the empty constructor instead, which leaves Title,
		// Message, Confirm and IconName null. This overload leaves Caption null either way.
		this.Title = strTitle;
		this.Message = strMsg;
		this.Confirm = strCfm;
		this.IconName = string.Empty;
		// Both prices start at zero.
		this.Price1 = 0;
		this.Price2 = 0;
		
		// Buttons stay null until SetAgree, SetCancel or SetOk is called.
		this.BtnAgree = null;
		this.BtnCancel = null;
		this.BtnOk = null;
		
		// Items stay null until SetItem1 or SetItem2 is called.
		this.Item1 = null;
		this.Item2 = null;
	}

	/// <summary>
	/// タイトル表記を返す.
	/// </summary>
	/// <value>The title.</value>
	public string Title { get; set; }

	/// <summary>
	/// メッセージ文字列を返す.
	/// </summary>
	/// <value>The last message.</value>
	public string Message { get; set; }
	
	/// <summary>
	/// 決定部の文字列を返す.
	/// </summary>
	/// <value>The last message.</value>
	public string Confirm { get; set; }

	/// <summary>
	/// 追加表記を返す.
	/// </summary>
	/// <value>The caption.</value>
	public string Caption { get; set; }

	/// <summary>
	/// アイコン名を返す.
	/// </summary>
	/// <value>The name of the icon.</value>
	public string IconName { get; set; }

	/// <summary>
	/// 価格.
	/// </summary>
	/// <value>The price1.</value>
	public int Price1 { get; set; }

	/// <summary>
	/// 価格.
	/// </summary>
	/// <value>The price2.</value>
	public int Price2 { get; set; }

	/// <summary>
	/// 所持情報.
	/// </summary>
	/// <value>The item1.</value>
	public cChangeItemCountInfo Item1 { get; set; }

	/// <summary>
	/// 所持情報.
	/// </summary>
	/// <value>The item2.</value>
	public cChangeItemCountInfo Item2 { get; set; }

	/// <summary>
	/// 確認ボタンの情報を返す.
	/// </summary>
	/// <value>The button agree.</value>
	public cButtonSettingInfo BtnAgree { get; set; }

	/// <summary>
	/// キャンセルボタンの情報を返す.
	/// </summary>
	/// <value>The button cancel.</value>
	public cButtonSettingInfo BtnCancel { get; set; }

	/// <summary>
	/// Okボタンの情報を返す.
	/// </summary>
	/// <value>The button ok.</value>
	public cButtonSettingInfo BtnOk { get; set; }

	/// <summary>
	/// 確認ボタンを設定する.
	/// </summary>
	/// <param name="bCfg">If set to <c>true</c> bool cfg.</param>
	public void SetAgree( bool bCfg, bool bDsp, string strCap, MonoBehaviour target0, string method0 ) {
		// Each call replaces the previous agree button info.
		this.BtnAgree = new cButtonSettingInfo( bCfg, bDsp, strCap, target0, method0 );
	}

	/// <summary>
	/// キャンセルボタンを設定する.
	/// </summary>
	/// <param name="bCfg">If set to <c>true</c> bool cfg.</param>
	public void SetCancel( bool bCfg, bool bDsp, string strCap, MonoBehaviour target0, string method0 ) {
		// Each call replaces the previous cancel button info.
		this.BtnCancel = new cButtonSettingInfo( bCfg, bDsp, strCap, target0, method0 );
	}

	/// <summary>
	/// Okボタンを設定する.
	/// </summary>
	/// <param name="bCfg">If set to <c>true</c> bool cfg.</param>
	public void SetOk( bool bCfg, bool bDsp, string strCap, MonoBehaviour target0, string method0 ) {
		// Each call replaces the previous OK button info.
		this.BtnOk = new cButtonSettingInfo( bCfg, bDsp, strCap, target0, method0 );
	}

	/// <summary>
	/// アイテム情報を設定する.
	/// </summary>
	/// <param name="cap0">Cap0.</param>
	/// <param name="icon0">Icon0.</param>
	/// <param name="cnt1">Cnt1.</param>
	/// <param name="cnt2">Cnt2.</param>
	public void SetItem1( string cap0, string icon0, int cnt1, int cnt2 ) {
		// This overload leaves the icon atlas null.
		this.Item1 = new cChangeItemCountInfo( cap0, icon0, cnt1, cnt2 );
	}

	/// <summary>
	/// アイテム情報を設定する.
	/// </summary>
	/// <param name="cap0">Cap0.</param>
	/// <param name="icon0">Icon0.</param>
	/// <param name="cnt1">Cnt1.</param>
	/// <param name="cnt2">Cnt2.</param>
	public void SetItem1( string cap0, UIAtlas atlas0, string icon0, int cnt1, int cnt2 ) {
		// Replaces Item1, this time with an explicit atlas.
		this.Item1 = new cChangeItemCountInfo( cap0, atlas0, icon0, cnt1, cnt2 );
	}
	
	/// <summary>
	/// アイテム情報を設定する.
	/// </summary>
	/// <param name="cap0">Cap0.</param>
	/// <param name="icon0">Icon0.</param>
	/// <param name="cnt1">Cnt1.</param>
	/// <param name="cnt2">Cnt2.</param>
	public void SetItem2( string cap0, string icon0, int cnt1, int cnt2 ) {
		// This overload leaves the icon atlas null.
		this.Item2 = new cChangeItemCountInfo( cap0, icon0, cnt1, cnt2 );
	}

	/// <summary>
	/// アイテム情報を設定する.
	/// </summary>
	/// <param name="cap0">Cap0.</param>
	/// <param name="icon0">Icon0.</param>
	/// <param name="cnt1">Cnt1.</param>
	/// <param name="cnt2">Cnt2.</param>
	public void SetItem2( string cap0, UIAtlas atlas0, string icon0, int cnt1, int cnt2 ) {
		// Replaces Item2, this time with an explicit atlas.
		this.Item2 = new cChangeItemCountInfo( cap0, atlas0, icon0, cnt1, cnt2 );
	}
}

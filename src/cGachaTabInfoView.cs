using UnityEngine;

/// <summary>
/// ガチャシーン用のタブ情報ビュークラス。
/// </summary>
public class cGachaTabInfoView : cTabInfoView
{
	/// <summary>
	/// タブのプレフィックス
	/// </summary>
	public string TabNamePrefix = "Button_";
	
	/// <summary>
	/// 指定したタブに遷移する。
	/// </summary>
	/// <param name='nextTabType'>遷移先のタブ</param>
	public override void ChangeTab (string nextTabType)
	{
		Debug.Log ("ChangeTab[{0}]", nextTabType);
		// Unlike the friend tabs, this looks through all descendants, including inactive ones.
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
		foreach( UIButton uiButton in buttons )
		{
			// Button names carry TabNamePrefix, so "Ranking" matches a button named
			// "Button_Ranking".
			bool active = ( uiButton.name.Equals(TabNamePrefix + nextTabType) );
			uiButton.enabled = true;
			SetButtonSprite( uiButton, MakeSpriteName(GetTabType(uiButton.name), active) );
		}
	}
	
	/// <summary>
	/// スプライト名作成
	/// </summary>
	/// <param name="tabType">タブ種別</param>
	/// <param name="active">アクティブフラグ</param>
	/// <returns>スプライト名</returns>
	public string MakeSpriteName(string tabType, bool active)
	{
		// Example: tab "Ranking" gives "tab_btn_Ranking_on" or "tab_btn_Ranking_off".
		string activeString = ( active == false ) ? "off" : "on";
		return string.Format("tab_btn_{0}_{1}", tabType, activeString);
	}
	
	/// <summary>
	/// ボタン名からタブ種別を取得する。
	/// </summary>
	/// <param name='tabName'>ボタン名</param>
	/// <returns>タブ種別</returns>
	protected override string GetTabType( string tabName )
	{
		// Replace removes the prefix wherever it appears in the name, not only at the start.
		return tabName.Replace( TabNamePrefix, string.Empty );
	}

	/// <summary>
	/// 指定したタブポタンを無効化する
	/// </summary>
	/// <param name='tabType'>タブ種別</param>
	/// <param name='flag'><c>true</c> if flag; otherwise, <c>false</c>.</param>
	public void EnableButton(string tabType, bool flag)
	{
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
		foreach( UIButton uiButton in buttons )
		{
			if ( uiButton.name.Equals(TabNamePrefix + tabType) )
			{
				cButtonUtl.ChangeButtonActive( uiButton, flag, false );
			}
		}
	}
}

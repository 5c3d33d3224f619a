/*
 * Friend-scene tab strip in which each direct child carrying a UIButton is a tab, and the child's
 * name is its tab type. ChangeTab re-enables every such button, gives the one named nextTabType
 * its plain sprite and gives the others the _OFF sprite. EnableButton switches only the buttons
 * with the given name.
 */
using UnityEngine;

/// <summary>
/// フレンドシーン用のタブ情報ビュークラス。
/// </summary>
public class cFriendTabInfoView : cTabInfoView
{
	/// <summary>
	/// 指定したタブに遷移する。
	/// </summary>
	/// <param name='nextTabType'>遷移先のタブ</param>
	public override void ChangeTab (string nextTabType)
	{
		Debug.Log ("ChangeTab[{0}]", nextTabType);
		int childCount = this.transform.childCount;
		
		Transform child = null;
		UIButton uiButton = null;
		for (int i = 0; i < childCount; i++)
		{
			child = this.transform.GetChild(i);
			if( child == null )
			{
				continue;
			}
			
			uiButton = child.GetComponent<UIButton>();
			if( uiButton == null )
			{
				continue;
			}
			
			// Exact, case-sensitive name match; an unknown nextTabType turns every tab off.
			bool active = ( uiButton.name.Equals(nextTabType) );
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
		// Example: tab "List" gives cmn_tab02_List when active and cmn_tab02_List_OFF otherwise.
		string activeString = ( active == false ) ? "_OFF" : string.Empty;
		return string.Format("cmn_tab02_{0}{1}", tabType, activeString);
	}
	
	/// <summary>
	/// ボタン名からタブ種別を取得する。
	/// </summary>
	/// <param name='tabName'>ボタン名</param>
	/// <returns>タブ種別</returns>
	protected override string GetTabType( string tabName )
	{
		return tabName;
	}

	/// <summary>
	/// 指定したタブポタンを無効化する
	/// </summary>
	/// <param name='tabType'>タブ種別</param>
	/// <param name='flag'><c>true</c> if flag; otherwise, <c>false</c>.</param>
	public void EnableButton(string tabType, bool flag)
	{
		int childCount = this.transform.childCount;
		
		Transform child = null;
		UIButton uiButton = null;
		for (int i = 0; i < childCount; i++)
		{
			child = this.transform.GetChild(i);
			if( child == null )
			{
				continue;
			}
			
			uiButton = child.GetComponent<UIButton>();
			if( uiButton == null )
			{
				continue;
			}
			
			// Every child with this name is changed, so duplicates all switch together.
			if ( uiButton.name.Equals(tabType) )
			{
				cButtonUtl.ChangeButtonActive( uiButton, flag, false );
			}
		}
	}
}

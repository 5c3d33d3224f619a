using UnityEngine;

/// <summary>
/// メニューキャラ選択ボタン情報.
/// </summary>
public class cChrSelectButtonInfo
{
	// ******** ******** ******** ******** 

	public cChrSelectButtonInfo( string strChrId )
	{
		this.ChrId = strChrId;

		// MenuDoll stays null until the caller assigns it.
		this.MenuDoll = null;
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// キャラIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public string ChrId { get; set; }

	/// <summary>
	/// メニュードールを返す.
	/// </summary>
	/// <value>The menu dol.</value>
	public cMenuDoll MenuDoll { get; set; }
}

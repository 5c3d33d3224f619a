using UnityEngine;

/// <summary>
/// 所持個数変化情報.
/// </summary>
public class cChangeItemCountInfo
{
	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="cap0"></param>
	/// <param name="icon0"></param>
	/// <param name="cnt1"></param>
	/// <param name="cnt2"></param>
	public cChangeItemCountInfo( string cap0, string icon0, int cnt1, int cnt2 )
	{
		// This form leaves IconAtlas null; the other overload sets it.
		this.Caption = cap0;
		this.IconAtlas = null;
		this.IconName = icon0;
		// Count1 is the count before the change and Count2 the count after. For example, spending
		// 3 from 10 gives 10 and 7.
		this.Count1 = cnt1;
		this.Count2 = cnt2;
	}

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="cap0"></param>
	/// <param name="icon0"></param>
	/// <param name="cnt1"></param>
	/// <param name="cnt2"></param>
	public cChangeItemCountInfo( string cap0, UIAtlas atlas0, string icon0, int cnt1, int cnt2 )
	{
		// The same as the first overload, but with an explicit atlas for the icon.
		this.Caption = cap0;
		this.IconAtlas = atlas0;
		this.IconName = icon0;
		this.Count1 = cnt1;
		this.Count2 = cnt2;
	}

	/// <summary>
	/// 表記.
	/// </summary>
	/// <value>The caption.</value>
	public string Caption { get; set; }

	/// <summary>
	/// 画像名.
	/// </summary>
	/// <value>The name of the icon.</value>
	public string IconName { get; set; }

	/// <summary>
	/// 画像アトラス.
	/// </summary>
	/// <value>The icon atlas.</value>
	public UIAtlas IconAtlas { get; set; }

	/// <summary>
	/// 変更前.
	/// </summary>
	/// <value>The count1.</value>
	public int Count1 { get; set; }

	/// <summary>
	/// 変更後.
	/// </summary>
	/// <value>The count2.</value>
	public int Count2 { get; set; }
}

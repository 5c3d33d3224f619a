using UnityEngine;

/// <summary>
/// 会話パネルのクラス.
/// </summary>
public class cSpeakPanelInfoView : MonoBehaviour
{
	/// <summary>
	/// 会話パネルをセット
	/// </summary>
	/// <param name="info">情報</param>
	public void SetSpeakPanelInfo( cSpeakPanelInfo info )
	{
		// キャラ名セット
		SetCharaName( info.CharaName );

		// テキストセット
		SetText( info.Text );
	}

	/// <summary>
	/// キャラ名をセット
	/// </summary>
	/// <param name="charaName">キャラ名</param>
	private void SetCharaName( string charaName )
	{
		// The labels are found by exact child name, so renaming them in the prefab leaves the
		// panel blank.
		Transform uiTrans = transform.Find( "cmn_font(name)" );
		cNguiUtl.SetLabel( uiTrans, charaName );
	}

	/// <summary>
	/// テキストをセット
	/// </summary>
	/// <param name="text">テキスト</param>
	private void SetText( string text )
	{
		Transform uiTrans = transform.Find( "cmn_font(info)" );
		cNguiUtl.SetLabel( uiTrans, text );
	}
}

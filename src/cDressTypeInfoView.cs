/*
 * Shows a dress's type in two parts, an icon and a description, taken from a cPartsInfo. Each part
 * is skipped when its UI reference is missing.
 */
using UnityEngine;

// ドレスの情報を持つView クラス
public class cDressTypeInfoView : MonoBehaviour {
	
	//--------------------
	[SerializeField] private UISprite mObjTypeIcon;
	[SerializeField] private UILabel mObjTypeDescription;

	public void SetTypeInfo( cPartsInfo partsInfo )
	{
		SetSprite( partsInfo );
		SetDescription( partsInfo );
	}
	
	/// <summary>ドレスのタイプアイコンをセットする</summary>
	private void SetSprite( cPartsInfo partsInfo )
	{
		if( mObjTypeIcon == null )	{	return;		}

		// Only the first icon name is used; a null or empty list hides the icon.
		var iconList = partsInfo.DressTypeIconNames;		// タイプアイコンリスト

		// アイコンが1つも無い場合は何もしない
		if( iconList == null || iconList.Count <= 0 )
		{
			mObjTypeIcon.gameObject.SetActive( false );
			return;
		}

		mObjTypeIcon.gameObject.SetActive( true );

		// ひとまずリストの0番目を使用する
		cSpriteUtl.SetSprite( mObjTypeIcon.gameObject, iconList[ 0 ] );
	}

	/// <summary>ドレスのタイプの説明文をセットする</summary>
	private void SetDescription( cPartsInfo partsInfo )
	{
		if( mObjTypeDescription == null )	{	return;		}
		
		var description = partsInfo.DressTypeDescriptions;				// タイプ説明文

		if( string.IsNullOrEmpty( description ) )
		{
			// An empty description leaves the previous text in place.
			return ;
		}

		mObjTypeDescription.text = description;
	}
}

/*
 * Fills one panel's icon and label from an item, part or skill record. Each public Set method sets
 * the icon on mIconObject first and then writes a name or item text into mTextObject's UILabel.
 * ClearTransfrom resets the panel's local placement.
 */
using UnityEngine;

public class cGeneralPanelInfoView : MonoBehaviour
{

	
	//アイコンオブジェクト
	public GameObject mIconObject;

	//テキストオブジェクト
	public GameObject mTextObject;

	public void SetPanelInfo(cItemInfo info)
	{

		//アイコンの設定
		SetIcon(info);

		//テキストの設定
		SetText(info.MakeItemInfoText());
	}
	
	private void SetIcon(cItemInfo info)
	{
		//void チェック
		if(info == null){ return; }

		//アイコンがスプライトか
		bool is_sprite = info.ItemType != EvviNix.Game.Const.eItemType.PART;

		//アイコンのスプライト
		UISprite sprite = mIconObject.GetComponent<UISprite>();
		// PART items are drawn as a texture and every other item type as a sprite. Both components
		// are toggled so only one of them renders on the shared icon object, which must carry both
		// a UISprite and a UITexture.
		sprite.enabled = is_sprite;

		//アイコンのテクスチャ
		UITexture texture = mIconObject.GetComponent<UITexture>();
		texture.enabled = !is_sprite;


		if(info.ItemType == EvviNix.Game.Const.eItemType.PART){
			//テクスチャで描画
			texture.mainTexture = cIconUtl.LoadDressIcon( (int)info.ItemNo, eIconSize.Icon128 );
		}else{
			
			//アトラス
			UIAtlas atlas = info.IconAtlas;
			// The atlas is replaced only when the item supplies one; otherwise the sprite name is
			// looked up in whatever atlas the icon already has.
			if(atlas != null){
				cSpriteUtl.SetAtlas( mIconObject, atlas );
			}
				//スプライトの差し替え
			cSpriteUtl.SetSprite( mIconObject, info.IconName );
			  
		}
			

		
	}

	private void SetText(string text)
	{
		//void チェック
		if(mTextObject == null){ return; }


	   UILabel label = mTextObject.GetComponent<UILabel>();
		if( label == null ){ return; }

		label.text = text;
	}

	
	/// <summary>
	/// Transformのクリア
	/// </summary>
	public void ClearTransfrom()
	{

		//位置
		transform.localPosition =  Vector3.zero;

		//角度
		transform.localRotation =  Quaternion.identity;
		
		//サイズ
		transform.localScale =  Vector3.one;	
		
	}

	private void SetPartsIcon ( cPartsInfo prt0 )
	{
		// The icon utility is handed the icon object's parent rather than the icon object itself.
		cIconUtl.SetIcon (mIconObject.transform.parent.gameObject, prt0);
	}
	
	
	public void SetPartsPanel( cPartsInfo  prt0 )
	{
		SetPartsIcon (prt0);


		//テキストの設定
		SetText( prt0.Name );
	}

	private void SetSkillIcon ( cSkillData skl0 )
	{
		// The same fixed sprite name is set for every skill, whatever skl0 holds.
		string prefix = "para_06_icoB";
		cSpriteUtl.SetSprite (mIconObject, prefix);
	}
	
	
	public void SetSkillPanel( cSkillData  skl0 )
	{

		CustomDebug.Log(skl0.ToString());
		CustomDebug.Log(skl0.Name);
		SetSkillIcon (skl0);
		
		
		//テキストの設定
		SetText( skl0.Name );


	}



}

/*
 * Draws one stamp-card cell. The cell is either a dress-part icon through cDressIconInfoView or a
 * plain item icon with a count label under iconInfoObj, plus a sheet number and a got-stamp mark.
 * Callers either call SetIconAtlas and then the one-argument SetItemInfo, or pass the atlases to
 * the four-argument overload. Each item path shows one of the two views and hides the other.
 */
using System;
using UnityEngine;
using EvviNix.Game;

public class cStampIcon : MonoBehaviour {

	private const string mMultiItemBoxSpriteName = "cmn_ico27";

	public cDressIconInfoView dressIconInfoView;
	public GameObject         iconInfoObj;

	public GameObject         stampObj;

	public UILabel indexLabel;

	/// <summary>
	/// This is the atlas the one-argument SetItemInfo uses for plain items. If it was never set,
	/// the sprite keeps the atlas it already has.
	/// </summary>
	private UIAtlas m_iconAtlas;

	// Use this for initialization
	void Awake () {

	}

	public void SetIconAtlas( UIAtlas atlas0 )
	{
		m_iconAtlas = atlas0;
	}

	public void SetItemInfo( cItemInfo item )
	{
		if (item == null) {
			return;
		}

		// Parts are drawn by the dress view, which needs the item to be a cPartsInfo. If the cast
		// fails, the error is logged and nothing more is set.
		if( item.ItemType.Equals(EvviNix.Game.Const.eItemType.PART) )
		{
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( true );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (false);
			}
			
			string item_id = item.ItemId;
			
			cPartsInfo parts = item as cPartsInfo;
			if( parts == null ){
				Debug.LogError( "no cPartsInfo. id:" + item_id );
				return;
			}

			if( dressIconInfoView != null ){
				dressIconInfoView.SetInfo( parts );
			}
		}
		else{
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( false );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (true);
			}

			UISprite icon = iconInfoObj.transform.FindChild("Sprite (icon_Item01)").GetComponent<UISprite> ();
			if (icon != null && item.IconName != null) {
				if( m_iconAtlas != null ){
					icon.atlas = m_iconAtlas;
				}
				icon.spriteName = item.IconName;
			}

			Transform num = iconInfoObj.transform.FindChild("Label(number)");
			if( num != null ){
				// The count is prefixed with a multiplication sign, so ItemNum 5 is shown as "×5".
				cNguiUtl.SetLabel( num.gameObject, "×" + item.ItemNum.ToString() );
			}
		}
	}

	public void SetItemInfo( cItemInfo item, bool isMultiItem, UIAtlas multiItemAtlas, UIAtlas singleItemAtlas )
	{
		// A null item is drawn as an empty cell. The icon object stays on, but its sprite and
		// number children are hidden.
		if (item == null) {
			// アイテムIDが記入されていないマスは無し表示へ
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( false );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (true);
			}

			Transform icon = iconInfoObj.transform.FindChild("Sprite (icon_Item01)");
			if( icon != null ){
				icon.gameObject.SetActive(false);
			}

			Transform num = iconInfoObj.transform.FindChild("Label(number)");
			if( num != null ){
				num.gameObject.SetActive(false);
			}

			return;
		}

		// A cell holding several items shows one box sprite from multiItemAtlas and no count. This
		// check comes before the part check, so a multi-item cell never uses the dress view.
		if( isMultiItem )
		{
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( false );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (true);
			}

			UISprite icon = iconInfoObj.transform.FindChild("Sprite (icon_Item01)").GetComponent<UISprite> ();
			if (icon != null && item.IconName != null) {
				icon.atlas = multiItemAtlas;
				icon.spriteName = mMultiItemBoxSpriteName;
			}

			Transform num = iconInfoObj.transform.FindChild("Label(number)");
			if( num != null ){
				num.gameObject.SetActive(false);
			}
			return;
		}

		if( item.ItemType.Equals(EvviNix.Game.Const.eItemType.PART) )
		{
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( true );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (false);
			}
			
			string item_id = item.ItemId;
			
			cPartsInfo parts = item as cPartsInfo;
			if( parts == null ){
				Debug.LogError( "no cPartsInfo. id:" + item_id );
				return;
			}
			
			if( dressIconInfoView != null ){
				dressIconInfoView.SetInfo( parts );
			}
		}
		else{
			if( dressIconInfoView != null ){
				dressIconInfoView.gameObject.SetActive( false );
			}
			if (iconInfoObj != null) {
				iconInfoObj.SetActive (true);
			}
			
			UISprite icon = iconInfoObj.transform.FindChild("Sprite (icon_Item01)").GetComponent<UISprite> ();
			if (icon != null && item.IconName != null) {
				// In this overload the atlas comes from the argument, not from SetIconAtlas.
				icon.atlas = singleItemAtlas;
				icon.spriteName = item.IconName;
			}
			
			Transform num = iconInfoObj.transform.FindChild("Label(number)");
			if( num != null ){
				cNguiUtl.SetLabel( num.gameObject, "×" + item.ItemNum.ToString() );
			}
		}
	}

	public void SetSheetIndex( int index )
	{
		if (indexLabel != null) {
			// Pads to three digits: 5 gives "005", 42 gives "042", and 1234 stays "1234".
			indexLabel.text = index.ToString ("00#");
		}
	}

	public void SetGotStamp()
	{
		if (stampObj != null) {
			stampObj.gameObject.SetActive (true);
		}
	}

}

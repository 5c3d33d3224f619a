/*
 * Single-select scene: a touch on any list button counts as the decision at once. The touched item
 * is written to temporary storage, with parts saved under "SelectDressItem" and materials under
 * "SelectMaterialItem". Nothing else happens in this class after the save.
 */
using UnityEngine;

/*
	アイテム選択（単一選択）
	柔軟な切り替えは出来ないので、完全に背景ごと入れ替える様になります
*/
public class cScrItemSelectSingle : cScrItemSelectBase {

	// シーンがスタートし、スタートアニメーションも完了した時の処理
	public override
	void
		SceneStartNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneStartNortifyMessage(listener);

		this.Invoke("_Init", 0.0f);
	}

	private
	void
		_Init()
	{
		SetActiveUIButton(true);
		SetOverLimitDressButton();
	}

	private
	void
		End()
	{
	}

	/*
		ボタンが押された
	*/
	protected
	override
	void
		ButtonTouch()
	{
		// There is no separate confirm step; the touch itself triggers Decide.
		Decide();
	}

	/*
		選択したアイテムの一時保存
	*/
	private
	void
		SaveSelectItem(
			UILongPressEvent	button
		)
	{
		cItemInfo itemInfo = null;
		cDressInfoViewSimple dressInfoView = button.GetComponentInChildren<cDressInfoViewSimple>();
		if(dressInfoView != null) {
			itemInfo = dressInfoView.GetInfo();
		}

		cMaterialInfoViewSimple materialInfoView = button.GetComponentInChildren<cMaterialInfoViewSimple>();
		if(materialInfoView != null) {
			// If a button holds both view types, the material info wins because it is checked
			// second.
			itemInfo = materialInfoView.GetInfo();
		}

		if(itemInfo == null) {
			return;
		}

		// Items that are neither parts nor materials are not saved.
		if(itemInfo is cPartsInfo) {
			cPartsInfo partsInfo = itemInfo as cPartsInfo;
			SingletonFactory<cTemporaryStorage>.getInstance().Save("SelectDressItem", partsInfo);
		} else if(itemInfo is cMaterialInfo) {
			cMaterialInfo materialInfo = itemInfo as cMaterialInfo;
			SingletonFactory<cTemporaryStorage>.getInstance().Save("SelectMaterialItem", materialInfo);
		}
	}

	/*
		決定ボタンが押された
	*/
	protected
	virtual
	void
		Decide()
	{
		// 呼ばれたオブジェクトから結果を取り出す
		UILongPressEvent button = UILongPressEvent.current;
		// UILongPressEvent.current is read here, so Decide only finds an item while a button event
		// is being handled.
		SaveSelectItem(button);
	}
}

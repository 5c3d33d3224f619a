using UnityEngine;

/// <summary>
/// Base for item buttons holding their info. SetMask does nothing here; subclasses apply the mask.
/// </summary>
public class cItemButtonInfoView : MonoBehaviour {
	//------------------------------------------------------
	/// <summary>
	/// アイテム情報
	/// </summary>
	protected cItemInfo mItemInfo;
	//------------------------------------------------------
	/// <summary>
	/// アイテム情報を設定
	/// </summary>
	protected void SetInfo(cItemInfo info) {
		mItemInfo = info;
	}
	//------------------------------------------------------
	/// <summary>
	/// アイテム情報を取得
	/// </summary>
	/// <returns></returns>
	public cItemInfo GetInfo() {
		return mItemInfo;
	}
	//------------------------------------------------------
	/// <summary>
	/// マスクの調整　または選択可能にする
	/// </summary>
	public virtual void SetMask(bool bMask) {
	}
}

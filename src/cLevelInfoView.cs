/*
 * Writes a cLevelInfo into labels, a fill bar and a max-level marker found by child paths under
 * this object. SetPath must be called first; any path left empty, or not found under the
 * transform, makes that part silently do nothing.
 */
using UnityEngine;

/// <summary>
/// レベル情報表示クラス
/// </summary>
public class cLevelInfoView : MonoBehaviour {
	//------------------------------------------------------
	protected string mLevelObjectName;
	protected string mExpObjectName;
	protected string mNextExpObjectName;
	protected string mExpBarObjectName;
	protected string mLevelMaxObjectName;
	//------------------------------------------------------
	/// <summary>
	/// ビュー取得情報設定
	/// </summary>
	public void SetPath(string lvPath = "", string expPath = "", string nextExpPath = "", string expBarPath = "", string lvMaxPath = "") {
		mLevelObjectName = lvPath;
		mExpObjectName = expPath;
		mNextExpObjectName = nextExpPath;
		mExpBarObjectName = expBarPath;
		mLevelMaxObjectName = lvMaxPath;
	}
	//------------------------------------------------------
	/// <summary>
	/// レベル情報から値を設定
	/// </summary>
	public void SetLevelInfo(cLevelInfo info) {
		this.SetLevel(info.Level);
		// Distinct paths show exp and remaining exp in two labels; equal paths, including both
		// empty, put a combined "Exp/NextExp" such as "120/300" in the exp label.
		if( mExpObjectName != mNextExpObjectName ) {
			this.SetExp(info.Exp.ToString());
			this.SetNextNeedExp(info.NextNeedExp.ToString());
		}
		else {
			string mstr = string.Format("{0}/{1}", info.Exp, info.NextExp);
			this.SetExp(mstr);
		}
		this.SetExpBar(info.ExpRate);
		// The max marker is shown once Level reaches or exceeds LevelMax and hidden otherwise.
		this.SetLevelMax(info.Level >= info.LevelMax);
	}
	//------------------------------------------------------
	/// <summary>
	/// レベル表示
	/// </summary>
	/// <param name="lv"></param>
	private void SetLevel(int lv) {
		if( string.IsNullOrEmpty(mLevelObjectName) ) return;
		Transform lvTr = this.transform.Find(mLevelObjectName);
		if( lvTr == null ) return;
		cNguiUtl.SetLabel(lvTr.gameObject, lv.ToString());
	}
	//------------------------------------------------------
	/// <summary>
	/// Exp表示
	/// </summary>
	/// <param name="exp"></param>
	private void SetExp(string exp) {
		if( string.IsNullOrEmpty(mExpObjectName) ) return;
		Transform lvTr = this.transform.Find(mExpObjectName);
		if( lvTr == null ) return;
		cNguiUtl.SetLabel(lvTr.gameObject, exp);
	}
	//------------------------------------------------------
	/// <summary>
	/// NextNeedExp表示
	/// </summary>
	/// <param name="needExp"></param>
	private void SetNextNeedExp(string needExp) {
		if( string.IsNullOrEmpty(mNextExpObjectName) ) return;
		Transform lvTr = this.transform.Find(mNextExpObjectName);
		if( lvTr == null ) return;
		cNguiUtl.SetLabel(lvTr.gameObject, needExp);
	}
	//------------------------------------------------------
	/// <summary>
	/// ExpBar
	/// </summary>
	/// <param name="rate"></param>
	protected virtual void SetExpBar(float rate) {
		if( string.IsNullOrEmpty(mExpBarObjectName) ) return;
		Transform lvTr = this.transform.Find(mExpBarObjectName);
		if( lvTr == null ) return;
		UISprite sprite = lvTr.GetComponent<UISprite>();
		if( sprite == null ) return;
		// The rate is used as the fill fraction unchanged, so the caller supplies it already
		// scaled.
		sprite.fillAmount = rate;
	}
	//------------------------------------------------------
	/// <summary>
	/// レベルMAXの場合表示
	/// </summary>
	/// <param name="bMax"></param>
	private void SetLevelMax(bool bMax) {
		if( string.IsNullOrEmpty(mLevelMaxObjectName) ) return;
		Transform lvMaxTr = this.transform.Find(mLevelMaxObjectName);
		if( lvMaxTr == null ) return;
		// The marker is toggled by active state, so it also hides anything under it.
		lvMaxTr.gameObject.SetActive(bMax);
	}
}

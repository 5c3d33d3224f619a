/*
 * Removes a scenario effect that an earlier effect step registered. SetInfo keeps a reference to
 * the shared effect dictionary and the step's Uid. When played, a coroutine looks up that Uid,
 * drops it from the dictionary and destroys the stored template object. Because the dictionary is
 * shared, a looping effect step with the same Uid finds nothing on its next pass and stops
 * spawning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class cScnSeqDelEffView : cScnSeq1View 
{
	//==============================================================================
	// 変数
	//==============================================================================
	private	bool								mbMoving			= false;
	private	int									mUid				= 0;

	private Dictionary <int, GameObject>		mDictEffect			= null;

	//==============================================================================
	// 関数
	//==============================================================================

	//------------------------------------------------------------------------------
	// ・コンストラクタを作成する
	//------------------------------------------------------------------------------
	public	cScnSeqDelEffView()
		: base()
	{
	}

	//------------------------------------------------------------------------------
	// ・エフェクト削除情報を指定する
	//------------------------------------------------------------------------------
	public	void	SetInfo(zScn.oScnSeqDelEff scnSeq, Dictionary<int, GameObject> objDict, cStagingBaseCamera stagingCamera, Dictionary <int, GameObject> dicEff)
	{
		this.SetInfo(scnSeq);
		// The field refers to the same dictionary object that was passed in, so a removal here is
		// seen by every view holding it.
		this.mDictEffect			= dicEff;

		this.mUid					= scnSeq.Uid;
	}

	//##############################################################################
	// シナリオシーケンス処理
	//##############################################################################

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	protected override void PlayProcess()
	{
		// コルーチンを開始する
		this.StartCoroutine(this.co_PlayProcess());
	}

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	private	IEnumerator	co_PlayProcess()
	{
		this.mbMoving	= false;

		// A Uid with no entry, such as one already deleted, is skipped without error.
		if (this.mDictEffect.ContainsKey(mUid)) {
			GameObject eff0		= this.mDictEffect[mUid];
			// The entry is removed before Destroy, so it never points at a destroyed object.
			this.mDictEffect.Remove(mUid);
			Destroy(eff0);
			eff0		= null;
		}

		this.mbMoving	= false;
		yield return null;
	}

	//------------------------------------------------------------------------------
	// ・終了条件を指定する。
	//------------------------------------------------------------------------------
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}
}

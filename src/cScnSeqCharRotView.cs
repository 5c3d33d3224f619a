/*
 * Turns a scenario character's local Euler angles from zero to a target over the step's duration,
 * as the rotation counterpart of the move step. A coroutine scales the target angles linearly each
 * frame. It holds mbMoving true, so IsPlayProcess keeps the step alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScnSeqCharRotView : cScnSeqChar1View
{
	//==============================================================================
	// 変数
	//==============================================================================
	private	bool			mbMoving	= false;
	private	Vector3			mMoveRot;

	//==============================================================================
	// 関数
	//==============================================================================

	// ・コンストラクタを作成する
	public	cScnSeqCharRotView()
		: base()
	{
	}

	// ・キャラ情報を指定する
	public	void	SetInfo(zScn.oScnSeqCharRot scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		this.mMoveRot	= scnSeq.GetRot();
	}

	//##############################################################################
	// シナリオシーケンス処理
	//##############################################################################

	// ・移動中コルーチン
	protected	override	void	PlayProcess()
	{
		// コルーチンを開始する
		this.StartCoroutine(this.co_PlayProcess());
	}

	// ・移動中コルーチン
	private	IEnumerator	co_PlayProcess()
	{
		// 移動中にする
		this.mbMoving	= true;

		cCharacter	chara	= Chara;
		if (chara != null) {
			float	time	= 0.0f;
			// A zero or near-zero duration applies the angles at once, without dividing by the
			// duration.
			if (mDuration <= float.Epsilon) {
				chara.transform.localEulerAngles	= mMoveRot;
			}
			else {
				while (time < mDuration) {
					float	rate	= time / mDuration;
					// Each axis is scaled from zero on its own, so target (0,90,0) over 2 seconds
					// gives (0,45,0) at 1 second.
					chara.transform.localEulerAngles	= new Vector3(mMoveRot.x * rate, mMoveRot.y * rate, mMoveRot.z * rate);
					time	+= Time.deltaTime;
					yield return null;
				}

				// The loop stops with rate just under 1, so the exact target angles are applied at
				// the end.
				chara.transform.localEulerAngles	= mMoveRot;
			}
		}

		// 移動中を解除する
		this.mbMoving	= false;
		yield return null;
	}
	
	// ・終了条件を指定する。
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}
}

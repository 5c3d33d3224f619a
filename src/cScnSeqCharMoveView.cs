/*
 * Moves a scenario character's local position from the zero vector to a target over the step's
 * duration. PlayProcess starts a coroutine that interpolates linearly each frame. It holds
 * mbMoving true, so IsPlayProcess keeps the step running until the move ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScnSeqCharMoveView : cScnSeqChar1View
{
	//==============================================================================
	// 変数
	//==============================================================================
	private	bool			mbMoving	= false;
	private	Vector3			mMovePos;

	//==============================================================================
	// 関数
	//==============================================================================

	// ・コンストラクタを作成する
	public	cScnSeqCharMoveView()
		: base()
	{
	}

	// ・移動情報を指定する
	public	void	SetInfo(zScn.oScnSeqCharMove scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		this.mMovePos	= scnSeq.GetPos();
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
			// A zero or near-zero duration jumps straight to the target and avoids dividing by the
			// duration.
			if (mDuration <= float.Epsilon) {
				chara.transform.localPosition	= mMovePos;
			}
			else {
				while (time < mDuration) {
					float	rate	= time / mDuration;
					// The start is always the origin, not the current position. With target
					// (2,0,4) and duration 1, at time 0.5 the position is (1,0,2).
					chara.transform.localPosition	= new Vector3(mMovePos.x * rate, mMovePos.y * rate, mMovePos.z * rate);
					// Time advances by the rendered frame's delta, so the real length of
					// the move matches the duration.
					time	+= Time.deltaTime;
					yield return null;
				}

				// The loop exits with rate just under 1, so the exact target is set at the end.
				chara.transform.localPosition	= mMovePos;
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

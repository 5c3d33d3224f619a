/*
 * Plays one motion on a scenario character, either at once or after the character's current motion
 * ends. SetInfo copies the motion id, variation and the wait and no-facial flags through a
 * coroutine that clears mbLoading before its first yield. PlayProcess then loads the motion and
 * plays it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScnSeqCharMotionView : cScnSeqChar1View
{
	#region member

	private	bool			mbMoving	= false;
	private	bool			mbMotWait	= false;
	private	bool			mbNoFacial	= false;

	private	int				mMotId		= 0;
	private	int				mVarNum		= 0;

	#endregion

	public	cScnSeqCharMotionView()
		:	base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqCharMotion scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		this.StartCoroutine(this.co_SetInfo(scnSeq, objDict));
	}

	private	IEnumerator	co_SetInfo(zScn.oScnSeqCharMotion scnSeq, Dictionary<int, GameObject> objDict)
	{
		this.mbLoading	= true;

		this.mMotId		= scnSeq.MotId;
		this.mVarNum	= scnSeq.VarNum;
		// Any nonzero Wait or NoF counts as true.
		this.mbMotWait	= (scnSeq.Wait == 0) ? false : true;
		this.mbNoFacial	= (scnSeq.NoF == 0) ? false : true;

		this.mbLoading	= false;

		yield return null;
	}

	protected	override	void	PlayProcess()
	{
		if (this.mbMotWait == true) {	// 移動終了後
			this.StartCoroutine(this.co_PlayProcess());
		}
		else {
			this.PlayMotion();
		}
	}

	private	IEnumerator	co_PlayProcess()
	{
		this.mbMoving	= true;

		cCharacter		chara	= Chara;
		if (chara != null) {
			// Polls once per frame until isPlayEnd reports that the running motion has finished;
			// only then does the new motion start.
			while (chara.isPlayEnd() == false) {
				yield return null;
			}
			this.PlayMotion();
		}

		this.mbMoving	= false;
	}

	private	void	PlayMotion()
	{
		cCharacter		chara	= Chara;
		if (chara != null) {
			Debug.Log("chara:{0} motId:{1} var:{2}", chara.Appear.m_doll, this.mMotId, this.mVarNum);
			// The motion data is loaded right before Play on every call.
			chara.LoadMotion(this.mMotId, this.mVarNum);
			chara.Play(this.mMotId, this.mVarNum, -1.0f, this.mbNoFacial);
		}
	}

}

/*
 * Points a scenario character's gaze at a target over the step's duration. SetInfo picks the
 * target from objDict when scnSeq.Target is nonzero; otherwise it uses the Camera under the
 * staging camera object. PlayProcess can narrow the target to a named bone, then hands it to
 * SetEyeTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScnSeqCharLookView : cScnSeqChar1View
{
	//==============================================================================
	// 変数
	//==============================================================================
	private	GameObject		mTarget		= null;
	private	string			mBone		= null;

	//==============================================================================
	//!	@~english
	//!	@brief	ctor/dtor
	//!	@~japanese
	//!	@brief	コンストラクタ
	//==============================================================================
	public	cScnSeqCharLookView()
	{
	}

	//==============================================================================
	//!	@~english
	//!	@brief	SetInfo
	//!	@~japanese
	//!	@brief	SetInfo
	//==============================================================================
	public	void	SetInfo(zScn.oScnSeqCharLook scnSeq, Dictionary<int, GameObject> objDict, cStagingBaseCamera stagingCamera)
	{
		this.SetInfo(scnSeq, objDict);
		if (scnSeq.Target != 0) {
			// Indexing throws KeyNotFoundException if no earlier step registered this Target.
			this.mTarget	= objDict[scnSeq.Target];
			this.mBone		= scnSeq.Bone;
		}
		else {
			Camera	cam	= stagingCamera.CameraObj.GetComponentInChildren<Camera>();
			if (cam != null) {
				this.mTarget= cam.gameObject;
			}
		}
	}

	//------------------------------------------------------------------------------
	protected override void PlayProcess()
	{
		cCharacter	chara	= Chara;
		GameObject	obj		= this.mTarget;
		if (chara != null) {
			// On a breakable character, a default eye target object is destroyed before it is
			// replaced, so it does not linger.
			if (chara.isUnbreakable == false && chara.IsDefaultEyeTarget() == true) {
				Destroy(chara.GetEyeTarget());
			}
			if (string.IsNullOrEmpty(this.mBone) == false) {
				obj	= cGameObjectUtl.FindInChildren(obj, this.mBone);
			}

			chara.SetEyeTarget(obj, mDuration);
		}
	}
}

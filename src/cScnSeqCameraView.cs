/*
 * Drives the shared staging camera, and may play a camera animation tied to the player character.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqCameraView : cScnSeq1View 
{
	private cStagingBaseCamera mCamera;
	
	private oScnSeqCamera mScnSeq;
	private GameObject    mCharaObj;
	
	public void SetInfo(oScnSeqCamera scnSeq, Dictionary<int, GameObject> objDict, cStagingBaseCamera stagingCamera)
	{
		SetInfo(scnSeq);
		CreateCamera(scnSeq, objDict, stagingCamera);
	}
	
	private void CreateCamera(oScnSeqCamera scnSeq, Dictionary<int, GameObject> objDict, cStagingBaseCamera stagingCamera)
	{
		mCamera = stagingCamera;
		// The camera is always bound to the PLAYER who-slot.
		const int WHO_CAM = (int)Def.CHARA_WHO.PLAYER;
		if(objDict.ContainsKey(WHO_CAM)) {
			mCharaObj = objDict[WHO_CAM];
			if(mCharaObj == null) {
				Debug.LogError("SeqCam init mCharaObj:null");
			}
			else {
				// Light is turned off at setup only when a player character object exists.
				mCamera.EnableLight(false);
			}
		}
		
		mScnSeq = scnSeq;
	}
	
	protected override void PlayProcess()
	{
		// MotId 0 means no animation, so only position and angle are applied.
		if(mScnSeq.MotId != 0) {
			if(mCharaObj == null) {
				Debug.LogError("SeqCam mCharaObj:null");
			}
			cCharacter chara = mCharaObj != null ? mCharaObj.GetComponentInChildren<cCharacter>() : null;
			if(chara == null) {
				Debug.LogError("SeqCam cCharacter:null");
			}
			else {
				// Light is turned back on only when a cCharacter is found for the animation.
				mCamera.EnableLight(true);
				mCamera.PlayCameraAnimation(mScnSeq.MotId, mScnSeq.VarNum, chara);
			}
		}
		
		// Runs even when an animation started, and then activates the camera.
		mCamera.SetCameraPosAngle(mScnSeq.GetPos(), mScnSeq.GetRot());
		mCamera.ActiveCamera(true);
	}
	
	private void OnDestroy()
	{
		mCamera = null;
		mCharaObj = null;
		mScnSeq = null;
	}
}

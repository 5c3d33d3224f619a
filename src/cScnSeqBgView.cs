/*
 * Gets a background ready and shows it when played. For event backgrounds it first waits for the
 * asset bundle download. It then reuses the objects at keys -1 and -2 if they are already there,
 * or loads them. Because mLastBg is static, playing any instance hides the background that the
 * previous one showed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using zScn;

public class cScnSeqBgView : cScnSeq1View 
{
	private GameObject mBg;
	private GameObject mBgCamera;
	
	public void SetInfo(oScnSeqBg scnSeq, Dictionary<int, GameObject> objDict)
	{
		SetInfo(scnSeq);
		// The coroutine sets mbLoading before its first yield, so IsLoading is already true once
		// SetInfo returns.
		StartCoroutine(co_SetInfo(scnSeq, objDict));
	}
	
	private IEnumerator co_SetInfo(oScnSeqBg scnSeq, Dictionary<int, GameObject> objDict)
	{
		mbLoading = true;
		
		int type = scnSeq.Type;
		int nBg = scnSeq.Id;
		
		// 話フォルダだけチェック
		if(type == (int)cBg.Type.EVENT) {
			string strBundle = cFilename.MakeBundleName_EventBg(nBg);
			bool bLoaded = false;
			
			string[] strKeys = {strBundle};
			
			// The callback only sets a flag, and the loop below polls it once per frame until the
			// download completes.
			AssetBundleDLFromXML.LoadFromKeys(strKeys, delegate() {
				bLoaded = true;
			}, false, false);
			
			while(!bLoaded) {
				yield return null;
			}
		}
		
		CreateBg(scnSeq, objDict);
		
		mbLoading = false;
		
		yield return null;
	}
	
	private void CreateBg(oScnSeqBg scnSeq, Dictionary<int, GameObject> objDict)
	{
		int type = scnSeq.Type;
		int nBg = scnSeq.Id;
		// SubId is used only by event backgrounds, where it selects the time-of-day sprite.
		int nBgTime = scnSeq.SubId;
		
		switch(type) {
		case (int)cBg.Type.BG_2DFT: {
			// Key -1 already holding a background means another entry built it; that one is reused
			// and nothing is loaded.
			mBg = objDict.ContainsKey(-1) ? objDict[-1] : LoadBg2D(nBg);
			break; }
			
		case (int)cBg.Type.BG_3DFT: {
			mBg = objDict.ContainsKey(-1) ? objDict[-1] : LoadBg3D(nBg);
			// 3D backgrounds also need a camera, stored under key -2.
			mBgCamera = objDict.ContainsKey(-2) ? objDict[-2] : LoadBg3DCamera();
			break; }
			
		case (int)cBg.Type.EVENT: {
			cMenuBg.Remove2d(); // いまトップがとおっているなら消しとく
			mBg = objDict.ContainsKey(-1) ? objDict[-1] : LoadEventBg2D(nBg, nBgTime);
			break; }
		}
		
		// 循環参照するため使いまわさないもの
		if(mBg != null) {
			// 2D and event backgrounds are parented under the GUI root. A 3D background is left
			// where it is and only gets its layer set.
			if(type ==  (int)cBg.Type.BG_2DFT
			|| type ==  (int)cBg.Type.EVENT) {
				GameObject rootObj = cSceneLoader.GetMan().GetGUIRoot();
				mBg.transform.parent = rootObj.transform;
			}
			else {
				cUtl.SetLayerRec(mBg, (int)GameDefine.MenuResourceLayer.STAGING_COSTUME);
			}
			
			mBg.transform.localPosition = Vector3.zero;
			mBg.transform.localRotation = Quaternion.identity;
			mBg.transform.localScale = Vector3.one;
			// Starts hidden; PlayProcess turns it on.
			mBg.SetActive(false);
			
			// Only a newly loaded background is stored and given a cCharacter component; a reused
			// one already has both.
			if(!objDict.ContainsKey(-1)) {
				objDict[-1] = mBg;
				mBg.AddComponent<cCharacter>();
			}
		}
		
		// 使いまわすもの
		if(mBgCamera != null) {
			// Reset on every setup, including when the camera is reused.
			mBgCamera.transform.localPosition = cMenuDollManager.cCamPos;
			mBgCamera.transform.localRotation = cMenuDollManager.cCamRot;
			
			if(!objDict.ContainsKey(-2)) {
				objDict[-2] = mBgCamera;
				mBgCamera.AddComponent<cCharacter>();
			}
		}
	}
	
	/// <summary>
	/// One static slot shared by all instances and players, so that only the most recently played
	/// background stays active.
	/// </summary>
	private static GameObject mLastBg;
	protected override void PlayProcess()
	{
		if(mLastBg != null) {
			mLastBg.SetActive(false);
		}
		
		if(mBg != null) {
			mBg.SetActive(true);
			mLastBg = mBg;
		}
	}
	
	////////////////////////////////////////
	// static
	////////////////////////////////////////
	public static UIAtlas LoadEventBg2DAtlas(int nBg2d, int nBgTime)
	{
		UIAtlas atlas = null;
		
		// The bundle is chosen by the background id alone; the key inside it also uses the time
		// value.
		string bundle = cFilename.MakeBundleName_EventBg(nBg2d);
		string keyName = cFilename.MakeFilename_EventBg(nBg2d, nBgTime);
		
		var bf = new FactoryAssetFromAssetBundle<GameObject>();		
		atlas = bf.load<UIAtlas>(bundle, keyName);

		return atlas;
	}
	
	public static GameObject LoadEventBg2D(int nBg2d, int nBgTime)
	{
		GameObject bg2d = null;
		GameObject bg2dObj = null;
		
		Camera cam = null;
		const string BG2D_NAME = "Prefabs/Gui/Menu/Event/Event_BG";
		
		Debug.Log("----- 2dbg : " + BG2D_NAME);
		
		bg2d = Resources.Load(BG2D_NAME, typeof(GameObject)) as GameObject;
		
		// A missing prefab is logged and gives null, which CreateBg then skips.
		if(bg2d == null) {
			Debug.LogError("bg2d:" + BG2D_NAME);
			return null;
		}
		
		bg2dObj = Instantiate(bg2d) as GameObject;
		
		bg2dObj.transform.localPosition = Vector3.zero;
		bg2dObj.transform.localRotation = Quaternion.identity;
		bg2dObj.transform.localScale = Vector3.one;
		
		cam = bg2dObj.GetComponent<Camera>();
		if(cam != null) {
			cam.cullingMask = 16384;
			cUtl.SetLayerRec(bg2dObj, 14);
		}
		
		Transform bg2dTran = bg2dObj.transform.Find("Sprite(BG2D)");
		
		// アトラスに保存されたpngを使用
		UIAtlas atlas = LoadEventBg2DAtlas(nBg2d, nBgTime);
		cSpriteUtl.SetAtlas(bg2dTran, atlas);
		
		// Zero-padded names, e.g. nBg2d 12 and nBgTime 3 give "Event_BG_0012_03".
		string filename = "Event_BG_" + nBg2d.ToString().PadLeft(4, '0')
				+ "_" + nBgTime.ToString().PadLeft(2, '0');
		
		cSpriteUtl.SetSprite(bg2dTran, filename);
		
		return bg2dObj;
	}

	public static GameObject LoadBg2D(int nBg2d)
	{
		return cMenuBg.LoadBg2D(nBg2d);
	}
	
	public static GameObject LoadBg3D(int nBg3d)
	{
		GameObject ret = null;
		
		// Returns null when no model is created.
		cViewerModel model = cViewerModel.Create(nBg3d);
		if(model != null) {
			ret = model.gameObject;
		}
		
		return ret;
	}
	
	public static GameObject LoadBg3DCamera()
	{
		return cMenuBg.CreateCamera(null).gameObject;
	}
}

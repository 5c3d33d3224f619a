/*
 * Shows the "EyeCatch" overlay in the Common scene group for at least WaitTime seconds. The static
 * StartScene, EndScene and IsWait let other code control it through the scene loader without
 * holding a reference. The start notification launches a coroutine that clears mWaitFlag after
 * WaitTime, and EndScene refuses to end the scene before then unless skip is passed. While the
 * overlay runs, its Anchor(center) hierarchy is moved to layer 17 and drawn by its own 2D camera,
 * which is created in the starting phase and destroyed in the ending phase.
 */
using System;
using UnityEngine;
using System.Collections;

public class cScrEyeCatch : cScene
{
	// アタッチオブジェクト.
	public const string mAttachObjectName = "EyeCatch";

	// カメラ.
	private GameObject mCameraObj;

	// 停止フラグ.
	public float WaitTime = 1.0f;
	/// <summary>
	/// Stays true from boot until co_Wait finishes, and is set back to true whenever EndScene
	/// closes the scene.
	/// </summary>
	private bool mWaitFlag = true;

	public static void StartScene()
	{
		// Starting twice is a no-op while the scene is already active.
		if(IsActiveScene())
			return;
		
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName);
	}

	public static bool EndScene(bool skip = false)
	{
		bool ret = false;
		// A scene that is not running counts as already ended, so callers polling EndScene get
		// true.
		if(!IsActiveScene())
		{
			ret = true;
			return ret;
		}

		GameObject scenedata = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Common, mAttachObjectName);
		if(scenedata != null)
		{
			cScrEyeCatch data = scenedata.GetComponent<cScrEyeCatch>();
			if(data != null)
			{
				// With WaitTime 1.0, a call 0.5 s after start returns false and leaves the scene
				// running, so the caller must call again; a call at 1.2 s ends the scene and
				// returns true. With skip the scene ends at once.
				if(data.mWaitFlag == false || skip)
				{
					cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName);
					data.mWaitFlag = true;
					ret = true;
				}
			}
		}

		return ret;
	}


	// 停止フラグを取得.
	public static bool IsWait()
	{
		// Returns false when the scene object or its component is missing, so an absent eye catch
		// never reports that it is waiting.
		GameObject scenedata = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Common, mAttachObjectName);
		
		bool ret = false;
		if(scenedata != null)
		{
			cScrEyeCatch data = scenedata.GetComponent<cScrEyeCatch>();
			if(data != null)
			{
				ret = data.mWaitFlag;
			}
		}
		return ret;
	}

	// シーンが立ち上がっているか
	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		InitRoot(mGUIObjectNames[0]);
		
		// オブジェクト表示
		if(m_root != null)
			m_root.SetActive(true);

		mWaitFlag = true;
	}
	
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		InitLayerCamera();		
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		mWaitFlag = true;
		// The timer starts only at the start notification, so WaitTime counts from when the scene
		// has fully started.
		StartCoroutine(co_Wait(WaitTime));
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
		
		// オブジェクト非表示
		if(m_root != null)
			m_root.SetActive(false);

		EndLayerCamera();		
	}
	
	private IEnumerator co_Wait(float time)
	{
		yield return new WaitForSeconds(time);
		mWaitFlag = false;
	}
	
	// レイヤーとカメラ関係の初期化
	private void InitLayerCamera()
	{
		int layer = 17;
		GameObject baseobj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)");
		
		// レイヤーの変更
		if(baseobj.layer != layer)
		{
			cUtl.SetLayerRec(baseobj, layer);
		}
		
		// 専用カメラの生成
		mCameraObj = cCameraUtl.Create2dCamera(layer, 10);
	}
	
	// レイヤーとカメラ関係の終了
	private void EndLayerCamera()
	{
		// Destroys only the camera this scene created, then clears the reference so a second call
		// does nothing.
		if(mCameraObj != null)
		{
			UnityEngine.Object.Destroy(mCameraObj);
		}
		mCameraObj = null;
	}
}

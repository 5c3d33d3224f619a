/*
 * Holds the list of race cameras and switches between them by index. CreateCamera fills the list
 * in order. Index 0 comes from a prefab path through CreateCamera1, and indices 1 to 8 come from
 * fixed drama situations built by cCameraBase. Every camera is added disabled, and all their
 * animations are then started. SelectCamera enables one camera, raises ChangedCameraCallback with
 * it and restarts its animation. Cameras that could not be created are not added, so later cameras
 * take lower indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//-------------------------------------------------------
//	カメラ制御クラス
//		カメラのIn-Out等を制御を行うクラス
//-------------------------------------------------------
public class cCameraSelect : MonoBehaviour {

    // カメラが変更されたとき
	public event Action<Camera> ChangedCameraCallback;

	// メンバー定義部
	// --- 変数
	private List<Camera> mCameras = new List<Camera>();

	//---------------------------------------
	// 基本
	//---------------------------------------
	// 開始処理
	void Start() {
	}

	// 毎フレーム
	void Update() {

	}

	void OnDestroy() {
		// After destruction the list is null. Every public method checks for that and does
		// nothing.
		if (mCameras != null) {
			mCameras.Clear();
			mCameras = null;
		}
	}

	//---------------------------------------
	// 演出カメラの制御
	//---------------------------------------
	// カメラを作る
	void CreateCamera(string[] resourcePath) {
		if (resourcePath == null) { return; }
		if (resourcePath.Length == 0) { return; }

		for (int i = 0; i < resourcePath.Length; ++i) {
			// Only element 0 of the array is read as a path. The other elements only set how many
			// situations are tried, so an array of length 3 yields the prefab, Entry and Win.
			if (i > 0) {
                GameObject rootObj = GameObject.Find("Round");
                cDramaManager drama = rootObj.GetComponent<cDramaManager>();
                cDramaSituation.cSituationInfo info = null;
                // Index order is 1 Entry, 2 Win, 3 Lose, 4 DeadHeat, 5 Start, 6 Goal, 7 CurveEntry
                // and 8 CurveExit. Any higher index gets no situation and is skipped.
                if (i == 2) {
                    Debug.Log("win_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.Win);
                } else if (i == 3) {
                    Debug.Log("lose_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.Lose);
                } else if (i == 1) {
                    Debug.Log("entry_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.Entry);
                } else if (i == 4) {
                    Debug.Log("deadheat_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.DeadHeat);
				} else if (i == 5) {
					Debug.Log("countdown_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.Start);
				} else if (i == 6) {
					Debug.Log("goal_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.Goal);
				} else if (i == 7) {
					Debug.Log("curve_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.CurveEntry);
                } else if (i == 8) {
                    Debug.Log("curve_camera");
                    info = drama.GetSituation(cDramaSituation.cDramaType.CurveExit);
                }

                // A missing situation adds nothing, which shifts the index of every later camera.
                if (info == null) {
                    continue;
                }

                // The cCameraBase component is added to this object and removes itself at the end
                // of Create.
                cCameraBase creator = cCameraBase.CreateComponent(this.gameObject, info);
                Camera cam = creator.Create();
                if (cam != null) {
                    cam.enabled = false;
                    mCameras.Add(cam);
                }
			} else {
				CreateCamera1(resourcePath[i]);
            }
		}
		// Animations start playing even though the cameras are disabled.
		StartAnimationAll();
	}

	// カメラを作る
	void CreateCamera1(string resourcePath) {
		// カメラをインスタンスする.
		string characterPrefabpath = resourcePath;
		UnityEngine.Object resource = Resources.Load(characterPrefabpath);
		if (resource == null) {
			return;
		}
		
		UnityEngine.Object camresource = UnityEngine.Object.Instantiate(resource);
		if (camresource == null) {
			return;
		}
		
		GameObject gameObj = camresource as GameObject;
		if (gameObj == null) {
			return;
		}
		// This gives the root the name "root_<prefab name>", which cCameraManager.GetManager
		// relies on for "root_RaceCamera".
		gameObj.name = ReplaceCloneName(gameObj);

		GameObject	rootobj		= new GameObject( "root_" + gameObj.name );
		rootobj.AddComponent< cDramaCamera >();
		rootobj.transform.parent	= this.transform;
					
		gameObj.transform.parent = rootobj.transform;

		Camera	cam2						= gameObj.GetComponentInChildren<Camera>();
		cam2.enabled						= false;
		mCameras.Add(cam2);

		cSkyCam.Create( gameObj );
	}

	// カメラをすべて無効化にする
	public void DisabledAllCamera() {
		if (mCameras == null) {
			return;
		}
		if (mCameras.Count == 0) {
			return;
		}
		for (int i = 0; i < mCameras.Count; ++i) {
			if (mCameras[i] == null) { continue; }
			mCameras[i].enabled = false;
		}
		// This stops the animations of all cameras, not only the one that was active.
		StopAnimationAll();
	}

	// --- アニメーション再生
	void StartAnimationAll() {
		if (mCameras == null) {
			return;
		}
		for (int i = 0; i < mCameras.Count; ++i) {
			// The Animation is looked up on the camera's own object. For cCameraBase rigs the
			// Camera was taken from the animated object, so both are found there.
			Animation anim = mCameras[i].GetComponent<Animation>();
			if (anim != null) {
				anim.Play();
			}
		}
	}
	void StopAnimationAll() {
		if (mCameras == null) {
			return;
		}
		for (int i = 0; i < mCameras.Count; ++i) {
			Animation anim = mCameras[i].GetComponent<Animation>();
			if (anim != null) {
				anim.Stop();
			}
		}
	}


	// カメラを切り替える
	public void SelectCamera(int cameraId) {
		if (mCameras == null) {
			return;
		}
		if (mCameras.Count == 0) {
			return;
		}
		for (int i = 0; i < mCameras.Count; ++i) {
			if (mCameras[i] == null) { continue; }
			// An index outside the list disables every camera and raises no callback.
			// StartAnimation then returns without playing anything.
			bool enableFlag = (i == cameraId);
			mCameras[i].enabled = enableFlag;
			if( enableFlag ) {
				if( ChangedCameraCallback != null ) ChangedCameraCallback( mCameras[i] );
			}
		}
		StartAnimation(cameraId);
	}

	// カメラを取得する
	public Camera GetCamera(int cameraId) {
		if (mCameras == null) {
			return null;
		}
		if (cameraId < 0 || cameraId >= mCameras.Count) { return null; }

		return mCameras[cameraId];
	}

	// アニメーションを再生する
	void StartAnimation(int cameraId) {
		if (mCameras == null) {
			return;
		}
		if (cameraId < 0 || cameraId >= mCameras.Count) { return; }
		if( mCameras[cameraId] == null ) { return; }
		// アニメーションを再生
		Animation anim = mCameras[cameraId].GetComponent<Animation>();
		if (anim != null) {
			// Stop followed by Play restarts the clip from the start instead of resuming it.
			anim.Stop();
			anim.Play();
		}
	}

	// アニメーションを停止する
	void StopAnimation(int cameraId) {
		if (mCameras == null) {
			return;
		}
		if (cameraId < 0 || cameraId >= mCameras.Count) { return; }
		if( mCameras[cameraId] == null ) { return; }
		// アニメーションを停止
		Animation anim = mCameras[cameraId].GetComponent<Animation>();
		if (anim != null) {
			anim.Stop();
		}
	}


	//--------------------------------------
	// アニメーション時間
	//--------------------------------------
	// SPEEDを指示・変更する
	public void SetAnimationSpeed(float speed) {
		if (mCameras == null) {
			return;
		}
		// The speed is applied to every state of every camera, not only the current one. A speed
		// of 0 freezes them.
		foreach (Camera cam in mCameras) {
			Animation anim = cam.GetComponent<Animation> ();
			if(anim == null) {
				continue;
			}

			// 指定するのはStateをイテレートして単一起動
			foreach( AnimationState state in anim ) {
				state.speed = speed;
			}
		}
	}

	// "(Clone)"を除去
	string ReplaceCloneName(GameObject go) {
		if (go == null) {
			return string.Empty;
		}
		return go.name.Replace("(Clone)", string.Empty);
	}

	//-----------------------
	// ワイプカメラ
	//-----------------------
	public void SetWipeCamera(bool activate) {
	}

	//--------------------------------------
	// Depth
	//--------------------------------------
	public void AddDepth(int plus) {
		if ( mCameras == null ) {
			return;
		}
		if (mCameras.Count == 0) {
			return;
		}
		for (int i = 0; i < mCameras.Count; ++i) {
			if (mCameras[i] == null) { continue; }
			// This shifts every camera's render depth by the same amount, so their order relative
			// to each other is kept.
			mCameras[i].depth += plus;
		}
	}
}

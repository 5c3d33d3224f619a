/*
 * Builds one animated camera rig for a drama situation. It gathers the animation clips that the
 * two players' characters give for each entry in the situation's doll motion list, adds animation
 * events to them, instantiates the camera prefab and registers the clips on it under sequential
 * names. It then parents the rig under a new root holding cDramaCamera, adds a sky camera and
 * returns the camera disabled. Callers must use CreateComponent first so that mDramaInfo is set,
 * then Create. The drama name from mDramaInfo is part of every clip name and event string built
 * here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------
//　カメラ演出基底クラス
//		Configで指定されたデータから、カメラのアニメーションを作成する
//-------------------------------------------------------
public class cCameraBase : MonoBehaviour {

	// カメラプレハブ読み込み先
	private const string CameraPrefabPath = "Prefabs/_Programs/CameraController";

	// アニメーション名Prefix
	private const string AnimationNamePrefix = "anim_";

	// 作成したカメラ・アニメーションのキャッシュ
	protected Camera mCamera = null;
	/// <summary>
	/// Set only by CreateComponent. Create and the animation-name helpers dereference it, so it
	/// must be assigned before Create runs.
	/// </summary>
	protected cDramaSituation.cSituationInfo mDramaInfo = null;

	//--------------------------------------
	// 基本
	//--------------------------------------
	private void Start() {
	}
	
	private void Update() {
	}

    //! 自身のコンポーネント設定
    public static cCameraBase CreateComponent(GameObject root, cDramaSituation.cSituationInfo info) {
        // The component goes on the caller's object. Create later destroys the component, but not
        // that GameObject or the rig parented under it.
        cCameraBase ret = root.AddComponent<cCameraBase>();
        ret.mDramaInfo = info;
        return ret;
    }

	// 作成を実行する
	public Camera Create() {
        Debug.Log("Camera Create : " + mDramaInfo.mDramaName);

		// Clipの抽出
		List<AnimationClip> clips = ExtractAnimationClip();
		
        // カメラプレハブの生成する
		UnityEngine.Object cameraResource = LoadResource(CameraPrefabPath);
		// This calls the protected Instantiate below, not the Unity static one. It strips
		// "(Clone)" and yields null when the prefab failed to load.
		GameObject cameraObj = Instantiate(cameraResource);

        // アニメーションコンポーネントの取得
        Animation ani = GetCameraAnimationComponent(cameraObj);

        // アニメーションClipの追加
        AddClips(ref ani, clips);
		// Must come after AddClips, because it looks up the clip registered at index 0. With no
		// clips it leaves the prefab's default clip unchanged.
		SetDefaultAnimation(ref ani);

        // ルートオブジェクトの設定
        GameObject rootObj = CreateCameraRootObject(mDramaInfo.mDramaName);
        // The root is itself parented to this component's transform, so the rig ends up under the
        // object passed to CreateComponent.
        cameraObj.transform.parent = rootObj.transform;

        // スカイカメラの生成
        cSkyCam.Create(cameraObj);

        // カメラの取得
        mCamera = ani.gameObject.GetComponent<Camera>();

        // カメラ自体は無効にしておく
        ChangeCameraActive(cameraObj, false);

        // 自分自身の破棄
        Destroy(this);

        // Destroy(this) removes only this component, at the end of the frame. The camera and its
        // hierarchy stay alive for the caller.
        return mCamera;
	}

    // アタッチされているカメラ全体を整理
    void ChangeCameraActive(GameObject camObj, bool bActive) {

        // カメラ単体のオンオフ
        if (camObj == null) return;        

        // カメラ群のオンオフ
        Camera[] cameras = camObj.GetComponentsInChildren<Camera>();
        // GetComponentsInChildren includes the object itself but by default skips inactive
        // children. Every camera it finds, such as the sky camera, is switched together.
        if (cameras == null) return;
        for (int i = 0; i < cameras.Length; i++) {
            cameras[i].enabled = bActive;
        }
    }

	// Hierarchy上のGameObject経由でコンポーネントを取得する
	protected Animation GetCameraAnimationComponent(GameObject rootObj) {
		if (rootObj == null) { return null; }
		// The animated camera sits two levels inside the prefab. A different hierarchy makes this
		// return null and logs an error.
		Transform camTrans = rootObj.transform.Find("TranslationLayer/ControlledCamera");
		if (camTrans == null) {
			Debug.Log("error - camTrans is not found");
			return null;
		}

		GameObject camObj = camTrans.gameObject;
		Animation anim = camObj.GetComponent<Animation>();
		return anim;
	}

	// 作成されたアニメーションClipを抽出する
	protected List<AnimationClip> ExtractAnimationClip() {
		List<AnimationClip> associatedClips = new List<AnimationClip>();

		// Player 0 supplies clips for both "player" and "extra" motions. Player 1 supplies clips
		// for every other target type.
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		cCharacter dollCharacter = doll.GetCharacter();
		doll = cPlayerManager.GetManager().GetPlayer(1);
		cCharacter enemyCharacter = doll.GetCharacter();

		List<cDramaSituation.cDollMotion> motionList = mDramaInfo.mDollMotionList;
		for (int i = 0; i < motionList.Count; ++i) {
			AnimationClip clip = null;
			cDramaSituation.cDollMotion motion		= motionList[i];
			cDramaSituation.TargetType player		= motion.mMotionPlayer;
			int										motionId		= motion.mMotionId;
			int										variationId		= motion.mVariationId;
			cDramaSituation.TargetType traceObj		= motion.mTraceObj;

            // "extra" uses GetExCamera and "player" uses GetCamera, both on player 0's character.
            // All remaining target types read from the enemy character.
            if (player.Equals(cDramaSituation.TargetType.extra)) {
                if (dollCharacter != null) {
                    clip = dollCharacter.GetExCamera(motionId, variationId, (int)traceObj);
                }
            } else if (player.Equals(cDramaSituation.TargetType.player)) {
                if (dollCharacter != null) {
                    clip = dollCharacter.GetCamera(motionId, variationId, (int)traceObj);
                }
            } else {
                if (enemyCharacter != null) {
                    clip = enemyCharacter.GetCamera(motionId, variationId, (int)traceObj);
                }
			}
			// Motions that yield no clip are dropped, so later clips move up. With three motions
			// where the second gives null, the third clip becomes index 1 in AddClips.
			if (clip == null) { continue; }
			if (!string.IsNullOrEmpty(motion.mEyeTargetObjectName)) {
				// The "@" prefix marks an object name inside the command sentence. The eye and
				// look events both fire at time 0, when the clip starts.
				AddTargetEventEyeFollow(clip, "@" + motion.mEyeTargetObjectName);
			}
			if (!string.IsNullOrEmpty(motion.mLookTargetObjectName)) {
				AddTargetEventLookFor(clip, "@" + motion.mLookTargetObjectName);
			}
			associatedClips.Add(clip);
		}

		return associatedClips;
	}

	// 作成されたアニメーションStateを抽出する
	protected List<AnimationState> ExtractAnimationState(Animation anim) {
		// Each state name is split on '_': field 3 is the motion id and field 7, if present, the
		// target type. Fewer fields default to "extra". int.Parse throws if field 3 is missing or
		// not numeric.
		List<AnimationState> associatedAnimationState = new List<AnimationState>();
		foreach (AnimationState ani in anim) {

			string[] q = ani.name.Split('_');
			int motionId = int.Parse(q[3]);
			cDramaSituation.TargetType player = cDramaSituation.TargetType.extra;
			if (q.Length > 7) {
				player = cDramaSituation.ConvertTargetType(q[7]);
			}

			// モーションIDを検索して、キャラクターの位置を探す
			int motionIndex = mDramaInfo.SearchMotion(player, motionId);
			if (motionIndex < 0) {
				continue;
			}

			// 追いかける相手を指定する
			if (!player.Equals(cDramaSituation.TargetType.extra)) {
				// For a target type whose enum value is 0, MakeTargetName gives "@RaceDoll1". The
				// eye and look events then both aim at that doll.
				string targetName = MakeTargetName(player);
				AddTargetEventEyeFollow(ani.clip, targetName);
				AddTargetEventLookFor(ani.clip, targetName);
			}

			// 名称変更の処理
			string animationName = MakeAnimationName(motionIndex);
			// The renamed state follows the anim_<drama>_<index> scheme, with index being the
			// motion's position in the situation.
			ani.name = animationName;
			associatedAnimationState.Add(ani);
		}
		return associatedAnimationState;
	}

    // ルートオブジェクトの作成
    GameObject CreateCameraRootObject(string cameraName) {
        // The root is named "root_cam_" plus the drama name. The cDramaCamera added to it is the
        // same component cCameraSelect puts on its prefab roots.
        GameObject rootObj = new GameObject("root_cam_" + cameraName);
        rootObj.AddComponent<cDramaCamera>();
        rootObj.transform.parent = this.transform;
        return rootObj;
    }

	/// <summary>
	/// クリップを追加する
	/// </summary>
	/// <param name="anim">Animation.</param>
	/// <param name="clips">Clips.</param>
	protected void AddClips(ref Animation anim, List<AnimationClip> clips) {
		int clipCount = clips.Count;
		for (int i = 0; i < clipCount; ++i) {
			// Every clip except the last gets a crossfade to the next one at its end. For drama X
			// with three clips, anim_X_0 leads to anim_X_1 and anim_X_1 to anim_X_2.
			if (i < clipCount - 1) {
				AddNextAnimationEvent(clips[i], MakeAnimationName(i + 1));
			}
			// Every clip, including the last, reports completion with the string
			// "<dramaName>/<index>", for example "X/2" for the third clip.
			AddAnimationEndEvent(clips[i], mDramaInfo.mDramaName, i);

			// アニメーション名を指定する
			string animationName = MakeAnimationName(i);
			anim.AddClip(clips[i], animationName);
		}
	}

	// リソースをロードしてくる
	protected UnityEngine.Object LoadResource(string prefabPath) {
		// Resources.Load returns null for a missing path, which Instantiate below passes through
		// as null.
		UnityEngine.Object resource = Resources.Load(prefabPath);
		return resource;
	}

	// 与えられたモノを生成する
	protected GameObject Instantiate(UnityEngine.Object resource) {
		if (resource == null) { return null; }
		GameObject gameObj = UnityEngine.Object.Instantiate(resource) as GameObject;
		if (gameObj == null) { return null; }
		// This keeps the prefab's own name so that name-based lookups match.
		gameObj.name = gameObj.name.Replace("(Clone)", string.Empty);
		return gameObj;
	}

	// プレイヤー番号をもとにターゲット名を作る
	string MakeTargetName(cDramaSituation.TargetType type) {
		// This overload shifts the enum value by one, while the int overload below uses the number
		// unchanged.
		return "@RaceDoll" + ((int)type + 1);
	}
	string MakeTargetName(int type) {
		return "@RaceDoll" + type;
	}

	protected void AddTargetEventEyeFollow(AnimationClip clip, string targetObjName) {
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "TriggerCommandEventFromSentence";
		// Unity delivers the event to a TriggerCommandEventFromSentence method on scripts of the
		// object playing the clip. The argument has the form
		// "CAMCMD_EYE_ATTACH_FOR:<target>/0F/cos()".
		evt.stringParameter = "CAMCMD_EYE_ATTACH_FOR:" + targetObjName + "/0F/cos()";
		evt.time = 0.0f;

		clip.AddEvent(evt);
	}

	protected void AddTargetEventLookFor(AnimationClip clip, string targetObjName) {
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "TriggerCommandEventFromSentence";
		// Same form as the eye event, with the CAMCMD_LOOK_FOR command.
		evt.stringParameter = "CAMCMD_LOOK_FOR:" + targetObjName + "/0F/cos()";
		evt.time = 0.0f;

		clip.AddEvent(evt);
	}

	// アニメーションの終了イベントを追加する
	private void AddAnimationEndEvent(AnimationClip clip, string cameraName, int idx) {
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "CameraAnimationFinished";
		evt.stringParameter = cameraName + "/" + idx;
		// Setting the time to clip.length makes the event fire on the clip's last moment.
		evt.time = clip.length;
		clip.AddEvent(evt);
	}

	// 次のアニメーションへ進めるイベントを追加する
	private void AddNextAnimationEvent(AnimationClip clip, string nextAnimationName) {
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "TriggerCommandEventFromSentence";
		// This fires at the same time as the end event, naming the next clip to crossfade to.
		evt.stringParameter = "CAMCMD_ANIM_CROSSFADE:" + nextAnimationName + "/0F";
		evt.time = clip.length;
		clip.AddEvent(evt);
	}

	// 初期状態のアニメーションを設定してあげる
	private void SetDefaultAnimation(ref Animation anim) {
		// This relies on AddClips having named the first clip with index 0.
		AnimationClip clip = anim.GetClip(MakeAnimationName(0));
		if (clip == null) { return; }
		anim.clip = clip;
	}

	public void JumpAnimationLastFrame () {
	}
	
	// アニメーションの接頭辞を作る
	private string MakeAnimationNamePrefix() {
		// For drama X the prefix is "anim_X_", and MakeAnimationName appends the index to give
		// "anim_X_0".
		return AnimationNamePrefix + mDramaInfo.mDramaName + "_";
	}

	// 指定indexの演出アニメーションを返す
	private string MakeAnimationName(int idx) {
		return MakeAnimationNamePrefix() + idx;
	}
}

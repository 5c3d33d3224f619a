/*
 * Plays a staged character scene from the mStagingInfoList entry chosen by mPlayStaging. Start
 * builds a chain of character animation names, the camera controller and the effect manager, then
 * spawns the character. It then loads the character's camera clips onto the camera, linking each
 * to the next with animation events, and starts the default animations, delayed effects and the
 * entry's UI object. Order matters: InitStaging fills mCharaAnimationList, mCamRootObj and
 * mEffectInfoList, and AddCameraClipEvents reads its clips from the character that CreateCharacter
 * spawns. Each frame, Update moves mPlayingAnimationName along the chain once the current clip
 * stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cDollStaging : MonoBehaviour
{
	#region define

	/// <summary>
	/// 演出用の情報
	/// </summary>
	[System.Serializable]
	public class cStagingInfo
	{
		// キャラのアニメーション
		public int[] charaAnimationIds;

		// エフェクトの情報
		public cDollStaging.cEffectInfo[] effectInfo;

		/// <summary>
		/// Activated at the end of Start when assigned.
		/// </summary>
		public GameObject	UIScenes;
	};

	/// <summary>
	/// エフェクトの情報
	/// </summary>
	[System.Serializable]
	public class cEffectInfo
	{
		public string resourcePath;
		public string TargetObjectName;
		/// <summary>
		/// Delay before the effect starts, counted at 60 per second: PlayEffect turns 120 into a
		/// 2-second wait.
		/// </summary>
		public float  playInterval;
		/// <summary>
		/// Divided by 60 when positive, so 90 becomes 1.5; zero or negative values are passed on as
		/// -2.
		/// </summary>
		public float  limitedTime;
		/// <summary>
		/// When set and the target object exists, the effect follows the target instead of being
		/// placed once.
		/// </summary>
		public bool   syncPosition;
		public bool   syncRotate;
		/// <summary>
		/// Without a target it is used unchanged; with a fixed target only y and z are added to the
		/// target's position, while x stays as given.
		/// </summary>
		public Vector3 offsetPosition;
		public Vector3 offsetAngle;
	};

	/// <summary>
	/// One step of the animation chain: when nowAnimName finishes, nextAnimName plays, and an empty
	/// nextAnimName ends the chain.
	/// </summary>
	private class CharaAnimationLink
	{
		public string nowAnimName;
		public string nextAnimName;

		public CharaAnimationLink(string now, string next)
		{
			nowAnimName  = now;
			nextAnimName = next;
		}
	};

	#endregion	// define

	#region 変数

	private string mCameraControllerResourceName = "Prefabs/_Programs/CameraController";

	public cStagingInfo[] mStagingInfoList;
	/// <summary>
	/// Index into mStagingInfoList; InitStaging resets it to 0 when it is out of range.
	/// </summary>
	public int mPlayStaging;

	public cAppear	mAppear;

	private GameObject	mCamRootObj;
	private GameObject	mDollRootObj;
	private List<CharaAnimationLink> mCharaAnimationList = new List<CharaAnimationLink>();

	/// <summary>
	/// Name of the character clip now playing; Update compares it before and after advancing to
	/// detect a change.
	/// </summary>
	private string	mPlayingAnimationName = string.Empty;

	/// <summary>
	/// Same order as the effect manager's mEffectInfos, so an index here is the id passed to the
	/// manager.
	/// </summary>
	private cEffectInfo[]	mEffectInfoList;

	#endregion	// 変数

	#region 実装
	
	/// <summary>
	///  開始時に呼ばれる
	/// </summary>
	void Start ()
	{
		SoundController.Instance.Init0();
		
		// Must come first, because it builds the animation chain, camera and effect data used by
		// every later step.
		InitStaging();
		
		CreateCharacter();
		// Runs after CreateCharacter, because ExtractAnimation reads the camera clips from the
		// character's cCharacter component.
		AddCameraClipEvents();
		mCamRootObj.SetActive(true);
		mDollRootObj.SetActive(true);
		
		// Comes after AddCameraClipEvents, which sets the camera's default clip that the nameless
		// Play call starts.
		PlayDefaultAnimation();
		
		PlayEffectAll();
		
		if (mStagingInfoList[mPlayStaging].UIScenes != null)
		{
			mStagingInfoList[mPlayStaging].UIScenes.SetActive(true);
		}
		
	}
	
	/// <summary>
	///  更新時に呼ばれる
	/// </summary>
	void Update ()
	{
		// Example with chain A to B to C: when a non-looping A ends, the name becomes B and B
		// plays. After C ends, the lookup yields an empty name, and empty names never match a
		// link, so nothing further is played.
		string before = mPlayingAnimationName;
		
		// 再生が終了したら再生するアニメーションを変更する
		if (IsCharaAnimatinoPlaying() == false)
		{
			mPlayingAnimationName = GetNextCharaAnimation(mPlayingAnimationName);
		}
		
		// キャラアニメーションが変更されたら
		if (before != mPlayingAnimationName)
		{
			PlayCharaAnimation(mPlayingAnimationName);
		}

		if(cUtl.CheckTouch())
		{
		}
	}
	
	/// <summary>
	/// ウマ娘を生成する
	/// </summary>
	private void CreateCharacter()
	{
		cCharacter chr = cCharacter.Create(mAppear, 0);
		mDollRootObj = chr.gameObject;

		chr.LoadMotionByGroup(new eMotionGroup[] { eMotionGroup.Yarisugi });
		chr.EnableEye(false);
		chr.EnableMoveEye(false);
		chr.EnableMoveHead(false, 0.3f);

		// If no object named "doll" exists, the character stays where Create placed it, without a
		// parent.
		GameObject targetObj = GameObject.Find("doll");
		if (targetObj == null)
		{
			return;
		}

		// キャラの親子付けをする
		mDollRootObj.transform.parent = targetObj.transform;
	}

	
	/// <summary>
	/// デフォルトのアニメーションを再生する
	/// </summary>
	private void PlayDefaultAnimation()
	{
		PlayDefaultCharaAnimation();
		PlayDefaultCameraAnimation();
	}

	/// <summary>
	/// デフォルトのアニメーションを再生する(キャラクター)
	/// </summary>
	private void PlayDefaultCharaAnimation()
	{
		Animation anim = mDollRootObj.GetComponent<Animation>();
		if (anim == null)
		{
			return;
		}

		// Restarts from the first link even though InitStaging already set the same name.
		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;

		PlayAnimation(anim, mPlayingAnimationName);
	}
	
	/// <summary>
	/// デフォルトのアニメーションを再生する(カメラ)
	/// </summary>
	private void PlayDefaultCameraAnimation()
	{
		Animation anim = GetCameraAnimationComponent(mCamRootObj);
		PlayAnimation(anim);
	}
	
	
	/// <summary>
	/// キャラにアニメーションさせる
	/// </summary>
	/// <param name='animationName'>
	/// アニメーション名
	/// </param>
	private void PlayCharaAnimation(string animationName)
	{
		Animation anim = mDollRootObj.GetComponent<Animation>();
		PlayAnimation(anim, animationName);
	}
	
	/// <summary>
	/// 指定のアニメーションを再生する
	/// </summary>
	/// <param name='anim'>
	/// アニメーション
	/// </param>
	private void PlayAnimation(Animation anim)
	{
		if (anim == null)
		{
			return;
		}
		
		anim.Play();
	}
	
	/// <summary>
	/// 指定のアニメーションを再生する
	/// </summary>
	/// <param name='anim'>
	/// アニメーション
	/// </param>
	/// <param name='animationName'>
	/// アニメーション名
	/// </param>
	private void PlayAnimation(Animation anim, string animationName)
	{
		if (anim == null)
		{
			return;
		}
		
		if (string.IsNullOrEmpty(animationName))
		{
			return;
		}

		anim.Play(animationName);

		// The facial clip shares the body clip's name with the prefix swapped, so "mot_x" also
		// plays "facial_x".
		string faceName = animationName.Replace("mot_", "facial_");

		// 表情
		anim.Play(faceName);
	}

	/// <summary>
	/// 指定アニメーションの次に再生するアニメーションを取得する
	/// </summary>
	/// <returns>
	/// 次に再生するアニメーション名
	/// </returns>
	/// <param name='nowAnimationName'>
	/// 指定アニメーション
	/// </param>
	private string GetNextCharaAnimation(string nowAnimationName)
	{
		string nextAnim = string.Empty;
		
		// The first matching link wins. With ids 5, 7, 5, 9 the links are 5→7, 7→5 and 5→9, so 5
		// always leads to 7, and 9 is never reached.
		foreach (var link in mCharaAnimationList)
		{
			if (nowAnimationName == link.nowAnimName)
			{
				nextAnim = link.nextAnimName;
				break;
			}
		}
		
		return nextAnim;
	}

	/// <summary>
	/// キャラクターが演出用のアニメーション中か否か
	/// </summary>
	/// <returns>
	///	自信のアニメーション中<c>true</c>
	///	それ以外 <c>false</c>
	/// </returns>
	private bool IsCharaAnimatinoPlaying()
	{
		Animation anim = mDollRootObj.GetComponent<Animation>();
		if (anim == null)
		{
			return false;
		}

		// The state is null for an empty name or a clip the component does not hold, which lets
		// Update advance.
		AnimationState state = anim[mPlayingAnimationName];
		if(state == null)
		{
			return false;
		}

		// ループしている場合(何もしない)
		if(state.wrapMode == WrapMode.Loop)
		{
			// A looping clip keeps playing, so the chain never moves past it.
			return anim.IsPlaying(mPlayingAnimationName);

		// 1回再生している場合(再生が終わったか否か)
		}
		else
		{
			// A clip played once counts as running while it is playing and its time has not
			// reached its length, even if it is clamped.
			return anim.IsPlaying(mPlayingAnimationName) && state.time < state.length;
		}
	}

	/// <summary>
	/// 演出の初期化
	/// </summary>
	private void InitStaging()
	{
		// An out-of-range index falls back to 0, and mPlayStaging is set to match so Start and
		// AddCameraClipEvents use the same entry.
		int stageIndex = mPlayStaging;
		if (stageIndex < 0 || stageIndex >= mStagingInfoList.Length)
		{
			stageIndex = 0;
			mPlayStaging = stageIndex;
		}

		cStagingInfo info = mStagingInfoList[stageIndex];

		// アニメーションリストの作成
		int animCount =  info.charaAnimationIds.Length;
		for (int i = 0; i < animCount; i++)
		{
			if (i + 1 >= animCount)
			{
				continue;
			}
			
			string startAnim = cChrMot.MakeName(info.charaAnimationIds[i], 0);
			string nextAnim  = cChrMot.MakeName(info.charaAnimationIds[i + 1], 0);
			
			CharaAnimationLink link = new CharaAnimationLink(startAnim, nextAnim);
			mCharaAnimationList.Add(link);
		}
		
		// アニメーションのリストから値をコピーできない場合
		if (animCount == 1)
		{
			string startAnim = cChrMot.MakeName(info.charaAnimationIds[0], 0);
			CharaAnimationLink link = new CharaAnimationLink(startAnim, string.Empty);
			mCharaAnimationList.Add(link);
		}
		
		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;
		
		CreateCamera();
		CreateEffect(info.effectInfo);
	}

	/// <summary>
	/// カメラ関連のGameObjectを作成する
	/// </summary>
	private void CreateCamera()
	{
		UnityEngine.Object res = Resources.Load(mCameraControllerResourceName);
		if (res == null)
		{
			return;
		}
		
		mCamRootObj = Instantiate(res) as GameObject;
		if (mCamRootObj == null)
		{
			return;
		}
		
		// Without an object named "cam", the camera stays unparented and skips the skybox and
		// light setup below.
		GameObject targetObj = GameObject.Find("cam");
		if (targetObj == null)
		{
			return;
		}
		
		// カメラの親子付けをする
		mCamRootObj.transform.parent = targetObj.transform;
		
		Camera cam = mCamRootObj.GetComponentInChildren<Camera>();
		cam.clearFlags = CameraClearFlags.Skybox;

		// Same child path that GetCameraAnimationComponent searches; the added directional light
		// sits on the controlled camera.
		Transform camTrans = mCamRootObj.transform.FindChild("TranslationLayer/ControlledCamera");
		if (camTrans !=  null)
		{
			Light directionalLight = camTrans.gameObject.AddComponent<Light>();
			directionalLight.type = LightType.Directional;
			directionalLight.intensity = 0.5f;
		}
	}
	
	/// <summary>
	/// カメラのAnimation部分にAnimationEvent追加する
	/// </summary>
	private void AddCameraClipEvents()
	{
		Animation anim = GetCameraAnimationComponent(mCamRootObj);
		if (anim == null)
		{
			return;
		}

		// Camera clips are taken only for the first animation id of the chosen entry.
		List<AnimationClip> camCilpList = ExtractAnimation(mStagingInfoList[mPlayStaging].charaAnimationIds[0]);
		
		int length = camCilpList.Count;
		if (length == 0)
		{
			return;
		}
		// With clips c0, c1 and c2, the end of c0 fades to c1 and the end of c1 fades to c2; c2
		// gets no event.
		for (int i = 0; i < length; i++)
		{
			string baseClipName = camCilpList[i].name;
			anim.AddClip(camCilpList[i], baseClipName);
			
			if (i + 1 >= length)
			{
				continue;
			}
			
			string nextClipName = camCilpList[i + 1].name;
			AddNextCameraAnimationEvent(anim.GetClip(baseClipName), nextClipName);
		}
		
		// Making the first clip the default lets PlayDefaultCameraAnimation start the sequence
		// with a nameless Play.
		AnimationClip clip = anim.GetClip(camCilpList[0].name);
		if (clip != null)
		{
			anim.clip = clip;
		}
	}
	
	private List<AnimationClip> ExtractAnimation(int startAnimationId)
	{
		cCharacter chrCtrl = mDollRootObj.GetComponentInChildren<cCharacter>();
		if (chrCtrl == null)
		{
			return null;
		}
		
		List<AnimationClip> list = new List<AnimationClip>();
		
		//複数のカメラアニメーションが入っている可能性があるため、取得できなくなるまで取得を繰り返す
		int nextId = 0;
		// Takes camera indices 0, 1, 2 and so on, and stops at the first index for which none of
		// the three patterns returns a clip. A gap therefore ends the list.
		while (true)
		{
			AnimationClip clip = null;
			
			//パターンは３種類（演目毎に向きが変わるため）
			for (int j = 0; j < 3; ++j)
			{
				clip = chrCtrl.GetCamera(startAnimationId, nextId, j);
				
				if (clip != null)
				{
					break;
				}
			}
			if (clip == null)
			{
				break;
			}
			
			list.Add(clip);
			
			nextId++;
		}
		
		return list;
	}
	
	/// <summary>
	/// カメラのアニメーションが入っている部分のAnimationを取得する
	/// </summary>
	/// <returns>
	///	カメラ関連のAnimation 
	/// </returns>
	/// <param name='rootObj'>
	/// ルートとなるGameObject
	/// </param>
	private Animation GetCameraAnimationComponent(GameObject rootObj)
	{
		if (rootObj == null)
		{
			return null;
		}

		Transform camTrans = rootObj.transform.Find("TranslationLayer/ControlledCamera");
		if (camTrans == null)
		{
			Debug.Log("error - camTrans is not found");
			return null;
		}
		
		GameObject camObj = camTrans.gameObject;
		
		Animation anim = camObj.GetComponent<Animation>();
		return anim;
	}

	/// <summary>
	/// 指定のクリップの最後に次に再生するアニメーションの追加をするイベントを追加する
	/// </summary>
	/// <param name='clip'>
	/// アニメーションClip
	/// </param>
	/// <param name='nextAnimationName'>
	/// 次に再生するアニメーションの名前
	/// </param>
	private void AddNextCameraAnimationEvent(AnimationClip clip, string nextAnimationName)
	{
		AnimationEvent evt = new AnimationEvent();
		// Unity sends the event to the components of the GameObject that holds the Animation, so a
		// method with this name must be there to perform the crossfade.
		evt.functionName    = "TriggerCommandEventFromSentence";
		evt.stringParameter = "CAMCMD_ANIM_CROSSFADE:" + nextAnimationName + "/0F";
		// Placing the event at the clip's length fires it when the clip ends.
		evt.time            = clip.length;
		clip.AddEvent(evt);
	}
	
	/// <summary>
	/// エフェクトの作成
	/// </summary>
	private void CreateEffect(cEffectInfo[] effectInfoList)
	{
		mEffectInfoList = effectInfoList;

		GameObject effectRootObj = new GameObject("Effect");
		if (effectRootObj == null)
		{
			return;
		}
		
		// One manager entry is made per staging effect, in the same order. Only the resource path
		// is copied, while group, time zone and limit are fixed for every entry.
		cRaceEffect effectManager = effectRootObj.AddComponent<cRaceEffect>();
		if (effectManager != null)
		{
			int size = effectInfoList.Length;
			effectManager.mEffectInfos = new cRaceEffect.EffectInfo[size];
			
			for (int i = 0; i < size; i++)
			{
				cRaceEffect.EffectInfo info = effectManager.mEffectInfos[i] = new cRaceEffect.EffectInfo();
				info.mResourcePath = effectInfoList[i].resourcePath;
				info.mGroup        = cRaceEffect.Group.None;
				info.mTimeZone     = cTimeZone.TimeZone.All;
				info.mLimitedTime  = -2f;
			}
			
			effectManager.DownloadResource2();
		}
	}
	
	/// <summary>
	/// エフェクトの再生
	/// </summary>
	private void PlayEffectAll()
	{
		cRaceEffect effectManager = cRaceEffect.GetEffectManager();
		if (effectManager != null)
		{
			// Clears effects left under the manager; Destroy takes effect at the end of the frame.
			int size = effectManager.transform.childCount;
			for (int i = 0; i < size; i++)
			{
				Transform child = effectManager.transform.GetChild(i);
				Destroy(child.gameObject);
			}
		}
		
		int effectCount = mEffectInfoList.Length;
		for (int i = 0; i < effectCount; i++)
		{
			// Starting each coroutine by name, one per effect, lets all effects wait their own
			// delays in parallel.
			StartCoroutine("PlayEffect", i);
		}
	}
	
	private IEnumerator PlayEffect(int id)
	{
		cEffectInfo info = mEffectInfoList[id];
		
		float seconds = info.playInterval / 60.0f;
		yield return new WaitForSeconds(seconds);
		
		cRaceEffect effectManager = cRaceEffect.GetEffectManager();
		if (effectManager == null)
		{
			yield break;
		}
		
		GameObject targetObj = GameObject.Find(info.TargetObjectName);
		bool isTrace         = info.syncPosition;
		float limitedTime    = (info.limitedTime > 0) ? info.limitedTime / 60.0f : -2f;
		
		// ターゲットがいない場合
		if (targetObj == null)
		{
			Vector3 offsetPos   = new Vector3(info.offsetPosition.x, info.offsetPosition.y, info.offsetPosition.z);
			Vector3 offsetAngle = new Vector3(info.offsetAngle.x, info.offsetAngle.y, info.offsetAngle.z);
			effectManager.CreateEffect(id, offsetPos, offsetAngle, limitedTime);
		}
			// ターゲットを追跡する場合
		else if (isTrace)
		{
			effectManager.CreateEffectTrace(id, targetObj, info.offsetPosition, limitedTime, info.syncRotate);
		}
			// 固定
		else
		{
			// Example: with the target at (3, 1, 5) and offset (2, 0, 1), the effect is placed at
			// (2, 1, 6).
			Vector3 offsetPos   = new Vector3(info.offsetPosition.x, targetObj.transform.position.y + info.offsetPosition.y, targetObj.transform.position.z + info.offsetPosition.z);
			// Yaw follows the main camera's facing plus the offset, while the x and z angles come
			// straight from the offset.
			Vector3 offsetAngle = new Vector3(info.offsetAngle.x, Camera.main.transform.eulerAngles.y + info.offsetAngle.y, info.offsetAngle.z);
			effectManager.CreateEffect(id, offsetPos, offsetAngle, limitedTime);
		}
	}
	#endregion	// 実装
}

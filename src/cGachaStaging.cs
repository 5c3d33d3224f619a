/*
 * Builds a staging scene from one inspector-selected cStagingInfo entry by chaining character
 * motion names, spawning a camera rig and a character, linking the camera clips so each
 * cross-fades into the next, and starting timed effects. Start runs InitStaging first so the
 * animation links, camera and effect list exist. It then runs CreateCharacter, which
 * AddCameraClipEvents needs because the camera clips come from the character's component. Update
 * moves the character along the chain each time its current clip stops, while a coroutine keeps
 * the character hidden for the entry's interval. A touch loads the gacha_staging scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class cGachaStaging : MonoBehaviour {

	/// <summary>
	/// Per-effect settings: playInterval is divided by 60 to get the wait in seconds, and
	/// syncPosition chooses between an effect that traces its target and one placed once.
	/// </summary>
	[Serializable]
	public class cEffectInfo {
		public string resourcePath;
		public string TargetObjectName;
		public float playInterval;
		public bool syncPosition;
		public bool syncRotate;
		public Vector3 offsetPosition;
	}

	/// <summary>
	/// One staging variant; charaAnimationIds needs at least one id, since the first is both the
	/// start of the chain and the source of the camera clips.
	/// </summary>
	[Serializable]
	public class cStagingInfo {
		public float charaVisibleInterval;
		public int[] charaAnimationIds;
		public cEffectInfo[] effectInfo;
		public GameObject UIScenes;
	}

	public enum CharaPersonalityType {
		Genki = 1,
		Seiso = 2,
		Imouto = 3,
	}
	

	public CharaPersonalityType mCharaPersonality = CharaPersonalityType.Genki;
	public cStagingInfo[] mStagingInfoList;
	/// <summary>
	/// Index into mStagingInfoList; InitStaging resets out-of-range values to 0, and later methods
	/// read it as an index without checking it again.
	/// </summary>
	public int mPlayStaging = 0;

	private GameObject mCamRootObj = null;
	private GameObject mDollRootObj = null;
	private cEffectInfo[] mEffectInfoList;
	private string mCameraControllerResourceName = "Prefabs/_Programs/CameraController";

	/// <summary>
	/// Name of the character clip that is expected to be playing; Update compares it before and
	/// after a step to decide whether to start a new clip.
	/// </summary>
	private string	mPlayingAnimationName = string.Empty;
	/// <summary>
	/// Links a motion name to the name that follows it; the last link has an empty next name.
	/// </summary>
	class CharaAnimationLink {
		public string nowAnimName;
		public string nextAnimName;
		
		public CharaAnimationLink( string now, string next ) 
		{
			nowAnimName = now;
			nextAnimName = next;
		}
	}
	/// <summary>
	/// Filled once by InitStaging in id order, so index 0 holds the first motion.
	/// </summary>
	private List<CharaAnimationLink> mCharaAnimationList = new List<CharaAnimationLink>();



	/// <summary>
	/// The order of calls matters: InitStaging creates the camera and the effect list,
	/// CreateCharacter must come before AddCameraClipEvents, and the clip events must exist before
	/// PlayDefaultAnimation starts the camera's default clip.
	/// </summary>
	void Start () 
	{
	    InitStaging();

        CreateCharacter();

        AddCameraClipEvents();
        
		mDollRootObj.SetActive(true);
		mCamRootObj.SetActive(true);
        PlayDefaultAnimation();
		PlayEffectAll();
		mStagingInfoList[mPlayStaging].UIScenes.SetActive(true);
		// Started by name; it hides the character that was just activated above and shows it again
		// after charaVisibleInterval.
		StartCoroutine("CharacterVisibleWait");
	}

    

	void Update () 
	{ 
		//キャラクターアニメーションが終了したら次へ
		if( mDollRootObj != null )
		{
			// Example with ids A, B: when A stops, the name becomes B and B is played; when B
			// stops, the name becomes empty, and PlayAnimation ignores an empty name.
			string curAnimationName = mPlayingAnimationName;
			if( !IsCharaAnimatinoPlaying() )
			{
				mPlayingAnimationName = GetNextCharaAnimation(mPlayingAnimationName);
			}
			// Playback starts only when the name has changed, so a clip that is already playing is
			// not restarted every frame.
			if( curAnimationName != mPlayingAnimationName )
			{
				PlayCharaAnimation(mPlayingAnimationName);
			}
		}


		//タッチで最初に戻る
		if( cUtl.CheckTouch() )
		{
			Application.LoadLevel("gacha_staging");
		}
	}
    
	IEnumerator CharacterVisibleWait()
	{ 
		mDollRootObj.SetActive(false); 
		// The interval is divided by 60 to give seconds, so 90 waits 1.5 s.
		float seconds = mStagingInfoList[mPlayStaging].charaVisibleInterval / 60f;
		yield return new WaitForSeconds( seconds );
		mDollRootObj.SetActive(true);
		//最初の演出が表示される前に「温かい空気の～」という音声の二重再生を避けるため
		PlayDefaultCharaAnimation();
    }

    void CreateCharacter()
    {
		cAppear appear = new cAppear();
		appear.m_doll = 201;
		appear.m_personality = (int)mCharaPersonality;
	    cCharacter chara = cCharacter.Create(appear, 0);
        
		mDollRootObj = chara.gameObject;
	    // Without a doll object in the scene, the character stays at the scene root, and the rest
	    // of the class still uses mDollRootObj.
	    GameObject mDollParentObj = GameObject.Find("doll");
	    if( mDollParentObj == null )
		{
			return;
		}
	    mDollRootObj.transform.parent = mDollParentObj.transform;
    }

    void PlayDefaultAnimation()
	{
		PlayDefaultCharaAnimation();
		PlayDefaultCameraAnimation();
	}

	void PlayDefaultCharaAnimation()
	{
		if( mDollRootObj == null )
		{
			return;
		}

		Animation anim = mDollRootObj.GetComponent<Animation>();
		if( anim == null )
		{
			return;
		}

		// Restarts the chain at the first link, whichever clip was playing before.
		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;
		PlayAnimation(anim, mPlayingAnimationName);
	}

	void PlayDefaultCameraAnimation()
	{
		Animation anim = GetCameraAnimationComponent(mCamRootObj);
		// Plays the Animation's default clip, which AddCameraClipEvents set to the first camera
		// clip.
		PlayAnimation(anim);
	}

	void PlayCharaAnimation(string animationName)
	{
		// Requires mDollRootObj to be set; its Update caller checks this first.
		Animation anim = mDollRootObj.GetComponent<Animation>();
		PlayAnimation(anim, animationName);
	}

	void PlayAnimation(Animation anim)
	{
		if( anim == null )
		{
			return;
		}

		anim.Play();
	}
	 
	void PlayAnimation(Animation anim, string animationName)
	{
		if( anim == null )
		{
			return;
		}
		// Empty names come from the last link, so this check is what ends the chain.
		if( string.IsNullOrEmpty(animationName) )
		{
			return;
		}
		
		anim.Play(animationName);
	} 

	string GetNextCharaAnimation(string nowAnimationName)
	{
		string returnStr = string.Empty;

		// Linear scan; if motion names repeat, the first matching link wins.
		foreach( CharaAnimationLink link in mCharaAnimationList )
		{
			if( nowAnimationName == link.nowAnimName )
			{
				returnStr = link.nextAnimName;
				break;
			}
		}
		return returnStr;
	}

	bool IsCharaAnimatinoPlaying()
	{
		Animation anim = mDollRootObj.GetComponent<Animation>();
		if( anim == null )
		{
			return false;
		}
		// Checks only the expected clip name, so any other clip that is playing counts as stopped.
		return anim.IsPlaying(mPlayingAnimationName);
	}

	void InitStaging()
	{
		int staging = mPlayStaging;
	    // An out-of-range index falls back to 0, and mPlayStaging is set to match so Start and the
	    // other methods use the same entry.
	    if( staging < 0 || staging >= mStagingInfoList.Length )
		{
			staging = 0;
			mPlayStaging = staging;
		}
		
		
	    cStagingInfo info = mStagingInfoList[staging];
		int animCount = info.charaAnimationIds.Length;
	    // Ids 10, 20, 30 give the links 10→20 and 20→30; the last id links to an empty name.
	    for( int i = 0; i < animCount; ++i )
		{
			if( (i+1) >= animCount )
			{
				mCharaAnimationList.Add(new CharaAnimationLink(cChrMot.MakeName(info.charaAnimationIds[i], 0), string.Empty));
				continue;
			}
			string animName = cChrMot.MakeName(info.charaAnimationIds[i], 0);
			string nextAnimName = cChrMot.MakeName(info.charaAnimationIds[i+1], 0);
			CharaAnimationLink link = new CharaAnimationLink(animName, nextAnimName);
			mCharaAnimationList.Add(link);
		}
		// The first link holds the first motion id, even when there is only one.
		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;
		
		CreateCamera();
		
		// Stores effectInfo for PlayEffectAll and builds the effect manager from it.
		CreateEffect(info.effectInfo);
    }

	void CreateCamera()
	{ 
		UnityEngine.Object obj = UnityEngine.Resources.Load(mCameraControllerResourceName);
		if( obj == null )
		{
			return;
		}
		
		// Each early return leaves the rig missing or without a parent;
		// GetCameraAnimationComponent accepts a null root.
		mCamRootObj = UnityEngine.Object.Instantiate(obj) as GameObject;
		if( mCamRootObj == null )
		{
			return;
		}
		GameObject mCamParentObj = GameObject.Find("cam");
		if( mCamParentObj == null )
		{
			return;
		}
		mCamRootObj.transform.parent = mCamParentObj.transform;

		Camera cam = mCamRootObj.GetComponentInChildren<Camera>();
		// Depth-only clearing keeps what lower-depth cameras drew, and this camera renders on top
		// of it.
		cam.clearFlags = CameraClearFlags.Depth;

		// Same child path that GetCameraAnimationComponent looks up, so the light moves with the
		// animated camera.
		Transform camTrans = mCamRootObj.transform.FindChild("TranslationLayer/ControlledCamera");
		if( camTrans != null )
		{
			Light light = camTrans.gameObject.AddComponent<Light>();
			light.type = LightType.Directional;
			light.intensity = 0.5f;		//目線で光が強く当たりすぎてたので強さ調整
		}
	}

	void AddCameraClipEvents()
	{
		Animation anim = GetCameraAnimationComponent(mCamRootObj);
		if( anim == null )
		{
			return;
		}

	    // Camera clips are fetched for the first motion id only, even when the entry lists more
	    // ids.
	    List<AnimationClip> animClips = ExtractAnimation(mStagingInfoList[mPlayStaging].charaAnimationIds[0]);

		int count = animClips.Count;
		if( count == 0 )
		{
			return;
		}
		for( int i = 0; i < count; ++i )
		{
			string nowName = animClips[i].name;
		    // Each clip is registered under its own name so that the next clip can later be found
		    // by that name.
		    anim.AddClip(animClips[i], nowName);

			// The last clip gets no event, so the camera stops after it; clips A, B, C give the
			// links A→B and B→C.
			if( (i+1) >= count )
			{
				continue;
			}
			string nextName = animClips[i+1].name;

			//次のカメラアニメーションに移るイベント追加
			AddNextCameraAnimationEvent(anim.GetClip(nowName), nextName);
		}

		// Making the first clip the default lets PlayDefaultCameraAnimation start it with a plain
		// Play.
		AnimationClip startClip = anim.GetClip(animClips[0].name);
		if( startClip != null )
		{
			anim.clip = startClip;
		}
	}

	List<AnimationClip> ExtractAnimation(int startAnimationId)
	{
		cCharacter mDolLScript = mDollRootObj.GetComponentInChildren<cCharacter>();
		if( mDolLScript == null )
		{
			return null;
		}

		List<AnimationClip> returnAnimClips = new List<AnimationClip>();
		int animationNo = 0;
		// Indices are queried from 0 upward and the first null ends the loop, so clip numbers must
		// be contiguous; a gap hides every clip after it.
		while( true )
		{
			AnimationClip animClip = mDolLScript.GetCamera(startAnimationId, animationNo, 0);
        	if( animClip == null )
			{
				break;
			}

			returnAnimClips.Add(animClip);

			++animationNo;
		} 

		return returnAnimClips;
	}

	Animation GetCameraAnimationComponent(GameObject rootObj)
	{
		if( rootObj == null )
		{
			return null;
		}
		
		Transform camTrans = rootObj.transform.Find("TranslationLayer/ControlledCamera");
		if( camTrans == null )
		{
			Debug.Log("error - camTrans is not found");
			return null;
		}

		GameObject camObj = camTrans.gameObject;
		Animation returnAnim = camObj.GetComponent<Animation>();
		return returnAnim;
	}

	void AddNextCameraAnimationEvent( AnimationClip clip, string nextAnimationName )
	{		
		AnimationEvent animationEvent = new AnimationEvent();
		// When the event fires, Unity calls the method with this name on the scripts attached to
		// the camera object; the string carries the name of the next clip.
		animationEvent.functionName = "TriggerCommandEventFromSentence";
		animationEvent.stringParameter = "CAMCMD_ANIM_CROSSFADE:" + nextAnimationName + "/0F";
		// Set to the clip length so that the event fires as the clip ends.
		animationEvent.time = clip.length;
		
		clip.AddEvent(animationEvent);
	}
	
	
	void CreateEffect(cEffectInfo[] effectInfoList)
	{
		// Kept so that PlayEffectAll and PlayEffect can look up entries by the same id used for
		// the manager's infos.
		mEffectInfoList = effectInfoList;
		
	    GameObject effectObj = new GameObject("Effect");
        if( effectObj == null )
		{
			return;
		}
        cRaceEffect cRaceEffect = effectObj.AddComponent<cRaceEffect>();
        if( cRaceEffect != null )
		{ 
			int count = effectInfoList.Length;
			cRaceEffect.mEffectInfos = new cRaceEffect.EffectInfo[count];
			for( int i=0; i < count; ++i )
			{
				// Index i here is the id that PlayEffect later passes to CreateEffect and
				// CreateEffectTrace.
				cRaceEffect.EffectInfo info = cRaceEffect.mEffectInfos[i] = new cRaceEffect.EffectInfo();
				info.mResourcePath = effectInfoList[i].resourcePath;
				info.mGroup = cRaceEffect.Group.None;
				info.mTimeZone = cTimeZone.TimeZone.All;
				info.mLimitedTime = -2f;
			}
  
			// Called only after every info has been filled.
			cRaceEffect.DownloadResource();
		}
    }

	void PlayEffectAll()
	{
		cRaceEffect effectManager = cRaceEffect.GetEffectManager();
		if( effectManager != null )
		{
			// Removes effects left under the manager before scheduling new ones; Destroy takes
			// effect at the end of the frame, so the saved childCount stays valid during the loop.
			int childCount = effectManager.transform.childCount;
			for( int i=0; i < childCount; ++i )
			{
			    Transform trans = effectManager.transform.GetChild(i);
				Destroy(trans.gameObject);
			}
		}

		int count = mEffectInfoList.Length;
		for( int i=0; i < count; ++i )
		{
			// One coroutine per entry, so the effects wait out their intervals in parallel.
			StartCoroutine("PlayEffect", i);
		}
	}

	IEnumerator PlayEffect(int id)
	{
		cEffectInfo info = mEffectInfoList[id];
		// Same scaling as the character interval: 30 waits 0.5 s.
		float seconds = info.playInterval / 60f;
		yield return new WaitForSeconds( seconds );

		cRaceEffect effectManager = cRaceEffect.GetEffectManager();
		if( effectManager == null )
		{
			yield break;
		}

		// The target is looked up by name after the wait, so it may be created during the delay;
		// if it is missing, the effect is skipped.
		GameObject targetObj = GameObject.Find(info.TargetObjectName);
		if( targetObj == null )
		{
			yield break;
		}

		bool bTrace = info.syncPosition;
		if( bTrace )
		{
			//追従する場合
			effectManager.CreateEffectTrace(id, targetObj, info.offsetPosition, -2f, info.syncRotate);
		}
		else
		{
			//カメラの向いてる方向に発生させる
			Vector3 pos = new Vector3(0, targetObj.transform.position.y, targetObj.transform.position.z);
			// Example: a target at (3, 1, 5) gives the position (0, 1, 5), and the effect turns
			// only by the main camera's yaw.
			Vector3 angle = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);

			effectManager.CreateEffect(id, pos, angle, -2f);
		}
	}
}

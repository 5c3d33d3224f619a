/*
 * Builds and runs a timed staging scene from one entry of mStagingInfoList, chosen by
 * mPlayStaging. Start initializes sound, then co_Start waits a frame and creates the camera,
 * effects and characters, adds the camera clip chain, and starts animation, effects, display
 * toggles, UI and sound in that order. The first created character drives the animation and is
 * stored in mDollRootObj. Update advances that character through the chain in mCharaAnimationList
 * and, when display toggles run, follows whichever character was last shown. Every delay in the
 * serialized data is in 1/60 second units and is divided by 60 before WaitForSeconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//*************************************************************************************
/*! @brief   演出。
*
*    レースシーンに配置して使う
*************************************************************************************/
public class cDollStaging0121 : MonoBehaviour
{
	/// <summary>
	/// One effect to spawn. playInterval and limitedTime are in 1/60 seconds, so 120 means 2
	/// seconds. PlayEffect looks up TargetObjectName with GameObject.Find, and when nothing is
	/// found offsetPosition is used as a world position.
	/// </summary>
	[System.Serializable]
	public class cEffectInfo
	{
		public string	resourcePath;
		public string	TargetObjectName;
		public float	playInterval;
		public float	limitedTime;
		public bool syncPosition;
		public bool syncRotate;

		public Vector3	offsetPosition;
        public Vector3 offsetAngle;
	}

	/// <summary>
	/// After interval/60 seconds, shows or hides the child "doll"+id. Because CreateCharacter names
	/// characters doll0, doll1 and so on in mAppears order, id is an index into mAppears.
	/// </summary>
	[System.Serializable]
	public class cCharaDispInfo
	{
		public int		id;
		public float	interval;
		public bool		disp;
	}

	/// <summary>
	/// One selectable staging set. Only the entry at mPlayStaging is used, for animations, effects,
	/// sound and UIScenes.
	/// </summary>
	[System.Serializable]
	public class cStagingInfo
	{
		public cDollStaging0121.cAnimationInfo[] charaAnimationInfo;
		public cDollStaging0121.cEffectInfo[] effectInfo;
		public cDollStaging0121.cPlayVoiceInfo[] voiceInfo;
		public cDollStaging0121.cPlaySeInfo[] seInfo;
		public GameObject UIScenes;

	}

	/// <summary>
	/// id and var go to cChrMot.MakeName for the character clip name and to GetCamera for the
	/// camera clip. Array order is playback order.
	/// </summary>
	[System.Serializable]
	public class cAnimationInfo
	{
		public int id;
		public int var;
	}

    /// <summary>
    /// playInterval is in 1/60 seconds and is waited out by co_PlayAction before the voice plays.
    /// </summary>
    [System.Serializable]
    public class cPlayVoiceInfo
    {
        public int id;
        public float playInterval;
    }

    /// <summary>
    /// Played through SoundController.Instance.PlaySe after playInterval/60 seconds.
    /// </summary>
    [System.Serializable]
    public class cPlaySeInfo
    {
        public int id;
        public bool loop;
        public float playInterval;
    }
	
	/// <summary>
	/// Only the entry at index mPlayStaging is read. InitStaging resets that index to 0 when it is
	/// out of range.
	/// </summary>
	public cDollStaging0121.cStagingInfo[] mStagingInfoList;

	//! 事前キャラアニメーション情報リスト
	private List<CharaAnimationLink> mCharaAnimationList = new List< CharaAnimationLink>();

	//! 開始演出インデックス
	public int mPlayStaging;

	//! 数体舞バリエーション
    public cAppear[] mAppears;
	/// <summary>
	/// Each entry starts its own co_SetCharacterDisp coroutine, so entries run in parallel rather
	/// than one after another.
	/// </summary>
	public cDollStaging0121.cCharaDispInfo[] mCharaDisps;

	//! カメラ
	private GameObject mCamRootObj;
	private string mCameraControllerResourceName = "Prefabs/_Programs/CameraController";
	
	//! キャラ
	private GameObject mDollRootObj;
	/// <summary>
	/// Name of the character clip currently in the chain. An empty value means the chain has ended
	/// or was never set up, and PlayAnimation ignores empty names.
	/// </summary>
	private string mPlayingAnimationName = string.Empty;

	private cDollStaging0121.cEffectInfo[] mEffectInfoList;


	/// <summary>
	/// One edge of the animation chain. GetNextCharaAnimation does a linear search and takes the
	/// first link whose nowAnimName matches.
	/// </summary>
	private class CharaAnimationLink
	{
		public CharaAnimationLink(string now, string next)
		{
			nowAnimName  = now;
			nextAnimName = next;
		}
		public string nowAnimName;
		public string nextAnimName;
	}

	void Start()
	{
        // Sound must be initialized before its resources are downloaded and before PlaySoundAll
        // runs later in co_Start.
        SoundController.Instance.Init0();
        StartCoroutine(SoundController.Instance.DownloadResourse(false, false));
		StartCoroutine(co_Start());
	}

	private IEnumerator co_Start()
	{
		// Defers all setup to the next frame. Until then Update sees an empty chain and does
		// nothing.
		yield return null;

        GameObject listener = new GameObject("listener");
        listener.AddComponent<AudioListener>();

		// The order matters: InitStaging fills the chain and creates mCamRootObj, CreateCharacter
		// sets mDollRootObj, and AddCameraClipEvents needs both of them.
		InitStaging();
        CreateCharacter();
        AddCameraClipEvents();

        // アニメーション開始
		mCamRootObj.SetActive(true);
		mDollRootObj.SetActive(true);
        PlayDefaultAnimation();

		PlayEffectAll();

		SetCharacterDisp();

		if (mStagingInfoList[mPlayStaging].UIScenes != null)
		{
			mStagingInfoList[mPlayStaging].UIScenes.SetActive(true);
		}

        PlaySoundAll();
	}

	/// <summary>
	/// Each frame, once the current clip is no longer playing, looks up the linked next name. With
	/// infos A, B, C the clips run A, then B, then C. After C the lookup returns empty, the name
	/// changes to empty, and PlayAnimation returns early, so the chain stops. Before setup the name
	/// and the lookup are both empty, so nothing plays.
	/// </summary>
	private void Update()
	{
        // 乗っ取り制御
        string nowAnimationName = mPlayingAnimationName;

        if (!IsCharaAnimatinoPlaying())
        {
            mPlayingAnimationName = GetNextCharaAnimation(mPlayingAnimationName);
        }

        // 次のアニメーション再生することを伝える
        if (nowAnimationName != mPlayingAnimationName)
        {
            PlayCharaAnimation(mPlayingAnimationName);
        }

		if (cUtl.CheckTouch())
		{
		}
	}

	/// <summary>
	/// Every cAppear becomes a character named doll0, doll1 and so on, taken from the count before
	/// Add. Each one has its eyes and head motion disabled and is parented under "doll" when that
	/// object exists. Only the first is stored as mDollRootObj.
	/// </summary>
	private void CreateCharacter()
	{
        GameObject rootobj = GameObject.Find("doll");
		cCharacter orgchr = null;
		List<cCharacter> chrlist = new List<cCharacter>();

        foreach (cAppear apr in mAppears)
        {
			orgchr = cCharacter.Create(apr, 0);
			orgchr.name = "doll" + chrlist.Count;
			orgchr.gameObject.SetActive(true);
			orgchr.LoadMotionByGroup(
				new eMotionGroup[]{ eMotionGroup.Yarisugi });
			// 目を無効
			orgchr.EnableEye(false);
			orgchr.EnableMoveEye(false);
			orgchr.EnableMoveHead(false, 0.3f);

			if (rootobj != null)
			{
				orgchr.transform.parent = rootobj.transform;
			}

			chrlist.Add(orgchr);
		}

		// 代表に再生するモーション対象に
		mDollRootObj = chrlist[0].gameObject;
	}

    private void PlayDefaultAnimation()
    {
        PlayDefaultCharaAnimation();
        PlayDefaultCameraAnimation();
    }

    /// <summary>
    /// Returns without playing when the character has no Animation. mPlayingAnimationName still
    /// holds the first link's name set by InitStaging.
    /// </summary>
    private void PlayDefaultCharaAnimation()
    {
		Animation anim = mDollRootObj.GetComponent<Animation>();
        if (anim == null)
		{
			return;
		}

		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;
        PlayAnimation(anim, mPlayingAnimationName);
    }

    /// <summary>
    /// anim.Play() with no name starts anim.clip, which AddCameraClipEvents set to the first camera
    /// clip.
    /// </summary>
    private void PlayDefaultCameraAnimation()
    {
        Animation anim = GetCameraAnimationComponent(mCamRootObj);
        PlayAnimation(anim);
    }

	private void PlayCharaAnimation(string animationName, float time = 0.0f)
	{
		Animation anim = mDollRootObj.GetComponent<Animation>();
        PlayAnimation(anim, animationName, time);
	}

    private void PlayAnimation(Animation anim, float time = 0.0f)
    {
        if (anim == null)
        {
            return;
        }

        anim.Play();
		// A start time of zero is left as it is. Any other value is written into the state that
		// cAnimationUtl reports for mDollRootObj, not looked up by name on anim.
		if (time != 0.0f)
		{
			anim[cAnimationUtl.AnimationNameIsPlaying(mDollRootObj)].time = time;
		}
    }

    private void PlayAnimation(Animation anim, string animationName, float time = 0.0f)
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
		if (time != 0.0f)
		{
			anim[cAnimationUtl.AnimationNameIsPlaying(mDollRootObj)].time = time;
		}
		//変なプレフィックスの顔アニメーションは個別に再生する
		string faceAnimatioanName = animationName.Replace("mot_", "facial_");
		anim.Play(faceAnimatioanName);
    }

    private string GetNextCharaAnimation(string nowAnimationName)
    {
        string next = string.Empty;

		foreach (CharaAnimationLink link in mCharaAnimationList)
		{
			if (nowAnimationName == link.nowAnimName)
			{
				next = link.nextAnimName;
				break;
			}
		}

        return next;

    }

    /// <summary>
    /// Reports whether the current chain clip is still running. A looping clip counts as playing
    /// for as long as IsPlaying is true, so the chain never moves past it. A non-looping clip must
    /// also have time below length, so a clip still reported as playing after its end counts as
    /// finished.
    /// </summary>
    private bool IsCharaAnimatinoPlaying()
    {
        if (mDollRootObj == null)
        {
            return false;
        }

        Animation anim = mDollRootObj.GetComponent<Animation>();
        if (anim == null)
        {
            return false;
        }

        AnimationState animState = anim[mPlayingAnimationName];
        if (animState == null)
        {
            return false;
        }

        // WrapModeがLoop指定なら再生中とみなす
        if (animState.wrapMode == WrapMode.Loop)
        {
            return anim.IsPlaying(mPlayingAnimationName);
        }

        return anim.IsPlaying(mPlayingAnimationName) && animState.time < animState.length;
    }

	private void InitStaging()
	{
		int playStaging = this.mPlayStaging;
		// An out-of-range index falls back to 0, and mPlayStaging is set to match so
		// AddCameraClipEvents, UIScenes and PlaySoundAll use the same entry.
		if (playStaging < 0 ||
			playStaging >= this.mStagingInfoList.Length)
		{
			playStaging = 0;
			this.mPlayStaging = playStaging;
		}

		cStagingInfo info = this.mStagingInfoList[playStaging];

		// Builds links between neighbouring entries. The last entry is skipped because it has no
		// successor, so 3 entries give 2 links.
		int count = info.charaAnimationInfo.Length;
		for (int i = 0; i < count; i++)
		{
			if (i + 1 >= count)
			{
				continue;
			}

			string nowAnimName  = cChrMot.MakeName(info.charaAnimationInfo[i].id, info.charaAnimationInfo[i].var);
			string nextAnimName = cChrMot.MakeName(info.charaAnimationInfo[i+1].id, info.charaAnimationInfo[i+1].var);

			CharaAnimationLink link = new CharaAnimationLink(nowAnimName, nextAnimName);
			mCharaAnimationList.Add(link);
		}

		// A single entry gets a link with an empty next, so it plays once and the chain stops.
		if (count == 1)
		{
			string nowAnimName = cChrMot.MakeName(info.charaAnimationInfo[0].id, info.charaAnimationInfo[0].var);
			CharaAnimationLink link = new CharaAnimationLink(nowAnimName, string.Empty);
			mCharaAnimationList.Add(link);
		}

		// The chain always starts from the first entry's name.
		mPlayingAnimationName = mCharaAnimationList[0].nowAnimName;

		CreateCamera();
		CreateEffect(info.effectInfo);
	}

	private void CreateCamera()
	{
		// Each step below returns early when something is missing, so mCamRootObj can exist but
		// stay unparented, with no light added.
		Object obj = Resources.Load(this.mCameraControllerResourceName);
		if (obj == null)
		{
			return;
		}

		this.mCamRootObj = Instantiate(obj) as GameObject;
		if (this.mCamRootObj == null)
		{
			return;
		}

		GameObject camobj = GameObject.Find("cam");
		if (camobj == null)
		{
			return;
		}

		this.mCamRootObj.transform.parent = camobj.transform;
        Camera cam = this.mCamRootObj.GetComponentInChildren<Camera>();
        //半透明効果を有効にするため
        cam.clearFlags = CameraClearFlags.Depth;

		// ライトを追加(カメラのターゲットについていく)
        Transform camTrans = this.mCamRootObj.transform.FindChild("TranslationLayer/ControlledCamera");
        if (camTrans != null)
        {
			// The light sits on the ControlledCamera child, so it moves and turns with the camera.
			Light light = camTrans.gameObject.AddComponent<Light>();
			light.type = LightType.Directional;
			light.intensity = 0.5f;
        }
	}

	/// <summary>
	/// Adds every camera clip to the camera's Animation under its own name. Each clip except the
	/// last gets an end event that crossfades to the next one, so camA, camB, camC give two events.
	/// The first clip becomes anim.clip, which PlayDefaultCameraAnimation then plays.
	/// </summary>
	private void AddCameraClipEvents()
	{
        Animation anim = GetCameraAnimationComponent(this.mCamRootObj);
        if (anim == null)
		{
			return;
		}

		List<AnimationClip> camclips = this.ExtractAnimation(this.mStagingInfoList[this.mPlayStaging].charaAnimationInfo);
		// 全アニメーションクリップにトリガーデータを追加する
        int count = camclips.Count;

        for (int i = 0; i < count; i++)
        {
			string nowAnimationName = camclips[i].name;
            anim.AddClip(camclips[i], nowAnimationName);
			if (i + 1 >= count)
			{
				continue;
			}
			string nextAnimationName = camclips[i+1].name;
			AddNextCameraAnimationEvent(anim.GetClip(nowAnimationName), nextAnimationName);
        }

		// アニメーション再生対象の設定
		if (count == 0)
		{
			return;
		}
		AnimationClip clip = anim.GetClip(camclips[0].name);
        if (clip != null)
        {
            anim.clip = clip;
        }
	}

	// アニメーション情報を取り出す
    private List<AnimationClip> ExtractAnimation(cAnimationInfo[] infos)
	{
		cCharacter chr = mDollRootObj.GetComponentInChildren<cCharacter>();
		if (chr == null)
		{
			return null;
		}

		List<AnimationClip> calist = new List<AnimationClip>();

		for (int i = 0; i < infos.Length; i++)
		{
			AnimationClip clip = null;
			for (int j = 0; j < 3; j++)
			{
				clip = chr.GetCamera(infos[i].id, infos[i].var, j);
				if (clip != null)
				{
					break;
				}
			}
			if (clip == null)
			{
				break;
			}
			calist.Add(clip);
		}
		return calist;
	}

	// カメラアニメーションコンポーネント
	private Animation GetCameraAnimationComponent(GameObject rootObj)
	{
		if (rootObj == null)
		{
			return null;
		}

        // This path must match the one CreateCamera uses for the light.
        Transform camTrans = rootObj.transform.Find("TranslationLayer/ControlledCamera");
        if (camTrans == null)
        {
            Debug.Log("error - camTrans is not found");
            return null;
        }

        GameObject camObj = camTrans.gameObject;
        Animation camAnim = camObj.GetComponent<Animation>();
		return camAnim;
	}

	// 次のアニメーション再生情報を入れる
	private void AddNextCameraAnimationEvent(AnimationClip clip, string nextAnimationName)
	{
        AnimationEvent evt = new AnimationEvent();
        // 関数名（コマンド実行関数を指定）
        evt.functionName = "TriggerCommandEventFromSentence";
        // 文字列引数（次のアニメーション指定）
        evt.stringParameter = "CAMCMD_ANIM_CROSSFADE:" + nextAnimationName + "/0F";
        // 再生位置(アニメーション再生量終わらせるような時間を設定してあげる必要があるかもしれない？)
        evt.time = clip.length;

        clip.AddEvent(evt);
	}
	private void CreateEffect(cDollStaging0121.cEffectInfo[] effectInfoList)
	{
		// Kept so that PlayEffect can use the same index for mEffectInfoList and
		// raceeff.mEffectInfos.
		mEffectInfoList = effectInfoList;

		// 追加する場所
		GameObject parentobj = new GameObject("Effect");
		if (parentobj == null)
		{
			return;
		}
		// cRaceEffectコンポーネント追加
		cRaceEffect raceeff = parentobj.AddComponent<cRaceEffect>();
		if (raceeff != null)
		{
			int count = effectInfoList.Length;
			raceeff.mEffectInfos = new cRaceEffect.EffectInfo[count];

			for (int i = 0; i < count; i++)
			{
				cRaceEffect.EffectInfo info = raceeff.mEffectInfos[i] = new cRaceEffect.EffectInfo();
				info.mResourcePath = effectInfoList[i].resourcePath;
				info.mGroup        = cRaceEffect.Group.None;
				info.mTimeZone     = cTimeZone.TimeZone.All;
				info.mLimitedTime  = -2.0f;//再生と同時に再生されっぱなしのエフェクト
			}

			// Called only after every slot of mEffectInfos has been filled.
			raceeff.DownloadResource2();
		}
	}

	private void PlayEffectAll()
	{
        cRaceEffect eff = cRaceEffect.GetEffectManager();
        if (null != eff)
        {
            // childCount is read once. Destroy takes effect at the end of the frame, so
            // GetChild(j) stays valid for every index during this loop.
            for (int i = eff.transform.childCount, j = 0; j < i; ++j)
            {
                Transform work = eff.transform.GetChild(j);
                Destroy(work.gameObject);
            }
        }
        
		int count = mEffectInfoList.Length;

		for (int i = 0; i < count; i++)
		{
			// Each effect gets its own coroutine, so every delay counts from this moment rather
			// than from the end of the previous effect.
			this.StartCoroutine("PlayEffect", i);
		}
	}

	private IEnumerator PlayEffect(int id)
	{
		cDollStaging0121.cEffectInfo info = mEffectInfoList[id];

		// 再生待ち
		float seconds = info.playInterval / 60.0f;
		yield return new WaitForSeconds(seconds);

		cRaceEffect eff = cRaceEffect.GetEffectManager();
		if (eff == null)
		{
			yield break;
		}

		GameObject targetObj = GameObject.Find(info.TargetObjectName);
		bool bTrace = info.syncPosition;
		// A value of 180 becomes 3 seconds. Zero or less becomes -2, the same as the value
		// CreateEffect sets by default.
		float limitedTime = (info.limitedTime <= 0.0f) ? (-2.0f) : (info.limitedTime/60.0f);

		if (targetObj == null)
		{
			Vector3 pos   = new Vector3(info.offsetPosition.x, info.offsetPosition.y, info.offsetPosition.z);
			Vector3 angle = new Vector3(info.offsetAngle.x, info.offsetAngle.y, info.offsetAngle.z);
			eff.CreateEffect(id, pos, angle, limitedTime);
			yield break;
		}

		// syncPosition makes the effect follow the target, and syncRotate also makes it follow the
		// target's rotation. Otherwise the target's position is read once and the offset is added
		// to it.
		if (bTrace)
		{
			eff.CreateEffectTrace(id, targetObj, info.offsetPosition, info.offsetAngle, limitedTime, info.syncRotate);
		}
		else
		{
			Vector3 originPos = targetObj.transform.position;
			Vector3 pos       = new Vector3(originPos.x + info.offsetPosition.x, targetObj.transform.position.y + info.offsetPosition.y, targetObj.transform.position.z + info.offsetPosition.z);
			Vector3 angle     = new Vector3(info.offsetAngle.x, info.offsetAngle.y, info.offsetAngle.z);
            
			eff.CreateEffect(id, pos, angle, limitedTime);
		}
	}

	private void SetCharacterDisp()
	{
		foreach (cDollStaging0121.cCharaDispInfo info in this.mCharaDisps)
		{
			StartCoroutine(this.co_SetCharacterDisp(info));
		}
	}

	private IEnumerator co_SetCharacterDisp(cCharaDispInfo info)
	{
		// 再生待ち
		float seconds = info.interval/60.0f;
		yield return new WaitForSeconds(seconds);
		
		int id = info.id;
		bool bdisp = info.disp;

		GameObject rootobj = GameObject.Find("doll");
        GameObject chrobj = cGameObjectUtl.FindInChildren(rootobj, "doll" + id);

        chrobj.SetActive(bdisp);

        if (bdisp)
        {
            // The name and time are read from the previous mDollRootObj before it is replaced, so
            // the newly shown character continues the same clip from the same point.
            string animName = GetPlayingAnimationName();
            float animTime = GetPlayingAnimTime();
            mDollRootObj = chrobj;
            PlayCharaAnimation(animName, animTime);
        }
	}

    /// <summary>
    /// 再生しているアニメーション名の取得
    /// </summary>
    /// <returns>The playing animation name.</returns>
    public string GetPlayingAnimationName()
    {
        return mPlayingAnimationName;
    }

    /// <summary>
    /// 再生しているアニメーションの時間の取得
    /// </summary>
    /// <returns>The playing animation time.</returns>
    public float GetPlayingAnimTime()
    {
        // Returns -1 when the character or its animation is missing.
        cCharacter chr = mDollRootObj.GetComponent<cCharacter>();
		if ( null == chr || null == chr.animation )
        {
            return -1.0f;
        }
		return chr.animation[cAnimationUtl.AnimationNameIsPlaying(chr.gameObject)].time;
    }

	private void PlaySoundAll()
	{
		// Uses mPlayStaging after InitStaging has clamped it.
		cStagingInfo info =	mStagingInfoList[this.mPlayStaging];
		if (info == null)
		{
			return;
		}

		PlayVoice(info.voiceInfo);
		PlaySe(info.seInfo);
	}

	private void PlayVoice(cPlayVoiceInfo[] infos)
	{
		if (infos == null || infos.Length == 0)
		{
			return;
		}

        // The character is captured now, so each delayed voice plays on this character even if
        // mDollRootObj changes later.
        cCharacter chara = mDollRootObj.GetComponent<cCharacter>();

		for (int i = 0; i < infos.Length; i++)
		{
			// info is declared inside the loop, so each delegate captures its own entry.
			cPlayVoiceInfo info = infos[i];
			if (info == null)
			{
				continue;
			}
            StartCoroutine(co_PlayAction(info.playInterval, 
            delegate { 
                AudioSource audioS = SoundController.Instance.PlayVoice(chara, info.id);
                chara.SetSpeakSource(audioS);
            }));
		}
	}

    private void PlaySe(cPlaySeInfo[] infos)
	{
		if (infos == null || infos.Length == 0)
		{
			return;
		}

		for (int i = 0; i < infos.Length; i++)
		{
			cPlaySeInfo info = infos[i];
			if (info == null)
			{
				continue;
			}
            StartCoroutine(co_PlayAction(info.playInterval,
                delegate { SoundController.Instance.PlaySe(info.id, info.loop); }));
		}
	}

	private IEnumerator co_PlayAction(float time, System.Action action)
	{
		// 再生待ち
		float seconds = time/60.0f;
		yield return new WaitForSeconds(seconds);

        if (action != null) action();
	}
}

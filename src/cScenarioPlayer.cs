/*
 * Turns a loaded scenario, a list of sequence entries, into one view component per entry and then
 * drives those views as a group. SetInfo must run first. It makes this player's own object
 * dictionary and appends it to the caller's shared list, adds any missing character-init entries,
 * and attaches each view to a lazily made "ScenarioPlayer" GameObject in sequence order. Play,
 * Skip, IsLoading and IsPlaying fan out over that view list, so the player counts as loading or
 * playing while any one view is. PlayEnd destroys the holder object and with it every attached
 * view.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScenarioPlayer : MonoBehaviour
{
	/// <summary>
	/// Holder for every view component this player attaches; created on first use by GetPlayerObj
	/// and destroyed by PlayEnd.
	/// </summary>
	protected GameObject mPlayerObj;
	/// <summary>
	/// This player's own objects keyed by who-index; views write into it, and background views use
	/// keys -1 and -2.
	/// </summary>
	private Dictionary<int, GameObject> mObjDict;
	/// <summary>
	/// Shared across nested players: each SetInfo appends its own dictionary here, so character
	/// lookups see objects from outer players too.
	/// </summary>
	private List<Dictionary<int, GameObject>> mObjDictList;
	/// <summary>
	/// Effect objects, passed only to effect and delete-effect views; may be null.
	/// </summary>
	private Dictionary<int, GameObject> mDictEffect;
	private List<cScnSeqViewBase> mScnSeqViewList = new List<cScnSeqViewBase>();
	private cStagingBaseCamera mStagingCamera;
	
	/// <summary>
	/// ScenarioBaseの情報をセット.
	/// </summary>
	public void SetInfo(oScnSequences scenario, List<Dictionary<int, GameObject>> objDictList, cStagingBaseCamera stagingCamera, Dictionary<int, GameObject> dicEff = null)
	{
		// A null scenario leaves no views, so Play and Skip do nothing and IsLoading and IsPlaying
		// return false.
		if(scenario == null) {
			return;
		}
		
		mObjDict = new Dictionary<int, GameObject>();
		mObjDictList = objDictList;
		mDictEffect = dicEff;
		// The fresh dictionary is added before CheckCharInit runs, so that search includes it,
		// although it is still empty at that point.
		objDictList.Add(mObjDict);
		mStagingCamera = stagingCamera;
		
		// Views are built in the order of the adjusted array, with any added char-inits placed
		// first.
		oScnSeq1[] seqs = CheckCharInit(scenario.Seqs, objDictList);
		for(int i=0; i<seqs.Length; ++i) {
			mScnSeqViewList.Add(AttachView(seqs[i]));
		}
	}

	protected GameObject GetPlayerObj()
	{
		// Lazy creation means a player with no views never creates the holder object.
		if(mPlayerObj == null) {
			mPlayerObj = new GameObject("ScenarioPlayer");
		}
		
		return mPlayerObj;
	}

	/// <summary>
	/// Any char-init entry with Who 1 counts as the left side, and every other Who counts as the
	/// right side. For a side that has no char-init but has a character in any shared dictionary,
	/// it inserts a default entry with DollIdx NOT_EQUIP. Both inserts go to index 0. For example,
	/// with [Bg, Voice] and keys 1 and 2 present, the result is [CharInit(2), CharInit(1), Bg,
	/// Voice].
	/// </summary>
	private oScnSeq1[] CheckCharInit(oScnSeq1[] seqs, List<Dictionary<int, GameObject>> objDictList)
	{
		List<oScnSeq1> oScnSeqList = new List<oScnSeq1>();
		oScnSeqList.AddRange(seqs);
		
		List<oScnSeq1> oScnSeqCharInitList = oScnSeqList.FindAll(x => x.C == eSeqClassType.oScnSeqCharInit);

		bool haveCharInitLeft = false;
		bool haveCharInitRight = false;

		foreach(oScnSeq1 oScnSeqCharInit1 in oScnSeqCharInitList)
		{
			// The cast relies on C matching the real type; a mismatch gives null here.
			oScnSeqCharInit oScnSeqCharInit = oScnSeqCharInit1 as oScnSeqCharInit;

			if(oScnSeqCharInit.Who == 1)
			{
				haveCharInitLeft = true;
			}
			else
			{
				haveCharInitRight = true;
			}
		}

		if(!haveCharInitLeft && CheckHaveChara(1, objDictList)) {
			oScnSeqCharInit charInit = new oScnSeqCharInit();
			charInit.C = eSeqClassType.oScnSeqCharInit;
			charInit.Who = 1;
			charInit.DollIdx = (int)Def.DEFAULT_EQUIP_IDX.NOT_EQUIP;
			oScnSeqList.Insert(0, charInit);
		}

		if(!haveCharInitRight && CheckHaveChara(2, objDictList)) {
			oScnSeqCharInit charInit = new oScnSeqCharInit();
			charInit.C = eSeqClassType.oScnSeqCharInit;
			charInit.Who = 2;
			charInit.DollIdx = (int)Def.DEFAULT_EQUIP_IDX.NOT_EQUIP;
			oScnSeqList.Insert(0, charInit);
		}

		return oScnSeqList.ToArray();
	}
	
	/// <summary>
	/// Returns true on the first dictionary that holds the key. An empty list gives false.
	/// </summary>
	private bool CheckHaveChara(int who, List<Dictionary<int, GameObject>> objDictList)
	{
		foreach(Dictionary<int, GameObject> objDict in objDictList) {
			if(objDict.ContainsKey(who)) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// シナリオ再生.
	/// </summary>
	public virtual void Play()
	{
		// Every view is started in the same pass, in list order.
		int count = mScnSeqViewList.Count;
		for(int i=0; i<count; ++i) {
			mScnSeqViewList[i].Play();
		}
	}
	
	/// <summary>
	/// シナリオスキップ.
	/// </summary>
	public virtual void Skip()
	{
		int count = mScnSeqViewList.Count;
		for(int i=0; i<count; ++i) {
			mScnSeqViewList[i].Skip();
		}
	}
	
	/// <summary>
	/// ローディング判定.
	/// </summary>
	public virtual bool IsLoading()
	{
		bool ret = false;
		
		// Stops at the first view that is still loading; an empty list returns false.
		for(int i=0; i<mScnSeqViewList.Count; ++i) {
			if(mScnSeqViewList[i].IsLoading()) {
				ret = true;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// 再生判定.
	/// </summary>
	public virtual bool IsPlaying()
	{
		bool ret = false;
		
		// Stops at the first view that is still playing, which includes a call view that is
		// waiting on its nested scenario.
		for(int i=0; i<mScnSeqViewList.Count; ++i) {
			if(mScnSeqViewList[i].IsPlaying()) {
				ret = true;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// 再生終了.
	/// </summary>
	public virtual void PlayEnd()
	{
		if(mPlayerObj != null) {
			// Destroying the holder removes every view component that AttachView added to it.
			GameObject.Destroy(mPlayerObj);
			mPlayerObj = null;
		}
		
		mScnSeqViewList.Clear();
		mObjDict = null;
	}

	/// <summary>
	/// Adds the view component that matches the entry's class type to the holder and passes it the
	/// shared state that type needs. Char-init and call views get the whole dictionary list, effect
	/// views also get the effect dictionary, and fade, sound and end views get only the entry. An
	/// entry type the switch does not handle leaves view as null.
	/// </summary>
	private cScnSeqViewBase AttachView(oScnSeq1 scnSeq)
	{
		GameObject playerObj = GetPlayerObj();
		cScnSeqViewBase view = null;
		
		switch(scnSeq.C) {
			////////////////////////////////////////
			// Eff
			////////////////////////////////////////
		case eSeqClassType.oScnSeqEffect: {
			view = playerObj.AddComponent<cScnSeqEffectView>();
			(view as cScnSeqEffectView).SetInfo(scnSeq as oScnSeqEffect, mObjDict, mStagingCamera, mDictEffect);
			break; }
		case eSeqClassType.oScnSeqDelEff: {
			view = playerObj.AddComponent<cScnSeqDelEffView>();
			(view as cScnSeqDelEffView).SetInfo(scnSeq as oScnSeqDelEff, mObjDict, mStagingCamera, mDictEffect);
			break; }
		case eSeqClassType.oScnSeqCamera: {
			view = playerObj.AddComponent<cScnSeqCameraView>();
			(view as cScnSeqCameraView).SetInfo(scnSeq as oScnSeqCamera, mObjDict, mStagingCamera);
			break; }
		case eSeqClassType.oScnSeqFade: {
			view = playerObj.AddComponent<cScnSeqFadeView>();
			(view as cScnSeqFadeView).SetInfo(scnSeq as oScnSeqFade);
			break; }
		case eSeqClassType.oScnSeqQuake: {
			view = playerObj.AddComponent<cScnSeqQuakeView>();
			(view as cScnSeqQuakeView).SetInfo(scnSeq as oScnSeqQuake, mStagingCamera);
			break; }
			
			////////////////////////////////////////
			// BG
			////////////////////////////////////////
		case eSeqClassType.oScnSeqBg: {
			view = playerObj.AddComponent<cScnSeqBgView>();
			(view as cScnSeqBgView).SetInfo(scnSeq as oScnSeqBg, mObjDict);
			break; }
		case eSeqClassType.oScnSeqBgm: {
			view = playerObj.AddComponent<cScnSeqBgmView>();
			(view as cScnSeqBgmView).SetInfo(scnSeq as oScnSeqBgm);
			break; }
		case eSeqClassType.oScnSeqSe: {
			view = playerObj.AddComponent<cScnSeqSeView>();
			(view as cScnSeqSeView).SetInfo(scnSeq as oScnSeqSe);
			break; }
		case eSeqClassType.oScnSeqJingle: {
			view = playerObj.AddComponent<cScnSeqJingleView>();
			(view as cScnSeqJingleView).SetInfo(scnSeq as oScnSeqJingle);
			break; }
		case eSeqClassType.oScnSeqVoice: {
			view = playerObj.AddComponent<cScnSeqVoiceView>();
			(view as cScnSeqVoiceView).SetInfo(scnSeq as oScnSeqVoice, mObjDict);
			break; }
		case eSeqClassType.oScnSeqSoundFade: {
			view = playerObj.AddComponent<cScnSeqSoundFadeView>();
			(view as cScnSeqSoundFadeView).SetInfo(scnSeq as oScnSeqSoundFade);
			break; }
			
			////////////////////////////////////////
			// Char
			////////////////////////////////////////
		case eSeqClassType.oScnSeqCharInit: {
			view = playerObj.AddComponent<cScnSeqCharInitView>();
			(view as cScnSeqCharInitView).SetInfo(scnSeq as oScnSeqCharInit, mObjDict, mObjDictList);
			break; }
		case eSeqClassType.oScnSeqCharRace: {
			view = playerObj.AddComponent<cScnSeqCharRaceView>();
			(view as cScnSeqCharRaceView).SetInfo(scnSeq as oScnSeqCharRace, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharMove: {
			view = playerObj.AddComponent<cScnSeqCharMoveView>();
			(view as cScnSeqCharMoveView).SetInfo(scnSeq as oScnSeqCharMove, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharRot: {
			view = playerObj.AddComponent<cScnSeqCharRotView>();
			(view as cScnSeqCharRotView).SetInfo(scnSeq as oScnSeqCharRot, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharMotion: {
			view = playerObj.AddComponent<cScnSeqCharMotionView>();
			(view as cScnSeqCharMotionView).SetInfo(scnSeq as oScnSeqCharMotion, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharFacial: {
			view = playerObj.AddComponent<cScnSeqCharFacialView>();
			(view as cScnSeqCharFacialView).SetInfo(scnSeq as oScnSeqCharFacial, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharEmotion: {
			view = playerObj.AddComponent<cScnSeqCharEmotionView>();
			(view as cScnSeqCharEmotionView).SetInfo(scnSeq as oScnSeqCharEmotion, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharTarget: {
			view = playerObj.AddComponent<cScnSeqCharTargetView>();
			(view as cScnSeqCharTargetView).SetInfo(scnSeq as oScnSeqCharTarget, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharEyeSw: {
			view = playerObj.AddComponent<cScnSeqCharEyeSwView>();
			(view as cScnSeqCharEyeSwView).SetInfo(scnSeq as oScnSeqCharEyeSw, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCharLook: {
			view = playerObj.AddComponent<cScnSeqCharLookView>();
			(view as cScnSeqCharLookView).SetInfo(scnSeq as oScnSeqCharLook, mObjDict, mStagingCamera);
			break; }
		case eSeqClassType.oScnSeqCharDisp: {
			view = playerObj.AddComponent<cScnSeqCharDispView>();
			(view as cScnSeqCharDispView).SetInfo(scnSeq as oScnSeqCharDisp, mObjDict);
			break; }
		case eSeqClassType.oScnSeqCall: {
			view = playerObj.AddComponent<cScnSeqCallView>();
			(view as cScnSeqCallView).SetInfo(scnSeq as oScnSeqCall, mObjDictList, mStagingCamera);
			break; }
			
			////////////////////////////////////////
			// End
			////////////////////////////////////////
		case eSeqClassType.oScnSeqEnd: {
			view = playerObj.AddComponent<cScnSeqEndView>();
			(view as cScnSeqEndView).SetInfo(scnSeq as oScnSeqEnd);
			break; }
		}
		
		return view;
	}
}

/*
 * Plays the staging scene after a doll's affection limit break, using a cDollAlternationInfo
 * passed in through temporary storage. At boot the info is taken out of storage and removed. A
 * coroutine downloads the result doll's voice bundle, holding the boot listener open until it has
 * loaded. At start notification Init refreshes the main doll's status with the new unique number
 * and loads staging data by model id. It sets the camera motion, doll motions, voice and next
 * scene, then fills the before/after result panel. When the fade runs, the doll model is reloaded
 * and its motion continues where it left off; when staging ends, the TAP prompt appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static DollAlternation;
using Common.Game.Const;

/// <summary>
/// 愛情度限界突破演出シーン.
/// </summary>
public class cScrDollAlternationStaging : cScrStagingBase
{
	//---------------------------------
	// メンバー変数
	//---------------------------------
	private cDollAlternationInfo mInfo;

	//-------------------------------------
	// シーン共通(Scene)
	//-------------------------------------

	//------------------------------------------
	// シーン起動時
	//------------------------------------------
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener){
		base.ListenSceneBootPhaseWaitMessage(listener);

		// 引き渡された情報を取得
		object wkObj = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.DOLL_ALTERNATION_INFO);
		// With nothing stored, boot returns before the coroutine starts, so no voice bundle is
		// loaded and mInfo stays null.
		if(wkObj == null){return;}
		// "as" leaves mInfo null if the stored object is of another type.
		mInfo = wkObj as cDollAlternationInfo;
		
		// 取得した情報は削除する
		SingletonFactory<cTemporaryStorage>.getInstance().Remove(eTemporaryStorage.DOLL_ALTERNATION_INFO);

		// The coroutine is started by name so the listener can be passed to it as the single
		// argument.
		StartCoroutine("co_LoadVoiceBundle", listener);
	}

	/// <summary>
	/// 愛情度限界突破後に流すボイスのアセットバンドルを読み込む
	/// </summary>
	private IEnumerator co_LoadVoiceBundle(IWaitListener listener)
	{
		// Enter here and the matching Exit at the end bracket the download, so the listener sees
		// pending work until the bundle is ready.
		listener.Enter(this);

		// 変化後のドールIDを使ってボイスのバンドルをダウンロード&読み込み
		string strDollSvrId				= mInfo.ResultDollId;
		cCharacterData cd0				= cDollUtl.GetCharaDataFromCache(strDollSvrId);
		// The voice id is reached through a chain: result doll id, then cached character data,
		// then model id, then doll info, then voice.
		int nDollId						= cd0.ModelId;
		cDollInfo di0					= cCharacter.LoadDollInfo(nDollId);
		int nVoiceId					= di0.voice;

		bool bLoaded					= false;
		string strBundle				= cFilename.VoiceSet(nVoiceId);
		string[] strKeys				= new string[]{strBundle};
		AssetBundleDLFromXML.LoadFromKeys(strKeys, ()=>{bLoaded = true;});
		// Waits one frame at a time until the download completion callback sets bLoaded.
		while(!bLoaded){
			yield return null;
		}

		listener.Exit(this);
	}

	public override void	ListenSceneStartingWaitMessage(IWaitListener listener){
		base.ListenSceneStartingWaitMessage(listener);
	}
	
	// シーン開始通知
	public override void	SceneStartNortifyMessage(IWaitListener listener){
		// Init runs before the base call, so the motions, voice and next scene are already set
		// when the base start handling runs.
		Init ();
		base.SceneStartNortifyMessage(listener);
	}
	
	// シーン終了通知
	public override void	SceneEndNortifyMessage(IWaitListener listener){
		mInfo = null;
		cScrNavigation.UpdateInfo();
		base.SceneEndNortifyMessage(listener);
	}

	//------------------------------------
	// 演出設定処理
	//------------------------------------
	// 初期化
	private void Init()
	{
		// ドールメニュー
		cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
		
		// ユーザーから渡されたユニークIDから最新のドール情報を格納
		cMenuDollParameterInfo paramInfo	= doll.ParamInfo;
		
		// The doll's status is refreshed with the unique number the server returned before
		// anything below reads it.
		cMenuDollManager.GetManager().ResetStatusMenuDoll((uint)paramInfo.UniqueId, mInfo.DollUniqueNo);
		
		// 設定するモーション番号はドールモデルのIDで指定するためドール情報側のモデルIDを使用
		paramInfo							= doll.ParamInfo;
		int nDollModelId				= cDollUtl.GetDollModelId(paramInfo.DollId);

		// Staging data is keyed by the doll model id derived from the refreshed doll id.
		cDollEvolutionStagingData stagingData = cDataContainerUtl.LoadData<cDollEvolutionStagingData>(nDollModelId);
		cCharacter Chara = doll.GetCharacter();
		// The VerUp motion group is loaded before the motion numbers from the staging data are
		// assigned.
		Chara.LoadMotionByGroup(new eMotionGroup[] { eMotionGroup.VerUp });

		SetStartAnimationNo(stagingData.CamMotionNo);
		SetDollAnimationNos(stagingData.MotionNos, stagingData.VariationNo);
		SetVoiceNo(stagingData.VoiceNo);

		// 次のシーンをセットしておく
		SetNextScene(new cScene.cChangeScene(cSceneGroup.Group.Friend, "HelperSelect"));
		
		// パネル情報の設定
		cStatusInfo beforeInfo				= mInfo.BeforeStatusInfo;
		cPartsParam dollParam				= paramInfo.DollParam;
		cStatusInfo afterInfo				= new cStatusInfo(dollParam);

		cCharacterData cd1					= cDollUtl.GetCharaDataFromCache(mInfo.ResultDollId);

		Debug.Log("doll id:{0} doll name:{1} exp:{2} next exp:{3} need exp:{4}",
		          paramInfo.DollId, paramInfo.Name, paramInfo.LevelInfo.Exp, paramInfo.LevelInfo.NextExp, paramInfo.LevelInfo.NextNeedExp);

		// The panel shows the result doll's name, moving from the stored before-level to level 1,
		// with the pre-refresh stats as "before" and the refreshed doll parameters as "after".
		cDollResultInfo dollResultInfo		= new cDollResultInfo(		cd1.Name,mInfo.BeforeLevel, 1,paramInfo.LevelInfo.NextNeedExp, beforeInfo, afterInfo);
		SetDollPanel(dollResultInfo, false);

	}

	//------------------------------------
	// モデル再読み込み
	//------------------------------------
	// ドールモデルの再読み込み
	private void ReLoadDoll()
	{
		cMenuDollManager doll = cMenuDollManager.GetManager();

		// 現在のドールのIDを保持しておく
		cMenuDoll mainDoll = doll.GetMainDoll();
		// The current animation id and elapsed time are saved first because reloading the model
		// would otherwise restart the motion.
		int wkAnimationId = mainDoll.GetAnimationId();
		float animationTime = mainDoll.GetAnimationTime();

		// 情報を更新して再読み込み
		doll.ReLoadMainMenuDoll(true);
		
		// モデル読み込み直後なので変化先モーションがまだ読み込めていない可能性
		cCharacter Chara = mainDoll.GetCharacter();
		// The just-reloaded model may not have the VerUp motions yet, so they are loaded again
		// before playback resumes.
		Chara.LoadMotionByGroup(new eMotionGroup[] { eMotionGroup.VerUp });

		// 保持しておいたモーション番号と経過時間を使用してモーションの再生を行う
		mainDoll.PlayAnimationContinue(wkAnimationId, animationTime);
	}

	//------------------------------------
	// フェードアウト
	//------------------------------------
	// フェードアウト処理
	protected override void FadeProcess()
	{
		// The base fade runs first and then the doll model is swapped, so the reload happens as
		// part of the fade.
		base.FadeProcess();
		// ドールモデルの再読み込み
		ReLoadDoll();
	}

	//------------------------------------
	// 演出終了
	//------------------------------------
	// 終了処理
	protected override void EndProcess()
	{
		base.EndProcess();

		// Tap to continueボタン表示
		GameObject tapButton = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/TAP");
		// The TAP prompt appears only if it exists under the root.
		if(tapButton != null)
		{
			tapButton.SetActive(true);
		}
	}
}

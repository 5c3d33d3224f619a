/*
 * Previews the main doll's status after a refresh, lets the player hear a sample voice, and sends
 * the refresh request once they confirm. At start notification the sample-voice button is wired.
 * Init then builds one cDollAlternationInfo from the doll's current total stats and the stats
 * cRefreshInfo computes. InitStatus shows the projected stats, name, voice actor and personality,
 * and InitButton enables the start button. Start opens a yes/no dialog whose yes callback calls
 * the static DollAlternationRequest. That request is guarded by the static sbApiRequest flag, so
 * only one can run at a time across all instances. On success, OpenDollAlternation refreshes the
 * doll's stored status, loads and starts a random event scenario, and picks the scene to go to
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 愛情度強化メニュー.
/// 継続して「ドール」のセットアップキャラクターは変更しない.
/// </summary>
public class cScrDollAlternation : cScrDollMenuBase
{
	//-----------------------------------
	// ネットワーク(NetWork)
	//-----------------------------------
	private static bool sbApiRequest = false;	// APIを呼び出し中かどうか

	//-----------------------------------
	// メンバー変数(Field)
	//-----------------------------------
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
		new cScene.cButtonEvent("Sprite(cmn_button10)", "PlaySampleVoice"),	// サンプルボイス再生
	};

	//-----------------------------------
	// シーンが保持するUI
	//-----------------------------------
	private GameObject mButtonObject;
	
	//-----------------------------------
	private string		mDollNameObjectName = string.Empty;

	//-----------------------------------
	// 強化シーンが保持するデータ
	//-----------------------------------
	private cDollAlternationInfo mDollAlternationInfo;

	//-----------------------------------
	// パスデータ
	//-----------------------------------
	private string mActorLabelPath		= string.Empty;
	/// <summary>
	/// These label paths are filled in Awake from the first GUI object name and are used by the
	/// text setters below.
	/// </summary>
	private string mPersonalLabelPath	= string.Empty;
	
	//-----------------------------------
	// シーン共通(Scene)
	//-----------------------------------

	// シーン起動
	private void Awake()
	{
		// mDollParamObjectPath is inherited from cScrDollMenuBase; it is set here so
		// SetAlternationDollParameter can find the status panel.
		mDollParamObjectPath	= mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/status";
		mDollNameObjectName		= mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/Anchor(topleft)/cmn_font(name)";
		mActorLabelPath			= mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/Sprite(cmn_button10)/cmn_font(sample)";
		mPersonalLabelPath		= mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/status/GameObject05/cmn_font(type)";
	}

	// Use this for initialization
	private void Start()
	{}
	
	// シーン起動時
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	// シーン開始通知
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		// このシーンのUIについて
		foreach(cScene.cButtonEvent button in mButtonList)
		{
			// Unlike the other lookups, the sample-voice button is registered by its bare object
			// name, without the root prefix.
			cButtonUtl.AddButtonEvent(button.buttonName, this, button.methodName);
		}
		Init();
	}

	// シーン終了通知
	public override void	SceneEndNortifyMessage(IWaitListener listener){
		base.SceneEndNortifyMessage(listener);
		// Dropping the info makes InitStatus, InitButton and SetConfirmScene treat the scene as
		// having nothing to confirm.
		mDollAlternationInfo = null;
	}

	//-----------------------------------
	// 台帳(Manager)
	//-----------------------------------
	// 初期化
	private void AddRecipeAll()
	{
		mDollAlternationInfo = null;
		AddRecipe();
	}

	// レシピ情報を作る
	private void AddRecipe()
	{
		cMenuDollParameterInfo paramInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
		// The "before" stats are a copy of the doll's current total parameters.
		cStatusInfo beforeStatusInfo = new cStatusInfo(paramInfo.TotalParam);	// 強化前ステータス情報
		cRefreshInfo refreshInfo = new cRefreshInfo(paramInfo);
		// cRefreshInfo computes the "after" stats from the same parameter info; nothing is sent to
		// the server here.
		cStatusInfo afterStatusInfo = refreshInfo.CalcRefreshAfterParameter();	// 強化後ステータス情報

		// The doll's own id is passed, together with a count of 0 and a null last argument.
		mDollAlternationInfo = new cDollAlternationInfo(
			paramInfo.LevelInfo.Level,
			beforeStatusInfo,
			afterStatusInfo,
			paramInfo.DollId,
			0,
			null);
	}

	// 初期化
	void	Init()
	{
		// データ初期化
		AddRecipeAll();

		// 台帳から読み込んで、作成時のデータをセット
		SetCreateInfo();
	}

	// 作成情報セット
	void	SetCreateInfo()
	{
		InitStatus();
		InitButton();
	}

	// ステータス情報表示
	void	InitStatus()
	{
		// With no info, the status panel and labels keep whatever they showed before.
		if(mDollAlternationInfo == null)return;

		string afterId = mDollAlternationInfo.ResultDollId;

		cStatusInfo info = new cStatusInfo(mDollAlternationInfo.AfterStatusInfo);
		// Seven stats are copied into a race status so cDollUtl can build the displayed parameter
		// block for the result doll.
		cRaceDollStatusInfo addInfo = new cRaceDollStatusInfo(info.Power, info.Speed, info.Technique, info.Stamina, info.Mental, info.Heat, info.GaugeSpeed);
		SetAlternationDollParameter(mDollParamObjectPath, cDollUtl.GetAlternationDollParamInfo(afterId, addInfo));
		SetDollName(cDollUtl.GetDollName(afterId));
		SetActorText(afterId);
		SetPersonalText(afterId);
	}

	void	SetDollName(string dollName)
	{
		UILabel uiLabel = FindUILabel(mDollNameObjectName);
		if(uiLabel == null)return;
		uiLabel.text = dollName;
	}

	void SetActorText(string dollId)
	{
		UILabel uiLabel = FindUILabel(mActorLabelPath);
		if(uiLabel == null)return;
		uiLabel.text = "CV : " + cDollUtl.GetVoiceActor(dollId);
	}

	void SetPersonalText(string dollId)
	{
		UILabel uiLabel = FindUILabel(mPersonalLabelPath);
		if(uiLabel == null)return;
		uiLabel.text = cDollUtl.GetPersonality(dollId);
	}
	//-----------------------------------
	// ボタン制御(ButtonControl)
	//-----------------------------------
	// ボタンの初期化
	void	InitButton()
	{
		bool canAlternation = true;

		if(mDollAlternationInfo == null)
		{
			// Info missing is the only case that blocks the start button.
			canAlternation = false;
		}

		// 失敗ボタンは非表示
		GameObject missButton = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite (cmn_bg07)/cmn_button07(lack)");
		if (missButton != null)
		{
			// The "lack" button is always hidden in this scene, whatever the info state.
			missButton.SetActive(false);
		}
		
		// 始動ボタン
		if(mButtonObject == null)
		{
			// The start button is looked up once and then reused on later InitButton calls.
			mButtonObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite (cmn_bg07)/cmn_button07(start)");
		}

		if(canAlternation)
		{
			// OpenConfirm is only bound when the refresh is possible; otherwise the button is also
			// hidden and its child buttons are deactivated.
			cButtonUtl.AddButtonEvent(mButtonObject, this, "OpenConfirm");
		}

		mButtonObject.SetActive(canAlternation);
		cButtonUtl.ChangeChildButtonActive(mButtonObject, canAlternation);
	}
	
	//-----------------------------------
	// インプット(Input)
	//-----------------------------------
	// ボイスサンプル再生
	private void PlaySampleVoice()
	{
		// The sample uses the voice of the info's result doll, so it needs Init to have run first.
		int voiceNo = cDollUtl.GetVoiceNo(mDollAlternationInfo.ResultDollId);
		SoundController.Instance.SampleVoice(voiceNo);
	}
	
	//-----------------------------------
	// 選択処理
	//-----------------------------------
	void	OpenConfirm()
	{
		SetConfirmScene();
	}

	//-----------------------------------
	// 移行処理
	//-----------------------------------
	// 確認ウインドウを開く
	void	SetConfirmScene()
	{
		if(mDollAlternationInfo == null)
		{
			return;
		}

		cMenuTextManager textMan = cMenuTextManager.GetManager();
		if(textMan == null)
		{
			return;
		}

		// Only entries 1 and 2 of the "DollAlternationConfirm" texts are used, as caption and
		// message.
		string[] text = textMan.GetMenuTexts("DollAlternationConfirm");
		string caption		= text[1];
		string message		= text[2];
		cScrCommon.ShowDialogYesNo(caption, message, string.Empty, __ConfirmCallback);
	}


	/// <summary>
	/// 確認画面の“YES”が選択された時に呼ばれるコールバック.
	/// </summary>
	private void __ConfirmCallback()
	{
		// The instance's info is passed to the static request, which keeps using it in its
		// callbacks after the dialog closes.
		DollAlternationRequest(mDollAlternationInfo);
	}

	//------------------------------------
	// アクセサ
	//------------------------------------
	// 要求を投げたかどうか取得
	public static bool IsAlternationApiRequest
	{
		get { return sbApiRequest; }
	}

	//------------------------------------
	// グローバル関数(global)
	//------------------------------------
	// 強化リクエスト
	public static void	DollAlternationRequest(cDollAlternationInfo info)
	{
		const string objName = "DollAlternation";
		// The flag is static and set before anything is created, so a second confirm while a
		// request is running is ignored.
		if(sbApiRequest)return;		// 通信中だったらリクエストはしない
		sbApiRequest = true;
		GameObject apiRequest= new GameObject(objName);
		var script = apiRequest.AddComponent<cDollAlternationRequest>();
		// The doll is identified by its unique id, cast to uint, along with the info's count and
		// skill strings.
		script.AttachComponent((uint)cMenuDollManager.GetManager().GetMainDoll().ParamInfo.UniqueId, info.BuyCount, info.mSkillStrs);

		// On success the server's add_no is stored in the info before the scenario starts;
		// sbApiRequest stays true until the scenario's first callback.
		script.SucceededCallback = () => {
			DollAlternation.DollAlternationResult response = script.ResponseInfo as DollAlternation.DollAlternationResult;
			info.DollUniqueNo = response.add_no;
			OpenDollAlternation(info, response.reward_info);
		};
		// Returning to the title clears the flag so a later session can send requests again.
		script.TitleBackCallback = () => {
			sbApiRequest = false;
		};
		script.DestroyCallback = () =>
		{
			// The temporary request object is destroyed only when the request component reports it
			// is done.
			GameObject.Destroy(apiRequest);
		};

		script.ReqStart();
	}

	// 強化シーンへ映る
	private static void OpenDollAlternation(cDollAlternationInfo info, cRewardDetail[] rewardInfo)
	{
		// A null reward array stays null instead of becoming an empty list.
		List<cRewardDetail> rewardlist = (rewardInfo == null) ? null : new List<cRewardDetail>(rewardInfo);
		SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(
			cScenarioManager.eScenarioEventType.Random,
			GetRefreshEventId());

		// Normally the flow continues to the helper selection; while the tutorial's helper step is
		// active it returns to the home menu instead.
		var nextGroup = cSceneGroup.Group.Friend;
		var nextScene = "HelperSelect";
		if (SingletonBehaviour<cTutorial>.Instance.IsHelper())
		{
			nextGroup = cSceneGroup.Group.Home;
			nextScene = "Menu";
		}

		// イベントシナリオを再生する前に、必要な情報を更新する
		var manager = cMenuDollManager.GetManager();
		var doll = manager.GetMainDoll();
		var param = doll.ParamInfo;
		manager.ResetStatusMenuDoll((uint)param.UniqueId, info.DollUniqueNo);
		SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario(
			rewardlist, nextGroup, nextScene, 
			() => { sbApiRequest = false; },
			() =>
			{
				manager.ReLoadMainMenuDoll(true);
				doll.SetVisibleDoll(false);
			}
		);

		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		if (storage != null)
		{
			// Stores the value 2 under DATE_CHANGE in temporary storage after the scenario has
			// been started.
			storage.Save(Common.Game.Const.eTemporaryStorage.DATE_CHANGE, 2);
		}
	}

	private static int GetRefreshEventId()
	{
		cMenuDoll doll = cDollUtl.GetMainDoll();
		int no = 1;
		if(doll != null)
		{
			// Integer division drops the last two digits. Model number 305 gives 3 and event id
			// 70030001. With no main doll, 1 is used, giving 70010001.
			no = doll.ParamInfo.DollModelNo / 100;
		}
		return 70000001 + no * 10000;
	}

	private void OnDisable()
	{

	}
}

/*
 * Drives the screen shown before a mission round. During boot it reads the stamp sheet id from the
 * mission master data and starts a coroutine that holds the wait listener. That coroutine loads
 * the round and course data, then downloads the stamp sheet, which the starting phase checks is
 * available. At scene start it binds four buttons to handler methods by name and blocks the start
 * button outside normal-race time for normal missions. It then fills the doll parameter ranks and
 * round details, plays the intro tweens and BGM, and can add a help icon. The NPC doll info reads
 * mRoundData, which only the boot-time download fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;
using GameSys.Data.IDB;
using EvviNix.Game.Const;

public class cScrRoundBefore : cScrDollMenuBase
{
	/// <summary>
	/// Name of the yell button object; it matches the button that mRoundBeforeButtonList binds to
	/// DashBoost.
	/// </summary>
	private const string mYellObjectName = "cmn_button08(yell)";

	private const string mRootPath = "/Anchor(center)";
	/// <summary>
	/// Each path here is appended to mGUIObjectNames[0] to form the full path passed to
	/// FindUIObject.
	/// </summary>
	private const string mDollParamPath = "/Anchor(center)/ParaWindow/Sprite(cmn_bg09)/status";
	private const string mDecideButtonPath = "/Anchor(center)/cmn_button07(start)";
	private const string mTweenBGAlpha = "/Anchor(center)/StartBG/Sprite(cmn_bg10)";
	private const string mTweenArrowL = "/Anchor(center)/StartBG/Sprite(cmn_bg_arrow2_l)";
	private const string mTweenArrowR = "/Anchor(center)/StartBG/Sprite(cmn_bg_arrow2_r)";
	private const string mHelpPath = "/Anchor(center)/Help";

	private bool mbDecide = false;
	private cRoundData mRoundData = null;
	private	cCourseData	mCourseData = null;

	private cRaceDollInfo[] mDollInfo = null;

	/// <summary>
	/// Each entry pairs a UI button object name with the name of a method in this class.
	/// SceneStartNortifyMessage registers them through cButtonUtl.AddButtonEvent, so renaming a
	/// handler means changing its string here too.
	/// </summary>
	private cScene.cButtonEvent[] mRoundBeforeButtonList =
	{
		new cScene.cButtonEvent("cmn_button07(start)","MissionStart"),
		new cScene.cButtonEvent("cmn_button08(heal)","RecoverStamina"),
		new cScene.cButtonEvent("cmn_button08(yell)","DashBoost"),
		new cScene.cButtonEvent("cmn_button08(info)","MissionDetail"),
	};

	/// <summary>
	/// Filled during boot by GetStampSheetId; when empty, both the stamp download and the
	/// starting-phase sheet check are skipped.
	/// </summary>
	protected string		m_strSheetId = string.Empty;

	/// <summary>
	/// Help icon created at scene start when the tutorial asks for it, and destroyed at shutdown.
	/// </summary>
	private GameObject m_help_obj = null;


	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// Must be set before the coroutine starts, because co_DownloadStampData reads
		// m_strSheetId.
		m_strSheetId = GetStampSheetId();
		StartCoroutine(co_DownloadRoundData(listener));

		InitRoot( mGUIObjectNames[ 0 ] );

		m_help_obj = null;
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		// Only confirms the downloaded sheet can be read; a missing sheet is logged and the scene
		// still continues.
		if (!string.IsNullOrEmpty(m_strSheetId))
		{
			cStampSheetInfoDownloader	manager = cStampSheetInfoDownloader.Instance;
			manager.Init();
			oStampSheetData sheet = manager.GetData(m_strSheetId);
			if (sheet == null)
			{
				Debug.LogError("no stamp-sheet. id:" + m_strSheetId);
			}
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		cMissionInfoCache mission = cMissionManager.LoadMissionCache();

		//ボタンを設定する
		this.Init();
		// Binds each button name to its handler by method name.
		foreach(cButtonEvent button in mRoundBeforeButtonList)
		{
			cButtonUtl.AddButtonEvent(button.buttonName,this,button.methodName);
		}

		//通常ミッションで通常レースの時間外の場合は、出走ボタンを押せないようにする
		if(mission != null && mission.MissionType == eMissionKind.Normal && !cUserDataManager.GetManager().GetGameDateTimeInfoNow().IsNormalRace())
		{
			// If the button or its UIButton is missing, nothing is disabled and the start button
			// stays usable.
			var decidebuttom = FindUIObject(mGUIObjectNames[0] + mDecideButtonPath);
			if(decidebuttom != null)
			{
				var buttom = decidebuttom.GetComponent<UIButton>();
				if(buttom != null)
				{
					buttom.isEnabled = false;
				}
			}
		}

		//ドールを生成と初期化
		cMenuDoll doll = GetDoll();
		cStatusController controller = new cStatusController(this, doll, mRootPath);

		// パラメータ情報作成
		string prefix_path = mGUIObjectNames [0] + mDollParamPath;
		// Parameters are recalculated first so that the ranks written next reflect the doll's
		// current values.
		doll.ParamInfo.CalcParameters();
		SetDollParameterRanks( prefix_path, doll.ParamInfo, true );

		//ラウンド情報を設定
		SetRoundDetail( MakeRoundInfoDetail(mission) );

		//イエルボタンの有効化
		this.SetActiveYellButton(!SingletonBehaviour<cTutorial>.Instance.IsFirstRace());


		// 演出用TweenをAlpha初期値で1.0fに
		InitTweens();

		// ＢＧＭ設定
		SoundController.Instance.PlayBgm(GetBgmSituation(mission.IsFinal()), true);

		// ミッション説明用の顔アイコン追加
		if ( SingletonBehaviour<cTutorial>.Instance.IsMissionHelpTap() &&
			 m_help_obj == null ) {
			// The null guard keeps a second icon from being created if the start message runs
			// again before shutdown destroys the first.
			m_help_obj = CreateHelpIcon ( mGUIObjectNames [ 0 ] + mHelpPath,  1, true, true );
		}
	}

	// 演出用Tweenの更新
	private void InitTweens()
	{
		// AlphaTween BG For Arrow
		GameObject obj_tween = FindUIObject(mGUIObjectNames[ 0 ] + mTweenBGAlpha);
		if(obj_tween != null)
		{
			TweenAlpha tween_alpha = obj_tween.GetComponent<TweenAlpha>();
			UISprite ui_sprite = obj_tween.GetComponent<UISprite>();
			// The sprite starts at the tween's from-alpha, so the first frame already matches the
			// replayed tween.
			ui_sprite.color = new Color(1.0f, 1.0f, 1.0f, tween_alpha.from);
			tween_alpha.enabled = true;
			tween_alpha.ResetToBeginning();
			tween_alpha.Play(true);
		}
		// Left Arrow
		obj_tween = FindUIObject(mGUIObjectNames[ 0 ] + mTweenArrowL);
		if(obj_tween != null)
		{
			TweenPosition tween_to = obj_tween.GetComponent<TweenPosition>();
			// Each arrow is moved to its tween start position before replaying, so it does not
			// jump from wherever the last run left it.
			obj_tween.transform.localPosition = tween_to.from;
			tween_to.enabled = true;
			tween_to.ResetToBeginning();
			tween_to.Play(true);
		}
		// Right Arrow
		obj_tween = FindUIObject(mGUIObjectNames[ 0 ] + mTweenArrowR);
		if(obj_tween != null)
		{
			TweenPosition tween_to = obj_tween.GetComponent<TweenPosition>();
			obj_tween.transform.localPosition = tween_to.from;
			tween_to.enabled = true;
			tween_to.ResetToBeginning();
			tween_to.Play(true);
		}
	}

	//ゲーム詳細の設定
	private void SetRoundDetail(cRoundInfoDetail info)
	{
		var comp = this.GetRoundViewComponent();
		if(comp == null) return;

		// DashBoost is handed to the view component as the callback for the boost action.
		comp.SetRoundInfoDetail(info,this.DashBoost);
	}

	//イエルボタンの有効化
	private void SetActiveYellButton(bool tutorialEnd)
	{
		// When the tutorial is over, the button's disabled colour is white and it is active;
		// during the first race it is grey and inactive.
		if(tutorialEnd)
		{
			cButtonUtl.ChangeChildButtonDisabledColor(cScrRoundBefore.mYellObjectName,Color.white,null);
		}
		else
		{
			cButtonUtl.ChangeChildButtonDisabledColor(cScrRoundBefore.mYellObjectName,Color.gray,null);
		}
		
		cButtonUtl.ChangeChildButtonActive(cScrRoundBefore.mYellObjectName,tutorialEnd);	
	}

	//BGM


	private	SoundController.BGMSituation	GetBgmSituation( bool finalRound )
	{
		if( finalRound == true )
		{
			return SoundController.BGMSituation.RoundReadyFinal;
		}
		return SoundController.BGMSituation.RoundReady;
	}

	// データ通信
	private IEnumerator co_DownloadData()
	{
		// レースデータ所得
		mRoundData	= null;
		mCourseData	= null;
		mDollInfo = new cRaceDollInfo[2];
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();

		if (cache != null)
		{
			// Round data is keyed by mission id and round number. If it is missing, the coroutine
			// logs an error and ends early, so mCourseData stays null and the cache is not saved
			// again.
			mRoundData = cDataContainerUtl.LoadData<cRoundData>(cache.MissionId,cache.RoundNo);
			if(mRoundData == null)
			{
				Debug.LogError("cRoundData[no:" + cache.RoundNo + "] is not found!");
				yield break;
			}
			
			mCourseData = cDataContainerUtl.LoadData<cCourseData>(mRoundData.CourseId);

			// The cache read above is written back after the round and course data load.
			cMissionManager.SaveMissionCache(cache);
		}

		yield return null;
	}

	private	IEnumerator	co_DownloadStampData()
	{
		cStampSheetInfoDownloader	manager = cStampSheetInfoDownloader.Instance;
		if(manager == null)
		{
			yield break;
		}

		if(string.IsNullOrEmpty(m_strSheetId))
		{
			yield break;
		}
		
		manager.Init();

		// Starts the download; the loop then waits one frame at a time until the API reports it
		// has ended.
		manager.Download( m_strSheetId, null);

		while(!manager.isApiEnd())
		{
			yield return null;
		}
	}

	IEnumerator co_DownloadRoundData(IWaitListener listener)
	{
		// The listener is held from Enter to Exit. The round data load finishes before the stamp
		// download starts.
		listener.Enter(this);
		
		yield return StartCoroutine(co_DownloadData());
		yield return StartCoroutine(co_DownloadStampData());
		
		listener.Exit(this);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		if ( m_help_obj != null ) {
			// Clears the field so a later start can create the help icon again.
			GameObject.Destroy ( m_help_obj );
			m_help_obj = null;
		}

	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
	}

	//初期化
   	private void Init()
	{
		this.mbDecide = false;
	}

	//レーススタート
	private void MissionStart()
   	{
		//カスタムスキルシーンへ遷移
		cCustomSkillUtl.ViewCustomSkill(new cScene.cChangeScene(cSceneGroup.GetGroup(this.transform.parent.name),this.gameObject.name));
    }

	//メインドールを返す
	private cMenuDoll GetDoll()
	{
		// Both the parameter ranks and the user doll info come from this main doll.
		return cMenuDollManager.GetManager().GetMainDoll();
    }
 
	//スタミナ回復
	private void RecoverStamina()
	{
		StartCoroutine(this.co_RecoverStamina());
	}

	private IEnumerator co_RecoverStamina()
	{
		// Waits until no yes/no dialog is active before opening the RoundRecoverStamina scene.
		while(cScrCommon.IsActiveDialogYesNo())
		{
			yield return null;	
		}
		
		cSceneLoader.GetMan().StartScene(
				cSceneGroup.Group.Mission,"RoundRecoverStamina",false);
	}

	//ダッシュ追加画面を開く
	private void DashBoost(cItemBoostInfo info)
	{
		Debug.Log("DashBoost");
		// Opens the RoundDashBoost shop scene in the Mission group.
		cSceneLoader.GetMan().StartScene(
				cSceneGroup.Group.Mission,"RoundDashBoost",false);
	}

	//ミッション詳細を表示
	private void MissionDetail()
	{
		cSceneLoader.GetMan().StartScene(
				cSceneGroup.Group.Mission,"MissionDetail",false);
	}
	
	public virtual cRoundInfoViewDetail GetRoundViewComponent()
	{
        GameObject obj = FindUIObject(mGUIObjectNames[0]);
        if (obj == null)
		{
			return null;
		}

		// Returns null when the root UI object is missing; SetRoundDetail and UpdateDollParameter
		// then do nothing.
		return cGameObjectUtl.AddComponentOnce<cRoundInfoViewDetail>(obj);
	}

	/// <summary>
	/// レース情報の作成
	/// </summary>
	/// <param name="cache">Cache.</param>
	private cRoundInfoDetail MakeRoundInfoDetail(cMissionInfoCache cache)
	{
		//ラウンド数
		int reoundNum = cache.mRoundData.RoundNo;

		// Enemy id and level come from the round data held in the mission cache.
		int npcDollId = cache.mRoundData.EnemyId;
		int npcDollLv = cache.mRoundData.EnemyLv;

		//ドールのダッシュ数
		int dashBoost = cUserDataManager.GetManager().GetDashBoost();
		//最大のダッシュ数
		int dashBoostMax = cUserDataManager.GetManager().GetDashBoostMax();

		// The round list depends on the mission type. When roundInfo is null, cost and course
		// length are 0, the course name is empty, and the boxes and course data are null.
		cRoundList list = cRoundFactory.Create(cache.MissionType);
		cRoundPanelInfo roundInfo = list.GetRoundInfo(cache.MissionId,reoundNum);
		
		//消費スタミナ
		int cost = roundInfo == null ?  0:roundInfo.Cost;
		//コースネーム
		string courseName = roundInfo == null?string.Empty:roundInfo.CourseName;
	    //宝箱
		cMisteryBoxInfo[] misteryBoxs = roundInfo == null ? null:roundInfo.BoxList;
		//相手ドールの名前
		EnemyDollData enemy = cDataContainerUtl.LoadData<EnemyDollData>(npcDollId);
		// The enemy's display name is taken from the character id in its data record.
		string npcDollName = cDollUtl.GetDollName(enemy.CharacterId);

		cRoundInfoDetail detail = new cRoundInfoDetail(
			reoundNum,
			cost,
			courseName,
			misteryBoxs,
			npcDollName,
			npcDollLv,
			dashBoost,
			dashBoostMax);

		// Key true holds the player's doll and key false the CPU doll; UpdateDollParameter uses
		// the same pairing.
		detail.AddDollInfo(true,MakeDollInfo(true,false));
		detail.AddDollInfo(false,MakeDollInfo(false,true));

		// This overwrites RoundNum with the cache's round count; the constructor took its value
		// from the round data's RoundNo.
		detail.RoundNum = cache.GetRoundNum();
		detail.CourseLength = roundInfo == null ? 0:roundInfo.CourseLength;
		detail.CourseData = roundInfo == null ? null : roundInfo.CourseData;

		return detail;
	}

	/// <summary>
	/// パラメータ情報のアップデートをする
	/// </summary>
	public void UpdateDollParameter()
	{
		var comp = this.GetRoundViewComponent();
		if(comp == null) return;

		// The keys match those used by AddDollInfo in MakeRoundInfoDetail, so the view updates the
		// same two panels.
		var dic = new Dictionary<bool,cRaceDollInfo>();
		dic[true] = MakeDollInfo(true,false);
		dic[false] = MakeDollInfo(false,true);

		comp.SetDollParameter(dic);
	}

	/// <summary>
	/// レースドール情報の作成
	/// </summary>
	private cRaceDollInfo MakeDollInfo(bool isUserDoll ,bool bCPU)
	{
		cMenuDollParameterInfo userDollParam = null;

		// Only the player's doll supplies parameters; the null left for the other side selects the
		// NPC branch of _MakeDollInfo.
		if (isUserDoll) {
			//自分のドール
			cMenuDoll myDoll = this.GetDoll();
			userDollParam = myDoll.ParamInfo;
		}

		return _MakeDollInfo( userDollParam, bCPU );
	}

	/// <summary>
	/// レースドール情報の作成
	/// </summary>
	protected virtual cRaceDollInfo _MakeDollInfo(cMenuDollParameterInfo userDollParam,bool bCPU)
	{
		// The NPC branch builds its parts from mRoundData's mission id and round number. Each call
		// makes a new instance and saves it under RACE_NPC_DOLL, so every MakeRoundInfoDetail or
		// UpdateDollParameter call stores it again.
		if (userDollParam != null)
		{
			return new UserRaceDollInfo(userDollParam);
		}
		else
		{
			// NPCパーツ構成を作成 (この中で gameobject 作ってる)
			cRaceDollInfo	info = new NPCRaceDollInfo ( mRoundData.MissionId, mRoundData.RoundNo );

			// 一時保存領域に格納
			SingletonFactory<cTemporaryStorage>
				.getInstance()
				.Save(Common.Game.Const.eTemporaryStorage.RACE_NPC_DOLL,
					info
				);

			return	info;
		}
	}
	
	//抽選用のスタンプシート取得
	protected virtual string GetStampSheetId()
	{
		// Looks up the current mission in the mission master list and returns its stamp sheet id;
		// no null checks are made along the way.
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		string missionId = cache.MissionId;
		
		MstMissionList mstMissionList = SingletonBehaviour<IDBManager>.Instance[ eIDBD.m_mission ] as MstMissionList;
		MstMission mstMission = mstMissionList[ missionId ];
		
		return mstMission.stampSheetId;
	}
}

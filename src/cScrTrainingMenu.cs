/*
 * Shows six training category panels, the main doll's parameter ranks and a status slide, and
 * stores the tapped category before switching to TrainingDetail. Boot loads the training atlas;
 * start returns home if the doll lacks life, registers button handlers, marks categories holding
 * an open rare training with an icon, enables panels by tutorial progress and shows at most one
 * help icon. Ending closes the indicator and help icon, and the atlas is released when leaving the
 * Training group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Game.Const;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;


/// <summary>
/// シーン：調教メニュー
/// カテゴリー：調教
/// </summary>
public class cScrTrainingMenu : cScrTrainingBase
{
	/// <summary>調教経費等のPathのRoot</summary>
	private const string mRootPath = "/Anchor(right)";

	/// <summary>RightSlideのPathのRoot</summary>
    private const string mRightSlidePath = "/Anchor(right)/right_slide";

	/// <summary>Help</summary>
    private const string mHelpPath = "/Anchor(right)/right_slide/Help";

	/// <summary>Help1</summary>
    private const string mNormalHelpPath = "/Anchor(right)/right_slide/Help/Help1";

	/// <summary>Help2</summary>
    private const string mSpecialHelpPath = "/Anchor(right)/right_slide/Help/Help2";

	/// <summary>能力欄パス</summary>
	private string mDollParamObjectPath = null;
	
    /// <summary>
    /// Holds the help icon made at start; boot resets it and the ending phase destroys it.
    /// </summary>
    GameObject m_help_obj = null;


	/// <summary>メニュー情報</summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
	{
		new cScene.cButtonEvent("CategoryPanel01", "ViewTrainingDetail_1"),
		new cScene.cButtonEvent("CategoryPanel02", "ViewTrainingDetail_2"),
		new cScene.cButtonEvent("CategoryPanel03", "ViewTrainingDetail_3"),
		new cScene.cButtonEvent("CategoryPanel04", "ViewTrainingDetail_4"),
		new cScene.cButtonEvent("CategoryPanel05", "ViewTrainingDetail_5"),
		new cScene.cButtonEvent("CategoryPanel06", "ViewTrainingDetail_6"),
		new cScene.cButtonEvent("Sprite(cmn_btn_question)", "OpenParamDetail"),
	};
    /// <summary>
    /// Set by InitTmpData during start; null when the asset fails to load.
    /// </summary>
    private oTmpTrainData m_tmpRareData = null;

	/// <summary>調教メニューがアクティブなシーンか</summary>
	public static bool IsActiveScene()
	{
		// True when the Training group's TrainingMenu scene is the active one.
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Training, "TrainingMenu");
	}

	/// <summary>開始</summary>
	private void Awake()
	{
		//パス作成
		mDollParamObjectPath = mGUIObjectNames[0] +"/Anchor(right)/right_slide/ParaWindow/Sprite(cmn_bg09)/status";
	}

	/// <summary>起動</summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		// Boot loads the training atlas that SceneEndNortifyMessage releases, ends the eye-catch
		// and clears the help icon field so start can create a fresh one.
		base.ListenSceneBootPhaseWaitMessage(listener);

		//画像の読み込みしておく
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Training);		
		cScrEyeCatch.EndScene();
		InitRoot(mGUIObjectNames[0]);
        m_help_obj = null;
	}
	
	/// <summary>起動</summary>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		//調教を開始可能かチェック
		cMenuDoll mDoll = cMenuDollManager.GetManager().GetMainDoll();
		// Without enough life the scene changes to the Home menu; the rest of this method still
		// runs in this call.
		if (!mDoll.ParamInfo.IsHaveLifeOK())
		{
			//ホームへ戻る
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "Menu", false, true);
		}

		//調教情報取得
		var MTL = Singleton<IDBJoiner<uint, MstTraining>>.GetInstance().getEntityByProp(eIDBD.m_training, "id");

		//Button登録
		foreach (var item in mButtonList)
		{
			// Each entry pairs a child object name with a handler of this class named as a string,
			// routing the six panels to ViewTrainingDetail_1 to _6 and the question button to
			// OpenParamDetail.
			cButtonUtl.AddButtonEvent(item.buttonName, this, item.methodName);
		}

		

		//能力欄の設定
		cMenuDoll MainDoll = cMenuDollManager.GetManager().GetMainDoll();

		//RightSlideの設定
		cStatusController controller = new cStatusController(this, MainDoll, mRightSlidePath);

		GameObject root_object = GameObject.Find(mGUIObjectNames[0]);

		// A CompSequenceManager is added to the root when missing and passed to StartTensionAnim,
		// which boots the indicator that the ending phase quits.
		CompSequenceManager csm = root_object.GetComponent<CompSequenceManager>();
		if (csm == null)
        {
			csm = root_object.AddComponent<CompSequenceManager>();
		}
        StartCoroutine("StartTensionAnim", csm);

		string paramPath = mDollParamObjectPath;
		// Parameters are recalculated before the ranks are drawn.
		MainDoll.ParamInfo.CalcParameters(null);
		SetDollParameterRanks(paramPath, MainDoll.ParamInfo, true);

		//レア調教か
		Dictionary<uint, uint> RareCateforyTable = new Dictionary<uint,uint>();
        InitTmpData();

		var achieveList = cIDBAssessor<UserAchievementTrainingDataList>.Get(eIDBD.flags_training); 

		// Marks each category holding at least one rare training whose achievement flag is set and
		// which is open at the current turn; the ContainsKey test first skips trainings of an
		// already marked category, and the value 1 is only a marker.
		foreach (MstTraining training in MTL.Values)
        {
			//情報を見る必要はないので、存在するかだけ調べたい
			if(!RareCateforyTable.ContainsKey(training.category) && training.IsRare() && achieveList.CheckFlag((int)training.manageNo))
            {
				cGameTurnInfo gameTurn = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
				cDollTurnInfo dollTurn = MainDoll.ParamInfo.TurnInfo;
				if(training.IsOpening(gameTurn, dollTurn))
 	            {
					RareCateforyTable.Add(training.category, 1);
				}
			}
		}

		//Lockできてるのかスプライト変える
		for (uint i = 1; i <= 6; i++)
		{
			// Names CategoryPanel01 to CategoryPanel06 match mButtonList, and the loop index is
			// the category number that ViewTrainingDetail_N stores.
			GameObject panel = cGameObjectUtl.FindInChildren(root_object, "CategoryPanel0"+i);
			GameObject icon = cGameObjectUtl.FindInChildren(panel, "CateIcon");

			if (panel != null)
			{
				// The category icon is shown only for categories marked above.
				if (!RareCateforyTable.ContainsKey(i))
				{
					icon.SetActive(false);
				}
				else
				{
					icon.SetActive(true);
				}
				//チュートリアル情報にそってる処理 Locked状態じゃなければ解放
				if(i == 1)
                {
                    // Category 1 follows the tutorial's normal-training permission; categories 2
                    // to 6 follow the hard-training one.
                    cButtonUtl.ChangeButtonActive(panel, cTutorial.Instance.IsNormalTraining(), false); 
				}
				else
                {
                    cButtonUtl.ChangeButtonActive(panel, cTutorial.Instance.IsHardTraining(), false); 
				}
			}
		}

		cScrMenu.ChangeDateProc(null, false, false);

		//特殊調教初遭遇チュートリアル
		if (cTutorial.Instance.IsTrainingTop()) 
		{
			cTutorial.Instance.PlayTutorial(cTutorial.enmType.TrainingTop);
		}
		
		//特殊調教初遭遇ヘルプ
		if (cTutorial.Instance.IsNormalTrainingHelpTap()) 
		{
			// Normal-training help takes precedence over the special help, which is shown for
			// hard-training help or rare-only tutorial states.
			if (m_help_obj == null) {
				m_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + mNormalHelpPath, 1, true);
			}
		}
		else if (cTutorial.Instance.IsHardTrainingHelpTap() || cTutorial.Instance.IsRareTrainingOnly())
		{
			if (m_help_obj == null) {
				m_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + mSpecialHelpPath, 1, true);
			}
		}
        //ストーリー開放チェック
        cScenarioUtl.ShowUnlockStorySequence();

        //広告トラッキングワードを送信
        TapjoyContentController.SetTrackRefferer("Training");
	}

	/// <summary>インジケーターを起動する</summary>
	public IEnumerator StartTensionAnim(CompSequenceManager csm)
	{
        // Boots the interim indicator on this object and ends at once; csm is not used.
        cScrInterimIndicator.Boot(this.gameObject);
		yield break;
	}

	/// <summary>終了</summary>
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		// Quits the indicator booted by StartTensionAnim, if it is present.
		cScrInterimIndicator scr = gameObject.GetComponent<cScrInterimIndicator>();
		if (scr != null)
		{
			scr.Quit();
		}

        if (m_help_obj != null) {
            Destroy(m_help_obj);
            m_help_obj = null;
        }
	}
	
	/// <summary>終了</summary>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		cSceneLoader.SceneChangeContext ctxt = cSceneLoader.GetAutoSaveContext();

		if(ctxt.sceneFromGroup == cSceneGroup.Group.Training && ctxt.sceneCurrentGroup != cSceneGroup.Group.Training)
		{
			// The training atlas is released only when leaving the Training group.
			cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Training);
		}
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Training, "TrainingDetail");
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_1()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		// The detail scene's Listing reads this back as an int and lists only trainings of this
		// category.
		storage.Save("category", 1);

		ViewTrainingDetail();
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_2()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		storage.Save("category", 2);

		ViewTrainingDetail();
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_3()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		storage.Save("category", 3);

		ViewTrainingDetail();
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_4()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		storage.Save("category", 4);

		ViewTrainingDetail();
	}
	
	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_5()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
		storage.Save("category", 5);

		ViewTrainingDetail();
	}

	/// <summary>訓練詳細に遷移する</summary>
	private void ViewTrainingDetail_6()
	{
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        storage.Save("category", 6);

        ViewTrainingDetail();
	}

	/// <summary>パラメータ詳細</summary>
	private void OpenParamDetail()
	{
		// Web呼び出し
		cScrWebviewBase.StartWebView(cSceneGroup.Group.Doll, "ParamDetail");
	}

	/// <summary>パネルオブジェクトを取得する</summary>
	/// <returns></returns>
	private GameObject GetDollWindowView()
	{
		GameObject mRoot = GameObject.Find(mGUIObjectNames[0]);
		// Returns the doll image under DollWindow, or null when it is not found.
		GameObject mDollWindowObj = cGameObjectUtl.FindInChildren(mRoot, "DollWindow");
		GameObject mDollObj = cGameObjectUtl.FindInChildren(mDollWindowObj, "Sprite(doll_image02)");

		if (mDollObj == null)
		{
			return null;
		}
		return mDollObj;
	}

    private void InitTmpData()
    {
        oTmpTrainData retData = null;
        string strPath = "Data";
        string strName = "tmpRareTrainData";
        FactoryAssetFromAssetBundle<oTmpTrainData> crFactory = new FactoryAssetFromAssetBundle<oTmpTrainData>();
        // Loads tmpRareTrainData from the Data asset bundle path; a failed load logs an error and
        // leaves m_tmpRareData null.
        retData = crFactory.load(strPath, strName);
        if (retData == null)
        {
            Debug.LogError("error : load failed.");
        }
        m_tmpRareData = retData;
    }

    // ScreenScene

    /// <summary>起動</summary>
    protected override void OnStartScene(System.Object parameter)
    {
        // The back button is switched off while this scene is shown.
        cScrBackButton button = gameObject.GetComponent<cScrBackButton>();
        if (button != null)
            button.BackOff = true;
    }

    /// <summary>終了</summary>
    protected override void OnEndScene(System.Object parameter)
    {
        // Back is re-enabled only when the end parameter is null or empty; a parameter that is not
        // a string makes the cast throw.
        string Context = (string)parameter;
        cScrBackButton button = gameObject.GetComponent<cScrBackButton>();
        if ((button != null) && string.IsNullOrEmpty(Context))
            button.BackOff = false;
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Common.Game.Const;

public class cTrainingResultInfoView : MonoBehaviour
{
	private cTrainingResultInfo mResultInfo;
	private cStatusInfo mBeforeStatusInfo;
	private cTrainingStatusInfoView mStatusInfoView;
	private List<GameObject> mSkillObjList = new List<GameObject>();

	private CompSequenceManager sequenceManager;
	private CompSequenceManager ParaSequenceManager;
	
	private GameObject m_ok_button_obj;
	private string mResultObjPath = "Result/Result_";
	private string mSkillObjPath = "Skill";
	private string mSkillBGObjPath = "Sprite(skillBG)";
	private string mSkillPanelPath = "SkillPanel";
	private string mSkillAlphaPath = "alpha";
	private string mTrainingWindowObjPath = "right_slide/TraWindow";
	private string mTensionGaugePath = "right_slide2/Sprite(cmn_bg09)/Tension";
	private string mOKButtonPath = "right_slide2/Sprite(cmn_bg09)/cmn_button07(ok)";
	private string mParameterPath = "right_slide2/Sprite(cmn_bg09)/Para";
	// NO.412 起動時にメモリが大量に必要な事象に伴いボタン個別連続促進フィルタを解除
	private string mSkipButtonPath = "cmn_button07(skip)";

	// NO.131実装
	private Queue<Action> mActionQueue = new Queue<Action>();

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
#if UNITY_EDITOR
		if (Input.GetKey(KeyCode.Return))
		{
			StartNextAction();
		}
#endif
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="status"></param>
	/// <param name="condition"></param>
	/// <param name="tension"></param>
	public void Init(cStatusInfo status, cConditionInfo condition, cTensionInfo tension)
	{
		// NO.140ここから
		Transform root = base.transform.Find("right_slide2/Sprite(cmn_bg09)/Para/Para_/Sprite(cmn_bg09)/status");
		mStatusInfoView = cUtl.GetComponent<cTrainingStatusInfoView>(base.transform.Find("right_slide2/Sprite(cmn_bg09)/Para/Para_/Sprite(cmn_bg09)/status").gameObject);
		mStatusInfoView.StatusParent = root;
		// ここまで
		mBeforeStatusInfo = status;

		//NO.140 ここから
		ParaSequenceManager = base.transform.Find("right_slide2/Sprite(cmn_bg09)/Para").gameObject.GetComponent<CompSequenceManager>();
		ParaSequenceManager.Reset();
		ParaSequenceManager.Init();
		mStatusInfoView.sequenceManager = ParaSequenceManager;
		//　ここまで

		mStatusInfoView.SetStatus(status, new cStatusInfo());
		mStatusInfoView.SetConditionBefore(condition);
		mStatusInfoView.PreviousCondition = condition;	// NO.140

		// 調教ウィンドウ設定
		InitTrainingWindow();

		// 集中ゲージ設定
		InitTensionGauge(tension);
		Transform tamsionObj = base.transform.Find(mTensionGaugePath);
		if (tamsionObj == null)
		{
			return;
		}
		cTensionInfoView tensionInfoView = cUtl.GetComponent<cTensionInfoView>(tamsionObj.gameObject);
		tensionInfoView.TensionIconMoveCnt = 0;
		m_ok_button_obj = cGameObjectUtl.FindInChildren( this.gameObject, mOKButtonPath );
		// no414対応
		GameObject SkipButton = cGameObjectUtl.FindInChildren(gameObject,mSkipButtonPath);
		if (SkipButton != null)
		{
			cButtonExpand cButton = SkipButton.GetComponent<cButtonExpand>();
			cButton.EnableSE = false;
		}
	}

	public void InitSound()
	{
		// パラメータSE無効
		Transform parameterObj = base.transform.Find(mParameterPath);
		if( parameterObj != null )
		{
			cPlaySeOneShot[] oneshotSe = parameterObj.GetComponentsInChildren<cPlaySeOneShot>(true);
			foreach( var column in oneshotSe )
			{
				column.enabled = false;
			}
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
    public void End(bool scene_end = false)
    {
		Transform ok_button = base.transform.Find(mOKButtonPath);

		ok_button.gameObject.SetActive(false);
		// スキルオブジェクト削除
		for (int i = 0; i < mSkillObjList.Count; i++)
		{
			UnityEngine.Object.Destroy(mSkillObjList[i]);
		}
		mSkillObjList.Clear();
		mResultInfo = null;
		mBeforeStatusInfo = null;
		mStatusInfoView = null;
		Transform tamsionObj = base.transform.Find(mTensionGaugePath);
		if (tamsionObj == null)
		{
			return;
		}
		cTensionInfoView tensionInfoView = cUtl.GetComponent<cTensionInfoView>(tamsionObj.gameObject);
		tensionInfoView.DeleteTensionIconAfterimage();

		// 調教したＳＥ停止
		Transform trainingWindowObj = base.transform.Find(mTrainingWindowObjPath);
		if (trainingWindowObj != null)
		{
			cPlaySeOneShot[] oneshotSe = trainingWindowObj.GetComponentsInChildren<cPlaySeOneShot>(true);
			foreach (var column in oneshotSe)
			{
				column.enabled = false;
			}
		}

		if(scene_end)
		{
			for (int i = 0; i < 3; i++)
			{
				int index = (i + 1);
				GameObject result = cGameObjectUtl.FindInChildren(this.gameObject, mResultObjPath + "0" + index.ToString());
				if (result != null)
				{
					result.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// シーケンスマネージャをセットする
	/// </summary>
	/// <param name="_sequenceManager">シーケンスマネージャ</param>
	public void SetSequenceManager(CompSequenceManager _sequenceManager)
	{
		sequenceManager = _sequenceManager;
	}

	/// <summary>
	/// 調教結果情報セット
	/// NO.131 シーケンスマネージャ対応版
	/// </summary>
	/// <param name="info"></param>
	public void SetTrainingResultInfo(cTrainingResultInfo info)
	{
		// セット
		mResultInfo = info;

		// [保留]NO.140　ここから
		SingletonBehaviour<cSequenceManager>.Instance.StartAction(0);

		// [NO.411] 0:大成功SE / 1:成功SE / 2:失敗SE
		uint success = mResultInfo.TrainingResult.success_flg;
		string successType = string.Empty;
		if (success == 0)
		{
			successType = "3";
		}
		else if (success == 1)
		{
			successType = "2";

		}
		else if (success == 2)
		{
			successType = "1";
		}
		// パラメータセット(遅延なし)
		mActionQueue.Enqueue(SetParamAction);
		// NO.140ここから
		sequenceManager.SetString("01_Result", successType);
		//　ここまで
		// スキルセット
		mActionQueue.Enqueue(SetSkillAction);

		StartCoroutine(co_EndProcess());
		// 最初のアクション開始
		StartAction(0f);
	}

	private IEnumerator co_EndProcess()
	{
		while (sequenceManager.all_done)
		{
			yield return null;
		}
		mActionQueue.Enqueue(SetEndAction);
	}

	/// <summary>
	/// 演出の次へ進む
	/// </summary>
	public void StartNextAction(float delay = 0f)
	{
		StartCoroutine(co_StartNextAction(delay));
	}

	private IEnumerator co_StartNextAction(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (mActionQueue.Count <= 0)
			yield break;

		Action action = mActionQueue.Dequeue();

		if (action != null)
			action();
	}

	/// <summary>
	/// 演出の開始
	/// </summary>
	public void StartAction(float delay = 0f)
	{
		// 流れに従ってアクション開始
		StartNextAction(delay);
	}

	/// <summary>
	/// 調教ウィンドウ初期化
	/// </summary>
	private void InitTrainingWindow()
	{
		Transform trainingWindowObj = base.transform.Find(mTrainingWindowObjPath);
		if (trainingWindowObj == null)
		{
			return;
		}

		// 調教データ取得
		int trainingId = (int)(uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load( eTemporaryStorage.TRAINING_ID);
		cTrainingData trainingData = cDataContainerUtl.LoadData<cTrainingData>(trainingId);

		// Sprite(NowTraining)以外の子を削除する
		Transform trainingSprite = null;
		for (int i=0; i < trainingWindowObj.childCount; i++)
		{
			trainingSprite = trainingWindowObj.GetChild(i);
			if( trainingSprite.name != "Sprite(NowTraining)" )
			{
				UnityEngine.Object.Destroy( trainingSprite.gameObject );
			}
		}

		// 生成
		UnityEngine.Object trainingWindowBg = LoadTrainingWindowBG( trainingData.ResultChrId, trainingData.ResultBgId );
		UnityEngine.Object trainingWindowChar = LoadTrainingWindowChara( trainingData.ResultChrId, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollModelNo, trainingData.ResultChrDetailId );

		cGameObjectUtl.CreateGameObject( trainingWindowBg, trainingWindowObj );
		cGameObjectUtl.CreateGameObject( trainingWindowChar, trainingWindowObj );
	}

	// NO.445
	/*
	 *	調教結果背景画像を取得
	 */
	private UnityEngine.Object LoadTrainingWindowBG( int traId, int bgId )
	{
		string bg, tra, res;
		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();

		tra = "Tra" + traId.ToString().PadLeft( 4, '0' );
		bg = "Bg" + bgId.ToString().PadLeft( 4, '0' );
		res = tra + "_" + bg;
		UnityEngine.Object obj = factory.load( "Training", res );

		return obj;
	}
	
	/*
	 *	調教結果キャラクター画像を取得
	 */
	private UnityEngine.Object LoadTrainingWindowChara( int traId, int chrId, int typeId )
	{
		string cloth = ( chrId / 100 ).ToString();
		string type, tra, res;
		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();

		tra = "Tra" + traId.ToString().PadLeft( 4, '0' );
		type = typeId.ToString().PadLeft( 4, '0' );
		cloth = "Chr" + cloth.PadLeft( 4, '0' );
		res = tra + "_" + type + "_" + cloth;
		UnityEngine.Object obj = factory.load( "Training", res );

		return obj;
	}

	/// <summary>
	/// パラメータセットアクション
	/// </summary>
	private void SetParamAction()
	{
		// ステータスの設定
		mStatusInfoView.SetStatusAnimation(mBeforeStatusInfo, mResultInfo.TrainingResult.status);
		
		StartNextAction(0f);
	}

	/// <summary>
	/// スキルセットアクション
	/// </summary>
	private void SetSkillAction()
	{
		List<Skill.cSkillKey> skillList = mResultInfo.TrainingResult.skills;

		if (skillList.Count > 0)
		{
			//++++++++++++++++++++NO.140　ここから
			//_04_Skill@01
			sequenceManager.SetString("04_Skill", 1);
			//ここまで

			StartCoroutine(co_SetSkillAction(skillList));
		}
		else
		{
			//--------------------NO.140　ここから
			//_04_Skill@00
			sequenceManager.SetString("04_Skill", 0);
			//ここまで
			StartNextAction(0f);
		}
	}

	private IEnumerator co_SetSkillAction(List<Skill.cSkillKey> skillList)
	{
		Transform parent = base.transform.Find(mSkillObjPath);

		// スキルをボードに乗っける
		int cnt = skillList.Count;
		int i = 0;
		while (i < cnt)
		{
			cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(new object[2] { skillList[i].id, skillList[i].lv });
			if (skillData == null)
			{
				Debug.LogError("no cSkillData. id:" + skillList[i].id + " lv:" + skillList[i].lv);
			}
			else
			{

				Transform skill_panel = parent.Find(mSkillPanelPath + "/Sprite(cmn_SkillPanel01)_0" + (i+1).ToString() );
				//_04_Skill@01
				sequenceManager.SetString("04_Skill", 1);
				//_04_Skill_0X@01
				sequenceManager.SetString("04_SkillPanel_0" + (i + 1).ToString(), 1);
				cSkillInfoView infoView = cUtl.GetComponent<cSkillInfoView>(skill_panel.gameObject);
				infoView.SetSkillInfo(skillData);
			}
			i++;
		}

		StartNextAction(0f);
		yield return null;
	}

	/// <summary>
	/// 集中ゲージ初期化
	/// </summary>
	/// <param name="info"></param>
	/// <param name="bInterpolation"></param>
	private void InitTensionGauge(cTensionInfo info, bool bInterpolation = false)
	{
		Transform tamsionObj = base.transform.Find(mTensionGaugePath);
		if (tamsionObj == null)
		{
			return;
		}
		cTensionInfoView tensionInfoView = cUtl.GetComponent<cTensionInfoView>(tamsionObj.gameObject);
		tensionInfoView.SetTensionInfo(info, bInterpolation, 85f);
	}

	/// <summary>
	/// 集中ゲージをインターポレートする
	/// </summary>
	/// <param name="info"></param>
	public void SetTensionGauge(cTensionInfo info)
	{
		InitTensionGauge( info, true );
	}

	/// <summary>
	/// 終了アクション
	/// </summary>
	private void SetEndAction()
	{
        End();  //スキップ時のSE停止にも対応するためNo.414
		StartCoroutine(WaitFlushing());
	}

	//NO.414
	private IEnumerator WaitFlushing()
	{
		while (!cSceneLoader.CheckApiFinished())
		{
			yield return null;
		}
		Transform button = base.transform.Find(mOKButtonPath);
		sequenceManager.SetString("01_Result", 0);
		StartNextAction(0f);
	}

	/// <summary>
	/// 集中ゲージのスタムに対応したアニメーションに初期化
	/// </summary>
	public void InitTensionIconAnimaition()
	{
		Transform tamsionObj = base.transform.Find(mTensionGaugePath);
		cTensionInfoView tensionInfoView = cUtl.GetComponent<cTensionInfoView>(tamsionObj.gameObject);
	}
}

/*
 * Competition category selection screen built on cScrMissionGroupSelect. At boot it reads the
 * VS_COMPE maintenance switch. During maintenance the base boot and start steps are skipped, the
 * Maintenance panel is shown, only the root is initialised, and the mission-top tutorial may play.
 * Otherwise it shows a guide message when no category has an enterable mission, sets up the ticket
 * count and recovery time that SceneUpdate refreshes, and fills the Memories button from the main
 * doll's album data. Choosing a category checks the doll against that category's attribute rules,
 * and ChangeNextScene may play the category's event scenario once before moving on.
 */
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// コンペ選択シーン
/// </summary>
public class cScrCompeMissionGroupSelect : cScrMissionGroupSelect
{
	//-------------------------------------------------
	// メンバ変数.
	//-------------------------------------------------
	private bool mbMaintenance = false;

	/// <summary>
	/// チケット数表示の枠
	/// </summary>
	private GameObject mTicketNumRoot;

	/// <summary>
	/// チケット回復時間表示の枠
	/// </summary>
	private GameObject mTicketTimeRoot;

	/// <summary>
	/// メモリーズボタン.
	/// </summary>
	private GameObject mMemoriesButton;

	//-------------------------------------------------
	// メソッド.
	//-------------------------------------------------

	public cScrCompeMissionGroupSelect()
		: base()
	{
	}

	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Mission, "MissionSelectCompe");
	}
	//!< シーンブート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		// The switch is read once here and the stored flag steers the later lifecycle steps.
		mbMaintenance = SingletonFactory<FunctionSwitchInfo>.getInstance(false).isMaintenance("VS_COMPE");

		if (mbMaintenance == false)
		{
			base.ListenSceneBootPhaseWaitMessage(listener);
		}
		else
		{
			if(cTutorial.Instance.IsMissionTop() == true )
			{
				cTutorial.Instance.PlayTutorial(cTutorial.enmType.MissionTop);
			}
		}

		// The CompeRace textures are set in both branches, including maintenance.
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CompeRace);
	}
	//!< シーンスタート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		// The Maintenance panel's visibility follows the flag read at boot.
		GameObject root = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Maintenance");
		root.SetActive(mbMaintenance);
		if (mbMaintenance == false)
		{
			base.ListenSceneStartingWaitMessage(listener);


			//ミッションがないカテゴリしかない場合の処理
			bool bNotExist = mCategoryList.Count <= 0;
			MstMission mission = null;
			int i;
			if (bNotExist == false)
			{
				// The screen counts as empty unless at least one non-null category has a mission
				// that GetEnterMission accepts. The loop stops at the first one found.
				bNotExist = true;
				for (i = 0; i < mCategoryList.Count; i++)
				{
					if (mCategoryList[i] == null)
					{
						continue;
					}

					mission = cCompeUtl.GetEnterMission(mCategoryList[i].CategoryId);
					if (mission != null)
					{
						bNotExist = false;
						break;
					}
				}
			}
			GameObject info = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/Info");
			info.SetActive(bNotExist);
			if (bNotExist == true)
			{
				UILabel label = info.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					label.text = cText.get("guide_text.CompeMissionList");
				}
			}

			//相対時間更新を走らせる
			cUserDataManager.GetManager().SetStaminaInfo();

			// The ticket count sprite and its parent EN are kept so SceneUpdate can refresh them
			// every frame.
			mTicketNumRoot = cGameObjectUtl.FindInChildren(m_root, "Anchor(topcenter)/right_slide/EN/Sprite(cmn_bg13c)");
			mTicketTimeRoot = cGameObjectUtl.FindInChildren(m_root, "Anchor(topcenter)/right_slide/EN");
			cHeaderInfoView.SetCompeEnergyIcon(mTicketNumRoot);

			mMemoriesButton = cGameObjectUtl.FindInChildren(m_root, "Anchor(topright)/right_slide/Album");
			if (mMemoriesButton != null)
			{
				cSelectMemoriesButton smb = mMemoriesButton.GetComponent<cSelectMemoriesButton>();
				if (smb != null)
				{
					cMenuDollManager	dollmanager = cMenuDollManager.GetManager();
					cMenuDoll doll = null;
					if (dollmanager != null)
					{
						doll = dollmanager.GetMainDoll();
					}

					// Zeros are passed when there is no doll. Power is the album's TotalParam when
					// a slot is set, otherwise the doll's current combat power. Without album
					// info, power stays 0.
					int nDollID = 0;
					uint nGetAlbumSlot = 0;
					int nPower = 0;
					if (doll != null)
					{
						nDollID = doll.GetDollID();
						cAlbumInfo albumInfo = SystemData.CompeData.GetAlbum(doll.ParamInfo.DollPid);

						if (albumInfo != null)
						{
							nGetAlbumSlot = albumInfo.SlotNo;
							if (nGetAlbumSlot != 0)
							{
								nPower = albumInfo.TotalParam;
							}
							else
							{
								if (doll.ParamInfo != null)
								{
									nPower = cDollUtl.GetPlayerCombatPower(doll.ParamInfo.UniqueId);
								}
							}
						}
					}

					smb.SetInfo(nDollID, nGetAlbumSlot,
						(uint)nPower, ChangeSelectMemories);
				}


				// The button is shown only after the tutorial has ended.
				mMemoriesButton.SetActive(cTutorial.Instance.IsEnd()); //チュートリアル終了後のみ表示
			}

		}
		else
		{
			// In maintenance the base start step is skipped, so the root is created here instead.
			InitRoot(mGUIObjectNames[0]);
		}

		cScrCommon.SetTitleVisible(false);
	}
    //!< シーンスタート終了処理が終わったのでシーン中のUIなりGameObjectなり取得して初期化する
    public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		if (mbMaintenance == false)
		{
			base.SceneStartNortifyMessage(listener);

            //Tapjoyにリファラを渡す
            TapjoyContentController.SetTrackRefferer("Compe Race");
            
        }		
    }


	//!< シーンシャットダウン開始処理要求してくるのでリスナー登録する
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);

		cScrCommon.SetTitleVisible(true);
	}

	/// <summary>
	/// 変更処理
	/// </summary>
	protected override void SceneUpdate()
	{
		//親クラスの変更処理
		base.SceneUpdate();

		//コンペの残り時間更新
		if (cHeaderInfoView.SetCompeEnergyTime(mTicketTimeRoot) == true)
		{
			// The ticket icon is redrawn only when SetCompeEnergyTime reports true.
			cHeaderInfoView.SetCompeEnergyIcon(mTicketNumRoot);
		}
	}



	/// <summary>
	/// パネルの表示設定
	/// </summary>
	protected override void InitPanel(bool existCategory)
	{
		// 中央パネルを表示する
		GameObject root = FindUIObject (mGUIObjectNames [0] + "/Anchor(center)");
		if (root != null) {
			root.SetActive (true);
		}

	}

	/// <summary>
	/// ミッション情報表示
	/// </summary>
	protected override void OpenMissionSelect()
	{
		//ミッション情報取得
		cCompeMissionCategoryInfoView view = UIButton.current.GetComponent<cCompeMissionCategoryInfoView>();
		string categoryId=view.Info.CategoryId;
        cMissionCategoryInfo.eSectionType sectionType = view.Info.SectionType;
		int rank=view.Info.Rank;
		// The category coroutine starts only when the doll passes the category's attribute checks.
		if( IsEnterMission( categoryId ) )
		{
			StartCoroutine( SetMissionCategory( categoryId, sectionType , rank ) );
		}
	}

	/// <summary>
	/// ミッション開始可否判定
	/// </summary>
	private bool IsEnterMission( string categoryId )
	{
		MstMissionCategoryList missionCategory = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission_category] as MstMissionCategoryList;
		MstCompeMissionCategory category = missionCategory[ categoryId ] as MstCompeMissionCategory;
		if( category == null )
		{
			return false;
		}
		//属性が付いてるかのチェック
		cMenuDoll mdoll = cCompeUtl.GetDoll();
		// Any result other than None shows its error dialog and blocks entry. An unknown category
		// also blocks entry, without a dialog.
		AttributeDecision.AttributeDecisionData.eErrorType er = category.CheckAttrDataAll(mdoll);
		if (er != AttributeDecision.AttributeDecisionData.eErrorType.None)
		{
			AttributeDecision.AttributeDecisionData.ShowErrorDialog(er);
			return false;
		}
		return true;
	}

	/// <summary>
	/// 次のシーンへ
	/// </summary>
	protected override void ChangeNextScene()
	{
		string categoryId;
		int eventId;
		// On the event path, the delegate captures categoryId and records it as played after the
		// scenario ends, then saves. This makes IsPlayEvent return false for that category next
		// time.
		if (IsPlayEvent(out categoryId, out eventId) == false)
		{
			//通常Scene遷移
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelectCompeAfter", false, true);
		}
		else
		{
			//イベントScenarioを読み込む
			cScenarioManager.Instance.LoadEventScenario(cScenarioManager.eScenarioEventType.Conditional, eventId);

			//イベント再生開始
			cScenarioManager.Instance.StartEventScenario(
				cSceneGroup.Group.Mission,
				"MissionSelectCompeAfter",
				false,
				null,
				delegate()
				{
					//シナリオが終了したら、再生済み情報を保存する
					SystemData.CommData data = SysDataManager.Get<SystemData.CommData>();
					data.evnet.OrFirstEventCategoryIds(categoryId);
					SysDataManager.Save();
				});
		}
	}

	/// <summary>
	/// イベント再生判定
	/// </summary>
	private bool IsPlayEvent(out string categoryId, out int eventId)
	{
		// The out values are set first so that every early false return leaves them empty and 0.
		categoryId = string.Empty;
		eventId = 0;

		//カテゴリID取得
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache == null)
		{
			return false;
		}
		categoryId = cache.CategoryId;

		//カテゴリ詳細データ取得
		cCategoryDetailData data = cDataContainerUtl.LoadData<cCategoryDetailData>(categoryId);
		if (data == null)
		{
			return false;
		}
		eventId = data.EventId;

		//イベントScenarioが"無し"の場合はFalse
		if (eventId == 0)
		{
			return false;
		}

		//再生済みのカテゴリIDの場合は再生しない
		return (SysDataManager.Get<SystemData.CommData>().evnet.IsFirstEventCategoryIds(categoryId) == false);
	}

	/// <summary>
	/// boot中のインジケーター
	/// </summary>
	protected override bool IsBootInterimIndicator()
	{
		//boot中のインジケーターを表示しない
		return false;
	}

	/// <summary>
	/// ロック等で遷移できるか
	/// </summary>
	protected override bool IsRaceOK()
	{
		return true;
	}
	/// <summary>
	/// ボタンの作成
	/// </summary>
	protected override GameObject CreateCategoryButton(cInfoViewButtonCreator creator, cMissionCategoryInfo info)
	{
		// Competition category info goes to the typed overload. Any other info uses the general
		// one.
		if (info is cCompeMissionCategoryInfo)
		{
			return creator.CreateButton((cCompeMissionCategoryInfo)info);
		}

		return creator.CreateButton(info);
	}

	/// <summary>
	/// ノーマルカテゴリのシーン名取得
	/// </summary>
	protected override string GetChangeMissionCategoryName()
	{
		return GetObjName(eMissionKind.Normal);
	}
	/// <summary>
	/// ノーマルミッション画面かどうか
	/// </summary>
	protected override bool IsNormalMission()
	{
		return false;
	}
	/// <summary>
	/// 挑戦ミッション画面かどうか
	/// </summary>
	protected override eMissionKind GetMissionKind()
	{
		return eMissionKind.Compe;
	}
	/// <summary>
	/// セクションタイプリスト取得
	/// </summary>
	protected override List<cMissionCategoryInfo.eSectionType> GetSectionTypeList()
	{
        return null;
	}

	private void ChangeSelectMemories()
	{
		cScrSelectMemories.ChangeScene(cScrSelectMemories.enmType.Vs);
	}

}

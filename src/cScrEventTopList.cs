/*
 * Shows a menu of three story lists (main, side and date), puts a New! icon on each button when
 * that list has an unlocked but unviewed entry, and switches to the matching list scene when a
 * button is tapped. At boot it loads the scenario atlas, builds the root, sets the icons and
 * enables every button. At start it hooks up the tap handlers and, during the main or side
 * tutorial, disables the other buttons again. The help icon made at boot is destroyed at ending,
 * and the atlas is freed at scene end. The static Check and Get helpers read the unique event
 * flags and the scenario master tables, and they are public so other scenes can call them.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// 選択画面.
/// </summary>
public class cScrEventTopList : cScene
{
	private static readonly string PROGRESS_SCENE_NAME = "ProgressEventList";
	private static readonly string SUB_SCENE_NAME = "ProgressSubEventList";
	private static readonly string DATE_SCENE_NAME = "ProgressDateEventList";

        /// <summary>
        /// リソースをロードするまで待つ必要がある処理
        /// </summary>
        /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public	override	void	ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

		// The scenario atlas loaded here is released in SceneEndNortifyMessage.
		cAtlasManager.GetManager().SetMenuTexture( cAtlasManager.eSceneType.Scenario );

		// Root オブジェクトの作成
		InitRoot(  mGUIObjectNames[ 0 ] );

		if (m_root != null)
		{
			// These flags must stay in the same order as mButtonList, since both are read with the
			// same index i: 0 main, 1 side, 2 date.
			bool[] isNews = {	CheckNewMainStory(),
								CheckNewSideStory(),
								CheckNewDateStory()
							};

			for (int i = 0; i < mButtonList.Length; i++)
			{
				// New!アイコンの有効判定
				GameObject icon_obj = cGameObjectUtl.FindInChildren(m_root, mButtonList[i].buttonName + "/Icon");

				if (icon_obj != null)
				{
					icon_obj.SetActive(isNews[i]);
				}

				// Every button is enabled here, and the tutorial rules in SceneStartNortifyMessage
				// then turn some of them off again.
				SetButtonActive(i, true);
			}

			// The null check stops a repeated boot pass from creating a second help icon.
			// ListenSceneEndingWaitMessage destroys the icon and clears the field.
			if (m_help_obj == null)
			{
				if (SingletonBehaviour<cTutorial>.Instance.IsMainScenario(false))
				{
					m_help_obj = CreateHelpIcon(mMainStoryTapPath, 1, true, true);
				}
				else if (SingletonBehaviour<cTutorial>.Instance.IsSubScenario())
				{
					m_help_obj = CreateHelpIcon(mSideStoryTapPath, 1, true, true);
				}
			}
		}
	}

	/// <summary>
	/// シーンが開始するまで待つ必要がある処理
	/// </summary>
	/// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
	}

	/// <summary>
	/// シーンが開始した
	/// </summary>
	/// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage(listener );

		// 一度呼ばれたら二度と呼ばれないので各セットアップ処理はここにまとめて書く
		foreach (cButtonEvent buttonEvent in mButtonList)
		{
			// Handlers are bound by method name, so renaming ChangeEvent, ChangeSub or ChangeDate
			// without also changing mButtonList breaks the binding.
			cButtonUtl.AddButtonEvent(buttonEvent.buttonName, this, buttonEvent.methodName);
		}


		// In the main scenario tutorial only the main story button stays usable, and in the side
		// scenario tutorial only the side story button does. The indexes follow mButtonList.
		if(SingletonBehaviour<cTutorial>.Instance.IsMainScenario(true))
		{
			SetButtonActive(1, false);
			SetButtonActive(2, false);
		}
		else if(SingletonBehaviour<cTutorial>.Instance.IsSubScenario())
		{
			SetButtonActive(0, false);
			SetButtonActive(2, false);
		}
	}


	/// <summary>
	/// シーン遷移で消える時に必要な処理
	/// </summary>
	/// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );
		if (m_help_obj != null)
		{
			GameObject.Destroy(m_help_obj);
			m_help_obj = null;
		}
	}

	/// <summary>
	/// シーンのオブジェクトを破棄する前に必要な処理
	/// </summary>
	/// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		base.ListenSceneShutdownWaitMessage( listener );
	}

	/// <summary>
	/// シーンが終了した
	/// </summary>
	/// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );
		cAtlasManager.GetManager().DeleteTexture( cAtlasManager.eSceneType.Scenario );
	}

	/// <summary>
	/// Sets the Progress event type on the scenario manager if one exists, then moves to the main
	/// story list scene. ChangeSub and ChangeDate do the same for the Conditional and Date types
	/// and their own scenes.
	/// </summary>
	private void ChangeEvent()
	{
		cScenarioManager manager = SingletonBehaviour<cScenarioManager>.Instance;
		if (manager != null)
		{
			manager.MenuEventType = cScenarioManager.eScenarioEventType.Progress;
		}

		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Event, PROGRESS_SCENE_NAME, false, true);
	}

	private void ChangeSub()
	{
		cScenarioManager manager = SingletonBehaviour<cScenarioManager>.Instance;
		if (manager != null)
		{
			manager.MenuEventType = cScenarioManager.eScenarioEventType.Conditional;
		}

		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Event, SUB_SCENE_NAME, false, true);
	}

	private void ChangeDate()
	{
		cScenarioManager manager = SingletonBehaviour<cScenarioManager>.Instance;
		if (manager != null)
		{
			manager.MenuEventType = cScenarioManager.eScenarioEventType.Date;
		}

		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Event, DATE_SCENE_NAME, false, true);
	}

	/// <summary>
	/// オブジェクト名を指定するための情報をもらう
	/// </summary>
	public static string GetObjectName(cScenarioManager.eScenarioEventType event_type)
	{
		string name = string.Empty;

		// Any type other than Progress or Conditional maps to the date list scene name, Date
		// included.
		if (event_type == cScenarioManager.eScenarioEventType.Progress)
		{
			name = PROGRESS_SCENE_NAME;
		}
		else if (event_type == cScenarioManager.eScenarioEventType.Conditional)
		{
			name = SUB_SCENE_NAME;
		}
		else
		{
			name = DATE_SCENE_NAME;
		}

		return name;
	}

	/// <summary>
	/// button_type indexes mButtonList (0 main, 1 side, 2 date). A missing object or UIButton
	/// leaves the state unchanged. The search starts from m_root, so InitRoot must already have
	/// run.
	/// </summary>
	private void SetButtonActive(int button_type, bool active_flag)
	{
		GameObject obj = cGameObjectUtl.FindInChildren(m_root, mButtonList[button_type].buttonName);

		if (obj != null)
		{
			UIButton btn = obj.GetComponent<UIButton>();

			if (btn != null)
			{
				btn.isEnabled = active_flag;
			}
		}
	}

	private const string mRightSlidePath = "Anchor(center)/right_slide";
	private const string mMainStoryTapPath = "Anchor(center)/right_slide/Help/Help1";
	private const string mSideStoryTapPath = "Anchor(center)/right_slide/Help/Help2";
	
	/// <summary>
	/// Each entry pairs a button path under the root with the name of the method called on tap. The
	/// array index is the button type used by SetButtonActive and the position in the New! flag
	/// array.
	/// </summary>
	cButtonEvent[] mButtonList =
	{
		new cButtonEvent("Anchor(center)/right_slide/Scroll View/UIGrid/EventTopButton", "ChangeEvent"),
		new cButtonEvent("Anchor(center)/right_slide/Scroll View/UIGrid/EventTopButton_Sub", "ChangeSub"),
		new cButtonEvent("Anchor(center)/right_slide/Scroll View/UIGrid/EventTopButton_Date", "ChangeDate"),
	};

	private GameObject m_help_obj = null;

    /// <summary>
    /// メインストーリー見てないものがあるか
    /// </summary>
    public static bool CheckNewMainStory(bool check_tutorial = true)
    {
        // With check_tutorial false the tutorial unlock gate is skipped, so the tables are scanned
        // even before the main scenario is unlocked.
        if (check_tutorial && !SingletonBehaviour<cTutorial>.Instance.IsUnlockMainScenario())
        {
            return false;
        }

        var flagsUnique = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event] as UserAchievementUniqueEventDataList;
        var storyList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_episode_scenario_data] as MstEpisodeScenarioDataList;

        string dollId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;

        // Only entries for the current main doll count. Given A (another doll), B (unlocked,
        // viewed) and C (unlocked, unviewed), A and B are skipped and the method returns true at
        // C. An empty list, or one with no such entry, gives false.
        foreach (var data in storyList)
        {
            if (data.dollId != dollId)
            {
                continue;
            }

            int manageNo = (int)data.manageNo;

            if (flagsUnique.CheckFlag_ProgressUnlock(manageNo) == false)
            {
                continue;
            }

            if (flagsUnique.CheckFlag_ProgressView(manageNo) == false)
            {
                return true;
            }
        }

        return false;
    }

    public static MstEpisodeScenarioData GetNewMainStory(bool check_tutorial = true)
    {
        if (check_tutorial && !SingletonBehaviour<cTutorial>.Instance.IsUnlockMainScenario())
        {
            return null;
        }

        var flagsUnique = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event] as UserAchievementUniqueEventDataList;
        var storyList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_episode_scenario_data] as MstEpisodeScenarioDataList;

        string dollId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;

        MstEpisodeScenarioData newStory = null;

        // Unlike CheckNewMainStory, this loop does not stop at a match. The result is the last
        // unlocked, unviewed entry for the main doll in list order, or null if there is none.
        foreach (var data in storyList)
        {
            if (data.dollId != dollId)
            {
                continue;
            }

            int manageNo = (int)data.manageNo;

            if (flagsUnique.CheckFlag_ProgressUnlock(manageNo) == false)
            {
                continue;
            }

            if (flagsUnique.CheckFlag_ProgressView(manageNo) == false)
            {
                newStory = data;
            }
        }

        return newStory;
    }

    /// <summary>
    /// サブストーリー見てないものがあるか
    /// </summary>
    public static bool CheckNewSideStory(bool check_tutorial = true)
    {
        if (check_tutorial && !SingletonBehaviour<cTutorial>.Instance.IsUnlockSubScenario())
        {
            return false;
        }

        var flagsUnique = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event] as UserAchievementUniqueEventDataList;
        var storyList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_conditional_scenario_data] as MstConditionalScenarioDataList;

        // Side stories are not filtered by doll, so any unlocked entry whose view flag is off
        // makes the result true.
        foreach (var data in storyList)
        {
            int manageNo = (int)data.manageNo;

            if (flagsUnique.CheckFlag_ConditionalUnlock(manageNo) == false)
            {
                continue;
            }

            if (flagsUnique.CheckFlag_ConditionalView(manageNo) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// デートストーリー見てないものがあるか
    /// </summary>
    public static bool CheckNewDateStory()
    {
        // There is no tutorial gate here, so the result depends only on the date unlock and view
        // flags.
        var flagsUnique = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event] as UserAchievementUniqueEventDataList;
        var storyList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_date_scenario_data] as MstDateScenarioDataList;

        foreach (var data in storyList)
        {
            int manageNo = (int)data.manageNo;

            if (flagsUnique.CheckFlag_DateUnlock(manageNo) == false)
            {
                continue;
            }

            if (flagsUnique.CheckFlag_DateView(manageNo) == false)
            {
                return true;
            }
        }

        return false;
    }
}

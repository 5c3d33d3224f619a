/*
 * Runs the doll maintenance menu: it shows the main doll's ranked stats and event skill, a
 * pageable strip of doll snapshots, and side buttons that open other doll scenes. Boot selects the
 * scenario menu atlas. The starting phase fills the stats, buttons, skill and strip, and the start
 * notification sets up the dress model view and the tutorial prompts. Each frame UpdateUI follows
 * the strip's page and redraws the stat panels for the doll shown. The ending phases destroy the
 * help icon, clear the skill and icon caches, and remove the model view component and the atlas
 * texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScrDollMaintenanceSelect : cScrDollMenuBase
{
	private cButtonEvent[] mButtonList = new cButtonEvent[0];
	
	private const string mRightObjectName = "/Anchor(right)/right_slide";
	private const string mEventSkillWindowPath = "/Anchor(bottomleft)/left_slide/EV";
	private const string mHelpName = "/Anchor(right)/right_slide/Help";
	
	/// <summary>
	/// Strip page last shown in the stat panels, starting at 0. If the strip reports page 0,
	/// UpdateUI redraws nothing and the display from InitStatus stays. If it reports page 2, the
	/// first update compares 2 with 0 and redraws that doll.
	/// </summary>
	private int mDollNum = 0;
	
	private const string mAlbumName = "/Anchor(bottomleft)/left_slide/cmn_button08(cmn_btn_album)";
	
	/// <summary>
	/// Created only while the tutorial's help tap step is pending, and destroyed in the ending
	/// phase.
	/// </summary>
	private GameObject m_help_obj;

	private void Awake()
	{
		mDollParamObjectPath = mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Para/Sprite(cmn_bg09)/status";
		mDollLevelObjectPath = mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/GoodFeeling";
		mDollNameObjectPath = mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Name/Sprite(cmn_ico_Name_CHR)";
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		if (cScrDedicatedLoading.IsActiveScene())
		{
			cScrDedicatedLoading.EndScene();
		}
		
		InitRoot(mGUIObjectNames[0]);
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Scenario);
	}
	
	/// <summary>
	/// The snapshot strip is built last, after ReloadModel, so it reads the doll list as reloaded
	/// here.
	/// </summary>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		InitStatus();
		
		InitButton();
		
		InitSkill();

		cMenuBg.Display(false);
		
		cMenuDollManager.GetManager().ReloadModel(false, true);
		cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
		if (mainDoll != null)
		{
			mainDoll.PlayAnimation(cMenuDollManager.mMotId);
			mainDoll.SetActiveDoll(true);
			mainDoll.SetPosition(new Vector3(0.0f, 10000.0f, 0.0f));
		}
		
		InitDollImage();
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		foreach(cButtonEvent info in mButtonList)
		{
			cButtonUtl.AddButtonEvent(
				info.buttonName,
				this,
				info.methodName);
		}
		
		// SceneEndNortifyMessage ends this view's control and destroys the component again.
		cDressModelView dressModelView = cGameObjectUtl.Component<cDressModelView>(gameObject);
		dressModelView.RotateStage = false;
		dressModelView.ControlStart(GameObject.Find(mGUIObjectNames[0]));

		// The same first-visit check runs in the doll menu select scene.
		if (SysDataManager.Get<SystemData.CommData>().tutorial.firstDollMenu.Val != SystemData.Comm.TutorialInfo.eOpen.End.ToString())
		{
			cTutorial.Instance.FirstOpenTutorial("firstDollMenu");
		}

		if (cTutorial.Instance.IsDollTop())
		{
			cTutorial.Instance.PlayTutorial(cTutorial.enmType.DollTop);
		}

		// The null check keeps a second help icon from being made if one already exists.
		if (cTutorial.Instance.IsDollTopHelpTap() && (m_help_obj == null))
		{
			m_help_obj = CreateHelpIcon(mGUIObjectNames[0] + mHelpName, 1);
		}

	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		if (m_help_obj != null)
		{
			Destroy(m_help_obj);
			m_help_obj = null;
		}
		
		cPartsInfo.ClearSkillCache();
		cIconUtl.ClearIconCache();
	}
	
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		
		cDressModelView dressModelView = gameObject.GetComponent<cDressModelView>();
		if (dressModelView != null)
		{
			dressModelView.ControlEnd();
			GameObject.Destroy(dressModelView);
		}
		
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Scenario);
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
		UpdateUI();
	}

	/// <summary>
	/// Redraws only when the page changes. For example, sliding from page 0 to 2 sets mDollNum to 2
	/// and shows doll 2's ranks, feeling level and name. Returns quietly while no strip is found.
	/// </summary>
	private void UpdateUI()
	{
		cDollImageSlideInfoView view = GetDollImageSlideInfoView();
		if (view == null)
		{
			return;
		}
		
		int num = view.GetPageNum();
		if (mDollNum != num)
		{
			mDollNum = num;
			
			cMenuDoll doll = cMenuDollManager.GetManager().GetMenuDoll(mDollNum);
			SetMenuDollParameterRank(mDollParamObjectPath, mDollLevelObjectPath, mDollNameObjectPath, doll);
		}
	}
	
	private void InitStatus()
	{
		SetMainDollParameterRank(mDollParamObjectPath, mDollLevelObjectPath, mDollNameObjectPath);
	}
	
	/// <summary>
	/// The album button is enabled and bound to ReadingMemories only once the tutorial has ended;
	/// its handlers are cleared first in either case.
	/// </summary>
	private void InitButton()
	{
		InitScrollButton();
		
		GameObject obj = FindUIObject(mGUIObjectNames[0]+mAlbumName);
		if(obj != null)
		{
			bool active = cTutorial.Instance.IsEnd();
			cButtonUtl.ClearButtonEvent(obj);
			cButtonUtl.ChangeButtonActive(obj, active);
			if(active)
				cButtonUtl.AddButtonEvent(obj, this, "ReadingMemories");
		}
	}
	
	/// <summary>
	/// Hands the four table actions, in order, to the grid's active children and hides any active
	/// child past the fourth; inactive children are skipped and left alone. For example, with
	/// children A (inactive), B, C, D, E, F: B gets DressUpParam, C CustomSkill, D DressMenu, E
	/// AllSale, and F is hidden.
	/// </summary>
	private void InitScrollButton()
	{
		GameObject obj = FindUIObject(mGUIObjectNames[0]+"/Anchor(right)");
		if (obj == null)
		{
			return;
		}
		
		UIGrid grid = obj.GetComponentInChildren<UIGrid>();
		if (grid == null)
		{
			return;
		}
		
		cScene.ButtonInfo[] info = 
		{
			new ButtonInfo("DressUpParam", "着替え"),
			new ButtonInfo("CustomSkill", "スキル"),
			new ButtonInfo("DressMenu", "ドレス合成"),
			new ButtonInfo("AllSale", "所持品一覧"),
		};
		
		int count = 0;
		
		int actualChildNum = grid.transform.childCount;
		int actualObjNum = info.Length;

		// During the doll-top tutorial only the first button stays enabled; otherwise the third
		// and fourth buttons follow the dress composition and item sale tutorial gates.
		bool bTutorialDress = cTutorial.Instance.IsDollTop();

		for (int i=0; i<actualChildNum; i++)
		{
			Transform child = grid.transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			
			if (count < actualObjNum)
			{
				UIButton[] buttons = child.GetComponentsInChildren<UIButton>();
				cScene.ButtonInfo setInfo = info[count];
				
				foreach(UIButton button in buttons)
				{
					cButtonUtl.ClearButtonEvent(button.gameObject);
					
					cButtonUtl.AddButtonEvent(button.gameObject, this, setInfo.methodName);
				}

				if (bTutorialDress)
				{
					// 全ボタン光らせない
					if (count == 0)
					{
						// 着替えボタンはアクティブ
					}else
					{
						foreach(UIButton button in buttons)
						{
							cButtonUtl.ChangeButtonActive(button, false);
						}
					}
				}else
				{
					// 通常は
					if (count == 2)
					{
						// ドレス合成ボタン
						foreach(UIButton button in buttons)
						{
							cButtonUtl.ChangeButtonActive(button, !cTutorial.Instance.CloseDressComposition());
						}
					}
					
					if (count == 3)
					{
						// 所持品一覧ボタン
						foreach(UIButton button in buttons)
						{
							cButtonUtl.ChangeButtonActive(button, !cTutorial.Instance.CloseItemSale());
						}
					}
				}
				
				if(count == 4)
				{
					foreach(UIButton button in buttons)
					{
						cButtonUtl.ChangeButtonActive(button, cTutorial.Instance.IsEnd());
					}
				}
				
				count ++;
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	
	private void InitSkill()
	{
		SetMainDollEventSkill(mEventSkillWindowPath);
	}
	
	/// <summary>
	/// Rebuilds the strip: the old panels are removed, one snapshot panel is added per managed doll
	/// by UniqueId, and the view scrolls to the main doll's index. If several dolls pass
	/// CheckMainDoll the last one wins, and if none does page 0 is used.
	/// </summary>
	private void InitDollImage()
	{
		cDollImageSlideInfoView view = GetDollImageSlideInfoView();
		if (view == null)
		{
			return;
		}
		
		view.SetPreNextButtonEvent();
		
		view.DeleteScrollObjectAll();
		
		cMenuDollManager manager = cMenuDollManager.GetManager();
		int maxNum = manager.GetMenuDollNum();
		int focusDollNum = 0;
		for (int i=0; i<maxNum; i++)
		{
			cMenuDoll doll = manager.GetMenuDoll(i);
			view.AddPanel(doll.ParamInfo.UniqueId, cDollImageSlideInfoView.ePanelType.Snapshot);
			if (manager.CheckMainDoll(doll))
			{
				focusDollNum = i;
			}
		}
		
		view.SetSlideViewPosion(focusDollNum);
	}
	
	/// <summary>
	/// Looks for the slide view on the scroll area itself and otherwise adds one to the object of
	/// the child UIScrollView. Returns null when the area or a scroll view is missing, and callers
	/// then skip their work.
	/// </summary>
	private cDollImageSlideInfoView GetDollImageSlideInfoView()
	{
		GameObject obj = FindUIObject(mGUIObjectNames[0] + "/Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/Scroll View");
		if (obj == null)
		{
			return null;
		}
		
		cDollImageSlideInfoView view = obj.GetComponent<cDollImageSlideInfoView>();
		if (view != null)
		{
			return view;
		}
		
		UIScrollView scrollView = obj.GetComponentInChildren<UIScrollView>();
		if (scrollView == null)
		{
			return null;
		}
		
		view = scrollView.gameObject.AddComponent<cDollImageSlideInfoView>();
		return view;
	}
	
	private void CheckChangeDoll()
	{
		cSlideInfoView view = GetDollImageSlideInfoView();
		if (view == null)
		{
			return;
		}
		
		int num = view.GetPageNum();
		cMenuDollManager manager = cMenuDollManager.GetManager();
		cMenuDoll mainDoll = manager.GetMainDoll();
		cMenuDoll selectDoll = manager.GetMenuDoll(num);
		
		if (mainDoll != selectDoll)
		{
			manager.ChangeMainMenuDoll(selectDoll);
		}
		
	}
	
	/// <summary>
	/// Enter and Exit bracket the whole coroutine, and Exit is reached on every path. A server
	/// request is made only when the page's doll differs from the main doll, and bSucceeded is set
	/// only by the request's success callback. So an unchanged doll or a failed request leaves the
	/// local main doll as it was.
	/// </summary>
	IEnumerator co_CheckChangeDoll(IWaitListener listener)
	{
		bool bSucceeded = false;
		listener.Enter(this);
		
		cSlideInfoView view = GetDollImageSlideInfoView();
		if (view != null)
		{
			int num = view.GetPageNum();
			cMenuDollManager manager = cMenuDollManager.GetManager();
			cMenuDoll mainDoll = manager.GetMainDoll();
			cMenuDoll selectDoll = manager.GetMenuDoll(num);
			
			if (mainDoll != selectDoll)
			{
				// メイン使用ドール変更requestが入る
				GameObject apiRequest = new GameObject("CurrentDollChange");
				cCurrentDollChangeRequest script = apiRequest.AddComponent<cCurrentDollChangeRequest>();
				script.AttachComponent((uint)selectDoll.ParamInfo.UniqueId);
				script.SucceededCallback = () => { bSucceeded = true; };
				script.ReqStart();
				while (script.IsWaitingRequest())
				{
					// 成功するまで待つ
					yield return null;
				}
				Destroy(apiRequest);
				apiRequest = null;
			}
			

			// On success the new main doll number is matched against the doll headers to get its
			// model id, and that model's voice set bundle is loaded before the local switch.
			// dollId stays 0 when no header matches.
			if (bSucceeded)
			{
				// ボイスはセットで読む
				uint mainNo = cUserDataManager.GetManager().GetMainDollNo();

				int dollId = 0;
				GameSys.Data.IDB.Impl.DollHeaderList headerList = cUserDataManager.GetManager().GetDollList();
				foreach (GameSys.Data.IDB.Impl.DollHeader header in headerList)
				{
					if (mainNo != header.dollNo)
					{
						continue;
					}

					string dollServerId = header.dollId;
					cCharacterData dollData = cDollUtl.GetCharaDataFromCache(dollServerId);
					dollId = dollData.ModelId;
					break;
				}
				if (dollId != 0)
				{
					cDollInfo dollInfo =	cCharacter.LoadDollInfo(dollId);
					int voiceId = dollInfo.voice;
					bool bLoaded = false;
					string bundle =	cFilename.VoiceSet(voiceId);
					string[] keys = new string[] { bundle };
					AssetBundleDLFromXML.LoadFromKeys(keys, () => { bLoaded = true; });

					while (bLoaded == false)
					{
						// 音声のロードが終わらない限り帰さない
						yield return null;
					}
				}else{
					Debug.LogError("no main-doll.");
				}
				
				manager.ChangeMainMenuDoll(selectDoll);
			}
		}
		
		listener.Exit(this);
		yield return null;
	}

	/// <summary>
	/// The handlers below are bound by method name through the ButtonInfo table and the
	/// AddButtonEvent strings, so those strings must match these names.
	/// </summary>
	private void DateSphere()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DateEventList");
	}
	
	/// <summary>
	/// Opens the same scene as DressUpVisual; the two differ only in the DRESS_UP_MODE value saved,
	/// 0 here and 1 there.
	/// </summary>
	private void DressUpParam()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressUp");
		SingletonFactory<cTemporaryStorage>.getInstance().Save(Common.Game.Const.eTemporaryStorage.DRESS_UP_MODE, 0);
	}
	
	private void DressUpVisual()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressUp");
		SingletonFactory<cTemporaryStorage>.getInstance().Save(Common.Game.Const.eTemporaryStorage.DRESS_UP_MODE, 1);
	}
	
	private void CustomSkill()
	{
		cCustomSkillUtl.ViewCustomSkill(new cChangeScene(cSceneGroup.Group.Doll, "DollMaintenanceSelect"));
	}
	
	private void DressMenu()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressComposition");
	}
	
	private void DollMenu()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DollMenuSelect");
	}
	
	private void DollCreate()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DollChangeMenu");
	}
	
	private void AllSale()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "ItemSale");
	}
	
	private void OpenDollDetail()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DollDetail");
	}
	
	private void ReadingMemories()
	{
		cScrSelectMemories.ChangeScene(cScrSelectMemories.enmType.Reading);
	}
}

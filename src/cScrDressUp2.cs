/*
 * Runs the doll equipment screen in two modes: mode 0 edits the parameter equipment and mode 1
 * edits the visual equipment. On each scene start, SceneStartNortifyMessage picks the mode from
 * temporary storage and the previous scene, and snapshots the original equipment when the player
 * enters from outside. It then builds the panels, the button list and the helper panel; later
 * steps need m_right_slides and m_left_slides filled first. Buttons reload this same scene to
 * switch mode, or open part selection, passing state through storage. On shutdown, changed
 * equipment is sent to the server and rolled back on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Game;
using Const = Common.Game.Const;


/// <summary>
/// 装備画面
/// </summary>

public class cScrDressUp2 : cScrDollMenuBase {
	private const string c_rootPath = "Doll/dressup01";
	/// <summary>
	/// Index 0 is the mode 0 list panel and index 1 the mode 1 panel, so
	/// m_right_slides[m_nDressUpMode] picks the active one.
	/// </summary>
	private static string[] m_EquipListPath = {
		"Anchor(right)/right_slide",
		"Anchor(right)/right_slide2"
	};

	private static string[] m_StatusPanelPath = {
		"Anchor(left)/left_slide",
		"Anchor(left)/left_slide2"
	};
	private static string[] m_AllOffButtonPath = {
		"Anchor(right)/right_slide/cmn_button(allremove)",
		"Anchor(right)/right_slide2/cmn_button(allremove)"
	};
	/// <summary>
	/// Used only after a return from the memories book in mode 0: entry 0 takes the place of the
	/// mode 0 take-off-all button and entry 1 becomes the decide button.
	/// </summary>
	private static string[] m_MemoriesButtonPath = {
		"Anchor(right)/right_slide/cmn_button(allremove)2",
		"Anchor(right)/right_slide/cmn_button(equip)"
	};

	private const string c_EventSkillWindowPath = "/Anchor(left)/left_slide2/EV";

	private const string c_StatusWindowPath = "Doll/dressup01/Anchor(left)/left_slide/Sprite (cmn_bg09)/status";


	private const string c_HelperParentPath = "/Anchor(right)/right_slide/Friend";
	private const string c_HelperWindowPath = "/Anchor(right)/right_slide/Friend/DressPanel";
	private const string c_HelperLockPath	= "/Anchor(right)/right_slide/Friend/Lock";
	private const string c_HelperNoDressPath = "/Anchor(right)/right_slide/Friend/NoDressPanel";
	private const string c_HelpPath	= "/Anchor(right)/right_slide/Sprite (cmn_bg09)/Help";

	private const string c_strParamDispChangeButton = "Anchor(left)/left_slide3";
	private GameObject m_objParamDispChangeButton;


	/// <summary>
	/// Mode changes wrap with modulo this count, so (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0.
	/// </summary>
	public const int cMaxModes = 2;
	private static string[] m_ModeChangeButtonPath = {
		"button/cmn_button21",
		"button/cmn_button22"
	};

	/// <summary>
	/// Indexed by mode. The order of the dress types sets the order of the equipment buttons, and
	/// the tutorial mask in InitEquipList leaves only index 1 (Body) usable.
	/// </summary>
	private static cDressType.eDressType[][] cMenuBtnRegs = {
		new cDressType.eDressType[] {cDressType.eDressType.Ribbon ,cDressType.eDressType.Body, cDressType.eDressType.Arm, cDressType.eDressType.Leg, cDressType.eDressType.Glasses, },
		new cDressType.eDressType[] {cDressType.eDressType.Ribbon, cDressType.eDressType.Body, cDressType.eDressType.Arm, cDressType.eDressType.Leg, cDressType.eDressType.Glasses, },
	};


	//---------
	enum eParamDispMode
	{
		/// <summary>
		/// evChangeParamMode steps through these in order and wraps from None back to Events.
		/// </summary>
		Events = 0,
		Status = 1,

		None	= 2,
	};
	private eParamDispMode m_nParamDispMode;



	//---------
	cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] {
	};

	cPartsInfo				m_supportDress;
	/// <summary>
	/// Reset to 0 on each scene start, so Update sets the title and help on the first frame after
	/// every start.
	/// </summary>
	int						m_time = 0;
	/// <summary>
	/// Set to -1 by InitParamChageButton, so the first parameter-panel toggle happens on the second
	/// Update after start.
	/// </summary>
	int						m_time2 = 0;

	int						m_nDressUpMode;
	bool					m_bVisualEquip;


	private GameObject[]	m_right_slides;
	private GameObject[]	m_left_slides;
	private GameObject[]	m_off_buttons;
	private GameObject		m_help_obj;

	private GameObject		m_decide_button;

	private cMenuDoll		m_doll;
	/// <summary>
	/// Snapshots taken only when entering from DollMaintenanceSelect or the home Menu;
	/// co_ChangeEquip compares against them and restores them when the server save fails.
	/// </summary>
	private cMenuDollEquipInfo	m_orgParamEquip;
	private cMenuDollEquipInfo	m_orgVisualEquip;
	/// <summary>
	/// Points at the live equipment of the current mode (not a copy), so Clear in cbTakeOffAll
	/// empties the doll's own equipment.
	/// </summary>
	private cMenuDollEquipInfo	m_currEquip;


	private UILongPressEvent m_selectedButton;
	/// <summary>
	/// Set when leaving for DressSelect, so co_CheckChangeEquip skips the server save and model
	/// reload for that transition.
	/// </summary>
	private bool m_editting;
	/// <summary>
	/// When true, and the shutdown is not a real exit from this screen, the model reload is skipped
	/// once and the flag is cleared.
	/// </summary>
	private bool m_bReloadless;


	void Awake()
	{
		// Set before base start-up code runs, because SceneStartNortifyMessage passes this path to
		// SetDollParameterRanks.
		mDollParamObjectPath = mGUIObjectNames[0] + "/Anchor(left)/left_slide/Para/Sprite(cmn_bg09)/status";
	}

	void SetTitleHelp()
	{
		// Text set is chosen by mode: visual mode uses the private texts and parameter mode the
		// race texts.
		string menuName = (m_bVisualEquip ? "DressUp_Private" : "DressUp_Race");
		cMenuTextManager tm = cMenuTextManager.GetManager();
		string[] menus = tm.GetMenuNames(menuName);
		if (menus == null) {
			Debug.LogError("no-text");
			// Fallback keeps indexes 1 and 2 valid, so the title and help calls below never read
			// past the array.
			menus = new string[] { "", "装備", "" };
		}
		cScrCommon.SetTitle(menus[1]);
		cScrNavigation.SetHelp(menus[2]);
	}

	public void Update()
	{
		m_time++;
		if (m_time == 1)
		{
			SetTitleHelp();
		}

		// 演出得有時間
		m_time2++;
		// InitParamChageButton leaves m_time2 at -1. Update raises it to 0 and then to 1, and
		// evChangeParamMode then steps from None to Events, showing the event skill panel first.
		if (m_time2 == 1) {
			evChangeParamMode();
		}
	}

	void InitBackButton()
	{
		//! 装備ブックから帰還してきた場合
		bool bFromMemories = false;
		cScrBackButton back = gameObject.GetComponent<cScrBackButton>();
		cTemporaryStorage temp = SingletonFactory<cTemporaryStorage>.getInstance(false);
		if (temp != null)
		{
			object obj = temp.Load(Const.eTemporaryStorage.MEMORIES_SAVE);
			if (obj != null)
			{
				bFromMemories = (bool)obj;
			}
		}


		// Mode 0 goes back to maintenance select, or to the home Menu when returning from the
		// memories book. Mode 1 goes back to this same DressUp scene, which lands in the other
		// mode.
		switch (m_nDressUpMode)
		{
			case 0:	// ドール⇒装備
				if (!bFromMemories)
				{
					back.SetBackScene(cSceneGroup.Group.Doll, "DollMaintenanceSelect");
				}
				else
				{
					back.SetBackScene(cSceneGroup.Group.Home, "Menu");
				}
				break;
			case 1:	// 装備⇒ドール
				back.SetBackScene(cSceneGroup.Group.Doll, "DressUp");
				break;
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		m_time = 0;
		m_editting = false;

		cMenuBg.Display(false);

		// The model is reloaded for the mode flag as it stands before the mode is resolved below;
		// the main doll is fetched afterwards so m_doll refers to the reloaded one.
		cMenuDollManager.GetManager().ReloadModel(true, m_bVisualEquip);
		m_doll = cMenuDollManager.GetManager().GetMainDoll();

		//! 装備モード
		cTemporaryStorage temp = SingletonFactory<cTemporaryStorage>.getInstance(false);
		m_nDressUpMode = 0;
		if(temp == null)
		{
			Debug.LogError("tempStorage=null");
		}
		
		// The stored mode is kept by evChangeMode and by the DressUp branch below. If nothing is
		// stored, the screen falls back to mode 0.
		object nObj = temp.Load(Const.eTemporaryStorage.DRESS_UP_MODE);
		
		if (nObj != null)
		{
			m_nDressUpMode = (int)nObj;
		}
		m_bVisualEquip = m_nDressUpMode == 0 ? false : true;


		//	来た元が違う場合はリセット
		cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
		// Entry from outside the equipment flow always starts in parameter mode and takes a fresh
		// snapshot of both equipment sets for the shutdown comparison.
		if ((ctx.sceneFromGroup == cSceneGroup.Group.Doll && ctx.sceneFrom == "DollMaintenanceSelect")
				|| (ctx.sceneFromGroup == cSceneGroup.Group.Home && ctx.sceneFrom == "Menu"))
		{
			m_nDressUpMode	= 0;
			m_bVisualEquip = m_nDressUpMode == 0 ? false : true;

			cMenuDollParameterInfo info = m_doll.ParamInfo;
			m_orgParamEquip = new cMenuDollEquipInfo(info.ParamEquips);
			m_orgVisualEquip = new cMenuDollEquipInfo(info.VisualEquips);
			ReloadDoll();
		}


		// On return from part selection, the mode saved by evOpenDressSelect under "VisualEquip"
		// replaces the stored one. Visual mode then also skips the next model reload.
		if (ctx.sceneFromGroup == cSceneGroup.Group.Doll && ctx.sceneFrom == "DressSelect")
		{
			object obj = temp.Load("VisualEquip");
			if(obj != null)
			{
				m_nDressUpMode = (int)obj;
			}
			if (m_nDressUpMode == 1)
				m_bReloadless	= true;
		}

		if (ctx.sceneFromGroup == cSceneGroup.Group.Doll && ctx.sceneFrom == "DressUp")
		{	//	切り替えパターン
			// This load keeps the mode read above. The opposite mode is saved for the next load,
			// e.g. mode 1 here stores 0.
			int	cnMode	= ((m_nDressUpMode + 1) % cMaxModes);
			
			temp.Save(Const.eTemporaryStorage.DRESS_UP_MODE, cnMode);
			m_bReloadless	= true;
		}
		
		m_bVisualEquip = m_nDressUpMode == 0 ? false : true;


		
		//! BACKボタン
		InitBackButton();


		base.SceneStartNortifyMessage(listener);


		foreach (cScene.cButtonEvent e in mButtonList)
		{
			cButtonUtl.AddButtonEvent(e.buttonName, this, e.methodName);
		}


		// Fetched before the Init calls because InitSkill, InitHelperPanel and the parameter
		// calculation below all read it.
		m_supportDress = cMenuDollManager.GetManager().GetMainDollHelperBodyParts();

		// The root has to be set before the Init calls, since their FindObj paths are relative to
		// it.
		InitRoot(c_rootPath);

		// InitPanelsRef fills the slide and button arrays that InitStatusPanel, InitEquipList and
		// InitModeChageButton index into, so it must run first.
		InitPanelsRef();
		InitStatusPanel();
		InitEquipList();
		InitModeChageButton();

		InitSkill();
		InitParamChageButton();
		InitHelperPanel();

		// Only parameter mode shows ranks. Here CalcParameters runs on the doll's own info with
		// the helper parts, unlike RefreshStatus, which works on a clone.
		if (!m_bVisualEquip)
		{
			string resuestObjectName = mDollParamObjectPath;
			m_doll.ParamInfo.CalcParameters(m_supportDress);
			SetDollParameterRanks(resuestObjectName, m_doll.ParamInfo, true);
		}

		cDressModelView comp = cGameObjectUtl.Component<cDressModelView>(gameObject);
		comp.RotateStage = false;
		comp.ControlStart(GameObject.Find(mGUIObjectNames[0]));


		Camera main_camera = Camera.main;
		Vector3 src_pos = main_camera.transform.localPosition;

		Vector3 dst_pos = cMenuDollManager.cCamPos5;
		main_camera.transform.localRotation = cMenuDollManager.cCamRot5;
		cMoveObject.Move(main_camera.gameObject, src_pos, dst_pos, 0.4f, 0.1f);

		GameObject rightPanel = m_right_slides[m_nDressUpMode];
		cTweenUtl.PlayTween(rightPanel, 100);

		// Delayed so the take-off-all button state is set after the list and panels have been
		// built.
		Invoke("CheckEquipped", 0.2f);

		// The first-dress-up tutorial opens only in visual mode and only while its saved state is
		// not End.
		if (m_nDressUpMode == 1 && SysDataManager.Get<SystemData.CommData>().tutorial.firstDressUp.Val != SystemData.Comm.TutorialInfo.eOpen.End.ToString())
		{
			SingletonBehaviour<cTutorial>.Instance.FirstOpenTutorial("firstDressUp", true);
		}

		// The null check keeps a second help icon from being created when the scene starts again
		// before SceneEndNortifyMessage has cleared it.
		if (SingletonBehaviour<cTutorial>.Instance.IsDressUpHelpTap() && m_help_obj == null)
		{
			m_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + c_HelpPath, 1, true, true);
		}
	}


	private void ReloadDoll()
	{
		cMenuDoll doll = m_doll;
		doll.SetActiveDoll(true);
		doll.ResetAppear();
		doll.ResetMotion();
	}

	private void InitPanelsRef()
	{
		int i;
		// Builds per-mode arrays of the right list panel, left status panel and take-off-all
		// button, and wires the memories-book buttons when needed.
		int count = 2;
		
		//! initialize
		m_right_slides	= new GameObject[count];
		m_left_slides	= new GameObject[count];

		m_off_buttons	= new GameObject[count];
		m_decide_button	= null;

		bool bMemory = false;
		{
			cTemporaryStorage temp = SingletonFactory<cTemporaryStorage>.getInstance(false);
			if (temp != null)
			{
				object obj = temp.Load(Const.eTemporaryStorage.MEMORIES_SAVE);
				if (obj != null)
				{
					bMemory = (bool)obj;
				}
			}
			// Memories mode applies only to mode 0; in mode 1 the flag is forced to false whatever
			// was stored.
			bMemory &= m_nDressUpMode == 0 ? true : false;
		}

		foreach (string path in m_MemoriesButtonPath)
		{
			GameObject obj = this.FindObj(path);
			if (obj != null)	{	obj.SetActive(bMemory);	}
		}

		for (i = 0; i < count; ++i)
		{
			m_right_slides[i] = FindObj(m_EquipListPath[i]);

			m_left_slides[i]	= FindObj(m_StatusPanelPath[i]);
			m_off_buttons[i]	= FindObj(m_AllOffButtonPath[i]);

			if (m_off_buttons[i] != null)	{	m_off_buttons[i].SetActive(!bMemory);	}
			// In memories mode, slot 0's take-off-all button becomes the memories button at path
			// 0. The line below then wires that button to evTakeOffAll in place of the hidden
			// standard one.
			if (bMemory && i == 0)
			{
				m_off_buttons[i] = this.FindObj(m_MemoriesButtonPath[0]);

				m_decide_button	= FindObj(m_MemoriesButtonPath[1]);
				if (m_decide_button != null)
					cButtonUtl.AddButtonEvent(m_decide_button, this, "evMemoriesDecide");
			}

			cButtonUtl.AddButtonEvent(m_off_buttons[i],	this, "evTakeOffAll");
		}
	}


	void InitModeChageButton()
	{
		GameObject obj;
		
		int i;
		int count = 2;
		
		obj = null;
		count = 2;
		for (i = 0; i < count; ++i)
		{
			obj = FindObj(m_right_slides[i], m_ModeChangeButtonPath[i]);
			if (obj == null)	{	continue;	}

		// While the dress-up help tutorial is running, mode-change buttons are deactivated, but
		// their events are still registered.
		if (SingletonBehaviour<cTutorial>.Instance.IsDressUpHelpTap())
			cButtonUtl.ChangeButtonActive(obj, false);


			cButtonUtl.AddButtonEvent(obj,	this, "evChangeMode");
		}
	}

	private void RefreshStatus()
	{
		cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
		// Works on a clone so CalcParameters(null), which runs without helper parts, does not
		// change the doll's stored values.
		var _para0 = cMenuDollParameterInfo.Clone(doll.ParamInfo);

		if (_para0 == null) {
			Debug.LogError("doll-param-info : null");
		}
		_para0.CalcParameters(null);

		SetDressSelectParameters(c_StatusWindowPath, _para0.TotalParam, _para0.GrownDollParam);
	}


	void InitStatusPanel()
	{
		RefreshStatus();

		int i;
		int count = 2;
		for (i = 0; i < count; ++i)
		{
			// Both left panels start active at x = -1200; which one is shown is decided later by
			// the evChangeParamMode tweens.
			m_left_slides[i].SetActive(true);

			Vector3 ppp = m_left_slides[i].transform.localPosition;
			ppp.x = -1200;
			m_left_slides[i].transform.localPosition = ppp;
		}
	}

	//! お手伝いスキル
	void InitSkill()
	{

		GameObject panel = FindObj("Anchor(left)");
		// Mode 0 shows the event skill using the helper's parts. Mode 1 hides the whole left
		// anchor, status panels included.
		switch (m_nDressUpMode)
		{
			case 0:
				SetMainDollEventSkill(c_EventSkillWindowPath, m_supportDress);
				panel.SetActive(true);
				break;
			case 1:
				panel.SetActive(false);
				break;
		}

		GameObject consume = this.FindObj("Anchor(right)/right_slide2/button");
		if(consume != null)
		{
			consume.SetActive(false);
		}

		// The mode 1 list panel is placed at x = 1200 on every start, and its button child is
		// hidden above.
		GameObject password = FindObj("Anchor(right)/right_slide2");
		Vector3 ppp = password.transform.localPosition;
		ppp.x = 1200;
		password.transform.localPosition = ppp;

	}

	//! パラメータのチェンジボタン
	void InitParamChageButton()
	{
		// パラメータチェンジボタン
		m_objParamDispChangeButton = FindObj(c_strParamDispChangeButton);
		m_objParamDispChangeButton.SetActive(true);

		GameObject btn = cScene.FindObj(m_objParamDispChangeButton, "cmn_btn(Switching)");
		if(btn == null)
		{
			Debug.LogError("no-button.");
		}

		// イベント設定
		cButtonUtl.AddButtonEvent(btn,	this, "evChangeParamMode");

		// Starts at None so the delayed first toggle from Update lands on Events.
		m_nParamDispMode	= eParamDispMode.None;
		m_time2 = -1;
	}

	void evChangeParamMode()
	{
		// The mode is cycled: Events → Status → None → Events. From None, 2 + 1 = 3 is greater
		// than None and wraps to Events.
		m_nParamDispMode = (eParamDispMode)((int)m_nParamDispMode + 1);
		if (m_nParamDispMode > eParamDispMode.None)
		{
			m_nParamDispMode = eParamDispMode.Events;
		}

		switch (m_nParamDispMode)
		{
			case eParamDispMode.Events:
				cTweenUtl.PlayTween(m_left_slides[0], 101);
				cTweenUtl.PlayTween(m_left_slides[1], 100);
				break;
			case eParamDispMode.Status:
				cTweenUtl.PlayTween(m_left_slides[0], 100);
				cTweenUtl.PlayTween(m_left_slides[1], 101);
				break;

			case eParamDispMode.None:
				cTweenUtl.PlayTween(m_left_slides[0], 101);
				cTweenUtl.PlayTween(m_left_slides[1], 101);
				break;
		}
	}


	void InitHelperPanel()
	{
		bool bIvent	= SingletonBehaviour<cTutorial>.Instance.IsEnd();
		GameObject noDress = FindUIObject(mGUIObjectNames[0] + c_HelperNoDressPath);
		GameObject lockObj = FindUIObject(mGUIObjectNames[0] + c_HelperLockPath);
		GameObject helpObj = FindUIObject(mGUIObjectNames[0] + c_HelperWindowPath);
		if(lockObj != null)	lockObj.SetActive(!bIvent);	

		// The helper dress is shown only when a support dress exists and the tutorial has ended;
		// otherwise the no-dress panel is shown.
		bool bVisible = (m_supportDress == null) ? false : bIvent;
		noDress.SetActive(!bVisible);
		helpObj.SetActive(bVisible);
		if(bVisible)
		{
			cDressInfoButtonView view = cUtl.GetComponent<cDressInfoButtonView>(helpObj);
			if(view != null)
			{
				view.PanelMode = true;
				view.SetDressInfo(m_supportDress);
			}
			else
			{
				Debug.LogError("no script.");
			}
		}

	}

	void InitEquipList()
	{
		cMenuDoll doll	= cMenuDollManager.GetManager().GetMainDoll();
		if (doll == null)
		{
			Debug.LogError("no main-doll.");
			return;
		}

		cMenuDollParameterInfo info = doll.ParamInfo;
		// Picks the live equipment set for the current mode, which m_currEquip then shares.
		cMenuDollEquipInfo	equips	= (!m_bVisualEquip) ? info.ParamEquips : info.VisualEquips;
		m_currEquip					= equips;
		cPartsInfo[]		partses	= equips.Info;

		
        cPartsInfo p;
		GameObject o;
		GameObject o2;
		List<GameObject> list = new List<GameObject>();
		cDressType.eDressType[] btn_reg = null;

		int mode	= (!m_bVisualEquip) ? 0 : 1;

		btn_reg = cMenuBtnRegs[mode];
		list.Clear();
		int i;
		int j;
		int count;

		bool bIvent	= SingletonBehaviour<cTutorial>.Instance.IsDressUpHelpTap();
		// One button per dress type in cMenuBtnRegs order. The first equipped part of that type
		// that yields a button is used, so later parts of the same type are ignored.
		for (i = 0; i < btn_reg.Length; ++i)
		{
			o = null;
	        for (count = partses.Length, j = 0; j < count; ++j)
			{
				p = partses[j];
				if (p == null)	continue;
				if (btn_reg[i] != p.DressType)	continue;

	            o       = CreateButtonObject(
	                p, cDressInfoViewSimple.ButtonType.Equip,
	                evOpenDressSelect, evOpenDressSelect);
	            if (o == null) continue;
	            break;
			}

			// A type with no equipped part still gets an empty button, carrying a dummy info with
			// the type, so tapping it can still open selection for that slot.
			if (o	== null)
			{
				cDummyPartsInfo dummy = new cDummyPartsInfo(btn_reg[i]);

        		o       = CreateEmptyButtonObject(
            		dummy, cDressInfoViewSimple.ButtonType.Equip,
                evOpenDressSelect, evOpenDressSelect);
			}

				cDressInfoButtonView view = o.GetComponent<cDressInfoButtonView>();
				if (view == null)
				{
					Debug.LogError("no cDressInfoViewSimple.");
				}
				else
				{
					view.SetMode(m_nDressUpMode);
					view.SetEquipIcon(string.Empty);

					// During the help tutorial, every button except index 1 (Body) is masked. For
					// the five types that masks indexes 0, 2, 3 and 4.
					if(bIvent)	{ view.SetMask(i != 1); }
				}

			list.Add(o);
		}


		//! Setup List
		EnableObjects(m_right_slides, false);
		// Only the active mode's list panel stays visible, and the scroll list is built under that
		// panel's background path.
		m_right_slides[m_nDressUpMode].SetActive(true);

		string normalPath = "/Anchor(right)/right_slide/Sprite (cmn_bg09)";
		string visualPath = "/Anchor(right)/right_slide2/Sprite (cmn_bg09)";
		string resuestObjectName = (m_bVisualEquip) ? visualPath : normalPath;
		
		ClearScrollInfoView();
		SetScrollButton(list, resuestObjectName);
	}


	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		// The save coroutine is started before the base call; it calls Enter on the listener
		// first, so shutdown waits until it calls Exit.
		StartCoroutine(co_CheckChangeEquip(listener));
		base.ListenSceneShutdownWaitMessage(listener);
	}


	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		cDressModelView comp = gameObject.GetComponent<cDressModelView>();
		if (comp != null)
		{
			comp.ControlEnd();
			GameObject.Destroy(comp);
		}


		if (m_help_obj != null)
		{
			UnityEngine.GameObject.Destroy(m_help_obj);
			m_help_obj = null;
		}
	}

    private IEnumerator co_CheckChangeEquip(IWaitListener listener)
	{
		listener.Enter(this);

		var param0 = m_doll.ParamInfo;

		
		// Skipped when leaving for DressSelect, so equipment is not saved or reloaded in the
		// middle of an edit.
		if (!m_editting)
		{
	        yield return StartCoroutine(
				co_ChangeEquip(m_doll, param0, m_orgParamEquip, m_orgVisualEquip)
			);

			// True when the autosave context shows this screen moving to a scene other than
			// DressUp. A real exit then reloads the model even if the reload was set to be
			// skipped.
			var bExit = (cSceneLoader.GetAutoSaveContext().sceneFrom == "DressUp" && cSceneLoader.GetAutoSaveContext().sceneCurrent != "DressUp");
																																												
			if (!m_bReloadless || bExit)
			{
				cMenuDollManager.GetManager().ReloadModel(false, true);

				var md = cMenuDollManager.GetManager().GetMainDoll();
				if(md != null)
				{
	            	// The reloaded doll plays the manager's motion and is moved to the fixed
	            	// position below.
	            	md.PlayAnimation(cMenuDollManager.mMotId);
	            	md.SetActiveDoll(true);

	            	md.SetPosition(new Vector3(0.0f, 10000.0f, 0.0f));
				}
			}
			else
			{
				m_bReloadless = false;
			}
		}

		listener.Exit(this);

		yield return null;
    }

	/// <summary>
	/// Sends the equipment to the server only when either set differs from its snapshot. It waits
	/// for the request to finish and restores both sets from the snapshots when the request fails.
	/// In both cases the temporary request object is destroyed.
	/// </summary>
	public static IEnumerator co_ChangeEquip(cMenuDoll doll, cMenuDollParameterInfo param0, cMenuDollEquipInfo orgParam, cMenuDollEquipInfo orgVisual)
	{
		// サーバに服データ装着情報を保存
		if (orgParam.Equals(param0.ParamEquips) == false || orgVisual.Equals(param0.VisualEquips) == false)
		{
			var apiRequest = new GameObject("DollEquipmentPartsChange");
			var script = apiRequest.AddComponent<cDollEquipmentPartsChangeRequest>();
			script.AttachComponent((uint)doll.ParamInfo.UniqueId, param0);
			script.ErrorCallback = () => {

			};
			script.ReqStart();
			
			while (script.IsWaitingRequest()) {
				yield return null;
			}

			if (script.IsSucceeded()) {
			} else {
				Debug.LogError("-------------------------------- save-to-server failed.");
				
				// Rollback copies into the existing equipment objects, so any holder of those
				// references also sees the restored state.
				param0.ParamEquips.CopyFrom(orgParam);
				param0.VisualEquips.CopyFrom(orgVisual);
			}

			GameObject.Destroy(apiRequest);
			apiRequest	= null;
		}
	}


	private GameObject CreateEmptyButtonObject(cDummyPartsInfo info, 
    cDressInfoViewSimple.ButtonType buttonType = cDressInfoViewSimple.ButtonType.Normal, 
    Action normalEvent = null, Action equipEvent = null, 
    Action tryonEvent = null, Action selectEvent = null)
	{
        var createor = cInfoViewButtonCreator.GetCreator();
        // Returns null when no button can be created. The caller in InitEquipList then calls
        // GetComponent on the result.
        var ret     = createor.CreateEmptyButtonSimple(info, null);
        if (ret == null)
        {
            Debug.Log("---------no-button-object.");
            return null;
        }

        var cmp = ret.GetComponentInChildren<cDressInfoButtonView>();
        if (cmp != null)
        {
            if (normalEvent != null)
            {
                cmp.SetButtonNormalEvent(normalEvent);
            }

            if (equipEvent != null)
            {
                cmp.SetButtonEquipEvent(equipEvent);
            }

            if (tryonEvent != null)
            {
                cmp.SetButtonTryOnEvent(tryonEvent);
            }

            if (selectEvent != null)
            {
                cmp.SetButtonSelectEvent(selectEvent);
            }
            cmp.SetButtonType(buttonType);
        }

        return ret;
	}

	private void evChangeMode()
	{
		m_bReloadless	= true;

		// Mode and visual flag flip together. The new mode is saved before the DressUp scene
		// reloads, and the reload reads it back.
		m_nDressUpMode = (m_nDressUpMode + 1) % cMaxModes;
		m_bVisualEquip = !m_bVisualEquip;

		cTemporaryStorage temp = SingletonFactory<cTemporaryStorage>.getInstance(false);
		temp.Save(Const.eTemporaryStorage.DRESS_UP_MODE, m_nDressUpMode);

		cSceneLoader man = cSceneLoader.GetMan();
		if(man != null)
		{
			man.ChangeScene(cSceneGroup.Group.Doll, "DressUp");
		}
	}

	private void evOpenDressSelect()
	{
		// Marks the transition as an edit so the shutdown coroutine neither saves nor reloads.
		m_editting = true;

		// Max is what gets stored when the tapped button has no part info.
		cDressType.eDressType dressType = cDressType.eDressType.Max;

		m_selectedButton = UILongPressEvent.current;

		var info = cPartsInfo.GetButtonInfo(m_selectedButton);
        var dummy = info as cDummyPartsInfo;
		if (dummy != null)
		{
			dressType = dummy.DressType;
		}
		else if (info != null)
		{
			dressType = info.DressType;
		}

		var st = SingletonFactory<cTemporaryStorage>.getInstance(false);
		// These keys carry the slot type and the current mode to DressSelect; the mode key is read
		// back in SceneStartNortifyMessage on return.
		st.Save("DressUpParts", dressType);
		st.Save("VisualEquip", m_nDressUpMode);

        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressSelect");
		if(SingletonBehaviour<cTutorial>.Instance.IsDressUpHelpTap())
		{
			SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.DressUpToSelect);
		}
	}

	protected override void OnStartScene(object parameter)
	{
		// BackOff is set on start and cleared on end only when there is no next scene name.
		var eh = base.GetComponent<cScrBackButton>();
		if (eh != null)
			eh.BackOff = true;
	}

	protected override void OnEndScene(object parameter)
	{
		string mNextScene = (string)parameter;

		var eh = base.GetComponent<cScrBackButton>();
		if (eh != null && string.IsNullOrEmpty(mNextScene))
			eh.BackOff = false;
	}

	private void evMemoriesDecide()
	{	//!再読み込みしない
		cScrBackButton eh = base.GetComponent<cScrBackButton>();
		if (eh != null) {	eh.SendMessage("SceneBack"); }
	}

	static Action awi	= null;
	private void evTakeOffAll()
	{
		string[] msg = cMenuTextManager.GetDialogTexts("DressTakeOffAll");
		// Choosing yes calls cbTakeOffAll; the last arguments pass through to the dialog as given.
		var dialog = cScrCommon.ShowDialogYesNo(msg[1], msg[2], string.Empty, null, cbTakeOffAll, 13);
		if(dialog != null)
		{
			// The cancel callback is also kept in the static awi. If the dialog closes by scene
			// end, it sends the back key message with true.
			dialog.SetSceneEndCancelCallback(
				awi = () =>
				{
			        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true);
				}
			);

		    // While the dialog is open, the back key message is sent with false and the dialog's
		    // name.
		    cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, false, "DialogYesNo");
		}
	}

	private void cbTakeOffAll()
	{
		// The equipment is cleared first, so the rebuilt list shows only empty buttons before the
		// model is stripped and the status and skill views are refreshed.
		m_currEquip.Clear();
		InitEquipList();
		m_doll.ForcedOffAll(m_bVisualEquip);

		RefreshStatus();
		SetMainDollEventSkill(c_EventSkillWindowPath, m_supportDress);

		EnableTakeOffAllButton(false);

        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true);
	}


	void EnableTakeOffAllButton(bool bEnabled)
	{
		var go	= m_off_buttons[m_nDressUpMode];
		if(go == null)	{ return;}


		var collider	= go.GetComponent<Collider>();
		collider.enabled = bEnabled;


		var btn = go.GetComponent<UIButton>();
		btn.enabled = bEnabled;

		var sprite	= go.GetComponent<UISprite>();
		var col		= sprite.color;
		// A disabled button keeps its alpha but has its colour dimmed to 0.5 on the sprite and 0.7
		// on the label; enabling it sets both back to 1.
		col.r = col.g = col.b = (bEnabled ? 1.0f : 0.5f);
		sprite.color = col;

		var label = go.GetComponentInChildren<UILabel>();
		col		= label.color;
		col.r = col.g = col.b = (bEnabled ? 1.0f : 0.7f);
		label.color = col;
	}

	private bool CheckEquippedAny()
	{
		return m_currEquip.isEquipeedAny();
	}

	private void CheckEquipped()
	{
		// The take-off-all button is enabled only while the current mode has at least one part
		// equipped.
		EnableTakeOffAllButton(CheckEquippedAny());
	}

}

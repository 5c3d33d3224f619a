/*
 * Drives the dress composition screen, where material dresses are spent to give experience to a
 * base dress. The base dress and the material list are read from cTemporaryStorage, where the
 * selection scenes leave them. Init rebuilds the view from them: a material scroll list with an
 * add button, the base dress button, predicted experience, level and crystal cost, badges, and a
 * decide button enabled only when both are chosen. Decide checks crystals, saves the base dress's
 * pre-composition values, routes high-rarity materials through a confirm scene and then sends the
 * request. On success the bonus is kept for the static GetSuccessType and the result scene opens.
 * The selections are cleared on shutdown unless the next scene is a selection or confirm scene,
 * and the atlas stays loaded while moving to or from the result scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class cScrDressComposition : cScene
{
	/// <summary>
	/// Materials at or above this rarity (3, 4 and so on) send Decide through the confirm scene
	/// first.
	/// </summary>
	public const uint mCompositionConfirmRarity	= 3;

	const	float	mSamePartsBonus				= 0.2f;
	const	float	mSameRegionBonus			= 0.2f;

	public cScrDressComposition()
	{
	}
	public PartsComposition.CompositionBoostBonusDetails CompositionBonus {
		get {
			return mCompositionBonus;
		}
	}
	
	#region / cFunc /
	/// <summary>
	/// Static so that other scenes can read the bonus. It returns Normal when the scene object is
	/// missing, and the value for bonus 0 when the component is missing.
	/// </summary>
	public static cDressCompositionResultInfo.eSuccessType GetSuccessType() {
		GameObject sceneObj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Doll, "DressComposition");
		if (sceneObj == null) return cDressCompositionResultInfo.eSuccessType.Normal;
		
		cScrDressComposition scene = sceneObj.GetComponent<cScrDressComposition>();
		if (scene == null) return cDressCompositionResultInfo.ConvertCompositionBonusToSuccessType(0);
		
		return cDressCompositionResultInfo.ConvertCompositionBonusToSuccessType(scene.CompositionBonus.no);
	}
	#endregion
	   
	 #region / cScene cfunc /
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		// The first GUI object name is the root used by the FindObj lookups that follow.
		InitRoot(mGUIObjectNames[0]);
		
		GameObject go = FindObj("Anchor(center)");
		m_demoView = go.GetComponent<cCompositionPrepareDemoView>();
		if (m_demoView)	m_demoView.Init0();
		
		InitButtonEvent();
		
		cSceneLoader.SceneChangeContext SceneContext = cSceneLoader.GetContext();
		// The texture is loaded only when the loader's current scene is not the result scene; the
		// matching delete in SceneEndNortifyMessage is skipped in the same case.
		if (SceneContext.sceneCurrent != "DressCompositionResult") {
			// load texture
			cAtlasManager.GetManager().SetMenuTexture( cAtlasManager.eSceneType.PartsComposition );	
		}
	}
	
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		// Init runs before the buttons are bound, so the view is filled first.
		Init();
		foreach(cButtonEvent buttonEvent in mDressCompositionButtonList) {
            cButtonUtl.AddButtonEvent(mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName);
		}
	}
	
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	public override void ListenSceneShutdownWaitMessage (IWaitListener listener)
	{
		cSceneLoader.SceneChangeContext SceneContext = cSceneLoader.GetContext();
		// The sub-scenes listed here use the selections, so they are kept; for any other next
		// scene the two selection keys are removed. The base dress key is not removed.
		if (SceneContext.sceneCurrent != "DressCompositionSelectSingle" &&
			SceneContext.sceneCurrent != "DressCompositionSelectMulti" &&
			SceneContext.sceneCurrent != "DressCompositionConfirm") {
			SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("SelectDressItem");
			SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("SelectItemList");
		}
		
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	public override void SceneEndNortifyMessage (IWaitListener listener)
	{
		// Drops the cached scroll view, the base dress and the materials before the base handling
		// runs.
		End();
		base.SceneEndNortifyMessage(listener);
		
		cSceneLoader.SceneChangeContext SceneContext = cSceneLoader.GetContext();
		if (SceneContext.sceneCurrent != "DressCompositionResult") {
			cAtlasManager.GetManager().DeleteTexture( cAtlasManager.eSceneType.PartsComposition );
		}
	}
	#endregion
	
	#region / cFunc /
	
	void Init()
	{
		// The base dress and the materials must be loaded first, because the buttons, parameters
		// and decide state are all derived from them.
		InitBaseDressDetail();
		InitDressDetailList();
		InitScrollView();
		InitButton();
		
		CalcParameter();
		SetMaterialBadge();
		
		InitDecideButton();
	}
	
	void End()
	{
		mScrollInfoView = null;
		mBaseDress		= null;
		mPartsList.Clear();
	}
	
	void InitDecideButton()
	{
		// Decide is enabled only when a base dress exists and at least one material is listed.
		bool enable = IsBaseDressSelected() && IsDressSelected();
		GameObject decide = FindUIObject(mRootObjectName + mDecideObjectName);
		if (decide == null) return;
		
		UIButton button = decide.GetComponent<UIButton>();
		if (button == null) return;
		
		cButtonUtl.ChangeButtonActive(button, enable, false);
	}
	
	bool IsBaseDressSelected() {
		bool isSelected = (mBaseDress == null) == false;//素体ドレスはnullでないか
		return isSelected;
	}
	
	bool IsDressSelected() {
		bool isSelected = mPartsList.Count > 0;//材料ドレスは1つ以上あるか
		return isSelected;
	}
	
	bool ChekeEnoughCrystal()
	{
		return cUserDataManager.GetManager().CheckEnoughCrystal((int)mNeedCrystalNum);
   	}

	/// <summary>
	/// Reads the value stored under COMPOSITE_BASE_DRESS, which must be a boxed uint. It returns
	/// null when the value is missing or zero, or when it does not resolve to a dress in the
	/// inventory. In that last case the stored value is also removed.
	/// </summary>
	public static cPartsInfo GetBaseDress()
	{
		cPartsInfo info = null;
		
		object btmNo = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(Common.Game.Const.eTemporaryStorage.COMPOSITE_BASE_DRESS);
		if (btmNo == null) return null;
		
		uint ItemID = (uint)btmNo;
		if (ItemID > 0) {
			cInvItem invItem = cInvItem.GetManager();
			
			cItemInfo itemInfo = (invItem.HasItem(ItemID))? invItem.GetItemInfo(ItemID): null;
			info = itemInfo as cPartsInfo;
			
			if (info == null) {
                SingletonFactory<cTemporaryStorage>.getInstance(false).Remove(Common.Game.Const.eTemporaryStorage.COMPOSITE_BASE_DRESS);
			}	
		}
		
		return info;
	}
	
	void InitBaseDressDetail()
	{
		mBaseDress = GetBaseDress();
	}

	void InitDressDetailList()
	{
		mPartsList.Clear();
		
		// 合成選択の親側で取得
		object work = SingletonFactory<cTemporaryStorage>.getInstance(false).Load("SelectItemList");
		// With nothing stored, the material list stays empty.
		if (work == null) return;

		List<cItemInfo> materialDressInfoList = work as List<cItemInfo>;
		cInvItem				invItem	= cInvItem.GetManager();
		List<cItemInfo>			itemList	= (invItem != null)? invItem.GetItemInfoList() : new List<cItemInfo>();

		mPartsList.Clear();
		
		// Non-dress entries are logged and skipped. For each material, every inventory dress with
		// the same SlotNo is added, so the list holds the inventory's current objects; a material
		// with no matching slot is dropped.
		foreach (cItemInfo materialItemInfo in materialDressInfoList) {
			cPartsInfo	materialPartsInfo	= materialItemInfo as cPartsInfo;
			
			if(materialPartsInfo == null) {
				Debug.LogError("mat:not-dress. id:" + materialItemInfo.ItemId);
				continue;
			}
			
			foreach (cItemInfo itemInfo in itemList) {
				cPartsInfo	info	= itemInfo as cPartsInfo;
				
				if ((info == null) || (info.SlotNo != materialPartsInfo.SlotNo)) continue;
				
				mPartsList.Add(info);
			}
		}
		
    }
	
	void InitButton()
	{
		if (mBaseDress == null) {
			ReplaceBaseButtonObjectSelectButton();
		}
		else {
			ReplaceBaseButtonObject(mBaseDress);
		}
	}
	
	void InitScrollView()
	{
		cScrollInfoView scrollView = GetScrollInfoView();
		if (scrollView == null) return;
		
		scrollView.DeleteScrollObjectAll(false);
		foreach (cPartsInfo info in mPartsList) {
			AddDressButtonObject(info);
		}
		
		// The add-material button appears only while fewer than 10 materials are listed.
		if (mPartsList.Count < 10) {
			AddSelectSmallButtonObject();
		}
		scrollView.InitScrollViewPosion();
	}

	/// <summary>
	/// The result is cached until End. It looks for an existing cScrollInfoView first, and
	/// otherwise adds one to the object holding the UIScrollView; it returns null if neither is
	/// found.
	/// </summary>
	cScrollInfoView GetScrollInfoView()
	{
		if (mScrollInfoView != null) return mScrollInfoView;
		
		GameObject topObject = FindUIObject(mGUIObjectNames[0]);
		if (topObject == null) return null;
		
		mScrollInfoView = topObject.GetComponentInChildren<cScrollInfoView>();
		if (mScrollInfoView != null) return mScrollInfoView;
		
		UIScrollView scrollView = topObject.GetComponentInChildren<UIScrollView>();
		if (scrollView == null) return null;
		
		mScrollInfoView = scrollView.gameObject.AddComponent<cScrollInfoView>();
		return mScrollInfoView;
	}
	
	void InitButtonEvent()
	{
		if (m_demoView == null) return;
		
		if(m_demoView.BaseDress != null)
			m_demoView.BaseDress.SetEvent(this, "OpenBaseDressSelect");
		
		// The NoDress object also opens base selection, but only when BaseDress exists.
		GameObject goDress = (m_demoView.BaseDress)? m_demoView.NoDress.gameObject: null;
		cButtonUtl.AddButtonEvent(goDress, this, "OpenBaseDressSelect");
	}
	
	void ReplaceBaseButtonObjectSelectButton()
	{
		if (m_demoView != null)	m_demoView.ReplaceBaseButtonObjectSelectButton();
	}

	void ReplaceBaseButtonObject(cPartsInfo pi0)
	{
		if (m_demoView != null)	
			m_demoView.ReplaceBaseButtonObject(pi0);
	}
	
	void AddSelectSmallButtonObject()
	{
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		
		cScrollInfoView scrollInfo = GetScrollInfoView();
		GameObject goButton = creator.CreateSelectButtonSmall(scrollInfo.transform);
		if (goButton == null) return;

		scrollInfo.AddScrollObject(goButton, true);
		
        cButtonUtl.AddButtonEvent(goButton, this, "OpenDressSelect");
	}
	
	void AddDressButtonObject(cPartsInfo info)
	{
		if (info == null) return;
		
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		
		cScrollInfoView scrollInfo = GetScrollInfoView();
		GameObject goButton = creator.CreateButtonSimple(info, scrollInfo.transform);
		if (goButton == null) return;
		
		scrollInfo.AddScrollObject(goButton, true);
		
		cDressInfoButtonView cdibv = goButton.GetComponentInChildren<cDressInfoButtonView>();
		if (cdibv == null)
		{
			Debug.LogError("no script.");
			return;
		}
		
		cdibv.SetButtonNormalEvent(OpenDressSelect);
		cdibv.SetButtonNormal();
	}
	
	/// <summary>
	/// Sets limit-break and skill-up badges on each button in the demo view's grid from that
	/// button's own dress info.
	/// </summary>
	void SetMaterialBadge()
	{
		UIGrid grid = m_demoView.UiGrid;
		if (grid == null) return;
		
		foreach (Transform child in grid.transform) {
			
			cDressInfoButtonView baseInfoButton = child.GetComponentInChildren<cDressInfoButtonView>();
			if (baseInfoButton == null) continue;
			
			cPartsInfo info = baseInfoButton.GetInfo();
			
			if(info == null) {
				Debug.LogError("info:null.");
				continue;
			}
			
			baseInfoButton.SetBadgeBreakLimit(info.isBreakLimit());
			baseInfoButton.SetBadgeSkillLevelUp(info.isSkillLevelUp());
		}
	}
	
	void CalcParameter()
	{
		mExpNum				= 0;
		mNeedCrystalNum		= 0;
		
		// Each material adds its bonus-adjusted experience and the base dress's CompositeCost. For
		// example, 2 materials with a cost of 100 give 200 crystals.
		foreach (cPartsInfo info in mPartsList) {
			mExpNum			+=							GetExp(info);//獲得経験値
			mNeedCrystalNum	+=						GetCost();//消費クリスタルの合計値
		}	
		
		//強化後ドールのレベルを取得
		if (mBaseDress != null && m_demoView != null) 
		{	
			// Predicts the level and the experience bar after adding the total experience to the
			// base dress.
			int exLevel = mBaseDress.PredictLevel((int)mExpNum);
			m_demoView.SetExLevel(exLevel);//見込みレベル
			
			int exp = 0;
			int nextExp = 0;
			
			bool isExpLimit =  false;
			mBaseDress.GetExpBarValueAfterLevelUp(ref exp, ref nextExp, ref isExpLimit, exLevel, (int)mExpNum,mBaseDress);
				
			//経験値バーの設定
			m_demoView.SetExpBar(exp, nextExp,isExpLimit);
		}
		
		CheckNoticeDemo();
		
		SetExpText(mExpNum);
		SetCrystalText(mNeedCrystalNum);
	}

	/// <summary>
	/// Worked example: a base experience of 50 with the same ItemNo gets a 0.4 bonus and gives 70;
	/// with only the same DressType it gets 0.2 and gives 60. Without a base dress there is no
	/// bonus. The result is rounded up, so 10.1 gives 11.
	/// </summary>
	uint GetExp(cPartsInfo info)
	{
		float fExp = info.CompositeExpFloat;//基本経験値

		if (mBaseDress != null) {
			float fBonus = 0f;
			if (info.ItemNo == mBaseDress.ItemNo) {
				fBonus += 0.2f + 0.2f;//クリスタル装置+同じ名前
			}
			else if (info.DressType == mBaseDress.DressType) {
				fBonus += 0.2f;//クリスタル装置+同じ部位
			}
            
			fExp += fExp * fBonus;
		}
        
		return (uint) Mathf.CeilToInt(fExp);
	}

	uint GetCost()
	{
		if (mBaseDress == null) return 0;
		
		return mBaseDress.CompositeCost;
	}
	
	void SetExpText(uint exp)
	{
		UILabel uiLabelExp = FindUILabel(mRootObjectName + mExpObjectName);
		if(uiLabelExp == null) return;
		
		uiLabelExp.text = CommaString(exp);
	}
	
	void SetCrystalText(uint crystal)
	{
		UILabel uiLabelCrystal = FindUILabel(mRootObjectName + mCrystalObjectName);
		if(uiLabelCrystal == null) return;
		
		uiLabelCrystal.text = CommaString(crystal);
	}
	
	string CommaString(uint num)
	{
		// Adds group separators: 12345 becomes "12,345" and 0 becomes "0", with the separator
		// taken from the current culture.
		string sPram = string.Format("{0:#,###0}", num);
		return sPram;
	}

	void CheckNoticeDemo()
	{
		if (m_demoView == null) return;
		
		bool b0 = false;
		bool b1 = false;
		
		// Each flag becomes true if any material triggers a limit break or a skill-up against the
		// base dress.
		if(mBaseDress != null) {
			foreach (cPartsInfo info in mPartsList) {
				b0 |= cPartsUtl.CheckBreakLimit		(mBaseDress, info);
				b1 |= cPartsUtl.CheckSkillLevelUp	(mBaseDress, info);
			}
		}
			
		m_demoView.SetDisplay(b0, b1);
	}
	
	void SaveBaseDressSlotNo(uint slotNo) {
        SingletonFactory<cTemporaryStorage>.getInstance(false).Save("CompositionBaseDressSlotNo", slotNo);
	}
	
	void SaveCompositionInfo(cDressCompositionInfo info) {
        SingletonFactory<cTemporaryStorage>.getInstance(false).Save("CompositionInfo", info);
	}
	
	#endregion    
	#region / call button /
	 
	void Decide() {
		// Relies on the decide button being enabled only when a base dress and materials are
		// chosen, since mBaseDress is dereferenced here.
		if (ChekeEnoughCrystal()) {
			
			//玩家にパラメータの球体を見せるため、現在の値を記録
			cStatusInfo		dollStatus	 = new cStatusInfo(mBaseDress.Param);
	
			uint			lvPrew	  	 = mBaseDress.Level;
			uint			lvLimitPrew	 = mBaseDress.LevelLimit;	
			uint			lvExpPrew	 = mBaseDress.LevelExpanded;
		
			uint			expPrew	  	 = mBaseDress.Exp;
			uint 			expNextPrew	 = mBaseDress.NextExp;
		
			uint			skLvLPrew	 = mBaseDress.SkillLevel;
			uint			skLvLPrew2	 = mBaseDress.SkillLevel2;
			uint			skLvLPrew3	 = mBaseDress.SkillLevel3;
	
			cDressCompositionInfo info = new cDressCompositionInfo(dollStatus, lvPrew, lvLimitPrew, lvExpPrew, expPrew, expNextPrew, skLvLPrew, skLvLPrew2, skLvLPrew3);
		
			SaveBaseDressSlotNo		(mBaseDress.SlotNo);
			SaveCompositionInfo		(info);
			
			List<cPartsInfo> infoList = new List<cPartsInfo>();
			foreach (cPartsInfo info0 in mPartsList) {
				//素材の中にレアリティが3以上のドレスがあれば、確認ダイアログを表示
				
				if (info0.Rarity >= mCompositionConfirmRarity)
					infoList.Add(info0);
			}
			
			// Any material at or above mCompositionConfirmRarity routes through the confirm scene;
			// otherwise the request is sent at once.
			if (infoList.Count > 0)
				OpenDressCompositionConfirm(infoList);
			else
				ExecuteDressComposition();
		} else {
			// Not enough crystals: a yes/no dialog whose yes opens the shop.
			OpenDialog("TrainingShortedCoin2");
		}
	}

	void OpenDialog(string key)
	{
		cMenuTextManager menuTextManager = cMenuTextManager.GetManager();
		if (menuTextManager != null) {
			string[] texts = menuTextManager.GetMenuTexts(key);
			string titleText = texts[1];
			string messageText = texts[2];
		
			cScrDialogYesNo script = cScrCommon.ShowDialogYesNo(titleText, messageText, string.Empty,
			delegate() {
				cShopUtl.ViewMerchandise(1);
			},
			null, 
			13);
		
			if (script) {
				// Cancelling the dialog sends the back-key message with true; opening it sends
				// false with "DialogYesNo".
				script.SetSceneEndCancelCallback(delegate() {
					cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, "");
				});
			
				cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, false, "DialogYesNo");
			}
		}
	}
	
	/// <summary>
	/// Public so that the confirm scene's yes button can start the request.
	/// </summary>
	public void ExecuteDressComposition()
	{
		StartCoroutine("co_DressComposition");
	}

	IEnumerator co_DressComposition()
	{
		List<uint> partsSlotList = new List<uint>();
		foreach (cPartsInfo partsInfo in mPartsList) {
			partsSlotList.Add(partsInfo.SlotNo);
		}
		
		GameObject apiRequest = new GameObject("PartsComposition");
        cPartsCompositionRequest script = apiRequest.AddComponent<cPartsCompositionRequest>();
		
		// The server receives the base dress's slot number and every material's slot number.
		script.AttachComponent(mBaseDress.SlotNo, partsSlotList.ToArray());
		script.SucceededCallback = () => {
			// The bonus is stored before the scene changes, so GetSuccessType can read it during
			// the result scene.
			mCompositionBonus = script.GetBonusDetail();
			this.OpenDressComposition();
			
			//Tapjoy送信
			TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendCoin, "Spend Coin", "Composition", null, mNeedCrystalNum);
		};
		// A cost shortage reported by the server only shows an OK dialog and stays on this screen.
		script.NotEnoughCostCallback = () => {
			string[] texts = cMenuTextManager.GetManager().GetMenuTexts("CrystalShortError");
			if (texts != null) {
				cScrCommon.ShowDialogOK(
					texts[1],
					texts[2],
					string.Empty,
					null, null);
			}
		};
		
		script.DestroyCallback = () => {
			GameObject.Destroy(apiRequest);
		};
		
		script.ReqStart();
			
		yield return null;
	}

	void OpenDressCompositionConfirm(List<cPartsInfo> partsInfoList)
	{
		// Finds the confirm scene by its path in the hierarchy; if any step is missing, nothing
		// happens.
		GameObject sceneObj = GameObject.Find("Scene");
		if (sceneObj == null) return;
		
		Transform scriptObj = sceneObj.transform.FindChild("Doll/DressCompositionConfirm");
		if (scriptObj == null) return;

		cScrDressCompositionConfirm script = scriptObj.GetComponent<cScrDressCompositionConfirm>();
		if (script == null) return;
		
		script.SetMaterialInfoList(partsInfoList);
		script.SetYesButtonEvent(this.ExecuteDressComposition);
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DressCompositionConfirm", "OnStartScene", "DressCompositionConfirm", false);
	}
	
	void OpenDressComposition()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressCompositionResult", false, true);
	}

	void OpenBaseDressSelect()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressCompositionSelectSingle", false, true);
	}

	void OpenDressSelect()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressCompositionSelectMulti", false, true);
	}
	
	#endregion
	
	 protected override void OnStartScene(object parameter)
	{
		cScrBackButton scrBackButton = base.GetComponent<cScrBackButton>();
		if (scrBackButton != null) {
			// The back button is turned off while a scene is started over this one.
			scrBackButton.BackOff = true;
		}
	}
	
	protected override void OnEndScene(object parameter)
	{
		string param = (string)parameter;
		
		cScrBackButton scrBackButton = base.GetComponent<cScrBackButton>();
		// It is turned back on only when the end parameter is null or empty.
		if (scrBackButton != null && string.IsNullOrEmpty(param)) {
			scrBackButton.BackOff = false;
		}
	}
	
	/// <summary>
	/// Filled only by a successful request; GetSuccessType reads its no.
	/// </summary>
	PartsComposition.CompositionBoostBonusDetails mCompositionBonus;//進化ボーナス
		
	cCompositionPrepareDemoView	m_demoView;
	
	public cButtonEvent[] mDressCompositionButtonList;
	
	string mRootObjectName          = "Doll/composition01/Anchor(center)/right_slide/";
	string mExpObjectName	        = "bottom_sprite/pos_sale02/cmn_font(exp)";
	string mCrystalObjectName		= "bottom_sprite/pos_jem02/cmn_font(crystal)";
	string mDecideObjectName		= "bottom_sprite/cmn_button08(decide)";
	
	cScrollInfoView		mScrollInfoView;

	cPartsInfo			mBaseDress;
	/// <summary>
	/// Rebuilt by InitDressDetailList on every start and cleared by End.
	/// </summary>
	List<cPartsInfo>	mPartsList		= new List<cPartsInfo>();

	uint				mExpNum;
	uint				mNeedCrystalNum;
}

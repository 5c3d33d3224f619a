/*
 * Loads a fixed set of UI prefab templates from Resources in Awake and builds filled-in menu
 * panels, buttons and icons from them on request. Other code reaches the component through
 * GetCreator, which finds the scene object named by mObjName. Most Create methods follow one path:
 * check that the template is loaded, instantiate it under a parent with
 * cGameObjectUtl.CreateGameObject, find the view component, and hand it the data object; if any
 * step yields null, the method returns null. CreateItemPanel and CreateItemBox build composite
 * panels by calling the simpler Create methods and reparenting the result. UnloadAll clears every
 * template field, and Awake is the only place they are assigned.
 */
using UnityEngine;

/// <summary>
/// Template fields are instance fields filled in Awake, so Create calls only find templates after
/// this component has awakened.
/// </summary>
public class cInfoViewPanelCreator : MonoBehaviour 
{
	#region -----[Values]-----
	/// <summary>
	/// オブジェクト名.
	/// </summary>
	public const string mObjName = "MenuManager";

	//@Prefab.
	private UnityEngine.Object	mDollResultInfoObject			= null;
	/// <summary>
	/// CreatePanel(cDollResultInfo) uses this instead of mDollResultInfoObject when bCreate is
	/// true.
	/// </summary>
	private UnityEngine.Object	mDollCreateResultInfoObject	    = null;
	private UnityEngine.Object	mDressInfoObject				= null;
	private UnityEngine.Object	mDressInfoDetailObject			= null;
	/// <summary>
	/// The simple material-panel method chooses between this template and the next one by bActive.
	/// </summary>
	private UnityEngine.Object	mMaterialActiveInfoObject		= null;
    private UnityEngine.Object  mMaterialInactiveInfoObject = null;
    private UnityEngine.Object	mMaterialInfoDetailObject		= null;
    private UnityEngine.Object	mDollImageObject				= null;
    private UnityEngine.Object	mRoundPanelInfoObject		= null;
    private UnityEngine.Object	mGeneralPanelInfoObject = null;
    private UnityEngine.Object	mTutorialSlideObject    = null;
    private UnityEngine.Object	mRoundRecordInfoObject = null;
    private UnityEngine.Object	mItemInfoObject = null;
    private UnityEngine.Object  mItemBoxInfoObject = null;
    private UnityEngine.Object  mGiftItemInfoObject = null;
    private UnityEngine.Object	mEventSkillInfoObject = null;
    private UnityEngine.Object  mEventSkillInfoDetailObject = null;
    private UnityEngine.Object  mPassiveSkillInfoObject = null;
    private UnityEngine.Object  mPassiveSkillTweenInfoObject = null;
    private UnityEngine.Object  mSkillPanelButtonObject = null;
    private UnityEngine.Object	mSpeakPanelInfoObject = null;
    private UnityEngine.Object  mRankingInfoObject = null;

	/// <summary>
	/// CreateDetailPanel(cPartsInfo) reads mDetailInfoObj_DressParts; the material overload picks
	/// mDetailInfoObj_Material or mDetailInfoObj_Chip by MatType.
	/// </summary>
	private UnityEngine.Object	mDetailInfoObj_DressParts = null;
	private UnityEngine.Object	mDetailInfoObj_HairsParts = null;
	private UnityEngine.Object	mDetailInfoObj_Material = null;
	private UnityEngine.Object	mDetailInfoObj_Chip = null;

	private UnityEngine.Object	mDressIconObject = null;

	/// <summary>
	/// CreateTutorialHelp picks among these three by index: 0, 1, and any other value.
	/// </summary>
	private UnityEngine.Object	mTutorialHelp00Object = null;
	private UnityEngine.Object	mTutorialHelp01Object = null;
	private UnityEngine.Object	mTutorialHelp02Object = null;

	// 好感度表示Prefab
	private UnityEngine.Object	mCharacterAffectionObject = null;

	// アルバム画面Prefab
	private UnityEngine.Object	mAlbumPageObject = null;

	#endregion
	
	
	#region -----[CallBacks]-----
     /// <summary>
    /// 生存初期化.
    /// </summary>
	void Awake() 
	{
		// Resources.Load paths are relative to a Resources folder and yield null for a missing
		// asset. Each template is loaded once here and reused for every instance, which is why
		// most Create methods test their field for null before instantiating.
		mDollResultInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/DollResultPanel");
        mDollCreateResultInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/DollResultPanel_dollka");
		mDressInfoObject = Resources.Load("Prefabs/Gui/Menu/Button/DressInfoButton");
		mDressInfoDetailObject = Resources.Load("Prefabs/Gui/Menu/Panel/DressPanelDetail");
		mMaterialActiveInfoObject= Resources.Load("Prefabs/Gui/Menu/Panel/MaterialPanelActive");
        mMaterialInactiveInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/MaterialPanelInactive");
        mMaterialInfoDetailObject = Resources.Load("Prefabs/Gui/Menu/Panel/material_panel");
		mDollImageObject = Resources.Load("Prefabs/Gui/Menu/Panel/DollImagePanel");
        mRoundPanelInfoObject= Resources.Load("Prefabs/Gui/Menu/Panel/round_panel");
		mGeneralPanelInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/other_panel");
        mTutorialSlideObject = Resources.Load("Prefabs/Gui/Menu/Panel/tutorial_panel");
        mRoundRecordInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/RoundRecordPanel");
		mItemInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/item_panel");
        mItemBoxInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/ItemBox");
        mGiftItemInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/GiftItem");
		mEventSkillInfoObject = Resources.Load("Prefabs/Gui/Menu/Event/EventSkill2");
        mEventSkillInfoDetailObject = Resources.Load("Prefabs/Gui/Menu/Event/EventSkill_Detail");
        mPassiveSkillInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/SkillPanel");
        mPassiveSkillTweenInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/SkillPanelTween");
        mSkillPanelButtonObject = Resources.Load("Prefabs/Gui/Menu/Panel/SkillPanelButton");
        mSpeakPanelInfoObject = Resources.Load("Prefabs/Gui/Menu/Panel/SpeakDialogPanel");
        mRankingInfoObject = Resources.Load("Prefabs/Gui/Menu/Button/Ranking_PanelButtonOther");

		mDetailInfoObj_DressParts = Resources.Load("Prefabs/Gui/Menu/Panel/comdress_panelDetail");
		mDetailInfoObj_HairsParts = Resources.Load("Prefabs/Gui/Menu/Panel/hair_panelDetail");
		mDetailInfoObj_Material = Resources.Load("Prefabs/Gui/Menu/Panel/material_panelDetail");
		mDetailInfoObj_Chip = Resources.Load("Prefabs/Gui/Menu/Panel/chip_panelDetail");

		mDressIconObject = Resources.Load ("Prefabs/Gui/Menu/Button/DressIcon");

		mTutorialHelp00Object = Resources.Load ("Prefabs/Gui/Menu/Scenes/Common/TutorialHelp");
		mTutorialHelp01Object = Resources.Load ("Prefabs/Gui/Menu/Scenes/Common/TutorialHelpB");
		mTutorialHelp02Object = Resources.Load ("Prefabs/Gui/Menu/Scenes/Common/TutorialHelpC");

		mCharacterAffectionObject = Resources.Load ("Prefabs/Gui/Menu/Panel/ChrAffectionPanel");

		mAlbumPageObject = Resources.Load ("Prefabs/Gui/Menu/Panel/AlbumPage");
	}

    /// <summary>
    /// Each template's field is set to null, then the assets no longer used are unloaded. Templates
    /// are loaded only in Awake, so after this call every Create method that checks its template
    /// returns null.
    /// </summary>
    public void UnloadAll()
    {
        mDollResultInfoObject = null;

        mDollCreateResultInfoObject = null;

        mDressInfoObject = null;

        mDressInfoDetailObject = null;

        mMaterialActiveInfoObject = null;

        mMaterialInactiveInfoObject = null;

        mMaterialInfoDetailObject = null;

        mDollImageObject = null;

        mRoundPanelInfoObject = null;

        mGeneralPanelInfoObject = null;

        mTutorialSlideObject = null;

        mRoundRecordInfoObject = null;

        mItemInfoObject = null;

        mItemBoxInfoObject = null;

        mGiftItemInfoObject = null;

        mEventSkillInfoObject = null;

        mEventSkillInfoDetailObject = null;

        mPassiveSkillInfoObject = null;

        mPassiveSkillTweenInfoObject = null;

        mSkillPanelButtonObject = null;

        mSpeakPanelInfoObject = null;

        mRankingInfoObject = null;

        mDetailInfoObj_DressParts = null;

        mDetailInfoObj_HairsParts = null;		

        mDetailInfoObj_Material = null;

        mDetailInfoObj_Chip = null;

        mDressIconObject = null;

        mTutorialHelp00Object = null;

        mTutorialHelp01Object = null;

        mTutorialHelp02Object = null;

        mCharacterAffectionObject = null;

        mAlbumPageObject = null;

        Resources.UnloadUnusedAssets();
    }

	
	#endregion
	
	public static cInfoViewPanelCreator GetCreator()
	{		
		// GameObject.Find only sees active objects, so this returns null while the host object is
		// missing or inactive.
		GameObject obj = GameObject.Find( mObjName );
		
		if( obj == null )
			return null;
		
		// GetComponentInChildren checks the found object itself before its descendants, so the
		// component may sit on the host or below it; null if neither has it.
		cInfoViewPanelCreator creator = obj.GetComponentInChildren<cInfoViewPanelCreator>();
		return creator;
	}
	
	/// <summary>
	/// DollResult情報パネルを作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreatePanel( cDollResultInfo info , Transform parent, bool bCreate = false)
	{
        // The flag only swaps the template. For example, bCreate = true instantiates the
        // DollResultPanel_dollka asset, while the default false uses DollResultPanel; both must
        // carry a cDollResultInfoView.
        UnityEngine.Object obj = !bCreate ? mDollResultInfoObject : mDollCreateResultInfoObject;
        
        if (obj == null)
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( obj, parent );
		
		if( panel == null )
			return null;
		
		// The view may be on the root or any child of the instance, because GetComponentInChildren
		// searches both.
		cDollResultInfoView view = panel.GetComponentInChildren<cDollResultInfoView>();
		
		if( view == null )
			return null;
		
		view.SetDollResultInfo(info);
		
		
		return panel;
	}
		

	
	/// <summary>
	/// 衣装情報パネルを作成する(簡易版)
	/// </summary>
	/// <returns>作成されたパネル</returns>
	/// <param name="info">情報</param>
	/// <param name="parent">親</param>
	public GameObject CreatePanelSimple( cPartsInfo info , Transform parent)
	{
		if( mDressInfoObject == null )
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mDressInfoObject, parent );
		
		if( panel == null )
			return null;
		
		cDressInfoButtonView view = panel.GetComponentInChildren<cDressInfoButtonView>();
		
		if( view == null )
			return null;

        // PanelMode is switched on before the info is applied, and SetButtonNormal runs last,
        // after SetDressInfo.
        view.PanelMode = true;
		    		
		view.SetDressInfo(info);
        // for 図鑑
        view.SetButtonNormal();
						
		return panel;
	}
	
	/// <summary>
	/// 衣装情報パネルを作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreatePanel( cPartsInfo info , Transform parent)
	{
		if( mDressInfoDetailObject == null )
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mDressInfoDetailObject, parent );
		
		if( panel == null )
			return null;
		
		// Unlike the simple version, this uses GetComponent, so the detail view must be on the
		// instance root.
		cDressInfoViewDetail view = panel.GetComponent<cDressInfoViewDetail>();
		
		if( view == null )
			return null;
		
		view.SetDressInfo(info);
		
		return panel;
	}
	
	/// <summary>
	/// 素材情報パネルを作成する(簡易版)
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreatePanelSimple( cMaterialInfo info , Transform parent, bool bActive = true)
	{
        // bActive defaults to true, so callers get the active template unless they pass false.
        UnityEngine.Object obj = !bActive ? mMaterialInactiveInfoObject : mMaterialActiveInfoObject;
	
		if( obj == null)
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( obj, parent );
		
		if( panel == null )
			return null;
		
		cMaterialInfoViewSimple view = panel.GetComponentInChildren<cMaterialInfoViewSimple>();
		
		if( view == null )
			return null;
			
		// SetButtonNormal runs after the info is set, matching the order used in the dress simple
		// panel.
		view.SetMaterialInfo(info);
        // for 図鑑
        view.SetButtonNormal();
		
		return panel;
	}
	
	/// <summary>
	/// 素材情報パネルを作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreatePanel( cMaterialInfo info, Transform parent )
	{
		if( mMaterialInfoDetailObject == null )
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mMaterialInfoDetailObject , parent );
		
		if( panel == null )
			return null;
		
		// Root-only lookup: a cMaterialInfoViewDetail on a child would not be found and the method
		// would return null.
		cMaterialInfoViewDetail view = panel.GetComponent<cMaterialInfoViewDetail>();
		
		if( view == null )
			return null;
		
		view.SetMaterialInfo(info);
		
		return panel;
	}

	/// <summary>
	/// ドールの画像情報パネルを作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="parent">親.</param>
	public GameObject CreateDollImagePanel( Transform parent = null )
	{
		if( mDollImageObject == null )
			return null;
		
		Debug.Log("CreateDollImagePanel");
		// No view is looked up or filled here; the caller receives the bare instance from the
		// template.
		GameObject panel = cGameObjectUtl.CreateGameObject( mDollImageObject, parent );

		return panel;
	}

	/// <summary>
	/// ラウンド情報を作成.
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="parent">Parent.</param>
	public GameObject CreatePanel(cRoundPanelInfo info , Transform parent)
	{
		if( mRoundPanelInfoObject == null )
		{
          	return null;
		}
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mRoundPanelInfoObject, parent );
		
		if( panel == null )
		{
          	return null;
		}
		
		cRoundInfoView view = panel.GetComponentInChildren<cRoundInfoView>();
		
		if( view == null )
		{
          	return null;
		}
		
		// Data is applied first. Then the UIPanel is looked up on the view's own GameObject, not
		// the panel root, and enabled if one exists.
		view.SetRoundPanelInfo(info);

        UIPanel uipanel = view.GetComponent<UIPanel>();
        if( uipanel != null )
            uipanel.enabled = true;

        return panel;
	}

	/// <summary>
	/// 汎用情報パネルを作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreateGeneralPurposePanel( cItemInfo info, Transform parent )
	{
		if( mGeneralPanelInfoObject == null )
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mGeneralPanelInfoObject , parent );
		
		if( panel == null )
			return null;
		
		// The child-or-self search runs first; the GetComponent call below is a second lookup on
		// the root before the method gives up.
		cGeneralPanelInfoView view = panel.GetComponentInChildren<cGeneralPanelInfoView>();
		
		if( view == null )
		{
			view = panel.GetComponent<cGeneralPanelInfoView>();
			if( view == null )
				return null;
		}
		
		view.SetPanelInfo(info);

		return panel;
	}

    /// <summary>
    /// チュートリアルスライド情報を作成.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public GameObject CreateTutorialImagePanel(Transform parent = null )
    {
        if( mTutorialSlideObject == null )
        {
            return null;
        }

		Debug.Log("CreateTutorialImagePanel");
		// As with the doll image panel, only the instance is returned; no data is applied.
		GameObject panel = cGameObjectUtl.CreateGameObject( mTutorialSlideObject, parent );

        return panel;
    }
	
	/// <summary>
	/// ラウンド記録表示パネル
	/// </summary>
	public GameObject CreateRoundRecordPanel(int roundNo, int maxRound, cRoundRecord record, bool bNewRecord, Transform parent = null)
	{
		if( mRoundRecordInfoObject == null )
		{
			return null;
		}
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mRoundRecordInfoObject, parent );
		
		if( panel == null )
		{
          	return null;
		}
		
		cRoundRecordInfoView view = panel.GetComponentInChildren<cRoundRecordInfoView>();
		
		if( view == null )
		{
          	return null;
		}
		
		// All four arguments go to the view unchanged; this method does no range check on roundNo
		// against maxRound.
		view.SetRoundRecord(roundNo, maxRound, record, bNewRecord);
		return panel;
	}

	/// <summary>
	/// アイテム情報を作成する.
	/// </summary>
	/// <returns>作成されたパネル.</returns>
	/// <param name="info">情報.</param>
	/// <param name="parent">親.</param>
	public GameObject CreateItemPanel( cItemInfo info, Transform parent = null )
	{
		if( mItemInfoObject == null )
			return null;
		
		GameObject panel = cGameObjectUtl.CreateGameObject( mItemInfoObject , parent );
		
		if( panel == null )
			return null;

		// Destroy is deferred by Unity to the end of the frame, so the root's UIPanel still exists
		// while the rest of this method runs.
		UIPanel baseui = panel.GetComponent<UIPanel>();
		if( baseui != null )
		{
			Destroy( baseui );
		}

		GameObject subpanel = null;
		
		// The runtime type of info picks the sub-panel. cPartsInfo is tested first, then
		// cMaterialInfo (always the active template), and anything else falls back to the
		// general-purpose panel. Each sub-panel is first created under the new item panel's root.
		if( info is cPartsInfo)
		{
			subpanel = CreatePanelSimple( (cPartsInfo)info, panel.transform );
		}
		else if( info is cMaterialInfo)
		{
            subpanel = CreatePanelSimple((cMaterialInfo)info, panel.transform, true);
		}
		else
		{
			subpanel = CreateGeneralPurposePanel( info , panel.transform );
		}

		// The sub-panel is moved only when it exists and the root carries a cItemInfoView with
		// mItemObject set; otherwise it stays under the root.
		cItemInfoView iview = panel.GetComponent<cItemInfoView>();
		if( subpanel != null && iview != null && iview.mItemObject != null)
		{
			// An existing child named other_panel under mItemObject is destroyed before the new
			// sub-panel is moved in. This lookup runs before the reparenting below.
			GameObject back = cGameObjectUtl.FindInChildren( iview.mItemObject , "other_panel");
			if( back != null )
			{
				Destroy( back );
			}
			// Setting transform.parent directly keeps the sub-panel's world position rather than
			// its local one.
			subpanel.transform.parent = iview.mItemObject.transform;
		}
		return panel;
	}

    /// <summary>
    /// 箱の中アイテム情報を作成する.
    /// </summary>
    /// <returns>作成されたパネル.</returns>
    /// <param name="info">情報.</param>
    /// <param name="parent">親.</param>
    public GameObject CreateItemBox( cItemInfo info, Transform parent )
    {
        if( mItemBoxInfoObject != null )
        {		
		    GameObject obj = cGameObjectUtl.CreateGameObject( mItemBoxInfoObject , parent );
    		
		    if( obj != null )
		    {
			    UIPanel baseui = obj.GetComponent<UIPanel>();
			    if( baseui != null )
			    {
				    Destroy( baseui );
			    }

                // The sub-panel's first parent is the child named 3_panel. If that child is
                // missing, parent2 is null and the sub-panel is created without a parent.
                GameObject panel = cGameObjectUtl.FindInChildren(obj, "3_panel");
                Transform parent2 = panel != null ? panel.transform : null;

			    GameObject subpanel = null;
    		
			    if( info is cPartsInfo)
			    {
				    subpanel = CreatePanelSimple( (cPartsInfo)info, parent2 );
			    }
			    else if( info is cMaterialInfo)
			    {
                    subpanel = CreatePanelSimple((cMaterialInfo)info, parent2, true);
			    }
			    else
			    {
				    subpanel = CreateGeneralPurposePanel( info , parent2 );
			    }

			    cItemInfoView iview = obj.GetComponent<cItemInfoView>();
			    if( subpanel != null && iview != null && iview.mItemObject != null)
			    {
				    GameObject back = cGameObjectUtl.FindInChildren( iview.mItemObject , "other_panel");
				    if( back != null )
				    {
					    Destroy( back );
				    }
				    subpanel.transform.parent = iview.mItemObject.transform;
			    }
		    }
		    // The instance is returned even when no sub-panel was attached; null comes back only
		    // when the template is missing or instantiation yields null.
		    return obj;
        }
        return null;
    }

	public GameObject CreateGiftItemPanel( cGiftGetInfo info, Transform parent = null )
	{
		if( mGiftItemInfoObject == null )
			return null;

		GameObject panel = cGameObjectUtl.CreateGameObject( mGiftItemInfoObject , parent );
				
		if( panel == null )
			return null;

		// The gift view may be on the root or a child; a missing view makes the method return
		// null.
		cGiftGetInfoView iview = panel.GetComponentInChildren<cGiftGetInfoView>();

		if( iview == null )
			return null;

		iview.SetGiftGetInfoView( info );

		return panel;
	}

	public GameObject CreateEventSkillPanelSimple( cEventSkillInfo info, Transform parent = null )
	{
		if( mEventSkillInfoObject == null )
		{
			// A missing template is logged as an error before null is returned, unlike the silent
			// null returns of the panel methods above.
			Debug.LogError("no-org0.");
			return null;
		}

		GameObject panel = cGameObjectUtl.CreateGameObject( mEventSkillInfoObject , parent );

		if( panel == null )
		{
			Debug.LogError("no-instance.");
			return null;
		}

		// The view is found through cUtl.GetComponent and filled immediately, with no null check
		// between the two calls.
		cEventSkill2InfoView iview = cUtl.GetComponent<cEventSkill2InfoView>( panel );
		iview.SetInfo(info);
		
		return panel;
	}

	public GameObject CreateEventSkillPanel( cSkillData info, Transform parent = null )
	{
		if( mEventSkillInfoDetailObject == null )
		{
			Debug.LogError("no-org0.");
			return null;
		}

		// This uses the same detail template as CreateEventSkillPanelDetail and returns the
		// instance without passing info to any view.
		GameObject panel = cGameObjectUtl.CreateGameObject( mEventSkillInfoDetailObject , parent );
		
		if( panel == null )
			return null;

		return panel;
	}

	public GameObject CreateEventSkillPanelDetail( cEventSkillInfo info, Transform parent )
	{
		if( mEventSkillInfoDetailObject == null )
		{
			Debug.LogError("no-org.");
			return null;
		}

		// info is checked before instantiating, so a null info creates nothing.
		if( info == null )
		{
			Debug.LogError("no-info.");
			return null;
		}

		GameObject panel = cGameObjectUtl.CreateGameObject( mEventSkillInfoDetailObject , parent );
		
		if( panel == null )
		{
			Debug.LogError("no-instance.");
			return null;
		}

		// If the instance has no cEventSkillInfoViewDetail, one is added, so a view always exists
		// before SetEventSkillInfo runs.
		cEventSkillInfoViewDetail iview = cUtl.GetComponent<cEventSkillInfoViewDetail>(panel);
		if( iview == null )
		{
			iview = panel.AddComponent<cEventSkillInfoViewDetail>();
		}
		iview.SetEventSkillInfo(info);
		
		return panel;
	}

    public GameObject CreatePassiveSkillPanel(cSkillData info, Transform parent = null)
    {
        if (mPassiveSkillInfoObject == null)
            return null;

        GameObject panel = cGameObjectUtl.CreateGameObject(mPassiveSkillInfoObject, parent);

        if (panel == null)
            return null;

        cSkillInfoView iview = cUtl.GetComponent<cSkillInfoView>(panel);
        iview.SetSkillInfo(info);

        return panel;
    }

    /// <summary>
    /// Same steps as CreatePassiveSkillPanel; only the template differs, and parent has no default
    /// here.
    /// </summary>
    public GameObject CreatePassiveSkillTweenPanel(cSkillData info, Transform parent)
    {
        if (mPassiveSkillTweenInfoObject == null)
            return null;

        GameObject panel = cGameObjectUtl.CreateGameObject(mPassiveSkillTweenInfoObject, parent);

        if (panel == null)
            return null;

        cSkillInfoView iview = cUtl.GetComponent<cSkillInfoView>(panel);
        iview.SetSkillInfo(info);

        return panel;
    }

    /// <summary>
    /// スキルボタン生成
    /// </summary>
    /// <returns></returns>
    public GameObject CreateSkillPanelButton(cSkillData info, Transform parent, UnityEngine.GameObject cache_obj)
    {
        if (mSkillPanelButtonObject == null)
            return null;

        // A non-null cache_obj is reused instead of creating a new instance. In that case parent
        // is ignored and the cached object is not reparented. The template null check still comes
        // first, because the template's name is needed below.
        UnityEngine.GameObject obj = cache_obj;
        if (obj == null)
        {
            obj = cGameObjectUtl.CreateGameObject(mSkillPanelButtonObject, parent);

            if (obj == null)
                return null;
        }

        cSkillInfoView iview = cUtl.GetComponent<cSkillInfoView>(obj);
        // A missing view is tolerated here; the object is still renamed and returned without skill
        // data.
        if (iview != null)
        {
            iview.SetSkillInfo(info);
        }
        // Every returned button, new or reused, carries the template's name, which gives it a name
        // that does not depend on how it was created.
        obj.name = mSkillPanelButtonObject.name;

        return obj;
    }

	public GameObject CreateSpeakPanel( cSpeakPanelInfo info, Transform parent = null )
	{
		if( mSpeakPanelInfoObject == null )
			return null;

		GameObject panel = cGameObjectUtl.CreateGameObject( mSpeakPanelInfoObject , parent );
		
		if( panel == null )
			return null;

		cSpeakPanelInfoView iview = cUtl.GetComponent<cSpeakPanelInfoView>(panel);
		iview.SetSpeakPanelInfo( info );
		return panel;
	}

	public GameObject CreateRankingPanel(cRankingInfo info, Transform parent )
	{
		if( mRankingInfoObject == null )
			return null;

		GameObject panel = cGameObjectUtl.CreateGameObject( mRankingInfoObject , parent );
		
		if( panel == null )
			return null;

		cRankingInfoView iview = cUtl.GetComponent<cRankingInfoView>(panel);
		iview.SetRankingPanelInfo(info);
		return panel;
	}

	public GameObject CreateDetailPanel( cPartsInfo info , Transform parent)
	{
		UnityEngine.Object obj = null;

		// The template is always mDetailInfoObj_DressParts here, whatever the parts info holds.
		obj = mDetailInfoObj_DressParts;

		if( obj == null )
		{
			Debug.LogError("panel:null");
			return null;
		}

		GameObject panel = cGameObjectUtl.CreateGameObject( obj, parent );
		
		if( panel == null )
		{
			Debug.LogError("dup:error");
			return null;
		}
		
		cDressInfoViewDetail2 view = panel.GetComponentInChildren<cDressInfoViewDetail2>();
		
		if( view == null )
		{
			Debug.LogError("no-info--");
			return null;
		}
		
		view.SetDressInfo(info);
		
		return panel;
	}
	
	public GameObject CreateDetailPanel( cMaterialInfo info, Transform parent = null )
	{
		UnityEngine.Object obj = null;

		// info must be non-null, because MatType is read before any check. DKEY, DEXP and DPRM
		// share the material detail template and PPRM uses the chip template. Any other value
		// leaves obj null, so the error below is logged and null is returned.
		switch( info.MatType )
		{
			case EvviNix.Game.Const.eMaterialAbsorbedType.DKEY:
			case EvviNix.Game.Const.eMaterialAbsorbedType.DEXP:
			case EvviNix.Game.Const.eMaterialAbsorbedType.DPRM:
				obj = mDetailInfoObj_Material;
				break;
			case EvviNix.Game.Const.eMaterialAbsorbedType.PPRM:
				obj = mDetailInfoObj_Chip;
				break;
		}

		if( obj == null )
		{
			Debug.LogError("panel:null");
			return null;
		}

		GameObject panel = cGameObjectUtl.CreateGameObject( obj, parent );
		
		if( panel == null )
		{
			Debug.LogError("dup:err");
			return null;
		}
		
		// Root-only lookup, the same as in CreatePanel(cMaterialInfo).
		cMaterialInfoViewDetail view = panel.GetComponent<cMaterialInfoViewDetail>();
		
		if( view == null )
		{		
			Debug.LogError("no-info-");
			return null;
		}
		
		view.SetMaterialInfo(info);
		
		return panel;
	}

	public GameObject CreateDressIcon( cDressIconInfo info )
	{
		// The icon is instantiated with no parent. The as-cast gives null if the template is not a
		// GameObject, and the conditional lookup turns that into the logged failure below.
		GameObject obj = GameObject.Instantiate( mDressIconObject ) as GameObject;

		cDressIconInfoView iview =  obj != null ? obj.GetComponent<cDressIconInfoView>() : null;
		
		if( iview == null )
		{
			Debug.LogError("CreateDressIcon( cDressIconInfo ) failed.");
			return null;
		}
		
		iview.SetInfo(info);
		
		return obj;
	}

	public GameObject CreateDressIcon( cPartsInfo info )
	{
		// Same steps as the cDressIconInfo overload; only the type passed to SetInfo and the error
		// text differ.
		GameObject obj = GameObject.Instantiate( mDressIconObject ) as GameObject;
		
		cDressIconInfoView iview =  obj != null ? obj.GetComponent<cDressIconInfoView>() : null;
		
		if( iview == null )
		{
			Debug.LogError("CreateDressIcon( cPartsInfo ) failed.");
			return null;
		}

		iview.SetInfo(info);
		
		return obj;		
	}

	public GameObject CreateTutorialHelp( int idx )
	{
		GameObject obj = null;
		// idx selects the template. For example, 0 gives TutorialHelp and 1 gives TutorialHelpB,
		// while 2, -1 or 7 all give TutorialHelpC.
		if( idx == 0 )
		{
			obj = GameObject.Instantiate( mTutorialHelp00Object ) as GameObject;
		}
		else if( idx == 1 )
		{
			obj = GameObject.Instantiate( mTutorialHelp01Object ) as GameObject;
		}
		else
		{
			obj = GameObject.Instantiate( mTutorialHelp02Object ) as GameObject;
		}
		
		if( obj == null )
		{
			Debug.LogError("CreateTutorialHelp failed.");
			return null;
		}

		return obj;
	}

	public GameObject CreateCharacterAffectionPanel( string dollId, cLevelInfo info )
	{
		if( mCharacterAffectionObject == null )
			return null;

		// The instance has no parent, and the template's presence is checked above but the
		// instance itself is not null-checked before use.
		GameObject obj = GameObject.Instantiate( mCharacterAffectionObject ) as GameObject;

		// The view receives the doll icon at eIconSize.Icon128 first, then the level data from
		// info.
		cCharacterFeelingLevelView view	=	cGameObjectUtl.AddComponentOnce<cCharacterFeelingLevelView>( obj );
		view.SetIcon( dollId, eIconSize.Icon128 );
		view.SetFeelingLevel( info );

		return obj;
	}

	public GameObject CreateAlbumPagePanel()
	{
		if( mAlbumPageObject != null )
		{
			GameObject obj = GameObject.Instantiate( mAlbumPageObject ) as GameObject;

			if( obj != null )
			{
				// With no parent set, local values equal world values. The instance is reset to
				// the origin, unit scale and identity rotation, whatever the template stored.
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.transform.localRotation = Quaternion.Euler(Vector3.zero);

				return obj;
			}
		}

		return null;
	}
}

/*
 * Keeps one UIAtlas per atlas type and moves each atlas's main texture in and out of memory per
 * scene. Awake registers each atlas name, loads the atlas from Resources (menu or race folder) and
 * builds a scene-to-atlas-type table. It then strips the textures of every grouped atlas except
 * the CacheClear group. Callers then reload textures with SetMenuTexture or SetRaceTexture and
 * release them with DeleteTexture. Each release raises a flag that Update turns into a GC.Collect
 * one second later. LoadAtlas adds atlases from asset bundles into the same table, and other code
 * reaches the instance through GetManager.
 */
using UnityEngine;
using System.Collections.Generic;


public class cAtlasManager : MonoBehaviour
{
    /// <summary>
    /// GetManager finds the GameObject by this exact name and then searches it and its children for
    /// the component, so renaming the object makes every lookup return null.
    /// </summary>
    public const string mObjName = "MenuManager";

    //=============================================================================
    //
	// アトラス種別
	//
    //=============================================================================
	public enum eAtlasType
    {

        Title2,
        TitleAdd,
        LoginBonus,
		HeaderFooter,
        Menu,
        Scenario,
        Event,
        PartsComposition,
        DollStaging,
        GachaTop,
        Evaluate,
        EvaluateBG,
        CompeRace,
        Training,
        Tension,
        Race,
        RaceResult,
        RaceEffTap04,     //キラキラがデカすぎるのでサイズ変更用
        TutorialSlideCommon,
        Refresh,
        NewSeason,

        /// <summary>
        /// Comic001 to Comic010 must stay contiguous and in this order, because Awake walks their
        /// integer values from first to last to build each atlas name.
        /// </summary>
        Comic001,
        Comic002,
        Comic003,
        Comic004,
        Comic005,
        Comic006,
        Comic007,
        Comic008,
        Comic009,
        Comic010,

        GeneralIcon,

        /// <summary>
        /// Max sizes mAtlasGroups and is rejected by every accessor, so new atlas types have to be
        /// added before it.
        /// </summary>
        Max,


    };

	//=============================================================================
	//
	// シーン種別
	//
	//=============================================================================
	public enum eSceneType
	{
		Title,
		LoginBonus,
		Scenario,
		Event,
		PartsComposition,
		DollStaging,
		GachaTop,
		Evaluate,
		CompeRace,
		Tension,
		Training,
		RaceResult,
		TutorialSlide,
        Refresh,
        NewSeason,
        ComicAll,

		/// <summary>
		/// Awake skips this group when stripping textures at startup.
		/// </summary>
		CacheClear,

		Max
	}



    /// <summary>
    /// One slot of the atlas table, holding the registered asset name and the atlas object loaded
    /// for it.
    /// </summary>
    [System.Serializable]
    private class cAtlasGroup
    {
        private string mName;
        private UIAtlas mAtlas;

        public void SetName(string atlasName) { mName = atlasName; }
        public string GetName() { return mName; }

        public void SetAtlas(UIAtlas atlas) { mAtlas = atlas; }
        public UIAtlas GetAtlas() { return mAtlas; }

        public cAtlasGroup() { }

    }

    private const string mResourcePath = "Prefabs/Gui/";
    private const string mMenuPath = "Menu/Atlas/";
    private const string mRacePath = "Race/Atlas/";
    /// <summary>
    /// Raised by each texture release and by StartGcCollect; Update clears it and schedules one
    /// collection, so several releases in one frame lead to a single GC.Collect.
    /// </summary>
    private bool mbGCCollect = false;
    /// <summary>
    /// Indexed by the enum's integer value; a slot stays null until InitAtlasGroup creates it, so
    /// GeneralIcon, which Awake never registers, stays null until LoadAtlas fills it.
    /// </summary>
    private cAtlasGroup[] mAtlasGroups = new cAtlasGroup[(int)eAtlasType.Max];

    /// <summary>
    /// A type may sit in several scenes (Tension in Tension and Training, LoginBonus in LoginBonus
    /// and RaceResult), so deleting one scene's textures also strips them from an atlas another
    /// scene shares.
    /// </summary>
    private Dictionary<eSceneType, eAtlasType[]> mSceneGroups = new Dictionary<eSceneType, eAtlasType[]>();

    void Awake()
    {

        // Each call creates the slot, stores the name and loads Prefabs/Gui/Menu/Atlas/<name>; a
        // missing asset leaves a null atlas in the slot.
        InitMenuAtlasGroup(eAtlasType.Title2, "Title2");
        InitMenuAtlasGroup(eAtlasType.TitleAdd, "Title_Add");
        InitMenuAtlasGroup(eAtlasType.LoginBonus, "LoginBonus");
        InitMenuAtlasGroup(eAtlasType.Menu, "Menu");
        InitMenuAtlasGroup(eAtlasType.Scenario, "Scenario");
        InitMenuAtlasGroup(eAtlasType.Event, "ui_EventPanel");
        InitMenuAtlasGroup(eAtlasType.PartsComposition, "Composition_atlas01");
        InitMenuAtlasGroup(eAtlasType.DollStaging, "Direction");
        InitMenuAtlasGroup(eAtlasType.GachaTop, "Gacha_TOP");
        InitMenuAtlasGroup(eAtlasType.Evaluate, "Evaluate");
        InitMenuAtlasGroup(eAtlasType.EvaluateBG, "hyouka_BG01");
        InitMenuAtlasGroup(eAtlasType.Training, "Training");
        InitMenuAtlasGroup(eAtlasType.Tension, "Tension");
        InitMenuAtlasGroup(eAtlasType.CompeRace, "CompeRace");
        InitMenuAtlasGroup(eAtlasType.RaceResult, "Result");
        InitMenuAtlasGroup(eAtlasType.TutorialSlideCommon, "new_tutorial_common");
        InitMenuAtlasGroup(eAtlasType.Refresh, "Refresh");
        InitMenuAtlasGroup(eAtlasType.NewSeason, "NewSeasonStart");
        InitMenuAtlasGroup(eAtlasType.HeaderFooter, "HeadFoot_new");
        
        for (int i = (int)eAtlasType.Comic001; i <= (int)eAtlasType.Comic010; i++ )
        {
            // For example i = Comic003 gives num 2 and the name "4Comic_003", because the format
            // pads to three digits.
            int num = i - (int)eAtlasType.Comic001;
            InitMenuAtlasGroup((eAtlasType)i, string.Format("4Comic_{0:000}",num+1));
        }


        // Race atlases load from Prefabs/Gui/Race/Atlas/ instead of the menu folder.
        InitRaceAtlasGroup(eAtlasType.Race, "Race");
        InitRaceAtlasGroup(eAtlasType.RaceEffTap04, "ui_eff_tap04");

        // Dictionary.Add throws on a duplicate key, so the table is cleared before it is filled.
        mSceneGroups.Clear();
        mSceneGroups.Add(eSceneType.Title, new eAtlasType[] { 
            eAtlasType.Title2, eAtlasType.TitleAdd
        });
        mSceneGroups.Add(eSceneType.LoginBonus, new eAtlasType[] { 
            eAtlasType.LoginBonus
        });
        mSceneGroups.Add(eSceneType.Scenario, new eAtlasType[] { 
            eAtlasType.Scenario
        });
        mSceneGroups.Add(eSceneType.Event, new eAtlasType[] { 
            eAtlasType.Event
        });
        mSceneGroups.Add(eSceneType.PartsComposition, new eAtlasType[] { 
            eAtlasType.PartsComposition
        });
        mSceneGroups.Add(eSceneType.DollStaging, new eAtlasType[] { 
            eAtlasType.DollStaging
        });
        mSceneGroups.Add(eSceneType.GachaTop, new eAtlasType[] { 
            eAtlasType.GachaTop
        });
        mSceneGroups.Add(eSceneType.Evaluate, new eAtlasType[] { 
            eAtlasType.Evaluate
            , eAtlasType.EvaluateBG
        });
        mSceneGroups.Add(eSceneType.CompeRace, new eAtlasType[] {
            eAtlasType.CompeRace
        });
        mSceneGroups.Add(eSceneType.Tension, new eAtlasType[] {
            eAtlasType.Tension
        });
        mSceneGroups.Add(eSceneType.Training, new eAtlasType[] {
            eAtlasType.Tension
            , eAtlasType.Training
            , eAtlasType.PartsComposition
        });
        mSceneGroups.Add(eSceneType.RaceResult, new eAtlasType[] {
            eAtlasType.RaceResult
            ,eAtlasType.LoginBonus
        });
        mSceneGroups.Add(eSceneType.TutorialSlide, new eAtlasType[]{
            eAtlasType.TutorialSlideCommon
        });
        mSceneGroups.Add(eSceneType.Refresh, new eAtlasType[]{
            eAtlasType.Refresh
        });

        mSceneGroups.Add(eSceneType.NewSeason, new eAtlasType[]{
            eAtlasType.NewSeason
        });

        mSceneGroups.Add(eSceneType.ComicAll, new eAtlasType[]{
            eAtlasType.Comic001,
            eAtlasType.Comic002,
            eAtlasType.Comic003,
            eAtlasType.Comic004,
            eAtlasType.Comic005,
            eAtlasType.Comic006,
            eAtlasType.Comic007,
            eAtlasType.Comic008,
            eAtlasType.Comic009,
            eAtlasType.Comic010
        });

        mSceneGroups.Add(eSceneType.CacheClear, new eAtlasType[] {
            eAtlasType.Scenario
            , eAtlasType.Training
        });

        // Runs after every atlas is loaded. It releases the textures of all grouped atlases so
        // they start without one. Menu, HeaderFooter, Race and RaceEffTap04 belong to no group and
        // keep theirs. Scenario and Training are still stripped through their own scene groups
        // even though CacheClear is skipped.
        foreach ( KeyValuePair<eSceneType, eAtlasType[]> pair in mSceneGroups )
        {
            //起動時にはclear用は消さない
            if (pair.Key == eSceneType.CacheClear) 
            { 
                continue; 
            }

            DeleteTexture(pair.Key);
           
        }

    }

	//=============================================================================
	//
	// 更新
	//
	//=============================================================================
	void Update()
	{

		// Invoke finds GCCollect by its name, so renaming that method silently stops the
		// collection.
		if ( mbGCCollect )
		{
			mbGCCollect = false;
			Invoke( "GCCollect", 1 );
		}
	}

	//=============================================================================
	//
	// 取得
	//
	//=============================================================================
	/// <summary>
	/// 管理取得
	/// </summary>
	public static cAtlasManager GetManager()
	{
		// Returns null when no active object has this name; GetComponentInChildren can also return
		// null.
		GameObject obj = GameObject.Find( mObjName );
		if ( obj == null )
		{
			return ( null );
		}

		cAtlasManager manager = obj.GetComponentInChildren<cAtlasManager>();
		return ( manager );
	}

    //=============================================================================
    //
    // アトラス情報設定
    //
    //=============================================================================
    private void InitMenuAtlasGroup(eAtlasType eType, string atlasName)
    {
        // The slot must be created and named first, because LoadMenuAtlas reads the name back from
        // it.
        InitAtlasGroup(eType, atlasName);
        LoadMenuAtlas(eType);
    }

    private void InitRaceAtlasGroup(eAtlasType eType, string atlasName)
    {
        InitAtlasGroup(eType, atlasName);
        LoadRaceAtlas(eType);
    }
    /// <summary>
    /// Replaces any existing slot with a new one, dropping the atlas it held; Max equals the array
    /// length and is ignored like any other out-of-range value.
    /// </summary>
    private void InitAtlasGroup(eAtlasType eType, string atlasName)
    {
        int type = ( int )eType;
        if (type >= mAtlasGroups.Length)
        {
            return;
        }

        mAtlasGroups[type] = new cAtlasGroup();
        SetAtlasName(eType, atlasName);
    }

    private void SetAtlasName( eAtlasType eType, string atlasName )
    {
        if (eType == eAtlasType.Max)
        {
            return;
        }
       
        int type = ( int )eType;
        if ( type >= mAtlasGroups.Length )
        {
            return;
        }

        // Needs the slot to exist already; the only caller is InitAtlasGroup, right after creating
        // it.
        mAtlasGroups[type].SetName( atlasName );
    }

    private string GetAtlasName( eAtlasType eType )
    {
        if (eType == eAtlasType.Max)
        {
            return string.Empty;
        }

        int type = ( int )eType;
        if ( type >= mAtlasGroups.Length )
        {
			return ( string.Empty );
        }

		// Needs a created slot; it is only reached through Load*Atlas, which runs right after
		// InitAtlasGroup.
		return ( mAtlasGroups[type].GetName() );
    }

    private void SetAtlas( eAtlasType eType, UIAtlas atlas )
    {
        if (eType == eAtlasType.Max)
        {
            return;
        }

        int type = ( int )eType;
        if ( type >= mAtlasGroups.Length )
        {
            return;
        }

        if (mAtlasGroups[type] == null)
        {
            Debug.LogError("atlasGroup[{0}]:null", eType.ToString());
            return;
        }

        mAtlasGroups[type].SetAtlas( atlas );
    }

	/// <summary>
	/// アトラス取得
	/// </summary>
	/// <param name="eType"></param>
	public UIAtlas GetAtlas( eAtlasType eType )
	{
        if (eType == eAtlasType.Max)
        {
			return ( null );
        }

        int type = ( int )eType;
        if ( type >= mAtlasGroups.Length )
        {
			return ( null );
        }

		// Types that were never registered return null instead of throwing.
		if ( mAtlasGroups[type] == null )
		{
			return ( null );
		}

		return ( mAtlasGroups[type].GetAtlas() );
	}



    //=============================================================================
    //
    // アトラス取得
    //
    //=============================================================================
    
    /// <summary>
    /// メニュー共用アトラスを取得する
    /// </summary>
    /// <param name="eType"></param>
    private void LoadMenuAtlas( eAtlasType eType )
    {
		string name = GetAtlasName( eType );
		if ( string.IsNullOrEmpty( name ) == true )
		{
			return;
		}

		// The `as` cast yields null for a missing or mismatched asset, and that null is stored in
		// the slot as it is.
		UIAtlas atlas = Resources.Load( mResourcePath + mMenuPath + name, typeof( UIAtlas ) ) as UIAtlas;

        SetAtlas( eType, atlas );

		return;
    }

    /// <summary>
    /// レース共用アトラスを取得する
    /// </summary>
    /// <param name="eType"></param>
    private void LoadRaceAtlas( eAtlasType eType )
    {
		string name = GetAtlasName( eType );
		if ( string.IsNullOrEmpty( name ) == true )
		{
			return;
		}

        UIAtlas atlas = Resources.Load(mResourcePath + mRacePath + name, typeof(UIAtlas)) as UIAtlas;

        SetAtlas(eType, atlas);

		return;
    }

    /// <summary>
    /// アトラスを取得する
    /// </summary>
    /// <param name="atlas0">アトラス</param>
    /// <param name="type0">アトラス種別</param>
    /// <param name="strPath">グループ内のパス</param>
    /// <param name="strBundle">アセットバンドル名</param>
    /// <returns></returns>
    public UIAtlas LoadAtlas(UIAtlas atlas0, eAtlasType type0, string strPath,string strBundle = "")
    {
        Texture2D tex = null;

        // The first path segment is the default bundle name and the last is the asset name;
        // "Gacha/sub/GachaAtlas" gives bundle "Gacha" and file "GachaAtlas", and a path with no
        // '/' uses the whole string for both.
        string[] splStr  = strPath.Split('/');

        // アセットバンドル名取得(明示的に渡された場合はそれを使う)
        if ( strBundle == string.Empty ) strBundle = splStr[0];

        // ロードするアセットのファイル名を取得
        string fileName = splStr[splStr.Length - 1];

        // An atlas passed in by the caller is reused; only a null one is loaded from the bundle.
        if (atlas0 == null)
        {
            FactoryAssetFromAssetBundle<UIAtlas> factory = new FactoryAssetFromAssetBundle<UIAtlas>();

            atlas0 = factory.load(strBundle, fileName);
        }

        // The texture is loaded from the same bundle under the same file name as the atlas, and
        // only when the material has no texture yet.
        if (atlas0 != null && atlas0.spriteMaterial.mainTexture == null)
        {
            FactoryAssetFromAssetBundle<Texture2D> factory = new FactoryAssetFromAssetBundle<Texture2D>();

            tex = factory.load(strBundle, fileName);
        }


        if (atlas0 == null)
        {
            Debug.LogError("no atlas. " + strPath);
            return (null);
        }

        //まとめ込み
        InitAtlasGroup(type0, fileName);

        // The call above re-creates the slot for type0 under the file name, replacing whatever
        // atlas that type held before.
        SetAtlas(type0, atlas0);

        // tex is non-null only when the material had no texture, so this assigns the bundle
        // texture in that case.
        if (tex != null)
        {
			SetTexture( tex, atlas0 );
        }

        return (atlas0);
    }


	//=============================================================================
	//
	// テクスチャ取得
	//
	//=============================================================================
	/// <summary>
	/// メニューシーン別に取得
	/// </summary>
	/// <param name="eType"></param>
	public void SetMenuTexture( eSceneType eType )
	{

		// Scene types with no group, such as Max, do nothing.
		if ( mSceneGroups.ContainsKey( eType ) == false )
		{
			return;
		}

		eAtlasType[] aryAtlasType = mSceneGroups[eType];

		for (int i = 0; i < aryAtlasType.Length; i++ )
		{
			SetMenuTexture( aryAtlasType[i] );
		}

	}

	/// <summary>
	/// メニュー用アトラス取得
	/// </summary>
	/// <param name="eType"></param>
	public void SetMenuTexture( eAtlasType eType )
	{
        // The texture is reloaded from Prefabs/Gui/Menu/Atlas/ under the atlas object's own name,
        // so the texture asset must share that name.
        SetTexture(mResourcePath + mMenuPath, eType);

	}

	/// <summary>
	/// レース用アトラス取得
	/// </summary>
	/// <param name="eType"></param>
	public void SetRaceTexture( eAtlasType eType )
	{

        // Same as the menu variant, but looks in Prefabs/Gui/Race/Atlas/.
        SetTexture(mResourcePath + mRacePath, eType);

    }

    private void SetTexture(string resourcePath, eAtlasType eType)
    {

        UIAtlas atlas = GetAtlas(eType);
        SetTexture(resourcePath, atlas);

    }

    private void SetTexture(string resourcePath, UIAtlas atlas)
    {

        if (atlas == null || atlas.spriteMaterial == null)
        {
            return;
        }

        // For an atlas named "Scenario" reached through SetMenuTexture this is
        // "Prefabs/Gui/Menu/Atlas/Scenario".
        string texPath = resourcePath + atlas.name;

        //既に設定セットされていたら
        if ( atlas.spriteMaterial.mainTexture != null)
        {

			//テクスチャの名前が同じだったら取得しない
            if (atlas.spriteMaterial.mainTexture.name.Equals(atlas.name))
            {
                // A texture already named like the atlas counts as loaded, so repeated calls cost
                // nothing. A texture with a different name is unloaded before the new one is
                // loaded.
                return;
            }

            //破棄
			DeleteTexture( atlas );
        }

        //次の設定取得
        atlas.spriteMaterial.mainTexture = Resources.Load(texPath, typeof(Texture)) as Texture;

    }

    private void SetTexture(Texture2D tex0, UIAtlas atlas0)
    {
        if ((atlas0 == null) || (atlas0.spriteMaterial == null) || (tex0 == null))
        {
            return;
        }

        //既に設定セットされていたら
        if (atlas0.spriteMaterial.mainTexture != null)
        {

            //テクスチャの名前が同じだったら取得しない
            if (atlas0.spriteMaterial.mainTexture.name.Equals(atlas0.name))
            {
                return;
            }

            //破棄
            DeleteTexture(atlas0);
        }

        // Assigns the texture from the bundle directly instead of loading by path.
        atlas0.spriteMaterial.mainTexture = tex0;
    }

	//=============================================================================
	//
	// アトラス破棄
	//
	//=============================================================================
	/// <summary>
	/// アトラス破棄（シーン別）
	/// </summary>
	/// <param name="eType"></param>
	public void DeleteTexture( eSceneType eType )
	{

		if ( mSceneGroups.ContainsKey( eType ) == false )
		{
			return;
		}

		eAtlasType[] aryAtlasType = mSceneGroups[eType];

		// Every atlas type listed for the scene is released, including types other scenes share.
		for (int i = 0; i < aryAtlasType.Length; i++ )
		{
			DeleteTexture( aryAtlasType[i] );
		}
	}

	/// <summary>
	/// アトラス破棄
	/// </summary> 
	/// <param name="eType"></param>
	public void DeleteTexture( eAtlasType eType )
	{
		UIAtlas atlas = GetAtlas( eType );
		DeleteTexture( atlas );
	}

	/// <summary>
	/// アトラス破棄
	/// </summary>
	/// <param name="atlas"></param>
	public void DeleteTexture( UIAtlas atlas )
	{
		if ( atlas == null )
		{
			return;
		}

		Texture tex = atlas.spriteMaterial.mainTexture;
		if ( tex == null )
		{
			return;
		}

		// The material reference is cleared before UnloadAsset so the atlas never points at an
		// unloaded texture; a later SetTexture reloads it by name.
		atlas.spriteMaterial.mainTexture = null;

		Resources.UnloadAsset( tex );
		mbGCCollect = true;
		return;
	}

	/// <summary>
	/// GC開始
	/// </summary>
	public void StartGcCollect()
	{
		// The collection then runs about one second after the next Update.
		mbGCCollect = true;
	}

	private void GCCollect()
	{
		// Forces a full collection so memory from unloaded textures can be freed.
		System.GC.Collect();
	}

}

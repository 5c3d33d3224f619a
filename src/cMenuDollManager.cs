/*
 * Keeps the menu scene's list of the player's dolls, picks one as the main doll with a loaded 3D
 * model, and places that doll and the main camera for each menu scene. SceneStart and SceneEnd
 * drive the flow: SceneStart builds the doll list once (with CreateMenuDollAll) and the
 * background, then looks up the scene in mSceneMenu and applies a doll pose and camera preset.
 * SceneEnd hides the main doll when leaving most scenes. IDB change events for doll headers and
 * user dolls refresh every doll's status. The class also gathers equipped slot numbers across
 * dolls and keeps a static list of helper records keyed by doll pid.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// Found at runtime by GetManager through the GameObject name in mObjName, so the hosting object
/// must carry exactly that name for static lookups to succeed.
/// </summary>
public class cMenuDollManager : MonoBehaviour {

    /*==========================================================
	 * LOCALDEFINE
	 *========================================================*/

    public const string mObjName = "MenuDollManager";

    /// <summary>
    /// Filled by CollectUsedSlot: index 0 holds the main doll's parameter equip slots, index 1 its
    /// visual equip slots; null before the first collection and after OnDestroy.
    /// </summary>
    private List<uint>[] m_usedList;
    /// <summary>
    /// Maps each doll's dollId to every slot it uses (parameter and visual); rebuilt by
    /// CollectUsedSlot and read by EquippedChr.
    /// </summary>
    private Dictionary<string, List<uint>> m_usedDict = null;

    /*==========================================================
		 * VARIABLE
		 *========================================================*/

    // ドールデータ管理.
    private List<cMenuDoll> mDollList = new List<cMenuDoll>(); // このパーティー画面で使用できるドールを格納するリスト.
    /// <summary>
    /// Exposes the array itself, not a copy, so callers see whatever the last CollectUsedSlot
    /// produced.
    /// </summary>
    public List<uint>[] UsedList 
    { 
        get { return m_usedList; } 
    }
    /// <summary>
    /// True while the main doll's loaded model was built in mannequin mode; ReloadModel compares
    /// against it to skip needless reloads, and every other load path sets it back to false.
    /// </summary>
    private bool mMannequinMode;
    /// <summary>
    /// The doll whose model is loaded and posed; it is always an element of mDollList when set
    /// through CreateMenuDollAll or ChangeMainMenuDoll, and is cleared only by DeleteMenuDollAll.
    /// </summary>
    private cMenuDoll mMainDoll;

    //カメラ管理.
    private Camera mMainCamera;

    //各シーン切り替えの各カメラ情報.
    private struct SceneMenu
    {
        /// <summary>
        /// Lookup key is the pair of group and scene name; the same name under a different group
        /// does not match.
        /// </summary>
        public cSceneGroup.Group sceneGroup;
        public string            scene;
        public eSceneMenu        sceneMenu;
        public SceneMenu(cSceneGroup.Group sceneGroup0, string scene0, eSceneMenu sceneMenu0)
        {
            sceneGroup = sceneGroup0;
            scene = scene0;
            sceneMenu = sceneMenu0;
        }
    }
    /// <summary>
    /// Searched in order by GetSceneMenu and the first match wins. For example, group Doll with
    /// scene "BuildUp" yields Doll, which SetDollStateSceneStart turns into the cDollPos3 pose and
    /// the cCamPos3 camera.
    /// </summary>
    SceneMenu[] mSceneMenu = {
                                new SceneMenu(cSceneGroup.Group.Home,       "Menu"                  ,eSceneMenu.Home),
								new SceneMenu(cSceneGroup.Group.Home,       "LoginCheck"            ,eSceneMenu.Home),

								new SceneMenu(cSceneGroup.Group.Home,       "TutorialEnd"           ,eSceneMenu.TutorialEnd),
								new SceneMenu(cSceneGroup.Group.Home,       "FixAccount"            ,eSceneMenu.FixAccount),

                                new SceneMenu(cSceneGroup.Group.Doll,       "DollMaintenanceSelect" ,eSceneMenu.StagingResult),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DollMenuSelect"        ,eSceneMenu.Doll),
                                new SceneMenu(cSceneGroup.Group.Doll,       "BuildUp"               ,eSceneMenu.Doll),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DollAlternation"       ,eSceneMenu.Doll),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DollDetail"            ,eSceneMenu.Doll),

                                new SceneMenu(cSceneGroup.Group.Doll,       "DollCreateMenu"        ,eSceneMenu.Dress),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DressMenu"             ,eSceneMenu.Dress),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DressUp"               ,eSceneMenu.DressUp),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DressSelect"           ,eSceneMenu.DressSelect),

                                new SceneMenu(cSceneGroup.Group.Mission,    "RoundResult"            ,eSceneMenu.MissionResult),
                                new SceneMenu(cSceneGroup.Group.Mission,    "MissionResult"          ,eSceneMenu.MissionResult),

                                new SceneMenu(cSceneGroup.Group.Doll,       "BuildUpStaging"         ,eSceneMenu.Staging),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DollCreateStaging"      ,eSceneMenu.Staging),
                                new SceneMenu(cSceneGroup.Group.Doll,       "DollAlternationStaging" ,eSceneMenu.Staging),

                                new SceneMenu(cSceneGroup.Group.Doll,       "InterimRating"          ,eSceneMenu.Rating),
                                new SceneMenu(cSceneGroup.Group.Doll,       "FinalRating"            ,eSceneMenu.Rating),
                                new SceneMenu(cSceneGroup.Group.Doll,       "RatingReward"           ,eSceneMenu.Rating),

                                new SceneMenu(cSceneGroup.Group.Event,      "EventWindow"            ,eSceneMenu.Event),
                            };

    //各シーン切り替えの各カメラ情報.
	private enum eSceneMenu
	{
		/// <summary>
		/// None is what GetSceneMenu returns when no table row matches; SetDollStateSceneStart then
		/// applies no preset and SetDollStateSceneEnd leaves the doll as it is.
		/// </summary>
		None			=-1,
/*0*/	Home			= 0,
		TutorialEnd,
		FixAccount,
		MissionSelect,
		MissionBefore,
		MissionResult,
/*6*/	Doll,
		Dress,
		DressUp,
		DressSelect,
		Staging,
		StagingResult,
		Rating,
		Event,
		Max,
	};

    // モーションID番号(skill0000.acb参照)
    public static int mMotId = 1100;

    // カメラ情報.
    public static Vector3       cDollPos  = Vector3.zero;
    /// <summary>
    /// These presets are mutable statics shared by every instance. SetDollStateSceneStart uses the
    /// unnumbered set for Home, Staging, Rating and result scenes, set 3 for Doll and Dress, and
    /// doll set 4 with camera set 5 for StagingResult.
    /// </summary>
    public static Quaternion    cDollRot  = Quaternion.identity;
    public static Vector3       cBgPos    = Vector3.zero;
    public static Quaternion    cBgRot    = Quaternion.Euler( 0f, 20f, 0f );
    public static Vector3       cCamPos   = new Vector3( 0f, 1.57f, 1.42f );
    public static Quaternion    cCamRot   = Quaternion.Euler( 18.31f, 180f, 0f );
    public static Vector3       cDollPos2 = new Vector3( 0.28f, 0f, -0.7f );
    public static Quaternion    cDollRot2 = Quaternion.identity;
    public static Vector3       cCamPos2  = new Vector3( 0f, 1.25f, 2.3f );
    public static Quaternion    cCamRot2  = Quaternion.Euler( 5f, 180f, 0f );
    public static Vector3       cDollPos3 = new Vector3( 0.34f, 0f, -0.5f );      
    public static Quaternion    cDollRot3 = Quaternion.identity;
    public static Vector3       cCamPos3  = new Vector3( 0f, 1.15f, 2.3f );
    public static Quaternion    cCamRot3  = Quaternion.Euler( 5f, 180f, 0f );
    public static Vector3       cDollPos4 = new Vector3( 0.0f, 0f, 0.0f );      //目の注視点を始点にした.やっぱりずらした.
    public static Quaternion    cDollRot4 = Quaternion.identity;
    public static Vector3       cCamPos4  = new Vector3( -0.15f, 1.55f, 1.50f );//目の注視点を始点にした.やっぱりずらした.
    public static Quaternion    cCamRot4  = Quaternion.Euler( 18f, 180f, 0f );//目の注視点を始点にした.やっぱりずらした.
    public static Vector3       cCamPos5  = new Vector3( -0.36f, 1.10f, 2.70f );//目の注視点を始点にした.やっぱりずらした.
    public static Quaternion    cCamRot5  = Quaternion.Euler( 5f, 180f, 0f );//目の注視点を始点にした.やっぱりずらした.
    /// <summary>
    /// Eye target for most poses: a point far along +Z, while the Menu scene uses cEyePos2 near the
    /// camera instead.
    /// </summary>
    public static Vector3       cEyePos   = new Vector3( 0f, 0f, 2000f );
    public static Vector3       cEyePos2  = new Vector3( 0f, 1.57f, 1.50f );    //この値で固定.


    // ドールのアップに対応した分のHelperData.
    private static List<GetDollHelper.Helper> sHelperList = null;

    /*==========================================================
	 * PRIVATEMETHOD
	 *========================================================*/

    //==========================================================
	void OnDestroy() 
    {
        // Model and list teardown comes first; the references are then dropped and the IDB
        // handlers removed last, so no handler can run against a half-destroyed manager.
        DeleteMenuDollAll();

        mMainCamera = null;
        m_usedList = null;
        m_usedDict = null;

        // EndChangedEvent returns quietly when the IDBManager singleton is already gone, as can
        // happen during shutdown.
        this.EndChangedEvent();
    }

    //==========================================================
	void Start()
    {
        // カメラ情報.
        mMainCamera = Camera.main;
        // Without a main camera the reference stays null, and every later SetMainCameraInfo call
        // becomes a no-op.
        if ( mMainCamera != null )
        {
            mMainCamera.fieldOfView = 50f;
            // The background gets the same field of view as the camera; SetMainCameraInfo keeps
            // the two in step the same way.
            cMenuBg.Fov( 50f );
            mMainCamera.transform.localPosition = cCamPos;
            mMainCamera.transform.localRotation = cCamRot;
        }

        this.InitChangedEvent();
	}

    //==========================================================
	void Update()
    {
        foreach(cMenuDoll a in mDollList)
        {
            // Each frame forwards Update to every doll in the list, not only the main one.
            a.Update();
        }
    }

    // マネージャー取得.
    public static cMenuDollManager GetManager()
    {
        // Returns null when no object with that name exists or when it has no cMenuDollManager
        // component.
        var obj = GameObject.Find(mObjName);
        if (obj == null)
        {
            return null;
        }
        var manager = obj.GetComponent<cMenuDollManager>();
        return manager;
    }

    #region EVENT
    /// <summary>
    /// 各種IDB更新ハンドラ の登録管理
    /// </summary>
    public void InitChangedEvent()
    {
        var doll_headers_changed = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.doll_headers);
        // Removing before adding keeps the handler registered once even if InitChangedEvent runs
        // more than once.
        doll_headers_changed.inGlobal -= this.OnDollHeaderUpdateDelegate;
        doll_headers_changed.inGlobal += this.OnDollHeaderUpdateDelegate;

        // Both tables get the same two handlers, which do the same work, so a change to either one
        // triggers the same refresh.
        var user_doll_changed = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.user_doll);
        user_doll_changed.inGlobal -= this.OnUserDollUpdateDelegate;
        user_doll_changed.inGlobal += this.OnUserDollUpdateDelegate;
    }
    /// <summary>
    /// 各種IDB更新ハンドラ の解除管理
    /// </summary>
    public void EndChangedEvent()
    {
        // Guards teardown order: if the singleton has been destroyed there is nothing left to
        // unsubscribe from.
        if (SingletonBehaviour<IDBManager>.Instance == null)
        {
            return;
        }

        var doll_headers_changed = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.doll_headers);
        doll_headers_changed.inGlobal -= this.OnDollHeaderUpdateDelegate;

        var user_doll_changed = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.user_doll);
        user_doll_changed.inGlobal -= this.OnUserDollUpdateDelegate;
    }
    /// <summary>
    /// IDBManager: doll_headers 更新ハンドラ
    /// </summary>
    private void OnDollHeaderUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
    {
        // Refreshes every doll's status from the changed data, then redraws the navigation bar
        // unless no scene is current or the current scene is "TrainingResult".
        this.SetDollParamInfo();

        var context = cSceneLoader.GetContext();
        if (!string.IsNullOrEmpty(context.sceneCurrent) && context.sceneCurrent != "TrainingResult")
        {
            cScrNavigation.UpdateInfo();
        }
    }
    /// <summary>
    /// IDBManager: user_doll 更新ハンドラ
    /// </summary>
    private void OnUserDollUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
    {
        this.SetDollParamInfo();
        var context = cSceneLoader.GetContext();
        if (!string.IsNullOrEmpty(context.sceneCurrent) && context.sceneCurrent != "TrainingResult")
        {
            cScrNavigation.UpdateInfo();
        }
    }

    /// <summary>
    /// Walks by index through GetMenuDoll, which returns null out of range, so a list that shrinks
    /// during the loop is skipped over instead of throwing.
    /// </summary>
    private void SetDollParamInfo()
    {
        int num = GetMenuDollNum();
        cMenuDoll       doll      = null;
        for ( int i=0; i < num; i++ )
        {
            doll = GetMenuDoll(i);
            if (doll == null)
            {
                continue;
            }
            doll.ResetStatus();
        }
    }
    #endregion // EVENT

    //==========================================================
    // メニュー常駐表示の背景作成.
    private void CreateMenuStage()
    {
        // 背景.
        cMenuBg.Create(1);
        // Called on both SceneStart and SceneEnd, so the background is recreated and repositioned
        // on every menu scene change.
        cMenuBg.Position( cBgPos );
        cMenuBg.Rotation( cBgRot );
    }

    //==========================================================
    // ドール３体をつくる（初期化). 特殊.
    public void InitMenuDollAll()
    {
        // The force flag skips only the startup-scene check in IsCreateDollOK; the fixed-account
        // and existing-main-doll checks still apply.
        CreateMenuDollAll( true );
    }

    //==========================================================
    // ドール達を作る. 参照：SampleModelMng.
    private void CreateMenuDollAll( bool bForce = false )
    {
        // Builds nothing until the account is fixed, so the list stays empty and mMainDoll null
        // before that point.
        if ( !cUserDataManager.GetManager().IsFixedAccount() )
        {
            return;
        }

        // ドールデータ作成
        if ( mMainDoll != null )
        {
            // An existing main doll means the list was already built; this is what keeps repeated
            // SceneStart calls from rebuilding it. DeleteMenuDollAll clears mMainDoll and so
            // allows a rebuild.
            return;
        }
        if ( !IsCreateDollOK() && !bForce )
        {
            return;
        }
        // Clearing drops old entries without calling Delete on them; it only runs while no main
        // doll exists.
        mDollList.Clear();


        // ユーザのドールリストを作成.
        DollHeaderList dollList = cUserDataManager.GetManager().GetDollList();
        uint           mainDoll = cUserDataManager.GetManager().GetMainDollNo();

        cMenuDoll  doll = null;
        foreach (var dollHeader in dollList)
        {
            // Every header gets a data entry, but only the one matching the account's main doll
            // number gets a model through CreateMainMenuDoll. If none match, mMainDoll stays null.
            doll = this.CreateMenuDollInfo(dollHeader.dollNo);
            if (dollHeader.dollNo == mainDoll)
            {
                this.CreateMainMenuDoll(doll);
            }
        }

        // Pushes the deduplicated equipped slot numbers of all dolls to the inventory manager
        // after the list is complete.
        cInvItem.GetManager().SetEquipFlag( GetEquippedSlots() );
    }

    //==========================================================
    private bool IsCreateDollOK()
    {
        // 初期位置では作らない.
        var context = cSceneLoader.GetContext();
        // Startup and login scenes, including "LoginCheck" even though mSceneMenu maps it to Home,
        // block automatic creation.
        if ( context.sceneCurrent == "Title" ||
             context.sceneCurrent == "TitleNewPlayer" ||
             context.sceneCurrent == "LoginCheck"         ||
             context.sceneCurrent == "Auth" ||
             context.sceneCurrent == "MasterInit" ||
             context.sceneCurrent == "UserInit" )
        {
            return false;
        }
        return true;
    }

    //==========================================================
    // ドール１体の情報を無条件に更新する。
    public void ResetStatusMenuDoll( uint dollNo )
    {
        // Matches on UniqueId after an int cast, touches only the first match, and does nothing
        // when no doll has that id.
        int uid = (int)dollNo;
        foreach(cMenuDoll a in mDollList)
        {
            if ( a.ParamInfo.UniqueId == uid )
            {
                a.ResetStatus();
                break;
            }
        }
    }
    // ドール１体の情報を無条件に更新する。
    public void ResetStatusMenuDoll( uint dollNo, uint newDollNo )
    {
        int uid = (int)dollNo;
        foreach(cMenuDoll a in mDollList)
        {
            if ( a.ParamInfo.UniqueId == uid )
            {
                // Same lookup by the old number; the doll resets its status under the new number
                // passed in.
                a.ResetStatus( (int)newDollNo );
                break;
            }
        }
    }

    //==========================================================
    // メニュー画面に出す中心ドールを決める。
    private void CreateMainMenuDoll(cMenuDoll doll)
    {
        // 以前のメニュードールを削除.
        if ( mMainDoll != null )
        {
            // Only the previous main doll's model is deleted; its data stays in mDollList so it
            // can be chosen again later.
            DeleteMenuDollModel(mMainDoll);
        }

        // 新しく作る.
        SetMainMenuDoll(doll);
        // A null argument still clears mMainDoll through SetMainMenuDoll before returning.
        if (doll == null)
        {
            return;
        }
        // The model is parented under this manager's GameObject, so its lifetime follows the
        // manager.
        doll.LoadModel(base.gameObject.transform);

        mMannequinMode = false;

        // パーティー画面.
        doll.SetPosition(new Vector3(0f, 10000f, 0f));
        doll.SetRotation(cDollRot);
        doll.PlayAnimation(mMotId);
        doll.SetActiveDoll(true);
        doll.SetVisibleDoll(false);
    }

    //==========================================================
    // ドールの情報(ユニークID11001、ドールID100001)を作る.
    public cMenuDoll CreateMenuDollInfo(uint uniqueId, string dollId)
    {
        // Builds a doll from an id and a string doll id with color number 1 and no parts arrays.
        cMenuDoll doll = new cMenuDoll((int)uniqueId, dollId,
            1,                      // dollColorNo
            (cPartsInfo[])null,     // cPartsInfo[] info
            (cPartsInfo[])null      // cPartsInfo[] visualInfo
        );

        // None of the CreateMenuDollInfo overloads check for duplicates; each call appends a new
        // entry.
        mDollList.Add(doll);
        return doll;
    }

    //==========================================================
    // ② ドールの情報を作る（キャラごとにデータを管理する）
    // ○ドールのセーブ＆ロードを考慮に入れたらクラスを分けた方がいい。
    public cMenuDoll CreateMenuDollInfo(UserDollData dollData)
    {
        cMenuDoll doll = new cMenuDoll(dollData);

        mDollList.Add(doll);
        return doll;
    }
    //==========================================================
    // ②’ ドールの情報を作る（キャラごとにデータを管理する）
    // ○ドールのセーブ＆ロードを考慮に入れたらクラスを分けた方がいい。
    public cMenuDoll CreateMenuDollInfo(uint uniqueId)
    {
        cMenuDoll doll = new cMenuDoll((int)uniqueId);
        this.mDollList.Add(doll);
        return doll;
    }

    public void UpdateMenuDollInfo(uint uniqueId)
    {
    }


    //==========================================================
    // １個作る. ③　ドールの情報を削除する
    public void DeleteMenuDollModel( cMenuDoll doll )
    {
        // Matches by reference and deletes only the model, leaving the entry in the list.
        foreach( cMenuDoll a in mDollList )
        {
            if ( doll == a )
            {
                a.DeleteModel();
                break;
            }
        }
    }

    //==========================================================
    // ドール一体の情報を削除する
    public void DeleteMenuDoll( cMenuDoll doll )
    {
        foreach( cMenuDoll a in mDollList )
        {
            if ( doll == a )
            {
                // Removing inside foreach is followed at once by break, so the enumerator is never
                // advanced after the list changes.
                mDollList.Remove(a);
                a.Delete();
                break;
            }
        }
    }

    //==========================================================
    // ドール全体の情報を削除する
    public void DeleteMenuDollAll()
    {
        // Deletes every doll's data and model, then empties the list and clears the main doll so
        // CreateMenuDollAll can build again.
        foreach(cMenuDoll a in mDollList)
        {
            a.Delete();
        }
        mDollList.Clear();
        mMainDoll = null;
    }


    //==========================================================
    // ドールの人数を得る。
    public int GetMenuDollNum()
    {
        return mDollList.Count;
    }

    //==========================================================
    // ドールキャラのクラスを返す。
    public cMenuDoll GetMenuDoll(int num)
    {
        // Any index outside 0 to Count minus 1 yields null instead of throwing.
        if ( mDollList.Count <= num )
        {
            return null;
        }
        if( num < 0 ) 
        {
            return null;
        }
        return mDollList[num];
    }
    public cMenuDoll GetEventDoll(int modelNo)
    {
        cMenuDoll doll = null;
        // Model number 0 selects the main doll; any other number n is turned into n*100+1 and
        // matched against DollModelNo, for example 3 becomes 301. The first match wins, and null
        // comes back if none matches.
        if (modelNo == 0)
        {
            doll = GetMainDoll();
        }
        else 
        {
            modelNo = modelNo*100 + 1;
            for (int i = 0; i < this.mDollList.Count; i++)
            {
                if (modelNo == this.mDollList[i].ParamInfo.DollModelNo)
                {
                    doll = this.mDollList[i];
                    break;
                }
            }
        }
        return doll;
    }


    //==========================================================
    // riginal. リスト内からメイン用ドールを得る.
    public void SetMainMenuDoll(cMenuDoll doll)
    {
        // Only sets the reference; no model is loaded or removed, unlike ChangeMainMenuDoll.
        mMainDoll = doll;
    }

    //==========================================================
    // riginal. リスト内からメイン用ドールを得る.
    public void SetMainMenuDoll(int uniqueId)
    {
        // Leaves mMainDoll unchanged when no doll has the given UniqueId.
        foreach(cMenuDoll a in mDollList)
        {
            if ( a.ParamInfo.UniqueId == uniqueId )
            {
                mMainDoll = a;
                break;
            }
        }
    }

    //==========================================================
    /// <summary>
    /// 現在表示しているメインドールを変更（リニューアル）するメソッド
    /// </summary>
    /// <param name="doll"></param>
    public void ChangeMainMenuDoll(cMenuDoll doll)
    {
        // Acts only if the doll is in the list; the old main model is deleted and the new one
        // loaded and hidden by CreateMainMenuDoll.
        foreach (cMenuDoll a in mDollList)
        {
            if( a == doll ) 
            {
                this.CreateMainMenuDoll(a);
                break;
            }
        }
    }

    //==========================================================
    /// <summary>
    /// 現在表示しているメインドールを変更（リニューアル）するメソッド
    /// </summary>
    /// <param name="uniqueId"></param>
    public void ChangeMainMenuDoll(int uniqueId)
    {
        // Same as the other overload but matches on UniqueId; an unknown id changes nothing.
        foreach (cMenuDoll a in mDollList)
        {
            if ( a.ParamInfo.UniqueId == uniqueId )
            {
                this.CreateMainMenuDoll(a);
                break;
            }
        }
    }

    //==========================================================
    // riginal. リスト内のメインドールを得る.
    public cMenuDoll GetMainDoll()
    {
        return mMainDoll;
    }

    //==========================================================
    // riginal. リスト全体を取得.
    public List<cMenuDoll> GetDollList()
    {
        // Returns the live list, so callers' changes affect this manager directly.
        return mDollList;
    }

    //==========================================================
    // riginal. ドールキャラのクラスを返す。
    public bool CheckMainDoll(cMenuDoll doll)
    {
        // Reference comparison, so passing null returns true while no main doll is set.
        if(mMainDoll == doll)
        {
        return true;
        }
        else
        {
        return false;
        }
    }

    //==========================================================
    // メインドール.
    public void ReLoadMainMenuDoll(int dollId)
    {
        // Only logs the list size and returns when there is no main doll.
        if (mMainDoll == null)
        {
            Debug.Log("ReLoadMainMenuDoll:" + mDollList.Count );
            return;
        }
        // The old model is deleted before loading the new one, and mannequin mode is cleared so
        // ReloadModel's comparison stays correct.
        mMainDoll.DeleteModel();

        mMainDoll.LoadModel( dollId, base.gameObject.transform );
        mMannequinMode = false;
    }

	public void ReLoadMainMenuDoll(bool bSnap = false)
    {
        if ( mMainDoll == null )
        {
            Debug.Log( "ReLoadMainMenuDoll:" + mDollList.Count );
            return;
        }
        // Reloads the same doll's model, passing the snapshot flag through to LoadModel.
        mMainDoll.DeleteModel();

        mMainDoll.LoadModel( base.gameObject.transform ,bSnap);
        mMannequinMode = false;
    }

    // メインドール.
    public void ReloadModel(bool bMannequinMode = false,bool bVisual=true)
    {
        if (mMainDoll == null)
        {
            return;
        }

        // XOR reloads only when the requested mode differs from the current one. For example,
        // current false with request true reloads as a mannequin with bSnap false, while a request
        // that matches the current mode does nothing.
        if (this.mMannequinMode ^ bMannequinMode)
        {
            mMainDoll.DeleteModel();

            bool bSnap = !bMannequinMode;
            mMainDoll.LoadModel( base.gameObject.transform, bSnap, bMannequinMode ,bVisual);
            this.mMannequinMode = bMannequinMode;
        }
    }

    public void PlayVoice(SoundController.VoiceSituation situation)
    {
        if (mMainDoll == null)
        {
            return;
        }

        // Forwards to the main doll and does nothing when none exists; AddExp below follows the
        // same rule.
        mMainDoll.PlayVoice(situation);
    }

    public void AddExp(int addExp)
    {
        if (mMainDoll == null)
        {
            return;
        }

        mMainDoll.AddExp(addExp);
    }


    // ドールのパーツ情報のリスト作成
    public List<cPartsInfo> GetPartsInfoList()
    {
        // Flattens the parts arrays of all dolls into one new list, skipping dolls that return
        // null.
        var infolist = new List<cPartsInfo>();
        foreach(cMenuDoll doll in this.mDollList)
        {
            var partsInfoArray = doll.GetPartsInfoList();
            if (partsInfoArray == null)
            {
                continue;
            }
            infolist.AddRange(partsInfoArray);
        }

        return infolist;
    }

    // ドールのパーツ情報再作成
    public void ReCreatePartsInfo( uint slotNo )
    {
        foreach( cMenuDoll doll in mDollList )
        {
            // Asks every doll's parameter equips to rebuild parts info for the given slot,
            // whichever doll holds it.
            doll.ParamInfo.ParamEquips.ReCreatePartsInfo( slotNo );
        }
    }


	//==========================================================
    // 現在アクティブなシーンのカメラ・３Dオブジェクトの表示を設定する.
    private cMenuDollManager.eSceneMenu GetSceneMenu( cSceneGroup.Group sceneGroup, string scene )
    {
        // 各シーンに合わせたカメラを設定するために、特定のシーンを見つける。
        eSceneMenu sceneMenu = eSceneMenu.None;

        // Linear scan through the table; a miss returns None.
        int sceneNum = mSceneMenu.Length;
        for ( int i=0; i < sceneNum; i++ )
        {
            if ( mSceneMenu[i].sceneGroup != sceneGroup )
            {
                continue;
            }
            if ( mSceneMenu[i].scene != scene )
            {
                continue;
            }
            sceneMenu = mSceneMenu[i].sceneMenu;
            break;
        }
        return sceneMenu;
    }

    // シーン開始時のドールとカメラの状態を設定する.
	private void SetDollStateSceneStart( cMenuDollManager.eSceneMenu sceneMenu )
    {
        var context = cSceneLoader.GetContext();
        // Applies the doll pose and camera preset for the scene. DressUp, DressSelect and Event
        // leave both as they are, and Staging turns the main camera off.
        switch(sceneMenu)
        {
            case eSceneMenu.Home:
                // Within Home, only the "Menu" scene poses the doll; "LoginCheck" moves only the
                // camera.
                if (context.sceneCurrent == "Menu")
                {
                    this.SetMainDollInfo(cDollPos, cDollRot, mMotId, cEyePos2);
                }
                this.SetMainCameraInfo(true, 50f, cCamPos, cCamRot);
                break;

            case eSceneMenu.TutorialEnd:
            case eSceneMenu.FixAccount:
                this.SetMainCameraInfo(true, 50f, cCamPos, cCamRot);
                break;

            case eSceneMenu.MissionResult:
                this.SetMainCameraInfo(true, 50f, cCamPos, cCamRot);
                break;

            case eSceneMenu.StagingResult:
                this.SetMainDollInfo(cDollPos4, cDollRot4, mMotId, cEyePos);
                this.SetMainCameraInfo(true, 50f, cCamPos5, cCamRot5);
                break;

            case eSceneMenu.Doll:
            case eSceneMenu.Dress:
                this.SetMainDollInfo(cDollPos3, cDollRot3, mMotId, cEyePos);
                this.SetMainCameraInfo(true, 50f, cCamPos3, cCamRot3);
                break;

            // ドレスアップシーンはカメラ位置が不確定なので保留。
            case eSceneMenu.DressUp:
            case eSceneMenu.DressSelect:
                break;

            case eSceneMenu.Staging:
                this.SetMainDollInfo(cDollPos, cDollRot, mMotId, cEyePos);
                this.SetMainCameraInfo(false);
                break;

            case eSceneMenu.Rating:
                this.SetMainCameraInfo(true, 50f, cCamPos, cCamRot);
                break;

            case eSceneMenu.Event:
                break;
        }

        // Runs for every scene menu, including None, whenever a main doll with a character exists:
        // dynamic bones are switched off and then back on after the pose has been applied.
        if (mMainDoll != null)
        {
            var chr_ = mMainDoll.GetCharacter();
            if (chr_ != null)
            {
                chr_.SettingDynamicBoneEnabled(false);
                chr_.SettingDynamicBoneEnabled(true);
            }
        }
    }

    // メインドール情報を設定する.
    private void SetMainDollInfo(bool bActive)
    {
        if (mMainDoll != null)
        {
            // Changes visibility only; position and animation stay as they are.
            mMainDoll.SetVisibleDoll(bActive);
        }
    }

    // メインドール情報を設定する.
    private void SetMainDollInfo(Vector3 pos, Quaternion rot, int modId, Vector3 eyePos)
    {
        // -------------------------------------------
        // アニメーションを再生する.
        // -------------------------------------------
        if (mMainDoll != null)
        {
            // Activates and shows the doll, moves it, and restarts the animation before aiming the
            // eyes; nothing happens when there is no main doll.
            mMainDoll.SetActiveDoll(true);
            mMainDoll.SetVisibleDoll(true);
            mMainDoll.SetPosition(pos);
            mMainDoll.SetRotation(rot);
            mMainDoll.PlayAnimation(modId);

            // 目線の注視点を調整.
            var chr = mMainDoll.GetCharacter();
            if (chr != null)
            {
                var look = chr.GetEyeTarget();
                if (look != null)
                {
                    // Sets the eye target's world position, not its local position.
                    look.transform.position = eyePos;
                }
            }
        }
    }

    // メインカメラ情報を設定する.
    private void SetMainCameraInfo(bool bActive)
    {
        // Turns the camera object on or off without changing its field of view or transform.
        if (mMainCamera != null)
        {
            mMainCamera.gameObject.SetActive(bActive);
        }
    }

    // メインカメラ情報を設定する.
    private void SetMainCameraInfo(bool bActive, float fov, Vector3 pos, Quaternion rot)
    {
        if (mMainCamera != null)
        {
            // The camera is activated before its settings are applied; position and rotation are
            // local to the camera's parent.
            mMainCamera.gameObject.SetActive(bActive);
            mMainCamera.fieldOfView = fov;
            cMenuBg.Fov(fov);
            mMainCamera.transform.localPosition = pos;
            mMainCamera.transform.localRotation = rot;
        }
	}

    // ドール達の表示を設定する.
    private void SetDollStateSceneEnd( cSceneGroup.Group sceneCurrentGroup, eSceneMenu sceneMenu )
    {
        // Runs with the menu of the scene being left and the group being entered; the doll is
        // hidden unless one of the cases below applies.
        if(mMainDoll==null) 
        {
            return;
        }

        if ( sceneMenu == eSceneMenu.None )
        {
            return;
        }

        if ( sceneMenu == eSceneMenu.Event )
        {
            return;
        }
        // Leaving DressUp keeps the doll shown only when the new scene is in the Doll group;
        // leaving DressSelect always keeps it.
        if ( ( sceneMenu == eSceneMenu.DressUp ) && ( sceneCurrentGroup == cSceneGroup.Group.Doll ) )
        {
            return;
        }
        if ( sceneMenu == eSceneMenu.DressSelect )
        {
            return;
        }
        mMainDoll.SetVisibleDoll(false);
    }


    //==========================================================
    // riginal.
    public void SceneStart(cSceneGroup.Group sceneGroup,  string scene)
    {
        // Ignored unless the loaded Unity level is named "menu".
        if (!Application.loadedLevelName.Equals("menu"))
        {
            return;
        }

        // Usually a no-op after the first successful build, because a main doll already exists.
        CreateMenuDollAll();
        CreateMenuStage();

        eSceneMenu sceneMenu = this.GetSceneMenu( sceneGroup, scene );
        this.SetDollStateSceneStart( sceneMenu );
    }

    // riginal.
    public void SceneEnd(cSceneGroup.Group sceneCurrentGroup, cSceneGroup.Group sceneFromGroup,  string sceneFrom)
    {
        if (!Application.loadedLevelName.Equals("menu"))
        {
            return;
        }

        CreateMenuStage();

        // Looks up the scene being left, not the one entered, and passes the new group for the
        // DressUp rule.
        eSceneMenu sceneMenu = this.GetSceneMenu( sceneFromGroup, sceneFrom );
        this.SetDollStateSceneEnd( sceneCurrentGroup, sceneMenu );
    }

    // riginal.
    public int GetMenuDollIndex( cMenuDoll menuDoll )
    {
        // Index of the doll by reference in mDollList, or -1 when it is absent.
        int num = GetMenuDollNum();
        for ( int i=0; i < num; i++ )
        {
            cMenuDoll doll = GetMenuDoll( i );
            if ( doll == menuDoll )
            {
                return i;
            }
        }

        return -1;
    }

    // riginal.
    private void AddEquipped(List<uint> list0, uint slotNo )
    {
        // Slot number 0 is treated as empty and never recorded; duplicates are added once.
        if ( slotNo == 0 )
        {
            return;
        }
        if (list0.Contains( slotNo ) )
        {
            return;
        }
        list0.Add( slotNo );
    }

    // riginal.
    public List<uint> GetEquippedSlots()
    {
        var list = new List<uint>();
        UserDollData dollBase = null;
        list.Clear();

        // Collects the twelve parts and over slots of every doll, so a slot equipped by two dolls
        // still appears once.
        foreach( cMenuDoll doll in mDollList )
        {
            {
                // Reads DollData directly without a null check.
                dollBase = doll.DollData;
                AddEquipped( list, dollBase.bodyPartsSlot );
                AddEquipped( list, dollBase.armPartsSlot );
                AddEquipped( list, dollBase.legPartsSlot );
                AddEquipped( list, dollBase.hairPartsSlot );
                AddEquipped( list, dollBase.extendPartsSlot_1 );
                AddEquipped( list, dollBase.extendPartsSlot_2 );
                AddEquipped( list, dollBase.bodyOverSlot );
                AddEquipped( list, dollBase.armOverSlot );
                AddEquipped( list, dollBase.legOverSlot );
                AddEquipped( list, dollBase.hairOverSlot );
                AddEquipped( list, dollBase.extendOverSlot_1 );
                AddEquipped( list, dollBase.extendOverSlot_2 );
            }
        }
        return list;
    }


    //==========================================================
    private void AddUsedSlots(List<uint> usedList, cMenuDollEquipInfo equip0)
    {
        uint pos;

        // Null entries in the Info array are skipped; a slot already in the list is logged as an
        // error but still added again.
        var infos = equip0.Info;
        for( int i=0; i < infos.Length; i++) 
        {
            if (infos[i] == null)
            {
                continue;
            }
            pos = infos[i].SlotNo;
            if (usedList.Contains(pos))
            {
                Debug.LogError("equip multiple. slot:" + pos);
            }
            usedList.Add(pos);
        }
    }

    //==========================================================
    //使用しているパーツを収集し集計する(別々のキャラで使っていないか確認)
    public void CollectUsedSlot()
    {
        // Works through the manager found by name instead of this instance, and replaces both
        // collections with new ones on each call.
        cMenuDollManager manager = GetManager();

        m_usedDict = new Dictionary<string, List<uint>>();
        m_usedDict.Clear();
        m_usedList = new List<uint>[2];
        m_usedList[0] = new List<uint>();
        m_usedList[0].Clear();
        m_usedList[1] = new List<uint>();
        m_usedList[1].Clear();

        cMenuDoll  mainDoll = manager.GetMainDoll();
        int        length   = manager.GetMenuDollNum();
        for (int i = 0; i < length; i++)
        {
            cMenuDoll  doll   = manager.GetMenuDoll(i);
            string     dollId = doll.DollData.dollId;
            var        list   = new List<uint>(); 

            cMenuDollParameterInfo info = doll.ParamInfo;
            this.AddUsedSlots(list, info.ParamEquips);
            this.AddUsedSlots(list, info.VisualEquips);

            // Only the main doll's slots go into m_usedList, split into parameter slots at index 0
            // and visual slots at index 1.
            if (doll == mainDoll)
            {
                this.AddUsedSlots(m_usedList[0], info.ParamEquips);
                this.AddUsedSlots(m_usedList[1], info.VisualEquips);
            }

            // A repeated dollId is logged and skipped, so the first doll with that id keeps its
            // entry.
            if (m_usedDict.ContainsKey(dollId))
            {
                Debug.LogError("same-character. " + dollId);
                continue;
            }
            m_usedDict.Add( dollId, list );
        }
    }

    /// <summary>
    /// Returns the dollId of the first entry, in dictionary enumeration order, whose slots include
    /// the number, or an empty string if none does; CollectUsedSlot must have run first, since
    /// m_usedDict is null until then.
    /// </summary>
    public string EquippedChr(uint nSlotNo)
    {
        foreach (var kvp in this.m_usedDict)
        {
            string     chrname = kvp.Key;
            List<uint> list    = kvp.Value;

            foreach (var elem in list)
            {
                if (elem == nSlotNo)
                {
                    return chrname;
                }
            }
        }
        return string.Empty;
    }

    //==========================================================
    public void SetHelperDataList(List<GetDollHelper.Helper> helperList)
    {
        // Stores the list reference itself in a static field shared by every instance; the other
        // helper methods need this call first, because sHelperList starts as null.
        sHelperList = helperList;
    }

    public void SetHelperDataList(uint dollPid, string helperId = null,SetDollHelper.SetDollHelperResult setDollResult = null)
    {
        // Only the first helper with this pid is removed. A non-null result then adds a fresh
        // record, while a null result just removes it.
        var helper = sHelperList.Find(delegate(GetDollHelper.Helper x)
        {
            return x.dollPid == dollPid;
        });

        if (helper != null)
        {
            sHelperList.Remove(helper);
        }

        if (setDollResult != null)
        {
            helper = new GetDollHelper.Helper();
            helper.dollPid = dollPid;
            helper.helperId = helperId;
            helper.publicUserData = setDollResult.publicUserData;
            helper.dollSnapshotData = setDollResult.userDollSnapshotData;
            sHelperList.Add(helper);
        }
    }

    public GetDollHelper.Helper GetHelperData(uint pid)
    {
        // Returns the first helper whose dollPid matches, or null.
        var helper = sHelperList.Find(delegate(GetDollHelper.Helper helper_)
        {
            return helper_.dollPid == pid;
        });

        return helper;
    }

    public bool CheckHaveHelperData(string gameuserId)
    {
        // Matches on helperId instead of pid.
        var helper = sHelperList.Find(delegate(GetDollHelper.Helper helper_)
        {
            return helper_.helperId == gameuserId;
        });

        return (helper != null);
    }

    public cPartsInfo GetHelperBodyPartsInfo(uint pid)
    {
        var helper = GetHelperData(pid);
        // Returns null at whichever level is missing: the helper, its snapshot, or the snapshot's
        // parts detail.
        if (helper == null)
        {
            return null;
        }
        if (helper.dollSnapshotData == null)
        {
            return null;
        }
        if (helper.dollSnapshotData.partsDetail == null)
        {
            return null;
        }

        return helper.dollSnapshotData.GetPartsInfo(cDressType.eDressType.Body);
    }

    public GetDollHelper.Helper GetMainDollHelperData()
    {
        // Uses the main doll's DollPid as the helper key, and returns null when there is no main
        // doll.
        var doll = GetMainDoll();
        if (doll == null)
        {
            return null;
        }
        return GetHelperData(doll.ParamInfo.DollPid);
    }

    public cPartsInfo GetMainDollHelperBodyParts()
    {
        // Same lookup as GetMainDollHelperData, narrowed to the helper's body parts through
        // GetHelperBodyPartsInfo.
        var doll = GetMainDoll();
        if (doll == null)
        {
            return null;
        }
        return GetHelperBodyPartsInfo(doll.ParamInfo.DollPid);
    }
}

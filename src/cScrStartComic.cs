/*
 * Builds the start comic screen from a bundled prefab and starts the Comic tutorial when the comic
 * finishes. In the starting phase, the prefab is instantiated without the (Clone) suffix and
 * placed under the Home panel, and every page manager in it gets this scene as Parent. OnFinished
 * destroys the root before starting the tutorial.
 */
using UnityEngine;

using Common;
using Common.Game;


[AddComponentMenu("obrerix/StartComic/cScrStartComic")]
public class cScrStartComic : cScene
{
    private string c_strPrefabPath = "StartComic/StartComic_Prefabs/StartComic";

    private GameObject LoadUiPrefab(string strPath)
    {
        // The second path segment is the bundle and the last is the object, so
        // StartComic/StartComic_Prefabs/StartComic loads StartComic from StartComic_Prefabs.
        string[] strPathArr = strPath.Split( new char[] { '/' } );
        string strBundleName = strPathArr[1];
        string strObjName = strPathArr[strPathArr.Length - 1];

        var script = new FactoryAssetFromAssetBundle<GameObject>();
        GameObject asset = script.load( strBundleName, strObjName );
        if( asset == null ) {
            Debug.LogError( "no StartComic-data." );
        }

        asset = Instantiate( asset ) as GameObject;

        return asset;
    }

    private void SetupUiResource()
    {
        GameObject objUiPrefab = LoadUiPrefab( c_strPrefabPath );
        objUiPrefab.name = objUiPrefab.name.Replace( "(Clone)", string.Empty );

        GameObject objCanvas = GameObject.Find( "/UI_2D/Camera/Anchor/Panel/Home" );
        if( objCanvas == null ) {
            Debug.LogError( "no-root." );
            return;
        }

        cGameObjectUtl.SetParent( objUiPrefab, objCanvas, false );  //  親情報設定

        // Inactive children are included, so managers on hidden pages also get their Parent.
        cStartComicPageManager[] objPageManagers = objUiPrefab.GetComponentsInChildren<cStartComicPageManager>( true );
        foreach( cStartComicPageManager objPageManager in objPageManagers ) {
            if( objPageManager == null ) { continue; }

            objPageManager.Parent = this;
        }
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage( listener );

        SetupUiResource();
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage( listener );

        cScrDedicatedLoading.EndScene();
    }

    private void OpenDollChangeMenu()
    {
        //  ルートオブジェクトの非アクティブ破棄
        InitRoot( "Home/StartComic" );
        Destroy( m_root );
        this.m_root = null;
        // Unused assets are unloaded after the root is destroyed, so the comic's resources can be
        // released before the tutorial starts.
        Resources.UnloadUnusedAssets();

        SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Comic);
    }

    public void OnFinished()
    {
        OpenDollChangeMenu();
    }
}

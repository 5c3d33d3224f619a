/*
 * Plays the gacha draw animation between the list and the result. At start it hides the main
 * camera and the header and footer, loads the result from GACHA_RESULT, and loads the demo prefab
 * named after the result's act type, starting it with end and skip callbacks. Update watches the
 * flag those callbacks set, then changes to GachaResult when more than one item was drawn and
 * otherwise back to GachaList. The ending phase tears down the demo and reactivates the camera,
 * and also the header and footer when the draw yielded items. BGM volume is scaled at boot and
 * scaled back at shutdown.
 */
using UnityEngine;

public class cScrGachaStaging : cScene
{
    /// <summary>
    /// Passed at boot and inverted at shutdown: 0.5 going in, then 1 / 0.5 = 2 going out.
    /// </summary>
    private const float cVolumeRate = 0.5f;

	public  cButtonEvent[]  mGachaButtonList;

    /// <summary>
    /// 演出にアクセスできる。
    /// </summary>
    private bool                m_end_demo;

    /// <summary>
    /// ガチャ結果
    /// </summary>
    private cGachaResultInfo    m_result;

	/// <summary>
	/// マジロ演出の本体
	/// </summary>
	private cGachaDemoBase      m_demo;

	/// <summary>
	/// マジロのゲームオブジェクト
	/// </summary>
	private GameObject          m_demo_obj;

    private GameObject          m_camera;


    /// <summary>
    /// ガチャ結果の読み込み
    /// </summary>
    private void LoadParameters()
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();

       
        object ResultInfo = storage.Load(Common.Game.Const.eTemporaryStorage.GACHA_RESULT);
        if (ResultInfo != null)
        {
            // The entry is only read here, not removed; RemoveDemo decides whether it stays for
            // GachaResult.
            m_result = ResultInfo as cGachaResultInfo;
        }
    }

	/// <summary>
	/// 演出の生成
	/// </summary>
	private void PrepareDemo()
	{
        // For example, an ActType of 3 loads "demo_3" from the GachaDemo bundle.
        string ActName = "demo_" + m_result.ActType;
        m_demo_obj = LoadDemoPrefab( ActName);

        InitRoot("Gacha");
    
        cGameObjectUtl.SetParent(m_demo_obj, m_root, false);

        //デモはIdleにアタッチされているので、みつける
        m_demo = cGameObjectUtl.Component<cGachaDemo_5>(m_demo_obj);
        if(m_demo==null) {
            Debug.LogError( "no component.");
        }

        m_demo.SetCallback(this.cbEndDemo);   // 演出終了通知のコールバック設定
        m_demo.SetCallback3(this.cbSkipDemo); // SKIP通知のコールバック設定

        m_demo.SetData(m_result);

        // Cleared before StartDemo so that a callback fired during the start still counts.
        m_end_demo = false;
        m_demo.StartDemo();

        
	}
    public void cbEndDemo() {
        m_end_demo = true;
    }
    /// <summary>
    /// End and skip both only set the flag, so both lead to the same scene change.
    /// </summary>
    public void cbSkipDemo() {
        m_end_demo = true;
    }

    /// <summary>
    /// シーン生成リクエスト
    /// </summary>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
        SoundController.Instance.SetVolumeBGM(mBgmSituation, cVolumeRate);
    }

    /// <summary>
    /// シーン開始リクエスト
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        //なぎさカメラ無効化
        {
            m_camera = Camera.main.gameObject;
            // The camera object is kept in m_camera so that RemoveDemo can activate it again.
            m_camera.SetActive(false);
        }

        //現在表示しているヘッダフッタを消去
        cSceneLoader pManSL = cSceneLoader.GetMan();
        pManSL.EndScene(cSceneGroup.Group.Navigation, "Header");
        pManSL.EndScene(cSceneGroup.Group.Navigation, "Footer");


		// アトラス読み込みステ
		cAtlasManager.eSceneType atlasType = cAtlasManager.eSceneType.DollStaging;
		cAtlasManager.GetManager().SetMenuTexture(atlasType);

        // The result has to be loaded before PrepareDemo, which reads m_result.ActType.
        LoadParameters();
		PrepareDemo();
    }

    /// <summary>
    /// シーン停止リクエスト
    /// </summary>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
        SoundController.Instance.SetVolumeBGM(mBgmSituation, 1 / cVolumeRate);
    }

    /// <summary>
    /// シーン終了直前
    /// </summary>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
        RemoveDemo();
    }

    private void Update()
    {
        if(m_end_demo==false) return;
        
        OpenGachaResult();
    }

    /// <summary>
    /// 演出オブジェクトの始末。
    /// </summary>
    private void RemoveDemo()
	{
        // For a multi-item draw the entry is kept so that GachaResult can load it, while for a
        // single item it is removed here; for example, 10 items keep it and 1 item drops it.
        if (IsMultiItem() == false)
        {
            SingletonFactory<cTemporaryStorage>.getInstance().Remove(Common.Game.Const.eTemporaryStorage.GACHA_RESULT);
        }

		// 装飾物の削除(削除忘れるからとりあえず消すようにした)
		GameObject dummyObj = GameObject.Find("UI_2D/Camera/Anchor/Panel/Gacha/gacha03");
		if(dummyObj != null)
		{
			dummyObj.transform.parent = null;
			Destroy(dummyObj);
		}

        m_demo.ForceDestroyCharacter();
		Destroy(m_demo_obj);
        m_demo_obj = null;

        // Header and footer are restarted only when the result holds at least one item.
        if(SucceededGachaRequest() == true)
        {   //ガチャの要求かヘッダー・フッタを復帰させる
            cSceneLoader man = cSceneLoader.GetMan();

            man.StartScene(cSceneGroup.Group.Navigation, "Header");
            man.StartScene(cSceneGroup.Group.Navigation, "Footer");
        }

        //なぎさのカメラを復帰
        m_camera.SetActive(true);
	}

    private void OpenGachaResult()
    {
        if (IsMultiItem() == true)
        {
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Gacha, "GachaResult");
        }
        else
        {
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Gacha, "GachaList");
        }
    }


	/// <summary>
	/// 複数アイテムか否かを判定する。
	/// </summary>
	/// <returns>複数アイテム</returns>
	private bool IsMultiItem()
	{
		// More than one item counted with false means multi; one or zero items does not.
		return (1 < m_result.CountItems(false));
	}

	protected GameObject LoadDemoPrefab(string strFile)
	{
        GameObject prefab = null;
		GameObject obj    = null;

        string strBundle;

		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();

        {
		    strBundle = "gacha-bundle : " + strFile;
            prefab = factory.load<GameObject>( "GachaDemo", strFile);
			Debug.Log("----- Gacha-Demo : " + strBundle );
        }

        // A failed load is logged with the bundle label, and null is returned.
        if(prefab==null) {
            Debug.LogError("Gacha-Demo Load failed. " + strBundle);
            return null;
		}
        //prefab作成
        obj = Object.Instantiate(prefab) as GameObject;
		
        return obj;
	}

    private bool SucceededGachaRequest()
    {

        if (m_result == null)
        {
            return false;
        }
        if (m_result.GachaResult == null)
        {
            return false;
        }
        // CountItems(true) must be positive; zero or a negative count is treated as a failed
        // request.
        if (m_result.CountItems(true) <= 0)
        {
            return false;
        }
        return true;
    }

}

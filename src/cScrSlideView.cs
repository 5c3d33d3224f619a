/*
 * Shows a tutorial slide sequence. A tab-separated data asset gives each step a title text id,
 * slide page, character sprite and balloon text id, and a scroll view shows the slide pictures.
 * The boot phase resets page, timer and skip flag; start notify loads the data, builds the slides,
 * binds the buttons and shows step 0. SceneUpdate re-enables the tap button once
 * mTapIntervalSecond has passed, each accepted Tap advances mCount, and passing the last step or
 * skipping calls End. End notify unloads the slide atlas texture and the menu texture.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアルスライド画面.
/// </summary>
public class cScrSlideView : cScene
{
    #region 開放情報記載用クラス

    /// <summary>
    /// チュートリアルスライド記述用クラス.
    /// </summary>
    [System.Serializable]
    public class cTutorialSlideData
    {
        /// <summary>タイトル情報.</summary>
        public string mInfoTitle;
        /// <summary>ページ情報.</summary>
        public string mInfoPage;
        /// <summary>キャラ情報.</summary>
        public string mInfoChara;
        /// <summary>文言情報.</summary>
        public string mInfoText;
    };

    #endregion 開放情報記載用クラス

    /// <summary>
    /// ボタンイベント設定.
    /// </summary>
    public cScene.cButtonEvent[] mSlideViewButtonList;

    /// <summary>
    /// 開始ページ.
    /// </summary>
    private int mPage = -1;

    /// <summary>
    /// タップ受け付けインターバル.
    /// </summary>
    public float mTapIntervalSecond = 0.5f;

    /// <summary>
    /// 解放情報リスト.
    /// </summary>
    private List<cTutorialSlideData> mSlideDataList = new List<cTutorialSlideData>();

    /// <summary>
    /// 解放スライドテキスト.
    /// </summary>
    private List<string> mViewNameList;

    /// <summary>チュートリアル文言.</summary>
    private string mTutorialLabel = "/Anchor(center)/center_scale/Other/Sprite(tutorial_balloonBG)/tutorial_font(text)";

    /// <summary>チュートリアルSDキャラ.</summary>
    private string mTutorialSDChara = "Sprite(tutorial_SDChar)";

    /// <summary>ウィンドウ.</summary>
    private string mTutorialWindow = "/Anchor(center)/center_scale/cmn_window01";

    /// <summary>チュートリアルボタン.</summary>
    private string mTutorialButton = "Sprite (tutorial_button01)";

    /// <summary>チュートリアル画像.</summary>
    private string mTutorialOthers = "/Anchor(center)/center_scale/Other";

    /// <summary>スライドビュー情報.</summary>
    private cSlideInfoView mInfoView;

    /// <summary>設定アトラス参照用.</summary>
    private UIAtlas mCurrentAtlas;
    //	自動削除指定がなされたアトラスのため
    //	Instanitateしたオブジェクトとして取得しないと
    //	参照にセットした時点で削除されてしまう

    /// <summary>カウント.</summary>
    private int mCount = 0;

    /// <summary>経過時間.</summary>
    private float mTime = 0;

    /// <summary>タップしたボタンオブジェクト.</summary>
    private GameObject mTutorialButtonObj = null;

    /// <summary>スキップ.</summary>
    private bool onSkip = false;

    /// <summary>
    /// スライドビュー中か.
    /// </summary>
    public static bool IsActiveSlideView
    {
        get
        {
            // Lets other code ask whether this scene is active in the Home group.
            return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Home,
                                                       "SlideView");
        }
    }

    /// <summary>
    /// スライドビュー文言の変更.
    /// </summary>
    /// <param name="text">変更後の文言</param>
    private void UpdateText(string text)
    {
        // The label path is relative to the first GUI object name; a missing label leaves the text
        // unchanged.
        UILabel label = FindUILabel(mGUIObjectNames[0] + mTutorialLabel);

        if (label == null)
        {
            return;
        }

        label.text = text;
    }

    /// <summary>
    /// シーン起動フェイズで待機するメッセージ,.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // These resets run on every boot, while mCount is reset later in SceneStartNortifyMessage.
        base.ListenSceneBootPhaseWaitMessage(listener);

        // 開始位置初期化
        mPage = -1;
        // 経過時間初期化
        mTime = 0.0f;
        // スキップ判定初期化
        onSkip = false;

        // Cleared so the end notify phase unloads only an atlas created by SetSlide in this run.
        mCurrentAtlas = null;
        cAtlasManager manager = cAtlasManager.GetManager();
        if(manager != null)
        {
            manager.SetMenuTexture(cAtlasManager.eSceneType.TutorialSlide);
        }
    }

    /// <summary>
    /// シーンスタート時の通知メッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        mCount = 0;

        // Init must come before ViewUpdate, since it fills mSlideDataList, which ViewUpdate
        // indexes with mCount, set to 0 just above.
        Init();

        // ボタンのイベントを設定.
        foreach (cScene.cButtonEvent data in mSlideViewButtonList)
        {
            // Button names are used as full paths here, unlike the lookups built on the first GUI
            // object name.
            cButtonUtl.AddButtonEvent(data.buttonName, this, data.methodName);
        }

        ViewUpdate();
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        cAtlasManager manager = cAtlasManager.GetManager();

        // The texture behind the atlas from SetSlide is unloaded first, then the tutorial menu
        // texture set up in the boot phase.
        if(mCurrentAtlas != null)
        {
            // アトラスのテクスチャを削除
            Material mat = mCurrentAtlas.spriteMaterial;
            if(mat != null)
            {
                Texture tex = mat.mainTexture;
                if(tex != null)
                {
                    Resources.UnloadAsset(tex);
                }
            }
        }

        if(manager != null)
        {
            manager.DeleteTexture(cAtlasManager.eSceneType.TutorialSlide);
        }

    }

    /// <summary>
    /// 更新.
    /// </summary>
	protected override void SceneUpdate()
	{
        // チュートリアルタップ可能時間計測
        if(CheckTapInterval() == false)
        {
            // Time accumulates only until it passes the interval; after that, each frame
            // re-enables the button collider, which Tap disables again.
            mTime += Time.deltaTime;
        }
        else
        {
            // チュートリアルボタンオブジェクト取得
            if(mTutorialButtonObj != null)
            {
                // 一定時間経過後にチュートリアルを進める
                mTutorialButtonObj.collider.enabled = true;
            }
        }
	}

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init()
    {
        // チュートリアルボタンオブジェクト取得
        mTutorialButtonObj = GameObject.Find(mTutorialButton);

        // チュートリアルデータ取得
        SetTutorialData();

        // スライド設定
        SetSlide();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private void End()
    {
        // mCount is zero-based, so mCount + 1 is the number of steps seen: skipping on the first
        // step logs 1. This branch does not call EndScene.
        if (cUserDataManager.GetManager().IsFixedAccount() == false)
        {
            // チュートリアル中の場合、ログを書き出してステータスをNONEに変更
            TutorialLogWrite(SingletonBehaviour<cTutorial>.Instance.GetProgress(), onSkip, mCount + 1);
            SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.None);
        }
        else
        {
            // リストを閉じる
            cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "SlideView");
        }

        // Both branches then clear the lists, drop the button reference and empty the slide view.
        if (mSlideDataList != null)
        {
            mSlideDataList.Clear();
        }

        if (mViewNameList != null)
        {
            mViewNameList.Clear();
        }

        mTutorialButtonObj = null;

        cSlideInfoView view = GetSlideInfoView();
        if (view == null)
        {
            return;
        }

        view.DeleteScrollObjectAll(false);
    }

    /// <summary>
    /// スライド設定.
    /// </summary>
    private void SetSlide()
    {
        // The atlas name and picture list come from the current tutorial state.
        string strAtlasName = SingletonBehaviour<cTutorial>.Instance.GetSlideViewAtlasName();


        // チュートリアルスライド用テキスト初期化
        SetTutorialViewList();

        cSlideInfoView view = GetSlideInfoView();
        if (view == null)
        {
            return;
        }

        // Emptied first so slides from an earlier setup do not remain.
        view.DeleteScrollObjectAll(false);

        // The atlas is used for every slide below and kept so the end notify phase can unload its
        // texture.
        mCurrentAtlas = view.CreateAtlas(strAtlasName);

        if (mViewNameList != null)
        {
            for (int i = 0; i < mViewNameList.Count; i++)
            {
                view.SetViewList(mViewNameList[i], mCurrentAtlas);
            }
        }

        // Start page, scroll position and skip-sprite event are set only after all slides are
        // added.
        view.SetStartPage(mPage);
        view.InitScrollViewPosion();
        view.SetSkipSpriteEvent();
    }

    /// <summary>
    /// スライドインフォビュー取得.
    /// </summary>
    /// <returns>スライドインフォビュー.</returns>
    private cSlideInfoView GetSlideInfoView()
    {
        // Cached after the first lookup; an existing cSlideInfoView is reused, otherwise one is
        // added to the first UIScrollView's GameObject, and null is returned if neither exists.
        if (mInfoView != null)
        {
            return mInfoView;
        }

        GameObject obj = FindUIObject(mGUIObjectNames[0]);
        if (obj == null)
        {
            return null;
        }

        mInfoView = obj.GetComponentInChildren<cSlideInfoView>();
        if (mInfoView != null)
        {
            return mInfoView;
        }

        UIScrollView scrollView = obj.GetComponentInChildren<UIScrollView>();
        if (scrollView == null)
        {
            return null;
        }

        mInfoView = scrollView.gameObject.AddComponent<cSlideInfoView>();

        return mInfoView;
    }

    /// <summary>
    /// チュートリアルスライド用テキスト取得.
    /// </summary>
    private void SetTutorialData()
    {
        if (mSlideDataList != null)
        {
            mSlideDataList.Clear();
        }

        // The data path depends on the current tutorial and is loaded from the Data folder of the
        // asset bundles.
        string path = SingletonBehaviour<cTutorial>.Instance.GetSlideDataPath();

        var script = new FactoryAssetFromAssetBundle<TextAsset>();
        string strFolderName = "Data";
        var asset = script.load(strFolderName, path);
        if (asset == null)
        {
            return;
        }

        string str = asset.text;
        string[] strTable = str.Split('\n');

        foreach (string tmp in strTable)
        {
            if (string.IsNullOrEmpty(tmp) == true)
            {
                continue;
            }

            string[] strCut = tmp.Split('\t');

            cTutorialSlideData data = new cTutorialSlideData();

            data.mInfoTitle = strCut[0];
            data.mInfoPage = strCut[1];
            data.mInfoChara = strCut[2];
            data.mInfoText = strCut[3];

            if (mSlideDataList != null)
            {
                mSlideDataList.Add(data);
            }
        }

        // The text asset is unloaded once parsed, since only mSlideDataList is used afterwards.
        Resources.UnloadAsset(asset);
        asset = null;
    }

    /// <summary>
    /// チュートリアルスライド用画像(テキスト)情報.
    /// </summary>
    private void SetTutorialViewList()
    {
        string path = null;

        path = SingletonBehaviour<cTutorial>.Instance.GetSlidePicturePath();

        // The picture names come from the text manager for the current tutorial's path.
        mViewNameList = cMenuTextManager.GetManager().GetTutorialViewList(path);
    }

    /// <summary>
    /// スキップ.
    /// </summary>
    private void Skip()
    {
        // Set before End so the log records the exit as a skip.
        onSkip = true;

        End();
    }

    /// <summary>
    /// タップ.
    /// </summary>
    private void Tap()
    {
        // 一定時間経過していなければ抜ける
        if (CheckTapInterval() == false)
        {
            // Taps are ignored until more than mTapIntervalSecond has been counted since the last
            // accepted tap or the boot.
            return;
        }

        if (mSlideDataList == null)
        {
            return;
        }

        // 経過時間,コールバック呼び出し,タップ可能フラグをそれぞれクリア
        mTutorialButtonObj.collider.enabled = false;
        mTime = 0.0f;
        mCount++;

        // mCount now names the next step, so with 3 data rows the third accepted tap ends the
        // tutorial.
        if (mCount >= mSlideDataList.Count)
        {
            // タップ上限に達した場合終了
            End();
            return;
        }
        
        // Text, character and title change before the slide moves, and the move uses the new
        // step's page column, not mCount.
        ViewUpdate();

        // スライド移動
        mInfoView.OnTap(int.Parse(mSlideDataList[mCount].mInfoPage));
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void ViewUpdate()
    {
        // Title and balloon columns are text ids passed through cText.get, while the character
        // column is used directly as a sprite name.
        if (mSlideDataList == null)
        {
            return;
        }

        // 吹き出し表示変更
        UpdateText(cText.get(int.Parse(mSlideDataList[mCount].mInfoText)));

        // SDキャラ表示変更
        SdCharaUpdate(mSlideDataList[mCount].mInfoChara);

        // ウィンドウ上部表示変更(ラベル)
        SlideTitleUpdate(cText.get(int.Parse(mSlideDataList[mCount].mInfoTitle)));
    }

    /// <summary>
    /// SDキャラ表示変更.
    /// </summary>
    /// <param name="spritePath">SDキャラ</param>
    private void SdCharaUpdate(string spritePath)
    {
        // The character sprite is found by name across the whole scene, not under the GUI root.
        GameObject charaObj = GameObject.Find(mTutorialSDChara);
        if (charaObj == null)
        {
            return;
        }

        // 指定したスプライトに変更
        UISprite sprite = charaObj.GetComponent<UISprite>();
        sprite.spriteName = spritePath;
    }

    /// <summary>
    /// ウィンドウ上部表示変更(ラベル).
    /// </summary>
    /// <param name="text">変更後の文言</param>
    private void SlideTitleUpdate(string text)
    {
        GameObject window = FindUIObject(mGUIObjectNames[0] + mTutorialWindow);
        if (window == null)
        {
            return;
        }

        // The title label is found by name among the window's children and set through cNguiUtl.
        GameObject label = cGameObjectUtl.FindInChildren(window, "cmn_font(title)");
        cNguiUtl.SetLabel(label, text);
    }

    /// <summary>
    /// 経過時間判定.
    /// </summary>
    /// <returns>判定結果.</returns>
    private bool CheckTapInterval()
    {
        // Strictly greater, so with a 0.5 interval a time of exactly 0.5 still blocks a tap.
        return (mTime > mTapIntervalSecond);
    }

    /// <summary>
    /// 共通アトラス.
    /// </summary>
    private void SetCommonAtlas()
    {
        // Loads the new_tutorial_common atlas from the Help bundle and assigns it to every
        // UISprite under the Other node and to the window sprite.
        var script = new FactoryAssetFromAssetBundle<GameObject>();
        string Help = "Help";
        UIAtlas atlas = script.load<UIAtlas>(Help, "new_tutorial_common");

        UISprite[] sprites = GameObject.Find(mGUIObjectNames[0] + mTutorialOthers).GetComponentsInChildren<UISprite>();
        foreach (UISprite spr in sprites)
        {
            spr.atlas = atlas;
        }

        // ウィンドウ上部
        UISprite window = GameObject.Find(mGUIObjectNames[0] + mTutorialWindow).GetComponent<UISprite>();
        if(window != null)
        {
            window.atlas = atlas;
        }
    }

    /// <summary>
    /// チュートリアルログ書き出し.
    /// </summary>
    /// <param name="id">ステップID</param>
    /// <param name="isSkip">スキップ判定</param>
    /// <param name="page">閲覧ページ数</param>
    private void TutorialLogWrite(uint id, bool isSkip, int page)
    {
        // スキップ判定文字列変換
        string skip = (!isSkip) ? "NotSkip" : "Skip";

        // Writes one tutorial log entry with the step id as text, Skip or NotSkip, and the page
        // count.
        EvviNix.Logger.Write(EvviNix.Game.Const.eLoggerType.TUTORIAL,
                            id.ToString(),
                            skip,
                            page);
    }
}

/*
 * Shows notice dialogs. The base class finds the title, date and body labels and the scroll view
 * under a fixed path below the first GUI object name, and fills the labels through SetTitleText
 * and SetBodyText. It can also stack messages, images and sprite-with-text groups down the scroll
 * view, with each builder moving a shared posY downward. Textures loaded for images are tracked
 * and released at scene end, after the scene-end callback runs. cScrDialogNotice adds font sizing
 * and, on close or back, fires the decide callback and ends its own scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// お知らせ.
/// </summary>
public class cScrDialogNorticeBase : cScene
{
    /// <summary>
    /// Vertical gap added below each built item; it also shifts each item's collider down.
    /// </summary>
    private const float mBodyPadding = 10f;

    protected string mTitleObjectName = "cmn_font(title)";
    protected string mDateObjectName = "cmn_font(date)";
    protected string mBodyObjectName = "Scroll View/UIGrid/padding/cmn_font(info)";
    private string mScrollObjectName = "Scroll View";
    /// <summary>
    /// Set in Init; the Create builders require it to be non-null.
    /// </summary>
    protected cScrollInfoView mScrollInfoView;
    /// <summary>
    /// Textures loaded by CreateImage; End unloads each one and empties the list.
    /// </summary>
    private List<UITexture> mTextureList = new List<UITexture>();
    private Action mDecideButtonDelegate;
    private Action mSceneEndDelegate;

    /// <summary>
    /// Appended to the first GUI object name to form every lookup path in this dialog.
    /// </summary>
    private string mRootObjectName = "/Anchor(center)/center_scale/cmn_window01/";

    private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("close_window",         "CloseWindow"),
    };


    /// <summary>
    /// S02:シーンが開始された時に来るメッセージを Listen する場合は.
    /// このメソッドをオーバーライドしてください.
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
        // Init runs here, before the buttons are wired in SceneStartNortifyMessage.
        Init();
    }

    /// <summary>
    /// S03:シーンが開始された時. シーンのメッセージを受け取れる最初のメソッドです.オーバーライドする場合呼び出してください.
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        foreach (cScene.cButtonEvent button in mButtonList)
        {
            // Handlers are registered by full path under the dialog root, not by bare object name.
            cButtonUtl.AddButtonEvent(GetRootObjectName() + button.buttonName, this, button.methodName);
        }
    }

    /// <summary>
    /// E03:シーンが終了された時に来るメッセージをハンドルしたい場合、呼ばれる.
    /// </summary>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        // The scene-end callback runs before textures are released and before the base handler.
        SceneEndExe();
        End();
        base.SceneEndNortifyMessage(listener);
    }

    protected string GetRootObjectName()
    {
        // Assumes mGUIObjectNames holds at least one entry.
        return mGUIObjectNames[0] + mRootObjectName;
    }

    #region オーバーライド
    /// <summary>
    /// Plays the open sound, finds or creates the scroll view component and resets its scroll
    /// position.
    /// </summary>
    protected virtual void Init()
    {
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
        mScrollInfoView = GetScrollInfoView();
        if (mScrollInfoView != null)
        {
            mScrollInfoView.InitScrollViewPosion();
        }
    }

    /// <summary>
    /// Unloads each tracked texture and clears the widget's reference to it, then forces a garbage
    /// collection.
    /// </summary>
    protected virtual void End()
    {
        foreach (UITexture texture in mTextureList)
        {
            UnityEngine.Texture atlasTexture = texture.mainTexture;
            Resources.UnloadAsset(atlasTexture);
            texture.mainTexture = null;
        }
        mTextureList.Clear();
        System.GC.Collect();
    }
    #endregion

    /// <summary>
    /// 遷移ボタンが押された時のコールバック.
    /// </summary>
    /// <param name="callback">コールバック.</param>
    public void SetDecideButtonCallback(Action callback)
    {
        mDecideButtonDelegate = callback;
    }

    /// <summary>
    /// シーンが終了した時のコールバック.
    /// </summary>
    /// <param name="callback">コールバック.</param>
    public void SetSceneEndCallback(Action callback)
    {
        mSceneEndDelegate = callback;
    }

    protected void DecideButtonExe()
    {
        if (mDecideButtonDelegate != null)
        {
            mDecideButtonDelegate();
        }
    }

    protected void SceneEndExe()
    {
        if (mSceneEndDelegate != null)
        {
            mSceneEndDelegate();
        }
    }

    /// <summary>
    /// タイトルの設定.
    /// </summary>
    /// <param name="title">タイトル.</param>
    /// <param name="date">日付.</param>
    public void SetTitleText(string title, string date = "")
    {
        string rootObjectName = GetRootObjectName();

        UILabel label = FindUILabel(rootObjectName + mTitleObjectName);
        if (label != null)
        {
            label.text = title;
        }
        label = FindUILabel(rootObjectName + mDateObjectName);
        if (label != null)
        {
            label.text = date;
        }
    }

    /// <summary>
    /// 本文の設定.
    /// </summary>
    /// <param name="body">本文.</param>
    public void SetBodyText(string body)
    {
        string rootObjectName = GetRootObjectName();

        UILabel label = FindUILabel(rootObjectName + mBodyObjectName);
        if (label != null)
        {
            label.text = body;
        }

        InitSwipeRange();
    }

    /// <summary>
    /// Clones baseObj into the scroll view at height posY and fills its first child's UILabel,
    /// sized to the clip width; posY then drops by the label height plus padding. For example, with
    /// posY 0 and a 50-high label, the label sits at 0 and posY becomes -60 for the next item.
    /// Center alignment pivots at Top, Right at TopRight and anything else at TopLeft.
    /// </summary>
    protected void CreateMessage(UnityEngine.Object baseObj, string text, cHelpElement.eAlignType alignType, ref float posY)
    {
        GameObject infoObj = cGameObjectUtl.CreateGameObject(baseObj, mScrollInfoView.transform);
        mScrollInfoView.AddScrollObject(infoObj, false);

        UILabel infoLabel = infoObj.transform.GetChild(0).GetComponent<UILabel>();
        Vector2 clipSize = mScrollInfoView.GetClipSize();

        infoLabel.width = (int)clipSize.x;
        infoLabel.text = text;
        infoLabel.pivot = alignType == cHelpElement.eAlignType.Center ?
                          UIWidget.Pivot.Top :
                          (alignType == cHelpElement.eAlignType.Right ? UIWidget.Pivot.TopRight : UIWidget.Pivot.TopLeft);

        infoObj.transform.localPosition = new Vector3(0f, posY);

        posY -= infoLabel.height + mBodyPadding;
        SetBoxCollider(infoObj, infoLabel, clipSize);
    }

    protected void CreateImage(UnityEngine.Object baseObj,
                               string path,
                               cHelpElement.eAlignType alignType,
                               ref float posY)
    {
        GameObject infoObj = cGameObjectUtl.CreateGameObject(baseObj, mScrollInfoView.transform);
        mScrollInfoView.AddScrollObject(infoObj, false);

        UITexture infoTexture = infoObj.transform.GetChild(0).GetComponent<UITexture>();
        mTextureList.Add(infoTexture);
        // Resources.Load gives null when nothing at path loads as a Texture.
        Texture texture = Resources.Load(path) as Texture;
        infoTexture.mainTexture = texture;

        Vector2 clipSize = mScrollInfoView.GetClipSize();

        // MakePixelPerfect sizes the widget to its texture, and SetPosition and the posY step then
        // use that size.
        infoTexture.MakePixelPerfect();
        SetPosition(infoTexture, alignType, clipSize);

        infoObj.transform.localPosition = new Vector3(0f, posY);

        posY -= infoTexture.height + mBodyPadding;
        SetBoxCollider(infoObj, infoTexture, clipSize);
    }

    /// <summary>
    /// Like the message and image builders, this positions the object at posY and lowers posY by
    /// its height plus padding.
    /// </summary>
    protected void CreateGroup(UnityEngine.Object baseObj,
                               string text,
                               string image,
                               bool reverse,
                               ref float posY,
                               UIAtlas atlas)
    {
        GameObject infoObj = cGameObjectUtl.CreateGameObject(baseObj, mScrollInfoView.transform);
        mScrollInfoView.AddScrollObject(infoObj, false);

        // Every UISprite in the clone, including the doll sprite, takes the given atlas.
        SetAtlas(atlas, infoObj);

        UISprite infoSprite = infoObj.transform.Find("Sprite(doll)").GetComponent<UISprite>();
        UILabel infoLabel = infoObj.transform.Find("Sprite(cmn_bg12)/cmn_font").GetComponent<UILabel>();
    
        infoSprite.spriteName = image;
        infoLabel.text = text;

        if (reverse)
        {
            // A 180-degree turn about Y mirrors the sprite horizontally.
            infoSprite.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }

        infoObj.transform.localPosition = new Vector3(0f, posY);

        // The taller of the label and the sprite sets the step; groups get no collider adjustment.
        posY -= Mathf.Max(infoLabel.height, infoSprite.height) + mBodyPadding;
    }

    private void SetAtlas(UIAtlas atlas, GameObject obj)
    {
        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
        if (sprites.Length == 0) { return; }

        foreach (UISprite sprite in sprites)
        {
            sprite.atlas = atlas;
        }
    }

    /// <summary>
    /// Sizes the item's BoxCollider to the full clip width and the widget height, centred below the
    /// item's origin. For a 600-wide clip and a 50-high widget, the centre is (300, -35) and the
    /// size is 600 by 50. Requires a BoxCollider on obj.
    /// </summary>
    private void SetBoxCollider(GameObject obj, UIWidget widget, Vector2 clipSize)
    {
        BoxCollider collider = obj.GetComponent<BoxCollider>();
        collider.center = new Vector3(clipSize.x * 0.5f, -(float)widget.height * 0.5f - mBodyPadding, 0f);
        collider.size = new Vector3(clipSize.x, (float)widget.height, 0f);
    }

    /// <summary>
    /// Sets only x within the clip width: Center gives (clip - width) / 2, Right gives clip -
    /// width, and anything else gives 0. For clip 600 and width 200 these are 200, 400 and 0.
    /// </summary>
    private void SetPosition(UIWidget widget, cHelpElement.eAlignType alignType, Vector2 clipSize)
    {
        float x = alignType == cHelpElement.eAlignType.Center ?
                  (clipSize.x - widget.width) * 0.5f :
                  (alignType == cHelpElement.eAlignType.Right ? clipSize.x - widget.width : 0f);

        widget.transform.localPosition = new Vector3(x, widget.transform.localPosition.y, 0f);
    }

    /// <summary>
    /// Returns null only when the scroll object is missing; otherwise it reuses the existing
    /// component or adds one.
    /// </summary>
    protected cScrollInfoView GetScrollInfoView()
    {
        GameObject obj = FindUIObject(GetRootObjectName() + mScrollObjectName);
        if (obj == null)
        {
            return null;
        }

        cScrollInfoView scrollInfoView = obj.GetComponent<cScrollInfoView>();
        if (scrollInfoView != null)
        {
            return scrollInfoView;
        }

        scrollInfoView = obj.AddComponent<cScrollInfoView>();
        return scrollInfoView;
    }

    /// <summary>
    /// ウィンドウを閉じた時のコールバック.
    /// </summary>
    protected virtual void CloseWindow()
    {
        // The base close only fires the decide callback; subclasses end their scene after calling
        // it.
        DecideButtonExe();
    }

    /// <summary>
    /// 当たりDの更新
    /// </summary>
    protected void InitSwipeRange()
    {
        // Refits the body label's collider to its current size after a text or font change, so the
        // touch area matches the content.
        UILabel label = FindUILabel(GetRootObjectName() + mBodyObjectName);
        if (label != null)
        {
            NGUITools.UpdateWidgetCollider(label.gameObject);
        }
    }
}

/// <summary>
/// お知らせ.
/// </summary>
public class cScrDialogNotice : cScrDialogNorticeBase
{

    /// <summary>
    /// S00:シーン開始のブート処理.
    /// </summary>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // 基底のシーン開始ブート処理完了待ち追加.
        base.ListenSceneBootPhaseWaitMessage(listener);

        // Sets the root only when a GUI object name exists; the back handler returns early without
        // it.
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
        {
            // ルートを設定.
            InitRoot(mGUIObjectNames[0]);
        }
    }

    /// <summary>
    /// S02:シーンが開始された時に来るメッセージを Listen する場合は.
    /// このメソッドをオーバーライドしてください.
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
    }

    /// <summary>
    /// S03:シーンが開始された時. シーンのメッセージを受け取れる最初のメソッドです.オーバーライドする場合呼び出してください.
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }

    /// <summary>
    /// E03:シーンが終了された時に来るメッセージをハンドルしたい場合、呼ばれる.
    /// </summary>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    /// <summary>
    /// E05: DestroyGres 処理を待つ場合は、ListenShutdownWaitMessage でハンドルしてください
    /// </summary>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    #region オーバーライド
    protected override void Init()
    {
        base.Init();
    }

    protected override void End()
    {
        base.End();
        // Drops the scroll view reference after the base has released the textures.
        mScrollInfoView = null;
    }
    #endregion

    /// <summary>
    /// テキストの設定.
    /// </summary>
    /// <param name="title">タイトル.</param>
    /// <param name="text">本文.</param>
    /// <param name="date">日付.</param>
    public void SetText(string title, string text, string date = "")
    {
        // Sets the title and date first, then the body, whose collider is then refitted.
        SetTitleText(title, date);
        SetBodyText(text);
    }

    /// <summary>
    /// フォントサイズの設定.
    /// </summary>
    public void SetFontSize(int title = 36, int text = 24, int date = 20)
    {
        // Defaults are 36 for the title, 24 for the body and 20 for the date. Any label not found
        // is skipped, and the body collider is refitted afterwards.
        string rootObjectName = GetRootObjectName();

        UILabel label = FindUILabel(rootObjectName + mTitleObjectName);
        if (label != null)
        {
            label.fontSize = title;
        }
        label = FindUILabel(rootObjectName + mDateObjectName);
        if (label != null)
        {
            label.fontSize = date;
        }
        label = FindUILabel(rootObjectName + mBodyObjectName);
        if (label != null)
        {
            label.fontSize = text;
        }

        InitSwipeRange();
    }

    protected override void CloseWindow()
    {
        // Fires the decide callback, then ends the DialogNotice scene in the Common group.
        base.CloseWindow();
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        sceneLoader.EndScene(cSceneGroup.Group.Common, "DialogNotice", false);
    }

    /// <summary>
    /// Acts only in the main state, with a root and no TweenScale still running. It then plays the
    /// sound of the first cButtonExpand found and calls CloseWindow by message.
    /// </summary>
    protected override void OnBackButton()
    {
        // 動作中の場合は弾く
        if (this.m_state != cScene.eState.Main) { return; }
        if (m_root == null) { return; }

        TweenScale[] tws = m_root.GetComponentsInChildren<TweenScale>();
        if (tws != null)
        {
            foreach (var tw in tws)
            {
                if (tw.enabled == true) { return; }
            }
        }

        // 各ボタンに対応するSEを鳴らす(先に鳴らさないとSE停止処理によって鳴らなくなる場合がある)
        var button = m_root.GetComponentInChildren<cButtonExpand>();
        if (button != null) { button.SendMessage("PlaySE"); }

        // ボタン処理
        SendMessage("CloseWindow");
    }
}

/*
 * Base for a scene that holds its sub-scenes as direct child objects named by scene name. Each
 * I-prefixed handler takes a scene change context and picks a scene name: sceneCurrent for the
 * loading and starting phases, sceneFrom for the ending phases. It forwards the same message to
 * the matching children, then calls the matching virtual hook with the context's listener for
 * subclasses to override. The preload and boot handlers activate the chosen child and the final
 * end notice deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class cParentScene : cSceneBase {

    /// <summary>
    /// Used by the preload and boot handlers when the context has no current scene; the chosen name
    /// is written back into the context for later phases.
    /// </summary>
    public string defaultSceneName;

    //
    //  遷移先のSceneをActiveにし、include元のSceneをActive解除する
    //
    public void ChangeSceneActive(string sceneName, bool bActive)
    {
        // Toggles every direct child with that name, so duplicates all change; no match does
        // nothing.
        for (int i = 0, n = transform.childCount; i < n; ++i) {
            var trans   = transform.GetChild(i);
            var obj = trans.gameObject;
            if (obj.name == sceneName) {
                obj.SetActive(bActive);
            }
        }
    }

    //
    //  指定されたインスタンスに、指定された関数名のメッセージを送信する
    //
    void SendChildSceneMessage(List<Transform> sceneList, cSceneLoader.SceneChangeContext context, string methodName)
    {
        // SendMessage reaches every component on each child object, and DontRequireReceiver keeps
        // a child without the method from raising an error.
        Debug.Log("cParentScene - " + methodName);
        foreach (var trans in sceneList) {
            trans.gameObject.SendMessage(methodName, context,
                SendMessageOptions.DontRequireReceiver);
        }
    }

// ------------------------------------------------------------
//  下位のシーン検索
// ------------------------------------------------------------
    //
    //  指定されたシーンを検索し返す
    //
    List<Transform> FindChildScene(string sceneName)
    {
        // A null or empty name selects all direct children, so a message without a scene name goes
        // to every sub-scene.
        var sceneList = new List<Transform>();
        for (int i = 0, n = transform.childCount; i < n; ++i) {
            var trans   = transform.GetChild(i);
            if (trans == null) {
                continue;
            }
            if (!string.IsNullOrEmpty(sceneName)) {
                if (sceneName == trans.name) {
                    sceneList.Add(trans);
                }
            }
            else {
                sceneList.Add(trans);
            }
        }
        return sceneList;
    }
// ------------------------------------------------------------
//  Scene遷移IO
// ------------------------------------------------------------

    // Use this for initialization
    void Start () {
    }
    // Update is called once per frame
    void Update () {
        // SceneUpdate is empty here; a subclass override supplies per-frame work.
        SceneUpdate();
    }

    // シーン――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――――
    /////////////////////////////////////////////////////////////////////////////
    //
    // ロードフェーズ
    //
    /// ユーザウエイト通知
    public virtual void ListenPreloadSceneWaitMessage(IWaitListener listener) {}
    /// 起動ウエイト通知
    public virtual void ListenSceneBootPhaseWaitMessage(IWaitListener listener) {}
    /// 開始ウエイト通知
    public virtual void ListenSceneStartingWaitMessage(IWaitListener listener) {}
    /// 開始演出完了通知
    public virtual void SceneStartNortifyMessage(IWaitListener listener) {}
    /// 終了ウエイト通知
    public virtual void ListenSceneEndingWaitMessage(IWaitListener listener) {}
    /// 非表示ウエイト通知
    public virtual void ListenSceneShutdownWaitMessage(IWaitListener listener) {}
    /// 終了演出完了通知
    public virtual void SceneEndNortifyMessage(IWaitListener listener) {}
    /// ******************** 
    void IListenPreloadSceneWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // Only null is replaced; an empty sceneCurrent is kept and then matches every child in
        // FindChildScene.
        string sceneName = context.sceneCurrent == null ? defaultSceneName : context.sceneCurrent;
        context.sceneCurrent = sceneName;
        ChangeSceneActive(sceneName, true);
        Debug.Log ("IListenPreloadSceneWaitMessage:" + context.sceneCurrentGroup + " - " + context.sceneCurrent);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneList = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "IListenPreloadSceneWaitMessage");
        // 自分の関数を読んでくれるところ
        ListenPreloadSceneWaitMessage(context.listener);
    }
    /// ******************** 
    /// 「起動ウエイト通知」 
    void IListenSceneBootPhaseWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // Repeats the preload handler's name selection and activation, so this phase still
        // resolves a name if sceneCurrent is still null.
        string sceneName = context.sceneCurrent == null ? defaultSceneName : context.sceneCurrent;
        context.sceneCurrent = sceneName;
        ChangeSceneActive(sceneName, true);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneList = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "IListenSceneBootPhaseWaitMessage");
        // 自分の関数を読んでくれるところ
        ListenSceneBootPhaseWaitMessage(context.listener);
    }
    /// ******************** 
    /// 「開始ウエイト通知」 
    void IListenSceneStartingWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        Debug.Log ("IListenSceneStartingWaitMessage:" + context.sceneCurrentGroup + " - " + context.sceneCurrent);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneName = context.sceneCurrent;
        // Relies on sceneCurrent set by the earlier phases; if it is still null, every child
        // receives the message.
        var sceneList = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "IListenSceneStartingWaitMessage");
        // 自分の関数を読んでくれるところ
        ListenSceneStartingWaitMessage(context.listener);
    }
    /// ******************** 
    /// 「開始演出完了通知」 
    void ISceneStartNortifyMessage(cSceneLoader.SceneChangeContext context)
    {
        Debug.Log ("ISceneStartNortifyMessage:" + context.sceneCurrentGroup + " - " + context.sceneCurrent);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneName   = context.sceneCurrent;
        var sceneList = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "ISceneStartNortifyMessage");
        SceneStartNortifyMessage(context.listener);
    }
    /// ******************** 
    /// 「終了ウエイト通知」 
    void IListenSceneEndingWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // The ending phases target sceneFrom, the scene being left, rather than sceneCurrent.
        Debug.Log ("IListenSceneEndingWaitMessage:" + context.sceneFromGroup + " - " + context.sceneFrom);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneName = context.sceneFrom;
        var sceneList = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "IListenSceneEndingWaitMessage");
        // 自分の関数を読んでくれるところ
        ListenSceneEndingWaitMessage(context.listener);
    }
    /// ******************** 
    /// 「非表示ウエイト通知」 
    void IListenSceneShutdownWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        Debug.Log ("IListenSceneShutdownWaitMessage:" + context.sceneFromGroup + " - " + context.sceneFrom);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneName   = context.sceneFrom;
        var sceneList   = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "IListenSceneShutdownWaitMessage");
        // 自分の関数を読んでくれるところ
        ListenSceneShutdownWaitMessage(context.listener);
    }
    /// ******************** 
    /// 「終了演出完了通知」 
    void ISceneEndNortifyMessage(cSceneLoader.SceneChangeContext context)
    {
        Debug.Log ("ISceneEndNortifyMessage:" + context.sceneFromGroup + " - " + context.sceneFrom);
        //  指定シーンからシーンを探し出し、見つかったら
        //  指定したメッセージを実行する
        var sceneName   = context.sceneFrom;
        var sceneList   = FindChildScene(sceneName);
        SendChildSceneMessage(sceneList, context, "ISceneEndNortifyMessage");
        // The children and the hook receive the end notice before the child is deactivated;
        // afterwards the sound controller is marked playable when an instance exists.
        SceneEndNortifyMessage(context.listener);
        ChangeSceneActive(sceneName, false);

        //
        //  サウンド処理
        //
        SoundController    sc  = SoundController.Instance;
        if (sc != null) {
            sc.Playable = true;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    //
    // シーンメイン処理
    //
    protected override void SceneUpdate()
    {
    }
}

/*
 * Wraps the Tapjoy SDK behind static calls that request and show placement content and send
 * events, purchases and a user id. A scene object found by name becomes the singleton. Its Awake
 * subscribes to SDK callbacks, which record the connect state and update per-placement
 * TapjoyContentData entries in a static map that Initialize builds. Each public static call starts
 * a coroutine on that singleton. The coroutine first runs _waitConnected, which polls once a frame
 * until a callback reports CONNECTED or five seconds pass, and then gives up if the shared
 * errorData holds a nonzero code. So the singleton and errorData must exist, through Awake, before
 * any static call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using TapjoyUnity;

/// <summary>
/// Tapjoy content controller.
/// </summary>
public class TapjoyContentController : MonoBehaviour
{
    /// <summary>
    /// Seconds used in two places: by _waitConnected for the connect wait and by _showCampain for
    /// the content-load wait.
    /// </summary>
    private const float CONTENT_LOAD_TIMEOUT = 5.0f;
    
    /// <summary>
    /// Keyed by the names in PLACEMENT_NAMES. It stays null until Initialize builds it, so code
    /// that runs earlier either checks for null or relies on its catch block.
    /// </summary>
    private static Dictionary<string, TapjoyContentData> contentDataMap;
    /// <summary>
    /// Stays READY until a connect callback fires; MAX is never assigned in this class.
    /// </summary>
    public enum ConnectState
    {
        READY,
        CONNECTED,
        FAILED,
        MAX,
    }
    
    // PlacementName
    public enum PlacementType
    {
        /// <summary>
        /// The values index PLACEMENT_NAMES, so IN_HOME (0) maps to "IN_HOME"; MAX (1) equals the
        /// array length and has no name.
        /// </summary>
        IN_HOME,
        MAX,
    }

    // インスタンス
    protected static TapjoyContentController _instance = null;

    // プレースメントタイプ定義
    private static string[] PLACEMENT_NAMES = 
    { 
        "IN_HOME"
    };

    /// <summary>
    /// Set to true only after _setUserCohort has passed the user id to the SDK; every Awake resets
    /// it.
    /// </summary>
    private static bool _isInitUserCohort = false;
    private static TapjoyContentController.ConnectState connectState = TapjoyContentController.ConnectState.READY;
    // Public
    public static TapjoyContentController.ConnectState TapjoyConnectState
    {
        get { return connectState; }
        set { connectState = value; }
    }
    
    /// <summary>
    /// 初期化登録
    /// </summary>
    void Awake()
    {
        // 生成されていなければ生成
        if (_instance == null)
        {
            // Only a GameObject named exactly TapjoyContentController is looked up, and the
            // component on it becomes the singleton even when that component is not this instance.
            GameObject go;
            go = GameObject.Find("TapjoyContentController");
            if(go != null)
            {
                // SingletonにDontDestroyを登録
                _instance = go.GetComponent<TapjoyContentController>();
                if (_instance != null)
                {
                    // Keeps the singleton alive across scene loads so coroutines started on it
                    // keep running.
                    DontDestroyOnLoad(go);
                    Debug.Log("Set Singleton for TapjoyContentController ####################");
                }
            }
        }

        _isInitUserCohort = false;
        // The static coroutines read errorData.errorCode, so an Awake must have run before any of
        // them.
        errorData = new TapjoyContentController.TapjoyContentError();
        
        // リスナーの削除
        RemoveContentEventHandler();
        // リスナーの登録
        AddContentEventHandler();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start ()
    {
        Debug.Log("TapjoyContentController Start ####################");
        // Runs as a coroutine because it waits across frames for the connect callback.
        StartCoroutine (Initialize());
    }

    private IEnumerator Initialize ()
    {
        // 接続待ち
        float t = 0f;
        // Waits up to 20 seconds of frame time for CONNECTED. On timeout it only logs, and the map
        // is still built below so later lookups find their entries.
        while (TapjoyConnectState != TapjoyContentController.ConnectState.CONNECTED) {
            t += Time.deltaTime;
            if (t >= 20f) {
                Debug.LogError("TapjoyContentController Initialize TIMEOUT ####################");
                break;
            }
            yield return null;
        }

        // ディクショナリの初期化
        contentDataMap = new Dictionary<string, TapjoyContentData>();
        // One entry per name; a duplicate name in PLACEMENT_NAMES would make Add throw and end the
        // coroutine.
        foreach (string placement in PLACEMENT_NAMES)
        {
            contentDataMap.Add (placement, new TapjoyContentData (placement));
        }
        
        // リスナーの削除
        RemoveContentEventHandler();
        // リスナーの登録
        AddContentEventHandler();
    }

    /// <summary>
    /// Unsubscribing stops the SDK's static events from calling into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        // リスナーの削除
        RemoveContentEventHandler();
    }

    /// <summary>
    /// The SDK events are static, so each += adds another subscription. Callers run
    /// RemoveContentEventHandler first so that Awake followed by Initialize leaves each handler
    /// subscribed once rather than twice.
    /// </summary>
    void AddContentEventHandler()
    {
        Debug.Log("TapjoyContentController AddContentEventHandler ####################");
        TJPlacement.OnContentReady += OnPlacementContentReady;
        TJPlacement.OnContentShow += OnPlacementContentShow;
        TJPlacement.OnContentDismiss += OnPlacementContentDismiss;
        TJPlacement.OnRequestSuccess += OnRequestSuccess;
        TJPlacement.OnRequestFailure += OnRequestFailure;
        
        Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;
    }

    /// <summary>
    /// Removing a handler that isn't subscribed has no effect, so this can run before any Add.
    /// </summary>
    void RemoveContentEventHandler()
    {
        TJPlacement.OnContentReady -= OnPlacementContentReady;
        TJPlacement.OnContentShow -= OnPlacementContentShow;
        TJPlacement.OnContentDismiss -= OnPlacementContentDismiss;
        TJPlacement.OnRequestSuccess -= OnRequestSuccess;
        TJPlacement.OnRequestFailure -= OnRequestFailure;
        
        Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
    }

    void HandleOnConnectSuccess()
    {
        Debug.Log("################## Tapjoy HandleOnConnectSuccess ##################");
        // Every wait loop in this class polls this value.
        TapjoyConnectState = TapjoyContentController.ConnectState.CONNECTED;
    }
    void HandleOnConnectFailure()
    {
        Debug.Log("################## Tapjoy HandleOnConnectFailure ##################");
        // FAILED does not end the waits early; they keep polling until their timeout.
        TapjoyConnectState = TapjoyContentController.ConnectState.FAILED;
    }

    /// <summary>
    /// プレースメントのリクエスト成功時のハンドラ
    /// </summary>
    public void OnRequestSuccess (TJPlacement placement)
    {
        Debug.Log (string.Format ("[TapJoy]TapjoyContentController.HandlePlacementRequestSuccess({0}) ", placement.GetName ()));
        string name = placement.GetName ();
        
        // Available content leaves the placement state unchanged. When no content is available the
        // placement is marked NO_REGIST_FINISH, which makes _showCampain return without waiting.
        if (placement.IsContentAvailable ()) {
            Debug.Log(string.Format("TapjoyContentController.HandlePlacementRequestSuccess({0}) : IsContentAvailable = true ", placement.GetName()));
        }
        else {
            try{
                // A null map (before Initialize finishes) throws here, and the exception is only
                // logged.
                if (contentDataMap.ContainsKey (name)) {
                    contentDataMap [name].State = TapjoyContentData.ContentState.NO_REGIST_FINISH;
                }
                Debug.Log(string.Format("[TapJoy]TapjoyContentController.HandlePlacementRequestSuccess({0}) : IsContentAvailable = false ", placement.GetName()));
            }catch(System.Exception exp){
                Debug.LogError(exp.Message);

            }
        }
    }
    
    /// <summary>
    /// プレースメントのリクエスト失敗時のハンドラ
    /// </summary>
    public void OnRequestFailure (TJPlacement placement, string error)
    {
        // プレースメントリクエストが失敗した後にコールバックを受け取る
        Debug.LogError ("[TapJoy]TapjoyContentController.HandlePlacementRequestFailure");
        // The failure is only logged; the placement's TapjoyContentData state is not touched here.
        Debug.LogError ("Request for " +
                       placement.GetName () +
                       " has failed because: " +
                       error);
    }
    
    /// <summary>
    /// キャンペーンの読み込み完了時のハンドラ
    /// </summary>
    private void OnPlacementContentReady (TJPlacement placement)
    {
        Debug.Log (string.Format ("[TapJoy]TapjoyContentController.OnPlacementContentReady({0})", placement.GetName ()));
        
        try{
            string name = placement.GetName ();
            if (contentDataMap.ContainsKey (name)) {
                // Forwards the ready notice to the placement's data object; _showCampain shows
                // content only once that object's State reads LOAD_COMPLETE.
                contentDataMap [name].LoadCompleteCampain ();
            }
        } catch (System.Exception error) {
            Debug.LogError ("########################## TapjoyContentController OnPlacementContentReady ERROR:");
            Debug.LogError (error.Message);
        }
    }
    
    /// <summary>
    /// キャンペーン表示開始時のハンドラ
    /// </summary>
    private void OnPlacementContentShow (TJPlacement placement)
    {
        Debug.Log (string.Format ("[TapJoy]TapjoyContentController.OnPlacementContentShow({0})", placement.GetName ()));
    }
    
    /// <summary>
    /// キャンペーン終了時のハンドラ
    /// </summary>
    private void OnPlacementContentDismiss (TJPlacement placement)
    {
        Debug.Log (string.Format ("[TapJoy]TapjoyContentController.OnPlacementContentDismiss({0})", placement.GetName ()));
    }

    /// <summary>
    /// キャンペーンリクエストのインタフェース
    /// </summary>
    public static void RequestCampain (TapjoyContentController.PlacementType placement_type, TapjoyContentData.ShowType show_type)
    {
        // The coroutine needs a MonoBehaviour host, so this requires the singleton to have been
        // found in Awake.
        _instance.StartCoroutine (_requestCampain (placement_type, show_type));
    }

    private static IEnumerator _requestCampain (TapjoyContentController.PlacementType placement_type, TapjoyContentData.ShowType show_type)
    {
        Debug.Log ("[TapJoy]TapjoyContentController.RequestCampain");
        // 接続待ち
        yield return _instance.StartCoroutine (_waitConnected ());
        // _waitConnected, which has just run, writes 1 here after a connect timeout and 0 after
        // success.
        if (errorData.errorCode > 0) {
            Debug.LogError ("[TapJoy]_requestCampain TIMEOUT ####################");
            yield break;
        }

        try{
            {
                // Casting the enum indexes the name table, so IN_HOME (0) gives "IN_HOME". MAX (1)
                // is past the end, and the IndexOutOfRangeException is caught and logged below.
                string placement_name = PLACEMENT_NAMES [(int)placement_type];
                if (contentDataMap.ContainsKey (placement_name)) {
                    contentDataMap [placement_name].RequestCampain (show_type);
                }
            }
        }catch(System.Exception exp){
            Debug.LogError(exp.Message);
        }
    }
    
    /// <summary>
    /// キャンペーン表示リクエストのインタフェース
    /// </summary>
    public static void ShowCampain (TapjoyContentController.PlacementType placement_type)
    {
        _instance.StartCoroutine (_showCampain (placement_type));
    }
    
    private static IEnumerator _showCampain (TapjoyContentController.PlacementType placement_type)
    {
        Debug.Log ("[TapJoy]TapjoyContentController.ShowCampain");
        // Stays empty unless the name lookup below succeeds; the guard after the try block relies
        // on that.
        string placement_name = string.Empty;
        
        // 接続待ち
        yield return _instance.StartCoroutine (_waitConnected ());
        if (errorData.errorCode > 0) {
            Debug.LogError ("[TapJoy]_showCampain TIMEOUT ####################");
            yield break;
        }
        
        TapjoyContentData data = null;
        // C# forbids yield return inside a try that has a catch clause. So only the lookup happens
        // here, and the frame-by-frame waiting comes after the block.
        try{
            placement_name = PLACEMENT_NAMES [(int)placement_type];
            if (contentDataMap != null && contentDataMap.ContainsKey (placement_name)) {
                data = contentDataMap [placement_name];
                Debug.Log("<color=yellow>[TapJoy]TapjoyContentController.ShowCampain:" + data.State + "</color>");
            }
        }catch(System.Exception exp){
            Debug.LogError(exp.Message);
            yield break;
        }

        if (placement_name == string.Empty || data == null) {
            yield break;
        }
        // Both FINISH here and NO_REGIST_FINISH below return at once instead of spending the
        // five-second load wait.
        if (data.State == TapjoyContentData.ContentState.FINISH) {
            // 広告は表示したくない状態は表示しない
            yield break;
        }
        if (data.State == TapjoyContentData.ContentState.NO_REGIST_FINISH) {
            // 効果のあるキャンペーンが登録されていない状態はあらかじめ弾いておく
            yield break;
        }
        // キャンペーンの読み込み完了を待つ
        float t = 0f;
        // Polls once a frame, adding Time.deltaTime each time; at 60 frames per second the
        // five-second limit is about 300 frames. On timeout the loop exits and the check below
        // skips showing.
        while (data.State != TapjoyContentData.ContentState.LOAD_COMPLETE) {
            t += Time.deltaTime;
            if (t >= CONTENT_LOAD_TIMEOUT) {        //最大で5.0f待つ。
                Debug.Log ("TapjoyContentController.ShowCampain:TIME OUT");
                break;
            }
            yield return null;
        }
        // 広告再生
        if (data.State == TapjoyContentData.ContentState.LOAD_COMPLETE) {
            // Reached only if the state became LOAD_COMPLETE within the limit.
            data.ShowCampain ();
        }
    }

    /// <summary>
    /// Holds whatever label was last passed to SetTrackRefferer, and starts empty.
    /// </summary>
    private static string trackRefferer = string.Empty;
    public static string TrackRefferer { get { return trackRefferer; } }

    public static void SetTrackRefferer (string refferer)
    {
        trackRefferer = refferer;
    }
    public const string REFFERER_SHOP = "Shop";
    public const string REFFERER_GACHA = "Gacha";
    public const string REFFERER_NORMAL_RACE = "Normal Race";
    public const string REFFERER_COMPE_RACE = "Compe Race";
    public const string REFFERER_TRAINING = "Training";
    
    
    public const string TUTORIAL_EVENT_PROGRESS = "Progress";
    public const string TUTORIAL_EVENT_COMPLETE_NAME = "Complete(Give a Name)";
    public const string TUTORIAL_EVENT_COMPLETE = "Complete(Tutorial End)";
    
    
    public const string SPENDDIA_EVENT_NAME = "Spend Diamond";
    public const string SPENDDIA_EVENT_GACHA = "Gacha";
    public const string SPENDDIA_EVENT_BUY_COIN = "Buy Coin";
    public const string SPENDDIA_EVENT_CLOSET = "Closet";
    public const string SPENDDIA_VS_TICKET = "Vs Ticket";
    public const string SPENDCHEERPOINT_EVENT_NAME = "Spend CheerPoint";
    public const string SPENDCHEERPOINT_GACHA = "Gacha";
    public const string SPENDTICKET_EVENT_NAME = "Spend Ticket";
    public const string SPENDTICKET_GACHA = "Gacha";
    public const string TRAINING_EVENT_NORMAL = "Normal Training";
    public const string TRAINING_EVENT_SPECIAL = "Special Training";
    public const string TRAINING_EVENT_ALL = "Total";
    public const string SPENDCOIN_EVENT_NAME = "Spend Coin";
    public const string SPENDCOIN_EVENT_SPECIAL_TRAINING = "Special Training";
    public const string SPENDCOIN_EVENT_LEVELUP_TRAINING = "Levelup Training";
    public const string SPENDCOIN_EVENT_UNLOCK_TRAINING = "Unlock Training";
    public const string SPENDCOIN_EVENT_COMPOSITION = "Composition";
    public const string RACE_EVENT_PLAYCOUNT = "PlayCount";
    public const string RACE_EVENT_RESULT = "Result";
    public const string RACE_RESULT_WIN = "Win";
    public const string RACE_RESULT_LOSE = "Lose";
    public const string RACE_RESULT_RETIRE = "Retire";
    public const string EXCHANGE_EVENT_NAME = "Exchange Item";
    public const string EVENT_RANDOMEVENT_NAME = "Random Event";
    public const string EVENT_GETSKILL_NAME = "Get Skill";
    public const string STORY_MAIN_NAME = "Unlock Main Story";
    public const string SPIN_GACHA_NAME = "Spin Gacha";
    public const string SPIN_GACHA_EVENT_DIA = "Premium";
    public const string SPIN_GACHA_EVENT_CHEERP = "Cheer Point";
    public const string SPIN_GACHA_EVENT_TICKET = "Ticket Gacha";
    /// <summary>
    /// Sent to the SDK as its ToString() name, so SpendDiamont becomes the text "SpendDiamont". The
    /// explicit 0 on Tutorial numbers the rest 1 through 12.
    /// </summary>
    public enum TrackCategory
    {
        Tutorial = 0,
        SpendDiamont,
        SpendCheerPoint,
        SpendTicket,
        Training,
        ExchangeItem,
        SpendCoin,
        NormalRace,
        SpEventRace,
        VSRace,
        Event,
        Story,
        SpinGacha
    };

    
    /// <summary>
    /// eventValue defaults to 0. The send waits for the connection, so an event fired before the
    /// connect callback is either sent within five seconds or dropped.
    /// </summary>
    public static void TrackEvent (TapjoyContentController.TrackCategory category, string eventName, string param1, string param2, long eventValue = 0)
    {
        _instance.StartCoroutine (_trackEvent (category, eventName, param1, param2, eventValue));
    }

    private static IEnumerator _trackEvent (TapjoyContentController.TrackCategory category, string eventName, string param1, string param2, long eventValue)
    {
        Debug.Log ("<color=yellow>[TapJoy]TrakEcent {0} , {1} , {2} , {3} , {4}", category.ToString (), eventName, param1, param2, eventValue.ToString () + "</color>");

        // 接続待ち
        yield return _instance.StartCoroutine (_waitConnected ());
        if (errorData.errorCode > 0) {
            Debug.LogError ("[TapJoy]_trackEvent TIMEOUT ####################");
            yield break;
        }

        // The category travels as the enum name, and both params pass through unchanged.
        Tapjoy.TrackEvent (category.ToString (), eventName, param1, param2, eventValue);
    }

    public static void TrackPuchase (string productId, int price)
    {
        _instance.StartCoroutine (_trackPurchase (productId, price));
    }
    
    private static IEnumerator _trackPurchase (string productId, int price)
    {
        Debug.Log ("<color=yellow>[TapJoy]TrackPuchase {0} , {1} ", productId, price.ToString () + "</color>");
        
        // 接続待ち
        yield return _instance.StartCoroutine (_waitConnected ());
        if (errorData.errorCode > 0) {
            Debug.LogError ("[TapJoy]_trackPurchase TIMEOUT ####################");
            yield break;
        }
        // Currency is always sent as "JPY" with the integer price, and the last argument is null.
        Tapjoy.TrackPurchase (productId, "JPY", price, null);
    }
    
    public const int COHORT_KIND_DIAMOND = 1;
    
    /// <summary>
    /// Skips once the id has been set. The flag is set only at the end of the coroutine, though, so
    /// each call made while one is still waiting starts another.
    /// </summary>
    public static void SetUserCohort ()
    {
        if (_isInitUserCohort) {
            return;
        }
        _instance.StartCoroutine (_setUserCohort ());
    }
    
    private static IEnumerator _setUserCohort ()
    {		
        // 接続待ち
        yield return _instance.StartCoroutine (_waitConnected ());
        if (errorData.errorCode > 0) {
            Debug.LogError ("[TapJoy]_setUserCohort TIMEOUT ####################");
            yield break;
        }

        // If GetManager returns null, the coroutine ends without setting the flag, so a later
        // SetUserCohort tries again.
        cUserDataManager user_mgr = cUserDataManager.GetManager ();
        if (user_mgr == null) {
            yield break;
        }

        Debug.Log ("<color=yellow>[Tapjoy]SetUserID:" + user_mgr.GetGameUserId () + "</color>");
        Tapjoy.SetUserID (user_mgr.GetGameUserId ());

        _isInitUserCohort = true;
    }

    /// <summary>
    /// Holds the outcome of the most recent _waitConnected. One shared instance serves all
    /// coroutines, so the value they read is whatever the last finished wait wrote.
    /// </summary>
    private class TapjoyContentError
    {
        public uint errorCode;
        public TapjoyContentError()
        {
            errorCode = 0;
        }
    }
    /// <summary>
    /// Created in Awake.
    /// </summary>
    private static TapjoyContentController.TapjoyContentError errorData;

    // Util
    private static IEnumerator _waitConnected ()
    {
        // Uses CONTENT_LOAD_TIMEOUT, five seconds of frame time, rather than Initialize's 20
        // seconds; each call counts from zero on its own.
        float t = 0f;
        while (TapjoyConnectState != TapjoyContentController.ConnectState.CONNECTED) {
            t += Time.deltaTime;
            if (t >= CONTENT_LOAD_TIMEOUT) {
                Debug.LogError ("TapjoyContentController _waitConnected TIMEOUT ####################");
                // 1 marks a timeout, and every caller tests errorCode > 0.
                errorData.errorCode = 1;
                yield break;
            }
            yield return null;
        }
        // Reset on success so an earlier timeout does not block later calls.
        errorData.errorCode = 0;
    }

}

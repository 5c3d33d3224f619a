/*
 * Schedules, checks and cancels local notifications through PluginInterface, identifying each one
 * by a string key and the fixed integer ID looked up from that key. The public calls resolve the
 * key to its ID first and pass the result on. Scheduling converts the fire time to milliseconds
 * since the Unix epoch. The stamina and not-logged-in helpers compute a fire time from now before
 * scheduling.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LocalNotificationHelper
{
    //通知一部登録。
    private const string notLoginOneDayNotifyKey = "notLoginOneDayNotifyKey";
    //通知三部登録。
    private const string notLoginThreeDayNotifyKey = "notLoginThreeDayNotifyKey";
    //通知七部登録。
    private const string notLoginSevenDayNotifyKey = "notLoginSevenDayNotifyKey";
    //通知十五部登録。
    private const string notLoginFifteenDayNotifyKey = "notLoginFifteenDayNotifyKey";
    //スタミナ登録。
    private const string staminaMaxNotifyKey = "staminaMaxNotifyKey";

    //ローカルプッシュのIDとKEYをペアリングする。
    private static Dictionary<string, int> keyPair = new Dictionary<string, int>
    {
        {notLoginOneDayNotifyKey,   1},
        {notLoginThreeDayNotifyKey, 2},
        {notLoginSevenDayNotifyKey, 3},
        {notLoginFifteenDayNotifyKey, 4},
        {staminaMaxNotifyKey, 5},
    };

    // ローカル通知の初期化チェック用
    private static bool initialized = false;

    /// <summary>
    /// The epoch has Kind Unspecified; subtraction ignores Kind, so the UTC-converted fire date
    /// gives elapsed time directly.
    /// </summary>
    private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    /// <summary>
    /// 初期化。
    /// </summary>
    public static void Awake()
    {
        // Later calls return at once; the flag is set only here.
        if (initialized) return;
        //キーに割り当てたIDの最大値を求める。
        int intMax = 0;
        foreach (var value in keyPair.Values)
        {
            if (intMax < value) intMax = value;
        }
        initialized = true;
    }

    /// <summary>
    /// すべてのローカルプッシュを削除する。
    /// </summary>
    public static void ResetLocalNotifications()
    {
        int count = keyPair.Count;
        if (0 < count)
        {
            // 登録済みのIDを取得する
            int[] ids = new int[keyPair.Count];
            // All mapped IDs, 1 to 5, are copied out so the plugin can cancel every scheduled one
            // in a single call.
            keyPair.Values.CopyTo(ids, 0);
            // 予約済みのローカル通知をすべてキャンセルする。
            PluginInterface.CancelAllLocalNotifications(ids);
        }
        // 受信済みのローカル通知をすべてキャンセルする。
        PluginInterface.ClearLocalNotifications();
    }

    /// <summary>
    /// ローカル通知の予約がされているか.
    /// </summary>
    /// <param name="key">ローカルプッシュ設定KEY</param>
    /// <returns></returns>
    public static bool CheckScheduledNotification(string key)
    {
        int id = GetKeyPairId(key);
        // The key and its resolved ID go to the plugin together, the same pair the other lookups
        // pass.
        return PluginInterface.CheckScheduledNotification(key, id);
    }

    /// <summary>
    /// ローカル通知の受信したかをチェック.
    /// </summary>
    /// <param name="key">ローカルプッシュ設定KEY</param>
    /// <returns>bool</returns>
    public static bool CheckReceivedNotification(string key)
    {
        int id = GetKeyPairId(key);
        return PluginInterface.CheckReceivedNotification(key, id);
    }

    /// <summary>
    /// ローカル通知を登録
    /// </summary>
    /// <param name="key">ローカルプッシュ設定KEY</param>
    /// <param name="data">データ</param>
    /// <param name="message">通知内容</param>
    /// <param name="fireDate">通知時間</param>
    /// <param name="repeat">リピートを行うかのフラグ</param>
    public static void EntryLocalNotification(string key, string data, string message, DateTime fireDate, LocalNotificationUnit.CalendarUnit repeat = LocalNotificationUnit.CalendarUnit.None)
    {
        //ローカルプッシュのidを取得する。
        int id = GetKeyPairId(key);
        // Converts to UTC before subtracting the epoch, so a local DateTime.Now input is shifted
        // by the device offset; a time one day after the epoch gives 86,400,000 ms.
        fireDate = fireDate.ToUniversalTime();
        TimeSpan ts = fireDate - UNIX_EPOCH;

        // Android用データ
        PluginInterface.AndroidNotification param = new PluginInterface.AndroidNotification();
        param.id = id;                              // 通知ID（キャンセルする場合などに使用）
        param.tag = key;                            // Tag
        param.alarmEpochTime = (long)ts.TotalMilliseconds;       // 起動時間（ミリ秒指定）
        param.title = string.Empty;                 // タイトル
        param.message = message;      // 内容
        param.sound = true;                         // サウンドONの場合はtrue
        param.data = data;
        param.repeatInterval = (int)repeat;         // リピート間隔

        // 予約する
        PluginInterface.ScheduleLocalNotification(param);
    }

    /// <summary>
    /// ローカルプッシュのキーからローカルプッシュIDを取得する。
    /// </summary>
    /// <param name="key">ローカルプッシュ設定KEY</param>
    /// <returns></returns>
    private static int GetKeyPairId(string key)
    {
        int id = 0;
        // An unknown key logs an error and yields 0, an ID that no key in the map uses, and
        // callers still pass it to the plugin.
        if (!keyPair.TryGetValue(key, out id))
        {
            UnityEngine.Debug.LogError("failed EntryLocalNotification. not found key from.");
            return 0;
        }
        UnityEngine.Debug.Log(" EntryLocalNotifivation");
        return id;
    }

    /// <summary>
    /// ローカル通知をキャンセル
    /// </summary>
    /// <param name="key"></param>
    public static void CancelLocalNotification(string key)
    {
        int id = GetKeyPairId(key);
        PluginInterface.CancelLocalNotification(key, id);
    }

    /// <summary>
    /// 予約したローカルプッシュのデータを取得する
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetScheduledNotificationData(string key)
    {
        int id = GetKeyPairId(key);
        return PluginInterface.GetScheduledNotificationData(key, id);
    }

    /// <summary>
    /// 受信したローカル通知をすべて削除
    /// </summary>
    public static void ClearReceivedNotifications()
    {
        // Only received notifications are cleared; scheduled ones stay, unlike in
        // ResetLocalNotifications.
        PluginInterface.ClearLocalNotifications();
    }

    /// <summary>
    /// スタミナ最大値の通知。
    /// </summary>
    /// <param name="notifyMsg"></param>
    /// <param name="addtime"></param>
    /// <param name="key"></param>
    /// <param name="check"></param>
    public static void StaminaMaxNotify(string notifyMsg, double addtime,string key,bool check)
    {
        DateTime calc;
        // With check set, the fire time is pushed 100 years ahead instead of addtime seconds;
        // without it, addtime 600 fires ten minutes from now.
        if (check)
        {
            DateTime time = DateTime.Now;
            calc = time.AddYears(100);
        }
        else
        {
            calc = DateTime.Now.AddSeconds(addtime);
        }
        // The data string is the same one NotDayLoginNotify sends, and no repeat is requested.
        EntryLocalNotification(key, "dailyQuestValue", notifyMsg, calc, LocalNotificationUnit.CalendarUnit.None);
    }

    /// <summary>
    /// 未ログイン通知。
    /// </summary>
    /// <param name="notifyMsg"></param>
    /// <param name="day"></param>
    /// <param name="key"></param>
    public static void NotDayLoginNotify(string notifyMsg, int day, string key)
    {
        DateTime time = DateTime.Now;
        // A day value of 3 schedules the notification 72 hours after the current local time.
        DateTime calc = time.AddDays(day);
        EntryLocalNotification(key, "dailyQuestValue", notifyMsg, calc, LocalNotificationUnit.CalendarUnit.None);
    }
}

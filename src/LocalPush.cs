/*
 * Reschedules local notifications whenever the app pauses or quits. It first cancels all of them.
 * Then, unless the push option is exactly "OFF", it runs the per-type scheduling and, if a stamina
 * time was queued in maxLifeTime, schedules that once.
 */
using UnityEngine;

using SystemData;

/// <summary>
/// ローカルプッシュ
/// </summary>
public class LocalPush : MonoBehaviour
{
    /// <summary>
    /// -1 means no stamina notification is queued; callers set a time here, and the pause or quit
    /// handler resets it to -1 after using it.
    /// </summary>
    public static int maxLifeTime = -1;
    public static bool CancelStaminaPushNotify;

    public static bool PushNotifyFlg
    {
        get
        {
            // Any value other than the exact string OFF, including a different letter case, counts
            // as enabled.
            if (SysDataManager.Get<CommData>().option.localPush.Val == "OFF") return false;
            return true;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        Debug.Log("----------------------------PushNotifyFlg:" + PushNotifyFlg);
        // Runs the helper's one-time setup; a repeated Awake does nothing more, because the helper
        // returns early after the first call.
        LocalNotificationHelper.Awake();
    }

    /// <summary>
    /// OnApplicationPause
    /// </summary>
    void OnApplicationPause()
    {
        //ローカルプッシュの予約を全てキャンセル。
        LocalNotificationHelper.ResetLocalNotifications();

        //ローカルプッシュの設定がなされていない場合、ローカルプッシュを行わない。
        if (PushNotifyFlg == false) return;

        //各ローカルプッシュの設定
        LocalPushNotLoginNotify(); //未

        if (maxLifeTime != -1)
        {
            LocalPushStaminaNotify(maxLifeTime, CancelStaminaPushNotify);
            // Clearing the queued time means a later pause will not schedule it again unless a
            // caller sets it anew.
            maxLifeTime = -1;
        }
        Debug.Log("--------------------------LocalPush:OnApplicationPause");
    }

    /// <summary>
    /// OnApplicationQuit
    /// </summary>
    void OnApplicationQuit()
    {
        //ローカルプッシュの予約を全てキャンセル。
        LocalNotificationHelper.ResetLocalNotifications();

        //ローカルプッシュの設定がなされていない場合、ローカルプッシュを行わない。
        if (PushNotifyFlg == false) return;

        //各ローカルプッシュの設定
        LocalPushNotLoginNotify(); //未
        if (maxLifeTime != -1)
        {
            LocalPushStaminaNotify(maxLifeTime, CancelStaminaPushNotify);
            maxLifeTime = -1;
        }
        Debug.Log("--------------------------LocalPush:OnApplicationQuit");
    }

    /// <summary>
    /// 未ログイン通知
    /// </summary>
    private void LocalPushNotLoginNotify()
    {
    }

    /// <summary>
    /// スタミナ通知
    /// </summary>
    /// <param name="time"></param>
    /// <param name="check"></param>
    public static void LocalPushStaminaNotify(int time, bool check)
    {
    }
}

/*
 * Tracks a limited number of dash activations. SetDash arms it with a count, a time pool and a
 * bonus, and ActiveDash starts one dash when CanDash allows it. While a dash is active, Update
 * drains the remaining time and then reduces the bonus by 0.5 each frame. When the bonus reaches
 * zero the dash ends, and IsDone reports true until the next Update clears it.
 */
using UnityEngine;

public class cDash : MonoBehaviour {

    /// <summary>
    /// One pool shared by all dashes. ActiveDash does not refill it, only SetDash does.
    /// </summary>
    public float      mRestTime;                   // 残り時間
    public float      mTotalTime;                  // 総合時間
    public int        mChargeCount;                // チャージ回数
    public float      mCurrentBonus;               // ボーナス
    public int        mDashNum;
    public float      mBonus;
    public bool       bActive;
    private bool      bDone;

    //----------------------------------
    // 基本関数たち
    //----------------------------------
    void Start() {
        mChargeCount    = 0;
        mCurrentBonus   = 0;
        bActive         = false;
        bDone           = false;
    }

    void Update() {

        if(bActive) {
            //  アクティブタイム中
            if(mRestTime > 0) {
                // With SetDash(3, 2, 10) the pool is 6 s, and the first dash drains all of it. A
                // later dash finds the pool already used up and goes straight to the bonus decay.
                mRestTime -= Time.deltaTime;        // 減っていく

            } else {
                if(mCurrentBonus > 0) {
                    // The decay is per frame, not per second. A bonus of 1.2 becomes 0.7, then
                    // 0.2, then -0.3, and the dash ends on that frame.
                    mCurrentBonus -= 0.5f;

                }
                if(mCurrentBonus <= 0) {
                    bActive = false;
                    bDone = true;
                }
            }

        } else {
            // 非アクティブタイム中
            bDone = false;
        }

    }

    //----------------------------------
    // スキル関係
    //----------------------------------
    public bool CanDash() {
        if(IsDash())                    return false;
        // Up to max activations are allowed per SetDash.
        if(mChargeCount >= mDashNum)  return false;
        // A count or timer of 0 passed to SetDash makes the total 0, so no dash is ever allowed.
        if(mTotalTime <= 0)             return false;

        return true;
    }

    /// <summary>
    /// スキル発動中かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsDash() {
        return bActive;
    }
 
    public void SetDash(int max, float timer, float bonus ) {
        mChargeCount    = 0;
        mDashNum        = max;
        // The total is time per dash times the count, for example 2.0 × 3 = 6.0 s.
        mTotalTime      = timer * max;
        mRestTime       = mTotalTime;
        mBonus          = bonus;

        bActive         = false;
        bDone           = false;
    }

    public bool ActiveDash() {
        if(!CanDash()) {
            return false;
        } 

        bActive         = true;         // アクティブフラグ立てるだけの処理
        bDone           = false;        // ダッシュ終了ではない
        // Each activation restarts the bonus at its full value and counts toward the limit.
        mCurrentBonus   = mBonus;       // ボーナス取得
        mChargeCount++;

        Debug.Log("ActiveDash");

        return true;
    }

    /// <summary>
    /// ダッシュボーナスの取得
    /// </summary>
    /// <returns></returns>
    public float GetBonus() {
        // Outside a dash the bonus reads 0, even if mCurrentBonus has gone negative.
        if(IsDash()) {
            return mCurrentBonus;
        }
        return 0f;
    }

    /// <summary>
    /// 残り時間
    /// </summary>
    /// <returns></returns>
    public float GetRestTime() {
        return mRestTime;
    }

    /// <summary>
    /// 総合時間
    /// </summary>
    /// <returns></returns>
    public float GetTotalTime() {
        return mTotalTime;
    }

    /// <summary>
    /// ダッシュ終了通知
    /// </summary>
    /// <returns></returns>
    public bool IsDone() {
        return bDone;
    }

    /// <summary>
    /// ダッシュ可能回数の取得
    /// </summary>
    /// <returns></returns>
    public int GetRestDashNum() {
        // With SetDash(3, …) and one activation this returns 2.
        return mDashNum - mChargeCount;
    }

    public int GetDashMax() {
        return mDashNum;
    }
}

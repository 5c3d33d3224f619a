/*
 * Holds a level, its maximum and the experience toward the next level, and animates added
 * experience over time. AddExp sets a target, then Update, called once per frame, moves the value
 * toward it using Unity's frame time. When the gauge reaches NextExp the level goes up, exp
 * restarts at 0, and any leftover experience becomes the next target, until the cap is reached or
 * the added amount runs out. Callbacks report each level-up and the end of the animation; they
 * fire only if set before they are triggered.
 */
using System;
using UnityEngine;
using GameSys.Data.IDB.Impl;

/// <summary>
/// レベル情報
/// </summary>
public class cLevelInfo
{
    /// <summary>
    /// レベル
    /// </summary>
    private int mLv;
    public int Level
    {
        get { return mLv; }
        set { mLv = value; }
    }

    /// <summary>
    /// レベルマックス
    /// </summary>
    private int mLvMax;
    public int LevelMax
    {
        get { return mLvMax; }
        set { mLvMax = value; }
    }

    /// <summary>
    /// 経験値
    /// </summary>
    private int mExp;
    public int Exp
    {
        get { return mExp; }
        // Setting Exp also resyncs the float copy that F_ExpRate reads.
        set { mExp = value; mfExp = (float)mExp; }
    }

    /// <summary>
    /// 次経験値
    /// </summary>
    private int mNextExp;
    public int NextExp
    {
        get { return mNextExp; }
        set { mNextExp = value; }
    }
    /// <summary>
    /// 次経験値に必要な経験値
    /// </summary>
    public int NextNeedExp
    {
        get { return mNextExp - mExp; }
    }

    /// <summary>
    /// 経験値割合
    /// </summary>
    public float ExpRate
    {
        // Divides integer exp by NextExp, returning 0 when NextExp is 0 or less. For example, 30
        // of 120 gives 0.25.
        get { return (mNextExp > 0 ) ? (float)mExp / (float)mNextExp : 0; }
    }
    public float F_ExpRate
    {
        // Computes the same ratio from the float value, which keeps the fractional part during
        // interpolation so the gauge moves smoothly between whole steps.
        get { return (mNextExp > 0) ? mfExp / (float)mNextExp : 0; }
    }

    /// <summary>
    /// 最大レベルかどうか
    /// </summary>
    public bool IsLevelMax
    {
        // Tests for exact equality with LevelMax, while AddExp treats any level at or above the
        // cap as maxed.
        get { return (mLv == mLvMax); }
    }

    private int mAddExp;    // 加算する経験値
    private int mBaseExp;   // 加算する経験値のベース
    private int mTargetExp; // 目標経験値
    private float mTimer;   // 計測用タイマー
    private float mTargetTimer; // 終了タイマー
    /// <summary>
    /// Float counterpart of mExp; during an animation it holds the interpolated value before
    /// truncation.
    /// </summary>
    private float mfExp;

    private Action mLevelUpCallback;
    private Action mAddExpEndCallback;

    public cLevelInfo(int lv, int lvMax, int exp, int nextExp)
    {
        this.mLv = lv;
        this.mLvMax = lvMax;
        this.mExp = exp;
        this.mNextExp = nextExp;

        this.mfExp = (float)mExp;
        this.mAddExp = 0;
        this.mBaseExp = 0;
        this.mTargetExp = 0;
        this.mTimer = 0f;
        this.mTargetTimer = 0f;
    }

    public void SetLevelupCallback(Action callback)
    {
        mLevelUpCallback = callback;
    }
    public void SetAddExpEndCallback(Action callback)
    {
        mAddExpEndCallback = callback;
    }

    public void Update()
    {
        UpdateExp();
    }
    /// <summary>
    /// 経験値更新
    /// </summary>
    private void UpdateExp()
    {
        // Runs only while an animation is active, meaning mTargetTimer is above 0; AddExpEnd
        // resets it to 0.
        if (IsEnableUpdate())
        {
            mTimer += Time.deltaTime;

            float timeRatio = mTimer / mTargetTimer;
            if (timeRatio >= 1.0f)
            {
                // Lerp at 1 returns the target exactly, so the final step lands on the whole
                // target value.
                float targetExp = Mathf.Lerp(mBaseExp, mTargetExp, 1.0f);   // 目標値で的確に設定

                mExp = (int)targetExp;
                mfExp = targetExp;

                if ( mExp >= mNextExp )
                {// 経験値がオーバーしている場合はレベルアップする
                    LevelUp();
                    // Restarts the timer from 0 over the same duration for the next level's
                    // segment. LevelUp has already either set the new target or ended the
                    // animation at the cap.
                    mTimer = 0f;
                }
                else
                {
                    AddExpEnd();    // あてはめ終了
                }
            }
            else
            {
                // 補間
                mfExp = Mathf.Lerp(mBaseExp, mTargetExp, timeRatio);
                mExp = (int)mfExp;
            }
        }
    }

    /// <summary>
    /// 経験値を付加する
    /// </summary>
    public void AddExp( int addExp )
    {
        if (mLv >= mLvMax)
        {
            AddExpEnd();
            return;
        }

        mAddExp = addExp;
        mTargetExp = GetTargetExp();
        mTargetTimer = 1f;

        // The base is 0, not the current exp. The timer is started at mExp / mTargetExp so the
        // lerp resumes where the gauge stands. Example: exp 30 toward 60 starts at ratio 0.5. A
        // target of 0 starts at ratio 0.
        mBaseExp = 0;

        float x1 = mExp;
        float x2 = mTargetExp;
        mTimer = (x2 > 0f) ? x1 / x2 : 0f;
    }

    public void AddExp(int addExp, float targetTimer)
    {
        if (mLv >= mLvMax)
        {
            AddExpEnd();
            return;
        }

        mAddExp = addExp;
        mTargetExp = GetTargetExp();
        mTargetTimer = targetTimer;

        mBaseExp = 0;

        float x1 = mExp;
        float x2 = mTargetExp;
        // Starts from the same point as the other overload, scaled to the given duration: exp 30
        // toward 60 over 2 seconds starts the timer at 1.
        mTimer = (x2 > 0f) ? x1 / x2 * mTargetTimer : 0f;
    }

    /// <summary>
    /// 目標経験値取得
    /// </summary>
    /// <returns></returns>
    int GetTargetExp()
    {
        // Takes only what fits in the current level and keeps the rest in mAddExp. Example: with
        // exp 30, next 100 and 150 added, 70 is used, the target is 100 and 80 is left. After the
        // level-up the next call uses the 80 for a target of 80, and the animation ends below 100.
        int setExp = NextNeedExp;
        if (setExp > mAddExp)
        {
            setExp = mAddExp;
        }
        mAddExp -= setExp;

        return mExp + setExp;
    }

    /// <summary>
    /// レベルアップ
    /// </summary>
    private void LevelUp()
    {
        mExp = 0;
        mfExp = 0f;
        // mNextExp is not changed here, so the next segment is measured against the same threshold
        // unless NextExp is set, for example in the level-up callback.
        mLv++;

        if (mLevelUpCallback != null)
        {
            mLevelUpCallback();
        }

        if (mLv >= mLvMax)
        {
            AddExpEnd();
        }
        else
        {
            mBaseExp = 0;
            mTargetExp = GetTargetExp();
        }
    }

    /// <summary>
    /// 経験値の停止
    /// </summary>
    public void Stop()
    {
        AddExpEnd();
    }

    private void AddExpEnd()
    {
        // Clears all animation state, which stops Update, then fires the end callback. Runs on a
        // normal finish, on reaching the cap, on Stop, and when AddExp is called at the cap.
        mAddExp = 0;
        mBaseExp = 0;
        mTargetExp = 0;
        mTimer = 0f;
        mTargetTimer = 0f;

        if (mAddExpEndCallback != null)
        {
            mAddExpEndCallback();
        }
    }

    public static cLevelInfo GetDollLevelInfo(UserDollData dollData)
    {
        var exp = dollData.Exp;
        var nexpExp = dollData.NexpExp;
        // When NexpExp is 0, exp is reset to 0 and NeedExp becomes the threshold.
        if (nexpExp == 0)
        {
            exp = 0;
            nexpExp = dollData.NeedExp;
        }

        // The level cap is fixed at 100 for every doll.
        return new cLevelInfo((int)dollData.level, 100, (int)exp, (int)nexpExp);
    }

    public bool IsEnableUpdate()
    {
        bool bFlag = false;
        if (mTargetTimer > 0f)
        {
            bFlag = true;
        }
        return bFlag;
    }
}

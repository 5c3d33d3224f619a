/*
 * Base for racer AI. SetRacer attaches the controlled doll, and subclasses implement MakeDecision
 * for in-race input and DecideStartTiming for the start, sharing the doll and an elapsed input
 * time.
 */
using UnityEngine;

public abstract class IntelligenceBase
{
    public enum AIEvent
    {
        OverHeat = 0x0001,
        DeadHeat = 0x0002
    }
    protected cRaceDoll mDoll; //操っているDoll
    protected float mInputElapsedTime;

    public abstract void MakeDecision(); //ダッシュ・ジャンプの判定
    public abstract bool DecideStartTiming(float inputTime);

    protected float mWaitInputTime = 0.05f; //レースの状態分析をするまでの時間(s)
    //タイマーセット
    public GameTimer Timer { get; private set; }
    public void SetRacer(cRaceDoll doll)
    {
        mDoll = doll;
    }

    public void Analyze()
    {
    }
    public bool bStartDash { get; set; }

}

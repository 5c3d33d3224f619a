/*
 * Animates one or more gauges in turn. cGaugeInfo holds a gauge's range, start and target.
 * PlayAnimation starts the add-exp sound, then runs one sub-coroutine per GaugeParamList entry.
 * Each sub-coroutine steps a copy of its gauge toward the target once per frame and reports
 * through UpdateCallback and LevelUpCallback. EndAnimationCallback then stops the sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ゲージアニメーション用パラメーター(DressData->Gauge)
/// </summary>
public class cGaugeInfo {
    public cGaugeInfo(int key, int min, int target, int max, int current) {
        Key = key;
        MinValue = min;         //minvalue
        MaxValue = max;         //maxvalue
        // The target is clamped to max, so an animated value never passes the top of the gauge.
        TargetValue = Mathf.Min(target, max);   //targetvalue
        OrigValue = Mathf.Max(current, min);
        OrigValue = current;
        CurrentValue = current;
        // This is the filled fraction: min 0, max 100 and current 25 give 0.25. Equal min and max
        // divide by zero in float, giving NaN or infinity.
        ProgressRate = (float)(CurrentValue - MinValue) / (float)(MaxValue - MinValue);
        DiffValue = TargetValue - OrigValue;
    }

    public int Key { get; set; }
    public int MinValue { get; set; }
    public int TargetValue { get; set; }
    public int CurrentValue { get; set; }
    public int OrigValue { get; set; }
    public int MaxValue { get; set; }
    public float DiffValue { get; set; }
    public float ProgressRate { get; set; }

    public cGaugeInfo DeepCopy() {
        return new cGaugeInfo(this.Key, this.MinValue, this.TargetValue, this.MaxValue, this.CurrentValue);
    }

    public void Dump() {
        Debug.Log("GaugeInfo({0}, {1}, {2}, {3}, {4})", Key, MinValue, TargetValue, MaxValue, CurrentValue);
    }
}

/// <summary>
/// ゲージアニメーション用パラメータ
/// </summary>
public class cGaugeAnimation : MonoBehaviour {
    private const int m_incrementCount = 30;

    public float Duration {
        get; set;
    }

    public float Speed {
        get; set;
    }

    public void SetDuration(float fDur) {
        Duration = fDur;
        // Speed is the reciprocal of the duration: a duration of 0.5 gives 2.
        Speed = 1.0f / fDur;
    }

    public float IntervalTime {
        get; set;
    }

    public List<cGaugeInfo> GaugeParamList {
        get; set;
    }

    /// <summary>
    /// 更新時に呼ばれるコールバック
    /// </summary>
    public System.Action<cGaugeInfo> UpdateCallback {
        get; set;
    }

    /// <summary>
    /// 本数表示ゲージのレベルアップ時などに呼ばれるコールバック
    /// </summary>
    public System.Action<cGaugeInfo> LevelUpCallback {
        get; set;
    }

    /// <summary>
    /// ゲージのアニメーション終了時に呼ばれるコールバック
    /// </summary>
    public System.Action EndAnimationCallback {
        get; set;
    }

    void Start() {
    }

    void Update() {
    }

    private cGaugeInfo ResponseInfo;

    /// <summary>
    /// Animation
    /// </summary>
    public void PlayAnimation() {
        ResponseInfo = new cGaugeInfo(0, 0, 0, 0, 0);

        // 経験値加算のSE再生
        PlaySEAddExp();

        // イベントセット.
        LevelUpCallback -= PlaySELevelUp;
        LevelUpCallback += PlaySELevelUp;

        EndAnimationCallback -= StopSEAddExp;
        EndAnimationCallback += StopSEAddExp;

        // Started last: its first step runs at once, and may already call the callbacks above.
        StartCoroutine(co_PlayAnimation());
    }

    /// <summary>
    /// 経験値加算のSE再生.
    /// </summary>
    private void PlaySEAddExp() {
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.DressAddExp, true);
    }

    /// <summary>
    /// 経験値加算のSE停止.
    /// </summary>
    private void StopSEAddExp() {
        SoundController.Instance.StopSFX(SoundController.SfxSituation.DressAddExp);
    }

    /// <summary>
    /// ゲージが満タンになった時のSE
    /// </summary>
    /// <param name="info"></param>
    private void PlaySELevelUp(cGaugeInfo info) {
        SoundController.Instance.Play(SoundController.eGroup.Se, 64, false);
    }

    private IEnumerator co_PlayAnimation() {
        // GaugeParamList must be set beforehand; each gauge waits for the previous gauge's
        // coroutine to finish.
        foreach (cGaugeInfo info in GaugeParamList) {
            yield return StartCoroutine(co_PlayAnimation(info, Speed));
        }

        if (null != EndAnimationCallback) EndAnimationCallback();
    }

    /// <summary>
    /// アニメーション1回分を実行するコルーチン
    /// </summary>
    /// <param name="info"></param>
    /// <param name="fSpeed"></param>
    /// <returns></returns>
    private IEnumerator co_PlayAnimation(cGaugeInfo info, float fSpeed) {
        // Animates a copy, so the list entries keep their values; callbacks receive this same
        // object on every frame.
        ResponseInfo = info.DeepCopy();
        ResponseInfo.ProgressRate = 0;

        // ウェイト計算
        int incerementValue = (int)Mathf.Ceil((float)(ResponseInfo.MaxValue - ResponseInfo.MinValue) / m_incrementCount);
        if (incerementValue <= 0) incerementValue = 1;

        // From 25 to a target of 50 with step 4, the values run 29, 33, up to 49, then 53 is
        // clamped to 50, taking seven frames. Starting at or above the target skips the loop.
        while (ResponseInfo.CurrentValue < ResponseInfo.TargetValue) {
            ResponseInfo.CurrentValue += incerementValue;
            if (ResponseInfo.CurrentValue > ResponseInfo.TargetValue) ResponseInfo.CurrentValue = ResponseInfo.TargetValue;

            if (null != UpdateCallback) UpdateCallback(ResponseInfo);
            // Because the target never exceeds max, this holds only on the last step when the
            // target equals max, unless a callback changes the values.
            if (ResponseInfo.CurrentValue >= ResponseInfo.MaxValue) {
                if (null != LevelUpCallback) LevelUpCallback(ResponseInfo);
            }
            yield return null;
        }
        // Reports the final state once more, so a gauge that needed no steps still gets one
        // update.
        if (null != UpdateCallback) UpdateCallback(ResponseInfo);
    }

    private void OnDisable() {
        StopSEAddExp();
    }
}

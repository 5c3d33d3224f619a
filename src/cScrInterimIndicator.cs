/*
 * Drives a shared HUD panel for the main doll. It shows the rating medal and level, a rating
 * gauge, the remaining-days count and a day-pass calendar effect, and it previews rating gains or
 * losses on a second, overlay gauge. The panel object is created once from a prefab and later
 * reactivated, and Boot, ResetViewGauge and Start each run Init0 before touching the display.
 * co_UpdateParameter sets the medal and base gauge from the real rating and then calls
 * ViewPlusGauge(0) to clear any preview. ViewPlusGauge runs animateGauge, which steps the overlay
 * gauge one level segment at a time, using RatingPlus to remember what is already shown and
 * isAnimateGauge to keep a single animation running.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.Collections;
using UnityEngine;
using Common.Game;
using Random = UnityEngine.Random;


public class cScrInterimIndicator : cScene
{
    /// <summary>
    /// Kind of date change kept under eTemporaryStorage.DATE_CHANGE: cScrBrandNewDay stores 1 and
    /// cScrDollAlternation 2, and the login check resets it to 0.
    /// </summary>
    public enum eDateChangeType
    {
        Normal = 1,
        NewSeason = 2,
        Evaluate = 3,
    }

    /// <summary>
    /// Resources path of the panel prefab, loaded only when InitPrefab finds no existing common15
    /// instance.
    /// </summary>
    const string c_strPrefabPath = "Prefabs/Gui/Menu/Scenes/Common/common15";

    /// <summary>
    /// Absolute scene path the instantiated panel is parented under; Quit finds the panel as this
    /// path plus "/common15", which matches the name InitPrefab assigns.
    /// </summary>
    const string c_strParentPath = "/UI_2D/Camera/Anchor/Panel/Common";

    /// <summary>
    /// Passed to InitRoot once the panel exists; the check button path in mButtonList is this root
    /// plus the button's relative path.
    /// </summary>
    const string c_strRootPath = "Common/common15/Anchor(topleft)/left_slide";

    const string c_strMedalPict = "Sprite (cmn_bg05)/Sprite(medal)";

    const string c_strMedalLevel = "Sprite (cmn_bg05)/Sprite(medal)/cmn_font(Lv)";

    /// <summary>
    /// Base gauge slider that shows the doll's actual rating within its level.
    /// </summary>
    const string c_strGaugeBar = "Sprite (cmn_bg05)/Gauge/GaugeFG";

    /// <summary>
    /// Overlay gauge slider that animateGauge and fixedEstimateGauge use to preview the rating
    /// after a gain or loss.
    /// </summary>
    const string c_strGaugeBarPlus = "Sprite (cmn_bg05)/Gauge/GaugeFG_2";

    const string c_strRestDays = "Sprite(cmn_bg16)/cmn_font(LimitDay)";

    const string c_strIndicatorButton = "Sprite (cmn_bg05)/Check/Sprite(cmn_btn)";

    /// <summary>
    /// Level-up indicator shown while a preview reaches a higher level than the current one; its
    /// number child gets text such as "+2".
    /// </summary>
    const string c_strLevelupObj = "Sprite (cmn_bg05)/levelup";

    const string c_strLevelupNumber = "Sprite (cmn_bg05)/levelup/number";

    const string c_strEffectParent = "Sprite(cmn_bg16)/DayPass";

    const string c_strEffect = "Sprite(cmn_ui_eff_calender01)";

    /// <summary>
    /// Object that UpdateDisplay deactivates on a girl change; co_UpdateParameter waits until it is
    /// active again before refreshing.
    /// </summary>
    const string c_strEffectTrigger = "Sprite (cmn_bg05)/Sprite(medal)/cmn_font(Lv)/ui_EFF_Trigger";

    /// <summary>
    /// Last doll turn seen by UpdateDisplayRestDays. Being static, it is shared by every instance
    /// and kept when the component is added again, so the day-pass effect plays only when the turn
    /// differs from the last one shown; it starts at 0.
    /// </summary>
    private static int m_dollTurn;

    /// <summary>
    /// Rating offset the overlay gauge currently displays; animateGauge animates from it to the new
    /// target, and fixedEstimateGauge sets it directly.
    /// </summary>
    private int RatingPlus;

    private int RatingPlusForLevelup;

    /// <summary>
    /// Slider amount added or removed per frame by animateGauge; at 0.12 an empty-to-full bar takes
    /// nine frames (0.12 × 9 = 1.08, clamped to the end value).
    /// </summary>
    [SerializeField]
    private float m_gaugeIncrement = 0.12f;

    /// <summary>
    /// Button bindings applied by Init0; the check button calls ChangeCheckReward by name through
    /// cButtonUtl.AddButtonEvent.
    /// </summary>
    private cButtonEvent[] mButtonList = new cButtonEvent[] {
        // チェックボタン
        new cButtonEvent(
            c_strRootPath + "/" + c_strIndicatorButton,
            "ChangeCheckReward"
        )
    };

    /// <summary>
    /// 指定パスのオブジェクトを取得(GameObject)
    /// </summary>
    /// <param name="strPath"></param>
    /// <returns></returns>
    GameObject GetObj(string strPath)
    {
        // Looks up relative to m_root, so the result depends on the last InitRoot call; InitPrefab
        // calls it right after InitRoot(string.Empty).
        Transform trans = m_root.transform.Find(strPath);
        return (trans != null ? trans.gameObject : null);
    }

    void UpdateDisplayRestDays()
    {
        cMenuDollParameterInfo paraInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        cDollTurnInfo turn = paraInfo.TurnInfo;

        GameObject obj = FindObj(c_strRestDays);
        if (obj != null)
        {
            UILabel pict = obj.GetComponent<UILabel>();
            if (pict != null)
            {
                // A null turn shows 0 here, and the turn comparison below is skipped.
                pict.text = string.Empty + ((turn == null) ? 0 : paraInfo.TurnInfo.GetRatingDispDay());
            }
        }

        // Plays the day-pass effect only on a turn change, then records the turn so that repeat
        // refreshes on the same turn do not replay it.
        if (turn != null && m_dollTurn != turn.Turn)
        {
            UpdateDayPass();
            m_dollTurn = turn.Turn;
        }
    }

    /// <summary>
    /// Activates the calendar parent and plays every tween under the effect object; it returns
    /// without change if either path constant is empty or either object is missing.
    /// </summary>
    private void UpdateDayPass()
    {
        if (string.IsNullOrEmpty(c_strEffectParent))
        {
            return;
        }

        if (string.IsNullOrEmpty(c_strEffect))
        {
            return;
        }

        GameObject calendarObj = FindObj(c_strEffectParent);
        GameObject obj = FindObj(c_strEffectParent + "/" + c_strEffect);

        if (calendarObj == null)
        {
            return;
        }

        if (obj == null)
        {
            return;
        }

        calendarObj.SetActive(true);
        cTweenUtl.PlayTweensInChildren(obj);
    }

   
    /// <summary>
    /// Sets the medal sprite from the rating info and writes the level label, which falls back to 1
    /// when there is no rating info.
    /// </summary>
    void UpdateDisplayMedal()
    {
        // メダル
        cMenuDollParameterInfo paraInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        cRatingInfo rating = paraInfo.RatingInfo;

        // 画像
        GameObject obj = FindObj(c_strMedalPict);
        UISprite pict = obj.GetComponent<UISprite>();
        pict.spriteName = rating.MakeMedalIconName();

        // レベル
        obj = FindObj(c_strMedalLevel);
        int level = (rating == null) ? 1 : rating.GetLevel();
        UILabel lbl = obj.GetComponent<UILabel>();
        lbl.text = string.Empty + level;
    }

    /// <summary>
    /// ゲージバー更新
    /// </summary>
    void UpdateDisplayGauge()
    {
        // レートの値とゲージの値を合わせる
        cMenuDollParameterInfo paraInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        cRatingInfo rating = paraInfo.RatingInfo;

        // ゲージ
        GameObject obj = FindObj(c_strGaugeBar);

        UISlider slider = obj.GetComponent<UISlider>();
        // The base slider takes the rating info's own rate directly, unlike the preview paths,
        // which compute fractions with the private GetRate.
        slider.value = rating.GetRate();
    }

    /// <summary>
    /// ゲージ率(少数)求める
    /// </summary>
    /// <param name="rating">現在のレート</param>
    /// <param name="nMin">最低値</param>
    /// <param name="nMax">最大値</param>
    /// <returns>比率</returns>
    private float GetRate(int rating, int nMin, int nMax)
    {
        // An empty or inverted threshold range counts as a full bar. Example: rating 150 with
        // thresholds 100 and 200 gives 50/100 = 0.5; rating 250 gives 1.5, clamped to 1; rating 90
        // clamps to 0.
        if (nMax <= nMin)
        {
            return 1.0f;
        }

        var diff = nMax - nMin;
        float fRate = ((float)(rating - nMin)) / diff;

        // 範囲調整
        return Mathf.Clamp01(fRate);
    }

    /// <summary>
    /// Sceneの表示を更新
    /// </summary>
    public void UpdateDisplay(bool girl_change)
    {
        // On a girl change, the panel's sequence is replayed with the DayPass value set, and the
        // medal and gauge refresh is deferred until the trigger object is active again.
        if (girl_change)
        {
            GameObject obj = (m_root.transform.parent).gameObject;
            if (obj != null)
            {
                CompSequenceManager manager = obj.GetComponent<CompSequenceManager>();
                if (manager != null)
                {
                    manager.Reset();
                    manager.SetString("DayPass", "1");
                    manager.Play();
                }
            }

            obj = cGameObjectUtl.FindInChildren(m_root, c_strEffectTrigger);
            if (obj != null)
            {
                // Hidden here so that co_UpdateParameter waits; the refresh runs only after
                // something reactivates this object.
                obj.SetActive(false);
                StartCoroutine(co_UpdateParameter(obj));
            }
        }
        else
        {
            if (m_root != null && m_root.transform.parent != null)
            {
                // Passing null gives the coroutine nothing to wait for, so it refreshes at once,
                // within this call.
                StartCoroutine(co_UpdateParameter(null));
            }
        }

        // Runs immediately in both branches, so the rest-day label and the day-pass effect do not
        // wait for a deferred refresh.
        UpdateDisplayRestDays();
    }

    /// <summary>
    /// ゲージ増加演出
    /// </summary>
    /// <param name="plus">レートの増減値</param>
    public void ViewPlusGauge(int plus)
    {
        // Stored in a field because animateGauge reads the target only when it actually starts.
        currentRatingPlus = plus;
        // A call made during an animation cancels it and snaps both gauges to the final state for
        // the new value instead of queuing another animation; fixedEstimateGauge then leaves
        // RatingPlus equal to that value.
        if (isAnimateGauge )
        {
            StopCoroutine(routineWork);
            isAnimateGauge = false;
            RatingPlus = 0;

            fixedEstimateGauge(currentRatingPlus);
            routineWork = null;
        }
        else
        {
            routineWork = animateGauge();
            StartCoroutine(routineWork);
        }
    }

    /// <summary>
    /// Sets the gauges straight to the preview of rating plus plus, without animation, and records
    /// plus in RatingPlus.
    /// </summary>
    private void fixedEstimateGauge(int plus)
    {
        cMenuDollParameterInfo paraInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        cRatingInfo rating = paraInfo.RatingInfo;
        int currentRating = rating.Rating + plus;
        RatingPlus = plus;

        #region UIGetter

        var baseGauge = FindObj(c_strGaugeBar);
        UISlider orgSlider = null;
        if (baseGauge != null) orgSlider = baseGauge.GetComponent<UISlider>();

        var estimateGauge = FindObj(c_strGaugeBarPlus);
        UISlider estimateSlider = null;
        if (estimateGauge != null) estimateSlider = estimateGauge.GetComponent<UISlider>();
        #endregion


        //リセット時はスライダーを現在のレートに戻す
        if (plus == 0)
        {
            if (orgSlider != null) orgSlider.value = rating.GetRate();
            if (estimateSlider != null) estimateSlider.value = rating.GetRate();

            SetLevelupNumberActive(false);
            return;
        }





        // The estimate slider shows where the new rating sits within its own level. Example: with
        // rating 180 and plus 50, if the thresholds for 230 are 200 and 300, the value is 0.3.
        float afterRate = GetRate(currentRating, rating.GetMinThreshold(currentRating), rating.GetMaxThreshold(currentRating));
        estimateSlider.value = afterRate;

        // When the preview reaches a higher level, the base gauge is emptied and "+N" shows the
        // number of levels gained; otherwise the base gauge shows the real rating and the
        // indicator is hidden.
        if (rating.GetLevel(currentRating) > rating.GetLevel())
        {
            if (orgSlider != null) orgSlider.value = 0;
            SetLevelupNumberActive(true);
            SetLevelNumber(rating.GetLevel(currentRating) - rating.GetLevel());
        }
        else if (orgSlider != null)
        {
            orgSlider.value = GetRate(rating.Rating, rating.GetMinThreshold(rating.Rating), rating.GetMaxThreshold(rating.Rating)); 
            SetLevelupNumberActive(false);
        }
    }

    /// <summary>
    /// True while animateGauge is running; a new animation waits on it, and ViewPlusGauge cancels
    /// instead of starting while it is set.
    /// </summary>
    private bool isAnimateGauge;
    private int currentRatingPlus;
    /// <summary>
    /// Handle of the running animateGauge, kept so ViewPlusGauge can stop it.
    /// </summary>
    private IEnumerator routineWork;

    /// <summary>
    /// Animates the overlay gauge from the rating currently previewed (rating plus RatingPlus) to
    /// rating plus currentRatingPlus, one level segment per pass, and falls back to
    /// fixedEstimateGauge when the two are equal.
    /// </summary>
    private IEnumerator animateGauge()
    {
        while (isAnimateGauge)
        {
            yield return null;
        }

        int plus = currentRatingPlus;
        isAnimateGauge = true;

        // A zero target also drops the previous offset, so the current and target ratings match
        // and the final else branch resets both gauges.
        if (plus == 0)
        {
            RatingPlus = 0;
        }

        #region InfoGetter
        cMenuDollParameterInfo paraInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        cRatingInfo rating = paraInfo.RatingInfo;

        var currentRating = rating.Rating + RatingPlus;
        var afterRating = rating.Rating + plus;

        var currentLevel = rating.GetLevel(currentRating);
        var afterLevel = rating.GetLevel(afterRating);
        #endregion

        // Signed distance still to cover. RatingPlus is set to the target before animating, so the
        // next call starts from this target.
        var vecPlus = plus - RatingPlus;
        RatingPlus = plus;  //処理が終わったので現在の数値を更新

        #region UIGetter

        var baseGauge = FindObj(c_strGaugeBar);
        UISlider orgSlider = null;
        if (baseGauge != null) orgSlider = baseGauge.GetComponent<UISlider>();

        var estimateGauge = FindObj(c_strGaugeBarPlus);
        UISlider estimateSlider = null;
        if (estimateGauge != null) estimateSlider = estimateGauge.GetComponent<UISlider>();
        #endregion
        
        var startLevel = currentLevel;
        var startRank = currentRating;
        var levelChanged = false;


        #region RatingUp
        if (currentRating < afterRating)
        {
            // Runs afterLevel - currentLevel + 1 passes; each pass fills the gauge to the end of
            // the level containing startRank or to the final rating, whichever comes first.
            while (startLevel <= afterLevel)
            {
                levelChanged = false;
                int addValue = 0;

                // Example: startRank 180 in a level spanning 100 to 200 with vecPlus 50 gives 230
                // ≥ 200, so this pass adds 20 and fills from 0.8 to 1.0, leaving vecPlus 30 for
                // the next level.
                if (startRank + vecPlus >= rating.GetMaxThreshold(startRank))
                {
                    addValue = rating.GetMaxThreshold(startRank) - startRank;
                    levelChanged = true;
                }
                else
                {
                    addValue = vecPlus;
                }

                float startVal = GetRate(startRank, rating.GetMinThreshold(startRank), rating.GetMaxThreshold(startRank));
                // Both ends use startRank's thresholds, so a segment that crosses into the next
                // level ends at a full bar.
                float endVal = GetRate(startRank + addValue, rating.GetMinThreshold(startRank), rating.GetMaxThreshold(startRank));

                // The base gauge is emptied once the preview passes into a higher level.
                if (levelChanged && orgSlider != null) orgSlider.value = 0;

                // Without the overlay slider the animation stops and clears the busy flag, so
                // later calls are not blocked.
                if (estimateSlider == null)
                {
                    isAnimateGauge = false;
                    yield break;
                }

                estimateSlider.value = startVal;

                // Steps m_gaugeIncrement per frame, clamped so it never passes endVal.
                while (estimateSlider.value < endVal)
                {

                    estimateSlider.value += m_gaugeIncrement;
                    if (estimateSlider.value > endVal) estimateSlider.value = endVal;
                    
                    
                    yield return null;
                }
                estimateSlider.value = endVal;
                startRank += addValue;
                vecPlus -= addValue;
                startLevel++;

                // Shows the levels gained so far; startLevel has already been advanced, so with a
                // real level of 2 and one crossing this shows "+1".
                if (levelChanged)
                {
                    SetLevelupNumberActive(true);
                    SetLevelNumber(startLevel - rating.GetLevel());
                }
            }
        }
        #endregion
        #region RankDown
        else if (currentRating > afterRating)
        {
            // Mirror of the rising loop for a loss: each pass drains toward the current level's
            // minimum or toward the final rating.
            while (startLevel >= afterLevel)
            {
                int addValue = 0;

                // Crossing the minimum moves startRank to one below it, into the lower level.
                // Example: min 100, startRank 120 and vecPlus -50 give 70 < 100, so addValue is
                // -21, startRank becomes 99 and vecPlus -29; the end value for 99 clamps to 0.
                if (startRank + vecPlus < rating.GetMinThreshold(startRank))
                {
                    addValue = -(startRank - rating.GetMinThreshold(startRank) + 1);
                    levelChanged = true;
                }
                else
                {
                    addValue = vecPlus;
                }

                float startVal = GetRate(startRank, rating.GetMinThreshold(startRank), rating.GetMaxThreshold(startRank));
                float endVal = GetRate(startRank + addValue, rating.GetMinThreshold(startRank), rating.GetMaxThreshold(startRank));

                if (estimateSlider == null)
                {
                    isAnimateGauge = false;
                    yield break;
                }

                estimateSlider.value = startVal;

                while (estimateSlider.value > endVal)
                {

                   estimateSlider.value -= m_gaugeIncrement;
                   if (estimateSlider.value < endVal) estimateSlider.value = endVal;
                   yield return null;
                }
                estimateSlider.value = endVal;

                startRank += addValue;
                vecPlus -= addValue;
                startLevel--;

                // After each pass the indicator follows the preview: above the real level it stays
                // shown with the remaining gain; otherwise the base gauge returns to the real
                // rating and the indicator hides.
                if (rating.GetLevel(startRank) > rating.GetLevel())
                {
                    if (orgSlider != null) orgSlider.value = 0;
                    SetLevelupNumberActive(true);
                    SetLevelNumber(rating.GetLevel(startRank) - rating.GetLevel());
                }
                else if (orgSlider != null)
                {
                    orgSlider.value = GetRate(rating.Rating, rating.GetMinThreshold(rating.Rating), rating.GetMaxThreshold(rating.Rating));
                    SetLevelupNumberActive(false);
                }
            }
        }
        #endregion
        else
        {
            // The previewed rating already equals the target, so the gauges are set directly
            // instead of animated.
            fixedEstimateGauge(plus);
        }
        
        // Cleared on normal completion so the next ViewPlusGauge starts a new animation.
        isAnimateGauge = false;
    }

    private void SetLevelupNumberActive(bool activeSwitch)
    {
        var level = FindObj(c_strLevelupObj);
        if (level == null) return;
        level.SetActive(activeSwitch);
    }

    /// <summary>
    /// Writes the level difference with a leading plus sign; for example, 2 becomes "+2".
    /// </summary>
    private void SetLevelNumber(int num)
    {
        var level = FindObj(c_strLevelupNumber);
        if (level == null) return;

        var s = "+" + num;
        level.GetComponent<UILabel>().text = s;
    }

    /// <summary>
    /// Interpolates the overlay slider from startVal to endVal over limitedTime seconds of frame
    /// time, then sets endVal exactly.
    /// </summary>
    private IEnumerator co_ViewPlusGauge(float startVal, float endVal, float limitedTime)
    {
        GameObject obj = FindObj(c_strGaugeBarPlus);
        if (obj == null)
        {
            yield break;
        }

        UISlider slider = obj.GetComponent<UISlider>();
        if (slider == null)
        {
            yield break;
        }

        float time = 0f;
        while (time < limitedTime)
        {
            time += Time.deltaTime;
            slider.value = Mathf.Lerp(startVal, endVal, time / limitedTime);
            yield return null;
        }

        slider.value = endVal;

        
    }

    /// <summary>
    /// Like co_ViewPlusGauge, but waits delay seconds first and empties the base gauge before the
    /// overlay starts filling.
    /// </summary>
    private IEnumerator co_ViewNewPlusGauge(float delay, float startVal, float endVal, float limitedTime)
    {
        GameObject obj = FindObj(c_strGaugeBarPlus);
        if (obj == null)
        {
            yield break;
        }

        UISlider slider = obj.GetComponent<UISlider>();
        if (slider == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(delay);

        GameObject hydeObj = null;
        UISlider hydeSlider = null;

        hydeObj = FindObj(c_strGaugeBar);
        if (hydeObj != null)
        {
            hydeSlider = hydeObj.GetComponent<UISlider>();
            if (hydeSlider != null)
            {
                hydeSlider.value = 0f;

                Debug.Log("B:" + hydeSlider.name);
            }
        }


        float time = 0f;
        while( time < limitedTime )
        {
            time += Time.deltaTime;
            slider.value = Mathf.Lerp(startVal,endVal, time / limitedTime);
            yield return null;
        }

        slider.value = endVal; 
    }

    /// <summary>
    /// 表示の更新(子オブジェクトのアニメを待つのでコルーチンを使用します)
    /// </summary>
    private IEnumerator co_UpdateParameter(GameObject obj)
    {
        // Waits on activeSelf only, so the object's own active flag must turn on; a null object
        // skips the wait.
        if (obj != null)
        {
            while (!obj.activeSelf)
            {
                yield return null;
            }
        }

        // The medal and base gauge are set from the real rating before ViewPlusGauge(0) clears any
        // preview.
        UpdateDisplayMedal();
        UpdateDisplayGauge();
        ViewPlusGauge(0);
    }

    /// <summary>
    /// 表示内容の初期化
    /// </summary>
    private void InitPrefab()
    {
        // Resolving from the top root first lets a panel left from an earlier boot be found and
        // reactivated instead of instantiated again.
        InitRoot(string.Empty);
        GameObject obj = GetObj("Common/common15");
        if (obj != null)
        {
            obj.SetActive(true);
            return;
        }

        GameObject prefab = Resources.Load(c_strPrefabPath, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("prefab:null");
        }

        obj = Instantiate(prefab) as GameObject;
        if (obj == null)
        {
            Debug.LogError("prefab1:null");
        }

        GameObject parent = GameObject.Find(c_strParentPath);
        if (parent == null)
        {
            Debug.LogError("parent:null");
        }

        // Parented under the common panel with its local transform reset, then named common15 so
        // that GetObj and Quit find it by name.
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        obj.name = "common15";
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init0()
    {
        // 表示用モデルを初期化
        InitPrefab();
        // Must follow InitPrefab, since this root path lies inside the panel that InitPrefab
        // creates or reactivates.
        InitRoot(c_strRootPath);

        // ボタンにイベントを登録
        foreach (cButtonEvent btn in mButtonList)
        {
            cButtonUtl.AddButtonEvent(btn.buttonName, this, btn.methodName);
        }
    }

    /// <summary>
    /// Runs once the component has been added, for example by Boot or ResetViewGauge; it sets up
    /// the panel and refreshes without the girl-change sequence.
    /// </summary>
    public void Start()
    {
        // 初期化
        Init0();

        // 表示の更新
        UpdateDisplay(false);
    }

    /// <summary>
    /// Target of the check button binding in mButtonList; it has no body.
    /// </summary>
    private void ChangeCheckReward()
    {
    }

    /// <summary>
    /// An existing component is re-initialized and refreshed with girl_change; otherwise the
    /// component is only added, and its Start performs the setup without the girl-change sequence.
    /// </summary>
    public static void Boot(GameObject obj0, bool girl_change = false)
    {
        if (obj0 != null)
        {
            cScrInterimIndicator comp = obj0.GetComponent<cScrInterimIndicator>();
            if (comp != null)
            {
                comp.Init0();
                comp.UpdateDisplay(girl_change);
                return;
            }

            obj0.AddComponent<cScrInterimIndicator>();
        }
    }


    /// <summary>
    /// Same pattern as Boot, but when the component exists it only clears the gauge preview.
    /// </summary>
    public static void ResetViewGauge(GameObject obj0)
    {
        if (obj0 != null)
        {
            cScrInterimIndicator comp = obj0.GetComponent<cScrInterimIndicator>();
            if (comp != null)
            {
                comp.Init0();
                comp.ViewPlusGauge(0);
                return;
            }

            obj0.AddComponent<cScrInterimIndicator>();
        }
    }

    /// <summary>
    /// Hides the panel rather than destroying it, so InitPrefab can reactivate it later; the
    /// sequence and label scale are reset first so the next showing starts from their initial
    /// state.
    /// </summary>
    public void Quit()
    {
        this.mGUIObjectNames = new string[]
        {
		    "Common/common15"
        };

        GameObject currentScene = GameObject.Find("/UI_2D/Camera/Anchor/Panel/Common/common15");
        if (currentScene == null) return;

        this.ResetGirlChangeAnimation();

        currentScene.SetActive(false);
    }

    #region cScene

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    /// <summary>
    /// Shows or hides the calendar effect parent that UpdateDayPass activates.
    /// </summary>
    public void SetDayPassActive(bool isActive)
    {
        GameObject obj = FindObj(c_strEffectParent);
        if (obj != null)
        {
            obj.SetActive(isActive);
        }
    }

    /// <summary>
    /// Re-initializes the sequence that UpdateDisplay plays on m_root's parent and sets the level
    /// label back to unit scale.
    /// </summary>
    private void ResetGirlChangeAnimation()
    {
        {
            GameObject calender = (this.m_root.transform.parent).gameObject;

            if (calender != null)
            {
                CompSequenceManager sequence = calender.GetComponent<CompSequenceManager>();

                if (sequence != null)
                {
                    sequence.Init();
                }
            }
        }

        {
            GameObject obj = FindObj(c_strMedalLevel);

            if (obj != null)
            {
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    #endregion
}

/*
 * Fills in a window that reports a mid-term rating result and then starts the follow-up scenario
 * when the window is closed. SetInterimRationInfo is the entry point and must run first: it sets
 * the title, the earlier medal, the coin and cheer-point totals, the per-term medal row, the rank
 * medal and the period text. It also stores the reward info it loads from cTemporaryStorage in
 * rewardInfo. The close button calls CloseWindow, and SetNextScene reads that stored rewardInfo to
 * pick the scenario and where to go after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 中間評価報酬説明　シーン
/// </summary>
public class cInterimRatingInfoView : MonoBehaviour
{
    /// <summary>
    /// 閉じるボタン
    /// </summary>
    protected const string mButtonName = "cmn_button07(Tap2NextBG)";
    /// <summary>
    /// 閉じるイベント
    /// </summary>
    protected const string mButtonEventName = "CloseWindow";
    /// <summary>
    /// 右枠
    /// </summary>
    protected const string mRightSlideName = "right_slide";
    /// <summary>
    /// ウィンドウ
    /// </summary>
    protected const string mWindowObjectName = "right_slide/cmn_window01";
    /// <summary>
    /// 前難易度ウィンドウ
    /// </summary>
    protected const string mBeforeMedal = "beforeMedal";
    /// <summary>
    /// Lv
    /// </summary>
    protected const string mBeforeMedalLevel = "beforeMedal/cmn_font(Lv)";
    /// <summary>
    /// メインタイトルサンプル
    /// </summary>
    private const string mTitleObjectName = "Anchor(Top)/Title/Sprite (titlle_base)/Sprite (titlle_01)";
    /// <summary>
    /// 獲得応援ポイント
    /// </summary>
    private const string mRatingObjectName = "right_slide/cmn_window01/Evaluate/CheerP/pointRoot";
    /// <summary>
    /// 獲得コイン
    /// </summary>
    private const string mCoinObjectName = "right_slide/cmn_window01/Evaluate/BonusCoin/pointRoot";
    /// <summary>
    /// 評価報酬情報
    /// </summary>
    private cRatingRewardInfo rewardInfo;
    /// <summary>
    /// 期間表示名
    /// </summary>
    private string mPerildObjectName = "Period/cmn_font(PPoint)";
    /// <summary>
    /// 現在の中間順位のフォントカラー
    /// </summary>
    protected Color mCurrentTermFontColor = new Color(1.0f, 0.125f, 0.275f);
    /// <summary>
    /// 過去の中間順位のフォントカラー
    /// </summary>
    protected Color mPastTermFontColor = new Color(0.11f, 0.486f, 1.0f);

    // グレードゲージ
    /// <summary>
    /// 最大数
    /// </summary>
    protected const int RatingMaxCount = 4;
    /// <summary>
    /// 格納先
    /// </summary>
    protected const string mRunkPerTermObjectName = "RunkPerTerm/";
    /// <summary>
    /// 〇回目
    /// </summary>
    protected const string mTermGradeObjectName = "Term{0}";
    /// <summary>
    /// メダル(Gray)表示名
    /// </summary>
    protected const string mTermGradeBgName = "/Sprite(medal_gray)";
    /// <summary>
    /// メダル表示名
    /// </summary>
    protected const string mTermGradeMedalName = "/Sprite(medal)";
    /// <summary>
    /// メダルレベル表示名
    /// </summary>
    protected const string mTermGradeLvName = "/Sprite(medal)/cmn_font(Lv)";
    /// <summary>
    /// 回
    /// </summary>
    protected const string mTermGradeGradeFontName = "/cmn_font(grade)";
    /// <summary>
    /// 数値
    /// </summary>
    protected const string mTermGradeNumFontName = "/cmn_font(num)";

    /// 残り日数
    /// <summary>
    /// 残り日数最大数
    /// </summary>
    protected const int mRemainingDaysMax = 8;
    /// <summary>
    /// 残り日数表示名
    /// </summary>
    protected const string mRemainingDaysObjectName = "Term0/TrainingEnd/cmn_font(tranining_end)/mRemainingDays/cmn_font(mRemainingDays)";

    // ランク
    /// <summary>
    /// 順位上部格納先
    /// </summary>
    private const string mRankTopObjectName = "EvaluateRank";
    /// <summary>
    /// 順位格納先
    /// </summary>
    private const string mRankObjectName = "EvaluateRank/Sprite(medal)";
    /// <summary>
    ///  順位レベル格納先
    /// </summary>
    private const string mRankLvObjectName = "EvaluateRank/Sprite(medal)/cmn_font(Lv)";


    // 状態
    protected enum GradeType
    {
        /// <summary>
        /// 前回の結果
        /// </summary>
        Past,
        /// <summary>
        /// 今回の結果
        /// </summary>
        Current,
        /// <summary>
        /// 初期
        /// </summary>
        Init = -1
    }

    /// <summary>
    /// 中間評価情報を初期化
    /// </summary>
    public void SetInterimRationInfo(cInterimRatingInfo info)
    {
        // The title sprite is chosen from the term number, so it runs before the rest of the
        // window is filled.
        SetTitle((int)info.Term);

        // 比較に使用する以前の情報
        SetBeforeRating(info);

        // The reward info is kept in a field because SetNextScene reads it again when the window
        // closes. SetNextScene therefore depends on this call having happened.
        this.rewardInfo = SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.RATING_REWARD) as cRatingRewardInfo;

        // Both totals stay 0 when no matching reward entry exists, so the counters then target
        // zero.
        int BonusCoinNum = 0;
        int CheerPointNum = 0;
        // Each entry overwrites the total for its item type, so if two entries share a type, the
        // later one in RewardList is the value shown.
        foreach(var data in rewardInfo.RewardList)
        {
            // Only ITEM payloads carrying a cGeneralPanelInfo are counted here. Other payload
            // types are passed to the scenario in SetNextScene.
            if (data.rpType == EvviNix.Game.Const.eRewardPayloadType.ITEM && data.Item is cGeneralPanelInfo)
            {
                cGeneralPanelInfo item = (cGeneralPanelInfo)data.Item;
                
 
                //ゲーム内通貨の場合
                if(item.ItemType == global::EvviNix.Game.Const.eItemType.GCN)
                {
                    // ItemNum is cast to int for the roll-up label target.
                    BonusCoinNum = (int)data.Item.ItemNum;
                }

                if (item.ItemType == global::EvviNix.Game.Const.eItemType.GPT)
                {
                    CheerPointNum = (int)data.Item.ItemNum;
                }
            }
        }

        // コイン獲得数
        SetBonusCoin(BonusCoinNum);

        // 応援ポイント
        SetCheerPoint(CheerPointNum);

        // 順位分布グレード
        SetPastGrade(info);

        // ランクの獲得したレベルのアイコン
        SetRank(info.RatingInfo.MakeMedalIconName());
        // ランクの獲得したレベル情報
        SetRankLv(info.RatingInfo);
        // The period text is built by the turn info and shown unchanged.
        SetPeriod(info.TurnInfo.MakePeriodText());

        // 閉じるボタン
        GameObject go = cGameObjectUtl.FindInChildren(gameObject, mButtonName);
        // Existing events on the button are cleared before CloseWindow is attached.
        cButtonUtl.ClearButtonEvent(go);
        cButtonUtl.AddButtonEvent(go, this, mButtonEventName);
        // The button is re-enabled only when the object and its UIButton were both found.
        if(go != null)
        {
            UIButton button = go.GetComponent<UIButton>();
            if(button != null)
            {
                button.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Polls once per frame until a scene-wide search finds the close button active in the
    /// hierarchy, then binds CloseWindow to it by name and stops.
    /// </summary>
    private IEnumerator WaitActive()
    {
        while (true)
        {
            GameObject btnObj = GameObject.Find(mButtonName);
            if (btnObj != null && btnObj.activeInHierarchy)
            {
                cButtonUtl.ClearButtonEvent(mButtonName);
                cButtonUtl.AddButtonEvent(mButtonName, this, mButtonEventName);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 比較する以前の中間評価情報を初期化
    /// </summary>
    private void SetBeforeRating(cInterimRatingInfo info)
    {
        // 比較する中間評価情報が無かったら非表示
        if (string.IsNullOrEmpty(mBeforeMedal)) return;
        // The earlier medal is looked up under this object, and a missing node skips the whole
        // step.
        Transform medla = base.transform.Find(mBeforeMedal);
        if (medla == null) return;

        // There is no earlier term to compare against at term 1 or below, so the earlier medal is
        // hidden.
        if (info.Term <= 1)
        {
            medla.gameObject.SetActive(false);
            return;
        }

        // 前回の中間評価の結果を初期化
        int[] history = info.RatingInfo.GetRatingHistory();
        // 比較する中間評価情報番号
        int termLv = history[info.Term - 1] + 1;
        // Both the sprite and the label use the same termLv, so the icon and the number always
        // match.
        Transform termLvTransform = base.transform.Find(mBeforeMedalLevel);

        cSpriteUtl.SetSprite(medla, info.RatingInfo.MakeMedalIconName(termLv));
        cNguiUtl.SetLabel(termLvTransform, termLv.ToString());
    }

    private void SetTitle(int term)
    {
        // タイトル情報
        if (string.IsNullOrEmpty(mTitleObjectName)) return;
        // The title is searched from the parent transform, not from this object, because the title
        // path lives beside this view.
        Transform _title = this.transform.parent.FindChild(mTitleObjectName);
        if (_title == null) return;
        // A term of 0 or below leaves the title sprite unchanged.
        if (term <= 0) return;

        // The sprite name is the fixed prefix plus the term, so term 2 gives "titlle_02". Terms of
        // 10 or more produce a three-digit suffix.
        cNguiUtl.SetSprite(_title.gameObject, "titlle_0" + term);
    }

    /// <summary>
    /// 獲得応援ポイント
    /// </summary>
    private void SetCheerPoint(int cheerPoint)
    {
        if (string.IsNullOrEmpty(mRatingObjectName)) return;

        // The target node must exist and carry a cLabelRollUp, since neither lookup is checked
        // here.
        Transform root = base.transform.Find(mRatingObjectName);
        cLabelRollUp label = root.GetComponent<cLabelRollUp>();
        // Only the target is set, and the label itself moves toward this value.
        label.targetValue = cheerPoint;
    }

    /// <summary>
    /// 獲得したコインの枚数
    /// </summary>
    private void SetBonusCoin(int coin)
    {
        if (string.IsNullOrEmpty(mCoinObjectName)) return;

        // Works the same as SetCheerPoint but on the bonus coin node.
        Transform root = base.transform.Find(mCoinObjectName);
        cLabelRollUp label = root.GetComponent<cLabelRollUp>();
        label.targetValue = coin;
    }

    /// <summary>
    /// 中間評価グレード情報
    /// </summary>
    protected void SetPastGrade(cInterimRatingInfo info)
    {
        // 初期化
        string gradeName = string.Empty;
        // Every slot is first reset to the Init state, so slots that the history loop does not
        // reach show only the gray medal.
        string gradeGameObjectName = string.Empty;
        for (int i = 0; i < RatingMaxCount; i++)
        {
            // The container prefix is part of the format string, so i = 0 yields
            // "RunkPerTerm/Term0".
            gradeName = string.Format(mRunkPerTermObjectName + mTermGradeObjectName, i.ToString());
            SetGradeState(gradeName, GradeType.Init);
        }

        // 中間評価順位を入れ替え
        List<uint> history = info.SeasonHistory;
        // Slot i corresponds to history entry i, and each stored value plus one is the level
        // shown.
        for (int i = 0; i < history.Count; i++)
        {
            gradeName = string.Format(mTermGradeObjectName, i.ToString());
            gradeGameObjectName = mRunkPerTermObjectName + gradeName;

            int gradeLevel = (int)history[i] + 1;

            // Slot 0 gets a medal only on the final rating. Otherwise only its text is colored as
            // past and its medal keeps the Init state.
            if (i == 0)
            {
                // 最終評価の場合は表示
                if (info.IsFinalRating())
                {
                    SetGradeList(gradeGameObjectName, info, gradeLevel, GradeType.Current);
                }
                else
                {
                    SetGradeFontColor(gradeGameObjectName, GradeType.Past);
                }
            }
            else
            {
                SetGradeList(gradeGameObjectName, info, gradeLevel, GradeType.Past);
            }
        }
        // 最新のものは一番最後に再度表示
        gradeGameObjectName = mRunkPerTermObjectName + string.Format(mTermGradeObjectName, info.Term.ToString());
        // The slot indexed by Term is written last with the current level, so it ends in the
        // Current state even if the history loop already set it. For example, Term 2 targets
        // "RunkPerTerm/Term2".
        SetGradeList(gradeGameObjectName, info, info.RatingInfo.GetLevel(), GradeType.Current);

        // 残り日数
        if (!info.IsFinalRating())
        {
            Transform lfd = base.transform.Find(mRunkPerTermObjectName + mRemainingDaysObjectName);
            if (lfd != null)
            {
                // Two weeks are subtracted per term from 8. Term 1 shows "あと6週間" and term 3 shows
                // "あと2週間".
                int remainingDays = mRemainingDaysMax - (int)info.Term * 2;
                cNguiUtl.SetLabel(lfd, string.Format("あと{0}週間", remainingDays.ToString()));
            }
        }
    }

    /// <summary>
    /// 中間評価結果を設定
    /// </summary>
    protected void SetGradeList(string gradeObjectName, cInterimRatingInfo info, int gradeLevel, GradeType gradeType)
    {
        // The medal sprite is updated only when found, but the level label lookup that follows is
        // passed through even when it is null.
        Transform medal = base.transform.Find(gradeObjectName + mTermGradeMedalName);
        if (medal != null)
        {
            cSpriteUtl.SetSprite(medal, info.RatingInfo.MakeMedalIconName(gradeLevel));
        }
        medal = base.transform.Find(gradeObjectName + mTermGradeLvName);
        cNguiUtl.SetLabel(medal, gradeLevel.ToString());

        // Color is applied before the tween state, and both use the same gradeType.
        SetGradeFontColor(gradeObjectName, gradeType);
        SetGradeState(gradeObjectName, gradeType);
    }

    /// <summary>
    /// グレードの状態を設定
    /// </summary>
    private void SetGradeState(string gradeObjectName, GradeType gradeType)
    {
        // The variable named gradeBgObjectName holds the colored medal path, and
        // gradeMedalObjectName holds the gray medal path.
        Transform medal;
        string gradeBgObjectName = gradeObjectName + mTermGradeMedalName;
        string gradeMedalObjectName = gradeObjectName + mTermGradeBgName;

        // Init keeps the colored medal at scale 0 and the gray one at scale 1, without any
        // animation, and returns before the later TweenScale block.
        if (gradeType == GradeType.Init)
        {
            ///// グレードゲージ達成表示
            // メダル
            medal = base.transform.Find(gradeBgObjectName);
            SetTweenScale(medal, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f));

            // 背景(Gray)
            medal = base.transform.Find(gradeMedalObjectName);
            SetTweenScale(medal, new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f));

            return;
        }

        // Current animates the colored medal growing from 0 to 1 while the gray medal shrinks from
        // 1 to 0.
        if (gradeType == GradeType.Current)
        {
            ///// グレードの中で最新達成グレード表示
            // メダル
            medal = base.transform.Find(gradeBgObjectName);
            SetTweenScale(medal, new Vector2(0.0f, 0.0f), new Vector2(1.0f, 1.0f));

            // 背景(Gray)
            medal = base.transform.Find(gradeMedalObjectName);
            SetTweenScale(medal, new Vector2(1.0f, 1.0f), new Vector2(0.0f, 0.0f));
        }
        else if (gradeType == GradeType.Past)
        {
            ///// グレードの中で過去達成達成グレード表示
            // メダル
            medal = base.transform.Find(gradeBgObjectName);
            SetTweenScale(medal, new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f));

            // 背景(Gray)
            medal = base.transform.Find(gradeMedalObjectName);
            SetTweenScale(medal, new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f));
        }

        // TweenScaleの関連
        // メダル
        medal = base.transform.Find(gradeObjectName + mTermGradeMedalName);
        // This block sets the same from/to values as the calls above for Current and Past, but
        // checks for a null node first.
        if (medal != null)
        {
            TweenScale _ts = medal.GetComponent<TweenScale>();
            if (_ts != null)
            {
                if (gradeType == GradeType.Current)
                {
                    _ts.from.Set(0.0f, 0.0f, 1.0f);
                    _ts.to.Set(1.0f, 1.0f, 1.0f);
                }
                else if (gradeType == GradeType.Past)
                {
                    _ts.from.Set(1.0f, 1.0f, 1.0f);
                    _ts.to.Set(1.0f, 1.0f, 1.0f);
                }
            }
        }

        // 背景(Gray)
        medal = base.transform.Find(gradeObjectName + mTermGradeBgName);
        if (medal != null)
        {
            TweenScale _ts = medal.GetComponent<TweenScale>();
            if (_ts != null)
            {
                if (gradeType == GradeType.Current)
                {
                    _ts.from.Set(1.0f, 1.0f, 1.0f);
                    _ts.to.Set(0.0f, 0.0f, 1.0f);
                }
                else if (gradeType == GradeType.Past)
                {
                    _ts.from.Set(0.0f, 0.0f, 1.0f);
                    _ts.to.Set(0.0f, 0.0f, 1.0f);
                }
            }
        }

    }

    private void SetTweenScale(Transform trans, Vector2 fromScale, Vector2 toScale)
    {
        // The TweenScale must exist on a non-null transform. Only x and y are taken from the
        // arguments, and z is always 1.
        TweenScale _ts = trans.GetComponent<TweenScale>();
        if (_ts != null)
        {
            _ts.from.Set(fromScale.x, fromScale.y, 1.0f);
            _ts.to.Set(toScale.x, toScale.y, 1.0f);
        }
    }

    /// <summary>
    /// グレードのフォントカラー設定
    /// </summary>
    protected void SetGradeFontColor(string gradeObjectName, GradeType gradeType)
    {
        // The "grade" and "num" labels are looked up separately, and either may be absent.
        Transform gradeFont = base.transform.Find(gradeObjectName + mTermGradeGradeFontName);
        Transform numFont = base.transform.Find(gradeObjectName + mTermGradeNumFontName);

        if (gradeFont != null)
        {
            // Init leaves the label color unchanged, since only Current and Past set a color.
            if (gradeType == GradeType.Current)
            {
                // 現在の中間順位の場合は赤色設定
                cNguiUtl.SetLabelColor(gradeFont.gameObject, mCurrentTermFontColor);
            }
            else if (gradeType == GradeType.Past)
            {
                // 過去の中間順位の場合は青色設定
                cNguiUtl.SetLabelColor(gradeFont.gameObject, mPastTermFontColor);
            }
        }
        if (numFont != null)
        {
            if (gradeType == GradeType.Current)
            {
                // 現在の中間順位の場合は赤色設定
                cNguiUtl.SetLabelColor(numFont.gameObject, mCurrentTermFontColor);
            }
            else if (gradeType == GradeType.Past)
            {
                // 過去の中間順位の場合は青色設定
                cNguiUtl.SetLabelColor(numFont.gameObject, mPastTermFontColor);
            }
        }
    }

    /// <summary>
    /// ランク表示
    /// </summary>
    private void SetRank(string name)
    {
        if (string.IsNullOrEmpty(mRankObjectName)) return;
        // The sprite name comes from MakeMedalIconName called with no level, which is the rating's
        // own icon.
        Transform rank = base.transform.Find(mRankObjectName);
        cSpriteUtl.SetSprite(rank, name);
    }

    /// <summary>
    /// ランクのレベル表示
    /// </summary>
    private void SetRankLv(cRatingInfo rate0)
    {
        // The level text is computed before the path check, and the rank label shows GetLevel
        // unchanged.
        string lv = rate0.GetLevel().ToString();
        if (string.IsNullOrEmpty(mRankLvObjectName)) return;
        Transform rankLv = base.transform.Find(mRankLvObjectName);
        cNguiUtl.SetLabel(rankLv, lv);
    }

    // 期間のテキスト設定
    private void SetPeriod(string period)
    {
        if (string.IsNullOrEmpty(mPerildObjectName)) return;
        // A missing period label skips the text without any error.
        Transform perild = base.transform.Find(mPerildObjectName);
        if (perild != null)
        {
            cNguiUtl.SetLabel(perild, period);
        }
    }

    /// <summary>
    /// 閉じる 
    /// </summary>
    protected virtual void CloseWindow()
    {
        // SetNextScene runs before the scene ends so the scenario and end handling are arranged
        // first. It needs rewardInfo from SetInterimRationInfo.
        SetNextScene();

        // Ends the "InterimRating" scene in the Doll group. The third argument is passed as false.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "InterimRating", false);
    }

    /// <summary>
    /// RatingRewardレスポンス後に鞠音に話しかけられる可能性がある
    /// </summary>
    protected void SetNextScene()
    {
        // Pending end actions on the scene loader are cleared before a new continuation is chosen.
        cSceneLoader.ClearEndAction();
        Action action = null;

        // シナリオ開始
        int ratingEventId = rewardInfo.RatingInfo.GetRatingEventId(cDollUtl.GetMainDoll().ParamInfo.DollId);

        // Non-ITEM rewards are handed to the scenario. FindAll returns an empty list rather than
        // null, so an empty result is turned into null here.
        List<cRewardDetail> reward = rewardInfo.RewardList.FindAll(x => x.rpType != EvviNix.Game.Const.eRewardPayloadType.ITEM);
        if (reward == null || reward.Count <= 0) reward = null;

        // 最終評価イベント終了後の処理がある場合
        if(SingletonBehaviour<cTutorial>.Instance.IsEndFinalRatingEvent(out action))
        {
            // The tutorial check fills action. When it returns true, the scenario's completion
            // callback runs that action if it is set.
            SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(
                cScenarioManager.eScenarioEventType.Random,
                ratingEventId);
            SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario(reward, (Action)null, () =>
            {
                if (action != null) action();
            });
        }
        else
        {
            // Otherwise the scenario is started with the Home group and "Menu" scene as its
            // destination.
            SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(
                cScenarioManager.eScenarioEventType.Random,
                ratingEventId);
            SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario(
                reward,
                cSceneGroup.Group.Home,
                "Menu");
        }
        // 切断
        cSceneLoader.LeaveObserve();
    }
}

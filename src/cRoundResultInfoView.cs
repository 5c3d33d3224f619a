/*
 * Fills a race round result screen from a cRoundResultInfo. SetRoundResultInfo must run first,
 * because InitRoot stores the parent object that FindObj(string) searches from. It then fills the
 * win/lose banner, both racers' records, the time rank badge, course details, coin bonus, rating
 * gauge and affection gauge. The two gauges are only prepared here. StartRating and StartAffection
 * later run them through cGaugeAnimation components, whose update, level-up and end callbacks
 * redraw the bars and labels. Each gauge's before and after values sit in fields between setup and
 * those callbacks, and failed lookups log an error.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB.Impl;

public class cRoundResultInfoView : MonoBehaviour {
    public const string mCrystalObjectName = "GameObject03/Sprite(textbutton05)/line03/cmn_font(roundbonus)";
    public const string mCuteBonusObjectName = "GameObject03/Sprite(textbutton05)/line04/cmn_font(leadbonus)";
    public const string mTotalCrystalObjectName = "GameObject03/Sprite(textbutton05)/line07/cmn_font(exp)";

    public const int mRankUpJaku = 139;
    public const int mRankUpNami = 140;
    public const int mRankUpKyou = 141;

    private GameObject m_root;
    private cGaugeAnimation m_ratingAnim;
    private UISlider m_ratingBar;
    private GameObject m_ratingNum;
    /// <summary>
    /// Rating before and after the round; MakeRatingLevelGaugeInfo advances m_ratingPrv while
    /// walking tiers, so after setup it no longer holds the pre-round rating.
    /// </summary>
    private int m_ratingPrv;
    private int m_ratingVal;
    private cGaugeAnimation m_affectionAnim;
    private UISlider m_affectionBar;
    private GameObject m_affectionNum;
    /// <summary>
    /// Affection experience before and after the round, read when the affection gauge segments are
    /// built.
    /// </summary>
    private int m_affectionPrv;
    private int m_affectionVal;



    public cRoundResultInfo ResultInfo { get; set; }
    /// <summary>
    /// Number of level-ups reported to callbackLevelUp since InitRatingAnim last reset it.
    /// </summary>
    private int mLevelupCounter;

    /// <summary>
    /// Searched by Rank, not by index, in SetTimeRating; the first entry leaves Rank at its default
    /// 0. BgId groups ranks into badge backgrounds and effect levels: ranks 0–2 use 1, 3–5 use 2,
    /// 6–7 use 3 and rank 8 uses 4.
    /// </summary>
    List<cRating> RatingList = new List<cRating> {
        new cRating {IconName="Rank_G", BgId=1},
        new cRating {Rank=1, IconName="Rank_F", BgId=1},
        new cRating {Rank=2, IconName="Rank_E", BgId=1},
        new cRating {Rank=3, IconName="Rank_D", BgId=2},
        new cRating {Rank=4, IconName="Rank_C", BgId=2},
        new cRating {Rank=5, IconName="Rank_B", BgId=2},
        new cRating {Rank=6, IconName="Rank_A", BgId=3},
        new cRating {Rank=7, IconName="Rank_S", BgId=3},
        new cRating {Rank=8, IconName="Rank_SS", BgId=4}
    };


    public bool bEndAnimation { get; set; }
    /// <summary>
    /// Display data for one time rank, from which the background sprite name, rank letter and
    /// animation clip name are derived.
    /// </summary>
    public class cRating {
        public int Rank;
        public string IconName;
        public int BgId;

        /// <summary>
        /// Pads BgId to two digits, e.g. BgId 3 gives "cmn_ico_TimeRank03".
        /// </summary>
        public string BgName {
            get {
                return string.Format("cmn_ico_TimeRank{0:00}", BgId);
            }
        }

        /// <summary>
        /// Maps ranks 0–8 to the letter shown in the badge label; any other rank falls back to "G".
        /// </summary>
        public string RankType {
            get {
                string ret = "G";
                switch (Rank) {
                case 0:
                    ret = "G";
                    break;
                case 1:
                    ret = "F";
                    break;
                case 2:
                    ret = "E";
                    break;
                case 3:
                    ret = "D";
                    break;
                case 4:
                    ret = "C";
                    break;
                case 5:
                    ret = "B";
                    break;
                case 6:
                    ret = "A";
                    break;
                case 7:
                    ret = "S";
                    break;
                case 8:
                    ret = "T";
                    break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Picks the badge clip by rank tier: 0–4 play "ui_result03", 5–6 "ui_result02", 7–8
        /// "ui_result01", and any other rank keeps the "ui_result03" default.
        /// </summary>
        public string RankAnimationName {
            get {
                string ret = "ui_result03";
                switch (Rank) {
                case 0:
                    ret = "ui_result03";
                    break;
                case 1:
                    ret = "ui_result03";
                    break;
                case 2:
                    ret = "ui_result03";
                    break;
                case 3:
                    ret = "ui_result03";
                    break;
                case 4:
                    ret = "ui_result03";
                    break;
                case 5:
                    ret = "ui_result02";
                    break;
                case 6:
                    ret = "ui_result02";
                    break;
                case 7:
                    ret = "ui_result01";
                    break;
                case 8:
                    ret = "ui_result01";
                    break;
                }
                return ret;
            }
        }
    }

    /// <summary>
    /// 結果情報を設定する
    /// </summary>
    public virtual void SetRoundResultInfo(cRoundResultInfo info) {
        ResultInfo = info;
        bEndAnimation = true;
        // Must come before any root-relative FindObj call below; with m_root unset those lookups
        // log "root is null!" and return null.
        InitRoot();

        SetResultImage(info.bRoundWin);

        // RoundRecord needs at least two entries: entry 0 fills the Doll1 slot with the round's
        // win flag, entry 1 the Doll2 slot with the opposite flag.
        SetRoundRecord(1, info.RoundRecord[0], info.bRoundWin, info.UserRound);
        SetRoundRecord(2, info.RoundRecord[1], !info.bRoundWin, null);

        // The time badge is driven only by the first record's Rank.
        SetTimeRating(info.RoundRecord[0].Rank);

        SetDollIcon(info);
        SetCourseInfo(info);
        SetCoinBonus(info);
        SetEvaluationPoint(info);
        SetAffection(info);

        // Mutes the skip button's sound effect when it carries a cButtonExpand component.
        GameObject skip = FindObj("Anchor(center)/skipButton");
        if (skip != null) {
            cButtonExpand expand = skip.GetComponent<cButtonExpand>();
            if (expand != null) {
                expand.EnableSE = false;
            }
        }
    }

    /// <summary>
    /// 娯人形アイコンをセットする
    /// </summary>
    void SetDollIcon(cRoundResultInfo info) {
        string rootPath = "Anchor(center)/02_Time/Root";

        // The player's icon comes from AfterParam.DollId.
        GameObject doll1 = FindObj(rootPath + "/Doll1/Name/Sprite (cmn_ico_frame04)/Texture(chr_00001_03)");
        if (doll1 != null) {
            UITexture doll1Texture = doll1.GetComponent<UITexture>();
            if (doll1Texture != null) {
                doll1Texture.mainTexture = cDollImageUtl.LoadTexture(info.AfterParam.DollId, eIconSize.Icon128);
            }
        }

        // Enemyをマスタから取得しIconを取得する
        cRoundData roundData = cDataContainerUtl.LoadData<cRoundData>(info.MissionId, info.RoundNo);
        EnemyDollData enemyDollData = cDataContainerUtl.LoadData<EnemyDollData>(roundData.EnemyId);

        GameObject doll2 = FindObj(rootPath + "/Doll2/Name/Sprite (cmn_ico_frame04)/Texture(chr_00001_03)");
        if (doll2 != null) {
            UITexture doll2Texture = doll2.GetComponent<UITexture>();
            if (doll2Texture != null) {
                doll2Texture.mainTexture = cDollImageUtl.LoadTexture(enemyDollData.CharacterId, eIconSize.Icon128);
            }
        }
    }


    /// <summary>
    /// 結果画像セット
    /// </summary>
    void SetResultImage(bool bRoundWin) {
        string[] resultNames = new string[] {
            "00_LOSE", "00_WIN"
        };
        GameObject left = FindObj(gameObject, "left_slide");
        if (left == null) {
            return;
        }
        // Every child of left_slide is hidden first so only one banner stays visible; index 1
        // picks "00_WIN", index 0 "00_LOSE".
        TransformUtl.SetActiveChildren(left.transform, false);
        int key = bRoundWin ? 1 : 0;
        Transform tr = left.transform.FindChild(resultNames[key]);
        if (tr == null) {
            return;
        }
        tr.gameObject.SetActive(true);
    }


    /// <summary>
    /// カーレコードを表示する
    /// </summary>
    void SetRoundRecord(int rank, cRoundRecord record, bool winner, UserRound userRound) {
        string rootPath = "Anchor(center)/02_Time/Root";

        string[][] paths = new string[][] {
            //1位の人の情報
            new string[] {
                "Doll1",
                "Name/Sprite (cmn_ico_frame04)/Sprite(cmn_bg17)/cmn_font(DollName_1)",//名前
                "Name/Sprite(winner)",//勝ち負けマーク
                "Record/Sprite(cmn_bg17)/cmn_font(Time)",//1位のタイム
                "Record2/Sprite(cmn_bg17)/cmn_font(Time1)",//2位のタイム
                "Record/cmn_font(NewRecord)",//NEW記録の印
                "Record4",
                "Record3/Sprite(cmn_bg17)/cmn_font(Speed1)",//最高速度
            },
            //2位の人の情報
            new string[] {
                "Doll2",
                "Name/Sprite (cmn_ico_frame04)/Sprite(cmn_bg17)/cmn_font(DollName_1)",//名前
                "Name/Sprite(loser)",//勝ち負けマーク
                "Record/Sprite(cmn_bg17)/cmn_font(Time2)",//1位のタイム
                "Record2/Sprite(cmn_bg17)/cmn_font(Time2)",//2位のタイム
                "Record/cmn_font(NewRecord)",//NEW記録の印
                "Record4",
                "Record5/Sprite(cmn_bg17)/cmn_font(Speed2)",//最高速度
            },
        };

        // rank 1 selects the Doll1 row and rank 2 the Doll2 row; each row starts with the slot
        // root, followed by child paths resolved under that root.
        string[] path = paths[rank - 1];

        GameObject root = FindObj(rootPath + "/" + path[0]);
        if (root == null) {
            return;
        }

        //名前
        Transform name = root.transform.Find(path[1]);
        if (name != null) {
            UILabel nameLabel = name.GetComponent<UILabel>();
            if (nameLabel != null) {
                nameLabel.text = record.Name;
            }
        }

        //記録
        Transform rt = root.transform.Find(path[3]);
        if (rt != null) {
            UILabel recordLabel = rt.GetComponent<UILabel>();
            if (recordLabel != null) {
                recordLabel.text = record.TextFromTime(record.RecordTime);
            }
        }

        //NEW記録の印
        rt = root.transform.Find(path[5]);
        if (rt != null) {
            // Set both ways from bNewRecord, so the marker is hidden whenever the record is not
            // new.
            TransformUtl.SetActive(rt, record.bNewRecord);
        }

        //最高速度
        rt = root.transform.Find(path[7]);
        if (rt != null) {
            // Format "00.0" pads to at least two integer digits with one decimal place.
            cNguiUtl.SetLabel(rt, record.MaxSpeedKPH.ToString("00.0"));
        }
    }


    // 3桁区切り文字列返す
    public string WithComma(int val) {
        // Groups thousands, e.g. 1234567 gives "1,234,567" and 0 gives "0"; the separator follows
        // the current culture.
        return string.Format("{0:#,##0}", val);
    }


    /// <summary>
    /// タイムレコード評価を表示する
    /// </summary>
    public void SetTimeRating(int rank) {
        // This path is resolved from this object, not from m_root.
        GameObject root0 = FindObj(gameObject, "02_Time/Root/Doll1/RankRoot/animRoot/Rank");

        cRating rating = RatingList.Find((cRating val) => {
            return val.Rank == rank;
        });
        if (rating == null) {
            Debug.LogError("rating:null");
        }
        GameObject rankType = FindObj(root0, "cmn_font(Rank)");
        cNguiUtl.SetLabel(rankType, rating.RankType);

        GameObject bg = FindObj(root0, "Sprite(RankBG)");
        if (bg != null) {
            cSpriteUtl.SetSprite(bg, rating.BgName);
        }

        GameObject root = FindObj(root0, "Rank_EFF");
        GameObject root2 = FindObj(root0, "Rank_EFF/Sprite(ui_eff2)");

        // BgId 1 hides the effect root; 2 shows it but hides its ui_eff2 sprite; 3 shows both.
        // BgId 4 (rank 8) matches no case, so the effect objects keep whatever state they had.
        switch (rating.BgId) {
        case 1:
            if (root != null) {
                root.SetActive(false);
            }
            break;
        case 2:
            if (root != null) {
                root.SetActive(true);
            }
            if (root2 != null) {
                //タイム評価BG3
                root2.SetActive(false);       
            }
            break;
        case 3:
            if (root != null) {
                root.SetActive(true);
            }
            if (root2 != null) {
                //タイム評価BG4
                root2.SetActive(true);
            }
            break;
        }

        // Runs as a coroutine because PlayMedalAnimation waits until the badge object is active
        // before playing.
        StartCoroutine(PlayMedalAnimation(root0, rating));
    }

    IEnumerator PlayMedalAnimation(GameObject root0, cRating rating) {
        // Polls once per frame on the badge's own active flag; activeSelf does not consider
        // parents, so the clip can start while a parent still hides it.
        while (!root0.activeSelf) {
            yield return null;
        }
        Animation anim = root0.GetComponent<Animation>();
        // Stop rewinds any clip already playing, so the chosen clip starts from its beginning.
        anim.Stop();
        anim.Play(rating.RankAnimationName);
    }

    /// <summary>
    /// 走行情報を表示する
    /// </summary>
    void SetCourseInfo(cRoundResultInfo info) {
        GameObject ct = FindObj(gameObject, "01_Round/Sprite(cmn_bg13)");
        GameObject tt;

        //コース名
        tt = FindObj(ct, "cmn_font(CourceName)");
        SetLabel(tt, info.MapName);

        //コース長さ
        tt = FindObj(ct, "cmn_font(Mile)");
        // e.g. MapLength 1200 shows "1200m" with no digit grouping.
        string course = string.Empty + info.MapLength + "m";
        SetLabel(tt, course);

        //天気アイコン
        var WeatherList = info.WeatherList;
        // Several weather entries can share one icon; Distinct keeps one sprite per icon id.
        List<int> IconList = WeatherList.Select(v => v.Icon).Distinct().ToList();

        GameObject ut = FindObj(ct, "04_Property/UIGrid");
        if (ut == null)
            return;

        var ug = ut.GetComponent<UIGrid>();
        if (ug == null)
            return;

        // Hides all children, including the template at index 0; clones from an earlier call are
        // hidden rather than destroyed.
        TransformUtl.SetActiveChildren(ut.transform, false);

        // Child 0 is cloned once per distinct icon.
        var iconOrg = ut.transform.GetChild(0).gameObject;
        foreach (var icon in IconList) {
            var obj = UnityEngine.Object.Instantiate(iconOrg) as GameObject;
            TransformUtl.Reset(obj.transform, ug.transform);
            obj.SetActive(true);
            // Icon id padded to two digits, e.g. 4 gives "cmn_ico_property04".
            cSpriteUtl.SetSprite(obj.transform, string.Format("cmn_ico_property{0:00}", icon));
        }
        // Lays out the new clones now that they are parented under the grid.
        ug.Reposition();
    }


    /// <summary>
    /// コイン取得量をセット
    /// </summary>
    void SetCoinBonus(cRoundResultInfo info) {
        GameObject ct = FindObj(gameObject, "03_Coin/Sprite(cmn_bg13)/GetCoin");
        GameObject tt = FindObj(ct, "cmn_font(Coin)");
        string coin = string.Format("{0:N0}", info.BonusCoin);

        // With a cLabelRollUp on the label only its targetValue is set and that component updates
        // the text; otherwise the label gets the grouped number directly, e.g. 12345 as "12,345".
        cLabelRollUp rollup = tt.GetComponent<cLabelRollUp>();
        if (rollup != null) {
            rollup.targetValue = info.BonusCoin;
        }
        else {
            SetLabel(tt, coin);
        }
    }


    /// <summary>
    /// 評価ポイント情報をセットする
    /// </summary>
    protected virtual void SetEvaluationPoint(cRoundResultInfo info) {
        GameObject ct = FindObj(gameObject, "04_Evaluation/Sprite(cmn_bg13)");
        GameObject tt = FindObj(ct, "GetPoint/cmn_font(Point)");

        //ポイント数
        string point = string.Empty + (info.RatingPoint > 0 ? "+" : string.Empty) + info.RatingPoint;
        SetLabel(tt, point);

        cRatingInfo ratingAfter = info.AfterParam.RatingInfo;
        cRatingInfo ratingBefore = info.PreParam.RatingInfo;
        int after = ratingAfter.Rating;
        // The start value is derived from the after rating instead of read from PreParam: after
        // 1250 with RatingPoint 50 gives before 1200.
        int before = after - info.RatingPoint;
        m_ratingPrv = before;
        m_ratingVal = after;

        // The gauge range comes from the after rating's tier thresholds, while the medal and level
        // below come from the before rating.
        int max = ratingAfter.GetMaxThreshold();
        int min = ratingAfter.GetMinThreshold();

        //ゲージ
        GameObject ob = FindObj(ct, "Gauge/GaugeFG");
        UISlider ui = ob.GetComponent<UISlider>();
        // Equal thresholds would divide by zero, so the bar is left empty. Otherwise min 1000, max
        // 1500 and before 1200 give 0.4 and the label "200/500".
        if (max == min) {
            ui.value = 0.0f;
        }
        else {
            ui.value = (float)(before - min) / (float)(max - min);
        }

        m_ratingBar = ui;

        //文字
        GameObject os = FindObj(ct, "Gauge/cmn_font(MPoint)");
        string text = "" + (before - min) + "/" + (max - min);
        SetLabel(os, text);

        m_ratingNum = os;

        //メダル種類
        GameObject medaltype = FindObj(ct, "Sprite(medal)");
        // Medal and level start at the pre-round rating; callbackLevelUp advances them as the
        // gauge crosses tiers.
        string medalName = ratingBefore.MakeMedalIconName();
        cSpriteUtl.SetSprite(medaltype, medalName);

        //レベル
        GameObject levelobj = FindObj(ct, "Sprite(medal)/cmn_font(Lv)");
        SetLabel(levelobj, "" + ratingBefore.GetLevel());

        InitRatingAnim(info);
    }

    private void InitRatingAnim(cRoundResultInfo info) {
        //評価アニメパラメータ
        List<cGaugeInfo> list = MakeRatingLevelGaugeInfo(info);
        // Draws the first segment's state at once, before the animation is started.
        if (list.Count > 0) {
            SetRatingBar(list[0]);
        }

        // An existing component is reused if setup runs again; the affection gauge keeps its own
        // separate instance.
        cGaugeAnimation ga = this.m_ratingAnim;
        if (ga == null) {
            ga = this.gameObject.AddComponent<cGaugeAnimation>();
        }
        ga.GaugeParamList = list;
        ga.UpdateCallback = SetRatingBar;
        ga.EndAnimationCallback = EndRatingBar;
        //callbackにrankupフラグ届く用入力
        ga.LevelUpCallback = callbackLevelUp;
        ga.SetDuration(0.6f);
        this.m_ratingAnim = ga;
        // Reset so callbackLevelUp counts levels from the pre-round level.
        this.mLevelupCounter = 0;
    }

    public void callbackLevelUp(cGaugeInfo responseInfo) {
        cRoundResultInfo info = ResultInfo;
        GameObject root = FindObj(gameObject, "04_Evaluation/Sprite(cmn_bg13)");
        // Each call adds one level to the pre-round level: pre-round level 3 shows 4 on the first
        // call and 5 on the second.
        this.mLevelupCounter++;
        //進化後メダルのレベル数的整合性の取れるレベルの計算を実装
        cRatingInfo ratingBefore = info.PreParam.RatingInfo;
        int rLevel = ratingBefore.GetLevel();
        int rLevelNow = rLevel + this.mLevelupCounter; 

        //メダル種類
        GameObject medaltype = FindObj(root, "Sprite(medal)");
        string medalName = ratingBefore.MakeMedalIconName(rLevelNow);
        cSpriteUtl.SetSprite(medaltype, medalName);

        //レベル
        GameObject levelobj = FindObj(root, "Sprite(medal)/cmn_font(Lv)");
        SetLabel(levelobj, "" + rLevelNow);

        //レベルアップエフェクト再生
        GameObject levelupEff = FindObj(root, "levelupEff");
        if (levelupEff != null) {
            levelupEff.SetActive(true);
            // Plays every child particle system, with Play(true) also covering their own children.
            for (int i = 0; i < levelupEff.transform.childCount; ++i) {
                ParticleSystem eff = levelupEff.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (eff != null) {
                    eff.Play(true);
                }
            }
        }
    }

    /// <summary>
    /// Splits the rise from m_ratingPrv to m_ratingVal into one gauge segment per rating tier
    /// touched. Each pass adds the tier type, its lower threshold, the final rating, the tier's
    /// last value (max threshold minus one) and the segment start, then moves to the next tier's
    /// first value. If the tier holding 900 has thresholds 0 and 1000 and the next 1000 and 2000,
    /// going from 900 to 1100 gives two segments.
    /// </summary>
    private List<cGaugeInfo> MakeRatingLevelGaugeInfo(cRoundResultInfo info) {
        List<cGaugeInfo> list = new List<cGaugeInfo>();
        // Built from the starting rating; its Rating is advanced each pass so the threshold calls
        // walk up the tiers.
        cRatingInfo ratingBefore = new cRatingInfo(this.m_ratingPrv, string.Empty);
        int val, minVal, maxVal;
        do {
            val = (int)ratingBefore.Type;
            minVal = ratingBefore.GetMinThreshold();
            maxVal = ratingBefore.GetMaxThreshold() - 1;
            // A negative last value means the tier reports no upper threshold; 99999999 is then
            // used, and a final rating at or above it ends the loop without adding that segment.
            if (maxVal < 0) {
                maxVal = 99999999;

                if (maxVal <= m_ratingVal) {
                    Debug.LogError("err:too match m_ratingVal. " + m_ratingVal);
                    break;
                }
            }
            list.Add(new cGaugeInfo(val, minVal, m_ratingVal, maxVal, m_ratingPrv));
            ratingBefore.Rating = maxVal + 1;
            // Overwrites the field too, so after this call it holds the first value of the tier
            // after the last segment.
            m_ratingPrv = maxVal + 1;
        } while (maxVal <= m_ratingVal);
        return list;
    }

    /// <summary>
    /// Both values are shifted by the segment's lower bound. MaxValue is the tier's last value, so
    /// the label adds one: min 1000, MaxValue 1999 and current 1500 give bar 500/999 and label
    /// "500/1000".
    /// </summary>
    private void SetRatingBar(cGaugeInfo info) {
        int min = info.MinValue;
        int val = info.CurrentValue - min;

        int max = info.MaxValue - min;
        if (this.m_ratingBar != null) {
            this.m_ratingBar.value = ((float)val / (float)max);
        }
        if (this.m_ratingNum != null) {
            string text = string.Empty + val + "/" + (max + 1);
            SetLabel(this.m_ratingNum, text);
        }
    }

    /// <summary>
    /// Reveals the OK button, either as the rating animation's end callback or directly from
    /// StartRating when there is nothing to animate.
    /// </summary>
    private void EndRatingBar() {
        GameObject button = FindObj(gameObject, "cmn_button07(ok)");
        if (button != null) {
            button.SetActive(true);
        }
    }

    /// <summary>
    /// Needs SetRoundResultInfo first so m_ratingAnim exists. Only positive rating gains animate;
    /// no result, a zero gain or a loss reveals the OK button immediately.
    /// </summary>
    public void StartRating() {
        if (this.ResultInfo != null && this.ResultInfo.RatingPoint > 0) {
            StartCoroutine(this.coStartRatingAnimation(this.m_ratingAnim));
        } else {
            EndRatingBar();
        }
    }

    private IEnumerator coStartRatingAnimation(cGaugeAnimation gaugeAnim) {
        // Waits 0.3 seconds before the gauge starts moving.
        yield return new WaitForSeconds(0.3f);
        gaugeAnim.PlayAnimation();
    }



    /// <summary>
    /// 好感度情報をセットする
    /// </summary>
    void SetAffection(cRoundResultInfo info) {
        GameObject ct = FindObj(gameObject, "05_Love/Sprite(cmn_bg13b)");

        cLevelInfo levelBefore = info.PreParam.LevelInfo;
        cLevelInfo levelAfter = info.AfterParam.LevelInfo;

        //好感度ゲージ
        GameObject os = FindObj(ct, "GoodFeeling/GaugeFG");
        UISlider ss = os.GetComponent<UISlider>();
        // The bar starts at the pre-round fill, e.g. Exp 30 of NextExp 120 gives 0.25.
        ss.value = (float)levelBefore.Exp / (float)levelBefore.NextExp;
        m_affectionBar = ss;

        int level = levelBefore.Level;

        //好感度点数
        m_affectionNum = FindObj(ct, "GoodFeeling/cmn_font(MPoint)");

        m_affectionPrv = levelBefore.Exp;
        m_affectionVal = levelAfter.Exp;

        //レベル数
        GameObject tt = FindObj(ct, "GoodFeeling/cmn_font(feeling)");
        SetLabel(tt, "" + level);

        //ポイント数
        GameObject tf = FindObj(ct, "GetPoint/cmn_font(Point)");
        // Same sign rule as the rating points: "+" only for positive values.
        string love = string.Empty + (info.ExpPoint <= 0 ? string.Empty : "+") + info.ExpPoint;

        SetLabel(tf, love);

        //キャラクターアイコン
        string dollId = info.AfterParam.DollId;

        //選択した娯人形アイコンを常に表示する様に実装
        GameObject tg = FindObj(ct, "Texture(chr_00001_02)");
        UITexture ut = tg.GetComponent<UITexture>();
        ut.mainTexture = cDollImageUtl.LoadTexture(dollId, eIconSize.Icon128);

        InitAffectionAnim(info);
    }

    private void InitAffectionAnim(cRoundResultInfo info) {
        //好感度アニメパラメータ
        List<cGaugeInfo> list = MakeAffectionLevelGaugeInfo(info);
        if (list.Count > 0) {
            SetAffectionBar(list[0]);
        }

        cGaugeAnimation ga = this.m_affectionAnim;
        if (ga == null) {
            ga = this.gameObject.AddComponent<cGaugeAnimation>();
        }
        ga.GaugeParamList = list;
        ga.UpdateCallback = SetAffectionBar;
        ga.EndAnimationCallback = EndAffectionBar;
        // No level-up callback, so the level label set in SetAffection is not advanced during this
        // animation.
        ga.LevelUpCallback = null;
        // A shorter step duration than the rating gauge's 0.6 seconds.
        ga.SetDuration(0.2f);
        this.m_affectionAnim = ga;
    }

    private List<cGaugeInfo> MakeAffectionLevelGaugeInfo(cRoundResultInfo info) {
        List<cGaugeInfo> list = new List<cGaugeInfo>();
        Dictionary<string, uint> map = info.LevelMap;
        cLevelInfo levelBefore = info.PreParam.LevelInfo;
        cLevelInfo levelAfter = info.AfterParam.LevelInfo;

        // A null LevelMap yields an empty list, leaving the bar at its pre-round fill. An empty
        // map means no level change: one segment from the before Exp to the after Exp against the
        // after level's NextExp. With entries there are at most two segments, however many entries
        // exist: the old level filled to its NextExp, then the new level from 0 up to its Exp.
        if (map != null) {
            if (map.Count == 0) {
                list.Add(
                    new cGaugeInfo(
                        levelAfter.Level,
                        0,
                        this.m_affectionVal,
                        levelAfter.NextExp,
                        this.m_affectionPrv
                    )
                );
            }
            else {
                list.Add(// level up前
                    new cGaugeInfo(
                        levelBefore.Level,
                        0,
                        levelBefore.NextExp,
                        levelBefore.NextExp,
                        levelBefore.Exp
                    )
                );
                list.Add(// level up後
                    new cGaugeInfo(
                        levelAfter.Level,
                        0,
                        levelAfter.Exp,
                        levelAfter.NextExp,
                        0
                    )
                );

            }
        }
        return list;
    }

    /// <summary>
    /// No lower bound is subtracted because affection segments start at 0; CurrentValue 60 of
    /// MaxValue 120 gives 0.5 and "60/120".
    /// </summary>
    private void SetAffectionBar(cGaugeInfo info) {
        if (this.m_affectionBar != null) {
            float val = (float)info.CurrentValue;
            float max = (float)info.MaxValue;
            m_affectionBar.value = val / max;
        }
        if (this.m_affectionNum != null) {
            string text = string.Empty + info.CurrentValue + "/" + info.MaxValue;
            SetLabel(this.m_affectionNum, text);
        }
    }

    private void EndAffectionBar() {
    }

    /// <summary>
    /// Reads ResultInfo without a null check, so SetRoundResultInfo must have run first; only a
    /// positive ExpPoint starts the animation.
    /// </summary>
    public void StartAffection() {
        if (this.ResultInfo.ExpPoint > 0) {
            StartCoroutine(this.coStartAffectionAnimation(this.m_affectionAnim));
        } else {
            EndAffectionBar();
        }
    }

    private IEnumerator coStartAffectionAnimation(cGaugeAnimation gaugeAnim) {
        yield return new WaitForSeconds(0.3f);
        gaugeAnim.PlayAnimation();
    }


    /// <summary>
    /// ラベルをセットする
    /// </summary>
    void SetLabel(Transform target, int val, bool bSplit) {
        // bSplit adds thousands grouping through WithComma.
        string v = bSplit ? WithComma(val) : val.ToString();
        SetLabel(target, v);
    }

    void SetLabel(Transform target, int val) {
        SetLabel(target, val, false);
    }

    /// <summary>
    /// A null target, or one without a UILabel, is ignored.
    /// </summary>
    void SetLabel(Transform target, string strVal) {
        if (target == null) {
            return;
        }
        UILabel label = target.GetComponent<UILabel>();
        if (label == null) {
            return;
        }
        label.text = strVal;
    }

    void SetLabel(GameObject target, int val) {
        SetLabel(target.transform, val, false);
    }

    void SetLabel(GameObject target, string strVal) {
        SetLabel(target.transform, strVal);
    }


    /// <summary>
    /// Root-relative lookups (FindObj(string) and EnableObjects(string[])) resolve under this
    /// object's parent.
    /// </summary>
    protected void InitRoot() {
        m_root = transform.parent.gameObject;
    }

    /// <summary>
    /// Find
    /// </summary>
    protected GameObject FindObj(string strPath) {
        // A lookup failure logs the path and returns null, leaving each caller to check the
        // result.
        if (m_root == null) {
            Debug.LogError("root is null!");
            return null;
        }
        Transform tr = m_root.transform.Find(strPath);
        if (tr == null) {
            Debug.LogError("no-object:" + strPath);
            return null;
        }
        return tr.gameObject;
    }

    protected GameObject FindObj(GameObject obj0, string strPath) {
        if (obj0 == null) {
            Debug.LogError("base-obj is null!");
            return null;
        }
        Transform tr = obj0.transform.Find(strPath);
        if (tr == null) {
            Debug.LogError("no-object:" + strPath);
            return null;
        }
        return tr.gameObject;
    }

    /// <summary>
    /// Null, empty or whitespace paths and paths that don't resolve are skipped; the rest are
    /// switched on or off.
    /// </summary>
    protected void EnableObjects(string[] path0, bool bEnable) {
        GameObject target = null;
        int i, num = path0.Length;
        for (i = 0; i < num; i++) {
            if (cStringUtl.IsNullOrWhiteSpace(path0[i])) {
                continue;
            }
            target = FindObj(path0[i]);
            if (target == null) {
                continue;
            }
            target.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Null entries are skipped.
    /// </summary>
    protected void EnableObjects(GameObject[] objs, bool bEnable) {
        GameObject target = null;
        int i, num = objs.Length;
        for (i = 0; i < num; i++) {
            target = objs[i];
            if (target == null) {
                continue;
            }
            target.SetActive(bEnable);
        }
    }
}

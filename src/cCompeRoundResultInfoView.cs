/*
 * Fills in the head-to-head round result screen: doll icons, a win or lose image, course details,
 * the player's rank medal and next-rank target, both players' names and round records, bonus coins
 * and medal totals. SetRoundResultInfo is the entry point and calls SetDollIcon,
 * SetEvaluationPoint and SetEvaluationPoint2 in that order. Each of these finds child objects by
 * hierarchy path under this GameObject through FindObj and passes the values to the NGUI helper
 * utilities. The opponent's doll and name come from the RACE_NPC_DOLL entry of the temporary
 * storage singleton, and the medal numbers come from the mission cache instead of the passed info.
 * FindObj logs a missing path and returns null, and the medal animation runs as a coroutine that
 * waits for its object to become active.
 */
using UnityEngine;
using System.Collections;
using GameSys.Data.IDB.Impl;
using System.Collections.Generic;
using Common.Game.Const;
using System.Linq;

/// <summary>
/// Scenarios/ResultStoryPhase2Sceneの情報画面の表示データ管理を行うモジュールです。
/// フェーズ2(対決リザルト) 
/// </summary>
public class cCompeRoundResultInfoView : MonoBehaviour
{
    /*----------------------------------------------------------------------
     * 変数 
    ----------------------------------------------------------------------*/
    private GameObject m_root; // 記録ボード　ルート時点
    /// <summary>
    /// Chooses which player's column SetUserName writes: User maps to the Doll1 subtree and
    /// Opponent maps to Doll2.
    /// </summary>
    private enum PlayerType
    {
        User,
        Opponent,
    }

    /// <summary>
    /// ランクパターン
    /// </summary>
    private List<cRoundResultInfoView.cRating> RatingList = new List<cRoundResultInfoView.cRating>()
    {
        new cRoundResultInfoView.cRating() { Rank = 1, IconName = "Rank_G",  BgId = 1 },
        new cRoundResultInfoView.cRating() { Rank = 2, IconName = "Rank_F",  BgId = 1 },
        new cRoundResultInfoView.cRating() { Rank = 3, IconName = "Rank_E",  BgId = 1 },
        new cRoundResultInfoView.cRating() { Rank = 4, IconName = "Rank_D",  BgId = 2 },
        new cRoundResultInfoView.cRating() { Rank = 5, IconName = "Rank_C",  BgId = 2 },
        new cRoundResultInfoView.cRating() { Rank = 6, IconName = "Rank_B",  BgId = 2 },
        new cRoundResultInfoView.cRating() { Rank = 7, IconName = "Rank_A",  BgId = 3 },
        new cRoundResultInfoView.cRating() { Rank = 8, IconName = "Rank_S",  BgId = 3 },
        new cRoundResultInfoView.cRating() { Rank = 9, IconName = "Rank_SS", BgId = 4 },
    };

    /*----------------------------------------------------------------------
     * Passive
    ----------------------------------------------------------------------*/
    public void SetRoundResultInfo(cCompeRoundResultInfo info)
    {
        // The same info object feeds the doll icons and the fixed result fields, while the medal
        // section reads the mission cache and uses the argument only as a parameter.
        var roundInfo = info;
        SetDollIcon(roundInfo);
        SetEvaluationPoint(roundInfo);
        SetEvaluationPoint2(roundInfo);

        // The skip button is looked up as a direct child named skipButton; if it is absent,
        // FindObj logs an error and the sound setting is left unchanged.
        var skipButton = FindObj(gameObject, "skipButton");
        if (skipButton != null)
        {
            var exButton = skipButton.GetComponent<cButtonExpand>();
            if (exButton != null)
            {
                exButton.EnableSE = false; // カットボタンを押した時は次画面への遷移時はSEを鳴らさない
            }
        }
    }

    /*----------------------------------------------------------------------
     * Procection
    ----------------------------------------------------------------------*/
    protected void InitRoot()
    {
        // Stores this object's parent as the root for the single-argument FindObj, so it must run
        // before that overload is used; it throws if this object has no parent.
        m_root = transform.parent.gameObject;
    }

    /*-----------------------------------------------------------------------
     * ドキュメントルートからスタートしたオブジェクトを検索して返す
     * @param strPath {string} ドキュメントルートからのパス
     * @return{GameObject} オブジェクト
     *-----------------------------------------------------------------------*/
    protected GameObject FindObj(string strPath)
    {
        // If InitRoot has not run, every root-relative lookup logs this error and returns null.
        if (m_root == null)
        {
            Debug.LogError("root is null!");
            return null;
        }

        // Transform.Find reads '/' as a path separator and follows only that path, so each segment
        // must exactly match a direct child's name.
        Transform trans = m_root.transform.Find(strPath);
        if (trans == null)
        {
            Debug.LogError("no-object:" + strPath);
            return null;
        }
        return trans.gameObject;
    }/*-- FindObj --*/

    /*-----------------------------------------------------------------------
     * 指定オブジェクトからスタートしたオブジェクトを検索して返す
     * @param strPath {string} 指定オブジェクトからのパス
     * @return{GameObject} オブジェクト
     *-----------------------------------------------------------------------*/
    protected GameObject FindObj(GameObject obj0, string strPath)
    {
        // Same lookup as the root overload but starting from a caller-supplied object, so a null
        // returned by an earlier FindObj can be passed in and is logged here instead of throwing.
        if (obj0 == null)
        {
            Debug.LogError("base-obj is null!");
            return null;
        }

        Transform trans = obj0.transform.Find(strPath);
        if (trans == null)
        {
            Debug.LogError("no-object:" + strPath);
            return null;
        }
        return trans.gameObject;
    }/*-- FindObj --*/

    /// <summary>
    /// ドール画像の設定
    /// </summary>
    /// <param name="info">対決情報</param>
    private void SetDollIcon(cRoundResultInfo info)
    {
        // 自分
        GameObject obj = FindObj(gameObject, "02_Time/Root/Doll1/Name/Sprite (cmn_ico_frame04)/Texture(chr_00001_03)");
        // The user's icon is taken from the doll id after the round (AfterParam) at 128 size.
        if (obj != null)
        {
            UITexture ut = obj.GetComponent<UITexture>();
            if (ut != null)
            {
                ut.mainTexture = cDollImageUtl.LoadTexture(info.AfterParam.DollId, eIconSize.Icon128);
            }
        }

        // 相手
        var tmpStrage = SingletonFactory<cTemporaryStorage>.getInstance(false);
        // The opponent doll is read from the RACE_NPC_DOLL slot, which must already hold a
        // cRaceDollInfo because the cast result is dereferenced without a check.
        cRaceDollInfo dollInfo = tmpStrage.Load(eTemporaryStorage.RACE_NPC_DOLL) as cRaceDollInfo;
        string dollId = dollInfo.mDollId;

        obj = FindObj(gameObject, "02_Time/Root/Doll2/Name/Sprite (cmn_ico_frame04)/Texture(chr_00001_03)");
        if (obj != null)
        {
            UITexture ut = obj.GetComponent<UITexture>();
            if (ut != null)
            {
                ut.mainTexture = cDollImageUtl.LoadTexture(dollId, eIconSize.Icon128);
            }
        }
    }/* -- SetDollIcon -- */

    /// <summary>
    /// コース情報の設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="info">ラウンドリザルト情報</param>
    private void SetCourseInfo(GameObject root0, cRoundResultInfo info)
    {
        // コース名
        GameObject obj = FindObj(root0, "cmn_font(CourceName)");
        // root0 is the 01_Round/Sprite(cmn_bg13) panel passed in by SetEvaluationPoint, and every
        // label path here is relative to it.
        cNguiUtl.SetLabel(obj, info.MapName);

        // マイル数
        obj = FindObj(root0, "cmn_font(Mile)");
        // The length is concatenated without a thousands separator, so a MapLength of 1600 shows
        // as "1600m".
        string strLength = string.Empty + info.MapLength + "m";
        cNguiUtl.SetLabel(obj, strLength);

        // 天候情報
        List<cWeatherData> dataList = info.WeatherList;

        // Distinct keeps one entry per weather icon id, so weather icons 3, 3 and 7 give the two
        // ids 3 and 7 and produce two grid items.
        List<int> iconIdList = dataList.Select(v => v.Icon).Distinct().ToList();

        obj = FindObj(root0, "04_Property/UIGrid");
        if (obj == null) { return; }

        UIGrid grid = obj.GetComponent<UIGrid>();
        if (grid == null) { return; }

        // Existing children are hidden but not removed, including the template and any clones from
        // an earlier call; new clones are added after them, so the template stays at index 0.
        TransformUtl.SetActiveChildren(obj.transform, false);

        // The first child is the template to clone, so the grid must have at least one child or
        // GetChild throws.
        GameObject alaocao = obj.transform.GetChild(0).gameObject;

        foreach (int iconId in iconIdList)
        {
            GameObject item = Instantiate(alaocao) as GameObject;

            TransformUtl.Reset(item.transform, grid.transform);

            item.SetActive(true);

            // The sprite name uses a two-digit zero-padded id, so icon 7 becomes
            // cmn_ico_property07.
            cSpriteUtl.SetSprite(item.transform, string.Format("cmn_ico_property{0:00}", iconId));
        }

        // Layout runs once, after every clone exists.
        grid.Reposition();
    }/* -- SetCourseInfo -- */

    /// <summary>
    /// 評価点の設定
    /// </summary>
    /// <param name="info">対決情報</param>
	private void SetEvaluationPoint(cCompeRoundResultInfo info)
    {
        GameObject obj = null;

        // リザルトイメージ
        SetResultImage(gameObject, info.bRoundWin);

        // 記録
        obj = FindObj(gameObject, "01_Round/Sprite(cmn_bg13)");
        // The course panel sits under 01_Round, and SetCourseInfo resolves its labels relative to
        // that panel.
        SetCourseInfo(obj, info);

        // ランク
        obj = FindObj(gameObject, "02_Time/Root/Doll1/RankRoot/animRoot/Rank");
        SetMedalIcon(obj, info.UserRunLevelInfo);

        // 次ランク
        obj = FindObj(gameObject, "02_Time/Root/Doll1");
        // SetNextRank receives the Doll1 object itself and goes down into its Record4 subtree.
        SetNextRank(obj, info);

        // 記録
        obj = FindObj(gameObject, "02_Time/Root");
        SetUserName(obj, PlayerType.User, cUserDataManager.GetManager().GetUserName());
        var tmpStrage = SingletonFactory<cTemporaryStorage>.getInstance(false);
        cRaceDollInfo dollInfo = tmpStrage.Load(eTemporaryStorage.RACE_NPC_DOLL) as cRaceDollInfo;
        // The opponent's display name comes from the same temporary storage entry that supplied
        // the opponent's doll icon.
        SetUserName(obj, PlayerType.Opponent, dollInfo.UserName);

        // ラウンド記録
        SetRoundRecord(obj, 1, info.RoundRecord[0], info.bRoundWin);
        // Slot 1 (Doll1) shows RoundRecord[0] and slot 2 (Doll2) shows RoundRecord[1], with
        // opposite win flags so exactly one side gets the winner icon; RoundRecord needs at least
        // two entries.
        SetRoundRecord(obj, 2, info.RoundRecord[1], !info.bRoundWin);

        // ゲット額
        obj = FindObj(gameObject, "03_Coin/Sprite(cmn_bg13)/GetCoin");
        // The coin panel shows BonusCoin from the info and uses animated or static text depending
        // on the label's components.
        SetGetCoin(obj, info.BonusCoin);
    }/* -- SetEvaluationPoint -- */

    /// <summary>
    /// 評価点(更新部分)の設定
    /// </summary>
    /// <param name="info">対決情報</param>
    private void SetEvaluationPoint2(cCompeRoundResultInfo info)
    {
        // Medal values come from the cached mission result, not from the info argument, so the
        // cache and its ResultInfo must be available when this runs.
        cMissionInfoCache cacheMissionInfo = cMissionManager.LoadMissionCache();
        var isSoloMission = string.IsNullOrEmpty(cacheMissionInfo.EnemyUserId);
        var isWinRank = cacheMissionInfo.UserRunLevelInfo.Ranking <= cacheMissionInfo.NPCRunLevelInfo.Ranking;
        ResultRound.ResultRoundResult resultReward = cacheMissionInfo.ResultInfo;
        MstCompeMission mstCompeMission = cCompeUtl.GetMstMission(cacheMissionInfo.MissionId);
        int gameMedal = (int)resultReward.GameMedal;
        int rankMedal = (int)resultReward.RankMedal;
        int enemyMedal = (int)resultReward.EnemyMedal;

        // RankMedal goes to the rank bonus label and GameMedal goes to the total label, both
        // inside the 04_Evaluation medal panel.
        var obj = FindObj(gameObject, "04_Evaluation/Sprite(cmn_bg13)_medal");
        SetRankBonusNum(obj, rankMedal);
        SetTotalMedal(obj, gameMedal);
    }

    /// <summary>
    /// リザルトイメージ
    /// </summary>
    private void SetResultImage(GameObject root0, bool bRoundWin)
    {
        // The index follows the win flag: 0 is the lose image and 1 is the win image.
        string[] TEXTURE_PATH_LIST = new string[]
        {
            "00_LOSE", // LOSE
            "00_WIN", // WIN
        };

        GameObject parent = FindObj(root0, "left_slide");
        if (parent == null) { return; }

        // Every child of left_slide is hidden first so that only the chosen result image shows.
        TransformUtl.SetActiveChildren(parent.transform, false);

        // A round win gives index 1, which selects 00_WIN; a loss gives 0, which selects 00_LOSE.
        int index = bRoundWin ? 1 : 0;

        Transform trans = parent.transform.FindChild(TEXTURE_PATH_LIST[index]);
        // If the named image is missing, every child of left_slide stays hidden.
        if (trans == null) { return; }

        trans.gameObject.SetActive(true);
    }/* -- SetResultImage -- */

    /// <summary>
    /// ユーザー名の設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="type">プレイヤータイプ</param>
    /// <param name="name">ユーザー名</param>
    private void SetUserName(GameObject root0, PlayerType type, string name)
    {
        var typeTexts = new Dictionary<PlayerType, string>();
        typeTexts.Add(PlayerType.User, "Doll1");
        typeTexts.Add(PlayerType.Opponent, "Doll2");

        // For Opponent this resolves to Doll2/Record2/Sprite(cmn_bg17)/cmn_font(Name) under root0.
        GameObject obj = FindObj(root0, typeTexts[type] + "/Record2/Sprite(cmn_bg17)/cmn_font(Name)");
        if (obj != null)
        {
            UILabel label = obj.GetComponent<UILabel>();
            label.text = name;
        }
    }/* -- SetUserName -- */

    /// <summary>
    /// ラウンド記録の設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="rank">計測順位</param>
    /// <param name="record">記録情報</param>
    /// <param name="winner">勝者</param>
    private void SetRoundRecord(GameObject root0, int rank, cRoundRecord record, bool winner)
    {
        // Each row lists the doll subtree first, then the paths to its name, win or lose sprite,
        // time, new-record marker and top speed, in that index order.
        string[][] eachPath = new string[][] {
            new string[] {
                "Doll1", // 親オブジェクト
                "Name/Sprite (cmn_ico_frame04)/Sprite(cmn_bg17)/cmn_font(DollName_1)", // ドール名
                "Name/Sprite(winner)", // 勝敗
                "Record/Sprite(cmn_bg17)/cmn_font(Time)", // 記録
                "Record/cmn_font(NewRecord)", // 最速記録
                "Record3/Sprite(cmn_bg17)/cmn_font(Speed1)", // 最高速度
            },
            new string[] {
                "Doll2", // 親オブジェクト
                "Name/Sprite (cmn_ico_frame04)/Sprite(cmn_bg17)/cmn_font(DollName_1)", // ドール名
                "Name/Sprite(loser)", // 勝敗
                "Record/Sprite(cmn_bg17)/cmn_font(Time2)", // 記録
                "Record/cmn_font(NewRecord)", // 最速記録
                "Record5/Sprite(cmn_bg17)/cmn_font(Speed2)", // 最高速度
            }
        };

        // A rank of 1 selects the Doll1 row and 2 selects the Doll2 row; any other value throws
        // IndexOutOfRangeException.
        string[] path = eachPath[rank - 1];
        GameObject obj = FindObj(root0, path[0]);
        if (obj == null) { return; }

        Transform trans = obj.transform.Find(path[1]);
        cNguiUtl.SetLabel(trans, record.Name);

        trans = obj.transform.Find(path[2]);
        // The sprite follows the winner flag, not the row, so either row can show icon_winner.
        cSpriteUtl.SetSprite(trans, winner ? "icon_winner" : "icon_loser");

        trans = obj.transform.Find(path[3]);
        cNguiUtl.SetLabel(trans, record.TextFromTime(record.RecordTime));

        trans = obj.transform.Find(path[4]);
        // Only the new-record marker is checked for existence, and it is visible only when
        // bNewRecord is set.
        if (trans != null)
        {
            TransformUtl.SetActive(trans, record.bNewRecord);
        }

        trans = obj.transform.Find(path[5]);
        // The format "00.0" pads to at least two integer digits and keeps one decimal, so 7.4
        // shows as 07.4.
        cNguiUtl.SetLabel(trans, record.MaxSpeedKPH.ToString("00.0"));
    }/* -- SetRoundRecord -- */

    /// <summary>
    /// メダルアイコンの設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="info">ランク情報</param>
    private void SetMedalIcon(GameObject root0, cRunLevelInfo info)
    {
        // The background sprite, the rank number and the animation name all come from the same
        // run-level info.
        GameObject obj = FindObj(root0, "Sprite(RankBG)");
        cSpriteUtl.SetSprite(obj, info.BgIconName);

        obj = FindObj(root0, "cmn_font(Rank)");
        cNguiUtl.SetLabel(obj, info.Rank.ToString());

        // The animation runs in a coroutine so that it can wait until root0 is active.
        StartCoroutine(PlayMedalAnimation(root0, info.RankAnimationName));
    }/* -- SetMedalIcon -- */

    /// <summary>
    /// メダルアニメーションの再生
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="animationName">アニメーション名</param>
    private IEnumerator PlayMedalAnimation(GameObject root0, string animationName)
    {
        // Polls once per frame and checks only root0's own active flag, not its parents'; it waits
        // until this behaviour's object is disabled or destroyed if root0 never becomes active.
        while (!root0.activeSelf)
        {
            yield return null;
        }
        Animation anim = root0.GetComponent<Animation>();
        // Stop rewinds any running clip so that the named animation plays from its start.
        anim.Stop();
        anim.Play(animationName);
    }/* -- PlayMedalAnimation -- */

    /// <summary>
    /// 次ランクの設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="info">対決情報</param>
    private void SetNextRank(GameObject root0, cCompeRoundResultInfo info)
    {
        // Both labels sit under Record4/Sprite(cmn_bg17) of Doll1; if that parent is missing, the
        // lookups below log the problem and return null.
        GameObject _parent = FindObj(root0, "Record4/Sprite(cmn_bg17)");

        GameObject obj = FindObj(_parent, "cmn_font(Time)");
        cNguiUtl.SetLabel(obj, cCompeRecordInfo.GetNextRankTimeText(info.UserRunLevelInfo.NextTime));

        obj = FindObj(_parent, "cmn_font(Rank)");
        cNguiUtl.SetLabel(obj, info.UserRunLevelInfo.NextRank.ToString());

        // A nested object with the same name as its parent time label is shown only when
        // IsNeedNextRankUpTimeFlag is set.
        obj = FindObj(_parent, "cmn_font(Time)/cmn_font(Time)");
        if (obj != null)
            obj.SetActive(info.UserRunLevelInfo.IsNeedNextRankUpTimeFlag);
    }/* -- SetNextRank -- */

    /// <summary>
    /// 獲得金額
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="coin">獲得コイン数</param>
    private void SetGetCoin(GameObject root0, int coin)
    {
        GameObject obj = FindObj(root0, "cmn_font(Coin)");

        string strPrice = string.Format("{0:N0}", coin);

        // When the label has a cLabelRollUp, only its targetValue is set; otherwise the formatted
        // price text is written to the label directly.
        cLabelRollUp rollup = obj.GetComponent<cLabelRollUp>();
        if (rollup != null)
        {
            rollup.targetValue = coin;
        }
        else
        {
            cNguiUtl.SetLabel(obj, cStringUtl.Price(coin));
        }
    }/* -- SetGetCoin -- */

    /// <summary>
    /// ランクアイコンの設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="rankInfo">ランク情報</param>
    private void SetRankIcon(GameObject root0, cRunLevelInfo rankInfo)
    {
        // Both sprites sit on the Rankbonus badge; the background is one level below the rank
        // label.
        GameObject obj = FindObj(root0, "Rankbonus/Sprite(cmn_ico_Badge01)/cmn_font(Rank)");
        cNguiUtl.SetSprite(obj, rankInfo.IconName);

        obj = FindObj(root0, "Rankbonus/Sprite(cmn_ico_Badge01)/cmn_font(Rank)/Sprite(RankBG)");
        cNguiUtl.SetSprite(obj, rankInfo.BgIconName);
    }/* -- SetRankIcon -- */

    /// <summary>
    /// ランクボーナス数値の設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="medal">ボーナスメダル</param>
    private void SetRankBonusNum(GameObject root0, int medal)
    {
        GameObject obj = FindObj(root0, "Rankbonus/Sprite(cmn_ico_Badge01)/cmn_font(RankbonusNum)/cmn_font(RankbonusNum)");
        // Shown with a leading plus sign, so a medal value of 12 reads "+12".
        cNguiUtl.SetLabel(obj, string.Format("+{0}", medal));
    }/* -- SetRankBonusNum -- */

    /// <summary>
    /// 獲得累計メダルの設定
    /// </summary>
    /// <param name="root0">親オブジェクト</param>
    /// <param name="medal">獲得した累計メダル</param>
    private void SetTotalMedal(GameObject root0, int medal)
    {
        GameObject obj = FindObj(root0, "GetMedal/cmn_font(MedalNum)/cmn_font(GetMedalNum)");
        // The total is formatted by cStringUtl.CommaString and then given a leading plus sign.
        cNguiUtl.SetLabel(obj, string.Format("+{0}", cStringUtl.CommaString(medal)));
    }/* -- SetTotalMedal -- */

}/* -- cCompeRoundResultInfoView -- */

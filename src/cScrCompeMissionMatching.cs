/*
 * Builds the league-race opponent screen from the server's rival list. The static coroutine
 * co_GetRivalList requests the list and leaves it in the static sResult;
 * cScrCompeMissionSelectAfter runs it before this scene opens. At boot SetRivalList turns sResult
 * into mRivalList of user and NPC entries and sorts it. At start the player's rank and up to five
 * opponent buttons are drawn. Pressing a button (OpenRoundBefore) saves the chosen opponent to
 * temporary storage and the mission cache, then changes to the RoundCompeBefore scene. sResult is
 * read without checks, so it must be filled before this scene boots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;
using Common.Game.Const;

public class cScrCompeMissionMatching : cScene
{
    /// <summary>
    /// ユーザー戦受信結果
    /// </summary>
    public static GetRivalList.RivalListResult sResult = null;

    /// <summary>
    /// 対戦リスト
    /// </summary>
    private List<cCompeEnemyInfo> mRivalList = new List<cCompeEnemyInfo>();

    public cScrCompeMissionMatching() { }

    #region cScene继承方法
    /// <summary>
    /// シーンのブート中待ち
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
        // The list is built during boot so that the starting phase can draw buttons from
        // mRivalList straight away.
        SetRivalList(sResult);
    }

    /// <summary>
    /// シーンスタート時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // プレイヤーランク表示
        SetPlayerRank();

        // 対戦記録表示
        SetCompeEnemys(mRivalList);

        // ヘッダー非表示
        cScrCommon.SetTitleVisible(false);
    }

    /// <summary>
    /// シーン開始を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }

    /// <summary>
    /// シーン消去時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
    }

    /// <summary>
    /// シーン終了時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);

        // ヘッダー表示
        cScrCommon.SetTitleVisible(true);

        // 敵ボタンの削除
        DestroyEnemyButton();
    }

    /// <summary>
    /// シーン破棄を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }
    #endregion

    /// <summary>
    /// リーグ対戦相手情報を取得する
    /// </summary>
    /// <returns>取得待ちコルーチン</returns>
    public static IEnumerator co_GetRivalList(IWaitListener listener, cSceneBase sceneBase)
    {
        // Paired with listener.Exit at the end, so the caller's wait covers the whole request,
        // including the per-frame polling below.
        listener.Enter(sceneBase);

        // 初期化
        sResult = null;

        // The cached mission id selects both the master row and the request target.
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        GameObject apiRequest = new GameObject("GetRivalList");
        cGetRivalListRequest script = apiRequest.AddComponent<cGetRivalListRequest>();
        // The master competition mission row supplies the rival type, NPC ratio and NPC group id
        // sent with the request.
        MstCompeMissionList missionList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_compe_mission] as MstCompeMissionList;
        MstCompeMission mission = missionList[cache.MissionId] as MstCompeMission;
        script.AttachComponent(cache.MissionId, cDollUtl.GetMainDoll().ParamInfo.DollPid, mission.rivalType, mission.npcRatio, mission.npcGroupId);
        // sResult is set only on success, so a null sResult after the loop means the request
        // failed; the select-after scene checks for that.
        script.SucceededCallback = () => { sResult = script.ResponseInfo as GetRivalList.RivalListResult; };
        // The temporary request GameObject is removed through the request's destroy callback and
        // is not destroyed here.
        script.DestroyCallback = () => { Destroy(apiRequest); };
        script.ReqStart();

        // Polls once per frame until the request is no longer waiting, whether it succeeded or
        // failed.
        while (script.IsWaitingRequest())
        {
            yield return null;
        }

        listener.Exit(sceneBase);
    }

    /// <summary>
    /// リーグ対戦相手リストを設定する
    /// </summary>
    /// <param name="result">受信結果</param>
    private void SetRivalList(GetRivalList.RivalListResult result)
    {
        /// ユーザー戦対戦相手リスト初期化
        mRivalList.Clear();

        // 受信情報を取得する
        List<PublicUserData> publicUserList = new List<PublicUserData>(result.RivalPublicUserData);
        List<UserDollSnapshot> userDollList = new List<UserDollSnapshot>(result.RivalUserMaxSnapshot);
        List<cRunLevelInfo> levelList = new List<cRunLevelInfo>(result.RivalTimeLv);
        List<GetRivalList.NPCResult> npcList = new List<GetRivalList.NPCResult>(result.NPC);
        cRunLevelInfo mylevel = result.RUNDATA;

        UserDollSnapshot dollData = null;
        cRunLevelInfo level = null;

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        int itemNum = cache.ItemCount;
        int medalNum = cache.MedalCount;
        string gameuserId = cUserDataManager.GetManager().GetGameUserId();

        /// ユーザー戦対戦相手リスト初期化
        for (int i = 0; i < publicUserList.Count; i++)
        {
            // publicUserList and levelList are treated as parallel arrays and read by the same
            // index i, while the doll snapshot is matched by gameuserId instead. Skipped entries
            // still use index i, so the run levels stay aligned.
            PublicUserData publicUser = publicUserList[i];
            if (publicUser == null)
            {
                continue;
            }
            // The player's own entry is left out of the opponent list.
            if (publicUser.gameuserId == gameuserId)
            {
                // 自分であれば何もしない
                continue;
            }

            // ドール情報をゲームユーザーIDから検索
            dollData = userDollList.Find(x => x.gameuserId == publicUser.gameuserId);
            // A user with no matching snapshot is dropped, because a user entry cannot be built
            // without doll data.
            if (dollData == null)
            {
                continue;
            }

            // ランレベル
            level = levelList[i];

            // 対戦者リストの作成
            mRivalList.Add(new cCompeUserEnemyInfo(publicUser, dollData, level, itemNum, medalNum, mylevel.Ranking));
        }

        /// ＮＰＣリスト初期化
        for (int i = 0; i < npcList.Count; i++)
        {
            GetRivalList.NPCResult npc = npcList[i];
            if (npc == null)
            {
                continue;
            }
            // NPC entries are appended after the users, and null entries are skipped; the sort
            // below decides the final order.
            mRivalList.Add(new cCompeNpcEnemyInfo(npc));
        }

        // リストを並び替え
        mRivalList.Sort(
            (a, b) => 
            {
                // User opponents always come before NPC opponents, whatever their rankings are.
                if((a is cCompeUserEnemyInfo) && (b is cCompeNpcEnemyInfo))
                {
                    return -1;
                }
                if ((a is cCompeNpcEnemyInfo) && (b is cCompeUserEnemyInfo))
                {
                    return 1;
                }

                // Within the same kind, entries sort by ascending Ranking, then by descending
                // Rank, then by ascending No. Example: both Ranking 3 with Rank 5 and Rank 2 gives
                // b.Rank - a.Rank = 2 - 5 = -3, so the Rank 5 entry comes first.
                return a.Ranking == b.Ranking ? (a.Rank == b.Rank ? (a.No - b.No) : (b.Rank - a.Rank)) : (a.Ranking - b.Ranking);
            });
    }

    /// <summary>
    /// プレイヤーのランク表示
    /// </summary>
    private void SetPlayerRank()
    {
        // Reads the static result directly, so co_GetRivalList must have filled it.
        cRunLevelInfo mylevel = sResult.RUNDATA;

        // ランク表示
        GameObject rank = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)/Sprite(cmnperace_ribbon)/cmn_font(RankNum)");
        // A Ranking of zero or less is shown as "---" instead of a number.
        cNguiUtl.SetLabel(rank, mylevel.Ranking <= 0 ? "---" : mylevel.Ranking.ToString());
        rank = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)/RankMark/Sprite(Rank)");
        cSpriteUtl.SetSprite(rank, mylevel.IconName);
        rank = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)/RankMark/Sprite(RankBG)");
        cSpriteUtl.SetSprite(rank, mylevel.BgIconName);
    }

    /// <summary>
    /// 対戦者ボタンを作成する
    /// </summary>
    /// <param name="enemyInfoList">対戦者リスト</param>
    private void SetCompeEnemys(List<cCompeEnemyInfo> enemyInfoList)
    {
        // With no parent container, nothing is drawn and old buttons are not cleared.
        GameObject parent = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)/Sprite(cmn_bg20)");
        if (parent == null)
        {
            return;
        }

        // 以前の敵ボタンがあれば削除
        DestroyEnemyButton();

        // 表示できる最大数
        int maxCount = 5;

        GameObject obj = null;
        // These are the five fixed slot positions indexed by i, so maxCount must not exceed this
        // array's length.
        Vector3[] pos = new Vector3[]
        {
            new Vector3(-157f, -130f, 0),   // 左上
            new Vector3(163f, -130f, 0),    // 右上
            new Vector3(3f, -378f, 0),      // 中央
            new Vector3(-157f, -626f, 0),   // 左下
            new Vector3(163f, -626f , 0),   // 右下
        };

        // ボタン生成用
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();

        // ボタンを生成
        for (int i = 0; i < maxCount; i++)
        {
            // スキップ
            if (enemyInfoList == null || i >= enemyInfoList.Count)
            {
                // When the list is null or has fewer than five entries, the remaining slots stay
                // empty.
                continue;
            }

            // 生成
            obj = creator.CreateButton(enemyInfoList[i], (i % 3), () => OpenRoundBefore(), parent.transform);
            // Each button was created with variant i % 3, so the five slots get 0, 1, 2, 0, 1. A
            // null button leaves its slot empty.
            if (obj == null)
            {
                continue;
            }

            // 位置設定
            obj.transform.localPosition = pos[i];
        }
    }

    /// <summary>
    /// 敵ボタンを削除する
    /// </summary>
    private void DestroyEnemyButton()
    {
        GameObject obj = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)/Sprite(cmn_bg20)");
        if (obj == null)
        {
            return;
        }

        Transform child = null;
        // Destroy only takes effect later in the frame, so childCount does not shrink during this
        // loop.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            child = obj.transform.GetChild(i);
            if (child == null)
            {
                continue;
            }

            // 削除
            Destroy(child.gameObject);
        }
        // Detaching empties the transform at once, so new buttons added this frame do not sit
        // beside children that are still waiting to be destroyed.
        obj.transform.DetachChildren();

        // Invoke finds the method by name, so the string must match GCCollect.
        Invoke("GCCollect", 1f);
    }

    void GCCollect()
    {
        System.GC.Collect();
    }

    private void OpenRoundBefore()
    {

        // UIButton.current is the button whose click is being handled, and it must carry a
        // cCompeEnemyInfoView.
        UIButton button = UIButton.current;
        cCompeEnemyInfo info = button.GetComponent<cCompeEnemyInfoView>().EnemyInfo;

        cRaceDollInfo raceDollInfo = null;
        // The opponent is wrapped as user or NPC race doll info according to its runtime type.
        if (info is cCompeUserEnemyInfo)
        {
            raceDollInfo = new UserCompeRaceDollInfo(info as cCompeUserEnemyInfo);
        }
        else
        {
            raceDollInfo = new NPCCompeRaceDollInfo(info as cCompeNpcEnemyInfo);
        }

        // 相手の情報を記録
        SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.RACE_NPC_DOLL, raceDollInfo);

        // ミッション情報を取得
        cMissionInfoCache mission = cMissionManager.LoadMissionCache();
        // If the cache cannot be loaded, the league settings are skipped, but the save and the
        // scene change still run.
        if (mission != null)
        {
            // リーグ戦用設定
            mission.UserRunLevelInfo = new cUserRunLevelInfo(cUserDataManager.GetManager().GetUserName(), sResult.RUNDATA);
            mission.NPCRunLevelInfo = new cUserRunLevelInfo(info.PlayerName, info.RunLevelInfo);
            mission.ItemCount = info.ItemNum;
            mission.MedalCount = info.MedalNum;

            if (info is cCompeUserEnemyInfo)
            {
                // A user opponent gives 0 points and is identified by its gameuserId.
                mission.Point = 0;
                mission.EnemyUserId = (info as cCompeUserEnemyInfo).UserData.gameuserId;
            }
            else
            {
                mission.Point = info.MedalNum;
                cCompeNpcEnemyInfo npc = info as cCompeNpcEnemyInfo;
                // An NPC is identified as group and rival id joined by "@". For example, group_id
                // 4 and rival_id 12 give "4@12". The NPC's medal count is used as the point value.
                mission.EnemyUserId = string.Format("{0}@{1}", npc.NpcResult.group_id, npc.NpcResult.rival_id);
            }
        }
        cMissionManager.SaveMissionCache(mission);

        // ステートの変更
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "RoundCompeBefore", false, true);
    }
}

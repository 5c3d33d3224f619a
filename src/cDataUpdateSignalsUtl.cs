/*
 * Reads and clears flags in the update-signal store held by IDBManager, covering story unlocks,
 * push messages, album NEW marks and the daily bonus. Each method fetches that store fresh by
 * casting IDBManager.Instance[eIDBD.update_signal], so this class keeps no state of its own. Story
 * checks first ask the tutorial singleton and report nothing until it allows the scenario. The
 * daily check compares the last update time with the most recent reset line in UTC.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// DataUpdateSignals便利クラス
/// </summary>
public class cDataUpdateSignalsUtl
{
    /// <summary>
    /// メインストーリーを解放しているか確認します
    /// </summary>
    /// <returns>true - 解放している / false - 解放していない</returns>
    public static bool CheckUnlockEpisode()
    {
        // While the main scenario is locked, the signal is not read, so a pending signal waits
        // until the unlock.
        if (false == SingletonBehaviour<cTutorial>.Instance.IsUnlockMainScenario())
        {
            return false;
        }

        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        //解放条件管理にシグナルがあるか
        return cont.checkSignal("unlock_episode_ev");
    }

    /// <summary>
    /// メインストーリーを解放シグナルを除去する
    /// </summary>
    public static void UnmarkUnlockEpisode()
    {
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;

        //除去
        cont.unmarkSignal("unlock_episode_ev");
    }

    /// <summary>
    /// 解放したサブストーリーのIDを取得します
    /// </summary>
    /// <returns>解放したサブストーリーのIDリスト</returns>
    public static List<int> GetUnlockSubEpisodeIds()
    {
        // _Listの番号と、メストの番号は一致していない ...
        List<int> retList = new List<int>();
        if (false == SingletonBehaviour<cTutorial>.Instance.IsUnlockSubScenario())
        {
            return retList;
        }

        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        //解放条件管理にシグナルがあるか
        List<int> manageNos = cont.getIntlistSignal("unlock_conditional_ev");

        MstConditionalScenarioDataList scenarios = IDBManager.Instance[eIDBD.m_conditional_scenario_data] as MstConditionalScenarioDataList;
        MstConditionalScenarioData hitData = null;
        for (int i = 0; i < manageNos.Count; i++)
        {
            // Signals carry manage numbers rather than scenario ids, so each number is looked up
            // in the conditional scenario master. The first matching row's id is taken, and
            // numbers with no row are skipped.
            hitData = scenarios.Find(x => x.manageNo == manageNos[i]);    //管理番号と一致する番号を検索
            if (hitData != null)
            {
                retList.Add((int)hitData.id);
            }
        }

        return retList;
    }

    /// <summary>
    /// サブストーリーを解放シグナルを除去する
    /// </summary>
    public static void UnmarkUnlockSubEpisode()
    {
        // Clears the whole int-list signal, including numbers that had no scenario row.
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;

        //除去
        cont.unmarkIntlistSignal("unlock_conditional_ev");
    }

    /// <summary>
    /// プッシュ通知シグナルを確認する
    /// </summary>
    /// <returns></returns>
    public static bool CheckPushMessage()
    {
        // シグナル管理取得
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // メッセージ情報を確認
        return cont.existsMessageSignal();
    }

    /// <summary>
    /// プッシュ通知メッセージの取得
    /// </summary>
    /// <returns></returns>
    public static string GetPushMessage()
    {
        ///シグナル管理取得
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // 通知シグナルを受信していたら文章内容の処理を呼びます
        return cont.pullMessageSignal();
    }

    /// <summary>
    /// アルバム情報の確認
    /// </summary>
    /// <returns></returns>
    public static bool CheckAlbum()
    {
        // メインドール
        cMenuDoll mainDoll = cDollUtl.GetMainDoll();
        uint dollPid = 0;
        if (mainDoll != null)
        {
            dollPid = mainDoll.ParamInfo.DollPid;
        }

        // シグナル管理取得
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // With no main doll, the pid stays 0, so the key read is "0.album".
        return cont.checkSignal(dollPid + ".album");
    }

    /// <summary>
    /// 全ドールの更新チェックを付与する
    /// </summary>
    public static void MarkAlbumAll()
    {
        // 所持ドール取得
        List<uint> pidList = new List<uint>();
        UserDollDataList dollUserData = IDBManager.Instance[eIDBD.user_doll] as UserDollDataList;
        if (dollUserData == null)
        {
            // Without user doll data, no dolls are marked.
            return;
        }

        // 所持ドール取得
        foreach (UserDollData dollData in dollUserData)
        {
            if (dollData == null)
            {
                continue;
            }

            // 所持済みとして登録
            pidList.Add(dollData.dollPid);
        }

        {
            // 取得したドールにNEWフラグを付与
            DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
            for (int index = 0; index < pidList.Count; ++index)
            {
                // Keys use the same pid-plus-".album" form that CheckAlbum and UnmarkAlbum read.
                cont.markSignale(pidList[index] + ".album");
            }
        }
    }

    public static void UnmarkAlbum()
    {
        // メインドール
        cMenuDoll mainDoll = cDollUtl.GetMainDoll();
        uint dollPid = 0;
        if (mainDoll != null)
        {
            dollPid = mainDoll.ParamInfo.DollPid;
        }

        // シグナル管理取得
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // Clears only the main doll's key; marks set by MarkAlbumAll on other dolls stay.
        cont.unmarkSignal(dollPid + ".album");
    }

    /// <summary>
    /// デイリー周回特典取得検査
    /// </summary>
    /// <returns></returns>
    public static bool isReceivableDailyAlternationBonus() {
        DataUpdateSignals cont = IDBManager.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // With no last-update record, the bonus is reported as not receivable.
        if (cont.LastUpdae == null)
        {
            // データが存在しない
            return false;
        }
        
        // 前回取得日(UTCで解釈する)
        System.DateTimeOffset lastDateTime = convertDateString2UtcDateTimeOffset(cont.LastUpdae.date);
        
        // 現在日時(UTC)
        System.DateTimeOffset currentDateTime = getUtcCurrentDate();

        // 判定基準日時
        System.DateTimeOffset criteriaDateTime = getUtcCriteriaDateLine(currentDateTime, cont.ResetHour);
       
        // True when the last update falls before the current reset line. For example, with
        // ResetHour 6 at 07:00, the line is 06:00 today, so a last update at 05:00 today makes the
        // bonus receivable.
        return System.DateTimeOffset.Compare(lastDateTime, criteriaDateTime) < 0;
    }
 
    private static System.DateTimeOffset convertDateString2UtcDateTimeOffset(string dateString) {
        // Appending " +00:00" makes Parse read the stored string as UTC; a string that Parse
        // cannot read throws FormatException.
        return System.DateTimeOffset.Parse(dateString + " +00:00");
    }
    
    private static System.DateTimeOffset getUtcCurrentDate() {
        return new System.DateTimeOffset(nLibAccess.DateTime.AdjustUtcNow);
    }
    
    /// <summary>
    /// A criteriaHour above 23 makes the DateTimeOffset constructor throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static System.DateTimeOffset getUtcCriteriaDateLine(System.DateTimeOffset current, uint criteriaHour) {
        // デイリー更新検査の基準日(指定時間)
        System.DateTimeOffset baseTime = new System.DateTimeOffset(
            current.Year, current.Month, current.Day,
            (int)criteriaHour, 0, 0, System.TimeSpan.Zero);
                
        //日付前日跨ぎ判定(AM00:00〜AM06:00判定)
        int current06Hour = current.Hour;
        // Before the reset hour, today's line has not arrived yet, so the line moves back one day:
        // at 03:00 with hour 6 it is 06:00 the day before, and at 07:00 it is 06:00 today.
        if (current06Hour < criteriaHour) {
            //更新基準日時までは、前日扱い
            baseTime = baseTime.AddDays(-1.0f);
        }

        return baseTime;
    }

}

/*
 * Displays one competition mission-category banner. SetMissionCategoryInfo looks up detail data by
 * group and detail id. It puts that resource's atlas and banner sprite on the root, greys the
 * button when the period has ended, and shows a remaining-time badge and a detail-text balloon.
 * The remaining time comes from the static GetRestTimeString, measured from adjusted UTC now and
 * shown in the largest whole unit. The atlas is kept in mAtlas and released through the atlas
 * manager in OnDestroy.
 */
using System;
using UnityEngine;
/// <summary>
/// コンペミッションカテゴリ表示用ビュー.
/// </summary>
public class cCompeMissionCategoryInfoView : MonoBehaviour
{
    /// <summary>
    /// ミッション情報.
    /// </summary>
    public cCompeMissionCategoryInfo Info { get; private set; }

    private UIAtlas mAtlas;

    /// <summary>
    /// Set basic information.
    /// </summary>
    /// <param name="info">information</param>
    public void SetMissionCategoryInfo(cCompeMissionCategoryInfo info)
    {
        Info = info;
        cCompeDetailData detailData = cCompeUtl.GetCompeDetailData(info.GroupId, info.DetailId);
        // The atlas is kept in a field because OnDestroy hands it back to the atlas manager.
        mAtlas = GetAtlas(detailData.ResourceNo);
        SetBGSprite(mAtlas, detailData.ResourceNo);

        if (info.IsEnd)
        {   // 期間が終了しているか確認.
            // The greying is applied before the badge and balloon are set up.
            SetEndColor();
        }

        SetPeriodTime(info.EndTime, gameObject);

        SetDropRate(info);
    }

    /// <summary>
    /// 指定リソース番号に応じて使用するアトラスを取得
    /// </summary>
    /// <param name="resNo">コンペリソース番号</param>
    /// <returns>アトラス</returns>
    private UIAtlas GetAtlas(int resNo)
    {
        return cCompeUtl.GetCompeRaceAtlas(resNo);
    }

    /// <summary>
    /// 指定オブジェクトのスプライトに指定アトラスを設定する.
    /// </summary>
    /// <param name="atlas">アトラス画像</param>
    /// <param name="resNo">コンペリソース番号</param>
    private void SetBGSprite(UIAtlas atlas, int resNo)
    {
        cSpriteUtl.SetAtlas(gameObject, atlas);
        cSpriteUtl.SetSprite(gameObject, cCompeUtl.GetSpriteNameBanner(resNo));
    }

    /// <summary>
    /// 終了時のボタンの色にする.
    /// </summary>
    private void SetEndColor()
    {
        // Grey.
        cButtonUtl.SetColorAll(gameObject, Color.grey);
    }

    /// <summary>
    /// 残り期間を表示する.
    /// </summary>
    /// <param name="periodTime"></param>
    /// <param name="rootObject"></param>
    private void SetPeriodTime(DateTime periodTime, GameObject rootObject)
    {
        GameObject badgeObj = cGameObjectUtl.FindInChildren(rootObject, "TimeBadge");
        GameObject timeObj = cGameObjectUtl.FindInChildren(rootObject, "cmn_font(Time)");

        string periodText = GetRestTimeString(periodTime);
        if (string.IsNullOrEmpty(periodText) == false)
        {   // 残り時間が存在する場合.
            // Both child objects are assumed to exist, because they are used without null checks.
            badgeObj.SetActive(true);
            cNguiUtl.SetLabel(timeObj, periodText);
        }
        else
        {
            badgeObj.SetActive(false);
        }
    }

    /// <summary>
    /// 制限時間で表示する種別を取得する.
    /// </summary>
    /// <param name="restTime">制限時間</param>
    /// <param name="restSeconds">残り時間（秒）</param>
    /// <returns>表示する種類を返す。最小値が0、最大値をパラメーターの数に応じて変化する。</returns>
    private static int GetRestTimeType(out int restTime, double restSeconds)
    {
        // 最大値.
        restTime = (int)Math.Floor((double)(restSeconds / 24 / 60 / 60));
        // The checks run from days down to minutes. For 90061 seconds: 90061/86400 floors to 1,
        // giving type 0 with 1. For 7200 seconds: 0 days, then 2 hours, giving type 1. For 59
        // seconds, every unit floors to 0 and the result is -1.
        if (restTime > 0)
        {
            return 0;
        }

        // 中間.
        restTime = (int)Math.Floor((double)(restSeconds / 60 / 60));
        if (restTime > 0)
        {
            return 1;
        }

        // 最小値.
        restTime = (int)Math.Floor((double)((restSeconds) / 60));
        if (restTime > 0)
        {
            return 2;
        }

        return -1;
    }

    /// <summary>
    /// 制限時間で表示する文字列を返す.
    /// </summary>
    /// <param name="textTypes">取得する文字列（{0}日、{0}時間、...）</param>
    /// <param name="restTimeType">どの文字列を返すかの種別</param>
    /// <param name="time">パラメーターの数値</param>
    /// <returns>残り時間の文字列</returns>
    private string GetRestTimeStr(string[] textTypes, int restTimeType, DateTime time)
    {
        // Type 0 formats time.Day, type 1 time.Hour and any other type time.Minute. A type at or
        // beyond textTypes.Length returns an empty string.
        if (restTimeType >= textTypes.Length)
        {
            return string.Empty;
        }

        return string.Format
        (
            textTypes[restTimeType],
            restTimeType == 0 ? time.Day : restTimeType == 1 ? time.Hour : time.Minute
        );
    }

    /// <summary>
    /// 残存時間取得.
    /// </summary>
    /// <param name="currentTime">現在時間(UTC)</param>
    /// <returns>残存時間</returns>
    private static double GetRestSeconds(DateTime currentTime, DateTime periodTime)
    {
        // Rounded to whole seconds; the result is negative once the period time has passed.
        return Math.Round((double)(periodTime - currentTime).TotalSeconds);
    }

    /// <summary>
    /// get remain time string.
    /// </summary>
    /// <param name="periodTime"></param>
    /// <returns></returns>
    public static string GetRestTimeString(DateTime periodTime)
    {
        // With 30 seconds left, 30+60=90 floors to 1 minute and shows "1分". Once the end has
        // passed, the sum drops below 60 and the result is an empty string.
        double restSeconds = GetRestSeconds(nLibAccess.DateTime.AdjustUtcNow, periodTime) + 60; // 表示的には1分足しておく.

        string[] textTypes = new string[] { "{0}日", "{0}時間", "{0}分" };
        int restTime;
        int value = GetRestTimeType(out restTime, restSeconds);
        // -1 means under a minute after the adjustment, which hides the badge in SetPeriodTime.
        if (value != -1 && value < textTypes.Length)
        {
            return string.Format(textTypes[value], restTime);
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// ドロップ率を設定する.
    /// </summary>
    /// <param name="info">ビューに渡された情報.</param>
    private void SetDropRate(cCompeMissionCategoryInfo info)
    {
        // ドロップ率文字列.
        string dropText = string.Empty;
        if (info != null)
        {
            //   吹き出し.
            cCompeDetailData detailData = cCompeUtl.GetCompeDetailData(info.GroupId, info.DetailId);
            dropText = detailData.DetailText;
        }
        // The balloon is shown only when the detail data has non-empty DetailText.
        bool isDevExistence = !string.IsNullOrEmpty(dropText); //分母が存在するかどうか
        GameObject balloon = cGameObjectUtl.FindInChildren(gameObject, "Balloon"); //分母の親
        if (balloon != null)
        {   //分母をInfoからとってきて表示
            balloon.SetActive(isDevExistence);
        }
        if (isDevExistence)
        {   //もし分母が存在するなら
            GameObject devLabel = cGameObjectUtl.FindInChildren(balloon, "cmn_font(InfoText)"); //分母のラベルは
            cNguiUtl.SetLabel(devLabel, dropText);
        }
    }

    private void OnDestroy()
    {
        cAtlasManager manager = cAtlasManager.GetManager();
        // The manager is used without a null check, and mAtlas is still null if
        // SetMissionCategoryInfo never ran.
        manager.DeleteTexture(mAtlas);
    }
}

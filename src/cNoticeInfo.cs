/*
 * Holds one notice as read-only strings: date, title, subtitle and body, all set once by the
 * constructor. The date stays a string exactly as passed, with no parsing or formatting here.
 */
using System;

/// <summary>
/// お知らせ情報
/// </summary>
public class cNoticeInfo
{
	// 日付
	private string mDateTime;
    // タイトル
    private string mTitle;
    // サブタイトル
    private string mSubTitle;
    // 詳細文
    private string mBody;

    private string mUrlID;
    /// <summary>
    /// 情報生成
    /// </summary>
    public cNoticeInfo(string dateTime, string title, string subTitle, string body)
    {
        mDateTime = dateTime;
        mTitle = title;
        mSubTitle = subTitle;
        mBody = body;
    }

    public string DateTime
    {
        get { return mDateTime; }
    }
    public string Title
    {
        get { return mTitle; }
    }
    public string SubTitle
    {
        get { return mSubTitle; }
    }
    public string Body
    {
        get { return mBody; }
    }
}

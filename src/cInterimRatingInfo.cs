/*
 * Bundles a user rating, a term, turn info and a season history given at construction, and derives
 * event IDs from them. The instance methods read the stored term and the rating level.
 * GetRatingBeforeEventId is static and takes the rating type as an argument instead.
 */
using System.Collections.Generic;
using GameSys.Data;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;

/*
 * 暫定ランク情報クラス
 */
public class cInterimRatingInfo
{
    // ユーザランク情報
    private cRatingInfo mRatingInfo;
    // ターン情報
    private cDollTurnInfo mTurnInfo;
    // クール
    private uint mTerm; // ターム
    // シーズン履歴
    protected List<uint> mSeasonHistory;

    // コンストラクタ
    public cInterimRatingInfo(cRatingInfo ratingInfo, uint term, cDollTurnInfo turnInfo, List<uint> seasonHistory)
    {
        mRatingInfo = ratingInfo;
        mTurnInfo = turnInfo;
        mTerm = term;
        mSeasonHistory = seasonHistory;
    }

    /********************************************************/
    /*                       取得                           */
    /********************************************************/
    // ユーザランク情報
    public cRatingInfo RatingInfo  { get { return mRatingInfo; } }

    // ターン情報
    public cDollTurnInfo TurnInfo  { get { return mTurnInfo; } }

    // クール
    public uint Term  { get { return mTerm; } }

    // シーズン履歴
    public List<uint> SeasonHistory  { get { return mSeasonHistory; } }


    /// <summary>
    /// 暫定ランク情報の場合はfalse。最終ランクの場合はtrue。
    /// </summary>
    public bool IsFinalRating()
    {
        // True only when Term is 0; any nonzero term counts as interim.
        return !(0 != Term);
    }


    /// <summary>
    /// ランク前EventＩＤ取得
    /// </summary>
    public static int GetRatingBeforeEventId( string charaId, int ratingType )
    {
        int baseId = 9300001;
        int charaType = cDollUtl.GetDollModelId(charaId) / 100;

        // Only values above 3 fall back to 0; negative values pass through unchanged. Example:
        // model ID 305 gives charaType 3, and type 2 yields 9300001 + 3000 + 200 = 9303201.
        if( ratingType > 3 )
        {
            ratingType = 0;
        }

        int result = baseId + 1000 * charaType + 100 * ratingType;

        return result;
    }


    /// <summary>
    /// ランク申請Event番号取得
    /// </summary>
    public int GetRatingEventId(string charaId)
    {
        int baseEventId = 9200000;
        int charaType = cDollUtl.GetDollModelId(charaId) / 100;

        // Example: model ID 305, term 2 and rating level 10 give 9200000 + 3000 + 200 + 2 =
        // 9203202.
        int eventId = baseEventId + 1000 * charaType + 100 * GetRatingType() + GetRatingIndex();

        return eventId;
    }


    /// <summary>
    /// ランク種別取得
    /// </summary>
    private int GetRatingType()
    {
        return (int)mTerm;
    }

    /// <summary>
    /// ランクインデックス取得
    /// </summary>
    private int GetRatingIndex()
    {
        int[] indexList = new int[]
        {
            3, 3, 3, 3, 3, 3, 3, 3, 3, // 0-8
            2, 2, 2, 2, 2, 2, 2, 2, // 9-16
            1, 1, 1, 1, 1, 1, 1, 1 // 17-24
        };

        // A missing rating counts as level 0, and levels are clamped to 0..24. Levels 0-8 map to
        // 3, 9-16 to 2, and 17 or more to 1.
        int rankLevel = RatingInfo == null ? 0 : RatingInfo.GetLevel();

        if( rankLevel < 0 )
        {
            rankLevel = 0;
        }
        else if( rankLevel >= indexList.Length )
        {
            rankLevel = indexList.Length - 1;
        }

        return indexList[rankLevel];
    }
}

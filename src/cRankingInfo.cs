/// <summary>
/// Immutable record that pairs a ranking id string with its RankingData and an unsigned level, all
/// set once by the constructor and exposed through read-only properties.
/// </summary>
public class cRankingInfo
{
    private string mRankingId;
    private RankingData mRankingData;
    private uint mLv;

    public cRankingInfo(string rankingId, RankingData rankingData, uint lv)
    {
        mRankingId = rankingId;
        mRankingData = rankingData;
        mLv = lv;
    }

    public string RankingId
    {
        get
        {
            return mRankingId;
        }
    }

    public RankingData RankingData
    {
        get
        {
            return mRankingData;
        }
    }

    public uint Lv
    {
        get
        {
            return mLv;
        }
    }
}

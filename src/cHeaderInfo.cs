/// <summary>
/// ヘッダ情報
/// </summary>
public class cHeaderInfo
{
    /// <summary>
    /// Both turn fields and the condition are wrapper objects. The first constructor builds them
    /// from raw numbers, and the second takes ready-made ones.
    /// </summary>
    private cTurnInfo mDollTurnInfo; // Doll残りターン情報
    private cGameTurnInfo mGameTurnInfo; // Game残りターン情報
    private int mJemNum; // ジェム残り数
    private int mCristalNum; // クリスタル残り数
    private int mEnergy; // エネルギー
    private string mDollName; // Doll名
    private cConditionInfo mConditionInfo; // コンディション情報
    private int mRatingDay;
    private int mRatingNum;

    /// <summary>
    /// Builds the turn and condition objects from raw values: dollTurn feeds cTurnInfo, gameTurn
    /// feeds cGameTurnInfo, and condition feeds cConditionInfo. The plain counts and the name are
    /// stored as passed.
    /// </summary>
    public cHeaderInfo(int jemNum, int cristalNum, string dollName, uint dollTurn, uint gameTurn, int condition, int energy, int ratingDay, int ratingNum)
    {
        mJemNum = jemNum;
        mCristalNum = cristalNum;
        mDollName = dollName;
        mEnergy = energy;
        mDollTurnInfo = new cTurnInfo(dollTurn);
        mGameTurnInfo = new cGameTurnInfo(gameTurn);
        mConditionInfo = new cConditionInfo(condition);
        mRatingDay = ratingDay;
        mRatingNum = ratingNum;
    }

    /// <summary>
    /// Takes already built turn and condition objects for callers that hold them, and stores them
    /// as given instead of wrapping raw numbers.
    /// </summary>
    public cHeaderInfo(int jemNum, int cristalNum, string dollName, cTurnInfo dollTurnInfo, cGameTurnInfo gameTurnInfo, cConditionInfo conditionInfo, int energy, int ratingDay, int ratingNum)
    {
        mJemNum = jemNum;
        mCristalNum = cristalNum;
        mDollName = dollName;
        mEnergy = energy;
        mDollTurnInfo = dollTurnInfo;
        mGameTurnInfo = gameTurnInfo;
        mConditionInfo = conditionInfo;
        mRatingDay = ratingDay;
        mRatingNum = ratingNum;
    }

    // ジェム数
    public int JemNum
    {
        // Every property is get-only and no field is reassigned after construction, so a different
        // header value needs a new instance.
        get { return mJemNum; }
    }
    // クリスタル数
    public int CristalNum
    {
        get { return mCristalNum; }
    }
    // Doll名
    public string DollName
    {
        get { return mDollName; }
    }
    // エネルギー
    public int Energy
    {
        get { return mEnergy; }
    }
    // Doll残りターン
    public cTurnInfo DollTurnInfo
    {
        get { return mDollTurnInfo; }
    }
    // Game残りターン
    public cGameTurnInfo GameTurnInfo
    {
        get { return mGameTurnInfo; }
    }
    // コンディション
    public cConditionInfo ConditionInfo
    {
        get { return mConditionInfo; }
    }
    /// <summary>
    /// RatingDay and RatingNum are stored and returned unchanged; nothing here combines or checks
    /// them.
    /// </summary>
    public int RatingDay
    {
        get { return mRatingDay; }
    }
    public int RatingNum
    {
        get { return mRatingNum; }
    }
}

/*
 * Models the data behind mission selection: categories with progress, completion rate, bonus
 * attributes, order, level and rank, and single missions with costs, rewards and an optional stamp
 * preview. Subclasses of the category type fix the section type, Extra for the EX variant and
 * Normal otherwise, and the competition variant adds a group, a detail ID, a time window and an
 * end flag. A mission decides whether the player can start it by comparing RoundCost with the
 * current stamina from cUserDataManager. The competition mission variant turns a user level into
 * medal and drop multipliers from per-level lists.
 */
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// ミッションカテゴリ情報
/// </summary>
public class cMissionCategoryInfo
{
    /// <summary>
    /// This enum is separate from cMissionInfo.eProgressType even though the names and values
    /// match, so converting between the two needs a cast.
    /// </summary>
    public enum eProgressType
    {
        None = -1,      //クリアの進行度の取得に失敗しました
        Complete = 0,   // コンプリート.
        Clear = 1,      // クリア.
        New = 2,        // 新着.
    }
    public enum eSectionType
    {
        Normal,     // 通常
        Extra,      // EX
    }
    /// <summary>
    /// The attribute array is stored as passed, and sectionType defaults to Normal when it is left
    /// out.
    /// </summary>
    public cMissionCategoryInfo(string categoryId, string name, int rate, int progress, eProgressType progressType,cMissionAttributeInfo[] attributes, int order, int level, int rank, eSectionType sectionType = eSectionType.Normal)
    {
        CategoryId = categoryId;
        MissionCategoryName = name;
        BoxCompleteRate = rate;
        MissionProgress = progress;
        ProgressType = progressType;
        mAttributeInfoList = attributes;
        Order = order;
        Level = level;
        Rank = rank;
        SectionType = sectionType;
    }

    /// <summary>
    /// カテゴリのマスター上のID
    /// </summary>
    public string CategoryId { get; private set; }

    /// <summary>
    /// ミッションカテゴリの名前を取得
    /// </summary>
    public string MissionCategoryName { get; set; }

    /// <summary>
    /// BOXの完成率を取得
    /// </summary>
    public int BoxCompleteRate { get; private set; }

    /// <summary>
    ///  ミッション進行度
    /// </summary>
    public int MissionProgress { get; private set; }

    // クリアの進行度
    public eProgressType ProgressType { get; private set; }

    // 属性情報
    public cMissionAttributeInfo[] mAttributeInfoList { get; private set; }

    // ミッションのカテゴリの並順
    public int Order { get; private set; }

    // ミッションレベル
    public int Level { get; private set; }

    // ミッションランク
    public int Rank { get; private set; }

    // ミッションセクションタイプ
    public eSectionType SectionType { get; set; }
}

/// <summary>
/// ミッションカテゴリ情報
/// </summary>
public class cSpMissionCategoryInfo : cMissionCategoryInfo
{
    public cSpMissionCategoryInfo(string categoryId, string name, int rate, int progress, eProgressType progressType, cMissionAttributeInfo[] attributes, int order, int level, int rank)
        : base(categoryId, name, rate, progress, progressType, attributes, order, level, rank, eSectionType.Normal)
    {
    }
}
/// <summary>
/// ミッションカテゴリ情報
/// </summary>
public class cExMissionCategoryInfo : cMissionCategoryInfo
{
    /// <summary>
    /// Always passes eSectionType.Extra, so every instance of this class reports the EX section.
    /// </summary>
    public cExMissionCategoryInfo(string categoryId, string name, int rate, int progress, eProgressType progressType, cMissionAttributeInfo[] attributes, int order, int level, int rank)
        : base(categoryId, name, rate, progress, progressType, attributes, order, level, rank, eSectionType.Extra)
    {
    }

}

/// <summary>
/// ミッションカテゴリ情報
/// </summary>
public class cCompeMissionCategoryInfo : cMissionCategoryInfo
{
    /// <summary>
    /// Section type is fixed to Normal; the competition values go into private fields that
    /// read-only properties expose.
    /// </summary>
    public cCompeMissionCategoryInfo(string categoryId, string name, int rate, int progress, eProgressType progressType, cMissionAttributeInfo[] attributes, int order, int level, int rank, int groupId, int detailId, DateTime startTime, DateTime endTime, bool bEnd)
        : base(categoryId, name, rate, progress, progressType, attributes, order, level, rank, eSectionType.Normal)
    {
        this.mGroupId = groupId;
        this.mDetailId = detailId;
        this.mStartTime = startTime;
        this.mEndTime = endTime;
        this.mbEnd = bEnd;
    }

    // 所属グループのID
    private int mGroupId;

    // 競コンのディテールID
    private int mDetailId;

    // プレイ可能な開始日時
    private DateTime mStartTime;

    // プレイ可能な終了日時
    private DateTime mEndTime;


    // 競コンイベント終了フラグ
    private bool mbEnd;

    public int GroupId
    {
        get { return this.mGroupId; }
    }

    public int DetailId
    {
        get { return this.mDetailId; }
    }

    public DateTime StartTime
    {
        get { return this.mStartTime; }
    }

    public DateTime EndTime
    {
        get { return this.mEndTime; }
    }

    public bool IsEnd
    {
        get { return this.mbEnd; }
    }

}

//ミッション属性情報
public class cMissionAttributeInfo
{
    /// <summary>
    /// Values are set once here and the properties have private setters, so an attribute cannot
    /// change after construction.
    /// </summary>
    public cMissionAttributeInfo(EvviNix.Game.Const.eMissionAttributeType attribute, float bonus, DateTime time)
    {
        this.mAttribute = attribute;
        this.mBonus = bonus;
        this.mPeriodTime = time;
    }
    //ボーナスの属性
    public EvviNix.Game.Const.eMissionAttributeType mAttribute { get; private set; }
    //ボーナスのパラメータ
    public float mBonus { get; private set; }
    //終了時刻
    public DateTime mPeriodTime { get; private set; }
}


/// <summary>
/// 配布報酬アイテム情報
/// </summary>
public class cIncentive
{
    public cItemInfo Item;          // 配布アイテム.
    public bool Achievement;        // 達成報酬.

    public cIncentive(cItemInfo item, bool achievement)
    {
        Item = item;
        Achievement = achievement;
    }
}


/// <summary>
/// ミッション情報
/// </summary>
public class cMissionInfo
{
    public enum eProgressType
    {
        None = -1,      //クリアの進行度の取得に失敗しました
        Complete = 0,   // コンプリート.
        Clear = 1,      // クリア.
        New = 2,        // 新着.
    }
    
    /// <summary>
    /// TurnCost is not among the arguments, so it keeps its default of 0 after construction.
    /// </summary>
    public cMissionInfo(string missionId, int missionNo, string name, int rate, int roundCost, int roundCount, eProgressType progressType, cRoundPanelInfo roundInfo)
    {
        MissionId = missionId;
        MissionNo = missionNo;
        MissionName = name;
        BoxCompleteRate = rate;
        RoundCost = roundCost;
        RoundCount = roundCount;
        ProgressType = progressType;
        RoundInfo = roundInfo;
    }

    public string MissionId { get; private set; }
    public int MissionNo { get; private set; }

    // ミッションの名称
    public string MissionName { get; private set; }

    // BOXの完成率
    public int BoxCompleteRate { get; private set; }

    // ミッション回数
    public int RoundCount { get; private set; }

    // ミッションコスト
    public int RoundCost { get; private set; }

    // ターンコスト
    public int TurnCost
    {
        get;
        private set;
    }

    // ミッション進行度
    public eProgressType ProgressType { get; private set; }

    // ミッションクリア報酬
    public cIncentive MissionClearIncentive { get; set; }

    // ドロップコンプリート報酬
    public cIncentive DropCompleteIncentive { get; set; }

    public cRoundPanelInfo RoundInfo { get; private set; }
    //射幸属性
    public oMissionStampPreviewInfo1 StampPrev { get; set; }
    //入着ポイント
    public ushort WinRatingPoint { get; set; }
    //現実ランク（実力ランク一覧参照）
    public int Rank { get; set; }
    //適正ランク
    public int ProperRank { get; set; }

    /// <summary>
    /// ミッションを実行できるか検査
    /// </summary>
	public bool IsEnoughToRace()
	{
        // Returns false when no user data manager exists or when RoundCost exceeds current
        // stamina; equal values pass, so cost 10 with stamina 10 returns true while stamina 9
        // returns false.
        if (cUserDataManager.GetManager() == null)
        {
            return false;
        }
        if ( RoundCost > cUserDataManager.GetManager().GetStaminaNow())
        {
            return false;
        }
		
		return true;
	}

    /// <summary>
    /// 射幸であるかどうか
    /// </summary>
    public bool isStamp() {
        // A mission counts as a stamp mission exactly when StampPrev is set.
        return !(StampPrev == null);
    }

    /// <summary>
    /// コンプリート済みかどうか
    /// </summary>
    public bool isCompleted() {
        // The isStamp check runs first and short-circuits, so a mission without StampPrev reports
        // false instead of touching a null reference.
        return isStamp() && StampPrev.isCompleted();
    }

    /// <summary>
    /// マルチ対象かどうか
    /// </summary>
    public bool isMulti() {
        // Missions without a stamp preview count as multi targets; otherwise the preview's isMulti
        // flag decides.
        return (isStamp()) ? StampPrev.isMulti : true;
    }
}


// 競コン用ミッション情報クラス
public class cCompeMissionInfo : cMissionInfo
{
    public cCompeMissionInfo(string missionId, int missionNo, string name, int rate, int roundCost, int roundCount, eProgressType progressType, cRoundPanelInfo roundInfo, int medalCount, int itemCount, List<int> userMedalRateList, List<int> userItemRateList)
        : base(missionId, missionNo, name, rate, roundCost, roundCount, progressType, roundInfo)
    {
        MedalCount = medalCount;
        ItemCount = itemCount;
        // Both multipliers start at 0 and stay there until SetAcquireLevelPoint or
        // SetDropLevelPoint is called with a valid level.
        UserMedalRate = 0;
        UserMedalRateList = userMedalRateList;
        UserItemRate = 0;
        UserItemRateList = userItemRateList;
    }

    // メダル取得量(レベル1のとき)
    public int MedalCount { get; private set; }

    // ドロップアイテム量(レベル1のとき)
    public int ItemCount { get; private set; }

    // メダル取得量倍率
    public int UserMedalRate { get; private set; }

    // ドロップアイテム量倍率
    public int UserItemRate { get; private set; }

    // ユーザーのレベルごとのメダル獲得量倍率のlist
    private List<int> UserMedalRateList { get; set; }

    // ユーザーのレベルごとのドロップ量倍率のlist
    private List<int> UserItemRateList { get; set; }

    public void SetAcquireLevelPoint(uint lv)
    {
        // Resetting first means every early return leaves the multiplier at 0 rather than a value
        // from an earlier level.
        this.UserMedalRate = 0;

        if (UserMedalRateList == null)
            return;

        // Levels are one-based: with a list of three rates, level 3 reads index 2, level 4 fails
        // this check and leaves 0, and level 0 is rejected by the next test, since a uint cannot
        // be negative.
        if (UserMedalRateList.Count < lv)
            return;

        if (lv <= 0)
            return;

        // The cast stays in range because lv has already been checked to be no larger than the
        // list count.
        this.UserMedalRate = UserMedalRateList[(int)lv - 1];

    }

    public void SetDropLevelPoint(uint lv)
    {
        // Same one-based lookup as SetAcquireLevelPoint, applied to the drop list; a null list,
        // level 0 or a level past the end of the list all leave UserItemRate at 0.
        this.UserItemRate = 0;

        if (UserItemRateList == null)
            return;

        if (UserItemRateList.Count < lv)
            return;

        if (lv <= 0)
            return;

        this.UserItemRate = UserItemRateList[(int)lv - 1];
    }
}

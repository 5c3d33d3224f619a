/*
 * Holds the authored settings for one round as a ScriptableObject. These cover mission and round
 * identity, course and BGM, the enemy doll with its level, growth values, skills and AI entries,
 * the result messages, and pointer and timing tuning. Every value lives in a private serialized
 * field, so it comes from the asset data, and each property exposes it with a private setter,
 * making it read-only outside the class. GetGrownStatus is the one method that combines fields,
 * packing the seven growth values into a status object.
 */
using UnityEngine;

/// <summary>
/// One AI entry for the enemy. It is serializable so that arrays of it nest inside cRoundData
/// assets, and it uses the same private-field and private-setter layout.
/// </summary>
[System.Serializable]
public class EnemyAIData
{
    [SerializeField]
    private int mRate;
    public int Rate
    {
        get { return mRate; }
        private set { mRate = value; }
    }

    /// <summary>
    /// Kept as a raw string; this class never parses it.
    /// </summary>
    [SerializeField]
    private string mStartTiming;
    public string StartTiming
    {
        get { return mStartTiming; }
        private set { mStartTiming = value; }
    }

    [SerializeField]
    private int mStartDashRate;
    public int StartDashRate
    {
        get { return mStartDashRate; }
        private set { mStartDashRate = value; }
    }

    /// <summary>
    /// The array reference is returned as is, so a caller that writes into its elements changes the
    /// loaded object's array.
    /// </summary>
    [SerializeField]
    private string[] mTimingPrecisions;
    public string[] TimingPrecisions
    {
        get { return mTimingPrecisions; }
        private set { mTimingPrecisions = value; }
    }

    
}

/// <summary>
/// Being a ScriptableObject, instances come from loaded assets or ScriptableObject.CreateInstance,
/// not from new.
/// </summary>
[System.Serializable]
public class cRoundData : ScriptableObject
{
    [SerializeField]
    private string mName;
    public string Name
    {
        get { return mName; }
        private set { mName = value; }
    }

    /// <summary>
    /// Together with RoundNo this identifies the round, as in the drop-rarity lookup of
    /// cRoundInfo.AddMisteryBoxCount.
    /// </summary>
    [SerializeField]
    private string mMissionId;
    public string MissionId
    {
        get { return mMissionId; }
        private set { mMissionId = value; }
    }

    // ラウンドナンバー.
    [SerializeField]
    private int mRoundNo;
    public int RoundNo
    {
        get { return mRoundNo; }
        private set { mRoundNo = value; }
    }

    // コース.
    [SerializeField]
    private int mCourseId;
    public int CourseId
    {
        get { return mCourseId; }
        private set { mCourseId = value; }
    }
    
    //bgm id
    [SerializeField]
    private int mBGMId;
    public int BGMId
    {
        get { return mBGMId; }
        private set { mBGMId = value; }
    }
    // 難易度.
    [SerializeField]
    private int mDifficulty;
    public int Difficulty
    {
        get { return mDifficulty; }
        private set { mDifficulty = value; }
    }

    /// <summary>
    /// 敵.
    /// </summary>
    // 敵のID.
    [SerializeField]
    private int mEnemyId;
    /// <summary>
    /// The enemy id, EnemyLv and EquipLv are plain ints with no range checks here.
    /// </summary>
    public int EnemyId
    {
        get { return mEnemyId; }
        private set { mEnemyId = value; }
    }
    // 敵のレベル
    [SerializeField]
    private int mEnemyLv;
    public int EnemyLv
    {
        get { return mEnemyLv; }
        private set { mEnemyLv = value; }
    }

    // 装備の強さ
    [SerializeField]
    private int mEquipLv;
    public int EquipLv
    {
        get { return mEquipLv; }
        private set { mEquipLv = value; }
    }
    
    // Pow
    [SerializeField]
    private int mEnemyGrowPower;
    /// <summary>
    /// The seven EnemyGrow values below feed GetGrownStatus in the order Power, Speed, Technique,
    /// Stamina, Mental, Heat, GaugeSpeed.
    /// </summary>
    public int EnemyGrowPower
    {
        get { return mEnemyGrowPower; }
        private set { mEnemyGrowPower = value; }
    }
    
    // Spe
    [SerializeField]
    private int mEnemyGrowSpeed;
    public int EnemyGrowSpeed
    {
        get { return mEnemyGrowSpeed; }
        private set { mEnemyGrowSpeed = value; }
    }
    
    // Tec
    [SerializeField]
    private int mEnemyGrowTechnique;
    public int EnemyGrowTechnique
    {
        get { return mEnemyGrowTechnique; }
        private set { mEnemyGrowTechnique = value; }
    }

    // Sta
    [SerializeField]
    private int mEnemyGrowStamina;
    public int EnemyGrowStamina
    {
        get { return mEnemyGrowStamina; }
        private set { mEnemyGrowStamina = value; }
    }
    
    // Men
    [SerializeField]
    private int mEnemyGrowMental;
    public int EnemyGrowMental
    {
        get { return mEnemyGrowMental; }
        private set { mEnemyGrowMental = value; }
    }
    
    // Spa
    [SerializeField]
    private int mEnemyGrowHeat;
    public int EnemyGrowHeat
    {
        get { return mEnemyGrowHeat; }
        private set { mEnemyGrowHeat = value; }
    }
    
    // CostUp
    [SerializeField]
    private int mEnemyGrowGaugeSpeed;
    public int EnemyGrowGaugeSpeed
    {
        get { return mEnemyGrowGaugeSpeed; }
        private set { mEnemyGrowGaugeSpeed = value; }
    }

    // スキルリスト.
    [SerializeField]
    private string mEnemySkillJson;
    /// <summary>
    /// Kept as an unparsed JSON string; this class does not read its contents.
    /// </summary>
    public string EnemySkillJson
    {
        get { return mEnemySkillJson; }
        private set { mEnemySkillJson = value; }
    }

    /// <summary>
    /// AI.
    /// </summary>
    [SerializeField]
    private EnemyAIData[] mAIData;
    /// <summary>
    /// Returned by reference like TimingPrecisions; its length is whatever the asset holds,
    /// possibly zero.
    /// </summary>
    public EnemyAIData[] AIData
    {
        get { return mAIData; }
        private set { mAIData = value; }
    }

    // ラウンドの結果によるメッセージ.
    [SerializeField]
    private string missionSuccessText;
    /// <summary>
    /// There are two separate texts for the two outcomes, and this class does not choose between
    /// them.
    /// </summary>
    public string MissionSuccessText
    {
        get { return missionSuccessText; }
        private set { missionSuccessText = value; }
    }
    
    [SerializeField]
    private string missionFailureText;
    public string MissionFailureText
    {
        get { return missionFailureText; }
        private set { missionFailureText = value; }
    }
    
    /// <summary>
    /// ポインター.
    /// </summary>
    // 最低速度.
    [SerializeField]
    private float pointerMinSpeed;
    /// <summary>
    /// The three pointer speeds are stored independently; nothing here keeps min at or below
    /// default at or below max.
    /// </summary>
    public float PointerMinSpeed
    {
        get { return pointerMinSpeed; }
        private set { pointerMinSpeed = value; }
    }
    
    // 通常状態の速度.
    [SerializeField]
    private float pointerDefaultSpeed;
    public float PointerDefaultSpeed
    {
        get { return pointerDefaultSpeed; }
        private set { pointerDefaultSpeed = value; }
    }
    
    // 最高速度.
    [SerializeField]
    private float pointerMaxSpeed;
    public float PointerMaxSpeed
    {
        get { return pointerMaxSpeed; }
        private set { pointerMaxSpeed = value; }
    }
    
    // 加速回数.
    [SerializeField]
    private int speedUpMaxNum;
    /// <summary>
    /// The speed-up count is an int that is not checked against zero or negatives here.
    /// </summary>
    public int SpeedUpMaxNum
    {
        get { return speedUpMaxNum; }
        private set { speedUpMaxNum = value; }
    }
    
    // 通常ターンのタイミングパターン
    [SerializeField]
    private string normalTimingPattern;
    /// <summary>
    /// The three timing patterns are opaque strings to this class, while the fever attack pattern
    /// is referenced by the int FeverPatternId.
    /// </summary>
    public string NormalTimingPattern
    {
        get { return normalTimingPattern; }
        private set { normalTimingPattern = value; }
    }
    
    // ラストスパートターンのタイミングパターン.
    [SerializeField]
    private string lastSpurtTimingPattern;
    public string LastSpurtTimingPattern
    {
        get { return lastSpurtTimingPattern; }
        private set { lastSpurtTimingPattern = value; }
    }
    
    // FEVERエントリーのタイミングパターン.
    [SerializeField]
    private string feverEntryPattern;
    public string FeverEntryPattern
    {
        get { return feverEntryPattern; }
        private set { feverEntryPattern = value; }
    }


    // FEVER中の攻撃タイミングのパターン.
    [SerializeField]
    private int feverPatternId;
    public int FeverPatternId
    {
        get { return feverPatternId; }
        private set { feverPatternId = value; }
    }

    // 成長値
    public cRaceDollStatusInfo GetGrownStatus()
    {
        // A new status object is built on each call from int copies, so changing it does not touch
        // these fields.
        return new cRaceDollStatusInfo(EnemyGrowPower,
                                       EnemyGrowSpeed,
                                       EnemyGrowTechnique,
                                       EnemyGrowStamina,
                                       EnemyGrowMental,
                                       EnemyGrowHeat,
                                       EnemyGrowGaugeSpeed);
    }
}

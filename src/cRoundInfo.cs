/*
 * Connects the race scene to the mission cache. On Start it loads a cMissionInfoCache through
 * cMissionManager, keeps the inspector-assigned one when loading returns null, and starts that
 * cache's resource download. Most getters return a neutral default (null, 0, empty, false or the
 * given time) when no cache is held, and otherwise delegate to it. Result setters write into the
 * cache, SetRoundRecords stores both sides' records under the current round number, and
 * SaveMissionInfo writes the cache back through cMissionManager.
 */
using System;
using UnityEngine;
using EvviNix.Game.Const;

public class cRoundInfo : MonoBehaviour
{
    /// <summary>
    /// Can be preset in the inspector as a fallback; Start replaces it whenever a cache was loaded.
    /// </summary>
    [SerializeField]
    cMissionInfoCache mMissionInfo = null;
    
    void Start()
    {
        //ロード処理
        cMissionInfoCache info = cMissionManager.LoadMissionCache();
        if (info != null)
        {
            mMissionInfo = info;
        }

        if (mMissionInfo != null)
        {
            mMissionInfo.DownloadResource();
        }
        else
        { 
            Debug.LogError("cMissionInfo is null!");
        }
    }
    
    void OnDestroy()
    {
        // After this runs, SaveMissionInfo would hand null to cMissionManager, so saving has to
        // happen before the object is destroyed.
        mMissionInfo = null;
    }

    // 初期化.
    public void Init()
    {
        Clear();
    }

    // 情報をクリアする.
    public void Clear()
    {

    }

    public bool DownloadResource()
    {
        return true;
    }

    public bool AddIncentive()
    {
        return false;
    }

    public cMapInfo GetMapInfo()
    {
        // Unlike the other getters, this one has no fallback and needs a loaded cache.
        return mMissionInfo.GetMapInfo();
    }

    public cRaceDollInfo GetRaceDollInfo(int side)
    {
        if (mMissionInfo == null)
        {
            return null;
        }

        return mMissionInfo.GetRaceDollInfo(side);
    }

    // ゲームポイントを取得する.
    public int GetPoint()
    {
        if (mMissionInfo == null)
        {
            return 0;
        }

        return mMissionInfo.Point;
    }

    public string GetGameuserId()
    {
        if (mMissionInfo == null)
        {
            return string.Empty;
        }
        return mMissionInfo.EnemyUserId;
    }

    public uint GetAlbumSlotNo()
    {
        if (mMissionInfo == null)
        {
            return 0;
        }
        return mMissionInfo.AlbumSlotNo;
    }

    /// <summary>
    /// ラウンド記録保存
    /// </summary>
    public void SaveRoundRecord(int side, float timer)
    {
        if (mMissionInfo == null)
        {
            return;
        }

        mMissionInfo.SaveRoundRecord(side, timer);

    }

    // ゴールまでの残り速さから所要時間を計算して返す
    public float CalcGoalTime(int side, float currentRaceTime)
    {
        if (mMissionInfo == null)
        {
            // Without a cache, the current race time is returned unchanged.
            return currentRaceTime;
        }
        return mMissionInfo.CalcGoalTime(side, currentRaceTime);
    }

    // 今何ラウンド目なのか
    // 5ラウンド目なら 5 が返る
    public int  GetCurrentRoundNo()
    {
        if (mMissionInfo == null)
        {
            return 0;
        }

        return mMissionInfo.GetCurrentRoundNo();
    }

    // 全部で何ラウンド？
    public int GetRoundNum()
    {
        if ( mMissionInfo == null ) {
            return 0;
        }

        return mMissionInfo.GetRoundNum();
    }

    public cRoundData GetRoundData()
    {
        if (mMissionInfo == null)
        {
            return null;
        }

        return mMissionInfo.mRoundData;
    }
	
    public bool IsFinal()
    {
        if (mMissionInfo == null)
        {
            return false;
        }

        return mMissionInfo.IsFinal();
    }

    public EnemyAIData ChooseAI()
    {
        if (mMissionInfo == null)
        {
            return null;
        }

        return mMissionInfo.ChooseAI();
    }

    public void SetAchievement(cRoundAchievement.Result result)
    {
        if (mMissionInfo == null)
        {
            return;
        }

        mMissionInfo.mAchievement = result;
    }
    /// <summary>
    /// This setter and the next two require a loaded cache.
    /// </summary>
    public void SetRoundBonus(cRoundBonus bonus)
    {
        mMissionInfo.mRoundBonus = bonus;
    }

    public void SetRoundResult(ResultRound.ResultRoundResult result)
    {
        mMissionInfo.ResultInfo = result;
    }

    /// <summary>
    /// コンティニュー回数を設定する.
    /// </summary>
    public void SetContinueCount(int count)
    {
        mMissionInfo.ContinueCount = count;
    }

    /// <summary>
    /// ミッション保存
    /// </summary>
    public void SaveMissionInfo()
    {
        cMissionManager.SaveMissionCache(mMissionInfo);
    }

    // JSONに保存する際のラウンド記録を作りだす
    public cRoundRecord MakeRoundRecord(int side)
    {
        // These defaults are used when the side has no doll info: zero time, empty name, zero
        // total and fresh timing objects. In that case UserName and MaxSpeedKPH are left unset.
        float timer = 0f;
        string name = String.Empty;
        int totalparam = 0;
        TimingGauge.cEvaluateRegister evalRegister = new TimingGauge.cEvaluateRegister();
        TimingGauge.cCombination combination = new TimingGauge.cCombination();

        cRaceDollInfo result = GetRaceDollInfo(side);
        if (result == null)
        {
            return new cRoundRecord(timer, name, totalparam, evalRegister, combination);
        }

        timer = result.mTimer;
        name = result.Name;
        totalparam = result.TotalParam;
        cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);
        // Evaluation counts and the combination come from the cTimingController under the player
        // doll for that side.
        TimingGauge.cTimingController timingController = doll.GetComponentInChildren<TimingGauge.cTimingController>();
        evalRegister = timingController.EvaluateCounter;
        combination = timingController.Combination;

        cRoundRecord roundRecord = new cRoundRecord(timer, name, totalparam, evalRegister, combination);
        roundRecord.UserName = result.UserName;
        // Top speed is stored in km/h, converted from the doll's metres-per-second value.
        roundRecord.MaxSpeedKPH = UnitConversion.MPSToKPH(doll.MaxSpeedMPS);


        return roundRecord;
    }


    /// <summary>
    /// ラウンド記録登録
    /// </summary>
    public void SetRoundRecords(bool bNewRecordTime, int rank)
    {
        // Index 0 is the own side and index 1 the opponent. Only the own record carries the
        // new-record flag and rank; the opponent always gets false and 0.
        cRoundRecord[] dataAry = new cRoundRecord[2];
        //自
        int Player = 0;
        dataAry[Player] = MakeRoundRecord(Player);
        dataAry[Player].bNewRecord = bNewRecordTime;
        dataAry[Player].Rank = rank;

        //相手 //新記録じゃないし、ランクは0
        Player = 1;
        dataAry[Player] = MakeRoundRecord(Player);
        dataAry[Player].bNewRecord = false;
        dataAry[Player].Rank = 0;
        

        // The pair is stored under the cache's current RoundNo.
        mMissionInfo.RoundRecordList.SetRecord(mMissionInfo.RoundNo, dataAry);

    }

    /// <summary>
    /// ミステリーボックスをドロップした回数をプラスします
    /// </summary>
    /// <param name="slotNo">スロット番号</param>
    public void AddMisteryBoxCount(int slotNo)
    {
        cRoundData round = mMissionInfo.mRoundData;
        if (round == null)
        {
            return;
        }

        //ミステリーBOXカウント加点
        cRoundList RoundList = cRoundFactory.Create(mMissionInfo.MissionType);
        // The drop rarity is looked up from the round list for the mission type, using the mission
        // id, round number and slot.
        eRoundDropRank rarity = RoundList.GetDropItemRarity(round.MissionId, round.RoundNo, slotNo);
        cMisteryBoxCounter counter = mMissionInfo.DropRarityCounter;
        // A missing counter is created and written back below, so the first drop starts the count
        // at 1.
        if (counter == null) counter = new cMisteryBoxCounter();
        counter.AddCount(rarity, 1);
        mMissionInfo.DropRarityCounter = counter;
        
    }
}

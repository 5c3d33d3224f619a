/*
 * Drives one racer through a race: Start picks an AI or user decision maker, registers the side's
 * skills and builds vitality from endurance, and outside calls then move the doll through Standby,
 * Run, EnterCurve, ExitCurve and Goal. While running or curving, FixedUpdate adds auto
 * acceleration to base speed, caps it at a max speed reduced by vitality, curves and combo
 * percent, and hands per-step distance to the side's straight and curve paths while draining
 * vitality. Boosts from the added cBoostManager stack on top, and every status value comes from
 * GetTotalStatusInfo. SetSide must precede Start, and LoadModel and LoadTimingPrefab must run
 * before the doll starts running.
 */
using Race;
using Skill;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using EvviNix.Game.Const;

/// <summary>
/// Component on the racer's root object; LoadModel parents the character model under it, and bone
/// lookups are made relative to it.
/// </summary>
public class cRaceDoll : MonoBehaviour
{
    /// <summary>
    /// 根のボーン
    /// </summary>
    public const string cBonePathRoot = "Y";

    /// <summary>
    /// 胸のボーン
    /// </summary>
    public const string cBonePathBreast = "Y/X/waist/breast";

    /// <summary>
    /// 顔のボーン
    /// </summary>
    public const string cBonePathHead = "Y/X/waist/breast/neck/head";

    /// <summary>
    /// 顎のボーン
    /// </summary>
    public const string cBonePathJaw = "Y/X/waist/breast/neck/head/jaw";

    /// <summary>
    /// Converts the TapAccel total status into the base acceleration that SetTapAccelBonus and
    /// SetComboAccelBonus then scale by their percent bonus.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mTapAccelAdjustment;
    /// <summary>
    /// Converts the TapAccelTime status into the duration returned by GetTapAccelLimitedTime.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mTapAccelTimeAdjustment;
    /// <summary>
    /// Peak rate given to every boost made through AddBoost; the start dash boost computes its own
    /// rate in CreateBoost instead.
    /// </summary>
    [Range(0f, 1f), SerializeField]
    private float mTapAccelPeakRate;
    /// <summary>
    /// Maps the AutoAccel status to the per-second acceleration that CalcSpeed integrates each
    /// physics step.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mAutoAccelAdjustment;
    /// <summary>
    /// Maps the MaxSpeed status to the base top speed returned by CalcBaseMaxSpeed.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mMaxSpeedAdjustment;
    /// <summary>
    /// Maps the StartDashAccel status to the speed of the start dash boost built in CreateBoost.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mStartDashAccelAdjustment;
    /// <summary>
    /// Maps the StartDashTime status to the dash time that CreateBoost extends by half a second.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mStartDashTimeAdjustment;
    /// <summary>
    /// Maps the DefaultSpeed status to an initial speed in km/h, which Run converts to metres per
    /// second.
    /// </summary>
    [SerializeField]
    private StatusAdjustment mDefaultSpeedAdjustment;
    /// <summary>
    /// Turns the combined status info into the value for one eStatusEffectType; CalcTotalStatus,
    /// Start and ResistParameter all go through it.
    /// </summary>
    [SerializeField]
    private StatusEffectList mStatusEffectList;
    [SerializeField]
    private cRaceDollStatusInfo mTensionStatusPercent;
    [Range(0, 100), SerializeField]
    private int mTensionMin;
    /// <summary>
    /// Turns endurance into the Vital instance, gives the percent factors that scale speed,
    /// acceleration and curve handling by current vitality, and maps vitality to emotion ids and
    /// percentages.
    /// </summary>
    [SerializeField]
    private AdjustVitalPerformance mVitalPerformance;
    /// <summary>
    /// Start touch table; GetStartTouchTiming takes the first entry whose mRange is at least the
    /// touch time, so entry order decides the result.
    /// </summary>
    [SerializeField]
    private cTimingBonus[] mStartTouchBonus;

    public cRaceDollStatusInfo TensionStatusPercent
    {
        get { return mTensionStatusPercent; }
    }

    public int TensionMin
    {
        get { return mTensionMin; }
    }

    /// <summary>
    /// タイマー
    /// </summary>
    public GameTimer RaceTimer { get; private set; }

    /// <summary>
    /// レースドールのサイド
    /// </summary>
    public int mSide { get; private set; }

    /// <summary>
    /// オート
    /// </summary>
    public bool bAutomatic { get; set; }

    /// <summary>
    /// Base speed in metres per second without boosts; CalcSpeed rewrites it each physics step and
    /// ChangeTracer clips it on entering a curve.
    /// </summary>
    [SerializeField]
    public float mSpeed;

    /// <summary>
    /// Highest total speed reached so far; Move only ever raises it.
    /// </summary>
    [SerializeField]
    private float mMaxSpeedMPS;


    /// <summary>
    /// ドールの最高速度を取得する。
    /// </summary>
    public float MaxSpeedMPS
    {
        get { return mMaxSpeedMPS; }
        private set { mMaxSpeedMPS = value; }
    }

    /// <summary>
    /// Scales the CurveDeceleration status before mCurveParamter converts it.
    /// </summary>
    [SerializeField]
    private float mAdjustCurveDeceleration = 1f;

    /// <summary>
    /// Largest share of the real max speed a curve can remove; 50 means at most half.
    /// </summary>
    [SerializeField]
    private float mCurveMaxSpeedDivisionPercent = 50f;

    [SerializeField]
    private float mSpeedRatio;

    /// <summary>
    /// Touch time recorded by SetStartTouch and turned into a bonus index in Run; it stays 0 until
    /// a touch is recorded.
    /// </summary>
    private float mStartTouchTime = 0f;
    /// <summary>
    /// Set once by SetStartTouch, after which WaitInputStartTouch ignores further input.
    /// </summary>
    private bool mbStartTouchInput = false;

    [HideInInspector]
    private float DecreaseStaminaPerFrame = 1f;

    /// <summary>
    /// Scales distance per step in Move, and through that distance also the vitality drained.
    /// </summary>
    [SerializeField]
    private float mGameSpeed = 1f;

    [SerializeField]
    private cRaceDollStatusInfo mStatusInfo = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
    public cRaceDollStatusInfo StatusInfo
    {
        get { return mStatusInfo; }
        set { mStatusInfo = value; }
    }

    /// <summary>
    /// Flat amounts added after the percent revision in GetTotalStatusInfo; ResetParamater zeroes
    /// them.
    /// </summary>
    [SerializeField]
    private cRaceDollStatusInfo mStatusPlusRevision = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
    public cRaceDollStatusInfo StatusPlusRevision
    {
        get { return mStatusPlusRevision; }
        set { mStatusPlusRevision = value; }
    }

    /// <summary>
    /// Percent changes per stat; a value of 20 multiplies that stat by 1.2 in GetTotalStatusInfo.
    /// </summary>
    [SerializeField]
    private cRaceDollStatusInfo mStatusMulRevision = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
    public cRaceDollStatusInfo StatusMulRevision
    {
        get { return mStatusMulRevision; }
        set { mStatusMulRevision = value; }
    }

    /// <summary>
    /// Per-weather resist values that ResistParameter reads for ids 2 to 6.
    /// </summary>
    [SerializeField]
    private cResistInfo mResistInfo = new cResistInfo(0, 0, 0, 0, 0);
    public cResistInfo ResistInfo
    {
        get { return mResistInfo; }
        set { mResistInfo = value; }
    }

    /// <summary>
    /// Looked up by weather id in ResistParameter to turn summed resist status into a value.
    /// </summary>
    [SerializeField]
    private StatusAdjustmentList mWeatherResist;
    public StatusAdjustmentList WeatherResist
    {
        get { return mWeatherResist; }
    }

    public int Tension { get; set; }

    public int Physical { get; set; }


    /// <summary>
    /// Created by LoadModel and released in OnDestroy; many methods return early when it is null,
    /// while Run and Goal use it directly.
    /// </summary>
    private cCharacter mChara; //!< キャラクタクラス
    /// <summary>
    /// An ArtificialIntelligence or a UserIntelligence, chosen by bAutomatic when Start runs; it
    /// makes per-step decisions and the start touch choice.
    /// </summary>
    private IntelligenceBase mIntelligence;

    /// <summary>
    /// 膂力
    /// </summary>
    public Parameter mAccelParameter;

    /// <summary>
    /// 最高速度
    /// </summary>
    public Parameter mMaxSpeedParameter;

    /// <summary>
    /// Converts per-step distance into the vitality amount Move drains.
    /// </summary>
    public Parameter mVitalParamter;

    /// <summary>
    /// Converts the scaled CurveDeceleration status into the speed taken back off the curve
    /// penalty.
    /// </summary>
    public Parameter mCurveParamter;

    private Action CallbackUpdateSkillEffect;
    /// <summary>
    /// Invoked when speed is raised: at Run and on positive tap or combo bonuses.
    /// </summary>
    public Action SpeedUpCallback;
    /// <summary>
    /// Invoked for negative tap or combo bonuses and when entering a curve above the curve max
    /// speed.
    /// </summary>
    public Action SpeedDownCallback;

    /// <summary>
    /// Created in Start; effects are grouped by id so a whole group can be removed at once, as the
    /// start dash end does for group 1.
    /// </summary>
    private cDollEffectList DollEffectList;
    /// <summary>
    /// Move replaces it with the result of Decrease on each drain step.
    /// </summary>
    public Vital mVital { get; private set; }
    /// <summary>
    /// Lets callers pause vitality drain; ResetParamater turns it back on.
    /// </summary>
    public bool EnabledDecreaseVital { get; set; }

    /// <summary>
    /// Only Run and Curve move the doll; Idle sets Drama, and Goal stops the paths and starts the
    /// post-goal glide.
    /// </summary>
    public enum eState
    {
        Drama,
        Standby,
        Run,
        Curve,
        Goal
    }

    /// <summary>
    /// Starts as Drama, the first member, until Standby or Run changes it.
    /// </summary>
    private eState State;
    /// <summary>
    /// Straight path object for this side, found once in Start; GetMileage and GetStraightPos read
    /// its position even while the doll is on the curve.
    /// </summary>
    GameObject MainTracePath;


    /// <summary>
    /// Added disabled in Start and enabled by Run; GetTotalSpeed tolerates null here, but
    /// CalcTotalMaxSpeed and the boost helpers do not.
    /// </summary>
    public cBoostManager BoostManager { get; private set; }

    /// <summary>
    /// Side and bAutomatic must be set before this runs, since they choose the decision maker, the
    /// skills registered and the path objects found.
    /// </summary>
    void Start()
    {
        DollEffectList = new cDollEffectList(this);
        // Only the user's doll gets a voice callback, so the situation overload of PlayVoice
        // returns null for every other doll.
        if (cPlayerManager.GetManager().IsUser(this))
        {
            PlayVoiceCallback = SoundController.Instance.PlayVoice;
        }

        mAccelParameter = new Parameter();
        mMaxSpeedParameter = new Parameter();
        mVitalParamter = new Parameter();
        mCurveParamter = new Parameter();


        // All time steps here come from this shared race timer, so a zero delta stops both
        // movement and vitality drain.
        GameObject round = GameObject.Find("Round");
        RaceTimer = round.GetComponent<cRound>().mRaceTimer;

        CallbackUpdateSkillEffect = null;

        mStartTouchTime = 0f;

        if(bAutomatic)
        {
            GameObject roundInfo = GameObject.Find("RoundInfo");
            cRoundInfo info = roundInfo.GetComponent<cRoundInfo>();
            EnemyAIData ai = info.ChooseAI();
            mIntelligence = new ArtificialIntelligence(ai);
        }
        else
        {
            mIntelligence = new UserIntelligence();
        }
        mIntelligence.SetRacer(this);

        RegisterSkill();

        //耐久値は常時変わらないと仮定してステータスを計算する
        int endurance = mStatusEffectList.CalcTotalStatus(GetTotalStatusInfo(), eStatusEffectType.Endurance);
        mVital = mVitalPerformance.Calculate(endurance);
        // Both handlers stop any playing voice and play an overheat voice, index 0 on a status
        // drop and 2 on overheat; EnabledPlayVoice(true) limits them to the user's doll during a
        // running race.
        mVital.DecreaseStatus += () =>
            {
                if (!EnabledPlayVoice(true))
                {
                    return;
                }
                Debug.Log("PlayVoice DecreaseStatus");
                SoundController.Instance.StopVoice();
                PlayVoice(SoundController.VoiceSituation.OverHeat, 0);
            };
        mVital.OverHeated += () =>
            {
                if (!EnabledPlayVoice(true))
                {
                    return;
                }
                Debug.Log("PlayVoice OverHeat");
                SoundController.Instance.StopVoice();
                PlayVoice(SoundController.VoiceSituation.OverHeat , 2);
            };

        mVitalPerformance.SetMaxVital(endurance);
        mVitalPerformance.SortPartitions();

        EnabledDecreaseVital = true;

        // Kept disabled until Run enables it.
        BoostManager = gameObject.AddComponent<cBoostManager>();
        BoostManager.enabled = false;

        // Path object names are 1-based per side, so side 0 uses Straight1.
        MainTracePath = GameObject.Find("Straight" + (mSide + 1));
    }

    void OnDestroy()
    {
        if (mChara != null)
        {
            GameObject.Destroy(mChara);
            mChara = null;
        }
        mIntelligence = null;
        mStatusInfo = null;

    }

    /// <summary>
    /// Must come before Start and LoadTimingPrefab, since the side selects paths, skills, the user
    /// or npc actor and whether timing UI is shown.
    /// </summary>
    public void SetSide(int side)
    {
        mSide = side;
    }

    public void SetAutomatic(bool at)
    {
        bAutomatic = at;
    }

    public cCharacter GetCharacter()
    {
        return mChara;
    }

    /// <summary>
    /// ボーンを探す
    /// </summary>
    /// <param name="chara"></param>
    /// <param name="bonePath"></param>
    /// <returns></returns>
    public Transform SearchBoneTransform(cCharacter chara, string bonePath)
    {
        if (chara == null)
        {
            return null;
        }
        // Transform.Find walks child names from this doll, so the model's object name leads the
        // path; a model named Body with cBonePathHead gives Body/Y/X/waist/breast/neck/head, and a
        // missing bone gives null.
        string path = chara.gameObject.name + "/" + bonePath;
        Transform trans = gameObject.transform.Find(path);
        return trans;
    }

    public Transform SearchBoneTransform(string bonePath)
    {
        return SearchBoneTransform(mChara, bonePath);
    }

    /// <summary>
    /// Only toggles the renderer, so a hidden doll keeps moving and updating.
    /// </summary>
    public void ChangeView(bool visible)
    {
        if(mChara == null)
        {
            return;
        }
        if (mChara.renderer != null)
        {
            mChara.renderer.enabled = visible;
        }
    }


    /// <summary>
    /// Returns false when creation throws or gives null, logging the exception instead of
    /// rethrowing; on success the model becomes a child of this doll so bone lookups work.
    /// </summary>
    public bool LoadModel(cAppear apr0)
    {
        try
        {
            mChara = cCharacter.Create(apr0);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        if (mChara == null)
        {
            return false;
        }
        mChara.gameObject.transform.parent = this.gameObject.transform;

        return true;
    }

   
    /// <summary>
    /// Any failed step returns silently and leaves TimingController unset.
    /// </summary>
    public void LoadTimingPrefab()
    {
        UnityEngine.Object obj = Resources.Load("Prefabs/Mission/Timing");
        if (obj == null)
        {
            return;
        }
        GameObject gameObj = Instantiate(obj) as GameObject;
        if (gameObj == null)
        {
            return;
        }
        gameObj.transform.parent = this.transform;

        TimingGauge.cTimingController timingCtrl = gameObj.GetComponent<TimingGauge.cTimingController>();
        if (timingCtrl == null)
        {
            return;
        }
        // The timing gauge's UI, sound effects and visual effects are only active for side 0.
        timingCtrl.VisibleUI = mSide == 0;
        timingCtrl.PlayableSfx = mSide == 0;
        timingCtrl.VisibleEffect = mSide == 0;

        GameObject roundInfo = GameObject.Find("RoundInfo");
        cRoundInfo info = roundInfo.GetComponent<cRoundInfo>();
        timingCtrl.RoundData = info.GetRoundData();
        // Stored for CalcRealMaxSpeed, which reads the combo max speed percent from it.
        TimingController = timingCtrl;
        return;
    }

    public void RegisterSkill()
    {
        GameObject roundInfo = GameObject.Find("RoundInfo");
        cRoundInfo info = roundInfo.GetComponent<cRoundInfo>();
        cRaceDollInfo dollInfo = info.GetRaceDollInfo(mSide);

        GameObject round = GameObject.Find("Round");
        cSkillCheckBehaviour check = round.GetComponent<cSkillCheckBehaviour>();

        //スキルをセットする
        var skills = dollInfo.SkillList;
        foreach (var skill in skills)
        {
            // Side 0 registers skills as the user actor, every other side as npc.
            PossessionSkillList.AddSkill(mSide == 0 ? eActor.user : eActor.npc,
                skill.mSkillPart,
                skill.mSkillId,
                skill.mSkillLevel,
                skill.mPossessionType);
        }
        // Sorted by YarisugiId from high to low, so ids 3 and 7 are handed to the skill checker as
        // 7, then 3.
        PossessionSkillList.SkillList.Sort((a, b) =>
        {
            return b.YarisugiId - a.YarisugiId;
        });

        PossessionSkillList.SkillList.ForEach(check.AddSkill);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Animation and run voices only update while running or curving; other states do nothing
        // per frame.
        switch (State)
        {
            case eState.Standby:
                break;
            case eState.Run:
            case eState.Curve:
                UpdateAnimation();
                PlayRunVoice();
                break;
            case eState.Goal:
                break;
        }
    }

    void FixedUpdate()
    {
        switch (State)
        {
            case eState.Standby:
                break;
            case eState.Run:
            case eState.Curve:
                if (mIntelligence != null)
                {
                    mIntelligence.MakeDecision();
                }
                // The speed before this step is kept so AnimationRun can compare gears before and
                // after it.
                mPreSpeed = GetSpeed();
                // Speed is updated before Move so movement and drain use this step's speed.
                mSpeed = CalcSpeed();
                Move(GetTotalSpeed());
                ChangeView(CheckVisible());
                if (CallbackUpdateSkillEffect != null)
                {
                    CallbackUpdateSkillEffect();
                }
                break;
            case eState.Goal:
                // After the goal the doll moves 2 percent of the remaining distance toward
                // goalArrivalPos per physics step until goalLimitedTime runs out.
                if (goalLimitedTime > 0f)
                {
                    goalLimitedTime -= RaceTimer.DeltaTime;
                    this.transform.position = Vector3.Lerp(this.transform.position, goalArrivalPos, 0.02f);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The user's doll always shows; others hide once the round reports a goal, show on straights,
    /// and on curves show only while the absolute DistMileage(0, 1) is at most 20.
    /// </summary>
    private bool CheckVisible()
    {
        if (cPlayerManager.GetManager().IsUser(this))
        {
            return true;
        }
        if (cRound.GetManager().IsGoal())
        {
            return false;
        }
        if (!IsCurve())
        {
            return true;
        }
        float distMileage = cPlayerManager.GetManager().DistMileage(0, 1);
        if (Mathf.Abs(distMileage) <= 20f)
        {
            return true;
        }
        return false;
    }

    private void UpdateLocalPosition()
    {
        Vector3 pos = transform.localPosition;
        pos.y = !CheckVisible() ? 100000f : 0f;
        transform.localPosition = pos;
    }

    /// <summary>
    /// アニメーション更新
    /// </summary>
    private void UpdateAnimation()
    {
        int motId = -1;

        // The overheat check comes first, so while vitality is empty no run animation is chosen;
        // ids of 0 or below are never played, and an id equal to AnimationId is not restarted.
        if ((motId = AnimationOverHeat()) >= 0)
        {
            if (AnimationId != motId)
            {
                if (motId > 0)
                {
                    PlayAnimation(motId);
                }
            }
            return;
        }
        // While a start dash boost exists, no run animation is chosen and the current one keeps
        // playing.
        if (!BoostManager.ExistBoost(eBoostType.StartDash))
        {
            if ((motId = AnimationRun()) >= 0)
            {
                if (AnimationId != motId)
                {
                    if (motId > 0)
                    {
                        PlayAnimation(motId);
                    }
                }
            }
        }
    }

    private int AnimationOverHeat()
    {
        int[][] gearMotionIds = new int[][]
        {
            //Normal
            new int[]{
                -1,  //Idle
                 65, //Low
                 66, 
                 67},
            //StartDash
            new int[]{
                -1,  //Idle
                 61, //Low
                 62, 
                 63  //High
            },
        };
        // Stays -1, meaning no overheat animation, unless vitality is empty.
        int motId = -1;

        if (mVital.Empty())
        {
            int emotion = GetVitalEmotion();
            emotion = Mathf.Clamp(emotion, 0, gearMotionIds[0].Length - 1);
            motId = 67;
        }
        return motId;
    }

    private int AnimationRun()
    {
        int[][] gearMotionIds = new int[][]
        {
            //Normal
            new int[]{
                -1,  //Idle
                -1, //Low
                -1, 
                13},
            //StartDash
            new int[]{
                -1,  //Idle
                12, //Low
                12, 
                14  //High
            },
        };
        float maxSpeed = CalcRealMaxSpeed();
        int gearIdxPreSpeed = CalculateGearNo(GetTotalSpeed(mPreSpeed), maxSpeed);
        int gearIdxSpeed = CalculateGearNo(GetTotalSpeed(GetSpeed()), maxSpeed);

        // Row 1 is used when the gear dropped this step, row 0 otherwise, and the column is the
        // current gear 0 to 3.
        int kind = gearIdxSpeed < gearIdxPreSpeed ? 1 : 0;
        // With max speed 20, a previous total of 20 gives gear 3 and a current 9 gives round(1.35)
        // = 1, so row 1, column 1 is chosen.
        int motId = gearMotionIds[kind][gearIdxSpeed];

        return motId;
    }

    /// <summary>
    /// Time accumulated within the current voice interval of IntervalRunVoiceTime seconds.
    /// </summary>
    private float runTime = 0f;
    private float IntervalRunVoiceTime = 2.0f;
    private SoundController.VoiceSituation[] mRunVoice = new SoundController.VoiceSituation[]
    {
        SoundController.VoiceSituation.Run2,
        SoundController.VoiceSituation.Run2,
        SoundController.VoiceSituation.Run3
    };

    private void PlayRunVoice()
    {
        float preTime = runTime;
        runTime += RaceTimer.DeltaTime;
        // The modulo wraps runTime at each interval, so a voice is only considered on the step
        // where it falls back; 1.9 plus 0.2 becomes 0.1 and passes.
        runTime %= IntervalRunVoiceTime;
        if (preTime <= runTime)
        {
            return;
        }
        // Passing false means a run voice never cuts off a voice already playing.
        if (!EnabledPlayVoice(false))
        {
            return;
        }
        float maxSpeed = CalcRealMaxSpeed();
        int gearIdxSpeed = CalculateGearNo(GetTotalSpeed(), maxSpeed);
        // Gears 1 to 3 pick the three mRunVoice entries; gear 0 plays nothing.
        int idxVoice = gearIdxSpeed - 1;
        if (idxVoice < 0 || idxVoice >= mRunVoice.Length)
        {
            return;
        }
        PlayVoice(mRunVoice[idxVoice]);
    }

    private int CalculateGearNo(float speed, float maxSpeed)
    {
        // Rounds speed relative to max into gears clamped to 0 to 3; with max 20, speed 12 gives
        // round(1.8) = 2, and speeds above max give 3.
        int gearIdxSpeed = Mathf.RoundToInt((speed / maxSpeed) * 3f); //(0--.--1)x3
        return Mathf.Clamp(gearIdxSpeed, 0, 3);
    }


    public bool PlayAnimation(int motId)
    {
        cPlayerAnimation plyrAnim = gameObject.GetComponent<cPlayerAnimation>();
        if (plyrAnim == null)
        {
            return false;
        }
        // The id is recorded before playback so UpdateAnimation treats it as current; false is
        // returned only when no cPlayerAnimation component exists.
        AnimationId = motId;
        plyrAnim.PlayAnimation(motId);

        return true;
    }


    public void SetPosition(Vector3 pos0)
    {
        transform.localPosition = pos0;
    }

    private void Move(float speed)
    {
        // Converts metres per second into the distance for this step using the race timer delta.
        float speedOneFrame = GetSpeedOneFrame(speed * mGameSpeed);
        switch (State)
        {
            case eState.Run:
                MovePath("Straight", speedOneFrame);
                break;
            case eState.Curve:
                // On a curve the straight path keeps receiving speed as well, and GetMileage reads
                // the straight path object's position.
                MovePath("Straight", speedOneFrame);
                MovePath("Curve", speedOneFrame);
                break;
            default:
                break;
        }

        float totalSpeed = GetTotalSpeed();

        if (MaxSpeedMPS <= totalSpeed)
        {
            MaxSpeedMPS = totalSpeed;
        }

        // Drain is proportional to the distance covered this step and is skipped when the timer
        // delta is zero.
        if (EnabledDecreaseVital && CanChangeVital())
        {
            mVital = mVital.Decrease(mVitalParamter.Calculate(speedOneFrame));
        }
    }

    private void MovePath(string pathName, float speed)
    {
        TracePath path = GetPath(pathName);
        if (path == null)
        {
            return;
        }
        path.Speed = speed;
    }

    private TracePath GetPath(string pathName)
    {
        // Looked up by name on every call; a missing object gives null, which MovePath ignores.
        GameObject pathObj = GameObject.Find(pathName + (mSide + 1));
        if (pathObj == null)
        {
            return null;
        }
        TracePath path = pathObj.GetComponent<TracePath>();
        return path;
    }

    public bool CanChangeVital()
    {
        return RaceTimer.DeltaTime != 0f;
    }

    private float CalcSpeed()
    {
        // Adds acceleration times the step delta and caps at the real max speed; speed 10 with 2
        // per second and delta 0.02 gives 10.04, then clipped if the cap is lower, as after
        // entering a curve or losing vitality.
        float accel = CalcAutoAcceleration() * RaceTimer.DeltaTime;
        float speed = mSpeed + accel;
        if (speed > CalcRealMaxSpeed())
        {
            speed = CalcRealMaxSpeed();
        }
        return speed;
    }


    public float GetSpeed()
    {
        return mSpeed;
    }

    public float GetTotalSpeed()
    {
        return GetTotalSpeed(GetSpeed());
    }

    public float GetTotalSpeed(float speed)
    {
        // Adds boost speed to the given base and caps at CalcTotalMaxSpeed; base 15, boosts 5 and
        // total max 18 give 18.
        float boostSpeed = BoostManager == null ? 0f : BoostManager.SumBoostSpeed();
        return Mathf.Min(speed + boostSpeed, CalcTotalMaxSpeed());
    }


    public float GetSpeedRatio()
    {
        return mSpeedRatio;
    }

    public float GetSpeedOneFrame(float speed)
    {
        return (speed * RaceTimer.DeltaTime);
    }

    public int CalcTotalStatus(eStatusEffectType type)
    {
        return mStatusEffectList.CalcTotalStatus(GetTotalStatusInfo(), type);
    }

    public float CalcBaseMaxSpeed()
    {
        int statusPower = CalcTotalStatus(eStatusEffectType.MaxSpeed);

        return mMaxSpeedAdjustment.Calculate(statusPower);
    }

    public float CalcRealMaxSpeed()
    {
        // Base max times the vitality factor, minus curve deceleration when curving, times (100 +
        // combo percent) / 100, floored at 0; base 20 at 90 percent gives 18, a curve cut of 3
        // gives 15, and a combo of 10 gives 16.5.
        float rt = CalcBaseMaxSpeed();

        //Vitalの影響を適用する
        rt *= CalcVitalPerformanceAdjust(eStatusEffectType.MaxSpeed);

        if (IsCurve())
        {
            rt -= CalcCurveDecelerationSpeed(rt);
        }

        //コンボ演出による
        rt *= ((100f + TimingController.GetCombinationMaxSpeedPercent()) * 0.01f);

        rt = Math.Max(rt,0.0f);

        return rt;
    }

    public float CalcTotalMaxSpeed()
    {
        // Boost speed is added after the parameter, so boosts can lift total speed above the real
        // max.
        return mMaxSpeedParameter.Calculate(CalcRealMaxSpeed()) + BoostManager.SumBoostSpeed();
    }

    private float CalcCurveDecelerationSpeed(float maxSpeed)
    {
        // Starts from mCurveMaxSpeedDivisionPercent of the max and subtracts the curve parameter
        // result scaled by vitality, floored at 0; max 20 at 50 percent gives 10, and a curve
        // value of 6 at full vitality leaves 4 removed.
        float maxDecelSpeed = maxSpeed * mCurveMaxSpeedDivisionPercent / 100;
        float status = CalcTotalStatus(eStatusEffectType.CurveDeceleration) * mAdjustCurveDeceleration;
        float decelerationSpeed = maxDecelSpeed - mCurveParamter.Calculate(status) * CalcVitalPerformanceAdjust(eStatusEffectType.CurveDeceleration);
        if (decelerationSpeed < 0)
        {
            decelerationSpeed = 0;
        }
        return decelerationSpeed;
    }

    public float CalcVitalPerformanceAdjust(eStatusEffectType type)
    {
        // Vital performance yields a percent, so 90 becomes a factor of 0.9.
        return mVitalPerformance.Adjust(mVital, type) * 0.01f;
    }

    private float CalcStartDashAcceleration()
    {
        int status = CalcTotalStatus(eStatusEffectType.StartDashAccel);
        return mStartDashAccelAdjustment.Calculate(status);
    }

    private float CalcAutoAcceleration()
    {
        int status = CalcTotalStatus(eStatusEffectType.AutoAccel);
        // Status-derived acceleration scaled by vitality, then passed through mAccelParameter,
        // which ResetParamater can replace.
        float accel = mAutoAccelAdjustment.Calculate(status) * CalcVitalPerformanceAdjust(eStatusEffectType.AutoAccel);
        accel = mAccelParameter.Calculate(accel);

        return accel;
    }

    public void Idle()
    {
        State = eState.Drama;
    }

    public void Standby()
    {
        // Shows the doll; no movement happens until Run.
        State = eState.Standby;
        ChangeView(true);
        PlayAnimation(1);
    }

    public void Flying()
    {
        PlayAnimation(6);
    }

    public void Run()
    {
        // State is set before ChangeTracer so the doll is moved onto the straight path; the
        // current parent must carry a TracePath.
        State = eState.Run;
        ChangeTracer(eState.Run);
        // Uses the recorded touch time; without any touch the time is 0, which gives index 0 or
        // the first entry whose range covers 0.
        int timing = GetStartTouchTiming(mStartTouchTime);
        var bonusType = GetStartTouchTimingType(timing);
        if (bonusType == TimingBonusType.Flying)
        {
            PlayAnimation(8);
        }

        //初速
        mSpeed = UnitConversion.KPHToMPS(mDefaultSpeedAdjustment.Calculate(CalcTotalStatus(eStatusEffectType.DefaultSpeed)));

        //タイミングによって初速に倍率をかける
        SetStartTouchBonus(timing);

        mChara.EnableTargetParent(true);
        PlayAnimation(4);

        PlayVoice(SoundController.VoiceSituation.Start);
        // Enabled before the start dash boost is added.
        BoostManager.enabled = true;
        BoostManager.AddBoost(CreateBoost());

        if (SpeedUpCallback != null)
        {
            SpeedUpCallback();
        }
        // Smoke effects start one frame later from the coroutine.
        StartCoroutine(RunStartEffect());
    }

    private cBoost CreateBoost()
    {
        // Duration is dash time plus 0.5 seconds, and the peak rate is the dash time's share of
        // it; a 1.5 second dash gives duration 2.0 and rate 0.75.
        float startDashTime = CalcStartDashTime();
        float add_time = 0.5f;
        float start_dash_duration = startDashTime + add_time;

        return new cBoost(eBoostType.StartDash,
            CalcStartDashAcceleration(),
            start_dash_duration,
             (startDashTime / start_dash_duration),
            () =>
            {
                // The first callback adds effects, plus camera dash and a sound for the user; the
                // second removes effect group 1 and ends the camera dash; the third does nothing.
                if (cPlayerManager.GetManager().IsUser(this))
                {
                    SoundController.Instance.PlaySfx(SoundController.SfxSituation.StartDash);
                    AddEffect(1, "ra_3001_00");
                    AddEffect(1, "ra_3002_00");

                    cCameraManager.GetManager().SetStartDash();
                }
                else
                {
                    AddEffect(1, "ra_3001_00");
                }
            },
            () =>
            {
                DollEffectList.Remove(1);
                if (cPlayerManager.GetManager().IsUser(this))
                {
                    cCameraManager.GetManager().EndStartDash();
                }
            },
            () =>
            {
            }
        );
    }

    public float CalcStartDashTime()
    {
        int status = CalcTotalStatus(eStatusEffectType.StartDashTime);
        float time = mStartDashTimeAdjustment.Calculate(status);

        return time;
    }

    private IEnumerator RunStartEffect()
    {
        // Waits one frame, then places smoke at the root bone and adds effect group 2; nothing
        // happens without an effect manager or root bone.
        yield return null;

        cRaceEffect eff = cRaceEffect.GetEffectManager();

        if (eff != null)
        {
            Transform trans = SearchBoneTransform(mChara, cBonePathRoot);
            if (trans != null)
            {
                int effectId = eff.FindEffectId(cRaceEffect.Group.SmokeStart, cTimeZone.TimeZone.Day);
                eff.CreateEffect(effectId, trans.position, -1.0f);
                effectId = eff.FindEffectId(cRaceEffect.Group.SmokeNormal, cTimeZone.TimeZone.Day);
                eff.CreateEffect(11, trans.position, -1.0f);
                AddEffect(2, "ra_0000_00");
            }
        }
    }

    public void AddEffect(int groupId, string effectName)
    {
        DollEffectList.Add(groupId, effectName);
    }
    public void RemoveEffect(string effectName)
    {
        DollEffectList.Remove(effectName);
    }
    public void RemoveEffect(int groupId)
    {
        DollEffectList.Remove(groupId);
    }

    /// <summary>
    /// ゴールを通過した。
    /// </summary>
    /// <returns>true:ゴールを通過済み false:ゴールをまだ通過していない。</returns>
    public bool IsGoal()
    {
        return State.Equals(eState.Goal);
    }

    public void Goal(float goalWaitingTime)
    {
        // Repeated calls are ignored once the goal state is set.
        if (IsGoal())
        {
            return;
        }
        State = eState.Goal;
        ChangeTracer(eState.Goal);

        PlayAnimation(100);

        Vector3 pos = transform.position;
        pos.z += GoalAfterArrivalPos;
        // AutoMove only stores target and duration; the goal branch of FixedUpdate glides the doll
        // GoalAfterArrivalPos forward along z over 2.5 seconds of race time.
        StartCoroutine(AutoMove(transform.position, pos, 2.5f));
        DollEffectList.RemoveAll();
        mChara.EnableTargetParent(false);
    }

    public bool isRunning()
    {
        return State.Equals(eState.Run) || State.Equals(eState.Curve);
    }

    public bool IsCurve()
    {
        return State.Equals(eState.Curve);
    }

    public float GetMileage()
    {
        // Returns 0 when the straight path object was not found in Start.
        if (MainTracePath == null)
        {
            return 0;
        }
        return MainTracePath.transform.position.z;
    }

    public Vector3 GetStraightPos()
    {
        if (MainTracePath == null)
        {
            return Vector3.zero;
        }
        return MainTracePath.transform.position;
    }

    public bool IsOverHeat()
    {
        return mVital.Empty();
    }

    public int GetStartTouchTiming()
    {
        return GetStartTouchTiming(mStartTouchTime);
    }

    public int GetStartTouchTiming(float duringTime)
    {
        if (mStartTouchBonus == null)
        {
            return 0;
        }
        if (mStartTouchBonus.Length <= 0)
        {
            return 0;
        }
        int timing = 0;
        // With ranges 0.1, 0.3 and 0.6, a time of 0.25 gives 1; a time above every range falls
        // back to 0, as does an empty or null table.
        for (int i = 0; i < mStartTouchBonus.Length; i++)
        {
            float range = mStartTouchBonus[i].mRange;
            if (duringTime <= range)
            {
                timing = i;
                break;
            }
        }
        return timing;
    }

    public TimingBonusType GetStartTouchTimingType(int idx)
    {
        if (mStartTouchBonus == null)
        {
            return TimingBonusType.Boo;
        }
        // A null table or an out-of-range index gives Boo.
        if (idx < 0 || mStartTouchBonus.Length <= idx)
        {
            return TimingBonusType.Boo;
        }
        return mStartTouchBonus[idx].mBonusType;
    }

    public float CalcStartTouchBonus(int timing)
    {
        if (mStartTouchBonus == null)
        {
            return 0f;
        }
        // A null table or an out-of-range index gives 0 percent, leaving speed unchanged.
        if (timing < 0 || timing >= mStartTouchBonus.Length)
        {
            return 0f;
        }
        return mStartTouchBonus[timing].mBonusRate;
    }

    private void SetStartTouchBonus(int timing)
    {
        // A rate of 20 turns a speed of 10 into 12.
        mSpeed *= (100f + CalcStartTouchBonus(timing)) / 100f;
    }

    public void WaitInputStartTouch(float inputTime, bool forceInput)
    {
        // Only the first accepted touch counts; mIntelligence must exist, so this is valid only
        // after Start.
        if (mbStartTouchInput)
        {
            return;
        }
        // A decision maker set to start-dash records time 0 at once; otherwise forceInput or
        // DecideStartTiming decides whether inputTime is recorded.
        if (mIntelligence.bStartDash)
        {
            SetStartTouch(0f);
            return;
        }
        bool bStartTouch = forceInput;
        if (!bStartTouch)
        {
            bStartTouch = mIntelligence.DecideStartTiming(inputTime);
        }
        if (bStartTouch)
        {
            SetStartTouch(inputTime);
        }
    }

    private void SetStartTouch(float time)
    {
        mStartTouchTime = time;
        mbStartTouchInput = true;
    }

    public bool CheckStartTouch()
    {
        return mbStartTouchInput;
    }

    public bool EnabledPlayVoice(bool canOverWrite)
    {
        // Refuses while the race isn't running, for every non-user doll, and, unless overwriting
        // is allowed, while any voice plays; a missing Round object skips the race check.
        GameObject round = GameObject.Find("Round");
        if (round != null)
        {
            cRound control = round.GetComponent<cRound>();
            if (!control.IsRunningRace())
            {
                return false;
            }
        }
        if (!cPlayerManager.GetManager().IsUser(this))
        {
            return false;
        }
        if (!canOverWrite)
        {
            if (SoundController.Instance.IsPlayingVoice())
            {
                return false;
            }
        }
        return true;
    }

    public AudioSource PlayVoice(SoundController.VoiceSituation situation, int idx = -1)
    {
        if (mChara == null)
        {
            return null;
        }
        // Goes through the callback set in Start, so only the user's doll plays here; idx -1 is
        // passed when the caller gives no index.
        if (PlayVoiceCallback == null)
        {
            return null;
        }
        PlayingVoiceAudioSource = PlayVoiceCallback(mChara, situation, idx);
        return PlayingVoiceAudioSource;
    }

    public AudioSource PlayVoice(int voiceId)
    {
        //※同時に鳴らなし
        SoundController.Instance.StopVoice();
        PlayingVoiceAudioSource = SoundController.Instance.PlayVoice(mChara, voiceId);
        return PlayingVoiceAudioSource;
    }

    public IEnumerator AutoMove(Vector3 startPos, Vector3 arrivalPos, float duration)
    {
        Debug.Log("StartPos" + startPos + " " + "ArrivalPos" + arrivalPos);
        // Only stores target and time, then yields once; FixedUpdate does the moving.
        goalArrivalPos = arrivalPos;
        goalLimitedTime = duration;
        yield return null;
    }

    public float GetTapAccelLimitedTime()
    {
        return mTapAccelTimeAdjustment.Calculate(CalcTotalStatus(eStatusEffectType.TapAccelTime));
    }

    public void SetComboAccelBonus(float accelBonus, float limitedTime)
    {
        // accelBonus is a percent on top of 100, so -100 gives zero and returns unchanged; tap
        // accel 4 with a bonus of 50 gives a boost of 6.
        float fullAccel = 100f + accelBonus;
        if (fullAccel == 0f)
        {
            return;
        }

        // An existing combination boost is updated in place, otherwise one is created through
        // SetBoost.
        var boost = FindBoost(eBoostType.Combination);
        if (boost != null)
        {
            boost.SetBoost(mTapAccelAdjustment.Calculate(CalcTotalStatus(eStatusEffectType.TapAccel)) * fullAccel / 100f, limitedTime);
        }
        else
        {
            SetBoost(eBoostType.Combination, mTapAccelAdjustment.Calculate(CalcTotalStatus(eStatusEffectType.TapAccel)) * fullAccel / 100f, limitedTime);
        }

        if (fullAccel > 0)
        {
            if (SpeedUpCallback != null)
            {
                SpeedUpCallback();
            }
        }
        else if (fullAccel < 0)
        {
            if (SpeedDownCallback != null)
            {
                SpeedDownCallback();
            }
        }

    }

    public void SetTapAccelBonus(float accelBonus, float limitedTime)
    {
        float fullAccel = 100f + accelBonus;
        if (fullAccel == 0f)
        {
            return;
        }
        // Adds another TapAccel boost without removing existing ones; the sign of the total picks
        // the speed up or down callback.
        AddBoost(eBoostType.TapAccel, mTapAccelAdjustment.Calculate(CalcTotalStatus(eStatusEffectType.TapAccel)) * fullAccel / 100f, limitedTime);

        if (fullAccel > 0)
        {
            if (SpeedUpCallback != null)
            {
                SpeedUpCallback();
            }
        }
        else if (fullAccel < 0)
        {
            if (SpeedDownCallback != null)
            {
                SpeedDownCallback();
            }
        }
    }

    public void SetBoost(eBoostType boostType, float accelBonus, float limitedTime)
    {
        // Removes the boost of the same type before adding, so the new one replaces it.
        RemoveBoost(boostType);
        AddBoost(boostType, accelBonus, limitedTime);
    }

    public void AddBoost(eBoostType boostType, float accelBonus, float limitedTime)
    {
        BoostManager.AddBoost(new cBoost(boostType, accelBonus, limitedTime, mTapAccelPeakRate));
    }

    public cBoost FindBoost(eBoostType boostType)
    {
        return BoostManager.FindBoost(boostType);
    }

    public bool ExistsBoost(eBoostType boostType)
    {
        return BoostManager.ExistBoost(boostType);
    }

    public bool IsStartDash()
    {
        // True only while a start dash boost exists and has not passed its peak.
        var info = FindBoost(eBoostType.StartDash);
        if (info == null)
        {
            return false;
        }
        if (info.PassedPeak())
        {
            return false;
        }
        return true;
    }

    public void RemoveBoost(eBoostType boostType)
    {
        BoostManager.RemoveBoost(BoostManager.FindBoost(boostType));
    }

    public void EnterCurve()
    {
        // State changes before ChangeTracer so the curve branch and curve rotation apply.
        State = eState.Curve;
        ChangeTracer(eState.Curve);
    }

    public void ExitCurve()
    {
        State = eState.Run;
        ChangeTracer(eState.Run);
    }

    public void ChangeTracer(eState state)
    {
        // Reparents the doll from its current path to the new state's path and zeroes the old
        // path's speed; the current parent must carry a TracePath.
        switch (state)
        {
            case eState.Run:
                TracePath preCurvePath = transform.parent.GetComponent<TracePath>();
                preCurvePath.Speed = 0;
                GameObject straight = GameObject.Find("Straight" + (mSide+1));
                transform.parent = straight.transform;
                transform.localPosition = cPlayerManager.GetManager().GetOffsetPosition(mSide);
                transform.localRotation = Quaternion.identity;
                RotateCharacter(GetRotationAngle(), Vector3.zero);
                break;
            case eState.Curve:

                // State is already Curve here, so CalcRealMaxSpeed includes the curve deceleration
                // when clipping base speed.
                if (mSpeed > CalcRealMaxSpeed())
                {
                    mSpeed = CalcRealMaxSpeed();
                    //この時点でカーブに入ったと判断される対策
                    //カーブ速度を超えた時点で減速への指示を出す
                    if (SpeedDownCallback != null)
                    {
                        SpeedDownCallback();
                    }
                }

                TracePath preStraightPath = transform.parent.GetComponent<TracePath>();
                preStraightPath.Speed = 0;
                TracePath prePath = this.GetPath("Curve");
                if (prePath != null)
                {
                    // The curve path restarts from percentage 0 each time a curve is entered.
                    prePath.percentage = 0f;
                }
                GameObject curve = GameObject.Find("Curve" + (mSide + 1));
                transform.parent = curve.transform;
                Vector3 pos = cPlayerManager.GetManager().GetOffsetPosition(mSide);
                // On the curve the side offset is shifted 0.8 along x.
                pos.x += 0.8f;
                transform.localPosition = pos;
                transform.localRotation = Quaternion.identity;
                RotateCharacter(GetRotationAngle(), Vector3.forward);

                break;
            default:
                // Any other state, such as Goal, stops both paths of this side.
                GetPath("Curve").Speed = 0f;
                GetPath("Straight").Speed = 0f;
                break;
        }
    }

    /// <summary>
    /// 回転
    /// </summary>
    /// <param name="angle"></param>
    private void RotateCharacter(float angle, Vector3 axis)
    {
        if (mChara == null)
        {
            return;
        }
        mChara.transform.localRotation = Quaternion.AngleAxis(angle, axis);
    }

    private float GetRotationAngle()
    {
        switch (State)
        {
            case eState.Run:
                return 0;
            case eState.Curve:
                // -20 degrees about the forward axis while curving, 0 otherwise.
                return -20;
            default:
                return 0;
        }
    }

    public int GetVitalEmotion()
    {
        return mVitalPerformance.GetVitalEmotionId(mVital);
    }

    public float GetVitalRate()
    {
        return mVital.GetRate();
    }

    public void RecoverVital(float recoverMul, float recoverPlus = 0.0f)
    {
        // recoverMul is a percent of max vital plus a flat recoverPlus, capped at max; max 200, 10
        // percent and plus 5 recover 25.
        var adjustMax = mVital.MaxVital * recoverMul * 0.01f;
        float recover = adjustMax + recoverPlus;

        if (mVital.Val + recover > mVital.MaxVital)
        {
            mVital.SetVital(mVital.MaxVital);
        }
        else
        {
            mVital.Add(recover);
        }
    }

    public void SkillAction(Func<cSkill, bool> predicate, Action<cSkill> action)
    {
        // ToList takes a copy first, so the action may change the skill list without breaking the
        // loop.
        this.PossessionSkillList.SkillList.Where(predicate).ToList().ForEach(action);
    }

    /// <summary>
    /// Predicates for SkillAction, selecting skills by type.
    /// </summary>
    public static Func<cSkill, bool> FilterPassiveSkill = v => ((eSkillType)v.SkillType).Equals(eSkillType.Passive);

    public static Func<cSkill, bool> FilterActiveSkill = v => ((eSkillType)v.SkillType).Equals(eSkillType.Active);


    public cRaceDollStatusInfo GetTotalStatusInfo()
    {
        // Builds a new object each call: base status, times (100 + percent) / 100 per stat, plus
        // flat revisions, then Threshold(0) and the side-based max step; Power 100 with 20 percent
        // and plus -10 gives 110 before Threshold.
        cRaceDollStatusInfo statusClone = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);

        statusClone.AddStatus(StatusInfo);
        statusClone.MulStatus(
            (100 + StatusMulRevision.Power) * 0.01f,
            (100 + StatusMulRevision.Speed) * 0.01f,
            (100 + StatusMulRevision.Technique) * 0.01f,
            (100 + StatusMulRevision.Stamina) * 0.01f,
            (100 + StatusMulRevision.Mental) * 0.01f,
            (100 + StatusMulRevision.Heat) * 0.01f,
            (100 + StatusMulRevision.GaugeSpeed) * 0.01f
        );
        statusClone.AddStatus(StatusPlusRevision);

        statusClone.Threshold(0);
        statusClone.CalcMaxParamWithUpdateParam(mSide);
        return statusClone;
    }

    public void ResetParamater()
    {
        // Drops parameter modifiers, status and weather revisions and re-enables drain; vitality
        // and boosts are left as they are.
        mMaxSpeedParameter = new Parameter();
        mAccelParameter = new Parameter();
        mVitalParamter = new Parameter();
        mCurveParamter = new Parameter();

        StatusPlusRevision = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
        StatusMulRevision = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
        WeatherRevisionList.Clear();

        EnabledDecreaseVital = true;
    }


    public Vector3 GetBoneOffset(string boneName)
    {
        if (mChara == null)
        {
            return Vector3.zero;
        }
        // World-space offset of a named child from the model root; zero when model or bone is
        // missing.
        var boneObj = mChara.gameObject.FindInChildren(boneName);
        if (boneObj == null)
        {
            return Vector3.zero;
        }
        return boneObj.transform.position - mChara.transform.position;
    }


    private cWeatherRevisionList mWeatherRevisionList = new cWeatherRevisionList();
    public cWeatherRevisionList WeatherRevisionList { get { return mWeatherRevisionList; } }


    public float ResistParameter(int id)
    {
        // Ids 2 to 6 read a matching resist value and other ids use 0; that value plus the
        // status-effect resist goes through the WeatherResist entry, then the weather revisions
        // for the id.
        var statusList = GetTotalStatusInfo();
        var resist = WeatherResist.FindById(id);
        int raceResistStatus = 0;
        switch (id)
        {
            case 2: // Rain
                raceResistStatus = ResistInfo.Rain;
                break;
            case 3: // Snow
                raceResistStatus = ResistInfo.Snow;
                break;
            case 4: // Desert
                raceResistStatus = ResistInfo.Desert;
                break;
            case 5: // Strong wind
                raceResistStatus = ResistInfo.Wind;
                break;
            case 6: // High temperature
                raceResistStatus = ResistInfo.Heat;
                break;
            default:
                break;
        }
        var addStatus = mStatusEffectList.CalcWeatherResistTotalStatus(statusList, id);
        return WeatherRevisionList.Calculate(id, resist.Calculate(raceResistStatus + addStatus));
    }

    public int GetVitalPercent()
    {
        return mVitalPerformance.GetPercent(mVital);
    }

    /// <summary>
    /// One start touch row: mRange is the time bound, mBonusRate a percent added to initial speed,
    /// and Flying type also plays an extra animation in Run.
    /// </summary>
    [Serializable]
    public class cTimingBonus
    {
        public TimingBonusType mBonusType;
        public float mRange;
        public float mBonusRate;
    }

    public enum TimingBonusType
    {
        Boo,
        Good,
        Great,
        Excellent,
        Flying
    }

    private AudioSource PlayingVoiceAudioSource;

    /// <summary>
    /// Base speed before the latest CalcSpeed, read by AnimationRun.
    /// </summary>
    private float mPreSpeed;

    /// <summary>
    /// Set only for the user's doll in Start.
    /// </summary>
    private Func<cCharacter, SoundController.VoiceSituation, int, AudioSource> PlayVoiceCallback;

    private TimingGauge.cTimingController TimingController;

    /// <summary>
    /// Target and remaining race time of the post-goal glide, set by AutoMove and consumed by
    /// FixedUpdate.
    /// </summary>
    private Vector3 goalArrivalPos;
    private float goalLimitedTime;
    /// <summary>
    /// Distance along z the doll glides forward after the goal.
    /// </summary>
    [SerializeField]
    private float GoalAfterArrivalPos = 10f;

    /// <summary>
    /// Filled by RegisterSkill and iterated by SkillAction.
    /// </summary>
    private Skill.cSkillList mPossessionSkillList = new cSkillList();
    public Skill.cSkillList PossessionSkillList
    { 
        get
        {
            return mPossessionSkillList;
        }
        private set
        {
            mPossessionSkillList = value;
        }
    }

    /// <summary>
    /// Last id passed to PlayAnimation; -1 before any play.
    /// </summary>
    private int AnimationId = -1;
}

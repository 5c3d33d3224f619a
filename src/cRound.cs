/*
 * Runs one race round as a state machine stepped from FixedUpdate. Each state's Exec method walks
 * mStep through its own sub-steps and returns true when done; ChangeState then moves on and resets
 * mStep to 0. The usual path is Standby (LoadRace stepped once per tick to load the map, dolls,
 * cameras and effects), EntryDrama, Start or Tutorial, Run, GoalDrama, then RaceEnd, which posts
 * the result and leaves the scene. In Run, the countdown clock mCountDownTime drives the count
 * sounds and CheckStartTouch, which decides when each doll may run. OnPause and ChangeGameSpeed
 * pause the shared GameTimer together with animations, timing gauges, camera and effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cRound : MonoBehaviour
{
	//ラウンドの状態
	public enum GameState{
		None = 0,				//初期化前
		Standby,				//NowLoading中
        EntryDrama,             //演出前
        Start,                  //スタートカウントダウン
        Run,                    //レース中
        GoalDrama,              //演出中
        RaceEnd,                //レース終了処理中(NowLoading中)
        Retire,                 //リタイヤ時
		Tutorial,               //チュートリアル準備
        /// <summary>
        /// FixedUpdate has no case for this state, nor for None or Retire, so once it is entered
        /// the round does nothing further while the next scene loads.
        /// </summary>
        RaceAfterLoading,       //レース後処理中（LoadScene)
	}
    
    //カメラ
    public enum RoundCameraType {
        Race = 0,
        Entry,
        GoalWin,
        GoalLose,
        RaceAnim,
        CountDown,
        Goal,
        CurveEntry,
        CurveExit,
    }

    //レース開始カウントダウン開始時間
	public const float cCountDownTime = 2.8f;
    /// <summary>
    /// All three are seconds on the countdown clock. The race starts when the clock reaches
    /// cCountDownTime (2.8). Start touches are accepted from cCountDownStartTime to
    /// cCountDownEndTime, which is roughly 0.4 before the start to 0.4 after it.
    /// </summary>
    public const float cCountDownStartTime = 2.3999999f;
    public const float cCountDownEndTime = 3.2f;

    //情報
	private cRoundInfo mRoundInfo = null;
	private cRoundAchievement mAchievement = null;

	cRound.GameState mState = cRound.GameState.None;
	/// <summary>
	/// Sub-step inside the current state's Exec method. ChangeState resets it to 0, and during
	/// RaceEnd the result request callbacks advance it from outside the Exec method.
	/// </summary>
	private int mStep;
    /// <summary>
    /// Accumulates deltaTime after the goal, so ExecRace can wait mGoalWaitingTime before leaving
    /// the Run state.
    /// </summary>
    private float mTimer;

    private cDramaManager mDramaManager = null;
	private cRaceUI mRaceUI = null;
	private cMapInfo mMapInfo = null;
	
    //レース中か
	private bool mbRace;
	
    //声出し抑制に使います
    public int mYarisugiId;

    /// <summary>
    /// Broadcast whole with CreateCamera during loading. It has one entry per RoundCameraType
    /// member, in the same order, and the CurveEntry and CurveExit entries reuse the entry camera
    /// prefab.
    /// </summary>
    string[] RoundCameraPath = new string[] {
        "Prefabs/Mission/RaceCamera" ,
        "Prefabs/Camera/cam_entry" ,
        "Prefabs/Camera/cam_win" ,
        "Prefabs/Camera/cam_lose" ,
        "Prefabs/Camera/cam_race" ,
        "Prefabs/Camera/cam_countdown" ,
        "Prefabs/Camera/cam_goal" ,
        "Prefabs/Camera/cam_entry",
        "Prefabs/Camera/cam_entry",
    };

    /// <summary>
    /// Countdown clock value at which the hidden start line is shown again. It fires once, on the
    /// tick the clock crosses it.
    /// </summary>
    public float mStartLineViewStartTime = 1.4f;
    /// <summary>
    /// Indexed by idx - 1 in ExecRace, where idx runs 1 to 4 as the clock passes each 0.9 second
    /// tick.
    /// </summary>
    private SoundController.SfxSituation[] mCountDownSituation = new SoundController.SfxSituation[]{
        SoundController.SfxSituation.CountDown3,
        SoundController.SfxSituation.CountDown2,
        SoundController.SfxSituation.CountDown1,
        SoundController.SfxSituation.CountDownGO
    };

    //キャラライト
    private static GameObject m_objChrLight = null;

    /// <summary>
    /// Holds the LoadRace enumerator; ExecStandby advances it by hand once per fixed step until it
    /// finishes.
    /// </summary>
    private IEnumerator mLoader;//レース中にロード

    //レース開始カウント
    private float mCountDownTime;

    //ゲーム中のタイマー
    public GameTimer mGameTimer;
    /// <summary>
    /// Built on top of mGameTimer and handed to the cStopWatch in Awake, so the recorded race time
    /// comes from this timer.
    /// </summary>
    public GameTimer mRaceTimer;

    //レース結果
    private cResultRoundRequest mResultRoundAPI = null;



    public float mGoalWaitingTime = 3.4f;//ゴールした時のインターバル。ゴールモーションが終わったら次へ

    /// <summary>
    /// Only the private setter writes it, and only in Start, where it is set to false.
    /// </summary>
    public bool bPause
    {
        get;
        private set;
    }

    /// <summary>
    /// Returns the directional light made by InitLight during loading. It is null before loading
    /// and after OnDestroy.
    /// </summary>
    public static GameObject GetChrLight()
    {
        return m_objChrLight;
    }

	void Awake()
	{
        // The timers are created in Awake rather than Start so that the stopwatch already holds
        // mRaceTimer before any other Start runs.
        mGameTimer = new GameTimer();
        mRaceTimer = new GameTimer(mGameTimer);

        cStopWatch sw = gameObject.GetComponent<cStopWatch>();
        if(sw != null)
        {
            sw.Timer = mRaceTimer;
        }
	}

    /// <summary>
    /// ゴールを見るボタンを押した時にカメラワークを起動する
    /// </summary>
    public void StartGoalDemo()
    {
        // Does nothing when no cCameraManager is found among this object's children.
        cCameraManager cm = this.GetCameraManager();
        if (cm == null)
        {
            return;
        }
        cm.StartGoalDemo();
    }
	
	cCameraManager GetCameraManager()
	{
		// Searches this object and its children, so the camera manager must sit under the Round
		// object.
		cCameraManager cm = GetComponentInChildren<cCameraManager>();
		if(cm == null)
		{
			return null;
		}
		return cm;
	}

    void GoalDemo()
	{
		// Reloads the race scene only on a frame with a touch; otherwise it returns straight away.
		if( cUtl.CheckTouch() == false )
		{
			return;
		}
		Application.LoadLevel("race");
	}

    /// <summary>
    /// 接戦の場合はカメラワークを変更する
    /// </summary>
    public void SetTightRace()
    {
        cCameraManager.GetManager().SetTightRace();
    }

    /// <summary>
    /// 再生を止める
    /// </summary>
    public void Stop()
    {
        cCameraManager.GetManager().Stop();
    }

    /// <summary>
    /// Returns true on the tick the load enumerator runs out. Each yield inside LoadRace therefore
    /// costs at least one fixed step.
    /// </summary>
    bool ExecStandby()
	{
		bool retval = false;
		switch(mStep)
		{
            case 0:
                // Only creates the enumerator; none of LoadRace runs until the next step calls
                // MoveNext.
                mLoader = LoadRace();
                this.mStep++;
                break;
            case 1:
                Debug.Log("Now Loading...");
                if (mLoader.MoveNext() == false)
                {
                    // The shared NowLoading scene is closed only when the round was started
                    // through the scene loader. In the standalone case there is none to close.
                    if (BootFromMenuScene())
                    {
                        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "NowLoading", false);
                    }
                    // BGM and weather sound start only after every resource is loaded, just before
                    // the state moves to EntryDrama.
                    PlayRaceSound();
                    retval = true;
                }
    			break;
        }
		return retval;
	}
	
	//演出前処理
	bool ExecRacePreDrama()
	{
		// Without a cDramaManager this returns true on the first tick and skips the opening drama
		// entirely.
		bool retval = false;
		switch (mStep)
        {
            case 0:
				if( this.mDramaManager == null ) {
					retval = true;
					break ;
				}
				// Both dolls get the RaceReady expression message before the opening drama starts.
				PreRaceDollSetting(0);
                PreRaceDollSetting(1);
                mDramaManager.StartDrama(this.mDramaManager.OpeningDrama());
				this.mStep++;
				break ;
			case 1:
				// Waits across ticks until the drama reports it is done. DisabledAllCamera then
				// switches off the drama cameras before the countdown cameras are selected.
				if( this.mDramaManager.IsDone() ) {
					mDramaManager.StopDrama();
					BroadcastMessage( "DisabledAllCamera" , SendMessageOptions.DontRequireReceiver );
					mStep++;
				}
				break ;
			// Reaching step 2 adds one extra tick before the state changes.
			case 2:
				retval = true;
				break ;
		}

		return retval;
	}

    void PreRaceDollSetting(int dollIdx)
    {
        cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(dollIdx);
        if (doll == null)
        {
            return;
        }
        if (doll.GetCharacter() == null)
        {
            return;
        }
        cPhysicsExpression expression = doll.GetCharacter().GetComponent<cPhysicsExpression>();
        if (expression != null)
        {
            expression.Messaging("RaceReady");
        }
    }
	
	//カウントダウン
	bool ExecCountDown()
	{
		// Despite its name, no counting happens here. It prepares the entry camera, dolls, start
		// line, UI and skills, then waits for a touch; the real countdown runs in ExecRace step 0
		// and 1.
		bool retval = false;
		switch(mStep)
		{
		case 0:
			BroadcastMessage( "SelectCamera" , (int)RoundCameraType.Entry , SendMessageOptions.DontRequireReceiver);
            cCameraManager.GetManager().StartGameCamera();
            // Fetches players 0 and 1 without null checks, so both dolls must already exist from
            // LoadRace.
            cPlayerManager.GetManager().GetPlayer(0).Standby();
            cPlayerManager.GetManager().GetPlayer(1).Standby();

            cMapManager.GetMapMan().InitStartLine();
            cMapManager.GetMapMan().CreateStartLineEffect();
            
            if (mRaceUI != null)
            {
                mRaceUI.StandbyCountDown();	//StartLineViewする
            }

            // Skills are activated before the first touch, so their effects are in place when the
            // countdown begins.
            StandbyActiveSkill();

			++mStep;
			break;
            
		case 1:
            
            // The state stays here until a touch is seen, then moves to Run.
            if (cUtl.CheckTouch())
            {
                retval = true;
            }
			break;
		}
		return retval;
	}

    void StandbyActiveSkill()
    {
        // Without the cSkillCheckBehaviour component, no skills are activated.
        cSkillCheckBehaviour skillBehavour = gameObject.GetComponent<cSkillCheckBehaviour>();
        if (skillBehavour == null)
        {
            return;
        }
        skillBehavour.ActiveAll();
        skillBehavour.ActWeatherSkills();
        skillBehavour.ActFullTimeSkills();
    }
	
	//レース中
	bool ExecRace()
	{
		// Goal(0) and Goal(1) are checked before the step switch on every tick, in any sub-step.
		// Each doll's goal is recorded as soon as its condition holds, and Goal ignores repeats.
		bool retval = false;

		if( mAchievement.CheckCondition(0 , mMapInfo.GetGoalLength()) ) {
			Goal( 0 );
		}
		if( mAchievement.CheckCondition(1 , mMapInfo.GetGoalLength()) ) {
			Goal( 1 );
		}

		switch(mStep)
		{
		// Step 0 sets up the countdown. Both dolls play the Ready motion, but only doll 0 speaks.
		// The start line is hidden, timing display is requested, and tapping and timing evaluation
		// stay off until each doll starts running.
		case 0:
			if( mRaceUI != null ) {
				mRaceUI.StartCountDown();	//StartRaceまで中でやる
			}
			cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
			doll.PlayAnimation( (int)eMotion.Ready );
			doll.PlayVoice(SoundController.VoiceSituation.Ready);
			doll = cPlayerManager.GetManager().GetPlayer(1);
			doll.PlayAnimation( (int)eMotion.Ready );
            BroadcastMessage("SelectCamera", (int)RoundCameraType.CountDown, SendMessageOptions.DontRequireReceiver);
			cMapManager.GetMapMan().VisibleStartLine(false);//意図的に隠してる
			cPlayerManager.GetManager().BroadcastMessage("RequestStartTiming" , SendMessageOptions.DontRequireReceiver );		//タイミング表示に書き出す
			cPlayerManager.GetManager().BroadcastMessage("EnabledTimingTap" , false , SendMessageOptions.DontRequireReceiver );	//START以降ボタン押下無効
			cPlayerManager.GetManager().BroadcastMessage("EnabledTimingEvaluation" , false , SendMessageOptions.DontRequireReceiver );	//START以降タイミング無効

			// The countdown clock is reset here, so its value 0 marks the start of the Run state.
			mTimer = 0.0f;
            mCountDownTime = 0.0f;
			mbRace = false;
			++mStep;
			break;
		case 1:
			
			// The clock is split into 0.9 second ticks with a ceiling. For example, from 0.85 to
			// 0.91 the index goes from 1 to 2, which plays CountDown2. The first tick moves the
			// index from 0 to 1 and plays CountDown3 at once. Index 4, reached after 2.7, plays
			// CountDownGO, and idx < 5 stops the lookup past the four entries.
			float prv = mCountDownTime;
			mCountDownTime += Time.deltaTime;
            float tick = 0.9f;
            int prvIdx = Mathf.CeilToInt(prv / tick);
            int idx = Mathf.CeilToInt(mCountDownTime / tick);

			//カウント3,2,1
            if (prvIdx != idx && idx < 5)
			{
				SoundController.Instance.PlaySfx(mCountDownSituation[idx - 1] , false);
			}

            // True only on the tick the clock crosses mStartLineViewStartTime, so the start line
            // is shown once.
            if (prv <= mStartLineViewStartTime && mCountDownTime >= mStartLineViewStartTime)
			{
                //スタート位置表示開始
				cMapManager.GetMapMan().VisibleStartLine(true);
			};

            //行動を待つ（出遅れじゃない）
            CheckStartTouch(0);
            // Each doll's start touch is checked every tick of step 1, including after the race
            // has begun, until that doll is running or has reached the goal.
            CheckStartTouch(1);

			//カウントダウン中は今すぐにはレースはできない
			if( ! IsRunningRace() && mCountDownTime >= cCountDownTime)
			{
				//レース開始
				mbRace = true;
				// Runs once: mbRace turns true here, and the IsRunningRace check stops a repeat.
				// From then on the UI, race camera, start sound and stopwatch are running.
				if( mRaceUI != null )
				{
					mRaceUI.StartRace();
				}
				BroadcastMessage("SelectCamera" , (int)RoundCameraType.Race, SendMessageOptions.DontRequireReceiver);
                cCameraManager.GetManager().StartRunning();
                
				SoundController.Instance.PlaySfx(SoundController.SfxSituation.Start , false);
				cStopWatch sw = gameObject.GetComponent<cStopWatch>();//時間計測開始
				sw.Play();
			}

			// After the start, the race ends for the round when side 0 meets its goal condition.
			// Side 1 reaching the goal first only calls Decide, without leaving step 1.
			if( IsRunningRace() ) {
				if( mAchievement.CheckCondition(1, mMapInfo.GetGoalLength()) ) {
					mAchievement.Decide();
				}
				if( mAchievement.CheckCondition(0, mMapInfo.GetGoalLength()) ) {
					mAchievement.Decide();
				}
				if( mAchievement.CheckCondition(0, mMapInfo.GetGoalLength() ) ) {
					mbRace = false;
					cStopWatch sw = gameObject.GetComponent<cStopWatch>();//時間計測終了
					sw.Stop();

					// On a Win, a record time for side 1 is derived from the stopwatch time by
					// CalcGoalTime and saved for side 1.
					cRoundAchievement.Result result = mAchievement.Decide();
					if( result.Equals(cRoundAchievement.Result.Win) ) {
                       float recordTime = mRoundInfo.CalcGoalTime(1, sw.ElapsedTime);
						mRoundInfo.SaveRoundRecord(1, recordTime);
					}
					if( mRaceUI != null ) {
						mRaceUI.Goal();
					}
                    cRaceEffect.GetEffectManager().RemoveGroup(cRaceEffect.Group.Goal);
                    cMapManager.GetMapMan().CreateGoalEffect(true);

                    SoundController.Instance.StopVoice();
                    SoundController.Instance.PlaySfx(SoundController.SfxSituation.Goal, false);
					SoundController.Instance.FadeOutSE(SoundController.SfxSituation.Combo , 1.5f);

					if( mRaceUI != null )
					{
						mRaceUI.GoalDrama(cRoundAchievement.Result.None);
					}

					// mTimer is cleared so that step 2 measures the wait from the goal tick. For
					// example, with a 0.02 second fixed step and the default 3.4 wait, that is
					// about 170 ticks.
					mTimer = 0.0f;
					++mStep;
	

                    Debug.Log("goal");
				}
			}
			break;
		//ゴール後に少し待つ
		case 2:
			// Time.deltaTime read inside FixedUpdate gives the fixed step length.
			mTimer += Time.deltaTime;
			if( mTimer > mGoalWaitingTime )
			{
				retval = true;
			}
			break;
		case 3:
			break;
		}

		return retval;
	}
	
	void PlayRaceSound()
	{
		SoundController sndCon =SoundController.Instance;
        // The BGM id comes from the round data held by mRoundInfo, which Start must already have
        // set.
        sndCon.PlayBgm(this.mRoundInfo.GetRoundData().BGMId, true);
        cMapManager.GetMapMan().PlayWeatherSe();
	}
	
	bool ExecTutorial()
	{
		// Same preparation as ExecCountDown, plus hiding the before and after race UI sections
		// while the tutorial slides play. Unlike ExecCountDown, it uses mRaceUI there without a
		// null check.
		bool retval = false;
		switch(mStep)
		{
		case 0:
			BroadcastMessage( "SelectCamera" , (int)RoundCameraType.Entry , SendMessageOptions.DontRequireReceiver);
			cCameraManager.GetManager().StartGameCamera() ;
			cPlayerManager.GetManager().GetPlayer(0).Standby() ;
			cPlayerManager.GetManager().GetPlayer(1).Standby() ;
            mRaceUI.SetActive("RaceBefore_top" , false );
			mRaceUI.SetActive("RaceBefore_footer", false );
			mRaceUI.SetActive("RaceAfter_top", false );
			mRaceUI.SetActive("RaceAfter_footer", false );

			cMapManager.GetMapMan().InitStartLine();
            cMapManager.GetMapMan().CreateStartLineEffect();
            
			SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Race);
			++mStep;
			break;
		case 1:
			//チュートリアルの説明待ち
			if( ! cScrSlideView.IsActiveSlideView )
			{
				// Moves on only once the tutorial slide view is closed. Only then are the
				// countdown UI and skills readied.
				mStep++;
			}
			break;
		case 2:
            if (mRaceUI != null)
            {
                mRaceUI.StandbyCountDown();    //StartRaceまで中でやる
            }

            StandbyActiveSkill();

			++mStep;
			break;
		case 3:
			// As in the normal flow, the state waits for a touch and then goes to Run.
			if (cUtl.CheckTouch())
			{
				retval = true;
			}
			break;
		}
		return retval;
	}
	
	//ゴールした後の処理
	void Goal(int side)
	{
		// Called every tick while a side meets its goal condition. The IsGoal check makes every
		// call after the first do nothing, so the record is saved only once per doll.
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);
		if (doll.IsGoal()) {
			return;
		}
		doll.Goal(this.mGoalWaitingTime);
        cStopWatch sw = gameObject.GetComponent<cStopWatch>();
		// Saves the raw stopwatch time for that side. ExecRace may later overwrite side 1's record
		// with the CalcGoalTime value on a Win.
		mRoundInfo.SaveRoundRecord(side, sw.ElapsedTime);
		doll.BroadcastMessage("RequestEndTiming", SendMessageOptions.DontRequireReceiver);
	}
	
	public bool IsRunningRace()
	{
		return mbRace;
	}
	
	/// <summary>
	/// True only while the state is GoalDrama; the moment of the goal itself in Run does not count.
	/// </summary>
	public bool IsGoal()
	{
		return mState.Equals(cRound.GameState.GoalDrama);
	}
	
    /// <summary>
    /// Decides when a doll may leave the start. Touches are opened and closed around the countdown
    /// window, an evaluation is shown when the touch result changes, and the doll runs once its
    /// touch is accepted and the clock has reached the start time.
    /// </summary>
    void CheckStartTouch(int dollIdx)
	{		
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(dollIdx);
        if (doll == null)
        {
            return;
        }
		// Dolls that are already running or have finished are skipped, so everything below applies
		// only before a doll starts.
		if(doll.isRunning()) {
			return ;
		}
		if(doll.IsGoal()) {
			return ;
		}

        // For example, a clock of 2.5 is inside the 2.4 to 3.2 window, but a clock of 3.3 is not.
        bool bHold = mCountDownTime >= cCountDownStartTime && mCountDownTime <= cCountDownEndTime;
        // The touch state is read before and after the input update. Comparing the two finds the
        // one tick on which a touch was registered.
        bool bPrvCheck = doll.CheckStartTouch();
       

		//行動を受け付ける
		if(bHold)
		{
            // The offset is relative to the race start, so it is negative before it. At a clock of
            // 2.5 the doll gets -0.3; at 3.0 it gets 0.2.
            doll.WaitInputStartTouch(mCountDownTime - cCountDownTime, false);
		}
		//行動を受け付けなくする
		if(mCountDownTime >= cCountDownEndTime)
		{
            // Past the window, input is closed with the largest offset, about 0.4, and the true
            // flag. This lets a doll that never touched still be resolved.
            doll.WaitInputStartTouch(cCountDownEndTime - cCountDownTime, true);
		}
		
		cRaceDoll.TimingBonusType tttt = doll.GetStartTouchTimingType( doll.GetStartTouchTiming() );
        bool bStartCheck = doll.CheckStartTouch();


        //タイミングの結果
        if (bPrvCheck != bStartCheck)
        {
		    // A Flying timing calls Flying on the doll the moment the touch is registered.
		    if(tttt.Equals(cRaceDoll.TimingBonusType.Flying)) {
			    doll.Flying();
			}

            // Only doll 0 gets the evaluation UI, effect and sound.
            if (dollIdx == 0)
            {
                TimingGauge.eEvaluateType type = TimingGauge.cEvaluateUI.GetEvaluateType((int)tttt);
                doll.BroadcastMessage("CreateEvaluateUI", type, SendMessageOptions.DontRequireReceiver);
                doll.BroadcastMessage("CreateEvaluateEffect", type, SendMessageOptions.DontRequireReceiver);
                doll.BroadcastMessage("PlaySfx", type, SendMessageOptions.DontRequireReceiver);
            }
        }


        //走り出したとき
        if(bStartCheck && tttt.Equals(cRaceDoll.TimingBonusType.Flying) && mCountDownTime < cCountDownEndTime) 
		{
			//出遅れでかつカウントダウン　を超えた場合は「出遅れ」
			bStartCheck = false;
		}
        
		// A doll never runs before the clock reaches 2.8. A touch accepted earlier is held until
		// then, and it runs on the first tick the clock passes 2.8.
		if( bStartCheck && mCountDownTime >= cCountDownTime )
		{
			// Tapping is enabled again for this doll only, because ExecRace turned it off for all
			// dolls at the start of the countdown.
			doll.Run();
            doll.BroadcastMessage("EnabledTimingTap", true, SendMessageOptions.DontRequireReceiver);
            doll.PlayAnimation((int)eMotion.Run);
            // Only doll 0 speaks at the start, and only if EnabledPlayVoice allows it.
            if (dollIdx == 0 && doll.EnabledPlayVoice(true))
            {
			    doll.PlayVoice(SoundController.VoiceSituation.Start);
			}

            if (doll.GetCharacter() != null)
            {
                cPhysicsExpression expression = doll.GetCharacter().GetComponent<cPhysicsExpression>();
                if (expression != null)
                {
                    expression.Messaging("RaceStart");
                }
            }
		}
	}
	
	//ゴールデモ中
	bool ExecGoalDrama()
	{
		// Without a cDramaManager this returns true straight away and skips the goal drama.
		bool retval = false;
		
		switch ( mStep) {
		case 0:
			if( mDramaManager == null )
			{
				retval = true;
				break;
			}
			// The drama is chosen from the decided result. Any result other than Win plays the
			// lose drama.
			if( mAchievement.Get() == cRoundAchievement.Result.Win ) {
				mDramaManager.StartDrama( mDramaManager.GoalWinDrama() );
			}
			else {
				mDramaManager.StartDrama(mDramaManager.GoalLoseDrama());
			}
			mStep++;
			break;
		case 1:
			// When the drama ends, the dedicated loading screen is started here. FixedUpdate
			// checks for it during RaceEnd and starts it only if it is not already active.
			if( mDramaManager.IsDone() )
			{
                SoundController.Instance.StopSFX();

				mDramaManager.StopDrama() ;
				BroadcastMessage( "DisabledAllCamera" , SendMessageOptions.DontRequireReceiver );

                //勝敗表示（演出の前は後ろにあるから変えとく)
                cScrDedicatedLoading.StartScene();

				// Hides the goal result UI through the static manager lookup rather than mRaceUI.
				cRaceUI.GetManager().ViewGoalUI(false);	//勝敗表示を消す
				mStep++;
			}
			break;
		case 2:
			retval = true;
			break;
		}

		return retval;
	}
	
	//レース終了処理
	bool ExecRaceEnd()
	{
		// Step 1 waits with no time limit. In the menu flow, SucceededResultRound advances it,
		// either directly or after the exit mission request succeeds.
		bool retval = false;
		switch( mStep) {
		case 0:
			// mStep is increased before RaceEnd starts the request, so a callback that increments
			// it reaches 2 rather than 1.
			mStep++;

			//バックエンドの処理に移る
			if( BootFromMenuScene() ) {
				RaceEnd();
			}
			else {
				// Without the scene loader no result is sent, and the extra increment goes
				// straight to step 2.
				mStep++;
			}
			break;
		case 1:
			//waiting...
			break;
		case 2:
			retval = true;
			break;
		}

		return retval;
	}
    /// <summary>
    /// Waits one frame, stores the menu scene group and name as the next scene, then loads the
    /// race_standby level; sceneLevelName is not read.
    /// </summary>
    public IEnumerator ChangeScene(string sceneLevelName ,cSceneGroup.Group sceneGroup , string sceneName)
    {
        yield return null;

        cMissionManager.SaveNextScene("menu", sceneGroup, sceneName, true);
        Application.LoadLevel("race_standby");
    }

	public static cRound GetManager()
	{
		// Looks up the object named Round, so at most one round can be reached through this
		// lookup.
		GameObject obj = GameObject.Find("Round");
		if( obj == null ) {
			return null;
		}
		cRound round = obj.GetComponent<cRound>();
		return round;
	}

    /// <summary>
    /// Returns a new instance of the light prefab, or null when the bundle has no such asset.
    /// </summary>
    private GameObject LoadLight(int nMapId , int nSitu)
    {
        GameObject obj = null;

        //aBundle.LoadAll等一切使わずに引っ張ってくる方式をテスト中
        string strMapId = (string.Empty + nMapId).PadLeft(3, '0');
        // Ids are zero-padded, so map 7 and situation 3 give bundle BG_007_03 and asset
        // light_007_03.
        string strSitId = (string.Empty + nSitu).PadLeft(2, '0');
        FactoryAssetFromAssetBundle<GameObject> fac = new FactoryAssetFromAssetBundle<GameObject>();

        // LoadRace must already have finished downloading this bundle; LoadRace calls InitLight
        // only after that download.
        string BundleName = "BG_" + strMapId + "_" + strSitId;//マップーソロ全体で1個の取り扱いになっているので注意
        string BackGroundName = "light_" + strMapId + "_" + strSitId;
        obj = fac.load(BundleName,BackGroundName);
        if(obj == null)
        {
            return null;
        }

        GameObject retObj = Instantiate(obj) as GameObject;

        return retObj;
    }

    private void InitLight(int nMapId , int nSitu)
    {
        GameObject lightObj = null ;
        Light light = null ;

        //load
        lightObj = LoadLight(nMapId,nSitu);
        // Without a light asset, an empty default_light object with a new Light component is used,
        // so a light always exists afterwards.
        if (lightObj == null)
        {
            lightObj = new GameObject("default_light");
            light = lightObj.AddComponent<Light>();
        } else
        {
            light = lightObj.GetComponent<Light>();
        }

        // Culling mask 1 limits the light to layer 0. The same directional settings are forced on
        // both the loaded and the default light.
        light.cullingMask = 1;
        light.type = LightType.Directional;
        light.intensity = 0.5f ;

        m_objChrLight = lightObj;
    }

	// Use this for initialization
	void Start () 
	{
		// mStep starts at 0 and the state at Standby. The round info and map info must be set here
		// before FixedUpdate steps LoadRace, which reads them.
		ChangeState( cRound.GameState.Standby );
		mTimer = 0;	
        mRaceUI = gameObject.GetComponent<cRaceUI>();
        mDramaManager = gameObject.GetComponent<cDramaManager>();

		GameObject obj = GameObject.Find("RoundInfo");
		// Throws if no RoundInfo object exists in the scene.
		mRoundInfo = obj.GetComponent<cRoundInfo>();
		mMapInfo = mRoundInfo.GetMapInfo();
		mAchievement = new cRoundAchievement();

        bPause = false;
	}
	
	void OnDestroy()
	{
		mRoundInfo = null;
		mAchievement = null;
        mDramaManager = null;
		mRaceUI = null;
		mMapInfo = null;
        // The static light reference is cleared so that GetChrLight does not return an object from
        // a destroyed round.
        m_objChrLight = null;
        mLoader = null;

        // Auto-destroy on the sound controller is restored here, because pausing turns it off.
        if (SoundController.Instance != null)
        {
            SoundController.Instance.EnabledAutoDestroy = true;
        }
	}

    void OnLevelWasLoaded(int nLevel)
    {
        // Training-scene textures are released whenever any level loads while this object exists.
        cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Training);
    }
	
    void Update()
    {
    }

    void FixedUpdate()
	{
        // Each case runs its Exec method once per fixed step and switches state only when it
        // returns true.
        switch (mState)
        {
            //ロード中
            case GameState.Standby:
                if (ExecStandby())
                {
                    if (cScrDedicatedLoading.IsActiveScene())
                    {
                        cScrDedicatedLoading.EndScene();
                    }
                    ChangeState(cRound.GameState.EntryDrama);
                }
                break;

            //演出前
            case GameState.EntryDrama:
                if (ExecRacePreDrama())
                {
					// The first and second races take the tutorial path instead of the normal
					// countdown; both paths then go to Run.
					if(SingletonBehaviour<cTutorial>.Instance.IsFirstRace() ||
					   SingletonBehaviour<cTutorial>.Instance.IsSecondRace()){
						ChangeState(cRound.GameState.Tutorial);
					} else {
						ChangeState(cRound.GameState.Start);	//通常
					}
                }
                break;

            //カウントダウン
            case GameState.Start:
                if (ExecCountDown())
                {
                    ChangeState(cRound.GameState.Run);
                }
                break;

            //レース中
            case GameState.Run:
                if (ExecRace())
                {
                    ChangeState(cRound.GameState.GoalDrama);
                }
                break;

            //レース終了演出
            case GameState.GoalDrama:
                if (ExecGoalDrama())
                {
                    ChangeState(cRound.GameState.RaceEnd);
                }
                break;

            //レース終了処理
            case GameState.RaceEnd:
                // After the result has been handled, the BGM and jingle are stopped before the
                // scene changes.
                if (ExecRaceEnd())
                {
                    SoundController sndCon = SoundController.Instance;
                    sndCon.StopBGM();
                    sndCon.StopJingle();
                    // With the scene loader, the next scene is stored as a result screen
                    // (RoundCompeResult for competition missions) and race_standby is loaded
                    // asynchronously. Without it, the race scene is reloaded.
                    if (BootFromMenuScene())
                    {
                        string strNextScene = "RoundResult";
                        cMissionInfoCache cache = cMissionManager.LoadMissionCache();

                        if (cache.MissionType != EvviNix.Game.Const.eMissionKind.Compe)
                        {
                            strNextScene = "RoundResult";
                        }
                        else
                        {
                            strNextScene = "RoundCompeResult";
                        }

                        cMissionManager.SaveNextScene("menu", cSceneGroup.Group.Mission, strNextScene, false);
                        // The state is changed before loading begins. RaceAfterLoading has no
                        // case, so later ticks do nothing.
                        ChangeState(cRound.GameState.RaceAfterLoading);
                        StartCoroutine(co_LoadScene("race_standby")); 
                    }
                    else
                    {
				        ChangeState(cRound.GameState.RaceAfterLoading);                	
					    Application.LoadLevel("race");                    
                    }

                    // Shows the loading screen during the scene change unless the goal drama
                    // already started it.
                    if (cScrDedicatedLoading.IsActiveScene() == false)
                    {
                        cScrDedicatedLoading.StartScene();
                    }
                }
                break;

            //チュートリアル
            case GameState.Tutorial:
                if (ExecTutorial())
                {
                    ChangeState(cRound.GameState.Run);
                }
                break;
        }
	}

    IEnumerator co_LoadScene(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);

        while (async.progress < 1)
        {
            yield return null;
        }

        Application.LoadLevelAsync(levelName);
    }

    /// <summary>
    /// Selects the menu flow versus standalone play: true exactly when a cSceneLoader manager is
    /// present.
    /// </summary>
    static public bool BootFromMenuScene()
    {
        return( cSceneLoader.GetMan() != null );
    }

	/// <summary>
	/// Every transition goes through here, so each Exec method always begins at step 0.
	/// </summary>
	void ChangeState( cRound.GameState state )
	{
		mState = state;
		mStep = 0;
	}

    /// <summary>
    /// While a race is running, the game stays paused even when the app comes back. Only an
    /// explicit OnPause(false) resumes it.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Debug.Log("OnApplicationPause:" + pause);
        if(IsRunningRace())
        {
            OnPause(true);
        }
        else
        {
            OnPause(pause);
        }
    }

    public void OnPause(bool bPause)
    {
        // Pause requests are ignored while bRetireError is set and while an interrupt movie is
        // playing.
        if(bRetireError)
        {
            return;
        }

        if (cInterruptRace.Playing)
        {//妨害ムービーの再生中はポーズ反応しない　強制再生なので
            return;
        }

        Debug.Log("OnPause");
        Debug.Log("IsRunningRace:" + IsRunningRace());
        Debug.Log("bPause:" + bPause);

        if (IsRunningRace()) 
        {
            // Pausing a race ducks the audio, pauses SFX and voice, and turns off sound
            // auto-destroy, so sounds survive while stopped. It then freezes game speed and shows
            // the pause UI.
            if (bPause)
            {
                SoundController.Instance.EnabledDuck = true;
                SoundController.Instance.PauseSFX(true); //RaceSE
                SoundController.Instance.PauseVoice(true);
                SoundController.Instance.EnabledAutoDestroy = false;

                ChangeGameSpeed(0);
                cRaceUI raceUI = this.gameObject.GetComponent<cRaceUI>();
                raceUI.PauseUI(true);
            }
            else
            {
                // Resuming restores the audio flags and voice, hides the pause UI, and sets the
                // speed back to 1.
                SoundController.Instance.EnabledDuck = false;
                SoundController.Instance.PauseVoice(false);
                SoundController.Instance.EnabledAutoDestroy = true;

                cRaceUI raceUI = this.gameObject.GetComponent<cRaceUI>();
                raceUI.PauseUI(bPause);

                ChangeGameSpeed(1);
            }
        }
        else
        {
            // Outside a race, only the audio is affected; the timers and UI are left alone.
            if (bPause)
            {
                SoundController.Instance.EnabledDuck = true;
                SoundController.Instance.PauseSFX(true); //RaceSE
                SoundController.Instance.PauseVoice(true);
                SoundController.Instance.EnabledAutoDestroy = false;
            }
            else
            {
                SoundController.Instance.EnabledDuck = false;
                SoundController.Instance.EnabledAutoDestroy = true;
            }
        }
    }


    /// <summary>
    /// Gives the same name pattern as LoadLight, for example BG_012_01 for map 12 and situation 1.
    /// </summary>
    private string MakeBundleName(cMapInfo mapInfo)
    {
        string strMapId = (string.Empty + mapInfo.GetMapId()).PadLeft(3, '0');
        string strSitId = (string.Empty + mapInfo.GetSituationId()).PadLeft(2, '0');

        string BundleName = "BG_" + strMapId + "_" + strSitId;
        return BundleName;
    }

    /// <summary>
    /// レースに必要なリソースをロードする
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadRace()
    {
        // Full voice set preloaded for doll 0. Doll 1 only preloads the overtake voice and a
        // smaller motion set.
        SoundController.VoiceSituation[] voicesituation = new SoundController.VoiceSituation[]{
            SoundController.VoiceSituation.Entry,
            SoundController.VoiceSituation.Ready,
            SoundController.VoiceSituation.Start,
            SoundController.VoiceSituation.Run1,
            SoundController.VoiceSituation.Run2,
            SoundController.VoiceSituation.Run3,
            SoundController.VoiceSituation.Goal,
            SoundController.VoiceSituation.Win,
            SoundController.VoiceSituation.Lose,
            SoundController.VoiceSituation.OverHeat,
            SoundController.VoiceSituation.Skill,
            SoundController.VoiceSituation.Continue,
            SoundController.VoiceSituation.MissionClear ,
            SoundController.VoiceSituation.SkillSpeedUp,
            SoundController.VoiceSituation.SkillTemperature,
            SoundController.VoiceSituation.SkillSupport,
        };
        SoundController.VoiceSituation[] subvoicesituation = new SoundController.VoiceSituation[] {
            SoundController.VoiceSituation.Overtake,
        };
        eMotionGroup[] mosiongroup = new eMotionGroup[] { eMotionGroup.Entry,eMotionGroup.Run, eMotionGroup.Goal,eMotionGroup.WinLose, eMotionGroup.OverHeat, eMotionGroup.Skill, eMotionGroup.Brave };
        eMotionGroup[] submotiongroup = new eMotionGroup[] { eMotionGroup.Entry, eMotionGroup.Run, eMotionGroup.Goal, eMotionGroup.OverHeat };
        Debug.Log("Race Load Start");
        // Turns the wipe camera off for the whole load.
        BroadcastMessage("SetWipeCamera", false, SendMessageOptions.DontRequireReceiver);

        //ロード：マップ
        bool bLoading = false;
        string BundleName = MakeBundleName(this.mMapInfo);
        string[] bulist = new string[] { BundleName };
        // The callback sets bLoading, and the loop yields until it has. Each download below uses
        // the same wait pattern.
        AssetBundleDLFromXML.LoadFromKeys(bulist, () => { bLoading = true; });

        while (bLoading == false)
        {
            yield return 0;
        }
        // The map bundle must be loaded before the light and map are created from it.
        InitLight(mMapInfo.GetMapId(), this.mMapInfo.GetSituationId());
        cMapManager.GetMapMan().CreateMap(mMapInfo);     
        yield return 0;	//ちょっと待つ
        
        //1週目
        //ロード：OutGame出力キャラ
        SoundController sndCon = SoundController.Instance;
        // Doll 0's voice and motion bundles are downloaded before CreateRaceDoll builds it.
        int idx = 0;
        cRaceDollInfo rdi = this.mRoundInfo.GetRaceDollInfo(idx);

        //音
        int dollId = rdi.mAppear.m_doll;
        cDollInfo doll = cCharacter.LoadDollInfo(dollId);
        bLoading = false;

        BundleName = cFilename.VoiceSet(doll.voice);
        bulist = new string[] { BundleName };
        AssetBundleDLFromXML.LoadFromKeys(bulist, () => { bLoading = true;});
        while (bLoading == false)
        {
            yield return 0;
        }

        //コントローラー
        int personal = doll.personality;
        bLoading = false;

        // Motion bundles are named by personality padded to three digits, for example personality
        // 5 gives mot_005.
        BundleName = "mot_" + (string.Empty + personal).PadLeft(3, '0');
        bulist = new string[] { BundleName };
        AssetBundleDLFromXML.LoadFromKeys(bulist, () => { bLoading = true;});
        while (bLoading == false)
        {
            yield return 0;
        }

        //ダウンロードが終わり、必要なデータの用意が完了（あればまだ追加準備をしてOK)***************************
        cPlayerManager.GetManager().CreateRaceDoll(idx, rdi);
        yield return 0;	//ちょっと待つ

        //生成されたものに対するロード
        cRaceDoll doll_race  = cPlayerManager.GetManager().GetPlayer(idx);
        cCharacter doll_char = doll_race.GetCharacter();
        
        sndCon.PreloadVoice(doll_char.VoiceId, voicesituation);
        doll_char.LoadMotionByGroup(mosiongroup);
        // Each doll is hidden right after creation and shown again only near the end of loading.
        doll_char.renderer.enabled = false;
        

        //2週目
        idx = 1;
        rdi = this.mRoundInfo.GetRaceDollInfo(idx);
        int dollId2 = rdi.mAppear.m_doll;

        //音
        if (dollId != dollId2)
        {
            // When both dolls share a doll id, doll 0's bundles are reused and no downloads happen
            // for doll 1. A voice value of 0 skips the voice bundle but still loads the motion
            // bundle.
            doll = cCharacter.LoadDollInfo(dollId2);
            if (doll.voice != 0)
            {
			    bLoading = false;
                BundleName = cFilename.VoiceSet(doll.voice);
                bulist = new string[] { BundleName };
                AssetBundleDLFromXML.LoadFromKeys(bulist, () => { bLoading = true; });
                while (bLoading == false)
                {
                    yield return 0;
                }
            }

            //コントローラー
            personal = doll.personality;
            bLoading = false;

            BundleName = "mot_" + (string.Empty + personal).PadLeft(3, '0');
            bulist = new string[] { BundleName };
            AssetBundleDLFromXML.LoadFromKeys(bulist, () => { bLoading = true;});
            while (bLoading == false)
            {
                yield return 0;
            }
        }

        //ダウンロードが終わり、必要なデータの用意が完了（あればまだ追加準備をしてOK)***************************
        cPlayerManager.GetManager().CreateRaceDoll(idx, rdi);
        yield return 0;	//ちょっと待つ

        //生成されたものに対するロード
        cRaceDoll doll_race2 = cPlayerManager.GetManager().GetPlayer(idx);
        cCharacter doll_char2 = doll_race2.GetCharacter();
        
        sndCon.PreloadVoice(doll_char2.VoiceId, subvoicesituation);
        doll_char2.LoadMotionByGroup(submotiongroup);
        doll_char2.renderer.enabled = false;
        
        //レースシーン用の追加作業
        //音の供給
        sndCon.PreloadRaceSe();

        // Throws if the cDramaSituation component is missing; the drama motions are stored after
        // both dolls exist.
        cDramaSituation drama = gameObject.GetComponent<cDramaSituation>();
        drama.StoreDramaMotion();
        yield return 0;	//ちょっと待つ

        //毎回呼ぶんじゃないぞ
        SoundController.Instance.EnabledAutoDestroy = true;
        SoundController.Instance.EnabledDuck = false;
        // The race UI is initialised and shown at depth -50 during the rest of loading, then
        // hidden and set back to depth 0 at the end.
        mRaceUI.Initialize();
        mRaceUI.SetActiveUIRoot(true);

        mRaceUI.SetDepth(-50);

        yield return new WaitForSeconds(0.5f);

        //エフェクト供給
        GameObject obj = GameObject.Find("Effect");
        // Effect resources and the hidden goal effect are prepared only if an Effect object with
        // cRaceEffect exists.
        if (obj != null)
        {
            cRaceEffect effect = obj.GetComponent<cRaceEffect>();
            if (effect != null)
            {
                effect.DownloadResource();
                cMapManager.GetMapMan().CreateGoalEffect(false);
            }
        }
        yield return 0;	//ちょっと待つ

        //カメラワークアニメーション供給
        BroadcastMessage("CreateCamera", RoundCameraPath, SendMessageOptions.DontRequireReceiver);
        // Throws if cSkillCheckBehaviour is missing. The camera manager must exist by now, since
        // CreateCamera was just broadcast.
        gameObject.GetComponent<cSkillCheckBehaviour>().CameraMan = cCameraManager.GetManager();
        BroadcastMessage("SelectCamera", (int)RoundCameraType.Race, SendMessageOptions.DontRequireReceiver);
        // Camera depth is lowered by 100 during loading and raised by 100 again before loading
        // ends, so the net change is zero.
        BroadcastMessage("AddDepth", -100, SendMessageOptions.DontRequireReceiver);

        // Temporary parent for preloaded effects. Destroying it later also destroys the effects
        // placed under it.
        GameObject hiddenObj = new GameObject("EffectRegister");

        //スキルエフェクト
        List<string> effectNameList = new List<string>() { 
            "ra_3000_00",
            "ra_3001_00",
            "ra_3002_00",
            "cm_0000_00",
            "ra_0000_00", //ブースターのエフェクト
            "ra_0000_01" //ブースターのエフェクト
        };
        cSkillCheckBehaviour skillBehavour = gameObject.GetComponent<cSkillCheckBehaviour>();
        effectNameList.AddRange(skillBehavour.GetSkillEffectNames());

        // The dictionary keeps one key per name: empty names and repeats are dropped, so each
        // effect is fetched once.
        Dictionary<string, GameObject> effectDict = new Dictionary<string, GameObject>();
        foreach (string effName in effectNameList)
        {
            if (string.IsNullOrEmpty(effName))
            {
                continue;
            }
            //同じエフェクトを複数ロードしない
            if (effectDict.ContainsKey(effName))
            {
                continue;
            }
            effectDict[effName] = null;
        }

        //何故か同じエフェクトバンドルを複数ロードした状態になるので、先にロードしてアプリケーションを一意にする
        foreach (var effPair in effectDict)
        {
            string effName = effPair.Key;
            Debug.Log("Effect name:{0}", effPair.Key);
            GameObject effObj = cEffectMan.Instance.GetEffect(effName);
            if (effObj == null)
            {
                continue;
            }

            // Each effect found is reset under the hidden parent; names with no effect are
            // skipped.
            TransformUtl.Reset(effObj.transform, hiddenObj.transform);
        }

        // The holder is moved to (0, 0, 2) and turned 180 degrees about the up axis, where the
        // effects stay for the remaining load steps.
        hiddenObj.transform.position = new Vector3(0, 0, 2);
        hiddenObj.transform.Rotate(Vector3.up, 180);
        yield return 0;	//ちょっと待つ

        //---- 外的要因 --------------
        cYarisugiProbability yaris = cYarisugiProbability.Instance;
        // mYarisugiId is chosen from the round info, and its interrupt movie is loaded only when
        // the id is above 0.
        mYarisugiId = yaris.ChooseYarisugiDemo(mRoundInfo);
        Debug.Log("---- yarisugi:" + mYarisugiId);
        if (mYarisugiId > 0)
        {
            SingletonBehaviour<cInterruptRace>.Instance.Load(mYarisugiId);
        }
        yield return 0;	//ちょっと待つ

		//---- polish -------------
        cPlayerManager.GetManager().GetPlayer(0).GetCharacter().renderer.enabled = true;
        // Both dolls become visible only after every resource is in place.
        cPlayerManager.GetManager().GetPlayer(1).GetCharacter().renderer.enabled = true;

        BroadcastMessage("DisabledAllCamera", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("AddDepth", 100, SendMessageOptions.DontRequireReceiver);

        yield return 0;	//ちょっと待つ

        // Destroying the holder also removes the preloaded effect instances parented under it.
        Destroy(hiddenObj);
        //表示位置を戻しておく
        mRaceUI.SetActiveUIRoot(false);
        mRaceUI.SetDepth(0);
        mRaceUI.SetActiveUIRaceEffect(false);

        //通信中だけ表示だったから滞りがみえたのかなあ
        cScene.DestroyBg2D();

        Debug.Log("Race Load End");
    }

    #region 結果表示

    /// <summary>
    /// Builds the request and starts it. The reply arrives later through SucceededResultRound or
    /// CancelResultRound.
    /// </summary>
    private void RaceEnd()
    {
        cResultRoundRequest.RequestParameter parameter = MakeResultRequestParameter();

        RequestResultRound(parameter);
    }

    private cResultRoundRequest.RequestParameter MakeResultRequestParameter()
    {
        // All identifying data comes from doll slot 0, the player's doll.
        uint dollNo = (uint)mRoundInfo.GetRaceDollInfo(0).mAppear.m_unique_id;
        uint dashBoostFlag = 0;

        cUserDataManager user = cUserDataManager.GetManager();
        if (user != null)
        {
            dashBoostFlag = (uint)user.GetDashBoost();
        }

        cRoundRecord record = mRoundInfo.MakeRoundRecord(0);
        cRaceDollInfo mydoll = mRoundInfo.GetRaceDollInfo(0);

        cResultRoundRequest.RequestParameter parameter = new cResultRoundRequest.RequestParameter();
        parameter.DollNo = dollNo;
        // Sent as true only for a Win; every other result is sent as false.
        parameter.Result = mAchievement.Get() == cRoundAchievement.Result.Win;
        parameter.RecordTime = (uint)record.FormatTime();
        parameter.CryptTime = 0x00;
        parameter.Point = mRoundInfo.GetPoint();
        parameter.EnemyUserId = mRoundInfo.GetGameuserId();
        parameter.SlotNo = mRoundInfo.GetAlbumSlotNo();
        {
            //スキングレードアップ時に装着スキルをに入れる
            Dictionary<string, Skill.cSkillKey> inheritSkill = new Dictionary<string, Skill.cSkillKey>();
            // Only skills of type Inherit are sent. They are keyed "0", "1", and so on in list
            // order, so with three inherit skills the keys are 0 to 2.
            int count = 0;
            foreach (var skillPart in mydoll.SkillList)
            {
                if (PossessionSkillList.eSkillType.Inherit.Equals(skillPart.mPossessionType) == false)
                {
                    continue;
                }

                Skill.cSkillKey skillKey = new Skill.cSkillKey()
                {
                    id = skillPart.mSkillId,
                    lv = (uint)skillPart.mSkillLevel,
                };

                inheritSkill[count.ToString()] = skillKey;
               
                ++count;
            }
            parameter.SkillList = inheritSkill;
        }

        return parameter;
    }

    private void RequestResultRound(cResultRoundRequest.RequestParameter result)
    {
        StartCoroutine(co_ResultRoundRequest(result));
    }

    private void SucceededResultRound()
    {
        // The response is cast to ResultRoundResult here and again below, so the request must have
        // produced that type.
        ResultRound.ResultRoundResult result = (ResultRound.ResultRoundResult)mResultRoundAPI.ResponseInfo;
        cRoundAchievement.Result achievement = mAchievement.Get();

        mRoundInfo.SetAchievement(achievement);
        mRoundInfo.SetRoundRecords(result.new_record, (int)result.rank);
        mRoundInfo.SetRoundResult((ResultRound.ResultRoundResult)mResultRoundAPI.ResponseInfo);
        mRoundInfo.SetContinueCount((int)result.retry_count);

        
        //ミステリーボックストレードオン時ドロップ報告
        uint[] dropIds = result.drop_list;
        // Each entry in the drop list adds one to the mystery box count for that drop id; a null
        // list is skipped.
        if (dropIds != null)
        {
            foreach (uint dropId in dropIds)
            {
                mRoundInfo.AddMisteryBoxCount((int)dropId);
            }
        }

        #region スタンプ演出データ設定
        // The cached stamp sheet is updated only when data for that sheet is already held and the
        // stamp count grew.
        if (string.IsNullOrEmpty(result.sheet_id) == false)
        {
            cStampSheetInfoDownloader downloader = SingletonBehaviour<cStampSheetInfoDownloader>.Instance;
            if (downloader.GetData(result.sheet_id) != null)
            {
                if (result.after_stamp_num > result.befor_stamp_num)
                {//スタンプシートが更新されていればキャッシュなおす。
                    Debug.Log("StampSheet Cache Update:{0} stampcount{1}", result.sheet_id, result.after_stamp_num);
                    downloader.SetStampCount(result.sheet_id, (int)result.after_stamp_num);
                }
            }
        }
        #endregion


        mRoundInfo.SaveMissionInfo();

        // When vd is false, an exit mission request is sent and mStep advances only if it
        // succeeds; otherwise mStep advances straight away. The advance takes ExecRaceEnd from
        // step 1 to 2.
        if (result.vd == false)
        {
            System.Action errorDecide = () => {
                CancelResultRound();
            };

            StartCoroutine(
               co_ExitMission(
                   () => {
                       mStep++;
                   },
                   errorDecide,
                   null));
        }
        else
        {
            mStep++;
        }
    }



    IEnumerator co_ResultRoundRequest(object result)
    {
        // A temporary object hosts the request component, and the destroy callback removes it.
        GameObject obj = new GameObject("cResultRoundRequest");

        mResultRoundAPI = obj.AddComponent<cResultRoundRequest>();
        mResultRoundAPI.SucceededCallback = SucceededResultRound;
        mResultRoundAPI.ErrorCallback = CancelResultRound;
        mResultRoundAPI.DestroyCallback = () => { Destroy(obj); };
        mResultRoundAPI.AttachComponent((cResultRoundRequest.RequestParameter)result);
        mResultRoundAPI.ReqStart();

        yield return null;
    }

    /// <summary>
    /// Error path for both requests: shows errors in the header and footer, then returns to the
    /// menu home scene through race_standby.
    /// </summary>
    public void CancelResultRound()
    {
        cScrHeader.Error();
        cScrFooter.Error();
        StartCoroutine(ChangeScene("menu" , cSceneGroup.Group.Home , "TitleNewPlayer"));
    }

    #endregion 結果表示


    #region キャンセル

    public bool bRetireError
    {
        get;
        set;
    }

    /// <summary>
    /// co_ExitMission loops until this is true. Only SucceededExitMission sets it to true.
    /// </summary>
    bool mbFinishedRetire;

    /// <summary>
    /// Clears the flag, starts the exit request, and yields every frame until SucceededExitMission
    /// is called.
    /// </summary>
    public IEnumerator co_ExitMission(System.Action succeeded, System.Action errorDecide, System.Action error)
    {
        mbFinishedRetire = false;
        StartCoroutine(co_ExitMissionRequest(succeeded , errorDecide , error));
        while (mbFinishedRetire == false){
            yield return null;
        }
    }

    private IEnumerator co_ExitMissionRequest(System.Action succeeded, System.Action errorDecide, System.Action error)
    {
        GameObject obj = new GameObject("cExitMissionRequest");
        cExitMissionRequest mExitMissionAPI = obj.AddComponent<cExitMissionRequest>();

        mExitMissionAPI.SucceededCallback = succeeded;
        // On error the loading screen is shown, the scenario ends, and the round is cancelled back
        // to the menu.
        mExitMissionAPI.ErrorCallback = () =>
        {
            cScrDedicatedLoading.StartScene();
            SingletonBehaviour<cScenarioManager>.Instance.EndScenario();
            CancelResultRound();
        };
        mExitMissionAPI.DestroyCallback = () => { Destroy(obj); };
        mExitMissionAPI.AttachComponent();
        mExitMissionAPI.ReqStart();

        yield return null;
    }

    /// <summary>
    /// Clears bRetireError, so OnPause works again, and ends the wait in co_ExitMission.
    /// </summary>
    public void SucceededExitMission()
    {
        bRetireError = false;
        mbFinishedRetire = true;
    }

    #endregion キャンセル

    #region 時間

    /// <summary>
    /// A scale of 0 stops the game timer and reports pause to the player manager, animations,
    /// timing gauges, camera and effects together; any other scale restarts them. Passing
    /// isPlayingScenario as true leaves the player manager's pause state as it is.
    /// </summary>
    private void ChangeGameSpeed(float scale,bool isPlayingScenario = false)
    {
        mGameTimer.TimeScale = scale;
        mGameTimer.isStopped = scale == 0.0f;
        // Both timers are told to watch after the change, because mRaceTimer is built on
        // mGameTimer.
        mGameTimer.Watch();
        mRaceTimer.Watch();
        if (isPlayingScenario == false)
        {
            cPlayerManager.GetManager().Pause(scale == 0.0f);
        }
        {

            GameObject obj = GameObject.Find("RaceDollManager");
            if (obj != null)
            {
                obj.BroadcastMessage("SetAnimationSpeed", scale, SendMessageOptions.DontRequireReceiver);

                TimingGauge.cTimingController[] comp = obj.GetComponentsInChildren<TimingGauge.cTimingController>();
                foreach (var timing in comp)
                {
                    // While stopped, timing gauges neither move nor accept taps.
                    timing.Movable = (scale != 0.0f);
                    timing.EnabledTap = (scale != 0.0f);
                }
            }
        }
        {
            GameObject cameraObj = GameObject.Find("Round/Camera");
            if (cameraObj != null)
            {
                cameraObj.SendMessage("SetAnimationSpeed", scale, SendMessageOptions.DontRequireReceiver);
            }
            
            {
                GameObject effectObj = GameObject.Find("Effect");
                effectObj.BroadcastMessage("Pause", mGameTimer.isStopped, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Used for scenario pauses, so the player manager is not paused, unlike OnPause.
    /// </summary>
    public void StopTimer()
    { //ポーズ処理
        ChangeGameSpeed(0,true);
    }

    public void RestartTimer()
    {
        ChangeGameSpeed(1,true);
    }

    /// <summary>
    /// Reports paused when the game timer is stopped or its delta time is zero, so a scale of 0
    /// counts as paused.
    /// </summary>
    public bool IsPaused()
    {
        return mGameTimer.DeltaTime == 0.0f || mGameTimer.isStopped;
    }

    #endregion 時間

    //ほかのクラスが使う
    public void CallCoroutine(IEnumerator coroutine){
        // Lets other classes run coroutines on this component; they stop when this object is
        // destroyed.
        StartCoroutine(coroutine);
    }
}

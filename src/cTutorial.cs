/*
 * Runs a day-by-day scripted walkthrough. A stage value read from cUserDataManager picks one of
 * the enmProgress stages. A per-stage step, kept only in this object's m_prog_seq grid, records
 * how far the player has got inside that stage. Screens call PlayTutorial with an enmType naming
 * what just happened; it dispatches to the matching Proc_ handler, which starts scenarios, slides,
 * dialogs or footer hints and then advances the step. The many Is… queries read the same stage and
 * step so screens can enable, hide or redirect UI, while first-time slides are recorded in
 * SysDataManager and their asset names are served from the last key opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton component; code elsewhere in this class also reaches it through
/// SingletonBehaviour&lt;cTutorial&gt;.Instance.
/// </summary>
public class cTutorial : SingletonBehaviour<cTutorial> {

	/// <summary>
	/// Side length of the step grid. GetProgressSeq and SetProgressSeq ignore any stage whose
	/// value/100 or value%100 reaches 64, so every stage up to 6399 fits; Day58_End (5810) uses
	/// slot [58,10].
	/// </summary>
	private const int c_prog_seq_max = 64;

	/// <summary>
	/// Step grid indexed by [stage/100, stage%100]; Day08_Unlock (830) keeps its step at [8,30]. It
	/// lives only in memory, so every step returns to None whenever AwakeImpl runs.
	/// </summary>
	private cTutorial.enmSeq[,] m_prog_seq;
	
	/// <summary>
	/// Stage values are day*100 plus 10, 20, 30… for successive stages on the same day, so numeric
	/// order follows walkthrough order. IsTapjoyCampainEnable, IsEnableNewSeasonBanner and
	/// IsGirlChange compare raw numbers and depend on that ordering.
	/// </summary>
	private enum enmProgress : uint {
		/// <summary>
		/// GetProgress returns this 0 when no user data manager exists; GetProgressID maps it to ID
		/// 0, so it is handled like Day01_Start, with its step stored at grid slot [0,0].
		/// </summary>
		Init = 0,

		Day01_Start      = 110,
		Day01_Race       = 120,

		Day02_Free       = 210,
		Day03_Free       = 310,

		Day04_Event      = 410,
		Day04_Free       = 420,

		Day05_Break      = 510,
		Day06_Free       = 610,

		/// <summary>
		/// The weekly race stages from Day14_Race to Day56_Race share footer masks and
		/// training-to-home behaviour; Day07_Race and Day08_Race have their own scripted steps.
		/// </summary>
		Day07_Race       = 710,
		Day08_Race       = 810,

		Day08_Scenario   = 820,
		Day08_Unlock     = 830,
		Day08_Free       = 840,
		Day09_Free       = 910,
		Day10_Free       = 1010,
		Day11_Free       = 1110,

		Day12_RareTraining = 1210,
		Day13_Free       = 1310,

		Day14_Race       = 1410,
		/// <summary>
		/// The two rating stages, Day15_Rating and Day57_Rating, are reported together by
		/// IsSequenceRating and each plays one conditional scenario on a SequenceRating trigger.
		/// </summary>
		Day15_Rating     = 1510,
		Day15_Scenario   = 1520,
		Day15_Free       = 1530,

		Day16_Free       = 1610,
		Day17_Free       = 1710,
		Day18_Free       = 1810,
		Day19_Free       = 1910,
		Day20_Free       = 2010,

		Day21_Race       = 2110,
		Day22_Free       = 2210,

		Day23_Free       = 2310,
		Day24_Free       = 2410,
		Day25_Free       = 2510,
		Day26_Free       = 2610,
		Day27_Free       = 2710,

		Day28_Race       = 2810,
		Day29_Rating     = 2910,
		Day29_Free       = 2920,

		Day30_Free       = 3010,
		Day31_Free       = 3110,
		Day32_Free       = 3210,
		Day33_Free       = 3310,
		Day34_Free       = 3410,

		Day35_Race       = 3510,
		Day36_Free       = 3610,

		Day37_Free       = 3710,
		Day38_Free       = 3810,
		Day39_Free       = 3910,
		Day40_Free       = 4010,
		Day41_Free       = 4110,

		Day42_Race       = 4210,
		Day43_Rating     = 4310,

		Day43_Free       = 4320,
		Day44_Free       = 4410,
		Day45_Free       = 4510,
		Day46_Free       = 4610,
		Day47_Free       = 4710,
		Day48_Free       = 4810,

		Day49_Race       = 4910,
		Day50_Free       = 5010,
		Day51_Free       = 5110,
		Day52_Free       = 5210,
		Day53_Free       = 5310,
		Day54_Free       = 5410,
		Day55_Free       = 5510,

		Day56_Race       = 5610,
		Day57_Rating     = 5710,

		Day57_Refresh    = 5720,
		Day57_Helper     = 5730,
		Day57_Last       = 5740,

		/// <summary>
		/// Final table entry. IsGirlChange treats any stage value above this one as finished, while
		/// IsEnd accepts only this exact value or a completed Day57_Last.
		/// </summary>
		Day58_End        = 5810,
	};

	/// <summary>
	/// Step numbers are reused across stages. Each name only means something inside its own stage,
	/// and several names share a value: None, Day01_Start_Init and Day15_Scenario_Rating are all 0,
	/// and Day04_Event_Gacha and Day07_Race_Skill are both 2. Comparisons are numeric, so a handler
	/// for one stage may test a name from another stage; a test for Day04_Event_Gacha matches step
	/// 2 in any stage.
	/// </summary>
	private enum enmSeq : uint {
		None = 0,
		Day01_Start_Init = 0,
		Day01_Start_Introduction = 1,
		Day01_Race_StartEvent = 0,
		Day01_Race_RaceSlide = 1,
		Day02_Free_EndEvent = 0,
		Day04_Event_Slide = 0,
		Day04_Event_Dialog = 1,
		Day04_Event_Gacha = 2,
		Day04_Free_ToHome = 0,
		Day04_Free_Dialog = 1,
		Day04_Free_Dress = 2,
		Day04_Free_DressUpToSelect = 3,
		Day04_Free_DressDecide = 4,
		Day05_Break_Event = 0,
		Day05_Break_Slide = 1,
		Day06_Free_Slide = 0,
		Day07_Race_StartEvent = 0,
		Day07_Race_SkillCustom = 1,
		Day07_Race_Skill = 2,
		Day08_Race_Event = 0,
		Day08_Race_SetName = 1,
		Day08_Scenario_Event = 0,
		Day08_Unlock_ScenarioSlide = 0,
		Day08_Unlock_ScenarioSlideWait = 1,
		Day08_Unlock_Slide = 2,
		Day12_RareTraining_Slide = 0,
		Day15_Rating_Event = 0,
		Day15_Scenario_Rating = 0,
		Day15_Free_Slide = 0,
		Day22_Free_Event = 0,
		Day57_Rating_Event = 0,
		/// <summary>
		/// Names the nine steps 0–8 that Proc_Day57_Refresh walks through, although that handler
		/// tests them mostly through other stages' names with the same numbers, such as
		/// Day04_Free_DressUpToSelect for step 3.
		/// </summary>
		Day57_Refresh_Bring_Event = 0,
		Day57_Refresh_VS_Slide = 1,
		Day57_Refresh_VS = 2,
		Day57_Refresh_VS_End = 3,
		Day57_Refresh_VS_End_Slide = 4,
		Day57_Refresh_Saving_Memories = 5,
		Day57_Refresh_Before_Event = 6,
		Day57_Refresh_Before_Event_Wait = 7,
		Day57_Refresh_Select = 8,
		/// <summary>
		/// Proc_Day57_Helper uses values 0, 1, 2, 4 and 5 of this range, with step 5 the point
		/// where IsHelperChangeOK returns true.
		/// </summary>
		Day57_Helper_Training = 0,
		Day57_Helper_Girl = 1,
		Day57_Helper_SupporterDialog = 2,
		Day57_Helper_Speciale = 3,
		Day57_Helper_SupporterWait = 4,
		Day57_Helper_Supporter = 5,
		Day57_Last_Summary = 0,
		Day57_Last_SummaryEnd = 1,
		/// <summary>
		/// End is uint.MaxValue, above every numbered step, so a stage marked End never matches a
		/// numbered step test.
		/// </summary>
		End = 4294967295,
	}

	/// <summary>
	/// Ordered list of stages. A stage's position here is its ID from GetProgressID, and
	/// PlayTutorial's procs array keeps the same 70-entry order so that ID picks the right handler.
	/// The index comments are those IDs, and the switch statements below repeat them.
	/// </summary>
	private enmProgress[] c_progress_tbl = new enmProgress[] {
		enmProgress.Day01_Start,			// 0
		enmProgress.Day01_Race,				// 1
		enmProgress.Day02_Free,				// 2
		enmProgress.Day03_Free,				// 3
		enmProgress.Day04_Event,			// 4
		enmProgress.Day04_Free,				// 5
		enmProgress.Day05_Break,			// 6
		enmProgress.Day06_Free,				// 7
		enmProgress.Day07_Race,				// 8
		enmProgress.Day08_Race,				// 9
		enmProgress.Day08_Scenario,			// 10
		enmProgress.Day08_Unlock,			// 11
		enmProgress.Day08_Free,				// 12
		enmProgress.Day09_Free,				// 13
		enmProgress.Day10_Free,				// 14
		enmProgress.Day11_Free,				// 15
		enmProgress.Day12_RareTraining,		// 16
		enmProgress.Day13_Free,				// 17
		enmProgress.Day14_Race,				// 18
		enmProgress.Day15_Rating,			// 19
		enmProgress.Day15_Scenario,			// 20
		enmProgress.Day15_Free,				// 21
		enmProgress.Day16_Free,				// 22
		enmProgress.Day17_Free,				// 23
		enmProgress.Day18_Free,				// 24
		enmProgress.Day19_Free,				// 25
		enmProgress.Day20_Free,				// 26
		enmProgress.Day21_Race,				// 27
		enmProgress.Day22_Free,				// 28
		enmProgress.Day23_Free,				// 29
		enmProgress.Day24_Free,				// 30
		enmProgress.Day25_Free,				// 31
		enmProgress.Day26_Free,				// 32
		enmProgress.Day27_Free,				// 33
		enmProgress.Day28_Race,				// 34
		enmProgress.Day29_Rating,			// 35
		enmProgress.Day29_Free,				// 36
		enmProgress.Day30_Free,				// 37
		enmProgress.Day31_Free,				// 38
		enmProgress.Day32_Free,				// 39
		enmProgress.Day33_Free,				// 40
		enmProgress.Day34_Free,				// 41
		enmProgress.Day35_Race,				// 42
		enmProgress.Day36_Free,				// 43
		enmProgress.Day37_Free,				// 44
		enmProgress.Day38_Free,				// 45
		enmProgress.Day39_Free,				// 46
		enmProgress.Day40_Free,				// 47
		enmProgress.Day41_Free,				// 48
		enmProgress.Day42_Race,				// 49
		enmProgress.Day43_Rating,			// 50
		enmProgress.Day43_Free,				// 51
		enmProgress.Day44_Free,				// 52
		enmProgress.Day45_Free,				// 53
		enmProgress.Day46_Free,				// 54
		enmProgress.Day47_Free,				// 55
		enmProgress.Day48_Free,				// 56
		enmProgress.Day49_Race,				// 57
		enmProgress.Day50_Free,				// 58
		enmProgress.Day51_Free,				// 59
		enmProgress.Day52_Free,				// 60
		enmProgress.Day53_Free,				// 61
		enmProgress.Day54_Free,				// 62
		enmProgress.Day55_Free,				// 63
		enmProgress.Day56_Race,				// 64
		enmProgress.Day57_Rating,			// 65
		enmProgress.Day57_Refresh,			// 66
		enmProgress.Day57_Helper,			// 67
		enmProgress.Day57_Last,				// 68
		enmProgress.Day58_End,				// 69
	};


	/// <summary>
	/// Starts the SlideView scene in the Home group. ExecSlideTutorial calls this after
	/// FirstOpenTutorial has stored the key that the slide picture, data and atlas getters map.
	/// </summary>
	public static void StartSlideView()
	{
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Home , "SlideView", false);
	}

	/// <summary>
	/// Targets the same scene as StartSlideView but goes through ChangeScene.
	/// </summary>
	public static void ChangeSlideView()
	{
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home , "SlideView" , false , true );
	}

	/// <summary>
	/// Asks the scene loader whether SlideView is active. co_WaitSlide and
	/// co_GetFirstInterimRatingEvent poll cScrSlideView.IsActiveSlideView instead.
	/// </summary>
	static public bool IsActiveSlideView()
	{
		return cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Home , "SlideView" );
	}
	
	/// <summary>
	/// Fixed race category string that does not depend on the current stage.
	/// </summary>
	public static string GetCompeRaceCategory()
	{
		return "VSTUT001";
	}

	/// <summary>
	/// Allocates a fresh 64×64 grid and sets every step to None. InitStatus calls this again, so
	/// each call discards every step recorded so far.
	/// </summary>
	override protected void AwakeImpl() {
		m_prog_seq = new cTutorial.enmSeq[ c_prog_seq_max , c_prog_seq_max ];
		// New enum array elements already start at 0, which is None, so this loop restates the
		// default value.
		for( int i=0;i<c_prog_seq_max;i++) {
			for( int oft=0;oft<c_prog_seq_max;oft++) {
				m_prog_seq[ i , oft ] = enmSeq.None;
			}
		}
	}
	
	/// <summary>
	/// Nothing to release; the step grid is plain memory.
	/// </summary>
	override protected void DestroyImpl() {
	}
	
	/// <summary>
	/// Resets every step, then pre-seeds two stages so a resumed session skips their opening steps.
	/// Day02_Free jumps straight to End, skipping the lose-event step, and Day04_Free starts at
	/// step 1, past the gacha hand-off. Every other stage starts at None. progress is also the grid
	/// key, so it must be the raw stage value.
	/// </summary>
	public void InitStatus( uint progress ) {
		AwakeImpl();

		// A value that is not an enmProgress member matches no case and leaves the grid cleared.
		enmProgress prog = ( enmProgress )progress;
		switch( prog ) {
		case enmProgress.Day02_Free:
			SetProgressSeq( cTutorial.enmSeq.End , progress );
			break;
		case enmProgress.Day04_Free:
			SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			break;
		}
	}
	
	/// <summary>
	/// Reads the stage from user data on every call. When the manager is missing it returns 0
	/// (Init), which most queries handle through their default case.
	/// </summary>
	public uint GetProgress()
	{
		cUserDataManager pData = cUserDataManager.GetManager();
		uint prog = 0;
		// Without this check, a missing manager would throw before any query could answer.
		if( pData != null ) {
			prog = pData.GetTutorialProgress();
		}

		return prog;
	}

	/// <summary>
	/// Separate stage counter for stepping through the table. It starts at Day01_Start (110), and
	/// GetProgress does not read it.
	/// </summary>
	uint m_dummy_prog = ( uint )enmProgress.Day01_Start;
	/// <summary>
	/// Moves m_dummy_prog to the next table entry, for example from 110 (ID 0) to 120 (ID 1). At
	/// Day58_End (ID 69) the next ID is 70, past the table, so the value stays and a log line is
	/// written. A value missing from the table gives ID -1, so the counter restarts at ID 0 (110).
	/// </summary>
	public void AddDummyProgress() {
		int cur_id = GetProgressID( m_dummy_prog ) + 1;
		if( cur_id < c_progress_tbl.Length ) {
			m_dummy_prog = ( uint )c_progress_tbl[ cur_id ];
		}else{
			Debug.Log( "Progress Over ID : prog = "+ m_dummy_prog.ToString());
		}
	}
	
	/// <summary>
	/// Reports finished for Day58_End, or for Day57_Last once its step is End, which happens on the
	/// second Home call in Proc_Day57_Last. Every other stage returns false, including values above
	/// 5810.
	/// </summary>
	public bool IsEnd()
	{
		uint prog = GetProgress();
		enmProgress _eProgress = ( enmProgress )prog;
		bool bResult = false;
		if( _eProgress == enmProgress.Day57_Last ) {
			enmSeq seq = GetProgressSeq( prog );
			bResult = ( seq == enmSeq.End );
		} else if( _eProgress == enmProgress.Day58_End ) {
			bResult = true;
		}		
		return bResult;
	}
	
	/// <summary>
	/// True for the whole Day57_Last stage whatever its step, unlike IsEnd.
	/// </summary>
	public bool IsLast()
	{
		uint progress = GetProgress();
		enmProgress eProgress = ( enmProgress )progress;
		if( eProgress == enmProgress.Day57_Last ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chains three checks with short-circuit evaluation. It is true during the first race once its
	/// scenario has started, while the doll-top hint is up at Day04_Free step 2, or at the dress
	/// selection step 3 of that stage.
	/// </summary>
	public bool IsNoBack()
	{
		bool check = IsFirstRace();
		if( !check ) {
			check = IsDollTop();
			if( !check ) {
				check = IsDressSelect();
			}
		}

		return check;
	}

	/// <summary>
	/// Day01_Race only counts after Proc_Day01_Race has moved the step to 1 on login, and it stays
	/// true after the race slide sets End. At step None it is false.
	/// </summary>
	public bool IsFirstRace()
	{
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		if( eProgress == enmProgress.Day01_Race ) {
			if( seq == enmSeq.Day01_Start_Introduction || seq == enmSeq.End ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the whole Day07_Race stage with no step test.
	/// </summary>
	public bool IsSecondRace()
	{
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		if( eProgress == enmProgress.Day07_Race ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks the whole Day14_Race stage with no step test.
	/// </summary>
	public bool IsThirdRace()
	{
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		if( eProgress == enmProgress.Day14_Race ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The competition race is the whole Day57_Refresh stage.
	/// </summary>
	public bool IsCompeRace()
	{
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		if( eProgress == enmProgress.Day57_Refresh ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true by default, so Init 0, Day57_Helper, Day57_Last, Day58_End and any unknown
	/// value allow a refresh. Every stage through Day57_Rating forbids it.
	/// </summary>
	public bool IsRefresh()
	{
		enmProgress eProgress = ( enmProgress )GetProgress();
		enmSeq seq = GetProgressSeq( GetProgress() );

		bool check = true;
		switch( eProgress ) {
		case enmProgress.Day01_Start:		// 0
		case enmProgress.Day01_Race:		// 1
		case enmProgress.Day02_Free:		// 2
		case enmProgress.Day03_Free:		// 3
		case enmProgress.Day04_Event:		// 4
		case enmProgress.Day04_Free:		// 5
		case enmProgress.Day05_Break:		// 6
		case enmProgress.Day06_Free:		// 7
		case enmProgress.Day07_Race:		// 8
		case enmProgress.Day08_Race:		// 9
		case enmProgress.Day08_Scenario:	// 10
		case enmProgress.Day08_Unlock:		// 11
		case enmProgress.Day08_Free:		// 12
		case enmProgress.Day09_Free:		// 13
		case enmProgress.Day10_Free:		// 14
		case enmProgress.Day11_Free:		// 15
		case enmProgress.Day12_RareTraining: // 16
		case enmProgress.Day13_Free:		// 17
		case enmProgress.Day14_Race:		// 18
		case enmProgress.Day15_Rating:		// 19
		case enmProgress.Day15_Scenario:	// 20
		case enmProgress.Day15_Free:		// 21
		case enmProgress.Day16_Free:		// 22
		case enmProgress.Day17_Free:		// 23
		case enmProgress.Day18_Free:		// 24
		case enmProgress.Day19_Free:		// 25
		case enmProgress.Day20_Free:		// 26
		case enmProgress.Day21_Race:		// 27
		case enmProgress.Day22_Free:		// 28
		case enmProgress.Day23_Free:		// 29
		case enmProgress.Day24_Free:		// 30
		case enmProgress.Day25_Free:		// 31
		case enmProgress.Day26_Free:		// 32
		case enmProgress.Day27_Free:		// 33
		case enmProgress.Day28_Race:		// 34
		case enmProgress.Day29_Rating:		// 35
		case enmProgress.Day29_Free:		// 36
		case enmProgress.Day30_Free:		// 37
		case enmProgress.Day31_Free:		// 38
		case enmProgress.Day32_Free:		// 39
		case enmProgress.Day33_Free:		// 40
		case enmProgress.Day34_Free:		// 41
		case enmProgress.Day35_Race:		// 42
		case enmProgress.Day36_Free:		// 43
		case enmProgress.Day37_Free:		// 44
		case enmProgress.Day38_Free:		// 45
		case enmProgress.Day39_Free:		// 46
		case enmProgress.Day40_Free:		// 47
		case enmProgress.Day41_Free:		// 48
		case enmProgress.Day42_Race:		// 49
		case enmProgress.Day43_Rating:		// 50
		case enmProgress.Day43_Free:		// 51
		case enmProgress.Day44_Free:		// 52
		case enmProgress.Day45_Free:		// 53
		case enmProgress.Day46_Free:		// 54
		case enmProgress.Day47_Free:		// 55
		case enmProgress.Day48_Free:		// 56
		case enmProgress.Day49_Race:		// 57
		case enmProgress.Day50_Free:		// 58
		case enmProgress.Day51_Free:		// 59
		case enmProgress.Day52_Free:		// 60
		case enmProgress.Day53_Free:		// 61
		case enmProgress.Day54_Free:		// 62
		case enmProgress.Day55_Free:		// 63
		case enmProgress.Day56_Race:		// 64
		case enmProgress.Day57_Rating:		// 65
			check = false;
			break;
		// Inside Day57_Refresh the refresh opens only at the last two steps: step 8, reached on
		// the Home call after event 9000018, or End, after the firstRefresh slide.
		case enmProgress.Day57_Refresh:		// 66
			check = ( seq == enmSeq.Day57_Refresh_Select || seq == enmSeq.End );
			break;
		}
		return check;
	}
	
	/// <summary>
	/// Returns true by default, so Day58_End, Init 0 and unknown values count. Every listed stage
	/// up to Day57_Rating, plus Day57_Helper, returns false.
	/// </summary>
	public bool IsSpRace()
	{
		enmProgress eProgress = ( enmProgress )GetProgress();
		enmSeq seq = GetProgressSeq( GetProgress() );

		bool check = true;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day14_Race:			// 18
		case enmProgress.Day15_Rating:			// 19
		case enmProgress.Day15_Scenario:		// 20
		case enmProgress.Day15_Free:			// 21
		case enmProgress.Day16_Free:			// 22
		case enmProgress.Day17_Free:			// 23
		case enmProgress.Day18_Free:			// 24
		case enmProgress.Day19_Free:			// 25
		case enmProgress.Day20_Free:			// 26
		case enmProgress.Day21_Race:			// 27
		case enmProgress.Day22_Free:			// 28
		case enmProgress.Day23_Free:			// 29
		case enmProgress.Day24_Free:			// 30
		case enmProgress.Day25_Free:			// 31
		case enmProgress.Day26_Free:			// 32
		case enmProgress.Day27_Free:			// 33
		case enmProgress.Day28_Race:			// 34
		case enmProgress.Day29_Rating:			// 35
		case enmProgress.Day29_Free:			// 36
		case enmProgress.Day30_Free:			// 37
		case enmProgress.Day31_Free:			// 38
		case enmProgress.Day32_Free:			// 39
		case enmProgress.Day33_Free:			// 40
		case enmProgress.Day34_Free:			// 41
		case enmProgress.Day35_Race:			// 42
		case enmProgress.Day36_Free:			// 43
		case enmProgress.Day37_Free:			// 44
		case enmProgress.Day38_Free:			// 45
		case enmProgress.Day39_Free:			// 46
		case enmProgress.Day40_Free:			// 47
		case enmProgress.Day41_Free:			// 48
		case enmProgress.Day42_Race:			// 49
		case enmProgress.Day43_Rating:			// 50
		case enmProgress.Day43_Free:			// 51
		case enmProgress.Day44_Free:			// 52
		case enmProgress.Day45_Free:			// 53
		case enmProgress.Day46_Free:			// 54
		case enmProgress.Day47_Free:			// 55
		case enmProgress.Day48_Free:			// 56
		case enmProgress.Day49_Race:			// 57
		case enmProgress.Day50_Free:			// 58
		case enmProgress.Day51_Free:			// 59
		case enmProgress.Day52_Free:			// 60
		case enmProgress.Day53_Free:			// 61
		case enmProgress.Day54_Free:			// 62
		case enmProgress.Day55_Free:			// 63
		case enmProgress.Day56_Race:			// 64
		case enmProgress.Day57_Rating:			// 65
		case enmProgress.Day57_Helper:			// 67
			check = false;
			break;
		// Step 2 of Day57_Refresh, named here by value as Day04_Event_Gacha, is the step between
		// the final-rating slide and the MissionTop call; every other step of this stage returns
		// false.
		case enmProgress.Day57_Refresh:			// 66
			if( seq != enmSeq.Day04_Event_Gacha ) {
				check = false;
			}
			break;
		// Once Proc_Day57_Last has moved past None, this stage counts.
		case enmProgress.Day57_Last:			// 68
			if( seq == enmSeq.None ) {
				check = false;
			}
			break;
		}

		return check;
	}

	/// <summary>
	/// True for Day02_Free and Day08_Race, the two stages whose handlers play a race-end scenario
	/// on a race result trigger.
	/// </summary>
	public bool IsEndRaceEvent() {
		enmProgress eProgress = ( enmProgress )GetProgress();

		switch( eProgress ) {
		case enmProgress.Day02_Free:		// 2
		case enmProgress.Day08_Race:		// 9
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only Day57_Refresh sends the player from a race back to home.
	/// </summary>
	public bool IsRaceToHome() {
		bool check = false;
		enmProgress eProgress = ( enmProgress )GetProgress();
		switch( eProgress ) {
		case enmProgress.Day57_Refresh:			// 66
			check = true;
			break;
		}
		return check;
	}

	/// <summary>
	/// True only before Proc_Day04_Event's first Home call, at step 0; Day04_Event_Slide has the
	/// same value as None.
	/// </summary>
	public bool IsRandomEvent() {
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day04_Event:
			if( seq == enmSeq.Day04_Event_Slide ) {
				return true;
			}
			break;
		}
		return false;
	}


	/// <summary>
	/// Returns true by default, so the bonus is allowed from Day08_Free onward, for Init 0 and for
	/// unknown values. Stages up to Day08_Scenario forbid it.
	/// </summary>
	public bool IsLoginBonus() {
		bool check = true;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
			check = false;
			break;
		// At Day08_Unlock the bonus waits until step 2 or End. Step 2 follows the main-scenario
		// slide and the Home replay after it.
		case enmProgress.Day08_Unlock:			// 11
			check = ( seq != enmSeq.None ) && ( seq != enmSeq.Day01_Start_Introduction );
			break;
		}
		
		return check;
	}

	/// <summary>
	/// Only Day08_Unlock at step 1 asks for the bonus request; that is the window while the
	/// main-scenario slide is open and before its Home replay.
	/// </summary>
	public bool IsLoginBonusRequest() {
		bool check = false;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day08_Unlock:			// 11
			check = ( seq == enmSeq.Day01_Start_Introduction || seq == enmSeq.Day01_Start_Introduction );
			break;
		}
		
		return check;
	}

	/// <summary>
	/// True for every stage from Day01_Start through Day57_Refresh. It is false from Day57_Helper
	/// on, for Init 0 and for unknown values.
	/// </summary>
	public bool IsNotLevelUp() {
		bool bNotLevelUp = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day14_Race:			// 18
		case enmProgress.Day15_Rating:			// 19
		case enmProgress.Day15_Scenario:		// 20
		case enmProgress.Day15_Free:			// 21
		case enmProgress.Day16_Free:			// 22
		case enmProgress.Day17_Free:			// 23
		case enmProgress.Day18_Free:			// 24
		case enmProgress.Day19_Free:			// 25
		case enmProgress.Day20_Free:			// 26
		case enmProgress.Day21_Race:			// 27
		case enmProgress.Day22_Free:			// 28
		case enmProgress.Day23_Free:			// 29
		case enmProgress.Day24_Free:			// 30
		case enmProgress.Day25_Free:			// 31
		case enmProgress.Day26_Free:			// 32
		case enmProgress.Day27_Free:			// 33
		case enmProgress.Day28_Race:			// 34
		case enmProgress.Day29_Rating:			// 35
		case enmProgress.Day29_Free:			// 36
		case enmProgress.Day30_Free:			// 37
		case enmProgress.Day31_Free:			// 38
		case enmProgress.Day32_Free:			// 39
		case enmProgress.Day33_Free:			// 40
		case enmProgress.Day34_Free:			// 41
		case enmProgress.Day35_Race:			// 42
		case enmProgress.Day36_Free:			// 43
		case enmProgress.Day37_Free:			// 44
		case enmProgress.Day38_Free:			// 45
		case enmProgress.Day39_Free:			// 46
		case enmProgress.Day40_Free:			// 47
		case enmProgress.Day41_Free:			// 48
		case enmProgress.Day42_Race:			// 49
		case enmProgress.Day43_Rating:			// 50
		case enmProgress.Day43_Free:			// 51
		case enmProgress.Day44_Free:			// 52
		case enmProgress.Day45_Free:			// 53
		case enmProgress.Day46_Free:			// 54
		case enmProgress.Day47_Free:			// 55
		case enmProgress.Day48_Free:			// 56
		case enmProgress.Day49_Race:			// 57
		case enmProgress.Day50_Free:			// 58
		case enmProgress.Day51_Free:			// 59
		case enmProgress.Day52_Free:			// 60
		case enmProgress.Day53_Free:			// 61
		case enmProgress.Day54_Free:			// 62
		case enmProgress.Day55_Free:			// 63
		case enmProgress.Day56_Race:			// 64
		case enmProgress.Day57_Rating:			// 65
		case enmProgress.Day57_Refresh:			// 66
			bNotLevelUp = true;
			break;
		}

		return bNotLevelUp;
	}
	
	/// <summary>
	/// Any stage above 5810 (Day58_End) counts at once, before the step is read. Otherwise
	/// Day57_Last counts after its first step, and Day58_End always counts.
	/// </summary>
	public bool IsGirlChange()
	{
		bool bChange = false;

		uint prog = GetProgress();
		// Raw numeric test that relies on stage values rising in walkthrough order.
		if( prog > 5810 ) {
			return true;
		}
		
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		switch( eProgress ) {
		case enmProgress.Day57_Last:			// 68
			if( seq != enmSeq.None ) {
				bChange = true;
			}
			break;
		case enmProgress.Day58_End:				// 69
			bChange = true;
			break;
		}
		return bChange;
	}

	/// <summary>
	/// Builds a ushort bit mask by combining cScrNavigation.FooterState flags with |. The initial
	/// OK value is overwritten on every path, including the default, which returns BETTINGCHANGE
	/// for Init 0, Day58_End and unknown stages.
	/// </summary>
	public ushort IsFooterEnable() {
		ushort state = ( ushort )cScrNavigation.FooterState.OK;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
			state = ( ushort )cScrNavigation.FooterState.NONE;
			break;
		// The footer stays hidden until login starts the first race scenario (step None). From
		// step 1 only the ITEMSALE and OK bits are set.
		case enmProgress.Day01_Race:			// 1
			if( seq == enmSeq.None ) {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			} else {
				state = ( ushort )( cScrNavigation.FooterState.ITEMSALE | cScrNavigation.FooterState.OK );
			}
			break;

		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
			state = ( ushort )( cScrNavigation.FooterState.ITEMSALE | cScrNavigation.FooterState.COMPOSITION | cScrNavigation.FooterState.NORACE );
			break;
		// The footer stays hidden until the dialog after the random-event slide moves the step to
		// 2, or until the stage reaches End.
		case enmProgress.Day04_Event:			// 4
			if( seq == enmSeq.Day04_Event_Gacha || seq == enmSeq.End ) {
				state = ( ushort )( cScrNavigation.FooterState.OK );
			} else {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			}
			break;
		// The second race hides the footer until its menu event has started, then opens the full
		// mask with OK.
		case enmProgress.Day07_Race:			// 8
			if( seq == enmSeq.None ) {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			} else {
				state = ( ushort )( cScrNavigation.FooterState.ITEMSALE | cScrNavigation.FooterState.COMPOSITION | cScrNavigation.FooterState.NORACE | cScrNavigation.FooterState.OK );
			}
			break;
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day15_Scenario:		// 20
		case enmProgress.Day57_Rating:			// 65
		case enmProgress.Day57_Helper:			// 67
			state = ( ushort )cScrNavigation.FooterState.NONE;
			break;

		// Day04_Free steps 0 and 1 (gacha result handled, dialog pending) hide the footer. Step 2,
		// while the doll hint is up, sets the GACHA bit alone. Steps 3, 4 and End give the normal
		// free-day mask with RETURN.
		case enmProgress.Day04_Free:			// 5
			if( seq == enmSeq.None || seq == enmSeq.Day01_Start_Introduction ) {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			} else if( seq == enmSeq.Day04_Event_Gacha ) {
				state = ( ushort )cScrNavigation.FooterState.GACHA;
			} else {
				state = ( ushort )( cScrNavigation.FooterState.ITEMSALE | cScrNavigation.FooterState.COMPOSITION | cScrNavigation.FooterState.NORACE | cScrNavigation.FooterState.RETURN );
			}
			break;

		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day15_Rating:			// 19
		case enmProgress.Day15_Free:			// 21
		case enmProgress.Day16_Free:			// 22
		case enmProgress.Day17_Free:			// 23
		case enmProgress.Day18_Free:			// 24
		case enmProgress.Day19_Free:			// 25
		case enmProgress.Day20_Free:			// 26
		case enmProgress.Day22_Free:			// 28
		case enmProgress.Day23_Free:			// 29
		case enmProgress.Day24_Free:			// 30
		case enmProgress.Day25_Free:			// 31
		case enmProgress.Day26_Free:			// 32
		case enmProgress.Day27_Free:			// 33
		case enmProgress.Day29_Rating:			// 35
		case enmProgress.Day29_Free:			// 36
		case enmProgress.Day30_Free:			// 37
		case enmProgress.Day31_Free:			// 38
		case enmProgress.Day32_Free:			// 39
		case enmProgress.Day33_Free:			// 40
		case enmProgress.Day34_Free:			// 41
		case enmProgress.Day36_Free:			// 43
		case enmProgress.Day37_Free:			// 44
		case enmProgress.Day38_Free:			// 45
		case enmProgress.Day39_Free:			// 46
		case enmProgress.Day40_Free:			// 47
		case enmProgress.Day41_Free:			// 48
		case enmProgress.Day43_Rating:			// 50
		case enmProgress.Day43_Free:			// 51
		case enmProgress.Day44_Free:			// 52
		case enmProgress.Day45_Free:			// 53
		case enmProgress.Day46_Free:			// 54
		case enmProgress.Day47_Free:			// 55
		case enmProgress.Day48_Free:			// 56
		case enmProgress.Day50_Free:			// 58
		case enmProgress.Day51_Free:			// 59
		case enmProgress.Day52_Free:			// 60
		case enmProgress.Day53_Free:			// 61
		case enmProgress.Day54_Free:			// 62
		case enmProgress.Day55_Free:			// 63
			state = ( ushort )( cScrNavigation.FooterState.ITEMSALE | cScrNavigation.FooterState.COMPOSITION | cScrNavigation.FooterState.NORACE | cScrNavigation.FooterState.RETURN );
			break;
		// The weekly race stages share a mask with only NORACE and RETURN, without ITEMSALE or
		// COMPOSITION.
		case enmProgress.Day14_Race:			// 18
		case enmProgress.Day21_Race:			// 27
		case enmProgress.Day28_Race:			// 34
		case enmProgress.Day35_Race:			// 42
		case enmProgress.Day42_Race:			// 49
		case enmProgress.Day49_Race:			// 57
		case enmProgress.Day56_Race:			// 64
			state = ( ushort )( cScrNavigation.FooterState.NORACE | cScrNavigation.FooterState.RETURN );
			break;
		// Step 3 of Day57_Refresh, reached on MissionTop after the final-rating slide, opens
		// COMPOSITION and SELECT; every other step hides the footer.
		case enmProgress.Day57_Refresh:			// 66
			if( seq == enmSeq.Day04_Free_DressUpToSelect ) {
				state = ( ushort )( cScrNavigation.FooterState.COMPOSITION | cScrNavigation.FooterState.SELECT );
			} else {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			}
			break;
		// The footer returns, as BETTINGCHANGE, only once Day57_Last reaches End.
		case enmProgress.Day57_Last:			// 68
			if( seq != enmSeq.End ) {
				state = ( ushort )cScrNavigation.FooterState.NONE;
			} else {
				state = ( ushort )cScrNavigation.FooterState.BETTINGCHANGE;
			}
			break;
		// Covers Init 0, Day58_End and any value that is not a listed stage.
		default:
			state = ( ushort )cScrNavigation.FooterState.BETTINGCHANGE;
			break;
		}

		return state;
	}
	
	/// <summary>
	/// Picks which footer group carries the help hand: Navigation unless the stage says otherwise.
	/// hand and tap are out values set to true before the switch so every path assigns them, and
	/// only Day07_Race clears tap.
	/// </summary>
	public cSceneGroup.Group IsFooterHelpTap( enmType tutorial_type , out bool hand , out bool tap ) {
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		cSceneGroup.Group group = cSceneGroup.Group.Navigation;
		hand = true;
		tap = true;
		
		switch( eProgress ) {
		case enmProgress.Day04_Free:			// 5
			// Day04_Free moves the hand to the Doll group only at End.
			group = ( seq == enmSeq.End ) ? cSceneGroup.Group.Doll : cSceneGroup.Group.Navigation;
			break;
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
			group = cSceneGroup.Group.Training;
			break;
		// Matches the Mission hint Proc_Day07_Race creates through ChangeFotterTap with tap false.
		case enmProgress.Day07_Race:			// 8
			group = cSceneGroup.Group.Mission;
			tap = false;
			break;
		}

		return group;
	}
	
	/// <summary>
	/// Returns a byte cast from cScrMenu.cScrSideMenu.TUTORIALSTATE. It starts as ALL, and because
	/// the switch has no default, ALL also covers Init 0, Day58_End and unknown stages.
	/// </summary>
	public byte IsSideMenu()
	{
		byte state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.ALL;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day57_Rating:			// 65
		case enmProgress.Day57_Refresh:			// 66
		case enmProgress.Day57_Helper:			// 67
			state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.NONE_ALL;
			break;

		case enmProgress.Day04_Free:			// 5
			if( seq == enmSeq.End ) {
				state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.SELECT_FAVORITE;
			} else {
				// Before End this stage returns the literal 6 instead of a named state.
				state = 6;
			}
			break;
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
			state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.SELECT_FAVORITE;
			break;
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day14_Race:			// 18
		case enmProgress.Day15_Rating:			// 19
		case enmProgress.Day15_Free:			// 21
		case enmProgress.Day16_Free:			// 22
		case enmProgress.Day17_Free:			// 23
		case enmProgress.Day18_Free:			// 24
		case enmProgress.Day19_Free:			// 25
		case enmProgress.Day20_Free:			// 26
		case enmProgress.Day21_Race:			// 27
		case enmProgress.Day22_Free:			// 28
		case enmProgress.Day23_Free:			// 29
		case enmProgress.Day24_Free:			// 30
		case enmProgress.Day25_Free:			// 31
		case enmProgress.Day26_Free:			// 32
		case enmProgress.Day27_Free:			// 33
		case enmProgress.Day28_Race:			// 34
		case enmProgress.Day29_Rating:			// 35
		case enmProgress.Day29_Free:			// 36
		case enmProgress.Day30_Free:			// 37
		case enmProgress.Day31_Free:			// 38
		case enmProgress.Day32_Free:			// 39
		case enmProgress.Day33_Free:			// 40
		case enmProgress.Day34_Free:			// 41
		case enmProgress.Day35_Race:			// 42
		case enmProgress.Day36_Free:			// 43
		case enmProgress.Day37_Free:			// 44
		case enmProgress.Day38_Free:			// 45
		case enmProgress.Day39_Free:			// 46
		case enmProgress.Day40_Free:			// 47
		case enmProgress.Day41_Free:			// 48
		case enmProgress.Day42_Race:			// 49
		case enmProgress.Day43_Rating:			// 50
		case enmProgress.Day43_Free:			// 51
		case enmProgress.Day44_Free:			// 52
		case enmProgress.Day45_Free:			// 53
		case enmProgress.Day46_Free:			// 54
		case enmProgress.Day47_Free:			// 55
		case enmProgress.Day48_Free:			// 56
		case enmProgress.Day49_Race:			// 57
		case enmProgress.Day50_Free:			// 58
		case enmProgress.Day51_Free:			// 59
		case enmProgress.Day52_Free:			// 60
		case enmProgress.Day53_Free:			// 61
		case enmProgress.Day54_Free:			// 62
		case enmProgress.Day55_Free:			// 63
		case enmProgress.Day56_Race:			// 64
			state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.ALL;
			break;
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day15_Scenario:		// 20
			state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.RANKINFO;
			break;
		// Day57_Last hides the side menu only at step None; other steps keep the initial ALL.
		case enmProgress.Day57_Last:			// 68
			if( seq == enmSeq.None ) {
				state = (byte)cScrMenu.cScrSideMenu.TUTORIALSTATE.NONE_ALL;
			}
			break;
		}
		
		return state;
	}
	
	
	/// <summary>
	/// Only the two special-training stages turn normal training off; every other value, including
	/// unknown ones, keeps it on.
	/// </summary>
	public bool IsNormalTraining() {
		bool normal = true;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;

		switch( eProgress ) {
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day12_RareTraining:	// 16
			normal = false;
			break;
		}

		return normal;
	}

	/// <summary>
	/// Returns true by default. Hard training is closed through Day08_Unlock, except for
	/// Day05_Break and Day06_Free, which fall to the default and allow it.
	/// </summary>
	public bool IsHardTraining() {
		bool hard = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;

		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day08_Unlock:			// 11
			hard = false;
			break;
		default:
			hard = true;
			break;
		}

		return hard;
	}

	/// <summary>
	/// The two stages whose handlers start a menu event on TrainingResultEnd at step None.
	/// </summary>
	public bool IsTrainingToEvent() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day05_Break:
		case enmProgress.Day07_Race:
			check = true;
			break;
		}		
		return check;
	}

	/// <summary>
	/// Stages where leaving training returns to home: the two Day04 stages, Day05_Break and every
	/// race stage from Day07 on except Day08_Race.
	/// </summary>
	public bool IsTrainingToHome() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day04_Event:
		case enmProgress.Day04_Free:
		case enmProgress.Day05_Break:
		case enmProgress.Day07_Race:
		case enmProgress.Day14_Race:
		case enmProgress.Day21_Race:
		case enmProgress.Day28_Race:
		case enmProgress.Day35_Race:
		case enmProgress.Day42_Race:
		case enmProgress.Day49_Race:
		case enmProgress.Day56_Race:
			check = true;
			break;
		}		
		return check;
	}

	/// <summary>
	/// The stages whose handlers act on a Login trigger at step None: Day01_Race, Day05_Break,
	/// Day07_Race, Day08_Race and Day57_Refresh.
	/// </summary>
	public bool IsLoginToEvent() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Race:		// 1
		case enmProgress.Day05_Break:		// 6
		case enmProgress.Day07_Race:		// 8
		case enmProgress.Day08_Race:		// 9
		case enmProgress.Day57_Refresh:		// 66
			check = true;
			break;
		}		
		
		return check;
	}

	
	/// <summary>
	/// Day04_Event always counts. Day04_Free counts until End, but only when check_end is true, so
	/// a caller passing false gets false there.
	/// </summary>
	public bool IsGacha( bool check_end=true ) {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		switch( eProgress ) {
		case enmProgress.Day04_Event:		// 4
			check = true;
			break;
		case enmProgress.Day04_Free:		// 5
			if( seq != enmSeq.End ) {
				check = check_end;
			}
			break;
		}		
		
		return check;
	}

	/// <summary>
	/// Dress composition is closed through Day05_Break (ID 6); unknown values leave it open.
	/// </summary>
	public bool CloseDressComposition() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
			check = true;
			break;
		}		
		return check;
	}

	/// <summary>
	/// The item sale is closed one stage earlier than composition, through Day04_Free (ID 5).
	/// </summary>
	public bool CloseItemSale() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
			check = true;
			break;
		}		
		
		return check;
	}

	/// <summary>
	/// Without list_flag only Day08_Scenario counts; with it, the whole span from Day08_Race to
	/// Day14_Race (IDs 9–18) counts.
	/// </summary>
	public bool IsMainScenario( bool list_flag = false ) {
		bool check = false;
		if( list_flag == false ) {
			enmProgress eProgress = ( enmProgress )GetProgress();
			if( eProgress == enmProgress.Day08_Scenario ) {
				check = true;
			}
		} else {
			enmProgress eProgress = ( enmProgress )GetProgress();
			switch( eProgress ) {
			case enmProgress.Day08_Race:		// 9
			case enmProgress.Day08_Scenario:	// 10
			case enmProgress.Day08_Unlock:		// 11
			case enmProgress.Day08_Free:		// 12
			case enmProgress.Day09_Free:		// 13
			case enmProgress.Day10_Free:		// 14
			case enmProgress.Day11_Free:		// 15
			case enmProgress.Day12_RareTraining:// 16
			case enmProgress.Day13_Free:		// 17
			case enmProgress.Day14_Race:		// 18
				check = true;
				break;
			}
		}
		return check;
	}
	
	
	/// <summary>
	/// Only the Day15_Scenario stage reports a sub scenario.
	/// </summary>
	public bool IsSubScenario() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day15_Scenario:		// 20
			check = true;
			break;
		}		
		
		return check;
	}

	/// <summary>
	/// Returns true by default. The main scenario stays locked through Day08_Race (ID 9).
	/// </summary>
	public bool IsUnlockMainScenario() {
		bool check = true;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
			check = false;
			break;
		}
		
		return check;
	}

	/// <summary>
	/// Returns true by default. Sub scenarios stay locked through Day15_Rating (ID 19).
	/// </summary>
	public bool IsUnlockSubScenario() {
		bool check = true;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day14_Race:			// 18
		case enmProgress.Day15_Rating:			// 19
			check = false;
			break;
		}
		
		return check;
	}


	/// <summary>
	/// Free training days count for the whole stage. Day05_Break counts only from step 1, after
	/// menu event 9000010 has started, and stays true at End.
	/// </summary>
	public bool IsTrainingTop() {
		bool training = false;	

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		switch( eProgress ) {
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day12_RareTraining:	// 16
			training = true;
			break;
		// Step 1 and End of Day05_Break are the steps after the break menu event, when the
		// TrainingTop trigger is expected.
		case enmProgress.Day05_Break:			// 6
			if( seq == enmSeq.Day01_Start_Introduction || seq == enmSeq.End ) {
				training = true;	
			}
			break;
		}
		
		return training;
	}

	/// <summary>
	/// Only Day08_Unlock, the stage whose handler opens the training-unlock slide on TrainingList.
	/// </summary>
	public bool IsTrainingList() {	
		bool training = false;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;

		switch( eProgress ) {
		case enmProgress.Day08_Unlock:			// 11
			training = true;
			break;
		}

		return training;
	}
	
	/// <summary>
	/// 840 is the value of Day08_Free. The raw comparison relies on stage values rising in
	/// walkthrough order, so every later stage, and any larger unknown value, enables it.
	/// </summary>
	public bool IsTapjoyCampainEnable() {
		bool check = false;
			
		uint prog = this.GetProgress();
		if( prog >= 840 ) {
			check = true;
		}

		return check;
	}

	/// <summary>
	/// 5710 is Day57_Rating. The same raw ordering rule applies.
	/// </summary>
	public bool IsEnableNewSeasonBanner() {
		bool check = false;
			
		uint prog = this.GetProgress();
		if( prog >= 5710 ) {
			check = true;
		}

		return check;
	}
	
	/// <summary>
	/// Stamina counts as unlocking only during the three Day08 stages before Day08_Free.
	/// </summary>
	public bool IsStuminaUnlock() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;

		switch( eProgress ) {
		case enmProgress.Day08_Race:				// 9
		case enmProgress.Day08_Scenario:			// 10
		case enmProgress.Day08_Unlock:				// 11
			check = true;
			break;
		}
		return check;
	}
	
	
	/// <summary>
	/// Only Day12_RareTraining restricts training to the rare kind, matching its false result in
	/// IsNormalTraining.
	/// </summary>
	public bool IsRareTrainingOnly() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day12_RareTraining:	// 16
			check = true;
			break;
		}		

		return check;
	}

	/// <summary>
	/// Locked training stays closed through Day14_Race (ID 18).
	/// </summary>
	public bool CloseLockTraining() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day01_Start:			// 0
		case enmProgress.Day01_Race:			// 1
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Event:			// 4
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day07_Race:			// 8
		case enmProgress.Day08_Race:			// 9
		case enmProgress.Day08_Scenario:		// 10
		case enmProgress.Day08_Unlock:			// 11
		case enmProgress.Day08_Free:			// 12
		case enmProgress.Day09_Free:			// 13
		case enmProgress.Day10_Free:			// 14
		case enmProgress.Day11_Free:			// 15
		case enmProgress.Day12_RareTraining:	// 16
		case enmProgress.Day13_Free:			// 17
		case enmProgress.Day14_Race:			// 18
			check = true;
			break;
		}		
		return check;
	}

	/// <summary>
	/// The free days whose handlers toggle the Training footer hint, plus Day08_Unlock.
	/// </summary>
	public bool IsNormalTrainingHelpTap() {	
		bool check = false;
			
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day06_Free:			// 7
		case enmProgress.Day08_Unlock:			// 11
			check = true;
			break;
		}		
		
		return check;
	}

	/// <summary>
	/// Only Day05_Break, whose handler opens the break slide on TrainingTop.
	/// </summary>
	public bool IsHardTrainingHelpTap() {	
		bool check = false;
			
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day05_Break:		// 6
			check = true;
			break;
		}		
		
		return check;
	}
	
	/// <summary>
	/// Training list help runs from Day02_Free to Day05_Break, skipping Day04_Event.
	/// </summary>
	public bool IsTrainingListHelpTap() {	
		bool check = false;
			
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day02_Free:			// 2
		case enmProgress.Day03_Free:			// 3
		case enmProgress.Day04_Free:			// 5
		case enmProgress.Day05_Break:			// 6
			check = true;
			break;
		}		
		
		return check;
	}

	/// <summary>
	/// Day07_Race counts for the whole stage. Day57_Refresh counts only at step 2, between the
	/// final-rating slide and the MissionTop call that moves it to 3.
	/// </summary>
	public bool IsMissionTop() {	
		bool check = false;
			
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day07_Race:			// 8
			check = true;
			break;
		case enmProgress.Day57_Refresh:			// 66
			if( seq == enmSeq.Day04_Event_Gacha ) {
				check = true;
			}
			break;
		}		
		return check;
	}

	/// <summary>
	/// True at Day01_Race step 1 or End, or anywhere in Day07_Race.
	/// </summary>
	public bool IsMissionHelpTap() {
		return IsFirstRace() || IsSecondRace();
	}


	/// <summary>
	/// The doll-top hint is active at Day04_Free step 2, named here by value as Day04_Event_Gacha;
	/// that step is set when the TutorialInfo8 dialog starts.
	/// </summary>
	public bool IsDollTop() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day04_Free:			// 5
			if( seq == enmSeq.Day04_Event_Gacha ) {
				check = true;
			}
			break;
		}		
		return check;
	}
	
	/// <summary>
	/// Step 3 of Day04_Free, set by a DressUpToSelect trigger while the doll hint is up.
	/// </summary>
	public bool IsDressSelect() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day04_Free:			// 5
			if( seq == enmSeq.Day04_Free_DressUpToSelect ) {
				check = true;
			}
			break;
		}		
		return check;
	}

	/// <summary>
	/// Step 4 of Day04_Free, set by a DressSelected trigger; a DressDecide trigger then ends the
	/// stage.
	/// </summary>
	public bool IsDressDecide() {
		bool check = false;
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day04_Free:			// 5
			if( seq == enmSeq.Day04_Free_DressDecide ) {
				check = true;
			}
			break;
		}		
		return check;
	}

	/// <summary>
	/// IsDressUpHelpTap forwards here, so both help taps follow IsDollTop.
	/// </summary>
	public bool IsDollTopHelpTap() {	
		return IsDollTop();
	}
	
	public bool IsDressUpHelpTap() {	
		return IsDollTopHelpTap();
	}

	/// <summary>
	/// True for the whole helper dialog stage.
	/// </summary>
	public bool IsHelper()
	{
		bool check = false;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day57_Helper:			// 67
			check = true;
			break;
		}
		
		return check;
	}

	/// <summary>
	/// True at Day57_Helper step 5, reached when the TutorialInfo5 dialog's replay moves step 4 to
	/// 5. The next PlayTutorial call in this stage sets End.
	/// </summary>
	public bool IsHelperChangeOK() {
		bool check = false;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		switch( eProgress ) {
		case enmProgress.Day57_Helper:			// 67
			if( seq == enmSeq.Day57_Refresh_Saving_Memories ) {
				check = true;
			}
			break;
		}

		return check;
	}


	/// <summary>
	/// Both rating stages; Proc_Day15_Rating and Proc_Day57_Rating wait for a SequenceRating
	/// trigger.
	/// </summary>
	public bool IsSequenceRating() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		switch( eProgress ) {
		case enmProgress.Day15_Rating:		// 19
		case enmProgress.Day57_Rating:		// 65
			check = true;
			break;
		}
		
		return check;
	}

	/// <summary>
	/// At the start of Day57_Refresh (step 0, named Bring_Event), returns an action that starts
	/// co_GetEndFinalRatingEvent. That coroutine later calls PlayTutorial(RandomEvent), which
	/// Proc_Day57_Refresh turns into menu event 9000016 and step 1. The action is null whenever the
	/// result is false.
	/// </summary>
	public bool IsEndFinalRatingEvent( out System.Action action ) {
		bool check = false;

		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		action = null;
		
		switch( eProgress ) {
		case enmProgress.Day57_Refresh:		// 66
			if( seq == enmSeq.Day57_Refresh_Bring_Event ) {
				action = delegate() {
					StartCoroutine(co_GetEndFinalRatingEvent());
				};
				check = true;
			}
			break;
		}

		return check;
	}

	/// <summary>
	/// Step 4 of Day57_Refresh, named here by value as Day04_Free_DressDecide, is set when the
	/// firstVS slide opens on Home at step 3.
	/// </summary>
	public bool IsVsEndSlide() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );
		
		switch( eProgress ) {
		case enmProgress.Day57_Refresh:		// 66
			if( seq == enmSeq.Day04_Free_DressDecide ) {
				check = true;
			}
			break;
		}
		
		return check;

	}

	/// <summary>
	/// Steps 5 and 6 of Day57_Refresh: memories saved but slide not yet shown, then slide shown but
	/// event 9000018 not yet started.
	/// </summary>
	public bool IsFirstMemories() {
		bool check = false;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		switch( eProgress ) {
		case enmProgress.Day57_Refresh:		// 66
			if( seq == enmSeq.Day57_Refresh_Before_Event || seq == enmSeq.Day57_Refresh_Saving_Memories ) {
				check = true;
			}
			break;
		}
		
		return check;
	}
	
	/// <summary>
	/// Returns a coroutine for the caller to run, or null when nothing is due. Only Day15_Scenario
	/// at step 0 (Day15_Scenario_Rating equals None) returns co_GetFirstInterimRatingEvent. Calling
	/// an iterator method does not run its body, so the PlayTutorial inside it waits until the
	/// caller starts the coroutine.
	/// </summary>
	public IEnumerator CheckRoutine() {
		IEnumerator rutine = null;
		
		uint prog = GetProgress();
		enmProgress eProgress = ( enmProgress )prog;
		enmSeq seq = GetProgressSeq( prog );

		Debug.Log( "!! SEQ = "+ seq.ToString() +" !!");

		switch( eProgress ) {
		case enmProgress.Day15_Scenario:		// 20
			if( seq == enmSeq.Day15_Scenario_Rating ) {
				rutine = co_GetFirstInterimRatingEvent();
			}
			break;
		}
		
		return rutine;
	}


	/// <summary>
	/// Triggers a screen reports to PlayTutorial. Members count up from Comic = 0, and None = -1
	/// means no trigger. Each handler compares the trigger with what its current step expects and
	/// ignores everything else.
	/// </summary>
	public enum enmType : int {
		None = -1,
		Comic = 0,
		Login,
		UserName,
		
		Home,
		
		TrainingTop,
		TrainingList,
		TrainingResult,
		TrainingResultEnd,
		
		MissionTop,
		SkilCustom,
		Race,
		RaceResult,
		
		RandomEvent,
		RandomEventEnd,
		
		MainScenario,
		SubScenario,
		
		SequenceRating,
		Refresh,
		
		Helper,
		
		Gacha,
		
		DollTop,

		DressUpToSelect,
		DressSelected,
		DressDecide,
		
		SavingMemories,
	}
	
	
	/// <summary>
	/// Signature shared by every Proc_ handler: the raw stage value, which is also the grid key,
	/// the current step, and the trigger.
	/// </summary>
	delegate void ProgressProc( uint progress , enmSeq seq , enmType tutorial_type );

	/// <summary>
	/// Dispatch entry point. It looks up the stage ID and runs the handler at that index; a null
	/// entry means the stage has no scripted steps. Handlers start coroutines, dialogs and scenario
	/// callbacks that call back into PlayTutorial later, so this is re-entered several times per
	/// stage.
	/// </summary>
	public void PlayTutorial( enmType tutorial_type ) {
		// Rebuilt on each call. Its 70 entries match c_progress_tbl, each handler sits at its
		// stage's ID, and nulls fill the IDs with no handler.
		ProgressProc[] procs = new ProgressProc[] {
			Proc_Day01_Start,				// 0
			Proc_Day01_Race,				// 1
			Proc_Day02_Free,				// 2
			Proc_Day03_Free,				// 3
			Proc_Day04_Event,				// 4
			Proc_Day04_Free,				// 5
			Proc_Day05_Break,				// 6
			Proc_Day06_Free,				// 7
			Proc_Day07_Race,				// 8
			Proc_Day08_Race,				// 9
			Proc_Day08_Scenario,			// 10
			Proc_Day08_Unlock,				// 11
			null, null, null, null,			// 12 - 15
			Proc_Day12_RareTraining,		// 16
			null, null,						// 17 - 18
			Proc_Day15_Rating,				// 19
			Proc_Day15_Scenario,			// 20
			Proc_Day15_Free,				// 21
			null, null, null, null, null, null,	// 22 - 27
			Proc_Day22_Free,				// 28
			null, null, null, null, null, null, null, null, null,	// 29 - 37
			null, null, null, null, null, null, null, null, null,	// 38 - 46
			null, null, null, null, null, null, null, null, null,	// 47 - 55
			null, null, null, null, null, null, null, null, null,	// 56 - 64
			Proc_Day57_Rating,				// 65
			Proc_Day57_Refresh,				// 66
			Proc_Day57_Helper,				// 67
			Proc_Day57_Last,				// 68
			null,							// 69
		};

		// Stage and step are read once before dispatch, so the handler and the tracking event both
		// see the values as they were when the call began.
		uint prog = GetProgress();
		int prog_id = GetProgressID( prog );
		enmSeq seq = GetProgressSeq( prog );

		Debug.Log( "PlayTutorial progress = "+ prog.ToString());
		Debug.Log( "PlayTutorial seq = "+ seq.ToString());

		// ID -1 (a value not in the table and not 0) goes to the log branch. A null entry passes
		// without logging or tracking.
		if( prog_id > -1 && prog_id < procs.Length ) {
			if( procs[ prog_id ] != null ) {
				procs[ prog_id ]( prog , seq , tutorial_type );
				enmProgress eProgress = ( enmProgress )prog;
				// Tracking fires only when a handler ran. It reports the step from before the
				// handler changed it, using the step's enum name.
				TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.Tutorial , "Progress" , eProgress.ToString() + "-" + seq.ToString() , null , 1 );
			}
		} else {
			Debug.Log( "ProgressProc Out Of Range : progress_id = "+ prog_id.ToString());
		}
	}

	/// <summary>
	/// Runs for Day01_Start and also for Init 0. Step 0 opens StartComic and moves to step 1; the
	/// next call loads conditional scenario 9000000, starts it on the Doll group's DollChangeMenu
	/// and marks End. Neither step checks the trigger type.
	/// </summary>
	void Proc_Day01_Start( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == enmSeq.Day01_Start_Init ) {
			cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home , "StartComic" , false , true );
			SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , 9000000 );
			cScenarioManager.Instance.StartEventScenario( cSceneGroup.Group.Doll , "DollChangeMenu" );
			SetProgressSeq( cTutorial.enmSeq.End , progress );
		}
	}
	
	/// <summary>
	/// Step None waits for a Login trigger. The scenario's end callback starts the Header and
	/// Footer scenes and selects the Mission footer button. At step 1 only a Race trigger opens the
	/// firstRace slide and ends the stage.
	/// </summary>
	void Proc_Day01_Race( uint progress , enmSeq seq , enmType tutorial_type ) {
		
		if( seq == enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.Login ) {
				cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , 9000008 );
				cScenarioManager.Instance.StartEventScenario( false , null , delegate() {
					cSceneLoader smn = cSceneLoader.GetMan();
					smn.StartScene( cSceneGroup.Group.Navigation , "Header" , false );
					smn.StartScene( cSceneGroup.Group.Navigation , "Footer" , false );
					cScrNavigation.SelectFooterButton( cSceneGroup.Group.Mission );
				});
				// The step moves to 1 straight away rather than in the callback, so a repeat Login
				// while the scenario plays does nothing.
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction && tutorial_type == cTutorial.enmType.Race ) {
			FirstOpenTutorial( "firstRace" , false );
			SetProgressSeq( cTutorial.enmSeq.End , progress );
		}
	}

	/// <summary>
	/// Step 0 (EndEvent) waits for RaceResult and plays the lose scenario chosen by
	/// GetRaceLoseEventId; its end callback returns to the menu and flushes scenes. InitStatus
	/// pre-sets this stage to End, which skips that step. At End only the Training footer hint is
	/// toggled: shown on Home, removed on TrainingTop.
	/// </summary>
	void Proc_Day02_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == enmSeq.Day02_Free_EndEvent ) {
			if( tutorial_type == enmType.RaceResult ) {
				cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , GetRaceLoseEventId() );
				cScenarioManager.Instance.StartEventScenario( false , null , delegate() {
					cScrMenu.ChangeScene();
					cSceneLoader.GetMan().FlushAllScene();
				});
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		} else if( seq == cTutorial.enmSeq.End ) {
			ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
		}
	}

	/// <summary>
	/// Free day with no steps; every call only toggles the Training hint.
	/// </summary>
	void Proc_Day03_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
		ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
	}

	/// <summary>
	/// Step None plus Home opens the random-event slide, sets step 1, and replays Home once the
	/// slide closes. Step 1 plus Home shows TutorialInfo1 and moves to step 2. At step 2 the hint
	/// goes on the Gacha footer button for Home and comes off for a Gacha trigger.
	/// </summary>
	void Proc_Day04_Event( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				FirstOpenTutorial( "firstRandomEvent" , false );
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
				base.StartCoroutine( co_WaitSlide( enmType.Home ) );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
				// The step is set before the dialog opens because the dialog's OK replays Home,
				// and that replay must land on step 2.
				StartDialog( "TutorialInfo1" , tutorial_type , true , true );
			}
		} else if( seq == cTutorial.enmSeq.Day04_Event_Gacha ) {
			ChangeFotterTap( cSceneGroup.Group.Gacha , tutorial_type , enmType.Home , enmType.Gacha , true , true );
			
		}
	}

	/// <summary>
	/// First gacha and dress-up. Gacha at None returns to the menu, removes the Gacha hint and sets
	/// step 1; Home at 1 shows TutorialInfo8 and sets step 2. At step 2 Home adds the Doll hint,
	/// DollTop removes it and DressUpToSelect sets step 3. DressSelected sets step 4, and
	/// DressDecide returns to the menu and ends the stage. At End the Training hint is toggled.
	/// InitStatus starts this stage at step 1.
	/// </summary>
	void Proc_Day04_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.Gacha ) {
				cScrMenu.ChangeScene();
				cScrNavigation.DeleteFotterButtonHelp( cSceneGroup.Group.Gacha );
				SetProgressSeq( enmSeq.Day01_Start_Introduction , progress );
			}
		
		} else if( seq == enmSeq.Day01_Start_Introduction ) {

			if( tutorial_type == enmType.Home ) {
				SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
				StartDialog( "TutorialInfo8" , tutorial_type , true , false );
			}
		} else if( seq == enmSeq.Day04_Event_Gacha ) {

			// Home and DollTop both go through ChangeFotterTap, which creates the hint for Home
			// and deletes it for DollTop.
			if( tutorial_type == enmType.Home ) {
				ChangeFotterTap( cSceneGroup.Group.Doll , tutorial_type , enmType.Home , enmType.DollTop , true , true );
			} else if( tutorial_type == enmType.DollTop ) {
				ChangeFotterTap( cSceneGroup.Group.Doll , tutorial_type , enmType.Home , enmType.DollTop , true , true );
			} else if( tutorial_type == enmType.DressUpToSelect ) {
				SetProgressSeq( cTutorial.enmSeq.Day04_Free_DressUpToSelect , progress );
			}

		} else if( seq == enmSeq.Day04_Free_DressUpToSelect ) {

			if( tutorial_type == enmType.DressSelected ) {
				SetProgressSeq( cTutorial.enmSeq.Day04_Free_DressDecide , progress );
			}

		} else if( seq == enmSeq.Day04_Free_DressDecide ) {

			if( tutorial_type == enmType.DressDecide ) {
				cScrMenu.ChangeScene();
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}

		} else if( seq == enmSeq.End ) {
			ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );

		}
	}

	/// <summary>
	/// Step None waits for TrainingResultEnd or Login, then starts menu event 9000010 and sets step
	/// 1. At End only the Training hint keeps toggling.
	/// </summary>
	void Proc_Day05_Break( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.TrainingResultEnd || tutorial_type == cTutorial.enmType.Login ) {
				StartMenuEvent( 9000010);
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			// The hint is toggled before the TrainingTop test, so the same TrainingTop call
			// removes the hint and then opens the firstBreak slide and ends the stage.
			ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
			
			if( tutorial_type == cTutorial.enmType.TrainingTop ) {
				FirstOpenTutorial( "firstBreak" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		} else if( seq == cTutorial.enmSeq.End ) {
			ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
		}
	}

	void Proc_Day06_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
		ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
	}


	/// <summary>
	/// Same shape for the second race, with menu event 9000011. At step 1 the Mission hint toggles
	/// without a tap animation and SkilCustom opens firstSkill, setting step 2. At step 2 the hint
	/// keeps toggling until a Race trigger ends the stage.
	/// </summary>
	void Proc_Day07_Race( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.TrainingResultEnd || tutorial_type == cTutorial.enmType.Login ) {
				StartMenuEvent( 9000011);
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			}

		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			ChangeFotterTap( cSceneGroup.Group.Mission , tutorial_type , enmType.Home , enmType.MissionTop , true , false );

			if( tutorial_type == enmType.SkilCustom ) {
				FirstOpenTutorial( "firstSkill" , false );
				SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
			}

		} else if( seq == cTutorial.enmSeq.Day04_Event_Gacha ) {
			ChangeFotterTap( cSceneGroup.Group.Mission , tutorial_type , enmType.Home , enmType.MissionTop , true , false );

			if( tutorial_type == cTutorial.enmType.Race ) {
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// RaceResult, Home or Login at step None plays the win scenario from GetRaceWinEventId and
	/// sets step 1 at once, so later calls are ignored.
	/// </summary>
	void Proc_Day08_Race( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.RaceResult || tutorial_type == cTutorial.enmType.Home || tutorial_type == cTutorial.enmType.Login ) {
				cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , GetRaceWinEventId() );
				cScenarioManager.Instance.StartEventScenario( false , null , delegate() { 
					cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Common , "UserNameRegist" , false , true);
					// End is written inside the callback, so the stage stays at step 1 until the
					// scenario finishes and UserNameRegist opens.
					SetProgressSeq( cTutorial.enmSeq.End , progress );
					cSceneLoader.GetMan().FlushAllScene();
				});
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			}
		}
	}

	/// <summary>
	/// While the step is None, every call sends the three tutorial-completion analytics events
	/// before the trigger is checked. A UserName trigger then shows the eye-catch, returns to the
	/// menu and ends the stage, so later calls no longer send them.
	/// </summary>
	void Proc_Day08_Scenario( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			FoxInterface.SendLTV_TutorialClear ();
			AdtechInterface.AdtechTutorial ();
			TapjoyContentController.TrackEvent (TapjoyContentController.TrackCategory.Tutorial, "Complete(Give a Name)", "Complete Count", null, 1);
			if( tutorial_type == cTutorial.enmType.UserName ) {
				cScrEyeCatch.StartScene();
				cScrMenu.ChangeScene();
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Main-scenario unlock. Home at None opens the slide, sets step 1 and replays Home after it
	/// closes; Home at step 1 puts up the Training hint and sets step 2. At step 2 Home and
	/// TrainingTop keep toggling the hint, and TrainingList opens firstTrainingUnlock and ends the
	/// stage. At End the toggling continues.
	/// </summary>
	void Proc_Day08_Unlock( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				FirstOpenTutorial( "firstMainScenario" , false );
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
				base.StartCoroutine( co_WaitSlide( enmType.Home ) );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
				
				SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day04_Event_Gacha ) {
			if( tutorial_type == cTutorial.enmType.Home || tutorial_type == cTutorial.enmType.TrainingTop ) {
				ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
			} else if( tutorial_type == cTutorial.enmType.TrainingList ) {
				FirstOpenTutorial( "firstTrainingUnlock" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		} else if( seq == cTutorial.enmSeq.End ) {
			if( tutorial_type == cTutorial.enmType.Home || tutorial_type == cTutorial.enmType.TrainingTop ) {
				ChangeFotterTap( cSceneGroup.Group.Training , tutorial_type , enmType.Home , enmType.TrainingTop , true , true );
			}
		}
	}

	/// <summary>
	/// One-shot slide on the first TrainingTop trigger; the stage ends as the slide opens.
	/// </summary>
	void Proc_Day12_RareTraining( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.TrainingTop ) {
				FirstOpenTutorial( "firstRareTraining" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// SequenceRating at step None plays conditional scenario 9000013 with no end callback and ends
	/// the stage at once.
	/// </summary>
	void Proc_Day15_Rating( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.SequenceRating ) {
				cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , 9000013 );
				cScenarioManager.Instance.StartEventScenario( false , null , null );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Either trigger ends the stage. Only RandomEventEnd, which co_GetFirstInterimRatingEvent
	/// sends, shows the interim-rating slide; a Home that arrives first ends the stage without it.
	/// </summary>
	void Proc_Day15_Scenario( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.RandomEventEnd ) {
				FirstOpenTutorial( "firstInterimRating" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			} else if( tutorial_type == cTutorial.enmType.Home ) {
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Logs the step as an integer, then a Home trigger at None opens firstSubScenario and ends the
	/// stage.
	/// </summary>
	void Proc_Day15_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
		Debug.Log( "SEQ = "+ (( int )seq).ToString() );
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				FirstOpenTutorial( "firstSubScenario" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Has no steps. PlayTutorial still sends its tracking event for this stage because the procs
	/// entry is not null.
	/// </summary>
	void Proc_Day22_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
	}

	void Proc_Day43_Free( uint progress , enmSeq seq , enmType tutorial_type ) {
	}
	
	/// <summary>
	/// SequenceRating at None plays scenario 9100001. When it ends, LifeSpanEnd in the Doll group
	/// closes and the final rating screen opens. End is set straight away, not in the callback.
	/// </summary>
	void Proc_Day57_Rating( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.SequenceRating ) {
				cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , 9100001);
				cScenarioManager.Instance.StartEventScenario( false , null , delegate() {
					cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Doll , "LifeSpanEnd" , false );
					cScrFinalRating.ChangeScene();
				} );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Steps by number: 0→1 on RandomEvent or Login (menu event 9000016); 1→2 on Home
	/// (firstFinalRating slide, Home replayed after it); at 2 Home restarts the menu UI and
	/// MissionTop sets 3; 3→4 on Home (firstVS slide, replay); 4→5 on Home (memories flag); 5→6 on
	/// SavingMemories (firstMemories slide); 6→7 on Home (event 9000018); 7→8 on Home; 8→End on
	/// Refresh (firstRefresh slide).
	/// </summary>
	void Proc_Day57_Refresh( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == cTutorial.enmSeq.None ) {
			if( tutorial_type == cTutorial.enmType.RandomEvent || tutorial_type == cTutorial.enmType.Login ) {
				StartMenuEvent( 9000016 , false , null );
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				SingletonBehaviour<cTutorial>.Instance.FirstOpenTutorial( "firstFinalRating" , false );
				SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
				base.StartCoroutine( co_WaitSlide( enmType.Home ) );
			}
		} else if( seq == cTutorial.enmSeq.Day04_Event_Gacha ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				// The menu object or its component may be missing; then nothing restarts, and the
				// step stays 2 until MissionTop.
				GameObject hObj = cScrMenu.GetSceneObject();
				if( hObj != null ) {
					cScrMenu menu = hObj.GetComponent<cScrMenu>();
					if( menu != null ) {
						menu.StartMenuUI();
					}
				}

			} else if( tutorial_type == cTutorial.enmType.MissionTop ) {
				SetProgressSeq( cTutorial.enmSeq.Day04_Free_DressUpToSelect , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day04_Free_DressUpToSelect ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				SingletonBehaviour<cTutorial>.Instance.FirstOpenTutorial( "firstVS" , false );
				SetProgressSeq( cTutorial.enmSeq.Day04_Free_DressDecide , progress );
				base.StartCoroutine( co_WaitSlide( enmType.Home ) );
			}
		} else if( seq == cTutorial.enmSeq.Day04_Free_DressDecide ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				// Stores a true MEMORIES_SAVE flag in temporary storage. If no storage instance
				// exists, the step still advances to 5.
				cTemporaryStorage temp = SingletonFactory<cTemporaryStorage>.getInstance ();
				if( temp != null ) {
					temp.Save( Common.Game.Const.eTemporaryStorage.MEMORIES_SAVE , true );
				}
				SetProgressSeq( cTutorial.enmSeq.Day57_Refresh_Saving_Memories , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day57_Refresh_Saving_Memories ) {
			if( tutorial_type == cTutorial.enmType.SavingMemories ) {
				SingletonBehaviour<cTutorial>.Instance.FirstOpenTutorial( "firstMemories" , false );
				SetProgressSeq( cTutorial.enmSeq.Day57_Refresh_Before_Event , progress );
			}

		} else if( seq == cTutorial.enmSeq.Day57_Refresh_Before_Event ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				// Step 7 is written right after the event starts. When the end callback's Home
				// replay finds step 7, it moves to 8, ready for the Refresh trigger.
				StartMenuEvent( 9000018 , false , delegate(){
					PlayTutorial( cTutorial.enmType.Home );
				} );
				SetProgressSeq( cTutorial.enmSeq.Day57_Refresh_Before_Event_Wait , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day57_Refresh_Before_Event_Wait ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				SetProgressSeq( cTutorial.enmSeq.Day57_Refresh_Select , progress );
			}
		} else if( seq == cTutorial.enmSeq.Day57_Refresh_Select ) {
			if( tutorial_type == cTutorial.enmType.Refresh ) {
				FirstOpenTutorial( "firstRefresh" , false );
				SetProgressSeq( cTutorial.enmSeq.End , progress );
			}
		}
	}

	/// <summary>
	/// Three dialogs chained through their retry replays. Home at None shows TutorialInfo3 and sets
	/// step 1; its OK replays Home, so step 1 shows TutorialInfo4 and sets step 2, and step 2 shows
	/// TutorialInfo5 and jumps to step 4. That dialog's replay moves 4 to 5, where IsHelperChangeOK
	/// is true, and the next call ends the stage.
	/// </summary>
	void Proc_Day57_Helper( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == enmSeq.None ) {
			if( tutorial_type == enmType.Home ) {
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
				StartDialog( "TutorialInfo3" , tutorial_type , true , true );
			}
		} else if( seq == enmSeq.Day01_Start_Introduction ) {
			// After the first step the trigger type is not checked, so the dialog's Home replay is
			// enough to advance.
			SetProgressSeq( cTutorial.enmSeq.Day04_Event_Gacha , progress );
			StartDialog( "TutorialInfo4" , tutorial_type , true , true );
		} else if( seq == cTutorial.enmSeq.Day04_Event_Gacha ) {
			SetProgressSeq( cTutorial.enmSeq.Day04_Free_DressDecide , progress );
			StartDialog( "TutorialInfo5" , tutorial_type , true , true );
		} else if( seq == cTutorial.enmSeq.Day04_Free_DressDecide ) {
			SetProgressSeq( cTutorial.enmSeq.Day57_Refresh_Saving_Memories , progress );
		} else if( seq == cTutorial.enmSeq.Day57_Refresh_Saving_Memories ) {
			SetProgressSeq( cTutorial.enmSeq.End , progress );
		}
	}
	
	/// <summary>
	/// Home at None opens the goals slide and replays Home after it. The second Home restarts the
	/// menu UI, ends the stage so IsEnd becomes true, starts the new-season notice and sends the
	/// final completion event.
	/// </summary>
	void Proc_Day57_Last( uint progress , enmSeq seq , enmType tutorial_type ) {
		if( seq == enmSeq.None ) {
			if( tutorial_type == enmType.Home ) {

				FirstOpenTutorial( "firstGoals" , false );
				SetProgressSeq( cTutorial.enmSeq.Day01_Start_Introduction , progress );
				base.StartCoroutine( co_WaitSlide( enmType.Home ) );
			}
		} else if( seq == cTutorial.enmSeq.Day01_Start_Introduction ) {
			if( tutorial_type == cTutorial.enmType.Home ) {
				GameObject hObj = cScrMenu.GetSceneObject();
				if( hObj != null ) {
					cScrMenu menu = hObj.GetComponent<cScrMenu>();
					if( menu != null ) {
						menu.StartMenuUI();
					}
				}
				SetProgressSeq( cTutorial.enmSeq.End , progress );

				// The notice coroutine first waits for any open HelperSelect scene to close.
				base.StartCoroutine( co_NotfyNewSeason() );
				
				TapjoyContentController.TrackEvent (TapjoyContentController.TrackCategory.Tutorial, "Complete(Tutorial End)", "Complete Count", null, 1);
			}
		}
	}
	
	/// <summary>
	/// Loads a conditional scenario by id and plays it as a menu event, passing endAction on as the
	/// last argument.
	/// </summary>
	private void StartMenuEvent( int id , bool post = false , System.Action endAction=null ) {
		cScenarioManager.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Conditional , id );
		cScenarioManager.Instance.StartMenuEventScenario( false , null , endAction );
	}

	/// <summary>
	/// Waits for the slide view to appear, because StartSlideView may not make it active at once,
	/// then for it to close, and replays the trigger so the handler continues at the step it set
	/// before the slide opened. Handlers call this only after FirstOpenTutorial with bSave false,
	/// which always starts the slide.
	/// </summary>
	private IEnumerator co_WaitSlide( enmType tutorial_type ) {
		while( !cScrSlideView.IsActiveSlideView ) {
			yield return null;
		}

		while( cScrSlideView.IsActiveSlideView ) {
			yield return null;
		}

		PlayTutorial( tutorial_type );
	}

	/// <summary>
	/// Back-key variant: start runs once the slide is up, end runs after it closes, and either may
	/// be null.
	/// </summary>
	private IEnumerator co_WaitSlide( System.Action start , System.Action end ) {
		while( !cScrSlideView.IsActiveSlideView ) {
			yield return null;
		}

		if( start != null ) {
			// One extra frame passes between the slide appearing and start running.
			yield return null;
			start();
		}

		while( cScrSlideView.IsActiveSlideView ) {
			yield return null;
		}

		if( end != null ) {
			end();
		}
	}    
	
	/// <summary>
	/// Avoids stacking OK dialogs: it shows the dialog at once when none is active, and otherwise
	/// defers it through co_StartDialog.
	/// </summary>
	private void StartDialog( string text , enmType type , bool retry ,  bool isEnableEffect = false )
	{
		if( !cScrCommon.IsActiveDialogOK() ) {
			SetDialog( text , type , retry , isEnableEffect );
		} else {
			base.StartCoroutine( co_StartDialog( text , type , retry , isEnableEffect ) );
		}
	}

	/// <summary>
	/// Polls every frame until the current OK dialog closes, then shows this one.
	/// </summary>
	private IEnumerator co_StartDialog( string text , enmType type , bool retry , bool isEnableEffect )
	{
		while( cScrCommon.IsActiveDialogOK() ) {
			yield return null;
		}

		SetDialog( text , type , retry , isEnableEffect );
	}

	/// <summary>
	/// Looks up the text set by key and passes entries 1 and 2 to the dialog. With retry set, the
	/// action given to ShowDialogOK replays PlayTutorial with the same trigger, which is how
	/// Day04_Event, Day04_Free and Day57_Helper advance after a dialog. With no text manager, no
	/// dialog is shown and nothing replays.
	/// </summary>
	private void SetDialog( string text , enmType type , bool retry , bool isEnableEffect ) {
		cMenuTextManager manager = cMenuTextManager.GetManager();
		if( manager != null ) {
			string[] texts = manager.GetMenuTexts( text );
			if( texts == null ) {
				// A missing text set becomes three empty strings so indices 1 and 2 exist.
				texts = new string[] { "" ,"" ,"" };
			}
			cScrCommon.ShowDialogOK( texts[ 1 ] , texts[ 2 ] , ""
			                         , null 
			                         , new System.Action( () => {
				if( retry ) {
					PlayTutorial( type );
				}
				
			} )
			                         , 1 );
		}
	}

	/// <summary>
	/// Waits while HelperSelect is open, loads the NewSeason menu texture, shows the notice, and
	/// waits for its object to become active and then inactive before freeing the texture. If no
	/// notice object comes back, the texture is freed at once.
	/// </summary>
	private System.Collections.IEnumerator co_NotfyNewSeason() {
		while( cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Friend , "HelperSelect" ) ) {
			yield return null;
		}

		cAtlasManager manager = cAtlasManager.GetManager();
		if( manager != null ) {
			manager.SetMenuTexture( cAtlasManager.eSceneType.NewSeason );
		}

		GameObject obj = cScrNavigation.NotfyNewSeason();
		if( obj != null ) {
			while( !obj.activeSelf ) {
				yield return null; 
			}
			while( obj.activeSelf ) {
				yield return null; 
			}
		}
		if( manager != null ) {
			manager.DeleteTexture(cAtlasManager.eSceneType.NewSeason);
		}
	}


	/// <summary>
	/// Hint toggle: creates the footer help on group when the trigger equals from_tutorial_type,
	/// deletes it when it equals to_tutorial_type, and does nothing for any other trigger. Callers
	/// pass Home as the source and the screen the hint leads to as the target.
	/// </summary>
	private void ChangeFotterTap ( cSceneGroup.Group group , enmType tutorial_type , enmType from_tutorial_type , enmType to_tutorial_type ,
		bool hand , bool tap ) {
		if ( tutorial_type == from_tutorial_type ) {
			cScrNavigation.CreateFotterButtonHelp ( group , hand , tap );
		} else if ( tutorial_type == to_tutorial_type ) {
			cScrNavigation.DeleteFotterButtonHelp ( group );
		}
	}  
	
	/// <summary>
	/// Linear search of c_progress_tbl, so 830 returns 11.
	/// </summary>
	private int GetProgressID( uint prog ) {
		for( int i=0;i<c_progress_tbl.Length;i++) {
			if( prog == (uint)c_progress_tbl[ i ] ) {
				return i;
			}
		}

		// Init 0 is not in the table but maps to ID 0, so it shares Day01_Start's handler. Any
		// other missing value logs and returns -1.
		if( prog == 0 ) {
			return 0;
		}

		Debug.Log( "Progress No ID : prog = "+ prog.ToString());
		return -1;
	}

	/// <summary>
	/// Splits the stage into grid indices, so 5740 gives [57,40]. A value whose quotient or
	/// remainder reaches 64 reads as None without touching the grid.
	/// </summary>
	private cTutorial.enmSeq GetProgressSeq( uint prog ) {
		uint i = prog / 100;
		uint oft = ( prog % 100 );
		if(  i < c_prog_seq_max && oft < c_prog_seq_max ) {
			return m_prog_seq[ i , oft ];
		}
		return cTutorial.enmSeq.None;
	}

	/// <summary>
	/// Uses the same split. Out-of-range stages are not stored, so their step always reads back as
	/// None.
	/// </summary>
	private void SetProgressSeq( cTutorial.enmSeq seq , uint prog ) {
		uint i = prog / 100;
		uint oft = ( prog % 100 );
		if(  i < c_prog_seq_max && oft < c_prog_seq_max ) {
			m_prog_seq[ i , oft ] = seq;
		}
	}

	/// <summary>
	/// The character number is DollModelNo / 100 with integer division, or 1 when there is no main
	/// doll. The result is 9000012 + char*1000, so model 305 gives character 3 and event 9003012.
	/// </summary>
	private int GetRaceWinEventId()
	{
		cMenuDoll doll = cDollUtl.GetMainDoll();
		int char_id = 1;
		if( doll != null ) {
			char_id = doll.ParamInfo.DollModelNo / 100;
		}
		return 9000012 + char_id * 1000;
	}

	/// <summary>
	/// Same rule with base 9000009, so a missing doll gives 9001009.
	/// </summary>
	private int GetRaceLoseEventId()
	{
		cMenuDoll doll = cDollUtl.GetMainDoll();
		int char_id = 1;
		if( doll != null ) {
			char_id = doll.ParamInfo.DollModelNo / 100;
		}
		return 9000009 + char_id * 1000;
	}

	/// <summary>
	/// Same rule with base 9000007, so model 205 gives 9002007.
	/// </summary>
	private int GetLastEventId()
	{
		cMenuDoll doll = cDollUtl.GetMainDoll();
		int char_id = 1;
		if( doll != null ) {
			char_id = doll.ParamInfo.DollModelNo / 100;
		}
		return 9000007 + char_id * 1000;
	}

	/// <summary>
	/// Same rule with base 9000017, so a missing doll gives 9001017.
	/// </summary>
	private int GetVsEventId()
	{
		cMenuDoll doll = cDollUtl.GetMainDoll();
		int char_id = 1;
		if( doll != null ) {
			char_id = doll.ParamInfo.DollModelNo / 100;
		}
		return 9000017 + char_id * 1000;
	}

	/// <summary>
	/// Opens Day57_Refresh. It waits one frame, then until EventWindow in the Event group closes,
	/// then sends RandomEvent so Proc_Day57_Refresh at step 0 starts menu event 9000016.
	/// </summary>
	private IEnumerator co_GetEndFinalRatingEvent() {

		yield return null;
		System.Action tutorialAction = delegate() {
			PlayTutorial( enmType.RandomEvent ); 
		};

		while( cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Event , "EventWindow" ) ) {
			yield return null;
		}

		tutorialAction(); 
	}

	/// <summary>
	/// Sends RandomEventEnd first; at Day15_Scenario step None this opens the interim-rating slide
	/// and ends the stage. It then skips a frame before polling, and the coroutine finishes when
	/// the slide closes, so a caller waiting on it resumes after the slide.
	/// </summary>
	private IEnumerator co_GetFirstInterimRatingEvent() {
		PlayTutorial( cTutorial.enmType.RandomEventEnd );

		yield return null;
		
		while( cScrSlideView.IsActiveSlideView ) {
			yield return null;
		}
	}


	/// <summary>
	/// Key of the last slide tutorial requested. The three slide-name getters map it, and null or
	/// unknown keys fall back to their defaults.
	/// </summary>
	private string m_first_tutorial = null;

	/// <summary>
	/// Stores the key even when it is unknown. For known keys it asks ExecSlideTutorial to show the
	/// slide and, when bSave is true, mark it seen. Some keys also start co_WaitSlide to send
	/// back-key messages to their screen group: false plus the key while the slide is up, true once
	/// it closes. Settings are saved only when a flag actually changed.
	/// </summary>
	public void FirstOpenTutorial( string firstTutorial , bool bSave = true ) {
		m_first_tutorial = firstTutorial;
		switch( firstTutorial ) {
		case "firstSkill":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstSkill , bSave );
			// firstSkill also sends the back-key message immediately, before the slide appears.
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission,false,"firstSkill" );
			base.StartCoroutine( co_WaitSlide(
				new System.Action(() => { cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission,false,"firstSkill" );} ),		// Wait.
				new System.Action(() => { cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission,true ); } )	// End.
			) );
			break;
		case "firstUseSkill":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstUseSkill , bSave );
			break;
		case "firstDressUp":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstDressUp , bSave );

			base.StartCoroutine( co_WaitSlide(
				new System.Action(() => { cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll,false,"firstDressUp" );} ),		// Wait.
				new System.Action(() => { cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll,true );} )	// End.
			) );
			break;
		case "firstInterimRating":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstInterimRating , bSave );
			break;
		case "firstFinalRating":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstFinalRating , bSave );
			break;
		case "firstRefresh":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstRefresh , bSave );
			break;
		case "firstGoals":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstGoals , bSave );
			break;
		case "firstRace":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstRace , bSave );
			break;
		case "firstBreak":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstBreak , bSave );
			base.StartCoroutine( co_WaitSlide(
				new System.Action(()=>{cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training,false,"firstBreak" ); } ),	// Wait.
				new System.Action(()=>{cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training,true ); } )				// End.
			));
			break;
		case "firstRandomEvent":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstRandomEvent , bSave );
			break;
		case "firstMainScenario":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstMainScenario , bSave );
			break;
		case "firstSubScenario":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstSubScenario , bSave );
			break;
		case "firstRareTraining":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstRareTraining , bSave );
			base.StartCoroutine( co_WaitSlide(
				new System.Action( () => { cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Training , false , "firstRareTraining" ); } ) , // Wait.
				new System.Action( () => { cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Training , true ); } ) // End.
			) );
			break;
		case "firstTrainingUnlock":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstTrainingUnlock , bSave );
			base.StartCoroutine( co_WaitSlide( 
				new System.Action( () => { cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Training , false , "firstTrainingUnlock" ); } ) , // Wait.
				new System.Action( () => { cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Training , true ); } ) // End.
			) );
			break;
		case "firstVS":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial.firstVS , bSave );
			break;
		case "firstMemories":
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial_101.firstMemories , bSave );
			break;
		case "helpMemories":
			// helpMemories passes slide false, so only its flag is updated and no slide view
			// opens.
			bSave = ExecSlideTutorial( SysDataManager.Get< SystemData.CommData >().tutorial_101.helpMemories , bSave , false );
			break;
		// Unknown keys show nothing and skip the save, though m_first_tutorial keeps the key.
		default:
			bSave = false;
			break;
		}
		
		// Saves only when ExecSlideTutorial reports that it wrote a flag.
		if( bSave ) {
			SysDataManager.Save(true);
		}
	}



	/// <summary>
	/// Only helpMemories can be queried; any other key returns false, as if already seen.
	/// </summary>
	public bool IsFirstOpenTutorial( string firstTutorial )
	{
		NotificatableProperty<string> data = null;
		switch( firstTutorial ) {
		case "helpMemories":
			data = SysDataManager.Get<SystemData.CommData>().tutorial_101.helpMemories;
			break;
		}

		return data != null && IsFirstOpenTutorial( data );
	}

	/// <summary>
	/// A tutorial counts as unseen until its stored string equals the name of eOpen.End.
	/// </summary>
	private bool IsFirstOpenTutorial( NotificatableProperty<string> data ) {
		return ( data.Val != SystemData.Comm.TutorialInfo.eOpen.End.ToString() );
	}


	/// <summary>
	/// Three outcomes. With save false, the slide is shown every time (if slide is set) and the
	/// result is false. With save true on an unseen tutorial, it is shown, End is written and the
	/// result is true. With save true on a seen tutorial, nothing is shown and the result is false.
	/// The Proc_ handlers pass false, so their slides always appear.
	/// </summary>
	private bool ExecSlideTutorial( NotificatableProperty<string> data , bool save , bool slide=true ) {
		if( save == false || IsFirstOpenTutorial( data ) ) {
			if( slide ) {
				StartSlideView();
			}
			if( save ) {
				data.Val = SystemData.Comm.TutorialInfo.eOpen.End.ToString();
			}

		} else {
			save = false;
		}
		return save;
	}

	/// <summary>
	/// Maps the stored key through GetSlidePictureFirstTutorial.
	/// </summary>
	public string GetSlidePicturePath()
	{
		string path = GetSlidePictureFirstTutorial( m_first_tutorial );
		return path;
	}

	/// <summary>
	/// Maps the stored key through GetSlideDataFirstTutorial.
	/// </summary>
	public string GetSlideDataPath()
	{
		string path = GetSlideDataFirstTutorial( m_first_tutorial );
		return path;
	}

	/// <summary>
	/// Falls back to tutorial_view01. Several keys share a picture: firstSkill and firstUseSkill
	/// both use view05, and firstDollMenu and firstRareTraining share view06. firstDollMenu and
	/// firstRaceWin have no case in FirstOpenTutorial, but its default branch still stores them, so
	/// they reach this mapping without a slide being shown.
	/// </summary>
	private string GetSlidePictureFirstTutorial( string firstTutorial )
	{
		string path = "tutorial_view01";
		switch( firstTutorial ) {
		case "firstSkill":
			path = "tutorial_view05";
			break;
		case "firstUseSkill":
			path = "tutorial_view05";
			break;
		case "firstDollMenu":
			path = "tutorial_view06";
			break;
		case "firstDressUp":
			path = "tutorial_view13";
			break;
		case "firstRaceWin":
			path = "tutorial_view08";
			break;
		case "firstInterimRating":
			path = "tutorial_view07";
			break;
		case "firstFinalRating":
			path = "tutorial_view09";
			break;
		case "firstRefresh":
			path = "tutorial_view11";
			break;
		case "firstGoals":
			path = "tutorial_view12";
			break;
		case "firstRace":
			path = "tutorial_view04";
			break;
		case "firstBreak":
			path = "tutorial_view14";
			break;
		case "firstRandomEvent":
			path = "tutorial_view01";
			break;
		case "firstMainScenario":
			path = "tutorial_view02";
			break;
		case "firstSubScenario":
			path = "tutorial_view08";
			break;
		case "firstRareTraining":
			path = "tutorial_view06";
			break;
		case "firstTrainingUnlock":
			path = "tutorial_view03";
			break;
		case "firstVS":
			path = "tutorial_view10";
			break;
		case "firstMemories":
			path = "tutorial_view15";
			break;
		}
		return path;
	}

	/// <summary>
	/// Uses the same numbering as the picture mapping, with data01 as the fallback, so a key's
	/// picture and data always carry the same number.
	/// </summary>
	private string GetSlideDataFirstTutorial( string firstTutorial )
	{
		string path = "tutorial_data01";
		switch( firstTutorial ) {
		case "firstSkill":
			path = "tutorial_data05";
			break;
		case "firstUseSkill":
			path = "tutorial_data05";
			break;
		case "firstDollMenu":
			path = "tutorial_data06";
			break;
		case "firstDressUp":
			path = "tutorial_data13";
			break;
		case "firstRaceWin":
			path = "tutorial_data08";
			break;
		case "firstInterimRating":
			path = "tutorial_data07";
			break;
		case "firstFinalRating":
			path = "tutorial_data09";
			break;
		case "firstRefresh":
			path = "tutorial_data11";
			break;
		case "firstGoals":
			path = "tutorial_data12";
			break;
		case "firstRace":
			path = "tutorial_data04";
			break;
		case "firstBreak":
			path = "tutorial_data14";
			break;
		case "firstRandomEvent":
			path = "tutorial_data01";
			break;
		case "firstMainScenario":
			path = "tutorial_data02";
			break;
		case "firstSubScenario":
			path = "tutorial_data08";
			break;
		case "firstRareTraining":
			path = "tutorial_data06";
			break;
		case "firstTrainingUnlock":
			path = "tutorial_data03";
			break;
		case "firstVS":
			path = "tutorial_data10";
			break;
		case "firstMemories":
			path = "tutorial_data15";
			break;
		}
		return path;
	}

	/// <summary>
	/// The first assignment is replaced by the mapped result, so the effective fallback is
	/// tutorial_atlas_08, not 01.
	/// </summary>
	public string GetSlideViewAtlasName()
	{
		string path = "tutorial_atlas_01";
		path = GetSlideViewAtlasFirstTutorial( m_first_tutorial );
		return path;
	}

	/// <summary>
	/// Falls back to tutorial_atlas_08, unlike the 01 fallbacks for picture and data. A null or
	/// unknown key, helpMemories included, therefore gets atlas 08 while its picture and data
	/// resolve to 01.
	/// </summary>
	private string GetSlideViewAtlasFirstTutorial( string firstTutorial )
	{
		string path = "tutorial_atlas_08";
		switch( firstTutorial ) {
		case "firstSkill":
			path = "tutorial_atlas_05";
			break;
		case "firstUseSkill":
			path = "tutorial_atlas_05";
			break;
		case "firstDollMenu":
			path = "tutorial_atlas_06";
			break;
		case "firstDressUp":
			path = "tutorial_atlas_13";
			break;
		case "firstRaceWin":
			path = "tutorial_atlas_08";
			break;
		case "firstInterimRating":
			path = "tutorial_atlas_07";
			break;
		case "firstFinalRating":
			path = "tutorial_atlas_09";
			break;
		case "firstRefresh":
			path = "tutorial_atlas_11";
			break;
		case "firstGoals":
			path = "tutorial_atlas_12";
			break;
		case "firstRace":
			path = "tutorial_atlas_04";
			break;
		case "firstBreak":
			path = "tutorial_atlas_14";
			break;
		case "firstRandomEvent":
			path = "tutorial_atlas_01";
			break;
		case "firstMainScenario":
			path = "tutorial_atlas_02";
			break;
		case "firstSubScenario":
			path = "tutorial_atlas_08";
			break;
		case "firstRareTraining":
			path = "tutorial_atlas_06";
			break;
		case "firstTrainingUnlock":
			path = "tutorial_atlas_03";
			break;
		case "firstVS":
			path = "tutorial_atlas_10";
			break;
		case "firstMemories":
			path = "tutorial_atlas_15";
			break;
		}
		return path;
	}


}

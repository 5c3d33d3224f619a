/*
 * Interrupts a race to play a scenario demo tied to a skill, then restores the race. Load arms one
 * scenario id. Demo accepts only a skill whose demo id matches it, pauses the race and starts the
 * skill cut-in. The cut-in's callback _Demo snapshots both players and the BGM, hides the camera,
 * GUI, effects and course, and starts the scenario; cbDemoEnd undoes all of this when the scenario
 * ends. State lives in static fields, so it is shared by every instance until Clear resets it.
 */
using System;

using UnityEngine;

public class
cInterruptRace
	: SingletonBehaviour<cInterruptRace>
{
	private static	oRaceState	m_raceState;
	private static	int			m_scenarioId;
	private static	bool		m_bPlaying;
	/// <summary>
	/// True only while the scenario itself runs, so Skip is ignored during the cut-in and after one
	/// skip.
	/// </summary>
	private static	bool		m_bSkip;
	public static Action		StartDemoCutInCallback = null;
	private			cRound		Round;


	public static bool
	Playing
	{
		get{ return m_bPlaying; }
		private set{ m_bPlaying = value; }
	}

	protected override void
	AwakeImpl()
	{
	}

	protected override void
	DestroyImpl()
	{
	}

	public void
	Load( int nScnId )
	{
		int[] idlist = new int[]{ nScnId };

		cScenarioManager man = cScenarioManager.Instance;
		man.LoadScenarioAll( idlist );

		m_scenarioId = nScnId;

		Debug.Log( "----- load Demo. scn:" + m_scenarioId );
	}


	private	oRaceState
	SaveRaceState()
	{
		oRaceState io = new oRaceState();
		io.Bgm = SoundController.Instance.CurrBgm;

		int DollNo;
		cRaceDoll raceDoll;
		cCharacter player;

		DollNo = 0;
		raceDoll = cPlayerManager.GetManager().GetPlayer( DollNo );
		player = raceDoll.GetCharacter();

		DollNo = 1;
		raceDoll = cPlayerManager.GetManager().GetPlayer( DollNo );
		cCharacter player2 = raceDoll.GetCharacter();

		io.Doll0 = ( player != null )? player.SaveDollState( false ): null;
		io.Doll1 = ( player2 != null )? player2.SaveDollState( false ): null;

		return io;
	}

	private void
	RestoreRaceState( oRaceState save0 )
	{
		cCharacter player = save0.Doll0.Chr;
		player.RestoreDollState( save0.Doll0, true );
		if( player.renderer != null )
		{
			player.renderer.enabled = true;
		}

		cCharacter player2 = save0.Doll1.Chr;
		player2.RestoreDollState( save0.Doll1, true );
		if( player2.renderer != null )
		{
			player2.renderer.enabled = true;
		}

		SoundController.Instance.PlayBgm( save0.Bgm, true );
	}

	private void
	_Demo()
	{
		Debug.Log( "----- prepare Demo. scn:" + m_scenarioId );

		cRound round = cRound.GetManager();
		round.StopTimer();
		cMapManager.GetMapMan().SetActiveImpactMapChecker( false );
		cRaceUI.GetManager().StopCountDown();

		m_raceState = SaveRaceState();
		m_raceState.RoundMan = round.gameObject;

		// The race camera and GUI camera objects are found by hierarchy path and deactivated for
		// the demo.
		GameObject cameraMan = GameObject.Find("Round/Camera");
		if( cameraMan != null )
		{
			cameraMan.SetActive( false );
		}
		m_raceState.CameraMan = cameraMan;

		GameObject guiMan = GameObject.Find("Round/GUI/Camera");
		if( guiMan != null )
		{
			guiMan.SetActive( false );
		}
		m_raceState.GuiMan = guiMan;

		cRaceEffect.GetEffectManager().ViewAll( false );
		cMapManager.GetMapMan().HideCourse();

		Debug.Log( "----- play Demo. scn:" + m_scenarioId );
		cScenarioManager man = cScenarioManager.Instance;
		// Skipping becomes possible only now, just before the scenario starts with cbDemoEnd as
		// its end callback.
		m_bSkip = true;
		man.StartScenario( null, this.cbDemoEnd );

		cRaceUI.GetManager().ActiveRaceButtonUI( SingletonBehaviour<cTutorial>.Instance.IsEnd() );
	}
	// ==========================================================================
	public bool Demo( string id, int level )
	{
		cSkillData skill = cPlayerManager.GetSkillFromCache( id, level );
		if( skill == null )
		{
			return false;
		}

		int scnId = skill.YarisugiId;
		if( scnId == 0 )
		{
			return false;
		}

		// A demo needs an id armed by Load that equals the skill's demo id, and a 0 on either side
		// refuses. Resetting the id to 0 below means each Load allows one demo.
		if( m_scenarioId == 0 )
		{
			return false;
		}

		if( m_scenarioId != scnId )
		{
			Debug.Log( "----- different Demo. " + scnId );
			return false;
		}
		m_scenarioId = 0;

		Playing = true;
		m_bSkip = false;

		if( this.Round == null )
		{
			this.Round = cRound.GetManager();
		}

		Round.StopTimer();
		cMapManager.GetMapMan().SetActiveImpactMapChecker( false );
		cRaceUI.GetManager().StopCountDown();

		cRaceUI.GetManager().ActiveRaceButtonUI( false );
		cRaceUI.GetManager().StopSkillEffect();
		// _Demo is handed to the cut-in as its callback, and the race stays paused with Playing
		// set until then.
		cRaceUI.GetManager().StartSkillCutIn( skill.SkillId, skill.SkillLevel, this._Demo );

		return true;
	}
	// ==========================================================================
	public void cbDemoEnd()
	{
		// Undoes _Demo: it reactivates the camera and GUI objects, restores both players and the
		// BGM, restarts the timer, and shows the effects and course again. The snapshot is
		// released afterwards.
		m_raceState.CameraMan.SetActive( true );
		m_raceState.GuiMan.SetActive( true );

		RestoreRaceState( m_raceState );

		m_raceState = null;

		cRound round = cRound.GetManager();
		round.RestartTimer();
		cMapManager.GetMapMan().SetActiveImpactMapChecker( true );

		Playing = false;
		m_bSkip = false;

		cRaceEffect.GetEffectManager().ViewAll( true );

		cMapManager.GetMapMan().ShowCourse();
	}
	// ==========================================================================
	public void Clear()
	{
		m_raceState	= null;

		m_scenarioId = 0;
		m_bPlaying   = false;
		m_bSkip      = false;


		// クリアを行った時点で生成許可を解除する
		StartDemoCutInCallback = null;

		this.Round = null;

	}
	// ==========================================================================
	public bool IsPlaying()
	{
		return Playing;
	}
	// ==========================================================================
	public void Skip()
	{
		// Forwards one skip to the scenario manager, only while playing with skip armed, then
		// disarms it so repeated calls do nothing.
		if(!Playing)
		{
			return;
		}
		if(!m_bSkip)
		{
			return;
		}
		cScenarioManager man = cScenarioManager.Instance;
		man.Skip();
		m_bSkip = false;
	}
}
